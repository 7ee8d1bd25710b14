/*
 * Loads the prize draw list, flags each draw found among the stored favourites and, when the draws
 * span more than one municipality, offers a municipality combo next to a favourites/all toggle.
 * Both filters only change onlyFavoriten and selGnrs and then call ReloadItems. ReloadItems
 * rebuilds Items from the cached bonusGewinnspielList through FilteredList, without a new request.
 * The chosen municipality is saved as a user setting and restored on the next load. Data is
 * prepared on the loading thread, and all view work runs afterwards on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class bonusweltGewinnspielListView : MasterListView
    {

        /// <summary>
        /// Combo entries, one per municipality that has draws. It stays null when the draws come
        /// from a single municipality or no municipality list is available, and that null state
        /// decides whether the first list fill happens directly or through the combo.
        /// </summary>
        List<ListBoxHelper.ListBoxEntry> gmdFilter;
        FilterCombo comboGmdFilter;

        /// <summary>
        /// Municipality numbers picked in the combo; null means FilteredList applies no
        /// municipality restriction.
        /// </summary>
        List<int> selGnrs;

        List<favoritObjektItem> favObj;

        List<jsonBonusGewinnspiellist> bonusGewinnspielList;

        /// <summary>
        /// True while the favourites button, value 0, is selected; it starts false, so the All
        /// button is preselected.
        /// </summary>
        bool onlyFavoriten = false;

        public bonusweltGewinnspielListView() : base(true, false) { }

        protected override bool ListHasSubtitle()
        {
            return false;
        }


        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.BonusGewinnspielDetail;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {

            // Blocks on the request; a null result leaves the page without filters or items.
            bonusGewinnspielList = connection.getDataList<jsonBonusGewinnspiellist>(data.Funktion.ToString()).Result;

            if (bonusGewinnspielList != null)
            {
                favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                if (bonusGewinnspielList.Count > 0)
                {
                    foreach (var bonusGewinnspiel in bonusGewinnspielList)
                    {
                        // A draw counts as favourite only when both its object number and its
                        // municipality number match one stored favourite.
                        bonusGewinnspiel.IsFavorit = favObj != null && favObj.Any(f => f.onrAsInt == bonusGewinnspiel.onrAsInt && f.onrGnrAsInt == bonusGewinnspiel.onrGnrAsInt);
                    }
                }

                int lastUsedGnr = 0;

                if (bonusGewinnspielList.Count > 0)
                {
                    // One group per municipality number; the combo is only built when there are at
                    // least two groups.
                    var filterList = bonusGewinnspielList.GroupBy(x => new { x.onrGnrAsInt });


                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        // Keeps the known municipalities that own at least one draw, sorted by
                        // name for display.
                        var gemeinden = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();

                        if (gemeinden != null && gemeinden.Any())
                        {

                            // Falls back to the business range municipality setting, then to -1,
                            // which, like 0, leaves nothing to restore.
                            lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.BonusGewinnspielGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.BusinessRangeGemeinde, -1));

                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in gemeinden)
                            {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });

                                }
                            }
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(delegate
                {

                    List<View> viewItems = new List<View>();

                    List<TerminFilter.FilterButton> terminFilterButtons = new List<TerminFilter.FilterButton>();

                    terminFilterButtons.Add(new TerminFilter.FilterButton(AppResourceTexts.lblBonusFilterFavoriten, 0, true, Device.RuntimePlatform == Device.iOS ? (int)(30 * LayoutSettings.reduzeFaktor) : int.MinValue));
                    terminFilterButtons.Add(new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter, -1, true, Device.RuntimePlatform == Device.iOS ? (int)(30 * LayoutSettings.reduzeFaktor) : int.MinValue));

                    TerminFilter filter = new TerminFilter();
                    filter.FilterChanged += delegate (object s, SelectedItemChangedEventArgs e)
                    {
                        // The favourites button carries 0 and All carries -1, so any selection
                        // other than favourites lifts the restriction.
                        onlyFavoriten = (int)((TerminFilter.FilterButton)e.SelectedItem).Value == 0;

                        ReloadItems(connection.Gnr);

                    };
                    View terminView;
                    filter.GetTerminFilterNew(terminFilterButtons, out terminView, onlyFavoriten ? terminFilterButtons.FirstOrDefault().Value : terminFilterButtons.LastOrDefault().Value);

                    viewItems.Add(terminView);

                    if (gmdFilter != null)
                    {

                        comboGmdFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true);

                        comboGmdFilter.ComboBoxSource = gmdFilter;
                        viewItems.Add(comboGmdFilter);

                    }

                    if (viewItems.Any())
                    {
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, viewItems);
                       
                        addActionBarItem(ActionType.GutscheinScannen, null, null, null);
                        addActionBarItem(ActionType.BonusWeltInfo, null, null, null);
                        addActionsGrid(false);

                        if (comboGmdFilter != null)
                        {
                            comboGmdFilter.SelectionChanged += delegate
                            {
                                selGnrs = comboGmdFilter.SelectedItems;
                                // Saves only the first selected number, or 0 when the selection is
                                // cleared, so a later load restores at most one municipality.
                                SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.BonusGewinnspielGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);

                                ReloadItems(connection.Gnr);

                            };

                            ListBoxHelper.ListBoxEntry selItem = null;
                            // Example: a stored 1234 is preselected only if 1234 is still among
                            // the combo entries; 0, -1 or a municipality without draws fall
                            // through to the else branch.
                            if (lastUsedGnr > 0)
                            {

                                if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                                {
                                    selItem = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                                }
                            }

                            if (selItem != null)
                            {
                                comboGmdFilter.SelectedIndices = new List<int> { comboGmdFilter.ComboBoxSource.IndexOf(selItem) };
                            }
                            else
                            {
                                // Without a restorable choice the combo's selection change is
                                // still triggered, because ReloadItems is not called directly
                                // below when a combo exists.
                                comboGmdFilter.OnSelectionChange(this, null);
                            }
                        }


                    }
                    else
                    {
                        addActionBarItem(ActionType.GutscheinScannen, null, null, null);
                        addActionsGrid(false);
                    }

                    // With a combo the first fill is left to its selection handling; otherwise the
                    // list is filled here once.
                    if(gmdFilter == null)
                    {
                        ReloadItems(connection.Gnr);
                    }



                });



            }

        }


        /// <summary>
        /// Keeps draws of the selected municipalities and, if requested, only favourites. It orders
        /// favourites first, then registered draws, then the latest start of validity, then name.
        /// Example: a favourite with angemeldet false still precedes a non-favourite with
        /// angemeldet true.
        /// </summary>
        private IEnumerable<jsonBonusGewinnspiellist> FilteredList(List<jsonBonusGewinnspiellist> bonusList)
        {

            var now = DateTime.Now;

            return bonusList.Where(w =>

                    (selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt))
                     && (!onlyFavoriten || (onlyFavoriten && w.IsFavorit))
                )
                .OrderByDescending(o => o.IsFavorit).ThenByDescending(o => o.angemeldet).ThenByDescending(t => t.gueltigAb).ThenBy(t => t.bez);
        }


        /// <summary>
        /// Rebuilds every row from the cached list, so it only needs bonusGewinnspielList to be
        /// loaded; gnr goes to each item's loadFromJson.
        /// </summary>
        private void ReloadItems(int gnr)
        {
            Items.Clear();

            var usePushPinClustering = false;

            foreach (var bonusGewinnspiel in FilteredList(bonusGewinnspielList))
            {
                bonusGewinnspielItem item = new bonusGewinnspielItem();
                item.loadFromJson(gnr, true, bonusGewinnspiel);
                Items.Add(item);
            }

            // The clustering flag stays false, so OnShowMap receives false and the map bar button
            // is removed.
            OnShowMap(usePushPinClustering);

            if (usePushPinClustering)
            {
                OnBarButtons(MainPage.BarButtons.ButtonMap, true);

            }
            else
            {
                OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
            }

        }
    }
}
