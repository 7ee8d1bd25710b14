/*
 * Shows a region's job profiles as a list that can be narrowed by municipality, category and
 * company. loadListData fetches the jobs once and builds one entry list per filter. A company or
 * category filter is built only when the jobs contain more than one distinct value. It then builds
 * the combo boxes on the main thread and attaches to each a SelectionChanged handler. Every
 * handler refills Items from the same jobs using all three stored selections (selGnrs, selKat,
 * selFirma), so a change in one combo keeps the other two filters in force. The first selected
 * municipality is saved as a setting and selected again on the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using Xamarin.Forms;
using Syncfusion.XForms.ComboBox;
using Syncfusion.CalendarEvents.JsonModels;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class jobProfilListView : MasterListView
    {
        /// <summary>
        /// Created only when the matching entry list is non-null; otherwise the field stays null
        /// and no handler is attached to it.
        /// </summary>
        private FilterCombo comboGemeindeFilter;
        private FilterCombo comboKatFilter;
        private FilterCombo comboFirmaFilter;
        /// <summary>
        /// Selected municipality numbers; null means no municipality restriction, so every job
        /// passes that part of the filter.
        /// </summary>
        private List<int> selGnrs;
        /// <summary>
        /// Selected category typid; 0 is the "all" entry and, being the int default, also means no
        /// restriction before any selection.
        /// </summary>
        private int selKat;
        /// <summary>
        /// Selected company gsonr; 0 works like selKat, as "all" and as the initial value.
        /// </summary>
        private int selFirma;
        public jobProfilListView() : base(true, false)
        {
        }

        /// <summary>
        /// List entries of this view use the photo image type.
        /// </summary>
        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.Foto;
        }

        /// <summary>
        /// Function used when a list entry is tapped.
        /// </summary>
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.getJobprofile;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// When the fetch returns null nothing is added and no filters are built.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Blocks on the task's Result until the whole list has arrived, so every filter below
            // is computed from the complete job set.
            var jobs = connection.getDataList<jsonJobProfil>(data.Funktion.ToString()).Result;
            if(jobs != null)
            {
                var gmdFilter = default(List<ListBoxHelper.ListBoxEntry>);
                int lastUsedGnr = 0;
                // The municipality filter is built only when App.IsShell accepts this connection's
                // Gnr and FavoritenView.gemeinden is available; otherwise gmdFilter stays null and
                // no municipality combo appears.
                if (App.IsShell(connection.Gnr) && jobs != null && jobs.Count > 0)
                {
                    var filterList = jobs.GroupBy(x => new { x.onrGnrAsInt });
                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 0)
                    {
                        // Keeps only the known municipalities that own at least one job, sorted by
                        // name, so the combo never offers an empty choice.
                        var gemeinden = FavoritenView.gemeinden
                            .Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        
                        if (gemeinden != null && gemeinden.Any())
                        {
                            // The remembered FilterGemeinde value wins; if it is absent, the
                            // SelectedCommunity setting is passed as the default, and -1 when that
                            // is absent too. A value of 0 or less later selects nothing.
                            lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.JobprofilGmdFilter, SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.SelectedCommunity, -1));
                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in gemeinden)
                            {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }
                }

                var katFilter = default(List<ListBoxHelper.ListBoxEntry>);
                if (jobs != null && jobs.Count > 0)
                {
                    // Grouping by both typid and typbez yields one entry per id/name pair, ordered
                    // by name.
                    var kat = jobs.GroupBy(x => new { x.typid, x.typbez }).OrderBy(o => o.Key.typbez);
                    // A single category gives no combo. Example: jobs with typid 3 and 5 give
                    // [Alle=0, 3, 5]; if every job has typid 3, katFilter stays null.
                    if (kat != null && kat.Count() > 1)
                    {
                        katFilter = new List<ListBoxHelper.ListBoxEntry>();
                        // Value 0 is the "all" entry and relies on no real typid being 0, because
                        // 0 disables the category test in the handlers.
                        katFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
                        foreach (var filter in kat)
                        {
                            if (kat.Any(a => a.Key.typid.Equals(filter.Key.typid)))
                            {
                                katFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = filter.Key.typid, Text = filter.Key.typbez });
                            }
                        }
                    }
                }

                var firmaFilter = default(List<ListBoxHelper.ListBoxEntry>);
                if (jobs != null && jobs.Count > 0)
                {
                    // Built the same way as the category list, keyed by gsonr and company name;
                    // value 0 is again reserved for "all".
                    var firma = jobs.GroupBy(x => new { x.gsonr, x.firma }).OrderBy(o => o.Key.firma);
                    if (firma != null && firma.Count() > 1)
                    {
                        firmaFilter = new List<ListBoxHelper.ListBoxEntry>();
                        firmaFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
                        foreach (var filter in firma)
                        {
                            if (firma.Any(a => a.Key.gsonr.Equals(filter.Key.gsonr)))
                            {
                                firmaFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = filter.Key.gsonr, Text = filter.Key.firma });
                            }
                        }
                    }
                }

                // Combo boxes are created and Items is changed only inside this callback, so UI
                // work runs on the main thread while the lists above are built on the calling
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var filters = new List<Xamarin.Forms.View>();
                    if (gmdFilter != null)
                    {
                        comboGemeindeFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                        comboGemeindeFilter.ComboBoxSource = gmdFilter;
                        filters.Add(comboGemeindeFilter);
                    }
                    if (katFilter != null)
                    {
                        comboKatFilter = new FilterCombo(AppResourceTexts.lblKategorie);
                        comboKatFilter.ComboBoxSource = katFilter;
                        filters.Add(comboKatFilter);
                    }
                    if (firmaFilter != null)
                    {
                        comboFirmaFilter = new FilterCombo(AppResourceTexts.lblFirma);
                        comboFirmaFilter.ComboBoxSource = firmaFilter;
                        filters.Add(comboFirmaFilter);
                    }

                    if(filters != null && filters.Any())
                    {
                        // All created combos share one filter action in the action bar;
                        // addActionsGrid follows addActionBarItem.
                        this.addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filters);
                        this.addActionsGrid();
                        if (comboGemeindeFilter != null)
                        {
                            // Handlers are attached before any selection is set, so the initial
                            // selection below already refills the list.
                            comboGemeindeFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                            {
                                this.selGnrs = comboGemeindeFilter.SelectedItems;
                                // Saves only the first selected municipality; with no selection, 0
                                // is stored, so the next load preselects nothing.
                                SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.JobprofilGmdFilter, this.selGnrs != null ? this.selGnrs.FirstOrDefault() : 0);
                                Items.Clear();
                                // A job must match a selected municipality, the selected company
                                // and the selected category. Example: selGnrs [12], selFirma 0,
                                // selKat 5 keeps only jobs of municipality 12 with typid 5.
                                var items = jobs.Where(w => 
                                    (selGnrs == null || selGnrs.Any(a => a == (int)w.onrGnrAsInt)) &&
                                    (w.gsonr == selFirma || selFirma == 0) && 
                                    (w.typid == selKat || selKat == 0));
                                foreach (var _item in items)
                                {
                                    var newItem = new jobprofilItem();
                                    newItem.SubTitleFormat = AppResourceTexts.lblListBisDatum;
                                    newItem.loadFromJson(connection.Gnr, true, _item);
                                    this.SetGemeindename(gmdFilter, newItem, newItem.Firma);
                                    Items.Add(newItem);
                                }
                            };
                            // The remembered number is used only if it is still in gmdFilter.
                            // Example: lastUsedGnr 12 with no jobs left in 12 gives no entry, and
                            // OnSelectionChange is called with null args instead.
                            var lastGemeinde = default(ListBoxHelper.ListBoxEntry);
                            if (lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                                lastGemeinde = gmdFilter.Where(x => (int)x.Value == lastUsedGnr).FirstOrDefault();
                            if (lastGemeinde != null)
                                comboGemeindeFilter.SelectedIndices = new List<int>() { comboGemeindeFilter.ComboBoxSource.IndexOf(lastGemeinde) };
                            else
                                comboGemeindeFilter.OnSelectionChange(this, null);
                        }
                        if (comboKatFilter != null)
                        {
                            comboKatFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                            {
                                // SelectedItem.Value holds the entry's boxed int, either typid or
                                // 0 for "all".
                                this.selKat = (int)comboKatFilter.SelectedItem.Value;
                                Items.Clear();
                                var items = jobs.Where(w =>
                                    (selGnrs == null || selGnrs.Any(a => a == (int)w.onrGnrAsInt)) &&
                                    (w.gsonr == selFirma || selFirma == 0) &&
                                    (w.typid == selKat || selKat == 0));
                                foreach (var _item in items)
                                {
                                    var newItem = new jobprofilItem();
                                    newItem.SubTitleFormat = AppResourceTexts.lblListBisDatum;
                                    newItem.loadFromJson(connection.Gnr, true, _item);
                                    this.SetGemeindename(gmdFilter, newItem, newItem.Firma);
                                    Items.Add(newItem);
                                }
                            };
                            // Index 0 is the "all" entry, so this starts without a category
                            // restriction and, through the handler, refills Items.
                            comboKatFilter.SelectedIndex = 0;
                        }
                        if (comboFirmaFilter != null)
                        {
                            comboFirmaFilter.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                            {
                                // Same as the category handler but for gsonr; selGnrs and selKat
                                // keep their current values.
                                this.selFirma = (int)comboFirmaFilter.SelectedItem.Value;
                                Items.Clear();
                                var items = jobs.Where(w => 
                                    (selGnrs == null || selGnrs.Any(a => a == (int)w.onrGnrAsInt)) &&
                                    (w.gsonr == selFirma || selFirma == 0) &&
                                    (w.typid == selKat || selKat == 0));
                                foreach (var _item in items)
                                {
                                    var newItem = new jobprofilItem();
                                    newItem.SubTitleFormat = AppResourceTexts.lblListBisDatum;
                                    newItem.loadFromJson(connection.Gnr, true, _item);
                                    this.SetGemeindename(gmdFilter, newItem, newItem.Firma);
                                    Items.Add(newItem);
                                }
                            };
                            // Starts on "all" companies, whose value 0 leaves company filtering
                            // off.
                            comboFirmaFilter.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        // With no filter combo, every fetched job is listed without filtering.
                        foreach (var item in jobs)
                        {
                            var newItem = new jobprofilItem();
                            newItem.SubTitleFormat = AppResourceTexts.lblListBisDatum;
                            newItem.loadFromJson(connection.Gnr, true, item);
                            this.SetGemeindename(gmdFilter, newItem, newItem.Firma);
                            Items.Add(newItem);
                        }
                    }
                });
            }
        }
    }
}
