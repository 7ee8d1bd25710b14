/*
 * Lists the notifications for a tile and the current device; tapping an entry opens the
 * notification detail.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views
{
    public class notificationListView : MasterListView
    {
        public notificationListView() : base(true)
        {
        }
        protected override bool ListHasSubtitle()
        {
            return true;
        }
        /// <summary>
        /// The tracking title is the generic push info text with the community label filled into
        /// its placeholder.
        /// </summary>
        public override string getTrackingTitle()
        {
            return string.Format(AppResourceTexts.lblPushGenericInfo, AppResourceTexts.lblGemeinde);
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.notificationDetail;
        }
        
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Sends the tile GUID plus push GID and device id. A missing push GID becomes the
            // empty GUID string, and the device id prefers the unique id and is URL-escaped.
            // .Result blocks until the list arrives.
            var notification = connection.getDataList<jsonNotificationListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                new KeyValuePair<string, string>("pgid", zentero.data.Gem2GoHttpConnection.PushGid ?? Guid.Empty.ToString()),
                new KeyValuePair<string, string>("deviceId", System.Uri.EscapeDataString(zentero.data.Gem2GoHttpConnection.AppUniqueDeviceId ?? zentero.data.Gem2GoHttpConnection.AppDeviceId))
                ).Result;
            if (notification != null)
            {
                // Items are added on the main thread, in the order the server returned them.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var n in notification)
                    {
                        var newItem = new notificationItem();
                        newItem.loadFromJson(connection.Gnr, true, n);
                        Items.Add(newItem);
                    }
                });
            }
        }
    }
}
