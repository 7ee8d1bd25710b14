/*
 * Builds a list-and-map screen of points of interest, either from a list of poiItem objects
 * already in hand or from categories fetched as JSON from the server. loadListData first works out
 * municipality, topic and distance choices from the data. It then posts the creation of the filter
 * controls and list entries to the main thread, where each control gets a handler that refills
 * Items. The handlers share the fields selFilterVal, selFilterValThema, umkreis and gpsLocation,
 * which FilteredListSql, FilteredListJson and getOnMapClickData all read, so the list and the map
 * pins follow the same selection. The chosen municipality is stored as a user setting and
 * preselected the next time the list is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class poiListView : MasterListView
    {
        #region Init

        /// <summary>
        /// Current position, fetched only when App.KioskGnr is 0, at least one point has a latitude
        /// and location permission is granted. A non-null value switches on the distance check in
        /// both filter methods and in getOnMapClickData; null means no distance check at all.
        /// </summary>
        private App.GpsLocation gpsLocation;

        /// <summary>
        /// Municipality combo, created only when the points span at least two municipality numbers
        /// that also appear in FavoritenView.gemeinden.
        /// </summary>
        private FilterCombo comboPoisFilter;
        /// <summary>
        /// Topic combo, created only when data.ShowAdditionalFilter is set and at least one point
        /// carries topics.
        /// </summary>
        private FilterCombo comboThemaFilter;
        /// <summary>
        /// Municipality numbers picked in comboPoisFilter. Null lets every municipality through;
        /// otherwise a point must carry one of these numbers, so an empty list lets nothing
        /// through.
        /// </summary>
        private List<int> selFilterVal;
        /// <summary>
        /// Selected topic katid; 0 means all topics and equals the value of the first entry in the
        /// topic list.
        /// </summary>
        private int selFilterValThema;

        /// <summary>
        /// Distance slider, built only after a GPS position came back.
        /// </summary>
        private FilterUmkreisSlider filterUmkreisSlider;
        /// <summary>
        /// Radius handed to gpsTools.InRange; stays -1 until the slider raises its first
        /// SelectionChanged.
        /// </summary>
        private int umkreis = -1;

        public poiListView() : base(true, false)
        {
            
        }
        #endregion

        #region Overrides
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            // Taps in a poilist open the category and taps anywhere else open the point's
            // details. After the single-category shortcut in loadListData, Funktion is
            // poikatlist, so taps go straight to details.
            return _loaderData.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.poilist 
                ? Gem2GoHttpConnection.Gem2GoFunktion.poikatlist
                : Gem2GoHttpConnection.Gem2GoFunktion.poiDetail;
        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// There are two paths. When data.ListItems already holds a List&lt;poiItem&gt;, those
        /// points are listed. Otherwise categories are fetched from the server and either
        /// unwrapped, when there is only one, or listed as poiKat entries. Both paths compute their
        /// filter choices first and leave all control and list work to a block posted to the main
        /// thread.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            if (data.ListItems != null && data.ListItems is List<poiItem>)
            {
                var poiItems = (List<poiItem>)data.ListItems;
                if (poiItems != null)
                {
                    //List-Map-Umschaltung anzeigen
                    addActionBarItem(MasterListView.ActionType.ListAndMap, null, null, null);

                    // Each choice list stays null when its filter is not offered; the main-thread
                    // block builds a control only for the non-null ones.
                    List<ListBoxHelper.ListBoxEntry> themenFilter = null;
                    List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                    // 0 means nothing to preselect; it is only replaced when a municipality filter
                    // is actually built.
                    int lastUsedGnr = 0;

                    // An empty point list yields no topic or municipality choices and no GPS
                    // lookup.
                    if (poiItems.Count > 0)
                    {
                        /* Filter Themen */
                        var poisWithThemen = poiItems?.Where(w => w.themen != null)
                            .SelectMany(s => s.themen);

                        // Topics are offered only when the caller asks for additional filters and
                        // some point has them.
                        if (data.ShowAdditionalFilter && poisWithThemen != null && poisWithThemen.Count() > 0)
                        {
                            // Topics are made distinct on katid and bez together and sorted by
                            // bez. For example, points tagged (5, Sport), (5, Sport) and (7,
                            // Kultur) give the entries lblAlle=0, Kultur=7, Sport=5.
                            var distinctThemen = poisWithThemen.GroupBy(x => new { x.katid, x.bez })
                                .OrderBy(o => o.Key.bez);
                            if (distinctThemen != null && distinctThemen.Count() > 0)
                            {
                                themenFilter = new List<ListBoxHelper.ListBoxEntry>
                                {
                                    new ListBoxHelper.ListBoxEntry
                                    {
                                        // The lead entry has value 0, which both filter methods
                                        // read as no topic restriction; a topic whose katid
                                        // converts to 0 would be indistinguishable from it.
                                        Value = 0,
                                        Text = AppResourceTexts.lblAlle
                                    }
                                };
                                foreach (var thema in distinctThemen)
                                {
                                    // katid goes through Convert.ToInt32 here just as in the
                                    // filter methods, so the selected value compares equal to the
                                    // points' topics.
                                    themenFilter.Add(new ListBoxHelper.ListBoxEntry
                                    { 
                                        Value = Convert.ToInt32(thema.Key.katid), 
                                        Text = thema.Key.bez
                                    });
                                }
                            }
                        }
                        /**/
                        
                        /* Filter Gemeinden */
                        var filterList = poiItems?.GroupBy(x => new { x.onrGnrAsInt });

                        // Grouping on onrGnrAsInt gives one group per municipality number. With
                        // fewer than two groups there is nothing to choose between, so no
                        // municipality combo is built.
                        if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1) //nur filtern wenn min. 2 Gemeinden enthalten sind
                        {
                            // Only municipalities from FavoritenView.gemeinden that occur among
                            // the points are offered, ordered by name; a point number with no
                            // matching entry there gets no option.
                            var tmpGemeinden = FavoritenView.gemeinden
                                .Where(w => filterList?.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr)) == true).OrderBy(o => o.Name)
                                .ToList();
                            
                            if (tmpGemeinden != null && tmpGemeinden.Any())
                            {
                                // The remembered choice is the stored poiGemeindeFilterGnr. The
                                // standardGnr setting is passed as its default, and that in turn
                                // defaults to -1.
                                lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.PoiGmdFilter, 
                                    SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.standardGnr, -1));
                                
                                gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                                foreach (var gemeinde in tmpGemeinden)
                                {
                                    if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                    {
                                        gmdFilter.Add(new ListBoxHelper.ListBoxEntry
                                        {
                                            Value = gemeinde.Gnr,
                                            Text = gemeinde.Name
                                        });
                                    }
                                }
                            }
                        }
                        /**/
                        
                        //für Umkreisberechnung GPS suchen
                        if (App.KioskGnr == 0)
                        {
                            //Gibt es überhaupt POIs mit den entsprechenden Koordinaten und wurde Zugriff auf Standort erlaubt?
                            if (poiItems.Any(a => double.IsNaN(a.Latitude) == false)
                                && App.CheckPermission(new[] { App.AppPermission.Location }, false, null) == true)
                            {
                                //GPS-Standort holen
                                gpsLocation = App.GetGpsLocation(false);
                                // The slider is added only when a position came back, so a failed
                                // location lookup leaves the distance filter out entirely.
                                if (gpsLocation != null)
                                {
                                    //Umkreissuche
                                    filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                                }
                            }
                        }
                    }

                    //Übergabe an Main-Thread
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Runs on the UI thread. It collects the filter views and then either
                        // wires up the filters or lists every point as delivered.
                        List<View> filterViews = new List<View>();
                        if (gmdFilter != null)
                        {
                            comboPoisFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                            comboPoisFilter.ComboBoxSource = gmdFilter;
                            filterViews.Add(comboPoisFilter);
                        }

                        if (themenFilter != null)
                        {
                            comboThemaFilter = new FilterCombo(AppResourceTexts.lblThema);
                            comboThemaFilter.ComboBoxSource = themenFilter;
                            filterViews.Add(comboThemaFilter);
                        }

                        if (filterUmkreisSlider != null)
                        {
                            filterViews.Add(filterUmkreisSlider);
                        }

                        // When there is at least one filter, Items are filled only inside the
                        // SelectionChanged handlers below. The first list therefore depends on the
                        // selections made after each handler is attached.
                        if (filterViews.Any())
                        {
                            addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViews);
                            addActionsGrid();

                            if (comboPoisFilter != null)
                            {
                                // The handler is attached before any selection is set, so the
                                // preselection below already fills the list.
                                comboPoisFilter.SelectionChanged += (s, e) => {
                                    selFilterVal = comboPoisFilter.SelectedItems;
                                    // Stores the first selected municipality number, or 0 when
                                    // nothing is selected, so the next build can preselect it.
                                    SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.PoiGmdFilter,
                                        selFilterVal != null && selFilterVal.Any() ? selFilterVal.FirstOrDefault() : 0);
                                    
                                    // Items are cleared first so that repeated filter changes do
                                    // not stack entries. All three handlers refill from the full
                                    // poiItems captured here, combining every current filter
                                    // field.
                                    Items.Clear();
                                    var tmpPois = FilteredListSql(poiItems);
                                    // OnShowMap receives whether at least one listed point has
                                    // both latitude and longitude; a point with either value NaN
                                    // does not count.
                                    var hasCoordinates = false;
                                    foreach (var item in tmpPois)
                                    {
                                        SetGemeindename(gmdFilter, item);
                                        Items.Add(item);
                                        if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                                        {
                                            hasCoordinates = true;
                                        }
                                    }
                                    OnShowMap(hasCoordinates);
                                };
                                ListBoxHelper.ListBoxEntry defaultGemeinde = null;
                                // A remembered number that is no longer among the offered
                                // municipalities is ignored. For example, lastUsedGnr 4 with
                                // options 2 and 7 leaves defaultGemeinde null.
                                if (lastUsedGnr > 0)
                                {
                                    if (gmdFilter.Any(a => (int) a.Value == lastUsedGnr))
                                    {
                                        defaultGemeinde = gmdFilter.FirstOrDefault(x => (int) x.Value == lastUsedGnr);
                                    }
                                }
                                if (defaultGemeinde != null)
                                {
                                    // Preselects the remembered municipality by its position in
                                    // the combo's source list.
                                    comboPoisFilter.SelectedIndices = new List<int> { comboPoisFilter.ComboBoxSource.IndexOf(defaultGemeinde) };
                                }
                                else
                                {
                                    // With no usable remembered municipality, OnSelectionChange is
                                    // called with null event arguments instead of setting a
                                    // selection; the handler above ignores its arguments.
                                    comboPoisFilter.OnSelectionChange(this, null);
                                }
                            }

                            if (comboThemaFilter != null)
                            {
                                comboThemaFilter.SelectionChanged += (s, e) => {
                                    // Value is unboxed straight to int, so topic entries must keep
                                    // the int values assigned when the list was built.
                                    int selValT = (int)comboThemaFilter.SelectedItem.Value;
                                    
                                    selFilterValThema = selValT;
                                    Items.Clear();
                                    var tmpPois = FilteredListSql(poiItems);
                                    var hasCoordinates = false;
                                    foreach (var item in tmpPois)
                                    {
                                        SetGemeindename(gmdFilter, item);
                                        Items.Add(item);
                                        if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                                        {
                                            hasCoordinates = true;
                                        }
                                    }
                                    OnShowMap(hasCoordinates);
                                };
                                // Selecting index 0, the all-topics entry, starts with no topic
                                // restriction and fills the list through the handler.
                                comboThemaFilter.SelectedIndex = 0;
                            }

                            if (filterUmkreisSlider != null)
                            {
                                filterUmkreisSlider.SelectionChanged += (s, e) => {
                                    // e.Value becomes the radius for every later refill, including
                                    // refills triggered by the other two filters.
                                    umkreis = e.Value;
                                    Items.Clear();
                                    var tmpPois = FilteredListSql(poiItems);
                                    var hasCoordinates = false;
                                    foreach (var item in tmpPois)
                                    {
                                        SetGemeindename(gmdFilter, item);
                                        Items.Add(item);
                                        if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                                        {
                                            hasCoordinates = true;
                                        }
                                    }
                                    OnShowMap(hasCoordinates);
                                };
                            }
                        }
                        else
                        {
                            // No filter controls: every point is listed unfiltered. gmdFilter is
                            // null on this path.
                            addActionsGrid();
                            bool hasCoordinates = false;
                            foreach (var item in poiItems)
                            {
                                SetGemeindename(gmdFilter, item);
                                Items.Add(item);
                                if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                                {
                                    hasCoordinates = true;
                                }
                            }
                            OnShowMap(hasCoordinates);
                        }
                    });
                }
            }
            else
            {
                //Poi-Liste via json laden
                var poilist = connection.getDataList<jsonPoiKatListItem>(data.Funktion.ToString(), new[]
                {
                    new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                    new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()),
                    new KeyValuePair<string, string>("typ", data.TypoId > 0 ? data.TypoId.ToString() : data.TypId.ToString()),
                }).Result;
                // The request above blocks through .Result until the response is in; typ carries
                // TypoId when it is positive and TypId otherwise. A null list leaves the screen
                // unchanged.
                if (poilist != null)
                {
                    // Shortcut: when a poikatlist request returns a single category that has
                    // points, the category level is skipped.
                    if (poilist.Count == 1 && poilist[0].pois != null && poilist[0].pois.Any()
                        && data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.poikatlist)
                    {
                        //Direkt bis zu den POIs der einzigen Kategorie
                        jsonPoiKatListItem jsonPoiKat = poilist.FirstOrDefault();
                        // The JSON category is turned into a poiKat so that its pois can be passed
                        // back into loadListData; the recursive call takes the first path when
                        // those pois form a List<poiItem>.
                        var tmpPoiKat = new poiKat();
                        tmpPoiKat.loadFromJson(connection.Gnr, true, jsonPoiKat);
                        // The list caption takes the category's title.
                        data.Capiton = tmpPoiKat.Title;
                        data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.poikatlist;
                        data.ListItems = tmpPoiKat.pois;
                        loadListData(connection, data);
                    }
                    else
                    {
                        //List-Map-Umschaltung anzeigen
                        addActionBarItem(MasterListView.ActionType.ListAndMap, null, null, null);

                        // Points of all categories, flattened. They are used only to derive filter
                        // choices, because the list itself shows whole categories.
                        var poisInKategorien = poilist.Where(w => w.pois != null)
                            .SelectMany(s => s.pois);
                        // As on the local path, each choice list stays null when its filter is not
                        // offered.
                        List<ListBoxHelper.ListBoxEntry> themenFilter = null;
                        List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                        int lastUsedGnr = 0;

                        if (poisInKategorien != null && poisInKategorien.Count() > 0)
                        {
                            /* Filter Themen */
                            var poisWithThemen = poisInKategorien.Where(w => w.themen != null)
                                .SelectMany(s => s.themen);

                            // Topic choices follow the same rules as on the local path: lead entry
                            // 0, distinct on katid and bez, sorted by bez.
                            if (data.ShowAdditionalFilter && poisWithThemen != null && poisWithThemen.Count() > 0)
                            {
                                var distinctThemen = poisWithThemen.GroupBy(x => new { x.katid, x.bez })
                                    .OrderBy(o => o.Key.bez);
                                if (distinctThemen != null && distinctThemen.Count() > 0)
                                {
                                    themenFilter = new List<ListBoxHelper.ListBoxEntry>
                                    {
                                        new ListBoxHelper.ListBoxEntry
                                        {
                                            Value = 0,
                                            Text = AppResourceTexts.lblAlle
                                        }
                                    };
                                    foreach (var thema in distinctThemen)
                                    {
                                        themenFilter.Add(new ListBoxHelper.ListBoxEntry
                                        {
                                            Value = Convert.ToInt32(thema.Key.katid),
                                            Text = thema.Key.bez
                                        });
                                    }
                                }
                            }
                            /**/

                            /* Filter Gemeinden */
                            var filterList = poisInKategorien.GroupBy(x => new { x.gnr });

                            // Same two-municipality rule as the local path, but the numbers come
                            // from each point's gnr field.
                            if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1) //nur filtern wenn min. 2 Gemeinden enthalten sind
                            {
                                var tmpGemeinden = FavoritenView.gemeinden
                                    .Where(w => filterList?.Any(a => a.Key.gnr.Equals(w.Gnr)) == true).OrderBy(o => o.Name)
                                    .ToList();

                                if (tmpGemeinden != null && tmpGemeinden.Any())
                                {
                                    // Same fallback chain as the local path: the stored
                                    // poiGemeindeFilterGnr, then standardGnr, then -1.
                                    lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.PoiGmdFilter,
                                        SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.standardGnr, -1));

                                    gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                                    foreach (var gemeinde in tmpGemeinden)
                                    {
                                        if (filterList.Any(a => a.Key.gnr.Equals(gemeinde.Gnr)))
                                        {
                                            gmdFilter.Add(new ListBoxHelper.ListBoxEntry
                                            {
                                                Value = gemeinde.Gnr,
                                                Text = gemeinde.Name
                                            });
                                        }
                                    }
                                }
                            }
                            /**/

                            //für Umkreisberechnung GPS suchen
                            if (App.KioskGnr == 0)
                            {
                                //Gibt es überhaupt POIs mit den entsprechenden Koordinaten und wurde Zugriff auf Standort erlaubt?
                                if (poisInKategorien.Any(a => double.IsNaN(a.latitude) == false)
                                    && App.CheckPermission(new[] { App.AppPermission.Location }, false, null) == true)
                                {
                                    //GPS-Standort holen
                                    gpsLocation = App.GetGpsLocation(false);
                                    if (gpsLocation != null)
                                    {
                                        //Umkreissuche
                                        filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                                    }
                                }
                            }
                        }

                        //Übergabe an Main-Thread
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // UI-thread part of the server path; it mirrors the local path but
                            // lists poiKat entries built from the JSON categories.
                            List<View> filterViews = new List<View>();
                            if (gmdFilter != null)
                            {
                                comboPoisFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                                comboPoisFilter.ComboBoxSource = gmdFilter;
                                filterViews.Add(comboPoisFilter);
                            }

                            if (themenFilter != null)
                            {
                                comboThemaFilter = new FilterCombo(AppResourceTexts.lblThema);
                                comboThemaFilter.ComboBoxSource = themenFilter;
                                filterViews.Add(comboThemaFilter);
                            }

                            if (filterUmkreisSlider != null)
                            {
                                filterViews.Add(filterUmkreisSlider);
                            }

                            if (filterViews.Any())
                            {
                                addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViews);
                                addActionsGrid();

                                if (comboPoisFilter != null)
                                {
                                    // Attached before the preselection below, so the first
                                    // selection fills the list.
                                    comboPoisFilter.SelectionChanged += (s, e) => { 
                                        selFilterVal = comboPoisFilter.SelectedItems;
                                        SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.PoiGmdFilter,
                                            selFilterVal != null && selFilterVal.Any() ? selFilterVal.FirstOrDefault() : 0);
                                        Items.Clear();

                                        // Filtering keeps or drops whole categories. Each kept
                                        // category is rebuilt as a new poiKat with all of its
                                        // points; only the map pins narrow down to single points.
                                        var tmpPois = FilteredListJson(poilist);
                                        var hasCoordinates = false;
                                        foreach (var item in tmpPois)
                                        {
                                            var tmpItem = new poiKat();
                                            tmpItem.loadFromJson(connection.Gnr, true, item);
                                            SetGemeindename(gmdFilter, tmpItem);
                                            Items.Add(tmpItem);
                                            // A category counts toward the map when any of its
                                            // points has both coordinates.
                                            if (tmpItem.pois != null && tmpItem.pois.Any(n => !double.IsNaN(n.Latitude) && !double.IsNaN(n.Longitude)))
                                            {
                                                hasCoordinates = true;
                                            }
                                        }
                                        OnShowMap(hasCoordinates);
                                    };
                                    ListBoxHelper.ListBoxEntry defaultGemeinde = null;
                                    // A remembered number that is not among the offered
                                    // municipalities leaves nothing preselected.
                                    if (lastUsedGnr > 0)
                                    {
                                        if (gmdFilter.Any(a => (int) a.Value == lastUsedGnr))
                                        {
                                            defaultGemeinde = gmdFilter.FirstOrDefault(x => (int) x.Value == lastUsedGnr);
                                        }
                                    }
                                    if (defaultGemeinde != null)
                                    {
                                        comboPoisFilter.SelectedIndices = new List<int> { comboPoisFilter.ComboBoxSource.IndexOf(defaultGemeinde) };
                                    }
                                    else
                                    {
                                        // The handler ignores its arguments, so calling it with
                                        // null fills the list with the municipality filter unset
                                        // or as last picked.
                                        comboPoisFilter.OnSelectionChange(this, null);
                                    }
                                }

                                if (comboThemaFilter != null)
                                {
                                    comboThemaFilter.SelectionChanged += (s, e) => {
                                        // Unboxed to int; the topic entries hold int values.
                                        int selValT = (int)comboThemaFilter.SelectedItem.Value;

                                        selFilterValThema = selValT;
                                        Items.Clear();
                                        
                                        var tmpPois = FilteredListJson(poilist);
                                        var hasCoordinates = false;
                                        foreach (var item in tmpPois)
                                        {
                                            var tmpItem = new poiKat();
                                            tmpItem.loadFromJson(connection.Gnr, true, item);
                                            Items.Add(tmpItem);
                                            if (tmpItem.pois != null && tmpItem.pois.Any(n => !double.IsNaN(n.Latitude) && !double.IsNaN(n.Longitude)))
                                            {
                                                hasCoordinates = true;
                                            }
                                        }
                                        OnShowMap(hasCoordinates);
                                    };
                                    // Starting on the all-topics entry fills the list with no
                                    // topic restriction.
                                    comboThemaFilter.SelectedIndex = 0;
                                }

                                if (filterUmkreisSlider != null)
                                {
                                    filterUmkreisSlider.SelectionChanged += (s, e) => {
                                        // The new radius also applies to later refills from the
                                        // municipality and topic filters.
                                        umkreis = e.Value;
                                        Items.Clear();

                                        var tmpPois = FilteredListJson(poilist);
                                        var hasCoordinates = false;
                                        foreach (var item in tmpPois)
                                        {
                                            var tmpItem = new poiKat();
                                            tmpItem.loadFromJson(connection.Gnr, true, item);
                                            Items.Add(tmpItem);
                                            if (tmpItem.pois != null && tmpItem.pois.Any(n => !double.IsNaN(n.Latitude) && !double.IsNaN(n.Longitude)))
                                            {
                                                hasCoordinates = true;
                                            }
                                        }
                                        OnShowMap(hasCoordinates);
                                    };
                                }
                            }
                            else
                            {
                                // No filter controls: every fetched category is listed, including
                                // ones whose pois are null.
                                addActionsGrid();
                                var hasCoordinates = false;
                                foreach (var item in poilist)
                                {
                                    var tmpItem = new poiKat();
                                    tmpItem.loadFromJson(connection.Gnr, true, item);
                                    SetGemeindename(gmdFilter, tmpItem);
                                    Items.Add(tmpItem);
                                    if (tmpItem.pois != null && tmpItem.pois.Any(n => !double.IsNaN(n.Latitude) && !double.IsNaN(n.Longitude)))
                                    {
                                        hasCoordinates = true;
                                    }
                                }
                                OnShowMap(hasCoordinates);
                            }
                        });
                    }
                }
            }
        }

        //aktualisierte Sql-Objekt-Liste zurückgeben
        private IEnumerable<poiItem> FilteredListSql(List<poiItem> poiList)
        {
            // Keeps a point only when all three checks pass. Municipality: selFilterVal is null or
            // contains onrGnrAsInt. Distance: there is no gpsLocation, or gpsTools.InRange puts
            // the point within umkreis of it. Topic: 0, or one of the point's topics has that
            // katid. For example, with selFilterVal [3] and topic 5, a point of municipality 3
            // tagged 5 and 9 stays, and a point of municipality 4 is dropped. The result is
            // deferred, so the fields are read when the handlers enumerate it.
            return poiList.Where(w => 
                (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt))
                && ( (gpsLocation == null) //Kein GPS -soll kein Filtering/kein Umkreis statfinden
                    || ( (gpsLocation != null) && (gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.Latitude, w.Longitude, umkreis))) )
                && (selFilterValThema == 0 || (w.themen != null && w.themen.Any(b=> Convert.ToInt32(b.katid) == selFilterValThema) ))
            );
        }
        private IEnumerable<jsonPoiKatListItem> FilteredListJson(List<jsonPoiKatListItem> poiList)
        {
            // Keeps a category when its points pass each check, but each check runs separately, so
            // one point may match the municipality and another the topic or the distance. A
            // category with null pois is always dropped; the short-circuit of the first test keeps
            // the later pois.Any calls from seeing null.
            return poiList.Where(w => 
                (w.pois != null && w.pois.Any(a => selFilterVal == null || selFilterVal.Any(x => x == a.gnr)))
                && ( (gpsLocation == null) //Kein GPS -soll kein Filtering/kein Umkreis statfinden
                    || ( (gpsLocation != null) && (w.pois.Any(n => gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, n.latitude, n.longitude, umkreis)))) )
                && w.pois.Any(a => selFilterValThema == 0 || (a.themen != null && a.themen.Any(b=> Convert.ToInt32(b.katid) == selFilterValThema) ))
            );
        }
        
        /// <summary>
        /// Builds the map pins from what Items currently holds and picks the element type from the
        /// first entry only, casting the rest the same way. It applies the three filters again to
        /// each point, which for category lists narrows each kept category down to its matching
        /// points. An empty Items gives an empty, non-null Pins list.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData ret = new mapViewData();
            ret.Pins = new List<mapViewDataPin>();

            // Point list: each listed point that passes the filters becomes a candidate pin.
            if (Items.Count > 0 && Items[0].GetType() == typeof(poiItem))
            {
                foreach (var item in Items.Select(x => (poiItem)x)
                    .Where(
                        w => (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt))
                                && (selFilterValThema == 0 || (w.themen != null && w.themen.Any(b=> Convert.ToInt32(b.katid) == selFilterValThema) ))
                                    && (gpsLocation == null || gpsLocation != null && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.Latitude, w.Longitude, umkreis))
                    ))
                {
                    // Points missing either coordinate get no pin.
                    if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                    {
                        // A pin's click action opens that point's details in the generic view,
                        // with the point as source data.
                        ret.Pins.Add(new mapViewDataPin
                        {
                            Latitude = item.Latitude,
                            Longitude = item.Longitude,
                            PinTitle = item.Title,
                            PinFoto = item.foto,
                            PinIcon = item.mapIcon,
                            PinIconDesc = item.mapIconDesc,
                            ClickInfo = item.text,
                            ClickActionData = new LoadContentEventArgs
                            {
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                                SourceItemData = item,
                                Target = LoadContentEventArgs.SwitchTarget.GenericView
                            }
                        });
                    }
                }
            }
            else if (Items.Count > 0 && Items[0].GetType() == typeof(poiKat))
            {
                // Category list: categories with null pois are skipped, and each remaining
                // category yields only its points that pass the three filters.
                foreach (var poiKat in Items.Select(x => (poiKat)x)
                    .Where(w => w.pois != null)
                    .Select(
                        item => item.pois.Where(
                            w => (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt))
                                 && (selFilterValThema == 0 || (w.themen != null && w.themen.Any(b=> Convert.ToInt32(b.katid) == selFilterValThema) ))
                                 && (gpsLocation == null || gpsLocation != null && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.Latitude, w.Longitude, umkreis))
                        )
                    ))
                {
                    foreach (var item in poiKat)
                    {
                        // As for single points, a pin needs both latitude and longitude.
                        if (!double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
                        {
                            ret.Pins.Add(new mapViewDataPin
                            {
                                Latitude = item.Latitude,
                                Longitude = item.Longitude,
                                PinTitle = item.Title,
                                PinFoto = item.foto,
                                PinIcon = item.mapIcon,
                                PinIconDesc = item.mapIconDesc,
                                ClickInfo = item.text,
                                ClickActionData = new LoadContentEventArgs
                                {
                                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                                    SourceItemData = item,
                                    Target = LoadContentEventArgs.SwitchTarget.GenericView
                                }
                            });
                        }
                    }
                }
            }
            return ret;
        }
        
        #endregion
    }
}
