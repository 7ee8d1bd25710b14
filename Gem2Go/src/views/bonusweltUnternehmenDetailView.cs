/*
 * Builds the detail page of a bonus-world company. loadDetailData first fetches the company
 * record, then its coupons, stamp passes, news and, when enabled, its events, waiting on each
 * request in turn. Coupons and passes are merged into one highlight carousel sorted by date. News
 * fill a second carousel and events a list, each capped at five entries. Push subscription and
 * favourite state are read from the local database, and then every page section is appended inside
 * one main-thread callback in a fixed sequence. The two template builders supply the carousel
 * cards and list rows, and DoSwitchContent turns taps on them and on the "more" buttons into
 * navigation requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
    using zentero.data;
    using zentero.data.json;
    using zentero.data.sql;

    /// <summary>
    /// UI Control for the detail view of a bonus world company
    /// </summary>
    public class bonusweltUnternehmenDetailView:MasterDetailView
    {
        /// <summary>
        /// The Detaildata
        /// </summary>
        private gelbeseiteItem itemData { get; set; }
        /// <summary>
        /// Reassigned for each carousel that loadDetailData builds. When both coupons and news
        /// exist it ends up holding the news carousel, while each carousel stays reachable through
        /// its own grid.
        /// </summary>
        private CarouselView carousel;
        /// <summary>
        /// Vertical stack holding the news header label and the news carousel. It is created only
        /// when at least one news entry came back from the server.
        /// </summary>
        private TorreviaStacklayout slNewsCarousel;
        /// <summary>
        /// Fixed-height grid that wraps slNewsCarousel. The main-thread callback adds the news
        /// section only when this grid is non-null and has children.
        /// </summary>
        private Grid gridNewsCarousel;
        /// <summary>
        /// Vertical stack holding the coupon header label and the highlight carousel. It is created
        /// only when at least one coupon or pass survives the filter.
        /// </summary>
        private TorreviaStacklayout slCouponCarousel;
        /// <summary>
        /// Fixed-height grid that wraps slCouponCarousel. The coupon section is added only when
        /// this grid exists and has children.
        /// </summary>
        private Grid gridCouponCarousel;

        /// <summary>
        /// Converter carrying the list-image width and height. It is bound to event row images when
        /// a row template is built with images but without a date badge.
        /// </summary>
        private ImageSourceValueConverter imageSrcConverter;
        /// <summary>
        /// Event list of at most five rows. Its HeightRequest is computed from the row count rather
        /// than left to the list itself.
        /// </summary>
        private TorreviaListView VAListView;
        /// <summary>
        /// Holds the "more" button under the news carousel. It is visible only when the server
        /// returned more than five news and newsAreFiltered is false.
        /// </summary>
        private StackLayout slMehrNews;
        /// <summary>
        /// When true, keeps the news "more" button hidden regardless of the count. This class only
        /// reads it.
        /// </summary>
        private bool newsAreFiltered;
        /// <summary>
        /// Holds the "more" button under the event list, with the same visibility rule as
        /// slMehrNews but based on the event count.
        /// </summary>
        private StackLayout slMehrVA;
        /// <summary>
        /// When true, keeps the event "more" button hidden regardless of how many events exist.
        /// This class only reads it.
        /// </summary>
        private bool vaAreFiltered;

        /// <summary>
        /// Constructor for detailView 
        /// </summary>
        public bonusweltUnternehmenDetailView()
        {
            // Starts with an empty item, so itemData is non-null before loadDetailData fills it
            // through loadFromJson.
            this.itemData = new gelbeseiteItem();
            // Preferred width and height come from the list-image layout slot, so event row images
            // bound through this converter match the size the row reserves for them.
            imageSrcConverter = new ImageSourceValueConverter()
            {
                PreferedWidth = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage),
                PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage),
            };
        }

     
        /// <summary>
        /// Is listentry sharable
        /// </summary>
        /// <returns>true sharable</returns>
        public override bool CanShare()
        {
            // Sharing is offered for every company detail, independent of what was loaded.
            return true;
        }

        /// <summary>
        /// capture which data should beshown on the map
        /// </summary>
        /// <returns>list of pins</returns>
        public override mapViewData getOnMapClickData()
        {
            // Without item data there is nothing to place on the map, so callers get null rather
            // than an empty pin list.
            if (itemData == null)
                return null;
            // The result always holds exactly one pin built from the company's coordinates, title,
            // photo and map icon. Unlike the inline map in loadDetailData, the coordinates are not
            // tested for NaN here.
            mapViewData mapData = new mapViewData
            {
                Pins = new List<mapViewDataPin>()
            };
            mapData.Pins.Add(new mapViewDataPin
            {
                Latitude = this.itemData.Latitude,
                Longitude = this.itemData.Longitude,
                PinTitle = this.itemData.Title,
                PinFoto = this.itemData.Foto,
                PinIcon = this.itemData.MapIcon,
                PinIconDesc = this.itemData.MapIconDesc

            });
            return mapData;
        }
        

        /// <summary>
        /// Load event handler is called before view is loaded for this detailview
        /// loads the data from internet via given id
        /// </summary>
        /// <param name="connection">the connection instance</param>
        /// <param name="data">view launching data</param>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {

            // The company is identified by detailonr and onrgnr taken from the launching data.
            // isBonus is always sent as the literal string "true".
            var parameter = new List<KeyValuePair<String, String>>();
            parameter.Add(new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()));
            parameter.Add(new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()));
            parameter.Add(new KeyValuePair<string, string>("isBonus", "true"));

            // data.Funktion names the server function for this request and is switched to the
            // bonus detail value right afterwards. From then on, data identifies this view's
            // function rather than the generic detail call.
            data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_detail_data;
            // .Result blocks the calling thread until the response arrives. Every later request in
            // this method waits the same way, strictly one after another.
            var detailjsonList = connection.getDataList<jsonGelbeSeiteListItem>(data.Funktion.ToString(), parameter.ToArray()).Result;
            data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmen_detail_data;
            // The page is built only when exactly one record is returned. A null list, zero
            // records or several records leave the view without any content and without the
            // main-thread callback.
            if (detailjsonList != null && detailjsonList.Count == 1)
            {
                // Raw and converted lists for events, news, coupons and passes. The converted
                // lists start empty so later code can use them even when a request returns
                // nothing.
                List<jsonVeranstaltungListItem> KalenderList = null;
                List<veranstaltungItem> VeranstaltungList = new List<veranstaltungItem>();

                List<jsonNewsListItem> NewsList = null;
                List<newsItem> NewsListItems = new List<newsItem>();

                List<jsonBonusCouponlist> jCouponList = null;
                List<jsonBonusStempelpasslist> jPassList = null;

                // Highlight cards for the coupon carousel. The list is replaced below once coupons
                // or passes are available.
                List<highlightItem> highligthList = new List<highlightItem>();


                // Fills itemData from the single record. Its onrAsInt and onrGnrAsInt then serve
                // as the keys for every follow-up request and for the push tags.
                this.itemData.loadFromJson(connection.Gnr, false, detailjsonList[0]);

               
                // Collects the event header and list. It stays empty when events are disabled or
                // none come back, and the main-thread callback checks its child count to skip the
                // section.
                var slVeranstaltungen = new StackLayout();
                // Coupons and passes are both mapped into this one list, so they share a single
                // carousel.
                var jObjHighlightList = new List<jsonHighlight>();
               
                // Coupons are requested with the company keys from itemData, not with the
                // launching data.
                jCouponList = connection.getDataList<jsonBonusCouponlist>(Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcouponlist.ToString(), new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString())).Result;
               
                if (jCouponList != null && jCouponList.Count > 0)
                {
                    // Each coupon becomes a highlight dated by its validity start in local time
                    // and tagged with bonusweltcoupons as KachelFunktion. icon is set to null, so
                    // the filter keeps only entries whose date is not DateTime.MinValue and whose
                    // foto is non-empty.
                    jObjHighlightList.AddRange(jCouponList.
                        Select(s => 
                        { 
                            var n = new jsonHighlight(); 
                            n.onr = s.onr; 
                            n.onrgnr = s.onrgnr; 
                            n.bez = s.bez; 
                            n.datum = s.gueltigAb.ToLocalTime(); 
                            n.externallink = null;  
                            n.foto = s.foto; 
                            n.icon = null; 
                            n.isrss = 0; 
                            n.objektlink = s.objektlink; 
                            n.objekttyp = s.objekttyp; 
                            n.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltcoupons; 
                            return n; 
                        }).
                        Where(w => w.datum != DateTime.MinValue && (!string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon))));
                }
               
                // Stamp passes use the same keys and are mapped the same way, but they are tagged
                // with bonusweltstempelpasslist, so a tap on them navigates with that function
                // instead of the coupon one.
                jPassList = connection.getDataList<jsonBonusStempelpasslist>(Gem2GoHttpConnection.Gem2GoFunktion.bonusweltPassList.ToString(), new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString())).Result;
                
                if (jPassList != null && jPassList.Count > 0)
                {
                    jObjHighlightList.AddRange(jPassList.
                        Select(s => 
                        { 
                            var n = new jsonHighlight(); 
                            n.onr = s.onr; 
                            n.onrgnr = s.onrgnr; 
                            n.bez = s.bez; 
                            n.datum = s.gueltigAb.ToLocalTime(); 
                            n.externallink = null;  
                            n.foto = s.foto; 
                            n.icon = null; 
                            n.isrss = 0; 
                            n.objektlink = s.objektlink; 
                            n.objekttyp = s.objekttyp; 
                            n.KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltstempelpasslist; 
                            return n; 
                        }).
                        Where(w => w.datum != DateTime.MinValue && (!string.IsNullOrEmpty(w.foto) || !string.IsNullOrEmpty(w.icon))));
                }

                // Sorting by datum in descending order puts the newest validity start first. For
                // example, passes dated day 10 and coupons dated days 3 and 7 appear as 10, 7, 3,
                // regardless of which request returned them.
                if (jObjHighlightList != null && jObjHighlightList.Count > 0)
                {
                    jObjHighlightList = jObjHighlightList.OrderByDescending(o => o.datum).ToList();
                    highligthList = new List<highlightItem>();
                    foreach (var jobject in jObjHighlightList)
                    {
                        var cdataItem = new highlightItem();
                        // Each highlight is converted using connection.Gnr. DoSwitchContent later
                        // reads KachelFunktion from these items to pick the navigation target.
                        cdataItem.loadFromJson(connection.Gnr, true, jobject);
                        if (cdataItem != null)
                            highligthList.Add(cdataItem);
                    }

                    // The carousel height starts from the container height minus three bar heights
                    // and 60 more units. For example, 800 - 3*50 - 60 = 590.
                    double desiredHeight = LayoutSettings.appContainerHeight - (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) *3) - 60;
                    // Both branches subtract the bottom safe-area inset, so any positive inset
                    // lowers the height on every platform. For example, 590 - 34 = 556.
                    if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
                    { 
                        desiredHeight = desiredHeight - Tools.safeArea.Bottom;
                    }
                    else if (Tools.safeArea.Bottom > 0)
                    { 
                        desiredHeight = desiredHeight - Tools.safeArea.Bottom;
                    }

                    // Card images span the full container width and a third of the computed
                    // height, for example (int)(556*0.33) = 183, with centering off.
                    // getHighLightTemplate copies these values into each image's size request.
                    var couponImageConverter = new ImageSourceValueConverter()
                    {
                        PreferedWidth = (int)LayoutSettings.appContainerWidth,
                        PreferedHeight = (int)(desiredHeight*0.33),
                        UseCentering = false
                    };

                    
                    slCouponCarousel = new TorreviaStacklayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    // The header text is upper-cased. AltText appends the lblUeberschrift resource
                    // text to the visible text.
                    TextLabel couponHeaderLabelCarousel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    couponHeaderLabelCarousel.LineBreakMode = LineBreakMode.TailTruncation;
                    couponHeaderLabelCarousel.VerticalTextAlignment = TextAlignment.Center;
                    couponHeaderLabelCarousel.HorizontalTextAlignment = TextAlignment.Center;
                    couponHeaderLabelCarousel.Text = AppResourceTexts.lblBonusAktuellePraemien.ToUpper();
                    couponHeaderLabelCarousel.AltText = couponHeaderLabelCarousel.Text + " " + AppResourceTexts.lblUeberschrift;
                    couponHeaderLabelCarousel.Padding = new Thickness(0, 0, 0, 0);
                    slCouponCarousel.Children.Add(couponHeaderLabelCarousel);

                    // PeekAreaInsets of twice the left content spacing keeps part of the
                    // neighbouring cards visible at both edges. Mandatory centre snapping stops
                    // every swipe on a whole card.
                    carousel = new CarouselView
                    {
                        PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 2,
                        Position =0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,                       
                        ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                    };
                    carousel.ItemsLayout.ItemSpacing = 0;
                    carousel.ItemsLayout.SnapPointsAlignment = SnapPointsAlignment.Center;
                    carousel.ItemsLayout.SnapPointsType = SnapPointsType.Mandatory;
                    // On iOS the carousel itself is removed from the accessibility tree, so only
                    // the accessible rows built by the template remain.
                    if (Device.RuntimePlatform== Device.iOS)
                       carousel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
                    // bonusweltHighlight sends taps through the highlight branch of
                    // DoSwitchContent, which navigates with each item's own KachelFunktion.
                    carousel.ItemTemplate = getHighLightTemplate(couponImageConverter, Gem2GoHttpConnection.Gem2GoFunktion.bonusweltHighlight);
                    carousel.BindingContext = new highlightItem();
                    // The sorted highlight list defines the swipe order, starting at Position 0.
                    carousel.ItemsSource = highligthList;

                    slCouponCarousel.Children.Add(carousel);

                    // One star column and one row fixed at a third of the computed height set the
                    // carousel's height, because the carousel fills and expands inside this grid.
                    gridCouponCarousel = new Grid
                    {
                        ColumnSpacing = 0,
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = Xamarin.Forms.GridLength.Star } 
                            },
                        RowDefinitions =
                                {
                                    new RowDefinition {Height = (int)(desiredHeight*0.33) }
                                },
                        Padding = new Thickness(0, 0, 0, 0),
                    };

                    gridCouponCarousel.Children.Add(slCouponCarousel, 0, 0);
                }

               
                // News for the company. Only the first five are shown, but the full count decides
                // whether the "more" button appears.
                NewsList = connection.getDataList<jsonNewsListItem>(Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_news_list.ToString(), new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString())).Result;
                var jObjNewsList = new List<jsonNewsListItem>();
                if (NewsList != null && NewsList.Count > 0)
                {
                    jObjNewsList = NewsList.ToList();
                }

                // jObjNewsList is never null here. This check only skips the carousel when the
                // response was empty.
                if (jObjNewsList != null && jObjNewsList.Count > 0)
                {
                    NewsListItems = new List<newsItem>();
                    // Take(5) caps the carousel. For example, eight news give five cards and a
                    // visible "more" button.
                    foreach (var jobject in jObjNewsList.Take(5).ToList())
                    {
                        var cdataItem = new newsItem();
                        cdataItem.loadFromJson(connection.Gnr, true, jobject);
                        if (cdataItem != null)
                            NewsListItems.Add(cdataItem);
                    }

                    // This repeats the coupon height calculation, so both carousels get the same
                    // row and image height.
                    var desiredHeight = LayoutSettings.appContainerHeight - (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) * 3) - 60;
                    if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
                    {
                        desiredHeight = desiredHeight - Tools.safeArea.Bottom;
                    }
                    else if (Tools.safeArea.Bottom > 0)
                    {
                        desiredHeight = desiredHeight - Tools.safeArea.Bottom;
                    }
                    var isvc = new ImageSourceValueConverter()
                    {
                        PreferedWidth = (int)LayoutSettings.appContainerWidth,
                        PreferedHeight = (int)(desiredHeight * 0.33),
                        UseCentering = false
                    };

                   
                    slNewsCarousel = new TorreviaStacklayout
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    TextLabel newsHeaderLabelCarousel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    newsHeaderLabelCarousel.LineBreakMode = LineBreakMode.TailTruncation;
                    newsHeaderLabelCarousel.VerticalTextAlignment = TextAlignment.Center;
                    newsHeaderLabelCarousel.HorizontalTextAlignment = TextAlignment.Center;
                    newsHeaderLabelCarousel.Text = AppResourceTexts.lblNews.ToUpper() ;
                    newsHeaderLabelCarousel.AltText = newsHeaderLabelCarousel.Text + " " + AppResourceTexts.lblUeberschrift;
                    newsHeaderLabelCarousel.Padding = new Thickness(0, 0, 0, 0);
                    slNewsCarousel.Children.Add(newsHeaderLabelCarousel);

                    // The shared carousel field now points at the news carousel, while the coupon
                    // carousel remains inside gridCouponCarousel.
                    carousel = new CarouselView
                    {
                        PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 2,
                        Position = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                    };
                    carousel.ItemsLayout.ItemSpacing = 0;
                    carousel.ItemsLayout.SnapPointsAlignment = SnapPointsAlignment.Center;
                    carousel.ItemsLayout.SnapPointsType = SnapPointsType.Mandatory;
                    if (Device.RuntimePlatform == Device.iOS)
                        carousel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
                    // gelbeseite_news_detail_data reaches the last branch of DoSwitchContent,
                    // which passes the tapped parameter on as a newsItem.
                    carousel.ItemTemplate = getHighLightTemplate(isvc, Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_news_detail_data);
                    carousel.BindingContext = new highlightItem();
                    // The cards are bound to newsItem objects, whose Title, SubTitle and Image
                    // properties the template reads.
                    carousel.ItemsSource = NewsListItems;

                    slNewsCarousel.Children.Add(carousel);

                    gridNewsCarousel = new Grid
                    {
                        ColumnSpacing = 0,
                        ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = Xamarin.Forms.GridLength.Star }
                            },
                        RowDefinitions =
                                {
                                    new RowDefinition {Height = (int)(desiredHeight*0.33) }
                                },
                        Padding = new Thickness(0, 0, 0, 0),
                    };

                    gridNewsCarousel.Children.Add(slNewsCarousel, 0, 0);

                }


                // Events are requested only when the company record enables them through showva.
                // Otherwise slVeranstaltungen stays empty and no event section appears.
                if (detailjsonList[0].showva == true)
                {
                    KalenderList = connection.getDataList<jsonVeranstaltungListItem>(Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_veranstaltung_list.ToString(), new KeyValuePair<string, string>("detailonr", this.itemData.onrAsInt.ToString()), new KeyValuePair<string, string>("onrgnr", this.itemData.onrGnrAsInt.ToString())).Result;
                    if (KalenderList != null && KalenderList.Count > 0)
                    {
                        var jObjEventList = KalenderList.ToList();

                        if (jObjEventList.Count > 0)
                        {
                            TextLabel vaHeaderLabelCarousel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                            vaHeaderLabelCarousel.LineBreakMode = LineBreakMode.TailTruncation;
                            vaHeaderLabelCarousel.VerticalTextAlignment = TextAlignment.Center;
                            vaHeaderLabelCarousel.HorizontalTextAlignment = TextAlignment.Center;
                            vaHeaderLabelCarousel.Text = AppResourceTexts.lblVeranstaltungsTermine.ToUpper();
                            vaHeaderLabelCarousel.AltText = vaHeaderLabelCarousel.Text + " " + AppResourceTexts.lblUeberschrift;

                            VeranstaltungList = new List<veranstaltungItem>();
                            // At most five event rows are built, as with the news.
                            foreach (var jobject in jObjEventList.Take(5).ToList())
                            {
                                var cdataItem = new veranstaltungItem();
                                cdataItem.loadFromJson(connection.Gnr, true, jobject);
                                if (cdataItem != null)
                                    VeranstaltungList.Add(cdataItem);
                            }

                            VAListView = new TorreviaListView(false);

                            // True when any event has a photo. Because the templates below also
                            // ask for a date badge, the first column shows the date rather than an
                            // image.
                            var hasImages = VeranstaltungList.Any(x => !String.IsNullOrEmpty(x.Foto));
                            // The even and odd templates differ only in their background binding,
                            // which gives the rows alternating colours.
                            var evenTemplate = new AlternateColorDataTemplateSelector();

                            evenTemplate.EvenTemplate = getKalenderItemTemplate(hasImages, true, true);
                            evenTemplate.OddTemplate = getKalenderItemTemplate(hasImages, true, false);

                            VAListView.ItemTemplate = evenTemplate;

                            VAListView.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<itemBase>(VeranstaltungList);
                            // The height is 10 units scaled by reduzeFaktor plus one list-item
                            // height per row. For example, with reduzeFaktor 1, an item height of
                            // 70 and five events: 10 + 350 = 360.
                            VAListView.HeightRequest = (10 * LayoutSettings.reduzeFaktor) + (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * VeranstaltungList.Count);
                            // A row tap arrives as ItemTappedEventArgs, which DoSwitchContent
                            // turns into an event-detail request for the tapped item.
                            VAListView.ItemTapped += (s, e) => { DoSwitchContent(s, e, Gem2GoHttpConnection.Gem2GoFunktion.DoShowVeranstaltungsDetail); };
                            // RowHeight matches the per-row height used in HeightRequest, so the
                            // list's requested height fits its rows.
                            VAListView.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
                            // An even row count, such as 4, binds the odd background colour. An
                            // odd count, such as 5, binds the even colour.
                            VAListView.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(VeranstaltungList.Count % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundOdd) : nameof(ThemeColor.Instance.ColorBackgroundEven)));

                            slVeranstaltungen.Children.Add(vaHeaderLabelCarousel);
                            slVeranstaltungen.Children.Add(VAListView);
                        }
                    }
                }
                // Decides the initial state of the subscription action. It stays false when no
                // push tags are stored locally.
                bool hasPushAbo = false;
                var pushTagList = SqlDatabase.gemeindePushList(connection.Gnr);
                if (pushTagList != null)
                {
                    // Three candidate tags for this company, one each for coupons, news and
                    // events, told apart only by their function type id.
                    var pushTagsToAdd = new List<pushTags>();
                    pushTagsToAdd.Add(new pushTags
                    {
                        Onr = this.itemData.onrAsInt,
                        Gnr = connection.Gnr,
                        OnrGnr = this.itemData.onrGnrAsInt,
                        FunktionTypId = 7222,
                        Bez = AppResourceTexts.lblPushCoupons
                    });
                    pushTagsToAdd.Add(new pushTags
                    {
                        Onr = this.itemData.onrAsInt,
                        Gnr = connection.Gnr,
                        OnrGnr = this.itemData.onrGnrAsInt,
                        FunktionTypId = 7101,
                        Bez = AppResourceTexts.lblPushNews
                    });
                    pushTagsToAdd.Add(new pushTags
                    {
                        Onr = this.itemData.onrAsInt,
                        Gnr = connection.Gnr,
                        OnrGnr = this.itemData.onrGnrAsInt,
                        FunktionTypId = 7100,
                        Bez = AppResourceTexts.lblPushVeranstaltungen
                    });
                    // True when any stored tag has this company's Onr and OnrGnr and carries one
                    // of the three function type ids. A subscription to a single kind is enough.
                    hasPushAbo = pushTagList.Any(x => pushTagsToAdd.Any(a => a.Onr == x.Onr && a.OnrGnr == x.OnrGnr) && pushTagsToAdd.Any(a => a.FunktionTypId == x.FunktionTypId));

                }
                // The company counts as a favourite when the local database returns an entry for
                // the launching keys and the municipality.
                bool isFavorit = SqlDatabase.favoritObjektGet(data.DetailOnr.ToString(), data.DetailOnrGnr.ToString(), connection.Gnr) != null;
                // Every page section is added on the main thread in this fixed sequence.
                Device.BeginInvokeOnMainThread(() => 
                { 
                    // Tracks whether a separated section was already added. The coupon, map, news
                    // and event sections each put a line before themselves only when it is true.
                    bool presented = false;

                    // Action bar items are added before LoadStartElements, because its
                    // !hasActionBarItems() argument depends on them already being present.
                    addActionBarItem(ActionType.BonusFavoriten, itemData, itemData.Bez, null, null, isFavorit);
                    addActionBarItem(ActionType.BonusAbo, itemData, null, null, null, hasPushAbo);
                    addActionBarItem(ActionType.GutscheinScannen, itemData, null, null, null, false);
                    addActionBarItem(ActionType.BonusWeltInfo, null, null, null, null, false);
                    // The header uses the company photo, the title and the list of further photos
                    // from itemData.
                    LoadStartElements(itemData.Foto, itemData.Title, null, !hasActionBarItems(), false, true, false, itemData.Fotos);
                    addActionsGrid(false);

                    //Add Coupon Carousel
                    if (gridCouponCarousel != null && gridCouponCarousel.Children.Count>0)
                    {
                        if (presented)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        presented = true;

                        // The coupon grid is wrapped in a zero-spacing stack before it is added at
                        // full width.
                        var stackLayoutCouponCarouselContainer = new StackLayout
                        {
                            Spacing = 0
                        };
                        stackLayoutCouponCarouselContainer.Children.Add(gridCouponCarousel);

                        addContainer(ContainerType.FullWidth, stackLayoutCouponCarouselContainer, true, true, true);
                    }
                    // The map and its bar button appear only when both coordinates are real
                    // numbers. NaN in either one skips them.
                    if (!Double.IsNaN(this.itemData.Latitude) && !Double.IsNaN(this.itemData.Longitude))
                    {
                        if (presented)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        presented = true;

                        var pinData = new mapViewDataPin()
                        {
                            Latitude = this.itemData.Latitude,
                            Longitude = this.itemData.Longitude,
                            PinTitle = this.itemData.Title,
                            PinFoto = this.itemData.Foto,
                            PinIcon = this.itemData.MapIcon,
                            PinIconDesc = this.itemData.MapIconDesc
                        };

                        // GetMap receives the same single pin that getOnMapClickData builds, plus
                        // the connection and this view.
                        addContainer(ContainerType.FullWidth, GetMap(pinData, connection, this), true, true, true);
                        // Switches on the map button in the bar once an inline map is shown.
                        OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    }

                    // Contact block built from the company address, e-mail, web link and phones,
                    // shown with the logo.
                    var kontaktBlock = addContactBlockBonus(null, new ContactBlockData()
                    { 
                        Plz= itemData.AdrPlz,
                        Ort= itemData.AdrOrt,
                        Hausnummer = itemData.AdrHNr,
                        Strasse = itemData.AdrStrasse,
                        EMail = itemData.AdrEmail,
                        Web =  itemData.AdrLink,
                        WebBez = itemData.AdrLinkBez,
                        Telefon1 = itemData.AdrTel1,
                        Telefon2 = itemData.AdrTel2

                    }, ContactBlockVerwendung.Kontakt, this.itemData.Logo,"Logo");


                    // The header is added only when the block has at least one child, while any
                    // non-null block is added even when it is empty.
                    if (kontaktBlock != null && kontaktBlock.Children.Count > 0)
                    {
                        var headerLabelKontakt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                        headerLabelKontakt.LineBreakMode = LineBreakMode.TailTruncation;
                        headerLabelKontakt.VerticalTextAlignment = TextAlignment.Center;
                        headerLabelKontakt.HorizontalTextAlignment = TextAlignment.Center;
                        headerLabelKontakt.Text = AppResourceTexts.lblKontakt.ToUpper();
                        headerLabelKontakt.AltText = headerLabelKontakt.Text + " " + AppResourceTexts.lblUeberschrift;
                        addContainer(ContainerType.Content, headerLabelKontakt);

                    }

                    if (kontaktBlock != null)
                        addContainer(ContainerType.Content, kontaktBlock, true, true, true);

                    // The description is added only when itemData.Text is non-empty. It is shown
                    // through GetWebViewExpander inside a rounded frame.
                    if (!String.IsNullOrEmpty(this.itemData.Text))
                    {
                        var contentLayout = new StackLayout
                        {
                            Spacing = 0,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        // The description area binds the odd theme background colour.
                        contentLayout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                        var textDetailExpander = GetWebViewExpander(AppResourceTexts.lblBonusBeschreibung, this.itemData.Text, false, true);

                        var slContent = new Grid()
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand
                        };
                        slContent.Children.Add(textDetailExpander);
                        // The corner radius is 10 scaled by reduzeFaktor. IsClippedToBounds trims
                        // the expander to those rounded corners.
                        var border = new TorreviaPancake
                        {
                            Border = new TorreviaBorder
                                {
                                    Color = Color.Transparent,
                                    Thickness = 0
                                },
                            CornerRadius = new CornerRadius(10 * LayoutSettings.reduzeFaktor),
                            Padding = new Thickness(0),
                            Content = slContent,
                            HasShadow = false,
                            IsClippedToBounds = true
                        };

                        var containerLayout = new StackLayout
                        {
                            Spacing = 0,
                        };
                        containerLayout.Children.Add(border);
                        addContainer(ContainerType.Content, containerLayout, true, true, true);
                    }
                    // News appear after the description and carry their own "more" button below
                    // the carousel.
                    if (gridNewsCarousel!=null && gridNewsCarousel.Children.Count>0)
                    {
                        if (presented)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        presented = true;
                        var stackLayoutNewsCarouselContainer = new StackLayout
                        {
                            Spacing = 0,
                            Padding = new Thickness(0, 0, 0, 0)
                        };
                        stackLayoutNewsCarouselContainer.Children.Add(gridNewsCarousel);

                        slMehrNews = new StackLayout
                        {
                            Spacing = 0,
                            HorizontalOptions = LayoutOptions.Center,
                            Padding = new Thickness(0)
                        };
                        // The button is a third of the container width. A click sends a
                        // TappedEventArgs carrying itemData, which DoSwitchContent turns into the
                        // full news list for this company.
                        var mehrNewsButton = new TerminFilter.FilterButton(AppResourceTexts.lblMehr, 0, false, Int32.MinValue) { WidthRequest = (LayoutSettings.appContainerWidth / 3) };
                        mehrNewsButton.Clicked += (snd, evnt) => { DoSwitchContent(snd, new TappedEventArgs(itemData), Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_news_list); };
                        slMehrNews.Children.Add(mehrNewsButton);
                        // Visible only when more than five news exist and the news are not
                        // filtered. For example, 6 news show the button and 5 hide it.
                        slMehrNews.IsVisible = NewsList != null && NewsList.Count > 5 && !newsAreFiltered;

                        // The button stack is handed to addContainer together with the carousel
                        // container.
                        addContainer(ContainerType.FullWidth, stackLayoutNewsCarouselContainer, null, slMehrNews);
                    }

                    //Add VA List
                    if (slVeranstaltungen.Children.Count > 0)
                    {
                        // A line precedes the events only when one of the coupon, map or news
                        // sections came earlier.
                        if (presented)
                            addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

                        presented = true;

                        slMehrVA = new StackLayout
                        {
                            Spacing = 0,
                            HorizontalOptions = LayoutOptions.Center,
                            Padding = new Thickness(0)
                        };
                        var mehrVAButton = new TerminFilter.FilterButton(AppResourceTexts.lblMehr, 0, false, Int32.MinValue) { WidthRequest = (LayoutSettings.appContainerWidth / 3) };
                        // This click opens the full event list for this company through the
                        // TappedEventArgs branch of DoSwitchContent.
                        mehrVAButton.Clicked += (snd, evnt) => { DoSwitchContent(snd, new TappedEventArgs(itemData), Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_veranstaltung_list); };
                        slMehrVA.Children.Add(mehrVAButton);
                        // Uses the full count from the server, not the five rows shown. For
                        // example, 7 events show the button.
                        slMehrVA.IsVisible = KalenderList != null && KalenderList.Count > 5 && !vaAreFiltered;

                        addContainer(ContainerType.Content, slVeranstaltungen, null, slMehrVA);
                    }

                    // The Branchen section appears only with non-empty HTML content, and its title
                    // comes from BranchenUe.
                    if (!String.IsNullOrEmpty(this.itemData.Branchen))
                    {
                        TextLabel branchenTitleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        branchenTitleLabel.Text = this.itemData.BranchenUe;
                        branchenTitleLabel.AltText = branchenTitleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                        var branchenLabel = new WebViewRender(true,false,false)
                        {
                            HtmlBodyContent = this.itemData.Branchen
                        };

                        addContainer(ContainerType.Content, branchenLabel, branchenTitleLabel);
                    }

                    // The Produkte section appears only with non-empty HTML content, and it uses
                    // the lblProducts resource as its title.
                    if (!String.IsNullOrEmpty(this.itemData.Produkte))
                    {
                        TextLabel produkteTitleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        produkteTitleLabel.Text = AppResourceTexts.lblProducts;
                        produkteTitleLabel.AltText = produkteTitleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                        var produkteLabel = new WebViewRender(true,false,false)
                        {
                            HtmlBodyContent = this.itemData.Produkte
                        };
                        addContainer(ContainerType.Content, produkteLabel, produkteTitleLabel);
                    }


                    // Opening hours apply when there is hours text or a status other than Neutral.
                    // Only when neither applies is the Zeiten text tried instead.
                    if (!String.IsNullOrEmpty(this.itemData.Oeffnungszeiten) || this.itemData.Oeffnungsstatus != Oeffnungsstatus.Neutral)
                    {
                        var oeffnungsStackContainer = new StackLayout();
                        
                        TextLabel oeffnungszeitenTitleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        oeffnungszeitenTitleLabel.Text = this.itemData.Oeffnungszeitenue;
                        oeffnungszeitenTitleLabel.AltText = oeffnungszeitenTitleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                        
                        // Open adds the title plus a green lblNowOpen label, and Closed adds a red
                        // lblNowClosed label. Any other status adds only the title.
                        switch (this.itemData.Oeffnungsstatus)
                        {
                            case Oeffnungsstatus.Open:
                                {
                                    TextLabel OeffnungsTitleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                    OeffnungsTitleLabel.Text = AppResourceTexts.lblNowOpen;
                                    OeffnungsTitleLabel.TextColor = Color.Green;
                                    oeffnungsStackContainer.Children.Add(oeffnungszeitenTitleLabel);
                                    oeffnungsStackContainer.Children.Add(OeffnungsTitleLabel);
                                    break;
                                }
                            case Oeffnungsstatus.Closed:
                                {
                                    TextLabel OeffnungsTitleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                                    OeffnungsTitleLabel.Text = AppResourceTexts.lblNowClosed;
                                    OeffnungsTitleLabel.TextColor = Color.Red;
                                    oeffnungsStackContainer.Children.Add(oeffnungszeitenTitleLabel);
                                    oeffnungsStackContainer.Children.Add(OeffnungsTitleLabel);
                                    break;
                                }
                            default:
                                oeffnungsStackContainer.Children.Add(oeffnungszeitenTitleLabel);
                                break;
                        }
                        // The stack reaches the page only together with the hours text. A status
                        // without text builds the labels, but nothing is added.
                        if (!String.IsNullOrEmpty(this.itemData.Oeffnungszeiten))
                        {
                            var oeffnungszeitenLabel = new WebViewRender(true,false,false)
                            {
                                HtmlBodyContent = this.itemData.Oeffnungszeiten
                            };
                            oeffnungsStackContainer.Children.Add(oeffnungszeitenLabel );

                            addContainer(ContainerType.Content, oeffnungsStackContainer, true,true,true);
                        }
                    }
                    else if (!String.IsNullOrEmpty(this.itemData.Zeiten))
                    {
                        // Shown only when no opening-hours data applied and Zeiten holds text,
                        // under the lblNotdienstZeiten title.
                        TextLabel notdienstzeitenTitleLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                        notdienstzeitenTitleLabel.Text = AppResourceTexts.lblNotdienstZeiten;
                        notdienstzeitenTitleLabel.AltText = notdienstzeitenTitleLabel.Text + " " + AppResourceTexts.lblUeberschrift;
                        var notdienstzeitenLabel = new WebViewRender(true,false,false)
                        {
                            HtmlBodyContent = this.itemData.Zeiten
                        };
                        addContainer(ContainerType.Content, notdienstzeitenLabel, notdienstzeitenTitleLabel);
                    }

                    // The contact persons come last, after all other sections.
                    AddAnsprechpersonen();
                });
            }
        }

        /// <summary>
        /// Builds one list row: a first column holding a day/month badge, an image with a shimmer
        /// placeholder, or nothing, then a title and subtitle, then an arrow. The column is
        /// ListImage wide with a badge, ListImageWithSpaceing wide with images and 0 otherwise.
        /// even selects the row background, so AlternateColorDataTemplateSelector can alternate the
        /// rows.
        /// </summary>
        protected DataTemplate getKalenderItemTemplate(bool hasImages,bool hasDateView, bool even)
        {
            return new DataTemplate(() =>
            {
                var rowItemGrid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = (hasDateView ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage) : (hasImages ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) : 0)) },
                        new ColumnDefinition {}
                    },
                    RowDefinitions =
                    {
                        new RowDefinition{Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) }
                    },
                    Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),

                };

                // even binds ColorBackgroundEven and odd binds ColorBackgroundOdd. The image
                // placeholder below reuses the same choice.
                rowItemGrid.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                
                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);


                // Stays null when neither a badge nor images are requested, which leaves the first
                // column empty.
                View image = null;

               

                // The badge takes precedence over images, so hasImages matters only when
                // hasDateView is false.
                if (hasDateView)
                {
                    var dateGripContainer = new Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                        },
                        Padding = new Thickness(5, 0, 0, 0),

                        RowDefinitions =
                        {
                            new RowDefinition(),
                            new RowDefinition()
                        },                        
                    };

                    var lbldateDateDay = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);

                    lbldateDateDay.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
                    // The day comes from DateListViewDate through ListSourceValueConverter with
                    // "dd" as its parameter. StringFormat "{0}." appends a dot to whatever the
                    // converter returns.
                    lbldateDateDay.SetBinding(Label.TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, new ListSourceValueConverter(), "dd", "{0}."));
                    lbldateDateDay.HorizontalOptions = LayoutOptions.Center;
                    lbldateDateDay.VerticalOptions = LayoutOptions.End;
                    dateGripContainer.Children.Add(lbldateDateDay, 0, 0);

                    var lbldateDateMonth = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
                    // The month works the same way with "MM". It sits in the lower grid row,
                    // aligned to the top, directly under the day.
                    lbldateDateMonth.SetBinding(Label.TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, new ListSourceValueConverter(), "MM", "{0}."));
                    lbldateDateMonth.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
                    lbldateDateMonth.HorizontalOptions = LayoutOptions.Center;
                    lbldateDateMonth.VerticalOptions = LayoutOptions.Start;
                    dateGripContainer.Children.Add(lbldateDateMonth, 0, 1);

                    // Outlined, rounded frame whose outline follows the detail text colour.
                    ExtendedFrame dateContainerFrame = new ExtendedFrame
                    {
                        Content = dateGripContainer,
                        BorderWidth = 1,
                        BorderRadius = 10,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        BackgroundColor = Color.Transparent,
                        Padding = 0
                    };
                    dateContainerFrame.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));
                    // The badge is square, one eighth of the container width on each side. For
                    // example, a width of 400 gives 50 by 50.
                    dateContainerFrame.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
                    dateContainerFrame.HeightRequest = LayoutSettings.appContainerWidth * 0.125;

                    image = dateContainerFrame;
                }
                else if (hasImages)
                {
                    // Image branch: a shimmer placeholder in the row's background colour sits
                    // under the cached image until loading finishes.
                    var shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();

                    var imageLayout = new Grid();
                    imageLayout.ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition(){ Width = Xamarin.Forms.GridLength.Star},

                    };
                    imageLayout.RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition(){ Height = Xamarin.Forms.GridLength.Star}
                    };
                    var shimmerbox = new BoxView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                    };

                    shimmerbox.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                    imageLayout.Children.Add(shimmerbox, 0, 0);
                    shimmer.CustomView = imageLayout;

                    CachedImageFF img = new CachedImageFF(false, true);
                    LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImage);
                    // The image is made one unit shorter than the list-image layout. The shimmer
                    // copies the size only afterwards, so both stay equal.
                    img.HeightRequest = img.HeightRequest - 1;

                    shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));
                    shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                    shimmer.WidthRequest = img.WidthRequest;
                    shimmer.HeightRequest = img.HeightRequest;

                    AbsoluteLayout al = new AbsoluteLayout();
                    al.Children.Add(shimmer);
                    al.Children.Add(img);

                    // The image's AltText follows the bound title. On platforms other than iOS,
                    // the sprbildfor resource text is put in front.
                    lblTitle.PropertyChanged += (sender, ev) =>
                   {
                       if (ev.PropertyName == Label.TextProperty.PropertyName)
                       {
                           img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                       }
                   };
                    

                    // Once the image has loaded, the shimmer is stopped and hidden on the main
                    // thread.
                    img.AfterLoading += (object sender, EventArgs ev) =>
                    {
                        Device.BeginInvokeOnMainThread(() => { shimmer.IsActive = false; shimmer.IsVisible = false; });
                    };
                    // HasImage drives the shimmer's activity and the visibility of both shimmer
                    // and image. The image URL comes from Image through imageSrcConverter.
                    shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.IsActiveProperty, "HasImage");
                    img.SetBinding(VisualElement.IsVisibleProperty, "HasImage");
                    img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);
                    shimmer.SetBinding(VisualElement.IsVisibleProperty, "HasImage");


                    image = al;

                }

                if (image != null)
                {
                    // Auto-sized (-1 width and height), pinned to the left edge and vertically
                    // centred through the proportional Y of 0.5.
                    AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, .5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.YProportional);
                    rowItemGrid.Children.Add(new AbsoluteLayout
                        {
                            Children = { image }
                        }, 0, 0);               
                   
                }

                // Title and subtitle stack, centred vertically in the second column.
                var textContainer = new StackLayout();
                textContainer.VerticalOptions = LayoutOptions.CenterAndExpand;
                lblTitle.SetBinding(Label.TextProperty, "Title");
                textContainer.Children.Add(lblTitle);

                var lblTextSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblTextSub.SetBinding(Label.TextProperty, "SubTitle");
                textContainer.Children.Add(lblTextSub);

                rowItemGrid.Children.Add(textContainer, 1, 0);


                // The arrow is added after both columns are filled.
                AddArrowToList(rowItemGrid);

                // Each row is wrapped in a ViewCell, as the ListView expects.
                return new ViewCell { View = rowItemGrid };
            });
        }


        /// <summary>
        /// get data template for a high light page
        /// </summary>
        protected DataTemplate getHighLightTemplate(ImageSourceValueConverter isvc, Gem2GoHttpConnection.Gem2GoFunktion fnc)
        {
            // Each carousel card is a rounded, clipped image with a half-transparent title band at
            // the bottom and a shimmer until the image loads. The whole card is one accessible
            // element, and a tap navigates with fnc unless fnc is nulloffset.
            return new DataTemplate(() =>
            {
                var itemRow = new Grid();
                itemRow.ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition(){ Width = Xamarin.Forms.GridLength.Star},

                    };
                itemRow.RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition()
                    };
                // Half of the left and right content spacing on each side forms the gap between
                // neighbouring cards.
                itemRow.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);

                var imageCached = new CachedImageFF(false, true);

                // The image requests exactly the converter's preferred size, which loadDetailData
                // sets to the full width and a third of the computed height.
                imageCached.HeightRequest = isvc.PreferedHeight;
                imageCached.WidthRequest = isvc.PreferedWidth;
                imageCached.Aspect = Aspect.AspectFill;

                AutomationProperties.SetIsInAccessibleTree(imageCached, false);

                imageCached.VerticalOptions = LayoutOptions.Start;
                AbsoluteLayout.SetLayoutBounds(imageCached, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imageCached, AbsoluteLayoutFlags.SizeProportional);


                // getDarkedImage returns the AbsoluteLayout used as the card body. The title band
                // and the shimmer are added to it below.
                AbsoluteLayout imageContainer = getDarkedImage(imageCached);
                AbsoluteLayout.SetLayoutBounds(imageContainer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imageContainer, AbsoluteLayoutFlags.SizeProportional);

                AbsoluteLayout titleContainer = new AbsoluteLayout();
                titleContainer.VerticalOptions = LayoutOptions.End;
                titleContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

                // Title band: a box in the bonus-world main colour at half opacity, clipped so
                // only its bottom corners are rounded.
                var titleBackGroundContainer = new BoxView();
                titleBackGroundContainer.Color = ThemeColor.Instance.ColorBonusWeltMainColor;
                titleBackGroundContainer.Opacity = 0.5;
                AbsoluteLayout.SetLayoutBounds(titleBackGroundContainer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(titleBackGroundContainer, AbsoluteLayoutFlags.SizeProportional);

                TorreviaPancake border = new TorreviaPancake
                {
                    Border = new TorreviaBorder
                    {
                        Color = Color.Transparent,
                        Thickness = 0
                    },
                    CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor),
                    Padding = new Thickness(0),
                    Content = titleBackGroundContainer,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                AbsoluteLayout.SetLayoutBounds(border, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(border, AbsoluteLayoutFlags.SizeProportional);
                titleContainer.Children.Add(border);

                // Text stack padded by the content spacing horizontally and 5 units scaled by
                // reduzeFaktor vertically.
                var titleTextContainer = new StackLayout();
                titleTextContainer.HorizontalOptions = LayoutOptions.CenterAndExpand;
                titleTextContainer.VerticalOptions = LayoutOptions.CenterAndExpand;
                titleTextContainer.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor);

                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                lblTitle.VerticalTextAlignment = TextAlignment.Center;
                lblTitle.HorizontalTextAlignment = TextAlignment.Center;
                lblTitle.TextColor = Color.White;

                // The subtitle label is configured and bound, but only lblTitle is placed in the
                // text stack.
                TextLabel lblSubTitel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderSubTitle);
                lblSubTitel.VerticalTextAlignment = TextAlignment.Center;
                lblSubTitel.HorizontalTextAlignment = TextAlignment.Center;
                lblSubTitel.TextColor = Color.White;

                titleTextContainer.Children.Add(lblTitle);
                AbsoluteLayout.SetLayoutBounds(titleTextContainer, new Rectangle(0, 1, 1, 1));
                AbsoluteLayout.SetLayoutFlags(titleTextContainer, AbsoluteLayoutFlags.SizeProportional);

                titleContainer.Children.Add(titleTextContainer);

                // Bottom-aligned (Y 1), full width and auto height.
                AbsoluteLayout.SetLayoutBounds(titleContainer, new Rectangle(0, 1, 1, -1));
                AbsoluteLayout.SetLayoutFlags(titleContainer, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

                // Twice the title font size, for example 18 gives a 36-unit band.
                titleContainer.HeightRequest = lblTitle.CustomFontSize * 2;

                imageContainer.Children.Add(titleContainer);

                Syncfusion.XForms.Shimmer.SfShimmer shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();

                var imageLayout = new Grid();
                imageLayout.ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition(){ Width = Xamarin.Forms.GridLength.Star},

                    };
                imageLayout.RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition(){ Height = Xamarin.Forms.GridLength.Star}
                    };

                var shimmerImage = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                shimmerImage.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));
                imageLayout.Children.Add(shimmerImage, 0, 0);

                shimmer.CustomView = imageLayout;
                shimmer.WidthRequest = imageCached.WidthRequest;
                shimmer.HeightRequest = imageCached.HeightRequest;

                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));

                AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);

                // Insert(1) needs at least one existing child. titleContainer is added above, so
                // the index is always valid. The shimmer lands after the first child and before
                // the title band in drawing order, so the band stays on top.
                imageContainer.Children.Insert(1, shimmer);

                // The shimmer is stopped and hidden on the main thread once the image has loaded.
                imageCached.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Device.BeginInvokeOnMainThread(() => { shimmer.IsActive = false; shimmer.IsVisible = false; });
                };

                // The card's accessible name is rebuilt whenever the title text changes, with the
                // sprbildfor prefix outside iOS.
                lblTitle.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        AutomationProperties.SetName(itemRow, (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text);
                    }
                };

                // The title is bound after the PropertyChanged handler is attached, so the first
                // bound value already sets the accessible name.
                lblTitle.SetBinding(Label.TextProperty, "Title");
                lblSubTitel.SetBinding(Label.TextProperty, "SubTitle");

               
               
                // The image URL is read from Image through the converter passed in by the caller.
                imageCached.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, isvc);
                // The outer frame rounds all four corners and clips the image, shimmer and title
                // band to them. It is hidden from accessibility.
                TorreviaPancake imageContainerContainer = new TorreviaPancake
                    {
                        Border = new TorreviaBorder
                        {
                            Color = Color.Transparent,
                            Thickness = 0
                        },
                        CornerRadius = (10 * LayoutSettings.reduzeFaktor),
                        Padding = 0,
                        Content = imageContainer,
                        HasShadow = false,
                        IsClippedToBounds = true
                    };
                    AutomationProperties.SetIsInAccessibleTree(imageContainerContainer, false);
                    itemRow.Children.Add(imageContainerContainer, 0, 0);

                var tapGestureRecognizerTapped = new TapGestureRecognizer();
                // The item's Item property is bound as CommandParameter, and it arrives as
                // TappedEventArgs.Parameter in DoSwitchContent.
                tapGestureRecognizerTapped.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
                tapGestureRecognizerTapped.Tapped += (object sender, EventArgs ev) =>
                {
                    // nulloffset turns navigation off for a template. Any other function is passed
                    // on.
                    if (fnc != Gem2GoHttpConnection.Gem2GoFunktion.nulloffset)
                        DoSwitchContent(sender, ev,fnc);

                };
                itemRow.GestureRecognizers.Add(tapGestureRecognizerTapped);

                // The title and image are hidden from accessibility and the row is exposed, so the
                // card is read once with the name set above.
                AutomationProperties.SetIsInAccessibleTree(lblTitle, false);

                AutomationProperties.SetIsInAccessibleTree(itemRow, true);

                return itemRow;
            });
        }


        /// <summary>
        /// Turns taps into requests for a generic view. List rows pass the tapped item and the
        /// current KachelPosition. Tap gestures and "more" buttons pass a new item for the news or
        /// event list, a highlight with its own KachelFunktion, or otherwise the parameter as a
        /// newsItem. Any other argument type does nothing.
        /// </summary>
        protected virtual void DoSwitchContent(object sender, EventArgs e, Gem2GoHttpConnection.Gem2GoFunktion fnkt)
        {
            if (e is ItemTappedEventArgs)
            {
                // KachelPosition is taken from _loaderData, and only this branch passes it on.
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    KachelPosition = _loaderData.KachelPosition,
                    SourceItemData = (itemBase)((ItemTappedEventArgs)e).Item
                });
                return;
            }
            if (e is TappedEventArgs)
            {
                // The full-list requests get a fresh gelbeseiteItem carrying only a resource title
                // and the onr/onrgnr of the parameter. The "more" buttons set that parameter to
                // itemData.
                if (fnkt == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_veranstaltung_list || fnkt == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_news_list)
                {
                    var item = ((TappedEventArgs)e).Parameter as gelbeseiteItem;
                   
                    OnSwitchContent(sender, new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = fnkt,
                        SourceItemData = new gelbeseiteItem
                        {
                            Bez = fnkt == Gem2GoHttpConnection.Gem2GoFunktion.gelbeseite_veranstaltung_list ? AppResourceTexts.lblVeranstaltungen : AppResourceTexts.lblNews,
                            onr = item.onr,
                            onrgnr = item.onrgnr
                        }
                    });
                    return;
                }
                if (fnkt == Gem2GoHttpConnection.Gem2GoFunktion.bonusweltHighlight)
                {
                    // Coupons and passes share bonusweltHighlight, so the item's own
                    // KachelFunktion decides the target instead of fnkt.
                    var item = (highlightItem)((TappedEventArgs)e).Parameter;

                    OnSwitchContent(sender, new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = item.KachelFunktion,
                        SourceItemData = item
                    });
                    return;
                }
                
                // Remaining case, reached by news cards through gelbeseite_news_detail_data. The
                // parameter must be a newsItem, otherwise the cast throws InvalidCastException.
                OnSwitchContent(sender, new LoadContentEventArgs
                {
                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                    TargetFunktion = fnkt,
                    SourceItemData = (newsItem)((TappedEventArgs)e).Parameter
                });
            }
        }

        /// <summary>
        /// Adds up to three person sections: a board member and two contact persons. Each appears
        /// only when a first or last name is set, under its function text in upper case or a
        /// resource default. Companies whose TypId is "2" get none of them.
        /// </summary>
        private void AddAnsprechpersonen()
        {
            if (itemData.TypId != "2")
            {
                // Null when both names are empty, so an unnamed person gets neither a header nor a
                // block.
                var vorstandBlock = String.IsNullOrEmpty(itemData.VorVorname) && String.IsNullOrEmpty(itemData.VorNachname) ? null : addContactBlockBonus(null, new ContactBlockData()
                {
                    Vorname = itemData.VorVorname,
                    Nachname = itemData.VorNachname,
                    TitelVorangestellt = itemData.VorTitel,
                    TitelNachgestellt = itemData.VorHTitel,
                    Plz= itemData.VorPlz,
                    Ort= itemData.VorOrt,
                    Hausnummer = itemData.VorHNr,
                    Strasse = itemData.VorStrasse,
                    EMail = itemData.VorEmail,
                    Telefon1 = itemData.VorTel1,

                }, ContactBlockVerwendung.Vorstand);

                if (vorstandBlock != null)
                {
                   
                    var headerLabelKontakt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    headerLabelKontakt.LineBreakMode = LineBreakMode.TailTruncation;
                    headerLabelKontakt.VerticalTextAlignment = TextAlignment.Center;
                    headerLabelKontakt.HorizontalTextAlignment = TextAlignment.Center;
                    // The function text wins when present, for example "chair" becomes "CHAIR".
                    // Otherwise lblVorstand is used.
                    headerLabelKontakt.Text = !String.IsNullOrEmpty(itemData.VorFunktion) ? itemData.VorFunktion.ToUpper() : AppResourceTexts.lblVorstand.ToUpper();
                    headerLabelKontakt.AltText = headerLabelKontakt.Text + " " + AppResourceTexts.lblUeberschrift;
                    addContainer(ContainerType.Content, headerLabelKontakt);
                    addContainer(ContainerType.Content, vorstandBlock, true,true,true);
                }


                // First contact person, using the Kon fields and the same empty-name rule as the
                // board member.
                var k1Block = String.IsNullOrEmpty(itemData.KonVorname) && String.IsNullOrEmpty(itemData.KonNachname) ? null : addContactBlockBonus(null, new ContactBlockData()
                {
                    Vorname = itemData.KonVorname,
                    Nachname = itemData.KonNachname,
                    TitelVorangestellt = itemData.KonTitel,
                    TitelNachgestellt = itemData.KonHTitel,
                    Plz= itemData.KonPlz,
                    Ort= itemData.KonOrt,
                    Hausnummer = itemData.KonHNr,
                    Strasse = itemData.KonStrasse,
                    EMail = itemData.KonEmail,
                    Telefon1 = itemData.KonTel1,

                }, ContactBlockVerwendung.Ansprechperson);

                if (k1Block != null)
                {
                    var headerLabelKontakt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    headerLabelKontakt.LineBreakMode = LineBreakMode.TailTruncation;
                    headerLabelKontakt.VerticalTextAlignment = TextAlignment.Center;
                    headerLabelKontakt.HorizontalTextAlignment = TextAlignment.Center;
                    // Falls back to lblAnsprechperson when KonFunktion is empty.
                    headerLabelKontakt.Text = !String.IsNullOrEmpty(itemData.KonFunktion) ? itemData.KonFunktion.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                    headerLabelKontakt.AltText = headerLabelKontakt.Text + " " + AppResourceTexts.lblUeberschrift;
                    addContainer(ContainerType.Content, headerLabelKontakt);
                    addContainer(ContainerType.Content, k1Block,true,true,true);
                }


                // Second contact person from the fields ending in 2. Its phone comes from KonTel2.
                var k2Block = String.IsNullOrEmpty(itemData.KonVorname2) && String.IsNullOrEmpty(itemData.KonNachname2) ? null : addContactBlockBonus(null, new ContactBlockData()
                {
                    Vorname = itemData.KonVorname2,
                    Nachname = itemData.KonNachname2,
                    TitelVorangestellt = itemData.KonTitel2,
                    TitelNachgestellt = itemData.KonHTitel2,
                    Plz= itemData.KonPlz2,
                    Ort= itemData.KonOrt2,
                    Hausnummer = itemData.KonHNr2,
                    Strasse = itemData.KonStrasse2,
                    EMail = itemData.KonEmail2,
                    Telefon1 = itemData.KonTel2,

                }, ContactBlockVerwendung.Ansprechperson);

                if (k2Block != null)
                {
                    var headerLabelKontakt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                    headerLabelKontakt.LineBreakMode = LineBreakMode.TailTruncation;
                    headerLabelKontakt.VerticalTextAlignment = TextAlignment.Center;
                    headerLabelKontakt.HorizontalTextAlignment = TextAlignment.Center;
                    // Uses KonFunktion2 when present, otherwise the same lblAnsprechperson
                    // default.
                    headerLabelKontakt.Text = !String.IsNullOrEmpty(itemData.KonFunktion2) ? itemData.KonFunktion2.ToUpper() : AppResourceTexts.lblAnsprechperson.ToUpper();
                    headerLabelKontakt.AltText = headerLabelKontakt.Text + " " + AppResourceTexts.lblUeberschrift;
                    addContainer(ContainerType.Content, headerLabelKontakt);
                    addContainer(ContainerType.Content, k2Block,true,true,true);
                }
            }

  
        }

    }
}
