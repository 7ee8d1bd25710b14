/*
 * Opening a municipality and the main page's handlers for the screens the dispatcher creates.
 * loadGemeindeKonfig asks the municipality's server for its configuration (getdomain, then
 * gmdconfig), stores configuration and tiles of every world in the local store and falls back to
 * the stored ones when the server does not answer; the current world's tiles become the instance
 * menu. showGemeindeStart puts the start screen of the current world (municipality, bonus world,
 * access card world, citizen card world) on the stack and loads it. The handlers close full-screen
 * views, switch the busy indicator off when a screen has loaded, forward pin taps, scanner results
 * and municipality switches, and refresh favourites and menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Gem2Go.Contracts.Views;
using Gem2Go.ViewModels.Base;
using Gem2Go.views.Xaml.Talberex;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// The animated link image the menu shows while it slides in; its animation runs while
        /// the gif plays.
        /// </summary>
        private class MenuLinkImage : CachedImageFF
        {
            public bool AnimationIsRunning { get; set; }
        }

        private MenuLinkImage menuLinkImg = new MenuLinkImage();

        #region Gemeinde laden
        /// <summary>
        /// Loads the configuration and tiles of gnr over a new connection to the municipality's
        /// server and makes them the instance configuration, connection and menu. Without an answer
        /// the stored configuration is used; false when there is none.
        /// </summary>
        private bool loadGemeindeKonfig(int gnr)
        {
            gemeindeKonfig konfig = SqlDatabase.gemeindeKonfigGet(gnr);
            string domain = konfig != null ? konfig.Domain : null;
            if (string.IsNullOrEmpty(domain))
            {
                List<jsonGmdKonfig> domainList = new Gem2GoHttpConnection(gnr, (int)App.CurrentLanguage, Tools.instanceRootDomain, false)
                    .getDataList<jsonGmdKonfig>("getdomain", new KeyValuePair<string, string>("onrgnr", gnr.ToString())).Result;
                if (domainList != null && domainList.Count == 1 && !string.IsNullOrEmpty(domainList[0].domain))
                {
                    domain = domainList[0].domain;
                }
            }

            Gem2GoHttpConnection connection = new Gem2GoHttpConnection(gnr, (int)App.CurrentLanguage, domain, false);
            List<jsonGmdKonfig> konfigList = connection.getDataList<jsonGmdKonfig>(Gem2GoHttpConnection.Gem2GoFunktion.gmdconfig.ToString()).Result;
            if (konfigList != null && konfigList.Count == 1)
            {
                jsonGmdKonfig jk = konfigList[0];
                if (konfig != null)
                {
                    SqlDatabase.gemeindeKonfigDel(konfig);
                }
                konfig = new gemeindeKonfig();
                konfig.loadFromJson(gnr, false, jk);
                konfig.HasBonusWelt = jk.bonuswelt != null;
                konfig.HasTalberexWelt = jk.talberexwelt != null;
                konfig.HasGemeindekarte = jk.gemeindekarte != null;
                konfig.HasGemCard = jk.gemcard != null;
                SqlDatabase.gemeindeKonfigAdd(konfig);

                gemeindeKonfigBonus konfigBonus = SqlDatabase.gemeindeKonfigBonusGet(gnr);
                if (konfigBonus != null)
                {
                    SqlDatabase.gemeindeKonfigBonusDel(konfigBonus);
                }
                if (jk.bonuswelt != null)
                {
                    konfigBonus = new gemeindeKonfigBonus();
                    konfigBonus.loadFromJson(gnr, false, jk.bonuswelt);
                    SqlDatabase.gemeindeKonfigBonusAdd(konfigBonus);
                }

                storeKacheln<menuGroup, menuItem>(gnr, jk.kachelgruppen,
                    SqlDatabase.gemeindeKachelGruppeGetList, SqlDatabase.gemeindeKachelGruppeDel, SqlDatabase.gemeindeKachelGruppeAdd,
                    SqlDatabase.gemeindeKachelGetList, SqlDatabase.gemeindeKachelDel, SqlDatabase.gemeindeKachelAdd);
                storeKacheln<menuGroupBonus, menuItemBonus>(gnr, jk.bonuswelt?.kachelgruppen,
                    SqlDatabase.gemeindeKachelGruppeBonusGetList, SqlDatabase.gemeindeKachelGruppeBonusDel, SqlDatabase.gemeindeKachelGruppeBonusAdd,
                    SqlDatabase.gemeindeKachelBonusGetList, SqlDatabase.gemeindeKachelBonusDel, SqlDatabase.gemeindeKachelBonusAdd);
                storeKacheln<menuGroupTalberex, menuItemTalberex>(gnr, jk.talberexwelt?.kachelgruppen,
                    SqlDatabase.gemeindeKachelGruppeTalberexGetList, SqlDatabase.gemeindeKachelGruppeTalberexDel, SqlDatabase.gemeindeKachelGruppeTalberexAdd,
                    SqlDatabase.gemeindeKachelTalberexGetList, SqlDatabase.gemeindeKachelTalberexDel, SqlDatabase.gemeindeKachelTalberexAdd);
                storeKacheln<menuGroupGemeindekarte, menuItemGemeindekarte>(gnr, jk.gemeindekarte?.kachelgruppen,
                    SqlDatabase.gemeindeKachelGruppeGemeindekarteGetList, SqlDatabase.gemeindeKachelGruppeGemeindekarteDel, SqlDatabase.gemeindeKachelGruppeGemeindekarteAdd,
                    SqlDatabase.gemeindeKachelGemeindekarteGetList, SqlDatabase.gemeindeKachelGemeindekarteDel, SqlDatabase.gemeindeKachelGemeindekarteAdd);
                storeKacheln<menuGroupGemCard, menuItemGemCard>(gnr, jk.gemcard?.kachelgruppen,
                    SqlDatabase.gemeindeKachelGruppeGemCardGetList, SqlDatabase.gemeindeKachelGruppeGemCardDel, SqlDatabase.gemeindeKachelGruppeGemCardAdd,
                    SqlDatabase.gemeindeKachelGemCardGetList, SqlDatabase.gemeindeKachelGemCardDel, SqlDatabase.gemeindeKachelGemCardAdd);
            }
            else if (konfig == null)
            {
                return false;
            }

            Tools.instanceConfig = konfig;
            instanceHttpConnection = connection;

            // The first world whose configuration exists wins; without it the municipality's own
            // tiles are shown.
            if (Tools.IsBonusWorld && konfig.HasBonusWelt)
            {
                instanceMenuGroups = SqlDatabase.gemeindeKachelGruppeBonusGetList(gnr).Cast<menuGroup>().ToList();
                instanceMenuItems = SqlDatabase.gemeindeKachelBonusGetList(gnr).Cast<menuItem>().ToList();
            }
            else if (Tools.IsTalberexWorld && konfig.HasTalberexWelt)
            {
                instanceMenuGroups = SqlDatabase.gemeindeKachelGruppeTalberexGetList(gnr).Cast<menuGroup>().ToList();
                instanceMenuItems = SqlDatabase.gemeindeKachelTalberexGetList(gnr).Cast<menuItem>().ToList();
            }
            else if (Tools.IsGemeindekarteWorld && konfig.HasGemeindekarte)
            {
                instanceMenuGroups = SqlDatabase.gemeindeKachelGruppeGemeindekarteGetList(gnr).Cast<menuGroup>().ToList();
                instanceMenuItems = SqlDatabase.gemeindeKachelGemeindekarteGetList(gnr).Cast<menuItem>().ToList();
            }
            else if (Tools.IsGemCardWorld && konfig.HasGemCard)
            {
                instanceMenuGroups = SqlDatabase.gemeindeKachelGruppeGemCardGetList(gnr).Cast<menuGroup>().ToList();
                instanceMenuItems = SqlDatabase.gemeindeKachelGemCardGetList(gnr).Cast<menuItem>().ToList();
            }
            else
            {
                Tools.eWorlds = Tools.Worlds.Default;
                instanceMenuGroups = SqlDatabase.gemeindeKachelGruppeGetList(gnr);
                instanceMenuItems = SqlDatabase.gemeindeKachelGetList(gnr);
            }
            return true;
        }

        /// <summary>
        /// Replaces the stored groups and tiles of one world of gnr by those of the configuration;
        /// each tile keeps the order of its group.
        /// </summary>
        private static void storeKacheln<TGroup, TItem>(int gnr, List<jsonGmdKonfig.KachelItemGruppe> gruppen,
            Func<int, List<TGroup>> getGroups, Func<TGroup, bool> delGroup, Func<TGroup, bool> addGroup,
            Func<int, List<TItem>> getItems, Func<TItem, bool> delItem, Func<TItem, bool> addItem)
            where TGroup : menuGroup, new()
            where TItem : menuItem, new()
        {
            foreach (TGroup oldGroup in getGroups(gnr))
            {
                delGroup(oldGroup);
            }
            foreach (TItem oldItem in getItems(gnr))
            {
                delItem(oldItem);
            }
            if (gruppen == null)
            {
                return;
            }

            foreach (jsonGmdKonfig.KachelItemGruppe jg in gruppen)
            {
                TGroup group = new TGroup();
                group.loadFromJson(gnr, false, jg);
                addGroup(group);
                if (jg.kacheln == null)
                {
                    continue;
                }
                foreach (jsonGmdKonfig.KachelGruppeItem jk in jg.kacheln)
                {
                    TItem item = new TItem();
                    item.loadFromJson(gnr, false, jk);
                    item.GruppeReihung = jg.reihung;
                    addItem(item);
                }
            }
        }

        /// <summary>
        /// The start screen of the current world.
        /// </summary>
        private IGemeindeStartView createGemeindeStartView()
        {
            if (Tools.IsBonusWorld)
            {
                return new BonusweltStartView();
            }
            if (Tools.IsTalberexWorld)
            {
                TalberexStartViewXaml talberexStart = new TalberexStartViewXaml(busyIndicator, TalberexApiInstance);
                if (talberexStart.BindingContext is ViewModelBase)
                {
                    ((ViewModelBase)talberexStart.BindingContext).GemeindeSwitch += MainPage_OnGemeindeSwitch;
                }
                return talberexStart;
            }
            if (Tools.IsGemeindekarteWorld)
            {
                GemeindeKarteStartView gemeindekarteStart = new GemeindeKarteStartView();
                gemeindekarteStart.OnReloadStart += (gnr) => reloadGmdConfig(FavoritenView.GemeindeSwitchMode.ReloadGemeinde);
                return gemeindekarteStart;
            }
            return new GemeindeStartView();
        }

        /// <summary>
        /// Puts the start screen on the stack (a new one, on a cleared stack, when rebuild is set,
        /// when there is none, when it belongs to another world or when its screen left the stack),
        /// parks the favourites and loads
        /// the start screen with the instance data. The "discover" part is shown on the first visit
        /// of a municipality.
        /// </summary>
        private void showGemeindeStart(bool rebuild)
        {
            if (rebuild || gsv == null || gsv.GetType() != createGemeindeStartViewType() || !viewContainers.Any(w => w.Content == gsv))
            {
                if (gsv != null)
                {
                    gsv.StopTasks();
                }
                // Screens of the previous start stay behind; only the bottom entry is kept.
                cleanViewContainer(false);
                foreach (MainPageViewContainer oldStart in viewContainers.Where(w => w.ContentType == MainPageViewContainer.ViewContentType.GemeindeStart).ToList())
                {
                    removeViewContainer(oldStart);
                }

                gsv = createGemeindeStartView();
                gsv.MenuItemClicked += menuClicked;
                if (gsv is GemeindeStartView)
                {
                    // the start page's area search opens the map search around the municipality
                    ((GemeindeStartView)gsv).AreaItemClicked += (s, e) => MainPage_SwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.MapView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.geofence });
                }
                addViewContainer(new MainPageViewContainer()
                {
                    Content = (View)gsv,
                    ContentType = MainPageViewContainer.ViewContentType.GemeindeStart,
                    ParkPosition = MainPageViewContainer.ViewParking.Visible,
                });
            }

            if (viewContainers.Count > 1 && viewContainers[0].ContentType == MainPageViewContainer.ViewContentType.FavoritenLayout && viewContainers[0].ParkPosition == MainPageViewContainer.ViewParking.Visible)
            {
                viewContainers[0].viewMove(MainPageViewContainer.ViewParking.Left, true, false);
            }

            int gnr = Tools.instanceConfig.Gnr;
            bool showEntdecken = App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell
                || SqlDatabase.getSetting<DateTime>(gnr, userSetting.SettingType.StartLoadingMode, DateTime.MinValue) == DateTime.MinValue;
            gsv.LoadData(instanceHttpConnection, Tools.instanceConfig, instanceMenuItems, GetLastUsedItems(), showEntdecken);
            SqlDatabase.setSetting<DateTime>(gnr, userSetting.SettingType.StartLoadingMode, DateTime.Now);
        }

        private Type createGemeindeStartViewType()
        {
            if (Tools.IsBonusWorld)
            {
                return typeof(BonusweltStartView);
            }
            if (Tools.IsTalberexWorld)
            {
                return typeof(TalberexStartViewXaml);
            }
            if (Tools.IsGemeindekarteWorld)
            {
                return typeof(GemeindeKarteStartView);
            }
            return typeof(GemeindeStartView);
        }

        /// <summary>
        /// On the first visit of a municipality (outside kiosk mode) the user is asked once whether
        /// its standard pushes should be subscribed; the answer goes to pushMsgBox_pushResult.
        /// </summary>
        private void askForStandardPushes()
        {
            int gnr = Tools.instanceConfig.Gnr;
            if (App.KioskGnr > 0 || SqlDatabase.getSetting<DateTime>(gnr, userSetting.SettingType.LastAskedPush, DateTime.MinValue) != DateTime.MinValue)
            {
                return;
            }
            SqlDatabase.setSetting<DateTime>(gnr, userSetting.SettingType.LastAskedPush, DateTime.UtcNow);
            App.GetMessageBoxDialog(AppResourceTexts.pushMsgBoxTitle, string.Format(AppResourceTexts.pushSvcGemeinde, Tools.instanceConfig.HeaderTitle),
                DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                pushMsgBox_pushResult);
        }
        #endregion

        /// <summary>
        /// Brings a container the dispatcher opened into view, the reverse of the back button: a
        /// page goes into the inner layout, which slides in; a page of its own slides in itself
        /// (a loading page follows once it has loaded); the panel it covers (the settings panel
        /// too, which slides in over the page) is parked left. The menu moves by itself.
        /// </summary>
        private void showViewContainer(MainPageViewContainer next)
        {
            int idx = viewContainers.IndexOf(next);
            if (idx < 0 || next.ContentType == MainPageViewContainer.ViewContentType.Menu)
            {
                return;
            }

            if (next.ContentType == MainPageViewContainer.ViewContentType.Content)
            {
                if (innerLayout.ParkPosition != MainPageViewContainer.ViewParking.Visible)
                {
                    innerLayout.viewMove(MainPageViewContainer.ViewParking.Visible);
                }
            }
            else if (!(next.Content is ViewContainer))
            {
                Task<bool> moved = next.viewMove(MainPageViewContainer.ViewParking.Visible);
                // the settings panel has slid in over the page: that page hides and the bar takes taps again
                if (next == settingLayout && idx > 0)
                {
                    MainPageViewContainer covered = viewContainers[idx - 1];
                    moved.ContinueWith(t => gemeindekarteTask_Completed(covered, t));
                }
            }

            MainPageViewContainer prev = idx > 0 ? viewContainers[idx - 1] : null;
            if (prev != null && prev.ContentType != MainPageViewContainer.ViewContentType.Content && prev.ContentType != MainPageViewContainer.ViewContentType.Menu
                && prev.ParkPosition == MainPageViewContainer.ViewParking.Visible)
            {
                prev.viewMove(MainPageViewContainer.ViewParking.Left);
            }
        }

        #region Handler der Ansichten
        /// <summary>
        /// Removes a full-screen photo or kiosk view from the page and shows the page below again.
        /// </summary>
        private void closeFullscreenView(View fullscreenView)
        {
            if (fullscreenView != null && rootGrid.Children.Contains(fullscreenView))
            {
                rootGrid.Children.Remove(fullscreenView);
                if (!App.IsAnimationEnabled())
                {
                    mainLayout.Opacity = 1.0d;
                }
                else
                {
                    mainLayout.FadeTo(1.0d);
                }
                if (viewContainers.Count != 0 && viewContainers.Last().Content is ViewContainer)
                {
                    ((ViewContainer)viewContainers.Last().Content).RestoreBarButtons();
                }
            }
            resetIdleTimer();
        }

        private void Fotoview_OnFotoClicked(object sender, EventArgs e)
        {
            closeFullscreenView(sender as View);
        }

        private void _kioskView_OnKioskClicked(object sender, EventArgs e)
        {
            closeFullscreenView(sender as View);
            // a tapped playlist entry leads on to the tile its timeline names
            var item = (e as kioskView.KioskLoadEventArgs)?.ActionValue as zentero.data.sql.kioskItem;
            var tile = item == null ? null : instanceMenuItems?.FirstOrDefault(a => a.KachelId == item.ExitScreensaverKachelId);
            if (tile != null)
                menuClicked(this, new Gem2Go.Contracts.Models.MenuItemClickedEventArgs() { MenuGroupReihung = -1, MenuGuid = tile.KachelGid });
        }

        /// <summary>
        /// A zoomed photo keeps the swipes for itself.
        /// </summary>
        private void MainPage_OnFotoZoomed(object sender, bool zoomedIn)
        {
            RemovePanGestureRecognizer = zoomedIn;
        }

        /// <summary>
        /// A screensaver (photo slideshow or kiosk playlist) is up: overlays close, the page counts
        /// as idle and the photo timer starts.
        /// </summary>
        private void fullscreenFoto_IdleDetected()
        {
            Tools.idleTimeout = 0;
            if (overlayKioskLinker != null)
            {
                RemoveLinkerPanel();
            }
            if (IsBottomInfoSheetAvailable)
            {
                CloseBottomInfoSheet();
            }
            resetNextFotoTimer();
        }

        /// <summary>
        /// A screen opened by the dispatcher has loaded.
        /// </summary>
        private void viewContentLoaded(object sender, EventArgs e)
        {
            busyIndicator.setLoading(false);
        }

        private void _fotoView_FullscreenFotoLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _kioskView_KioskLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _mapView_ListMapContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _mapView_MapViewContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _telteviaPinView_ContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _telteviaPinView_CardContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _wikitudeView_ContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _favoritenView_GemeindeManageContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _barrierefreiheitView_ContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);
        private void _sprachenView_SprachenViewContentLoaded(object sender, EventArgs e) => viewContentLoaded(sender, e);

        /// <summary>
        /// A tapped pin carries the event args of the content it opens.
        /// </summary>
        private void _mapView_OnPinClicked(object sender, EventArgs e)
        {
            MainPage_SwitchContent(sender, e);
        }

        private void _mapView_ListMapOnPinClicked(object sender, EventArgs e) => _mapView_OnPinClicked(sender, e);
        private void _wikitudeView_OnPinClicked(object sender, EventArgs e) => _mapView_OnPinClicked(sender, e);

        /// <summary>
        /// The push list changed: the new subscriptions are synchronised with the server.
        /// </summary>
        private void _pushListView_PushesChanged(Gem2GoHttpConnection.Gem2GoFunktion funktion, bool add, int totalCount)
        {
            pushNeedResync = true;
            Tools.arePushTagSync?.Set();
        }

        /// <summary>
        /// Settings that change the menu (e.g. the world or the font size) rebuild it.
        /// </summary>
        private void _appsettings_OnReloadMenu(object sender, EventArgs e)
        {
            if (MenuController != null)
            {
                MenuController.UpdateMenuList();
            }
            ReloadLayout(true);
        }

        private void _appsettings_Refresh(object sender, EventArgs e)
        {
            updateSettingsPage(App.KioskGnr > 0);
            // the settings page is built again in the new font size; the wait the app settings showed ends
            busyIndicator.setLoading(false);
        }

        /// <summary>
        /// The payment switch of the settings shows or hides the payment entries of settings and
        /// bottom bar.
        /// </summary>
        private void MainPage_OnEnableTelteVia(object sender, PushSwitchSwitchedEventArgs e)
        {
            updateSettingsPage(App.KioskGnr > 0);
            ReloadBottomSheetContent();
        }

        /// <summary>
        /// A new language: the current municipality is loaded again in it.
        /// </summary>
        private void _sprachenView_UpdateFavoriten(object sender, EventArgs e)
        {
            if (Tools.instanceConfig != null && Tools.instanceConfig.Gnr > 0)
            {
                reloadGmdConfig(FavoritenView.GemeindeSwitchMode.ReloadGemeinde, true);
            }
        }

        /// <summary>
        /// Favourites or the data behind the menu changed: the favourites list and the menu are
        /// refreshed on the main thread.
        /// </summary>
        private void MainPage_OnFavoritenUpdated(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (favoritenLayout != null)
                {
                    favoritenLayout.ReloadFavorites(sender, e);
                }
                if (MenuController != null)
                {
                    MenuController.UpdateMenuList();
                }
            });
        }

        /// <summary>
        /// An action of a dialog failed: the error is logged and shown.
        /// </summary>
        private void SetError(string message, string source, Exception ex)
        {
            Logger.Log(source + ": " + (ex != null ? ex.ToString() : message));
            Device.BeginInvokeOnMainThread(() =>
            {
                busyIndicator.setLoading(false);
                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, string.IsNullOrEmpty(message) ? AppResourceTexts.dlgErrCouldNotLoadData : message, App.MessageBoxButtons.Ok, null);
            });
        }

        /// <summary>
        /// A login (or logout) of a screen reloads the municipality, in the bonus world with its
        /// start screen, and then shows the screen's message.
        /// </summary>
        private void LoginDetailView_OnGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage, LoadBottomInfoSheetEventArgs bottomInfoSheet)
        {
            onSelrevexLinkTap(this, gnr, switchMode, redirectToStartPage, bottomInfoSheet);
        }

        /// <summary>
        /// The second-factor view finished the login: the municipality is loaded with the new
        /// session.
        /// </summary>
        private void LoginDetailView_OnGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode switchMode, Action afterPrepare, App.AppStartParameter Params, bool reload)
        {
            MainPage_OnGemeindeSwitch(gnr, switchMode, afterPrepare, Params, reload);
        }

        /// <summary>
        /// The guest authentication finished: the stack is cleared and the municipality is loaded
        /// again with the new session, so its start screen shows the signed-in state.
        /// </summary>
        private void LoginDetailView_OnGemeindeSwitchTalberex(int gnr, FavoritenView.GemeindeSwitchMode switchMode, Action afterPrepare, App.AppStartParameter Params, bool reload)
        {
            cleanViewContainer(false);
            instanceHttpConnection = null;
            MainPage_OnGemeindeSwitch(gnr, switchMode, afterPrepare, Params, reload);
        }

        /// <summary>
        /// The citizen card profile logged out: the world starts again from its start screen and
        /// the profile's message is shown.
        /// </summary>
        private void GemeindekarteProfilDetailView_OnGemeindeSwitchGemeindekarte(int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage, LoadBottomInfoSheetEventArgs bottomInfoSheet)
        {
            cleanViewContainer(false);
            instanceHttpConnection = null;
            MainPage_OnGemeindeSwitch(gnr, switchMode, () =>
            {
                if (bottomInfoSheet != null)
                {
                    MainPage_SwitchContent(this, bottomInfoSheet);
                }
            });
        }

        /// <summary>
        /// Opens the bonus world of the current municipality.
        /// </summary>
        private void LoadBonuswelt()
        {
            if (Tools.instanceConfig == null || !Tools.instanceConfig.HasBonusWelt)
            {
                return;
            }
            Tools.eWorlds = Tools.Worlds.Bonuswelt;
            cleanViewContainer(false);
            instanceHttpConnection = null;
            busyIndicator.setLoading(true);
            MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, () =>
            {
                busyIndicator.setLoading(false);
            });
        }

        /// <summary>
        /// The scanner delivered a code; the scanner view itself opens what the code holds, so
        /// the main page only ends the busy state and counts the scan.
        /// </summary>
        private void qrScanView_OnQrKodeScanned(object sender, string result)
        {
            busyIndicator.setLoading(false);
            Tools.piwikTracker.trackAction(null, "Aktion, QR-Code gescannt", null);
        }
        #endregion
    }
}
