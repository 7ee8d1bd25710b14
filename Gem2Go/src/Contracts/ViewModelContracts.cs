using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl.Products;
using Gem2Go.Contracts.Models.Api.AccessControl.Transactions;
using Gem2Go.Contracts.Views;
using MvvmHelpers;
using zentero.data;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.Contracts.ViewModels.Base
{
    /// <summary>
    /// The view model of a content view: its title, and what it does when its view appears or
    /// disappears.
    /// </summary>
    public interface IContentViewModel
    {
        string Title { get; set; }

        Task OnViewAppeared();
        Task OnViewDisappeared();
    }
}

namespace Gem2Go.Contracts.ViewModels.Talberex
{
    /// <summary>
    /// The access card world's start: shows the login or, once registered, the dashboard.
    /// </summary>
    public interface ITalberexStartViewModel
    {
        bool IsRegistered { get; set; }
        ContentView ContentView { get; set; }
        ILoginViewModel LoginViewModel { get; set; }
        IDashboardViewModel DashboardViewModel { get; set; }
        ITalberexRestApiClient TalberexAccessApi { get; }
        ObservableRangeCollection<menuItem> ShortCutItems { get; set; }
        IGemeindeStartView GemeindeStartView { get; }
    }

    /// <summary>
    /// The registration of an access card (QR code, NFC tag or typed numbers).
    /// </summary>
    public interface ILoginViewModel
    {
        bool IsPCardVisible { get; set; }
        Gem2GoHttpConnection InstanceHttpConnection { get; set; }
        bool IsNfcScanning { get; set; }
        bool IsClientIdVisible { get; set; }
        bool IsRfIdCardIdVisible { get; set; }
        string ClientId { get; set; }
        string RfIdCardId { get; set; }
        FormattedString NfcText { get; }
        bool IsScanning { get; set; }
        object ScanResult { get; set; }
        int ScannerSize { get; set; }
        ICommand QrCodeScanCommand { get; }
        ICommand ManualInputCommand { get; }
        ICommand PCardCommand { get; }
        ICommand ScanResultCommand { get; }
        ICommand RegisterCommand { get; }
    }

    /// <summary>
    /// The dashboard of a registered access card.
    /// </summary>
    public interface IDashboardViewModel
    {
        ObservableRangeCollection<menuItem> ShortCutItems { get; set; }
    }
}

namespace Gem2Go.Contracts.ViewModels.Talberex.Detail
{
    /// <summary>
    /// The card's transactions between two dates, fetched page by page and searchable.
    /// </summary>
    public interface ITalberexTransactionsViewModel
    {
        DateTime DateFrom { get; set; }
        DateTime DateUntil { get; set; }
        ObservableRangeCollection<TransactionsData> Transactions { get; }
        ICommand PerformSearchCommand { get; }
        ICommand FetchCommand { get; }
        ICommand FetchMoreCommand { get; }
    }

    /// <summary>
    /// The products the card pays for, searched by name.
    /// </summary>
    public interface ITalberexProductsViewModel
    {
        ObservableRangeCollection<Product> ProductSearchResult { get; }
        ICommand PerformSearchCommand { get; }
    }
}
