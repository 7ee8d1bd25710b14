/*
 * Builds and maintains the app's top navigation bar. GetView creates the whole layout tree once
 * and keeps its pieces in fields. The other public methods later resize, relabel or recolour those
 * same pieces, and they skip any field that is still null. One tap recognizer serves both the left
 * area (back chevron and coat of arms) and the right area (login icon or logo), and every tap is
 * passed on to TapBarClicked. The title and coat of arms take their data from the binding context
 * given to SetBindingContext. Kiosk mode (App.KioskGnr above zero), kiosk landscape, theme mode
 * and App.ApplicationRunAs decide which right-hand element exists, its colours and the bar's
 * height.
 */
using System;
using Gem2Go.Contracts.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using zentero.data.sql;
using System.Collections.Generic;
using zentero.data;
using System.Linq;
using FFImageLoading.Transformations;
using FFImageLoading.Svg.Forms;

namespace Gem2Go
{
    /// <summary>
    /// GetView must run before the other methods have any effect, because they only act on the
    /// fields it fills.
    /// </summary>
    public class Gem2GoTopBarController : INavBarController
    {
        /// <summary>
        /// Root row of the bar, holding the left container, the centred title and the right
        /// container, each placed by AbsoluteLayout bounds.
        /// </summary>
        private AbsoluteLayout alTopBar;

        private AbsoluteLayout alBack;
        private IconImage imgBack;
        private TorreviaPancake wappenFrame;
        private CachedImageFF imgWappen;
        private TextLabel HeaderTitle;
        private AbsoluteLayout alRight;
        private IconImage imgUserSetting;
        private CachedImageFF imgLogo;
        /// <summary>
        /// The search button the title stands for: a tap on the title is reported with it while the
        /// shown screen offers a search.
        /// </summary>
        private IconImage imgSearch;
        private TapGestureRecognizer searchTap;
        /// <summary>
        /// Set only by the constructor and read only when the kiosk logo's accessibility text is
        /// chosen.
        /// </summary>
        private bool IsBottomSheetAvailable;

        public event INavBarController.SwitchContentDelegate SwitchContent;
        /// <summary>
        /// Raised for every tap on the left or right area; the sender is the view that owns the
        /// recognizer (alBack or alLogoUser), so handlers can tell the two sides apart.
        /// </summary>
        public event INavBarController.TabBarDelegate TapBarClicked;

        public Gem2GoTopBarController(bool IsBottomSheetAvailable)
        {
            this.IsBottomSheetAvailable = IsBottomSheetAvailable;
        }
        public View GetView()
        {

            // This one recognizer is added to both alBack and alLogoUser, so both sides report
            // through the same handler.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                OnTapBarClicked(s, e);
            };


            alTopBar = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            // Full TopBottomBar height normally, half of it in kiosk landscape (for example 60
            // becomes 30). The minimum is set to the same value so the bar cannot shrink below it.
            alTopBar.HeightRequest = alTopBar.MinimumHeightRequest = LayoutSettings.isKioskLandscape == false ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) * 0.5;

