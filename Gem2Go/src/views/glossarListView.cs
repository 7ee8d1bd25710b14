/*
 * Loads the glossary list, turns the first response element's entries into glossarItem objects,
 * and fills the list on the main thread. When the response offers more than one source, the action
 * bar gets a filter combo box. Changing its selection rebuilds Items from the kept full list,
 * showing either one source or all of them. With fewer sources, every item is added directly.
 * Fetching and conversion block on the calling thread, and only the UI work is queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using zentero.data;
using zentero.data.json;
using zentero.data.sql;

using static zentero.data.Gem2GoHttpConnection;
using ListBoxHelper;

namespace Gem2Go.views
{
    public class glossarListView : MasterListView
    {

        #region Property
        busyIndicatorView busyView;

        /// <summary>
        /// The full, unfiltered list is kept so each filter change can rebuild Items from it
        /// without reloading.
        /// </summary>
        List<glossarItem> glossarItems;
        List<jsonTyp> glossarFilterList;
        FilterCombo comboGlossarTyp;

        #endregion

        #region Constructor
        public glossarListView(busyIndicatorView busyView = null) : base(true, true)
        {
            this.busyView = busyView;
        }

        #endregion

        #region Methode
        /// <summary>
        /// Tapping a list item opens the glossary detail.
        /// </summary>
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.glossarDetail;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {

            // The response's first element carries both the entries (glossar) and the available
            // sources (filter). Any further elements are ignored.
            var glossarDataList = connection.getDataList<jsonGlossarList>(data.Funktion.ToString()).Result;

            if (glossarDataList != null)
            {
                if (glossarDataList.Count > 0)
                {
                    if (glossarDataList[0].glossar != null)
                    {
                        glossarItems = new List<glossarItem>();

                        foreach (var glossarData in glossarDataList[0].glossar)
                        {
                            var item = new glossarItem();
                            item.loadFromJson(connection.Gnr, true, glossarData);
                            glossarItems.Add(item);
                        }

                        // If no entries were converted, nothing is queued and the list stays
                        // empty.
                        if ( glossarItems.Any())
                        {
                            glossarFilterList = glossarDataList[0].filter;

                            List<ListBoxEntry> GlossarTypen = null; 

                            // A filter is offered only for two or more sources; with zero or one,
                            // the list is shown unfiltered. The choices are an "all" entry
                            // followed by the sources sorted by bez.
                            if (glossarFilterList != null && glossarFilterList.Count() >1)
                            {
                                GlossarTypen = new List<ListBoxEntry>();
                                // The value -1 marks "all", and the selection handler treats typ
                                // == -1 as matching every item.
                                GlossarTypen.Add(new ListBoxEntry() { Value = -1, Text = AppResourceTexts.lblAlle });
                                foreach (var item in glossarFilterList.OrderBy(o => o.bez))
                                {
                                    GlossarTypen.Add(new ListBoxEntry() { Value = item.typid, Text = item.bez });
                                }
                            }

                            Device.BeginInvokeOnMainThread(new Action(() =>
                            {
                                if (GlossarTypen != null)
                                {
                                    comboGlossarTyp = new FilterCombo(AppResourceTexts.lblQuelle);
                                    comboGlossarTyp.ComboBoxSource = GlossarTypen;
                                    addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { comboGlossarTyp });
                                    addActionsGrid(false);

                                    // Each change clears Items and re-adds matching items in their
                                    // original order. Example: with sources 3 and 7, choosing
                                    // value 7 leaves only items whose DatenquelleId is 7, and
                                    // choosing -1 restores them all.
                                    comboGlossarTyp.SelectionChanged += (s, e) =>
                                    {
                                        int typ = (int)comboGlossarTyp.SelectedItem.Value;

                                        Items.Clear();
                                        foreach (glossarItem item in glossarItems.Where(x => x.DatenquelleId.Equals(typ) || typ == -1))
                                        {
                                            Items.Add(item);
                                        }
                                    };

                                    // In this branch Items is never filled directly. The list
                                    // content comes only from the selection handler attached
                                    // above, starting with index 0, the "all" entry.
                                    comboGlossarTyp.SelectedIndex = 0;
                                }
                                else
                                {
                                    // Without a filter, all converted items are shown in response
                                    // order.
                                    foreach (var item in glossarItems)
                                    {
                                        Items.Add(item);
                                    }
                                }
                            }));
                        }
                    }
                }
            }
        }
        #endregion


    }
}
