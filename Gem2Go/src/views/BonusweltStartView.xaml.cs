/*
 * Builds one tappable card row for the Bonuswelt start view out of code-constructed Xamarin.Forms
 * views, all bound by property name against the row's binding context (Title, Image, Gewinnspiel
 * values, TypIcon and visibility flags). The image from imgStart is wrapped by getDarkedImage, and
 * the returned AbsoluteLayout becomes the shared canvas: the title bar, the Gewinnspiel overlay,
 * the type-icon flag and a loading shimmer are all stacked into its children in a deliberate
 * z-order. The shimmer stays over the image until imgStart raises AfterLoading, and title changes
 * move the accessible name onto the row or the image depending on the platform. A tap passes the
 * bound Item on to DoSwitchContent.
 */
using Gem2Go.Contracts.Views;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public partial class BonusweltStartView : ViewContainer, IGemeindeStartView
    {
        /// <summary>
        /// Returns the finished Grid typed as object. Every element is created fresh on each call,
        /// so each row owns its own views, handlers and bindings.
        /// </summary>
        private object itemRow()
        {
            // One star column and one row, so the card fills the row's width. The horizontal
            // padding is a quarter of the content spacing, e.g. a ContentSpacingLeft of 20 gives a
            // left padding of 5.
            Grid itemRow = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{ Width = GridLength.Star },
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition(),
                },
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 4, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 4, 0),
            };

            // The image asks for the preferred size from isvcCarousel. Its HeightRequest is reused
            // below to cap a font size and to size the shimmer, so it must be set before those
            // lines run.
            CachedImageFF imgStart = new CachedImageFF
            {
                HeightRequest = isvcCarousel.PreferedHeight,
                WidthRequest = isvcCarousel.PreferedWidth,
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.Start,
            };
            // Kept out of the accessibility tree at first; the lblTitle handler further down puts
            // it back with a name on iOS once a title arrives.
            AutomationProperties.SetIsInAccessibleTree(imgStart, false);
            // Only the size is proportional, so (0, 0, 1, 1) means full width and height at the
            // layout's origin.
            AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);

            // From here on the extra layers are added to darkedImage. The child order sets drawing
            // order, because later children are drawn over earlier ones.
            AbsoluteLayout darkedImage = getDarkedImage(imgStart);
            AbsoluteLayout.SetLayoutBounds(darkedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(darkedImage, AbsoluteLayoutFlags.SizeProportional);

            // Bar pinned to the bottom of the card that shows the title. It starts hidden and only
            // appears when ShowTitleBar binds to true.
            AbsoluteLayout topBar = new AbsoluteLayout { IsVisible = false };
            topBar.VerticalOptions = LayoutOptions.End;
            topBar.HorizontalOptions = LayoutOptions.FillAndExpand;

            // A semi-transparent box (opacity 0.65) in the Bonuswelt colour, so the image shows
            // through under the white title text.
            BoxView backTopBar = new BoxView { Color = ThemeColor.Instance.ColorBonusWeltMainColor, Opacity = 0.65 };
            AbsoluteLayout.SetLayoutBounds(backTopBar, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backTopBar, AbsoluteLayoutFlags.SizeProportional);

            // CornerRadius takes top-left, top-right, bottom-left and bottom-right in that order,
            // so only the bottom two corners are rounded to match the card's lower edge. Clipping
            // makes the box inside follow that shape.
            TorreviaPancake pancakeTopbar = new TorreviaPancake
            {
                Border = new TorreviaBorder { Color = Color.Transparent, Thickness = 0 },
                CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor),
                Padding = 0,
                Content = backTopBar,
                HasShadow = false,
                IsClippedToBounds = true,
            };
            AbsoluteLayout.SetLayoutBounds(pancakeTopbar, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(pancakeTopbar, AbsoluteLayoutFlags.SizeProportional);
            topBar.Children.Add(pancakeTopbar);

            // The text is bound at the very end of the method, after the PropertyChanged handler
            // is attached, so the first title value also updates the accessible name.
            TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle, null);
            lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
            lblTitle.VerticalTextAlignment = TextAlignment.Center;
            lblTitle.HorizontalTextAlignment = TextAlignment.Center;
            lblTitle.TextColor = Color.White;

            // Centres the title and adds 5 × reduzeFaktor above and below it inside the bar.
            StackLayout StackTitle = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor),
                Children =
                {
                    lblTitle,
                }
            };
            // Only size is proportional here, so the y of 1 is an absolute one-unit offset rather
            // than the bottom edge.
            AbsoluteLayout.SetLayoutBounds(StackTitle, new Rectangle(0, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(StackTitle, AbsoluteLayoutFlags.SizeProportional);
            topBar.Children.Add(StackTitle);

            // Position and width are proportional and height is -1. The bar therefore sits at the
            // bottom (y = 1), spans the full width and uses its own HeightRequest.
            AbsoluteLayout.SetLayoutBounds(topBar, new Rectangle(0, 1, 1, -1));
            AbsoluteLayout.SetLayoutFlags(topBar, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            // The bar is twice the title font size tall, e.g. a font of 18 gives 36. titleStack
            // later reuses this value for its bottom padding.
            topBar.HeightRequest = lblTitle.CustomFontSize * 2;
            darkedImage.Children.Add(topBar);
            topBar.SetBinding(VisualElement.IsVisibleProperty, nameof(BonusweltStartViewModel.ShowTitleBar));

            // The Gewinnspiel overlay covers the whole card. It starts hidden and its visibility
            // is bound to GewinnspielAngemeldet.
            BoxView bottomBackground = new BoxView { Color = ThemeColor.Instance.ColorBonusWeltMainColor, Opacity = 0.65 };
            AbsoluteLayout frontBox = new AbsoluteLayout { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(bottomBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bottomBackground, AbsoluteLayoutFlags.SizeProportional);

            TorreviaPancake pancakeBottom = new TorreviaPancake
            {
                Border = new TorreviaBorder { Color = Color.Transparent, Thickness = 0 },
                CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor),
                Padding = 0,
                Content = bottomBackground,
                HasShadow = false,
                IsClippedToBounds = true,
            };
            AbsoluteLayout.SetLayoutBounds(pancakeBottom, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(pancakeBottom, AbsoluteLayoutFlags.SizeProportional);
            frontBox.Children.Add(pancakeBottom);

            // Row 0 (star) takes the leftover height for the statistics block. Row 1 (auto) holds
            // the bottom title at its natural height.
            Grid gridGewinnspiel = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition{ Width = GridLength.Star },
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
            };
            AbsoluteLayout.SetLayoutBounds(gridGewinnspiel, new Rectangle(0, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(gridGewinnspiel, AbsoluteLayoutFlags.SizeProportional);

            TextLabel lblGueltigBis = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle, null);
            lblGueltigBis.LineBreakMode = LineBreakMode.TailTruncation;
            lblGueltigBis.VerticalTextAlignment = TextAlignment.Center;
            lblGueltigBis.HorizontalTextAlignment = TextAlignment.Center;
            lblGueltigBis.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.GewinnspielGueltigBis));
            lblGueltigBis.TextColor = Color.White;

            // The large count of collected Lose, right-aligned so that it sits against the ticket
            // icon that follows it.
            TextLabel lblLoseGesammelt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGewinnspielFotoHeader, null);
            lblLoseGesammelt.LineBreakMode = LineBreakMode.TailTruncation;
            lblLoseGesammelt.VerticalTextAlignment = TextAlignment.Center;
            lblLoseGesammelt.HorizontalTextAlignment = TextAlignment.End;
            lblLoseGesammelt.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.GewinnspielAnzahllosegesammelt));
            lblLoseGesammelt.TextColor = Color.White;
            // Caps the count's font at a fifth of the image height. With a height of 200, a style
            // size of 48 is lowered to 40. The two small labels and the ticket icon take their
            // sizes from this value, so the cap must come first.
            if (lblLoseGesammelt.CustomFontSize > imgStart.HeightRequest / 5)
            {
                lblLoseGesammelt.CustomFontSize = imgStart.HeightRequest / 5;
            }

            TextLabel lblLoseGesammeltText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGewinnspielFotoHeader, null);
            lblLoseGesammeltText.LineBreakMode = LineBreakMode.TailTruncation;
            lblLoseGesammeltText.VerticalTextAlignment = TextAlignment.Center;
            lblLoseGesammeltText.HorizontalTextAlignment = TextAlignment.Start;
            // Half the count size minus 3, e.g. 40 gives 17, so that the two stacked caption lines
            // fit beside the large number.
            lblLoseGesammeltText.CustomFontSize = lblLoseGesammelt.CustomFontSize * 0.5 - 3;
            lblLoseGesammeltText.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.GewinnspielAnzahllosegesammeltString));
            lblLoseGesammeltText.TextColor = Color.White;

            TextLabel lblBonusGesammelt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGewinnspielFotoHeader, null);
            lblBonusGesammelt.LineBreakMode = LineBreakMode.TailTruncation;
            lblBonusGesammelt.VerticalTextAlignment = TextAlignment.Center;
            lblBonusGesammelt.HorizontalTextAlignment = TextAlignment.Start;
            lblBonusGesammelt.CustomFontSize = lblLoseGesammelt.CustomFontSize * 0.5 - 3;
            // Static resource text with no binding, shown under the bound caption.
            lblBonusGesammelt.Text = AppResourceTexts.lblBonusGesammelt;
            lblBonusGesammelt.TextColor = Color.White;

            TextLabel lblNaechstesLos = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle, null);
            lblNaechstesLos.LineBreakMode = LineBreakMode.TailTruncation;
            lblNaechstesLos.VerticalTextAlignment = TextAlignment.Center;
            lblNaechstesLos.HorizontalTextAlignment = TextAlignment.Center;
            lblNaechstesLos.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.GewinnspielAnzahlnaechstelosString));
            lblNaechstesLos.TextColor = Color.White;

            // Text colours are transparent and the font size is 0, so the bar draws no percentage
            // text. Both gradient ends bind to white, which gives a plain white fill for
            // GewinnspielProgress.
            GradientProgressBar progressBar = new GradientProgressBar
            {
                BarBackgroundColor = Color.Transparent,
                CornerRadius = 0,
                HeightRequest = LayoutSettings.reduzeFaktor * 4,
                TextColor = Color.Transparent,
                AlternativeTextColor = Color.Transparent,
                FontSize = 0,
                VerticalOptions = LayoutOptions.Center,
            };
            progressBar.SetBinding(GradientProgressBar.PercentageProperty, nameof(BonusweltStartViewModel.GewinnspielProgress));
            progressBar.SetBinding(GradientProgressBar.GradientStartColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(propertyName: nameof(ThemeColor.White)));
            progressBar.SetBinding(GradientProgressBar.GradientEndColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(propertyName: nameof(ThemeColor.White)));

            // Vertical order: validity line, then count plus ticket icon plus captions in one
            // horizontal row, then the next-Los text, then the bordered progress bar. The padding
            // is 1.5 times the content spacing on each side.
            StackLayout stackGewinnspiel = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 1.5, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) * 1.5, 0),
                Children =
                {
                    lblGueltigBis,
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        Children =
                        {
                            lblLoseGesammelt,
                            new FontAwesomeIconTextLabel
                            {
                                CustomFont = TextLabel.FontStyle.FontAwesomeSolid,
                                CustomFontSize = lblLoseGesammelt.CustomFontSize,
                                VerticalTextAlignment = TextAlignment.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                TextColor = lblLoseGesammelt.TextColor,
                                Text = FontAwesome.FATicket,
                            },
                            new StackLayout
                            {
                                Spacing = 0,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Children =
                                {
                                    lblLoseGesammeltText,
                                    lblBonusGesammelt,
                                },
                            },
                        },
                    },
                    lblNaechstesLos,
                    new StackLayout
                    {
                        Padding = new Thickness(1 * LayoutSettings.reduzeFaktor, 3 * LayoutSettings.reduzeFaktor, 0, 0),
                        Children =
                        {
                            new TorreviaPancake
                            {
                                // A 1-unit white border with corners of 5 × reduzeFaktor outlines
                                // the progress track. Its transparent background lets the overlay
                                // show inside the unfilled part.
                                Border = new TorreviaBorder { Color = Color.White, Thickness = 1 },
                                CornerRadius = 5 * LayoutSettings.reduzeFaktor,
                                Padding = 0,
                                Content = progressBar,
                                HasShadow = false,
                                IsClippedToBounds = true,
                            },
                        },
                    },
                },
            };
            // The statistics block goes into row 0, the star row.
            gridGewinnspiel.Children.Add(stackGewinnspiel, 0, 0);

            // A second title label inside the overlay, bound to the same Title, so the title stays
            // visible while the overlay covers the top bar.
            TextLabel lblTitleBottom = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle, null);
            lblTitleBottom.LineBreakMode = LineBreakMode.TailTruncation;
            lblTitleBottom.VerticalTextAlignment = TextAlignment.Center;
            lblTitleBottom.HorizontalTextAlignment = TextAlignment.Center;
            lblTitleBottom.TextColor = Color.White;
            lblTitleBottom.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.Title));

            // The bottom padding is a quarter of the top bar's height, e.g. 36 / 2 / 2 = 9. This
            // relies on topBar.HeightRequest being set earlier in the method.
            StackLayout titleStack = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), topBar.HeightRequest / 2 / 2),
                Children =
                {
                    lblTitleBottom,
                },
            };
            // The title goes into the auto row at the bottom of the grid.
            gridGewinnspiel.Children.Add(titleStack, 0, 1);

            frontBox.Children.Add(gridGewinnspiel);
            AbsoluteLayout.SetLayoutBounds(frontBox, new Rectangle(0, 0, 1, 1));
            // All flags make (0, 0, 1, 1) proportional in both position and size, so the overlay
            // fills the card exactly.
            AbsoluteLayout.SetLayoutFlags(frontBox, AbsoluteLayoutFlags.All);
            darkedImage.Children.Add(frontBox);
            // Added after topBar, so when both are visible the overlay draws above the title bar.
            frontBox.SetBinding(VisualElement.IsVisibleProperty, nameof(BonusweltStartViewModel.GewinnspielAngemeldet));

            // TYP ICON
            AbsoluteLayout topRightIconFlag = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
            };

            // Flag background in the Bonuswelt colour. Its opacity is bound to TypIconOpacity
            // instead of a fixed value, unlike the two other bars.
            BoxView backTopRightIconFlag = new BoxView { Color = ThemeColor.Instance.ColorBonusWeltMainColor };
            backTopRightIconFlag.SetBinding(VisualElement.OpacityProperty, nameof(BonusweltStartViewModel.TypIconOpacity));
            AbsoluteLayout.SetLayoutBounds(backTopRightIconFlag, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backTopRightIconFlag, AbsoluteLayoutFlags.SizeProportional);

            // Rounds top-right and bottom-left, the corner pair set by CornerRadius(0, r, r, 0).
            TorreviaPancake pancakeTopRightIconFlag = new TorreviaPancake
            {
                Border = new TorreviaBorder { Color = Color.Transparent, Thickness = 0 },
                CornerRadius = new CornerRadius(0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor, 0),
                Padding = 0,
                Content = backTopRightIconFlag,
                HasShadow = false,
                IsClippedToBounds = true,
            };
            AbsoluteLayout.SetLayoutBounds(pancakeTopRightIconFlag, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(pancakeTopRightIconFlag, AbsoluteLayoutFlags.SizeProportional);
            topRightIconFlag.Children.Add(pancakeTopRightIconFlag);

            // The icon glyph comes from the TypIcon binding. It copies the title's font size and
            // white colour, so the flag's height scales with the title style.
            FontAwesomeIconTextLabel lblTypIcon = new FontAwesomeIconTextLabel
            {
                CustomFont = TextLabel.FontStyle.FontAwesomeSolid,
                CustomFontSize = lblTitle.CustomFontSize,
                TextColor = lblTitle.TextColor,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
            lblTypIcon.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.TypIcon));

            StackLayout stackTypIcon = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    lblTypIcon,
                },
            };
            AbsoluteLayout.SetLayoutBounds(stackTypIcon, new Rectangle(0, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackTypIcon, AbsoluteLayoutFlags.SizeProportional);
            topRightIconFlag.Children.Add(stackTypIcon);

            // Proportional position (1, 0) anchors the flag at the top right, with a proportional
            // width of 1 and a height taken from HeightRequest through the -1.
            AbsoluteLayout.SetLayoutBounds(topRightIconFlag, new Rectangle(1, 0, 1, -1));
            AbsoluteLayout.SetLayoutFlags(topRightIconFlag, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            // The glyph size plus 10 × reduzeFaktor above and below, e.g. 18 + 2 × 10 = 38 when
            // the factor is 1.
            topRightIconFlag.HeightRequest = lblTypIcon.CustomFontSize + 2 * (10 * LayoutSettings.reduzeFaktor);
            // Shifts the flag one unit right and one unit up, onto the card's top-right edge.
            topRightIconFlag.TranslationX = 1;
            topRightIconFlag.TranslationY = -1;
            topRightIconFlag.SetBinding(VisualElement.IsVisibleProperty, nameof(BonusweltStartViewModel.TypIconVisible));
            // Added after the overlay, so the type icon is drawn above both the title bar and the
            // Gewinnspiel overlay.
            darkedImage.Children.Add(topRightIconFlag);

            // SHIMMER
            BoxView shimmerBackground = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            // The shimmer's content is a background-coloured box that fills its single grid cell.
            shimmerBackground.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(propertyName: nameof(ThemeColor.ColorBackgroundEven)));

            // Placeholder shown while the image loads, with the same requested size as imgStart.
            SfShimmer shimmer = new SfShimmer()
            {
                CustomView = new Grid()
                {
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition{ Width = GridLength.Star },
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition{ Height = GridLength.Star },
                    },
                    Children =
                    {
                        { shimmerBackground, 0, 0 },
                    },
                },
                WidthRequest = imgStart.WidthRequest,
                HeightRequest = imgStart.HeightRequest,
            };
            // Wave and base colours come from ThemeColor bindings, so they follow theme changes.
            shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(propertyName: nameof(ThemeColor.ColorWhite)));
            shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(propertyName: nameof(ThemeColor.ColorBackgroundEven)));
            AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);
            // Three children were already added above, so index 1 is always in range. The shimmer
            // lands right after the first child from getDarkedImage, drawn over that child and
            // under every layer added later.
            darkedImage.Children.Insert(1, shimmer);

            // The Item binding is attached only after the first load has finished.
            imgStart.AfterLoading += (sender, ev) =>
            {
                imgStart.SetBinding(CachedImageFF.ItemProperty, "Item");

                // Shimmer updates are queued onto the main thread because they change visible UI
                // from inside an event handler. Turning IsActive off stops the animation, and
                // hiding the shimmer reveals the image.
                Device.BeginInvokeOnMainThread(() =>
                {
                    shimmer.IsActive = false;
                    shimmer.IsVisible = false;
                });
            };

            // Fires on every property change of lblTitle, but it only acts on changes to Text.
            lblTitle.PropertyChanged += (sender, ev) =>
            {
                if (ev.PropertyName == Label.TextProperty.PropertyName)
                {
                    // On platforms other than iOS the whole row is announced by the title. On iOS
                    // the image is added back to the tree and carries the title instead.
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
            // The binding is set after the handler is attached, so the first title value also runs
            // the accessibility logic above.
            lblTitle.SetBinding(Label.TextProperty, nameof(BonusweltStartViewModel.Title));
            // One-way binding of the view model's Image to the image's URL source, passed together
            // with isvcCarousel.
            imgStart.SetBinding(CachedImageFF.CacheUrlSource, nameof(BonusweltStartViewModel.Image), BindingMode.OneWay, isvcCarousel);

            // Outer card with all four corners rounded and clipping on, so the image and every
            // layer are cut to the rounded shape.
            var frontCard = 
            new TorreviaPancake
            {
                Border = new TorreviaBorder { Color = Color.Transparent, Thickness = 0 },
                CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                Padding = 0,
                Content = darkedImage,
                HasShadow = false,
                IsClippedToBounds = true,
            };

            itemRow.Children.Add(frontCard, 0, 0);

            // Tapped passes the row as sender and a TappedEventArgs whose Parameter carries the
            // CommandParameter, here the bound Item, on to DoSwitchContent.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
            tapGestureRecognizer.Tapped += (sender, ev) => DoSwitchContent(sender, ev);
            itemRow.GestureRecognizers.Add(tapGestureRecognizer);

            // On platforms other than iOS the row is put into the accessibility tree as a single
            // element. On iOS the image fills that role once a title has arrived.
            if (Device.RuntimePlatform != "iOS")
            {
                AutomationProperties.SetIsInAccessibleTree(itemRow, true);
            }

            return itemRow;
        }
    }
}
