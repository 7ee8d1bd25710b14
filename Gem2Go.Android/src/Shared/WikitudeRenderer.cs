/*
 * Hosts a Wikitude ArchitectView as the native control of the Forms WikitudeRender view and
 * connects the two in both directions. When an element is attached and the device supports the
 * required features, the renderer creates the view and loads the bundled AR world. Once the world
 * has loaded, it passes the element's pins to it as JSON. Marker taps come back as JSON messages
 * and become calls to the element's PinClick. The renderer is also the location listener: it feeds
 * GPS or network fixes into the view and pauses or resumes both the view and the location updates
 * as its visibility changes.
 */
using Android.Content;
using Android.Locations;
using Android.Runtime;
using Android.Views;
using Android.OS;
using Com.Wikitude.Architect;
using Gem2Go.Shared;
using Org.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(Gem2Go.WikitudeRender), typeof(Gem2Go.Shared.WikitudeRenderer))]
namespace Gem2Go.Shared
{
    class WikitudeRenderer : ViewRenderer, ILocationListener, IArchitectJavaScriptInterfaceListener, ArchitectView.IArchitectWorldLoadedListener
    {
        #region  variables and init
        /// <summary>
        /// Null until OnElementChanged succeeds on a supported device, so each callback checks it
        /// before use.
        /// </summary>
        ArchitectView architectView;
        /// <summary>
        /// Created lazily by InitLocationProvider and kept afterwards. The renderer itself is the
        /// registered listener.
        /// </summary>
        LocationManager locMgr;

        const string WIKITUDE_SDK_KEY = "YOUR_WIKITUDE_LICENSE_KEY";
        const string WIKITUDE_WORLD = "wikitude/index.html";

        #region events
        public WikitudeRenderer(Context context) : base(context)
        {
        }
        #endregion

        #endregion

        #region process wikitude javascript callbacks
        /// <summary>
        /// The world's JavaScript sends objects with a name field, and only "markerselected" is
        /// acted on. Its id string is used as an index into the element's pins list.
        /// </summary>
        public void OnJSONObjectReceived(JSONObject jsonObject)
        {
            try
            {
                string cmd = jsonObject.GetString("name");
                if (cmd == "markerselected")
                {
                    int id = 0;
                    // An id that does not parse leaves id at 0, which selects the first pin. The
                    // Count >= id + 1 check keeps id below the count: with 3 pins, ids 0 to 2 pass
                    // and 3 is rejected.
                    int.TryParse(jsonObject.GetString("id"), out id);
                    var pins = ((WikitudeRender)this.Element).pins;
                    if (pins != null && pins.Count >= id + 1)
                    {
                        // Pins without click data produce no PinClick call.
                        if (pins[id].ClickActionData != null)
                        {
                            var pin = pins[id];
                            if (pin != null)
                            {
                                ((WikitudeRender)this.Element).PinClick.Invoke(this, pin.ClickActionData);
                            }
                        }
                    }
                }
            }
            catch (JSONException ex)
            {
            }
        }
        /// <summary>
        /// Pins can be handed over only after the world's JavaScript has loaded, so assignPins is
        /// called from this callback. JsonPins is inserted into the script text as it is, so it
        /// must be a valid JavaScript expression.
        /// </summary>
        public void WorldWasLoaded(string url)
        {
            if (architectView != null && this.Element != null)
            {
                architectView.CallJavascript("assignPins(" + ((WikitudeRender)this.Element).JsonPins + ");");
            }
        }
        /// <summary>
        /// A failed world load is only logged, and no pins are assigned.
        /// </summary>
        public void WorldLoadFailed(int errorCode, string description, string failingUrl)
        {
            Android.Util.Log.Error("WikitudeRenderer", description);
        }
        #endregion

        #region gps support for wikitude
        /// <summary>
        /// Forwards each fix to the AR view, including the last known one seeded by
        /// InitLocationProvider. A null last-known location is skipped.
        /// </summary>
        public void OnLocationChanged(Location location)
        {
            if (architectView != null && location != null)
            {
                architectView.SetLocation(location.Latitude, location.Longitude, location.Accuracy);
            }
        }
        public void OnProviderDisabled(string provider)
        {
        }
        public void OnProviderEnabled(string provider)
        {
            // Runs provider selection again, so an enabled GPS or network provider can take over.
            // InitLocationProvider removes the current registration first.
            InitLocationProvider();
        }
        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {
        }
        #endregion


