/*
 * Hosts the SDK's main card screen, a BCUIMainFragment, inside a Xamarin.Forms view on Android.
 * OnElementChanged inflates a native view, subscribes to the Forms element's back-button event
 * and, after a 300 ms delay, posts InitViews to the main thread. InitViews builds the fragment and
 * swaps it into the activity's support fragment manager. Back presses from the element are
 * forwarded to that fragment. Replacing the element or detaching the native view removes every
 * fragment the activity holds, and detaching also locks the token manager if it is unlocked.
 */
using System;
using System.Threading.Tasks;
using AT.Teltevia.Sdk.Token;
using AT.Teltevia.Sdk.UI.Business.Entities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using Java.Lang;
using AT.Teltevia.Sdk.UI.Features.Main;
using AndroidX.Fragment.App;
using Android.Locations;
using Gem2Go;
using Gem2Go.Droid;
using Android.Views;
using AT.Teltevia.Sdk.UI;
using Plugin.NFC;
using Android.Runtime;

[assembly: ExportRenderer(typeof(TelteviaCardRender), typeof(CardViewRenderer))]
namespace Gem2Go.Droid
{
    public class CardViewRenderer : ViewRenderer, Android.Views.View.IOnAttachStateChangeListener
    {
        /// <summary>
        /// Assigned only by InitViews, so it stays null for the first 300 ms or if creation throws,
        /// and back handling then reports false.
        /// </summary>
        private BCUIMainFragment fragment;
        private TelteviaCardRender telteviaCardRender;
        private Android.Views.View view;
        /// <summary>
        /// Taken from Xamarin.Essentials' current activity and cast to MainActivity, so any other
        /// activity type makes OnElementChanged throw InvalidCastException.
        /// </summary>
        private MainActivity activity;

