/*
 * Fetches this device's inquiry list from the server and adds it to the inherited list, with a
 * subtitle per row, opening the inquiry detail function on tap.
 */
using Gem2Go.ViewModels;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views
{
    public class anfrageListView : MasterListView
    {
        public anfrageListView() : base(true, false)
        {
        }

        protected override bool ListHasSubtitle()
        {
            return true;
        }
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.anfrageDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Blocks on Result until the request finishes; the device id uses AppUniqueDeviceId,
            // falling back to AppDeviceId, and ts sends the current tick count.
            List<jsonAnfrageListItem> anfragen = connection.getDataList<jsonAnfrageListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("deviceId", Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId ?? Gem2GoHttpConnection.AppDeviceId)), new KeyValuePair<string, string>("ts", DateTime.Now.Ticks.ToString())).Result;
            if (anfragen != null)
            {
                // Items is changed only on the main thread; a null result adds nothing.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonAnfrageListItem json in anfragen)
                    {
                        anfrageItem anfrage = new anfrageItem();
                        // Each JSON entry becomes an anfrageItem bound to the connection's Gnr.
                        anfrage.loadFromJson(connection.Gnr, true, json);
                        Items.Add(anfrage);
                    }
                });
            }
        }
    }
}
