/*
 * Shows lost-and-found items with three filters: radius, category and subcategory. loadListData
 * fetches the items for the saved radius, or a default radius with one fallback. It converts them
 * into fundamtItem objects and builds the combo sources, then creates the combos on the UI thread
 * and sets their first selections. A category change refills the subcategory combo. A subcategory
 * change filters fundamtList into Items. A radius change saves the new choice and reloads the data
 * in the background, keeping the current category filter. The event handlers depend on connection,
 * data, fundamtList and fundamtFilterList, which loadListData sets.
 */
using Gem2Go;
using zentero.data;
using zentero.data.json;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class fundamtListView : MasterListView
    {
        #region variables
        /// <summary>
        /// Optional busy indicator; the radius handler switches it on and off around each reload.
        /// </summary>
        private busyIndicatorView busyView;

        /// <summary>
        /// Every item of the current radius; Items holds only the subset that passes the category
        /// filters.
        /// </summary>
        private List<zentero.data.sql.fundamtItem> fundamtList;
        /// <summary>
        /// Category tree: top-level types have vorgaengertypid int.MinValue, and subtypes carry
        /// their parent's typid there.
        /// </summary>
        private List<jsonFundamtTyp> fundamtFilterList;
        private List<jsonFundamtUmkreis> fundamtUmkreisList;
        /// <summary>
        /// Kept from loadListData so the radius handler can repeat the request with another typ.
        /// </summary>
        private zentero.data.Gem2GoHttpConnection connection;
        private ListLoadingData data;
        #region element
        private FilterCombo comboFundamtTyp;
        private FilterCombo comboFundamtTypSub;
        private FilterCombo comboFundamtUmkreis;
        #endregion
        #endregion
        #region constructor
        public fundamtListView(busyIndicatorView busyView = null) : base(true, true)
        {
            this.busyView = busyView;
        }


        /// <summary>
        /// Tapped items are opened through the getFoundbyuserdetail function.
        /// </summary>
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.getFoundbyuserdetail;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        #endregion
        #region methods

        protected override void loadListData(zentero.data.Gem2GoHttpConnection connection, ListLoadingData data)
        {
            this.connection = connection;
            this.data = data;
            #region filter data
            // Saved radius type for this Gnr, or int.MinValue when none has been stored.
            var lastUmkreisTyp = zentero.data.SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.FundamtUmkreis, int.MinValue);

            var foundLastUmkreisTyp = lastUmkreisTyp != int.MinValue;

            if (lastUmkreisTyp == int.MinValue)
            {
                lastUmkreisTyp = 4081;
            }
            var fundamt = connection.getDataList<jsonFundamt>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("typ", lastUmkreisTyp.ToString())).Result;

            // Only without a saved setting: if the default radius returns no items, retry with the
            // second value and store it. A saved setting is never replaced here.
            if (!foundLastUmkreisTyp && fundamt != null)
            {
                if (!fundamt.Any() || fundamt[0].fundamt==null || !fundamt[0].fundamt.Any())
                {
                    lastUmkreisTyp = 4082;
                    fundamt = connection.getDataList<jsonFundamt>(data.Funktion.ToString(),
                        new KeyValuePair<string, string>("typ", lastUmkreisTyp.ToString())).Result;
                    zentero.data.SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.FundamtUmkreis, lastUmkreisTyp);
                }
            }
            // A null or empty response builds no list and no filter combos.
            if (fundamt != null && fundamt.Any())
            {
                #region order fundamt to group
                fundamtList = new List<zentero.data.sql.fundamtItem>();
                if (fundamt[0].fundamt != null)
                foreach (var entry in fundamt[0].fundamt)
                {
                    var lostAndFundItem = new zentero.data.sql.fundamtItem();
                    lostAndFundItem.loadFromJson(connection.Gnr, true, entry);
                    lostAndFundItem.loadTypen(fundamt[0]);
                    lostAndFundItem.Meldungstext = fundamt[0].meldungstext;
                    fundamtList.Add(lostAndFundItem);
                }

                fundamtFilterList = fundamt[0].filter;
                fundamtUmkreisList = fundamt[0].umkreis;
                var FundamtTypen = new List<ListBoxHelper.ListBoxEntry>();
                // Only top-level categories go into the first combo, sorted by name, with typid as
                // the value.
                foreach (var fundamtTyp in fundamtFilterList.Where(w => w.vorgaengertypid == int.MinValue).OrderBy(o => o.bez))
                {
                    FundamtTypen.Add(new ListBoxHelper.ListBoxEntry() { Value = fundamtTyp.typid, Text = fundamtTyp.bez });
                }
                var FundamtUmkreis = new List<ListBoxHelper.ListBoxEntry>();
                // Position of the saved radius in the list. With typids [10, 20, 30] and saved 20,
                // the index stops at 1.
                int umkreisIndex = 0;
                bool indexFound = false;
                foreach (var fundamtUmkreis in fundamtUmkreisList)
                {
                    FundamtUmkreis.Add(new ListBoxHelper.ListBoxEntry() { Value = fundamtUmkreis.typid, Text = fundamtUmkreis.bez });
                    if (!indexFound && fundamtUmkreis.typid != lastUmkreisTyp)
                    {
                        umkreisIndex++;
                    }
                    else
                    {
                        indexFound = true;
                    }
                }

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    comboFundamtUmkreis = new FilterCombo(AppResourceTexts.lblFundamtUmkreis, false, false);
                    comboFundamtUmkreis.ComboBoxSource = FundamtUmkreis;

                    comboFundamtTyp = new FilterCombo(AppResourceTexts.lblKategorie, false, false);
                    comboFundamtTyp.ComboBoxSource = FundamtTypen;

                    comboFundamtTypSub = new FilterCombo(AppResourceTexts.lblUnterkategorie, false, false);

                    addActionBarItem(ActionType.Filter,null, AppResourceTexts.lblFilter,
                        new List<View>() { comboFundamtUmkreis, comboFundamtTyp, comboFundamtTypSub });

                    addActionsGrid(false);

                    // Set before the radius handler is attached at the end, so this first
                    // selection does not start a reload.
                    comboFundamtUmkreis.SelectedIndex = umkreisIndex;

                    // Attached before the category is selected, so that selection fills the
                    // subcategory combo, whose index 0 in turn fills Items.
                    comboFundamtTyp.SelectionChanged += comboFundamtTyp_SelectionChanged;
                    comboFundamtTypSub.SelectionChanged += ComboFundamtTypSub_SelectionChanged;
                    // Picks the first category whose subtypes own at least one item. Example:
                    // categories A, B, C with items only under B's subtypes select B. If A already
                    // has items, or the list is empty, index 0 is used.
                    if (fundamtList.Any() && !fundamtList.Any(w => fundamtFilterList.Where(f => f.vorgaengertypid == (int)FundamtTypen.FirstOrDefault().Value && f.typid.Equals(w.TypId)).Any()))
                    {
                        foreach (var fundamtTyp in FundamtTypen.Skip(1))
                        {
                            if (fundamtList.Any(w => fundamtFilterList.Where(f => f.vorgaengertypid == (int)fundamtTyp.Value && f.typid.Equals(w.TypId)).Any()))
                            {
                                comboFundamtTyp.SelectedIndex = FundamtTypen.IndexOf(fundamtTyp);
                                break;
                            }
                        }
                    }
                    else
                    {
                        comboFundamtTyp.SelectedIndex = 0;
                    }
                    comboFundamtUmkreis.SelectionChanged += ComboFundamtUmkreis_SelectionChanged;
                    var foundUmkreis = FundamtUmkreis.FirstOrDefault(x => (int)x.Value == lastUmkreisTyp);
                    if (foundUmkreis == null)
                    {
                        foundUmkreis = FundamtUmkreis.FirstOrDefault();
                    }
                    // Selects the saved radius again by value, falling back to the first entry
                    // when it is missing from the list.
                    comboFundamtUmkreis.SelectedIndex = comboFundamtUmkreis.ComboBoxSource.IndexOf(foundUmkreis);
                });
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds the subcategory choices as an "all" entry with value 0, followed by the
        /// selected category's subtypes sorted by name. Setting index 0 then runs the subcategory
        /// handler, which refills Items.
        /// </summary>
        private void comboFundamtTyp_SelectionChanged(object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var typ =(int) comboFundamtTyp.SelectedItem.Value;
            Items.Clear();

            List<ListBoxHelper.ListBoxEntry> subTypList = new List<ListBoxHelper.ListBoxEntry>();
            subTypList.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });

            foreach (var fundamtTyp in fundamtFilterList.Where(w => w.vorgaengertypid.Equals(typ)).OrderBy(o => o.bez))
            {
                subTypList.Add(new ListBoxHelper.ListBoxEntry() { Value = fundamtTyp.typid, Text = fundamtTyp.bez });
            }

            comboFundamtTypSub.ComboBoxSource = subTypList;
            comboFundamtTypSub.SelectedIndex = 0;
        }

        private void ComboFundamtTypSub_SelectionChanged(object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            this.Items.Clear();
            int vorgaengerId = (int)comboFundamtTyp.SelectedItem.Value;
            // No selection counts as 0, the same as the "all" entry.
            int typId = comboFundamtTypSub.SelectedItem == null ? 0 : (int)comboFundamtTypSub.SelectedItem.Value;
            // A specific subtype shows exactly the items of that TypId. "All" shows items whose
            // TypId is a listed child of the selected category. Items typed with the category
            // itself are not included.
            if (typId > 0)
            {
                foreach (var lostAndFoundItem in fundamtList.Where(w =>  w.TypId.Equals(typId)).OrderBy(o => o.Bezeichnung))
                {
                    Items.Add(lostAndFoundItem);
                }
            }
            else
            {
                foreach (var lostAndFoundItem in fundamtList.Where(w => fundamtFilterList.Where(f => f.vorgaengertypid == vorgaengerId && f.typid.Equals(w.TypId)).Any()).OrderBy(o => o.Bezeichnung))
                {
                    Items.Add(lostAndFoundItem);
                }
            }
        }

        /// <summary>
        /// Saves the new radius first and shows the busy indicator, then fetches on a worker task.
        /// On success, fundamtList and Items are rebuilt on the UI thread. On failure, the
        /// exception is logged and the old list stays.
        /// </summary>
        private void ComboFundamtUmkreis_SelectionChanged(object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var typ = (int)comboFundamtUmkreis.SelectedItem.Value;

            zentero.data.SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.FundamtUmkreis, typ);

            var loaded = false;

            busyView.setLoading(true);
            Task.Factory.StartNew(() =>
            {
                List<jsonFundamt> fundamt = null;
                try
                {
                    fundamt = connection.getDataList<jsonFundamt>(data.Funktion.ToString(),
                    new KeyValuePair<string, string>("typ", typ.ToString())).Result;
                    loaded = fundamt != null && fundamt.Any();
                }
                catch(Exception ex)
                {
                    Logger.Log(ex.ToString());
                    loaded = false;
                }
                // The category and subcategory combos keep their previous filter lists; only the
                // items are replaced.
                if (fundamt != null & loaded)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        #region order fundamt to group
                        Items.Clear();

                        fundamtList = new List<zentero.data.sql.fundamtItem>();
                        if (fundamt[0].fundamt != null)
                        foreach (var entry in fundamt[0].fundamt)
                        {
                            var ili = new zentero.data.sql.fundamtItem();
                            ili.loadFromJson(connection.Gnr, true, entry);
                            ili.loadTypen(fundamt[0]);
                            ili.Meldungstext = fundamt[0].meldungstext;
                            fundamtList.Add(ili);

                            // Each new item is tested against the current combo selections with
                            // the same rule as ComboFundamtTypSub_SelectionChanged.
                            int vorgaengerId = (int)comboFundamtTyp.SelectedItem.Value;
                            int typId = comboFundamtTypSub.SelectedItem == null ? 0 : (int)comboFundamtTypSub.SelectedItem.Value;
                            if (typId > 0)
                            {
                                if (ili.TypId.Equals(typId))
                                {
                                    Items.Add(ili);
                                }
                            }
                            else if (fundamtFilterList.Where(f => f.vorgaengertypid == vorgaengerId && f.typid.Equals(ili.TypId)).Any())
                            {
                                Items.Add(ili);
                            }
                        }

                        #endregion
                    });
                }
                // Runs on the worker task after a failure or after the rebuild has been queued,
                // before that rebuild has necessarily run.
                busyView.setLoading(false);
            });
        }

        #endregion
    }
}
