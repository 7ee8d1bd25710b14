/*
 * Loads one municipality into the main page, or re-activates one that is already loaded, and then
 * brings the bottom bar, tile menu, analytics, beacon scanning, push acknowledgement and screen
 * orientation in line with it. The work runs on a background thread. Each UI change is posted with
 * Device.BeginInvokeOnMainThread, and where later steps depend on that change, an AutoResetEvent
 * makes the thread wait until the posted action has run. The municipality counts as already
 * prepared when the shared instanceHttpConnection already points at the requested gnr. In that
 * case settings and menu are only rebuilt for push, campaign or beacon entries or an explicit
 * reload. The loaded configuration, connection, menu groups and items are left in shared fields
 * (Tools.instanceConfig, instanceHttpConnection, instanceMenuGroups, instanceMenuItems) for the
 * rest of the page to use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using static zentero.data.sql.userSetting;
using Gem2Go.ViewModels;
using Gem2Go.views;
using MvvmHelpers;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace Gem2Go.views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Must not run on the UI thread: it blocks on AutoResetEvents that are only set by actions
        /// posted to the main thread, so calling it from there would wait forever. It always ends
        /// by clearing isGemeindeLoading, unless it hands the load over to a bonus-world neighbour,
        /// which clears that flag itself before restarting.
        /// </summary>
        private async Task StartGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode mode,
            Action afterPrepareOnUiThread, App.OnRunBeaconJson Params, bool ForceNewList, bool IsRedirect,
            bool isSwitchLang = false)
        {
            // Clears the bottom bar's selected types and rebuilds its content. It is posted to the
            // UI thread only after the new configuration and connection exist.
            void buildMenu()
            {
                _botBar.UnselectTypes();
                SetBotBarContent();
            }

            // A connection for the same gnr means this municipality is already loaded. Most
            // reloading and resetting below is skipped in that case.
            bool isPrepared = instanceHttpConnection != null &&
                              instanceHttpConnection.Gnr == gnr;

            // A beacon scanner started for a different municipality is stopped, and the beacon
            // flag is cleared in settings and on the bar, so beacons from the old municipality are
            // not kept while the new one loads.
            if (!isPrepared && App.taskBeaconScanner != null && App.ScannerGnr != gnr)
            {
                LayoutSettings.reduzeFaktor = 1d;
                App.StopBeaconScannerTask();
                SqlDatabase.setSetting(0, SettingType.HasFoundBeaconFeature, false);
                Device.BeginInvokeOnMainThread(() => { Gem2GoBotBarController.SetHasBeacon(false); });
            }

            // A running offline download belongs to the previous municipality and is stopped. The
            // bar's sync indicator is only reset outside kiosk mode.
            if (!isPrepared && App.offlineDownloader != null && App.offlineDownloader.isRunning)
            {
                App.offlineDownloader.ctsMapDownload?.Cancel();
                App.offlineDownloader.Stop();
                if (App.KioskGnr == 0)
                {
                    Device.BeginInvokeOnMainThread(() => { _botBar.SetReloadSync(false); });
                }
            }

            bool setPushGelesen = false;
            var areWaitUIThread1 = new AutoResetEvent(false);
            // First UI pass. For an already prepared municipality the bar is restored to its
            // switched state. The busy indicator and overlay only appear when a real load for gnr
            // > 0 will follow, with a translating text during a language switch.
            Device.BeginInvokeOnMainThread(() =>
            {
                SetCenterPosition();
                if (!isSwitchLang && isPrepared)
                {
                    _botBar.SetSwitchBotbarItem();
                    Gem2GoBotBarController.EndBusy();
                    SetPointAnimation(true);
                }

                busyIndicator.setLoading(!isPrepared && gnr > 0,
                    isSwitchLang ? LocaleResources.GetResString("Gem2Go.Translating") : "", true);
                busyOverlay.IsVisible = !isPrepared && gnr > 0;
                if (guardCard != null)
                {
                    guardCard.IsVisible = false;
                }

                areWaitUIThread1.Set();
            }); // GemeindePickerOverlay show on Main Thread
            // Blocks until the UI pass above has run, so the overlay is visible before the slow
            // loading starts.
            areWaitUIThread1.WaitOne();
            // Loads when the municipality is new and gnr > 0, when the entry comes from a push, a
            // list campaign or a beacon instance id, or when a reload is requested. Otherwise only
            // the logging branch at the end runs.
            if (!isPrepared && gnr > 0 ||
                Params != null && (Params.isPush || Params.IsListCampain ||
                                   !string.IsNullOrEmpty(Params.InstanceId)) ||
                mode == FavoritenView.GemeindeSwitchMode.ReloadGemeinde)
            {
                // For the TVBRalsaZa and Kommunalmesse run modes the whole municipality list is
                // fetched. On a plain start that is not a push or beacon entry, each
                // municipality's announcements are then read on a worker task before continuing.
                var gmdData = new GemeindeData(App.IndependentGnr);
                if (App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa ||
                    App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
                {
                    FavoritenView.gemeinden = gmdData.GetGemeindeList(false, true);
                    if (Params == null || !Params.isPush && string.IsNullOrEmpty(Params.InstanceId))
                    {
                        await Task.Factory.StartNew(() =>
                        {
                            foreach (var item in FavoritenView.gemeinden)
                            {
                                Tools.readAnnouncements(item);
                            }
                        });
                    }
                }

                // The configuration is fetched fresh on a reload or when ForceNewList is set, and
                // otherwise as GetGmdKonfig decides. A new connection is then built for this gnr
                // and the current language, which marks the municipality as prepared for later
                // calls.
                Tools.instanceConfig = await gmdData.GetGmdKonfig(gnr,
                    mode == FavoritenView.GemeindeSwitchMode.ReloadGemeinde || ForceNewList);
                instanceHttpConnection = new Gem2GoHttpConnection(gnr, (int)App.CurrentLanguage,
                    Tools.instanceRootDomain, false);

                Device.BeginInvokeOnMainThread(() => { SetBotBarTypo(); });

                // A push with a message id or push id and no Onrs is marked as read here, early,
                // so that pushNeedResync is computed correctly below. The acknowledgement itself
                // is sent near the end of the method.
                if (instanceHttpConnection != null && Params != null)
                {
                    if (!Params.MsgId.Equals(Guid.Empty) || Params.PushId > 0)
                    {
                        if (string.IsNullOrEmpty(Params.Onrs))
                        {
                            setPushGelesen = true;
                        }
                    }
                }

                // Outside WPF and kiosk mode, the notification-center icon and its badge are reset
                // for the new municipality.
                if (Device.RuntimePlatform != Device.WPF &&
                    Gem2GoBotBarController.imgBotBarNotificationCenter != null && App.KioskGnr == 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Gem2GoBotBarController.lblNotificationCenter.IsVisible = false;
                        Gem2GoBotBarController.imgBotBarNotificationCenter.Source =
                            CYRIVIK.Kiosk.Icons.resImage.MyImageSource.fromResourceName("tb_catid_alert.png");
                    });

                    Gem2GoBotBarController.SetBadge(false);
                }

                Device.BeginInvokeOnMainThread((Action) buildMenu);

                List<menuGroup> mgroup1542 = null;
                List<menuItem> mitem1542 = null;
                // Picks the tile source: the first active world whose configuration flag is also
                // set wins, in the order bonus, Talberex, municipal map, GemCard. If none matches,
                // the world is reset to Default and the regular tile tables are used.
                if (Tools.IsBonusWorld && Tools.instanceConfig.HasBonusWelt)
                {
                    var neigbour = Tools.GetBonusNeighborsGemeinde();
                    // In the bonus world the load is redirected once to the neighbour
                    // municipality. The restart passes IsRedirect = true, so the neighbour is not
                    // redirected again, and this call returns without touching the menu.
                    if (neigbour != gnr && !IsRedirect)
                    {
                        isGemeindeLoading = false;
                        MainPage_OnGemeindeSwitch(neigbour, mode, afterPrepareOnUiThread, Params, ForceNewList, true);
                        return;
                    }
                    else
                    {
                        Tools.instanceConfig.HasWikitude = true;
                    }

                    mgroup1542 = SqlDatabase.gemeindeKachelGruppeBonusGetList(gnr).Cast<menuGroup>().ToList();
                    mitem1542 = SqlDatabase.gemeindeKachelBonusGetList(gnr).Cast<menuItem>().ToList();
                }
                else if (Tools.IsTalberexWorld && Tools.instanceConfig.HasTalberexWelt)
                {
                    mgroup1542 = SqlDatabase.gemeindeKachelGruppeTalberexGetList(gnr).Cast<menuGroup>().ToList();
                    mitem1542 = SqlDatabase.gemeindeKachelTalberexGetList(gnr).Cast<menuItem>().ToList();
                }
                else if (Tools.IsGemeindekarteWorld && Tools.instanceConfig.HasGemeindekarte)
                {
                    mgroup1542 = SqlDatabase.gemeindeKachelGruppeGemeindekarteGetList(gnr).Cast<menuGroup>().ToList();
                    mitem1542 = SqlDatabase.gemeindeKachelGemeindekarteGetList(gnr).Cast<menuItem>().ToList();
                }
                else if (Tools.IsGemCardWorld && Tools.instanceConfig.HasGemCard)
                {
                    mgroup1542 = SqlDatabase.gemeindeKachelGruppeGemCardGetList(gnr).Cast<menuGroup>().ToList();
                    mitem1542 = SqlDatabase.gemeindeKachelGemCardGetList(gnr).Cast<menuItem>().ToList();
                }
                else
                {
                    Tools.eWorlds = Tools.Worlds.Default;
                    mgroup1542 = SqlDatabase.gemeindeKachelGruppeGetList(gnr);
                    mitem1542 = SqlDatabase.gemeindeKachelGetList(gnr);
                }

                // A null group list means no tiles could be read. The menu is then left as it was
                // and only an error is logged.
                if (mgroup1542 != null)
                {
                    // Both menu lists are replaced, not appended to, so tiles from the previous
                    // municipality never remain.
                    instanceMenuGroups = new List<menuGroup>();
                    instanceMenuItems = new List<menuItem>();
                    // Tracker site id: 1511 by default, a language-dependent id for Gem2GoSOLNOREN,
                    // and 5 for the listed shell and partner run modes.
                    int piwikSiteId = 1511;
                    switch (App.ApplicationRunAs)
                    {
                        case App.AppRunAs.Gem2GoSOLNOREN:
                            piwikSiteId = App.CurrentLanguage == App.Language.German ? 1934 : 1935;
                            break;
                        case App.AppRunAs.TalroNo:
                        case App.AppRunAs.Gem2GoSOLNORENShell:
                        case App.AppRunAs.Shell:
                        case App.AppRunAs.CompanyGreen:
                        case App.AppRunAs.Company:
                        case App.AppRunAs.TVBRalsaZa:
                        case App.AppRunAs.Valvolio:
                        case App.AppRunAs.Kommunalmesse:
                            piwikSiteId = 5;
                            break;
                    }

                    // The alias marks how the app was entered. A push takes precedence over a
                    // beacon instance id, and a plain start leaves it null.
                    string piwikSiteAlias = null;
                    if (Params != null)
                    {
                        if (Params.isPush)
                        {
                            piwikSiteAlias = "Push Aufruf";
                        }
                        else if (!string.IsNullOrEmpty(Params.InstanceId))
                        {
                            piwikSiteAlias = "Beacon Aufruf";
                        }
                    }

                    // The tracker is reconfigured for each municipality with its name, id, domain
                    // and screen size. A non-default world name is passed so its views can be told
                    // apart.
                    Tools.piwikTracker.setupTracker(Tools.instanceConfig.MobileName, Tools.instanceConfig.MobilePiwikId,
                        Tools.instanceConfig.Domain, (int)LayoutSettings.appContainerWidth,
                        (int)LayoutSettings.appContainerHeight, Gem2GoHttpConnection.UserAgent,
                        piwikSiteId, piwikSiteAlias,
                        App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa ||
                        App.ApplicationRunAs == App.AppRunAs.Valvolio,
                        App.ApplicationRunAs == App.AppRunAs.Valvolio ? "Region Talgau" : null,
                        Tools.eWorlds != Tools.Worlds.Default ? Tools.eWorlds.ToString() : null,
                        Tools.instanceConfig.Gnr);

                    // Holds the KachelIds already placed, so a tile that appears in several groups
                    // is shown only once, under the first group visited.
                    var restrictedKacheln = new List<int>();
                    int userAuthAlter = 0;
                    int userAuthTyp = 0;
                    // The age and interest restriction is only read for Valvolio. In every other
                    // run mode both values stay 0 and the filtering below is skipped.
                    if (App.ApplicationRunAs == App.AppRunAs.Valvolio)
                    {
                        string[] ageRestrict = SqlDatabase
                            .getSetting(
                                App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa
                                    ? 0
                                    : instanceHttpConnection.Gnr,
                                SettingType.AgeRestrict, "").Split(';');
                        string[] ageRestrictTyp = SqlDatabase
                            .getSetting(
                                App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa
                                    ? 0
                                    : instanceHttpConnection.Gnr,
                                SettingType.AgeRestrictTyp, "").Split(';');
                        // Splitting an empty setting yields one empty string, which TryParse turns
                        // into 0. A missing setting therefore leaves the filter off.
                        if (ageRestrict.Length != 0)
                        {
                            int.TryParse(ageRestrict[0], out userAuthAlter);
                        }

                        if (ageRestrictTyp.Length != 0)
                        {
                            int.TryParse(ageRestrictTyp[0], out userAuthTyp);
                        }
                    }

                    // Groups are dropped when any of their deactivated types matches the user's
                    // interest, or has a MinAge equal to the user's age. For example, with
                    // interest 2 and age 16, a group that deactivates InterestId 2 disappears.
                    if (userAuthAlter > 0 && userAuthTyp > 0)
                    {
                        var resGroup = mgroup1542.Where(x =>
                                !x.DeactivatedTypes.Any(y =>
                                    y.InterestId == userAuthTyp || y.MinAge != null && y.MinAge == userAuthAlter))
                            .OrderBy(x => x.Reihung);

                        #region RuaHack

                        foreach (var resItem in resGroup)
                        {
                            // A group's order for this interest is the lowest of the group's own
                            // order and its items' orders. Items without an entry count as
                            // 999999999 and never win. Example: group default 50 with items at 30
                            // and unset gives 30.
                            var groupReihungDefault = resItem.TypoReihungList
                                .FirstOrDefault(x => x.InterestId == userAuthTyp)?.Reihung ?? 999999999;

                            var groupReihung = groupReihungDefault;
                            mitem1542.Where(x => x.MenuGroupGuid == resItem.MenuGroupGuid).ForEach(item =>
                            {
                                var itemReihung =
                                    item.TypoReihungList.FirstOrDefault(x =>
                                            x.InterestId == userAuthTyp & x.MenuItemGuid == item.KachelGuid)?.Reihung ??
                                    999999999;

                                if (itemReihung < groupReihung)
                                {
                                    groupReihung = itemReihung;
                                }
                            });
                            resItem.GruppeReihung = groupReihung;
                        }

                        if (App.ApplicationRunAs == App.AppRunAs.Valvolio && resGroup != null &&
                            resGroup.Any())
                        {
                            mgroup1542 = resGroup.OrderBy(x => x.GruppeReihung).ToList();
                        }
                        else
                        {
                            mgroup1542 = mgroup1542.OrderBy(x => x.Reihung).ToList();
                        }

                        #endregion
                    }

                    // Groups are walked by Reihung. Their items are taken from the item list by
                    // matching MenuGroupGuid to the group's KachelGuid.
                    foreach (var mgj in mgroup1542.OrderBy(x => x.Reihung))
                    {
                        instanceMenuGroups.Add(mgj);

                        if (mitem1542 != null)
                        {
                            foreach (var ki in mitem1542.Where(baseElem => baseElem.MenuGroupGuid == mgj.KachelGuid))
                            {
                                // In kiosk mode (KioskGnr > 0) tiles with the listed functions are
                                // left out. Outside kiosk mode every function is allowed.
                                if (App.KioskGnr > 0 &&
                                    ki.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.GemeindeScreensaver
                                    && (int)ki.KachelFunktion != 137
                                    && (int)ki.KachelFunktion != 166
                                    && ki.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.BelririxBus
                                    && ki.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion
                                        .SchnitzeljagdQuiz
                                    && ki.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion
                                        .Schnitzeljagd
                                    || App.KioskGnr == 0)
                                {
                                    // Unknown functions are never shown. A tile in a group with
                                    // Reihung 0 is still recorded as placed but not added to the
                                    // menu. Example: KachelId 42 first met in a Reihung 0 group
                                    // and later in a Reihung 3 group appears in neither.
                                    if (!restrictedKacheln.Any(x => x == ki.KachelId) &&
                                        ki.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                                    {
                                        restrictedKacheln.Add(ki.KachelId);
                                        if (mgj.Reihung != 0)
                                        {
                                            instanceMenuItems.Add(ki);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The beacon entry point is set up only on a plain start (no Params), after a
                    // beacon feature was found earlier, and while no popup is open. It also needs
                    // a menu tile flagged as the beacon parent.
                    if (Params == null && SqlDatabase.getSetting(0, SettingType.HasFoundBeaconFeature, false) &&
                        !App.PopUpVisible)
                    {
                        menuItem mi = instanceMenuItems.FirstOrDefault(x => x.IsParentBeacon);
                        if (mi != null)
                        {
                            // The scanner starts only when none is running. A scanner for another
                            // municipality was stopped above, so one running here already belongs
                            // to this gnr. The beacon list is fetched synchronously and scanning
                            // starts only if it is non-empty.
                            if (App.taskBeaconScanner == null)
                            {
                                var blv = new beaconListView();
                                blv.connection = instanceHttpConnection;
                                var jBeacons = instanceHttpConnection
                                    .getDataList<jsonBeacon>(Gem2GoHttpConnection.Gem2GoFunktion.WatchBeaconList
                                        .ToString()).Result;
                                if (jBeacons != null && jBeacons.Count > 0)
                                {
                                    blv.Items.Clear();
                                    foreach (jsonDataItem j in jBeacons)
                                    {
                                        beaconItem db = new beaconItem();
                                        db.loadFromJson(instanceHttpConnection.Gnr, true, j);
                                        blv.Items.Add(db);
                                    }

                                    App.subscribeForBeacon(blv);
                                    App.StartBeaconScannerTask(instanceHttpConnection.Gnr);
                                }
                            }

                            // Turns the bar's beacon icon into a logo-finder button. Its label
                            // shows the title, the tile name and a grey short text.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                beaconListView blv = null;
                                Gem2GoBotBarController.imgBotBarBeacon.IsVisible = true;
                                Gem2GoBotBarController.previousImage =
                                    Gem2GoBotBarController.imgBotBarBeacon;
                                var img =
                                    CYRIVIK.Kiosk.Icons.resImage.MyImageSource
                                        .fromResourceName("img_logofinderitem.png");

                                Gem2GoBotBarController.imgBotBarBeacon.Source = img;
                                Gem2GoBotBarController.lblBotBarBeacon.IsVisible = true;

                                var fbg = new FormattedString();
                                fbg.Spans.Add(new Span
                                    {TextColor = Color.White, Text = LocaleResources.GetResString("LogoFinder")});
                                fbg.Spans.Add(new Span {TextColor = Color.White, Text = "\n" + mi?.KachelName});
                                Span sp;
                                fbg.Spans.Add(sp = new Span {Text = "\n" + mi?.KachelShortText});
                                sp.TextColor = Color.FromHex("#AFAFAF");
                                Gem2GoBotBarController.lblBotBarBeacon.FormattedText = fbg;
                                Gem2GoBotBarController.imgBotBarBeacon.EnableTouchGesture();
                                Gem2GoBotBarController.imgBotBarBeacon.ClickTapGestureCommand =
                                    new ParameterCommand(async x =>
                                    {
                                        // On the first tap the beacon list is fetched and kept in
                                        // the captured variable. Later taps reuse it.
                                        if (blv == null)
                                        {
                                            blv = new beaconListView();
                                            blv.connection = instanceHttpConnection;
                                            var jBeacons = await instanceHttpConnection
                                                .getDataList<jsonBeacon>(Gem2GoHttpConnection.Gem2GoFunktion
                                                    .WatchBeaconList
                                                    .ToString());
                                            if (jBeacons != null && jBeacons.Count > 0)
                                            {
                                                blv.Items.Clear();
                                                foreach (jsonDataItem j in jBeacons)
                                                {
                                                    beaconItem db = new beaconItem();
                                                    db.loadFromJson(instanceHttpConnection.Gnr, true, j);
                                                    blv.Items.Add(db);
                                                }
                                            }
                                        }

                                        // Opens the beacon tile through actKachel with the fetched
                                        // beacon items attached as its LogoFinderList.
                                        if (mi != null && blv != null)
                                        {
                                            mi.LogoFinderList = blv.Items;
                                            actKachel(
                                                new beaconSubscribeEventArgs {beacon = null, item = mi},
                                                new Gem2GoFunktionEventArgs(mi.KachelFunktion,
                                                    instanceHttpConnection.Gnr, mi.KachelId)
                                                {
                                                    DisplayType = mi.KachelDisplayTyp,
                                                    KachelGuid = mi.KachelGuid,
                                                    HintText = mi.KachelShortText,
                                                    Funktionstyp = Gem2GoFunktionType.ValueOnly,
                                                    WpfLink = mi.WpfLink,
                                                    MenuPos = mi.CategoryType
                                                }, mi.KachelFunktion);
                                        }
                                    });
                            });
                        }
                    }

                    var areWaitUIThread2 = new AutoResetEvent(false);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var gemeindeID = (0 - (19 * instanceHttpConnection.Gnr));
                        var gemeindeJahrValue = App.SqlLiteDb.ExecuteScalar<string>(
                            "select value from webSetting where datum = ? and parId = ? and typ = ? and sprId = 1",
                            DateTime.Today.ToString("yyyyMMdd"), gemeindeID,
                            (int) Gem2GoHttpConnection.WebSettingTyp.Jahr);
                        if (!int.TryParse(gemeindeJahrValue, out var gemeindeJahr))
                        {
                            gemeindeJahr = DateTime.Today.Year;
                        }
                        lblJahr.TranslationId = null;
                        lblJahr.FormattedText = new FormattedString
                        {
                            Spans =
                            {
                                new Span {ForegroundColor = Color.White, Text = (gemeindeJahr - 1) + " – "},
                                new Span {ForegroundColor = Color.DodgerBlue, Text = gemeindeJahr + " "},
                                new Span
                                {
                                    ForegroundColor = Color.White,
                                    Text = LocaleResources.GetResString("Gem2Go.CopyrightReserved")
                                }
                            }
                        };
                        areWaitUIThread2.Set();
                    }); // Copyright-Jahr
                    areWaitUIThread2.WaitOne();
                }
                else
                {
                    Logger.Log(">> LOADER FEHLER!!!");
                }
            }
            else
            {
                Logger.Log("no Tools.instanceConfig loader!!!");
                if (gnr == 0)
                {
                    Device.BeginInvokeOnMainThread(() => { busyIndicator.setLoading(false); });
                }
            }

            // Any error view left over from an earlier failed load is hidden. The terms and
            // privacy stack returns when the text label is visible.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Gem2GoBotBarController.ErrorView.IsVisible)
                {
                    Gem2GoBotBarController.ErrorView.IsVisible = false;
                    if (lblText.IsVisible)
                    {
                        stackAgbDsgvo.IsVisible = true;
                    }
                }
            });

            // Only the loading modes notify the main menu. NoChoose and Reload instead resume the
            // page and run the caller's afterPrepareOnUiThread callback, if one is given.
            if (mode != FavoritenView.GemeindeSwitchMode.NoChoose &&
                mode != FavoritenView.GemeindeSwitchMode.ReloadGemeinde)
            {
                var areWaitUIThread3 = new AutoResetEvent(false);
                // LoadGemeindeNoForeground records no home view. It also has no case in the switch
                // below, so for that mode the posted action only clears App.LoadingGemeinde.
                if (mode != FavoritenView.GemeindeSwitchMode.LoadGemeindeNoForeground)
                {
                    Tools.piwikTracker.trackAction("v1?view=home",
                        Tools.eWorlds == Tools.Worlds.Default
                            ? "Startseite"
                            : Tools.eWorlds.ToString());
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    var msg = new MainPageMessage {SelectedGemeindeGnr = instanceGemeinde.Gnr};
                    App.LoadingGemeinde = false;
                    switch (mode)
                    {
                        case FavoritenView.GemeindeSwitchMode.LoadGemeinde:
                            msg.MsgType = Gem2GoHttpConnection.MainPageMsgType.LoadGemeinde;
                            Gem2GoMessageCenter.Default.Send(msg);
                            break;
                        case FavoritenView.GemeindeSwitchMode.SwitchGemeinde:
                            msg.MsgType = Gem2GoHttpConnection.MainPageMsgType.SwitchGemeinde;
                            Gem2GoMessageCenter.Default.Send(msg);
                            if (mode == FavoritenView.GemeindeSwitchMode.SwitchGemeinde)
                            {
                                botBarCollapseCommand();

                                Tools.selBotbarItem = 1;
                                _botBar.SetStartButton();
                            }

                            break;
                        // A permanent load resets the navigation stack so that this page is its
                        // only entry.
                        case FavoritenView.GemeindeSwitchMode.LoadGemeindePermanent:
                            msg.MsgType = Gem2GoHttpConnection.MainPageMsgType.LoadGemeindePermanent;
                            _pages = new Stack<Page>();
                            _pages.Push(this);
                            Gem2GoMessageCenter.Default.Send(msg);
                            break;
                    }

                    areWaitUIThread3.Set();
                }); // push progress to mainmenu
                areWaitUIThread3.WaitOne();
            }
            else if (afterPrepareOnUiThread != null)
            {
                // Resumes the page after a NoChoose or Reload switch. A push sync is requested
                // again unless this call already marked a push as read.
                StartKioskGuard();
                pushNeedResync = !setPushGelesen;
                Tools.arePushTagSync?.Set();
                ResumeTasks();
                Device.BeginInvokeOnMainThread(() => { HandleOnCenterButtonClick(); });
                Device.BeginInvokeOnMainThread((Action) afterPrepareOnUiThread);
            }

            if (instanceHttpConnection != null && Params != null)
            {
                if (!Params.MsgId.Equals(Guid.Empty) || Params.PushId > 0)
                {
                    if (string.IsNullOrEmpty(Params.Onrs))
                    {
                        setPushGelesen = true;
                        // The read receipt is sent once, after 5 seconds. Returning false stops
                        // the timer from repeating.
                        Device.StartTimer(new TimeSpan(0, 0, 0, 0, 5000), () =>
                        {
                            RequestHelper.PostMsgAck(Params.MsgId, 0, Params.PushId, false);
                            return false;
                        });
                    }
                }
            }

            // && binds tighter than ||, so this runs for a new municipality with gnr > 0 on
            // non-WPF platforms with IfVersionId >= 300, for any push entry, or for a reload.
            if (Device.RuntimePlatform != Device.WPF && Gem2GoHttpConnection.IfVersionId >= 300 &&
                !isPrepared && gnr > 0 ||
                Params != null && Params.isPush || mode == FavoritenView.GemeindeSwitchMode.ReloadGemeinde)
            {
                if (App.KioskGnr == 0)
                {
                    if (Tools.instanceConfig.HasApp || (Tools.instanceConfig.Gnr != 0 &&
                                                        (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN ||
                                                         App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)))
                    {
                        // The alive request is sent after 10 seconds for a push entry and
                        // immediately otherwise, except when the entry function is 134 or 135.
                        if (Params == null || (int)Params.Funktion != 134 && (int)Params.Funktion != 135)
                        {
                            Device.StartTimer(new TimeSpan(0, 0, 0, 0, Params != null && Params.isPush ? 10000 : 0),
                                () =>
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        var connection = new Gem2GoHttpConnection
                                            (default, (int) App.CurrentLanguage, "ph.example",
                                                false);
                                        var phUrl = connection.SetGmdLinkTarget("statistics");
                                        connection.ExecuteGemeindeApiRequest(Gem2GoHttpConnection.GemeindeApi
                                            .ScreenshotAlive, phUrl, null, false);
                                    });

                                    return false;
                                });

                            // Large lists are preloaded only on plain starts, not for push, beacon
                            // or Schnitzeljagd entries.
                            if (Params == null || Params != null && !Params.isPush &&
                                string.IsNullOrEmpty(Params.InstanceId) && !Params.Schnitzeljagd)
                            {
                                tools.PreLoadLargeLists(instanceHttpConnection.Gnr,
                                    instanceHttpConnection.SprachId, instanceMenuItems);
                            }
                        }
                    }
                }

                // Sets up the accessibility start screen for the configuration that was just
                // loaded, then logs the community start.
                InitHandicappedStartupScreen(Tools.instanceConfig);
                App.LogEvent("startCommunity", new Dictionary<string, string>
                {
                    {"gemeinde", Tools.instanceConfig.MobileName}
                });

                // On iOS under TVBRalsaZa, a pending tracking-consent decision is reported once to
                // both analytics channels. The trigger is then reset to "0", so the next switch
                // does not report it again.
                if (Device.RuntimePlatform == Device.iOS && App.ApplicationRunAs == App.AppRunAs.TVBRalsaZa &&
                    SqlDatabase.getSetting(0, SettingType.TrackingTriggered, (string) null) == "1")
                {
                    bool granted = SqlDatabase.getSetting(0, SettingType.TrackingEnabled, false);
                    App.LogEvent("iosAppTracking", new Dictionary<string, string>
                    {
                        {"enabled", granted ? "1" : "0"}
                    });
                    Tools.piwikTracker.trackAction(null,
                        "App Tracking Transparency " + (granted ? "akzeptiert" : "abgelehnt"));
                    SqlDatabase.setSetting(0, SettingType.TrackingTriggered, "0");
                }
            }

            Logger.Log("OnGemeindeSwitch finish!");
            isGemeindeLoading = false;
            // On iOS the orientation change is posted to the main thread. Other platforms apply it
            // directly from this thread.
            if (Device.RuntimePlatform == Device.iOS)
            {
                Device.BeginInvokeOnMainThread(() => { App.SetScreenOrientation(Tools.AllowLandscape); });
            }
            else
            {
                App.SetScreenOrientation(Tools.AllowLandscape);
            }

            Device.BeginInvokeOnMainThread(() => { RegisterMsgSubscriber(); });
            // The bottom sheet is reloaded only when a different municipality was actually loaded.
            if (!isPrepared)
            {
                ReloadBottomSheetContent();
            }
        }
    }
}