        #region destroy and recreate renderer
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }
        /// <summary>
        /// Stops location updates and detaches the JavaScript listener before pausing and
        /// destroying the view. This runs whatever the value of disposing is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (locMgr != null)
            {
                locMgr.RemoveUpdates(this);
            }
            if (architectView != null)
            {
                architectView.RemoveArchitectJavaScriptInterfaceListener(this);
                architectView.OnPause();
                architectView.OnDestroy();
            }
            base.Dispose(disposing);
        }
        protected override void OnVisibilityChanged(Android.Views.View view, ViewStates visibility)
        {
            base.OnVisibilityChanged(view, visibility);
            // Becoming visible resumes the view and re-runs provider selection against the current
            // settings. Invisible removes updates and pauses the view, and ViewStates.Gone matches
            // neither branch.
            if (visibility == ViewStates.Visible)
            {
                if (architectView != null)
                {
                    architectView.OnResume();
                }
                InitLocationProvider();
            }
            else if (visibility == ViewStates.Invisible)
            {
                if (locMgr != null)
                {
                    locMgr.RemoveUpdates(this);
                }
                if (architectView != null)
                {
                    architectView.OnPause();
                }
            }
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // Only an attached element gets a view. When NewElement is null, nothing happens here.
            if (e.NewElement != null)
            {
                var config = new ArchitectStartupConfiguration();
                config.LicenseKey = WIKITUDE_SDK_KEY;
                // Bit mask tested against the device's supported-feature flags. The view is
                // created only when every required bit is set.
                int requiredFeatures = 1;

                try
                {
                    var result = ArchitectView.GetSupportedFeaturesForDevice(Android.App.Application.Context);
                    if ((result & requiredFeatures) == requiredFeatures)
                    {
                        architectView = new ArchitectView(this.Context);
                        architectView.AddArchitectJavaScriptInterfaceListener(this);
                        this.SetNativeControl(architectView);

                        // The ArchitectView lifecycle runs in order: OnCreate with the license
                        // configuration, OnPostCreate, then Load and OnResume. The world-loaded
                        // listener is registered before Load, so WorldWasLoaded can fire for this
                        // load.
                        architectView.OnCreate(config);
                        architectView.OnPostCreate();
                        architectView.RegisterWorldLoadedListener(this);
                        architectView.Load(WIKITUDE_WORLD);
                        architectView.OnResume();

                        // Location setup runs only when no manager exists yet. If no provider is
                        // enabled, a dialog offers to open the system location settings.
                        if (locMgr == null)
                        {
                            if (!InitLocationProvider())
                            {
                                App.GetMessageBoxDialog(AppResourceTexts.dlgTitleGps, AppResourceTexts.dlgErrEnableGps,
                                    App.MessageBoxButtons.OkCancel, (object obj, App.MessageBoxResult mbr) =>
                                    {
                                        if (mbr.ButtonClicked == App.MessageBoxButtons.Ok)
                                        {
                                            Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                                            this.Context.StartActivity(intent);
                                        }
                                    });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Android.Util.Log.Error("WikitudeRenderer", ex.ToString());
                }
            }
        }
        /// <summary>
        /// Chooses a provider from the current settings. GPS is used whenever it is enabled, and
        /// network only when it alone is enabled. When both are off, GPS updates are still
        /// requested but the method returns false. The method returns true only if at least one
        /// provider is enabled, and it returns false on any exception.
        /// </summary>
        private bool InitLocationProvider()
        {
            try
            {
                if (locMgr == null)
                {
                    locMgr = Context.GetSystemService(Context.LocationService) as LocationManager;
                }
                bool bGpsEnabled = false;
                bool bNetworkEnabled = false;
                if (locMgr != null)
                {
                    // Clearing the previous registration first means a switch between GPS and
                    // network never leaves both requests active.
                    locMgr.RemoveUpdates(this);

                    bGpsEnabled = locMgr.IsProviderEnabled(LocationManager.GpsProvider);
                    bNetworkEnabled = locMgr.IsProviderEnabled(LocationManager.NetworkProvider);
                    if (bGpsEnabled || (!bGpsEnabled && !bNetworkEnabled))
                    {
                        // Updates arrive at most every 2000 ms and after a move of at least 1
                        // metre.
                        locMgr.RequestLocationUpdates(LocationManager.GpsProvider, 2000, 1, this);
                        if (bGpsEnabled)
                        {
                            // Seeds the view with the last GPS fix, or with the last network fix
                            // if there is none, so the AR view has a position before the first
                            // update.
                            Location lastLocation = locMgr.GetLastKnownLocation(LocationManager.GpsProvider);
                            if (lastLocation == null)
                            {
                                lastLocation = locMgr.GetLastKnownLocation(LocationManager.NetworkProvider);
                            }
                            OnLocationChanged(lastLocation);
                        }
                    }
                    else if (bNetworkEnabled)
                    {
                        locMgr.RequestLocationUpdates(LocationManager.NetworkProvider, 2000, 1, this);
                    }
                }
                return (bGpsEnabled || bNetworkEnabled);
            }
            catch (Exception ex)
            {
            }
            return false;
        }
        private void OnEnableGpsDialogResult(object obj, App.MessageBoxResult mbr)
        {
            // Ok opens the system location settings, just like the dialog callback in
            // OnElementChanged.
            if (mbr.ButtonClicked == App.MessageBoxButtons.Ok)
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                this.Context.StartActivity(intent);
            }
        }
        #endregion
    }
}
