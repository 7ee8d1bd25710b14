/*
 * Runs the main page's long-lived background work: queuing municipality loads, a loop that syncs
 * push tags, a kiosk idle loop that starts screensavers, a guard that restarts that loop, and a
 * prompt to open the beacon scanner. The loops talk through shared static fields on Tools: the
 * AutoResetEvents arePushTagSync and areIdleTimer, the tick counters idleTimeout and
 * nextFotoTimer, and the KioskEndTask flag. Instance flags such as pushNeedResync and
 * isInitialRegister also carry requests between threads. StopTasks signals the events and
 * sets them to null. ResumeTasks starts a loop for each event that is null, so the two are called
 * as a pair. pushTagAdd and pushTagDel write the local store first and then wake the sync loop,
 * which sends the full local list to the server.
 */
using FFImageLoading.Work;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.Contracts.Models;
using Syncfusion.Licensing;
using Syncfusion.SfImageEditor.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static zentero.data.Gem2GoHttpConnection;
using static Gem2Go.App;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        private readonly object gemeindeSwitchLock = new object();
        /// <summary>
        /// Reads the Offlinemodus setting under key 0, with false as the default. The note dialog
        /// is posted to the main thread because this method may run off the UI thread.
        /// </summary>
        public void OnAppStart()
        {
            if (SqlDatabase.getSetting(0, userSetting.SettingType.EnableOfflineMode, false))
            {
                Device.BeginInvokeOnMainThread(delegate
                {
                    GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblOfflineModeEnabled, MessageBoxButtons.Ok, null);
                });
            }
        }

        /// <summary>
        /// Allows one municipality load at a time by way of the isGemeindeLoading flag. If no load
        /// is running, the caller claims the flag and loads right away. Otherwise a background task
        /// polls every 500 ms while the flag is set and retries remain. LoadGemeinde sets the
        /// budget to 30, so the wait lasts at most about 15 s (30 × 500 ms).
        /// </summary>
        private void MainPage_OnGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode mode, Action afterPrepareOnUiThread = null, AppStartParameter Params = null, bool ForceNewList = false, bool IsRedirect = false)
        {
            if(!isGemeindeLoading)
            {
                isGemeindeLoading = true;
                LoadGemeinde(gnr, mode, afterPrepareOnUiThread, Params, ForceNewList, IsRedirect);
            }
            else
            {
                Task.Factory.StartNew(async () =>
                {
                    while (!tryClaimGemeindeLoading())
                    {
                        Logger.Log("Waiting For Gemeinde Loading");
                        await Task.Delay(500);
                        // The counter is a shared field, so several queued switches draw on the
                        // same budget of 30 polls instead of each getting its own.
                        retryLoadGemeinde--;
                    }

                    // tryClaimGemeindeLoading has claimed the flag, whether the wait ended because the
                    // earlier load cleared it or because the retry budget reached zero.
                    LoadGemeinde(gnr, mode, afterPrepareOnUiThread, Params, ForceNewList, IsRedirect);
                });
            }
        }

        private bool tryClaimGemeindeLoading()
        {
            lock (gemeindeSwitchLock)
            {
                if (isGemeindeLoading && retryLoadGemeinde > 0)
                    return false;
                isGemeindeLoading = true;
                retryLoadGemeinde = 30;
                return true;
            }
        }

        /// <summary>
        /// Sets the wait budget back to 30 polls for the next queued switch. Sets isInitialRegister
        /// so that the next push sync sends its list as an initial registration. Stores the started
        /// task in gemeindeSwitchLoaderTask. The task loads the municipality's configuration and
        /// tiles (unless it is already open), shows the start screen of the current world and at
        /// last runs afterPrepareOnUiThread on the main thread; it always clears isGemeindeLoading.
        /// </summary>
        private void LoadGemeinde(int gnr, FavoritenView.GemeindeSwitchMode mode, Action afterPrepareOnUiThread = null, AppStartParameter Params = null, bool ForceNewList = false, bool IsRedirect = false)
        {
            retryLoadGemeinde = 30;
            isInitialRegister = true;

            Logger.Log("OnGemeindeSwitch(" + gnr + ", " + mode + ")");

            gemeindeSwitchLoaderTask = Task.Factory.StartNew(() =>
            {
                try
                {
                    App.LoadingGemeinde = true;
                    // A municipality already open on the instance connection is not fetched again,
                    // unless a reload or a new list is asked for.
                    bool isPrepared = instanceHttpConnection != null && instanceHttpConnection.Gnr == gnr && mode != FavoritenView.GemeindeSwitchMode.ReloadGemeinde && !ForceNewList;
                    if (!isPrepared)
                    {
                        Device.BeginInvokeOnMainThread(() => busyIndicator.setLoading(gnr > 0));
                        if (gnr <= 0 || !loadGemeindeKonfig(gnr))
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                busyIndicator.setLoading(false);
                                if (gnr > 0)
                                {
                                    GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, MessageBoxButtons.Ok, null);
                                }
                            });
                            isGemeindeLoading = false;
                            App.LoadingGemeinde = false;
                            return;
                        }
                        pushNeedResync = true;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // PrepareGemeinde only readies configuration and connection; every other
                            // mode shows the start screen, a new one after a fresh load.
                            if (mode != FavoritenView.GemeindeSwitchMode.PrepareGemeinde)
                            {
                                BindingContext = Tools.instanceConfig;
                                showGemeindeStart(!isPrepared && mode != FavoritenView.GemeindeSwitchMode.ReloadGemeinde);
                            }

                            if (!isPrepared)
                            {
                                InitHandicappedView(Tools.instanceConfig);
                                InitHandicappedStartupScreen(Tools.instanceConfig);
                                if (MenuController != null)
                                {
                                    MenuController.UpdateMenuList();
                                }
                                ReloadLayout(true);
                                ReloadBottomSheetContent();
                                ReloadStatusBar();
                                Tools.piwikTracker.trackAction("v1?view=home", Tools.eWorlds == Tools.Worlds.Default ? "Startseite" : Tools.eWorlds.ToString());
                                App.LogEvent("startCommunity", new Dictionary<string, string> { { "gemeinde", Tools.instanceConfig.MobileName } });
                                if (App.KioskGnr == 0 && (Params == null || (!Params.isPush && string.IsNullOrEmpty(Params.InstanceId))))
                                {
                                    tools.PreLoadLargeLists(gnr, instanceHttpConnection.SprachId, instanceMenuItems);
                                    askForStandardPushes();
                                }
                                ResumeTasks();
                                if (taskGuard == null)
                                {
                                    StartKioskGuard();
                                }
                                updateSettingsPage(App.KioskGnr > 0);
                            }

                            App.SetScreenOrientation(Tools.AllowLandscape);
                            busyIndicator.setLoading(false);
                            afterPrepareOnUiThread?.Invoke();
                            // a link to another municipality or world opens its content once that is loaded
                            if (Params != null && Params.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.undefined && mode != FavoritenView.GemeindeSwitchMode.LoadGemeindeNoForeground)
                            {
                                SwitchToStartParameter(Params);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(ex.ToString());
                            busyIndicator.setLoading(false);
                        }
                        finally
                        {
                            isGemeindeLoading = false;
                            App.LoadingGemeinde = false;
                        }
                    });
                }
                catch (Exception ex)
                {
                    Logger.Log(ex.ToString());
                    isGemeindeLoading = false;
                    App.LoadingGemeinde = false;
                    Device.BeginInvokeOnMainThread(() => busyIndicator.setLoading(false));
                }
            });
        }

        /*
         * Stoppt alle Tasks und Loops der MainPage
         * 
         *  - Idle Timer für Kioskmodus
         *  - Push Updater (reset)
         */
        public void StopTasks(bool OnlyTasksAndAutoReset = false)
        {
            // Idle Timer stoppen
            if (Tools.areIdleTimer != null)
            {
                // Setting KioskEndTask makes the idle loop's while condition fail. The Set wakes
                // that loop from its one-second WaitOne, so it exits at once instead of up to a
                // second later.
                Tools.KioskEndTask = true;
                Tools.areIdleTimer.Set();

                if (taskIdleTimer != null)
                {
                    // Only the reference is dropped; the task is not awaited, so its current
                    // iteration may still finish after StopTasks returns.
                    taskIdleTimer = null;
                }
            }
            // Setting the event to null is what allows ResumeTasks to start a new idle loop,
            // because it starts one only when this field is null.
            Tools.areIdleTimer = null;

            // Guard for Kiosk Mode
            areKioskGuard = null;
            // areKioskGuard was set to null just above, so the guard loop's condition fails at its
            // next check.
            taskIdleTimer = null;

            // Push Sync
            if (Tools.arePushTagSync != null)
            {
                // The event is taken out of the field first, so the push loop ends when it rechecks
                // its condition. Set releases it from its wait, and the Wait below then blocks the
                // caller until that loop returns.
                var tmpPushTagSync = Tools.arePushTagSync;
                Tools.arePushTagSync = null;
                tmpPushTagSync.Set();
                if (taskPushTagSync != null)
                {
                    taskPushTagSync.Wait();
                }
            }
            // With the event null, the next ResumeTasks call creates a new push loop.
            Tools.arePushTagSync = null;

            // The kiosk guard passes true so that a restart keeps App.autoSwitched and
            // App.solvingQuiz. A full stop clears both.
            if(!OnlyTasksAndAutoReset)
            {
                App.autoSwitched = false;
                App.solvingQuiz = false;
            }
            if (Device.RuntimePlatform == Device.iOS)
                closeMenu(false, true);
        }

        /// <summary>
        /// Starts each loop whose event is null. When both events already exist, a call only writes
        /// the log line.
        /// </summary>
        public void ResumeTasks()
        {
            // Neue Push-List
            if (Tools.arePushTagSync == null)
            {
                // The event starts unsignalled, so between passes the loop sleeps until
                // pushTagAdd, pushTagDel or StopTasks signals it, or until its retry timeout runs
                // out.
                var tmpPushTagSync = new AutoResetEvent(false);
                Tools.arePushTagSync = tmpPushTagSync;
                taskPushTagSync = Task.Factory.StartNew(() =>
                {
                    // retry picks the wait at the end of each pass: true gives a 5 s timed wait so
                    // a pending sync is tried again, false gives an endless wait until signalled.
                    bool retry = false;

                    while(!App.appIsSleeping && Tools.arePushTagSync == tmpPushTagSync)
                    {
                        if(pushNeedResync)
                        {
                            retry = true;
                            // A sync runs only when a Gnr is selected or a reset is asked for, and
                            // a device id exists. If not, pushNeedResync stays set and retry is
                            // true, so the check repeats every 5 s.
                            if ((Tools.instanceConfig.Gnr > 0 || pushNeedReset) && !string.IsNullOrEmpty(Gem2GoHttpConnection.AppDeviceId))
                            {
                                // The flag is cleared before the work starts. A pushTagAdd that
                                // arrives during this pass sets it again and causes a second pass.
                                pushNeedResync = false;

                                bool pushUpdate = false;
                                List<pushTags> newData = null;
                                try
                                {
                                    // Wir resetten die Push-Tags ggf. ohne Verbindung (davor)
                                    if (instanceHttpConnection == null && pushNeedReset)
                                    {
                                        // A reset request with no connection gets a connection
                                        // with Gnr 0, so the reset can still be sent.
                                        instanceHttpConnection = new Gem2GoHttpConnection(0, (int)App.CurrentLanguage, Tools.instanceRootDomain, false);
                                    }

                                    // The server's channel list is compared with the local tags
                                    // only when the connection holds a session. Otherwise the
                                    // local list is sent unchanged.
                                    if (!String.IsNullOrEmpty(instanceHttpConnection.SessionId))
                                    {
                                        // Kanäle?
                                        List<jsonInteressenItem> myKanäle = instanceHttpConnection.getDataList<jsonInteressenItem>(
                                            Gem2GoFunktion.userinteressen.ToString(),
                                            new KeyValuePair<string, string>("useronr", instanceHttpConnection.UserOnr.ToString())).Result;
                                        // If the server returns no channel list, the local tags
                                        // are left as they are.
                                        if (myKanäle != null)
                                        {
                                            List<pushTags> currentPushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                                            if (currentPushTags == null)
                                            {
                                                currentPushTags = new List<pushTags>();
                                            }

                                            // missingPushTags starts as every local tag that comes
                                            // from a channel: tags with a TypoOnr, plus the
                                            // default tag (Onr < 1, FunktionTypId < 1, no TypoOnr,
                                            // no HnrId). Each channel still subscribed is removed
                                            // from it below, and whatever is left gets deleted.
                                            // Example: local tags are the default tag, TypoOnr
                                            // "A", TypoOnr "B" and a tag with Onr 7; the server
                                            // channels are standard, "A" and "C". The result is
                                            // missing = {B} and new = {C}, and the Onr 7 tag is
                                            // never a candidate.
                                            List<pushTags> missingPushTags = currentPushTags.Where(w => !String.IsNullOrEmpty(w.TypoOnr) || (w.Onr < 1 && w.FunktionTypId < 1 && String.IsNullOrEmpty(w.TypoOnr) && String.IsNullOrEmpty(w.HnrId))).ToList();

                                            List<pushTags> newPushTags = new List<pushTags>();

                                            // The full channel list is used only to look up gsonr
                                            // for newly created tags. If it is null, new tags get
                                            // Onr 0.
                                            List<jsonInteressenItem> interessenListe = instanceHttpConnection.getDataList<jsonInteressenItem>(
                                            Gem2GoFunktion.interessenlistvereine.ToString(), null).Result;

                                            foreach (var interesse in myKanäle)
                                            {
                                                // The standard channel maps to the default tag.
                                                if (interesse.isStandard)
                                                {
                                                    var defaultChannel = currentPushTags.Where(x => x.Onr < 1 && x.FunktionTypId < 1 && String.IsNullOrEmpty(x.TypoOnr) && String.IsNullOrEmpty(x.HnrId)).FirstOrDefault();
                                                    if (defaultChannel == null)
                                                    {
                                                        // Onr 0 and FunktionTypId int.MinValue both fall
                                                        // below 1, so on later passes this tag matches the
                                                        // default-tag predicate above.
                                                        defaultChannel = new pushTags()
                                                        {
                                                            Gnr = instanceHttpConnection.Gnr,
                                                            Onr = 0,
                                                            FunktionTypId = int.MinValue,
                                                        };
                                                        newPushTags.Add(defaultChannel);
                                                    }
                                                    else
                                                    {
                                                        missingPushTags.Remove(defaultChannel);
                                                    }
                                                }
                                                else
                                                {
                                                    // A channel is matched to a local tag by TypoOnr
                                                    // equal to the channel's onr, and only the first
                                                    // such tag is taken.
                                                    var interessePushTags = currentPushTags.Where(x => x.TypoOnr == interesse.onr).FirstOrDefault();
                                                    if (interessePushTags == null)
                                                    {
                                                        var tmpInteresse = interessenListe != null ? interessenListe.FirstOrDefault(f => f.onr == interesse.onr) : null;

                                                        interessePushTags = new pushTags()
                                                        {
                                                            Gnr = instanceHttpConnection.Gnr,
                                                            TypoOnr = interesse.onr,
                                                            Onr = tmpInteresse != null ? tmpInteresse.gsonr : 0
                                                        };
                                                        newPushTags.Add(interessePushTags);
                                                    }
                                                    else
                                                    {
                                                        missingPushTags.Remove(interessePushTags);
                                                    }
                                                }
                                            }

                                            // Local tags for channels the user no longer follows
                                            // are removed from the store.
                                            foreach (pushTags fragment in missingPushTags)
                                            {
                                                SqlDatabase.gemeindePushTagDel(fragment);
                                            }

                                            foreach (pushTags fragment in newPushTags)
                                            {
                                                // Each new tag goes through delete-then-add, the
                                                // same order pushTagAdd uses.
                                                SqlDatabase.gemeindePushTagDel(fragment);
                                                SqlDatabase.gemeindePushTagAdd(fragment);
                                            }
                                        }
                                    }

                                    // Now Update
                                    newData = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                                    // The whole local list for the current Gnr is sent with the
                                    // isInitialRegister and pushNeedReset flags. .Result blocks
                                    // this loop thread until the server answers.
                                    pushUpdate = instanceHttpConnection.setPush(newData, isInitialRegister, pushNeedReset).Result;
                                    Logger.Log("Tags: " + newData.Count + " - Update: " + pushUpdate);
                                    // An empty list marks the next send as an initial registration
                                    // again.
                                    if(newData.Count == 0)
                                    {
                                        isInitialRegister = true;
                                    }
                                } catch (Exception tmpEx)
                                {
                                    // After an exception pushUpdate stays false, so the branch
                                    // below schedules a retry.
                                    Logger.Log(tmpEx.ToString());
                                }
                                // A reset request is used up after one attempt, whether or not
                                // that attempt succeeded.
                                pushNeedReset = false;

                                // On failure, pushNeedResync is set and retry stays true, so the
                                // pass repeats after 5 s. On success, later sends are not initial
                                // until LoadGemeinde or an empty list sets isInitialRegister
                                // again.
                                if (!pushUpdate)
                                    pushNeedResync = true;
                                else
                                {
                                    retry = false;
                                    isInitialRegister = newData != null && newData.Count == 0;
                                }
                            }
                        }
                        else
                        {
                            // Nothing is pending, so the loop waits without a timeout until it is
                            // signalled.
                            retry = false;
                        }

                        if (Tools.arePushTagSync == tmpPushTagSync)
                        {
                            // Reset clears any signal that arrived after the wake-up. That signal
                            // is not lost, because pushNeedResync still carries the request into
                            // the next pass.
                            tmpPushTagSync.WaitOne(retry ? 5000 : -1);
                            tmpPushTagSync.Reset();
                        }
                    }
                });
            }

            // Idle-Timer
            Logger.Log("AREIDLETIMEOUT " + (Tools.areIdleTimer != null ? "NICHT NULL" : "NULL"));
            // The idle loop runs only in kiosk mode (App.KioskGnr > 0) and only when no idle loop
            // is already running.
            if (Tools.areIdleTimer == null && App.KioskGnr > 0)
            {
                // The tap handler is added once. It is added again only if it was never created or
                // Content has no recognizers left.
                if(tgrGlobalKlick == null || Content.GestureRecognizers.Count == 0)
                {
                    tgrGlobalKlick = new TapGestureRecognizer();
                    tgrGlobalKlick.Tapped += (s, e) =>
                    {
                        if (Device.RuntimePlatform == Device.Android)
                            App.CloseKeyboard();

                        // If a fotoView or kioskView is on top of rootGrid and idleTimeout is 0,
                        // the screensaver is showing, and a tap ends it. The tap removes that view,
                        // clears the views and reloads KioskGnr without the welcome screen. After that
                        // it opens the tile whose KachelId equals kiosk.exitScreensaverKachelId, if
                        // such a tile exists.
                        if (rootGrid.Children.Last() is fotoView || rootGrid.Children.Last() is kioskView)
                        {
                            if(Tools.idleTimeout == 0)
                            {
                                closeFullscreenView(rootGrid.Children.Last());
                                cleanViewContainer();
                                MainPage_OnGemeindeSwitch(KioskGnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome, () =>
                                {
                                    if(kiosk != null && kiosk.exitScreensaverKachelId > 0 && instanceMenuItems != null && instanceMenuItems.Any(a => a.KachelId == kiosk.exitScreensaverKachelId))
                                    {
                                        var tmpMenu = instanceMenuItems.FirstOrDefault(a => a.KachelId == kiosk.exitScreensaverKachelId);
                                        menuClicked(this, new MenuItemClickedEventArgs() { MenuGroupReihung = -1, MenuGuid = tmpMenu.KachelGid });
                                    }
                                });

                                // Restarts the idle loop, so the kiosk configuration is fetched
                                // again and playlist rotation starts from the beginning.
                                ResetIdleTimeout();
                                return;
                            }
                        }

                        // Any other tap refills the countdown and so delays the screensaver.
                        resetIdleTimer();
                    };
                    this.Content.GestureRecognizers.Add(tgrGlobalKlick);
                }

                var tmpIdleTimer = new AutoResetEvent(false);
                Tools.areIdleTimer = tmpIdleTimer;
                // The loop ticks about once a second through WaitOne(1000) and lowers
                // Tools.idleTimeout by one per tick. When it reaches 0, the screensaver starts.
                taskIdleTimer = Task.Factory.StartNew(() =>
                {
                    // The kiosk configuration is fetched once each time the loop starts. If the
                    // setting is 0, kiosk keeps its earlier value. If the fetch fails, kiosk
                    // becomes null and the loop uses the gallery mode.
                    var HomeCityGnr = SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskDetailOnr, 0);
                    if (HomeCityGnr > 0)
                    {
                        try
                        {
                            Gem2GoHttpConnection tmpHttpConnection = new Gem2GoHttpConnection(
                                App.KioskGnr, (int)(App.CurrentLanguage), Tools.instanceRootDomain, false);

                            // Kiosk-Mode-Objekt holen
                            List<jsonKiosk> tmpKiosk = tmpHttpConnection.getDataList<jsonKiosk>(
                                Gem2GoFunktion.kiosk.ToString(),
                            new KeyValuePair<string, string>("detailonr", HomeCityGnr.ToString())).Result;
                            if (tmpKiosk != null && tmpKiosk.Any())
                                kiosk = tmpKiosk.ElementAt(0);
                        }
                        catch (Exception tmpEx)
                        {
                            Logger.Log("Error getting Playlist: " + tmpEx.ToString());
                            kiosk = null;
                        }
                    }

                    // The timer is refilled after the fetch so that the kiosk's inactivityTime is
                    // used.
                    resetIdleTimer();
                    // The current playlist is local to this loop run, so every restart begins
                    // rotation again at the first playlist that is in its time window.
                    jsonKioskPlaylist tmpCurrentPlayList = null;
                    // Clears the end flag that StopTasks or ResetIdleTimeout set. The guard
                    // watches this flag.
                    Tools.KioskEndTask = false;

                    while (!App.appIsSleeping && !Tools.KioskEndTask && Tools.areIdleTimer == tmpIdleTimer)
                    {
                        // Backup-Mode: Aktiv wenn KioskObject == null
                        if(kiosk == null)
                        {
                            // Used when there is no kiosk configuration: once the countdown ends,
                            // the first photo gallery is shown as a slideshow.
                            if(Tools.idleTimeout > 0)
                            {
                                Tools.idleTimeout--;
                                if(Tools.idleTimeout == 0)
                                {
                                    // The galleries are fetched on a separate task so the
                                    // one-second tick keeps running while the network calls block.
                                    Task.Run(() =>
                                    {
                                        bool wechsel = false;
                                        // Schauen ob Blitzlichter von der Gemeinde zur Auswahl stehen...
                                        List<jsonFotogalerieListItem> tmpGaleries = instanceHttpConnection.getDataList<jsonFotogalerieListItem>(
                                            Gem2GoFunktion.getGemeindeBlitzlichtGaleries.ToString(), null).Result;

                                        if(tmpGaleries != null && tmpGaleries.Any())
                                        {
                                            var selectedGalerie = tmpGaleries.First();

                                            List<jsonFotogalerieListItem> tmpGalerieItems = instanceHttpConnection.getDataList<jsonFotogalerieListItem>(
                                                Gem2GoFunktion.getGemeindeBlitzlichtGalerieData.ToString(),
                                                new KeyValuePair<string, string>("detailonr", selectedGalerie.onr),
                                                new KeyValuePair<string, string>("onrgnr", selectedGalerie.onrgnr)).Result;

                                            if(tmpGalerieItems != null && tmpGalerieItems.Any())
                                            {
                                                List<fotogalerieItem> fotoItems = new List<fotogalerieItem>();
                                                foreach(var gi in tmpGalerieItems)
                                                {
                                                    // Only entries that have both a thumbnail and a
                                                    // photo are used.
                                                    if (!String.IsNullOrEmpty(gi.thumbnail) && !String.IsNullOrEmpty(gi.foto))
                                                    {
                                                        fotogalerieItem tmpFotoItem = new fotogalerieItem();
                                                        tmpFotoItem.loadFromJson(Tools.instanceConfig.Gnr, false, gi);

                                                        fotoItems.Add(tmpFotoItem);
                                                    }
                                                }

                                                if(fotoItems.Any())
                                                {
                                                    Logger.Log("Starte Fotogalerie " + selectedGalerie.bez + " > " + fotoItems.Count + " Fotos!");
                                                    wechsel = true;

                                                    Device.BeginInvokeOnMainThread(() =>
                                                    {
                                                        if (Device.RuntimePlatform == Device.Android)
                                                            App.CloseKeyboard();

                                                        // If reduzeFaktor is below 1, it is set to 1 and
                                                        // BarriereFreiheitsView with TypId 1 is loaded
                                                        // before the photo view. Otherwise only the view
                                                        // container is cleared.
                                                        if (LayoutSettings.reduzeFaktor < 1)
                                                        {
                                                            LayoutSettings.reduzeFaktor = 1;
                                                            MainPage_SwitchContent(this,new LoadContentEventArgs()
                                                            {
                                                                Target = LoadContentEventArgs.SwitchTarget.BarriereFreiheitsView,
                                                                TypId = 1,
                                                            });
                                                        }
                                                        else
                                                        {
                                                            cleanViewContainer();
                                                        }

                                                        MainPage_SwitchContent(null, new fotogalerieDetailView.LoadContentFotogalerieEventArgs
                                                        {
                                                            SourceItemData = fotoItems[0],
                                                            GalerieItems = fotoItems,
                                                            IsIdleTimerSlideshow = true,
                                                            Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView
                                                        });

                                                        // Starts the photo advance countdown of 15 ticks.
                                                        resetNextFotoTimer();
                                                    });
                                                }
                                            }
                                        }

                                        // If no gallery could be shown and the page is still idle,
                                        // the countdown is refilled. The next try then comes after
                                        // a full idle period, for example 300 ticks when
                                        // inactivityTime is not set.
                                        if(!wechsel && Tools.idleTimeout == 0)
                                        {
                                            resetIdleTimer();
                                        }
                                    });
                                }
                            }

                            // Auto-Fotowechel bei Gemeindeansicht im Kiosk-Modus
                            // (wird durch User verursachtes idleTimeout gecancelled wenn aufgerufen)
                            Logger.Log("FotoTimer: " + Tools.nextFotoTimer);
                            // While the screensaver is showing, nextFotoTimer counts down. At 0
                            // the top fotoView moves to the next photo and the count goes back to
                            // 15, so each photo shows for about 15 s. A tap refills idleTimeout,
                            // which ends this branch. If the top view is not a fotoView, the timer
                            // stays at 0 and the photos stop changing.
                            if(Tools.idleTimeout == 0 && Tools.nextFotoTimer > 0)
                            {
                                Tools.nextFotoTimer--;
                                if(Tools.nextFotoTimer == 0)
                                {
                                    if(rootGrid.Children.Last() is fotoView)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {

                                            (rootGrid.Children.Last() as fotoView).switchFoto(true);
                                        });

                                        resetNextFotoTimer();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Inactivitytimer
                            if(Tools.idleTimeout > 0)
                            {
                                // The countdown has ended with a kiosk configuration loaded, so
                                // the next playlist inside its time window is picked.
                                Tools.idleTimeout--;
                                if (Tools.idleTimeout == 0)
                                {
                                    bool canDo = false;
                                    try
                                    {
                                        if(kiosk != null && kiosk.playlist != null)
                                        {
                                            if (kiosk.playlist.Any(a => a.isInTime))
                                            {
                                                // The search starts after the current playlist and
                                                // wraps around. Example: [P1 in time, P2 out, P3 in]
                                                // with current P1 gives P3. With current P3 there is
                                                // nothing after it, so the pick falls back to P1. If
                                                // the current playlist is no longer in the list,
                                                // IndexOf returns -1 and the search starts at the
                                                // first entry.
                                                if(tmpCurrentPlayList != null)
                                                {
                                                    bool foundNext = false;
                                                    foreach(jsonKioskPlaylist nextPl in kiosk.playlist.Skip(kiosk.playlist.IndexOf(tmpCurrentPlayList) + 1))
                                                    {
                                                        if(nextPl.isInTime)
                                                        {
                                                            tmpCurrentPlayList = nextPl;
                                                            foundNext = true;
                                                            break;
                                                        }
                                                    }
                                                    if (!foundNext)
                                                        tmpCurrentPlayList = null;
                                                }

                                                if(tmpCurrentPlayList == null)
                                                    tmpCurrentPlayList = kiosk.playlist.Where(w => w.isInTime).FirstOrDefault();
                                                
                                                canDo = true;
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    // If a kioskView is already on top, it switches
                                                    // playlist in place. Otherwise the views are cleared
                                                    // and a new KioskView is opened.
                                                    if (rootGrid.Children.Last() is kioskView)
                                                    {
                                                        (rootGrid.Children.Last() as kioskView).initialize = false;
                                                        (rootGrid.Children.Last() as kioskView).SwitchPlaylist(tmpCurrentPlayList, kiosk);
                                                    }
                                                    else
                                                    {
                                                        if (Device.RuntimePlatform == Device.Android)
                                                            App.CloseKeyboard();

                                                        cleanViewContainer();
                                                        MainPage_SwitchContent(null, new kioskView.LoadContentKioskEventArgs()
                                                        {
                                                            CurrentPlayList = tmpCurrentPlayList,
                                                            Target = LoadContentEventArgs.SwitchTarget.KioskView,
                                                        });
                                                    }
                                                });
                                            }
                                        }
                                        // No playlist is in its time window. If the kiosk has no
                                        // playlists at all, the whole loop is restarted, which
                                        // also fetches the configuration again, and this run ends.
                                        // If it has playlists, the countdown is refilled and the
                                        // check waits for another full period.
                                        if(!canDo && Tools.idleTimeout == 0)
                                        {
                                            if(kiosk == null || kiosk.playlist == null || !kiosk.playlist.Any())
                                            {
                                                ResetIdleTimeout();
                                                return;
                                            }
                                            else
                                            {
                                                resetIdleTimer();
                                            }
                                        }
                                    }catch(Exception tmpEx)
                                    {
                                        // Any error while picking a playlist restarts the loop as
                                        // well.
                                        Logger.Log("Playlist Init: " + tmpEx.ToString());
                                        ResetIdleTimeout();
                                        return;
                                    }
                                }
                            }

                            // Run-Time Checks
                            if (Tools.idleTimeout == 0)
                            {
                                // While idle and a kioskView is on top, its IdleTimer runs once
                                // per tick. If it throws, the loop restarts.
                                if (rootGrid.Children.Last() is kioskView)
                                {
                                    try
                                    {
                                        (rootGrid.Children.Last() as kioskView).IdleTimer();
                                    }
                                    catch (Exception tmpEx)
                                    {
                                        Logger.Log("IdleTimer: " + tmpEx.ToString());
                                        ResetIdleTimeout();
                                        return;
                                    }
                                }
                            }
                        }
                        Logger.Log("IdleTimer: " + Tools.idleTimeout);

                        // A Set from StopTasks or ResetIdleTimeout ends the one-second wait early.
                        if (Tools.areIdleTimer == tmpIdleTimer)
                        {
                            tmpIdleTimer.WaitOne(1000);
                            tmpIdleTimer.Reset();
                        }
                    }

                    // Reached only when the loop condition fails, not after the early returns. The
                    // guard reads this flag to decide whether to restart the loop.
                    if (Tools.areIdleTimer == tmpIdleTimer)
                        Tools.KioskEndTask = true;
                });
            }
        }

        /// <summary>
        /// Does the same as the idle-timer part of StopTasks but leaves the push loop and the guard
        /// alone. ResumeTasks then starts a new idle loop only, because arePushTagSync is still
        /// set.
        /// </summary>
        public void ResetIdleTimeout()
        {
            // Idle Timer stoppen
            if (Tools.areIdleTimer != null)
            {
                Tools.KioskEndTask = true;
                Tools.areIdleTimer.Set();

                if (taskIdleTimer != null)
                {
                    taskIdleTimer = null;
                }
            }
            Tools.areIdleTimer = null;

            ResumeTasks();
        }

        /// <summary>
        /// Watches the idle loop. The guard wakes every 2 s and counts its wake-ups. At the fifth
        /// check (about 10 s), if KioskEndTask is false, the guard stops. If it is true,
        /// StopTasks(true) and ResumeTasks restart the loops. StopTasks also sets areKioskGuard to
        /// null, so the guard loop ends after that restart.
        /// </summary>
        public void StartKioskGuard()
        {
            if(App.KioskGnr > 0)
            {
                Logger.Log("GUARD STARTED");
                taskGuard = null;
                areKioskGuard = null;
                areKioskGuard = new AutoResetEvent(false);
                
                // Starte Service für den Kiosk Mode
                try
                {
                    taskGuard = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            var counter = 0;
                            while (!App.appIsSleeping && areKioskGuard != null)
                            {
                                Logger.Log("GUARD RUNNING " + counter);
                                areKioskGuard.WaitOne(2000);
                                counter++;

                                if (!Tools.KioskEndTask)
                                {
                                    if (counter >= 5)
                                        break;
                                }
                                else if(counter >= 5)
                                {
                                    StopTasks(true);
                                    ResumeTasks();
                                    counter = 0;
                                }
                            }
                            Logger.Log("GUARD STOPPED");
                        }
                        catch (Exception tmpEX) { }
                    });
                }
                catch (Exception tmpEx)
                {
                }

                // The alive report is set up only once per process, through the static
                // aliveTrigger. Every 5 minutes it sends setKioskLastSeen. Returning true keeps
                // Device.StartTimer repeating. The setting is read again on each tick, so a
                // changed value is used, and a value of 0 skips the report.
                if (!Tools.aliveTrigger)
                {
                    var HomeCityGnr = SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskDetailOnr, 0);
                    if (HomeCityGnr > 0)
                    {
                        // Alive Trigger für den Kiosk Mode
                        Tools.aliveTrigger = true;
                        Device.StartTimer(new TimeSpan(0, 5, 0), () =>
                        {
                            Task.Factory.StartNew(async () =>
                            {
                                int tmpHomeCityGnr = int.MinValue;
                                try
                                {
                                    tmpHomeCityGnr = SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskDetailOnr, 0);
                                    if (tmpHomeCityGnr > 0)
                                    {
                                        await instanceHttpConnection.setKioskLastSeen(tmpHomeCityGnr, App.KioskGnr);
                                    }
                                }
                                catch (Exception tmpEx) { }
                            });
                            return true;
                        });
                    }
                }

                // preFillTrigger is only set here, and only when the KioskDetailOnr setting is
                // positive.
                if(!Tools.preFillTrigger)
                {
                    var HomeCityGnr = SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskDetailOnr, 0);
                    if (HomeCityGnr > 0)
                    {
						Tools.preFillTrigger = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Offers to open the beacon scanner. This happens only when a scanner task exists, no
        /// automatic switch has happened, no popup is open, a connection exists, and the last view
        /// container does not hold a beaconListView.
        /// </summary>
        public void CheckResumeRedirect()
        {
            if (App.taskBeaconScanner != null && !App.autoSwitched && !App.PopUpVisible && instanceHttpConnection != null)
            {
                MainPageViewContainer lastWasFirstConnect = null;
                if (viewContainers != null && viewContainers.Any())
                {
                    lastWasFirstConnect = viewContainers.Last();
                }
                if(lastWasFirstConnect != null && lastWasFirstConnect.Content != null && !(lastWasFirstConnect.Content is beaconListView))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // PopUpVisible stays true while the dialog is open, which blocks repeat
                        // prompts. The callback clears it whichever button is pressed.
                        PopUpVisible = true;
                        GetMessageBoxDialog(
                            AppResourceTexts.dlgTitleNote, AppResourceTexts.lblBeaconscanneraktiviert,
                            (Device.RuntimePlatform == Device.iOS ? MessageBoxButtons.Yes | MessageBoxButtons.No :
                            Device.RuntimePlatform == Device.Android ? MessageBoxButtons.Yes | MessageBoxButtons.No : MessageBoxButtons.Cancel | MessageBoxButtons.Ok), (sender, e) =>
                            {
                                // iOS and Android show Yes/No and accept Yes; other platforms show
                                // Cancel/Ok and accept Ok.
                                if(e.ButtonClicked == (Device.RuntimePlatform == Device.iOS ? MessageBoxButtons.Yes :
                                Device.RuntimePlatform == Device.Android ? MessageBoxButtons.Yes : MessageBoxButtons.Ok))
                                {
                                    menuItem mnu = null;
                                    // If no menu item has the readBeacon function, accepting the
                                    // prompt opens nothing.
                                    mnu = instanceMenuItems.FirstOrDefault(x => x.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.readBeacon);
                                    if(mnu != null)
                                    {
                                        MainPage_SwitchContent(
                                            this,
                                            new LoadContentEventArgs
                                            {
                                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                                TargetFunktion = mnu.KachelFunktion,
                                                SourceItemData = mnu,
                                            }
                                        );
                                    }
                                }
                                PopUpVisible = false;
                            }
                        );
                        
                    });
                }
            }
        }

        private void resetNextFotoTimer()
        {
            Logger.Log("FotoTimer: Next");
            // Counts ticks of the idle loop, about 15 s at one tick per second.
            Tools.nextFotoTimer = 15;
        }

        private void resetIdleTimer()
        {
            Logger.Log("IdleTimer: RESET");
            // Uses kiosk.inactivityTime when it is positive, otherwise 300 ticks. Example: with no
            // kiosk configuration, the screensaver starts after about 300 s without a tap.
            Tools.idleTimeout = (kiosk != null && kiosk.inactivityTime > 0 ? kiosk.inactivityTime : 300);
        }

        /*
         * Push relevant Methods
         */
        private void pushTagAdd(pushTags tag)
        {
            // Deleting before adding matches the order the sync loop uses for new tags.
            SqlDatabase.gemeindePushTagDel(tag);
            SqlDatabase.gemeindePushTagAdd(tag);

            // The flag is set before the wake-up. If the sync loop is not running, the request is
            // kept and is handled on the first pass once ResumeTasks starts the loop.
            pushNeedResync = true;
            if (Tools.arePushTagSync != null)
            {
                Tools.arePushTagSync.Set();
            }
        }
        private void pushTagDel(pushTags tag)
        {
            // A null tag changes nothing locally but still sends the current list to the server
            // again.
            if (tag != null)
                SqlDatabase.gemeindePushTagDel(tag);

            pushNeedResync = true;
            if (Tools.arePushTagSync != null)
            {
                Tools.arePushTagSync.Set();
            }
        }
    }
}
