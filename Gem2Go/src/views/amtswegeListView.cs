/*
 * Loads the procedure entries for one tile from the server, builds a category filter when the
 * entries span more than one category, and then fills the inherited Items collection on the main
 * thread. With a single category, every entry goes straight into Items. With several, the entries
 * are held in List, and only the combo box's SelectionChanged handler copies the matching ones
 * into Items. If the first entry names a provider logo, it is shown as a provider action bar item,
 * and taps are routed to the base class through the function returned by ItemTappedFunction.
 */
using Gem2Go.ViewModels;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using ListBoxHelper;
using Syncfusion.XForms.ComboBox;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;
using static Gem2Go.views.MasterListView;

namespace Gem2Go.views
{
    public class amtswegeListView : MasterListView
    {
        /// <summary>
        /// Holds every loaded entry, but only when the category filter exists; each filter change
        /// rebuilds Items from this list.
        /// </summary>
        List<amtswegeItem> List;
        FilterCombo comboBoxKat;
        public amtswegeListView() : base(setRowHeight: false, useCollectionView: true)
        {
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.binfo_amtswege;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Result blocks until the request finishes; the tile's GUID is sent as the kachelgid
            // parameter.
            var amtswegelist = connection.getDataList<jsonAmtswegeListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result;
            if (amtswegelist != null)
            {
                bool hasItems = amtswegelist.Count > 0;
                List<ListBoxEntry> katFilter = null;
                int selval = 0;

                if (amtswegelist != null && amtswegelist.Count > 0)
                {
                    // Groups are keyed on both number and name and sorted by name, so (1,"A"),
                    // (2,"B"), (1,"A") gives two groups; a single group means no filter is built.
                    var group = amtswegelist.GroupBy(x => new { x.typoonr, x.typobez }).OrderBy(o => o.Key.typobez);
                    if (group != null && group.Count() > 1)
                    {
                        katFilter = new List<ListBoxEntry>();
                        // The leading entry has value 0, which the SelectionChanged handler treats
                        // as showing every entry.
                        katFilter.Add(new ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
                        foreach (var k in group)
                        {
                            katFilter.Add(new ListBoxEntry() { Value = k.Key.typoonr, Text = k.Key.typobez });
                        }
                    }
                }
                // Items and the action bar are view state, so they are changed only inside this
                // main-thread callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (hasItems)
                    {
                        if (amtswegelist != null && amtswegelist.Count > 0)
                        {
                            List =[];
                            foreach (var jetem in amtswegelist)
                            {
                                amtswegeItem item = new amtswegeItem();
                                item.loadFromJson(connection.Gnr, true, jetem);
                                // In the filtered case nothing is added to Items here; the list
                                // stays empty until the SelectionChanged handler runs.
                                if (katFilter != null)
                                {
                                    List.Add(item);
                                }
                                else
                                {
                                    Items.Add(item);
                                }
                            }

                            if (katFilter != null)
                            {
                                comboBoxKat = new FilterCombo(AppResourceTexts.lblKategorie, false);
                                comboBoxKat.ComboBoxSource = katFilter;

                                addActionBarItem(ActionType.Filter, sText: AppResourceTexts.lblFilter, filterViewElemts: new List<View> { comboBoxKat });
                                addActionsGrid(false);

                                // The handler is attached before SelectedIndex is set below, so a
                                // change raised by that assignment is already handled.
                                comboBoxKat.SelectionChanged += (s, e) =>
                                {
                                    int typ = (int)comboBoxKat.SelectedItem.Value;
                               
                                    Items.Clear();
                                    // For typ 2, only entries whose TypoOnr is 2 are shown; for
                                    // typ 0, List is copied in full.
                                    foreach (var item in List.Where(x=> { return typ == 0 || x.TypoOnr.Equals(typ); }))
                                    {
                                        Items.Add(item);
                                    }
                                };
                                ListBoxEntry katfiltervalue = null;
                                if (selval > 0)
                                {
                                    katfiltervalue = comboBoxKat.ComboBoxSource.FirstOrDefault(x=> { return (int)x.Value == selval; });
                                }
                                // If no entry matches selval, the first entry is selected, which
                                // is the value-0 entry that shows everything.
                                if(katfiltervalue == null)
                                {
                                    katfiltervalue = comboBoxKat.ComboBoxSource.FirstOrDefault();
                                }
                                comboBoxKat.SelectedIndex = comboBoxKat.ComboBoxSource.IndexOf(katfiltervalue);
                            }
                        }

                        // The provider logo and URL are read from the first entry only, on the
                        // assumption that every entry of the tile shares the same provider.
                        if (amtswegelist[0].providerlogo != null)
                        {
                            addActionBarItem(ActionType.Provider, new List<string> { AppResourceTexts.lblServiceVon, amtswegelist[0].providerlogo, amtswegelist[0].providerurl });
                            addActionsGrid(true);
                        }
                    }
                });
            }
        }
    }
}
