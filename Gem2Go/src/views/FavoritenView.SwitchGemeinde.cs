/*
 * Adds municipalities to the favourites kept both in favoriteList and in the SQL store, then
 * signals which municipality to prepare next. An optional item first brings in every entry of
 * gemeinden sharing its Gnr that is not yet a favourite. The current Gnr is then inserted at the
 * front of the list unless the list holds it. Only if it was not already stored is it saved, the
 * favourites reloaded and the content-loaded event raised.
 */
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;

using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public partial class FavoritenView : ViewContainer
	{
		public enum GemeindeSwitchMode
		{
			PrepareGemeinde,
			LoadGemeindeWithoutWelcome,
			LoadGemeindeWithWelcome,
			LoadGemeindeNoForeground,
			ReloadGemeinde,
			AskForKioskConfig,
			PreviewDefault
		}

		public enum FavoriteViewMode { ViewFavoriten, ViewVerwalten, Simple, OnlyCommunities };
		/// <summary>
		/// Callers can pass just a number and a mode, since every later argument has a default.
		/// </summary>
		public delegate void SwitchGemeinde(int gnr, GemeindeSwitchMode switchMode, System.Action afterPrepare = null, App.AppStartParameter Params = null, bool reload = false, bool isRedirect = false);

		public delegate void FavoritesListChanged(object sender, EventArgs e);


		public new void AddFavorite(gemeindeListItem item = null)
		{
			if (item != null)
			{
				var shells = gemeinden.Where(x => x.Gnr == item.Gnr);

				//check if new data is in list
				if (shells != null && shells.Any())
				{
					foreach (var shell in shells)
					{
						if (this.favoriteList.Where(x => x.Gnr == shell.Gnr).FirstOrDefault() == null)
						{
							var shellgfi = Tools.GetFavoriteFromGemeindeItem(gemeinden.Where(x => x.Gnr == shell.Gnr).First(), DateTime.Now);
							if (shellgfi != null)
							{
								// A new entry goes to the front and is written to SQL only when no
								// stored favourite has its Gnr, so repeated calls add no duplicate
								// rows.
								this.favoriteList.Insert(0, shellgfi);
								if (!SqlDatabase.gemeindeFavoriteGetList().Where(x => x.Gnr == shellgfi.Gnr).Any())
								{
									SqlDatabase.gemeindeFavoriteAddFavorite(shellgfi);
								}
							}
						}
					}
				}

			}

			// First() throws unless gemeinden holds App.IndependentGnr. As in the loop above, it is
			// inserted only when favoriteList does not hold it yet.
			var gfi = Tools.GetFavoriteFromGemeindeItem(gemeinden.Where(x => x.Gnr == App.IndependentGnr).First(), DateTime.Now);
			if (!this.favoriteList.Any(x => x.Gnr == gfi.Gnr)) this.favoriteList.Insert(0, gfi);

			if (!SqlDatabase.gemeindeFavoriteGetList().Where(x => x.Gnr == gfi.Gnr).Any())
			{
				SqlDatabase.gemeindeFavoriteAddFavorite(gfi);

				ReloadFavorites(this, null);

				if (favoritenMode == FavoriteViewMode.ViewFavoriten)
				{
					// Here the event fires only when App.IndependentGnr is a favourite, naming
					// the entry now first in the list.
					if (favoriteList.Where(x => x.Gnr == App.IndependentGnr).Any())
					{
						OnContentLoaded(new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = favoriteList.First().Gnr });
						return;
					}
				}
				else
				{
					OnContentLoaded(new FavoriteViewContentLoadedEventArgs() { GnrToPrepare = -1 });
				}
			}
		}

	}
}
