/*
 * Shows a swipeable carousel of help images under a close button and raises OnCloseIntro when the
 * user taps that button or scrolls the carousel to its last page. The constructor builds a fixed
 * layout: a grid with a narrow top row for the close label and a second row holding a StackLayout.
 * AddCarousel fills that StackLayout with a fresh CarouselView and rebuilds imageSources, the item
 * list that both the carousel and the item template's accessibility handler read. OnSizeAllocated
 * calls AddCarousel again when the view's width changes, so image heights and side insets are
 * recalculated for the new size.
 */
using System.Collections.Generic;
using System.Linq;

using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;

using Xamarin.Forms;

using zentero.data.sql;


namespace Gem2Go.views
{
    public class IntroPage : ContentView
    {
        private CarouselView carousel;
        /// <summary>
        /// The close event is a parameterless delegate, so subscribers learn only that the intro
        /// should close, not how the user closed it.
        /// </summary>
        private int _currentIndex = 0;
        public delegate void CloseIntro();
        public event CloseIntro OnCloseIntro;
        private bool closeEnabled;
        private StackLayout slBullets;
        private AbsoluteLayout alImages;

        /// <summary>
        /// The carousel's items, replaced on every AddCarousel call; each item template also
        /// searches this list to find its spoken description.
        /// </summary>
        private List<localImageItem> imageSources;

        private StackLayout alCarousel;
        private Grid main;
        private string[] _introImages = new string[] { "introneu1.svg", "introneu2.svg", "introneu3.svg", "introneu4.svg", "introneu5.svg", "introneu6.svg" };

        TapGestureRecognizer tgr;

        /// <summary>
        /// Width from the last size allocation; 0 means no width has been recorded yet, so the
        /// first layout pass only stores it and does not rebuild.
        /// </summary>
        double curWidth = 0;



        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Ignores zero widths and repeated allocations at the same width, for example the
            // several passes a single layout can produce.
            if (width > 0  && width != curWidth)
            {
                if (curWidth != 0)
                {
                    // The rebuild is posted to the main thread instead of running inside the
                    // layout callback, because it changes the visual tree and forces layout again.
                    Device.BeginInvokeOnMainThread(() =>
                     {
                         if (main != null && alCarousel != null && carousel.ItemsSource != null && imageSources != null && imageSources.Count > 0)
                         {
                             main.WidthRequest = LayoutSettings.appContainerWidthCurrent;

                             // Clearing each Source before the list is dropped unbinds the old
                             // images from the carousel items that still show them.
                             foreach (localImageItem imageItem in imageSources)
                             {
                                 imageItem.Source = null;
                             }

                             imageSources.Clear();

                             main.ForceLayout();

                             AddCarousel();
                         }
                     });
                }

                // Stored after the check, so with a first width of 400 and a later width of 800,
                // only the 800 pass rebuilds the carousel.
                curWidth = width;
            }
        }

        public IntroPage(bool initialShow)
        {
            closeEnabled = !initialShow;

            this.BackgroundColor = Color.White;

            var aLayoutMain = new AbsoluteLayout();

            var gMain = new Grid();
            gMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The top row is the bar height divided by 1.5; the close label below uses the same
            // value as its font size, so the icon fills its row.
            gMain.RowDefinitions.Add(new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 1.5 });
            gMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            gMain.RowSpacing = 0;
            gMain.WidthRequest = LayoutSettings.appContainerWidthCurrent;
            main = gMain;

