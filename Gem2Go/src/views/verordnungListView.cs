/*
 * Fetches the regulation list for a tile and type, collects the distinct categories found in the
 * items' typolist entries, and fills the page's Items either directly or through a category filter
 * combo box. The HTTP call blocks on its result, and all view work is then posted to the main
 * thread. When two or more distinct categories exist, an 'all' entry with value 0 is prepended,
 * and the combo's selection handler rebuilds Items from the already fetched list on each change.
 * Otherwise every item is added unfiltered.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Gem2Go.views;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class verordnungListView : MasterListView
    {
        private FilterCombo comboBoxVerordnung;

        public verordnungListView() : base(true, true)
        {
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.verodrnungListDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            //Get Data First
            List<jsonVerordnungListItem> verordnunglist = connection.getDataList<jsonVerordnungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            if(verordnunglist != null)
            {
                var filterList = new List<ListBoxHelper.ListBoxEntry>();
                foreach(jsonVerordnungListItem verordnung in verordnunglist)
                {
                    if(verordnung.typolist != null)
                    {
                        foreach(jsonTypoListItem typo in verordnung.typolist)
                        {
                            ListBoxHelper.ListBoxEntry newEntry = new ListBoxHelper.ListBoxEntry() { Text = typo.bez, Value = typo.onrAsInt };
                            // Categories are deduplicated by onrAsInt, so the first bez seen for a
                            // number is the one shown; for example, two items both tagged 4 yield
                            // a single entry.
                            if (!filterList.Any(a => a.Value.Equals(typo.onrAsInt)))
                            {
                                filterList.Add(newEntry);
                            }
                        }
                    }
                }

                if(filterList.Count > 1)
                {
                    // The 'all' entry is added only when there is a real choice. That is why the
                    // later check is Count > 2: categories 3 and 7 give [all, 3, 7], three
                    // entries, and show the filter, while a single category gives one entry and a
                    // plain list.
                    filterList.Insert(0, new ListBoxHelper.ListBoxEntry() { Value=0, Text=AppResourceTexts.lblAlle });
                }

                //Hier sollen die Fenster erstellt werden
                Device.BeginInvokeOnMainThread(() =>
                {
                    if(filterList != null && filterList.Count>2)
                    {
                        this.comboBoxVerordnung = new FilterCombo(AppResourceTexts.lblKategorie, false, false);
                        this.comboBoxVerordnung.ComboBoxSource = filterList;

                        addActionBarItem(MasterListView.ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View> { this.comboBoxVerordnung });
                        addActionsGrid(false);
                        this.comboBoxVerordnung.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                        {
                            int selTypoOnr = (int)this.comboBoxVerordnung.SelectedItem.Value;
                            this.Items.Clear();
                            // Value 0 keeps every item, including those without a typolist; any
                            // other value keeps only items whose typolist contains that number.
                            // The handler captures verordnunglist, so changing the filter never
                            // refetches.
                            foreach (jsonVerordnungListItem v in verordnunglist.Where(w => (w.typolist != null && w.typolist.Any(a => a.onrAsInt.Equals(selTypoOnr))) || selTypoOnr == 0))
                            {
                                verordnungItem newvIno = new verordnungItem();
                                newvIno.loadFromJson(connection.Gnr, true, v);
                                this.Items.Add(newvIno);
                            }
                        };
                        // Set after the handler is attached, so the initial 'all' selection fills
                        // the list through the same filtering path.
                        this.comboBoxVerordnung.SelectedIndex = 0;
                    }
                    else
                    {
                        //Yo Hier werden die Daten eingefügt
                        foreach (jsonVerordnungListItem v in verordnunglist)
                        {
                            verordnungItem newvIno = new verordnungItem();
                            newvIno.loadFromJson(connection.Gnr, true, v);
                            this.Items.Add(newvIno);
                        }
                    }
                });
            }
        }
    }
}
