/*
 * Runs the access card dashboard. When the view appears, a background loop fetches the card's
 * hashed QR value and details plus the site capacities every 25 seconds, and ticks a countdown
 * each second that the view shows as a fraction. When the view disappears, the shared cancellation
 * source stops the loop and the stored task is awaited, with a busy indicator shown meanwhile.
 * Commands show a site's opening hours in a dialog, switch the QR colour between black and white,
 * and pass shortcut taps on to the start view.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Gem2Go.Contracts.Models;
using Gem2Go.Contracts.Models.Api;
using Gem2Go.Contracts.Models.Api.AccessControl._Base;
using Gem2Go.Contracts.Models.Api.AccessControl.Capacity;
using Gem2Go.Contracts.ViewModels.Base;
using Gem2Go.Contracts.ViewModels.Talberex;
using Gem2Go.ViewModels.Base;
using zentero.data;
using zentero.data.sql;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Xamarin.Essentials;
using Xamarin.Forms;
using CancellationTokenSource = System.Threading.CancellationTokenSource;
using Command = MvvmHelpers.Commands.Command;
using Logger = zentero.data.Logger;

namespace Gem2Go.ViewModels
{
	public sealed class DashboardViewModel : ViewModelBase, IDashboardViewModel, IContentViewModel
	{
		private readonly ITalberexStartViewModel _talberexStartViewModel;
		private CancellationTokenSource _cts;

		private int _refreshCountDown;
		private int _shortcutSize;
		private int _qrSize;
		private string _tagNumber;
		private string _info;
		private string _validUntil;
		private string _validFrom;
		private menuItem _shortcutItem;
		private Color _qrCodeImageColor;
		private string _qrCodeValue;
		private double _qrCountDownValue;
		private Task _runTask;

		public DashboardViewModel(ITalberexStartViewModel talberexStartViewModel, busyIndicatorView busyIndicator) : base(busyIndicator, talberexStartViewModel.TalberexAccessApi)
		{
			// Starting from a completed task lets OnViewDisappeared await _runTask even if the
			// loop was never started.
			_runTask = Task.CompletedTask;
			_cts = new CancellationTokenSource();
			_talberexStartViewModel = talberexStartViewModel;
			_tagNumber = string.Empty;
			_info = string.Empty;
			// Copies the start view model's shortcut items into a new collection that this view
			// model owns.
			ShortCutItems = new ObservableRangeCollection<menuItem>(_talberexStartViewModel.ShortCutItems);
			CapacityItems = new ObservableRangeCollection<CapacityFacade>();
			ShortcutCommand = new Command(ShortcutCommandAction);
			ToggleQrCodeImageColorCommand = new Command(ToggleQrCodeImageColorCommandAction);
			CapacityCommand = new AsyncCommand<object>(CapacityCommandAction);
			QrCodeImageColor = Color.Black;
			// 1.0 means the countdown starts full, as a fresh value would after a fetch.
			QrCountDownValue = 1.0;
		}

		/// <summary>
		/// Arguments that are not a CapacityFacade are ignored. The dialog is queued on the main
		/// thread and the returned task is already complete, so the command does not wait for the
		/// user to close it.
		/// </summary>
		private static Task CapacityCommandAction(object arg)
		{
			if (!(arg is CapacityFacade capacityFacade))
			{
				return Task.CompletedTask;
			}

			var businessWeek = GetBusinessWeek(capacityFacade.Capacity.Times);
			MainThread.BeginInvokeOnMainThread(() => App.GetMessageBoxDialog("Öffnungszeiten", businessWeek, App.MessageBoxButtons.Ok, null));

			return Task.CompletedTask;
		}

		/// <summary>
		/// Lists one line per opening-time entry, in the form "Day: entry", from Sunday through
		/// Saturday. A day with several entries gets several lines. A null Times, or one where
		/// every day is null or empty, gives the fixed no-data text instead.
		/// </summary>
		private static string GetBusinessWeek(Times times)
		{
			if (times == null || IsEmptyBusinessWeekData(times))
			{
				return "Keine Daten verfügbar";
			}

			var sb = new StringBuilder();
			times.Sonntag?.ForEach(item => sb.AppendLine($"Sonntag: {item}"));
			times.Montag?.ForEach(item => sb.AppendLine($"Montag: {item}"));
			times.Dienstag?.ForEach(item => sb.AppendLine($"Dienstag: {item}"));
			times.Mittwoch?.ForEach(item => sb.AppendLine($"Mittwoch: {item}"));
			times.Donnerstag?.ForEach(item => sb.AppendLine($"Donnerstag: {item}"));
			times.Freitag?.ForEach(item => sb.AppendLine($"Freitag: {item}"));
			times.Samstag?.ForEach(item => sb.AppendLine($"Samstag: {item}"));
			return sb.ToString();
		}

		private static bool IsEmptyBusinessWeekData(Times times)
		{
			// True only when every one of the seven days is null or has no entries; one non-empty
			// day is enough to make it false.
			return !(times?.Sonntag != null && times.Sonntag.Any()) &&
			       !(times?.Montag != null && times.Montag.Any()) &&
			       !(times?.Dienstag != null && times.Dienstag.Any()) &&
			       !(times?.Mittwoch != null && times.Mittwoch.Any()) &&
			       !(times?.Donnerstag != null && times.Donnerstag.Any()) &&
			       !(times?.Freitag != null && times.Freitag.Any()) &&
			       !(times?.Samstag != null && times.Samstag.Any());
		}

		public override async Task OnViewAppeared()
		{
			try
			{
				await base.OnViewAppeared();

				if (_cts.IsCancellationRequested)
				{
					_cts = new CancellationTokenSource();
				}

				var cancellationToken = _cts.Token;
				// The loop runs off the UI thread so its one-second delays never block the view.
				// Its task is kept so OnViewDisappeared can await it.
				_runTask = Task.Run(async () =>
				{
					await RefreshAccessToken(cancellationToken);
				}, cancellationToken);
			}
			catch (Exception e)
			{
				Logger.Log(e.Message);
			}
		}

		/// <summary>
		/// Cycle trace: countDown starts at 25, so the first pass fetches at once. Each pass then
		/// decrements and waits a second, publishing 24 (0.96), 23 (0.92) and so on down to 0
		/// (0.0). On the next pass 0 is reset to 25, which fetches again, so fetches happen every
		/// 25 seconds.
		/// </summary>
		private async Task RefreshAccessToken(CancellationToken cancellationToken)
		{
			try
			{
				var interval = 25;
				var countDown = interval;
				// The auth token is read once per loop start and reused for every fetch in this
				// run.
				var authToken = SqlDatabase.getSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.TalberexApiAuthToken);
				while (true)
				{
					if (cancellationToken.IsCancellationRequested)
					{
						cancellationToken.ThrowIfCancellationRequested();
					}

					if (countDown == 0)
					{
						countDown = interval;
					}

					// This is only true right after a reset or on the first pass, since countDown
					// stays between 0 and 25.
					if (countDown % interval == 0)
					{
						var (apiResponseCardData, talberexApiErrorResponseCardData) = await _talberexStartViewModel.TalberexAccessApi.GetCardData(authToken);
						if (talberexApiErrorResponseCardData != null)
						{
							Logger.Log($"Talberex Api - GetCardData Error - Code: {talberexApiErrorResponseCardData.Code}, Message: {talberexApiErrorResponseCardData.Message}");
							countDown--;
							await Task.Delay(1000, cancellationToken);
							continue;
						}

						// Card fields are only replaced on a 200 response, so any other code keeps
						// the previous QR value and details on screen.
						if (apiResponseCardData != null && apiResponseCardData.Code == 200)
						{
							Logger.Log("Talberex Api GetCard received new access token.");
							QrCodeValue = apiResponseCardData.Data.CardHashed;
							TagNumber = apiResponseCardData.Data.CardNumber;
							Info = apiResponseCardData.Data.Info;
							ValidFrom = apiResponseCardData.Data.ValidFrom;
							ValidUntil = apiResponseCardData.Data.ValidUntil;
						}

						// Capacity is fetched even when the card call returned no usable data. A
						// capacity error is only logged and does not skip the countdown.
						var (apiResponseCapacityData, talberexApiErrorResponseCapacityData) = await _talberexStartViewModel.TalberexAccessApi.GetCapacityData(authToken);
						if (talberexApiErrorResponseCapacityData != null)
						{
							Logger.Log($"Talberex Api - GetCapacityData Error - Code: {talberexApiErrorResponseCapacityData.Code}, Message: {talberexApiErrorResponseCapacityData.Message}");
						}
						else if (apiResponseCapacityData != null && apiResponseCapacityData.Code == 200)
						{
							var capacities = apiResponseCapacityData.Data.Capacity;
							// An empty or null capacity list leaves the items already shown
							// unchanged.
							if (capacities != null && capacities.Any())
							{
								MainThread.BeginInvokeOnMainThread(() =>
								{
									// Clearing and refilling run together on the main thread
									// because the collection is bound to the view.
									CapacityItems.Clear();

									var items = capacities
										.Select(c => new CapacityFacade(c))
										.ToArray();

									CapacityItems.AddRange(items, NotifyCollectionChangedAction.Add);
								});
							}
						}
					}

					countDown--;
					// The delay observes the token, so cancellation ends the wait at once with an
					// OperationCanceledException.
					await Task.Delay(1000, cancellationToken);
					RefreshCountDown = countDown;
					QrCountDownValue = (double)countDown / interval;
				}
			}
			catch (OperationCanceledException)
			{
				// Cancellation is rethrown so the awaiting code in OnViewDisappeared sees it. Any
				// other exception is logged and ends the loop.
				throw;
			}
			catch (Exception e)
			{
				Logger.Log(e.Message);
			}
		}

		public int RefreshCountDown
		{
			get => _refreshCountDown;
			set => SetProperty(ref _refreshCountDown, value);
		}

		public int ShortcutSize
		{
			get => _shortcutSize;
			set => SetProperty(ref _shortcutSize, value);
		}

		public int QrSize
		{
			get => _qrSize;
			set => SetProperty(ref _qrSize, value);
		}

		public ObservableRangeCollection<CapacityFacade> CapacityItems { get; set; }
		public ICommand CapacityCommand { get; }

		public string TagNumber
		{
			get => _tagNumber;
			set => SetProperty(ref _tagNumber, value);
		}

		public string Info
		{
			get => _info;
			set => SetProperty(ref _info, value);
		}

		public string ValidUntil
		{
			get => _validUntil;
			set => SetProperty(ref _validUntil, value);
		}

		public string ValidFrom
		{
			get => _validFrom;
			set => SetProperty(ref _validFrom, value);
		}

		/// <summary>
		/// The busy indicator covers the wait for the loop to stop and is cleared in finally,
		/// whatever the outcome.
		/// </summary>
		public override async Task OnViewDisappeared()
		{
			try
			{
				IsBusy = true;
				ShowMainPageBusyIndicator(IsBusy);
				await base.OnViewDisappeared();
				_cts.Cancel();
				// Awaiting the cancelled loop normally throws OperationCanceledException, which
				// the first catch logs as the expected end.
				await _runTask;
			}
			catch (OperationCanceledException e)
			{
				Logger.Log($"Talberex DashboardViewModel - _runTask properly cancelled. message: {e.Message}");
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

		private void ToggleQrCodeImageColorCommandAction()
		{
			// Any colour other than black becomes black, so the toggle always ends up on one of
			// the two.
			QrCodeImageColor = QrCodeImageColor == Color.Black
				? Color.White
				: Color.Black;
		}

		private void ShortcutCommandAction(object arg)
		{
			if (!(arg is menuItem menuItem))
			{
				return;
			}

			var args = new MenuItemClickedEventArgs
			{
				MenuGuid = menuItem.KachelGid,
				MenuGroupReihung = menuItem.GruppeReihung,
				KachelFunktion = menuItem.KachelFunktion
			};
			// Shortcut taps are handed to the start view as a menu click, using the item's tile
			// id, group order and tile function.
			_talberexStartViewModel.GemeindeStartView.OnMenuItemClicked(args);
		}

		public ObservableRangeCollection<menuItem> ShortCutItems { get; set; }
		public ICommand ShortcutCommand { get; }

		public menuItem ShortCutItem
		{
			get => _shortcutItem;
			set => SetProperty(ref _shortcutItem, value);
		}

		public ICommand ToggleQrCodeImageColorCommand { get; }

		public Color QrCodeImageColor
		{
			get => _qrCodeImageColor;
			set => SetProperty(ref _qrCodeImageColor, value);
		}

		public string QrCodeValue
		{
			get => _qrCodeValue;
			set => SetProperty(ref _qrCodeValue, value);
		}

		public double QrCountDownValue
		{
			get => _qrCountDownValue;
			set => SetProperty(ref _qrCountDownValue, value);
		}
		/// <summary>
		/// The explicit interface member reads and writes the base Title, so both access paths
		/// share one value.
		/// </summary>
		string IContentViewModel.Title
		{
			get => base.Title;
			set => base.Title = value;
		}
	}
}