        public CardViewRenderer(Android.Content.Context context) : base(context)
        {
            System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // On replacement the old element's back handler is dropped and the fragments added
            // through the previously captured activity are removed, so the old card screen does
            // not linger under a new one.
            if (e.OldElement != null)
            {
                ((TelteviaCardRender)e.OldElement).OnBackButton -= TelteviaCardRender_OnBackButton;
                if (activity != null && activity.SupportFragmentManager != null)
                {
                    foreach (AndroidX.Fragment.App.Fragment frag in activity.SupportFragmentManager.Fragments)
                    {
                        activity.SupportFragmentManager.BeginTransaction().Remove(frag).Commit();
                    }
                }
            }

            // The Control == null check builds the native view only once per renderer, even if a
            // later element arrives.
            if (e.NewElement != null && Control == null)
            {
                telteviaCardRender = (TelteviaCardRender)Element;
                telteviaCardRender.OnBackButton += TelteviaCardRender_OnBackButton;
                activity = (MainActivity)Xamarin.Essentials.Platform.CurrentActivity;
                view = activity.LayoutInflater.Inflate(2131623964, this, false);
                // Registering this renderer as the attach listener is what lets
                // OnViewDetachedFromWindow tear down the fragments and lock the token.
                view.AddOnAttachStateChangeListener(this);
                SetNativeControl(view);
                // The continuation of Task.Delay runs on a thread-pool thread, so InitViews, which
                // performs fragment transactions, is posted back to the main thread.
                Task.Delay(Convert.ToInt32(300))
                     .ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                     {
                         InitViews();
                     }));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && telteviaCardRender != null)
            {
                telteviaCardRender.OnBackButton -= TelteviaCardRender_OnBackButton;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passed to the SDK inside BCUIConfig; it reports sound and vibration as enabled, and each
        /// notification, reset or navigation callback only writes a BCLog.D line.
        /// </summary>
        class BCMainFragmentCallback : Java.Lang.Object, IBCUIIMainFragmentCallback
        {
            public bool IsSound => true;

            public bool IsVibration => true;

            CardViewRenderer cardActivity;

            public BCMainFragmentCallback(CardViewRenderer activity)
            {
                cardActivity = activity;
            }

            public void OnError(Java.Lang.Exception exception)
            {
                BCLog.D(Class.Name, exception.Message);
            }

            public void OnReceiveNotification(long identifier, string title, string message, bool isError, BCNotificationType notificationType)
            {
                BCLog.D(Class.Name, "Received Notification");
            }

            public void OnReset()
            {
                BCLog.D(Class.Name, "On Reset Called");
            }

            public void OverrideNavigation(string title, BCUIINavigationItem leftItem, BCUIINavigationItem rightItem)
            {
                BCLog.D(Class.Name, "On OverrideNavigation");
            }

            public void ResetNavigation()
            {
                BCLog.D(Class.Name, "On ResetNavigation");
            }
        }

        /// <summary>
        /// Returns the fragment's own OnBackPressed answer, so true means the card screen consumed
        /// the press; with no fragment yet it is always false.
        /// </summary>
        private bool TelteviaCardRender_OnBackButton()
        {
            if (fragment != null)
            {
                if (fragment.OnBackPressed())
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        private void InitViews()
        {
            try
            {
                // The config uses the Production environment and a BCUIRISOptionals instance,
                // through which the SDK asks the app for location data.
                fragment = BCUIMainFragment.CompanionField.CreateInstance(new BCUIConfig("gem2go", new BCMainFragmentCallback(this), "GEM2GO", BCUIEnvironment.Production,
                  "gem2go", null, null, null, null, new BCUIRISOptionals(), null, null));

                if (activity != null && activity.SupportFragmentManager != null)
                {
                    // Replace removes whatever fragment already sits in that container before
                    // adding the new one, so calling InitViews again does not stack screens.
                    activity.SupportFragmentManager.BeginTransaction().Replace(2131427627, fragment).Commit();
                }

            }
            catch (Java.Lang.Exception ex)
            {
                // Only Java exceptions are caught here; the type, message and stack trace are
                // logged, and fragment stays null, so back presses are then not consumed.
                BCLog.D(Class.Name, "ERROR: " + ex.GetType().ToString());
                BCLog.D(Class.Name, ex.Message);
                BCLog.D(Class.Name, ex.StackTrace);
            }
        }

        public class BCUIRISOptionals : BCUIConfigOptionals
        {
            public BCUIRISOptionals() { }

            /// <summary>
            /// Tries GetGpsLocation(false) first and falls back to Gem2Go.Tools.gemeindeLocation.
            /// For example, with no GPS fix and a fallback of lat 47.0, lng 15.4, it returns a
            /// Location with an empty provider name and those two values. With neither source it
            /// returns null.
            /// </summary>
            public override Android.Locations.Location LocationData()
            {
                Gem2Go.App.GpsLocation gpsLocation = null;
                gpsLocation = Gem2Go.App.GetGpsLocation(false);
                if (gpsLocation == null)
                {
                    gpsLocation = Gem2Go.Tools.gemeindeLocation;
                }
                if (gpsLocation != null)
                {
                    var location = new Android.Locations.Location("");
                    location.Latitude = gpsLocation.lat;
                    location.Longitude = gpsLocation.lng;
                    return location;
                }
                else
                {
                    return null;
                }
            }

            /// <summary>
            /// Uses the same two-step lookup as LocationData and returns true exactly when that
            /// lookup finds a location, so the SDK is told to use the app's data only when some
            /// exists.
            /// </summary>
            public override bool OverrideLocationData()
            {

                Gem2Go.App.GpsLocation gpsLocation = null;
                gpsLocation = Gem2Go.App.GetGpsLocation(false);
                if (gpsLocation == null)
                {
                    gpsLocation = Gem2Go.Tools.gemeindeLocation;
                }
                if (gpsLocation != null)
                    return true;
                else
                    return false;

            }
        }

        public void OnViewAttachedToWindow(Android.Views.View attachedView)
        {

        }

        /// <summary>
        /// Detaching clears all support-manager fragments, then locks the token if it is unlocked,
        /// so the card screen never stays unlocked after it leaves the window.
        /// </summary>
        public void OnViewDetachedFromWindow(Android.Views.View detachedView)
        {
            if (activity != null && activity.SupportFragmentManager != null)
            {
                foreach (AndroidX.Fragment.App.Fragment frag in activity.SupportFragmentManager.Fragments)
                {
                    activity.SupportFragmentManager.BeginTransaction().Remove(frag).Commit();
                }
            }

            if (BCTokenManagerInstance.Get().IsUnlocked)
            {
                BCTokenManagerInstance.Get().Lock();
            }
            System.GC.Collect(System.GC.MaxGeneration, GCCollectionMode.Forced);
        }

        /// <summary>
        /// Does the same as the delayed continuation in OnElementChanged: it posts InitViews to the
        /// main thread, whatever the state of the given task.
        /// </summary>
        void gc(Task t)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                InitViews();
            });
        }
    }
}
