/*
 * Builds the start page of the bonus area and keeps its sizes in step with the screen. LoadData
 * takes the connection, town configuration and menu lists, works out the row heights from the
 * container size, the bar heights and the bottom safe area, and builds a root layout holding a
 * scroll view around a two-column, three-row grid whose first row holds a header label and a top
 * carousel. The tap recognizer made in the constructor and DoSwitchContent turn taps into
 * scrolling or content-switch requests. OnSizeAllocated reacts to width changes by reapplying the
 * grid sizes and the image converter sizes, then reassigning the carousel item sources. LoadData
 * must run first, since the resize code only touches the grid once it exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;

using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Gem2Go.Contracts.Views;
using Gem2Go.Contracts.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Net.Http;
using System.IO;

namespace Gem2Go.views
{
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {
        public event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;
        public event EventHandler AreaItemClicked;

        /// <summary>
        /// Height left for the grid rows after bars, row spacing and the bottom safe area are taken
        /// off; set in LoadData and again on non-iOS resizes.
        /// </summary>
        private double innerHeight;

        private zentero.data.sql.gemeindeKonfig gmdConfig;

        /// <summary>
        /// Starts as an empty list, so when LoadData gets a null list the slider stays off on a
        /// first call.
        /// </summary>
        private List<zentero.data.sql.menuItem> instanceMenuItems = new List<zentero.data.sql.menuItem>();
        private List<zentero.data.sql.menuItem> lastUsed;

        private List<zentero.data.sql.highlightItem> highlightItems;
        private List<zentero.data.sql.highlightItem> highlightItemsTop;

        private zentero.data.Gem2GoHttpConnection connection;
        private TapGestureRecognizer gestureRecognizer;
        private StackLayout slWappenTitle;
        private TorreviaAbsolutelayout alRootLayout;
        private Grid alStartImage;
        private StackLayout slStartAndNews;
        /// <summary>
        /// Last width handled by OnSizeAllocated, starting at the container width, so a first
        /// allocation with that same width triggers no resize work.
        /// </summary>
        private double curWidth = LayoutSettings.appContainerWidth;

        /// <summary>
        /// The star-sized third row, which takes whatever height the first two fixed rows leave.
        /// </summary>
        private RowDefinition thirdRow;
        private StackLayout slTop;
        private CarouselView carouselTop;
        private CarouselView carousel;
        private TorreviaAbsolutelayout alCarousel;
        private ImageSourceValueConverter isvc;
        private ImageSourceValueConverter isvcCarousel;
        private bool showSlider;

        private StackLayout alCarouselBonusIntro;
        private StackLayout slMainLastUsed;
        private StackLayout slMore;
        private StackLayout slTitle;
        private TextLabel lblTitle;
        private double origLastUsedHeight;
        private TorreviaStacklayout slHeaderAndCarousel;
        private double RowSpacing;
        /// <summary>
        /// Intro image file names, narrowed in LoadData to those that
        /// Tools.isFileInLocalFileSoftware finds locally.
        /// </summary>
        private string[] _introImagesBonusWelt = new string[] {
            "intro_bonuswelt_1.png",
            "intro_bonuswelt_2.png",
            "intro_bonuswelt_3.png",
            "intro_bonuswelt_4.png",
            "intro_bonuswelt_5.png",
            "intro_bonuswelt_6.png",
            "intro_bonuswelt_7.png",
            "intro_bonuswelt_8.png"
        };
        /// <summary>
        /// Read once per LoadData from the stored setting and then cleared there, so the intro
        /// overlay is only added on a call that reads true.
        /// </summary>
        private bool showBonusweltOverlay = false;
        private bool invoked;
        private AbsoluteLayout alRootBonusIntro;
        private CarouselView carouselBonusIntro;
        private IndicatorView i;
        private List<zentero.data.sql.localImageItem> imageSources;
        private List<zentero.data.json.jsonWetterInfo> wetterInfo;

        public BonusweltStartView()
        {
            // One recognizer serves several views, so the handler branches on the type of the
            // tapped sender.
            gestureRecognizer = new TapGestureRecognizer
            {
            };

            gestureRecognizer.Tapped += (sender, e) => {
                if (sender is TaggedImage)
                {
                    // A TaggedImage whose Tag is true scrolls the second child of the scroll
                    // content to the centre, animated; a false Tag requests the menu view instead.
                    if ((Boolean)((TaggedImage)sender).Tag) {
                        ((ScrollView)Content).ScrollToAsync(((StackLayout)((ScrollView)Content).Content).Children[1], ScrollToPosition.Center, true);
                    }
                    else
                    {
                        OnSwitchContent(sender, new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.MenuView
                        });
                    }
                } else if ( sender is AbsoluteLayout)
                {
                    ((ScrollView)Content).ScrollToAsync(((StackLayout)((ScrollView)Content).Content).Children[1], ScrollToPosition.Center, true);
                }
            };
            // Puts the map and search buttons in the top bar for this page.
            OnBarButtons(MainPage.BarButtons.ButtonMap | MainPage.BarButtons.ButtonSearch, false);
        }

        /// <summary>
        /// Handles taps whose parameter is a highlight item and raises the matching content-switch
        /// request; other event types are ignored.
        /// </summary>
        protected void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs)
            {
                // The tap parameter has to be a highlightItem, because the cast throws for any
                // other type.
                zentero.data.sql.highlightItem tappedItem = (zentero.data.sql.highlightItem)((TappedEventArgs)e).Parameter;

                // Items with an onrAsInt of zero or less are left without any action.
                if (tappedItem.onrAsInt > 0)
                {
                    // Document tiles open as a file with the URL, size, label and extension of the
                    // item; all other functions open the generic view for the item's function.
                    if (tappedItem.KachelFunktion == zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.Document)
                    {
                        //Document Handling
                        OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs
                        {
                            TypeOfAction = MasterDetailView.ActionType.File,
                            ActionValue = new MasterDetailView.FileData
                            {
                                FileUrl = tappedItem.Datei,
                                FileSize = tappedItem.DateiSize,
                                FileBez = tappedItem.DateiBez,
                                FileExtension = tappedItem.DateiExtension,
                                Item = tappedItem
                            }
                        });
                    }
                    else
                    {
                        OnSwitchContent(sender, new LoadContentEventArgs
                        {
                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                            TargetFunktion = tappedItem.KachelFunktion,
                            SourceItemData = tappedItem
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds the whole view tree and assigns it to Content at the end; it can be called again,
        /// and a previous slTop is cleared first.
        /// </summary>
        public void LoadData(zentero.data.Gem2GoHttpConnection connection, zentero.data.sql.gemeindeKonfig gmdConfig, List<zentero.data.sql.menuItem> instanceMenuItems, List<zentero.data.sql.menuItem> lastUsed, bool ShowEntdecken)
        {
            // Row spacing is 1% of the container height, for example 8 for a height of 800.
            RowSpacing = LayoutSettings.appContainerHeight * 0.01;
            this.connection = connection;
            this.gmdConfig = gmdConfig;
            if (instanceMenuItems != null)
            {
                // Drops tiles of the tileAktuel kind and keeps at most the first three of the
                // rest; showSlider below depends on whether any remain.
                this.instanceMenuItems = instanceMenuItems.Where(x => x.Kachel_Art != zentero.data.SqlDatabase.tileAktuel).Take(3).ToList();

                // When no setting is stored, the default is true if no user is logged in (UserOnr
                // of zero or less) or the user status is not a guest visit; the stored value then
                // drops to false right away.
                showBonusweltOverlay = zentero.data.SqlDatabase.getSetting<bool>(0, zentero.data.sql.userSetting.SettingType.showBonusweltOverlay, connection.UserOnr<=0 || connection.BonusweltUserStatus != zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.IsGuestsVisit);
                zentero.data.SqlDatabase.setSetting<bool>(0, zentero.data.sql.userSetting.SettingType.showBonusweltOverlay, false);
            }

            this.lastUsed = lastUsed;

            showSlider = this.instanceMenuItems.Any();

            if (slTop != null)
            {
                slTop.Children.Clear();
                slTop = null;
            }
            // The row heights below use this label's font size; the label shown in the header is a
            // separate instance made further down.
            this.lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);

            double maxWidth = LayoutSettings.appContainerWidthCurrentWithFaktor;
            // Android uses the current height with factor, other platforms the plain container
            // height; three bar heights and two row spacings come off, or three spacings when the
            // slider shows. For example 800 − 3·50 − 3·8 = 626, and the next line takes off
            // 0.72·50 = 36, leaving 590.
            innerHeight = (Device.RuntimePlatform == Device.Android ? LayoutSettings.appContainerHeightCurrentWithFaktor : LayoutSettings.appContainerHeight) - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 3 - (showSlider ? 3 * RowSpacing : 2 * RowSpacing);
            innerHeight -= LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72;
            // Both branches take off the same amount, so any platform with a bottom safe inset
            // loses reduzeFaktor times that inset.
            if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
            {
                innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
            }
            else if (Tools.safeArea.Bottom > 0)
            {
                innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
            }
            // The first row gets 36% of the inner height when the town has an app and the slider
            // shows, otherwise 66%; the header font size and one row spacing are added. For
            // example 590·0.36 = 212, plus 20 and 8 gives 240.
            int newHeight = (int)(innerHeight * ((this.gmdConfig.HasApp && showSlider) ? 0.36 : 0.66));
            newHeight = (int)(newHeight + this.lblTitle.CustomFontSize + RowSpacing);

            // Two columns of equal width, each half of maxWidth, and a first row of the computed
            // height.
            alStartImage = new Grid
            {
                RowSpacing =RowSpacing,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(maxWidth * 0.5) },
                    new ColumnDefinition { Width = new GridLength(maxWidth * 0.5)},
                },
                RowDefinitions = {
                new RowDefinition { Height = new GridLength(newHeight) }
                }
            };

            // The second row is 36% of the inner height plus the font size when both conditions
            // hold; otherwise it is added with zero height so that the grid always has three rows
            // and the resize code can index rows 1 and 2.
            if (gmdConfig.HasApp && showSlider)
            {
                int newHeight2 = (int)(innerHeight * 0.36);
                newHeight2 = (int)(newHeight2 + this.lblTitle.CustomFontSize);
                alStartImage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(newHeight2) });
            }
            else
            {
                alStartImage.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Absolute)});
            }
            thirdRow = new RowDefinition { Height = GridLength.Star};
            alStartImage.RowDefinitions.Add(thirdRow);

            // isvc is sized to the first row and isvcCarousel to the 36% share of the inner
            // height; OnSizeAllocated updates both when the width changes.
            isvc = new ImageSourceValueConverter
            {
                PreferedWidth = (int)maxWidth,
                PreferedHeight = newHeight,
                UseCentering = true
            };
            isvcCarousel = new ImageSourceValueConverter
            {
                PreferedWidth = (int)maxWidth,
                PreferedHeight = (int)(innerHeight * 0.36),
                UseCentering = true
            };

            // Must run before the next lines, which place carouselTop into its own layout.
            InitTopSlider();

            TorreviaAbsolutelayout alCarouselTop = new TorreviaAbsolutelayout();
            // The top carousel wrapper fills its parent by size-proportional bounds of 1 by 1.
            AbsoluteLayout.SetLayoutBounds(alCarouselTop, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alCarouselTop, AbsoluteLayoutFlags.SizeProportional);
            alCarouselTop.Children.Add(carouselTop);

                   StackLayout slTitle = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, RowSpacing, 5 * LayoutSettings.reduzeFaktor, RowSpacing),
                    };


            TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);

            lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
            lblTitle.VerticalTextAlignment = TextAlignment.Center;
            lblTitle.HorizontalTextAlignment = TextAlignment.Center;
            lblTitle.TextColor = Color.White;

            lblTitle.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
            lblTitle.Text = AppResourceTexts.lblHighlightHeader.ToUpper();
            // Caps the header font at 2.5% of the container height, for example 20 for a height of
            // 800.
            if (lblTitle.CustomFontSize > LayoutSettings.appContainerHeight * 0.025)
                lblTitle.CustomFontSize = LayoutSettings.appContainerHeight * 0.025;

            slTitle.Children.Add(lblTitle);

            TorreviaStacklayout slHeaderAndCarousel = new TorreviaStacklayout
            {
                Spacing=0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            // The header label sits above the top carousel with no gap between them.
            slHeaderAndCarousel.Children.Add(slTitle);
            slHeaderAndCarousel.Children.Add(alCarouselTop);

            // The header and carousel stack takes row 0 and spans both columns.
            alStartImage.Children.Add(slHeaderAndCarousel, 0, 0);
            Grid.SetColumnSpan(slHeaderAndCarousel, 2);

            // Loads the top slider data only after the carousel is in the layout, using the same
            // maxWidth as the grid columns.
            LoadTopSliderData(maxWidth);

            slWappenTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = LayoutSettings.reduzeFaktor * 6
            };


            // This stack starts hidden and out of the accessibility tree, and its children are
            // cleared at the end of LoadData.
            StackLayout slStartAndNews = new StackLayout
            {
                Spacing = 0,
                Orientation=StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible=false,
            };
            AutomationProperties.SetIsInAccessibleTree(slStartAndNews, false);

            var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStart);
            slWappenTitle.Children.Add(slStartAndNews);

            AbsoluteLayout.SetLayoutBounds(slWappenTitle, new Rectangle(0, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slWappenTitle, AbsoluteLayoutFlags.SizeProportional);

            // The root absolute layout holds a stack that fills it fully, and that stack holds the
            // scroll view around the grid.
            alRootLayout = new TorreviaAbsolutelayout();

            TorreviaStacklayout rsl = new TorreviaStacklayout
            {
                Spacing = 0,
            };
            ScrollView scrollView = new ScrollView { Content = alStartImage,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            AbsoluteLayout.SetLayoutBounds(rsl, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(rsl, AbsoluteLayoutFlags.All);
            alRootLayout.Children.Add(rsl);
            rsl.Children.Add(scrollView);

            // Only with a slider do the highlights load, queued on the main thread with the
            // returned task discarded, while a background task narrows the intro image list.
            if (showSlider)
            {
                ShowSlider();
                Device.BeginInvokeOnMainThread(() =>
                {
                 _ = LoadHighlights();
                });

                Task.Factory.StartNew(async () =>
                {
                    _introImagesBonusWelt = _introImagesBonusWelt.Where(x => Tools.isFileInLocalFileSoftware(x, true)).ToArray();
                });

            }
            // The most-used section is built whether or not the slider shows.
            BuildMostUsed(lastUsed);
            // The intro carousel is added only when the setting read above was true.
            if (showBonusweltOverlay)
            {
                AddCarouselBonusIntro();
            }

            // Content is set after the whole tree has been built.
            Content = alRootLayout;
            slStartAndNews.Children.Clear();
            IsClippedToBounds = true;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x,y,width,height);

        }
        /// <summary>
        /// Only a positive width that differs from curWidth causes work, so changes in height alone
        /// are ignored.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                base.OnSizeAllocated(width, height);
        
                // On iOS only the column widths and the preferred image width are updated; the row
                // heights keep the values from LoadData.
                if (width > 0 && width != curWidth)
                {
                    curWidth = width;
                    if (alStartImage != null)
                    {
                        double newWidth = LayoutSettings.appContainerWidthCurrentWithFaktor;
                        alStartImage.ColumnDefinitions[0].Width = newWidth * 0.5;
                        alStartImage.ColumnDefinitions[1].Width = newWidth * 0.5;

                    }

                    if (isvc != null)
                    {
                        isvc.PreferedWidth = (int)LayoutSettings.appContainerWidthCurrentWithFaktor;
                    };
                    BuildMostUsed(lastUsed);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Setting an empty list and then the real one again makes the carousels
                        // rebuild their items at the new size; the lower carousel is only
                        // refreshed when it exists and has highlights.
                        if (alCarousel != null && carousel.ItemsSource != null && highlightItems != null && highlightItems.Count > 0)
                        {
                            carousel.ItemsSource = new List<zentero.data.sql.highlightItem>();
                            carousel.ItemsSource = highlightItems;
                        }

                        if (carouselTop != null)
                        {
                            carouselTop.ItemsSource = new List<zentero.data.sql.highlightItem>();
                            carouselTop.ItemsSource = highlightItemsTop;
                        }

                    });
                }
            }
            else
            {
                base.OnSizeAllocated(width, height);

                // On other platforms the row heights are computed again with the same formula as
                // in LoadData, so the first two rows follow the new container size.
                if (width > 0 && width != curWidth)
                {
                    curWidth = width;
                    if (alStartImage != null)
                    {
                        RowSpacing = LayoutSettings.appContainerHeight * 0.01;
                        double newWidth = LayoutSettings.appContainerWidthCurrentWithFaktor;
                        innerHeight = (Device.RuntimePlatform == Device.Android ? LayoutSettings.appContainerHeightCurrentWithFaktor : LayoutSettings.appContainerHeight) - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 3 - (showSlider ? 3 * RowSpacing : 2 * RowSpacing);
                        innerHeight -= LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72;
                        if (Device.RuntimePlatform == Device.iOS && Tools.safeArea.Bottom > 0)
                        {
                            innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
                        }
                        else if (Tools.safeArea.Bottom > 0)
                        {
                            innerHeight -= LayoutSettings.reduzeFaktor * Tools.safeArea.Bottom;
                        }
                        int newHeight = (int)(innerHeight * ((this.gmdConfig.HasApp && showSlider) ? 0.36 : 0.66));
                        // Uses the lblTitle field, the same label LoadData used for its first row
                        // height.
                        newHeight = (int)(newHeight + lblTitle.CustomFontSize + RowSpacing);

                        alStartImage.RowSpacing = RowSpacing;
                        alStartImage.RowDefinitions[0].Height = newHeight;
                        alStartImage.ColumnDefinitions[0].Width = newWidth * 0.5;
                        alStartImage.ColumnDefinitions[1].Width = newWidth * 0.5;

                        if (gmdConfig.HasApp && showSlider)
                        {
                            int newHeight2 = (int)(innerHeight * 0.36);
                            newHeight2 = (int)(newHeight2 + lblTitle.CustomFontSize);
                            alStartImage.RowDefinitions[1].Height = newHeight2;

                        }
                        else
                        {
                            // Row 1 stays at zero height when there is no slider or the town has
                            // no app, as in LoadData.
                            alStartImage.RowDefinitions[1].Height = 0;
                        }


                        alStartImage.RowDefinitions[2].Height = GridLength.Star;
                        if (isvc != null)
                        {
                            isvc.PreferedWidth = (int)newWidth;
                            isvc.PreferedHeight = newHeight;
                        };

                        if (isvcCarousel != null)
                        {
                            isvcCarousel.PreferedWidth = (int)newWidth;
                            isvcCarousel.PreferedHeight = (int)(innerHeight * 0.36);

                        };

                        BuildMostUsed(lastUsed);
                        // The carousel is removed and added back to its wrapper with full-size
                        // proportional bounds, so it is laid out again at the new width.
                        if (alCarousel != null)
                        {
                            alCarousel.Children.Clear();

                            AbsoluteLayout.SetLayoutBounds(alCarousel, new Rectangle(0, 0, 1, 1));
                            AbsoluteLayout.SetLayoutFlags(alCarousel, AbsoluteLayoutFlags.SizeProportional);
                            alCarousel.Children.Add(carousel);

                        }
                    }

                    // Queued on the main thread so the carousels refresh after the layout changes
                    // above have been applied.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (alCarousel != null && carousel.ItemsSource != null && highlightItems != null && highlightItems.Count > 0)
                        {
                            carousel.ItemsSource = new List<zentero.data.sql.highlightItem>();
                            carousel.ItemsSource = highlightItems;
                        }

                        if (carouselTop != null)
                        {
                            carouselTop.ItemsSource = new List<zentero.data.sql.highlightItem>();
                            carouselTop.ItemsSource = highlightItemsTop;
                        }

                    });

                }
            }

        }
    }
}
