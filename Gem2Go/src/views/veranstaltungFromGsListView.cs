/*
 * Shows the events of one directory entry as a list that can also be shown on a map. loadListData
 * fetches the events, the entry's interests and the stored push subscriptions with blocking calls.
 * From these it derives optional municipality and interest filter entries, then on the main thread
 * builds a date filter and filter combos. Every filter handler clears Items and rebuilds them
 * through FilteredList, which reads the fields selFilterVal and selFilterValObj, so each rebuild
 * uses the latest selection. getOnMapClickData turns the current Items into pins, and
 * DoSwitchContent opens a tapped event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using System.Diagnostics;

using zentero.data;
using static zentero.data.Gem2GoHttpConnection;
using static zentero.data.sql.userSetting;
using zentero.data.sql;
using zentero.data.json;
using Gem2Go.Contracts;
using Gem2Go.views;
using Syncfusion.XForms.ComboBox;

namespace Gem2Go.views
{
    public class veranstaltungFromGsListView : MasterListView
    {
        #region ListView
        /// <summary>
        /// Municipality combo; created only when loadListData finds more than one municipality
        /// among the events.
        /// </summary>
        private FilterCombo comboVaFilter;
        /// <summary>
        /// Interest combo; created only when an interest list could be built.
        /// </summary>
        private FilterCombo comboVAInteresseFilter;
        /// <summary>
        /// Selected municipality numbers; null means FilteredList does not restrict by
        /// municipality.
        /// </summary>
        private List<int> selFilterVal;
        /// <summary>
        /// Starts as combo positions of interests the user is subscribed to, used to preselect the
        /// interest combo; later replaced by the combo's SelectedItems. Null means no interest
        /// restriction in FilteredList.
        /// </summary>
        private List<int> selFilterValObj = new List<int>();
        /// <summary>
        /// Push subscriptions of the configured municipality, narrowed in loadListData to the shown
        /// entry.
        /// </summary>
        private List<zentero.data.sql.pushTags> pushTags;

        public veranstaltungFromGsListView() : base(true, false) { }

        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.loadVeranstaltung;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.Datum;
        }

        /// <summary>
        /// Only acts when ListItems is exactly a gelbeseiteItem; GetType() comparison means derived
        /// types are ignored and nothing is loaded.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            if ((data.ListItems != null) && (data.ListItems.GetType() == typeof(gelbeseiteItem)))
            {
                List<KeyValuePair<string, string>> para = new List<KeyValuePair<string, string>>
                {
                    new KeyValuePair<string, string>("detailonr", ((gelbeseiteItem)data.ListItems).onrAsInt.ToString()),
                    new KeyValuePair<string, string>("onrgnr", ((gelbeseiteItem)data.ListItems).onrGnrAsInt.ToString()),
                    new KeyValuePair<string, string>("isVerein", ((gelbeseiteItem)data.ListItems).IsVerein.ToString())
                };

                // Marks the request as internal when the list was opened from a
                // vereinsInteresseItem.
                if ((data.SenderItem != null) && (data.SenderItem.GetType() == typeof(vereinsInteresseItem)))
                    para.Add(new KeyValuePair<string, string>("isInternVerein", "true"));
                else
                    para.Add(new KeyValuePair<string, string>("isInternVerein", "false"));

                // Blocks on .Result; when the call yields null, no filters, action bar items or
                // list entries are set up.
                List<jsonVeranstaltungListItem> veranstaltunglist = connection.getDataList<jsonVeranstaltungListItem>(Gem2GoFunktion.loadVeranstaltungsListeFromGs.ToString(), para.ToArray()).Result;

                if (veranstaltunglist != null)
                {
                    // Interests offered for clubs, fetched blocking like the event list.
                    List<jsonInteressenItem> pushListInteressenVereine = connection.getDataList<jsonInteressenItem>("interessenlistvereine").Result;  //-- Interessen Verein

                    if ((pushListInteressenVereine != null) && pushListInteressenVereine.Any())
                    {
                        // Keeps only interests belonging to this entry, matched on both gsonr and
                        // onrGnr.
                        pushListInteressenVereine = pushListInteressenVereine.Where(w => (w.gsonr == ((gelbeseiteItem)data.ListItems).onrAsInt) && (w.onrGnrAsInt == ((gelbeseiteItem)data.ListItems).onrGnrAsInt)).ToList();
                    }

                    // Subscriptions are narrowed to this entry and to tags without HnrId; they
                    // decide which interests start preselected.
                    pushTags = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);

                    if ((pushTags != null) && pushTags.Any())
                    {
                        pushTags = pushTags.Where(w => (w.Onr == ((gelbeseiteItem)data.ListItems).onrAsInt) && (w.OnrGnr == ((gelbeseiteItem)data.ListItems).onrGnrAsInt) && (string.IsNullOrEmpty(w.HnrId))).ToList();
                    }

                    addActionBarItem(ActionType.ListAndMap);

                    // Stays null unless the municipality filter applies, which also makes
                    // SetGemeindename receive null.
                    List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
                    int lastUsedGnr = 0;

                    //================
                    //--EINZELGEMEINDEN
                    //================
                    if (App.IsShell(connection.Gnr) && (veranstaltunglist != null) && (veranstaltunglist.Count > 0))
                    {
                        // Groups events by their own municipality number; a second grouping by
                        // vagnr covers events of other municipalities.
                        var filterList = veranstaltunglist.GroupBy(x => new { x.onrGnrAsInt }); //-- Veranstaltungen

                        var filterListVaGnr = veranstaltunglist.GroupBy(x => new { x.vagnr }); //-- Externe Veranst

                        // The municipality filter is offered only if more than one distinct value
                        // exists in either grouping and the favourites list of municipalities is
                        // loaded.
                        if ((FavoritenView.gemeinden != null) && (((filterList != null) && (filterList.Count() > 1)) || ((filterListVaGnr != null) && (filterListVaGnr.Count() > 1))))
                        {
                            List<gemeindeListItem> gemeinden = FavoritenView.gemeinden.Where(w => ((filterList != null) && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))) || ((filterListVaGnr != null) && filterListVaGnr.Any(a => a.Key.vagnr.Equals(w.Gnr)))).OrderBy(o => o.Name).ToList(); //-- Zur Nachbarschaft gehörende Gemeinden
                            if ((gemeinden != null) && gemeinden.Any())
                            {
                                // Last chosen municipality, falling back to the stored shell
                                // municipality and then to -1. A value of 0 or less means no
                                // preselection later.
                                lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, SettingType.va, SqlDatabase.getSetting(connection.Gnr, SettingType.shellGemeinde, -1));

                                gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                                foreach (gemeindeListItem gemeinde in gemeinden)
                                {
                                    if ((filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr))) || ((filterListVaGnr != null) && filterListVaGnr.Any(a => a.Key.vagnr.Equals(gemeinde.Gnr))))
                                    {
                                        gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                    }
                                }
                            }
                        }
                    }
                    
                    //====================
                    //--INTERESSEN FILTER
                    //====================
                    List<ListBoxHelper.ListBoxEntry> interessenFilter = null;
                    // Interest filter entries are built only when there are events.
                    if ((veranstaltunglist != null) && (veranstaltunglist.Count > 0))
                    {
                        //-- Filter
                        var filterList = veranstaltunglist.SelectMany(s => s.interessen).GroupBy(x => new { onrAsInt = x });

                        if ((pushListInteressenVereine != null) && (filterList != null))
                        {
                            // Tracks the position each entry will have in the combo, so subscribed
                            // interests can be recorded as indices.
                            int filterOnr = 0;
                            interessenFilter = new List<ListBoxHelper.ListBoxEntry>();

                            // The standard interest always takes position 0 with value 0.
                            // FilteredList treats value 0 as "events without any interest".
                            if (pushListInteressenVereine.Any(a => a.isStandard))
                            {
                                interessenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = pushListInteressenVereine.FirstOrDefault(f => f.isStandard).bez });

                                if ((pushTags != null) && pushTags.Any(a => a.TypoOnr == pushListInteressenVereine.FirstOrDefault(f => f.isStandard).onr)) { selFilterValObj.Add(filterOnr); }

                                filterOnr += 1;
                            }

                            // Only interests that actually occur on an event, sorted by name;
                            // these follow the standard entry.
                            List<jsonInteressenItem> alleInteressen = pushListInteressenVereine.Where(w => ((filterList != null) && filterList.Any(a => a.Key.onrAsInt.Equals(w.onrAsInt)))).OrderBy(o => o.bez).ToList();

                            if ((alleInteressen != null) && alleInteressen.Any())
                            {
                                //-- An/Abmelden
                                foreach (jsonInteressenItem interesse in alleInteressen)
                                {
                                    // Example: standard entry plus interests A and B. A gets
                                    // position 1, B position 2, and a subscription to B adds 2 to
                                    // selFilterValObj.
                                    if ((filterList != null) && filterList.Any(a => a.Key.onrAsInt.Equals(interesse.onrAsInt)))
                                    {
                                        interessenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = interesse.onrAsInt, Text = interesse.bez });

                                        if ((pushTags != null) && pushTags.Any(a => a.TypoOnr == interesse.onr))
                                        {
                                            selFilterValObj.Add(filterOnr);
                                        }
                                    }
                                    filterOnr += 1;
                                }
                            }
                        }
                    }

                    // All view creation and wiring happens on the main thread, because the data
                    // above is fetched with blocking calls.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Button values are read by FilteredList: 0 today, 1 up to two days ahead,
                        // 2 weekend, -1 no date restriction.
                        List<TerminFilter.FilterButton> terminfilter = new List<TerminFilter.FilterButton>
                            {   new TerminFilter.FilterButton(AppResourceTexts.lblHeute,0),
                                new TerminFilter.FilterButton(AppResourceTexts.lbl2Tage,1),
                                new TerminFilter.FilterButton(AppResourceTexts.lblWochenende,2),
                                new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter,-1)
                            };

                        // Starts at the last button (-1), so the list is initially not restricted
                        // by date. The handlers below capture this variable and see later changes.
                        var terminfilterValue = terminfilter.LastOrDefault().Value;

                        TerminFilter terminFilter = new TerminFilter();
                        // A new date selection rebuilds the list. The map button is shown only if
                        // at least one event has both coordinates.
                        terminFilter.FilterChanged += ((object s, SelectedItemChangedEventArgs e) =>
                        {
                            terminfilterValue = (int)((TerminFilter.FilterButton)e.SelectedItem).Value;

                            //-- Neu Filtern
                            Items.Clear();

                            bool found = false;
                            foreach (jsonVeranstaltungListItem va in FilteredList(veranstaltunglist, (int)terminfilterValue))
                            {
                                veranstaltungItem veranstaltung = new veranstaltungItem();
                                veranstaltung.loadFromJson(connection.Gnr, true, va);

                                SetGemeindename(gmdFilter, veranstaltung);

                                Items.Add(veranstaltung);

                                if ((!double.IsNaN(veranstaltung.Latitude)) && (!double.IsNaN(veranstaltung.Longitude)))
                                    found = true;
                            }

                            OnShowMap(found);

                            if (found) { OnBarButtons(MainPage.BarButtons.ButtonMap, true); }
                            else { OnBarButtonsRemove(MainPage.BarButtons.ButtonMap); }
                        });

                        View viewFilter;

                        terminFilter.GetTerminFilterNew(terminfilter, out viewFilter);

                        List<View> filterViews = new List<View>();

                        // The combo gets the municipality entries as its source; their Value is
                        // the municipality number compared in FilteredList.
                        if (gmdFilter != null)
                        {
                            comboVaFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                            comboVaFilter.ComboBoxSource = gmdFilter;
                            filterViews.Add(comboVaFilter);
                        }

                        if (interessenFilter != null)
                        {
                            comboVAInteresseFilter = new FilterCombo(AppResourceTexts.lblInteresse, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                            comboVAInteresseFilter.ComboBoxSource = interessenFilter;
                            filterViews.Add(comboVAInteresseFilter);
                        }

                        // With at least one combo, the date filter view goes first, followed by
                        // the combos, in one filter action.
                        if (filterViews.Any())
                        {
                            filterViews.Insert(0, viewFilter);
                            addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViews);
                            addActionsGrid();

                            if (comboVaFilter != null)
                            {
                                // Saves the first selected municipality, or 0 when nothing is
                                // selected, so the next load can preselect it.
                                comboVaFilter.SelectionChanged += ((object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
                                {
                                    //-- Alle Daten Holen
                                    selFilterVal = comboVaFilter.SelectedItems;

                                    SqlDatabase.setSetting(connection.Gnr, SettingType.va, ((selFilterVal != null) ? selFilterVal.FirstOrDefault() : 0));

                                    Items.Clear();

                                    bool found = false;
                                    foreach (jsonVeranstaltungListItem v in FilteredList(veranstaltunglist, (int)terminfilterValue))
                                    {
                                        veranstaltungItem veranstaltung = new veranstaltungItem();
                                        veranstaltung.loadFromJson(connection.Gnr, true, v);

                                        SetGemeindename(gmdFilter, veranstaltung);

                                        Items.Add(veranstaltung);

                                        if ((!double.IsNaN(veranstaltung.Latitude)) && (!double.IsNaN(veranstaltung.Longitude)))
                                            found = true;
                                    }

                                    OnShowMap(found);

                                    if (found) { OnBarButtons(MainPage.BarButtons.ButtonMap, true); }
                                    else { OnBarButtonsRemove(MainPage.BarButtons.ButtonMap); }
                                });

                                // Looks for the stored municipality among the offered entries. If
                                // it is absent, no preselection happens.
                                ListBoxHelper.ListBoxEntry comboValue = null;
                                if (lastUsedGnr > 0)
                                {
                                    if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                                    {
                                        comboValue = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                                    }
                                }

                                // Preselects by setting SelectedIndices. Otherwise
                                // OnSelectionChange is called with null arguments instead of
                                // selecting an entry.
                                if (comboValue != null)
                                    comboVaFilter.SelectedIndices = new List<int>() { comboVaFilter.ComboBoxSource.IndexOf(comboValue) };
                                else
                                    comboVaFilter.OnSelectionChange(this, null);
                            }

                            if (comboVAInteresseFilter != null)
                            {
                                // Replaces the index list built during loading with the combo's
                                // current SelectedItems before rebuilding.
                                comboVAInteresseFilter.SelectionChanged += ((object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
                                {
                                    //-- Alle Daten Holen
                                    selFilterValObj = comboVAInteresseFilter.SelectedItems;

                                    Items.Clear();

                                    bool found = false;
                                    foreach (jsonVeranstaltungListItem v in FilteredList(veranstaltunglist, (int)terminfilterValue))
                                    {
                                        veranstaltungItem veranstaltung = new veranstaltungItem();
                                        veranstaltung.loadFromJson(connection.Gnr, true, v);

                                        SetGemeindename(gmdFilter, veranstaltung);

                                        Items.Add(veranstaltung);

                                        if ((!double.IsNaN(veranstaltung.Latitude)) && (!double.IsNaN(veranstaltung.Longitude)))
                                            found = true;
                                    }

                                    OnShowMap(found);

                                    if (found) { OnBarButtons(MainPage.BarButtons.ButtonMap, true); }
                                    else { OnBarButtonsRemove(MainPage.BarButtons.ButtonMap); }
                                });

                                // With subscribed interests, their positions become the initial
                                // selection.
                                if ((selFilterValObj != null) && selFilterValObj.Any())
                                {
                                    comboVAInteresseFilter.SelectedIndices = selFilterValObj;
                                }
                                else
                                {
                                    // Without subscriptions, null disables the interest
                                    // restriction and the list is built right away.
                                    selFilterValObj = null;

                                    Items.Clear();

                                    bool found = false;
                                    foreach (jsonVeranstaltungListItem v in FilteredList(veranstaltunglist, (int)terminfilterValue))
                                    {
                                        veranstaltungItem veranstaltung = new veranstaltungItem();
                                        veranstaltung.loadFromJson(connection.Gnr, true, v);

                                        SetGemeindename(gmdFilter, veranstaltung);

                                        Items.Add(veranstaltung);

                                        if ((!double.IsNaN(veranstaltung.Latitude)) && (!double.IsNaN(veranstaltung.Longitude)))
                                            found = true;
                                    }

                                    OnShowMap(found);

                                    if (found) { OnBarButtons(MainPage.BarButtons.ButtonMap, true); }
                                    else { OnBarButtonsRemove(MainPage.BarButtons.ButtonMap); }
                                }
                            }
                        }
                        else
                        {
                            // With no combos, the filter action holds only the date filter.
                            addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View> { viewFilter });
                            addActionsGrid();
                        }

                        // Pushes the initial date value (-1) back into the date filter control
                        // after all handlers are attached.
                        terminFilter.SelectedValue = terminfilterValue;
                    });
                }
            }
        }

        /// <summary>
        /// Returns a deferred query. The selection fields are read when it is enumerated, but the
        /// current time is taken when this method is called.
        /// </summary>
        private IEnumerable<jsonVeranstaltungListItem> FilteredList(List<jsonVeranstaltungListItem> veranstaltunglist, int terminfilterValue)
        {
            DateTime dtNow = DateTime.Now;

            return veranstaltunglist.Where(w =>
            {
                // An event passes if no municipality is selected, or if either its own
                // municipality or its vagnr is among the selected values.
                if ((selFilterVal == null) || selFilterVal.Any(a => (a == w.onrGnrAsInt)) || (selFilterVal.Any(a => (a == w.vagnr))))
                {
                    // Interest check: no selection passes all events; a selected 0 passes events
                    // without interests; otherwise one of the event's interests must be selected.
                    if ((selFilterValObj == null) || (selFilterValObj.Any(a => (a == 0)) && ((w.interessen == null) || !w.interessen.Any())) || (((w.interessen != null) && w.interessen.Any(a => (selFilterValObj.Any(x => (x == a)))))))
                    {
                        // A negative date value means no date restriction.
                        if (terminfilterValue >= 0)
                        {
                            // Events without a begin date are dropped whenever a date filter is
                            // active.
                            if (w.dtBeginnDate != DateTime.MinValue)
                            {
                                // Day differences use dates only, so past events are excluded and
                                // the time of day matters only for Friday. Weekend example: on
                                // Wednesday (3) the limit is 7-3=4 days, up to Sunday. Sunday
                                // counts as 7, giving 0, so only that Sunday qualifies. Within the
                                // limit, only Friday from 18:00, Saturday or Sunday count.
                                if (((w.dtBeginnDate.Date - dtNow.Date).Days >= 0) && //-- VA nicht in der Vergangenheit anzeigen
                                    (((terminfilterValue == 0) && (w.dtBeginnDate.Date - dtNow.Date).Days == terminfilterValue) || //== Heute
                                     ((terminfilterValue == 1) && (w.dtBeginnDate.Date - dtNow.Date).Days <= 2) || //== Heute Morgen / Übermorgen
                                     ((terminfilterValue == 2) && ((w.dtBeginnDate.Date - dtNow.Date).Days <= (7 - (int)(((int)dtNow.DayOfWeek == 0) ? 7 : (int)dtNow.DayOfWeek)) &&
                                                                    (((w.dtBeginnDate.DayOfWeek == DayOfWeek.Friday) && (w.dtBeginnDate.Hour >= 18)) || (w.dtBeginnDate.DayOfWeek == DayOfWeek.Saturday) || (w.dtBeginnDate.DayOfWeek == DayOfWeek.Sunday))))) //== Wochenende
                                    )
                                    return true;
                            }
                            return false;
                        }
                        return true;
                    }
                }
                return false;
            });
        }

        /// <summary>
        /// Builds one pin per current list item that has both coordinates; clicking a pin opens
        /// that event like a tap.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData result = new mapViewData();

            result.Pins = new List<mapViewDataPin>();
            foreach (veranstaltungItem item in Items)
            {
                if ((item != null) && (!double.IsNaN(item.Latitude)) && (!double.IsNaN(item.Longitude)))
                {
                    result.Pins.Add(new mapViewDataPin()
                    {
                        Latitude = item.Latitude,
                        Longitude = item.Longitude,
                        PinTitle = item.Title,
                        PinFoto = item.Foto,
                        PinIcon = item.mapIcon,
                        PinIconDesc = item.mapIconDesc,
                        ClickInfo = item.Text,
                        ClickActionData = new LoadContentEventArgs()
                        {
                            TargetFunktion = Gem2GoFunktion.loadVeranstaltung,
                            SourceItemData = item,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }
            return result;
        }
        #endregion
        #region Switch

        /// <summary>
        /// Only item taps are handled; other events passed here do nothing.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is ItemTappedEventArgs)
            {
                // When the list came from a vereinsInteresseItem, the tapped event's begin date is
                // written into it as text before navigating.
                if (_loaderData.SenderItem != null && _loaderData.SenderItem.GetType() == typeof(vereinsInteresseItem) && ((ItemTappedEventArgs)e).Item is veranstaltungItem)
                {
                    ((vereinsInteresseItem)_loaderData.SenderItem).Datum = ((veranstaltungItem)((ItemTappedEventArgs)e).Item).BeginnDate.ToString("dd.MM.yyyy HH:mm:ss");
                }

                // Forwards the tile data and SenderItem from the loading data, so the detail view
                // keeps the same context.
                OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = this.ItemTappedFunction(),
                    KachelPosition = _loaderData.KachelPosition,
                    KachelId = _loaderData.KachelId,
                    KachelGid = _loaderData.KachelGuid,
                    SourceItemData = ((zentero.data.sql.itemBase)((ItemTappedEventArgs)e).Item),
                    ShowAdditionalFilter = _loaderData.ShowAdditionalFilter,
                    SenderItem = _loaderData.SenderItem
                });
            }
        }
        #endregion
    }
}
