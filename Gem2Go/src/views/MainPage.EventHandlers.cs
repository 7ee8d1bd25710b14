/*
 * Handles events from MainPage's child views, message boxes and connection, turning each into a
 * content switch, a Gemeinde reload, a dialog or a tracking call. Several handlers block on
 * network calls through .Result or start work with Task.Factory, so UI changes are queued through
 * Device.BeginInvokeOnMainThread. Reloads follow one pattern: cleanViewContainer clears the
 * current view, the HTTP connection is set to null when a session ends, and
 * MainPage_OnGemeindeSwitch or reloadGmdConfig loads the Gemeinde again. The busy indicator is
 * switched on before slow work and off again on the success and error paths these handlers show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// UpdateSearchView(true) runs synchronously here, while the favorites reload is queued to
        /// the main thread with a null sender and args.
        /// </summary>
        private void MainPage_VisitViewContainerContent()
        {
            this.favoritenLayout.UpdateSearchView(true);
            Device.BeginInvokeOnMainThread(() => this.favoritenLayout.ReloadFavorites(null, null));
        }

        private void MainPage_SettingsChanged(object s, EventArgs eS)
        {
            // The flag is true only when a kiosk Gemeinde number is set, that is KioskGnr above
            // zero.
            this.updateSettingsPage(App.KioskGnr > 0);
        }

        /// <summary>
        /// Opens the QR scanner only when allowed is true, passing a new empty menuItem as the
        /// source item.
        /// </summary>
        private void MainPage_OpenQrScanner(bool allowed)
        {
            if (allowed)
                this.MainPage_SwitchContent(null, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.QrScanner, SourceItemData = new menuItem() });
        }

        private void MainPage_VisitDetailViewContainerContent(object sender, EventArgs e)
        {
            // Only shows the busy indicator; MainPage_VisitViewContainerAction hides it again once
            // the content switch has been made.
            this.busyIndicator.setLoading(true);
        }

        private void MainPage_VisitViewContainerAction(object sender, LoadContentEventArgs lcd)
        {
            // Passes the requested function and source item on to the generic view; the busy
            // indicator is hidden afterwards through the main-thread queue.
            this.MainPage_SwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = lcd.TargetFunktion, SourceItemData = lcd.SourceItemData });
            Device.BeginInvokeOnMainThread(() => { this.busyIndicator.setLoading(false); });
        }

        /// <summary>
        /// After a Gemeinde switch, updates the menu list when a menu controller exists, clears the
        /// bar buttons by passing BarButtons.None with addButton false, and reloads the bottom
        /// sheet content.
        /// </summary>
        private void MainPage_OnGemeindeSwitch(object sender, EventArgs e)
        {
            if (this.MenuController != null)
                this.MenuController.UpdateMenuList();
            this.SetBarButtons(null, new ViewContainer.BarButtonEventArgs() { addButton = false, barButtons = BarButtons.None }, IconImage.TapImageType.None);
            this.ReloadBottomSheetContent();
        }

        /// <summary>
        /// In kiosk mode, KioskGnr above zero, the Gemeinde loads directly without the welcome;
        /// otherwise the switch mode asks for the kiosk config. The menu list is updated before the
        /// reload and the menu items are refreshed after it has been started.
        /// </summary>
        private void MainPage_OnWelcomeNextPage(object sender, EventArgs e)
        {
            if (this.MenuController != null)
                this.MenuController.UpdateMenuList();

            this.cleanViewContainer(false);
            this.reloadGmdConfig(App.KioskGnr > 0 ? FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome : FavoritenView.GemeindeSwitchMode.AskForKioskConfig, false);

            if (this.favoritenLayout != null)
            {
                // The search view update runs on a background task, and only the favorites reload
                // returns to the main thread.
                Task.Factory.StartNew(() =>
                {
                    this.favoritenLayout.UpdateSearchView(false);
                    Device.BeginInvokeOnMainThread(() => this.favoritenLayout.ReloadFavorites(null, null));
                });
            }

            if (this.MenuController != null)
                this.MenuController.RefreshMenuItems();
        }

        /// <summary>
        /// Clears the container with cleanViewContainer(true) and reloads the Gemeinde config
        /// without the welcome, passing on the reload flag.
        /// </summary>
        private void MainPage_OnStandalone(int gnr, FavoritenView.GemeindeSwitchMode switchMode, Action afterPrepare, App.AppStartParameter Params, bool reload)
        {
            this.cleanViewContainer(true);

            if (App.ApplicationRunAs == App.AppRunAs.Valvolio)
            {
                if (this.favoritenLayout != null)
                {
                    // In Valvolio mode, reads the default travel-info Gemeinde stored under the
                    // independent Gnr, with -1 as the default when nothing is stored, and appends
                    // it as a favorite before the search view and favorites are refreshed.
                    int favoritGnr = SqlDatabase.getSetting<int>(App.IndependentGnr, userSetting.SettingType.ValvolioDefaultGmdForTravelInfo, -1);
                    this.favoritenLayout.appendFavorit(favoritGnr);
                    this.favoritenLayout.UpdateSearchView(false);

                    Device.BeginInvokeOnMainThread(() => this.favoritenLayout.ReloadFavorites(null, null));
                }
            }

            this.reloadGmdConfig(FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, reload);
        }

        /// <summary>
        /// Fetches a jsonZeitungListItem list for the tapped item and opens it as a file only when
        /// exactly one entry with a non-empty datei comes back. An empty list, several entries or
        /// an empty datei show the could-not-open dialog instead. Any exception, including one that
        /// .Result wraps in an AggregateException, is logged and shown as a red bottom info sheet
        /// that hides itself.
        /// </summary>
        private void MainPage_OnLoadPush(object sender, LoadContentEventArgs lcd)
        {
            Device.BeginInvokeOnMainThread(() => { this.busyIndicator.setLoading(true); });

            try
            {
                // The server function name is TargetFunktion, and detailonr and onrgnr are sent as
                // integer strings taken from the source item; .Result blocks the calling thread
                // until the response arrives.
                List<jsonZeitungListItem> zeitunglist =
                    this.instanceHttpConnection.getDataList<jsonZeitungListItem>(
                        lcd.TargetFunktion.ToString(),
                        new KeyValuePair<string, string>("detailonr", lcd.SourceItemData.onrAsInt.ToString()),
                        new KeyValuePair<string, string>("onrgnr", lcd.SourceItemData.onrGnrAsInt.ToString())
                    ).Result;

                // Example: one entry with datei set opens as a file action carrying its name, URL,
                // size and extension, while two entries, or one entry with an empty datei, lead to
                // the error dialog.
                if (zeitunglist != null && zeitunglist.Count == 1 && !string.IsNullOrEmpty(zeitunglist[0].datei))
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.busyIndicator.setLoading(false);
                        this.MainPage_SwitchContent(this, new MasterDetailView.ActionLoadEventArgs() {
                            TypeOfAction = MasterDetailView.ActionType.File,
                            ActionValue = new MasterDetailView.FileData() { FileBez = zeitunglist[0].dateibez, FileUrl = zeitunglist[0].datei, FileSize = zeitunglist[0].dateisize, FileExtension = zeitunglist[0].dateiextension }
                        });
                    });
                else
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.busyIndicator.setLoading(false);
                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblCouldNotOpenFile, App.MessageBoxButtons.Ok, null);
                    });
                    
            } catch (Exception ex)
            {
                // The three error steps are queued one after another on the main thread, so the
                // indicator is cleared before the info sheet is switched in.
                Device.BeginInvokeOnMainThread(() => this.busyIndicator.setLoading(false));
                Logger.Log(ex.ToString());
                Device.BeginInvokeOnMainThread(() => { MainPage_SwitchContent(this, new LoadBottomInfoSheetEventArgs { Meldung = AppResourceTexts.dlgErrCouldNotLoadData.ToUpper(), FAMeldungIcon = FontAwesome.FAExclamationCircle, AutoHide = true, EStatus = LoadBottomInfoSheetEventArgs.Status.Red }); });
            }
        }

        /// <summary>
        /// Does the same lookup as MainPage_OnLoadPush, but on jsonDateiListItem and without the
        /// busy indicator. When the result is not exactly one entry with a datei, nothing is shown.
        /// Exceptions are logged and reported in a message box rather than a bottom sheet.
        /// </summary>
        private void MainPage_OnLoadPushV4(object sender, LoadContentEventArgs lcd)
        {
            try
            {
                List<jsonDateiListItem> dateilist =
                this.instanceHttpConnection.getDataList<jsonDateiListItem>(
                    lcd.TargetFunktion.ToString(),
                    new KeyValuePair<string, string>("detailonr", lcd.SourceItemData.onrAsInt.ToString()),
                    new KeyValuePair<string, string>("onrgnr", lcd.SourceItemData.onrGnrAsInt.ToString())
                ).Result;

                // On this item type the extension is read from the fileextenstion field.
                if (dateilist != null && dateilist.Count == 1 && !string.IsNullOrEmpty(dateilist[0].datei))
                    Device.BeginInvokeOnMainThread(() => this.MainPage_SwitchContent(this, new MasterDetailView.ActionLoadEventArgs
                    {
                        TypeOfAction = MasterDetailView.ActionType.File,
                        ActionValue = new MasterDetailView.FileData { FileUrl = dateilist[0].datei, FileSize = dateilist[0].dateisize, FileBez = dateilist[0].dateibez, FileExtension = dateilist[0].fileextenstion }
                    }));
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
                Device.BeginInvokeOnMainThread(() => {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);
                });
            }
        }

        /// <summary>
        /// Switches to Gemeinde gnr and, in the callback, rebuilds the most-used list on gsv from
        /// GetLastUsedItems. In the bonus world, gsv's tasks are stopped and its data is reloaded
        /// on the main thread before that rebuild. With redirectToStartPage set, the container is
        /// cleared and a second switch without the welcome follows, after which bottomInfoSheet is
        /// shown if one was given.
        /// </summary>
        private void onSelrevexLinkTap(object sender, int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage, LoadBottomInfoSheetEventArgs bottomInfoSheet)
        {
            this.MainPage_OnGemeindeSwitch(gnr, switchMode, () =>
            {
                List<menuItem> newItems =this.GetLastUsedItems();
                if (this.gsv != null)
                {
                    if(Tools.IsBonusWorld)
                    {
                        this.gsv.StopTasks();
                        // The last LoadData argument is true for the two SOLNOREN run modes, or
                        // when no LastUpdate setting is stored yet and the DateTime.MinValue
                        // default comes back.
                        Device.BeginInvokeOnMainThread(() => { this.gsv.LoadData(this.instanceHttpConnection, Tools.instanceConfig, this.instanceMenuItems, newItems,
                            App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell ||
                            SqlDatabase.getSetting<DateTime>(Tools.instanceConfig.Gnr, userSetting.SettingType.LastUpdate, DateTime.MinValue) == DateTime.MinValue); });
                        // The status bar is reloaded here only when no redirect to the start page
                        // follows.
                        if (!redirectToStartPage)
                            this.ReloadStatusBar();
                    }
                    this.gsv.BuildMostUsed(newItems);
                }

                if (redirectToStartPage)
                {
                    this.cleanViewContainer(false);
                    this.MainPage_OnGemeindeSwitch(gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, () =>
                    {
                        if (bottomInfoSheet != null)
                            this.MainPage_SwitchContent(sender, bottomInfoSheet);
                    }, null, false, false);
                }
            }, null, false, false);
        }
        /// <summary>
        /// Does the same Gemeinde switch and optional redirect as the overload above, without
        /// refreshing gsv, and shows the bottom sheet with a null sender.
        /// </summary>
        private void onSelrevexLinkTap(int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage, LoadBottomInfoSheetEventArgs bottomInfoSheet)
        {
            this.MainPage_OnGemeindeSwitch(gnr, switchMode, () => {

                if (redirectToStartPage)
                {
                    this.cleanViewContainer(false);
                    this.MainPage_OnGemeindeSwitch(gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, () => {
                        if (bottomInfoSheet != null)
                            this.MainPage_SwitchContent(null, bottomInfoSheet);
                    }, null, false, false);
                }
            }, null, false, false);
        }

        /// <summary>
        /// In kiosk mode, links are refused with an error dialog. Otherwise, only an amtswegeItem
        /// source with a non-empty Externallink is opened, on the main thread and only if
        /// App.GetUriLauncher is set; other item types are ignored.
        /// </summary>
        private void onLinkTap(LoadContentEventArgs lcd)
        {
            try
            {
                if (App.KioskGnr > 0)
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblCouldNotOpenLinkKiosk, App.MessageBoxButtons.Ok, null);
                else
                {
                    if (lcd != null && lcd.SourceItemData != null && lcd.SourceItemData is amtswegeItem)
                    {
                        String amtswegeFormularLink = ((amtswegeItem)lcd.SourceItemData).Externallink;
                        if (!string.IsNullOrEmpty(amtswegeFormularLink))
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (App.GetUriLauncher != null)
                                    App.GetUriLauncher(amtswegeFormularLink);
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex.ToString());
                Device.BeginInvokeOnMainThread(() => {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);
                });
            }
        }

        private void pushMsgBox_pushResult(object pushMsgBoxSender, App.MessageBoxResult eRes)
        {
            // OnPlatform picks the confirming button for the platform: Yes for the first two
            // targets and Ok for the third. On confirm, the standard pushes are added on a
            // background task.
            if (eRes.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                new TaskFactory().StartNew(() => this.AddStandardPushes());
        }

        private void MainPage_VisitDetailViewContainerAction(LoadContentEventArgs lcd, bool allowed)
        {
            if (allowed)
                this.MainPage_SwitchContent(null, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = lcd.TargetFunktion });
        }

        /// <summary>
        /// On confirm, clears the stored ClientSessionId, sets the HTTP connection to null and
        /// reloads the current Gemeinde without the welcome, so no old client session id stays
        /// stored.
        /// </summary>
        private void clientSessionMsgBox_Result(object sender, App.MessageBoxResult e)
        {
            if (e.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
            {
                SqlDatabase.setSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.ClientSessionId, null);
                this.cleanViewContainer(false);
                this.instanceHttpConnection = null;
                this.MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, null, false, false);
            }
        }

        /// <summary>
        /// On confirm, the Gemeindekarte logout is sent to the server only when a connection with a
        /// session id exists. That call runs on a background task, and a failure there is logged
        /// and reported but does not stop the local cleanup. Both paths clear ServerSessionId, set
        /// the connection to null and reload the Gemeinde without the welcome.
        /// </summary>
        private void logoutGemeindekarteMsgBox_Result(object sender, App.MessageBoxResult e)
        {
            if (e.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
            {
                if (this.instanceHttpConnection != null && !string.IsNullOrEmpty(this.instanceHttpConnection.SessionId))
                {
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            await this.instanceHttpConnection.setUserLoggedInForGemeindekarte(null, true);
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex.ToString());
                            Device.BeginInvokeOnMainThread(() => { App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok); });
                        }
                        // This runs after the logout attempt, whether that attempt succeeded or
                        // threw.
                        SqlDatabase.setSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.ServerSessionId, null);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.cleanViewContainer(false);
                            this.instanceHttpConnection = null;
                            this.MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, null, false, false);
                        });
                    });
                    // Returning here stops the synchronous cleanup below from running as well as
                    // the background one.
                    return;
                }

                SqlDatabase.setSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.ServerSessionId, null);
                this.cleanViewContainer(false);
                this.instanceHttpConnection = null;
                this.MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, null, null, false, false);
            }
        }

        /// <summary>
        /// Copies the start parameter's function, item and ids onto a generic-view switch, then
        /// hides the busy indicator through the main-thread queue.
        /// </summary>
        private void SwitchToStartParameter(App.AppStartParameter param)
        {
            this.MainPage_SwitchContent(this, new LoadContentEventArgs()
            {
                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                TargetFunktion = param.Funktion,
                SourceItemData = param,
                TypId = param.Typ,
                KachelGid = param.KachelGid,
                Schnitzeljagd = param.Schnitzeljagd,
                SenderOnr = param.SenderOnr,
                LebenslagePageLk = param.Lk,
                LebenslagePageContentId = param.ContentId,
                InstanceId = param.InstanceId,
                ProviderId = param.ProviderId,
                PCardId = param.PCardId,
                KachelId = param.MenuKachelId
            });
            Device.BeginInvokeOnMainThread(() => { this.busyIndicator.setLoading(false); });
        }

        private void pushSwitch_Switched(Dictionary<string, string> logParam, object s, PushSwitchSwitchedEventArgs eF)
        {
            // Logs enableBC at most once per logParam dictionary: only when the switch turns on, a
            // Gemeinde with Gnr above zero is configured and no gemeinde key has been added yet.
            // The ContainsKey check also keeps Dictionary.Add from throwing on a second call.
            if (Tools.instanceConfig != null && Tools.instanceConfig.Gnr > 0 && eF.NewState && !logParam.ContainsKey("gemeinde"))
            {
                logParam.Add("gemeinde", Tools.instanceConfig.MobileName);
                App.LogEvent("enableBC", logParam);
            }
        }

        /// <summary>
        /// On a failed load, shows an error dialog on the main thread and offers Retry only when
        /// the args carry both a connection and loading data for LoadListData. On success, tracks
        /// the view through piwikTracker. The busy indicator is hidden in both cases, and Retry
        /// switches it on again before reloading.
        /// </summary>
        private void masterListView_OnLoaded(MasterListView masterListView, LoadContentEventArgs lcd, menuItem miTapped, object sender, EventArgs e)
        {
            // Only ContentLoadedEventArgs with loadSuccess false count as a failure; any other
            // EventArgs goes to the tracking branch.
            if (e is ViewContainer.ContentLoadedEventArgs && !((ViewContainer.ContentLoadedEventArgs)e).loadSuccess)
            {
                ViewContainer.ContentLoadedEventArgs loadedArgs = (ViewContainer.ContentLoadedEventArgs)e;
                try
                {
                    Device.BeginInvokeOnMainThread(() => {

                        App.MessageBoxButtonCallback retryFunction = (se, em) =>
                        {
                            if (em.ButtonClicked == App.MessageBoxButtons.Retry)
                            {
                                this.busyIndicator.setLoading(true);
                                masterListView.LoadListData(loadedArgs.connection, (MasterListView.ListLoadingData)loadedArgs.data, true);
                            }
                        };

                        if (loadedArgs.connection != null && loadedArgs.data != null)
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok | App.MessageBoxButtons.Retry, retryFunction);
                        else
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);
                    });
                }
                catch (Exception ex)
                {
                    Logger.Log("Could not load List: " + ex.Message);
                }
            }
            else
            {
                // Example: a deep link whose tapped item is titled X gives "Direkt / X"; without a
                // tapped title, the view's tracking title or "-unknown-" is used after "Liste / "
                // or "Direkt / ".
                StringBuilder title = new StringBuilder((lcd.DeepLinkFromAppLinker ? "Direkt" : "Liste") + " / ");
                if (miTapped != null && miTapped.Title != null)
                    title.Append(miTapped.Title);
                else
                    title.Append((sender as ViewContainer).getTrackingTitle() ?? "-unknown-");

                // The action URL is "v1?view=" plus the function name, with the list's URL
                // parameters appended when the sender is a MasterListView.
                Tools.piwikTracker.trackAction("v1?view=" + lcd.TargetFunktion.ToString() + (sender is MasterListView ? ((MasterListView)sender).getUrlParameter() : ""), title.ToString(), null);
            }

            this.busyIndicator.setLoading(false);
        }

        /// <summary>
        /// Uses the same failure and retry handling as the list handler, but Retry calls
        /// LoadDetailData, and with HttpRequest.EnableOfflineMode set the message says that offline
        /// mode is on.
        /// </summary>
        private void masterDetailView_OnLoaded(MasterDetailView masterDetailView, LoadContentEventArgs lcd, object sender, EventArgs e)
        {
            if (e is ViewContainer.ContentLoadedEventArgs && !((ViewContainer.ContentLoadedEventArgs)e).loadSuccess)
            {
                ViewContainer.ContentLoadedEventArgs loadedArgs = (ViewContainer.ContentLoadedEventArgs)e;
                try
                {
                    Device.BeginInvokeOnMainThread(() => {

                        App.MessageBoxButtonCallback retryFunction = (se, em) =>
                        {
                            if (em.ButtonClicked == App.MessageBoxButtons.Retry)
                            {
                                this.busyIndicator.setLoading(true);
                                masterDetailView.LoadDetailData(loadedArgs.connection, (MasterDetailView.DetailLoadingData)loadedArgs.data, true);
                            }
                        };

                        if (loadedArgs.connection != null && loadedArgs.data != null)
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, HttpRequest.EnableOfflineMode ? AppResourceTexts.lblOfflineModeEnabled : AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok | App.MessageBoxButtons.Retry, retryFunction);
                        else
                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok, null);
                    });
                }
                catch (Exception ex)
                {
                    Logger.Log("Could not load data: " + ex.Message);
                }
            }
            else
            {
                // The title joins Direkt or Detail, the sender's type name with its first letter
                // upper-cased and "Detail" and "View" removed, and the view's tracking title.
                // Example: a sender of type eventDetailView gives "Detail / Event / " followed by
                // its title.
                Tools.piwikTracker.trackAction("v1?view=" + lcd.TargetFunktion.ToString() + (sender is MasterDetailView ? ((MasterDetailView)sender).getUrlParameter() : ""), (lcd.DeepLinkFromAppLinker ? "Direkt" : "Detail") + " / " + (sender != null ? sender.GetType().Name.Substring(0, 1).ToUpper() + sender.GetType().Name.Substring(1).Replace("Detail", "").Replace("View", "") + " / " : "") + (sender is MasterDetailView ? ((MasterDetailView)sender).getTrackingTitle() : "-unknown(2)-"), null);
            }

            this.busyIndicator.setLoading(false);
        }

        private void textSearchListView_TapLinkCallback(textSearchListView vc, string url)
        {
            // A null or empty url is ignored.
            if (string.IsNullOrEmpty(url))
                return;

            App.AppStartParameter startParameter = Tools.GetStartParameter("gem2go://" + url);
            // Fills the lower-case onr and onrgnr string fields from the parsed Onr and OnrGnr
            // values. Unlike SwitchToStartParameter, InstanceId and KachelId are not passed on.
            startParameter.onr = startParameter.Onr.ToString();
            startParameter.onrgnr = startParameter.OnrGnr.ToString();

            this.MainPage_SwitchContent(vc, new LoadContentEventArgs()
            {
                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                TargetFunktion = startParameter.Funktion,
                SourceItemData = startParameter,
                TypId = startParameter.Typ,
                KachelGid = startParameter.KachelGid,
                Schnitzeljagd = startParameter.Schnitzeljagd,
                SenderOnr = startParameter.SenderOnr,
                LebenslagePageContentId = startParameter.ContentId,
                LebenslagePageLk = startParameter.Lk,
                ProviderId = startParameter.ProviderId,
                PCardId = startParameter.PCardId
            });
        }

        private menuItem masterListView_DefaultImageRequest(object sender, MasterListView.DefaultImageRequestEventArgs er)
        {
            // Looks for the menu item first by KachelId and only then by KachelFunktion; the
            // result is null when instanceMenuItems is null or neither matches.
            menuItem myMenuItem = this.instanceMenuItems?.FirstOrDefault(x => x.KachelId == er.KachelId) ??
                                  this.instanceMenuItems?.FirstOrDefault(x => x.KachelFunktion == er.KachelFunktion);

            if (myMenuItem != null)
                return myMenuItem;

            return null;
        }

        private void bottomInfoSheet_backTapped(object s, EventArgs ef)
        {
            // A back tap on the bottom info sheet is handled like the back button.
            this.SendBackButton();
        }

        private bool gemeindekarteTask_Completed(MainPageViewContainer currentViewContainer, Task<bool> t)
        {
            // Hides the container on the main thread and resets _userTapped, then returns the
            // task's result; t.Result blocks if the task has not finished and rethrows a fault
            // wrapped in an AggregateException.
            Device.BeginInvokeOnMainThread(() => { currentViewContainer.IsVisible = false; });

            this._userTapped = false;
            return t.Result;
        }
    }
}
