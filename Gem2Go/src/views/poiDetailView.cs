/*
 * Builds the screen for a point-of-interest category or a single point, depending on what type of
 * source item arrives in loadDetailData. A category becomes a list of points, with optional
 * municipality and topic filter combos. The active filters are kept in fields, so the list, the
 * map pins and the saved last-used municipality all work from the same selection. A single point
 * is reloaded from the server and shown with its action bar, description, opening hours, contact
 * block and map. In a scavenger hunt, visiting the point awards its score, stores it, moves the
 * hunt to its next point and shows a congratulation overlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Lottie.Forms;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfRangeSlider.XForms;
using Syncfusion.XForms.Cards;
using Syncfusion.XForms.Shimmer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using System.Collections.ObjectModel;
using Gem2Go.Contracts;
using System.Linq.Expressions;

using sql = zentero.data.sql;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail view used for both modes. Which of poiKat and poiItem is set tells getOnMapClickData
    /// whether to return one pin or the filtered category pins.
    /// </summary>
    public class poiDetailView : MasterDetailView
    {
        /// <summary>
        /// Set only by the category branch of loadDetailData. getOnMapClickData and the row
        /// template read its pois.
        /// </summary>
        private sql.poiKat poiKat { get; set; }
        /// <summary>
        /// Set only by the single-point branch, either from the server reply or from the tapped
        /// source item. When it is non-null, the map shows just this point.
        /// </summary>
        private sql.poiItem poiItem { get; set; }
        /// <summary>
        /// Stays null in kiosk mode (App.KioskGnr != 0) or without location permission; in that
        /// case no distances are computed.
        /// </summary>
        private App.GpsLocation gpsLocation;
        /// <summary>
        /// Municipality numbers selected in the combo. Null means no municipality filter, and every
        /// filter expression treats it that way.
        /// </summary>
        private List<int> selFilterVal;
        /// <summary>
        /// Topic katid chosen in the topic combo. 0 is the "all" entry and disables the topic
        /// filter.
        /// </summary>
        private int selFilterValThema;
        /// <summary>
        /// Latest congratulation overlay, if one was created. The back button hides it instead of
        /// leaving the page.
        /// </summary>
        private AbsoluteLayout overlayPopUp;
        /// <summary>
        /// Created only when their filter lists qualify. Otherwise they stay null.
        /// </summary>
        private FilterCombo comboPoisFilter, comboThemaFilter;

        public poiDetailView ()
        {

		}
        /// <summary>
        /// Sharing is offered unconditionally for both modes.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }
        /// <summary>
        /// When the overlay is showing, the first back press only hides it and reports the press as
        /// handled (true). The base handling runs only when no overlay is visible.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (overlayPopUp != null && overlayPopUp.IsVisible)
            {
                overlayPopUp.IsVisible = false;
                return true;
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// In single-point mode, returns one pin with no click action. In category mode, returns
        /// pins for points that match the current municipality and topic filters, each pin opening
        /// that point's detail.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData mapData = new mapViewData();

            if (poiItem != null)
            {
                mapData.Pins = new List<mapViewDataPin>();
                mapData.Pins.Add(new mapViewDataPin()
                {
                    PinTitle = poiItem.Title,
                    Latitude = poiItem.Latitude,
                    Longitude = poiItem.Longitude,
                    PinFoto = poiItem.foto,
                    PinIcon = poiItem.mapIcon,
                    PinIconDesc = poiItem.mapIconDesc
                }
                );
            }
            else
            {
                // A point becomes a pin only with real coordinates (neither is NaN) and a
                // non-empty bez. The filter terms are the same as in the list handlers. Take(25)
                // caps the result after filtering, in list order: with 40 matching points, only
                // the first 25 get pins.
                mapData.Pins = poiKat.pois.Where(pi => (!double.IsNaN(pi.Latitude) && !double.IsNaN(pi.Longitude) && !string.IsNullOrEmpty(pi.bez)) &&
                 (selFilterVal == null || selFilterVal.Any(a => a == pi.onrGnrAsInt)) &&
                 (selFilterValThema == 0 || (pi.themen != null && pi.themen.Any(b => Convert.ToInt32(b.katid) == selFilterValThema)))).Select(pi => new mapViewDataPin()
                 {
                     PinTitle = pi.bez,
                     Latitude = pi.Latitude,
                     Longitude = pi.Longitude,
                     PinFoto = pi.foto,
                     PinDescription = pi.text,
                     PinIcon = pi.mapIcon,
                     PinIconDesc = pi.mapIconDesc,
                     ClickInfo = pi.text,
                     ClickActionData = new LoadContentEventArgs()
                     {
                         TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                         SourceItemData = pi,
                         Target = LoadContentEventArgs.SwitchTarget.GenericView
                     }
                 }).Take(25).ToList();
            }

            return mapData;
        }

        /// <summary>
        /// Only list taps are handled. Any other EventArgs type falls through and nothing happens.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is ItemTappedEventArgs)
            {
                // The cast assumes the list's items are poiItem instances. The category list is
                // filled from poiKat.pois.
                sql.poiItem itemData = (sql.poiItem)((ItemTappedEventArgs)e).Item;

                LoadContentEventArgs switchItem = new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
                    SourceItemData = itemData
                };
                // Points cross-referenced as "GELBESEITE" open with the gelbeseiteDetail function
                // instead of poiDetail. All other fields of the request stay the same.
                if (itemData.querverweisobjekttyp == "GELBESEITE")
                {
                    switchItem.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail;
                }
                OnSwitchContent(sender, switchItem);

            }
        }

        /// <summary>
        /// Branches on the runtime type of data.SourceItem. Data work runs in the calling context,
        /// and every view is created inside Device.BeginInvokeOnMainThread. Any other source type
        /// does nothing.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data.SourceItem is sql.poiKat)
            {
                // Location is requested only outside kiosk mode and only when the Location
                // permission check passes. The false argument is passed through to
                // App.GetGpsLocation unchanged.
                if(App.KioskGnr==0 && App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }))
                {
                    gpsLocation = App.GetGpsLocation(false);
                }

                poiKat = (sql.poiKat)data.SourceItem;

                List<ListBoxHelper.ListBoxEntry> gmdFilter = null, themenFilter = null;
                if (poiKat.pois != null && poiKat.pois.Count > 0)
                {
                    // Flattens the topics of every point that has any. The same topic appears once
                    // per point carrying it, and the grouping below collapses these repeats.
                    var themenList = poiKat.pois.Where(w => w.themen != null).SelectMany(s => s.themen);
                    // The topic filter is built only when the caller asked for additional filters
                    // and at least one topic exists.
                    if (data.ShowAdditionalFilter && themenList != null && themenList.Count() > 0)
                    {
                        // Groups by the (katid, bez) pair, so a katid with two different names
                        // yields two entries. The groups are sorted alphabetically by name.
                        var themenGrouped = themenList.GroupBy(x => new { x.katid, x.bez }).OrderBy(o => o.Key.bez);
                        if (themenGrouped != null && themenGrouped.Count() > 0) {
                            themenFilter = new List<ListBoxHelper.ListBoxEntry>();
                            // The leading entry has Value 0, which every filter expression reads
                            // as "all topics".
                            themenFilter.Add(new ListBoxHelper.ListBoxEntry() { 
                                Value = 0,
                                Text = AppResourceTexts.lblAlle
                            });
                            foreach (var item in themenGrouped)
                            {
                                // katid is converted to int here and again in each filter
                                // comparison. Values that cannot be converted would throw in both
                                // places.
                                themenFilter.Add(new ListBoxHelper.ListBoxEntry() { 
                                Value = Convert.ToInt32(item.Key.katid),
                                Text = item.Key.bez
                            });
                            }
                        }
                    }

                    // One group per distinct municipality number of the points.
                    var filterList = poiKat.pois.GroupBy(x => new { gemeindeGnr = x.onrGnrAsInt });
                    // The municipality filter is considered only when the points span at least two
                    // municipalities and the municipality list in FavoritenView is loaded.
                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        // Keeps only the known municipalities that actually have points in this
                        // category, sorted by name. Points whose number matches no known
                        // municipality get no entry.
                        var gemeindenList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.gemeindeGnr.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
                        if (gemeindenList != null && gemeindenList.Any())
                        {
                            gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (var gemeinde in gemeindenList)
                            {
                                if(filterList != null && filterList.Any(a => a.Key.gemeindeGnr.Equals(gemeinde.Gnr)) ){
                                    gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { 
                                    Value = gemeinde.Gnr,
                                    Text = gemeinde.Name
                                    });
                                }  
                            }
                        }
                    }
                }
                if (poiKat.pois != null)
                {
                    // Distances are computed only with a GPS fix and for points with valid
                    // coordinates. Other points keep their existing Distance value.
                    foreach (var poi in poiKat.pois)
                    {
                        SetGemeindename(gmdFilter, poi);
                        if (gpsLocation != null && !double.IsNaN(poi.Latitude) && !double.IsNaN(poi.Longitude))
                        {
                            // The computed distance is printed with one decimal and a "km" suffix
                            // after the localized label. For example, 3.24 becomes "<label>
                            // ~3.2km" (decimal separator per current culture).
                            poi.Distance = string.Format(AppResourceTexts.lblDistance + " ~{0:F1}km", gpsTools.Distance2Postition(gpsLocation.lat, gpsLocation.lng, poi.Latitude, poi.Longitude));
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    AbsoluteLayout alGemeinden = new AbsoluteLayout();
                    TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListHeader);
                    AbsoluteLayout.SetLayoutBounds(lblHeader, new Rectangle(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(lblHeader, AbsoluteLayoutFlags.YProportional);
                    alGemeinden.Children.Add(lblHeader);
                    lblHeader.Text = poiKat.Title;

                    // Even and odd rows use separately built templates, so the row backgrounds
                    // alternate through the template selector.
                    TorreviaListView lvPois = new TorreviaListView();
                    lvPois.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                    AlternateColorDataTemplateSelector templateSelector = new AlternateColorDataTemplateSelector();
                    templateSelector.EvenTemplate = getPoiItemTemplateItem(true);
                    templateSelector.OddTemplate = getPoiItemTemplateItem(false);
                    lvPois.ItemTemplate = templateSelector;

                    var itemSourceList = poiKat.pois.AsEnumerable();
                    
                    // The first fill shows every point of the category, unfiltered.
                    lvPois.ItemsSource = new ObservableCollection<itemBase>(itemSourceList);
                    // Clearing SelectedItem after forwarding the tap lets the same row be tapped
                    // again and removes the selection highlight.
                    lvPois.ItemTapped += delegate (object sender, ItemTappedEventArgs e)
                    {
                        DoSwitchContent(sender, e);
                        lvPois.SelectedItem = null;
                    };
                    
                    // On iOS the list gets an explicit height of row height times row count. For
                    // example, 12 points at a row height of 60 gives 720. The municipality handler
                    // repeats this after each filtering.
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        lvPois.HeightRequest = lvPois.RowHeight * itemSourceList.Count();
                    }
                    List<View> filterViews = new List<View>();

                    // The municipality combo appears only with at least three municipalities. Two
                    // municipalities build gmdFilter but show no combo.
                    if (gmdFilter != null && gmdFilter.Count > 2)
                    {
                        comboPoisFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
                        comboPoisFilter.ComboBoxSource = gmdFilter;
                        filterViews.Add(comboPoisFilter);

                        // Each change saves the first selected municipality (0 when none is
                        // selected) as the last-used one for this connection's Gnr. It then
                        // rebuilds the list with both the municipality and the topic filter.
                        comboPoisFilter.SelectionChanged += (s, e) =>
                        {
                            selFilterVal = comboPoisFilter.SelectedItems;
                            SqlDatabase.setSetting<int>(connection.Gnr, sql.userSetting.SettingType.LastUsedGemeinde, selFilterVal != null ? selFilterVal.FirstOrDefault() : 0);
                            // A point passes when its municipality is selected (or no selection
                            // exists) and, for a topic other than 0, one of its topics has that
                            // katid.
                            var filteredList = poiKat.pois.Where(w => ( selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) && (selFilterValThema == 0 || (w.themen != null && w.themen.Any(b => Convert.ToInt32(b.katid) == selFilterValThema))));
                            lvPois.ItemsSource = new ObservableCollection<itemBase>(filteredList);

                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                lvPois.HeightRequest = lvPois.RowHeight * filteredList.Count();
                            }

                        };
                    }

                    if (themenFilter != null)
                    {
                        // Unlike the municipality combo, this one gets no "no selection" text; its
                        // "all" entry plays that role.
                        comboThemaFilter = new FilterCombo(AppResourceTexts.lblThema, false, false);
                        comboThemaFilter.ComboBoxSource = themenFilter;
                        filterViews.Add(comboThemaFilter);

                        comboThemaFilter.SelectionChanged += (s, e) =>
                        {
                            // Reads the katid of the chosen entry and stores it before
                            // refiltering, so the municipality handler and getOnMapClickData use
                            // the same topic.
                            int selKatid = (int)comboThemaFilter.SelectedItem.Value;

                            selFilterValThema = selKatid;
                            // Refilters with the same expression as the municipality handler. Here
                            // the result is assigned to ItemsSource directly, and the iOS height
                            // follows the new row count.
                            lvPois.ItemsSource = poiKat.pois.Where(w => ( selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) && (selFilterValThema == 0 || (w.themen != null && w.themen.Any(b => Convert.ToInt32(b.katid) == selFilterValThema))));
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                lvPois.HeightRequest = lvPois.RowHeight * lvPois.ItemsSource.Cast<object>().Count();
                            }

                        };
                    }

                    // The filter action and its grid are added only if at least one combo was
                    // created.
                    if (filterViews.Any())
                    {
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViews);
                        addActionsGrid();
                        if (gmdFilter != null && gmdFilter.Count > 2)
                        {
                            // Restores the saved municipality. If no LastUsedGemeinde is stored,
                            // the stored LastUsedPoiKategorie value is the default, and 0 if that
                            // is missing too.
                            var lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, sql.userSetting.SettingType.LastUsedGemeinde, SqlDatabase.getSetting<int>(connection.Gnr, sql.userSetting.SettingType.LastUsedPoiKategorie, 0));
                            ListBoxHelper.ListBoxEntry entry = null;
                            // A saved number is used only if it is positive and present in this
                            // category's municipality list. Otherwise entry stays null.
                            if(lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
                            {
                                entry = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
                            }
                            if(entry != null)
                            {
                                // Preselects the saved municipality by the entry's position in the
                                // combo source. The source is gmdFilter itself, so IndexOf finds
                                // the same object.
                                comboPoisFilter.SelectedIndices = new List<int>(new int[] { comboPoisFilter.ComboBoxSource.IndexOf(entry) }); ;
                            }
                            else 
                            {
                                // With nothing to restore, the combo's selection-change routine is
                                // invoked directly with a null argument.
                                comboPoisFilter.OnSelectionChange(this, null);
                            }
                        }
                        
                    }

                    StackLayout slMain = new StackLayout();
                    slMain.VerticalOptions = LayoutOptions.FillAndExpand;
                    lvPois.VerticalOptions = LayoutOptions.FillAndExpand;
                    slMain.Children.Add(lvPois);
                    // The list fills the container, and the scroll position is kept when the
                    // content reloads.
                    addContainer(ContainerType.FullWidth, slMain, useTopSpacing: false, useBotSpacing: false, autoColor: true);
                    OnBarButtons(MainPage.BarButtons.ButtonMap);
                });

            }
            else if (data.SourceItem is sql.poiItem)
            {
                // Blocks on .Result until the server returns the point's details, queried by the
                // point's onr and municipality onr. Only the first returned record is used.
                List<jsonPoiListItem> targetData = connection.getDataList<jsonPoiListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", ((sql.poiItem)data.SourceItem).onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", ((sql.poiItem)data.SourceItem).onrGnrAsInt.ToString())).Result;
                if (targetData != null && targetData.Count > 0)
                {
                    poiItem = new sql.poiItem();
                    poiItem.loadFromJson(connection.Gnr, false, targetData[0]);

                    // An icon already set on the tapped list item wins over the one in the
                    // reloaded data, so list and detail show the same map icon.
                    if (((sql.poiItem)data.SourceItem) != null && !string.IsNullOrEmpty(((sql.poiItem)data.SourceItem).mapIcon))
                    {
                        poiItem.mapIcon = ((sql.poiItem)data.SourceItem).mapIcon;
                    }
                }
                else
                {
                    // When the server returns nothing, the detail is shown from the tapped item as
                    // it is.
                    poiItem = ((sql.poiItem)data.SourceItem);
                }

                schnitzeljagdUserPunkteItem sqlSchnitzelAlertItem = null;
                menuItem sqlMenuItem = null;

                // Scavenger-hunt handling runs only for hunt navigation. It needs the device and
                // person identifiers stored in settings under user 0.
                if (data.Schnitzeljagd)
                {
                    List<schnitzeljagdUserPunkteItem> itemList = SqlDatabase.SchnitzelJagdList(poiItem.Gnr, SqlDatabase.getSetting<string>(0, sql.userSetting.SettingType.SNUser, ""), SqlDatabase.getSetting<string>(0, sql.userSetting.SettingType.SNEmail, ""));
                    // The award loop runs only if some active, not-yet-sent hunt item points at
                    // this point's onr.
                    if (itemList != null && itemList.Any(a => a.aktiv && !a.sent && a.poiOnr == ((sql.poiItem)poiItem).onrAsInt))
                    {

                        // Candidates are active, unsent items for this point that are either not
                        // quizzes or unsolved quizzes.
                        foreach (schnitzeljagdUserPunkteItem item in itemList.Where(a => a.aktiv && !a.sent && (!a.isQuiz || (a.isQuiz && !a.quizSolved)) && a.poiOnr == ((sql.poiItem)poiItem).onrAsInt))
                        {
                            // A plain visit scores immediately. A quiz item scores only when the
                            // navigation carries a positive SenderOnr.
                            if (!item.isQuiz || (item.isQuiz && data.SenderOnr > 0))
                            {
                                // Awarding copies the item's full points to the user's score and
                                // marks it solved and sent before reporting to the server. The
                                // item is then persisted. If several items qualify, the last one
                                // becomes the popup item.
                                item.userpunkte = item.punkte;
                                item.quizSolved = true;
                                item.sent = true;
                                sqlSchnitzelAlertItem = item;
                                connection.setSchnitzelJagdGeraetePoi(sqlSchnitzelAlertItem.poiOnr, SqlDatabase.getSetting<string>(0, sql.userSetting.SettingType.SNUser, ""), SqlDatabase.getSetting<string>(0, sql.userSetting.SettingType.SNEmail, ""));
                                if (!string.IsNullOrEmpty(item.instanceId))
                                {
                                    // Items tied to a beacon also report that beacon as
                                    // discovered, with float.MinValue as the signal value.
                                    connection.setBeaconDiscovered(item.instanceId, float.MinValue, true);
                                }
                                SqlDatabase.SchnitzelJagdUpdate(item);
                            }
                        }
                        // After a visit from a sender, the sender's next unsolved item (lowest
                        // reihung) determines App.nextPoi. With none left, the hunt task stops and
                        // App.nextPoi is set to int.MinValue.
                        if (data.SenderOnr > 0)
                        {
                            itemList = SqlDatabase.SchnitzelJagdList(connection.Gnr, SqlDatabase.getSetting<string>(0, sql.userSetting.SettingType.SNUser, ""), SqlDatabase.getSetting<string>(0, sql.userSetting.SettingType.SNEmail, ""));
                            itemList = itemList.Where(w => w.onrAsInt == data.SenderOnr && !w.quizSolved).OrderBy(o => o.reihung).ToList();
                            if (itemList != null && itemList.Any())
                            {
                                // Example: remaining unsolved items with reihung 3 and 5 → the
                                // item with reihung 3 supplies nextPoi.
                                App.nextPoi = itemList.FirstOrDefault().poiOnr;
                            }
                            else
                            {
                                App.StopSchnitzelJagdTask();
                                App.nextPoi = int.MinValue;
                            }
                        }
                        // Finds the hunt start tile, if this municipality has one. The popup's
                        // button navigates to it for non-quiz awards; otherwise sqlMenuItem stays
                        // null.
                        List<menuItem> sqlKachelList = SqlDatabase.gemeindeKachelGetList(connection.Gnr);
                        if (sqlKachelList != null)
                        {
                            if (sqlKachelList.Any(a => a.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd))
                            {
                                sqlMenuItem = sqlKachelList.FirstOrDefault(f => f.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd);
                            }
                        }
                    }
                }

                Device.BeginInvokeOnMainThread(() =>
                {

                    // Tracks whether a block has already been placed, so a separator line is
                    // inserted only between blocks, never before the first.
                    bool contentAdded = false;

                    if (sqlSchnitzelAlertItem != null && sqlSchnitzelAlertItem.isQuiz)
                    {
                        // Quiz awards get an extra action leading to the quiz for the awarded
                        // item.
                        addActionBarItem(ActionType.NextSnPoi, sqlSchnitzelAlertItem, AppResourceTexts.lblZumQuiz);
                    }
                    if (poiItem.ratings != null)
                    {
                        // The label is "RatingValue|text" when at least one rating exists, and
                        // just the text otherwise. For example, "4.5|" followed by the localized
                        // rate label.
                        addActionBarItem(ActionType.Review, poiItem, (poiItem.ratings.Count > 0 ? poiItem.RatingValue + "|" : "") + AppResourceTexts.lblBewerten);
                    }
                    if (!string.IsNullOrEmpty(poiItem.tel))
                    {
                        addActionBarItem(ActionType.Telefon, new ContactData() { Telefon1 = poiItem.tel, Nachname = poiItem.bez });
                    }
                    if (!string.IsNullOrEmpty(poiItem.mail))
                    {
                        addActionBarItem(ActionType.Mail, new ContactData() { EMail = poiItem.mail, Nachname = poiItem.bez });
                    }
                    if (!string.IsNullOrEmpty(poiItem.web))
                    {
                        addActionBarItem(ActionType.Web, poiItem.web);
                    }

                    if (!string.IsNullOrEmpty(poiItem.bez))
                    {
                        // The contact action needs only a name. The other address fields are
                        // passed through even when empty.
                        addActionBarItem(ActionType.Contact,
                        new ContactData()
                        {
                            Nachname = poiItem.bez,
                            Telefon1 = poiItem.tel,
                            Strasse = poiItem.strasse,
                            Hausnummer = poiItem.hnr,
                            Plz = poiItem.plz,
                            Ort = poiItem.ort,
                            EMail = poiItem.mail,
                            Web = poiItem.web
                        });
                    }

                  

                    // Must run after every action bar item above has been added, because the
                    // fourth argument depends on whether any exist.
                    LoadStartElements(poiItem.Image, poiItem.Title, null, !hasActionBarItems(), false, true, false, null);
                    addActionsGrid();

                    if (!string.IsNullOrEmpty(poiItem.text))
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        WebViewRender wvBeschreibung = new WebViewRender();
                        wvBeschreibung.HtmlBodyContent = poiItem.text;
                        addContainer(ContainerType.FullWidth, wvBeschreibung);
                    }

                    // The opening block appears when there is opening-hours text or any status
                    // other than nichtVorhanden.
                    if (!string.IsNullOrEmpty(poiItem.Oeffnungszeiten) || poiItem.Oeffnungsstatus != sql.Oeffnungsstatus.nichtVorhanden)
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;
                        TextLabel lblOeffnungszeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblOeffnungszeiten.Text = poiItem.Oeffnungszeitenue;
                        lblOeffnungszeiten.AltText = lblOeffnungszeiten.Text + " " + AppResourceTexts.lblUeberschrift;
                        TextLabel lblOeffnungsstatus = null;
                        // Only the open (green) and closed (red) states add a container, pairing
                        // the status label with the header. Other states leave the header to the
                        // opening-hours block below.
                        switch (poiItem.Oeffnungsstatus) {
                            case sql.Oeffnungsstatus.geoeffnet:
                                lblOeffnungsstatus = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lblOeffnungsstatus.Text = AppResourceTexts.lblNowOpen;
                                lblOeffnungsstatus.TextColor = Color.Green;
                                addContainer(ContainerType.Content, lblOeffnungsstatus, lblOeffnungszeiten);
                                break;
                            case sql.Oeffnungsstatus.geschlossen:
                                lblOeffnungsstatus = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lblOeffnungsstatus.Text = AppResourceTexts.lblNowClosed;
                                lblOeffnungsstatus.TextColor = Color.Red;
                                addContainer(ContainerType.Content, lblOeffnungsstatus, lblOeffnungszeiten);
                                break;
                        }

                        // The opening-hours HTML is rendered as its own full-width block below the
                        // status.
                        if (!string.IsNullOrEmpty(poiItem.Oeffnungszeiten))
                        {

                            WebViewRender wvOeffnungszeiten = new WebViewRender(true);
                            wvOeffnungszeiten.HtmlBodyContent = poiItem.Oeffnungszeiten;
                            addContainer(ContainerType.FullWidth, wvOeffnungszeiten, lblOeffnungsstatus == null ? lblOeffnungszeiten : null);
                            
                        }

                    }

                    // The contact block is built from the point's address and contact data. When
                    // it returns null, nothing is added. Otherwise it always gets a separator
                    // line, regardless of contentAdded.
                    StackLayout containerContactBlock = addContactBlock(AppResourceTexts.contactContact, new ContactBlockData()
                    {
                        Bezeichnung = poiItem.bez,
                        Plz = poiItem.plz,
                        Ort = poiItem.ort,
                        Strasse = poiItem.strasse,
                        Hausnummer = poiItem.hnr,
                        Telefon1 = poiItem.tel,
                        EMail = poiItem.mail,
                        Web = poiItem.web
                    }, ContactBlockVerwendung.Kontakt);
                    if (containerContactBlock != null)
                    {
                        addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        addContainer(ContainerType.Content, containerContactBlock);
                    }

                    // A map is shown only for points with a title and valid coordinates. The same
                    // condition enables the map bar button.
                    if (!string.IsNullOrEmpty(((sql.poiItem)poiItem).Title) && !double.IsNaN(poiItem.Latitude) && !double.IsNaN(poiItem.Longitude))
                    {
                        if (contentAdded)
                        {
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        }
                        contentAdded = true;

                        if (!string.IsNullOrEmpty(poiItem.VorHtml))
                        {
                            WebViewRender wvPreHtml = new WebViewRender(true);
                            // Only in kiosk mode may links in the pre-map HTML be clicked, and
                            // navigation is then routed through this handler.
                            if (App.KioskGnr > 0)
                            {
                                wvPreHtml.AllowLinkKlick = true;
                                wvPreHtml.OnNavigateTo += (object sender, Uri uri) =>
                                {
                                    string url = uri.ToString();
                                    // An http link containing this keyword opens inside the app as
                                    // a web view, and the handler returns true. Any other URL
                                    // returns true unless it is "about:blank".
                                    if (url.StartsWith("http") && url.Contains("wegfinder"))
                                    {
                                        OnSwitchContent(this, new LoadContentEventArgs { SourceItemData = new htmlLinkItem { Url = url }, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail, Target = LoadContentEventArgs.SwitchTarget.GenericView });
                                        return true;
                                    }
                                    return url != "about:blank";
                                };
                            }
                            wvPreHtml.HtmlBodyContent = poiItem.VorHtml;
                            addContainer(ContainerType.FullWidth, wvPreHtml);
                        }

                        addContainer(ContainerType.FullWidth, GetMap(
                            new mapViewDataPin()
                            {
                                Latitude = poiItem.Latitude,
                                Longitude = poiItem.Longitude,
                                PinTitle = poiItem.Title,
                                PinFoto = poiItem.foto,
                                PinIcon = poiItem.mapIcon,
                                PinIconDesc = poiItem.mapIconDesc
                            }, connection, this));
                        OnBarButtons(MainPage.BarButtons.ButtonMap);
                    }

                    // The popup appears only when this visit awarded an item.
                    if (sqlSchnitzelAlertItem != null)
                    {
                        string SchnitzelAlertItemText = "";
                        // For quizzes, the int.MinValue set above when no item remained selects
                        // the finished text. Non-quiz awards show no extra text.
                        if (sqlSchnitzelAlertItem.isQuiz)
                        {
                            if (App.nextPoi == int.MinValue) {
                                //Schnitzeljagd wurde beendet
                                SchnitzelAlertItemText = AppResourceTexts.lblFinishedQuiz;
                            } else {
                                SchnitzelAlertItemText = AppResourceTexts.lblNextPoint;
                            }
                        }

                        CreatePopupPanel(AppResourceTexts.lblGratulation, sqlSchnitzelAlertItem, SchnitzelAlertItemText, sqlMenuItem);
                    }

                });
            }
        }

        /// <summary>
        /// Builds the row cell for the category list. Binding paths come from nameof on poiItem
        /// members, so each cell resolves them against its own row item.
        /// </summary>
        protected DataTemplate getPoiItemTemplateItem(bool even)
        {
            return new DataTemplate(() =>
            {
                Grid viewCellContainer = new Grid();
                viewCellContainer.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) }, new ColumnDefinition() };
                viewCellContainer.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) } };
                // The background binds to the even or odd theme color, so a theme change recolors
                // rows without rebuilding them.
                viewCellContainer.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                viewCellContainer.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);

                CachedImageFF img = new CachedImageFF();
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                // The image is made one unit shorter than the size set by the list-image layout,
                // and the shimmer below copies the reduced size.
                img.HeightRequest -= 1;

                BoxView shimmerBackground = new BoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                shimmerBackground.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));

                // A shimmering placeholder in the row color sits under the image until loading
                // ends. Both are bound to HasImage, so rows without an image show neither.
                SfShimmer shimmer = new SfShimmer()
                {
                    CustomView = new Grid()
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                        RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } },
                        Children = {
                        shimmerBackground
                        }
                    }
                };
                shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                shimmer.WidthRequest = img.WidthRequest;
                shimmer.HeightRequest = img.HeightRequest;

                AbsoluteLayout viewCellFromImageLayout = new AbsoluteLayout();
                viewCellFromImageLayout.Children.Add(shimmer);
                viewCellFromImageLayout.Children.Add(img);

                // When the image has loaded, the placeholder is stopped and hidden on the main
                // thread.
                img.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Device.BeginInvokeOnMainThread(() => {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.IsActiveProperty, nameof(poiItem.HasImage));
                img.SetBinding(Xamarin.Forms.View.IsVisibleProperty, nameof(poiItem.HasImage));
                img.SetBinding(CachedImageFF.CacheUrlSource, new Binding(nameof(poiItem.Image), BindingMode.OneWay, fvl));

                shimmer.SetBinding(Xamarin.Forms.View.IsVisibleProperty, nameof(poiItem.HasImage));

                AbsoluteLayout.SetLayoutBounds(viewCellFromImageLayout, new Rectangle(0, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(viewCellFromImageLayout, AbsoluteLayoutFlags.YProportional);
                // Clips the image to rounded corners of 5 units scaled by
                // LayoutSettings.reduzeFaktor.
                TorreviaPancake viewCellPancakeView = new TorreviaPancake { Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent }, CornerRadius = (float)(5 * LayoutSettings.reduzeFaktor), Padding = 0, Content = viewCellFromImageLayout, HasShadow = false , IsClippedToBounds = true };
                AbsoluteLayout.SetLayoutBounds(viewCellPancakeView, new Rectangle(0, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(viewCellPancakeView, AbsoluteLayoutFlags.YProportional);
                viewCellContainer.Children.Add(new AbsoluteLayout { Children = { viewCellPancakeView } }, 0, 0);

                StackLayout viewCellStackLayout = new StackLayout();
                viewCellStackLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                // Keeps the image's accessibility text in step with the bound title. On platforms
                // other than iOS, the localized "image for" prefix is added.
                lblTitle.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs ev) => {
                    if(ev.PropertyName == TextLabel.TextProperty.PropertyName)
                    {
                        img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                    }
                };
                lblTitle.SetBinding(TextLabel.TextProperty, nameof(itemBase.Title));
                lblTitle.VerticalOptions = LayoutOptions.Center;
                viewCellStackLayout.Children.Add(lblTitle);

                Grid poiItemSubRow = new Grid();
                poiItemSubRow.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } };
                poiItemSubRow.VerticalOptions = LayoutOptions.CenterAndExpand;
                StackLayout poiItemSubRowRatings = new StackLayout();
                poiItemSubRowRatings.Orientation = StackOrientation.Horizontal;
                TextLabel lblPoiItemRatingText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblPoiItemRatingText.SetBinding(TextLabel.TextProperty, nameof(poiItem.RatingValue));
                lblPoiItemRatingText.SetBinding(View.IsVisibleProperty, nameof(poiItem.HasRatings));
                TextLabel lblPoiItemRatingFA = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFontAwesomeSolidSubList);
                // The star icon is drawn in fixed RGB(255,195,0) and shown only when the item has
                // ratings.
                lblPoiItemRatingFA.TextColor = Color.FromRgb(255, 195, 0);
                lblPoiItemRatingFA.Text = FontAwesome.FAStar;
                lblPoiItemRatingFA.SetBinding(View.IsVisibleProperty, nameof(poiItem.HasRatings));
                poiItemSubRowRatings.Children.Add(lblPoiItemRatingText);
                poiItemSubRowRatings.Children.Add(lblPoiItemRatingFA);
                // The distance column is decided once, when the template is built, by whether the
                // first point has a Distance. Distances exist only when a GPS fix was available in
                // loadDetailData.
                if (poiKat != null && poiKat.pois != null && poiKat.pois.Any() && !string.IsNullOrEmpty(poiKat.pois[0].Distance)) {
                    TextLabel lblPoiItemDistance = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    lblPoiItemDistance.SetBinding(TextLabel.TextProperty, nameof(poiItem.Distance));
                    poiItemSubRowRatings.Children.Add(lblPoiItemDistance);
                }
                poiItemSubRow.Children.Add(poiItemSubRowRatings, 0, 0);
                TextLabel lblPoiItemOpenstatus = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblPoiItemOpenstatus.SetBinding(TextLabel.TextColorProperty, nameof(poiItem.OpenColor));
                lblPoiItemOpenstatus.SetBinding(TextLabel.TextProperty, nameof(poiItem.Oeffnungstext));
                lblPoiItemOpenstatus.HorizontalTextAlignment = TextAlignment.End;
                // The whole rating, distance and opening row hides when the item's SubVisible is
                // false.
                poiItemSubRow.SetBinding(View.IsVisibleProperty, nameof(poiItem.SubVisible));
                poiItemSubRow.Children.Add(lblPoiItemOpenstatus, 1, 0);
                viewCellStackLayout.Children.Add(poiItemSubRow);
                // The municipality name shows only when GemeindeNameVisible is true for the item.
                TextLabel lblPoiItemGemeinde = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItemItalic);
                lblPoiItemGemeinde.FontAttributes = FontAttributes.Italic;
                lblPoiItemGemeinde.SetBinding(TextLabel.TextProperty, nameof(poiItem.GemeindeName));
                lblPoiItemGemeinde.SetBinding(View.IsVisibleProperty, nameof(poiItem.GemeindeNameVisible));
                viewCellStackLayout.Children.Add(lblPoiItemGemeinde);

                viewCellContainer.Children.Add(viewCellStackLayout, 1, 0);


                AddArrowToList(viewCellContainer);

                return new ViewCell() { View = viewCellContainer };
            });
        }


        /// <summary>
        /// Builds a full-page overlay and adds it to alRootLayout. Every call creates a new overlay
        /// and replaces the field, so the back button and close icon act on the most recent one.
        /// </summary>
        private void CreatePopupPanel(string HeaderText, schnitzeljagdUserPunkteItem alertItem, string AwardText, menuItem sqlMenuItem)
        {
            
                overlayPopUp = new AbsoluteLayout();
                AbsoluteLayout.SetLayoutBounds(overlayPopUp, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(overlayPopUp, AbsoluteLayoutFlags.All);
                TapGestureRecognizer touchClosePanel = new TapGestureRecognizer();
                // Tapping the close icon only hides the overlay; it stays in the layout.
                touchClosePanel.Tapped += (s, e) =>
                {
                    overlayPopUp.IsVisible = false;
                };
                AbsoluteLayout absoluteLayoutSchwarz = new AbsoluteLayout();
                absoluteLayoutSchwarz.BackgroundColor = Color.Black;
                AbsoluteLayout.SetLayoutBounds(absoluteLayoutSchwarz, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(absoluteLayoutSchwarz, AbsoluteLayoutFlags.All);
                // Black backdrop at 50% opacity over the whole page. The content card is centered
                // on top at 80% of the app container width.
                absoluteLayoutSchwarz.Opacity = 0.5f;
                StackLayout horizontalLayoutPopUpContent = new StackLayout();
                horizontalLayoutPopUpContent.VerticalOptions = LayoutOptions.Center;
                horizontalLayoutPopUpContent.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                AbsoluteLayout.SetLayoutBounds(horizontalLayoutPopUpContent, new Rectangle(0.5, 0.5, (LayoutSettings.appContainerWidth * 0.8), -1));
                AbsoluteLayout.SetLayoutFlags(horizontalLayoutPopUpContent, AbsoluteLayoutFlags.PositionProportional);

                Grid gridHotButtonsHeader = new Grid();
                gridHotButtonsHeader.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
                gridHotButtonsHeader.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
                gridHotButtonsHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridHotButtonsHeader.ColumnDefinitions.Add(new ColumnDefinition());
                gridHotButtonsHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

                TextLabel gridHotButtonsHeaderTitel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
                gridHotButtonsHeaderTitel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
                gridHotButtonsHeaderTitel.VerticalOptions = LayoutOptions.Center;
                gridHotButtonsHeaderTitel.HorizontalOptions = LayoutOptions.Start;
                gridHotButtonsHeaderTitel.Text = HeaderText;
                gridHotButtonsHeader.Children.Add(gridHotButtonsHeaderTitel, 0, 0);

                FontAwesomeIconTextLabel gridHotButtonsHeaderClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
                gridHotButtonsHeaderClose.Text = FontAwesome.FATimes;
                gridHotButtonsHeaderClose.AltText = AppResourceTexts.sprclosewindow;
                gridHotButtonsHeaderClose.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;
                gridHotButtonsHeaderClose.GestureRecognizers.Add(touchClosePanel);
                gridHotButtonsHeaderClose.AltText = AppResourceTexts.sprclosewindow;
                AbsoluteLayout.SetLayoutBounds(gridHotButtonsHeaderClose, new Rectangle(1, 0, -1, -1));
                AbsoluteLayout.SetLayoutFlags(gridHotButtonsHeaderClose, AbsoluteLayoutFlags.PositionProportional);
                gridHotButtonsHeaderClose.VerticalOptions = LayoutOptions.Center;
                gridHotButtonsHeaderClose.HorizontalOptions = LayoutOptions.End;
                gridHotButtonsHeader.Children.Add(gridHotButtonsHeaderClose, 1, 0);

                StackLayout rootStack = new StackLayout();
                rootStack.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
                rootStack.Orientation = StackOrientation.Horizontal;
                rootStack.WidthRequest = LayoutSettings.appContainerWidth * 0.8;

                StackLayout carouselPopUpLeftLayout = new StackLayout();
                carouselPopUpLeftLayout.WidthRequest = LayoutSettings.appContainerWidth * 0.35;
                carouselPopUpLeftLayout.VerticalOptions = LayoutOptions.Center;
                carouselPopUpLeftLayout.HorizontalOptions = LayoutOptions.Center;
                TaggedImage carouselPopUpLeftLayoutImage = new TaggedImage();
                // Loads the award image from the app bundle on two platforms and from Assets on
                // the third, using the same file name.
                carouselPopUpLeftLayoutImage.Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("hotButtonsAward.png", "hotButtonsAward.png", "Assets/hotButtonsAward.png"));
                carouselPopUpLeftLayoutImage.VerticalOptions = LayoutOptions.Center;
                carouselPopUpLeftLayoutImage.HorizontalOptions = LayoutOptions.Center;
                carouselPopUpLeftLayoutImage.Aspect = Aspect.AspectFit;
                carouselPopUpLeftLayout.Children.Add(carouselPopUpLeftLayoutImage);
                rootStack.Children.Add(carouselPopUpLeftLayout);


                TextLabel lblAwardPoints = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                // Shows the count with singular or plural wording, for example "1" with lblPunkt
                // and "5" with lblPunkte. When the score is 0 or less, the text is empty.
                lblAwardPoints.Text = alertItem.userpunkte > 0 ? alertItem.userpunkte.ToString() + " " + (alertItem.userpunkte != 1 ? AppResourceTexts.lblPunkte : AppResourceTexts.lblPunkt) : "";
                lblAwardPoints.HorizontalOptions = LayoutOptions.Center;
                TextLabel lblAwardText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                lblAwardText.Text = AwardText;
                lblAwardText.HorizontalOptions = LayoutOptions.Center;
                ActionImage awardMoreText = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAAngleRight, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionRight);
                awardMoreText.CircleSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
                awardMoreText.AltText = AppResourceTexts.sprbtnmehr;
                awardMoreText.HorizontalOptions = LayoutOptions.End;

                TapGestureRecognizer awardMoreTextClick = new TapGestureRecognizer();
                // The arrow hides the overlay first. Quiz awards then open the quiz for this item;
                // other awards open the hunt start with the tile found in loadDetailData, which
                // may be null.
                awardMoreTextClick.Tapped += (s, e) =>
                {
                    overlayPopUp.IsVisible = false;
                    if (alertItem.isQuiz)
                    {
                        OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.quiz, SourceItemData = alertItem });
                    }
                    else
                    {
                        OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.schnitzeljagd, SourceItemData = sqlMenuItem });
                    }
                };
                awardMoreText.GestureRecognizers.Add(awardMoreTextClick);

                StackLayout awardMoreTextPart = new StackLayout();
                awardMoreTextPart.WidthRequest = LayoutSettings.appContainerWidth * 0.65;
                awardMoreTextPart.VerticalOptions = LayoutOptions.Center;
                awardMoreTextPart.Orientation = StackOrientation.Vertical;
                awardMoreTextPart.HorizontalOptions = LayoutOptions.End;
                awardMoreTextPart.Children.Add(lblAwardPoints);
                awardMoreTextPart.Children.Add(lblAwardText);
                awardMoreTextPart.Children.Add(awardMoreText);
                rootStack.Children.Add(awardMoreTextPart);
                overlayPopUp.Children.Add(absoluteLayoutSchwarz);
                horizontalLayoutPopUpContent.Children.Add(gridHotButtonsHeader);
                // The body is wrapped in a ScrollView, so long award text can scroll within the
                // card.
                ScrollView popupContentScroll = new ScrollView();
                popupContentScroll.Content = rootStack;
                horizontalLayoutPopUpContent.Children.Add(popupContentScroll);
                overlayPopUp.Children.Add(horizontalLayoutPopUpContent);
                alRootLayout.Children.Add(overlayPopUp);
            
        }


    }
}
