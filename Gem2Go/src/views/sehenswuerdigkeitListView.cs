/*
 * Shows a server-fetched list of sights for one tile, optionally with a municipality filter
 * dropdown, and supplies map pins for the entries currently listed; a second class is a simple row
 * item for settings-style lists. loadListData downloads the whole list on the calling thread and
 * decides whether a filter is needed. It then fills Items on the main thread, either once or
 * through the dropdown's selection handler, which also stores the chosen municipality.
 * getOnMapClickData reads whatever Items holds at that moment, so the pins follow the active
 * filter.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using static zentero.data.sql.userSetting;
using Gem2Go.views;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views
{
    public class sehenswuerdigkeitListView : MasterListView
    {
        /// <summary>
        /// Created only when the downloaded list spans more than one municipality; otherwise it
        /// stays null.
        /// </summary>
        private FilterCombo comboSehenswuerdigkeitFilter;

        public sehenswuerdigkeitListView() : base(true, false)
        {
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        /// <summary>
        /// Tapping an entry requests the sight detail function.
        /// </summary>
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.sehenswuerdigkeitDetail;
        }

        /// <summary>
        /// Blocks on Result until the download finishes, so the caller's thread waits; a null
        /// response leaves the view unchanged, with no action bar item and no entries.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<jsonSehenswuerdigkeitListItem> sehenswuerdigkeitlist = connection.getDataList<jsonSehenswuerdigkeitListItem>(
                data.Funktion.ToString(),
                new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()))
            .Result;

            if (sehenswuerdigkeitlist != null)
            {
                // The list/map toggle is added before the filter decision, so both the plain and
                // the filtered layout get it.
                addActionBarItem(MasterListView.ActionType.ListAndMap, null, null, null);


                // preperation data for filter/search data

                List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                // Values of zero or below mean no preselection; it stays 0 whenever no filter is
                // built.
                int lastUsedGnr = 0;
                // Prepare Filter List if neccesary

                if (App.IsShell(connection.Gnr))
                {
                    if (sehenswuerdigkeitlist != null && sehenswuerdigkeitlist.Count > 0)
                    {
                        // Example: items with municipality numbers 101, 101 and 202 form two
                        // groups, so a filter is offered; if every item is 101 there is one group
                        // and the plain list is shown.
                        var filterList = sehenswuerdigkeitlist.GroupBy(x => new j<int>(x.onrGnrAsInt));

                        if (FavoritenView.gemeinden != null)
                        {
                            if (filterList != null && filterList.Count() > 1)
                            {
                                // Keeps only municipalities from FavoritenView.gemeinden that own
                                // at least one sight, sorted by name for the dropdown.
                                List<gemeindeListItem> gmd = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                                if (gmd != null && gmd.Any())
                                {
                                    // Reads the saved filter choice; when none is stored it falls
                                    // back to the last remembered municipality setting, and to -1
                                    // when neither exists.
                                    lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, SettingType.SehenswuerdigkeitGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, SettingType.LetzeTorreviaGemeindeId, -1));
                                    gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                                    foreach (gemeindeListItem gemeinde in gmd)
                                    {
                                        if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                        {
                                            gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // UI changes run on the main thread; the lambda captures gmdFilter, lastUsedGnr
                // and the downloaded list.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (gmdFilter == null)
                    {
                        // no filterData -> normal list
                        addActionsGrid(false);
                        // Set when any entry has both coordinates, so the map is offered only if
                        // at least one pin can be drawn.
                        bool hasPositionData = false;
                        foreach (jsonSehenswuerdigkeitListItem item in sehenswuerdigkeitlist)
                        {
                            sehenswuerdigkeitItem i = new sehenswuerdigkeitItem();
                            i.loadFromJson(connection.Gnr, true, item);
                            SetGemeindename(gmdFilter, i);
                            Items.Add(i);
                            if (!double.IsNaN(i.Latitude) && !double.IsNaN(i.Longitude))
                            {
                                hasPositionData = true;
                            }
                        }
                        OnShowMap(hasPositionData);
                    }
                    else
                    {
                        // with filter dropdown

                        comboSehenswuerdigkeitFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                        comboSehenswuerdigkeitFilter.ComboBoxSource = gmdFilter;

                        addActionBarItem(MasterListView.ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { comboSehenswuerdigkeitFilter });
                        addActionsGrid(false);
                        // Rebuilds Items from the full downloaded list on every change, so
                        // filtering never needs another request.
                        comboSehenswuerdigkeitFilter.SelectionChanged += delegate (System.Object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
                        {
                            List<int> selGnrs = comboSehenswuerdigkeitFilter.SelectedItems;
                            // Only the first selected municipality number is stored; a null
                            // selection stores 0, which gives no preselection next time.
                            SqlDatabase.setSetting<int>(connection.Gnr, SettingType.SehenswuerdigkeitGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);

                            Items.Clear();
                            bool hasPositionData = false;
                            // A null selection shows every sight; otherwise only sights whose
                            // municipality number is selected. Example: selection [202] over items
                            // 101, 101, 202 leaves one entry.
                            foreach (jsonSehenswuerdigkeitListItem item in sehenswuerdigkeitlist.Where(w => selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt)))
                            {
                                sehenswuerdigkeitItem i = new sehenswuerdigkeitItem();
                                i.loadFromJson(connection.Gnr, true, item);
                                SetGemeindename(gmdFilter, i);
                                Items.Add(i);
                                if (!double.IsNaN(i.Latitude) && !double.IsNaN(i.Longitude))
                                {
                                    hasPositionData = true;
                                }
                            }
                            OnShowMap(hasPositionData);
                            // The map bar button is added or removed to match whether the filtered
                            // entries have coordinates.
                            if (hasPositionData)
                            {
                                OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                            }
                            else
                            {
                                OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                            }
                        };

                        ListBoxHelper.ListBoxEntry selectedEntry = null;
                        // Preselects only a positive stored number that is still offered; if 202
                        // was stored but the dropdown now lists only 101, no entry is selected.
                        if (lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                        {
                            selectedEntry = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                        }
                        if (selectedEntry != null)
                        {
                            // Selects the stored municipality by its position in the dropdown
                            // source.
                            comboSehenswuerdigkeitFilter.SelectedIndices = new List<int>() { comboSehenswuerdigkeitFilter.ComboBoxSource.IndexOf(selectedEntry) };
                        }
                        else
                        {
                            // fire selection changed event to trigger data loading
                            comboSehenswuerdigkeitFilter.OnSelectionChange(this, null);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Builds one pin per current entry with both coordinates; entries missing either are
        /// skipped, so the pin list can be empty. Each pin's click opens the sight detail in the
        /// generic view, with the entry itself as source data.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData data = new mapViewData();
            data.Pins = new List<mapViewDataPin>();
            foreach (sehenswuerdigkeitItem item in Items)
            {
                if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                {
                    data.Pins.Add(new mapViewDataPin()
                    {
                        Latitude = item.Latitude,
                        Longitude = item.Longitude,
                        PinTitle = item.Title,
                        PinFoto = item.foto,
                        PinIcon = item.MapIcon,
                        PinIconDesc = item.MapIconDesc,
                        ClickInfo = item.kurztext,
                        ClickActionData = new LoadContentEventArgs() { TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.sehenswuerdigkeitDetail, SourceItemData = item, Target = LoadContentEventArgs.SwitchTarget.GenericView }
                    });
                }
            }
            return data;
        }
    }
    /// <summary>
    /// Row item carrying a title and either a FontAwesome glyph or an image; it has no JSON form.
    /// </summary>
    public class SettingsListItem : zentero.data.sql.itemBase
    {
        string _name;
        string _FontAweSomeImage;
        /// <summary>
        /// The glyph font uses the light style until set otherwise.
        /// </summary>
        TextLabel.FontStyle _CustomFont = TextLabel.FontStyle.FontAwesomeLight;
        string _image;
        public SettingsListItem()
              : base()
        {
        }
        public string Title
        {
            get { return _name; }
            set { _name = value; }
        }

        public string FontAweSomeImage
        {
            get { return _FontAweSomeImage; }
            set { _FontAweSomeImage = value; }
        }
        /// <summary>
        /// This flag and the next are always opposite, so a layout can show the glyph when one is
        /// set and the image otherwise.
        /// </summary>
        public bool FontAweSomeImageVisible
        {
            get { return !string.IsNullOrEmpty(_FontAweSomeImage); }
        }
        public bool NotFontAweSomeImageVisible
        {
            get { return string.IsNullOrEmpty(_FontAweSomeImage); }
        }
        public TextLabel.FontStyle CustomFont
        {
            get { return _CustomFont; }
            set { _CustomFont = value; }
        }
        public string Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Always red, whatever the item holds.
        /// </summary>
        public Color Farbe
        {
            get
            {
                return Color.Red;
            }
        }
        public EventArgs ea { get; set; }

        protected override string getTitle()
        {
            return _name;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        /// <summary>
        /// Returns the glyph text, not Image, so the base class sees null or empty when only an
        /// image is set.
        /// </summary>
        protected override string getImage()
        {
            return this._FontAweSomeImage;
        }

        /// <summary>
        /// Always reports that nothing was loaded.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            return false;
        }
        /// <summary>
        /// Registers a one-way bindable property under the name "Farbe" with an empty default.
        /// </summary>
        public static BindableProperty ColorProperty = BindableProperty.Create(
                "Farbe",
                typeof(string),
                typeof(SettingsListItem),
                "",
                defaultBindingMode: BindingMode.OneWay
        );
    }
}
