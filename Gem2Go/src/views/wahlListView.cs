/*
 * Loads wahl entries for a tile from the server, turns each into a wahlItem in the inherited Items
 * list, and maps taps to showwahl.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using FFImageLoading.Forms;
using XF.Material.Forms.UI;
using MvvmHelpers;
using FFImageLoading.Transformations;
using Gem2Go.Contracts;
using zentero.data.json;
using zentero.data.sql;
using zentero.data;
using Xamarin.Essentials;

namespace Gem2Go.views

{
    public class wahlListView : MasterListView
    {

        public wahlListView() : base(true, true)
        {

        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.showwahl;
        }



        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Blocks on .Result until the request ends; the function name and the tile guid, sent
            // as kachelgid, select the data.
            var wahllist = connection.getDataList<jsonWahlListItem>(data.Funktion.ToString(),
                 new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;

            // A null result leaves Items unchanged; otherwise entries are added on the main
            // thread, in the order returned.
            if (wahllist != null)
                Device.BeginInvokeOnMainThread(() => { foreach (var item in wahllist) { var it = new wahlItem(); it.loadFromJson(connection.Gnr, true, item); Items.Add(it); } });


        }
     

    }
}
