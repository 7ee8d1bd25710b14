/*
 * Lists one privacy-notice row per municipality, tapping a row opens a generic view loaded with
 * datenschutz_get. In kiosk mode, and in the TalroNo, IxraLio, Kommunalmesse and CompanyGreen
 * editions, the list holds one municipality read by a fixed Gnr from the local database. Otherwise
 * it holds the user's favourites, matched against the cached FavoritenView.gemeinden list and
 * sorted with the most recently used first. Each row gets the same info text and differs only in
 * name, Gnr and HasApp.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class datenschutzListView : MasterListView
    {
        public datenschutzListView() : base(true, false)
        {
        }

        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.None;
        }

        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.datenschutz_get;
        }

        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            // Only datenschutzItem taps are forwarded; the tapped item travels along as
            // SourceItemData for the target view.
            if (((ItemTappedEventArgs)e).Item is datenschutzItem)
            {
                this.OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.datenschutz_get,
                    SourceItemData = (datenschutzItem)((ItemTappedEventArgs)e).Item
                });
            }
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<gemeindeFavorite> favoriteList = new List<gemeindeFavorite>();
            // The kiosk check comes first, so a kiosk Gnr above zero wins over any edition
            // setting.
            if (App.KioskGnr > 0) // Kiosk Mode fester Gnr
            {
                gemeindeKonfig konfig = SqlDatabase.gemeindeKonfigGet(App.KioskGnr);
                // If that municipality has no local configuration, the list stays empty and
                // nothing is shown.
                if (konfig != null)
                {
                    favoriteList.Add(new gemeindeFavorite() { Gnr = konfig.Gnr, Name = konfig.MobileName, HasApp = konfig.HasApp });
                }
            }
            else if (App.ApplicationRunAs == App.AppRunAs.TalroNo)
            {
                gemeindeKonfig konfig = SqlDatabase.gemeindeKonfigGet(2182);
                if (konfig != null)
                {
                    favoriteList.Add(new gemeindeFavorite() { Gnr = konfig.Gnr, Name = konfig.MobileName, HasApp = konfig.HasApp });
                }
            }
            else if (App.ApplicationRunAs == App.AppRunAs.IxraLio)
            {
                gemeindeKonfig konfig = SqlDatabase.gemeindeKonfigGet(3091);
                if (konfig != null)
                {
                    // IxraLio and Kommunalmesse set HasApp to true whatever the configuration
                    // says.
                    favoriteList.Add(new gemeindeFavorite() { Gnr = konfig.Gnr, Name = konfig.MobileName, HasApp = true, Width = LayoutSettings.appContainerWidthCurrent });
                }
            }
            else if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
            {
                gemeindeKonfig konfig = SqlDatabase.gemeindeKonfigGet(3108); // Standard: Kommunalmesse
                if (konfig != null)
                {
                    favoriteList.Add(new gemeindeFavorite() { Gnr = konfig.Gnr, Name = konfig.MobileName, HasApp = true, Width = LayoutSettings.appContainerWidthCurrent });
                }
            }
            else if (App.ApplicationRunAs == App.AppRunAs.CompanyGreen)
            {
                gemeindeKonfig konfig = SqlDatabase.gemeindeKonfigGet(20112); // Standard: CompanyGreen
                if (konfig != null)
                {
                    // CompanyGreen takes only Gnr and Name, so HasApp keeps its default.
                    favoriteList.Add(new gemeindeFavorite() { Gnr = konfig.Gnr, Name = konfig.MobileName });
                }
            }
            else
            {
                List<gemeindeListItem> gemeinden = FavoritenView.gemeinden;
                // Without the cached municipality list, no favourites can be matched and the page
                // stays empty.
                if (gemeinden != null && gemeinden.Any())
                {
                    List<gemeindeFavorite> dbFavoritGemeinden = SqlDatabase.gemeindeFavoriteGetList();

                    // An inner join: a favourite whose Gnr is missing from the cached list is
                    // dropped. The flags are exclusive in order App, Amtswege, Mapfinder; for
                    // example HasApp false, HasAmtswege true and HasMapfinder true gives
                    // HasAmtswege true and HasMapfinder false.
                    favoriteList = new List<gemeindeFavorite>(
                        (from itemGmd in gemeinden
                         join fav in dbFavoritGemeinden on itemGmd.Gnr equals fav.Gnr
                         select new gemeindeFavorite() { Gnr = itemGmd.Gnr, Name = itemGmd.Name, LastUsed = fav.LastUsed, HasApp = itemGmd.HasApp, HasAmtswege = itemGmd.HasAmtswege && !itemGmd.HasApp, HasMapfinder = itemGmd.HasMapfinder && !itemGmd.HasAmtswege && !itemGmd.HasApp, Width = LayoutSettings.appContainerWidthCurrent })
                         .OrderByDescending(x => x.LastUsed));
                }
            }

            if (favoriteList != null && favoriteList.Any())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (gemeindeFavorite gmdFavorite in favoriteList)
                    {
                        datenschutzItem item = new datenschutzItem()
                        {
                            Bezeichnung = gmdFavorite.Name.Trim(),
                            Text = AppResourceTexts.txtDatenschutzInfo,
                            Gnr = gmdFavorite.Gnr,
                            onrgnr = gmdFavorite.Gnr.ToString(),
                            HasApp = gmdFavorite.HasApp
                        };
                        this.Items.Add(item);
                    }
                }); // ende BeginInvokeOnMainThread
            }
        }
    }
}
