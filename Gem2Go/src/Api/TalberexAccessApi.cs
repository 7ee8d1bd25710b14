/*
 * Client for the access card service. ValidateUser either keeps a stored token that the
 * check-valid call still accepts, or fetches a new one from auth with the card's RF id. The other
 * calls read card, capacity, transactions and products with that token. Every call goes through
 * Send, which uses one shared HttpClient with a 30-second timeout and adds the bearer token and
 * JSON body. Send returns a non-success status or a failed connection as an error value rather
 * than an exception; only a cancellation through the caller's token is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl._Base;
using Gem2Go.Contracts.Models.Api.AccessControl.Auth;
using Gem2Go.Contracts.Models.Api.AccessControl.Capacity;
using Gem2Go.Contracts.Models.Api.AccessControl.Card;
using Gem2Go.Contracts.Models.Api.AccessControl.Products;
using Gem2Go.Contracts.Models.Api.AccessControl.Transactions;
using Newtonsoft.Json;
using zentero.data;

namespace Gem2Go.Api.TalberexMobileApi
{
    /// <summary>
    /// HTTP JSON client of the access card service. Its address is GEM2GO_SERVER + "talberex/"
    /// when that variable is set, else the service's own host.
    /// </summary>
    public class TalberexAccessApi : ITalberexRestApiClient
    {
        /// <summary>
        /// Ends the code of a registration made by a phone's QR code (the card number comes
        /// before it).
        /// </summary>
        public const string MobileQrCode = "-mobile";

        /// <summary>
        /// Ends the code of a registration made with the citizen's own P-card.
        /// </summary>
        public const string PCardCode = "-pcard";

        private const string ServiceHost = "https://talberex.example/";

        /// <summary>
        /// The client is static, so all instances share one connection pool, and the 30-second
        /// timeout applies to every request they send.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly string baseUrl;

        public TalberexAccessApi()
        {
            var server = Environment.GetEnvironmentVariable("GEM2GO_SERVER");
            // Trailing slashes are trimmed before "/talberex/" is appended, so a server value with
            // or without a final slash gives the same base address.
            baseUrl = string.IsNullOrWhiteSpace(server) ? ServiceHost : server.TrimEnd('/') + "/talberex/";
        }

        public async Task<ValidateUserResult> ValidateUser(TalberexAuthCredentials credentials)
        {
            // A stored token is only checked with the service while it is unexpired by the device
            // clock. A missing or expired token skips straight to authentication.
            if (!string.IsNullOrEmpty(credentials.AuthToken) && credentials.Expiration > DateTime.Now)
            {
                var (valid, validError) = await CheckValid(credentials.AuthToken, credentials.DeviceId);
                // An error, or any reply code other than 200, does not fail validation. It falls
                // through to a fresh authentication.
                if (validError == null && valid?.Code == 200)
                {
                    return new ValidateUserResult { IsValid = true, AuthToken = credentials.AuthToken, ExpiresIn = credentials.Expiration };
                }
            }

            if (string.IsNullOrEmpty(credentials.RfId))
            {
                // Without an RF id there is nothing to authenticate with, so no request is sent.
                // The result is a 401 that names rfid_card_id as the missing input.
                return new ValidateUserResult { AuthError = new TalberexApiErrorResponse { Code = 401, Message = "not registered", MissingInput = "rfid_card_id" } };
            }

            // A client id is sent only for a card user with a non-zero id. For example,
            // ClientIdInt 0 sends client_id null with is_mobile_user true. ClientIdInt 42 with
            // IsPCard sends client_id null with is_mobile_user false and is_pcard true.
            var clientId = credentials.ClientIdInt == 0 || credentials.IsPCard ? (long?)null : credentials.ClientIdInt;
            var (auth, authError) = await Authenticate(clientId, credentials.RfId, credentials.DeviceId, credentials.DeviceName, credentials.ClientIdInt == 0, credentials.IsPCard);
            if (authError != null)
            {
                // Codes 400 to 499 count as a rejected login and go into AuthError. Every other
                // code goes into ApiError as a service failure; this includes 5xx and the code 0
                // that Send gives for a failed connection.
                return authError.Code >= 400 && authError.Code < 500
                    ? new ValidateUserResult { AuthError = authError }
                    : new ValidateUserResult { ApiError = authError };
            }

            // A success status can still carry a reply code other than 200, or no data. That case
            // is reported as an auth error with the reply's code, or with 0 when the body gave no
            // reply at all.
            if (auth?.Code != 200 || auth.Data == null)
            {
                return new ValidateUserResult { AuthError = new TalberexApiErrorResponse { Code = auth?.Code ?? 0, Message = auth?.Message } };
            }

            return new ValidateUserResult { IsValid = true, AuthToken = auth.Data.AccessToken, ExpiresIn = auth.Data.ExpiresIn };
        }

        public Task<(TalberexApiResponse<AuthData>, TalberexApiErrorResponse)> Authenticate(long? clientIdInt, string rfIdCardId, string deviceId, string deviceName,
                                                                                             bool isMobileUser, bool isPCard, CancellationToken cancellationToken = default)
        {
            // The anonymous object's member names become the JSON keys, so renaming them changes
            // what the service receives. No token is passed, because this call is what obtains
            // one.
            return Send<AuthData>(HttpMethod.Post, "auth", null, new
            {
                client_id = clientIdInt,
                rfid_card_id = rfIdCardId,
                device_id = deviceId,
                device_name = deviceName,
                is_mobile_user = isMobileUser,
                is_pcard = isPCard
            }, cancellationToken);
        }

        public Task<(TalberexApiResponse<object>, TalberexApiErrorResponse)> CheckValid(string authToken, string deviceId, CancellationToken cancellationToken = default)
        {
            // The device id is sent alongside the bearer token, so the service checks the token
            // for this device.
            return Send<object>(HttpMethod.Post, "check-valid", authToken, new { device_id = deviceId }, cancellationToken);
        }

        public Task<(TalberexApiResponse<CardData>, TalberexApiErrorResponse)> GetCardData(string authToken, CancellationToken cancellationToken = default)
        {
            return Send<CardData>(HttpMethod.Get, "card", authToken, null, cancellationToken);
        }

        public Task<(TalberexApiResponse<CapacityData>, TalberexApiErrorResponse)> GetCapacityData(string authToken, CancellationToken cancellationToken = default)
        {
            return Send<CapacityData>(HttpMethod.Get, "capacity", authToken, null, cancellationToken);
        }

        public Task<(TalberexApiResponse<TransactionsPage>, TalberexApiErrorResponse)> GetTransactions(string authToken, DateTime from, DateTime until, int page, string search, CancellationToken cancellationToken = default)
        {
            // Both dates are formatted as yyyy-MM-dd with the invariant culture, so the device's
            // culture cannot change the format or the digits.
            var query = $"transactions?from={from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}&until={until.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)}&page={page}";
            if (!string.IsNullOrWhiteSpace(search))
            {
                // The search text is URI-escaped, so spaces, & or = in it cannot break the query.
                // A blank or whitespace search adds no parameter at all.
                query += "&search=" + Uri.EscapeDataString(search);
            }
            return Send<TransactionsPage>(HttpMethod.Get, query, authToken, null, cancellationToken);
        }

        public Task<(TalberexApiResponse<List<Product>>, TalberexApiErrorResponse)> GetProducts(string authToken, string search, CancellationToken cancellationToken = default)
        {
            // A blank search asks for the plain product list; otherwise the escaped text is
            // appended as the search parameter.
            var query = string.IsNullOrWhiteSpace(search) ? "products" : "products?search=" + Uri.EscapeDataString(search);
            return Send<List<Product>>(HttpMethod.Get, query, authToken, null, cancellationToken);
        }

        /// <summary>
        /// Sends one request (the token as bearer, the body as JSON) and reads the reply: a
        /// success status gives the reply, any other status the service's error (or one made of
        /// the status when the body is none); a failed connection gives an error of code 0.
        /// </summary>
        private async Task<(TalberexApiResponse<T>, TalberexApiErrorResponse)> Send<T>(HttpMethod method, string path, string authToken, object body, CancellationToken cancellationToken)
        {
            try
            {
                using (var request = new HttpRequestMessage(method, baseUrl + path))
                {
                    // Calls without a token, such as auth, go out with no Authorization header.
                    if (!string.IsNullOrEmpty(authToken))
                    {
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authToken);
                    }
                    // GET calls pass a null body, so they carry no content and no content type.
                    if (body != null)
                    {
                        request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                    }

                    using (var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false))
                    {
                        // The body is read before the status is checked, because both success and
                        // error replies may carry JSON.
                        var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (response.IsSuccessStatusCode)
                        {
                            // A success body that deserialises to null gives a null reply with no
                            // error. ValidateUser then reports an auth error with code 0.
                            return (JsonConvert.DeserializeObject<TalberexApiResponse<T>>(json), null);
                        }

                        TalberexApiErrorResponse error = null;
                        // An error body may be empty or not JSON. A parse failure is swallowed,
                        // and an empty body yields null, so the fallback below is used.
                        try
                        {
                            error = JsonConvert.DeserializeObject<TalberexApiErrorResponse>(json);
                        }
                        catch (JsonException)
                        {
                        }
                        // The fallback error carries the HTTP status and reason phrase; for
                        // example, a bare 503 gives Code 503 with that status's reason text.
                        return (null, error ?? new TalberexApiErrorResponse { Code = (int)response.StatusCode, Message = response.ReasonPhrase });
                    }
                }
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Only a cancellation the caller asked for propagates. An HttpClient timeout also
                // surfaces as OperationCanceledException, but the caller's token is not cancelled
                // then, so it falls to the handler below.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Log($"Talberex Api {path}: {ex.Message}");
                // Code 0 marks that no HTTP reply was received at all; ValidateUser routes it to
                // ApiError.
                return (null, new TalberexApiErrorResponse { Code = 0, Message = ex.Message });
            }
        }
    }
}
