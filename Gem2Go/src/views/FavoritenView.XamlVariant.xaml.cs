/*
 * Builds a favorites screen in code: the constructor puts lvFavoriten, pleaseWaitOverlay,
 * busyLoader, a TouchBlocker and a header bar into a nested grid, and defines two item templates,
 * tiles for lvFavoriten and striped rows with a minus-circle icon for lvFavorites. Both lists send
 * selection to lvFavoriten_ItemSelected, which tells them apart by sender. Selecting a tile or row
 * makes that entry current, through the cacgemeinde setter and the OnSwitchFavoritSearch or
 * OnGemeindeSwitch callbacks. When NavTo is false, a lvFavorites row instead asks to remove the
 * favorite. LayoutChanged is hooked to LayoutSettings.LayoutChangeRequested in the constructor and
 * unhooked in OnDispose, and it reapplies layout and rebinds both lists each time.
 */
using FFImageLoading.Transformations;
using Syncfusion.DataSource.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Gem2Go.App;
using Gem2Go.Contracts;
using zentero.data.sql;
using XF.Material.Forms.UI.Dialogs;

namespace Gem2Go.views
{
    public partial class FavoritenView : ViewContainer
    {
        /// <summary>
        /// Chains to the main constructor with swipe and shell both off, which picks the non-shell
        /// tree and the tile variant with the action-colored plus-circle label and no dark overlay.
        /// </summary>
        public FavoritenView() : this(false, false)
        { }
        /// <summary>
        /// Read in the lvFavorites branch of lvFavoriten_ItemSelected: null or true switches to the
        /// selected favorite, false opens the remove dialog instead.
        /// </summary>
        internal bool? NavTo = null;

        public void Configure(bool navTo, bool isShell) { 
           
        }

