/*
 * Builds a municipality start screen as a grid with three rows: a header picture (one resized
 * image, or a rotating slideshow when several start pictures exist) with a weather overlay, an
 * optional highlights carousel, and a row of recently used menu tiles with a trailing action tile.
 * LoadData must run first: it stores the config, computes the usable height, creates the grid and
 * converters, and calls ShowSlider and BuildMostUsed. Highlights and weather load on background
 * tasks and touch controls only through Device.BeginInvokeOnMainThread. OnSizeAllocated later
 * resizes rows and columns from the same height formula, rebuilds the tiles and re-feeds both
 * carousels so their items pick up new sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using Gem2Go.Contracts.Views;
using Gem2Go.Contracts.Models;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    /// <summary>
    /// Start page view that raises MenuItemClicked when a recent-use tile is tapped and
    /// AreaItemClicked when the area-search tile or bar is tapped. Highlight taps, the weather
    /// overlay and the fallback tiles navigate through OnSwitchContent instead.
    /// </summary>
    public class GemeindeStartView : ViewContainer, IGemeindeStartView
    {
        /// <summary>
        /// Usable page height after the top and bottom bars, the row gaps and any bottom safe-area
        /// inset are subtracted. The header, highlight and tile rows are all sized as fractions of
        /// this value.
        /// </summary>
        Double innerHeight;
        /// <summary>
        /// Municipality configuration stored by LoadData. The resize logic, both item templates,
        /// BuildMostUsed and getOnMapClickData read it, so none of them can run before LoadData.
        /// </summary>
        gemeindeKonfig gmdConfig;
        /// <summary>
        /// Recently used menu entries, kept so that OnSizeAllocated can rebuild the tiles at a new
        /// width.
        /// </summary>
        List<zentero.data.sql.menuItem> lastUsed;
        /// <summary>
        /// Highlight items last given to the carousel. OnSizeAllocated reassigns this list to force
        /// the carousel to rebuild its items.
        /// </summary>
        List<highlightItem> highlightItems;
        Gem2GoHttpConnection connection;
        TapGestureRecognizer gestureRecognizer;
        StackLayout slWappenTitle;
        /// <summary>
        /// Single header image, used when the configuration has at most one start picture.
        /// </summary>
        private CachedImageFF gemeindeImage;
        TorreviaAbsolutelayout alRootLayout;
        /// <summary>
        /// Root grid with two equal columns. Row 0 holds the header picture, row 1 the highlight
        /// title and carousel (height 0 when hidden), and row 2 (star height) holds the recent-use
        /// tiles.
        /// </summary>
        Grid alStartImage;
        StackLayout slStartAndNews;
        StackLayout slTop;
        /// <summary>
        /// Highlights carousel created by ShowSlider. It exists only when LoadData decided to show
        /// the slider.
        /// </summary>
        CarouselView carousel;
        /// <summary>
        /// Slideshow rotator for several start pictures. It is created once and reused on later
        /// LoadData calls, because LoadData only constructs it while it is still null.
        /// </summary>
        Syncfusion.SfRotator.XForms.SfRotator startseitenBildCarousel;
        TorreviaAbsolutelayout alCarousel;
        /// <summary>
        /// Converter for header images. Its preferred width and height decide the resized image URL
        /// and the size requested by slideshow template items, which read these values when each
        /// item is created.
        /// </summary>
        ImageSourceValueConverter isvc;
        /// <summary>
        /// Converter for highlight images, sized to the carousel row. It centers the crop, while
        /// the header converter does not.
        /// </summary>
        ImageSourceValueConverter isvcCarousel;
        /// <summary>
        /// Whether the highlight row is shown. LoadData first sets it from the configuration, then
        /// recomputes it on the background task once it is known whether any highlights arrived.
        /// </summary>
        bool showSlider = false;
        StackLayout slMainLastUsed;
        RowDefinition thirdRow;
        StackLayout slMore;
        /// <summary>
        /// True when the configuration has more than one start picture, so the rotator replaces the
        /// single header image and no header URL is set directly.
        /// </summary>
        bool hasSilderStartSeite;
        StackLayout slTitle;
        TextLabel lblTitle;
        /// <summary>
        /// Height unit for recent-use tiles, derived from the space left below rows 0 and 1, or
        /// from the bar height in kiosk landscape.
        /// </summary>
        double origLastUsedHeight;
        TorreviaStacklayout slHeaderAndCarousel;
        /// <summary>
        /// Gap between grid rows, always 1% of the container height, for example 8 for a height of
        /// 800.
        /// </summary>
        double RowSpacing;

        /// <summary>
        /// Weather data loaded after LoadData. When it contains entries, the slideshow template
        /// also dims its pictures.
        /// </summary>
        List<zentero.data.json.jsonWetterInfo> wetterInfo;
        public event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;
        public event EventHandler AreaItemClicked;
        /// <summary>
        /// Menu items that feed the highlights: up to two highlight items, or one news list item
        /// for the current municipality.
        /// </summary>
        List<zentero.data.sql.menuItem> instanceMenuItems = new List<zentero.data.sql.menuItem>();
        /// <summary>
        /// Last width handled by OnSizeAllocated. It starts at the container width, so a first
        /// allocation with that same width does no resizing.
        /// </summary>
        Double curWidth = LayoutSettings.appContainerWidth;

        /// <summary>
        /// Only delegates to the base layout; it is kept as an override point.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);
        }
        /// <summary>
        /// Reacts to width changes. iOS only updates column widths, converter width, tiles and
        /// carousel sources, and keeps the row heights. Other platforms also recompute innerHeight
        /// and every row height.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            if (Device.RuntimePlatform == "iOS")
            {
                base.OnSizeAllocated(width, height);
                // Skips zero-width passes and repeated allocations at the width already handled,
                // so the layout is not rebuilt on every measure.
                if (width > 0 && width != curWidth)
                {
                    curWidth = width;
                    if (alStartImage != null)
                    {
                        // Content width: the scaled container width, minus the side menu in kiosk
                        // landscape. Each grid column gets half of it.
                        var maxWidth = LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0);
                        alStartImage.ColumnDefinitions[0].Width = maxWidth * 0.5;
                        alStartImage.ColumnDefinitions[1].Width = maxWidth * 0.5;
                    }

                    if (isvc != null)
                    {
                        isvc.PreferedWidth = (int)LayoutSettings.appContainerWidthCurrentWithFaktor;
                    }
                    // Tiles are rebuilt because their widths are fixed values computed from the
                    // container width.
                    BuildMostUsed(lastUsed);
                    // Setting ItemsSource to a new empty list and then back to the stored list
                    // makes each carousel drop and recreate its items at the new size. Assigning
                    // the same list reference again would not change the property.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (alCarousel != null)
                        {
                            if (carousel.ItemsSource != null && highlightItems != null && highlightItems.Count > 0)
                            {
                                carousel.ItemsSource = new List<highlightItem>();
                                carousel.ItemsSource = highlightItems;
                            }
                        }
                        if (startseitenBildCarousel != null)
                        {
                            if (gmdConfig != null)
                            {
                                if (gmdConfig.StartseitenBilderList != null && gmdConfig.StartseitenBilderList.Any())
                                {
                                    // Autoplay is paused while the rotator's source is swapped and
                                    // restarted afterwards, so it does not advance during the
                                    // reset.
                                    startseitenBildCarousel.EnableAutoPlay = false;
                                    startseitenBildCarousel.ItemsSource = new List<fotoinfoItem>();
                                    startseitenBildCarousel.ItemsSource = gmdConfig.StartseitenBilderList;
                                    startseitenBildCarousel.EnableAutoPlay = true;
                                }
                            }
                        }
                    });
                }
                return;
            }

            // Non-iOS path: recomputes the full vertical layout with the same formula LoadData
            // uses. Both places must stay in step, or the rows will jump after a resize.
            base.OnSizeAllocated(width, height);
            if (width > 0 && width != curWidth)
            {
                curWidth = width;
                if (alStartImage != null)
                {
                    // Row spacing is refreshed first because innerHeight subtracts two or three of
                    // these gaps.
                    RowSpacing = LayoutSettings.appContainerHeight * 0.01;
                    var maxWidth = LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0);
                    if (Device.RuntimePlatform == "Android")
                    {
                        if (LayoutSettings.isKioskLandscape)
                        {
                            // On Android in kiosk landscape the width is rounded up to a whole
                            // unit, so the two half columns fill the width without a gap.
                            maxWidth = (int)Math.Ceiling(maxWidth);
                        }
                    }
                    // Container height minus three bar heights minus the row gaps. Example: height
                    // 800, bar 50 and gap 8 with the slider shown gives 800 − 150 − 24 = 626.
                    // Without the slider, outside kiosk landscape, only two gaps are subtracted.
                    innerHeight = (LayoutSettings.isKioskLandscape ? LayoutSettings.appContainerHeightCurrentWithFaktor :
                                (Device.RuntimePlatform == "Android" && !LayoutSettings.isLandscape) ? LayoutSettings.appContainerHeightCurrentWithFaktor :
                                LayoutSettings.appContainerHeight) - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * (LayoutSettings.isKioskLandscape ? 3 : 3)
                        - ((showSlider|| LayoutSettings.isKioskLandscape) ? 3 * RowSpacing : 2 * RowSpacing);

                    // In the trade fair run mode two bar heights are added back. In kiosk
                    // landscape the total is then reduced to 90%.
                    if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
                    {
                        innerHeight += 2 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation);
                        if(LayoutSettings.isKioskLandscape)
                        {
                            innerHeight = innerHeight * 0.9; // Workaround für die BottomBar
                        }
                    }

                    // On every platform a positive bottom safe-area inset is scaled by
                    // reduzeFaktor and subtracted.
                    if (Device.RuntimePlatform == "iOS" && Tools.safeArea.Bottom > 0)
                    {
                        innerHeight = innerHeight - (LayoutSettings.reduzeFaktor* Tools.safeArea.Bottom);
                    }
                    else if (Tools.safeArea.Bottom > 0)
                    {
                        innerHeight = innerHeight - (LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom);
                    }

                    // The header takes one third of innerHeight with the slider and two thirds
                    // without it. In kiosk landscape it takes 39% with the slider and the whole
                    // height without it. Example: 626 × 0.33 gives 206.
                    int firstHeight = (int)(innerHeight * (showSlider ? 0.33 : 0.66));
                    if (LayoutSettings.isKioskLandscape)
                    {
                        if (showSlider)
                        {
                            firstHeight = (int)(innerHeight * 0.39);
                        }
                        else
                        {
                            firstHeight = (int)(innerHeight * 1);
                        }
                    }

                    // Rows are updated in place: row 0 gets the header height, row 1 the slider
                    // height or 0, row 2 stays star.
                    alStartImage.RowSpacing = RowSpacing;
                    alStartImage.RowDefinitions[0].Height = firstHeight;
                    alStartImage.ColumnDefinitions[0].Width = maxWidth * 0.5;
                    alStartImage.ColumnDefinitions[1].Width = maxWidth * 0.5;
                    if (showSlider)
                    {
                        int secondHeight = (int)(innerHeight * (LayoutSettings.isKioskLandscape ? 0.59 : 0.42));
                        if (LayoutSettings.isKioskLandscape == false)
                        {
                            // Outside kiosk landscape the highlight row also gets room for the
                            // title label, one font size more. Example: 626 × 0.42 gives 262, plus
                            // a font size of 20 gives 282.
                            secondHeight = secondHeight + (int)lblTitle.CustomFontSize;
                        }
                        alStartImage.RowDefinitions[1].Height = secondHeight;
                    }
                    else
                    {
                        // A zero height collapses the highlight row when no slider is shown.
                        alStartImage.RowDefinitions[1].Height = 0;
                    }
                    // The tile row takes whatever height remains.
                    alStartImage.RowDefinitions[2].Height = GridLength.Star;
                    if (isvc != null)
                    {
                        // New converter sizes change the resized image URLs requested for the
                        // header from now on.
                        isvc.PreferedWidth = (int)maxWidth;
                        isvc.PreferedHeight = firstHeight;
                    }
                    if (isvcCarousel != null)
                    {
                        isvcCarousel.PreferedWidth = (int)maxWidth;
                        isvcCarousel.PreferedHeight = (int)(innerHeight * (LayoutSettings.isKioskLandscape ? 0.59 : 0.42));
                    }
                    // Only the single header image gets a new URL here. Slideshow items get theirs
                    // through the template binding, which uses isvc.
                    if (!hasSilderStartSeite)
                    {
                        if (!String.IsNullOrEmpty(gmdConfig.StartImage))
                        {
                            gemeindeImage.UrlSource = isvc.getResizedImageUrl(gmdConfig.StartImage, isvc.PreferedWidth, isvc.PreferedHeight, false, true);
                        }
                    }
                    BuildMostUsed(lastUsed);

                    // The carousel is removed from its container and added again so it measures
                    // once more inside the resized row.
                    if (alCarousel != null)
                    {
                        alCarousel.Children.Clear();
                        AbsoluteLayout.SetLayoutBounds(alCarousel, new Rectangle(0, 0, 1, 1));
                        AbsoluteLayout.SetLayoutFlags(alCarousel, AbsoluteLayoutFlags.SizeProportional);
                        alCarousel.Children.Add(carousel);
                    }
                }
                // Posted to the main thread so the carousels reset after the layout pass above.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (alCarousel != null)
                    {
                        if (carousel.ItemsSource != null && highlightItems != null && highlightItems.Count > 0)
                        {
                            carousel.ItemsSource = new List<highlightItem>();
                            carousel.ItemsSource = highlightItems;
                        }
                    }
                    if (startseitenBildCarousel != null)
                    {
                        if (gmdConfig != null)
                        {
                            if (gmdConfig.StartseitenBilderList != null && gmdConfig.StartseitenBilderList.Any())
                            {
                                startseitenBildCarousel.EnableAutoPlay = false;
                                startseitenBildCarousel.ItemsSource = new List<fotoinfoItem>();
                                startseitenBildCarousel.ItemsSource = gmdConfig.StartseitenBilderList;
                                startseitenBildCarousel.EnableAutoPlay = true;
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Prepares a tap handler. A TaggedImage whose Tag is true scrolls to the second child of
        /// the scrolled stack, any other TaggedImage switches to the menu view, and an
        /// AbsoluteLayout sender scrolls the same way. The handler casts Content to a ScrollView
        /// that wraps a StackLayout.
        /// </summary>
        public GemeindeStartView()
            : base()
        {
            gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += (sender, e) =>
            {
                if (sender is TaggedImage)
                {
                    if ((Boolean)((TaggedImage)sender).Tag == true)
                    {
                        ((ScrollView)Content).ScrollToAsync(((StackLayout)((ScrollView)Content).Content).Children[1], ScrollToPosition.Start, true);
                    }
                    else
                    {
                        OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.MenuView });
                    }
                }
                else if (sender is AbsoluteLayout)
                {
                    ((ScrollView)Content).ScrollToAsync(((StackLayout)((ScrollView)Content).Content).Children[1], ScrollToPosition.Start, true);
                }
            };
            // Shows the map and search bar buttons for this page.
            OnBarButtons(MainPage.BarButtons.ButtonMap | MainPage.BarButtons.ButtonSearch, false);
        }
        /// <summary>
        /// Handles a tap on a highlight card. The tap parameter is the card's bound Item. Only
        /// items whose onrAsInt is positive navigate: file-view items open their file, and all
        /// others open the generic view for the item's function, with the item as source data.
        /// </summary>
        protected void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs)
            {
                zentero.data.sql.highlightItem item = (highlightItem)((TappedEventArgs)e).Parameter;
                if (item.onrAsInt > 0)
                {
                    if (item.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.fileview)
                    {
                        OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs
                        {
                            TypeOfAction = MasterDetailView.ActionType.File,
                            ActionValue = new MasterDetailView.FileData
                            {
                                FileUrl = item.Datei,
                                FileSize = item.DateiSize,
                                FileBez = item.DateiBez,
                                FileExtension = item.DateiExtension,
                                Item = item
                            }
                        });
                    }
                    else
                    {
                        OnSwitchContent(sender, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = item.KachelFunktion, SourceItemData = item });
                    }
                }
            }
        }
        /// <summary>
        /// Builds the whole page. It stores its inputs, works out the slider and row heights,
        /// creates the grid, the header picture or slideshow and the weather overlay, starts the
        /// highlight and weather downloads, builds the tiles, and finally sets Content. It can be
        /// called again: the old tile stack is dropped and a new grid is built.
        /// </summary>
        public void LoadData(Gem2GoHttpConnection connection, gemeindeKonfig gmdConfig, List<zentero.data.sql.menuItem> instanceMenuItems, List<zentero.data.sql.menuItem> lastUsed, bool ShowEntdecken)
        {
            // Row spacing must be set before innerHeight, which subtracts it.
            RowSpacing = LayoutSettings.appContainerHeight * 0.01;
            this.connection = connection;
            this.gmdConfig = gmdConfig;
            // When the list passed in is null, the previous selection stays, which is an empty
            // list on the first call.
            if (instanceMenuItems != null)
            {
                if (instanceMenuItems.Any(a => a.IsHighlight))
                {
                    // If any item in the list is a highlight, the first two highlights of the
                    // current municipality are taken. If every highlight belongs to another
                    // municipality, the result is empty and the news fallback is not tried.
                    this.instanceMenuItems = instanceMenuItems.Where(w => w.IsHighlight && connection.Gnr == w.Gnr).Take(2).ToList();
                }
                else
                {
                    // With no highlights at all, the first item of the current municipality whose
                    // function name contains "newslist" is used.
                    this.instanceMenuItems = instanceMenuItems.Where(w => connection.Gnr == w.Gnr && w.KachelFunktion.ToString().Contains("newslist")).Take(1).ToList();
                }
            }
            this.lastUsed = lastUsed;
            // The slider needs an app-enabled municipality, at least one selected source item and
            // a positive number of highlight entries.
            showSlider = gmdConfig.HasApp && this.instanceMenuItems.Any() && gmdConfig.NrOfHighlightEntries > 0;
            // The old tile stack belongs to the previous grid. Setting it to null makes
            // BuildMostUsed create a new one and place it in the new grid.
            if (slTop != null)
            {
                slTop.Children.Clear();
                slTop = null;
            }
            // The title label is created before the height math, because the second row adds its
            // font size, and ShowSlider later styles and adds it.
            lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
            double maxWidth = LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0);
            if (Device.RuntimePlatform == "Android")
            {
                if (LayoutSettings.isKioskLandscape)
                {
                    maxWidth = (int)Math.Ceiling(maxWidth);
                }
            }
            // Same height formula as in OnSizeAllocated. Keep both in step.
            innerHeight = (LayoutSettings.isKioskLandscape ? LayoutSettings.appContainerHeightCurrentWithFaktor :
                                (Device.RuntimePlatform == "Android" && !LayoutSettings.isLandscape) ? LayoutSettings.appContainerHeightCurrentWithFaktor :
                                LayoutSettings.appContainerHeight) - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * (LayoutSettings.isKioskLandscape ? 3 : 3)
                    - ((showSlider || LayoutSettings.isKioskLandscape) ? 3 * RowSpacing : 2 * RowSpacing);

            if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
            {
                innerHeight += 2 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation);
                if (LayoutSettings.isKioskLandscape)
                {
                    innerHeight = innerHeight * 0.9; // Workaround für die BottomBar
                }
            }

            if (Device.RuntimePlatform == "iOS" && Tools.safeArea.Bottom > 0)
            {
                innerHeight = innerHeight - (LayoutSettings.reduzeFaktor* Tools.safeArea.Bottom);
            }
            else if (Tools.safeArea.Bottom > 0)
            {
                innerHeight = innerHeight - (LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom);
            }
            // Because showSlider already requires HasApp, this matches the one-third or two-thirds
            // split used on resize.
            int firstHeight = (int)(innerHeight * (gmdConfig.HasApp && showSlider ? 0.33 : 0.66));
            if (LayoutSettings.isKioskLandscape)
            {
                if (showSlider)
                {
                    firstHeight = (int)(innerHeight * 0.39);
                }
                else
                {
                    firstHeight = (int)(innerHeight * 1);
                }
            }

            // The grid starts with the header row; the highlight row and the star tile row are
            // appended below.
            alStartImage = new Grid
            {
                RowSpacing = RowSpacing,
                ColumnSpacing = 0,
                ColumnDefinitions = {
                    new ColumnDefinition {Width = maxWidth * 0.5  },
                    new ColumnDefinition {Width = maxWidth * 0.5  },
                },
                RowDefinitions =
                    {
                        new RowDefinition {Height = firstHeight },
                    }
            };
            // The highlight row gets 42% of innerHeight plus the title font size, or 59% in kiosk
            // landscape. Otherwise a zero-height placeholder keeps the tile row at index 2.
            if (gmdConfig.HasApp && showSlider)
            {
                int secondHeight = (int)(innerHeight * (LayoutSettings.isKioskLandscape ? 0.59 : 0.42));
                if (LayoutSettings.isKioskLandscape == false)
                {
                    secondHeight = secondHeight + (int)lblTitle.CustomFontSize;
                }
                alStartImage.RowDefinitions.Add(new RowDefinition { Height = secondHeight });
            }
            else
            {
                alStartImage.RowDefinitions.Add(new RowDefinition { Height = 0 });
            }
            // The star row is kept in a field. BuildMostUsed places the tiles in row 2.
            thirdRow = new RowDefinition { Height = GridLength.Star };
            alStartImage.RowDefinitions.Add(thirdRow);

            // Header converter sized to the full content width and the header height. Slideshow
            // items read these values when they are created.
            isvc = new ImageSourceValueConverter
            {
                PreferedWidth = (int)maxWidth,
                PreferedHeight = firstHeight,
                UseCentering = false
            };

            // Carousel converter sized to the content width and the highlight row height, without
            // the title font size.
            isvcCarousel = new ImageSourceValueConverter
            {
                PreferedWidth = (int)maxWidth,
                PreferedHeight = (int)(innerHeight * (LayoutSettings.isKioskLandscape ? 0.59 : 0.42)),
                UseCentering = true
            };

            // The header image fills and crops its area. In the trade fair run mode it is
            // stretched instead.
            gemeindeImage = new CachedImageFF
            {
                Aspect = Aspect.AspectFill
            };
            if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
            {
                gemeindeImage.Aspect = Aspect.Fill;
            }
            // The alternative text is the header title, prefixed with a start-picture phrase
            // except on iOS. The image itself is still kept out of the accessibility tree.
            gemeindeImage.AltText = (Device.RuntimePlatform != "iOS" ? AppResourceTexts.sprstartpicfor + " " : "") + gmdConfig.HeaderTitle;
            AutomationProperties.SetIsInAccessibleTree(gemeindeImage, false);

            gemeindeImage.HeightRequest = isvc.PreferedHeight;
            AbsoluteLayout alDarkedImage = null;
            hasSilderStartSeite = false;
            // More than one start picture switches to the rotator. NavigationDelay is in
            // milliseconds, so an interval of 5 seconds becomes 5000. Swiping is off and looping
            // is on, so the slides only advance by autoplay.
            if (gmdConfig.StartseitenBilderList.Any() && gmdConfig.StartseitenBilderList.Count > 1)
            {
                hasSilderStartSeite = true;
                alDarkedImage = new AbsoluteLayout();
                if (startseitenBildCarousel == null)
                {
                    startseitenBildCarousel = new Syncfusion.SfRotator.XForms.SfRotator();
                    // The template is set only when the rotator is created, since the same
                    // instance is reused later.
                    startseitenBildCarousel.ItemTemplate = getStartBildTemplate();
                }
                startseitenBildCarousel.VerticalOptions = LayoutOptions.FillAndExpand;
                startseitenBildCarousel.HorizontalOptions = LayoutOptions.FillAndExpand;
                startseitenBildCarousel.NavigationDirection = Syncfusion.SfRotator.XForms.NavigationDirection.Horizontal;
                startseitenBildCarousel.NavigationDelay = gmdConfig.StartseitenInterval * 1000;
                startseitenBildCarousel.EnableSwiping = false;
                startseitenBildCarousel.EnableLooping = true;
                startseitenBildCarousel.DotPlacement = Syncfusion.SfRotator.XForms.DotPlacement.Default;
                AutomationProperties.SetIsInAccessibleTree(startseitenBildCarousel, false);

                AbsoluteLayout.SetLayoutBounds(startseitenBildCarousel, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(startseitenBildCarousel, AbsoluteLayoutFlags.SizeProportional);
                alDarkedImage.Children.Add(startseitenBildCarousel);
            }
            else
            {
                // With one picture or none, the single header image is wrapped by getDarkedImage.
                // 0.0 is passed in both run modes.
                alDarkedImage = getDarkedImage(gemeindeImage, App.ApplicationRunAs == App.AppRunAs.Kommunalmesse || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN ? 0.0 : 0.0);
            }


            if (alDarkedImage != null)
            {
                AbsoluteLayout.SetLayoutBounds(alDarkedImage, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(alDarkedImage, AbsoluteLayoutFlags.SizeProportional);
            }
            // Centered overlay on the header. It holds the weather strip, which stays hidden until
            // weather data arrives.
            slWappenTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = LayoutSettings.reduzeFaktor * 6
            };

            StackLayout slInfoData = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                IsVisible = false
            };
            AutomationProperties.SetIsInAccessibleTree(slInfoData, false);

            TextLabel lblGemeindeStartInfo = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStart);
            slWappenTitle.Children.Add(slInfoData);

            AbsoluteLayout.SetLayoutBounds(slWappenTitle, new Rectangle(0, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slWappenTitle, AbsoluteLayoutFlags.SizeProportional);
            // The header layer is placed in row 0 and spans both columns.
            if (alDarkedImage != null)
            {
                alDarkedImage.Children.Add(slWappenTitle);
                alStartImage.Children.Add(alDarkedImage, 0, 0);
                Grid.SetColumnSpan(alDarkedImage, 2);
            }

            // A new root layout holds a stack that fills it. The stack holds a scroll view, and
            // the scroll view holds the grid.
            alRootLayout = new TorreviaAbsolutelayout();

            TorreviaStacklayout slStartAndNews = new TorreviaStacklayout
            {
                Spacing = 0
            };

            ScrollView svRoot = new ScrollView
            {
                Content = alStartImage,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(slStartAndNews, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(slStartAndNews, AbsoluteLayoutFlags.All);
            alRootLayout.Children.Add(slStartAndNews);
            slStartAndNews.Children.Add(svRoot);
            // ShowSlider must run before the placeholder below, because it creates the carousel
            // that the placeholder is assigned to.
            if (showSlider)
            {
                ShowSlider();

                // One empty item is shown first, so the carousel displays a card with its loading
                // shimmer while the real highlights download.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    List<highlightItem> liste = new List<highlightItem>();
                    highlightItem item = new highlightItem();
                    liste.Add(item);
                    carousel.ItemsSource = liste;
                });
                // Fetches highlights on a background task. Each selected menu item is queried by
                // its function, results are mapped to a shared JSON shape, and each source keeps
                // only dated entries that have a photo or an icon.
                Task.Factory.StartNew(async () =>
                {
                    bool isLeftRightSlider = false;
                    List<zentero.data.json.jsonHighlight> highlightList = new List<zentero.data.json.jsonHighlight>();
                    foreach (var instanceMenuItem in this.instanceMenuItems)
                    {
                        // Default query parameters: the tile id and the type number. The press and
                        // notice-board branches change them.
                        List<System.Collections.Generic.KeyValuePair<string, string>> pairsList = new List<System.Collections.Generic.KeyValuePair<string, string>>();
                        pairsList.Add(new System.Collections.Generic.KeyValuePair<string, string>("kachelgid", instanceMenuItem.KachelGid.ToString()));
                        pairsList.Add(new System.Collections.Generic.KeyValuePair<string, string>("typ", instanceMenuItem.TypoOnr.ToString()));
                        // News: up to five dated entries with a photo or icon. Dates are converted
                        // to local time.
                        if ((instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newslistdetail || instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newslistdetaildocument))
                        {
                            var respJSON1 = await connection.getDataList<zentero.data.json.jsonNewsListItem>(instanceMenuItem.KachelFunktion.ToString(), pairsList.ToArray());
                            if (respJSON1 != null && respJSON1.Any())
                            {
                                highlightList.AddRange(respJSON1.Select(s => new zentero.data.json.jsonHighlight
                                {
                                    onr = s.onr,
                                    onrgnr = s.onrgnr,
                                    bez = s.bez,
                                    showDate = s.showdate,
                                    datum = s.datum.ToLocalTime(),
                                    externallink = s.externallink,
                                    foto = s.foto,
                                    icon = s.icon,
                                    isrss = s.isrss,
                                    objektlink = s.objektlink,
                                    objekttyp = s.objekttyp,
                                    KachelFunktion = instanceMenuItem.KachelFunktion,
                                    extrapiwikid = s.extrapiwikid,
                                    objekttypbez = s.objekttypbez,
                                    piwikortname = s.piwikortname,
                                })
                                  .Where(w => w.datum != DateTime.MinValue && (!String.IsNullOrEmpty(w.foto) || !String.IsNullOrEmpty(w.icon)))
                                  .Take(5));
                            }
                        }
                        else if ((instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.calendarlistdetail || instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.calendarlistdetaildocument))
                        {
                            // Events: the external link is used only when the entry redirects and
                            // has an address link. Any event added switches the list to ascending
                            // date order.
                            var respJSON2 = await connection.getDataList<zentero.data.json.jsonVeranstaltungListItem>(instanceMenuItem.KachelFunktion.ToString(), pairsList.ToArray());
                            if (respJSON2 != null && respJSON2.Any())
                            {
                                var countBefore = highlightList.Count();
                                highlightList.AddRange(respJSON2.Select(s => new zentero.data.json.jsonHighlight
                                {
                                    onr = s.onr,
                                    onrgnr = s.onrgnr,
                                    bez = s.bez,
                                    datum = s.dtBeginnDate,
                                    externallink = (s.redirect && !String.IsNullOrEmpty(s.adrlink) ? s.adrlink : null),
                                    foto = s.foto,
                                    icon = null,
                                    isrss = 0,
                                    objektlink = s.objektlink,
                                    objekttyp = s.objekttyp,
                                    KachelFunktion = instanceMenuItem.KachelFunktion,
                                })
                                .Where(w => w.datum != DateTime.MinValue && (!String.IsNullOrEmpty(w.foto) || !String.IsNullOrEmpty(w.icon)))
                                .Take(5));
                                // Example: the list holds 3 entries before this call and 5 after
                                // it, so the flag is set. An empty result leaves it unchanged.
                                if (countBefore < highlightList.Count())
                                {
                                    isLeftRightSlider = true;
                                }
                            }
                        }
                        else if ((instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newspapelistdetail || 
                            instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newspapelistdetaildocument))
                        {
                            // Newspapers: only entries with a file are kept, and at most one
                            // survives the filter. The icon is left null, so a photo is required.
                            var respJSON3 = await connection.getDataList<zentero.data.json.jsonZeitungListItem>(instanceMenuItem.KachelFunktion.ToString(), pairsList.ToArray());
                            if (respJSON3 != null && respJSON3.Any())
                            {
                                highlightList.AddRange(respJSON3.Where(w => !String.IsNullOrEmpty(w.datei)).Select(s => new zentero.data.json.jsonHighlight
                                {
                                    onr = s.onr,
                                    onrgnr = s.onrgnr,
                                    bez = s.bez,
                                    datum = s.datum.ToLocalTime(),
                                    externallink = null,
                                    foto = s.foto,
                                    icon = null,
                                    isrss = 0,
                                    objektlink = s.objektlink,
                                    objekttyp = s.objekttyp,
                                    KachelFunktion = instanceMenuItem.KachelFunktion,
                                })
                                  .Where(w => w.datum != DateTime.MinValue && (!String.IsNullOrEmpty(w.foto) || !String.IsNullOrEmpty(w.icon)))
                                  .Take(1));
                            }
                        }
                        else if (instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.presselistdetail)
                        {
                            // Removes the type pair at index 1, so press requests send only the
                            // tile id.
                            pairsList.RemoveAt(1);
                            var respJSON4 = await connection.getDataList<zentero.data.json.jsonPresseinfoListItem>(instanceMenuItem.KachelFunktion.ToString(), pairsList.ToArray());
                            if (respJSON4 != null && respJSON4.Any())
                            {
                                highlightList.AddRange(respJSON4.Select(s => new zentero.data.json.jsonHighlight
                                {
                                    onr = s.onr,
                                    onrgnr = s.onrgnr,
                                    bez = s.bez,
                                    datum = s.dtBeginnDate,
                                    externallink = null,
                                    foto = s.foto,
                                    icon = null,
                                    isrss = 0,
                                    objektlink = s.objektlink,
                                    objekttyp = s.objekttyp,
                                    KachelFunktion = instanceMenuItem.KachelFunktion,
                                })
                                  .Where(w => w.datum != DateTime.MinValue && (!String.IsNullOrEmpty(w.foto) || !String.IsNullOrEmpty(w.icon)))
                                  .Take(5));
                            }
                        }
                        else if ((instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellistdetail ||
                            instanceMenuItem.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellistdetaildocument))
                        {
                            // Notice board: replaces the parameters with the tile id and a
                            // slideshow flag. Entries are kept when they have no end date or end
                            // after the current UTC time.
                            pairsList = new List<KeyValuePair<string, string>>();
                            pairsList.Add(new System.Collections.Generic.KeyValuePair<string, string>("kachelid", instanceMenuItem.KachelId.ToString()));
                            pairsList.Add(new System.Collections.Generic.KeyValuePair<string, string>("isslideshow", "true"));
                            var respJSON3 = await connection.getDataList<zentero.data.json.jsonAmtstafelListItem>(instanceMenuItem.KachelFunktion.ToString(), pairsList.ToArray());
                            if (respJSON3 != null && respJSON3.Any())
                            {
                                highlightList.AddRange(respJSON3.Where(w=>w.datumbis == DateTime.MinValue || (w.datumbis != DateTime.MinValue && w.datumbis > DateTime.UtcNow)).Select(s => new zentero.data.json.jsonHighlight
                                {
                                    onr = s.onr,
                                    onrgnr = s.onrgnr,
                                    bez = s.bez,
                                    datum = s.datum.ToLocalTime(),
                                    externallink = null,
                                    foto = s.foto,
                                    icon = null,
                                    isrss = 0,
                                    objektlink = s.objektlink,
                                    objekttyp = s.objekttyp,
                                    datei = s.datei,
                                    dateibez = s.dateibez,
                                    dateisize = s.dateisize,
                                    dateiextension = s.dateiextension,
                                    KachelFunktion = instanceMenuItem.KachelFunktion,
                                    text = s.text,
                                })
                                  .Where(w => w.datum != DateTime.MinValue && (!String.IsNullOrEmpty(w.foto) || !String.IsNullOrEmpty(w.icon)))
                                  .Take(5));
                            }
                        }
                    }
                    // Converts the collected entries into display items and drops duplicates.
                    List<highlightItem> highlightItems = new List<highlightItem>();
                    var countHighlpights = 0;
                    int index = 0;
                    DateTime today = DateTime.Now.Date;
                    // With events present the order is oldest first, so the carousel can start at
                    // today. Otherwise the newest entries come first.
                    if (isLeftRightSlider)
                    {
                        highlightList = highlightList.OrderBy(o => o.datum).ToList();
                    }
                    else
                    {
                        highlightList = highlightList.OrderByDescending(o => o.datum).ToList();
                    }
                    foreach (var highlight in highlightList)
                    {
                        var h = new zentero.data.sql.highlightItem();
                        h.loadFromJson(connection.Gnr, true, highlight);
                        // An entry is skipped when an item with the same onr and onrgnr is already
                        // in the list, which happens when two sources return the same object.
                        if (!highlightItems.Any(a => a.onr.Equals(highlight.onr) && a.onrgnr.Equals(highlight.onrgnr)))
                        {
                            // In ascending mode, index counts the kept items dated before today.
                            // That count is the position of the first item from today on. Example:
                            // two past items and one upcoming item give index 2.
                            if (isLeftRightSlider)
                            {
                                if (h.Datum.Date < today.Date)
                                {
                                    index++;
                                }
                            }
                            // Items with the newspaper list function get the published subtitle
                            // format.
                            if (h.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.newspapelist)
                            {
                                h.SubTitleFormat = AppResourceTexts.lblNewsPublished;
                            }
                            highlightItems.Add(h);
                            countHighlpights++;
                        }
                    }
                    // All carousel changes happen on the main thread. The stored list is what
                    // OnSizeAllocated reuses later.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.highlightItems = highlightItems;
                        carousel.ItemsSource = highlightItems;
                        // After a 250 ms delay, the carousel jumps to the first current item
                        // without animation, then animation is turned back on. There is no jump
                        // when index is 0, or when every item is in the past, since index then
                        // equals the count.
                        if (highlightItems.Count > index && index != 0)
                        {
                            Task.Factory.StartNew(async () =>
                            {
                                await Task.Delay(250);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    carousel.IsScrollAnimated = false;
                                    carousel.Position = index;
                                    carousel.IsScrollAnimated = true;
                                });
                            });
                        }
                        // With no highlights, the highlight row is collapsed and its content
                        // removed. The header grows to two thirds of innerHeight, or to the full
                        // height in kiosk landscape.
                        if (highlightItems.Count <= 0)
                        {
                            alStartImage.RowDefinitions[1].Height = 0;
                            if (slHeaderAndCarousel != null)
                            {
                                alStartImage.Children.Remove(slHeaderAndCarousel);
                            }
                            if (LayoutSettings.isKioskLandscape)
                            {
                                alStartImage.RowDefinitions[0].Height = (int)(innerHeight * 1);
                            }
                            else
                            {
                                alStartImage.RowDefinitions[0].Height = (int)(innerHeight * 0.66);
                            }
                        }
                    });

                    // innerHeight Anpassung aufgrund der Anzahl der Highlights
                    isvc.PreferedWidth = (int)maxWidth;
                    // The slider state is recomputed from the real result. The header converter is
                    // resized to match, so the header image is requested at the same height the
                    // rows now use.
                    showSlider = gmdConfig.HasApp && highlightItems.Count > 0;
                    int newfirstHeight = (int)(innerHeight * (showSlider ? 0.33 : 0.66));
                    if (LayoutSettings.isKioskLandscape)
                    {
                        if (showSlider)
                        {
                            newfirstHeight = (int)(innerHeight * 0.39);
                        }
                        else
                        {
                            newfirstHeight = (int)(innerHeight * 1);
                        }
                    }
                    isvc.PreferedHeight = newfirstHeight;
                    if (!hasSilderStartSeite)
                    {
                        if (!String.IsNullOrEmpty(gmdConfig.StartImage))
                        {
                            // Only the URL assignment is posted to the main thread. The converter
                            // sizes above are set on the background task.
                            Device.BeginInvokeOnMainThread(() => gemeindeImage.UrlSource = isvc.getResizedImageUrl(gmdConfig.StartImage, isvc.PreferedWidth, isvc.PreferedHeight, false, true));
                        }
                    }
                });
            }
            else
            {
                // Without a slider the header size is final, so the header URL is set right away.
                if (hasSilderStartSeite == false)
                {
                    if (!String.IsNullOrEmpty(gmdConfig.StartImage))
                    {
                        gemeindeImage.UrlSource = isvc.getResizedImageUrl(gmdConfig.StartImage, isvc.PreferedWidth, isvc.PreferedHeight, false, true);
                    }
                }
            }
            // Tiles are built after the grid has all three rows, because their height comes from
            // the space left below rows 0 and 1.
            BuildMostUsed(lastUsed);
            Content = alRootLayout;
            slInfoData.Children.Clear();
            // Weather is loaded only in the default world. If it has entries, the header dims, a
            // min/max line such as "3°C / 11°C" and an optional weather icon are shown, and
            // tapping the strip opens the weather warning detail.
            Task.Factory.StartNew(async () =>
            {
                if (Tools.eWorlds == Tools.Worlds.Default)
                {
                    wetterInfo = await connection.getDataList<jsonWetterInfo>("wetterstartseite");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (wetterInfo != null && wetterInfo.Any())
                        {
                            if (alDarkedImage != null)
                            {
                                // If the header layer's second child is a BoxView, its opacity is
                                // raised to 0.5 so the weather text stands out on the picture.
                                if (alDarkedImage.Children != null && alDarkedImage.Children.Count >= 2)
                                {
                                    if (alDarkedImage.Children[1].GetType() == typeof(Xamarin.Forms.BoxView))
                                    {
                                        alDarkedImage.Children[1].Opacity = 0.5;
                                    }
                                }
                            }
                            string wettertext = AppResourceTexts.lblAktuellesWetter;
                            TapGestureRecognizer weatherGestureRecognizer = new TapGestureRecognizer();
                            TextLabel lblGemeindeStartWettertemp = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartWetter);
                            // Only the first weather entry is used.
                            lblGemeindeStartWettertemp.Text = wetterInfo[0].tempminc.ToString() + "°C / " + wetterInfo[0].tempmaxc.ToString() + "°C";
                            wettertext += lblGemeindeStartWettertemp.Text;

                            lblGemeindeStartWettertemp.HorizontalOptions = LayoutOptions.CenterAndExpand;
                            lblGemeindeStartWettertemp.VerticalOptions = LayoutOptions.CenterAndExpand;
                            slInfoData.Children.Add(lblGemeindeStartWettertemp);
                            AutomationProperties.SetIsInAccessibleTree(lblGemeindeStartWettertemp, false);

                            // The icon glyph is shown only when a font character is present. Its
                            // weather name is added to the spoken text.
                            if (!String.IsNullOrEmpty(wetterInfo[0].fontChar))
                            {
                                TextLabel lblGemeindeStartWetterterm = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartWetter);
                                lblGemeindeStartWetterterm.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                                lblGemeindeStartWetterterm.Text = wetterInfo[0].fontChar;
                                lblGemeindeStartWetterterm.AltText = wetterInfo[0].wettername;
                                lblGemeindeStartWetterterm.HorizontalOptions = LayoutOptions.CenterAndExpand;
                                lblGemeindeStartWetterterm.VerticalOptions = LayoutOptions.CenterAndExpand;
                                lblGemeindeStartWetterterm.Margin = new Thickness(10, 0, 0, 0);
                                slInfoData.Children.Add(lblGemeindeStartWetterterm);
                                wettertext += " " + lblGemeindeStartWetterterm.AltText; 
                                AutomationProperties.SetIsInAccessibleTree(lblGemeindeStartWetterterm, false);
                            }

                            weatherGestureRecognizer.Tapped += (s, e) =>
                            {
                                OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.wetterWarnungDetail });
                            };
                            slInfoData.GestureRecognizers.Add(weatherGestureRecognizer);
                            slInfoData.IsVisible = true;
                            // Screen readers hear the temperature, the weather name and a hint to
                            // open it. The labels themselves are hidden, so the text is not read
                            // twice.
                            AutomationProperties.SetName(slInfoData, wettertext + AppResourceTexts.sprclicktoopen);
                            AutomationProperties.SetIsInAccessibleTree(slInfoData, true);
                        }
                        else
                        {
                            // Without weather data the strip stays hidden and out of the
                            // accessibility tree.
                            slInfoData.IsVisible = false;
                            AutomationProperties.SetIsInAccessibleTree(slInfoData, false);
                        }
                        // Forces the overlay to measure again after its children or visibility
                        // changed.
                        slWappenTitle.ForceLayout();
                    });
                }
            });
            IsClippedToBounds = true;

            // The rotator gets its pictures last. Autoplay is paused during the assignment and
            // restarted afterwards.
            if (hasSilderStartSeite)
            {
                startseitenBildCarousel.BindingContext = new List<fotoinfoItem>();

                startseitenBildCarousel.EnableAutoPlay = false;
                startseitenBildCarousel.ItemsSource = gmdConfig.StartseitenBilderList;
                startseitenBildCarousel.EnableAutoPlay = true;
            }
        }
        /// <summary>
        /// Builds the highlight area in grid row 1: a title above a horizontally snapping carousel
        /// that peeks at its neighbors by the left content spacing. It relies on alStartImage,
        /// lblTitle and gmdConfig, which LoadData sets before calling it.
        /// </summary>
        public void ShowSlider()
        {
            alCarousel = new TorreviaAbsolutelayout();
            AbsoluteLayout.SetLayoutBounds(alCarousel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alCarousel, AbsoluteLayoutFlags.SizeProportional);

            carousel = new CarouselView() { PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) };
            carousel.Position = 0;
            carousel.VerticalOptions = LayoutOptions.FillAndExpand;
            carousel.HorizontalOptions = LayoutOptions.FillAndExpand;
            carousel.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 0 };
            carousel.ItemsLayout.SnapPointsAlignment = SnapPointsAlignment.Center;
            carousel.ItemsLayout.SnapPointsType = SnapPointsType.Mandatory;
            if (Device.RuntimePlatform == "iOS")
            {
                // On iOS the carousel container is hidden from accessibility; the template puts
                // the image of each card in the tree instead.
                AutomationProperties.SetIsInAccessibleTree(carousel, false);
            }
            carousel.ItemTemplate = getHighLightTemplate();
            carousel.BindingContext = new highlightItem();
            // The carousel starts empty. LoadData assigns a placeholder and then the real items.
            carousel.ItemsSource = new List<highlightItem>();

            alCarousel.Children.Add(carousel);

            slTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 5 * LayoutSettings.reduzeFaktor, RowSpacing)
            };
            lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
            lblTitle.VerticalTextAlignment = TextAlignment.Center;
            lblTitle.HorizontalTextAlignment = TextAlignment.Center;
            lblTitle.TextColor = Color.White;
            lblTitle.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            // Uses the configured preview header, or a default text when it is blank, in upper
            // case.
            lblTitle.Text = (String.IsNullOrWhiteSpace(gmdConfig.PreviewHeader) ? AppResourceTexts.lblHighlightHeader : gmdConfig.PreviewHeader).ToUpper();
            lblTitle.AltText = lblTitle.Text + " " + AppResourceTexts.lblUeberschrift;
            // Caps the title font at 2.5% of the container height, for example 20 for a height of
            // 800.
            if (lblTitle.CustomFontSize > LayoutSettings.appContainerHeight * 0.025)
            {
                lblTitle.CustomFontSize = LayoutSettings.appContainerHeight * 0.025;
            }
            slTitle.Children.Add(lblTitle);

            slHeaderAndCarousel = new TorreviaStacklayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            slHeaderAndCarousel.Children.Add(slTitle);
            slHeaderAndCarousel.Children.Add(alCarousel);
            // Title and carousel go into row 1 and span both columns.
            alStartImage.Children.Add(slHeaderAndCarousel, 0, 1);
            Grid.SetColumnSpan(slHeaderAndCarousel, 2);
        }
        /// <summary>
        /// Template for each slideshow picture. The image is sized from the header converter when
        /// the item is created. A shimmer covers it until the image finishes loading. Pictures are
        /// dimmed to 0.5 when weather data is present, except in the two special run modes.
        /// </summary>
        protected DataTemplate getStartBildTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid itemRow = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width=GridLength.Star}
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition()
                    },
                    Padding = new Thickness(0, 0, 0, 0)
                };
                CachedImageFF imgStart = new CachedImageFF
                {
                    HeightRequest = isvc.PreferedHeight,
                    WidthRequest = isvc.PreferedWidth,
                    Aspect = Aspect.AspectFill,
                };
                if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
                {
                    imgStart.Aspect = Aspect.Fill;
                }
                AutomationProperties.SetIsInAccessibleTree(imgStart, false);
                imgStart.VerticalOptions = LayoutOptions.Start;
                AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);
                // The dimming depends on weather data loaded at the time the item is created.
                // Items created before the weather arrives use 0.0.
                AbsoluteLayout alDarkedImage = getDarkedImage(imgStart, (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN ? 0.0 : (wetterInfo != null && wetterInfo.Any() ? 0.5 : 0.0)));
                AbsoluteLayout.SetLayoutBounds(alDarkedImage, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(alDarkedImage, AbsoluteLayoutFlags.SizeProportional);

                Syncfusion.XForms.Shimmer.SfShimmer shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();
                Grid gridBackground = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width=GridLength.Star}
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition {Height=GridLength.Star},
                    }
                };
                BoxView boxview = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                boxview.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                gridBackground.Children.Add(boxview, 0, 0);
                shimmer.CustomView = gridBackground;
                shimmer.WidthRequest = imgStart.WidthRequest;
                shimmer.HeightRequest = imgStart.HeightRequest;
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);
                // Inserting at index 1 places the shimmer above the first child of the layer and
                // below any later children.
                alDarkedImage.Children.Insert(1, shimmer);

                // When the image has loaded, the shimmer is stopped and hidden on the main thread.
                imgStart.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };
                // The image URL comes from the item's Image property, resized through the header
                // converter.
                imgStart.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, isvc);
                itemRow.Children.Add(alDarkedImage, 0, 0);
                
                // On non-iOS platforms the whole slide is hidden from accessibility.
                if (Device.RuntimePlatform != "iOS")
                {
                    AutomationProperties.SetIsInAccessibleTree(itemRow, false);
                }
                return itemRow;
            });
        }
        /// <summary>
        /// Forwards a menu selection to subscribers of MenuItemClicked, if there are any.
        /// </summary>
        public void OnMenuItemClicked(MenuItemClickedEventArgs menuItemClickedEventArgs)
        {
            MenuItemClicked?.Invoke(this, menuItemClickedEventArgs);
        }
        /// <summary>
        /// Template for highlight cards: a rounded image sized from the carousel converter, a
        /// loading shimmer, and a bottom title bar on a translucent black strip. The bar is visible
        /// only when ShowTitleBar is true. Tapping a card passes its bound Item to DoSwitchContent.
        /// </summary>
        protected DataTemplate getHighLightTemplate()
        {
            return new DataTemplate(() =>
            {
                Grid itemRow = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width=GridLength.Star}
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition()
                    },
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 4, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 4, 0)
                };
                CachedImageFF imgStart = new CachedImageFF
                {
                    HeightRequest = isvcCarousel.PreferedHeight,
                    WidthRequest = isvcCarousel.PreferedWidth,
                    Aspect = Aspect.AspectFill,
                };
                AutomationProperties.SetIsInAccessibleTree(imgStart, false);
                imgStart.VerticalOptions = LayoutOptions.Start;
                AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);
                AbsoluteLayout alDarkedImage = getDarkedImage(imgStart);
                AbsoluteLayout.SetLayoutBounds(alDarkedImage, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(alDarkedImage, AbsoluteLayoutFlags.SizeProportional);

                AbsoluteLayout alLabel = new AbsoluteLayout
                {
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsVisible = false
                };

                BoxView boxBlack = new BoxView();
                boxBlack.Color = Color.Black;
                boxBlack.Opacity = 0.65;
                
                AbsoluteLayout.SetLayoutBounds(boxBlack, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(boxBlack, AbsoluteLayoutFlags.SizeProportional);

                // Only the lower corners of the strip are rounded, to match the card's rounded
                // bottom edge.
                TorreviaPancake pancake = new TorreviaPancake
                {
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor),
                    Padding = 0,
                    Content = boxBlack,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                AbsoluteLayout.SetLayoutBounds(pancake, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(pancake, AbsoluteLayoutFlags.SizeProportional);

                alLabel.Children.Add(pancake);
                StackLayout slLabel = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor)
                };
                TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
                lblTitle.Lines = 2;
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                lblTitle.VerticalTextAlignment = TextAlignment.Center;
                lblTitle.HorizontalTextAlignment = TextAlignment.Center;
                lblTitle.TextColor = Color.White;
                slLabel.Children.Add(lblTitle);

                AbsoluteLayout.SetLayoutBounds(slLabel, new Rectangle(0, 1, 1, 1));
                AbsoluteLayout.SetLayoutFlags(slLabel, AbsoluteLayoutFlags.SizeProportional);
                alLabel.Children.Add(slLabel);

                // The bar fills the card width and sits at the bottom. A height of -1 lets it size
                // itself, and HeightRequest sets it to 3.5 times the font size, enough for two
                // lines of title.
                AbsoluteLayout.SetLayoutBounds(alLabel, new Rectangle(0, 1, 1, -1));
                AbsoluteLayout.SetLayoutFlags(alLabel, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);
                alLabel.HeightRequest = lblTitle.CustomFontSize * 3.5;

                alDarkedImage.Children.Add(alLabel);
                alLabel.SetBinding(AbsoluteLayout.IsVisibleProperty, "ShowTitleBar");

                Syncfusion.XForms.Shimmer.SfShimmer shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();
                Grid gridBackground = new Grid
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width=GridLength.Star}
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition {Height=GridLength.Star},
                    }
                };
                BoxView boxview = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                boxview.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                gridBackground.Children.Add(boxview, 0, 0);
                shimmer.CustomView = gridBackground;
                shimmer.WidthRequest = imgStart.WidthRequest;
                shimmer.HeightRequest = imgStart.HeightRequest;
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);
                alDarkedImage.Children.Insert(1, shimmer);

                // After loading, the image is bound to the item and the shimmer is hidden.
                imgStart.AfterLoading += (object sender, EventArgs ev) =>
                {
                    imgStart.SetBinding(CachedImageFF.ItemProperty, "Item");
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };

                // The accessible name follows the title. Each time the bound text changes, the
                // name is set on the whole card outside iOS, and on the image on iOS.
                lblTitle.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs ev) =>
               {
                   if (ev.PropertyName == Label.TextProperty.PropertyName)
                   {
                       if (Device.RuntimePlatform != "iOS")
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

                lblTitle.SetBinding(Label.TextProperty, "Title");
                imgStart.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, isvcCarousel);

                TorreviaPancake pancakeItem = new TorreviaPancake
                {
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = alDarkedImage,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                itemRow.Children.Add(pancakeItem, 0, 0);
                TapGestureRecognizer tap = new TapGestureRecognizer();
                // The tap's CommandParameter carries the bound Item. DoSwitchContent reads it from
                // TappedEventArgs.Parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
                tap.Tapped += (sender, ev) =>
                {
                    DoSwitchContent(sender, ev);
                };
                itemRow.GestureRecognizers.Add(tap);
                if (Device.RuntimePlatform != "iOS")
                {
                    AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                }
                return itemRow;
            });
        }
        /// <summary>
        /// Builds the recent-use area in grid row 2. A null or empty list does nothing and leaves
        /// existing tiles in place. In kiosk landscape it builds a two-column tile grid followed by
        /// an action tile. Otherwise it builds a horizontal scroll of tiles above an action bar.
        /// </summary>
        public void BuildMostUsed(List<zentero.data.sql.menuItem> lastUsed)
        {
            if (lastUsed != null)
            {
                if (lastUsed.Any())
                {
                    this.lastUsed = lastUsed;
                    // An existing tile stack is cleared and reused, so repeated resizes do not add
                    // more stacks to the grid.
                    if (slTop != null)
                    {
                        slTop.Children.Clear();
                    }
                    else
                    {
                        slTop = new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            Padding = 0,
                            Spacing = 0
                        };
                        slTop.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        AbsoluteLayout.SetLayoutBounds(slTop, new Rectangle(0.0, 1, -1, -1));
                        AbsoluteLayout.SetLayoutFlags(slTop, AbsoluteLayoutFlags.PositionProportional);
                        alStartImage.Children.Add(slTop, 0, 2);
                        Grid.SetColumnSpan(slTop, 2);
                    }

                    // Sums the absolute heights of the header and highlight rows.
                    var heightRequestOfRow1 = alStartImage.RowDefinitions[0].Height.Value + alStartImage.RowDefinitions[1].Height.Value;
                    // The cast applies before the division, so integer division follows. Example:
                    // innerHeight 626 with rows 206 and 282 leaves 138, and 138 / 3 = 46.
                    origLastUsedHeight = (int)(innerHeight - heightRequestOfRow1) / 3;
                    if (LayoutSettings.isKioskLandscape)
                    {
                        origLastUsedHeight = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation);
                    }

                    slMainLastUsed = new StackLayout
                    {
                        Spacing = 0,
                        Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, LayoutSettings.isKioskLandscape ? 0 : RowSpacing)
                    };

                    // The tile area is two units high in kiosk landscape and three units
                    // otherwise.
                    slMainLastUsed.HeightRequest = origLastUsedHeight * (LayoutSettings.isKioskLandscape ? 2 : 3);

                    if (LayoutSettings.isKioskLandscape)
                    {
                        // Tiles fill the grid left to right, two per row, starting a new row each
                        // time the column index passes 1.
                        var maxWidth = LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0);
                        Grid gLastUsed = new Grid
                        {
                            RowSpacing = 1 * LayoutSettings.reduzeFaktor,
                            ColumnSpacing = 1,
                            RowDefinitions = new RowDefinitionCollection {
                                new RowDefinition {Height = origLastUsedHeight },
                                new RowDefinition {Height = origLastUsedHeight }
                            },
                            ColumnDefinitions = new ColumnDefinitionCollection
                            {
                                new ColumnDefinition {Width=new GridLength(0.5, GridUnitType.Star)},
                                new ColumnDefinition {Width=new GridLength(0.5, GridUnitType.Star)}
                            }
                        };

                        ImageSourceValueConverter isvcFaktoriert = new ImageSourceValueConverter();
                        isvcFaktoriert = new ImageSourceValueConverter
                        {
                            PreferedWidth = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2,
                            PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2
                        };

                        int i = 0;
                        int lastrow = 0;
                        List<zentero.data.sql.menuItem> lastUseds = new List<menuItem>();
                        menuItem amtstafelItem = null;
                        // On a kiosk with a municipality number, a notice-board item is moved to
                        // the end: the document variant is preferred, then the plain one. In that
                        // case at most two other items are shown. Without a notice-board item,
                        // every item is shown.
                        if (App.KioskGnr > 0)
                        {
                            amtstafelItem = lastUsed.FirstOrDefault(f => f.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellistdetaildocument);
                            if(amtstafelItem == null)
                            {
                                amtstafelItem = lastUsed.FirstOrDefault(f => f.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafellistdetail);
                            }
                            if (amtstafelItem !=null)
                            {
                                lastUseds.AddRange(lastUsed.Where(w => w.KachelGid != amtstafelItem.KachelGid).Take(2));
                            }
                            else
                            {
                                lastUseds.AddRange(lastUsed);
                            }
                        }
                        else
                        {
                            lastUseds.AddRange(lastUsed);
                        }
                        if (lastUseds.Any())
                        {
                            foreach (var item in lastUseds)
                            {
                                if (i > 1)
                                {
                                    i = 0;
                                    lastrow++;
                                }
                                // i is always 0 or 1 at this point, so i % 2 equals i.
                                AddLastUsed(gLastUsed, item, isvcFaktoriert, i % 2, lastrow, false);
                                i++;
                            }
                        }
                        if (App.KioskGnr > 0 && amtstafelItem != null)
                        {
                            if (i > 1)
                            {
                                i = 0;
                                lastrow++;
                            }
                            // The notice-board tile uses the action bar colors only when it lands
                            // in the second row.
                            AddLastUsed(gLastUsed, amtstafelItem, isvcFaktoriert, i, lastrow, lastrow == 1 ? true : false);
                            i++;
                        }
                        // Advances to the next row if the last one is full, so the action tile
                        // starts a new row.
                        if (i > 1)
                        {
                            i = 0;
                            lastrow++;
                        }
                        // Action tile placed after the recent-use tiles. Its content depends on
                        // the municipality and run mode: a not-available notice that opens the
                        // plusme view, a web link for the trade fair mode, or the area search.
                        StackLayout slAbout = new StackLayout
                        {
                            Spacing = 0,
                            Orientation = StackOrientation.Horizontal
                        };
                        slAbout.HeightRequest = origLastUsedHeight;
                        slAbout.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor);
                        slAbout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

                        AutomationProperties.SetIsInAccessibleTree(slAbout, true);
                        if (gmdConfig.HasApp == false)
                        {
                            AutomationProperties.SetName(slAbout, AppResourceTexts.lblNotavailableStartseite + " " + AppResourceTexts.lblSchaltfläche);
                            StackLayout slAboutText = new StackLayout
                            {
                                Spacing = 0,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            };
                            TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                            lblText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblText.LineBreakMode = LineBreakMode.TailTruncation;
                            lblText.Text = AppResourceTexts.lblNotavailableStartseite;
                            // Caps the font size at the tile height minus the padding, when that
                            // difference is positive.
                            if (slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor) > 0)
                            {
                                if (lblText.CustomFontSize > slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor))
                                {
                                    lblText.CustomFontSize = slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor);
                                }
                            }
                            AutomationProperties.SetIsInAccessibleTree(lblText, false);
                            slAboutText.Children.Add(lblText);

                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            tap.Tapped += (s, e) =>
                            {
                                OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.plusme, SourceItemData = new menuItem { KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.plusme, Text = AppResourceTexts.lblMehr } });
                            };

                            slAbout.GestureRecognizers.Add(tap);
                            slAbout.Children.Add(slAboutText);
                            AbsoluteLayout alIconAbout = new AbsoluteLayout();
                            FontAwesomeIconTextLabel lblAboutIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                            lblAboutIcon.CustomFontSize = isvcFaktoriert.PreferedHeight;
                            lblAboutIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblAboutIcon.Text = FontAwesome.FAExclamationCircle;
                            AbsoluteLayout.SetLayoutBounds(lblAboutIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(lblAboutIcon, AbsoluteLayoutFlags.PositionProportional);
                            alIconAbout.Children.Add(lblAboutIcon);
                            lblAboutIcon.AltText = null;
                            slAbout.Children.Add(alIconAbout);
                            gLastUsed.Children.Add(slAbout, i, lastrow);
                            // If the tile count is odd after adding, the action tile spans both
                            // columns. Example: two items and the action tile make 3 children, so
                            // it spans. With a notice-board tile it makes 4 and sits in column 1
                            // of row 1.
                            if ((gLastUsed.Children.Count % 2) == 1)
                            {
                                Grid.SetColumnSpan(slAbout, 2);
                            }
                        }
                        else if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
                        {
                            // Trade fair mode: the tile opens a fixed web address in the HTML link
                            // view.
                            AutomationProperties.SetName(slAbout, "Portal.example " + AppResourceTexts.lblSchaltfläche);
                            StackLayout slAboutText = new StackLayout
                            {
                                Spacing = 0,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            };
                            TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                            lblText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblText.LineBreakMode = LineBreakMode.TailTruncation;
                            lblText.Text = "Portal.example";
                            if (slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor) > 0)
                            {
                                if (lblText.CustomFontSize > slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor))
                                {
                                    lblText.CustomFontSize = slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor);
                                }
                            }
                            AutomationProperties.SetIsInAccessibleTree(lblText, false);
                            slAboutText.Children.Add(lblText);

                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            tap.Tapped += (s, e) =>
                            {
                                OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail, SourceItemData = new zentero.data.sql.htmlLinkItem() { Url = "https://portal.example" } });
                            };

                            slAbout.GestureRecognizers.Add(tap);
                            slAbout.Children.Add(slAboutText);
                            AbsoluteLayout alIconAbout = new AbsoluteLayout();
                            FontAwesomeIconTextLabel lblAboutIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                            lblAboutIcon.CustomFontSize = isvcFaktoriert.PreferedHeight;
                            lblAboutIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblAboutIcon.Text = FontAwesome.FAAngleRight;
                            lblAboutIcon.TranslationX = -3 * LayoutSettings.reduzeFaktor;
                            AbsoluteLayout.SetLayoutBounds(lblAboutIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(lblAboutIcon, AbsoluteLayoutFlags.PositionProportional);
                            alIconAbout.Children.Add(lblAboutIcon);
                            lblAboutIcon.AltText = null;
                            slAbout.Children.Add(alIconAbout);
                            gLastUsed.Children.Add(slAbout, i, lastrow);
                            if ((gLastUsed.Children.Count % 2) == 1)
                            {
                                Grid.SetColumnSpan(slAbout, 2);
                            }
                        }
                        else
                        {
                            // Default: tapping raises AreaItemClicked with the tap's sender and
                            // arguments.
                            AutomationProperties.SetName(slAbout, AppResourceTexts.lblUmkreissuche + " " + AppResourceTexts.lblSchaltfläche);
                            StackLayout slAboutText = new StackLayout
                            {
                                Spacing = 0,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.StartAndExpand
                            };
                            TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                            lblText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblText.LineBreakMode = LineBreakMode.TailTruncation;
                            lblText.Text = AppResourceTexts.lblUmkreissuche;
                            if (slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor) > 0)
                            {
                                if (lblText.CustomFontSize > slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor))
                                {
                                    lblText.CustomFontSize = slAbout.HeightRequest - (10 * LayoutSettings.reduzeFaktor);
                                }
                            }
                            AutomationProperties.SetIsInAccessibleTree(lblText, false);
                            slAboutText.Children.Add(lblText);

                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            tap.Tapped += (s, e) =>
                            {
                                AreaItemClicked.Invoke(s, e);
                            };

                            slAbout.GestureRecognizers.Add(tap);
                            slAbout.Children.Add(slAboutText);
                            AbsoluteLayout alIconAbout = new AbsoluteLayout();
                            FontAwesomeIconTextLabel lblAboutIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                            lblAboutIcon.CustomFontSize = isvcFaktoriert.PreferedHeight;
                            lblAboutIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblAboutIcon.Text = FontAwesome.FAMap;
                            AbsoluteLayout.SetLayoutBounds(lblAboutIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(lblAboutIcon, AbsoluteLayoutFlags.PositionProportional);
                            alIconAbout.Children.Add(lblAboutIcon);
                            lblAboutIcon.AltText = null;
                            slAbout.Children.Add(alIconAbout);
                            gLastUsed.Children.Add(slAbout, i, lastrow);
                            if ((gLastUsed.Children.Count % 2) == 1)
                            {
                                Grid.SetColumnSpan(slAbout, 2);
                            }
                        }
                        slMainLastUsed.Children.Add(gLastUsed);
                        slMainLastUsed.VerticalOptions = LayoutOptions.CenterAndExpand;
                        slTop.Children.Add(slMainLastUsed);
                    }
                    else
                    {
                        // Icon size is half of the tile height minus padding. Example:
                        // origLastUsedHeight 46 with reduzeFaktor 1 gives (46 − 10) / 2 = 18.
                        ImageSourceValueConverter isvcFaktoriert = new ImageSourceValueConverter();
                        isvcFaktoriert = new ImageSourceValueConverter
                        {
                            PreferedWidth = (int)(origLastUsedHeight - (10 * LayoutSettings.reduzeFaktor)) / 2,
                            PreferedHeight = (int)(origLastUsedHeight - (10 * LayoutSettings.reduzeFaktor)) / 2
                        };
                        ScrollView svLastUsed = new ScrollView
                        {
                            Orientation = ScrollOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };
                        slMainLastUsed.Padding = 0;
                        slMainLastUsed.Children.Add(svLastUsed);
                        StackLayout slLastUsed = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            HeightRequest = slMainLastUsed.HeightRequest,
                            Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, RowSpacing)
                        };
                        svLastUsed.Content = slLastUsed;
                        foreach (zentero.data.sql.menuItem item in lastUsed)
                        {
                            // Each tile is one third of the container width after padding and the
                            // gaps between tiles. Example: width 360, side padding 20 each,
                            // default spacing 6 and reduzeFaktor 1 give (360 − 40 − 12 − 1) / 3 ≈
                            // 102. Further tiles are reached by scrolling.
                            StackLayout slLastUsedItem = new StackLayout
                            {
                                Spacing = 0,
                                WidthRequest = (LayoutSettings.appContainerWidthCurrentWithFaktor - slLastUsed.Padding.Left - slLastUsed.Padding.Right - (2 * slLastUsed.Spacing) - (1 * LayoutSettings.reduzeFaktor)) / 3
                            };
                            slLastUsedItem.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                            AutomationProperties.SetIsInAccessibleTree(slLastUsedItem, true);
                            AutomationProperties.SetName(slLastUsedItem, item.Text + " " + AppResourceTexts.lblSchaltfläche);

                            slLastUsedItem.HeightRequest = slMainLastUsed.HeightRequest;
                            slLastUsedItem.VerticalOptions = LayoutOptions.FillAndExpand;
                            slLastUsedItem.HorizontalOptions = LayoutOptions.FillAndExpand;

                            StackLayout slLastUsedDetail = new StackLayout
                            {
                                Spacing = slMainLastUsed.HeightRequest * 0.05,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            };
                            TextLabel lblLastUsed = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                            lblLastUsed.Padding = new Thickness(2 * LayoutSettings.reduzeFaktor, 0, 2 * LayoutSettings.reduzeFaktor, 0);
                            lblLastUsed.LineBreakMode = LineBreakMode.TailTruncation;
                            // Scroll tiles use 75% of the standard label font size.
                            lblLastUsed.CustomFontSize = lblLastUsed.CustomFontSize * (0.75);
                            lblLastUsed.Text = item.Text;
                            lblLastUsed.HorizontalTextAlignment = TextAlignment.Center;
                            AutomationProperties.SetIsInAccessibleTree(lblLastUsed, false);
                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            // The tap passes the item's tile id, group order and function, so the
                            // host can open that menu entry.
                            tap.Tapped += (sender, e) =>
                            {
                                MenuItemClicked.Invoke(sender, new MenuItemClickedEventArgs { MenuGuid = item.KachelGid, MenuGroupReihung = item.GruppeReihung, KachelFunktion = item.KachelFunktion });
                            };
                            slLastUsedItem.GestureRecognizers.Add(tap);
                            AbsoluteLayout alIcon = new AbsoluteLayout();
                            // The icon is one third of the tile height. The image or the font
                            // glyph is shown depending on the item's flags.
                            CachedImageFF imgIcon = new CachedImageFF
                            {
                                HeightRequest = slMainLastUsed.HeightRequest / 3,
                                WidthRequest = slMainLastUsed.HeightRequest / 3,
                                BackgroundColor = gmdConfig.GetBackgroundColor,
                                Aspect = Aspect.Fill
                            };
                            if (item.Image != null)
                            {
                                imgIcon.UrlSource = item.getResizedImageUrl(item.Image, (int)(slMainLastUsed.HeightRequest / 3), (int)(slMainLastUsed.HeightRequest / 3), true, true);
                            }
                            imgIcon.IsVisible = item.HasIconImage;
                            AbsoluteLayout.SetLayoutBounds(imgIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(imgIcon, AbsoluteLayoutFlags.PositionProportional);
                            alIcon.Children.Add(imgIcon);
                            FontAwesomeIconTextLabel lblFontAwesome = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                            lblFontAwesome.CustomFontSize = slMainLastUsed.HeightRequest / 3;
                            lblFontAwesome.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                            lblFontAwesome.Text = item.FontChar;
                            lblFontAwesome.IsVisible = item.HasFontAwesomeIcon;
                            AbsoluteLayout.SetLayoutBounds(lblFontAwesome, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            AbsoluteLayout.SetLayoutFlags(lblFontAwesome, AbsoluteLayoutFlags.PositionProportional);
                            alIcon.Children.Add(lblFontAwesome);
                            lblFontAwesome.AltText = null;
                            imgIcon.AltText = null;
                            alIcon.VerticalOptions = LayoutOptions.Center;
                            slLastUsedDetail.Children.Add(alIcon);
                            slLastUsedDetail.Children.Add(lblLastUsed);
                            slLastUsedItem.Children.Add(slLastUsedDetail);
                            TorreviaPancake pancake = new TorreviaPancake
                            {
                                Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                                CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                                Padding = 0,
                                Content = slLastUsedItem,
                                HasShadow = false,
                                IsClippedToBounds = true
                            };
                            slLastUsed.Children.Add(pancake);
                        }
                        slMainLastUsed.Children.Add(svLastUsed);
                        slMainLastUsed.VerticalOptions = LayoutOptions.CenterAndExpand;
                        slTop.Children.Add(slMainLastUsed);
                        // Bar below the scroll tiles, one bar high, with rounded top corners. It
                        // is colored by the world or the action bar theme. It shows the
                        // not-available notice or the area search, and is left out in the trade
                        // fair mode.
                        slMore = new StackLayout
                        {
                            Spacing = 0
                        };
                        if (Tools.eWorlds != Tools.Worlds.Default)
                        {
                            slMore.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWeltMainColor"));
                        }
                        else
                        {
                            slMore.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
                        }
                        slMore.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation);
                        slMore.HorizontalOptions = LayoutOptions.FillAndExpand;
                        slMore.VerticalOptions = LayoutOptions.EndAndExpand;
                        Grid gMore = new Grid
                        {
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                            RowDefinitions =
                        {
                            new RowDefinition { Height = GridLength.Star }
                        },
                            ColumnDefinitions = {
                        new ColumnDefinition {Width = GridLength.Star},
                        new ColumnDefinition {Width = GridLength.Auto},
                    },
                            Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, 0),
                            VerticalOptions = LayoutOptions.CenterAndExpand
                        };

                        if (gmdConfig.HasApp == false)
                        {
                            TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                            lblText.LineBreakMode = LineBreakMode.TailTruncation;
                            lblText.VerticalTextAlignment = TextAlignment.Center;
                            lblText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            lblText.Text = AppResourceTexts.lblNotavailableStartseite;
                            gMore.Children.Add(lblText, 0, 0);

                            FontAwesomeIconTextLabel lblIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                            lblIcon.Text = FontAwesome.FAExclamationCircle;
                            lblIcon.VerticalTextAlignment = TextAlignment.Center;
                            lblIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2;
                            lblIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));

                            AutomationProperties.SetIsInAccessibleTree(lblText, false);
                            AutomationProperties.SetIsInAccessibleTree(lblIcon, false);
                            AutomationProperties.SetIsInAccessibleTree(gMore, true);
                            AutomationProperties.SetName(gMore, lblText.Text + " " + AppResourceTexts.lblSchaltfläche);

                            gMore.Children.Add(lblIcon, 1, 0);
                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            tap.Tapped += (s, e) =>
                            {
                                OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.plusme, SourceItemData = new menuItem { KachelFunktion = Gem2GoHttpConnection.Gem2GoFunktion.plusme, Text = AppResourceTexts.lblMehr } });
                            };
                            slMore.GestureRecognizers.Add(tap);
                        }
                        else
                        {
                            TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                            lblText.LineBreakMode = LineBreakMode.TailTruncation;
                            lblText.VerticalTextAlignment = TextAlignment.Center;
                            lblText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                            gMore.Children.Add(lblText, 0, 0);

                            FontAwesomeIconTextLabel lblIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
                            lblIcon.VerticalTextAlignment = TextAlignment.Center;
                            lblIcon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) / 2;
                            lblIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));

                            AutomationProperties.SetIsInAccessibleTree(lblText, false);
                            AutomationProperties.SetIsInAccessibleTree(lblIcon, false);
                            AutomationProperties.SetIsInAccessibleTree(gMore, true);
                            gMore.Children.Add(lblIcon, 1, 0);

                            lblText.Text = AppResourceTexts.lblUmkreissuche;
                            lblIcon.Text = FontAwesome.FAMap;
                            AutomationProperties.SetName(gMore, lblText.Text + " " + AppResourceTexts.lblSchaltfläche);

                            TapGestureRecognizer tap = new TapGestureRecognizer();
                            tap.Tapped += (s, e) =>
                            {
                                AreaItemClicked.Invoke(s, e);
                            };
                            slMore.GestureRecognizers.Add(tap);
                        }

                        slMore.Children.Add(gMore);
                        TorreviaPancake pancakeMore = new TorreviaPancake
                        {
                            Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                            CornerRadius = new CornerRadius(Convert.ToSingle(10 * LayoutSettings.reduzeFaktor), Convert.ToSingle(10 * LayoutSettings.reduzeFaktor), 0, 0),
                            Padding = 0,
                            Content = slMore,
                            HasShadow = false,
                            IsClippedToBounds = true
                        };
                        if (App.ApplicationRunAs != App.AppRunAs.Kommunalmesse)
                        {
                            slTop.Children.Add(pancakeMore);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds one kiosk tile at the given column and row: text on the left and the image or font
        /// icon on the right, both sized by the given converter. Tapping it raises MenuItemClicked.
        /// When red is true, the background, text and icon switch to the action bar colors.
        /// </summary>
        private void AddLastUsed(Grid gLastUsed, zentero.data.sql.menuItem item, ImageSourceValueConverter isvcFaktoriert, int col, int row, bool red = false)
        {
            StackLayout slLastUsed = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            slLastUsed.HeightRequest = origLastUsedHeight;
            slLastUsed.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor,
                                                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor);
            if (red == false)
            {
                slLastUsed.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
            }
            else
            {
                slLastUsed.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
            }
            AutomationProperties.SetIsInAccessibleTree(slLastUsed, true);
            AutomationProperties.SetName(slLastUsed, item.Text + " " + AppResourceTexts.lblSchaltfläche);

            StackLayout slLastUsedText = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            TextLabel lblLastUsed = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            if (red)
            {
                lblLastUsed.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            }
            lblLastUsed.LineBreakMode = LineBreakMode.TailTruncation;
            lblLastUsed.Text = item.Text;
            // Caps the font size at the tile height minus the vertical padding, when that
            // difference is positive.
            if (slLastUsed.HeightRequest - (10 * LayoutSettings.reduzeFaktor) > 0)
            {
                if (lblLastUsed.CustomFontSize > slLastUsed.HeightRequest - (10 * LayoutSettings.reduzeFaktor))
                {
                    lblLastUsed.CustomFontSize = slLastUsed.HeightRequest - (10 * LayoutSettings.reduzeFaktor);
                }
            }
            AutomationProperties.SetIsInAccessibleTree(lblLastUsed, false);
            slLastUsedText.Children.Add(lblLastUsed);

            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                MenuItemClicked.Invoke(sender, new MenuItemClickedEventArgs { MenuGuid = item.KachelGid, MenuGroupReihung = item.GruppeReihung, KachelFunktion = item.KachelFunktion });
            };

            slLastUsed.GestureRecognizers.Add(tap);
            AbsoluteLayout alIcon = new AbsoluteLayout();
            slLastUsed.Children.Add(slLastUsedText);
            CachedImageFF imgIcon = new CachedImageFF
            {
                WidthRequest = isvcFaktoriert.PreferedWidth,
                HeightRequest = isvcFaktoriert.PreferedHeight,
                BackgroundColor = gmdConfig.GetBackgroundColor,
                Aspect = Aspect.Fill
            };
            if (item.Image != null)
            {
                imgIcon.UrlSource = item.getResizedImageUrl(item.Image, isvcFaktoriert.PreferedWidth, isvcFaktoriert.PreferedHeight, true, true);
            }
            imgIcon.IsVisible = item.HasIconImage;
            AbsoluteLayout.SetLayoutBounds(imgIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgIcon, AbsoluteLayoutFlags.PositionProportional);
            alIcon.Children.Add(imgIcon);
            FontAwesomeIconTextLabel lblFontAwesome = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
            lblFontAwesome.CustomFontSize = isvcFaktoriert.PreferedHeight;
            if (red == false)
            {
                lblFontAwesome.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            }
            else
            {
                lblFontAwesome.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
            }
            lblFontAwesome.Text = item.FontChar;
            lblFontAwesome.IsVisible = item.HasFontAwesomeIcon;
            AbsoluteLayout.SetLayoutBounds(lblFontAwesome, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(lblFontAwesome, AbsoluteLayoutFlags.PositionProportional);
            alIcon.Children.Add(lblFontAwesome);
            lblFontAwesome.AltText = null;
            imgIcon.AltText = null;
            slLastUsed.Children.Add(alIcon);
            gLastUsed.Children.Add(slLastUsed, col, row);
        }
        /// <summary>
        /// Stops the slideshow by turning off autoplay and clearing its source. It does not touch
        /// the highlights carousel or downloads still running.
        /// </summary>
        public void StopTasks()
        {
            if (startseitenBildCarousel != null)
            {
                startseitenBildCarousel.EnableAutoPlay = false;
                startseitenBildCarousel.ItemsSource = new List<fotoinfoItem>();
            }
        }
        /// <summary>
        /// Map data for the map button: one pin at the municipality's coordinates, titled with its
        /// configured name. It needs gmdConfig set by LoadData.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData viewData = new mapViewData();
            viewData.Pins = new List<mapViewDataPin>();
            viewData.Pins.Add(new mapViewDataPin { PinTitle = gmdConfig.Title, Latitude = gmdConfig.Latitude, Longitude = gmdConfig.Longitude });
            return viewData;
        }
    }
}
