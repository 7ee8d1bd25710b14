/*
 * Loads the resolution list together with the type and year filter options. It builds two combo
 * boxes in the filter action bar and refills Items from the full list whenever either selection
 * changes. A tapped item opens the detail function with that item as source.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using MvvmHelpers;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.RangeSlider;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
    // ********************************************************************************
    // BeschluesseSolnoren Überblick - Anzeige aller Beschluesse
    // ********************************************************************************
    public class beschluesseSolnorenListView : MasterListView
    {
        private FilterCombo comboBoxBeschluesseArt = null;
        private FilterCombo comboBoxBeschluesseYear = null;
        private FilterCombo comboBoxBeschluesseAnzahl = null;
        /// <summary>
        /// Full, unfiltered list; each rebind filters from it, so no filter change loses items.
        /// </summary>
        private List<BeschluesseSolnorenItem> beschluesseListItems;
        List<ListBoxHelper.ListBoxEntry> beschluesseArt;
        List<ListBoxHelper.ListBoxEntry> beschluesseYear;
        List<ListBoxHelper.ListBoxEntry> beschluesseAnzahl;

        public beschluesseSolnorenListView() : base(setRowHeight:true, useCollectionView:true)
        {
        }

        /// <summary>
        /// DoSwitchContent uses this function id to open the tapped resolution.
        /// </summary>
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion._121_show_beschluss;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }


        /// <summary>
        /// Anzeige von Einzelansichten
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            var funktion = ItemTappedFunction();
            // Only item taps switch content; other event types are ignored.
            if (e is ItemTappedEventArgs ie)
            {
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = funktion,
                    KachelId = _loaderData.KachelId,
                    SourceItemData = (BeschluesseSolnorenItem)ie.Item                    
                });
            }
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Only the first element of the response is read; it carries the resolutions and both
            // filter lists.
            List<jsonBeschluesseSolnorenListItem> Items = connection.getDataList<jsonBeschluesseSolnorenListItem>(data.Funktion.ToString()).Result;
            if (Items != null && Items.Any() && Items[0].beschluesse != null)
            {
                beschluesseListItems = new List<BeschluesseSolnorenItem>();
                foreach (jsonBeschluesseSolnorenItem item in Items[0].beschluesse)
                {
                    BeschluesseSolnorenItem newItem = new BeschluesseSolnorenItem();
                    newItem.loadFromJson(connection.Gnr, true, item);
                    beschluesseListItems.Add(newItem);
                }
                beschluesseArt = new List<ListBoxHelper.ListBoxEntry>();
                // An empty-value type entry (no filter) is followed at once by a "Top 25" entry
                // with value "25"; e.g. ["" , "A"] becomes ["", Top 25, "A"], so index 1 is Top 25
                // when the empty entry comes first.
                foreach (jsonFilter filter in Items[0].filterart)
                {
                    beschluesseArt.Add(new ListBoxHelper.ListBoxEntry { Value = filter.value, Text = filter.bez });
                    if (filter.value == "")
                        beschluesseArt.Add(new ListBoxHelper.ListBoxEntry { Value = "25", Text = "Top 25" });
                }
                // Counts the leading empty-value year entries so the first real year becomes the
                // start selection; e.g. values ["", "y1", "y2"] give index 1.
                int umkreisIndex = 0;
                bool startafter = false;
                beschluesseYear = new List<ListBoxHelper.ListBoxEntry>();
                foreach (jsonFilter filter in Items[0].filteryear)
                {
                    beschluesseYear.Add(new ListBoxHelper.ListBoxEntry { Value = filter.value, Text = filter.bez });
                    if (!startafter && string.IsNullOrEmpty(filter.value))
                        umkreisIndex++;
                    else
                        startafter = true;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    comboBoxBeschluesseArt = new FilterCombo(AppResourceTexts.lblImmobilienArt, false, false);
                    comboBoxBeschluesseArt.ComboBoxSource = beschluesseArt;
                    comboBoxBeschluesseYear = new FilterCombo(AppResourceTexts.lblYear, false, false);
                    comboBoxBeschluesseYear.ComboBoxSource = beschluesseYear;
                    addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View> { comboBoxBeschluesseArt, comboBoxBeschluesseYear});
                    addActionsGrid();
                    // Set before the handlers are attached, so this assignment triggers no rebind.
                    comboBoxBeschluesseYear.SelectedIndex = umkreisIndex;
                    comboBoxBeschluesseYear.SelectionChanged += rebindBeschluesse;
                    comboBoxBeschluesseArt.SelectionChanged += rebindBeschluesse;
                    // The handlers are subscribed before this assignment, so a selection change it
                    // causes reaches rebindBeschluesse with the year already selected.
                    comboBoxBeschluesseArt.SelectedIndex = 1;
                });
            }
        }

        /// <summary>
        /// Clears Items and re-adds the matching items in list order. An item matches when its
        /// Abteilung equals the chosen type, or the type is "" or "25", and its Datum contains the
        /// year text, or the year is "". Under "25" the loop stops after 25 items; e.g. type "25"
        /// with year "" shows the first 25 items.
        /// </summary>
        private void rebindBeschluesse(object o, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            Items.Clear();
            int maxlines = int.MaxValue;
            if ((string)comboBoxBeschluesseArt.SelectedItem.Value=="25")
            {
                maxlines = 25;
            }
            if (comboBoxBeschluesseYear.SelectedIndex >= 0 && comboBoxBeschluesseArt.SelectedIndex >= 0)
            {
                var art = (string)comboBoxBeschluesseArt.SelectedItem.Value;
                var year = (string)comboBoxBeschluesseYear.SelectedItem.Value;
                foreach (BeschluesseSolnorenItem item in beschluesseListItems.Where(x => (x.Abteilung == art || art == "" || art == "25") && (x.Datum.Contains(year) || year=="")))
                {
                    Items.Add(item);
                    maxlines--;
                    if (maxlines <= 0)
                        break;           
                }
            }
            // RebindListSource is called after the refill only while a search is active.
            if (IsSearchActive)
                RebindListSource();

            // The map bar button is removed after every rebind.
            OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
        }
    }
}
