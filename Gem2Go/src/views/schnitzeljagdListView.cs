/*
 * Shows a city hunt's routes as a list and builds a points panel above it. loadListData fetches
 * the hunt from the server, makes one row per route of the first record, and sums the total points
 * and the user's collected points into fields. UpdateSchnitzeljadgPoints later changes those same
 * fields, so it relies on loadListData having run first. Loading also switches off local hunt
 * records whose route is no longer listed, and adds a help button and a start/stop button.
 * Starting opens a map whose pins come from getOnMapClickData, which merges the stations of all
 * routes and orders them by distance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class schnitzeljagdListView : MasterListView
    {
        /// <summary>
        /// Created once with the page, so setPunkteLabel can write to it at any time; loadListData
        /// places it in the header panel.
        /// </summary>
        private TextLabel tlPunkte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
        /// <summary>
        /// Sum of punkte over all routes of the first hunt record, shown as the second number in
        /// the header.
        /// </summary>
        private int totalPoints;
        /// <summary>
        /// Points the user has collected over every station of every route; loadListData adds to it
        /// per route and UpdateSchnitzeljadgPoints per scored station.
        /// </summary>
        private int userPointsTotal;

        public schnitzeljagdListView() : base(true, false)
        {
        }

        /// <summary>
        /// Returning true makes GetTemplate add a second label bound to SubTitle under the title.
        /// </summary>
        protected override bool ListHasSubtitle()
        {
            return true;
        }       

        /// <summary>
        /// Function id passed on when a route row is tapped.
        /// </summary>
        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoFunktion.schnitzeljagdDetail;
        }

        /// <summary>
        /// The even flag picks the alternating background binding. The template returns the bare
        /// grid when collectionvItems is set, otherwise it wraps the grid in a ViewCell. Column 0
        /// holds the image when images are on, otherwise only the left spacing.
        /// </summary>
        protected override DataTemplate GetTemplate(bool even)
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
                grid.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                grid.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                grid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition(){ Width =ListPicturesTyp() != eListImageTyp.None ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing): LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)},
                    new ColumnDefinition(),
                };
                // The row gets the fixed list-item height when setRowHeight is set, otherwise its
                // height is auto; without collectionvItems it gets one default row.
                if (collectionvItems != null)
                    grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = collectionvItems.setRowHeight ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto } };
                else
                    grid.RowDefinitions = new RowDefinitionCollection { new RowDefinition() };

                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);

                if (ListPicturesTyp() != eListImageTyp.None)
                {
                    var img = new CachedImageFF();
                    LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImage);
                    img.HeightRequest -= 1;
                    // The shimmer placeholder sits under the image in the same AbsoluteLayout, is
                    // sized to the image, and is tinted like the row background so it shows while
                    // the image loads.
                    var shimmer = new SfShimmer();

                    var customView = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection()
                            {
                                new ColumnDefinition() { Width = GridLength.Star }
                            },
                        RowDefinitions = new RowDefinitionCollection
                            {
                                new RowDefinition() { Height = GridLength.Star }
                            },
                    };
                    var bxShimmer = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    bxShimmer.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                    customView.Children.Add(bxShimmer, 0, 0);
                    shimmer.CustomView = customView;
                    shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
                    shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                    shimmer.WidthRequest = img.WidthRequest;
                    shimmer.HeightRequest = img.HeightRequest;

                    var ally = new AbsoluteLayout
                    {
                        Children =
                        {
                            shimmer,img
                        }
                    };

                    // Once the image has loaded, the shimmer is stopped and hidden; these changes
                    // are posted to the main thread because they touch views.
                    img.AfterLoading += (object sender, EventArgs ev) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            shimmer.IsActive = false;
                            shimmer.IsVisible = false;
                        });
                    };
                    // Both shimmer and image follow HasImage, so a row without an image shows
                    // neither.
                    shimmer.SetBinding(SfShimmer.IsActiveProperty, "HasImage");
                    img.SetBinding(IsVisibleProperty, "HasImage");
                    // The image URL goes through imageSrcConverter one way, from item to view.
                    img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);
                    shimmer.SetBinding(IsVisibleProperty, "HasImage");

                    // x 0, y 0.5 proportional, size -1: keeps the image at the left edge, centred
                    // vertically, at its own requested size.
                    AbsoluteLayout.SetLayoutBounds(ally, new Rectangle(0, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(ally, AbsoluteLayoutFlags.YProportional);
                    // Keeps the image's AltText in step with the bound title. On Android, for a
                    // title "Park" it becomes sprbildfor text, two spaces, then "Park"; on iOS it
                    // is " Park".
                    lblTitle.PropertyChanged += (sender, ev) =>
                    {
                        if (ev.PropertyName == Label.TextProperty.PropertyName)
                        {
                            img.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                        }
                    };
                    grid.Children.Add(
                        new AbsoluteLayout
                        {
                            Children =
                            {
                                ally
                            }
                        }
                    , 0, 0);
                }
                var layout = new StackLayout();
                layout.VerticalOptions = LayoutOptions.CenterAndExpand;
                lblTitle.SetBinding(Label.TextProperty, nameof(schnitzeljagdItem.Title));
                layout.Children.Add(lblTitle);
                if (ListHasSubtitle())
                {
                    var lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    lblSubTitle.SetBinding(Label.TextProperty, nameof(schnitzeljagdItem.SubTitle));

                    layout.Children.Add(lblSubTitle);
                }
                grid.Children.Add(layout, 1, 0);
                // Added after the text layout, so the arrow is placed on the finished two-column
                // grid.
                AddArrowToList(grid);                
                if (collectionvItems != null)
                    return grid;
                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Blocks on the server task for the hunt list, filtered by tile guid and id. Does nothing
        /// when the result is null or empty. Only the first record supplies the help text and the
        /// routes. All view and Items changes run on the main thread.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            var sjlist = connection.getDataList<jsonSchnitzeljagd>(
                               data.Funktion.ToString(),
                               new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                               new KeyValuePair<string, string>("kachelid", data.KachelId.ToString())
                           ).Result;
            if (sjlist != null && sjlist.Count() > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The help button opens a generic text view with the hunt's help text. It is
                    // placed at proportional hot-button coordinates on the root layout.
                    var help = new TapGestureRecognizer();
                    var helpimg = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAQuestion, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
                    helpimg.AltText = AppResourceTexts.sprshowhelp;
                    help.Tapped += (s, e) =>
                    {
                        OnSwitchContent(s,
                        new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = Gem2GoFunktion.Text,
                            SourceItemData = new textItem
                            {
                                Text = sjlist.First().helptext
                            }
                        });
                    };
                    helpimg.GestureRecognizers.Add(help);
                    AbsoluteLayout.SetLayoutBounds(helpimg, new Rectangle(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.HotButton), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.HotButton), -1, -1));
                    AbsoluteLayout.SetLayoutFlags(helpimg, AbsoluteLayoutFlags.PositionProportional);
                    alRootLayout.Children.Add(
                        helpimg
                    );
                    // Collects the onr of every current route, for the stale-record check below.
                    List<int> routesOnrs = new List<int>();
                    // Cleared before refilling so a reload does not duplicate rows.
                    Items.Clear();
                    userPointsTotal = 0;
                    foreach (var route in sjlist.First().routes)
                    {
                        var item = new schnitzeljagdItem();
                        item.loadFromJson(connection.Gnr, true, route);
                        // Example: stations with userpunkte 3 and 2 on a route worth 10 give "5/10
                        // " plus lblPunkte. A route worth 1 uses the singular lblPunkt, and a
                        // route worth 0 gets an empty label.
                        item.punkteBez = item.punkte > 0 ? item.pois.Sum(s => s.userpunkte).ToString() + "/" + item.punkte.ToString() + " " + (item.punkte != 1 ? AppResourceTexts.lblPunkte : AppResourceTexts.lblPunkt) : "";
                        Items.Add(item);
                        userPointsTotal += item.pois != null ? item.pois.Sum(s => s.userpunkte) : 0;
                        routesOnrs.Add(route.onrAsInt);
                    }
                    // Taken from the route JSON punkte, not from the stations' points.
                    totalPoints = sjlist.First().routes.Sum(s => s.punkte);
                    setPunkteLabel(userPointsTotal, totalPoints);

                    // Local hunt records for this Gnr, looked up with the stored hunt user and
                    // password, which default to "" when unset.
                    var sjControll = SqlDatabase.SchnitzelJagdList(connection.Gnr, SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNUser, ""), SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNEmail, ""));
                    if(sjControll != null )
                    {
                        // Switches off every active non-quiz record whose onr is not among the
                        // current routes, saving each one. Example: with routes 4 and 7, an active
                        // record with onr 9 becomes inactive.
                        foreach(var sjc in sjControll.Where(w=>w.aktiv && !w.isQuiz && !routesOnrs.Any(a=> a.Equals(w.onrAsInt))))
                        {
                            sjc.aktiv = false;
                            SqlDatabase.SchnitzelJagdUpdate(sjc);
                        }
                    }
                    // Two equal columns: the points stack on the left, the start/stop button on
                    // the right.
                    var grid = new Grid();
                    grid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    grid.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
                    var posStack = new StackLayout() { Orientation = StackOrientation.Vertical };
                    var lblPunkte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    lblPunkte.Text = AppResourceTexts.lblTotalPoints;                    
                    lblPunkte.HorizontalTextAlignment = TextAlignment.Start;
                    posStack.Children.Add(lblPunkte);
                    tlPunkte.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
                    tlPunkte.HorizontalTextAlignment = TextAlignment.Start;
                    posStack.Children.Add(tlPunkte);
                    var textstartbtn = LayoutSettings.getLayoutButton();
                    // The button label reflects whether App.taskSchnitzelJagd exists when the
                    // header is built.
                    textstartbtn.Text = App.taskSchnitzelJagd == null ? AppResourceTexts.lblSnStart : AppResourceTexts.lblSnStop;
                    textstartbtn.Clicked += (sender, e) =>
                    {
                        // Permission is checked on every tap, before the branch. A running hunt is
                        // stopped whether or not permission is granted. A new hunt starts only
                        // with permission; otherwise the tap only logs the result.
                        bool locationPermission = App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location }, true);
                        Logger.Log("LocationPermission = " + locationPermission.ToString());
                        if (App.taskSchnitzelJagd != null) {                            
                            textstartbtn.Text = AppResourceTexts.lblSnStart;
                            App.StopSchnitzelJagdTask();                            
                        }
                        else if (locationPermission)
                        {                            
                            textstartbtn.Text = AppResourceTexts.lblSnStop;
                            App.StartSchnitzelJagdTask(connection.Gnr, int.MinValue);
                            // Opens the map with the station pins from getOnMapClickData.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                OnSwitchContent(sender,
                                new LoadContentEventArgs
                                {
                                    Target = LoadContentEventArgs.SwitchTarget.MapView,
                                    TargetFunktion = Gem2GoFunktion.poiListAsTxt,
                                    MapData = getOnMapClickData()
                                });
                            });
                        }
                    };
                    // The button is 22% of the app container width.
                    textstartbtn.WidthRequest = LayoutSettings.appContainerWidth * 0.22;
                    textstartbtn.VerticalOptions = LayoutOptions.Center;
                    textstartbtn.HorizontalOptions = LayoutOptions.End;

                    grid.Children.Add(posStack, 0, 0);
                    grid.Children.Add(textstartbtn, 1, 0);

                    var sl = new StackLayout() { Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)) };

                    sl.Children.Add(grid);
                    // Inserts the header panel above the list.
                    addViewBeforeList(sl);
                });

            }
        }

        /// <summary>
        /// Returns null when Items is null. A station already added from an earlier route is
        /// skipped, matched by onr. Example: routes with stations 1,2 and 2,3 give pins 1, 2, 3.
        /// Pins are sorted only when a location is available.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            if (Items == null) return null;
            var ret = new mapViewData();
            List<poiItem> Pois = new List<poiItem>();
            foreach (schnitzeljagdItem route in Items)
            {
                if (route.pois != null)
                {
                    Pois.AddRange(route.pois.Where(p => !Pois.Any(x => x.onrAsInt.Equals(p.onrAsInt))));
                }
            }
            App.GpsLocation location = App.GetGpsLocation(false);

            if (location != null)
            {
                // Ascending by gpsTools.Distance2Postition from the current position; OrderBy is
                // stable, so equal distances keep route order.
                ret.Pins = Pois.OrderBy(poi => { return gpsTools.Distance2Postition(location.lat, location.lng, poi.Latitude, poi.Longitude); }).Select(poi => new mapViewDataPin() { Latitude = poi.Latitude, Longitude = poi.Longitude, PinTitle = poi.Title, PinFoto = poi.foto, PinIcon = poi.mapIcon, PinIconDesc = poi.mapIconDesc }).ToList();
            }
            else
            {
                // Without a location, pins stay in route order.
                ret.Pins = Pois.Select(poi => new mapViewDataPin() { Latitude = poi.Latitude, Longitude = poi.Longitude, PinTitle = poi.Title, PinFoto = poi.foto, PinIcon = poi.mapIcon, PinIconDesc = poi.mapIconDesc }).ToList();
            }

            return ret;
        }

        /// <summary>
        /// Every route containing the station item.poiOnr gets that station's userpunkte set to its
        /// full punkte and its label rebuilt. Its points are added to the total once per such
        /// route, and the header is refreshed. Example: a 5-point station on a route showing 3/10
        /// gives 8/10, and the header rises by 5.
        /// </summary>
        public void UpdateSchnitzeljadgPoints(schnitzeljagdUserPunkteItem item)
        {
            foreach (schnitzeljagdItem sjItem in Items)
            {
                if (sjItem.pois == null) continue;
                var poi = sjItem.pois.Where(x => x.onrAsInt == item.poiOnr).FirstOrDefault();
                if (poi != null)
                {
                    poi.userpunkte = poi.punkte;
                    sjItem.punkteBez = sjItem.punkte > 0 ? sjItem.pois.Sum(s => s.userpunkte).ToString() + "/" + sjItem.punkte.ToString() + " " + (sjItem.punkte != 1 ? AppResourceTexts.lblPunkte : AppResourceTexts.lblPunkt) : "";
                    userPointsTotal += poi.punkte;
                    setPunkteLabel(userPointsTotal, totalPoints);
                }
            }
        }

        /// <summary>
        /// Writes "collected/total", for example "8/30", into the header label.
        /// </summary>
        private void setPunkteLabel(int userpoints,int totalPoints)
        {
            tlPunkte.Text = userpoints.ToString() + "/" + totalPoints.ToString();
        }
    }
}
