/*
 * Fetches a single notification by its object and community numbers and shows its title, a date
 * subtitle and its HTML text.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class notificationDetailView : MasterDetailView
    {
        public notificationDetailView() : base()
        {

        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // The push GID falls back to the empty GUID string. The device id prefers the unique
            // id over the plain one and is URL-escaped before sending.
            var notificationlist = connection.getDataList<jsonNotificationListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()),
                new KeyValuePair<string, string>("pgid", zentero.data.Gem2GoHttpConnection.PushGid ?? Guid.Empty.ToString()),
                new KeyValuePair<string, string>("deviceId", System.Uri.EscapeDataString(zentero.data.Gem2GoHttpConnection.AppUniqueDeviceId ?? zentero.data.Gem2GoHttpConnection.AppDeviceId))
                ).Result;
            // Only exactly one result is displayed; zero or several results leave the page empty.
            if (notificationlist != null && notificationlist.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    bool contrast = false;
                    var data = new notificationItem();
                    data.loadFromJson(connection.Gnr, false, notificationlist[0]);
                    // When there is a subtitle it gets the date label and a colon in front;
                    // without one, no subtitle is passed.
                    LoadStartElements(null, data.Title, data.SubTitle != null?(AppResourceTexts.lblDatum + ": "+ data.SubTitle):null, true, false, true);

                    if (!string.IsNullOrEmpty(data.Text))
                    {
                        if (contrast)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contrast = !contrast;

                        // The text is HTML and is rendered left-aligned in a web view.
                        var webView = new WebViewRender(center: false);
                        webView.HtmlBodyContent = data.Text;
                        addContainer(ContainerType.FullWidth, webView);
                    }
                });
            }
        }
    }
}
