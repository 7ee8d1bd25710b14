/*
 * Asks the user whether to turn on push notifications, and offers two entry points for switching
 * the municipality shown on the main page. ShowPushApprove shows a platform-dependent dialog. On
 * acceptance it logs the choice, stores it, adds the standard pushes on a worker task and then
 * opens a settings view on the main thread. Either answer records when the question was asked.
 * Both MainPage_OnGemeindeSwitch overloads log the request, ignore gnr 0, and park the request in
 * pendingGemeindeSwitch while offline. Otherwise they clear the shared configuration and
 * connection and hand over to checkRedirectGemeinde together with a retry action.
 */
using FFImageLoading;
using FFImageLoading.Extensions;
using FFImageLoading.Work;
using Gem2Go.Contracts.Views;
using Gem2Go.views;
using static zentero.data.Logger;
using Plugin.NFC;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static zentero.data.Gem2GoHttpConnection;
using zentero.data.sql;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage

    {
        private async void ShowPushApprove()
        {
            await Task.Delay(0).ContinueWith((t) =>
            {
                // One platform gets Ok/Cancel instead of Yes/No, so the check in the callback
                // compares against that platform's affirmative button.
                App.GetMessageBoxDialog(AppResourceTexts.pushMsgBoxTitle, 
                    string.Format(AppResourceTexts.pushSvcGemeinde, Tools.instanceConfig.HeaderTitle),
                    DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Ok | App.MessageBoxButtons.Cancel),
                    (o, e) =>
                    {
                        if (e.ButtonClicked == DeviceExtensions.OnPlatform(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                        {
                            // Logging runs on its own task so the dialog callback does not wait
                            // for it.
                            Task.Factory.StartNew(() =>
                            {
                                App.LogEvent("pushSubscribed", new Dictionary<string, string>()
                                    {
                                        { "pushEnabled","1" }
                                    });
                            });

                            // The accepted choice is stored under 0, for the whole app, while
                            // LastAskedPush below is stored per municipality under
                            // Tools.instanceConfig.Gnr.
                            SqlDatabase.setSetting<bool>(0, userSetting.SettingType.PushAuswahlAktiv, true);

                            // The same three run modes are excluded again inside the task, so they
                            // show no busy indicator and no view switch.
                            if (App.ApplicationRunAs != App.AppRunAs.Shell &&
                                App.ApplicationRunAs != App.AppRunAs.Valvolio &&
                                App.ApplicationRunAs != App.AppRunAs.Kommunalmesse)
                                this.busyIndicator.setLoading(true);

                            new TaskFactory().StartNew(() =>
                            {
                                this.AddStandardPushes();

                                if (App.ApplicationRunAs != App.AppRunAs.Shell &&
                                    App.ApplicationRunAs != App.AppRunAs.Valvolio &&
                                    App.ApplicationRunAs != App.AppRunAs.Kommunalmesse)
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        // Runs only after AddStandardPushes has returned, because
                                        // both sit on the same worker task in sequence.
                                        this.MainPage_SwitchContent(null, new LoadContentEventArgs()
                                        {
                                            TargetFunktion = Gem2GoHttpConnection.IfVersionId >= 300 &&
                                                Device.RuntimePlatform != Device.WPF ?
                                                    Gem2GoHttpConnection.Gem2GoFunktion.genericDisplaySETTINGS :
                                                    Gem2GoHttpConnection.Gem2GoFunktion.moduleOfferNotifications,
                                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                                        });
                                    });
                            });

                            // These calls run at once and do not wait for the worker task above.
                            this.ResumeTasks();
                            this.StartKioskGuard();

                            // Passes true in kiosk mode, when KioskGnr > 0.
                            this.updateSettingsPage(App.KioskGnr > 0);
                        }
                        else
                        {
                            Task.Factory.StartNew(() =>
                            {
                                App.LogEvent("pushSubscribed", new Dictionary<string, string>()
                                    {
                                        { "pushEnabled","0" }
                                    });
                            });
                        }

                        // Runs for both answers, so the question counts as asked even when it is
                        // declined.
                        SqlDatabase.setSetting<DateTime>(Tools.instanceConfig.Gnr, userSetting.SettingType.LastAskedPush, DateTime.UtcNow);
                    });
                return t;
            });
        }

        private bool isUrlLoading = false;

        /// <summary>
        /// Differs from the overload below in two ways: it cancels pending downloads for all
        /// containers first, and it checks connectivity through Tools.connectivity.NetConnected.
        /// </summary>
        public async void MainPage_OnGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode mode, App.AppStartParameter Params = null, bool ForceNewList = false, bool IsRedirect = false, System.Action afterPrepareOnUiThread = null)
        {
            Dictionary<string, string> LogParams = new Dictionary<string, string>()
            {
                { "gemeindeName", SqlDatabase.getSetting<string>(gnr, userSetting.SettingType.GemeindeName, "") },
                { "gnr", "" + gnr },
                { "mode", "" + mode}
            };

            App.LogEvent("OnGemeindeSwitch", LogParams);

            // gnr 0 is still logged above, but nothing else changes.
            if (gnr == 0)
            {
                return;
            }

            this.tools.cancelAllPendingDownloadsForAllContainer();

            if (!Tools.connectivity.NetConnected)
            {
                // The third element is left null. The request is only stored for a later retry,
                // and nothing else is reset.
                this.pendingGemeindeSwitch = new Triple<int, FavoritenView.GemeindeSwitchMode, ForecastPlace>(gnr, mode, null);
                return;
            }
            else
            {
                this.pendingGemeindeSwitch = null;
            }
            this.RemovePanGestureRecognizer = true;

            instanceConfig = null;
            if (mode != FavoritenView.GemeindeSwitchMode.ReloadGemeinde)
                this.SetBackButtonAccessibility(false);

            // A negative gnr gets past the zero check but is never loaded. Only the pending
            // request, the pan flag and the configuration are cleared.
            if (gnr > 0)
            {
                cleanViewContainer(true);
                // Clearing the connection makes StartGemeindeSwitch treat this gnr as not yet
                // prepared, so it reloads it fully.
                instanceHttpConnection = null;
                Action switchAction = () =>
                    {
                        // The arguments (null, false, false) bind to this first overload, because
                        // the other overload's fourth parameter is an App.AppStartParameter and
                        // cannot take false.
                        this.MainPage_OnGemeindeSwitch(gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome,
                            null, false, false);
                    };
                await checkRedirectGemeinde(gnr, mode, Params, ForceNewList, IsRedirect, afterPrepareOnUiThread, switchAction);
            }
        }

        /// <summary>
        /// Same flow as the overload above, but it resets lastLocalGemeindeNavNr, checks
        /// connectivity through Tools.isConnected and does not cancel pending downloads.
        /// </summary>
        public async void MainPage_OnGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode mode,
            System.Action afterPrepareOnUiThread = null, App.AppStartParameter Params = null, bool ForceNewList = false, bool IsRedirect = false)
        {
            Dictionary<string, string> LogParams = new Dictionary<string, string>()
            {
                { "gemeindeName", SqlDatabase.getSetting<string>(gnr, userSetting.SettingType.GemeindeName, "") },
                { "gnr", "" + gnr },
                { "gemeindeMode", "" + mode}

            };

            App.LogEvent("OnGemeindeSwitch", LogParams);

            if (gnr == 0)
            {
                return;
            }

            lastLocalGemeindeNavNr = -1;

            // When offline, lastLocalGemeindeNavNr has already been reset to -1 before this
            // return.
            if (!Tools.isConnected())
            {
                this.pendingGemeindeSwitch = new Triple<int, FavoritenView.GemeindeSwitchMode, ForecastPlace>(gnr, mode, null);
                return;
            }
            else
            {
                this.pendingGemeindeSwitch = null;
            }

            this.RemovePanGestureRecognizer = true;

            instanceConfig = null;
            if (mode != FavoritenView.GemeindeSwitchMode.ReloadGemeinde)
                this.SetBackButtonAccessibility(false);

            if (gnr > 0)
            {
                cleanViewContainer(true);
                instanceHttpConnection = null;
                Action switchAction = () =>
                    {
                        this.MainPage_OnGemeindeSwitch(gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome,
                            null, false, false);
                    };
                await checkRedirectGemeinde(gnr, mode, Params, ForceNewList, IsRedirect, afterPrepareOnUiThread, switchAction);
            }
        }

    }
}
