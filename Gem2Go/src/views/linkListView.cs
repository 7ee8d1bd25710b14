/*
 * Fills a list with link items fetched for one tile and, when a link is tapped, asks the host to
 * open its URL as a web action. loadListData fetches the raw entries with a blocking call, then
 * converts them and appends them to Items on the main thread. DoSwitchContent reacts only to taps
 * on link items.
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
    public class linkListView : MasterListView
    {
        public linkListView() : base(true, true) { }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() { return Gem2GoHttpConnection.Gem2GoFunktion.GeneratedView; }

        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            // Any event that is not a tap on a linkItem is ignored and raises nothing.
            if (e is ItemTappedEventArgs && ((ItemTappedEventArgs)e).Item is linkItem)
            {
                string LinkUrl = ((linkItem)((ItemTappedEventArgs)e).Item).Url;

                // The URL is handed on unchanged inside a Web action.
                OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs()
                {
                    TypeOfAction = MasterDetailView.ActionType.Web,
                    ActionValue = LinkUrl
                });
            }
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // The tile's GUID and type id select the links; .Result waits for the response.
            List<jsonLinkListItem> linklist = connection.getDataList<jsonLinkListItem>(data.Funktion.ToString(),
                   new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                   new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            // A null list adds nothing, and new items are appended to any already in Items rather
            // than replacing them.
            if (linklist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // This runs on the main/UI thread
                    foreach (jsonLinkListItem file in linklist)
                    {
                        linkItem newItem = new linkItem();
                        newItem.loadFromJson(connection.Gnr, true, file);
                        Items.Add(newItem);
                    }


                    return;
                });
            }
        }

    }
}
