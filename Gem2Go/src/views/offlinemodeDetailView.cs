/*
 * Fills a detail page on the main thread with a heading, the content view of a downloader object
 * shared app-wide through App, and, once per page instance, a map pinned at the configured
 * coordinates that is made hidden. The header passed to the constructor replaces the default
 * offline-mode title when it is not empty.
 */
using System;
using zentero.data;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class offlinemodeDetailView : MasterDetailView
    {
        private string header;
        private View map = null;
        private busyIndicatorView busyLoader = null;

        public offlinemodeDetailView(busyIndicatorView busyLoader, string header = null)
        {
            this.busyLoader = busyLoader;
            this.header = header;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            // The whole body runs later on the UI thread, so loadDetailData returns before any
            // element is added.
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadStartElements(null, string.IsNullOrEmpty(this.header) ? AppResourceTexts.lblSettingsOfflineMode : this.header);
                // The downloader is created once and then reused by every later page.
                if(App.offlineDownloader == null)
                {
                    App.offlineDownloader = new OfflineDownloader();
                }

                addContainer(MasterDetailView.ContainerType.Content, (Layout<View>)App.offlineDownloader.CreateView(connection));

                // The map field persists, so reloading this page adds the map only once.
                if (map == null)
                {
                    if(Tools.instanceConfig != null && !Double.IsNaN(Tools.instanceConfig.Latitude) && !Double.IsNaN(Tools.instanceConfig.Longitude))
                    {
                        // The pin title falls back from GemeindeName to MobileName to a fixed
                        // label.
                        var pinlabel = !string.IsNullOrEmpty(Tools.instanceConfig.GemeindeName) ? Tools.instanceConfig.GemeindeName : ( !string.IsNullOrEmpty(Tools.instanceConfig.MobileName) ? Tools.instanceConfig.MobileName : "Zentrum"  );

                        map = GetMap(new mapViewDataPin() { Latitude = Tools.instanceConfig.Latitude, Longitude = Tools.instanceConfig.Longitude, PinTitle = pinlabel }, connection, this, null);
                        // The map stays in the layout but takes one unit of height and is fully
                        // transparent.
                        map.HeightRequest = 1;
                        map.Opacity = 0.0;
                        addContainer(MasterDetailView.ContainerType.Content, map);
                    }
                }
            });
        }
    }
}
