/*
 * Loads property offers in one request, turns them into list items and builds two filter dropdowns
 * from the categories and types in the response. It then narrows the shown list whenever either
 * selection changes. loadListData fills immobilienList and the dropdown sources, then, on the main
 * thread, creates the dropdowns and sets their indexes. Setting the indexes raises
 * SelectionChanged, which runs rebindImmobilien for the first filtered view. rebindImmobilien
 * refills Items and shows or hides the map button. getOnMapClickData turns the listed items that
 * have coordinates into map pins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.ComboBox;
using Xamarin.Essentials;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class immobilienListView : MasterListView
    {
        #region Fields

        private FilterCombo comboBoxArt;
        private FilterCombo comboBoxTyp;

        /// <summary>
        /// Stays null until loadListData receives a non-empty result. rebindImmobilien reads it
        /// only once both dropdowns have a selection, and those are set only after the list is
        /// built.
        /// </summary>
        private List<immobilieListItem> immobilienList = null;

        private List<ListBoxHelper.ListBoxEntry> immoArt;
        private List<ListBoxHelper.ListBoxEntry> immoTyp;

        #endregion

        #region Constructor

        public immobilienListView() : base(true, false)
        { }

		#endregion

        #region Support methodes

        /// <summary>
		/// Gibt die Zugehörige Funktion zum Holen der Detailliierten Daten eines List Eintrages der Liste
		/// </summary>
        protected override Gem2GoFunktion ItemTappedFunction() =>
            Gem2GoFunktion.GetImmobilieDetailList;

        private void rebindImmobilien(object o, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            bool hasMap = false;
            Items.Clear();

            // A negative index means nothing is chosen in that dropdown; the list then stays empty
            // and the map is hidden.
            if (comboBoxTyp.SelectedIndex >= 0 && comboBoxArt.SelectedIndex >= 0)
            {
                // The category must match exactly, while a type value of 0 matches every type. For
                // example, category 3 with type 0 lists every offer of category 3.
                foreach (immobilieListItem item in immobilienList.Where(x => x.ArtTypId == (int)comboBoxArt.SelectedItem.Value && (x.TypTypId == (int)comboBoxTyp.SelectedItem.Value || (int)comboBoxTyp.SelectedItem.Value == 0)))
                {
                    Items.Add(item);
                    // The map is offered as soon as at least one listed item has both coordinates;
                    // NaN marks a missing one.
                    hasMap |= !double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude);
                }
            }

            // While a search is active, the list source is rebound as well, so the new items also
            // show there.
            if (this.IsSearchActive)
            {
                RebindListSource(false);
            }

            this.OnShowMap(hasMap);

            if (hasMap)
            {
                this.OnBarButtons(MainPage.BarButtons.ButtonMap, true);
            }
            else
            {
                this.OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
            }
        }

        #endregion

        #region Implemented abstract methodes

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // .Result blocks until the request finishes, and only the first element of the
            // response is used.
            var result = connection.getDataList<jsonImmobilien>(data.Funktion.ToString()).Result;

            if (result != null && result.Count > 0)
            {
                this.addActionBarItem(ActionType.ListAndMap);
                this.immobilienList = new List<immobilieListItem>();
                foreach (jsonImmobilieListItem item in result[0].immobilien)
                {
                    immobilieListItem obj = new immobilieListItem();
                    obj.loadFromJson(connection.Gnr, true, item);
                    obj.loadTypen(result[0]);
                    this.immobilienList.Add(obj);
                }

                this.immoArt = new List<ListBoxHelper.ListBoxEntry>();
                // selIndex counts the categories before the first one that has at least one offer.
                // For example, with categories A (no offers), B and C, selId becomes B's id and
                // selIndex is 1; counting stops once selId is set.
                int selId = 0; int selIndex = 0;

                foreach (jsonImmobilieFilterart item in result[0].filterart)
                {
                    this.immoArt.Add(new ListBoxHelper.ListBoxEntry { Value = item.typid, Text = item.bez });
                    if (selId <= 0 && this.immobilienList.Any(c => c.ArtTypId.Equals(item.typid)))
                    {
                        selId = item.typid;
                    }
                    else if (selId <= 0) selIndex++;
                }

                this.immoTyp = new List<ListBoxHelper.ListBoxEntry>();
                // This entry with value 0 sits at index 0, and the value-0 check in
                // rebindImmobilien treats it as matching every type.
                this.immoTyp.Add(new ListBoxHelper.ListBoxEntry { Value = 0, Text = AppResourceTexts.lblAlle });
                foreach (jsonImmobilieFiltertyp item in result[0].filtertyp)
                {
                    this.immoTyp.Add(new ListBoxHelper.ListBoxEntry { Value = item.typid, Text = item.bez });
                }

                // The dropdowns are views, so they are created and wired on the main thread.
                Device.BeginInvokeOnMainThread(() => {
                    this.comboBoxArt = new FilterCombo(AppResourceTexts.lblImmobilienArt);
                    this.comboBoxArt.ComboBoxSource = this.immoArt;
                    this.comboBoxArt.SelectionChanged += (s, e) => { rebindImmobilien(s, e); };
                    this.comboBoxTyp = new FilterCombo(AppResourceTexts.lblImmobilienTyp);
                    this.comboBoxTyp.ComboBoxSource = this.immoTyp;
                    this.comboBoxTyp.SelectionChanged += (s, e) => { rebindImmobilien(s, e); };
                    this.addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { comboBoxArt, comboBoxTyp });
                    this.addActionsGrid(false);

                    // Each assignment raises SelectionChanged; the list is filled once both
                    // indexes are set.
                    this.comboBoxArt.SelectedIndex = selIndex; // Ensure first combobox filter is set
                    this.comboBoxTyp.SelectedIndex = 0; // Ensure second combobox filter is set
                });
            }
        }

        public override mapViewData getOnMapClickData()
        {
            mapViewData result = new mapViewData();
            result.Pins = new List<mapViewDataPin>();

            // Only items without NaN coordinates become pins, and each pin opens the same detail
            // function as tapping the list entry.
            foreach (immobilieListItem item in this.CurrentListItems)
            {
                if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                {
                    result.Pins.Add(new mapViewDataPin { Latitude = item.Latitude, Longitude = item.Longitude, PinTitle = item.Title, ClickActionData = new LoadContentEventArgs { TargetFunktion = Gem2GoFunktion.GetImmobilieDetailList, SourceItemData = item, Target = LoadContentEventArgs.SwitchTarget.GenericView } });
                }
            }

            return result;
        }

        #endregion
    }
}
