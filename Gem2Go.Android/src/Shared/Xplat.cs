/*
 * Android side of shared app functions. On its first Init call, a singleton stores the main
 * activity and installs platform code into static hooks on App and Logger: App Center logging,
 * status bar theming, sharing a URL through the system chooser, and blocking screenshots. Later
 * Init calls return the instance unchanged, so the first activity passed in stays in use.
 * InitLaunchMode picks the start content from the app variant, its launch mode and the launching
 * intent's data.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.View.Menu;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;
using FFImageLoading.Svg.Forms;
using Gem2Go.Droid;
using Gem2Go.Shared;
using zentero.data;
using zentero.data.sql;
using Microsoft.AppCenter.Analytics;
using Plugin.NFC;
using Syncfusion.SfImageEditor.XForms;
using Syncfusion.SfPdfViewer.XForms;
using System;
using System.Drawing;
using System.Net.Security;
using System.Runtime.InteropServices.ComTypes;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AWindowManagerFlags = Android.Views.WindowManagerFlags;
using Color = Xamarin.Forms.Color;
using Intent = Android.Content.Intent;

namespace Gem2Go.Shared
{
    public sealed class Xplat
    {
        #region globals
        /// <summary>
        /// Created eagerly through the private constructor, so Instance exists before Init runs,
        /// while MainActivity stays null until Init.
        /// </summary>
        public static readonly Xplat Instance = new Xplat();

        private Xplat()
        {
        }
        /// <summary>
        /// Guards Init. Only Init sets it, and only ever to true.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        public FormsAppCompatActivity MainActivity { get; private set; }        

        public static string logFilePath = null;
        #endregion

        #region init
        public static Xplat Init(FormsAppCompatActivity mainActivity)
        {
            if (IsInitialized)
                return Instance;
            IsInitialized = true;

            Instance.MainActivity = mainActivity;

            // our logger
            Logger.Log = Log;

            // statusbar
            App.ChangeStatusBarTheme = Instance.ChangeStatusBarTheme;

            // share-function
            App.ShareUrl = (title, uri) => {
                try
                {
                    var shareIntent = new Android.Content.Intent(Android.Content.Intent.ActionSend);
                    shareIntent.SetType("text/plain");
                    // The shared text is the title, the URL, a blank line, and then the footer
                    // formatted with the app title. Any exception while starting the chooser is
                    // caught and ignored.
                    shareIntent.PutExtra(Android.Content.Intent.ExtraText, title + "\n" + uri + "\n\n" + string.Format(AppResourceTexts.lblShareFooter, AppResourceTexts.appTitle));
                    Instance.MainActivity.StartActivity(Android.Content.Intent.CreateChooser(shareIntent, title));
                }
                catch (Exception ex)
                {
                }
            };
            // screenshot function
            App.AllowScreenshot = (allowScreenshot) =>
            {
                Android.Views.Window window = Instance.MainActivity.Window;
                if (window != null)
                {
                    // The Secure window flag blocks screenshots and screen recording of the
                    // window, and clearing it allows them again.
                    if (allowScreenshot == false)
                        window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
                    else
                        window.ClearFlags(WindowManagerFlags.Secure);
                }
            };

            return Instance;
        }
        /// <summary>
        /// Each message becomes an analytics event name prefixed with the unique device id. When
        /// App Center logging is disabled, the message is dropped.
        /// </summary>
        private static void Log(string message)
        {
            if (App.IsAppCenterLoggingEnabled)
                Analytics.TrackEvent(Gem2GoHttpConnection.AppUniqueDeviceId + "-" + message);
        }
        #endregion

        #region statusbar
        private void ChangeStatusBarTheme()
        {
            // Window and decor view changes are posted to the UI thread, so this hook can be
            // called from any thread.
            Instance.MainActivity.RunOnUiThread(() =>
            {
                Color color = ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Night ?
                    LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.PinkDark)
                    : LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.PinkLight);
                // Night mode uses Visible with no flags, which gives light status bar icons. Day
                // mode sets LightStatusBar for dark icons. This assignment replaces all earlier
                // flags, which is why the navigation-bar flag is added afterwards with |=.
                Instance.MainActivity.Window.DecorView.SystemUiVisibility = ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Night ?
                    Android.Views.StatusBarVisibility.Visible : (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightStatusBar;

                Android.Graphics.Color colorStatusBar = color.ToAndroid();
                Instance.MainActivity.SetStatusBarColor(colorStatusBar);
                // 26   Android.OS.Build.VERSION_CODES.O   Android 8
                if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
                {
                    // From API 26 the navigation bar takes the same colour. LightNavigationBar is
                    // added only in day mode, and in night mode the assignment above has already
                    // cleared it.
                    Instance.MainActivity.Window.SetNavigationBarColor(colorStatusBar);
                    if (ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Day)
                    {
                        Instance.MainActivity.Window.DecorView.SystemUiVisibility |= (Android.Views.StatusBarVisibility)Android.Views.SystemUiFlags.LightNavigationBar;
                    }
                }
            });
        }
        #endregion

        #region init load by parameter
        public static bool InitLaunchMode(App app, Intent intent, bool redirectToIntent)
        {
            // Dispatches on the app variant. Gem2Go is the only variant handled here.
            return App.ApplicationRunAs switch
            {
                App.AppRunAs.Gem2Go => LoadContentForGem2Go(app, intent, redirectToIntent),
            };
        }
        /// <summary>
        /// In Default mode, the intent's URL is opened only when redirection is requested and the
        /// launch did not come from the recent-apps list, where an intent keeps its earlier data.
        /// Every other Default case loads with null. The card modes load fixed start URLs and
        /// ignore the intent. Any other mode throws, and a completed case returns true.
        /// </summary>
        private static bool LoadContentForGem2Go(App app, Intent intent, bool redirectToIntent)
        {
            switch (App.LaunchMode)
            {
                case App.Gem2GoLaunchMode.Default:
                    {
                        if (intent.Data != null)
                        {
                            if (redirectToIntent && ((intent.Flags & ActivityFlags.LaunchedFromHistory) != ActivityFlags.LaunchedFromHistory))
                            {
                                app.loadContentFromUrl(intent.Data != null ? intent.Data.ToString() : null);
                                break;
                            }
                            else
                            {
                                app.loadContentFromUrl(null);
                                break;
                            }
                        }
                        else
                        {
                            app.loadContentFromUrl(null);
                            break;
                        }
                    }
                case App.Gem2GoLaunchMode.RailCard:
                    {
                        app.loadContentFromUrl("gem2go://home?kioskgnr=3070&playerId=1");
                        break;
                    }
                case App.Gem2GoLaunchMode.ChargeCard:
                    {
                        app.loadContentFromUrl("gem2go://home?gnr=4");
                        break;
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException($"Invalid launch mode: {App.LaunchMode}");
                    }
            }
            return true;
        }
        #endregion
    }
}