            alBack = new AbsoluteLayout
            {
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, 0, 0),
            };

            // Only the height is proportional (the full bar height), so the width is absolute:
            // BotTopButtonContainer times 1.3. For example, 40 gives 52 device units.
            AbsoluteLayout.SetLayoutBounds(alBack, new Rectangle(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
            AbsoluteLayout.SetLayoutFlags(alBack, AbsoluteLayoutFlags.HeightProportional);

            // The back chevron exists only outside kiosk mode; in kiosk mode imgBack stays null,
            // and the later methods that touch it skip it.
            if (App.KioskGnr <= 0)
            {
                imgBack = new IconImage(
                    FontAwesome.FAChevronLeft,
                    LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBackButton,
                    IconImage.TapImageType.BackButton);

                imgBack.fIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                imgBack.fIcon.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                // -1 sizes mean auto-size; with proportional position x 0 and y .5, the chevron
                // sits at the left edge, vertically centred.
                AbsoluteLayout.SetLayoutBounds(imgBack, new Rectangle(0, .5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imgBack, AbsoluteLayoutFlags.PositionProportional);
                imgBack.AltText = AppResourceTexts.sprback;
                alBack.Children.Add(imgBack);
            }

            // Requests the coat-of-arms image at one third of the bar height in both directions;
            // for example, 60 gives 20 by 20. The int cast drops fractions.
            var ic = new ImageSourceValueConverter()
            {
                PreferedWidth = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 3),
                PreferedHeight = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 3),
                UseCentering = false
            };

            var alWappen = new AbsoluteLayout();

            // Rounded background plate behind the coat of arms. It is half the bar height while
            // the image is a third, so a margin of plate shows around the image.
            wappenFrame = new TorreviaPancake
            {
                Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                CornerRadius = 2 * LayoutSettings.reduzeFaktor,
                Padding = 0,
                BackgroundColor = ThemeColor.Instance.ColorNavBarInaktiv,
                HasShadow = false,
            };


            imgWappen = new CachedImageFF(false, true, null, null)
            {
                Tag = IconImage.TapImageType.BackButton
            };

            // Keeps the whole arms container's visibility equal to the image's, which is bound to
            // HasWappen, so hiding the image hides the plate too. Every visibility change also
            // takes the frame out of the accessibility tree, overriding the setting made during
            // construction.
            imgWappen.PropertyChanged += (sender, ev) =>
            {
                if (ev.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
                {
                    alWappen.IsVisible = imgWappen.IsVisible;
                    AutomationProperties.SetIsInAccessibleTree(wappenFrame, false);
                }
            };

            imgWappen.WidthRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 3;
            imgWappen.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 3;
            imgWappen.Aspect = Aspect.AspectFit;

            // HeaderIcon and HasWappen resolve against the context passed to SetBindingContext;
            // until that is set, neither binding has a source.
            imgWappen.SetBinding(CachedImageFF.CacheUrlSource, "HeaderIcon",
                BindingMode.OneWay, ic);
            imgWappen.SetBinding(VisualElement.IsVisibleProperty, "HasWappen");
            // The image itself is hidden from screen readers; the frame carries the combined
            // spoken name instead.
            AutomationProperties.SetIsInAccessibleTree(imgWappen, false);

            wappenFrame.WidthRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
            wappenFrame.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;

            AutomationProperties.SetName(wappenFrame, $"{AppResourceTexts.sprwappen} {AppResourceTexts.sprback}");
            AutomationProperties.SetIsInAccessibleTree(wappenFrame, true);

            // In kiosk mode (no chevron) the arms sit at the left edge of alBack; otherwise at
            // proportional x 1, the right end of alBack, after the chevron.
            AbsoluteLayout.SetLayoutBounds(alWappen, new Rectangle(App.KioskGnr > 0 ? 0 : 1, .5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(alWappen, AbsoluteLayoutFlags.PositionProportional);

            AbsoluteLayout.SetLayoutBounds(wappenFrame, new Rectangle(.5, .5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(wappenFrame, AbsoluteLayoutFlags.PositionProportional);

            AbsoluteLayout.SetLayoutBounds(imgWappen, new Rectangle(.5, .5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(imgWappen, AbsoluteLayoutFlags.PositionProportional);

            // The frame is added before the image, so the image is drawn on top of the plate; both
            // are centred in alWappen.
            alWappen.Children.Add(wappenFrame);
            alWappen.Children.Add(imgWappen);

            alBack.Children.Add(alWappen);

            // A tap on the chevron or the arms counts as a tap on alBack.
            alBack.GestureRecognizers.Add(tap);

            HeaderTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelInstanceHeader);
            HeaderTitle.VerticalOptions = LayoutOptions.Center;
            HeaderTitle.AutoSizeLengthDependent = true;

            // Keeps AltText in step when the text changes, including through binding. On Android
            // the title text is left out, so only the heading suffix is spoken.
            HeaderTitle.PropertyChanged += (sender, ev) =>
            {
                if (ev.PropertyName == Label.TextProperty.PropertyName)
                {
                    HeaderTitle.AltText = $"{(Xamarin.Forms.Device.RuntimePlatform == "Android" ? "" : HeaderTitle.Text)} {AppResourceTexts.lblUeberschrift}";
                }
            };

            // Centred in the full bar, not between the side containers, so the title stays in the
            // middle whatever the sides hold.
            AbsoluteLayout.SetLayoutBounds(HeaderTitle, new Rectangle(.5, .5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(HeaderTitle, AbsoluteLayoutFlags.PositionProportional);

            // The title is the bar's search button while the shown screen offers a search (SetBarButtons).
            imgSearch = new IconImage(string.Empty, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularLoginIcon, IconImage.TapImageType.SearchButton);
            searchTap = new TapGestureRecognizer();
            searchTap.Tapped += (s, e) => OnTapBarClicked(imgSearch, e);

            alTopBar.Children.Add(alBack);
            alTopBar.Children.Add(HeaderTitle);

            alRight = new AbsoluteLayout
            {
                Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),
            };

            // x 1 is proportional, so the right edge meets the bar's right edge; the width equals
            // the left container's, keeping the layout symmetric.
            AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
            AbsoluteLayout.SetLayoutFlags(alRight, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.XProportional);

            var alLogoUser = new AbsoluteLayout();

            // Created in every mode but added to the tree only in the non-kiosk branch below, so
            // later methods can always set its properties.
            imgUserSetting = new IconImage(
                    App.ApplicationRunAs == App.AppRunAs.Valvolio ? FontAwesome.FAUser : FontAwesome.FAUser,
                    LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularLoginIcon,
                    IconImage.TapImageType.UserLogin);
            imgUserSetting.fIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorNavBarInaktiv"));
            imgUserSetting.AltText = AppResourceTexts.frmLogin;


            // In kiosk mode (except Kommunalmesse) the right side shows the logo. Otherwise the
            // login icon is positioned, and it is added to the tree only when KioskGnr is exactly
            // 0, so a Kommunalmesse kiosk gets an empty right side.
            if (App.KioskGnr > 0 && App.ApplicationRunAs != App.AppRunAs.Kommunalmesse)
            {

                imgLogo = new CachedImageFF(false, true, null, null)
                {
                    Tag = IconImage.TapImageType.Icon
                };


                // The map replaces the SVG colour #000000 with a colour that depends on the theme.
                // Each variant check below replaces the whole map, so the last matching variant
                // wins.
                var colorMap = new Dictionary<string, string>();
                colorMap.Add("#000000", (ThemeColor.Instance.eThemeMode != ThemeColor.ThemeMode.Dark ? Xamarin.Forms.Color.FromHex("e00034").ToHex() : Xamarin.Forms.Color.White.ToHex()));

                if (App.ApplicationRunAs == App.AppRunAs.Valvolio)
                {
                    colorMap = new Dictionary<string, string>()
                    {
                        {   "#000000", (ThemeColor.Instance.eThemeMode == ThemeColor.ThemeMode.Dark ? Xamarin.Forms.Color.FromHex("be9e55").ToHex() :  Xamarin.Forms.Color.FromHex("7f6000").ToHex()  ) }
                    };
                }

                if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN)
                {
                    colorMap = new Dictionary<string, string>()
                    {
                        {   "#000000", (ThemeColor.Instance.eThemeMode != ThemeColor.ThemeMode.Dark ? Xamarin.Forms.Color.FromHex("646F02").ToHex() :  Xamarin.Forms.Color.White.ToHex()  ) }
                    };
                }

                // The third platform argument gets the path under the Assets folder; the first two
                // use the bare file name.
                imgLogo.Source = new SvgImageSource(ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("tbiLogoSvg.svg", "tbiLogoSvg.svg", "Assets/tbiLogoSvg.svg")), colorMap: colorMap);

                // With a bottom sheet, the logo is announced as opening the menu; otherwise the
                // text depends on kiosk number and app variant.
                if (IsBottomSheetAvailable)
                {
                    imgLogo.AltText = AppResourceTexts.sprshowmenu;
                }
                else if (App.KioskGnr == 0 && App.ApplicationRunAs != App.AppRunAs.Shell && App.ApplicationRunAs != App.AppRunAs.Valvolio && App.ApplicationRunAs != App.AppRunAs.CompanyGreen && App.ApplicationRunAs != App.AppRunAs.Company && App.ApplicationRunAs != App.AppRunAs.Kommunalmesse)
                {
                    imgLogo.AltText = AppResourceTexts.sprshowfavorit;
                }
                else
                {
                    imgLogo.AltText = AppResourceTexts.sprshowstartseite;
                }

                LayoutSettings.setLayoutImage(imgLogo, LayoutSettings.LayoutImage.TopBotBarImage);
                // Only Y is proportional, so x 1 here is one absolute device unit from the
                // container's left edge, while y .5 centres it vertically.
                AbsoluteLayout.SetLayoutBounds(imgLogo, new Rectangle(1, .5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imgLogo, AbsoluteLayoutFlags.YProportional);
                imgLogo.IsVisible = true;
                alLogoUser.Children.Add(imgLogo);
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(imgUserSetting, new Rectangle(1, .5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imgUserSetting, AbsoluteLayoutFlags.PositionProportional);
                imgUserSetting.AltText = AppResourceTexts.frmLogin;
                if (App.KioskGnr == 0)
                {
                    alLogoUser.Children.Add(imgUserSetting);
                }
            }


            // The logo or login group sits at the right end of alRight, vertically centred.
            AbsoluteLayout.SetLayoutBounds(alLogoUser, new Rectangle(1, .5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(alLogoUser, AbsoluteLayoutFlags.PositionProportional);

            alLogoUser.GestureRecognizers.Add(tap);
            alRight.Children.Add(alLogoUser);

            alTopBar.Children.Add(alRight);

            // Stacks the bar above a divider line with no gap. The background is bound to the
            // theme's ColorWhite, so it follows theme changes.
            var wrapperLayout = new StackLayout
            {
                Spacing = 0,
            };

            wrapperLayout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            wrapperLayout.Children.Add(alTopBar);
            wrapperLayout.Children.Add(LayoutSettings.getLayoutLine());

            return wrapperLayout;
        }

        /// <summary>
        /// Recomputes the bar height on every call; images and the right container are resized only
        /// when forceUpdate is true.
        /// </summary>
        public void UpdateView(bool forceUpdate = false)
        {
            if (alTopBar != null)
            {
                alTopBar.HeightRequest = alTopBar.MinimumHeightRequest = LayoutSettings.isKioskLandscape == false ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) : LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) * 0.5;
                // Forces a new layout pass so the changed height takes effect right away.
                alTopBar.ForceLayout();
            }

            if (forceUpdate)
            {

                if (imgWappen != null)
                {
                    // Starts from a third of the bar height before any shrinking, so repeated
                    // calls do not compound. For example, 60 gives 20, and in kiosk landscape
                    // 20/1.5 ≈ 13.3.
                    imgWappen.WidthRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 3;
                    imgWappen.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 3;
                    if (LayoutSettings.isKioskLandscape)
                    {
                        imgWappen.WidthRequest = imgWappen.WidthRequest / 1.5;
                        imgWappen.HeightRequest = imgWappen.HeightRequest / 1.5;
                    }

                    // Runs only when the image's parent is an AbsoluteLayout whose first child is
                    // a TorreviaPancake; that child is then resized to half the bar height, shrunk by
                    // 1.5 in kiosk landscape.
                    if (imgWappen.Parent != null && imgWappen.Parent.GetType() == typeof(AbsoluteLayout) && ((AbsoluteLayout)imgWappen.Parent).Children.First().GetType() == typeof(TorreviaPancake))
                    {
                        TorreviaPancake circledImage = (TorreviaPancake)((AbsoluteLayout)imgWappen.Parent).Children.First();

                        if (circledImage != null)
                        {
                            circledImage.WidthRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                            circledImage.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                            if (LayoutSettings.isKioskLandscape)
                            {
                                circledImage.WidthRequest = circledImage.WidthRequest / 1.5;
                                circledImage.HeightRequest = circledImage.HeightRequest / 1.5;
                            }
                        }
                    }
                }
                if (imgLogo != null)
                {
                    // Reapplies the TopBotBarImage layout first, then halves whatever size
                    // setLayoutImage left when in kiosk landscape.
                    LayoutSettings.setLayoutImage(imgLogo, LayoutSettings.LayoutImage.TopBotBarImage);
                    if (LayoutSettings.isKioskLandscape)
                    {
                        imgLogo.WidthRequest = imgLogo.WidthRequest / 2;
                        imgLogo.HeightRequest = imgLogo.HeightRequest / 2;

                    }
                }

                // Applies only outside kiosk mode, and only once the login icon, the right
                // container and the instance config all exist.
                if (App.KioskGnr == 0 && imgUserSetting != null && alRight != null && Tools.instanceConfig != null)
                {

                    if ((Tools.instanceConfig.HasApp && Tools.instanceConfig.HasLogin && App.ApplicationRunAs != App.AppRunAs.Valvolio && Gem2GoHttpConnection.IfVersionId > 409) || (App.ApplicationRunAs == App.AppRunAs.Valvolio && Tools.instanceConfig.Gnr == App.IndependentGnr))
                    {
                        // When login is offered, the container is narrowed by 1.5 times the right
                        // spacing but never below the icon's font size. For example, container 40
                        // and spacing 10 give 52 − 15 = 37; with a font size of 45, the width
                        // becomes 45 + 15 = 60.
                        double width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3 - (1.5 * LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight));

                        if (width < imgUserSetting.fIcon.CustomFontSize)
                        {
                            width = imgUserSetting.fIcon.CustomFontSize + (1.5 * LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight));
                        }
                        AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, width, 1));
                    }
                    else
                    {
                        // Without login, the default width and flags are restored.
                        AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
                        AbsoluteLayout.SetLayoutFlags(alRight, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.XProportional);
                    }
                }
                else
                {
                    if (alRight != null)
                    {
                        AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
                        AbsoluteLayout.SetLayoutFlags(alRight, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.XProportional);
                    }

                }
            }
        }

        /// <summary>
        /// Marshals to the main thread, so it can be called from any thread. Setting Text also
        /// triggers the title's PropertyChanged handler, which writes the same AltText.
        /// </summary>
        public void UpdateHeader(string HeaderText)
        {
            if (HeaderTitle != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    HeaderTitle.Text = HeaderText;
                    HeaderTitle.AltText = $"{(Xamarin.Forms.Device.RuntimePlatform == "Android" ? "" : HeaderText)} {AppResourceTexts.lblUeberschrift}";
                });
            }
        }

        /// <summary>
        /// Only the title and the coat of arms take this context; calls made before GetView do
        /// nothing.
        /// </summary>
        public void SetBindingContext(object context)
        {

            if (HeaderTitle != null)
            {
                HeaderTitle.BindingContext = context;
            }


            if (imgWappen != null)
            {
                imgWappen.BindingContext = context;
            }
        }

        /// <summary>
        /// isLoggedIn picks the login glyph, isLoginAktiv picks its colour and weight, and
        /// isFavoritenViewAktiv together with searchInaktiv decides whether the logo is
        /// highlighted.
        /// </summary>
        public void SetBarButtons(bool isLoggedIn, bool isLoginAktiv, bool isFavoritenViewAktiv, bool searchInaktiv, bool isSearchOffered = false)
        {
            HeaderTitle.GestureRecognizers.Remove(searchTap);
            if (isSearchOffered)
            {
                HeaderTitle.GestureRecognizers.Add(searchTap);
            }
            var bonusWorldFarbe = Tools.GetBonusWorldButtonColor();

            // Theme colour key for an inactive login icon; Shell uses ColorAction instead.
            var unaktivfarbe = "ColorNavBarInaktiv";

            if (App.ApplicationRunAs == App.AppRunAs.Shell)
            {
                unaktivfarbe = "ColorAction";
            }

            #region UserSettingsEinstellungen

            if (App.KioskGnr == 0 && imgUserSetting != null && alRight != null && Tools.instanceConfig != null)
            {

                // Login counts as offered when the config has both app and login and IfVersionId
                // exceeds 409, or for Valvolio when the config's Gnr equals App.IndependentGnr.
                if ((Tools.instanceConfig.HasApp && Tools.instanceConfig.HasLogin && Gem2GoHttpConnection.IfVersionId > 409) || (App.ApplicationRunAs == App.AppRunAs.Valvolio && Tools.instanceConfig.Gnr == App.IndependentGnr))
                {
                    // Logged-in users see the sign-out glyph, except in the Valvolio independent
                    // case, which always shows the user glyph.
                    if (isLoggedIn || (App.ApplicationRunAs == App.AppRunAs.Valvolio && Tools.instanceConfig.Gnr == App.IndependentGnr))
                    {

                        imgUserSetting.fIcon.Text = App.ApplicationRunAs == App.AppRunAs.Valvolio && Tools.instanceConfig.Gnr == App.IndependentGnr ? FontAwesome.FAUser : FontAwesome.FASignOut;
                    }
                    else
                    {
                        imgUserSetting.fIcon.Text = FontAwesome.FAUser;
                    }
                    // Same narrowing as in UpdateView, but without the minimum-width clamp.
                    double width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3 - (1.5 * LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight));
                    AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, width, 1));
                }
                else
                {
                    AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
                    AbsoluteLayout.SetLayoutFlags(alRight, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.XProportional);
                }

                imgUserSetting.AltText = AppResourceTexts.frmLogin;
                // Visibility uses a stricter test than the width above: its first clause also
                // excludes Valvolio and Gem2GoSOLNOREN. So for Gem2GoSOLNOREN the container is
                // narrowed while the icon stays hidden.
                imgUserSetting.IsVisible = (Tools.instanceConfig.HasApp && Tools.instanceConfig.HasLogin && App.ApplicationRunAs != App.AppRunAs.Valvolio && App.ApplicationRunAs != App.AppRunAs.Gem2GoSOLNOREN && Gem2GoHttpConnection.IfVersionId > 409) || (App.ApplicationRunAs == App.AppRunAs.Valvolio && Tools.instanceConfig.Gnr == App.IndependentGnr);
                AutomationProperties.SetName(imgUserSetting, imgUserSetting.AltText);
                AutomationProperties.SetIsInAccessibleTree(imgUserSetting, imgUserSetting.IsVisible);
                // A hidden icon is also moved up by the current app container width, off the bar.
                imgUserSetting.TranslationY = imgUserSetting.IsVisible ? 0 : -LayoutSettings.appContainerWidthCurrent;
            }
            else
            {
                // alRight and imgUserSetting are both set by GetView, so a non-null alRight means
                // the icon exists here.
                if (alRight != null)
                {
                    imgUserSetting.IsVisible = false;
                    AutomationProperties.SetIsInAccessibleTree(imgUserSetting, false);
                    // IsVisible was just set to false, so the translation is always the negative
                    // app container width.
                    imgUserSetting.TranslationY = imgUserSetting.IsVisible ? 0 : -LayoutSettings.appContainerWidthCurrent;
                    AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
                    AbsoluteLayout.SetLayoutFlags(alRight, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.XProportional);
                }
            }

            if (imgUserSetting != null)
            {
                // Active login gets ColorAction and the solid font. Inactive login gets
                // unaktivfarbe, with the regular weight in non-kiosk Shell and the light weight
                // otherwise.
                imgUserSetting.fIcon.SetBinding(Label.TextColorProperty, isLoginAktiv ? ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction") : ThemeColor.Instance.GetBinding<ThemeColor>(unaktivfarbe));
                imgUserSetting.fIcon.CustomFont = isLoginAktiv ? TextLabel.FontStyle.FontAwesomeSolid : App.KioskGnr == 0 && App.ApplicationRunAs == App.AppRunAs.Shell ? TextLabel.FontStyle.FontAwesomeRegular : TextLabel.FontStyle.FontAwesomeLight;
            }
            #endregion


            // imgLogo exists only in kiosk mode outside Kommunalmesse, so this block affects only
            // that case.
            if (imgLogo != null)
            {
                // The logo counts as selected only while the favourites view is active and search
                // is inactive.
                var ifshowingfav = isFavoritenViewAktiv && searchInaktiv;

                // Default recolour: the bonus-world colour in non-dark themes, white in dark; for
                // the default variant it does not depend on the selection state.
                var iconcolor = (ThemeColor.Instance.eThemeMode != ThemeColor.ThemeMode.Dark ? bonusWorldFarbe.ToHex() : Xamarin.Forms.Color.White.ToHex());

                var colorMap = new Dictionary<string, string>()
                {
                    {  "#000000", iconcolor  }
                };

                if (App.ApplicationRunAs == App.AppRunAs.Valvolio)
                {

                    // For Valvolio and Gem2GoSOLNOREN, a selected logo gets the variant's theme
                    // colour and an unselected one the inactive nav colour.
                    colorMap = new Dictionary<string, string>()
                    {
                        {   "#000000", (isFavoritenViewAktiv && searchInaktiv)   ? (ThemeColor.Instance.eThemeMode != ThemeColor.ThemeMode.Dark ?  Xamarin.Forms.Color.FromHex("7f6000").ToHex() : Xamarin.Forms.Color.FromHex("be9e55").ToHex()  ) : ThemeColor.Instance.ColorNavBarInaktiv.ToHex() }
                    };
                }

                if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN)
                {
                    colorMap = new Dictionary<string, string>()
                    {
                        {   "#000000", (isFavoritenViewAktiv && searchInaktiv)   ? (ThemeColor.Instance.eThemeMode != ThemeColor.ThemeMode.Dark ?  Xamarin.Forms.Color.FromHex("646F02").ToHex() :  Xamarin.Forms.Color.White.ToHex()  ) : ThemeColor.Instance.ColorNavBarInaktiv.ToHex() }
                    };
                }
                // Target width is 5% of the app container height; for example, 800 gives 40. A
                // mismatch with the rendered width triggers a resize, including before the first
                // layout, when Width is still -1.
                var width = LayoutSettings.appContainerHeight * 0.05;


                if (imgLogo.Width != width)
                {
                    LayoutSettings.setLayoutImage(imgLogo, LayoutSettings.LayoutImage.TopBotBarImage);
                    if (LayoutSettings.isKioskLandscape)
                    {
                        imgLogo.WidthRequest = imgLogo.WidthRequest / 2;
                        imgLogo.HeightRequest = imgLogo.HeightRequest / 2;

                    }
                }
                try
                {
                    // For a selected Shell logo, the SVG is loaded without a colour map and styled
                    // by transformations. In the light theme it is tinted solid white, filled with
                    // the bonus colour, then rounded; in the dark theme it is filled with
                    // iconcolor and rounded. ReloadImage applies the new transformations.
                    if (ifshowingfav && App.ApplicationRunAs == App.AppRunAs.Shell)
                    {
                        imgLogo.Source = new SvgImageSource(ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("tbiLogoSvg.svg", "tbiLogoSvg.svg", "Assets/tbiLogoSvg.svg")));
                        switch (ThemeColor.Instance.eThemeMode)
                        {
                            case ThemeColor.ThemeMode.Light:
                                imgLogo.Transformations = new List<FFImageLoading.Work.ITransformation>() { new TintTransformation(Color.White.ToHex()) { EnableSolidColor = true }, new ColorFillTransformation(bonusWorldFarbe.ToHex()), new RoundedTransformation(100) };
                                break;
                            case ThemeColor.ThemeMode.Dark:
                                imgLogo.Transformations = new List<FFImageLoading.Work.ITransformation>() { new ColorFillTransformation(iconcolor), new RoundedTransformation(100) };
                                break;
                        }
                        imgLogo.ReloadImage();
                    }
                    else
                    {
                        // Otherwise the logo is recoloured through the map. In Shell,
                        // transformations left from the selected state are cleared and the image
                        // reloaded, and only when any existed, so the filled look does not
                        // persist.
                        imgLogo.Source = new SvgImageSource(ImageSource.FromFile(DeviceExtensions.OnPlatform<string>("tbiLogoSvg.svg", "tbiLogoSvg.svg", "Assets/tbiLogoSvg.svg")), colorMap: colorMap);
                        if (App.ApplicationRunAs == App.AppRunAs.Shell)
                        {
                            if (imgLogo.Transformations != null && imgLogo.Transformations.Any())
                            {
                                imgLogo.Transformations.Clear();
                                imgLogo.ReloadImage();
                            }
                        }
                    }
                }
                catch (Exception) { }
            }

        }


        /// <summary>
        /// Hiding the chevron also clears its alt text. The frame's spoken name gets the back
        /// suffix only when the chevron is visible, and it is updated only while the arms are
        /// shown.
        /// </summary>
        public void SetBackButtonAccessibility(bool isVisible)
        {
            if (imgBack != null)
            {
                imgBack.IsVisible = isVisible;
                imgBack.AltText = imgBack.IsVisible ? AppResourceTexts.sprback : null;
            }

            if (wappenFrame != null && imgWappen != null && imgWappen.IsVisible)
                AutomationProperties.SetName(wappenFrame, AppResourceTexts.sprwappen + (isVisible ? $" {AppResourceTexts.sprback}" : ""));
        }

        /// <summary>
        /// Re-reads paddings, bounds and font sizes from LayoutSettings and applies them to the
        /// existing controls, so a change in LayoutSettings reaches the bar without rebuilding it.
        /// </summary>
        public void LoadBarriereFreiheitsView()
        {
            var faSizeInfo = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBottomBar);

            if (alRight != null)
            {
                alRight.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                AbsoluteLayout.SetLayoutBounds(alRight, new Rectangle(1, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
                AbsoluteLayout.SetLayoutFlags(alRight, AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.XProportional);
            }
            #region LayoutBackbutton

            if (alBack != null)
            {
                alBack.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, 0, 0);

                AbsoluteLayout.SetLayoutBounds(alBack, new Rectangle(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.BotTopButtonContainer) * 1.3, 1));
                AbsoluteLayout.SetLayoutFlags(alBack, AbsoluteLayoutFlags.HeightProportional);
            }
            if (imgBack != null)
            {
                // Kiosk mode uses the bottom-bar icon size; otherwise the back-button icon size is
                // used.
                if (App.KioskGnr > 0)
                {
                    imgBack.fIcon.CustomFontSize = faSizeInfo.CustomFontSize;
                }
                else
                {
                    imgBack.fIcon.CustomFontSize = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBackButton).CustomFontSize;
                }

                imgBack.fIcon.VerticalTextAlignment = TextAlignment.Center;

                AbsoluteLayout.SetLayoutBounds(imgBack, new Rectangle(0, .5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imgBack, AbsoluteLayoutFlags.PositionProportional);
            }
            #endregion
            #region LayoutUeberschrift
            if (HeaderTitle != null)
            {
                // The text is blanked and restored around the font-size change, so Text changes
                // twice and the title's handler reruns; the saved value comes back unchanged.
                var hdtitle = HeaderTitle.Text;
                HeaderTitle.Text = "";
                HeaderTitle.CustomFontSize = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelInstanceHeader).CustomFontSize;
                HeaderTitle.Text = hdtitle;
                HeaderTitle.AltText = $"{(Xamarin.Forms.Device.RuntimePlatform == "Android" ? "" : hdtitle)} {AppResourceTexts.lblUeberschrift}";
            }
            #endregion
        }

        public string HeaderTitleText
        {
            get
            {
                // Returns an empty string before GetView has created the title.
                return HeaderTitle !=  null ? HeaderTitle.Text : "";
            }
        }

        /// <summary>
        /// Raises SwitchContent only when it has subscribers.
        /// </summary>
        protected void OnSwitchContent(object sender, EventArgs e)
        {
            if (SwitchContent != null)
            {
                SwitchContent(sender, e);
            }
        }

        /// <summary>
        /// Raises TapBarClicked only when it has subscribers, passing on the tapped view as sender.
        /// </summary>
        protected void OnTapBarClicked(object sender, EventArgs e)
        {
            if (TapBarClicked != null)
            {
                TapBarClicked(sender, e);
            }
        }
    }
}
