/*
 * Loads the beacons for one tile from the server, turns each one into a list item and then, on the
 * UI thread, builds a header and a control area that sit above the list. The base list view calls
 * loadListData with a connection and the loading data. That connection is kept in a field so the
 * scan button and SetBeaconFoundAsync can use it later. GetTemplate supplies the row layout, which
 * binds a title and an optional image. The button's tap handler starts or stops a scanner held on
 * App, swaps the icon and label text, and saves the on/off choice as a setting, so this screen
 * shares that scanner state with the rest of the app.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// List screen for beacons. It passes true, true to the base constructor and reports no
    /// subtitle, so rows show only a title and an optional image.
    /// </summary>
    public class beaconListView : MasterListView
    {
        /// <summary>
        /// Filled only on the main thread inside loadListData, and cleared before each refill so
        /// that a reload replaces the items instead of appending to them.
        /// </summary>
        public ObservableCollection<beaconItem> BeaconItems { get; set; }

        public beaconListView() : base(true, true)
        {
            // Hides the base empty-list label. When the server returns no beacons, loadListData
            // adds nothing at all, so this class adds no content in that case.
            ShowEmptyLabel = false;
            BeaconItems = new ObservableCollection<beaconItem>();
        }

        /// <summary>
        /// Set by loadListData. The tap handler and SetBeaconFoundAsync both read it, so both
        /// depend on a load having run first.
        /// </summary>
        public Gem2GoHttpConnection connection = null;

        /// <summary>
        /// Read by GetTemplate: returning false means the subtitle label is never created or bound.
        /// </summary>
        protected override bool ListHasSubtitle()
        {
            return false;
        }

        /// <summary>
        /// Returns the Inbox function for the base class to use when an item is tapped.
        /// </summary>
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.Inbox;
        }

        /// <summary>
        /// A tapped beacon opens its message (ItemTappedFunction).
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            base.DoSwitchContent(sender, e);
        }

        
        /// <summary>
        /// Builds a row template, where even selects the alternating theme background. The template
        /// returns a bare Grid when collectionvItems is set and wraps the Grid in a ViewCell
        /// otherwise, because a CollectionView takes views while a ListView takes cells.
        /// </summary>
        protected override DataTemplate GetTemplate(bool even)
        {
            return new DataTemplate(() =>
            {
                // The first column has a fixed width: the left content spacing when rows have no
                // image, or the image width plus spacing when they do. The second column takes the
                // remaining width for the text.
                var grid = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = ListPicturesTyp() == eListImageTyp.None
                        ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)
                        : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) },
                        new ColumnDefinition{},
                    },
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0, 0, 0, 0)
                };
                // Bound to the theme singleton instead of set once, so a theme change recolours
                // rows that already exist.
                grid.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));

                // With a collection view, the single row is either the fixed list-item height or
                // Auto, depending on setRowHeight. Otherwise one default row is used.
                if (collectionvItems != null)
                {
                    grid.RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition() { Height = collectionvItems.setRowHeight ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto }
                    };
                }
                else
                {
                    grid.RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition() { }
                    };
                }

                // Created before the image block because the image's alt text is derived from this
                // label's text.
                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);

                if (ListPicturesTyp() != eListImageTyp.None)
                {
                    var img = new CachedImageFF();
                    LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImage);
                    // The image URL comes from the item's Image property through
                    // imageSrcConverter, one-way.
                    img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);

                    //Ausrichtung des Objektes innerhalb der Zelle im AbsouluteLayout
                    AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0, .5, -1, -1));
                    // Only Y is proportional: 0.5 centres the image vertically, X stays at 0, and
                    // a width and height of -1 let the image keep its own size.
                    AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.YProportional);
                    

                    // Rebuilds the alt text whenever the title text changes, which happens when
                    // the Title binding set below delivers a value.
                    lblTitle.PropertyChanged += (sender, ev) => // dont use binding for image eigenschaft altText, because of voice bug ios
                    {
                        if (ev.PropertyName == Label.TextProperty.PropertyName)
                        {
                            // Outside iOS, the text starts with sprbildfor and a space. On every
                            // platform a further space and the title follow, so Android gets the
                            // prefix, two spaces and the title, while iOS gets one space and the
                            // title.
                            img.AltText = ((Device.RuntimePlatform != (string)Device.iOS ? AppResourceTexts.sprbildfor + " " : "")) + " " + lblTitle.Text;
                        }
                    };

                    // The image sits in an AbsoluteLayout in column 0 so that it can be centred
                    // vertically within the cell.
                    grid.Children.Add(new AbsoluteLayout()
                    {
                        Children =
                            {
                                img
                            }
                    }, 0, 0);
                }
				
                //Layout der Titelleiste
                var container = new StackLayout()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };

                // Bound after the PropertyChanged handler is attached, so the very first title
                // value also sets the alt text.
                lblTitle.SetBinding(Label.TextProperty, "Title");

                container.Children.Add(lblTitle);

                // ListHasSubtitle returns false in this class, so this block never runs here.
                if (ListHasSubtitle())
                {
                    var lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                    
                    lblSubTitle.SetBinding(Label.TextProperty, "SubTitle");

                    container.Children.Add(lblSubTitle);
                }
                // The title stack goes into column 1, next to the image column.
                grid.Children.Add(container, 1, 0);
                
                // Adds the base class's arrow to the row grid.
                AddArrowToList(grid);

                if (collectionvItems != null)
                {
                    return grid;
                }
                else
                {
                    return new ViewCell
                    {
                        View = grid
                    };
                }
            });
        }

        /// <summary>
        /// Fetches the beacon list by waiting on the task's Result, then does all UI work in one
        /// main-thread callback. If the list is null or empty, neither the items nor the header and
        /// button views are created.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Stored before the fetch so that the tap handler and SetBeaconFoundAsync reach this
            // same connection.
            this.connection = connection;
            //MyBeaconAnzeigen
            List<jsonBeacon> beaconlist = connection.getDataList<jsonBeacon>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("kachelid", data.KachelId.ToString())).Result;
            
            // The whole screen, including the header and the scan button, is built only when at
            // least one beacon arrives.
            if (beaconlist != null && beaconlist.Count > 0)
            {
                // Collection and view changes must run on the UI thread. This lambda may run after
                // loadListData has already returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    BeaconItems.Clear();
                    foreach (var beaconsammler in beaconlist)
                    {
                        beaconItem beaconItem = new beaconItem();
                        // Loads each item from its JSON, using the connection's Gnr and a true
                        // flag.
                        beaconItem.loadFromJson(connection.Gnr, true, beaconsammler);
                        BeaconItems.Add(beaconItem);
                    }

                    // The caption sets the header image's alt text and also decides whether the
                    // title bar below the image is added.
                    var caption = data.Capiton;

                    var imgUrl = "https://images.example/system/web/GetImage.ashx?fileid=495895&mode=O";

                    StackLayout headerContainer = new StackLayout()
                    {
                        Spacing = 0,
                    };

                    #region headerIntroPicture
                    if (!string.IsNullOrEmpty(imgUrl))
                    {// Header Bild
                        // The header image is a local file. OnPlatform picks the Assets-prefixed
                        // path for the third platform argument and the plain file name for the
                        // first two.
                        TaggedImage intro = new TaggedImage()
                        {
                            Source = ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("intro.png", "intro.png", "Assets/intro.png")),                            
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,                            
                            WidthRequest = LayoutSettings.appContainerWidth,
                            HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailImage),
                            Aspect = Aspect.AspectFill,
                        };

                        if (!string.IsNullOrEmpty(caption))
                        {
                            // Uses the same prefix rule as the row images, followed by the
                            // caption, a full stop and the sprclicktoopen text.
                            intro.AltText = ((Device.RuntimePlatform != (string)Device.iOS ? AppResourceTexts.sprbildfor + " " : "")) + " " + caption + ". " + AppResourceTexts.sprclicktoopen;
                        }

                        AbsoluteLayout introLayout = new AbsoluteLayout();

                        //Eine Container für das Header Bild und sonstige Komponenten
                        StackLayout stackPictureBox = new StackLayout()
                        {
                            Spacing = 0,
                            Children =
                                    {
                                         intro
                                    },
                        };
                            
                        AbsoluteLayout.SetLayoutFlags(stackPictureBox, AbsoluteLayoutFlags.All);
                        // Fully proportional bounds of 0,0,1,1 make the picture box fill the whole
                        // AbsoluteLayout.
                        AbsoluteLayout.SetLayoutBounds(stackPictureBox, new Rectangle(0, 0, 1, 1));

                        introLayout.Children.Add(stackPictureBox);

                        // The overlay label starts hidden. Its black background is shown through
                        // the container below at half opacity.
                        TextLabel imageStatus = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFotoOverlay);

                        imageStatus.VerticalOptions = LayoutOptions.FillAndExpand;
                        imageStatus.HorizontalOptions = LayoutOptions.EndAndExpand;
                        imageStatus.IsVisible = false;
                        imageStatus.BackgroundColor = Color.Black;

                        StackLayout stacktextovrlay = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.End,
                            Opacity = 0.5,
                            Children =
                                    {
                                        imageStatus
                                    }
                        };

                        // A proportional Y of 1 at full size places the overlay over the image,
                        // and the End vertical option keeps its content at the bottom edge.
                        AbsoluteLayout.SetLayoutBounds(stacktextovrlay, new Rectangle(0, 1, 1, 1));
                        AbsoluteLayout.SetLayoutFlags(stacktextovrlay, AbsoluteLayoutFlags.All);

                        introLayout.Children.Add(stacktextovrlay);
                        // Hides the base search header while the intro image is shown.
                        headerTitleSearch.IsVisible = false;

                        headerContainer.Children.Add(introLayout);
                    }
                    #endregion

                    // The title bar is added below the image only when a caption exists.
                    if (!string.IsNullOrEmpty(caption))
                    {
                        TextLabel headerTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
                        headerTitle.TextColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.TextColor2);
                        headerTitle.Text = caption;

                        StackLayout containerTitle = new StackLayout()
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Spacing = 0,
                            BackgroundColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.BackgroundTitle2),
                            Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                            Children =
                            {
                                headerTitle
                            }
                        };

                        headerContainer.Children.Add(containerTitle);                                      
                    }                    
                    
                    // Places the header above the list through the base class.
                    addViewBeforeList(headerContainer);
                    
                    // Three auto-height rows hold the intro text, the scan button frame and the
                    // hint text.
                    Grid grContainerView = new Grid()
                    {
                        Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                                                LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                                                LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                                LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                        ColumnDefinitions =
                        {
                            new ColumnDefinition()
                        },
                        RowDefinitions =
                        {
                            new RowDefinition() {Height = GridLength.Auto},
                            new RowDefinition() {Height = GridLength.Auto},
                            new RowDefinition() {Height = GridLength.Auto}
                        },                        
                    };           
                    
                    grContainerView.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));

                    // Puts 20 units of space between the three rows.
                    grContainerView.RowSpacing = 20;

                    var containerIntro = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.Center
                    };

                    var searchConditionsIntro = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    searchConditionsIntro.Text = AppResourceTexts.lblBeaconIntro;

                    containerIntro.Children.Add(searchConditionsIntro);

                    Frame fsearch = new Frame();
                    fsearch.BackgroundColor = Color.LightGray;

                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal
                    };

                    // The button frame is 95 percent of the app container width, for example 380
                    // for a container 400 wide.
                    fsearch.WidthRequest = LayoutSettings.appContainerWidth * .95;
                    

                    TextLabel txtLbl1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelRatingSolidStar);
                    // The starting icon and text depend on whether App.taskBeaconScanner exists
                    // when the view is built. When it is null the button shows FAWifi and the
                    // start text, otherwise FAWifiSlash and the stop text.
                    txtLbl1.Text = (App.taskBeaconScanner == null) ? ((string)FontAwesome.FAWifi) : ((string)FontAwesome.FAWifiSlash);
                    TextLabel txtLbl2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                    // Gives the text the icon's font size so that both line up.
                    txtLbl2.CustomFontSize = txtLbl1.CustomFontSize;
                    txtLbl2.Text = (App.taskBeaconScanner == null) ? ((string)AppResourceTexts.lblSnStart) : ((string)AppResourceTexts.lblSnStop);

                    stack.Children.Add(txtLbl1);
                    stack.Children.Add(txtLbl2);
                    stack.HorizontalOptions = LayoutOptions.Center;

                    fsearch.Content = stack;
                    var gC = new TapGestureRecognizer();
                    gC.Tapped += new EventHandler((s, e) =>
                    {
                        // Permission is read on every tap, so a permission granted later takes
                        // effect without reloading the screen.
                        var has_Permission = App.CheckPermission(new[] { App.AppPermission.Location });
                        Logger.Log("LocationPermission = " + has_Permission);

                        // A running scanner is stopped whatever the permission is. Starting
                        // requires permission, so without it a tap on a stopped scanner changes
                        // nothing.
                        if (App.taskBeaconScanner != null)
                        {
                            txtLbl1.Text = (string)FontAwesome.FAWifi;
                            txtLbl2.Text = (string)AppResourceTexts.lblSnStart;

                            App.StopBeaconScannerTask();

                            // Stores runBeacon as false under id 0 so the off choice persists.
                            SqlDatabase.setSetting(0, userSetting.SettingType.Beaconscannerstarted, false);
                        }
                        else if (has_Permission)
                        {
                            txtLbl1.Text = (string)FontAwesome.FAWifiSlash;
                            txtLbl2.Text = (string)AppResourceTexts.lblSnStop;

                            // Starts the scanner with the stored connection's Gnr. loadListData
                            // assigned that connection before it built this handler.
                            App.StartBeaconScannerTask(connection.Gnr);

                            // Saves the on choice under the same setting.
                            SqlDatabase.setSetting(0, userSetting.SettingType.Beaconscannerstarted, true);
                        }
                    });

                    fsearch.GestureRecognizers.Add(gC);

                    StackLayout containerHint = new StackLayout()
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.Center
                    };

                    var searchHint = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    searchHint.Text = AppResourceTexts.lblBeaconHint;
                    containerHint.Children.Add(searchHint);

                    // The rows are filled in order in column 0: the intro at 0, the button at 1
                    // and the hint at 2.
                    grContainerView.Children.Add(containerIntro, 0, 0);

                    grContainerView.Children.Add(fsearch, 0, 1);                    

                    grContainerView.Children.Add(containerHint, 0, 2);

                    // The outer stack adds only bottom padding below the grid.
                    StackLayout contentPge = new StackLayout()
                    {
                        Padding = new Thickness(0,0,0,LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                        Children =
                        {
                            grContainerView
                        }
                    };

                    addViewBeforeList(contentPge);
                });
            }
        }

        /// <summary>
        /// Passes a discovery report on to the connection stored by loadListData. connection stays
        /// null until that method has run.
        /// </summary>
        public async Task SetBeaconFoundAsync(string instanceId, float Voltage, bool gesehen)
        {
            await connection.setBeaconDiscovered(instanceId, Voltage, gesehen);
            // the found beacon of this tile is listed
            Device.BeginInvokeOnMainThread(() =>
            {
                beaconItem found = BeaconItems.FirstOrDefault(b => string.Equals(b.InstanceId, instanceId, StringComparison.OrdinalIgnoreCase));
                if (found != null && !Items.Contains(found))
                {
                    Items.Add(found);
                }
            });
        }
    }
}
