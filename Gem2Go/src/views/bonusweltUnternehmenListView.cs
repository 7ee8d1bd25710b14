/*
 * Loads the bonus businesses for one tile from the server once, builds the filter panel from that
 * data, and then rebuilds the visible list from memory each time a filter changes. loadListData
 * blocks on the download, derives the municipality and industry choices and reads favourites and
 * the GPS position. It then moves to the main thread to create the controls and hook their events.
 * Each handler writes its own field (selGnrs, selFilterValBranchen, umkreis, onlyFavoriten) and
 * calls ReloadItems. ReloadItems runs FilteredList over the cached gelbeseitelist, refills Items
 * and switches the map button. getOnMapClickData turns whatever Items currently holds into map
 * pins.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using static zentero.data.sql.userSetting;
using ListBoxHelper;
using MvvmHelpers;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class bonusweltUnternehmenListView : MasterListView
    {
        /// <summary>
        /// Stays null in kiosk mode or without location permission; while null, FilteredList skips
        /// the radius test and ReloadItems adds no distance text.
        /// </summary>
        App.GpsLocation gpsLocation = null;

        FilterCombo comboGsFilter;
        /// <summary>
        /// Selected municipality numbers; null means no municipality restriction in FilteredList.
        /// </summary>
        List<int> selGnrs = null;

        /// <summary>
        /// Starts at -1 until the slider reports a value, and is passed unchanged to
        /// gpsTools.InRange.
        /// </summary>
        int umkreis = -1;
        FilterUmkreisSlider filterUmkreisSlider;

        bool onlyFavoriten;

        FilterCombo comboGSBranchenFilter;
        /// <summary>
        /// Selected industry ids; null means no restriction, and a 0 in the list also admits
        /// businesses that have no industry at all.
        /// </summary>
        List<int> selFilterValBranchen = null;

        PushSwitch swNurFavoriten;

        Grid gridFavoriten;

        /// <summary>
        /// Full server result, kept so filter changes can re-filter locally without another
        /// request.
        /// </summary>
        List<jsonGelbeSeiteListItem> gelbeseitelist;
        /// <summary>
        /// Favourites snapshot read once per load; FilteredList and ReloadItems both match against
        /// it by the pair of onrAsInt and onrGnrAsInt.
        /// </summary>
        List<zentero.data.sql.favoritObjektItem> favObj;
        

        View vFilterFavoriten;
        /// <summary>
        /// Only built when the data spans more than one municipality that FavoritenView.gemeinden
        /// knows; otherwise no municipality combo is shown.
        /// </summary>
        List<ListBoxHelper.ListBoxEntry> gmdFilter;

        public bonusweltUnternehmenListView() : base(true, false)
        {
        }

        protected override bool ListHasSubtitle() { return false; }
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() { return Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail; }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            Gem2GoHttpConnection.Gem2GoFunktion fkt = ItemTappedFunction();
            if (e is ItemTappedEventArgs iargs && iargs.Item is gelbeseiteItem sni)
            {
                fkt = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail;
            }
            // Only tap events navigate. The tapped item is cast to itemBase, so Items must hold
            // itemBase objects, and the tile id from _loaderData is passed on with it.
            if (e is ItemTappedEventArgs iargs2)
            {
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView
                    ,
                    TargetFunktion = fkt
                    ,
                    KachelId = _loaderData.KachelId
                    ,
                    SourceItemData = (itemBase)iargs2.Item
                });
            }
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<KeyValuePair<string, string>> additionalRestParams = new List<KeyValuePair<string, string>>();
            additionalRestParams.Add(new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()));
            additionalRestParams.Add(new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()));

            // The position is only read when KioskGnr is 0 and the location permission check
            // passes; everything GPS-related below keys off whether gpsLocation ended up set.
            if ((App.KioskGnr == 0) && App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, false, null))
            {
                gpsLocation = App.GetGpsLocation(false);
            }

            // .Result blocks this call until the download finishes, which is why all control
            // creation further down is marshalled to the main thread.
            gelbeseitelist = connection.getDataList<jsonGelbeSeiteListItem>(data.Funktion.ToString(), additionalRestParams.ToArray()).Result;

            // A null result leaves the view without action bar items, filters or list entries.
            if (gelbeseitelist != null)
            {
                addActionBarItem(ActionType.ListAndMap);

                favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                int lastUsedGnr = 0;


                // Gemeinde Filter
                if (gelbeseitelist != null && gelbeseitelist.Count > 0)
                {
                    // Groups entries by municipality number, so the number of groups equals the
                    // number of distinct municipalities in the data.
                    var filterList = gelbeseitelist.GroupBy(x => new { x.onrGnrAsInt }).ToList();
                    // With entries from municipalities 101 and 102 there are two groups and a
                    // combo is offered; if every entry is from 101 there is only one group, and no
                    // municipality filter is built.
                    if ((FavoritenView.gemeinden != null) && (filterList != null) && (filterList.Count() > 1))
                    {
                        // Keeps only known municipalities that actually occur in the data, sorted
                        // by name for the combo.
                        var liGmd = FavoritenView.gemeinden.Where(w => filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if ((liGmd != null) && liGmd.Any())
                        {
                            // Prefers the last municipality chosen in this filter, falls back to
                            // the GemeindeDirekt setting, and finally to -1, which never matches a
                            // real entry below.
                            lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, SettingType.LetzteGemeindeFilter, SqlDatabase.getSetting<int>(connection.Gnr, SettingType.GemeindeDirekt, -1));
                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in liGmd)
                            {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry
                                    {
                                        Value = gemeinde.Gnr
                                        ,
                                        Text = gemeinde.Name
                                    });
                                }

                            }

                        }
                    }
                }

                // Kategorie Filter
                List<ListBoxHelper.ListBoxEntry> katFilter = null;
                if (gelbeseitelist != null && gelbeseitelist.Count > 0)
                {
                    // Flattens every business's industry tags and groups them by id and name, so
                    // each industry appears once; two businesses tagged 5 "Bakery" yield a single
                    // entry, and entries are sorted by name.
                    var liBranchen = gelbeseitelist.Where(w => w.branchenfilter != null).SelectMany(s => s.branchenfilter).GroupBy(x => new { x.id, x.bez }).OrderBy(o => o.Key.bez).ToList();
                    if (liBranchen != null && liBranchen.Count() > 0)
                    {
                        katFilter = new List<ListBoxHelper.ListBoxEntry>();
                        foreach (var bra in liBranchen)
                        {
                            katFilter.Add(new ListBoxHelper.ListBoxEntry
                            {
                                Value = bra.Key.id
                                ,
                                Text = bra.Key.bez
                            });
                        }

                    }

                    // The radius slider is only offered when a position is known and at least one
                    // business has a latitude.
                    if (gpsLocation != null)
                    {
                        if (gelbeseitelist.Any(a => !double.IsNaN(a.latitude)))
                        {
                            // Umkreis Slider
                            filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                        }
                    }

                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    List<View> liFilters = new List<View>();

                    var selvals = new List<TerminFilter.FilterButton>();
                    // Value 0 means favourites only and -1 means all; the last button (all) is
                    // passed below as the initial selection, matching onlyFavoriten = false.
                    selvals.Add(new TerminFilter.FilterButton(AppResourceTexts.lblBonusFilterFavoriten, 0, true, (Device.RuntimePlatform == Device.iOS) ? (int)(30 * LayoutSettings.reduzeFaktor) : int.MinValue, false));
                    selvals.Add(new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter, -1, true, (Device.RuntimePlatform == Device.iOS) ? (int)(30 * LayoutSettings.reduzeFaktor) : int.MinValue, false));
                    onlyFavoriten = false;

                    TerminFilter terminFilter = new TerminFilter();
                    terminFilter.FilterChanged += (s, e) =>
                    {
                        // Any value other than 0 shows all businesses again.
                        onlyFavoriten = ((int)((TerminFilter.FilterButton)e.SelectedItem).Value == 0);

                        ReloadItems(connection.Gnr);

                    };
                    terminFilter.GetTerminFilterNew(selvals, out vFilterFavoriten, selvals.LastOrDefault().Value);

                    // The favourites toggle is always the first entry in the filter panel.
                    liFilters.Add(vFilterFavoriten);

                    if (gmdFilter != null)
                    {
                        comboGsFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, suppress0entries: true,
                        comboTextNoSelection: AppResourceTexts.lblKeineAuswahl);

                        comboGsFilter.ComboBoxSource = gmdFilter;

                       
                        liFilters.Add(comboGsFilter);
                    }


                    if (katFilter != null)
                    {
                        comboGSBranchenFilter = new FilterCombo(AppResourceTexts.lblBranche, false, suppress0entries: true, comboTextNoSelection: AppResourceTexts.lblKeineAuswahl);
                        comboGSBranchenFilter.ComboBoxSource = katFilter;

                        liFilters.Add(comboGSBranchenFilter);
                    }

                    if (filterUmkreisSlider != null)
                    {
                        liFilters.Add(filterUmkreisSlider);
                    }

                    if (liFilters.Any())
                    {
                        addActionBarItem(MasterListView.ActionType.Filter, null, AppResourceTexts.lblFilter, liFilters);
                        addActionBarItem(MasterListView.ActionType.GutscheinScannen);
                        addActionBarItem(MasterListView.ActionType.BonusWeltInfo);
                        addActionsGrid();


                        if (comboGsFilter != null)
                        {
                            // Stores the selection, persists its first municipality (0 when
                            // nothing is selected) so the next load can restore it, and refreshes
                            // the list.
                            comboGsFilter.SelectionChanged += (s, e) =>
                            {
                                selGnrs = comboGsFilter.SelectedItems;
                                SqlDatabase.setSetting(connection.Gnr, SettingType.LetzteGemeindeFilter, (selGnrs != null) ? selGnrs.FirstOrDefault() : 0);
                                ReloadItems(connection.Gnr);
                            };
                            // The handler is attached before the stored selection is restored, so
                            // any SelectionChanged raised by the restore already updates selGnrs
                            // and reloads.
                            ListBoxEntry ble = null;
                            if (lastUsedGnr > 0)
                            {
                                // A stored number is only restored if that municipality is still
                                // among the combo entries; otherwise the combo starts without a
                                // selection.
                                if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                                {
                                    ble = gmdFilter.Where(x => (int)x.Value == lastUsedGnr).FirstOrDefault();
                                }
                            }

                            if (ble != null)
                            {
                                // The entry is converted to its position in ComboBoxSource,
                                // because the combo is driven by indices rather than values.
                                comboGsFilter.SelectedIndices = new List<int>() { comboGsFilter.ComboBoxSource.IndexOf(ble) };
                            }
                            else
                            {
                                comboGsFilter.OnSelectionChange(this, null);
                            }
                        }

                        if (comboGSBranchenFilter != null)
                        {
                            comboGSBranchenFilter.SelectionChanged += (s, e) =>
                            {
                                selFilterValBranchen = comboGSBranchenFilter.SelectedItems;
                                ReloadItems(connection.Gnr);
                            };
                            comboGSBranchenFilter.SelectedIndices = selFilterValBranchen?.Select(v => comboGSBranchenFilter.ComboBoxSource.FindIndex(f => (int)f.Value == v)).ToList();
                            // The list is filled directly here only when no industry value is set
                            // and neither a municipality combo nor a slider exists; otherwise the
                            // first fill is left to those controls' events.
                            if ((selFilterValBranchen == null) && (comboGsFilter == null) && (filterUmkreisSlider == null))
                            {
                                ReloadItems(connection.Gnr);
                            }
                        }

                        if (filterUmkreisSlider != null)
                        {
                            filterUmkreisSlider.SelectionChanged += (s, e) =>
                            {
                                // Stores the new radius; FilteredList reads it on the next
                                // ReloadItems.
                                umkreis = e.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }

                        if (swNurFavoriten != null)
                        {
                            swNurFavoriten.OnSwitchStatusChanged += (s, e) =>
                            {
                                onlyFavoriten = e.NewState;
                                ReloadItems(connection.Gnr);
                            };
                        }

                    }
                    else
                    {
                        addActionBarItem(MasterListView.ActionType.GutscheinScannen);
                        addActionBarItem(MasterListView.ActionType.BonusWeltInfo);
                        addActionsGrid();
                        ReloadItems(connection.Gnr);
                    }
                });
            }
        }

        /// <summary>
        /// Builds the pins from the currently filtered Items, so the map always shows the same set
        /// as the list.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData mvd = new mapViewData();
            List<mapViewDataPin> liMapPins = new List<mapViewDataPin>();
            // The foreach casts every entry to gelbeseiteItem, which holds because ReloadItems
            // only adds that type.
            foreach (gelbeseiteItem cel in this.Items)
            {
                // Businesses without both coordinates get no pin.
                if (!double.IsNaN(cel.Latitude) && !double.IsNaN(cel.Longitude))
                {
                    liMapPins.Add(new mapViewDataPin
                    {
                        Latitude = cel.Latitude
                        ,
                        Longitude = cel.Longitude
                        ,
                        PinTitle = cel.Title
                        ,
                        PinFoto = cel.Foto
                        ,
                        PinIcon = cel.MapIcon
                        ,
                        PinIconDesc =
                        cel.MapIconDesc
                        ,
                        ClickInfo = cel.Text
                        ,
                        ClickActionData = new LoadContentEventArgs
                        {
                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail
                            ,
                            SourceItemData = cel
                            ,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }

            }

            mvd.Pins = liMapPins;


            return mvd;
        }

        /// <summary>
        /// Returns a deferred query, so the filter fields are read when ReloadItems enumerates it,
        /// not when this method is called. Example: selGnrs {101}, onlyFavoriten false and
        /// selFilterValBranchen {0, 5} keep the businesses of municipality 101 that have either no
        /// industry or industry 5, then apply the radius test if a position exists.
        /// </summary>
        IEnumerable<jsonGelbeSeiteListItem> FilteredList(List<jsonGelbeSeiteListItem> gsList)
        {
            return gsList.Where(w =>
                // gemeinde filter
                ((selGnrs == null) || (selGnrs.Any(a => a == w.onrGnrAsInt)))
                && (!onlyFavoriten || (onlyFavoriten && (favObj != null && favObj.Any(a => a.onrAsInt == w.onrAsInt && a.onrGnrAsInt == w.onrGnrAsInt))))
                // branchen filter
                && ((selFilterValBranchen == null)
                        || (selFilterValBranchen.Any(a => a == 0) && ((w.branchenfilter == null) || (!w.branchenfilter.Any())))
                        || ((w.branchenfilter != null) && (w.branchenfilter.Any(a => selFilterValBranchen.Any(x => x == a.id))))
                )
                // umkreis filter
                && ((gpsLocation == null) || (gpsLocation != null && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.latitude, w.longitude, umkreis)))
            )
            .OrderByDescending(o => (favObj != null && favObj.Any(a => a.onrAsInt == o.onrAsInt && a.onrGnrAsInt == o.onrGnrAsInt)))
            .ThenBy(t => t.bez);
        }

        /// <summary>
        /// Rebuilds Items from scratch with the current filter state, then shows or removes the map
        /// depending on whether any result has coordinates.
        /// </summary>
        void ReloadItems(int gnr)
        {
            Items.Clear();

            bool showmap = false;

            if (gelbeseitelist != null)
            {
                foreach (jsonGelbeSeiteListItem cel in FilteredList(gelbeseitelist))
                {
                    gelbeseiteItem sni = new gelbeseiteItem();

                    // The JSON entry is converted into the list item that the list, the map and
                    // the tap handling use.
                    sni.loadFromJson(gnr, true, cel);

                    if ((gpsLocation != null) && (!double.IsNaN(sni.Latitude)) && (!double.IsNaN(sni.Longitude)))
                    {
                        // Distance is formatted with one decimal in the current culture, so 3.456
                        // becomes "~3.5km" after the lblDistance prefix.
                        sni.Distance = String.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, sni.Latitude, sni.Longitude));
                    }

                    sni.IsFavorit = ((favObj != null) && favObj.Any(f => f.onrAsInt == sni.onrAsInt && f.onrGnrAsInt == sni.onrGnrAsInt));

                    // The 3 is only applied when the entry shows neither its subtitle nor its
                    // municipality name.
                    sni.SpacingValue = (sni.SubVisible || sni.GemeindeNameVisible) ? 0 : 3;

                    Items.Add(sni);

                    if ((!double.IsNaN(sni.Latitude)) && (!double.IsNaN(sni.Longitude)))
                    {
                        showmap = true;
                    }

                }

                // OnShowMap and the map bar button are both driven by showmap, so an empty or
                // coordinate-free result hides the map.
                this.OnShowMap(showmap);

                if (showmap)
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
}