            AbsoluteLayout.SetLayoutBounds(main, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(main, AbsoluteLayoutFlags.SizeProportional);

            //close button
            TapGestureRecognizer tgrClick = new TapGestureRecognizer();
            tgrClick.Tapped += (s, e) =>
            {
                DoCloseIntro();
            };

            var btnClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
            btnClose.Text = FontAwesome.FATimes;
            btnClose.Padding = new Thickness(0, 0, LayoutSettings.appContainerHeight * 0.01, 0);
            btnClose.HorizontalTextAlignment = TextAlignment.End;
            btnClose.VerticalTextAlignment = TextAlignment.Center;

            // AltText is the description read out for the icon-only close label.
            btnClose.AltText = AppResourceTexts.sprscloseintro;//close
			var btnCloseHeight = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 1.5;
			btnClose.CustomFontSize = btnCloseHeight;

			btnClose.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorNavBarInaktiv)));

			btnClose.GestureRecognizers.Add(tgrClick);
            main.Children.Add(btnClose, 0, 0);

            //carousel
            var alCarousel = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            this.alCarousel = alCarousel;

            // The StackLayout field must be assigned before this call, because AddCarousel adds
            // the carousel to it.
            AddCarousel();

            main.Children.Add(this.alCarousel, 0, 1);

            aLayoutMain.Children.Add(main);

            this.Content = aLayoutMain;

        }

        /// <summary>
        /// Starts over each time: clears the old carousel, rebuilds imageSources, sets the template
        /// and scroll handler, then forces layout.
        /// </summary>
        public void AddCarousel()
        {
            alCarousel.Children.Clear();
            carousel = null;

            alCarousel.ForceLayout();


            carousel = new CarouselView();
            carousel.WidthRequest = main.WidthRequest;


            // When the container is wider than tall, each side shows a quarter of the grid width
            // of the neighbouring pages; otherwise the peek on each side is twice the left content
            // spacing.
            carousel.PeekAreaInsets = new Thickness(LayoutSettings.appContainerWidthCurrent > LayoutSettings.appContainerHeightCurrent ? main.WidthRequest / 4 : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 2, 0);
            carousel.Position = 0;
            carousel.VerticalOptions = LayoutOptions.FillAndExpand;
            carousel.HorizontalOptions = LayoutOptions.FillAndExpand;
            carousel.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
            {
                ItemSpacing = 0,
                SnapPointsAlignment = SnapPointsAlignment.Center,
                SnapPointsType = SnapPointsType.Mandatory
            };
            carousel.ItemsSource = new List<localImageItem>();
            // On iOS the carousel itself is hidden from the accessibility tree; each page's layout
            // gets its own accessible name in the item template.
            if (Device.RuntimePlatform == Device.iOS)
            {
                carousel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            }

            imageSources = new List<localImageItem>();

            for (int i = 0; i < _introImages.Length; i++)
            {
                var liItem = new localImageItem();
                // Each image is as tall as the container minus the top/bottom bar height and the
                // bottom safe-area inset.
                liItem.Height = LayoutSettings.appContainerHeightCurrent - LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) - Tools.safeArea.Bottom;
                // The file name is passed unchanged for the first two platform arguments; the
                // third argument adds an Assets/ folder prefix.
                liItem.Source = new SvgImageSource(ImageSource.FromFile(DeviceExtensions.OnPlatform(_introImages[i], _introImages[i], "Assets/" + _introImages[i])), 0, (int)liItem.Height, true);
                // Indexes 0 to 4 get a help text, and the first page joins two texts with a space;
                // any higher index leaves bez unset.
                switch (i)
                {
                    case 0:
                        liItem.bez = AppResourceTexts.lblIntroHilfe + " " + AppResourceTexts.lblIntroHilfe1;
                        break;
                    case 1:
                        liItem.bez = AppResourceTexts.lblIntroHilfe2;
                        break;
                    case 2:
                        liItem.bez = AppResourceTexts.lblIntroHilfe3;
                        break;
                    case 3:
                        liItem.bez = AppResourceTexts.lblIntroHilfe4;
                        break;
                    case 4:
                        liItem.bez = AppResourceTexts.lblIntroHilfe5;
                        break;
                    default:
                        break;
                }
                imageSources.Add(liItem);
            }

            DataTemplate dt = new DataTemplate(() =>
            {
                StackLayout sl = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var img = new CachedImageFF(false, true)
                {
                    Aspect = Aspect.AspectFit,
                    DownsampleToViewSize = true
                };

                img.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
                img.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, nameof(localImageItem.Source));
                img.SetBinding(VisualElement.HeightRequestProperty, nameof(localImageItem.Height));

                // Runs on every property change of the image, including when the Source binding
                // sets a new source for a recycled template. It finds the item whose Source is the
                // same object and uses its bez as the page's accessible name.
                img.PropertyChanged += (s, e) =>
                {
                    var imgTemp = imageSources.FirstOrDefault(f => f.Source == img.Source);
                    if (imgTemp != null)
                    {
                        sl.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
                        sl.SetValue(AutomationProperties.NameProperty, imgTemp.bez);
                    }


                };

                sl.Children.Add(img);

                return sl;
            });


            carousel.BindingContext = new localImageItem();
            carousel.ItemTemplate = dt;

            // Assigned only after the list is filled, so the carousel never binds to a partly
            // built list.
            carousel.ItemsSource = imageSources;

            carousel.Scrolled += Carousel_Scrolled;
            carousel.ScrollToRequested += Carousel_ScrollToRequested;


            alCarousel.Children.Add(carousel);

            AbsoluteLayout.SetLayoutBounds(alCarousel, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alCarousel, AbsoluteLayoutFlags.SizeProportional);

            alCarousel.ForceLayout();
        }

        private void Carousel_ScrollToRequested(object sender, ScrollToRequestEventArgs e)
        {

        }

        private void Carousel_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // With six images this closes only when Position is at least 5 and the centered item
            // index is 5; both conditions must hold.
            if (carousel.Position >= imageSources.Count - 1 && e.CenterItemIndex == imageSources.Count - 1)
            {
                DoCloseIntro();
            }
        }

        public void SwipeGesture(bool leftToRight)
        {
        }

        /// <summary>
        /// Raises the event only when a handler is subscribed; without one, the tap or the final
        /// swipe does nothing.
        /// </summary>
        private void DoCloseIntro()
        {
            if (OnCloseIntro != null)
            {
                OnCloseIntro();
            }
        }
    }
}
