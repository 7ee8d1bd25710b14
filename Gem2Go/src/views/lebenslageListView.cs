/*
 * Fetches every life-situation entry for the function in the loading data and adds each one to the
 * inherited Items collection. The request blocks on Result, and the items are added on the main
 * thread. Rows show no subtitle, and a tapped item leads to the LebenslagenDetailList function.
 */
using System.Collections.Generic;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class lebenslageListView: MasterListView
    {
        public lebenslageListView() : base(true , false)
        {          
        }
        protected override bool ListHasSubtitle()
        {
            return false;
        }
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.LebenslagenDetailList;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Unlike the detail view, no query parameters are sent.
            List<jsonLebenslageListItem> lebenslagelist = connection.getDataList<jsonLebenslageListItem>(data.Funktion.ToString()).Result;
            // A null response adds nothing.
            if (lebenslagelist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Entries are appended in response order; Items is not cleared here.
                    foreach(jsonLebenslageListItem l in lebenslagelist)
                    {
                        lebenlageItem item = new lebenlageItem();
                        item.loadFromJson(connection.Gnr, true, l);
                        Items.Add(item);
                    }    
                });
            }
        }
    }
}
