/*
 * Builds the bonus area's first-run intro as a full-size overlay on top of alRootLayout, and takes
 * it away again. AddCarouselBonusIntro blocks input to the page's first child and fills a
 * horizontal carousel with one slide per entry of _introImagesBonusWelt, each an image with a
 * fixed caption chosen by index. It then adds a dot indicator and a close icon, and appends the
 * overlay as the last child of alRootLayout so it draws above the page.
 * Carousel_ScrolledBonusWeltIntro moves the indicator by hand and closes the overlay once the last
 * slide is centred. RemoveBonusweltIntro undoes the input block and hides the overlay; cnc and cnd
 * re-feed the highlight carousels.
 */
using System.Collections.Generic;
using System.Linq;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts.Views;
using Gem2Go.ViewModels;
using zentero.data.sql;
using MvvmHelpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Markup;
using Xamarin.Forms.Xaml;


namespace Gem2Go.views
{
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {
        /// <summary>
        /// Each call builds a new overlay and adds it to alRootLayout again, so calling it twice
        /// leaves two overlays stacked; RemoveBonusweltIntro only acts on the one held in
        /// alRootBonusIntro.
        /// </summary>
        private void AddCarouselBonusIntro()
        {
            // Child 0 of alRootLayout is the page content; making it input-transparent stops taps
            // from reaching it through the intro, and RemoveBonusweltIntro sets it back to false.
            alRootLayout.Children[0].InputTransparent = true;
            alRootBonusIntro = new AbsoluteLayout();


            // The theme's white is bound rather than copied, so the opaque intro background
            // follows theme changes.
            alRootBonusIntro.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            alCarouselBonusIntro = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            alCarouselBonusIntro.Children.Clear();
            carouselBonusIntro = null;
            alCarouselBonusIntro.ForceLayout();
            carouselBonusIntro = new CarouselView
            {
                WidthRequest = LayoutSettings.appContainerWidthCurrent,
                PeekAreaInsets = 0,
                Position = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 0,
                    SnapPointsAlignment = SnapPointsAlignment.Center,
                    SnapPointsType = SnapPointsType.Mandatory

                }
            };
            carouselBonusIntro.ItemsSource = new List<localImageItem>();

            // On iOS the carousel itself stays out of the accessibility tree; each slide still
            // names itself after its caption through the template below.
            if (Device.RuntimePlatform == Device.iOS)
            {
                AutomationProperties.SetIsInAccessibleTree(carouselBonusIntro, false);
            }

            imageSources = new List<localImageItem>();
            for (int i = 0; i < _introImagesBonusWelt.Length; i++)
            {
                // Slide height is the container height minus three bar heights, the bottom safe
                // area and 15, e.g. 800 − 3·50 − 34 − 15 = 601. The first two platform variants
                // use the file name as given, the third looks for it under an Assets/ folder.
                var item = new localImageItem
                {
                    Height = (LayoutSettings.appContainerHeight - ((3 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar))) - Tools.safeArea.Bottom -15),
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform<string>(_introImagesBonusWelt[i], _introImagesBonusWelt[i], ("Assets/" + (_introImagesBonusWelt[i])))),

                };