        /// <summary>
        /// Created inside the layout tree in both branches; its InnerIdiomIsTablet chooses tablet
        /// or phone handling in the touch and hotkey handlers, and its BindingContext receives
        /// orginalGnr in btn_FindSomebodyHotkeyClicked.
        /// </summary>
        internal DummyViewToParent dummyParentView;
        public FavoritenView(bool enableSwipe, bool isShell)
        {
            // Subscribed before anything is built; OnDispose removes this handler again, so each
            // constructed view needs its OnDispose to stop receiving layout changes.
            LayoutSettings.LayoutChangeRequested += LayoutChanged;
            
            // Taken once here; LayoutChanged re-checks only while the flag is still true, so after
            // it turns false it stays false until OnDispose computes it again.
            containsMapfinder = IsMapfinderAvailable();
              

            try
            {
            
   
                // The view is its own binding context, the same object LayoutChanged later assigns
                // to both lists.
                BindingContext = this;
                // Each branch assigns contentLayout, headerBar, rootForeground and dummyParentView
                // while building the tree, so these fields are set whichever way isShell goes, and
                // lvFavoriten always sits in a StackLayout inside it.
                if (isShell)
                {
                    Content = contentLayout = new TorreviaGrid()
                                                {
                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                                    Children = {
                                                                                new AbsoluteLayout()
                                                                                {
                                                                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                                                                    Children
                                                                                    = {
                                                                                        new Grid()
                                                                                        {
                                                                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                                            VerticalOptions = LayoutOptions.FillAndExpand,
                                                                                            Children
                                                                                            = {
                                                                                            new StackLayout()
                                                                                            {
                                                                                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                                                                                VerticalOptions = LayoutOptions.FillAndExpand,
                                                                                                Children = {
                                                                                                    lvFavoriten,
                                                                                                    }
                                                                                            },
                                                                                            pleaseWaitOverlay ,busyLoader,(dummyParentView= new DummyViewToParent())
                                                                                        }
                                                                                        },(rootForeground=new TouchBlocker(true))
                                                                                    }
                                                                                }, (headerBar = new HeaderBarViewRoot(20d, true, false))
                                                                            }
                                                };
                }
                else
                {
                    Content = contentLayout = new TorreviaGrid()
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children = {
                                    new  AbsoluteLayout()
                                    {
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    Children
                                    = {
                                        new Grid()
                                        {
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            VerticalOptions = LayoutOptions.FillAndExpand,
                                            Children
                                            = {
                                    new StackLayout()
                                    {
                                        HorizontalOptions = LayoutOptions.FillAndExpand,
                                        VerticalOptions = LayoutOptions.FillAndExpand,
                                        Children = {
                                            lvFavoriten,
                                            }
                                    },
                                    pleaseWaitOverlay, busyLoader, (dummyParentView = new DummyViewToParent())
                                },
                            }
                            },rootForeground = new TouchBlocker(true)
                    }, (headerBar = new HeaderBarViewRoot(20d, true, false))
                    }
                };
                }
                // Tile template for lvFavoriten: the cell height is ItemSize read when the cell is
                // created, not bound, so a later ItemSize change reaches only cells built after
                // it.
                lvFavoriten.ItemTemplate = new DataTemplate(() =>
                {
                    Xamarin.Forms.AbsoluteLayout itemLayout = new Xamarin.Forms.AbsoluteLayout();
                    itemLayout.SetBinding(AbsoluteLayout.WidthRequestProperty, "Width");
                    itemLayout.HeightRequest = lvFavoriten.ItemSize;
                    // The background is bound to the theme's white, so it follows theme changes
                    // without rebuilding the cell.
                    itemLayout.SetBinding(AbsoluteLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));
                    CachedImageFF img = new CachedImageFF();
                    img.SetBinding(AbsoluteLayout.WidthRequestProperty, "Width");
                    // The image is 10 shorter than the tile, which matches the bottom padding of
                    // 10 set below; with ItemSize 150 the image is 140 high and a 10 gap is left
                    // under it.
                    img.HeightRequest = lvFavoriten.ItemSize - 10;
                    img.Aspect = Aspect.AspectFill;
                    // FavImage passes through the converter isvcFavList before reaching
                    // CacheUrlSource; the row template below binds the same path through
                    // imageSrcConverter instead.
                    img.SetBinding(CachedImageFF.CacheUrlSource, "FavImage", BindingMode.OneWay, isvcFavList);
                    itemLayout.Children.Add(img);
                    AutomationProperties.SetIsInAccessibleTree(img, false);
                    // Starts black at 0.5 opacity, but the OpacityGet binding replaces that
                    // opacity once the binding resolves.
                    var presentationOverlay = new BoxView
                    {
                        Color = Color.Black,
                        Opacity = 0.5,
                    };
                    presentationOverlay.SetBinding(BoxView.OpacityProperty, "OpacityGet");

                    // With SizeProportional only, width and height of 1 mean the whole tile, while
                    // the position 0,0 stays absolute, so the overlay covers the tile exactly.
                    AbsoluteLayout.SetLayoutBounds(presentationOverlay, new Rectangle(0.0, 0.0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(presentationOverlay, AbsoluteLayoutFlags.SizeProportional);
                    // The darkening overlay is added only in swipe or shell mode; in the plain
                    // mode the tile has no overlay and the label is colored instead.
                    if (enableSwipe | isShell)
                    { itemLayout.Children.Add(presentationOverlay); }
                    AutomationProperties.SetIsInAccessibleTree(presentationOverlay, false);
                    TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView);
                    var favroiteLabelSpacer = new Grid()
                    {
                        Padding = new Thickness(20, 0, 20, 0)

                    };
                    // Plain mode puts a plus-circle icon next to the name, and both take the
                    // theme's action color.
                    if (!enableSwipe && !isShell)
                    {
                        TextLabel lblAdd = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView);
                        lblAdd.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                        lblAdd.Text = FontAwesome.FAPlusCircle;
                        lblAdd.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorAction)));
                        favroiteLabelSpacer.Children.Add(lblAdd);
                        AutomationProperties.SetIsInAccessibleTree(lblAdd, false);
                        lbl.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorAction)));
                    }
                    else
                    {
                        // White text is used where the dark overlay sits underneath it.
                        lbl.TextColor = Color.White;
                    }

                    favroiteLabelSpacer.Children.Add(lbl);
                    AutomationProperties.SetIsInAccessibleTree(lbl, false);
                    // PositionProportional with 0.5,0.5 centers the label group in the tile; the
                    // -1 sizes let it take its own size.
                    AbsoluteLayout.SetLayoutBounds(favroiteLabelSpacer, new Rectangle(0.5, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(favroiteLabelSpacer, AbsoluteLayoutFlags.PositionProportional);
                    itemLayout.Children.Add(favroiteLabelSpacer);
                    // All four badge images use the same bounds, x 1 proportional (right edge) and
                    // y -1 absolute, so they occupy one spot, and if several flags are true the
                    // later-added image draws over the earlier ones.
                    var proImage = new Image
                    {
                        IsVisible = false,
                        HeightRequest = itemLayout.HeightRequest / 4,
                        Source = ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("proSign.png", "proSign.png", "Assets/proSign.png"))
                    };

                    // Hidden by default and shown only while the item's HasApp is true.
                    proImage.SetBinding(VisualElement.IsVisibleProperty, "HasApp");
                    AbsoluteLayout.SetLayoutBounds(proImage, new Rectangle(1, -1, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(proImage, AbsoluteLayoutFlags.XProportional);
                    AutomationProperties.SetIsInAccessibleTree(proImage, false);
                    itemLayout.Children.Add(proImage);

                    var mgovImage = new Image
                    {
                        IsVisible = false,
                        HeightRequest = itemLayout.HeightRequest / 4,
                        Source = ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("mgovSign.png", "mgovSign.png", "Assets/mgovSign.png"))
                    };

                    // Shown only while HasAmtswege is true.
                    mgovImage.SetBinding(VisualElement.IsVisibleProperty, "HasAmtswege");
                    AbsoluteLayout.SetLayoutBounds(mgovImage, new Rectangle(1, -1, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(mgovImage, AbsoluteLayoutFlags.XProportional);
                    AutomationProperties.SetIsInAccessibleTree(mgovImage, false);
                    itemLayout.Children.Add(mgovImage);

                    var mapImage = new Image
                    {
                        IsVisible = false,
                        HeightRequest = itemLayout.HeightRequest / 4,
                        Source = ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("mapSign.png", "mapSign.png", "Assets/mapSign.png"))
                    };

                    // Shown only while HasMapfinder is true.
                    mapImage.SetBinding(VisualElement.IsVisibleProperty, "HasMapfinder");
                    AbsoluteLayout.SetLayoutBounds(mapImage, new Rectangle(1, -1, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(mapImage, AbsoluteLayoutFlags.XProportional);
                    AutomationProperties.SetIsInAccessibleTree(mapImage, false);
                    itemLayout.Children.Add(mapImage);
                    var andMapImage = new Image
                    {
                        IsVisible = false,
                        HeightRequest = itemLayout.HeightRequest / 4,
                        Source = ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("liteSign.png", "liteSign.png", "Assets/liteSign.png"))
                    };
                    andMapImage.IsVisible = false;
                    // Added last, so when IsLight is true this badge sits on top of the others.
                    andMapImage.SetBinding(VisualElement.IsVisibleProperty, "IsLight");
                    AbsoluteLayout.SetLayoutBounds(andMapImage, new Rectangle(1, -1, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(andMapImage, AbsoluteLayoutFlags.XProportional);
                    AutomationProperties.SetIsInAccessibleTree(andMapImage, false);
                    itemLayout.Children.Add(andMapImage);

                    var viewCell = new Xamarin.Forms.ViewCell();
                    viewCell.View = itemLayout;
                    // Bottom padding of 10 is the gap between consecutive tiles.
                    itemLayout.Padding = new Thickness(0, 0, 0, 10);

                    // Children are all kept out of the accessibility tree, so a screen reader
                    // reads the tile as one element named after the label text plus
                    // sprclicktoopen; when the bound font size changes, the size is copied from a
                    // freshly built LabelFavoriteView label instead of the bound value.
                    lbl.PropertyChanged += (sender, ev) =>
                    {
                        if (ev.PropertyName == Label.TextProperty.PropertyName)
                        {
                            AutomationProperties.SetIsInAccessibleTree(itemLayout, true);
                            AutomationProperties.SetName(itemLayout, lbl.Text + " " + AppResourceTexts.sprclicktoopen);
                        }
                        if(ev.PropertyName == TextLabel.DynamicCustomFontSizeProperty.PropertyName)
                        {
                            lbl.CustomFontSize = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView).CustomFontSize;
                        }
                    };
                    // Bindings are set after the handler is attached, so the first Name value
                    // already produces the accessible name.
                    lbl.SetBinding(TextLabel.DynamicCustomFontSizeProperty, "CustomFontSize");
                    lbl.SetBinding(Label.TextProperty, "Name");
                    itemLayout.ForceLayout();
                    return viewCell;
                });

                // Captured by the row template and flipped on each cell it creates, so the
                // even/odd color follows cell creation order, not the item's position in the list.
                bool even = false;
                // Row template for lvFavorites: a one-row grid with an image column, a star column
                // for the title and an icon column, as wide as the current app container.
                lvFavorites.ItemTemplate = new DataTemplate(() =>
                       {
                           Xamarin.Forms.Grid itemRow = new Xamarin.Forms.Grid
                           {
                               RowSpacing = 0,
                               ColumnSpacing = 0
                           };
                           itemRow.WidthRequest = LayoutSettings.appContainerWidthCurrent;
                           itemRow.HeightRequest = lvFavoriten.ItemSize;
                           itemRow.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition
                                                        {
                                                            Width = (GridLength)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing)
                                                        },
                                             new ColumnDefinition { Width = GridLength.Star },
                                             new ColumnDefinition { Width = (GridLength)(int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) } };

                           itemRow.RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = (GridLength)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) } };

                           itemRow.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                           even = !even;

                           itemRow.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                                                top: 0,
                                                right: LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                                                bottom: 0);

                           CachedImageFF img = new CachedImageFF();
                            // Takes the shared list-image size and then trims one unit off the
                            // height.
                            LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                            img.HeightRequest -= 1;
                            img.SetBinding(CachedImageFF.CacheUrlSource, "FavImage", BindingMode.OneWay, imageSrcConverter);
                            AutomationProperties.SetIsInAccessibleTree(img, false);
                            // Clips the thumbnail to rounded corners scaled by reduzeFaktor, e.g.
                            // a factor of 0.8 gives a radius of 4.
                            var imageContainingFrame = new TorreviaPancake
                           {
                               Border = new TorreviaBorder{ Thickness = 0, Color = Color.Transparent },
                               CornerRadius = (float)(5 * LayoutSettings.reduzeFaktor),
                               Padding = 0,
                               Content = img,
                               HasShadow = false,
                                IsClippedToBounds = true,
                            };
                           // Left edge of column 0, centered vertically, sized by the frame
                           // itself.
                           AbsoluteLayout.SetLayoutBounds(imageContainingFrame, new Rectangle(0d, 0.5d, -1, -1));
                           AbsoluteLayout.SetLayoutFlags(imageContainingFrame, AbsoluteLayoutFlags.PositionProportional);
                           itemRow.Children.Add(new AbsoluteLayout { Children = { imageContainingFrame } }, 0, 0);
                           StackLayout stackLayout = new StackLayout();
                           stackLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
                            TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                            AutomationProperties.SetIsInAccessibleTree(lblTitle, false);
                            // Only these two run modes cut long titles at the end; other modes
                            // keep the label's default line breaking.
                            if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
                            {
                                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                            }
                           stackLayout.Children.Add(lblTitle);
                           itemRow.Children.Add(stackLayout, 1, 0);
                           StackLayout squareBrackets = new StackLayout();
                           squareBrackets.HorizontalOptions = LayoutOptions.Center;
                           squareBrackets.VerticalOptions = LayoutOptions.Center;
                            FontAwesomeIconTextLabel ftlt = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);

                            // Keeps the icon inside its column: with a column of 30 and an icon
                            // font size of 36 the size drops to 30, while a smaller font is left
                            // as is.
                            if (LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) < ftlt.CustomFontSize) ftlt.CustomFontSize = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
                                ftlt.Text = FontAwesome.FAMinusCircle;
                            AutomationProperties.SetIsInAccessibleTree(ftlt, false);
                            squareBrackets.Children.Add(ftlt);
                            itemRow.Children.Add(squareBrackets, 2, 0);
                           var ViewCell = new Xamarin.Forms.ViewCell();
                           ViewCell.View = itemRow;
                           // The row is announced as one element, the title followed by
                           // sprremovefavorit.
                           lblTitle.PropertyChanged += (sender, ev) =>
                           {
                               if (ev.PropertyName == Label.TextProperty.PropertyName)
                               {
                                   AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                                   AutomationProperties.SetName(itemRow, lblTitle.Text + " " + AppResourceTexts.sprremovefavorit);
                               }
                           };


                            lblTitle.SetBinding(Label.TextProperty, "Name");
                           itemRow.ForceLayout();
                           return ViewCell;
                       });

            }
            catch (Exception e)
            { }

            // Runs after the try block even when building threw, and again on each
            // LayoutChangeRequested.
            LayoutChanged();


            // Both lists share one handler; it checks whether sender is lvFavoriten to choose the
            // branch.
            lvFavoriten.ItemSelected += lvFavoriten_ItemSelected;
            lvFavorites.ItemSelected += lvFavoriten_ItemSelected;
            // The view starts with the wait overlay hidden and the loader stopped.
            pleaseWaitOverlay.IsVisible = false;
            busyLoader.setLoading(false);
        }

        /// <summary>
        /// Applies the per-list layout types, refreshes the Mapfinder flag, rebinds both lists and
        /// rewrites ItemSize only on lists that are visible.
        /// </summary>
        private void LayoutChanged()
        {
            LayoutSettings.adaptLayoutChange(lvFavoriten, LayoutSettings.LayoutViewType.GemeindeList);
            LayoutSettings.adaptLayoutChange(lvFavorites, LayoutSettings.LayoutViewType.FavoritenList);


            if (containsMapfinder)
                containsMapfinder = IsMapfinderAvailable();

            // Clearing first makes the second assignment a real change; giving the same object
            // again would not count as a change and the bindings would not re-read.
            lvFavoriten.BindingContext = lvFavorites.BindingContext = null;
            lvFavoriten.BindingContext = lvFavorites.BindingContext = this;
            if (lvFavoriten.IsVisible)
                lvFavoriten.ItemSize = lvFavoriten.ItemSize + 1 - 1;//force italsize changed
            if (lvFavorites.IsVisible)
                lvFavorites.ItemSize = (lvFavorites.ItemSize + 1) - 1;//force italsize changed

        }

        bool containsMapfinder = false;

        /// <summary>
        /// Only a different value acts: it builds FoundItem from the new value, runs MainGemCommand
        /// with FoundItem and a default out_intToString, then refreshes the bar texts; assigning
        /// the same value again does nothing.
        /// </summary>
        private APIGemeinde _cacgemeinde;
        public APIGemeinde cacgemeinde {
            get => _cacgemeinde;
            set {
                if (_cacgemeinde != value)
                {
                    _cacgemeinde = value;
                    FoundItem = new gemeindeListItem(value);
                    out_intToString xxx = default(out_intToString);
                    MainGemCommand.Execute(new Tuple<gemeindeListItem, out_intToString>(FoundItem, xxx)); 
                    updateBarTexts();
                }
            }
        }

        /// <summary>
        /// Re-computes containsMapfinder, then drops the layout-change handler and the PurchaseDone
        /// message subscription for this view.
        /// </summary>
        protected override void OnDispose()
        {
            containsMapfinder = IsMapfinderAvailable();
            LayoutSettings.LayoutChangeRequested -= LayoutChanged;
            MessagingCenter.Unsubscribe<IAPHandler>(this, "PurchaseDone");

        }

        #region Property handling

        public State IsNewVersionAppstore { get; set; }
        public State IsNewVersionPlaystore { get; set; }
        #endregion

        /// <summary>
        /// On a tablet, runs enterAnimation on the GemeindeView shown in the large-screen detail,
        /// if one is set; on a phone, navigates the SettingsPage two parents up to
        /// GemeindeSettings, so the view must sit at that depth.
        /// </summary>
        private void new_gemeinde_onTouch(object sender, TouchEventArgs args)
        {
            if (dummyParentView.InnerIdiomIsTablet)
            {
                if (LayoutSettings.LargeScreenDetail != null)
                {
                    FlyoutOutPage flyout = LayoutSettings.LargeScreenDetail as FlyoutOutPage;
                    (flyout.ContentView as GemeindeView).enterAnimation();

                }
            }
            else
            {
                (Parent.Parent as SettingsPage).Actions.Navigate(SettingsPage.GemeindeSettings);
                busyLoader.setLoading(false);
            }
        }
        /// <summary>
        /// Acts only while App.SchnellStart is set: favorites are updated once and the flag is
        /// cleared, so later resets skip this.
        /// </summary>
        protected override void ResetViewProperties(bool dataReloaded, bool isFirstLoad)
        {

            if (App.SchnellStart)
            {
                updateFavoriten();
                App.SchnellStart = false;
            }
        }

        private bool MachMalVorlesen = false;

        /// <summary>
        /// Null selections, as raised when a selection is cleared, are ignored; everything else
        /// goes to the tile branch or the favorites-row branch depending on sender.
        /// </summary>
        async void lvFavoriten_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {

            if (e.SelectedItem != null)
            {
                // Queued to the main thread, so the check just below still reads the flag as it
                // was before this selection.
                Device.BeginInvokeOnMainThread(() => isMainGemeindeListFocus = false);
                SearchListItem o = e.SelectedItem as SearchListItem;
                if (sender == lvFavoriten)
                {
                    if (!isMainGemeindeListFocus)
                    {
                        if (e != null)
                        {
                            try
                            {
                                // Assigning cacgemeinde already runs MainGemCommand through its
                                // setter before the search callback is invoked.
                                cacgemeinde = o.Data as APIGemeinde;
                                PicDataFindi = new picdata(o);
                                ((ListView)sender).Unfocus();
                                if (OnSwitchFavoritSearch != null)
                                {
                                    FavoritenView.out_intToString outer = default(FavoritenView.out_intToString);
                                    // Passes true for setFavoriteMenuRestricting; when the
                                    // callback returns true the list is disabled and re-enabled
                                    // after a one-millisecond yield.
                                    bool foundboth = OnSwitchFavoritSearch.Invoke(new Tuple<gemeindeListItem, FavoritenView.out_intToString>(FoundItem, outer), true);
                                    if (foundboth)
                                    {
                                        await Task.Delay(1);
                                        ((ListView)sender).IsEnabled = false;
                                        ((ListView)sender).IsEnabled = true;
                                    }
                                }
                            }
                            catch (Exception f)
                            {
                                // Any exception in this branch, such as a missing item, ends only
                                // in debug output, and the selection stays as it is.
                                Debug.WriteLine("!" + f);
                            }
                        }
                    }
                    else
                        Device.BeginInvokeOnMainThread(() => { isMainGemeindeListFocus = false; ((ListView)sender).IsEnabled = false; ((ListView)sender).IsEnabled = true; });
                }
                else
                {

                    // NavTo unset or true switches to the chosen favorite; false leads to the
                    // remove dialog below.
                    if (NavTo == null || (bool)NavTo)
                    {
                        busyLoader.setLoading(true);
                        var gfi = ((gemeindeFavorite)e.SelectedItem);
                        // In a SPECIALBUILD this one Gnr value is not switched to; the loader is
                        // stopped and the handler returns.
                        if (App.SPECIALBUILD && gfi.Gnr == 11000000)
                        {
                            busyLoader.setLoading(false);
                            return;
                        }
                        // Copies the favorite's fields into a new APIGemeinde, and the setter then
                        // runs MainGemCommand for it.
                        cacgemeinde = new APIGemeinde() { GNr = gfi.Gnr, Name = gfi.Name, HasApp = gfi.HasApp, HasMapfinder = gfi.HasMapfinder, HasAmtswege = gfi.HasAmtswege ,Bl_Nr = gfi.Blnr,Bl_Text=gfi.Bltext};
                        FoundItem = new gemeindeListItem(gfi);
                        PicDataFindi = new picdata(FoundItem);
                        ((ListView)sender).Unfocus();
                    
                        if (sender is Grid && ((Grid)sender).Parent is ListView)
                            ((ListView)((Grid)sender).Parent).IsEnabled = true;

                        if (OnGemeindeSwitch != null)
                        {
                            // The completion handler stops the loader; meanwhile the focus flag is
                            // set and the list is disabled, then re-enabled after a
                            // one-millisecond yield, each step on the main thread.
                            OnGemeindeSwitch.Invoke((gfi).Gnr, FavoritenView.GemeindeSwitchMode.Favorit, () =>
                            {
                                busyLoader.setLoading(false);

                            }, null);
                            
                            Device.BeginInvokeOnMainThread(() => { isMainGemeindeListFocus = true; ((ListView)sender).IsEnabled = false; });
                            await Task.Delay(1);
                            Device.BeginInvokeOnMainThread(() => ((ListView)sender).IsEnabled = true);
                        }
                    }
                    else
                    {
                        var item = ((gemeindeFavorite)e.SelectedItem);
                        // Shows Cancel and Ok with the favorite's name inserted into
                        // dlgRemoveFavorite; only Ok goes on to remove it.
                        Device.BeginInvokeOnMainThread(() => App.GetMessageBoxDialog(AppResourceTexts.dlgTitleFavorite, string.Format(AppResourceTexts.dlgRemoveFavorite, item.Name), App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok, (obj, mbr) =>
                        {
                            if (mbr.ButtonClicked == App.MessageBoxButtons.Ok)
                            {
                                // The Gnr is copied before the database entries for the favorite
                                // are cleared.
                                int selGnr = item.Gnr;
                                ClearDataBaseForGemeinde(item);

                                Device.BeginInvokeOnMainThread(() =>
                                {


                                    // The index is taken before Remove so the code can tell
                                    // afterwards whether the removed favorite was the first one.
                                    var itemIndex = favoriteList.IndexOf(item);
                                    favoriteList.Remove(item);
                                    // Setting ItemsSource to null and back makes lvFavoriten read
                                    // the shortened list again.
                                    lvFavoriten.ItemsSource = null;
                                    lvFavoriten.ItemsSource = favoriteList;
                                    ReloadFavorites();
                                    Tools.SetFavorit(selGnr, true);
                                    // Only removing the first favorite switches the view: from
                                    // [A(5), B(7)], removing A switches to Gnr 7, while removing B
                                    // leaves the current entry alone; a first Gnr of 0 or less is
                                    // not switched to.
                                    if (itemIndex == 0 && favoriteList != null && favoriteList.Any() && favoriteList[0].Gnr > 0)
                                    {
                                        if (OnGemeindeSwitch != null)
                                        {

                                            busyLoader.setLoading(true);
                                            OnGemeindeSwitch.Invoke(favoriteList[0].Gnr, GemeindeSwitchMode.Favorit, () =>
                                       {
                                           busyLoader.setLoading(false);

                                       }, null);
                                        }
                                    }
                                });
                            }
                        }));

                    }
                }
            }
        }

        #region events+delegates

        /// <summary>
        /// Switching callback: the target Gnr, the switch mode, an optional completion action and
        /// hit test, and two reload flags.
        /// </summary>
        public delegate void SwitchGemeinde(int? Gnr, GemeindeSwitchMode gemeindeSwitchMode, Action completionHandler = null, GemeindeItemHitTest gemeindeItemSelect = null, bool forceRelaod = false, bool forceLocalReload = false);
        /// <summary>
        /// Returns a bool that the tile branch treats as "found", triggering the list re-enable
        /// toggle.
        /// </summary>
        public delegate bool SwitchFavoritSearch(Tuple<gemeindeListItem, out_intToString> foundItemWithPredecessor, bool setFavoriteMenuRestricting = false);
        /// <summary>
        /// Async hit test over a touch location and the list items near it.
        /// </summary>
        public delegate Task<bool> GemeindeItemHitTest(Tuple<TouchLocation, IEnumerable<zentero.data.sql.gemeindeListItem>> touchLocationGemeindeListItems);


        #endregion
        /// <summary>
        /// Tells the header bar whether the search text is now empty.
        /// </summary>
        private void searchBar_TextChangeStateChanged(object sender, EventArgs e)
        {

            ((BarElementView)headerBar).Btn_SearchHotkeyClicked(((SearchBar)sender).Text == "");
        }

        /// <summary>
        /// Clears the focus flag and adds a read-only overlay on the element three levels above
        /// lvFavoriten, which must be a ReadOnlyControl for the cast to hold.
        /// </summary>
        private async void btn_SearchHotkeyClicked(object sender, EventArgs e)
        {

            isMainGemeindeListFocus = false;
            await ((ReadOnlyControl)(lvFavoriten.Parent.Parent.Parent)).addReadOnlyOverlayLayout(false);
        }

        /// <summary>
        /// The reverse of the hotkey: sets the focus flag and removes that overlay.
        /// </summary>
        private async void SearchBarOnTextChanged(object sender, TextChangedEventArgs e)
        {
            isMainGemeindeListFocus = true;
            await ((ReadOnlyControl)(lvFavoriten.Parent.Parent.Parent)).removeReadOnlyOverlayLayout();
        }

        /// <summary>
        /// The phone path navigates to GemeindeSelection and then continues to the reset at the
        /// end; the tablet path always returns early, either after the data error or after the
        /// neighbour update.
        /// </summary>
        private async void btn_FindSomebodyHotkeyClicked(object sender, EventArgs e)
        {
            if (!dummyParentView.InnerIdiomIsTablet)
            {
                LayoutSettings.CurrentLayout = LayoutSettings.LayoutType.GemeindeList;

                (Parent.Parent as SettingsPage).Actions.Navigate(SettingsPage.GemeindeSelection);
                busyLoader.setLoading(false);
            }
            else
            {
                SearchListItem userHomeGmd = new SearchListItem();

                // Only local entries with Bl_Nr 11 are scanned, and their names are upper-cased
                // before comparing, so MeinOrt matches only in its upper-case form.
                APIGemeindeZipEntry[] gmds = APIGemeindeZipEntry.getLocal();
                if (gmds != null)
                {
                    gemeindeMitPLZ = new List<gemeindeListItem>();
                    foreach (var gmd in gmds.Where(t=>t.Bl_Nr == 11))
                    {
                        // For each matching entry the home item is overwritten, so the last match
                        // wins, and every matching entry listing it in nachbarn is added; with
                        // several matches the same entry can be added more than once.
                        if (gmd.Name.ToUpper().Contains(MeinOrt))
                        {
                            userHomeGmd.Data = new gemeindeListItem(gmd);
                            foreach (var gmd2 in gmds.Where(t => t.Bl_Nr == 11 && t.Name.ToUpper().Contains(MeinOrt) ))
                            {
                                if (gmd2.nachbarn.Contains(gmd.Gnr))
                                {
                                    gemeindeMitPLZ.Add(new gemeindeListItem(gmd2));
                                }
                            }
                        }

                    }
                }
                else
                {
                    // Without local data the user sees a data error and nothing else changes.
                    MessageBox(AppResourceTexts.dlgTitleDataError, AppResourceTexts.dlgTextDataNotAvailable, App.MessageBoxButtons.Ok);
                    return;

                }


                // Runs whenever local data existed, since the list was just created: only the home
                // entry gets NachbarChecked, all lose Nachbar2Checked, and FoundItem becomes that
                // entry or null.
                if (gemeindeMitPLZ != null)
                {
                    foreach (gemeindeListItem gli in gemeindeMitPLZ)
                    {
                        gli.Nachbar2Checked = null;
                        gli.NachbarChecked = userHomeGmd.Gnr == gli.Gnr;
                    }
                    FoundItem = gemeindeMitPLZ.FirstOrDefault(x=>x.Gnr == userHomeGmd.Gnr);
                    out_intToString xxx = default(out_intToString);
                    MainGemCommand.Execute(new Tuple<gemeindeListItem, out_intToString>(FoundItem, xxx));


                    // Resets the navigation stack, then refreshes the detail bar's measured fields
                    // twice, after 500 and then 350 more milliseconds, with the loader showing
                    // throughout.
                    busyLoader.setLoading(true);
                    (Parent.Parent as SettingsPage).Actions.ResetStack();
                    await Task.Delay(500);

                    (Parent.Parent as SettingsPage).pagedetail.BarActions.updateMeashedFields();
                    await Task.Delay(350);
                    (Parent.Parent as SettingsPage).pagedetail.BarActions.updateMeashedFields();
                    busyLoader.setLoading(false);
                    return;
                }
                
            
            }


            // Reached only on the phone path: removes the overlay, hands orginalGnr to
            // dummyParentView before zeroing it, and hides the buttons, pictures and prompt text.
            await ((ReadOnlyControl)(lvFavoriten.Parent.Parent.Parent)).removeReadOnlyOverlayLayout();
            isMainGemeindeListFocus = false;
            dummyParentView.BindingContext = orginalGnr;
            orginalGnr = 0;
            normalButtonsIsVisible = false;
            PicDataFindi = picture = null;
            promptTextIsVisible = false;

        }

        /// <summary>
        /// The first platform variant names a PNG file, while the other two use a bare resource
        /// name.
        /// </summary>
        public object collapsemenuicon = DeviceExtensions.OnPlatform<string>("Triangle_up.png", "pfeil_oben", "pfeil_oben");
        public object expandmenuicon = DeviceExtensions.OnPlatform<string>("Triangle_down.png", "pfeil", "pfeil");
        public object menuicon;

        /// <summary>
        /// Only hides the icon caption; no navigation happens here.
        /// </summary>
        private void btn_ShellNavigateHotkeyClicked(object sender, EventArgs e)
        {
            iconCaptionIsVisible = false;
        }

        private void topimg_TouchDevice(object sender, TouchEventArgs args)
        {
        }

        private void topimg_TouchIOS(object sender, ControlTouchEventArgs args)
        {
        }
    }
}
