/*
 * Loads a list of gelbeseite entries from the server for a tile and turns each into a
 * gelbeseiteItem row, with distance text when a GPS fix exists. It also offers filter controls
 * built from the loaded data: a Gemeinde combo, either a Branchen combo or product-category and
 * tag combos, and a distance slider. loadListData fetches the data and derives the filter choices,
 * then on the main thread creates the controls and wires each SelectionChanged to rebuild Items
 * through FilteredList, which applies every current selection held in fields. Tapped rows and map
 * pins route to a detail function chosen from the item's flags, and getOnMapClickData reads
 * whatever Items currently holds.
 */
using Gem2Go.Contracts;
using zentero.data;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class gelbeseiteListView : MasterListView
    {
        /// <summary>
        /// Set in loadListData only when App.KioskGnr is 0 and the location permission check
        /// passes. While it is null, no distance text is produced, no slider is created and
        /// FilteredList skips the umkreis test. As a field it keeps a fix from an earlier load if a
        /// later load does not fetch one.
        /// </summary>
        App.GpsLocation gpsLocation;

        /// <summary>
        /// Passed to gpsTools.InRange by FilteredList; it stays -1 until the slider's
        /// SelectionChanged handler stores e.Value.
        /// </summary>
        int umkreis = -1;

        #region Filter

        //Umkreissuche
        FilterCombo comboGsFilter;
        /// <summary>
        /// Gnr values chosen in the Gemeinde combo. Null lets every entry through, while a non-null
        /// list keeps only entries whose onrGnrAsInt is in it, so an empty list lets none through.
        /// </summary>
        List<int> selGnrs;
        FilterUmkreisSlider filterUmkreisSlider;

        //Branchen
        FilterCombo comboGSBranchenFilter;
        FilterCombo comboGSBProduktKategorieFilter;
        FilterCombo comboGSTagFilter;

        /// <summary>
        /// Selections of the Branchen, product-category and tag combos, read by FilteredList. Null
        /// means no restriction, and a 0 in a list also admits entries that have no values of that
        /// kind. These fields outlive a single load, so each rebuilt combo gets its earlier choice
        /// back through IdsToIndices.
        /// </summary>
        List<int> selFilterValBranchen;
        List<int> selFilterValProduktKateogrien;
        List<int> selFilterValTags;

        /// <summary>
        /// Set to true in loadListData when any loaded entry has isverein; loadListData does not
        /// set it back to false.
        /// </summary>
        public bool hasVerein = false;
        /// <summary>
        /// Set to true when the load's function is HOT_GelbeSeiteKategorien. The main-thread block
        /// reads it to show either the Branchen combo (false) or the product-category and tag
        /// combos (true), so both kinds never appear together.
        /// </summary>
        public bool hasProduktKategorien = false;
        #endregion


        public gelbeseiteListView() : base(true, false)
        {
            
        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            // Default target for a tapped row; DoSwitchContent replaces it for bonus,
            // Gemeindebetrieb, Branche and Verein rows.
            return Gem2GoHttpConnection.Gem2GoFunktion.HOT_GelbeSeite;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();

        }

        /// <summary>
        /// Picks the target from the first rule that matches, tested in this order: IsBonus,
        /// IsGmdbetrieb, a BranchenId that is neither int.MinValue nor 0, and finally a TypId that
        /// parses to more than 2. A row with IsBonus true and BranchenId 7 goes to HOT_Bonus,
        /// because the later rules are never tested.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            Gem2GoHttpConnection.Gem2GoFunktion fktTo = ItemTappedFunction();
            if (((ItemTappedEventArgs)e).Item is zentero.data.sql.gelbeseiteItem)
            {
                if (((zentero.data.sql.gelbeseiteItem)((ItemTappedEventArgs)e).Item).IsBonus)
                {   //Bonus
                    fktTo = Gem2GoHttpConnection.Gem2GoFunktion.HOT_Bonus;
                }
                else if (((zentero.data.sql.gelbeseiteItem)((ItemTappedEventArgs)e).Item).IsGmdbetrieb)
                {   //Gemeindebetrieb
                    fktTo = Gem2GoHttpConnection.Gem2GoFunktion.HOT_Gemeindebetriebe;
                }
                else if (((zentero.data.sql.gelbeseiteItem)((ItemTappedEventArgs)e).Item).BranchenId != int.MinValue && ((zentero.data.sql.gelbeseiteItem)((ItemTappedEventArgs)e).Item).BranchenId != 0)
                {   //Branche
                    fktTo = Gem2GoHttpConnection.Gem2GoFunktion.HOT_Branchen;    
                }
                else if (((zentero.data.sql.gelbeseiteItem)((ItemTappedEventArgs)e).Item).TypId != "")
                {   //Typ
                    // int.TryParse leaves typ at 0 when TypId does not parse, null included, so
                    // such a row keeps the default target. TypId "3" gives 3 > 2 and routes to
                    // HOT_Vereine, while "2" keeps HOT_GelbeSeite.
                    int typ = 0;
                    int.TryParse(((zentero.data.sql.gelbeseiteItem)((ItemTappedEventArgs)e).Item).TypId, out typ);
                    if (typ > 2)
                    {   //Verein
                        fktTo = Gem2GoHttpConnection.Gem2GoFunktion.HOT_Vereine;
                    }
                }
            }

            // Only a tap event raises the switch; the tapped item is passed on as the source data
            // together with this view's KachelId.
            if (e is ItemTappedEventArgs)
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fktTo,
                    KachelId = this._loaderData.KachelId,
                    SourceItemData = (zentero.data.sql.itemBase)((ItemTappedEventArgs)e).Item
                });
        }
        

        /// <summary>
        /// Works in three stages: it builds the request parameters and fetches the list, derives
        /// the filter choice lists from it, and then, inside BeginInvokeOnMainThread, creates the
        /// filter controls, registers action bar items and fills Items. If the server returns null,
        /// nothing after the fetch happens and Items is left as it was.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Both tile identifiers are always sent, followed by exactly one typ parameter.
            List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
            paramList.Add(new System.Collections.Generic.KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()));
            paramList.Add(new System.Collections.Generic.KeyValuePair<string, string>("kachelid", data.KachelId.ToString()));
            // TypoId wins over TypId, and GelbeSeiteTypId is used only when both are 0 or below.
            // Example: TypoId 0 and TypId 5 give typ=5 with no detailonr; TypoId 0, TypId 0 and
            // GelbeSeiteBranchenId 12 give typ=GelbeSeiteTypId plus detailonr=12.
            if (data.TypoId > 0)
            {
                paramList.Add(new System.Collections.Generic.KeyValuePair<string, string>("typ", data.TypoId.ToString()));
            }
            else if (data.TypId > 0)
            {
                paramList.Add(new System.Collections.Generic.KeyValuePair<string, string>("typ", data.TypId.ToString()));
            }
            else
            {
                paramList.Add(new System.Collections.Generic.KeyValuePair<string, string>("typ", data.GelbeSeiteTypId.ToString()));
                // Uses the same int.MinValue and 0 check as DoSwitchContent; detailonr is sent
                // only in this fallback case.
                if (data.GelbeSeiteBranchenId != int.MinValue && data.GelbeSeiteBranchenId != 0)
                {
                    paramList.Add(new System.Collections.Generic.KeyValuePair<string, string>("detailonr", data.GelbeSeiteBranchenId.ToString()));
                }
            }


            //GelbeSeite: Kategorien
            if (data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.HOT_GelbeSeiteKategorien)
            {
                // Must be set before the main-thread block runs, because that block uses it to
                // choose which combos to build.
                hasProduktKategorien = true;
            }

            //Gps
            if (App.KioskGnr == 0)
            {
                // When App.KioskGnr is non-zero, no location is requested and gpsLocation keeps
                // its previous value. The permission is checked before each GetGpsLocation call.
                if (App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, false))
                {
                    gpsLocation = App.GetGpsLocation(false);
                }
            }

            // .Result blocks the calling thread until the download task completes. The function
            // name sent is the enum member name produced by data.Funktion.ToString().
            List<zentero.data.json.jsonGelbeSeiteListItem> gelbeseitelist = connection.getDataList<zentero.data.json.jsonGelbeSeiteListItem>(data.Funktion.ToString(), paramList.ToArray()).Result;

            if (gelbeseitelist != null)
            {
                //Verein
                if (gelbeseitelist.Any(a => a.isverein))
                {
                    hasVerein = true;
                }

                // Added for every non-null result, including an empty one.
                addActionBarItem(ActionType.ListAndMap, null);

                // Stays null unless the Gemeinde filter is built. Null means no Gemeinde combo is
                // created later, and the same value is passed to SetGemeindename for every row.
                List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                // Any value of 0 or below means no stored Gnr is preselected.
                int lastUsedGnr = 0;

                // The Gemeinde filter is considered only when App.IsShell holds for the
                // connection's Gnr and the list is not empty.
                if (App.IsShell(connection.Gnr) && gelbeseitelist != null && gelbeseitelist.Count > 0)
                {
                    //Gemeinde-Filter
                    var filterList = gelbeseitelist.GroupBy(x => new
                    {
                        onr = x.onrGnrAsInt
                    });
                    // The combo is offered only when the entries span at least two distinct
                    // onrGnrAsInt values. For example, entries from Gnr 101 and 102 form two
                    // groups and get a combo, while entries all from 101 form one group and get
                    // none.
                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        // Lists only those Gemeinden from FavoritenView.gemeinden whose Gnr is one
                        // of the group keys, sorted by Name. An entry whose Gnr is not in
                        // FavoritenView.gemeinden has no combo entry of its own.
                        List<zentero.data.sql.gemeindeListItem> gemeindeList = FavoritenView.gemeinden.Where(w => filterList.Any(a => a.Key.onr.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();

                        if (gemeindeList != null && gemeindeList.Any())
                        {
                            //Letzte Gnr
                            lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.GsGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.debugGnr, -1));

                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();

                            foreach (zentero.data.sql.gemeindeListItem gemeinde in gemeindeList)
                            {
                                if (filterList.Any(a => a.Key.onr.Equals(gemeinde.Gnr)))
                                {
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }
                }


                //Branchen- und Typ-Filter
                List<ListBoxHelper.ListBoxEntry> katFilter = null;
                List<ListBoxHelper.ListBoxEntry> produktKatFilter = null;
                List<ListBoxHelper.ListBoxEntry> tagFilter = null;

                if (gelbeseitelist != null && gelbeseitelist.Count > 0) { 
                    //Branchen-Filter
                    var branchenfilterList = gelbeseitelist.Where(w => w.branchenfilter != null).SelectMany(s => s.branchenfilter).GroupBy(x => new { id = x.id, bez = x.bez }).OrderBy(o => o.Key.bez).ToList();
                    // A single distinct branch is enough for the Branchen combo, while product
                    // categories and tags below need at least two distinct entries.
                    if (branchenfilterList != null && branchenfilterList.Count() > 0)
                    {
                        katFilter = new List<ListBoxHelper.ListBoxEntry>();

                        foreach (var filterItem in branchenfilterList)
                        {
                            katFilter.Add(new ListBoxHelper.ListBoxEntry { Value = filterItem.Key.id, Text = filterItem.Key.bez });
                        }
                    }

                    //Produkt-Kategorien-Filter
                    var kategorienfilterList = gelbeseitelist.Where(w => w.produktkategorien != null).SelectMany(s => s.produktkategorien).GroupBy(x => new { id = x.onrAsInt, bez = x.bez, reihung = x.reihung }).OrderBy(o => o.Key.reihung).ThenBy(o => o.Key.bez).ToList();
                    if (kategorienfilterList != null && kategorienfilterList.Count() > 1)
                    {
                        produktKatFilter = new List<ListBoxHelper.ListBoxEntry>();

                        foreach (var filterItem in kategorienfilterList)
                        {
                            produktKatFilter.Add(new ListBoxHelper.ListBoxEntry { Value = filterItem.Key.id, Text = filterItem.Key.bez });
                        }
                    }

                    //Tag-Filter
                    var tagfilterList = gelbeseitelist.Where(w => w.tags != null).SelectMany(s => s.tags).GroupBy(x => new { id = x.onrAsInt, bez = x.bez }).OrderBy(o => o.Key.bez).ToList();
                    if (tagfilterList != null && tagfilterList.Count() > 1)
                    {
                        tagFilter = new List<ListBoxHelper.ListBoxEntry>();

                        foreach (var filterItem in tagfilterList)
                        {
                            tagFilter.Add(new ListBoxHelper.ListBoxEntry { Value = filterItem.Key.id, Text = filterItem.Key.bez });
                        }
                    }


                    //Umkreissuche-Filter (slider)
                    if (gpsLocation != null)
                    {
                        // The slider is created only when a GPS fix exists and at least one entry
                        // has a latitude that is not NaN.
                        if (gelbeseitelist.Any(a => !double.IsNaN(a.latitude)))
                        {
                            filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                        }
                    }
                }

                // All control creation and every change to Items runs on the UI thread. The lambda
                // captures gelbeseitelist, gmdFilter and connection, and the SelectionChanged
                // handlers keep using them after loadListData returns.
                Device.BeginInvokeOnMainThread(() => {
                    // Controls are added in display order: Gemeinde, then Branchen or product
                    // categories, then tags, then the slider.
                    List<View> viewList = new List<View>();

                    //Gemeinde
                    if (gmdFilter != null)
                    {
                        comboGsFilter = new FilterCombo(AppResourceTexts.lblGemeinde,false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                        comboGsFilter.ComboBoxSource = gmdFilter;
                        viewList.Add(comboGsFilter);
                    }

                    //Branchen-Filter
                    if (katFilter != null && !hasProduktKategorien)
                    {
                        comboGSBranchenFilter = new FilterCombo(AppResourceTexts.lblBranche, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                        comboGSBranchenFilter.ComboBoxSource = katFilter;
                        viewList.Add(comboGSBranchenFilter);
                    }

                    //Produkt-Kategorien-Filter
                    if (produktKatFilter != null && hasProduktKategorien)
                    {
                        comboGSBProduktKategorieFilter = new FilterCombo(AppResourceTexts.lblProduktKategorien, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                        comboGSBProduktKategorieFilter.ComboBoxSource = produktKatFilter;
                        viewList.Add(comboGSBProduktKategorieFilter);
                    }

                    //Tag-Filter
                    if (tagFilter != null && hasProduktKategorien)
                    {
                        comboGSTagFilter = new FilterCombo(AppResourceTexts.lblMerkmale, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                        comboGSTagFilter.ComboBoxSource = tagFilter;
                        viewList.Add(comboGSTagFilter);
                    }

                    //Gps
                    if (filterUmkreisSlider != null)
                    {
                        viewList.Add(filterUmkreisSlider);
                    }

                    //Stelle Filter dar
                    if (viewList.Any())
                    {
                        // viewList becomes the content of the Filter action bar item. The handlers
                        // and the preselection are set up only after this call and addActionsGrid.
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, viewList);

                        //Verein
                        if (gelbeseitelist.Any(a => a.isverein))
                        {
                            addActionBarItem(ActionType.InfoSign, new List<string> { AppResourceTexts.lblVereinsLogoInfo, "vmSign.png", null }, null);
                        }

                        // Called after every action bar item of this branch (ListAndMap, Filter
                        // and the optional InfoSign) has been registered.
                        addActionsGrid();

                        //Gemeinde-Filter
                        if (comboGsFilter != null)
                        {
                            // Each handler copies its control's current value into its field and
                            // then rebuilds Items from scratch through FilteredList. The result
                            // therefore always reflects all filters together, not only the one
                            // that changed.
                            comboGsFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) => {

                                selGnrs = comboGsFilter.SelectedItems;
                                // Stores the first selected Gnr under GsGmdFilter for
                                // connection.Gnr, or 0 when the selection is null; the next load
                                // reads it back as lastUsedGnr. Only the first value is kept, so a
                                // multi-selection of 101 and 102 comes back as 101 alone.
                                SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.GsGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);

                                // Items is cleared first so that rows from the previous filter
                                // state do not remain next to the new ones.
                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            // Distance text needs both a GPS fix and both
                                            // coordinates. {0:F1} keeps one decimal, so a distance
                                            // of 3.46 is shown as about 3.5 km after the
                                            // lblDistance text.
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    // hasCoordinates becomes true as soon as any listed row has
                                    // both coordinates. It decides whether the map is shown and
                                    // whether the map bar button is added or removed.
                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                this.OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            };

                            // The stored Gnr is preselected by its index in ComboBoxSource only if
                            // it is still among the offered Gemeinden. Otherwise OnSelectionChange
                            // is called directly with this and null.
                            ListBoxHelper.ListBoxEntry selEntry = null;
                            if (lastUsedGnr > 0)
                            {
                                if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                                {
                                    selEntry = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                                }
                            }

                            if (selEntry != null)
                            {
                                comboGsFilter.SelectedIndices = new List<int>(new int[] { comboGsFilter.ComboBoxSource.IndexOf(selEntry) });
                            }
                            else
                            {
                                comboGsFilter.OnSelectionChange(this, null);
                            }
                        }

                        //Branchen-Filter
                        if (comboGSBranchenFilter != null)
                        {
                            // Same rebuild as in the Gemeinde handler, after storing the Branchen
                            // selection.
                            comboGSBranchenFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) => {

                                selFilterValBranchen = comboGSBranchenFilter.SelectedItems;

                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                this.OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            };

                            //Filter vorbelegen
                            this.comboGSBranchenFilter.SelectedIndices = IdsToIndices(comboGSBranchenFilter, selFilterValBranchen);

                            // On a first load selFilterValBranchen is null. If there is also no
                            // Gemeinde combo and no slider, the list is filled here directly with
                            // the same loop the handlers use.
                            if (selFilterValBranchen == null && comboGsFilter == null && filterUmkreisSlider == null)
                            {
                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            }
                        }

                        //Produkt-Kategorien-Filter
                        if (comboGSBProduktKategorieFilter != null)
                        {
                            comboGSBProduktKategorieFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) => {

                                selFilterValProduktKateogrien = comboGSBProduktKategorieFilter.SelectedItems;

                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                this.OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            };

                            //Filter vorbelegen
                            comboGSBProduktKategorieFilter.SelectedIndices = IdsToIndices(comboGSBProduktKategorieFilter, selFilterValProduktKateogrien);

                            // The product-category combo triggers the first fill through
                            // OnSelectionChange, but only when there is no Gemeinde combo, no tag
                            // combo and no slider. When a tag combo exists, the tag block below
                            // does the first fill instead.
                            if (selFilterValProduktKateogrien == null && comboGsFilter == null && comboGSTagFilter == null && filterUmkreisSlider == null)
                            {
                                comboGSBProduktKategorieFilter.OnSelectionChange(this, null);
                            }
                        }

                        //Tag-Filter
                        if (comboGSTagFilter != null)
                        {
                            comboGSTagFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) => {

                                selFilterValTags = comboGSTagFilter.SelectedItems;

                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                this.OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            };

                            //Filter vorbelegen
                            comboGSTagFilter.SelectedIndices = IdsToIndices(comboGSTagFilter, selFilterValTags);

                            // Same condition as for the Branchen combo. It does not test the
                            // product-category combo, so the first fill can come from the tag
                            // block alone.
                            if (selFilterValTags == null && comboGsFilter == null && filterUmkreisSlider == null)
                            {
                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            }
                        }

                        //Umkreissuche-Filter
                        if (filterUmkreisSlider != null)
                        {
                            // The slider has no first fill of its own. Its handler stores e.Value
                            // in umkreis before rebuilding, so the new value is used by
                            // FilteredList's InRange test.
                            filterUmkreisSlider.SelectionChanged += (object s, TorreviaDragThumbEventArgs e) => {

                                umkreis = e.Value;

                                Items.Clear();
                                bool hasCoordinates = false;

                                foreach (zentero.data.json.jsonGelbeSeiteListItem gs in FilteredList(gelbeseitelist))
                                {
                                    zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                                    gsItem.loadFromJson(connection.Gnr, true, gs);
                                    if (gpsLocation != null)
                                    {
                                        if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                        {
                                            gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                        }
                                    }
                                    SetGemeindename(gmdFilter, gsItem);

                                    Items.Add(gsItem);

                                    if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                    {
                                        hasCoordinates = true;
                                    }
                                }

                                this.OnShowMap(hasCoordinates);
                                if (hasCoordinates)
                                {
                                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                                }
                                else
                                {
                                    OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
                                }
                            };
                        }
                    }
                    else
                    {
                        //Verein
                        if (gelbeseitelist.Any(a => a.isverein))
                        {
                            // Without filter controls, the InfoSign item is still registered
                            // before addActionsGrid.
                            addActionBarItem(ActionType.InfoSign, new List<string> { AppResourceTexts.lblVereinsLogoInfo, "vmSign.png", null }, null);
                        }

                        addActionsGrid();

                        //Filter auf Null
                        bool hasCoordinates = false;
                        // With no filter control, every loaded entry is listed unfiltered and
                        // FilteredList is not used. Only OnShowMap is called, and the map bar
                        // button is neither added nor removed here.
                        foreach (zentero.data.json.jsonGelbeSeiteListItem gs in gelbeseitelist)
                        {
                            zentero.data.sql.gelbeseiteItem gsItem = new zentero.data.sql.gelbeseiteItem();
                            gsItem.loadFromJson(connection.Gnr, true, gs);
                            if (gpsLocation != null)
                            {
                                if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                                {
                                    gsItem.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, gsItem.Latitude, gsItem.Longitude));
                                }
                            }
                            SetGemeindename(gmdFilter, gsItem);

                            Items.Add(gsItem);

                            if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                            {
                                hasCoordinates = true;
                            }
                        }

                        OnShowMap(hasCoordinates);
                    }
                });

            }
        }

        /// <summary>
        /// Builds pins from the rows currently in Items, so the map shows the same filtered set as
        /// the list. Rows with a NaN latitude or longitude get no pin, and each element of Items is
        /// cast to gelbeseiteItem.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData mapData = new mapViewData();
            mapData.Pins = new List<mapViewDataPin>();

            foreach (zentero.data.sql.gelbeseiteItem gsItem in Items)
            {
                if (!double.IsNaN(gsItem.Latitude) && !double.IsNaN(gsItem.Longitude))
                {
                    // A pin click routes only to HOT_Bonus or HOT_GelbeSeite, with none of the
                    // Gemeindebetrieb, Branche or Verein targets that DoSwitchContent chooses for
                    // tapped rows.
                    mapData.Pins.Add(new mapViewDataPin
                    {
                        Latitude = gsItem.Latitude,
                        Longitude = gsItem.Longitude,
                        PinTitle = gsItem.Title,
                        PinFoto = gsItem.Foto,
                        PinIcon = gsItem.MapIcon,
                        PinIconDesc = gsItem.MapIconDesc,
                        ClickInfo = gsItem.Text,
                        ClickActionData = new LoadContentEventArgs
                        {
                            TargetFunktion = gsItem.IsBonus ? Gem2GoHttpConnection.Gem2GoFunktion.HOT_Bonus : Gem2GoHttpConnection.Gem2GoFunktion.HOT_GelbeSeite,
                            SourceItemData = gsItem,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }
            return mapData;
        }

        /// <summary>
        /// Turns stored Value ids back into positions in ComboBoxSource, and returns null for null
        /// ids. Each Value is cast to int, so entries must hold int values, as all entries built in
        /// loadListData do. Ids whose lookup gives a negative index are dropped. Example: values 4,
        /// 9 and 12 with ids 9 and 7 give the list [1].
        /// </summary>
        private static List<int> IdsToIndices(FilterCombo combo, List<int> ids)
        {
            return ids?.Select(id => combo.ComboBoxSource.IndexOf(combo.ComboBoxSource.FirstOrDefault(x => (int)x.Value == id))).Where(i => i >= 0).ToList();
        }

        /// <summary>
        /// Returns a deferred LINQ query, so the selection fields and umkreis are read when the
        /// caller enumerates it. Each handler enumerates it right after updating its field, and an
        /// entry must pass all five tests.
        /// </summary>
        private IEnumerable<zentero.data.json.jsonGelbeSeiteListItem> FilteredList(List<zentero.data.json.jsonGelbeSeiteListItem> gsList)
        {

            // In the three list tests, && binds tighter than ||, so each reads as (selection has 0
            // and entry has no values) or (entry has a value in the selection). With
            // selFilterValBranchen [0, 5], an entry without branches passes, one with branch 5
            // passes, and one with only branch 7 fails. When gpsLocation is null, the umkreis test
            // passes every entry.
            IEnumerable<zentero.data.json.jsonGelbeSeiteListItem> filteredGelbeseitelist = gsList.Where(w =>
            (selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt)) && //Gemeinde
            (selFilterValBranchen == null || (selFilterValBranchen.Any(a => a == 0) && (w.branchenfilter == null || !w.branchenfilter.Any()) || w.branchenfilter != null && w.branchenfilter.Any(a => selFilterValBranchen.Any(x => x == a.id)))) && //Branche
            (selFilterValTags == null || (selFilterValTags.Any(a => a == 0) && (w.tags == null || !w.tags.Any()) || w.tags != null && w.tags.Any(a => selFilterValTags.Any(x => x == a.onrAsInt)))) && //Merkmal
            (selFilterValProduktKateogrien == null || (selFilterValProduktKateogrien.Any(a => a == 0) && (w.produktkategorien == null || !w.produktkategorien.Any()) || w.produktkategorien != null && w.produktkategorien.Any(a => selFilterValProduktKateogrien.Any(x => x == a.onrAsInt)))) && //Produkt-Kategorie
            (gpsLocation == null || gpsLocation != null && gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.latitude, w.longitude, umkreis)) //Umkreis
            );

            // Each caller enumerates the query once per rebuild, so the filter is applied again
            // from the current field values on every change.
            return filteredGelbeseitelist;
        }
    }
}
