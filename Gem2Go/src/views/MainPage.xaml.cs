/*
 * Builds the whole main screen in code and keeps its sizes in step with the static LayoutSettings
 * values. The constructor only sets up tracking, reads the kiosk number, counts the launch for the
 * rating prompt and binds the page to Tools.instanceConfig. InitMainPage must be called
 * afterwards: it stacks the page layers, fills rootGrid with an app column and a menu column, and
 * builds the main grid of top bar, extra row, content and bottom bar. It also wires the menu, top
 * bar and bottom bar controllers to the same tap and content-switch handlers. OnSizeAllocated
 * stores the usable height and calls ReloadLayout, which resizes rows and columns, shifts rootGrid
 * and the parked settings panel, and asks each controller to redraw. EnableVoiceOver gives
 * accessibility back to sub-views that had it turned off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Resources;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Essentials;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using Gem2Go.Contracts.Views;
using Gem2Go.Contracts.Models;

namespace Gem2Go.views
{
    public partial class MainPage : ContentPage
    {
        #region public & private variables declarations
        private jsonKiosk kiosk = null;
        private List<menuGroup> instanceMenuGroups;
        private List<menuItem> instanceMenuItems;
        public Gem2GoHttpConnection instanceHttpConnection = null;
        private bool isInitialContentLoading;
        private TorreviaStatusBar torreviaStatusBar;
        private busyIndicatorView busyIndicator;
        private StackLayout menuGroupsView;
        private IGemeindeStartView gsv = null;
        private INavBarController TopBarController;
        private INavBarController BotBarController;
        private IMenuController MenuController;
        /// <summary>
        /// Containers whose accessibility may be switched off. The list is created empty in
        /// InitMainPage, and EnableVoiceOver walks it to restore entries flagged
        /// RemoveAccessibility.
        /// </summary>
        private List<MainPageViewContainer> viewContainers;

        private Grid rootGrid;
        private AbsoluteLayout mainContainer;
        private MainPageViewContainer mainLayout;
        private MainPageViewContainer innerLayout;
        private MainPageViewContainer settingLayout;
        private WebViewRender wvrUA;
        private TorreviaAbsolutelayout alBgImg;
        private TorreviaAbsolutelayout alSpacer;
        private IntroPage introPage;
        private OverlayKioskLinker overlayKioskLinker;
        private BottomSheetMenuWorld bottomSheetWorld;
        private BottomSheetMenu bottomInfoSheet;
        private int retryLoadUrl = 30;
        private int retryLoadGemeinde = 30;
        private bool isInitialRegister = true;
        /// <summary>
        /// Last non-zero width passed to OnSizeAllocated. A zero or unchanged width leaves it as it
        /// is.
        /// </summary>
        private double curWidth;
        private FavoritenView favoritenLayout;
        private bool isUrlLoading;
        private Task gemeindeSwitchLoaderTask;
        private AutoResetEvent areKioskGuard;
        private Task taskPushTagSync;
        private bool pushNeedResync;
        private bool pushNeedReset;
        private bool isGemeindeLoading;
        private TapGestureRecognizer tgrGlobalKlick;
        Task taskIdleTimer;
        Task taskGuard;
        private bool isSettingsAktiv;
        private Gem2Go.Contracts.Api.AccessControl.ITalberexRestApiClient TalberexApiInstance { get; } = new Api.TalberexMobileApi.TalberexAccessApi();
        private bool _userTapped;
        private Tools tools;
        private OverlayRating overlayRating;
        #endregion

        #region constructor
        public MainPage()
        {
            // Each construction of the page replaces the shared static tracker with a new
            // instance.
            Tools.piwikTracker = new PiwikTracking(false, 0);
            // The stored kiosk number defaults to 0. It has to be read before InitRating, which
            // skips counting when the number is greater than zero.
            App.KioskGnr = SqlDatabase.getSetting<int>(0, userSetting.SettingType.KioskGnr, 0);
            // A factor of 1.0 means no scaled-down layout. ReloadLayout only applies
            // MainTranslationX/Y when the factor is below 1.0.
            LayoutSettings.reduzeFaktor = 1.0;
            tools = new Tools();
            InitRating();
            isInitialContentLoading = true;
            BindingContext = Tools.instanceConfig;
            // Binding the background to the theme color lets a theme change repaint the page
            // without rebuilding it.
            SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
        }
        #endregion

        #region Init MainPage
        /// <summary>
        /// Builds the visual tree. Until it runs, rootGrid and the controllers are null, so
        /// ReloadLayout only refreshes the bottom sheets and the spacer.
        /// </summary>
        public void InitMainPage()
        {
            #region SETUP MAIN PAGE CONTAINER
            // Starting sizes for the app column, the menu column and the single row. ReloadLayout
            // overwrites them on every full pass.
            rootGrid = new Grid
            {
                ColumnDefinitions = {
                    new ColumnDefinition { Width = LayoutSettings.appContainerWidthCurrentWithFaktor },
                    new ColumnDefinition { Width = LayoutSettings.menuFaktor }
                },
                RowDefinitions = {
                    new RowDefinition { Height = LayoutSettings.appContainerHeightCurrentWithFaktor }
                },
                ColumnSpacing = 0
            };
            #endregion

            busyIndicator = new busyIndicatorView();
            // Proportional bounds of 0,0,1,1 with the All flag make the busy indicator fill the
            // whole page layer.
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(0, 0, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.All);

            // Off Android, a hidden WebViewRender with DetectUserAgentData is created and kept out
            // of the accessibility tree, so screen readers skip it.
            if (Device.RuntimePlatform != "Android")
            {
                wvrUA = new WebViewRender(true, false, true) { DetectUserAgentData = true, HtmlBodyContent = "", IsVisible = false, NoWebViewResize = true };
                AutomationProperties.SetIsInAccessibleTree(wvrUA, false);
            }
            alBgImg = new TorreviaAbsolutelayout() { IsVisible = false };
            alBgImg.BackgroundColor = Color.Transparent;
            AbsoluteLayout.SetLayoutBounds(alBgImg, new Rectangle(0, 0, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(alBgImg, AbsoluteLayoutFlags.All);
            AutomationProperties.SetIsInAccessibleTree(alBgImg, false);

            // The spacer is input transparent, so taps pass through it. ReloadLayout moves it down
            // by the container height and shows it, covering the page below the app area with the
            // theme's white color.
            alSpacer = new TorreviaAbsolutelayout()
            {
                InputTransparent = true,
                IsVisible = false
            };

            StackLayout outLayout = new StackLayout
            {
                InputTransparent = true,
                HeightRequest = LayoutSettings.appContainerHeightCurrent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            outLayout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            AbsoluteLayout.SetLayoutBounds(outLayout, new Rectangle(0, 0, 1d, 1d));
            // Only the size is proportional here, so the 0,0 position is absolute while the layout
            // stretches to the full spacer.
            AbsoluteLayout.SetLayoutFlags(outLayout, AbsoluteLayoutFlags.SizeProportional);
            AbsoluteLayout.SetLayoutBounds(alSpacer, new Rectangle(0, 0, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(alSpacer, AbsoluteLayoutFlags.All);
            alSpacer.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            alSpacer.Children.Add(outLayout);

            // Clipping hides children that are translated outside the page, such as a parked menu
            // or settings panel.
            AbsoluteLayout mainContent = new AbsoluteLayout
            {
                IsClippedToBounds = true
            };
            // Children added later draw on top: the web view and background image lie at the
            // bottom, then rootGrid, then the busy indicator, and the spacer last.
            if (Device.RuntimePlatform != "Android")
            {
                mainContent.Children.Add(wvrUA);
            }
            mainContent.Children.Add(alBgImg);
            mainContent.Children.Add(rootGrid);
            mainContent.Children.Add(busyIndicator);
            mainContent.Children.Add(alSpacer);

            Content = mainContent;
            SetTopPadding();
            Content.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));


            // Only the third platform action runs. It inserts the helper at index 0 so it lies
            // beneath every other layer, and the y of -50 puts it above the visible area.
            DeviceExtensions.OnPlatform(null, null, () =>
            {
                // fake StackLayout to clear IOS specific loading issues of fonts
                StackLayout helperStackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
                // One dummy label is created per font style except Error, so each custom font is
                // loaded once before real text uses it.
                foreach (object oFont in Enum.GetValues(typeof(TextLabel.FontStyle)))
                {
                    if ((TextLabel.FontStyle)oFont != TextLabel.FontStyle.Error)
                    {
                        helperStackLayout.Children.Add(new TextLabel() { CustomFont = (TextLabel.FontStyle)oFont, Text = "dummy" });
                    }
                }
                // A width of -1 lets the helper size itself, while its height stays at 1.
                AbsoluteLayout.SetLayoutBounds(helperStackLayout, new Rectangle(0, -50, -1, 1));
                ((AbsoluteLayout)Content).Children.Insert(0, helperStackLayout);
            }, null);

            busyIndicator.setIntro();
            Tools.instanceConfig.HeaderTitle = AppResourceTexts.appTitle;


            #region SETUP MAIN LAYOUT AND INNER LAYOUT AND ADD THEM TO THEIR SUPERIOR LAYOUTS
            // Starts empty. EnableVoiceOver does nothing while the list has no entries.
            viewContainers = new List<MainPageViewContainer>();

            // Rows 0 and 3 hold the top and bottom bar, and row 2 holds the content. Row 1 starts
            // at zero height until ReloadLayout gives it half a bar height in the bonus world.
            var barHeight = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
            mainLayout = new MainPageViewContainer
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ContentType = MainPageViewContainer.ViewContentType.MainLayout,
                Content = new Grid
                {
                    ColumnDefinitions = {
                            new ColumnDefinition { Width = GridLength.Star },
                        },
                    RowDefinitions = {
                            new RowDefinition { Height = barHeight},
                            new RowDefinition { Height = 0},
                            new RowDefinition { Height = GridLength.Star },
                            new RowDefinition { Height = barHeight}
                        },
                    RowSpacing = 0
                }
            };

            // Parked to the right. It fills mainContainer through the bounds set below.
            innerLayout = new MainPageViewContainer
            {

                ContentType = MainPageViewContainer.ViewContentType.InnerLayout,
                ParkPosition = MainPageViewContainer.ViewParking.Right,
                Content = new Grid
                {
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Star},
                    },
                    RowSpacing = 0
                }
            };

            // Also parked to the right. ReloadLayout places it just past the app column so it
            // stays off screen until it slides in.
            settingLayout = new MainPageViewContainer
            {
                ContentType = MainPageViewContainer.ViewContentType.Settings,
                ParkPosition = MainPageViewContainer.ViewParking.Right,
                Content = new Grid
                {
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Star}
                    },
                    RowSpacing = 0
                }
            };

            mainContainer = new AbsoluteLayout();

            #region setting busy indicator layout
            AbsoluteLayout.SetLayoutBounds(innerLayout, new Rectangle(0, 0, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(innerLayout, AbsoluteLayoutFlags.All);
            #endregion
            mainContainer.Children.Add(innerLayout);
            // In Kommunalmesse mode mainContainer spans rows 0 to 2, covering the top bar row,
            // which is why the top bar is hidden further down. Otherwise it sits only in content
            // row 2.
            if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
            {
                Grid.SetColumn(mainContainer, 0);
                Grid.SetRow(mainContainer, 0);
                Grid.SetRowSpan(mainContainer, 3);
                ((Grid)mainLayout.Content).Children.Add(mainContainer);
            }
            else
            {
                ((Grid)mainLayout.Content).Children.Add(mainContainer, 0, 2);
            }

            ((Grid)mainLayout.Content).Children.Add(settingLayout, 0, 2);
            AddBottomInfoSheetMenu();
            AddBottomSheetWorldMenu();

            // The main grid goes into the app column. The menu goes into column 1 beside it.
            rootGrid.Children.Add(mainLayout, 0, 0);
            #endregion

            #region SETUP AND ADD MENU TO HIS SUPERIOR GRID
            // The menu, top bar and bottom bar controllers all raise into TapEvent_Tapped and
            // MainPage_SwitchContent, so a tap or content switch is handled the same way whichever
            // bar it came from.
            MenuController = new Gem2GoMenuController(() => instanceMenuGroups, () => instanceMenuItems);
            MenuController.TapBarClicked += TapEvent_Tapped;
            MenuController.SwitchContent += MainPage_SwitchContent;
            MenuController.MenuItemClicked += menuClicked;
            MenuController.CloseMenu += (s, e) => { closeMenu(true, false); };
            Menu = MenuController.GetView();
            // In kiosk landscape the menu stays visible next to the app column, matching
            // ReloadLayout, which takes menuFaktor off column 0. In other modes it is pushed out
            // by appContainerOutOfBounds.
            if (!LayoutSettings.isKioskLandscape)
            {
                Menu.TranslationX = LayoutSettings.appContainerOutOfBounds;
            }
            else
            {
                Menu.TranslationX = 0;
            }

            rootGrid.Children.Add(Menu, 1, 0);
            #endregion

            #region SETUP MENUANSICHT AND ADD TO GRID mainLayout BETWEEN INNERLAYOUT AND TOPBAR
            menuGroupsView = new StackLayout();
            ScrollView scrollView = new ScrollView
            {
                IsClippedToBounds = false
            };
            scrollView.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

            // The inner container stays Visible inside settingLayout. Only the outer settingLayout
            // is moved in and out.
            MainPageViewContainer settingsContainer = new MainPageViewContainer
            {
                Content = buildSettingsPage(false),
                ContentType = MainPageViewContainer.ViewContentType.Settings,
                ParkPosition = MainPageViewContainer.ViewParking.Visible
            };

            ((Grid)settingLayout.Content).Children.Add(settingsContainer, 0, 0);
            #endregion

            #region Setup and add TopBar

            TopBarController = new Gem2GoTopBarController(IsBottomSheetWorldAvailable);
            TopBarController.TapBarClicked += TapEvent_Tapped;
            TopBarController.SwitchContent += MainPage_SwitchContent;
            TopBar = TopBarController.GetView();
            // Hidden because mainContainer already covers row 0 in this mode.
            if (App.ApplicationRunAs == App.AppRunAs.Kommunalmesse)
            {
                TopBar.IsVisible = false;
            }

            ((Grid)mainLayout.Content).Children.Add(TopBar, 0, 0);
            #endregion

            #region Setup and add BotBar

            BotBarController = new Gem2GoBotBarController(IsBottomSheetWorldAvailable);
            BotBarController.TapBarClicked += TapEvent_Tapped;
            BotBarController.SwitchContent += MainPage_SwitchContent;
            BotBar = BotBarController.GetView();
            ((Grid)mainLayout.Content).Children.Add(BotBar, 0, 3);
            #endregion
            AddStatusBar();

            // Written after the whole tree exists, so handlers reacting to the property find the
            // views built.
            RemovePanGestureRecognizer = false;
            App.SetScreenOrientation(true);
        }
        #endregion

        private View _TopBar;
        private View TopBar { get => _TopBar; set => _TopBar = value; }

        private View _BotBar;
        private View BotBar { get => _BotBar; set => _BotBar = value; }

        private View _Menu;
        private View Menu { get => _Menu; set => _Menu = value; }

        /// <summary>
        /// Stored in a bindable property, so bindings and direct assignments share the same value.
        /// </summary>
        public bool RemovePanGestureRecognizer
        {
            get => (bool)GetValue(RemovePanGestureRecognizerProperty);
            set => SetValue(RemovePanGestureRecognizerProperty, value);
        }

        /// <summary>
        /// Re-Init layout after new size allocation
        /// </summary>
        /// <param name="width">new layout width</param>
        /// <param name="height">new layout height</param>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // A zero height would make the container height negative, so only positive heights are
            // taken. For example, a height of 800 with a safe area of 44 on top and 34 at the
            // bottom gives a container height of 722.
            if (height > 0)
            {
                LayoutSettings.appContainerHeightCurrent = height - Tools.safeArea.VerticalThickness;
            }
            if (curWidth != width && width > 0)
            {
                curWidth = width;
            }

            // Called on every allocation, even when the size is unchanged. The width check inside
            // ReloadLayout decides whether a full pass runs.
            ReloadLayout();
        }

        /// <summary>
        /// With force set, the full pass runs even when column 0 already has the expected width.
        /// </summary>
        public void ReloadLayout(bool force = false)
        {
            ReloadBottomSheetContent();

            if (alSpacer != null)
            {
                alSpacer.TranslationY = LayoutSettings.appContainerHeightCurrent;
                alSpacer.IsVisible = true;
            }

            if (rootGrid != null)
            {
                // In reduced or kiosk landscape layouts with a kioskView as the last rootGrid
                // child, the unscaled current sizes are used. Otherwise only the row height is
                // set, using the factor.
                if (LayoutSettings.reduzeFaktor < 1.0 || LayoutSettings.isKioskLandscape)
                {
                    if (rootGrid.Children.Any() && rootGrid.Children.Last() is kioskView)
                    {
                        rootGrid.ColumnDefinitions[0].Width = LayoutSettings.appContainerWidthCurrent;
                        rootGrid.ColumnDefinitions[1].Width = LayoutSettings.menuFaktor;
                        rootGrid.RowDefinitions[0].Height = LayoutSettings.appContainerHeightCurrent;
                    }
                    else
                    {
                        rootGrid.RowDefinitions[0].Height = LayoutSettings.appContainerHeightCurrentWithFaktor;
                    }
                }
                else
                {
                    rootGrid.RowDefinitions[0].Height = LayoutSettings.appContainerHeightCurrentWithFaktor;
                }

                // The top bar and the menu are refreshed lightly on every call. The bottom bar is
                // only updated in the full pass below.
                if (TopBarController != null)
                {
                    TopBarController.UpdateView(false);
                }
                if (MenuController != null)
                {
                    MenuController.UpdateView(false);
                }
                // The expected width of column 0 is widthWithFaktor, minus menuFaktor in kiosk
                // landscape when the last child is not a kioskView. For example, with 1920 and 400
                // the expected width is 1520, and if column 0 is already 1520 the full pass is
                // skipped.
                if (force || rootGrid.ColumnDefinitions[0].Width.Value != LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? (rootGrid.Children.Any() && rootGrid.Children.Last() is kioskView) ? 0 : LayoutSettings.menuFaktor : 0))
                {
                    // During an idle slideshow in kiosk landscape the grid keeps its sizes, so the
                    // slideshow is not re-laid out.
                    if (LayoutSettings.isKioskLandscape && rootGrid.Children.Any() && rootGrid.Children.Last() is fotoView && ((fotoView)rootGrid.Children.Last()).IsIdleTimerSlideshow)
                    {
                        return;
                    }

                    // A kioskView in a reduced layout keeps the unscaled sizes set above, so the
                    // full pass must not overwrite them.
                    if (LayoutSettings.reduzeFaktor < 1 && rootGrid.Children.Any() && rootGrid.Children.Last() is kioskView)
                    {
                        return;
                    }

                    // Only a reduced layout is shifted. At factor 1.0 any earlier shift is reset
                    // to 0.
                    if (LayoutSettings.reduzeFaktor < 1.0)
                    {
                        rootGrid.TranslationX = LayoutSettings.MainTranslationX;
                        rootGrid.TranslationY = LayoutSettings.MainTranslationY;
                    }
                    else
                    {
                        rootGrid.TranslationY = 0;
                        rootGrid.TranslationX = 0;
                    }

                    rootGrid.ColumnDefinitions[0].Width = LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0);
                    rootGrid.ColumnDefinitions[1].Width = LayoutSettings.menuFaktor;
                    rootGrid.RowDefinitions[0].Height = LayoutSettings.appContainerHeightCurrentWithFaktor;
                    if (mainLayout != null)
                    {
                        // On Android in kiosk landscape the column gets a fixed width rounded up,
                        // so 1520.4 becomes 1521. Elsewhere it takes all remaining space.
                        if (Device.RuntimePlatform == "Android" && LayoutSettings.isKioskLandscape)
                        {
                            ((Grid)mainLayout.Content).ColumnDefinitions[0].Width = new GridLength((int)Math.Ceiling(LayoutSettings.appContainerWidthCurrentWithFaktor - LayoutSettings.menuFaktor));
                        }
                        else
                        {
                            ((Grid)mainLayout.Content).ColumnDefinitions[0].Width = GridLength.Star;
                        }
                        ((Grid)mainLayout.Content).RowDefinitions[0].Height = LayoutSettings.isKioskLandscape ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) * 0.5 : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                        // In the bonus world the extra row gets half a bar height, for example 30
                        // for a bar of 60. In kiosk landscape it stays at zero, just like the
                        // bottom bar row.
                        if (Tools.IsBonusWorld)
                        {
                            ((Grid)mainLayout.Content).RowDefinitions[1].Height = LayoutSettings.isKioskLandscape ? 0 : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2.0;
                        }
                        else
                        {
                            ((Grid)mainLayout.Content).RowDefinitions[1].Height = 0;
                        }
                        ((Grid)mainLayout.Content).RowDefinitions[3].Height = LayoutSettings.isKioskLandscape ? 0 : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                    }

                    if (TopBarController != null)
                    {
                        TopBarController.UpdateView(true);
                    }
                    if (BotBarController != null)
                    {
                        BotBarController.UpdateView(true);
                    }
                    if (MenuController != null)
                    {
                        MenuController.UpdateView(true);
                    }

                    // A panel parked right sits just past the app column. When rootGrid is
                    // shifted, the menu width is added so the panel stays clear of the visible
                    // area. A panel parked left sits at minus the app column width.
                    if (settingLayout != null)
                    {
                        if (settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Right)
                        {
                            if (rootGrid.TranslationX != 0)
                            {
                                settingLayout.TranslationX = LayoutSettings.appContainerWidthCurrentWithFaktor + LayoutSettings.menuFaktor;
                            }
                            else
                            {
                                settingLayout.TranslationX = LayoutSettings.appContainerWidthCurrentWithFaktor;
                            }
                        }
                        else if (settingLayout.ParkPosition == MainPageViewContainer.ViewParking.Left)
                        {
                            settingLayout.TranslationX = -(LayoutSettings.appContainerWidthCurrentWithFaktor - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0));
                        }
                    }
                    #region setting busy indicator layout
                    // The inner layout is told again to fill mainContainer after the grid sizes
                    // change.
                    AbsoluteLayout.SetLayoutBounds(innerLayout, new Rectangle(0, 0, 1d, 1d));
                    AbsoluteLayout.SetLayoutFlags(innerLayout, AbsoluteLayoutFlags.All);
                    #endregion
                }
            }

        }

        /// <summary>
        /// Only containers flagged RemoveAccessibility are touched, and each flag is cleared first.
        /// Map, favorites and text search views also get their own accessibility turned back on,
        /// while other content types only have the flag cleared. A null or empty list does nothing.
        /// </summary>
        public void EnableVoiceOver()
        {
            if (viewContainers != null && viewContainers.Any())
            {
                foreach (MainPageViewContainer viewContainer in viewContainers.Where(w => w.RemoveAccessibility))
                {
                    viewContainer.RemoveAccessibility = false;
                    if (viewContainer.Content is mapView)
                    {
                        ((mapView)viewContainer.Content).EnableDisableAccessibility(true);
                    }

                    if (viewContainer.Content is FavoritenView)
                    {
                        ((FavoritenView)viewContainer.Content).EnableDisableAccessibility(true);

                    }

                    if (viewContainer.Content is textSearchListView)
                    {
                        ((textSearchListView)viewContainer.Content).EnableDisableAccessibility(true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per page construction. Kiosk installs, where KioskGnr is greater than zero,
        /// never count. Otherwise the open counter is increased and stored, for example from 4 to
        /// 5, and the background counter is reset to 0, as long as the RatingInterruptUseApp
        /// setting is true (its default).
        /// </summary>
        public void InitRating()
        {
            if (App.KioskGnr <= 0 && SqlDatabase.getSetting<bool>(0, userSetting.SettingType.ShowRating, true))
            {
                var value = SqlDatabase.getSetting<int>(0, userSetting.SettingType.RatingLaunchTimes, 0);
                SqlDatabase.setSetting(0, userSetting.SettingType.RatingLaunchTimes, ++value);
                SqlDatabase.setSetting(0, userSetting.SettingType.RatingCounterAppOpenBackground, 0);
            }
        }

    }
}
