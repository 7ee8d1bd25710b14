/*
 * Pages through the card bookings between two dates and keeps them in an observable list for
 * binding. Every command and each appearance of the view goes through Load. Load checks the user,
 * calls GetTransactions with the date range, page number and search text, and stores the page and
 * page count from the reply. Then, on the main thread, it replaces the list for page 1 or appends
 * to it for later pages. Only one load runs at a time.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl.Transactions;
using Gem2Go.Contracts.ViewModels.Base;
using Gem2Go.Contracts.ViewModels.Talberex.Detail;
using Gem2Go.ViewModels.Base;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Logger = zentero.data.Logger;

namespace Gem2Go.ViewModels.Talberex.Detail
{
	/// <summary>
	/// The bookings of the registered card between DateFrom and DateUntil (the last month at
	/// first), page by page: FetchCommand loads the first page anew, FetchMoreCommand the next one
	/// while there is one, PerformSearchCommand loads the first page of those matching the text.
	/// </summary>
	public sealed class TalberexTransactionsViewModel : ViewModelBase, ITalberexTransactionsViewModel, IContentViewModel
	{
		private readonly ITalberexRestApiClient _talberexApi;
		private DateTime _dateFrom;
		private DateTime _dateUntil;
		private string _search;
		private int _page;
		private int _pageCount;

		public TalberexTransactionsViewModel(busyIndicatorView busyIndicator, ITalberexRestApiClient talberexRestApiClient) : base(busyIndicator, talberexRestApiClient)
		{
			// A null client falls back to a new TalberexAccessApi for the calls made here; the
			// base class still receives the argument as it was passed.
			_talberexApi = talberexRestApiClient ?? new Api.TalberexMobileApi.TalberexAccessApi();
			_dateUntil = DateTime.Today;
			_dateFrom = DateTime.Today.AddMonths(-1);
			Transactions = new ObservableRangeCollection<TransactionsData>();
			FetchCommand = new AsyncCommand(() => Load(1));
			// _page and _pageCount both start at 0, so this does nothing before a first load. With
			// page 2 of 3 loaded it fetches page 3; at page 3 of 3 it does nothing.
			FetchMoreCommand = new AsyncCommand(() => _page < _pageCount ? Load(_page + 1) : Task.CompletedTask);
			PerformSearchCommand = new AsyncCommand<object>(search =>
			{
				// A parameter that is not a string gives null, which clears the text filter for
				// this and later loads.
				_search = search as string;
				return Load(1);
			});
		}

		public DateTime DateFrom
		{
			get => _dateFrom;
			set => SetProperty(ref _dateFrom, value);
		}

		public DateTime DateUntil
		{
			get => _dateUntil;
			set => SetProperty(ref _dateUntil, value);
		}

		public ObservableRangeCollection<TransactionsData> Transactions { get; }
		public ICommand FetchCommand { get; }
		public ICommand FetchMoreCommand { get; }
		public ICommand PerformSearchCommand { get; }

		/// <summary>
		/// Each appearance reloads page 1, which replaces any further pages loaded before.
		/// </summary>
		public override async Task OnViewAppeared()
		{
			await base.OnViewAppeared();
			await Load(1);
		}

		private async Task Load(int page)
		{
			// A call made while another load runs returns at once. A FetchMore or search issued
			// meanwhile is dropped, not queued.
			if (IsBusy)
			{
				return;
			}

			try
			{
				IsBusy = true;
				ShowMainPageBusyIndicator(IsBusy);

				var validateResult = await ValidateUser();
				if (!validateResult.IsValid)
				{
					return;
				}

				var (response, error) = await _talberexApi.GetTransactions(validateResult.AuthToken, DateFrom, DateUntil, page, _search);
				// On an error the reply is only logged; the list and the paging state stay as they
				// were.
				if (error != null)
				{
					Logger.Log($"Talberex Api - GetTransactions Error - Code: {error.Code}, Message: {error.Message}");
					return;
				}

				// A reply with another code or without data is ignored without a log entry.
				if (response?.Code == 200 && response.Data != null)
				{
					_page = response.Data.Page;
					_pageCount = response.Data.PageCount;
					var items = response.Data.Transactions?.ToArray() ?? new TransactionsData[0];
					await MainThread.InvokeOnMainThreadAsync(() =>
					{
						if (page == 1)
						{
							Transactions.Clear();
						}
						Transactions.AddRange(items);
					});
				}
			}
			catch (Exception e)
			{
				Logger.Log(e.Message);
			}
			finally
			{
				IsBusy = false;
				ShowMainPageBusyIndicator(IsBusy);
			}
		}

		string IContentViewModel.Title
		{
			get => base.Title;
			set => base.Title = value;
		}
	}
}