                // Captions go by slide index: only indices 0 to 6 have text, and any further image
                // gets an empty caption.
                switch (i)
                {
                    case 0:
                        item.bez = "Willkommen in der GEM2GO Bonuswelt. Hier kannst du Hero Coins sammeln und diese Coupons eintauschen.";
                        break;
                    case 1:
                        item.bez = "Rechnung scannen. Scanne den QR-Code auf der Rechnung eines teilnehmenden Geschäfts und sammle somit Hero Coins."; break;
                    case 2:
                        item.bez = "Coupons aussuchen. Tausche gesammelte Hero Coins gegen coole Prämien deines Lieblingsgeschäfts ein.";
                        break;
                    case 3:
                        item.bez = "Coupon einlösen. Löse deine Coupons ein und genieße Vorteile wie Rabatte oder andere Vergünstigungen.";
                        break;
                    case 4:
                        item.bez = "Shops abonnieren. Abonniere deine Lieblingsgeschäfte und verpasse keine Angebote mehr.";
                        break;
                    case 5:
                        item.bez = "Freunde werben. Erzähle deinen Freunden von der GEM2GO App und erhalte so noch mehr Hero Coins.";
                        break;
                    case 6:
                        item.bez = "Viel Spaß beim Shoppen.";
                        break;
                    default:
                        item.bez = "";
                        break;
                }
                imageSources.Add(item);
            }

            // One template serves all slides: image on top, a centred, padded caption below it.
            DataTemplate carouselTemplate = new DataTemplate(() =>
            {
                StackLayout sl = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,

                };

                CachedImageFF img = new CachedImageFF(false)
                {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                // Image source and height come from each localImageItem through bindings, so
                // per-slide values need no code in the template.
                img.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Source");
                img.SetBinding(VisualElement.HeightRequestProperty, "Height");

                sl.Children.Add(img);


                StackLayout gc = new StackLayout
                {

                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)

                };

                TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                lblText.LineBreakMode = LineBreakMode.WordWrap;
                lblText.TextColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorDetailText);

                lblText.HorizontalTextAlignment = TextAlignment.Center;

                // Any change on the label, including the Title binding filling it, puts the whole
                // slide stack into the accessibility tree and names it after the caption, so a
                // screen reader reads the slide as one element; the label and image are removed
                // from the tree below so the text is not read twice.
                lblText.PropertyChanged += (s, e) =>
                {
                    AutomationProperties.SetIsInAccessibleTree(sl, true);
                    AutomationProperties.SetName(sl, lblText.Text);
                };

                lblText.SetBinding(Label.TextProperty, "Title");
                AutomationProperties.SetIsInAccessibleTree(lblText, false);
                AutomationProperties.SetIsInAccessibleTree(img, false);

                gc.Children.Add(lblText);
                sl.Children.Add(gc);

                return sl;
            });

            carouselBonusIntro.BindingContext = new localImageItem();
            carouselBonusIntro.ItemTemplate = carouselTemplate;
            carouselBonusIntro.ItemsSource = imageSources;
            // This handler is what closes the intro when the user swipes to the last slide.
            carouselBonusIntro.Scrolled += Carousel_ScrolledBonusWeltIntro;


            // The indicator is not attached to the carousel; its Position is only changed in
            // Carousel_ScrolledBonusWeltIntro, and on iOS it is hidden altogether.
            i = new IndicatorView();
            if (Device.RuntimePlatform == Device.iOS)
            {
                i.IsVisible = false;
            }
            i.Padding = new Thickness(0, 5, 0, 10);
            i.SetBinding(IndicatorView.IndicatorColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorNavBarInaktiv)));
            i.SetBinding(IndicatorView.SelectedIndicatorColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.BonusweltColor)));
            i.HorizontalOptions = LayoutOptions.Center;
            i.Position = 0;
            // At most seven dots are shown, one for each captioned slide.
            i.ItemsSource = imageSources.Take(7);

            alCarouselBonusIntro.Children.Add(carouselBonusIntro);
            alCarouselBonusIntro.Children.Add(i);

            //#0 ALRoot (Content)
            AbsoluteLayout.SetLayoutBounds(alCarouselBonusIntro, new Rectangle(0, 0, 1, 1));
            // Bounds 0,0,1,1 with proportional size make the carousel stack fill the whole
            // overlay.
            AbsoluteLayout.SetLayoutFlags(alCarouselBonusIntro, AbsoluteLayoutFlags.SizeProportional);
            alCarouselBonusIntro.ForceLayout();
            alRootBonusIntro.Children.Add(alCarouselBonusIntro);

            // Tapping the close icon ends the intro at once, whatever slide is showing.
            var gestureTimesTap = new TapGestureRecognizer();
            gestureTimesTap.Tapped += (s, e) =>
            {
                RemoveBonusweltIntro();
            };

            FontAwesomeIconTextLabel lblTimes = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
            lblTimes.Text = FontAwesome.FATimes;
            // Right padding is 1% of the container height; the font size below is two thirds of
            // the bar height, e.g. a 60-high bar gives 40.
            lblTimes.Padding = new Thickness(0, 0, (LayoutSettings.appContainerHeight * 0.01), 0);
            lblTimes.HorizontalTextAlignment = TextAlignment.End;
            lblTimes.VerticalTextAlignment = TextAlignment.Center;
            lblTimes.AltText = AppResourceTexts.sprclosewindow;
            lblTimes.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) /1.5;
            lblTimes.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBlack)));
            lblTimes.GestureRecognizers.Add(gestureTimesTap);
            //#1 ALRoot (TimesButton)
            AbsoluteLayout.SetLayoutBounds(lblTimes, new Rectangle(0.99, 0.01, -1, -1));
            AbsoluteLayout.SetLayoutFlags(lblTimes, AbsoluteLayoutFlags.PositionProportional);
            alRootBonusIntro.Children.Add(lblTimes);
            //#5 rootLayout (InfoRootLayout)
            AbsoluteLayout.SetLayoutBounds(alRootBonusIntro, new Rectangle(0, 0, 1, 1));
            // The overlay fills all of alRootLayout and, being added last, covers the page
            // content.
            AbsoluteLayout.SetLayoutFlags(alRootBonusIntro, AbsoluteLayoutFlags.All);
            alRootLayout.Children.Add(alRootBonusIntro);
        }

        /// <summary>
        /// Does nothing once invoked is set, so after the closing swipe further scroll events are
        /// ignored.
        /// </summary>
        private void Carousel_ScrolledBonusWeltIntro(object sender, ItemsViewScrolledEventArgs e)
        {
            if (!invoked)
            {

                // The last dot selectable here is Count − 2: with 7 slides, positions 0–5 select
                // their own dot and position 6 keeps dot 5 selected.
                if (carouselBonusIntro.Position > imageSources.Count - 2)
                {
                    i.Position = imageSources.Count - 2;
                }
                else
                {
                    i.Position = carouselBonusIntro.Position;
                }

                // Closing needs both the carousel position at or past the last index and the
                // centred item being the last one, e.g. Position 6 and CenterItemIndex 6 with 7
                // slides, so a swipe that only nears the end does not close it.
                if ((!invoked && carouselBonusIntro.Position >= imageSources.Count - 1) && e.CenterItemIndex == imageSources.Count - 1)
                {
                    invoked = true;

                    RemoveBonusweltIntro();
                }
            }
        }
        /// <summary>
        /// Hides rather than removes: the overlay stays a child of alRootLayout but becomes
        /// input-transparent, invisible and moved out of bounds, while the page content takes input
        /// again. Does nothing if the intro was never built.
        /// </summary>
        public void RemoveBonusweltIntro()
        {
            if (alRootBonusIntro != null)
            {
                alRootBonusIntro.InputTransparent = true;
                alRootLayout.Children[0].InputTransparent = false;
                alRootBonusIntro.IsVisible = false;
                alRootBonusIntro.TranslationY = LayoutSettings.appContainerOutOfBounds;
            }
        }
        /// <summary>
        /// Re-feeds the highlight carousels with their own lists. The empty list in between is
        /// needed because setting a bindable property to the value it already holds raises no
        /// change, so the carousel would not rebuild its items.
        /// </summary>
        private void cnc()
        {
            if (alCarousel != null && carousel.ItemsSource != null && highlightItems != null && highlightItems.Count > 0)
            {
                carousel.ItemsSource = new List<highlightItem>();
                carousel.ItemsSource = highlightItems;
            }
            if (carouselTop != null)
            {

                carouselTop.ItemsSource = new List<highlightItem>();
                carouselTop.ItemsSource = highlightItemsTop;
            }
        }
        /// <summary>
        /// Runs the same steps as cnc.
        /// </summary>
        private void cnd()
        {
            if (alCarousel != null && carousel.ItemsSource != null && highlightItems != null && highlightItems.Count > 0)
            {
                carousel.ItemsSource = new List<highlightItem>();
                carousel.ItemsSource = highlightItems;
            }
            if (carouselTop != null)
            {

                carouselTop.ItemsSource = new List<highlightItem>();
                carouselTop.ItemsSource = highlightItemsTop;
            }
        }
    }
}
