/*
 * Each search first validates the stored user, then asks the access API for products with the auth
 * token and the search text. It replaces the bound collection on the main thread only when the
 * response code is 200. API errors and exceptions are only logged, and every failure path leaves
 * the list as it was.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Contracts.Models.Api.AccessControl.Products;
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
	/// The products the registered card pays for: all of them when the view appears, those whose
	/// name matches the text of PerformSearchCommand after a search.
	/// </summary>
	public sealed class TalberexProductsViewModel : ViewModelBase, ITalberexProductsViewModel, IContentViewModel
	{
		private readonly ITalberexRestApiClient _talberexApi;

		public TalberexProductsViewModel(busyIndicatorView busyIndicator, ITalberexRestApiClient talberexRestApiClient) : base(busyIndicator, talberexRestApiClient)
		{
			// A null client falls back to a new default access API instance.
			_talberexApi = talberexRestApiClient ?? new Api.TalberexMobileApi.TalberexAccessApi();
			ProductSearchResult = new ObservableRangeCollection<Product>();
			// A parameter that is not a string becomes null, the same search the view runs when it
			// appears.
			PerformSearchCommand = new AsyncCommand<object>(search => Search(search as string));
		}

		public ObservableRangeCollection<Product> ProductSearchResult { get; }
		public ICommand PerformSearchCommand { get; }

		public override async Task OnViewAppeared()
		{
			await base.OnViewAppeared();
			await Search(null);
		}

		private async Task Search(string search)
		{
			try
			{
				var validateResult = await ValidateUser();
				// With no valid registration nothing is fetched and the list keeps its contents.
				if (!validateResult.IsValid)
				{
					return;
				}

				var (response, error) = await _talberexApi.GetProducts(validateResult.AuthToken, search);
				if (error != null)
				{
					Logger.Log($"Talberex Api - GetProducts Error - Code: {error.Code}, Message: {error.Message}");
					return;
				}

				// Any other code, or a null response, leaves the list unchanged.
				if (response?.Code == 200)
				{
					// Null Data yields an empty array, so a successful empty answer clears the
					// list.
					var products = response.Data?.ToArray() ?? new Product[0];
					// The collection is bound to the UI, so it is changed on the main thread.
					await MainThread.InvokeOnMainThreadAsync(() =>
					{
						ProductSearchResult.Clear();
						// Clear then AddRange replaces the whole result rather than merging it
						// with earlier results.
						ProductSearchResult.AddRange(products);
					});
				}
			}
			catch (Exception e)
			{
				// Exceptions are swallowed here, so the command never faults and the list stays as
				// it was.
				Logger.Log(e.Message);
			}
		}

		/// <summary>
		/// The explicit interface member forwards to the base Title, so both names read and write
		/// the same value.
		/// </summary>
		string IContentViewModel.Title
		{
			get => base.Title;
			set => base.Title = value;
		}
	}
}
