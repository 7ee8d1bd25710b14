using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Gem2Go.Contracts.Models.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl._Base;
using Gem2Go.Contracts.Models.Api.AccessControl.Auth;
using Gem2Go.Contracts.Models.Api.AccessControl.Capacity;
using Gem2Go.Contracts.Models.Api.AccessControl.Card;
using Gem2Go.Contracts.Models.Api.AccessControl.Products;
using Gem2Go.Contracts.Models.Api.AccessControl.Transactions;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Gem2Go.Contracts.Api.AccessControl
{
    /// <summary>
    /// The access card service: registration of a card on this device, the check of its token,
    /// the card's QR data and the sites' capacities. Each call answers either the reply or the
    /// service's error.
    /// </summary>
    public interface ITalberexRestApiClient
    {
        Task<ValidateUserResult> ValidateUser(TalberexAuthCredentials credentials);

        Task<(TalberexApiResponse<AuthData>, TalberexApiErrorResponse)> Authenticate(long? clientIdInt, string rfIdCardId, string deviceId, string deviceName,
                                                                                      bool isMobileUser, bool isPCard, CancellationToken cancellationToken = default);

        Task<(TalberexApiResponse<object>, TalberexApiErrorResponse)> CheckValid(string authToken, string deviceId, CancellationToken cancellationToken = default);

        Task<(TalberexApiResponse<CardData>, TalberexApiErrorResponse)> GetCardData(string authToken, CancellationToken cancellationToken = default);

        Task<(TalberexApiResponse<CapacityData>, TalberexApiErrorResponse)> GetCapacityData(string authToken, CancellationToken cancellationToken = default);

        Task<(TalberexApiResponse<TransactionsPage>, TalberexApiErrorResponse)> GetTransactions(string authToken, DateTime from, DateTime until, int page, string search, CancellationToken cancellationToken = default);

        Task<(TalberexApiResponse<List<Product>>, TalberexApiErrorResponse)> GetProducts(string authToken, string search, CancellationToken cancellationToken = default);
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl
{
    /// <summary>
    /// A card registration as stored on the device.
    /// </summary>
    public class TalberexAuthCredentials
    {
        public TalberexAuthCredentials(int clientIdInt, string rfId, string deviceId, string deviceName, string authToken, DateTime expiration, bool isPCard)
        {
            ClientIdInt = clientIdInt;
            RfId = rfId;
            DeviceId = deviceId;
            DeviceName = deviceName;
            AuthToken = authToken;
            Expiration = expiration;
            IsPCard = isPCard;
        }

        public int ClientIdInt { get; }
        public string RfId { get; }
        public string DeviceId { get; }
        public string DeviceName { get; }
        public string AuthToken { get; }
        public DateTime Expiration { get; }
        public bool IsPCard { get; }
    }

    /// <summary>
    /// IsValid with the token to use from now on; otherwise ApiError (the service could not be
    /// asked) or AuthError (the service refused the registration).
    /// </summary>
    public class ValidateUserResult
    {
        public bool IsValid { get; set; }
        public string AuthToken { get; set; }
        public DateTimeOffset ExpiresIn { get; set; }
        public TalberexApiErrorResponse ApiError { get; set; }
        public TalberexApiErrorResponse AuthError { get; set; }
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl._Base
{
    public class TalberexApiResponse<T>
    {
        [JsonProperty("code")] public int Code { get; set; }
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("data")] public T Data { get; set; }
    }

    public class TalberexApiErrorResponse
    {
        [JsonProperty("code")] public int Code { get; set; }
        [JsonProperty("message")] public string Message { get; set; }
        [JsonProperty("missing_input")] public string MissingInput { get; set; }
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl.Auth
{
    public class AuthData
    {
        [JsonProperty("access_token")] public string AccessToken { get; set; }
        [JsonProperty("expires_in")] public DateTimeOffset ExpiresIn { get; set; }
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl.Card
{
    public class CardData
    {
        [JsonProperty("card_hashed")] public string CardHashed { get; set; }
        [JsonProperty("card_number")] public string CardNumber { get; set; }
        [JsonProperty("info")] public string Info { get; set; }
        [JsonProperty("valid_from")] public string ValidFrom { get; set; }
        [JsonProperty("valid_until")] public string ValidUntil { get; set; }
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl.Capacity
{
    public class CapacityData
    {
        [JsonProperty("capacity")] public List<CapacityLocation> Capacity { get; set; }
    }

    /// <summary>
    /// One site: its visitors now, the most it takes, whether it is open and its opening times.
    /// </summary>
    public class CapacityLocation
    {
        [JsonProperty("location")] public string Location { get; set; }
        [JsonProperty("current")] public int Current { get; set; }
        [JsonProperty("max")] public int Max { get; set; }
        [JsonProperty("open")] public bool Open { get; set; }
        [JsonProperty("times")] public Times Times { get; set; }
    }

    /// <summary>
    /// The opening times of each weekday, one entry per time span (e.g. "08:00 - 12:00").
    /// </summary>
    public class Times
    {
        [JsonProperty("sonntag")] public List<string> Sonntag { get; set; }
        [JsonProperty("montag")] public List<string> Montag { get; set; }
        [JsonProperty("dienstag")] public List<string> Dienstag { get; set; }
        [JsonProperty("mittwoch")] public List<string> Mittwoch { get; set; }
        [JsonProperty("donnerstag")] public List<string> Donnerstag { get; set; }
        [JsonProperty("freitag")] public List<string> Freitag { get; set; }
        [JsonProperty("samstag")] public List<string> Samstag { get; set; }
    }

    /// <summary>
    /// What the dashboard shows of a site: free places, its load as a share and colour, and
    /// whether it is open now.
    /// </summary>
    public class CapacityFacade
    {
        public CapacityFacade(CapacityLocation capacity)
        {
            Capacity = capacity;
        }

        public CapacityLocation Capacity { get; }

        public int Free => Math.Max(Capacity.Max - Capacity.Current, 0);

        public double CapacityValue => Capacity.Max > 0 ? Math.Min((double)Capacity.Current / Capacity.Max, 1d) : 0d;

        public string CapacityText => $"{CapacityValue:P0}";

        public Color CapacityColor => CapacityValue < 0.8 ? ThemeColor.Instance.ColorBonusActionGreen : ThemeColor.Instance.ColorRed;

        public string OpenText => Capacity.Open ? AppResourceTexts.lblNowOpen : AppResourceTexts.lblNowClosed;

        public Color OpenColor => Capacity.Open ? ThemeColor.Instance.ColorBonusActionGreen : ThemeColor.Instance.ColorRed;
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl.Transactions
{
    /// <summary>
    /// One booking of the card: when, where (terminal, municipality), what (product, quantity,
    /// price) and whether it went through.
    /// </summary>
    public class TransactionsData
    {
        [JsonProperty("id")] public string Id { get; set; }
        [JsonProperty("date_time")] public DateTime DateTime { get; set; }
        [JsonProperty("status")] public string Status { get; set; }
        [JsonProperty("success")] public bool Success { get; set; }
        [JsonProperty("product_name")] public string ProductName { get; set; }
        [JsonProperty("quantity")] public decimal Quantity { get; set; }
        [JsonProperty("unit")] public string Unit { get; set; }
        [JsonProperty("price")] public decimal Price { get; set; }
        [JsonProperty("currency")] public string Currency { get; set; }
        [JsonProperty("terminal")] public TransactionTerminal Terminal { get; set; }
        [JsonProperty("community_name")] public string CommunityName { get; set; }
        [JsonProperty("card_number")] public string CardNumber { get; set; }

        public string QuantityWithUnit => $"{Quantity:0.##} {Unit}".Trim();
        public string PriceUnit => $"{Price:0.00} {Currency}".Trim();
        public string PriceTotalUnit => $"{Price * Quantity:0.00} {Currency}".Trim();
        public Color StatusColor => Success ? ThemeColor.Instance.ColorBonusActionGreen : ThemeColor.Instance.ColorRed;
    }

    public class TransactionTerminal
    {
        [JsonProperty("name")] public string Name { get; set; }
    }

    /// <summary>
    /// One page of the bookings asked for, and how many pages there are.
    /// </summary>
    public class TransactionsPage
    {
        [JsonProperty("transactions")] public List<TransactionsData> Transactions { get; set; }
        [JsonProperty("page")] public int Page { get; set; }
        [JsonProperty("page_count")] public int PageCount { get; set; }
    }
}

namespace Gem2Go.Contracts.Models.Api.AccessControl.Products
{
    /// <summary>
    /// A product the card pays for: its unit and its prices for citizens and for businesses.
    /// </summary>
    public class Product
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("unit")] public string Unit { get; set; }
        [JsonProperty("price")] public decimal Price { get; set; }
        [JsonProperty("price_business")] public decimal PriceBusiness { get; set; }
        [JsonProperty("currency")] public string Currency { get; set; }

        public string PriceUnit => $"{Price:0.00} {Currency}".Trim();
        public string PriceBusinessUnit => $"{PriceBusiness:0.00} {Currency}".Trim();
    }
}
