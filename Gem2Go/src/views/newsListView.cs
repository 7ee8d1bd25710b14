/*
 * Shows the news items for a tile, fetched from the server using the tile GUID and type. In shell
 * mode it also offers a community filter when the news comes from more than one community.
 * loadListData blocks on the download and works out the filter entries off the UI thread, then
 * switches to the main thread to build either the filter combo or a plain list. With a filter,
 * every change of selection clears Items and rebuilds them from the captured download, so the list
 * always matches the current choice. The chosen community is saved as a setting and preset on the
 * next load.
 */
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public class newsListView : MasterListView
    {
        /// <summary>
        /// Created only when the community filter is shown; it stays null for plain lists.
        /// </summary>
        FilterCombo comboNewsFilter;
        public newsListView() : base(true) { }
        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.newsDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // .Result waits on the calling thread for the request, so nothing below runs until the
            // list is downloaded; the tile GUID and type id are sent as query pairs.
            var newslist = connection.getDataList<jsonNewsListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;
                
            // A null result leaves the view untouched. An empty list still reaches the UI step,
            // takes the plain branch and adds nothing.
            if (newslist != null)
            {
                List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                // 0 means there is no stored choice; it only becomes positive when a setting is
                // read below.
                var lastUsedGnr = 0;
                if (App.IsShell(connection.Gnr) && newslist != null && newslist.Count > 0)
                {
                    // Groups the items by community number. The filter is only considered with at
                    // least two groups, e.g. items from 101 and 102 give two groups.
                    var filterList = newslist.GroupBy(x => (int)x.onrGnrAsInt);
                    if (FavoritenView.gemeinden!= null && filterList != null && filterList.Count() > 1)
                    {
                        // Keeps the known favourite communities that occur in the news, sorted by
                        // name; if none match, gmdFilter stays null and the plain list is shown.
                        var g = FavoritenView.gemeinden.Where(w=>filterList.Any(a => a.Key.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if (g != null && g.Any())
                        {
                            // The last saved filter choice wins. If none was saved, the AddGmdGnr
                            // setting is used, and -1 when that is missing too.
                            lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.NewsGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.AddGmdGnr, -1));
                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in g)
                            {
                                if (filterList.Any(a => a.Key.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }
                }
                // Items and action bar controls are only changed here on the main thread; all data
                // was prepared before.
                Device.BeginInvokeOnMainThread(() =>
                {
                    string newsTypText = null;
                    if (gmdFilter != null)
                    {
                        bool newsTypFilterAdded = false;
                        comboNewsFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true, isPicker: false);
                        comboNewsFilter.ComboBoxSource = gmdFilter;
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { comboNewsFilter });
                        addActionsGrid();
                        // The handler captures newslist, newsTypText and newsTypFilterAdded, so
                        // the info bar item is added on the first run that finds a type text and
                        // not again on later selections.
                        comboNewsFilter.SelectionChanged += (s, e) =>
                        {
                            var selGnrs = comboNewsFilter.SelectedItems;
                            // Only the first selected community is saved, or 0 when the selection
                            // is null.
                            SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.NewsGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);
                            Items.Clear();
                            // A null selection shows every item; otherwise only items whose
                            // community is among the selected ones are shown.
                            foreach (var n in newslist.Where(w => selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt)))
                            {
                                if (newsTypText == null && !string.IsNullOrEmpty(n.typtext))
                                {
                                    newsTypText = n.typtext;
                                }
                                if (!string.IsNullOrEmpty(newsTypText) && !newsTypFilterAdded)
                                {
                                    newsTypFilterAdded = true;
                                    addActionBarItem(ActionType.Info, newsTypText, null, null);
                                    addActionsGrid(true);
                                }
                                var newsitem = new newsItem() { SubTitleFormat = AppResourceTexts.lblNewsPublished };
                                newsitem.loadFromJson(connection.Gnr, true, n);
                                SetGemeindename(gmdFilter, newsitem);
                                Items.Add(newsitem);
                            }
                        };
                        ListBoxHelper.ListBoxEntry p = null;
                        // Presets the stored community only when it is positive and still among
                        // the filter entries, e.g. stored 102 with entries for 101 and 102 selects
                        // the index of the 102 entry.
                        if (lastUsedGnr > 0)
                        {
                            if (gmdFilter.Any(a => ((int)a.Value) == lastUsedGnr))
                            {
                                p = gmdFilter.FirstOrDefault(x => ((int)x.Value) == lastUsedGnr);
                            }
                        }
                        if (p != null)
                        {
                            comboNewsFilter.SelectedIndices = new List<int>() { comboNewsFilter.ComboBoxSource.IndexOf(p) };
                        }
                        else
                        {
                            // Without a preset, the combo's selection-change routine is called
                            // directly with this view and null arguments.
                            comboNewsFilter.OnSelectionChange(this, null);
                        }
                    }
                    else
                    {
                        // Without a filter, every downloaded item is added once, and the first
                        // non-empty type text becomes an info bar item after the loop.
                        foreach (var data in newslist)
                        {
                            if (newsTypText == null && !string.IsNullOrEmpty(data.typtext))
                            {
                                newsTypText = data.typtext;
                            }
                            var newsitem=new newsItem() { SubTitleFormat = AppResourceTexts.lblNewsPublished };
                            newsitem.loadFromJson(connection.Gnr, true, data);
                            SetGemeindename(gmdFilter, newsitem);
                            Items.Add(newsitem);
                        }
                        if (!string.IsNullOrEmpty(newsTypText))
                        {
                            addActionBarItem(ActionType.Info, newsTypText, null, null);
                            addActionsGrid();
                        }

                    }
                });
            }
        }
    }
}
