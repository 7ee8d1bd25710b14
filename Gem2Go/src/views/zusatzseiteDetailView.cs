/*
 * Shows the detail page for a single additional page. loadDetailData requests it by function,
 * detail onr and onrgnr, and blocks until the result arrives. It then builds the page on the main
 * thread: a header from the item's image and title, plus an HTML web view when the item has text.
 * Sharing is enabled.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using zentero.data.json;
using zentero.data.sql;
using zentero.data;

namespace Gem2Go.views {
	public class zusatzseiteDetailView : MasterDetailView {

		public zusatzseiteDetailView() {	}

		public override bool CanShare() {
			return true;
		}

		protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data) {

            // .Result blocks this call until the request completes, so the list exists before any
            // UI work is queued.
            var zusatzseitelist = connection.getDataList<jsonZusatzseiteListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // A null list, an empty list or more than one item leaves the page without content.
            if (zusatzseitelist != null && zusatzseitelist.Count == 1) {

                // Xamarin.Forms views must be created and added on the main thread, so all UI work
                // is posted there.
                Device.BeginInvokeOnMainThread(() => {

                    var zusatzseite = new zusatzseiteItem();
                    zusatzseite.loadFromJson(connection.Gnr, false, zusatzseitelist[0]);

                    LoadStartElements(zusatzseite.Image, zusatzseite.Title, null, true, false, true, false, null);

                    if (!string.IsNullOrEmpty(zusatzseite.ZusatzseiteText)) {

                        var webView = new WebViewRender(false, false, true) { NoBounces = true };

                        // Only on iOS, the view fills and expands in both directions and
                        // NoWebViewResize is set.
                        if (Device.RuntimePlatform == Device.iOS) {
                            webView.NoWebViewResize = true;
                            webView.VerticalOptions = LayoutOptions.FillAndExpand;
                            webView.HorizontalOptions = LayoutOptions.FillAndExpand;
                        }

                        webView.HtmlBodyContent = zusatzseite.ZusatzseiteText;

                        addContainer(ContainerType.FullWidth, webView);
                    }

                });

            }
        }

	}
}
