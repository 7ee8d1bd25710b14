/*
 * Shows the message a beacon has delivered. The beacon is requested by its detail number, group
 * number and instance id (from a beacon list item or a beacon start parameter). Its name becomes
 * the page header; a beacon with an external link gets a web action and shows that page below the
 * header.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class beaconDetailView : MasterDetailView
    {
        beaconItem itemData = new beaconItem();

        public beaconDetailView() : base()
        {
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            string instanceId = null;
            if (data.SourceItem is beaconItem)
            {
                instanceId = ((beaconItem)data.SourceItem).InstanceId;
            }
            else if (data.SourceItem is App.AppStartParameter)
            {
                instanceId = ((App.AppStartParameter)data.SourceItem).InstanceId;
            }

            // Opened as inbox entry or as beacon link, the beacon is requested under the beacon
            // function.
            List<jsonBeacon> beaconlist = connection.getDataList<jsonBeacon>(Gem2GoHttpConnection.Gem2GoFunktion.beacon.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()),
                new KeyValuePair<string, string>("instanceid", instanceId ?? "")).Result;
            if (beaconlist != null && beaconlist.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    itemData.loadFromJson(connection.Gnr, false, beaconlist[0]);

                    if (!string.IsNullOrEmpty(itemData.ExternalLink))
                    {
                        addActionBarItem(ActionType.Web, itemData.ExternalLink);
                    }

                    LoadStartElements(null, itemData.Title, null, !hasActionBarItems());
                    addActionsGrid();

                    if (!string.IsNullOrEmpty(itemData.ExternalLink))
                    {
                        WebViewRender wvLink = new WebViewRender()
                        {
                            AllowLinkKlick = true,
                            IsDirectSource = true
                        };
                        wvLink.VerticalOptions = LayoutOptions.FillAndExpand;
                        wvLink.HorizontalOptions = LayoutOptions.FillAndExpand;
                        wvLink.Source = itemData.ExternalLink;
                        addContainer(ContainerType.FullWidth, wvLink, null, null, null);
                    }
                });
            }
        }
    }
}
