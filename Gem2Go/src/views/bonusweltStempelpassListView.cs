/*
 * Loads a municipality's stamp cards and picks, for each card, the nearest participating business,
 * or the first business when no position is known. It also marks favourites and the active stamp
 * card, then builds the filter panel and shows the filtered, sorted list with its map pins.
 * loadListData does the download and all per-card preparation on the calling thread, then builds
 * the controls on the main thread. It wires each filter to a field and a call to ReloadItems,
 * which turns FilteredList's query into list items and toggles the map button. getOnMapClickData
 * turns the current items into pins, and the chosen municipality is stored as a setting and read
 * back on the next load.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Syncfusion.XForms.ComboBox;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    /// <summary>
    /// Holds the downloaded cards and the current filter state in fields; the event handlers change
    /// these fields before each ReloadItems call.
    /// </summary>
    public class bonusweltStempelpassListView : MasterListView
    {
        /// <summary>
        /// Stays null when App.KioskGnr is non-zero, the location permission check fails or no
        /// position is returned; every distance, radius and map step checks it before use.
        /// </summary>
        App.GpsLocation gpsLocation = null;
        /// <summary>
        /// Only created when a position is available, so whether it exists decides whether the
        /// radius filter is shown and wired.
        /// </summary>
        FilterUmkreisSlider filterUmkreisSlider;
        FilterCheckbox filterEinloesbar;
        FilterCombo comboGmdFilter;
        /// <summary>
        /// Null means no municipality restriction in FilteredList; it is set from the combo's
        /// selected items.
        /// </summary>
        List<int> selGnrs;
        /// <summary>
        /// Stays null unless the cards span more than one municipality known in
        /// FavoritenView.gemeinden; when null, the first list load is triggered directly instead of
        /// through the combo.
        /// </summary>
        List<ListBoxHelper.ListBoxEntry> gmdFilter;
        List<favoritObjektItem> favObj;
        FilterCombo comboGSFilter;
        /// <summary>
        /// 0 matches every business and is the value of the leading entry in the business combo.
        /// </summary>
        int selGsOnr;
        /// <summary>
        /// -1 until the radius slider reports a value; FilteredList lets cards without businesses
        /// through only while it is -1.
        /// </summary>
        int umkreis = -1;
        /// <summary>
        /// Prepared once in loadListData with the nearest business and flags, then re-filtered on
        /// every ReloadItems call without downloading again.
        /// </summary>
        List<jsonBonusStempelpasslist> bonusStempelpassList;
        bool onlyEinloesbar;
        bool onlyFavoriten;

        public bonusweltStempelpassListView():base(true)
        {

        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        /// <summary>
        /// Tapping a row opens the bonusweltStempelpassItem function.
        /// </summary>
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.bonusweltStempelpassItem;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Result blocks until the download completes; a null list leaves the screen without
            // action items or list content.
            bonusStempelpassList = connection.getDataList<jsonBonusStempelpasslist>(data.Funktion.ToString()).Result;
            if (bonusStempelpassList != null)
            {
                addActionBarItem(ActionType.ListAndMap);
                // Read once here and used for both favourite flags below.
                favObj = SqlDatabase.favoritObjektGetList(connection.Gnr);

                #region Distance

                //immer zuerst Distance ausrechnen bzw. Daten und Bezeichnung für die erste Gelbeseite holen
                //weil es dann innerhalb der Ausgangsliste überschrieben wird
                if (bonusStempelpassList.Count > 0)
                {
                    //GPS-Daten holen
                    if (App.KioskGnr == 0 && App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }))
                    {
                        gpsLocation = App.GetGpsLocation(false);
                        if (gpsLocation != null)
                        {
                            //4.3. immer anzeigen
                            filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                        }
                    }

                    //Distanz berechnen
                    foreach (jsonBonusStempelpasslist bonusStempelpass in bonusStempelpassList)
                    {
                        // Cards without businesses keep their own fields and skip the
                        // nearest-business selection entirely.
                        if (bonusStempelpass.gslist != null && bonusStempelpass.gslist.Any())
                        {
                            string bonusGelbeseiteName = null;

                            // int.MinValue marks "not chosen yet", so the fallbacks below can tell
                            // which fields still need the first business.
                            int bonusGelbeseiteOnr = int.MinValue;
                            int bonusGelbeseiteOnrGnr = int.MinValue;

                            //check distance
                            if (gpsLocation != null)
                            {
                                // double.MinValue is the none-found marker; the first usable
                                // distance replaces it.
                                double gelbeseiteDistance = double.MinValue;
                                foreach (jsonGelbeSeiteListItem go in bonusStempelpass.gslist)
                                {
                                    var curDistance = gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, go.latitude, go.longitude);
                                    // Results equal to double.MaxValue are ignored and can never
                                    // win the comparison.
                                    if (curDistance != double.MaxValue)
                                    {
                                        // The strict comparison keeps the earlier entry on ties;
                                        // for example, distances 3.2, 1.5, 1.5 choose the second
                                        // entry.
                                        if (gelbeseiteDistance == double.MinValue || gelbeseiteDistance > curDistance)
                                        {
                                            //kleinste Distanz
                                            gelbeseiteDistance = curDistance;
                                            bonusGelbeseiteName = go.bez;
                                            bonusGelbeseiteOnr = go.onrAsInt;
                                            bonusGelbeseiteOnrGnr = go.onrGnrAsInt;
                                        }
                                    }
                                }
                                if (gelbeseiteDistance != double.MinValue)
                                {
                                    bonusStempelpass.GelbeseiteName = bonusGelbeseiteName;
                                    bonusStempelpass.GelbeseiteOnr = bonusGelbeseiteOnr;
                                    bonusStempelpass.GelbeseiteOnrGnr = bonusGelbeseiteOnrGnr;
                                    // Formats with one decimal place after the label, for example
                                    // 1.54 becomes ~1.5km, using the current culture's decimal
                                    // separator.
                                    bonusStempelpass.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gelbeseiteDistance);
                                }
                            }

                            //kleinste Distanz nicht gefunden 
                            if (bonusGelbeseiteName == null)
                            {
                                // Without a position, or when no entry gave a usable distance, the
                                // first business is taken; gslist is known to be non-empty here,
                                // so FirstOrDefault returns an entry.
                                bonusStempelpass.GelbeseiteName = bonusStempelpass.gslist.FirstOrDefault().bez;
                            }
                            if (bonusGelbeseiteOnr == int.MinValue)
                            {
                                bonusStempelpass.GelbeseiteOnr = bonusStempelpass.gslist.FirstOrDefault().onrAsInt;
                            }
                            if (bonusGelbeseiteOnrGnr == int.MinValue)
                            {
                                bonusStempelpass.GelbeseiteOnrGnr = bonusStempelpass.gslist.FirstOrDefault().onrGnrAsInt;
                            }

                            //Liste auf erste GS filtern
                            bonusStempelpass.gslist = bonusStempelpass.gslist.Where(w => w.onrAsInt == bonusStempelpass.GelbeseiteOnr).ToList();
                        }

                        //favo?
                        bonusStempelpass.IsFavorit = favObj != null && favObj.Any(f => f.onrAsInt == bonusStempelpass.onrAsInt && f.onrGnrAsInt == bonusStempelpass.onrGnrAsInt);
                        // When the chosen business has no positive municipality number, the card's
                        // own onrGnrAsInt is used instead; for example, GelbeseiteOnrGnr 0 with
                        // card gnr 12 looks for a favourite with the business number and 12.
                        bonusStempelpass.IsGelbeseiteFavorit = favObj != null && favObj.Any(a => a.onrAsInt.Equals(bonusStempelpass.GelbeseiteOnr) && a.onrGnrAsInt.Equals(bonusStempelpass.GelbeseiteOnrGnr > 0 ? bonusStempelpass.GelbeseiteOnrGnr : bonusStempelpass.onrGnrAsInt));

                        //Einlösbar?
                        var eingeloesterItem = SqlDatabase.ticketEingeloestGet(connection.Gnr);
                        // The redeemed record is read again for every card; only a card whose onr
                        // and onrGnr both equal the stored record is marked active, which puts it
                        // first in the sort.
                        bonusStempelpass.IsStempelAktiv = eingeloesterItem != null && eingeloesterItem.onrAsInt == bonusStempelpass.onrAsInt && eingeloesterItem.onrGnrAsInt == bonusStempelpass.onrGnrAsInt;
                    }
                }

                #endregion

                #region Filter

                //filtern nach Kategorien
                List<ListBoxHelper.ListBoxEntry> katFilter = null;
                if (bonusStempelpassList.Count > 0)
                {
                    // Only cards with a positive business number take part; grouping by number and
                    // name gives one combo entry per distinct pair, sorted by name.
                    var kat = bonusStempelpassList.Where(w => w.GelbeseiteOnr > 0).GroupBy(x => new { id = x.GelbeseiteOnr, bez = x.GelbeseiteName }).OrderBy(o => o.Key.bez).ToList();

                    //nur wenn Einträge vorhanden
                    if (kat != null && kat.Count() > 0)
                    {
                        katFilter = new List<ListBoxHelper.ListBoxEntry>();
                        foreach (var k in kat)
                        {
                            katFilter.Add(new ListBoxHelper.ListBoxEntry { Value = k.Key.id, Text = k.Key.bez });
                        }

                        if (katFilter.Count > 0)
                        {
                            // Value 0 is the "all" entry, matching FilteredList's selGsOnr == 0
                            // case.
                            katFilter.Insert(0, new ListBoxHelper.ListBoxEntry { Value = 0, Text = AppResourceTexts.lblAlle });
                        }
                    }
                }

                //filtern nach Gemeinden
                int lastUsedGnr = 0;
                if (bonusStempelpassList.Count > 0)
                {
                    //vorhandene Gemeinden ermitteln
                    var filterList = bonusStempelpassList.GroupBy(x => new { id = x.onrGnrAsInt });
                    // A municipality filter is only built for cards from more than one
                    // municipality, so a single municipality leaves gmdFilter null.
                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        //gefiltert Gemeinden-List erstellen
                        var filteredList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.id.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if (filteredList != null && filteredList.Any())
                        {
                            // The event filter's setting, itself read with -1, is passed as the
                            // last argument when reading this list's own setting; a value not
                            // above 0 is ignored when restoring the selection below.
                            lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.BonusStempelpassGmdFilter, SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.eventFilterGnr, -1));
                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in filteredList)
                            {
                                if (filterList.Any(a => a.Key.id.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }
                }

                #endregion

                // Controls and handlers are created on the main thread, after all preparation
                // above has finished.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var lstFilter = new List<View> { };
                    #region Filter

                    var myFilter = new List<TerminFilter.FilterButton>();
                    // The favourites button carries value 0 and the "all" button -1; on iOS both
                    // get 30 scaled by LayoutSettings.reduzeFaktor as their last argument,
                    // elsewhere int.MinValue.
                    myFilter.Add(new TerminFilter.FilterButton(AppResourceTexts.lblBonusFilterFavoriten, 0, true, Device.RuntimePlatform == Device.iOS ? (int)(30 * LayoutSettings.reduzeFaktor) : int.MinValue));
                    myFilter.Add(new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter, -1, true, Device.RuntimePlatform == Device.iOS ? (int)(30 * LayoutSettings.reduzeFaktor) : int.MinValue));

                    var tf = new TerminFilter();
                    tf.FilterChanged += (s, e) =>
                    {
                        // Any value other than 0, such as the "all" button's -1, turns the
                        // favourite restriction off.
                        onlyFavoriten = (int)(e.SelectedItem as TerminFilter.FilterButton).Value == 0;
                        ReloadItems(connection.Gnr);
                    };
                    View frmTermin;
                    // The initial selection mirrors onlyFavoriten, which starts false, so the
                    // "all" button is selected on the first load.
                    tf.GetTerminFilterNew(myFilter, out frmTermin, onlyFavoriten ? myFilter.FirstOrDefault().Value : myFilter.LastOrDefault().Value);
                    lstFilter.Add(frmTermin);

                    filterEinloesbar = new FilterCheckbox("Einlösbar");
                   
                    lstFilter.Add(filterEinloesbar);
                    if (gmdFilter != null)
                    {
                        comboGmdFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                        comboGmdFilter.ComboBoxSource = gmdFilter;
                        lstFilter.Add(comboGmdFilter);
                    }
                    if (katFilter != null)
                    {
                        comboGSFilter = new FilterCombo(AppResourceTexts.lblBonusweltUnternehmen, false, false, null);
                        comboGSFilter.ComboBoxSource = katFilter;
                        lstFilter.Add(comboGSFilter);
                    }

                    //GPS verfügbar?
                    if (filterUmkreisSlider != null)
                    {
                        lstFilter.Add(filterUmkreisSlider);
                    }

                    #endregion

                    if (lstFilter.Any())
                    {
                        // addActionsGrid is called only after all action items, including the
                        // filter panel, have been added.
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, lstFilter);
                        addActionBarItem(ActionType.GutscheinScannen);
                        addActionBarItem(ActionType.BonusWeltInfo);
                        addActionsGrid();

                        //filter verfügbar?
                        if (filterUmkreisSlider != null)
                        {
                            // Each slider change stores the radius and rebuilds the list.
                            filterUmkreisSlider.SelectionChanged += (s, e) =>
                            {
                                umkreis = e.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }
                        if (filterEinloesbar != null)
                        {
                            filterEinloesbar.OnSwitchStatusChanged += (s, e) =>
                            {
                                // Reloads only on a real state change, not on repeated reports of
                                // the same state.
                                if (e.NewState != onlyEinloesbar)
                                {
                                    onlyEinloesbar = e.NewState;
                                    ReloadItems(connection.Gnr);
                                }
                            };
                        }
                        if (comboGSFilter != null)
                        {
                            // Selecting the "all" entry before subscribing means this initial
                            // selection never reaches the handler below.
                            comboGSFilter.SelectedIndex = 0;
                            comboGSFilter.SelectionChanged += (s, e) =>
                            {
                                selGsOnr = (int)comboGSFilter.SelectedItem.Value;
                                ReloadItems(connection.Gnr);
                            };
                        }
                        if (comboGmdFilter != null)
                        {
                            //Gemeindefilter wurde aktualisiert
                            comboGmdFilter.SelectionChanged += (s, e) =>
                            {
                                // Only the first selected value is stored, or 0 when the selection
                                // is null, so the next visit restores at most one municipality.
                                selGnrs = comboGmdFilter.SelectedItems;

                                //gem2go: letzte Auswahl der Gemeinde merken für eigene Schlüssel Liste
                                SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.BonusStempelpassGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);

                                ReloadItems(connection.Gnr);
                            };

                            ListBoxHelper.ListBoxEntry use = null;
                            // The stored Gnr is only restored when it is positive and still among
                            // this load's municipalities.
                            if (lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                            {
                                use = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                            }
                            if (use != null)
                            {
                                comboGmdFilter.SelectedIndices = (new List<int>() { comboGmdFilter.ComboBoxSource.IndexOf(use) });
                            }
                            else
                            {
                                // Without a stored match, OnSelectionChange is called directly for
                                // the empty selection; the list's first load rests on the combo
                                // here, because the direct ReloadItems below is skipped when
                                // gmdFilter is set.
                                comboGmdFilter.OnSelectionChange(this, null);
                            }
                        }
                    }
                    else
                    {
                        addActionBarItem(ActionType.GutscheinScannen);
                        addActionsGrid();
                    }

                    //Data ermitteln und Daten anzeigen (wenn FilterGmd nicht gesetzt ist
                    if (gmdFilter == null)
                    {
                        // With no municipality combo, nothing else triggers the first load, so it
                        // happens here.
                        ReloadItems(connection.Gnr);
                    }
                });
            }
        }

        private void AddDistanceForGelbeseite(bonusStempelpassItem sni)
        {
            // Uses the item's first business entry and sets Distance only when a position is known
            // and both coordinates are numbers.
            if (sni.GelbeSeiteList != null && sni.GelbeSeiteList.Any())
            {
                var gelbeseite = sni.GelbeSeiteList.FirstOrDefault();
                if (gpsLocation != null && !double.IsNaN(gelbeseite.Latitude) && !double.IsNaN(gelbeseite.Longitude))
                {
                    sni.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gelbeseite.Latitude, gelbeseite.Longitude));
                }
            }
        }

        /// <summary>
        /// Applies every filter field to the prepared cards and sorts the result; the query is
        /// deferred, so it reads the fields when ReloadItems enumerates it.
        /// </summary>
        IEnumerable<jsonBonusStempelpasslist> FilteredList(List<jsonBonusStempelpasslist> bonusList)
        {
            // Redeemable means at least as many stamps collected as required, so 10 of 10 or 11 of
            // 10 passes. The radius clause lets every card through when there is no position. With
            // a position, cards without businesses pass only while umkreis is -1, and cards with
            // businesses pass when InRange accepts their first business for umkreis.
            return bonusList.Where(w =>
              (selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt)) && //Gemeinde-Filterung
              (!onlyFavoriten || onlyFavoriten && w.IsFavorit) && //Filterung Favo
              (!onlyEinloesbar || onlyEinloesbar && w.anzahlgesammelt >= w.anzahlstempel) && //Filterung "einlösbare"
              (selGsOnr == 0 || w.GelbeseiteOnr == selGsOnr) && //Gelbseiten-Filterung
              (gpsLocation == null || gpsLocation != null && umkreis == -1 && (w.gslist == null || !w.gslist.Any()) || w.gslist != null && w.gslist.Any() && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.gslist.FirstOrDefault().latitude, w.gslist.FirstOrDefault().longitude, umkreis))).OrderByDescending(o => o.IsStempelAktiv).ThenByDescending(o => o.IsFavorit).ThenByDescending(t => t.Progress == 1).ThenByDescending(t => t.IsGelbeseiteFavorit).ThenByDescending(t => t.gueltigAb).ThenBy(t => t.bez); //Sortierung: aktiver Stempel, Favoriten, voll, Unternehmens-Favorit, Datum, Bezeichnung
        }

        /// <summary>
        /// Rebuilds Items from scratch on every filter change and shows the map only when at least
        /// one item has a first business with numeric coordinates.
        /// </summary>
        private void ReloadItems(int gnr)
        {
            Items.Clear();
            var gsList = false;
            var filteredList = FilteredList(bonusStempelpassList);
            // The loop variable shadows the field of the same name; the field is only read in the
            // FilteredList call above.
            foreach (var bonusStempelpassList in filteredList)
            {
                var item = new bonusStempelpassItem();
                (item as itemBase).loadFromJson(gnr, true, bonusStempelpassList);
                Items.Add(item);

                // One qualifying item is enough, so once gsList is true the checks are skipped for
                // later items.
                if (gsList == false &&
                    item.GelbeSeiteList != null && item.GelbeSeiteList.Any() &&
                    !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Latitude) &&
                    !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Longitude))
                {
                    gsList = true;
                }
            }
            OnShowMap(gsList);
            if (gsList)
            {
                OnBarButtons(MainPage.BarButtons.ButtonMap, true);
            }
            else
            {
                OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
            }
        }

        /// <summary>
        /// Builds one pin per current item whose first business has numeric coordinates; items
        /// without them are left off the map but stay in the list.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData mvd = new mapViewData();
            mvd.Pins = new List<mapViewDataPin>();
            foreach (bonusStempelpassItem item in Items)
            {
                if (item != null && item.GelbeSeiteList != null && item.GelbeSeiteList.Any() && !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Latitude) && !double.IsNaN(item.GelbeSeiteList.FirstOrDefault().Longitude))
                {
                    // The click data targets bonusweltStempelpassItem in the generic view with the
                    // list item as source, the same function ItemTappedFunction returns for a row
                    // tap.
                    mvd.Pins.Add(new mapViewDataPin
                    {
                        Latitude = item.GelbeSeiteList.FirstOrDefault().Latitude,
                        Longitude = item.GelbeSeiteList.FirstOrDefault().Longitude,
                        PinTitle = item.Title,
                        PinFoto = item.Foto,
                        PinIcon = item.MapIcon, PinIconDesc = item.MapIconDesc,
                        ClickInfo = item.Text,
                        ClickActionData = new LoadContentEventArgs
                        {
                            TargetFunktion = Gem2GoFunktion.bonusweltStempelpassItem,
                            SourceItemData = item,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }
            return mvd;
        }
    }
}
