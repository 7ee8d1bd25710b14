/*
 * Fetches the entries of one tile from the server, turns each into a zeitungItem and fills the
 * base list's Items on the main thread. When the app is a shell and the entries come from more
 * than one favourite Gemeinde, it also puts a Gemeinde filter combo in the action bar. The combo's
 * handler rebuilds Items from the fetched list and saves the first chosen Gnr, and the next load
 * reselects that Gnr if it is still offered.
 */
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using System.Collections.Generic;
using Gem2Go;
using Syncfusion.XForms.ComboBox;

namespace Gem2Go.views {

	public class zeitungListView : MasterListView {

		public zeitungListView() : base (true,false) {

		}

		private FilterCombo comboZeitungFilter;

		public override bool OnBackButtonPressed() {

			return base.OnBackButtonPressed();
		}

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() {
            return Gem2GoHttpConnection.Gem2GoFunktion.zeitung;
        }

        /// <summary>
        /// The request is waited on through Result, and the changes to Items and the action bar are
        /// then posted to the main thread.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, MasterListView.ListLoadingData data) {

            var zeitunglist = connection.getDataList<jsonZeitungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

            // A null reply leaves Items untouched and adds no filter.
            if (zeitunglist != null) {

                // Null here selects the later branch that shows every entry unfiltered.
                List<ListBoxHelper.ListBoxEntry> gmdFilter = null;

                var lastUsedGnr = 0;

                if (App.IsShell(connection.Gnr) && zeitunglist!=null && zeitunglist.Count>0) {
                    //es wird nur ein gemeindefilter angeboten wenn Favoriten vorhanden sind, sonst ist der filter überflüssig, da sowieso nur
                    //die freigegebenen gemeinden angezeigt* werden
                    var filterList = zeitunglist.GroupBy(x => new { x.onrGnrAsInt });
                    // Each group holds one Gnr, so entries from Gnr 101 and 102 give two groups
                    // and a filter, while entries all from 101 give one group and no filter.
                    if (FavoritenView.gemeinden!=null && filterList!=null && filterList.Count() > 1) {
                        //Sortierung nach Gemeindename

                        var gmdList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if (gmdList!=null && gmdList.Any()) {

                            // The saved filter choice wins, then the conGemeindeOnrGnr setting,
                            // then -1, which the later check for a value above 0 treats as no
                            // preselection.
                            lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.ZeitungGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.conGemeindeOnrGnr, -1));

                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in gmdList) {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr))) {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }

                            }
                        }
                    }

                }

                Device.BeginInvokeOnMainThread(() => {

                    if (gmdFilter != null) {

                        comboZeitungFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                        comboZeitungFilter.ComboBoxSource = gmdFilter;

                        var actionFilterViews = new List<View> { comboZeitungFilter };
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, actionFilterViews);
                        addActionsGrid(false);

                        // The handler is attached before the preselection below, so a change
                        // raised there reaches it. Each change saves the first selected Gnr (0
                        // when SelectedItems is null) and rebuilds Items from the full fetched
                        // list.
                        comboZeitungFilter.SelectionChanged += (s, e) => {
                            var selGnrs = comboZeitungFilter.SelectedItems;
                            SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.ZeitungGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);
                            Items.Clear();

                            // A null selection keeps every entry, and a non-null empty one keeps
                            // none.
                            foreach (var z in zeitunglist.Where(w => selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt))) {
                                var m = new zeitungItem();
                                m.loadFromJson(connection.Gnr, true, z);
                                SetGemeindename(gmdFilter, m);
                                Items.Add(m);
                            }
                        };

                        ListBoxHelper.ListBoxEntry initSelectedItem = null;
                        // For example, a saved 102 with combo entries for 101 and then 102 finds
                        // the 102 entry and selects index 1.
                        if (lastUsedGnr >0 ) {
                            if (gmdFilter.Any(a => (int)a.Value==lastUsedGnr)) {
                                initSelectedItem = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                            }

                        }

                        if (initSelectedItem!=null) {
                            comboZeitungFilter.SelectedIndices = new List<int>() { comboZeitungFilter.ComboBoxSource.IndexOf(initSelectedItem) };
                        }
                        else {
                            // In this branch only the handler above fills Items, so it is raised
                            // directly when nothing is preselected.
                            comboZeitungFilter.OnSelectionChange(this, null);
                        }


                    } else {

                        // SetGemeindename gets a null filter list here.
                        foreach (var z in zeitunglist) {
                            var m = new zeitungItem();
                            m.loadFromJson(connection.Gnr, true, z);
                            SetGemeindename(gmdFilter, m);
                            Items.Add(m);
                        }
                    }

                });
            }
        }
    }
}
