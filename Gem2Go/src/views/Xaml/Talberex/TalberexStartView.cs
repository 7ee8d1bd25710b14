/*
 * Prepares the start screen from a server connection and a list of menu tiles. It logs each tile,
 * then passes the connection and a student-card visibility flag to the login view model, and
 * replaces the shortcut list. LoadData depends on BindingContext being set first; otherwise it
 * logs and returns before changing anything.
 */
using Gem2Go.Contracts;
using Gem2Go.Contracts.ViewModels;
using Gem2Go.Contracts.ViewModels.Talberex;
using Gem2Go.Contracts.Views;
using Gem2Go.Contracts.Models;

using Gem2Go.ViewModels;

using Gem2Go.views.Xaml;

using zentero.data;
using zentero.data.sql;
using zentero.data.json;

using MvvmHelpers;

using Newtonsoft.Json;

using System;
using System.Threading.Tasks;

using System.Collections.Generic;

using System.Net.Http;
using System.Net.Http.Headers;

using Xamarin.Forms;
using System.Linq;
using Gem2Go.Contracts.Api.AccessControl;
using Gem2Go.Api.TalberexMobileApi;

namespace Gem2Go.views.Xaml.Talberex
{
	public class TalberexStartView : ViewContainer, IGemeindeStartView
	{
		/// <summary>
		/// Null when BindingContext is missing or is not an ITalberexStartViewModel.
		/// </summary>
		ITalberexStartViewModel ViewModel { get { return BindingContext as ITalberexStartViewModel; } }

		public void StopTasks()
        {
			Logger.Log("[TalberexStartView] StopTasks not used.");
        }
		public void LoadData(Gem2GoHttpConnection instanceHttpConnection, gemeindeKonfig instanceConfig, List<menuItem> instanceMenuItems, List<menuItem> newItems, bool v)
		{
			if (instanceMenuItems.Any())
            {
                instanceMenuItems.ForEach((item) => {

					Logger.Log($"lbl.Text:{item.Text}, MenuGuid:{item.KachelGid}, MenuGroupReihung:{item.GruppeReihung}, Funktion:{item.KachelFunktion}");
                });
            }

            // Without a matching view model, nothing below is applied, including the shortcuts.
            if (ViewModel == null)
            {
				Logger.Log("TalberexStartView ViewModel is null.");
                return;
            }

			if (ViewModel.LoginViewModel != null)
			{
				// Stays false unless every check below passes, so a missing session or card hides
				// the entry.
				bool _isPCardVisible = false;

				if (!string.IsNullOrEmpty(instanceHttpConnection.SessionId))
				{
					if (Tools.instanceConfig.Gnr == 1967 || Tools.instanceConfig.Gnr == 3070)
					{
						// The caller waits on Result until the card request finishes.
						List<jsonPcardListItem> pcardTasks = Task.Factory.StartNew<List<jsonPcardListItem>>(() =>
						{
							return instanceHttpConnection.getDataList<jsonPcardListItem>(Gem2GoHttpConnection.Gem2GoFunktion.user_pcard.ToString(), null).Result;
						}).Result;

						if (pcardTasks != null && pcardTasks.Count > 0)
						{
							pcardItem pcard = new pcardItem();
							// Only the first returned card is checked.
							pcard.loadFromJson(instanceHttpConnection.Gnr, false, pcardTasks[0]);

							// An expired card or a non-student user leaves the flag false.
							if (pcard.eUser == pcardItem.PCardUser.student && pcard.AblaufdatumLocalDate > DateTime.Now)
							{
								_isPCardVisible = true;
							}
						}
					}
				}
				ViewModel.LoginViewModel.InstanceHttpConnection = instanceHttpConnection;
				ViewModel.LoginViewModel.IsPCardVisible = _isPCardVisible;
			}

            // A new collection replaces the old one, so earlier shortcuts are dropped.
            ViewModel.ShortCutItems = new ObservableRangeCollection<menuItem>(instanceMenuItems);
		}

		public void BuildMostUsed(List<menuItem> newItems)
		{
		}

		public event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;
		public event EventHandler AreaItemClicked;
		public void OnMenuItemClicked(MenuItemClickedEventArgs menuItemClickedEventArgs)
            => MenuItemClicked?.Invoke(this, menuItemClickedEventArgs);
	}
}
