/*
 * Shows the news published by one business or club entry and lets the user narrow them by
 * municipality and by interest. loadListData fetches the news and the interest list synchronously,
 * narrows the interests and the stored push tags to that entry, and builds the entries for both
 * combos. It then builds the filter combos on the main thread; their SelectionChanged handlers
 * clear and rebuild Items with the same predicate. Both handlers read the fields selFilterVal and
 * selFilterValObj, so each filter also applies the other's current selection. The municipality
 * combo is wired and given its first selection before the interest combo receives its preselected
 * indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using static zentero.data.sql.itemBase;

namespace Gem2Go.views
{
    public class newsFromGsListView : MasterListView
    {
        /// <summary>
        /// Passes true to the MasterListView constructor; what that flag controls is decided by the
        /// base class.
        /// </summary>
        public newsFromGsListView() : base(true)
        {
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// True because every item gets lblNewsPublished as its SubTitleFormat in loadListData.
        /// </summary>
        protected override bool ListHasSubtitle()
        {
            return true;
        }

        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.Foto;
        }

        /// <summary>
        /// A tapped item is opened through the newsview server function.
        /// </summary>
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.newsview;
        }

        private FilterCombo comboNewsFilter;
        private FilterCombo comboNewsInteresseFilter;
        /// <summary>
        /// Only selFilterValObj is initialised here; selFilterVal stays null until the municipality
        /// combo reports a selection, and null means no municipality restriction in the item
        /// predicate.
        /// </summary>
        private List<int> selFilterVal, selFilterValObj = new List<int>();
        /// <summary>
        /// Push tags for this entry; an interest whose onr matches a tag's TypoOnr starts
        /// preselected in the interest combo.
        /// </summary>
        private List<pushTags> pushTags;
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // GetType() == typeof(...) is an exact type check, so a subclass of gelbeseiteItem
            // does not match and the method then does nothing.
            if (data.ListItems != null && data.ListItems.GetType() == typeof(gelbeseiteItem))
            {
                // Blocks on .Result until the news for this entry arrive; if the call yields null,
                // no filters are built and Items is left untouched.
                List<jsonNewsListItem> newslist = connection.getDataList<jsonNewsListItem>(Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteNews.ToString(), new KeyValuePair<string, string>("detailonr", ((gelbeseiteItem)data.ListItems).onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", ((gelbeseiteItem)data.ListItems).onrGnrAsInt.ToString()), new KeyValuePair<string, string>("isVerein", "true")).Result;
                if (newslist != null)
                {
                    List<jsonInteressenItem> gsInteressen = connection.getDataList<jsonInteressenItem>("interessenlistvereine").Result;
                    // Keeps only the interests that belong to the same entry, matched on both
                    // gsonr and onrGnrAsInt.
                    if (gsInteressen != null && gsInteressen.Any())
                        gsInteressen = gsInteressen.Where((w) => w.gsonr == ((gelbeseiteItem)data.ListItems).onrAsInt && w.onrGnrAsInt == ((gelbeseiteItem)data.ListItems).onrGnrAsInt).ToList();
                    
                    pushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);
                    // Narrows the stored push tags to this entry, keeping only tags whose HnrId is
                    // empty.
                    if (pushTags != null && pushTags.Any())
                        pushTags = pushTags.Where(w => w.Onr == ((gelbeseiteItem)data.ListItems).onrAsInt && w.OnrGnr == ((gelbeseiteItem)data.ListItems).onrGnrAsInt && string.IsNullOrEmpty(w.HnrId)).ToList();

                    //Gemeinde Filter
                    List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                    // Stays 0 unless a municipality filter is built; any value of 0 or less means
                    // no municipality is preselected.
                    var lastUsedGnr = 0;
                    if(App.IsShell(connection.Gnr))
                    {
                        if(newslist != null && newslist.Count > 0)
                        {
                            // Groups the news by municipality number, so each group key is one
                            // distinct municipality.
                            var filterList = newslist.GroupBy(x => new { x.onrGnrAsInt });
                            // The municipality combo is offered only when the news come from more
                            // than one municipality; for example, news from Gnr 101 and 205 form
                            // two groups, while news from 101 alone produce no combo.
                            if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                            {
                                var filteredFavoriteList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                                if (filteredFavoriteList != null && filteredFavoriteList.Any())
                                {
                                    // The nested call is the default, so a missing
                                    // ui_last_selected_filter_ort falls back to
                                    // ShellSelectedGemeinde and then to -1.
                                    lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.ui_last_selected_filter_ort, SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.ShellSelectedGemeinde, -1));
                                    gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                                    foreach (var gemeinde in filteredFavoriteList)
                                    {
                                        if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                        {
                                            gmdFilter.Add(new ListBoxHelper.ListBoxEntry()
                                            {
                                                Value = gemeinde.Gnr,
                                                Text = gemeinde.Name
                                            });
                                        }
                                    }
                                }
                            }
                        }
                    }

                    List<ListBoxHelper.ListBoxEntry> interessenFilter = null;
                    if (newslist != null && newslist.Count > 0)
                    {
                        // Flattens the interest ids of all news items into groups, so each key is
                        // one interest id used by at least one item.
                        var filterList = newslist.SelectMany(s => s.interessen).GroupBy(x => new { onrAsInt = x });
                        if (gsInteressen != null && filterList != null)
                        {
                            // selFilterValObj collects the Values of the preselected entries.
                            selFilterValObj = new List<int>();
                            interessenFilter = new List<ListBoxHelper.ListBoxEntry>();

                            // The standard interest gets Value 0 and is always preselected at
                            // index 0; in the predicate, 0 also matches news that have no
                            // interests.
                            if (gsInteressen.Any(a => a.isStandard))
                            {
                                interessenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = gsInteressen.FirstOrDefault(f => f.isStandard).bez });
                                selFilterValObj.Add(0);
                            }

                            // Example: interests "Sport" (id 3) and "Kultur" (id 7) both appear in
                            // the news, so they are sorted to Kultur then Sport; with a standard
                            // entry they sit at indices 1 and 2.
                            var filteredInteressenList = gsInteressen.Where(w => filterList != null && filterList.Any(a => a.Key.onrAsInt.Equals(w.onrAsInt))).OrderBy(o => o.bez).ToList();

                            if (filteredInteressenList != null && filteredInteressenList.Any())
                            {
                                foreach (var interesse in filteredInteressenList)
                                {
                                    if (filterList.Any(a => a.Key.onrAsInt.Equals(interesse.onrAsInt)))
                                    {
                                        interessenFilter.Add(new ListBoxHelper.ListBoxEntry()
                                        {
                                            Value = interesse.onrAsInt,
                                            Text = interesse.bez
                                        });
                                        // Continuing the example, a push tag on Sport gives
                                        // selFilterValObj the values 0 and 3.
                                        if (pushTags != null && pushTags.Any(a => a.TypoOnr == interesse.onr))
                                        {
                                            selFilterValObj.Add(interesse.onrAsInt);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // No preselected interest means no interest restriction on the first pass.
                    if (selFilterValObj != null && !selFilterValObj.Any())
                        selFilterValObj = null;

                    // Creating combos and changing Items are UI work, so they are run on the main
                    // thread after the blocking loads above.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        List<View> filters = new List<View>();
                        if (gmdFilter != null)
                        {
                            // The extra text is passed as the label for an empty choice; the
                            // interest combo below is built without one.
                            comboNewsFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                            comboNewsFilter.ComboBoxSource = gmdFilter;
                            filters.Add(comboNewsFilter);
                        }
                        if (interessenFilter != null)
                        {
                            comboNewsInteresseFilter = new FilterCombo(AppResourceTexts.lblInteresse, false, true);
                            comboNewsInteresseFilter.ComboBoxSource = interessenFilter;
                            filters.Add(comboNewsInteresseFilter);
                        }

                        if (filters.Any())
                        {
                            // The filter button appears only when at least one combo exists;
                            // otherwise the else branch lists all news without filtering.
                            addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filters);
                            addActionsGrid(false);
                            if (comboNewsFilter != null)
                            {
                                // Stores the municipality selection for both handlers, saves the
                                // first selected value as the remembered municipality (0 when
                                // nothing is selected), and rebuilds Items.
                                comboNewsFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                                {
                                    selFilterVal = comboNewsFilter.SelectedItems;
                                    SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.ui_last_selected_filter_ort, selFilterVal != null ? selFilterVal.FirstOrDefault() : 0);
                                    Items.Clear();
                                    // An item is kept when its municipality is selected, or no
                                    // municipality selection exists, and when it carries a
                                    // selected interest, or selFilterValObj is null, or 0 is
                                    // selected and the item has no interests.
                                    foreach (var w in newslist.Where(w =>
                                        (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) &&
                                        (selFilterValObj == null ||
                                         (w.interessen != null && w.interessen.Any(a => selFilterValObj.Any(x => x == a))) ||
                                        selFilterValObj.Any(a => a == 0) && (w.interessen == null || !w.interessen.Any()))))
                                    {
                                        newsItem gelbeseiteItem = new newsItem();
                                        gelbeseiteItem.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                                        gelbeseiteItem.loadFromJson(connection.Gnr, true, w);

                                        SetGemeindename(gmdFilter, gelbeseiteItem);
                                        Items.Add(gelbeseiteItem);
                                    }

                                };

                                ListBoxHelper.ListBoxEntry selectedItem = null;
                                // The default of -1 and a stored 0 both fail this check, so
                                // neither preselects an entry.
                                if (lastUsedGnr > 0)
                                {
                                    if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                                    {
                                        selectedItem = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                                    }
                                }

                                if (selectedItem != null)
                                {
                                    // Selects the remembered municipality by its position in the
                                    // combo source.
                                    comboNewsFilter.SelectedIndices = new List<int>() { comboNewsFilter.ComboBoxSource.IndexOf(selectedItem) };
                                }
                                else
                                {
                                    // Called with null event arguments when no remembered
                                    // municipality is among the entries.
                                    comboNewsFilter.OnSelectionChange(this, null);
                                }
                            }


                            if (comboNewsInteresseFilter != null)
                            {
                                // Stores the interest selection for both handlers and rebuilds
                                // Items with the municipality selection still applied.
                                comboNewsInteresseFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                                {
                                    selFilterValObj = comboNewsInteresseFilter.SelectedItems;

                                    Items.Clear();
                                    foreach (var w in newslist.Where(w =>
                                    (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) &&
                                    (selFilterValObj == null ||
                                    (w.interessen != null && w.interessen.Any(a => selFilterValObj.Any(x => x == a))) ||
                                    selFilterValObj.Any(a => a == 0) && (w.interessen == null || !w.interessen.Any()))))
                                    {
                                        newsItem gelbeseiteItem = new newsItem();
                                        gelbeseiteItem.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                                        gelbeseiteItem.loadFromJson(connection.Gnr, true, w);

                                        SetGemeindename(gmdFilter, gelbeseiteItem);
                                        Items.Add(gelbeseiteItem);
                                    }
                                };
                                // Applies the preselected interests gathered above (standard entry
                                // and push-tag interests) to the combo by their positions.
                                comboNewsInteresseFilter.SelectedIndices = selFilterValObj != null ? selFilterValObj.Select(v => interessenFilter.FindIndex(f => (int)f.Value == v)).ToList() : new List<int>();
                                // With no preselected interest and no municipality combo, neither
                                // branch above fills Items, so the shared predicate is applied
                                // here once.
                                if ((selFilterValObj == null || !selFilterValObj.Any()) && comboNewsFilter == null)
                                {
                                    Items.Clear();
                                    foreach (var w in newslist.Where(w =>
                                    (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) &&
                                    (selFilterValObj == null ||
                                    (w.interessen != null && w.interessen.Any(a => selFilterValObj.Any(x => x == a))) ||
                                    selFilterValObj.Any(a => a == 0) && (w.interessen == null || !w.interessen.Any()))))
                                    {
                                        newsItem gelbeseiteItem = new newsItem();
                                        gelbeseiteItem.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                                        gelbeseiteItem.loadFromJson(connection.Gnr, true, w);

                                        SetGemeindename(gmdFilter, gelbeseiteItem);
                                        Items.Add(gelbeseiteItem);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No combo was built, so every fetched news item is added, and
                            // gmdFilter is still null when passed to SetGemeindename.
                            foreach (var w in newslist)
                            {
                                newsItem gelbeseiteItem = new newsItem();
                                gelbeseiteItem.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                                gelbeseiteItem.loadFromJson(connection.Gnr, true, w);

                                SetGemeindename(gmdFilter, gelbeseiteItem);
                                Items.Add(gelbeseiteItem);
                            }
                        }
                    });
                }
            }
        }
    }
}
