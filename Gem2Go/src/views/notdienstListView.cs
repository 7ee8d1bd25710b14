/*
 * Lists notdienst entries for a tile, optionally narrowed to one type; each downloaded entry
 * becomes a notdienstItem added on the main thread.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class notdienstListView : MasterListView
    {
        bool listWithTyp;

        public notdienstListView() : base(true, true)
        {
        }
        protected override bool ListHasSubtitle()
        {
            return listWithTyp;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.notdienstDetail;
        }
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Set before the request so that ListHasSubtitle reports subtitles only for a typed
            // list; type 0 means no subtitle.
            listWithTyp = data.NotDienstTyp != 0;
            // Blocks until the list arrives; the tile GUID, tile id and type are sent as query
            // pairs.
            var notdienstlist = connection.getDataList<jsonNotdienstListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()),
                new KeyValuePair<string, string>("typ", data.NotDienstTyp.ToString())
                ).Result;
            if (notdienstlist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var n in notdienstlist)
                    {
                        var newItem = new notdienstItem();
                        newItem.loadFromJson(connection.Gnr, true, n);
                        // Each item gets the all-day and from-time format texts, the same ones the
                        // detail view assigns.
                        newItem.AllDayLongFormatString = AppResourceTexts.lblAllDay;
                        newItem.UntilEndOfDayFormatString = AppResourceTexts.lblTimeFrom;
                        Items.Add(newItem);
                    }
                });
            }
        }
    }
}
