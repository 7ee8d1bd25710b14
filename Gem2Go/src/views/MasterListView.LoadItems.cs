/*
 * Shared parts of the list screens: the plain load of a tile's entries (fetched with the list
 * function and the given parameters, each entry shown as an item) and the row switch of calendar
 * lists, whose reminder for the row's item is added or removed like any other push switch of the
 * list.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        /// <summary>
        /// Requests the entries of the list function with the given parameters and adds each one,
        /// read into a TItem, to the list on the main thread. A missing reply adds nothing.
        /// </summary>
        protected void loadItems<TJson, TItem>(Gem2GoHttpConnection connection, ListLoadingData data, params KeyValuePair<string, string>[] parms)
            where TJson : jsonDataItem
            where TItem : itemBase, new()
        {
            List<TJson> list = connection.getDataList<TJson>(data.Funktion.ToString(), parms).Result;
            if (list == null)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (TJson entry in list)
                {
                    TItem item = new TItem();
                    item.loadFromJson(connection.Gnr, true, entry);
                    Items.Add(item);
                }
            });
        }

        void SwitchStatusChange(object sender, PushSwitchSwitchedEventArgs e)
        {
            Sw_OnSwitchStatusChanged(sender, e);
        }
    }
}
