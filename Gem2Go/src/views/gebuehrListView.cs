/*
 * Shows the fee entries of one tile as a list and decides where a tap leads. loadListData fetches
 * all entries for the tile's GUID, turns each record into a gebuehrItem and adds it to Items on
 * the main thread. DoSwitchContent sends a normal entry to the fee detail. An entry flagged
 * nurzustaendigkeit with a positive zustaendigkeitOnr goes to kontaktDetail instead, after that
 * number has been written into the item's onr.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class gebuehrListView : MasterListView
    {

        public gebuehrListView() : base(true, true)
        {
        }



        protected override zentero.data.Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.gebuehrenDetail;
        }

        /// <summary>
        /// Taps on items that are not gebuehrItem do nothing.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            zentero.data.Gem2GoHttpConnection.Gem2GoFunktion fkt = ItemTappedFunction();

            if (((ItemTappedEventArgs)e).Item is gebuehrItem)
            {
                // Example: with nurzustaendigkeit set and zustaendigkeitOnr 42, onr becomes "42"
                // and kontaktDetail opens; with zustaendigkeitOnr 0, the fee detail opens instead.
                if (((gebuehrItem)((ItemTappedEventArgs)e).Item).nurzustaendigkeit && ((gebuehrItem)((ItemTappedEventArgs)e).Item).zustaendigkeitOnr > 0)
                {
                    fkt = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.kontaktDetail;

                    gebuehrItem tmpItem = ((gebuehrItem)((ItemTappedEventArgs)e).Item);
                    // The change is made on the tapped list item itself, so its onr stays replaced
                    // after the user returns to the list.
                    tmpItem.onr = tmpItem.zustaendigkeitOnr.ToString();

                    OnSwitchContent(sender, new LoadContentEventArgs()
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fkt,
                        KachelId = _loaderData.KachelId,
                        SourceItemData = tmpItem
                    });
                }
                else
                {
                    fkt = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.gebuehrenDetail;
                    OnSwitchContent(sender, new LoadContentEventArgs()
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fkt,
                        KachelId = _loaderData.KachelId,
                        SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                    });
                }
            }


        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }



        /// <summary>
        /// Waits on the request for the tile's entries; a null result adds nothing, and each record
        /// is converted and added on the main thread.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<jsonGebuehrListItem> branchenlist =
                        connection.getDataList<jsonGebuehrListItem>(
                            data.Funktion.ToString(),
                            new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;


            if (branchenlist != null)
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {

                    foreach (jsonGebuehrListItem item in branchenlist)
                    {
                        gebuehrItem itemData = new gebuehrItem();

                        itemData.loadFromJson(connection.Gnr, true, item);

                        Items.Add(itemData);
                    }
                });




            }

        }
    }
}
