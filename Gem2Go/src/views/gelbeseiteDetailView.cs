/*
 * Builds a detail page for one entry with address, contact persons, products, opening hours and,
 * for a Verein, news, events and interests, loading it all from the server and stacking it into
 * containers of the base detail view. loadDetailData fetches every list synchronously through the
 * connection and stores filter state and list views in fields. It then posts all page building to
 * the main thread, where action-bar items must be registered before LoadStartElements reads
 * hasActionBarItems. An interest filter combo saves its selection per entry and re-runs
 * GetFilteredNewsList and GetFilteredVeranstaltungsList to refresh the news carousel and the event
 * list. The template builders and DoSwitchContent turn taps into LoadContentEventArgs for
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net;

using Xamarin.Forms;

using zentero.data;
using zentero.data.sql;
using System.Net.Http;
using zentero.data.json;
using System.Collections.ObjectModel;
using FFImageLoading.Forms;
using Syncfusion.XForms.Shimmer;
using XF.Material.Forms.UI.Dialogs;
using static Xamarin.Forms.Label;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail view for one gelbeseiteItem, built on MasterDetailView, whose addContainer,
    /// addActionBarItem, LoadStartElements and OnSwitchContent it uses to lay out content and
    /// navigate. The fields below carry state between loadDetailData, the filter combo's
    /// SelectionChanged handler and the two filter helpers, so they hold values from the most
    /// recent load.
    /// </summary>
    public class gelbeseiteDetailView : MasterDetailView
    {
        /// <summary>
        /// Created empty in the constructor and filled in place by loadFromJson during loading.
        /// Every section, action-bar item and the map pin read from this one instance, so anything
        /// that runs before loading sees whatever the empty item holds.
        /// </summary>
        zentero.data.sql.gelbeseiteItem itemData { get; set; }
        /// <summary>
        /// Holds the ids of the interests the user selected. It is filled from the stored push
        /// setting or the municipality's push list, is replaced by the combo's SelectedItems on
        /// every change, and is read by both filter helpers.
        /// </summary>
        private int selectValue = -1;

        private CarouselView carousel;
        private TorreviaAbsolutelayout alCarousel;
        private Grid gridCarousel;
        /// <summary>
        /// Sizes images in the calendar and event list rows to the list-image width and height from
        /// LayoutSettings. It is used by the "Image" binding in getKalenderItemTemplate; the news
        /// carousel builds its own larger converter.
        /// </summary>
        private ImageSourceValueConverter imageSrcConverter;
        private FilterCombo comboInteressenFilter;
        /// <summary>
        /// Server list "interessenlistvereine" narrowed to the entries whose gsonr equals the
        /// requested DetailOnr, so it holds only this Verein's interests. It stays null when the
        /// request returns null.
        /// </summary>
        private List<jsonInteressenItem> pushListInteressenVereine;
        /// <summary>
        /// Entries for the interest filter combo, one per distinct interest id. Text is the
        /// interest's bez and Value its onrAsInt.
        /// </summary>
        private List<ListBoxHelper.ListBoxEntry> filterList;
        private TorreviaListView VAListView;
        private List<int> selFilterValObj;
        /// <summary>
        /// Positions in filterList of the interests found in selFilterValObj. They are applied to
        /// the combo after its handler is attached, so any SelectionChanged raised by that
        /// assignment already filters news and events.
        /// </summary>
        private List<int> selectedIndices;
        /// <summary>
        /// Container of the "more news" button. It is created late in the main-thread block, so the
        /// filter handler may find it null and checks for that.
        /// </summary>
        private StackLayout slMehrNews;
        /// <summary>
        /// Set once the interest filter has re-filtered news. When the "more" button is built
        /// afterwards, it then starts hidden instead of using the count of the unfiltered list.
        /// </summary>
        private bool newsAreFiltered;
        private StackLayout slMehrVA;
        private bool vaAreFiltered;
        /// <summary>
        /// Set when the page was opened from an interest (SenderItem of exactly type
        /// vereinsInteresseItem). While it is set, the calendar, filter combo, Verein subscription
        /// action and product sections are skipped. News and events are then narrowed to this
        /// interest's onrAsInt, and the header shows its name and member count.
        /// </summary>
        vereinsInteresseItem vereinsInteresseSenderItem;
        /// <summary>
        /// The user's interests in this Verein, meaning the items with HasInteresse set. It is
        /// assigned only when the connection has a SessionId, and that same check guards its use
        /// when the interest chips are placed.
        /// </summary>
        List<vereinsInteresseItem> filteredSqlVereinsList;
        private busyIndicatorView busyLoader;

        public gelbeseiteDetailView()
        {
            // Replaced on every construction, so a new view never shows data of an earlier item;
            // loadDetailData fills this object rather than creating another.
            itemData = new zentero.data.sql.gelbeseiteItem();

            // Image requests for list rows ask for the list-image size, so the converter can fetch
            // images scaled to the thumbnail cell.
            this.imageSrcConverter = new ImageSourceValueConverter()
            {
                PreferedWidth = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage),
                PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage),
            };            
        }

        public override bool CanShare() { return true; }
        /// <summary>
        /// Gives the map a single pin built from the entry's coordinates, title, photo and map
        /// icon. Returns null only when itemData is null.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {

            if (itemData == null)
                return null;

            var ret = new mapViewData()
            {
                Pins = new List<mapViewDataPin>()
            };

            ret.Pins.Add(new mapViewDataPin()
            {
                Latitude = itemData.Latitude,
                Longitude = itemData.Longitude,
                PinTitle = itemData.Title,
                PinFoto = itemData.Foto,
                PinIcon = itemData.MapIcon,
                PinIconDesc = itemData.MapIconDesc,
            });

            return ret;
        }
        /// <summary>
        /// Runs the whole load. It requests the detail record and, depending on its flags, calendar
        /// entries, interests, the user's interests, news and events, waiting on each with .Result.
        /// Controls are assembled in local StackLayouts. A single BeginInvokeOnMainThread block
        /// then adds action-bar items and places sections in a fixed order, drawing separator lines
        /// between them. If the server does not return exactly one record, nothing is built.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // True only when the source item already has product categories. The flag is sent to
            // the server as "showproduktandtags" and later decides whether the product category
            // and tag sections are rendered.
            bool showproduktandtags = false;
            if (data.SourceItem != null && data.SourceItem is zentero.data.sql.gelbeseiteItem)
            {
                var f = (zentero.data.sql.gelbeseiteItem)data.SourceItem;

                if (f.ProduktKategorieList != null && f.ProduktKategorieList.Any())
                    showproduktandtags = true;
            }

            // Requests the detail record using the incoming function name, DetailOnr and
            // DetailOnrGnr. .Result blocks until the response arrives.
            var pushlist = connection.getDataList<jsonGelbeSeiteListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()), new KeyValuePair<string, string>("showproduktandtags", showproduktandtags.ToString())).Result;

            // An exact type comparison, so a subclass of vereinsInteresseItem would not switch the
            // page into interest mode.
            if(data.SenderItem != null && data.SenderItem.GetType() == typeof(vereinsInteresseItem))
            {
                vereinsInteresseSenderItem = (vereinsInteresseItem)data.SenderItem;
            }

            // Exactly one record is required; an empty list or more than one record leaves the
            // page without content or action items.
            if (pushlist != null && pushlist.Count == 1)
            {
                List<jsonKalenderListItem> KalenderList = null;
                List<kalenderItem> sqlKalenderList = new List<kalenderItem>();

                var VeranstaltungList = (List<jsonVeranstaltungListItem>)null;
                List<veranstaltungItem> sqlVeranstaltungList = new List<veranstaltungItem>();

                var NewsList = (List<jsonNewsListItem>)null;
                List<newsItem> sqlNewsList = new List<newsItem>();

                // Copies the server record into the shared itemData using the connection's Gnr.
                // The later requests use itemData.onrAsInt and onrGnrAsInt, so this must run
                // first.
                itemData.loadFromJson(connection.Gnr, false, pushlist[0]);

                var slKalender = new StackLayout();
                var slVeranstaltungen = new StackLayout();
                var slVereinsInteresse = new StackLayout();

                //Neuen Kalender laden
                if (pushlist[0].showkalendar == true && vereinsInteresseSenderItem == null)
                {
                    // Calendar entries are requested only when the record's showkalendar flag is
                    // set and the page was not opened from an interest. The section is built only
                    // if at least one entry comes back.
                    KalenderList = connection.getDataList<jsonKalenderListItem>(Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteKalender.ToString(), new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString())).Result;
                    if (KalenderList != null && KalenderList.Count != 0)
                    {
                        var title = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        title.Text = AppResourceTexts.lblKalenderTermine;
                        title.AltText = title.Text + " " + AppResourceTexts.lblUeberschrift;
                        sqlKalenderList = new List<kalenderItem>();

                        for (int i = 0; i < KalenderList.Count; i++)
                        {
                            kalenderItem kalItem = new kalenderItem();
                            kalItem.loadFromJson(connection.Gnr, true, KalenderList[i]);

                            if (kalItem != null)
                                sqlKalenderList.Add(kalItem);
                        }



                        var lvTermine = new TorreviaListView(false);
                        // The image column is reserved when at least one entry has a non-empty
                        // foto; otherwise the template gives that column width 0.
                        var lvHasImages = sqlKalenderList.Any(x => !string.IsNullOrEmpty(x.foto));

                        // Even and odd row templates differ only in their background colour
                        // binding.
                        var templateSelector = new AlternateColorDataTemplateSelector();
                        templateSelector.EvenTemplate = getKalenderItemTemplate(lvHasImages, false, true);
                        templateSelector.OddTemplate = getKalenderItemTemplate(lvHasImages, false, false);

                        lvTermine.ItemTemplate = templateSelector;
                        lvTermine.ItemsSource = new ObservableCollection<itemBase>(sqlKalenderList);
                        // Sizes the list so that all rows show without inner scrolling: 10 times
                        // reduzeFaktor plus one ListItem height per entry. With reduzeFaktor 1, a
                        // row height of 60 and 3 entries, the request is 10 + 180 = 190.
                        lvTermine.HeightRequest = (10 * LayoutSettings.reduzeFaktor) + (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * sqlKalenderList.Count);
                        // Tapping a calendar row goes through DoSwitchContent's
                        // ItemTappedEventArgs branch and opens kalenderDetail for the tapped item.
                        lvTermine.ItemTapped += (s, e) => { DoSwitchContent(s, e, Gem2GoHttpConnection.Gem2GoFunktion.kalenderDetail); };
                        lvTermine.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                        // The list background depends on whether the count is odd or even: 4
                        // entries bind "ColorBackgroundOdd" and 3 bind "ColorBackgroundEven".
                        lvTermine.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(sqlKalenderList.Count % 2 == 0 ? "ColorBackgroundOdd" : "ColorBackgroundEven"));

                        slKalender.Children.Add(title);
                        slKalender.Children.Add(lvTermine);
                    }
                }

                List<pushTags> PushTags = null;
                List<string> TypoOnr = new List<string>();

                // Both lists are reset on every load, so a reload never keeps the selection of the
                // previous item.
                selFilterValObj = new List<int>();
                selectedIndices = new List<int>();
                string pushGelbeSeiteSetting = null; //Bsp.: 1;2;3

                #region interessenAuswahl

                // Works out which interests start out selected. A stored per-entry setting wins.
                // When none is stored, the TypoOnr values of the municipality push list rows for
                // this onr with an empty HnrId are used, and a hint dialog is shown. Any exception
                // in here is caught and ignored, which leaves selFilterValObj at whatever it held
                // when the exception occurred.
                if (itemData.IsVerein)
                {
                    try
                    {
                        // Read as a semicolon-separated string under GSVereinFilterSetting. The
                        // filter handler writes this same key whenever the selection changes.
                        pushGelbeSeiteSetting = zentero.data.SqlDatabase.getPushSetting<string>(connection.Gnr, itemData.onr, pushSettings.PushSettingType.GSVereinFilterSetting);

                        if (pushGelbeSeiteSetting == null)
                        {
                            PushTags = zentero.data.SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);

                            if (PushTags != null && PushTags.Any())
                            {
                                TypoOnr = PushTags.Where(w => w.Onr == itemData.onrAsInt && String.IsNullOrEmpty(w.HnrId)).Select(s => s.TypoOnr).ToList();

                                if (TypoOnr != null && TypoOnr.Any())
                                {
                                    //TypoOnr von der Gemeinde = Interessen im Verein welches User registriert hat
                                    selFilterValObj = TypoOnr.Select(s => int.Parse(s)).ToList();

                                    // The hint is posted to the main thread because this part of
                                    // the load does not touch the UI directly.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblHinweisGsVereinFilter, App.MessageBoxButtons.Ok);
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Values that fail to parse are skipped, so "4;x;9" yields [4, 9] and
                            // an empty string yields an empty selection.
                            string[] a = pushGelbeSeiteSetting.Split(';');
                            foreach (string element in a)
                            {
                                int element_val = 0;
                                if(Int32.TryParse(element, out element_val))
                                    selFilterValObj.Add(element_val);
                            }
                        }
                    }
                    catch (Exception) { } 
                }



                if (itemData.IsVerein)
                {
                    // The full interest list is requested and narrowed to this entry's DetailOnr.
                    // A null response leaves the field null, and then no filter combo is built.
                    pushListInteressenVereine = connection.getDataList<jsonInteressenItem>("interessenlistvereine", null).Result;
                    pushListInteressenVereine = pushListInteressenVereine != null ? pushListInteressenVereine.Where(f => f.gsonr == data.DetailOnr).ToList() : null; //Interessen von diesem Verein

                    filterList = new List<ListBoxHelper.ListBoxEntry>();

                    // Counts only the entries actually added to filterList, so the indices stored
                    // in selectedIndices line up with the combo's positions after duplicates are
                    // skipped.
                    int c = 0;
                    if (pushListInteressenVereine != null && pushListInteressenVereine.Any())
                    {
                        foreach (jsonInteressenItem interesseVerein in pushListInteressenVereine)
                        {

                            ListBoxHelper.ListBoxEntry entry = new ListBoxHelper.ListBoxEntry()
                            {
                                Text = interesseVerein.bez,
                                Value = interesseVerein.onrAsInt
                            };

                            // Duplicate ids are skipped before the index counter moves. Interests
                            // with ids 4, 4, 9 and a selection of [9] give filterList [4, 9] and
                            // selectedIndices [1].
                            if (filterList.Any(a => a.Value.Equals(interesseVerein.onrAsInt)))
                            {
                                continue;
                            }
                            filterList.Add(entry);

                            if (selFilterValObj != null && selFilterValObj.Any(a => a == ((int)entry.Value)))//Vereinsinteressen markieren
                            {
                                selectedIndices.Add(c);
                            }

                            c++;
                        }
                    }

                    // The user's own interests need a logged-in session. Without a SessionId, no
                    // chip row is built and filteredSqlVereinsList keeps its previous value.
                    if (!string.IsNullOrEmpty(connection.SessionId))
                    {
                        var KeyVal = new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString());
                        var KeyValGnr = new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString());
                        var KeyValIsVerein = new KeyValuePair<string, string>("isVerein", this.itemData.IsVerein.ToString());

                        List<jsonVereinsInteresse> vereinsInteresseList = connection.getDataList<jsonVereinsInteresse>("interessenlistbenutzer", KeyVal, KeyValGnr, KeyValIsVerein).Result?.ToList();

                        var sqlList = new List<vereinsInteresseItem>();
                        if (vereinsInteresseList != null && vereinsInteresseList.Count > 0)
                        {
                            foreach (jsonVereinsInteresse item in vereinsInteresseList)
                            {
                                vereinsInteresseItem intItem = new vereinsInteresseItem();
                                intItem.loadFromJson(connection.Gnr, true, item);

                                if (intItem != null)
                                    sqlList.Add(intItem);
                            }
                        }
                        // Only interests marked HasInteresse become chips. An empty result still
                        // builds the title and scroll view, but the placement check later needs a
                        // count above 0.
                        this.filteredSqlVereinsList = sqlList.Where(w => w.HasInteresse).ToList(); //alle Interessen die User im Verein haben

                        var title = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        title.Text = AppResourceTexts.textVMWechselnZu;
                        title.AltText = title.Text + " " + AppResourceTexts.lblUeberschrift;
                        var scvr = new ScrollView();
                        var hr = new Grid();
                        hr.HorizontalOptions = LayoutOptions.Center;
                        // Top and bottom padding are each 1.5 % of the container height, for
                        // example 12 for a height of 800.
                        hr.Padding = new Thickness(0, LayoutSettings.appContainerHeight * 0.015, 0, LayoutSettings.appContainerHeight * 0.015);
                        hr.ColumnSpacing = 10;
                        hr.ColumnDefinitions = new ColumnDefinitionCollection();
                        // One auto-width column per interest, each holding a tappable chip from
                        // GetInteressePancake, all in row 0. The horizontal ScrollView lets the
                        // chips run past the screen width.
                        for (int i = 0; i < this.filteredSqlVereinsList.Count; i++)
                        {
                            hr.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto }); //Spalte
                            hr.Children.Add(GetInteressePancake(this.filteredSqlVereinsList[i]), i, 0); //Zeile
                        }

                        scvr.Orientation = ScrollOrientation.Horizontal; //Damit man das Scrollen kann
                        scvr.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
                        scvr.Content = hr;
                        slVereinsInteresse.Children.Add(title);
                        slVereinsInteresse.Children.Add(scvr);

                    }

                    //neue News laden
                    NewsList = connection.getDataList<jsonNewsListItem>(Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteNews.ToString(), new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString()), new KeyValuePair<string, string>("isVerein", this.itemData.IsVerein.ToString())).Result;

                    // News are requested for this entry. When the page was opened from an
                    // interest, only news whose interessen contain that interest's onrAsInt are
                    // kept, so news without interests drop out. NewsList keeps this narrowed list,
                    // and the filter handler later works on it.
                    var filteredNewsList = new List<jsonNewsListItem>();
                    if (NewsList != null && NewsList.Count != 0)
                    {
                        if (vereinsInteresseSenderItem != null)
                        {
                            NewsList = NewsList.Where(w => w.interessen != null && w.interessen.Any(a => a == vereinsInteresseSenderItem.onrAsInt)).ToList();
                        }
                        filteredNewsList = NewsList.ToList();
                    }

                    if (filteredNewsList != null && filteredNewsList.Count != 0)
                    {
                        var title = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        title.Text = AppResourceTexts.lblNews;
                        title.AltText = title.Text + " " + AppResourceTexts.lblUeberschrift;

                        sqlNewsList = new List<newsItem>();

                        // Only the first five items go into the carousel. The "more" button, shown
                        // when the list has more than five, opens the full list.
                        foreach (jsonNewsListItem item in filteredNewsList.Take(5)) //Nur die 5 neuesten News im Carousel anzeigen
                        {
                            newsItem evntItem = new newsItem();
                            evntItem.loadFromJson(connection.Gnr, true, item);

                            if (evntItem != null)
                                sqlNewsList.Add(evntItem);
                        }

                        // Carousel height starts from the container height, minus three top/bottom
                        // bar heights and 60, minus the bottom safe-area inset when there is one.
                        // For 800, bars of 50 and an inset of 34: 800 − 150 − 60 − 34 = 556. A
                        // third of that (183 after the int cast) becomes both the image height and
                        // the grid row height.
                        var carouselData = LayoutSettings.appContainerHeight - (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) * 3) - 60;

                        if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
                        {
                            carouselData -= Tools.safeArea.Bottom;
                        }
                        else if (Tools.safeArea.Bottom > 0)
                        {
                            carouselData -= Tools.safeArea.Bottom;
                        }

                        // A carousel image requests the full container width and a third of the
                        // computed height. Centering is turned off for these images, unlike in the
                        // list converter.
                        var c_isvc = new ImageSourceValueConverter()
                        {
                            PreferedWidth = (int)LayoutSettings.appContainerWidth,
                            PreferedHeight = (int)(carouselData * 0.33),
                            UseCentering = false
                        };

                        this.alCarousel = new TorreviaAbsolutelayout();
                        AbsoluteLayout.SetLayoutBounds(alCarousel, new Rectangle(0, 0, 1, 1));
                        AbsoluteLayout.SetLayoutFlags(alCarousel, AbsoluteLayoutFlags.SizeProportional);

                        carousel = new CarouselView();
                        // Neighbouring news cards stay partly visible at the sides, by twice the
                        // left content spacing.
                        carousel.PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 2;
                        carousel.Position = 0;
                        carousel.VerticalOptions = LayoutOptions.FillAndExpand;
                        carousel.HorizontalOptions = LayoutOptions.FillAndExpand;

                        // Mandatory snapping with center alignment makes every swipe come to rest
                        // with one card centred.
                        carousel.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                        {
                            ItemSpacing = 0,
                            SnapPointsAlignment = SnapPointsAlignment.Center,
                            SnapPointsType = SnapPointsType.Mandatory,
                        };

                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            // On iOS the whole carousel is kept out of the accessibility tree. The
                            // template instead names each card's image once its title text is set.
                            AutomationProperties.SetIsInAccessibleTree(carousel, false); //Imageview an und für sich muss auf Invisible gesetzt werden, jedoch problem bei Carousel(Platform = iOS)
                        }

                        carousel.ItemTemplate = getHighLightTemplate(c_isvc);

                        carousel.BindingContext = new highlightItem();
                        carousel.ItemsSource = sqlNewsList;

                        this.alCarousel.Children.Add(carousel);

                        var carouselWord = new StackLayout()
                        {
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor)
                        };

                        var carouselTitle = new TextLabel();
                        carouselTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        carouselTitle.VerticalTextAlignment = TextAlignment.Center;
                        carouselTitle.Text = AppResourceTexts.lblHighlightHeader;
                        carouselTitle.AltText = carouselTitle.Text + " " + AppResourceTexts.lblUeberschrift;

                        // Caps the heading font at 2.5 % of the container height, for example at
                        // 20 for a height of 800, so small screens do not get oversized headings.
                        if (carouselTitle.CustomFontSize > LayoutSettings.appContainerHeight * 0.025)
                            carouselTitle.CustomFontSize = LayoutSettings.appContainerHeight * 0.025; //Nur auf großen gerät große sätze zulassen
                        carouselWord.Children.Add(carouselTitle);

                        TorreviaStacklayout hardStkl = new TorreviaStacklayout()
                        {
                            Spacing = 0,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };

                        hardStkl.Children.Add(carouselWord);
                        hardStkl.Children.Add(this.alCarousel);


                        // A single-cell grid whose row height is the same third of the carousel
                        // height used for the images. The filter handler toggles its IsVisible,
                        // and the Verein news section places it.
                        this.gridCarousel = new Grid() { ColumnSpacing = 0, };
                        this.gridCarousel.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                        this.gridCarousel.RowDefinitions.Add(new RowDefinition() { Height = (int)(carouselData * 0.33) });

                        gridCarousel.Children.Add(hardStkl, 0, 0);
                    }
                }
                #endregion interessenAuswahl

                // Events are loaded when the record's showva flag is set, or always for a Verein.
                if (pushlist[0].showva == true || itemData.IsVerein)
                {
                    var KeyVal = new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString());
                    var KeyValGnr = new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString());
                    var KeyValIsVerein = new KeyValuePair<string, string>("isVerein", this.itemData.IsVerein.ToString());
                    // Tells the server whether the page was opened from an interest; the response
                    // is then narrowed client-side to that interest as well.
                    var KeyValInternVerein = new KeyValuePair<string, string>("isInternVerein", vereinsInteresseSenderItem != null ? "true" : "false");

                    VeranstaltungList = connection.getDataList<jsonVeranstaltungListItem>(Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteEvents.ToString(), KeyVal, KeyValGnr, KeyValIsVerein, KeyValInternVerein).Result;
                    var VAList = new List<jsonVeranstaltungListItem>();
                    if (VeranstaltungList != null && VeranstaltungList.Count > 0)
                    {
                        if (vereinsInteresseSenderItem != null)
                        {
                            VeranstaltungList = VeranstaltungList.Where(w => w.interessen != null && w.interessen.Any(a => a == vereinsInteresseSenderItem.onrAsInt)).ToList(); //nach Interessen filtern
                        }

                        VAList = VeranstaltungList.ToList();
                    }

                    if (VAList.Count != 0)
                    {
                        var title = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        title.Text = AppResourceTexts.lblVeranstaltungsTermine;
                        title.AltText = title.Text + " " + AppResourceTexts.lblUeberschrift;

                        sqlVeranstaltungList = new List<veranstaltungItem>();

                        // Only the first five events are listed. slMehrVA offers the rest when the
                        // list holds more than five.
                        foreach (jsonVeranstaltungListItem item in VAList.Take(5))
                        {
                            veranstaltungItem evntItem = new veranstaltungItem();
                            evntItem.loadFromJson(connection.Gnr, true, item);

                            if (evntItem != null)
                                sqlVeranstaltungList.Add(evntItem);
                        }

                        this.VAListView = new TorreviaListView(false);
                        var lvHasImages = sqlVeranstaltungList.Any(x => !string.IsNullOrEmpty(x.Foto));

                        var templateSelector = new AlternateColorDataTemplateSelector();
                        // For a Verein the rows show a date badge instead of an image column,
                        // because hasDateView takes precedence in getKalenderItemTemplate.
                        templateSelector.EvenTemplate = getKalenderItemTemplate(lvHasImages, itemData.IsVerein, true);
                        templateSelector.OddTemplate = getKalenderItemTemplate(lvHasImages, itemData.IsVerein, false);

                        this.VAListView.ItemTemplate = templateSelector;
                        this.VAListView.ItemsSource = new ObservableCollection<itemBase>(sqlVeranstaltungList);
                        this.VAListView.HeightRequest = (10 * LayoutSettings.reduzeFaktor) + (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * sqlVeranstaltungList.Count);
                        // Tapping an event opens DoShowVeranstaltungsDetail. In interest mode,
                        // DoSwitchContent first copies the event's begin date into the sender
                        // interest.
                        this.VAListView.ItemTapped += (s, e) => { DoSwitchContent(s, e, Gem2GoHttpConnection.Gem2GoFunktion.DoShowVeranstaltungsDetail); };
                        this.VAListView.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                        this.VAListView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(sqlVeranstaltungList.Count % 2 == 0 ? "ColorBackgroundOdd" : "ColorBackgroundEven"));

                        slVeranstaltungen.Children.Add(title);
                        slVeranstaltungen.Children.Add(this.VAListView);
                    }
                }
                // Everything from here creates or changes visible elements, so it runs on the main
                // thread. The order of sections below is the order in which they appear on the
                // page.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var areContentAdded = false;

                    #region Filter
                    // The interest filter appears only for a Verein with at least one interest,
                    // and not when the page was opened from an interest, because that mode already
                    // fixes the filter.
                    if (this.filterList != null && this.filterList.Count > 0 && vereinsInteresseSenderItem == null) //Filter von den Interessen
                    {
                        List<View> filterViewList = new List<View>();

                        this.comboInteressenFilter = new FilterCombo(AppResourceTexts.lblInteresse, false, true, AppResourceTexts.lblKeineAuswahl); //Interessen können wirklich auch keine ausgewählt sein.

                        this.comboInteressenFilter.ComboBoxSource = this.filterList;
                        filterViewList.Add(this.comboInteressenFilter);
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViewList, FontAwesome.FAFilter);

                        // On every selection change the new selection is stored under the
                        // per-entry key and both lists are filtered again. The carousel is emptied
                        // and reset to position 0 before the new first five news are assigned. The
                        // event list gets a new source and height. The "more" buttons show only
                        // when more than five items pass the filter.
                        this.comboInteressenFilter.SelectionChanged += (s, e) =>
                        {
                            this.selFilterValObj = this.comboInteressenFilter.SelectedItems;

                            SqlDatabase.setPushSetting(connection.Gnr, itemData.onr, pushSettings.PushSettingType.GSVereinFilterSetting, this.selFilterValObj != null ? string.Join(";", this.selFilterValObj) : ""); //Bsp.: 1;2;3

                            var filteredNewsList = new List<jsonNewsListItem>();
                            // Only runs once the carousel exists, that is, when news were found at
                            // load time. NewsList here is the list already narrowed for interest
                            // mode.
                            if (NewsList != null && NewsList.Count != 0 && this.carousel != null && this.gridCarousel != null)
                            {
                                filteredNewsList = GetFilteredNewsList(NewsList);
                                sqlNewsList = new List<newsItem>();

                                this.carousel.ItemsSource = new List<newsItem>();
                                this.carousel.Position = 0;
                                // The whole carousel block is hidden when no news pass the filter,
                                // and shown again when a later selection brings items back.
                                this.gridCarousel.IsVisible = filteredNewsList != null && filteredNewsList.Count != 0;
                                if (this.slMehrNews != null)
                                {
                                    this.slMehrNews.IsVisible = (filteredNewsList != null && filteredNewsList.Count > 5);
                                }

                                // Marks that filtering has happened, so a "more news" button
                                // created after this point starts hidden.
                                this.newsAreFiltered = true;

                                if (filteredNewsList != null && filteredNewsList.Count != 0)
                                {
                                    foreach (jsonNewsListItem item in filteredNewsList.Take(5))
                                    {
                                        newsItem evntItem = new newsItem();
                                        evntItem.loadFromJson(connection.Gnr, true, item);

                                        if (evntItem != null)
                                            sqlNewsList.Add(evntItem);
                                    }

                                    this.carousel.ItemsSource = sqlNewsList;
                                }

                                
                            }

                            var filteredVAList = new List<jsonVeranstaltungListItem>();
                            // Event re-filtering applies only to a Verein with a built event list.
                            // Otherwise the event section stays as loaded.
                            if (itemData.IsVerein && VeranstaltungList != null && VeranstaltungList.Count != 0 && this.VAListView != null)
                            {

                                filteredVAList = GetFilteredVeranstaltungsList(VeranstaltungList);
                                sqlVeranstaltungList = new List<veranstaltungItem>();

                                // Hides the title together with the list when no event passes the
                                // filter.
                                slVeranstaltungen.IsVisible = filteredVAList != null && filteredVAList.Count != 0;
                                if (this.slMehrVA != null)
                                {
                                    this.slMehrVA.IsVisible = (filteredVAList != null && filteredVAList.Count > 5);
                                }

                                this.vaAreFiltered = true;

                                if (filteredVAList != null && filteredVAList.Count != 0)
                                {
                                    foreach (jsonVeranstaltungListItem item in filteredVAList.Take(5))
                                    {
                                        veranstaltungItem evntItem = new veranstaltungItem();
                                        evntItem.loadFromJson(connection.Gnr, true, item);

                                        if (evntItem != null)
                                            sqlVeranstaltungList.Add(evntItem);
                                    }
                                }

                                this.VAListView.ItemsSource = new ObservableCollection<itemBase>(sqlVeranstaltungList);
                                // Recomputes the height from the new row count, so 2 matching
                                // events give 10·reduzeFaktor + 2·ListItem height.
                                this.VAListView.HeightRequest = (10 * LayoutSettings.reduzeFaktor) + (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * sqlVeranstaltungList.Count);
                            }
                        };

                        // Applied after SelectionChanged is subscribed, so if assigning the
                        // indices raises the event, the stored selection immediately filters news
                        // and events.
                        if(this.selectedIndices != null && this.selectedIndices.Any())
                        {
                            this.comboInteressenFilter.SelectedIndices = this.selectedIndices;
                        }
                    }

                    // A poiItem source with a ratings list gets a review action. When at least one
                    // rating exists, its label is prefixed with RatingValue and "|".
                    if (data.SourceItem != null && data.SourceItem is poiItem)
                    {
                        poiItem po = (poiItem)data.SourceItem;
                        if (po.ratings != null)
                            this.addActionBarItem(ActionType.Review, po, (po.ratings.Count > 0 ? po.RatingValue + "|" : "") + AppResourceTexts.lblBewerten);
                    }


                    //File
                    if (!string.IsNullOrEmpty(this.itemData.Datei))
                    {
                        this.addActionBarItem(ActionType.File, new FileData() { FileUrl = this.itemData.Datei, FileSize = this.itemData.DateiSize, FileBez = this.itemData.DateiBez, FileExtension = this.itemData.DateiExtension }, AppResourceTexts.lblFile);
                    }


                    ContactData contData = null;


                    // The phone action uses the first non-empty number in this order: AdrTel1,
                    // AdrTel2, KonTel1, KonTel2, VorTel1. The name comes from Bez for address and
                    // VorTel1 numbers, and from the contact person's name fields for Kon numbers.
                    if (!string.IsNullOrEmpty(this.itemData.AdrTel1)) { contData = new ContactData() { Telefon1 = this.itemData.AdrTel1, Nachname = this.itemData.Bez }; }
                    else if (!string.IsNullOrEmpty(this.itemData.AdrTel2)) { contData = new ContactData() { Telefon1 = this.itemData.AdrTel2, Nachname = this.itemData.Bez }; }
                    else if (!string.IsNullOrEmpty(this.itemData.KonTel1)) { contData = new ContactData() { Telefon1 = this.itemData.KonTel1, Vorname = this.itemData.KonVorname, Nachname = this.itemData.KonNachname, TitelVorangestellt = this.itemData.KonTitel, TitelNachgestellt = this.itemData.KonHTitel }; }
                    else if (!string.IsNullOrEmpty(this.itemData.KonTel2)) { contData = new ContactData() { Telefon1 = this.itemData.KonTel2, Vorname = this.itemData.KonVorname, Nachname = this.itemData.KonNachname, TitelVorangestellt = this.itemData.KonTitel, TitelNachgestellt = this.itemData.KonHTitel }; }
                    else if (!string.IsNullOrEmpty(this.itemData.VorTel1)) { contData = new ContactData() { Telefon1 = this.itemData.VorTel1, Nachname = this.itemData.Bez }; }
                    if (contData != null) { this.addActionBarItem(ActionType.Telefon, contData); }

                    contData = null;
                    // The mail action uses the first non-empty address in this order: AdrEmail,
                    // KonEmail, KonEmail2, VorEmail, together with the name fields of the person
                    // the address belongs to.
                    if (!string.IsNullOrEmpty(this.itemData.AdrEmail)) { contData = new ContactData() { EMail = this.itemData.AdrEmail, Nachname = this.itemData.Bez }; }
                    else if (!string.IsNullOrEmpty(this.itemData.KonEmail)) { contData = new ContactData() { EMail = this.itemData.KonEmail, Vorname = this.itemData.KonVorname, Nachname = this.itemData.KonNachname, TitelVorangestellt = this.itemData.KonTitel, TitelNachgestellt = this.itemData.KonHTitel }; }
                    else if (!string.IsNullOrEmpty(this.itemData.KonEmail2)) { contData = new ContactData() { EMail = this.itemData.KonEmail2, Vorname = this.itemData.KonVorname2, Nachname = this.itemData.KonNachname2, TitelVorangestellt = this.itemData.KonTitel2, TitelNachgestellt = this.itemData.KonHTitel2 }; }
                    else if (!string.IsNullOrEmpty(this.itemData.VorEmail)) { contData = new ContactData() { EMail = this.itemData.VorEmail, Vorname = this.itemData.VorVorname, Nachname = this.itemData.VorNachname, TitelVorangestellt = this.itemData.VorTitel, TitelNachgestellt = this.itemData.VorHTitel }; }
                    if (contData != null) { this.addActionBarItem(ActionType.Mail, contData); }

                    contData = null;
                    // The save-contact action prefers the address data when any of AdrTel1,
                    // AdrTel2, AdrStrasse or AdrEmail is set. AdrTel1 goes into Mobile and AdrTel2
                    // into Telefon1. Otherwise it falls back to the first contact person with a
                    // name, then the second, then the VorTel1 person.
                    if (!string.IsNullOrEmpty(this.itemData.AdrTel1) || !string.IsNullOrEmpty(this.itemData.AdrTel2) || !string.IsNullOrEmpty(this.itemData.AdrStrasse) || !string.IsNullOrEmpty(this.itemData.AdrEmail)) { contData = new ContactData() { Nachname = this.itemData.Bez, Mobile = this.itemData.AdrTel1, Telefon1 = this.itemData.AdrTel2, Strasse = this.itemData.AdrStrasse, Hausnummer = this.itemData.AdrHNr, Plz = this.itemData.AdrPlz, Ort = this.itemData.AdrOrt, EMail = this.itemData.AdrEmail, Web = this.itemData.AdrLink }; }
                    else if (!string.IsNullOrEmpty(this.itemData.KonVorname) || !string.IsNullOrEmpty(this.itemData.KonNachname)) { contData = new ContactData() { Vorname = this.itemData.KonVorname, Nachname = this.itemData.KonNachname, TitelVorangestellt = this.itemData.KonTitel, TitelNachgestellt = this.itemData.KonHTitel, Telefon1 = this.itemData.KonTel1, Strasse = this.itemData.KonStrasse, Hausnummer = this.itemData.KonHNr, Plz = this.itemData.KonPlz, Ort = this.itemData.KonOrt, EMail = this.itemData.KonEmail }; }
                    else if (!string.IsNullOrEmpty(this.itemData.KonVorname2) || !string.IsNullOrEmpty(this.itemData.KonNachname2)) { contData = new ContactData() { Vorname = this.itemData.KonVorname2, Nachname = this.itemData.KonNachname2, TitelVorangestellt = this.itemData.KonTitel2, TitelNachgestellt = this.itemData.KonHTitel2, Telefon1 = this.itemData.KonTel2, Strasse = this.itemData.KonStrasse2, Hausnummer = this.itemData.KonHNr2, Plz = this.itemData.KonPlz2, Ort = this.itemData.KonOrt2, EMail = this.itemData.KonEmail2 }; }
                    else if (!string.IsNullOrEmpty(this.itemData.VorTel1)) { contData = new ContactData() { Vorname = this.itemData.VorVorname, Nachname = this.itemData.VorNachname, TitelVorangestellt = this.itemData.VorTitel, TitelNachgestellt = this.itemData.VorHTitel, Telefon1 = this.itemData.VorTel1, Strasse = this.itemData.VorStrasse, Hausnummer = this.itemData.VorHNr, Plz = this.itemData.VorPlz, Ort = this.itemData.VorOrt, EMail = this.itemData.VorEmail }; }
                    if (contData != null) { this.addActionBarItem(ActionType.Contact, contData); }

                    // The Verein subscription action is offered only outside interest mode.
                    if(itemData.IsVerein && vereinsInteresseSenderItem == null) { this.addActionBarItem(ActionType.VereinAbo, itemData); }

                    // The BonusUnternehmen action appears only when the app is not running in
                    // bonus-world mode.
                    if (itemData.IsBonusWeltObjekt && !Tools.IsBonusWorld)
                    {
                        this.addActionBarItem(ActionType.BonusUnternehmen, itemData);
                    }
                    #endregion

                    #region Content

                    // Must follow all addActionBarItem calls above, because it passes whether any
                    // action-bar items exist. In interest mode the header shows the interest's
                    // name and a member line; otherwise it shows the entry title.
                    if (vereinsInteresseSenderItem != null)
                    {
                        this.LoadStartElements(itemData.Foto, vereinsInteresseSenderItem.Bezeichnung, vereinsInteresseSenderItem.Members > 0 ? AppResourceTexts.lblMitglieder + ": " + vereinsInteresseSenderItem.Members.ToString() : "Derzeit keine noch keine Mitglieder vorhanden", !this.hasActionBarItems(), false, true, false, itemData.Fotos);
                    }
                    else
                    {
                        this.LoadStartElements(itemData.Foto, itemData.Title, null, !this.hasActionBarItems(), false, true, false, itemData.Fotos);
                    }
                    this.addActionsGrid(false);

                    //Branchen
                    if (!string.IsNullOrEmpty(this.itemData.Branchen))
                    {
                        // Each section draws a separator line only when something came before it,
                        // so lines appear between sections but never above the first one.
                        if (areContentAdded)
                            this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        areContentAdded = true;

                        var lblBranchen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        lblBranchen.Text = this.itemData.BranchenUe;
                        lblBranchen.AltText = lblBranchen.Text + " " + AppResourceTexts.lblUeberschrift;

                        var wvBranchen = new WebViewRender(center: true, useCookies: false, usePadding: true)
                        {
                            HtmlBodyContent = this.itemData.Branchen,
                        };

                        this.addContainer(ContainerType.FullWidth, wvBranchen, lblBranchen);
                    }

                    // The address block is always requested. Whether it is placed depends on a
                    // null check in the contact section.
                    var conAdr = this.addContactBlock(AppResourceTexts.contactAdress, new ContactBlockData()
                    {
                        Plz = itemData.AdrPlz,
                        Ort = itemData.AdrOrt,
                        Hausnummer = itemData.AdrHNr,
                        Strasse = itemData.AdrStrasse,
                        EMail = itemData.AdrEmail,
                        Web = itemData.AdrLink,
                        WebBez = itemData.AdrLinkBez,
                        Telefon1 = itemData.AdrTel1,
                        Telefon2 = itemData.AdrTel2,
                    }, ContactBlockVerwendung.Kontakt, itemData.Logo, "Logo");
                    StackLayout conVer = null,
                        conAns = null,
                        conAns2 = null;
                    // The three person blocks are built only for TypId other than "2". A block
                    // stays null when both its first and last name are empty.
                    if (itemData.TypId != "2")
                    {
                        conVer = string.IsNullOrEmpty(itemData.VorVorname) && string.IsNullOrEmpty(itemData.VorNachname) ? null : this.addContactBlock(null, new ContactBlockData()
                        {
                            Vorname = itemData.VorVorname,
                            Nachname = itemData.VorNachname,
                            TitelVorangestellt = itemData.VorTitel,
                            TitelNachgestellt = itemData.VorHTitel,
                            Plz = itemData.VorPlz,
                            Ort = itemData.VorOrt,
                            Hausnummer = itemData.VorHNr,
                            Strasse = itemData.VorStrasse,
                            EMail = itemData.VorEmail,
                            Telefon1 = itemData.VorTel1,
                        }, ContactBlockVerwendung.Vorstand);
                        conAns = string.IsNullOrEmpty(itemData.KonVorname) && string.IsNullOrEmpty(itemData.KonNachname) ? null : this.addContactBlock(null, new ContactBlockData()
                        {
                            Vorname = itemData.KonVorname,
                            Nachname = itemData.KonNachname,
                            TitelVorangestellt = itemData.KonTitel,
                            TitelNachgestellt = itemData.KonHTitel,
                            Plz = itemData.KonPlz,
                            Ort = itemData.KonOrt,
                            Hausnummer = itemData.KonHNr,
                            Strasse = itemData.KonStrasse,
                            EMail = itemData.KonEmail,
                            Telefon1 = itemData.KonTel1,
                        }, ContactBlockVerwendung.Ansprechperson);
                        conAns2 = string.IsNullOrEmpty(itemData.KonVorname2) && string.IsNullOrEmpty(itemData.KonNachname2) ? null : this.addContactBlock(null, new ContactBlockData()
                        {
                            Vorname = itemData.KonVorname2,
                            Nachname = itemData.KonNachname2,
                            TitelVorangestellt = itemData.KonTitel2,
                            TitelNachgestellt = itemData.KonHTitel2,
                            Plz = itemData.KonPlz2,
                            Ort = itemData.KonOrt2,
                            Hausnummer = itemData.KonHNr2,
                            Strasse = itemData.KonStrasse2,
                            EMail = itemData.KonEmail2,
                            Telefon1 = itemData.KonTel2,
                        }, ContactBlockVerwendung.Ansprechperson);

                    }

                    // When Darstellungkontakttypid is 4200, the contact blocks, Vorstand HTML,
                    // VorHtml and map come right after the Branchen section. For any other value,
                    // the same group is placed further down, after products and opening times.
                    if (this.itemData.Darstellungkontakttypid == 4200)
                    {
                        if (conAdr != null)
                        {
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            this.addContainer(ContainerType.Content, conAdr, true, true);
                        }

                        if (!string.IsNullOrEmpty(this.itemData.Vorstand))
                        {
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            var lblVorstand = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblVorstand.Text = AppResourceTexts.lblVorstand;
                            lblVorstand.AltText = lblVorstand.Text + " " + AppResourceTexts.lblUeberschrift;

                            var wvVorstand = new WebViewRender(center: true, useCookies: false, usePadding: true)
                            {
                                HtmlBodyContent = this.itemData.Vorstand,
                            };

                            this.addContainer(ContainerType.FullWidth, wvVorstand, lblVorstand);
                        }

                        if (itemData.TypId != "2")
                        {
                            if (conVer != null)
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                var lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                                lblBez.LineBreakMode = LineBreakMode.TailTruncation;
                                lblBez.VerticalTextAlignment = TextAlignment.Center;
                                lblBez.HorizontalTextAlignment = TextAlignment.Center;
                                // The heading uses the person's function in upper case, falling
                                // back to the generic Vorstand label in upper case when the
                                // function is empty.
                                lblBez.Text = !string.IsNullOrEmpty(itemData.VorFunktion) ? itemData.VorFunktion.ToUpper() : AppResourceTexts.lblVorstand.ToUpper();
                                this.addContainer(ContainerType.Content, lblBez);

                                this.addContainer(ContainerType.Content, conVer, true, true);
                            }
                            if (conAns != null)
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                var lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                                lblBez.LineBreakMode = LineBreakMode.TailTruncation;
                                lblBez.VerticalTextAlignment = TextAlignment.Center;
                                lblBez.HorizontalTextAlignment = TextAlignment.Center;
                                lblBez.Text = !string.IsNullOrEmpty(itemData.KonFunktion) ? itemData.KonFunktion.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                                this.addContainer(ContainerType.Content, lblBez);

                                this.addContainer(ContainerType.Content, conAns, true, true);
                            }

                            if (conAns2 != null)
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                var lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                                lblBez.LineBreakMode = LineBreakMode.TailTruncation;
                                lblBez.VerticalTextAlignment = TextAlignment.Center;
                                lblBez.HorizontalTextAlignment = TextAlignment.Center;
                                lblBez.Text = !string.IsNullOrEmpty(itemData.KonFunktion2) ? itemData.KonFunktion2.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                                this.addContainer(ContainerType.Content, lblBez);

                                this.addContainer(ContainerType.Content, conAns2, true, true);
                            }
                        }
                        this.AddVorHtml();
                        // AddMap returns the updated flag, so the caller has to take its result to
                        // keep the separator logic right.
                        areContentAdded = this.AddMap(connection, areContentAdded);
                    }

                    // The user's interest chips appear only outside interest mode, for a Verein,
                    // with a session, and when the user has at least one interest.
                    if (vereinsInteresseSenderItem == null && this.itemData.IsVerein && !string.IsNullOrEmpty(connection.SessionId) && this.filteredSqlVereinsList.Count > 0)
                    {
                        this.addContainer(MasterDetailView.ContainerType.Content, slVereinsInteresse);
                    }

                    //Beschreibung, Text, Longtext
                    if (!string.IsNullOrEmpty(this.itemData.Text))
                    {
                        if (areContentAdded)
                            this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                        areContentAdded = true;
                        // For a Verein a long description is shortened to a plain-text teaser with
                        // a "more" link. Short descriptions and non-Verein entries show the HTML
                        // directly.
                        if (itemData.IsVerein)
                        {
                            string textHTML = this.itemData.Text;
                            bool isCuttet = false;

                            // Tags are removed before entities are decoded, so encoded angle
                            // brackets in the text stay visible as characters instead of being
                            // stripped as tags.
                            textHTML = Regex.Replace(textHTML, @"<[^>]+>", ""); //HTML-Tags entfernen
                            textHTML = WebUtility.HtmlDecode(textHTML); //&auml; -> ä
                            textHTML = Regex.Replace(textHTML, @"[\s]+", " "); //remove sequences of whitespaces

                            // Keeps at most 100 characters. A length of exactly 100 counts as cut,
                            // even when the text had exactly 100 characters.
                            textHTML = textHTML.Substring(0, Math.Min(100, textHTML.Length)); //Schnittstelle bestimmen

                            if (isCuttet = textHTML.Length == 100) //Es wurde zugeschnitten
                            {
                                // Cuts after the last space, '!', '.', '?' or '-'. For 180
                                // characters of plain text whose last separator in the first 100
                                // sits at index 94, characters 0–94 are kept and "..." is added,
                                // giving 98. With no separator, all 100 characters plus "..." are
                                // shown.
                                int cutIndex = textHTML.LastIndexOfAny(new char[] { ' ', '!', '.', '?', '-' });
                                textHTML = (cutIndex >= 0 ? textHTML.Substring(0, cutIndex + 1) : textHTML) + "..."; //nach dem letzten Trennzeichen abschneiden
                            }


                            if (isCuttet)
                            {
                                TextLabel lblDescription = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                lblDescription.LineBreakMode = LineBreakMode.WordWrap;
                                lblDescription.HorizontalTextAlignment = TextAlignment.Start;

                                TextLabel lblDescriptionMore = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                lblDescriptionMore.SetBinding(TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                                lblDescriptionMore.HorizontalTextAlignment = TextAlignment.Start;

                                var slRow = new StackLayout();
                                var slCell = new StackLayout()
                                {
                                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)
                                };

                                //Webview unsichtbar machen
                                WebViewRender wvr = new WebViewRender(center: false, useCookies: false, usePadding: true) { IsVisible = false }; //Webview hinzufügen

                                //Label
                                slCell.Children.Add(lblDescription);
                                slRow.Children.Add(slCell);

                                //Webview
                                slRow.Children.Add(wvr);

                                // The container is added before the label text is assigned; the
                                // label and the "more" link are still filled in afterwards.
                                addContainer(ContainerType.FullWidth, slRow, true, true, true);

                                //Label
                                lblDescription.Text = textHTML;
                                slCell.Children.Add(lblDescriptionMore);

                                lblDescriptionMore.CustomFont = TextLabel.FontStyle.OpenSansBold;
                                lblDescriptionMore.Text = AppResourceTexts.lblMehr;

                                //Tap event
                                var tap = new TapGestureRecognizer();
                                // The full HTML travels as the tap's CommandParameter. One tap on
                                // the teaser or on "more" hides both labels and shows the hidden
                                // WebView with the complete text.
                                tap.CommandParameter = this.itemData.Text;
                                tap.Tapped += (object sender, EventArgs e) =>
                                {
                                    lblDescription.IsVisible = false;
                                    lblDescriptionMore.IsVisible = false;

                                    wvr.IsVisible = true;
                                    wvr.HtmlBodyContent = (string)((TappedEventArgs)e).Parameter;
                                };
                                lblDescription.GestureRecognizers.Add(tap); //weil egal wo klick soll es öffnen
                                lblDescriptionMore.GestureRecognizers.Add(tap);
                            }
                            else
                            {
                                // Text of 99 characters or fewer after stripping is shown
                                // unchanged as HTML.
                                WebViewRender wvText = new WebViewRender(center: false, useCookies: false, usePadding: true); //Webview hinzufügen
                                wvText.HtmlBodyContent = this.itemData.Text;

                                addContainer(ContainerType.FullWidth, wvText, null, null, null); //Webview so übernehmen wie es kommt
                            }
                        }
                        else
                        {
                            WebViewRender wvText = new WebViewRender(center: false, useCookies: false, usePadding: true); //Webview hinzufügen

                            wvText.HtmlBodyContent = this.itemData.Text;

                            addContainer(ContainerType.FullWidth, wvText, null, null, null); //Webview so übernehmen wie es kommt
                        }
                    }

                    if (itemData.IsVerein)
                    {
                        //5 neueste News
                        if (this.gridCarousel != null && this.gridCarousel.Children.Count > 0)
                        {
                            // The news carousel is placed only if the grid was built, which needs
                            // at least one news item at load time.
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            var stackMehrNews = new StackLayout { Spacing = 0 }; //5 neueste News
                            stackMehrNews.Children.Add(this.gridCarousel);


                            var btnMehr = new TerminFilter.FilterButton(AppResourceTexts.lblMehr, 0, false) { WidthRequest = LayoutSettings.appContainerWidth / 3 }; //FilterButton(title, tag)
                            // The button passes itemData in TappedEventArgs, so DoSwitchContent
                            // takes its News/Events branch and opens the full news list for this
                            // entry.
                            btnMehr.Clicked += (s, e) => { DoSwitchContent(s, new TappedEventArgs(itemData), Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteNews); };

                            this.slMehrNews = new StackLayout() { HorizontalOptions = LayoutOptions.Center, Padding = new Thickness(0, 20, 0, 0), Spacing = 0, }; //Mehr News Button
                            slMehrNews.Children.Add(btnMehr);
                            // Shown only when more than five news came back and the filter handler
                            // has not run yet; after filtering, the handler controls this
                            // visibility.
                            slMehrNews.IsVisible = NewsList != null && NewsList.Count > 5 && this.newsAreFiltered == false;

                            this.addContainer(ContainerType.FullWidth, stackMehrNews, null, slMehrNews);
                        }

                        //Veranstaltungen
                        if (slVeranstaltungen.Children.Count > 0)
                        {
                            // For a Verein the events go here, beneath the news. The non-Verein
                            // placement further down is skipped for them.
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            var btnMehr = new TerminFilter.FilterButton(AppResourceTexts.lblMehr, 0, false) { WidthRequest = LayoutSettings.appContainerWidth / 3 }; //FilterButton(title, tag)
                            btnMehr.Clicked += (s, e) => { DoSwitchContent(s, new TappedEventArgs(itemData), Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteEvents); };

                            this.slMehrVA = new StackLayout() { HorizontalOptions = LayoutOptions.Center, Padding = new Thickness(0, 20, 0, 0), Spacing = 0, }; //Mehr Veranstaltungen Button
                            slMehrVA.Children.Add(btnMehr);
                            // Same rule as the news button: more than five events and no filtering
                            // yet.
                            slMehrVA.IsVisible = VeranstaltungList != null && VeranstaltungList.Count > 5 && this.vaAreFiltered == false;

                            this.addContainer(ContainerType.Content, slVeranstaltungen, null, slMehrVA); //Veranstaltungen
                        }
                    }

                    // Product, opening-time and, for non-4200 entries, contact sections appear
                    // only outside interest mode.
                    if(vereinsInteresseSenderItem == null)
                    {
                        if (showproduktandtags)
                        {
                            //ProduktKategorien
                            if (this.itemData.ProduktKategorieList != null && this.itemData.ProduktKategorieList.Any())
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                var lblProduktKategorien = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lblProduktKategorien.Text = AppResourceTexts.lblProduktKategorien;
                                lblProduktKategorien.AltText = lblProduktKategorien.Text + " " + AppResourceTexts.lblUeberschrift;
                                var wvProduktKategorien = new WebViewRender(center: true, useCookies: false, usePadding: true);

                                // Joins the category names into one paragraph with line breaks:
                                // "Brot" and "Kuchen" become "<p>Brot<br />Kuchen</p>".
                                string ProduktKategorien = "<p>";
                                int i = 0;
                                foreach (typoItem Kategorien_item in this.itemData.ProduktKategorieList)
                                {
                                    ProduktKategorien += (i == 0 ? "" : "<br />") + Kategorien_item.Bez;
                                    i++;
                                }
                                ProduktKategorien += "</p>";

                                wvProduktKategorien.HtmlBodyContent = ProduktKategorien;

                                this.addContainer(ContainerType.FullWidth, wvProduktKategorien, lblProduktKategorien);
                            }

                            //Verkaufsangebote
                            if (this.itemData.TagList != null && this.itemData.TagList.Any())
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                var lblProduktMarkmale = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lblProduktMarkmale.Text = AppResourceTexts.lblMerkmale;
                                lblProduktMarkmale.AltText = lblProduktMarkmale.Text + " " + AppResourceTexts.lblUeberschrift;
                                var wvProduktMarkmale = new WebViewRender(center: true, useCookies: false, usePadding: true);

                                // Builds the tag names into one paragraph in the same way as the
                                // categories above.
                                string ProduktMerkmale = "<p>";
                                int i = 0;
                                foreach (typoItem Merkmale_item in this.itemData.TagList)
                                {
                                    ProduktMerkmale += (i == 0 ? "" : "<br />") + Merkmale_item.Bez;
                                    i++;
                                }
                                ProduktMerkmale += "</p>";

                                wvProduktMarkmale.HtmlBodyContent = ProduktMerkmale;

                                this.addContainer(ContainerType.FullWidth, wvProduktMarkmale, lblProduktMarkmale);
                            }
                        }
                        //Produkte
                        if (!string.IsNullOrEmpty(this.itemData.Produkte))
                        {
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            var lblProdukte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblProdukte.Text = AppResourceTexts.lblProducts;
                            lblProdukte.AltText = lblProdukte.Text + " " + AppResourceTexts.lblUeberschrift;
                            var wvProdukte = new WebViewRender(center: true, useCookies: false, usePadding: true)
                            {
                                HtmlBodyContent = this.itemData.Produkte,
                            };

                            this.addContainer(ContainerType.FullWidth, wvProdukte, lblProdukte);
                        }

                        //Öffungszeiten, Zeiten
                        if (!string.IsNullOrEmpty(this.itemData.Oeffnungszeiten) || this.itemData.Oeffnungsstatus != Oeffnungsstatus.Unbekannt)
                        {
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            var lblOeffnungszeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblOeffnungszeiten.Text = this.itemData.Oeffnungszeitenue;
                            lblOeffnungszeiten.AltText = lblOeffnungszeiten.Text + " " + AppResourceTexts.lblUeberschrift;

                            // The section exists when there is opening-times text or a status
                            // other than Unbekannt. Open adds a green "now open" label and Closed
                            // a red "now closed" label. Any other status adds no status label, and
                            // the HTML follows only when text exists.
                            switch (this.itemData.Oeffnungsstatus)
                            {
                                case Oeffnungsstatus.Open:
                                    var lblOeffnungsstatusOpen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                    lblOeffnungsstatusOpen.Text = AppResourceTexts.lblNowOpen;
                                    lblOeffnungsstatusOpen.TextColor = Color.Green;

                                    this.addContainer(ContainerType.Content, lblOeffnungsstatusOpen, lblOeffnungszeiten);
                                    break;

                                case Oeffnungsstatus.Closed:
                                    var lblOeffnungsstatusClosed = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                    lblOeffnungsstatusClosed.Text = AppResourceTexts.lblNowClosed;
                                    lblOeffnungsstatusClosed.TextColor = Color.Red;

                                    this.addContainer(ContainerType.Content, lblOeffnungsstatusClosed, lblOeffnungszeiten);
                                    break;
                            }

                            if (!string.IsNullOrEmpty(this.itemData.Oeffnungszeiten))
                            {
                                var wvOeffnungszeiten = new WebViewRender(center: true, useCookies: false, usePadding: true)
                                {
                                    HtmlBodyContent = this.itemData.Oeffnungszeiten
                                };

                                this.addContainer(ContainerType.FullWidth, wvOeffnungszeiten, lblOeffnungszeiten);
                            }
                        }
                        else if (!string.IsNullOrEmpty(this.itemData.Zeiten))
                        {
                            // Zeiten are shown only when no opening-times section was built,
                            // because this is the else branch.
                            if (areContentAdded)
                                this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                            areContentAdded = true;

                            var lblZeiten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            lblZeiten.Text = AppResourceTexts.lblNotdienstZeiten;
                            lblZeiten.AltText = lblZeiten.Text + " " + AppResourceTexts.lblUeberschrift;
                            var wvZeiten = new WebViewRender(center: true, useCookies: false, usePadding: true)
                            {
                                HtmlBodyContent = this.itemData.Zeiten
                            };

                            this.addContainer(ContainerType.FullWidth, wvZeiten, lblZeiten);
                        }

                        // This group repeats the 4200 placement above for every other
                        // Darstellungkontakttypid, so each entry shows it exactly once.
                        if (this.itemData.Darstellungkontakttypid != 4200)
                        {
                            if (conAdr != null)
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                this.addContainer(ContainerType.Content, conAdr, true, true);
                            }

                            if (!string.IsNullOrEmpty(this.itemData.Vorstand))
                            {
                                if (areContentAdded)
                                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                areContentAdded = true;

                                var lblVorstand = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                lblVorstand.Text = AppResourceTexts.lblVorstand;
                                lblVorstand.AltText = lblVorstand.Text + " " + AppResourceTexts.lblUeberschrift;
                                var wvVorstand = new WebViewRender(center: true, useCookies: false, usePadding: true)
                                {
                                    HtmlBodyContent = this.itemData.Vorstand,
                                };

                                this.addContainer(ContainerType.FullWidth, wvVorstand, lblVorstand);
                            }

                            if (itemData.TypId != "2")
                            {
                                if (conVer != null)
                                {
                                    if (areContentAdded)
                                        this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                    areContentAdded = true;

                                    var lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                                    lblBez.LineBreakMode = LineBreakMode.TailTruncation;
                                    lblBez.VerticalTextAlignment = TextAlignment.Center;
                                    lblBez.HorizontalTextAlignment = TextAlignment.Center;
                                    lblBez.Text = !string.IsNullOrEmpty(itemData.VorFunktion) ? itemData.VorFunktion.ToUpper() : AppResourceTexts.lblVorstand.ToUpper();
                                    this.addContainer(ContainerType.Content, lblBez);

                                    this.addContainer(ContainerType.Content, conVer, true, true);
                                }

                                if (conAns != null)
                                {
                                    if (areContentAdded)
                                        this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                    areContentAdded = true;

                                    var lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                                    lblBez.LineBreakMode = LineBreakMode.TailTruncation;
                                    lblBez.VerticalTextAlignment = TextAlignment.Center;
                                    lblBez.HorizontalTextAlignment = TextAlignment.Center;
                                    lblBez.Text = !string.IsNullOrEmpty(itemData.KonFunktion) ? itemData.KonFunktion.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                                    this.addContainer(ContainerType.Content, lblBez);

                                    this.addContainer(ContainerType.Content, conAns, true, true);
                                }

                                if (conAns2 != null)
                                {
                                    if (areContentAdded)
                                        this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                                    areContentAdded = true;

                                    var lblBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                                    lblBez.LineBreakMode = LineBreakMode.TailTruncation;
                                    lblBez.VerticalTextAlignment = TextAlignment.Center;
                                    lblBez.HorizontalTextAlignment = TextAlignment.Center;
                                    lblBez.Text = !string.IsNullOrEmpty(itemData.KonFunktion2) ? itemData.KonFunktion2.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                                    this.addContainer(ContainerType.Content, lblBez);

                                    this.addContainer(ContainerType.Content, conAns2, true, true);
                                }
                            }
                            this.AddVorHtml();
                            areContentAdded = this.AddMap(connection, areContentAdded);
                        }
                    }
                    #endregion
                    // A separator line is added whenever the record's ShowKalendar flag is set,
                    // even if no calendar entries came back.
                    if(itemData.ShowKalendar == true)
                    {
                        this.addContainer(MasterDetailView.ContainerType.Line, LayoutSettings.getLayoutLine());
                    }

                    //Kalender
                    if (slKalender.Children.Count > 0)
                    {
                        // Calendar entries come after all other content and before non-Verein
                        // events.
                        this.addContainer(ContainerType.Content, slKalender, true, true);
                    }

                    //Veranstaltungen if not Verein else sind die davor schon eingehangen worden!
                    if (itemData.IsVerein == false)
                    {
                        // Non-Verein entries place their events at the end; for a Verein they were
                        // placed earlier under the news.
                        if (slVeranstaltungen.Children.Count > 0)
                        {
                            this.addContainer(ContainerType.Content, slVeranstaltungen, true, true);
                        }
                    }

                    // For a Verein, outside kiosk mode (KioskGnr ≤ 0), the user is offered push
                    // settings once. The stored LastAskedVereine value is compared with
                    // DateTime.MinValue, and once a timestamp is stored below, later loads skip
                    // the prompt. The button set depends on the platform.
                    if (itemData.IsVerein && App.KioskGnr <= 0 && SqlDatabase.getPushSetting<DateTime>(connection.Gnr, itemData.onr, pushSettings.PushSettingType.LastAskedVereine) == DateTime.MinValue)
                    {
                        App.GetMessageBoxDialog(AppResourceTexts.pushMsgBoxTitle, string.Format(AppResourceTexts.dlgHinweisVereinPush, itemData.Bez), DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Yes | App.MessageBoxButtons.No, App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok), (sender, e) =>
                        {
                            // Only the platform's confirming button (Yes or Ok) opens the push
                            // settings view for this entry.
                            if (e.ButtonClicked == DeviceExtensions.OnPlatform<App.MessageBoxButtons>(App.MessageBoxButtons.Yes, App.MessageBoxButtons.Yes, App.MessageBoxButtons.Ok))
                            {
                                this.OnSwitchContent(null, new LoadContentEventArgs()
                                {
                                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.DOPushUserSettings,
                                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                    SourceItemData = itemData
                                });
                            }
                        });

                        // The timestamp is stored right after the dialog is shown, whatever the
                        // answer, so declining also stops the prompt from returning.
                        SqlDatabase.setPushSetting<DateTime>(connection.Gnr, itemData.onr, pushSettings.PushSettingType.LastAskedVereine, DateTime.UtcNow);
                    }
                });
            }
        }

        /// <summary>
        /// Adds the VorHtml block, if any, as a full-width WebView. Link taps are handled only when
        /// KioskGnr is above 0.
        /// </summary>
        private void AddVorHtml()
        {
            if (!string.IsNullOrEmpty(this.itemData.VorHtml))
            {
                bool allowKlick = App.KioskGnr > 0;

                var wvText = new WebViewRender(center: true, useCookies: false, usePadding: true);
                if (allowKlick)
                {
                    wvText.AllowLinkKlick = true;
                    // Links starting with "http" open inside the app as a htmlLinkDetail view, and
                    // the handler returns true. For any other URL it returns false only for
                    // "about:blank".
                    wvText.OnNavigateTo += (object s, Uri u) =>
                    {
                        string url = u.ToString();
                        if (url.StartsWith("http"))
                        {
                            this.OnSwitchContent(this, new LoadContentEventArgs()
                            {
                                SourceItemData = new htmlLinkItem() { Url = url },
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail,
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            });
                            return true;
                        }
                        else
                            return url != "about:blank";
                    };
                }
                wvText.HtmlBodyContent = this.itemData.VorHtml;
                addContainer(ContainerType.FullWidth, wvText);
            }
        }

        /// <summary>
        /// Adds a separator and the map when both coordinates are numbers, and turns on the map bar
        /// button. It returns true when content exists afterwards, so the caller's flag stays
        /// right. With a NaN coordinate nothing changes and hasContent comes back unchanged.
        /// </summary>
        private bool AddMap(Gem2GoHttpConnection connection, bool hasContent)

        {
            if (!double.IsNaN(this.itemData.Latitude) && !double.IsNaN(this.itemData.Longitude))
            {
                if (hasContent)
                    this.addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
                hasContent = true;

                this.addContainer(ContainerType.FullWidth, GetMap(new mapViewDataPin()
                {
                    Latitude = itemData.Latitude,
                    Longitude = itemData.Longitude,
                    PinTitle = itemData.Title,
                    PinFoto = itemData.Foto,
                    PinIcon = itemData.MapIcon,
                    PinIconDesc = itemData.MapIconDesc,
                }, connection, this), true, true, true);
                // The map bar button is turned on only when a map is actually placed, and
                // getOnMapClickData supplies its pin.
                this.OnBarButtons(MainPage.BarButtons.ButtonMap, true);
            }

            return hasContent;
        }

        /// <summary>
        /// Row template for the calendar and event lists. The factory runs for each realized cell,
        /// so every row gets its own controls and handlers. The first column holds a date badge
        /// when hasDateView is set, otherwise an image when hasImages is set, otherwise nothing.
        /// The second column shows Title and SubTitle. even only chooses the background colour.
        /// </summary>
        protected DataTemplate getKalenderItemTemplate(bool hasImages, bool hasDateView, bool even)
        {
            return new DataTemplate(() =>
            {
                var itemRow = new Grid()
                {
                };
                itemRow.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                itemRow.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                // First column width: ListImage width with a date badge, ListImageWithSpaceing
                // with images, otherwise 0 so the text takes the whole row.
                itemRow.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = (hasDateView ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage) : hasImages ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) : 0) },
                    new ColumnDefinition(),
                };
                itemRow.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) },
                };

                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);

                View el0 = null;
                if (hasDateView)
                {
                    var imgDate = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
                    imgDate.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    imgDate.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition(),
                        new RowDefinition(),
                    };
                    imgDate.Padding = new Thickness(5, 0, 0, 0);
                    var lblDay = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                    // Binds DateListViewDate through ListSourceValueConverter with "dd" as the
                    // parameter. The string format "{0}." adds a trailing dot; the month label
                    // below does the same with "MM".
                    lblDay.SetBinding(TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, new ListSourceValueConverter(), "dd", "{0}."));
                    lblDay.HorizontalOptions = LayoutOptions.Center;
                    lblDay.VerticalOptions = LayoutOptions.End;
                    imgDate.Children.Add(lblDay, 0, 0);

                    var lblMonth = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                    lblMonth.SetBinding(TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, new ListSourceValueConverter(), "MM", "{0}."));
                    lblMonth.HorizontalOptions = LayoutOptions.Center;
                    lblMonth.VerticalOptions = LayoutOptions.Start;
                    imgDate.Children.Add(lblMonth, 0, 1);

                    var frmDate = new ExtendedFrame()
                    {
                        Content = imgDate,
                        BorderWidth = 1,
                        BorderRadius = 10,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        Padding = 0,
                    };
                    frmDate.BackgroundColor = Color.Transparent;
                    frmDate.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                    // The badge is a square of 12.5 % of the container width, for example 50 × 50
                    // at a width of 400.
                    frmDate.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
                    frmDate.HeightRequest = LayoutSettings.appContainerWidth * 0.125;

                    el0 = frmDate;
                }
                else if (hasImages)
                {
                    var img = new CachedImageFF();
                    LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners); //keine Styles zugelassen!

                    // Made one unit shorter than the layout image size; the shimmer copies this
                    // reduced size further down.
                    img.HeightRequest = img.HeightRequest - 1;

                    var shimmer = new SfShimmer();

                    #region Shimmer
                    
                    Grid parent = new Grid();
                    parent.ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                    };
                    parent.RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Star }
                    };

                    var bw = new BoxView()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                    };

                    bw.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    parent.Children.Add(bw, 0, 0);

                    // The shimmer shows a box in the row's background colour with a white wave
                    // while the image loads.
                    shimmer.CustomView = parent;
                    shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    shimmer.WidthRequest = img.WidthRequest;
                    shimmer.HeightRequest = img.HeightRequest;
                    #endregion

                    var cimgs = new AbsoluteLayout();
                    cimgs.Children.Add(shimmer);
                    cimgs.Children.Add(img);


                    // Once the image has loaded, the shimmer is stopped and hidden on the main
                    // thread, because AfterLoading may fire elsewhere.
                    img.AfterLoading += (object sender, EventArgs ev) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            shimmer.IsActive = false;
                            shimmer.IsVisible = false;
                        });
                    };

                    // HasImage switches the shimmer's activity and the visibility of both shimmer
                    // and image, so rows without an image show neither.
                    shimmer.SetBinding(SfShimmer.IsActiveProperty, "HasImage", BindingMode.Default);
                    img.SetBinding(IsVisibleProperty, "HasImage", BindingMode.Default);
                    img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);
                    shimmer.SetBinding(IsVisibleProperty, "HasImage", BindingMode.Default);
                    // The image's accessible text follows the title. Outside iOS it is prefixed
                    // with the sprbildfor text.
                    lblTitle.PropertyChanged += (object sender, PropertyChangedEventArgs ev) =>
                    {
                        if (ev.PropertyName == TextProperty.PropertyName)
                        {
                            img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                        }
                    };

                    // Both the shimmer and the image go inside a rounded, clipped container with
                    // corner radius 5·reduzeFaktor.
                    var pancImage = new TorreviaPancake(); //Pancake benutzen damit die Shimmereffecte sichtbar werden.
                    pancImage.Border = new TorreviaBorder()
                    {
                        Color = Color.Transparent,
                        Thickness = 0
                    };
                    pancImage.CornerRadius = 5 * LayoutSettings.reduzeFaktor;
                    pancImage.Padding = 0;
                    pancImage.Content = cimgs;
                    pancImage.HasShadow = false;
                    pancImage.IsClippedToBounds = true;

                    el0 = pancImage;
                }

                if (el0 != null)
                {
                    // AutoSize (-1) keeps the element's own size, and the proportional Y of 0.5
                    // centres it vertically in the first column.
                    AbsoluteLayout.SetLayoutBounds(el0, new Rectangle(0, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(el0, AbsoluteLayoutFlags.YProportional);

                    itemRow.Children.Add(new AbsoluteLayout
                    {
                        Children =
                        {
                           el0,
                        },
                    }, 0, 0);
                }

                var itemStack = new StackLayout();
                itemStack.VerticalOptions = LayoutOptions.CenterAndExpand;

                lblTitle.SetBinding(Label.TextProperty, "Title", BindingMode.Default);
                itemStack.Children.Add(lblTitle);
                var lblSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblSub.SetBinding(Label.TextProperty, "SubTitle", BindingMode.Default);
                itemStack.Children.Add(lblSub);
                itemRow.Children.Add(itemStack, 1, 0);


                this.AddArrowToList(itemRow);

                return new ViewCell { View = itemRow };
            });
        }

        /// <summary>
        /// Card template for the news carousel. A CarouselView takes the grid directly instead of a
        /// ViewCell. Each card has an image sized by the converter, a shimmer until it loads, and a
        /// dark bottom band with the title. Tapping a card opens getHighLightItem for its bound
        /// "Item".
        /// </summary>
        protected DataTemplate getHighLightTemplate(ImageSourceValueConverter isvc)
        {
            return new DataTemplate(() =>
            {
                var itemRow = new Grid();
                itemRow.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                };
                itemRow.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition(),
                };
                // The side padding is a quarter of the content spacing, which keeps gaps between
                // neighbouring cards narrow.
                itemRow.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 4, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 4, 0);




                var imgStart = new CachedImageFF();
                // Takes the converter's preferred size, so the card and the requested image share
                // one size; AspectFill crops instead of letterboxing.
                imgStart.HeightRequest = isvc.PreferedHeight;
                imgStart.WidthRequest = isvc.PreferedWidth;
                imgStart.Aspect = Aspect.AspectFill;
                AutomationProperties.SetIsInAccessibleTree(imgStart, false); //Imageview an und für sich muss auf Invisible gesetzt werden, jedoch problem bei Carousel(Platform = iOS)
                imgStart.VerticalOptions = LayoutOptions.Start;
                AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);

                AbsoluteLayout alDarkedImage = getDarkedImage(imgStart, 0.0, null, null);
                AbsoluteLayout.SetLayoutBounds(alDarkedImage, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(alDarkedImage, AbsoluteLayoutFlags.SizeProportional);

                // add label background color
                AbsoluteLayout alLabelBackground = new AbsoluteLayout();
                alLabelBackground.VerticalOptions = LayoutOptions.End;
                alLabelBackground.HorizontalOptions = LayoutOptions.FillAndExpand;

                // A black box at 65 % opacity behind the title keeps white text readable on any
                // image.
                BoxView bvLabel = new BoxView();
                bvLabel.Color = Color.Black;
                bvLabel.Opacity = 0.65;
                AbsoluteLayout.SetLayoutBounds(bvLabel, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(bvLabel, AbsoluteLayoutFlags.SizeProportional);

                var panLabelBackground = new TorreviaPancake(); //Pancake fix für Shimmer
                panLabelBackground.Border = new TorreviaBorder()
                {
                    Color = Color.Transparent,
                    Thickness = 0
                };
                // Only the bottom corners are rounded (10·reduzeFaktor), to match the card's
                // clipped outline.
                panLabelBackground.CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor);
                panLabelBackground.Padding = 0;
                panLabelBackground.Content = bvLabel;
                panLabelBackground.HasShadow = false;
                panLabelBackground.IsClippedToBounds = true;

                AbsoluteLayout.SetLayoutBounds(panLabelBackground, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(panLabelBackground, AbsoluteLayoutFlags.SizeProportional);
                alLabelBackground.Children.Add(panLabelBackground);

                StackLayout carouselWord = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor)
                };

                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
                lblTitle.Lines = 2;
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                lblTitle.VerticalTextAlignment = TextAlignment.Center;
                lblTitle.HorizontalTextAlignment = TextAlignment.Center;
                lblTitle.TextColor = Color.White;

                carouselWord.Children.Add(lblTitle);
                AbsoluteLayout.SetLayoutBounds(carouselWord, new Rectangle(0, 1, 1, 1));
                AbsoluteLayout.SetLayoutFlags(carouselWord, AbsoluteLayoutFlags.SizeProportional);
                alLabelBackground.Children.Add(carouselWord);

                // The band sits at the bottom across the full width. Its height is 3.5 times the
                // title font size, for example 70 for a font size of 20, which leaves room for the
                // two title lines.
                AbsoluteLayout.SetLayoutBounds(alLabelBackground, new Rectangle(0, 1, 1, -1));
                AbsoluteLayout.SetLayoutFlags(alLabelBackground, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
                alLabelBackground.HeightRequest = lblTitle.CustomFontSize * 3.5; //Theoretische Höhe mit Titelhöhe
                alDarkedImage.Children.Add(alLabelBackground);

                #region Shimmer
                var shimmer = new SfShimmer();
                Grid parent = new Grid();
                parent.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Star },
                };
                parent.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star }
                };

                var bw = new BoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };

                bw.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                parent.Children.Add(bw, 0, 0);

                shimmer.CustomView = parent;
                shimmer.WidthRequest = imgStart.WidthRequest;
                shimmer.HeightRequest = imgStart.HeightRequest;
                shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);
                // Inserted at index 1 instead of appended, so the shimmer comes before the title
                // band that was appended earlier and is drawn beneath it.
                alDarkedImage.Children.Insert(1, shimmer);
                #endregion

                imgStart.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };

                // Sets the accessible name once the title text arrives: on the whole card outside
                // iOS, and on the image on iOS, where the carousel itself is left out of the
                // accessibility tree.
                lblTitle.PropertyChanged += (object sender, PropertyChangedEventArgs ev) =>
                {
                    if (ev.PropertyName == TextProperty.PropertyName)
                    {
                        if(Device.RuntimePlatform != Device.iOS)
                        {
                            AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                            AutomationProperties.SetName(itemRow, lblTitle.Text);
                        }
                        else
                        {
                            AutomationProperties.SetIsInAccessibleTree(imgStart, true);
                            AutomationProperties.SetName(imgStart, lblTitle.Text);
                        }
                    }
                };

                lblTitle.SetBinding(Label.TextProperty, "Title", BindingMode.Default);
                imgStart.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, isvc);




                var pancImage = new TorreviaPancake();
                pancImage.Border = new TorreviaBorder()
                {
                    Color = Color.Transparent,
                    Thickness = 0
                };
                pancImage.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
                pancImage.Padding = 0;
                pancImage.Content = alDarkedImage;
                pancImage.HasShadow = false;
                pancImage.IsClippedToBounds = true;
                itemRow.Children.Add(pancImage, 0, 0);

                var tgr = new TapGestureRecognizer();
                // The tap's CommandParameter is bound to each news item's "Item".
                // TapGestureRecognizer passes it as the Parameter of TappedEventArgs, which
                // DoSwitchContent casts to newsItem.
                tgr.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item", BindingMode.Default);
                tgr.Tapped += (object sender, EventArgs ev) => { this.DoSwitchContent(sender, ev, Gem2GoHttpConnection.Gem2GoFunktion.getHighLightItem); };
                itemRow.GestureRecognizers.Add(tgr);

                if (Device.RuntimePlatform != Device.iOS)
                {
                    AutomationProperties.SetIsInAccessibleTree(itemRow, true); //Inne sind Bilder, welche readed werden müssen
                }

                return itemRow;
            });
        }

        /// <summary>
        /// Prüfung auf Verein -> Zeigt vereinsinteressen an (von Benutzer)
        /// </summary>
        /// <returns></returns>
        private TorreviaPancake GetInteressePancake(vereinsInteresseItem interesseItem)
        {
            // Builds a rounded chip with a grey 1-unit border and the interest's Bezeichnung in
            // bold.
            TorreviaPancake pnc = new TorreviaPancake();
            pnc.Border = new TorreviaBorder()
            {
                Color = Color.FromHex("6B6B6B"),
                Thickness = 1
            };
            pnc.CornerRadius = new CornerRadius(10);
            pnc.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

            TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationText);

            lbl.CustomFont = TextLabel.FontStyle.OpenSansBold;
            lbl.Text = interesseItem.Bezeichnung;
            // The padding scales with the screen: 2 % of the container width at the sides and 1.25
            // % of the height above and below.
            lbl.Padding = new Thickness((LayoutSettings.appContainerWidth * 0.02), (LayoutSettings.appContainerHeight * 0.0125), (LayoutSettings.appContainerWidth * 0.02), (LayoutSettings.appContainerHeight * 0.0125));

            pnc.Content = lbl;

            TapGestureRecognizer tap = new TapGestureRecognizer();
            // The interest travels as the TappedEventArgs parameter. Since OpenInteresse is
            // neither News nor Events, DoSwitchContent routes it through its vereinsInteresseItem
            // branch.
            tap.Tapped += (s, e) =>
            {
                this.DoSwitchContent(s, new TappedEventArgs(interesseItem), Gem2GoHttpConnection.Gem2GoFunktion.OpenInteresse);
            };
            pnc.GestureRecognizers.Add(tap);

            return pnc;
        }

        /// <summary>
        /// Turns taps into navigation to a generic view. List taps forward the tapped item together
        /// with the sender interest and tile position. The "more" buttons send a new gelbeseiteItem
        /// carrying this entry's onr and onrgnr and a News or Events title. Interest chips open
        /// OpenInteresse with this entry as source. Any other tap casts its parameter to newsItem.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                // In interest mode, a tapped event stores its BeginnDate in the interest as
                // "dd.MM.yyyy HH:mm:ss" before the interest is passed on, so the next view also
                // sees that date.
                if(((ItemTappedEventArgs)e).Item is veranstaltungItem  && vereinsInteresseSenderItem != null)
                {
                    vereinsInteresseSenderItem.Datum = ((veranstaltungItem)((ItemTappedEventArgs)e).Item).BeginnDate.ToString("dd.MM.yyyy HH:mm:ss"); //Filter wird auch auf das Datum angewendet
                }


                this.OnSwitchContent(sender, new LoadContentEventArgs()
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = this._loaderData.KachelPosition,
                    SenderItem = this.vereinsInteresseSenderItem,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
            }
            else if (e is TappedEventArgs)
            {
                // Checked before the parameter's type, so the "more" buttons always take this
                // branch. The parameter must be a gelbeseiteItem.
                if((Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteEvents == fnkt || Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteNews == fnkt) )
                {
                    var par = (gelbeseiteItem)((TappedEventArgs)e).Parameter;
                    this.OnSwitchContent(sender, new LoadContentEventArgs()
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fnkt,
                        SourceItemData = new gelbeseiteItem()
                        {
                            Bez = fnkt == Gem2GoHttpConnection.Gem2GoFunktion.GelbeSeiteEvents ? AppResourceTexts.lblVeranstaltungen : AppResourceTexts.lblNews,
                            onr = par.onr,
                            onrgnr = par.onrgnr
                        },
                        SenderItem = this.vereinsInteresseSenderItem

                    });
                }
                else if(((TappedEventArgs)e).Parameter.GetType() == typeof(vereinsInteresseItem))
                {
                    // Opens the interest with this entry as source item and the tapped interest as
                    // sender, which loads the next page in interest mode.
                    vereinsInteresseItem obj = (vereinsInteresseItem)((TappedEventArgs)e).Parameter;
                    this.OnSwitchContent(sender, new LoadContentEventArgs()
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.OpenInteresse,
                        SourceItemData = this.itemData,
                        SenderItem = obj
                    });
                }
                else
                {
                    // The remaining case, carousel card taps, requires a newsItem parameter; any
                    // other type would fail the cast.
                    this.OnSwitchContent(sender, new LoadContentEventArgs()
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fnkt,
                        SourceItemData = (newsItem)((TappedEventArgs)e).Parameter
                    });
                }
            }
        }

        /// <summary>
        /// With no selection (null), every item is kept. Otherwise items without interests are
        /// always kept, and items with interests are kept when at least one matches the selection.
        /// With selection [3, 7]: an item with [2, 7] stays, [2, 5] goes, and an item with no
        /// interests stays. An empty selection drops every item that has interests.
        /// </summary>
        private List<jsonNewsListItem> GetFilteredNewsList(List<jsonNewsListItem> newsList)
        {
            return newsList.Where(w =>
            {
                if(this.selFilterValObj != null)
                {

                    if(this.selFilterValObj.Any(a=> a == 0) == false || (w.interessen != null && w.interessen.Any()))
                    {
                        return w.interessen == null || w.interessen.Any() == false || (w.interessen != null && w.interessen.Any(a => this.selFilterValObj.Any(x => x == a)));
                    }
                }

                return true;
            }).ToList();
        }
        /// <summary>
        /// Same rule as for news, applied to events: no selection keeps all, items without
        /// interests are always kept, and the rest need at least one interest in selFilterValObj.
        /// </summary>
        private List<jsonVeranstaltungListItem> GetFilteredVeranstaltungsList(List<jsonVeranstaltungListItem> veranstaltungsList)
        {
            return veranstaltungsList.Where(w =>
            {
                if (this.selFilterValObj != null)
                {

                    if (this.selFilterValObj.Any(a => a == 0) == false || (w.interessen != null && w.interessen.Any()))
                    {
                        return w.interessen == null || w.interessen.Any() == false || (w.interessen != null && w.interessen.Any(a => this.selFilterValObj.Any(x => x == a)));
                    }
                }

                return true;
            }
            ).ToList();
        }
        /// <summary>
        /// Builds bottom-sheet arguments with the text in upper case, an exclamation-circle icon,
        /// and the given content, auto-hide flag and status.
        /// </summary>
        private LoadBottomInfoSheetEventArgs ShowLeavingMessage(View content, string text, bool autoHide, LoadBottomInfoSheetEventArgs.Status status)
        {
            return new LoadBottomInfoSheetEventArgs()
            {
                Meldung = text.ToUpper(),
                Content = content,
                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                AutoHide = autoHide,
                EStatus = status,
            };
        }
    }


}
