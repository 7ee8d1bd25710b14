/*
 * Builds the data template for one highlight card of the bonus area's carousels. Each card is a
 * grid row holding a rounded frame around imageLayout, the layout getDarkedImage builds around the
 * card image. The template adds to it a bottom title bar, an overlay with the Gewinnspiel counters
 * and progress bar, a type icon badge and a shimmer placeholder shown until the image has loaded.
 * Texts, the progress value and the visibility of the bar, overlay and badge all come from
 * bindings on the item, so one template fits every item. A tap hands the item on through
 * DoSwitchContent.
 */
using System;
using Xamarin.Forms;
using Syncfusion.XForms.Shimmer;
using Gem2Go.Contracts.Views;
using Xamarin.Forms.PancakeView;
using Gem2Go.Contracts.Models;

namespace Gem2Go.views
{
	public partial class BonusweltStartView :ViewContainer, IGemeindeStartView
    {
		/// <summary>
		/// The factory lambda runs once for every card view the carousel creates, so every control
		/// and event handler below belongs to a single card and captures only that card's controls.
		/// </summary>
		protected DataTemplate getHighLightTemplate()
		{
			return new DataTemplate(() =>
			{
				// One star column and one row; horizontal padding is a quarter of the content
				// spacing, leaving a small gap between neighbouring cards.
				Grid itemRow = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection() {
						new ColumnDefinition() { Width = GridLength.Star }
					},
					RowDefinitions = new RowDefinitionCollection() {
						new RowDefinition()
					},
					Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)/4,0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)/4, 0)
				};

				// Width and height come from isvcCarousel, which also serves as the value
				// converter of the image binding further down; the shimmer size and the counter
				// font cap reuse this height.
				CachedImageFF imgStart = new CachedImageFF(false, true)
				{
					HeightRequest = isvcCarousel.PreferedHeight,
					WidthRequest = isvcCarousel.PreferedWidth,
					Aspect = Aspect.AspectFill,
					VerticalOptions = LayoutOptions.Start,
				};
				AutomationProperties.SetIsInAccessibleTree(imgStart, false);

				// The image fills its parent; the layout getDarkedImage returns is the one every
				// other layer of the card is added to.
				AbsoluteLayout.SetLayoutBounds(imgStart, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(imgStart, AbsoluteLayoutFlags.SizeProportional);

				AbsoluteLayout imageLayout = getDarkedImage(imgStart);
				AbsoluteLayout.SetLayoutBounds(imageLayout, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(imageLayout, AbsoluteLayoutFlags.SizeProportional);
				
				// Hidden until the item's ShowTitleBar binding turns it on.
				AbsoluteLayout bottomBarLayout = new AbsoluteLayout { IsVisible = false };
				bottomBarLayout.VerticalOptions = LayoutOptions.End;
				bottomBarLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

				BoxView bvDecorBack = new BoxView
				{
					Color = ThemeColor.Instance.ColorBonusWeltMainColor,
					Opacity = 0.65
				};
				AbsoluteLayout.SetLayoutBounds(bvDecorBack, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(bvDecorBack, AbsoluteLayoutFlags.SizeProportional);

				// CornerRadius runs top-left, top-right, bottom-left, bottom-right, so only the
				// bottom corners are rounded, matching the 10·reduzeFaktor radius of the card
				// frame where the bar meets the card's bottom edge.
				TorreviaPancake bottomPancakeBack = new TorreviaPancake
				{
					Border = new TorreviaBorder()
					{
						Thickness = 0,
						Color = Color.Transparent
					},
					CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor),
					Padding = 0,
					Content = bvDecorBack,
					HasShadow = false,
					IsClippedToBounds = true
				};
				AbsoluteLayout.SetLayoutBounds(bottomPancakeBack, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(bottomPancakeBack, AbsoluteLayoutFlags.SizeProportional);


				bottomBarLayout.Children.Add(bottomPancakeBack);

				StackLayout headerLayout = new StackLayout()
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor),
				};

				TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
				lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
				lblTitle.VerticalTextAlignment = TextAlignment.Center;
				lblTitle.HorizontalTextAlignment = TextAlignment.Center;
				lblTitle.TextColor = Color.White;
				headerLayout.Children.Add(lblTitle);

				AbsoluteLayout.SetLayoutBounds(headerLayout, new Rectangle() { X = 0, Y = 1, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(headerLayout, AbsoluteLayoutFlags.SizeProportional);
				bottomBarLayout.Children.Add(headerLayout);
				bottomBarLayout.SetBinding(AbsoluteLayout.IsVisibleProperty, "ShowTitleBar");

				// Proportional X 0 and Y 1 pin the bar to the bottom of the image at full width;
				// height −1 leaves its height to the HeightRequest set next.
				AbsoluteLayout.SetLayoutBounds(bottomBarLayout, new Rectangle() { X = 0, Y = 1, Width = 1, Height = -1 });
				AbsoluteLayout.SetLayoutFlags(bottomBarLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

				// Bar height is twice the title font size, e.g. 16 gives 32; the footer padding of
				// the overlay is derived from this value.
				bottomBarLayout.HeightRequest = lblTitle.CustomFontSize * 2;

				imageLayout.Children.Add(bottomBarLayout);

				BoxView bvHighlightDecorBack = new BoxView
				{
					Color = ThemeColor.Instance.ColorBonusWeltMainColor,
					Opacity = 0.65
				};
				// The overlay stays hidden until GewinnspielAngemeldet binds true; it then covers
				// the whole image with a tinted back and the counter area.
				AbsoluteLayout highlightLayout = new AbsoluteLayout { IsVisible = false };
				AbsoluteLayout.SetLayoutBounds(bvHighlightDecorBack, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(bvHighlightDecorBack, AbsoluteLayoutFlags.SizeProportional);

				TorreviaPancake highlightPancakeBack = new TorreviaPancake
				{
					Border = new TorreviaBorder()
					{
						Thickness = 0,
						Color = Color.Transparent
					},
					CornerRadius = new CornerRadius(0, 0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor),
					Padding = 0,
					Content = bvHighlightDecorBack,
					HasShadow = false,
					IsClippedToBounds = true
				};
				AbsoluteLayout.SetLayoutBounds(highlightPancakeBack, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(highlightPancakeBack, AbsoluteLayoutFlags.SizeProportional);


				highlightLayout.Children.Add(highlightPancakeBack);


				// The star row takes the header with date, counters and progress bar, centred in
				// the free space; the auto row keeps the title footer at the bottom.
				Grid highlightAreaLayout = new Grid
				{
					RowDefinitions = new RowDefinitionCollection() {
						new RowDefinition() {Height = GridLength.Star },
						new RowDefinition() {Height = GridLength.Auto},
					},
					ColumnDefinitions = new ColumnDefinitionCollection() {
						new ColumnDefinition() { Width = GridLength.Star }
					},
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					RowSpacing = 0
				};

				AbsoluteLayout.SetLayoutBounds(highlightAreaLayout, new Rectangle() { X = 0, Y = 1, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(highlightAreaLayout, AbsoluteLayoutFlags.SizeProportional);

				StackLayout shlhHeader = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 1.5, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) * 1.5, 0) };

				TextLabel lblHighlightTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
				lblHighlightTitle.LineBreakMode = LineBreakMode.TailTruncation;
				lblHighlightTitle.VerticalTextAlignment = TextAlignment.Center;
				lblHighlightTitle.HorizontalTextAlignment = TextAlignment.Center;

				// The overlay's top line shows GewinnspielGueltigBis.
				lblHighlightTitle.SetBinding(Label.TextProperty, "GewinnspielGueltigBis");
				lblHighlightTitle.TextColor = Color.White;

				shlhHeader.Children.Add(lblHighlightTitle);

				StackLayout highlightCounterLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Orientation = StackOrientation.Horizontal
				};

				TextLabel lblCounter = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGewinnspielFotoHeader);
				lblCounter.LineBreakMode = LineBreakMode.TailTruncation;
				lblCounter.VerticalTextAlignment = TextAlignment.Center;
				lblCounter.HorizontalTextAlignment = TextAlignment.End;
				lblCounter.SetBinding(Label.TextProperty, "GewinnspielAnzahllosegesammelt");
				lblCounter.TextColor = Color.White;

				// The counter font is capped at a fifth of the image height so the counter fits
				// the card, e.g. height 200 and font 48 give 40.
				if (lblCounter.CustomFontSize > (imgStart.HeightRequest / 5))
				{
					lblCounter.CustomFontSize = (imgStart.HeightRequest / 5);
				}

				highlightCounterLayout.Children.Add(lblCounter);

				// The ticket icon takes the counter's final size and colour, so it is set up after
				// the cap above.
				FontAwesomeIconTextLabel lblCounterFA = new FontAwesomeIconTextLabel
				{
					CustomFont = TextLabel.FontStyle.FontAwesomeSolid,
					CustomFontSize = lblCounter.CustomFontSize,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center,
					TextColor = lblCounter.TextColor,
					Text = FontAwesome.FATicket
				};
				highlightCounterLayout.Children.Add(lblCounterFA);

				StackLayout shlhCounters = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.CenterAndExpand };

				TextLabel lblCounterNext = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGewinnspielFotoHeader);
				lblCounterNext.LineBreakMode = LineBreakMode.TailTruncation;
				lblCounterNext.VerticalTextAlignment = TextAlignment.Center;
				lblCounterNext.HorizontalTextAlignment = TextAlignment.Start;
				// The two small lines beside the counter use half the counter size minus 3, e.g.
				// 40 gives 17.
				lblCounterNext.CustomFontSize = lblCounter.CustomFontSize * 0.5 - 3;
				lblCounterNext.SetBinding(Label.TextProperty, "GewinnspielAnzahllosegesammeltString");
				lblCounterNext.TextColor = Color.White;

				shlhCounters.Children.Add(lblCounterNext);
				TextLabel lblCounterNextTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGewinnspielFotoHeader);
				lblCounterNextTitle.LineBreakMode = LineBreakMode.TailTruncation;
				lblCounterNextTitle.VerticalTextAlignment = TextAlignment.Center;
				lblCounterNextTitle.HorizontalTextAlignment = TextAlignment.Start;
				lblCounterNextTitle.CustomFontSize = lblCounter.CustomFontSize * 0.5 - 3;
				// This caption is a fixed resource text, unlike the bound lines around it.
				lblCounterNextTitle.Text = AppResourceTexts.lblBonusGesammelt;
				lblCounterNextTitle.TextColor = Color.White;
				shlhCounters.Children.Add(lblCounterNextTitle);

				highlightCounterLayout.Children.Add(shlhCounters);

				shlhHeader.Children.Add(highlightCounterLayout);

				TextLabel lblCounterLast = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
				lblCounterLast.LineBreakMode = LineBreakMode.TailTruncation;
				lblCounterLast.VerticalTextAlignment = TextAlignment.Center;
				lblCounterLast.HorizontalTextAlignment = TextAlignment.Center;
				lblCounterLast.SetBinding(Label.TextProperty, "GewinnspielAnzahlnaechstelosString");
				lblCounterLast.TextColor = Color.White;
				shlhHeader.Children.Add(lblCounterLast);

				StackLayout shlhProgress = new StackLayout
				{
					Padding = new Thickness(1 * LayoutSettings.reduzeFaktor, 3 * LayoutSettings.reduzeFaktor, 0, 0)
				};

				// Start and end colours are both white and the text colour and font size are
				// blanked, so the bar draws only a plain white fill for GewinnspielProgress; the
				// pancake around it adds the white outline and rounded ends.
				GradientProgressBar gpbCounter = new GradientProgressBar
				{
					BarBackgroundColor = Color.Transparent,
					CornerRadius = 0,
					HeightRequest = LayoutSettings.reduzeFaktor * 4,
					TextColor = Color.Transparent,
					AlternativeTextColor = Color.Transparent,
					FontSize = 0,
					VerticalOptions = LayoutOptions.Center
				};

				gpbCounter.SetBinding(GradientProgressBar.PercentageProperty, "GewinnspielProgress");
				gpbCounter.SetBinding(GradientProgressBar.GradientStartColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
				gpbCounter.SetBinding(GradientProgressBar.GradientEndColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));

				TorreviaPancake progressBackPanCake = new TorreviaPancake
				{
					Border = new TorreviaBorder()
					{
						Thickness = 1,
						Color = Color.White
					},
					CornerRadius = 5 * LayoutSettings.reduzeFaktor,
					Padding = 0,
					Content = gpbCounter,
					HasShadow = false,
					IsClippedToBounds = true
				};
				shlhProgress.Children.Add(progressBackPanCake);


				shlhHeader.Children.Add(shlhProgress);

				highlightAreaLayout.Children.Add(shlhHeader, 0, 0);

				// Bottom padding is a quarter of the title bar height, e.g. 32 gives 8, so the
				// footer title sits at about the height of the bottom bar's text.
				StackLayout shlhFooter = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.EndAndExpand, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), bottomBarLayout.HeightRequest / 2 / 2) };

				TextLabel lblFooterText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
				lblFooterText.LineBreakMode = LineBreakMode.TailTruncation;
				lblFooterText.VerticalTextAlignment = TextAlignment.Center;
				lblFooterText.HorizontalTextAlignment = TextAlignment.Center;
				lblFooterText.TextColor = Color.White;
				
				lblFooterText.SetBinding(Label.TextProperty, "Title");

				shlhFooter.Children.Add(lblFooterText);

				highlightAreaLayout.Children.Add(shlhFooter, 0, 1);

				highlightLayout.Children.Add(highlightAreaLayout);
				// All-proportional bounds 0,0,1,1 make the overlay cover imageLayout completely.
				AbsoluteLayout.SetLayoutBounds(highlightLayout, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(highlightLayout, AbsoluteLayoutFlags.All);
				imageLayout.Children.Add(highlightLayout);
				highlightLayout.SetBinding(AbsoluteLayout.IsVisibleProperty, "GewinnspielAngemeldet");

				AbsoluteLayout typLayout = new AbsoluteLayout();
				typLayout.VerticalOptions = LayoutOptions.Start;
				typLayout.HorizontalOptions = LayoutOptions.End;


				// The badge's background opacity comes from TypIconOpacity, while its colour stays
				// the fixed bonus main colour.
				BoxView bvTypDecorBack = new BoxView
				{
					Color = ThemeColor.Instance.ColorBonusWeltMainColor
				};
				bvTypDecorBack.SetBinding(BoxView.OpacityProperty, "TypIconOpacity");
				AbsoluteLayout.SetLayoutBounds(bvTypDecorBack, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(bvTypDecorBack, AbsoluteLayoutFlags.SizeProportional);

				// Rounded top-right and bottom-left corners; the top-right one follows the card's
				// rounded corner.
				TorreviaPancake typPancakeBack = new TorreviaPancake
				{
					Border = new TorreviaBorder()
					{
						Thickness = 0,
						Color = Color.Transparent
					},
					CornerRadius = new CornerRadius(0, 10 * LayoutSettings.reduzeFaktor, 10 * LayoutSettings.reduzeFaktor, 0),
					Padding = 0,
					Content = bvTypDecorBack,
					HasShadow = false,
					IsClippedToBounds = true,
				};
				AbsoluteLayout.SetLayoutBounds(typPancakeBack, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(typPancakeBack, AbsoluteLayoutFlags.SizeProportional);

				typLayout.Children.Add(typPancakeBack);

				StackLayout shlhTypTitle = new StackLayout
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
				};

				FontAwesomeIconTextLabel lblTypHeaderTitle = new FontAwesomeIconTextLabel
				{
					CustomFont = TextLabel.FontStyle.FontAwesomeSolid,
					CustomFontSize = lblTitle.CustomFontSize,
					TextColor = lblTitle.TextColor
				};

				lblTypHeaderTitle.SetBinding(Label.TextProperty, "TypIcon");
				lblTypHeaderTitle.VerticalTextAlignment = TextAlignment.Center;
				lblTypHeaderTitle.HorizontalTextAlignment = TextAlignment.Center;

				shlhTypTitle.Children.Add(lblTypHeaderTitle);

				AbsoluteLayout.SetLayoutBounds(shlhTypTitle, new Rectangle() { X = 0, Y = 1, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(shlhTypTitle, AbsoluteLayoutFlags.SizeProportional);

				typLayout.Children.Add(shlhTypTitle);

				// Proportional X 1 and Y 0 pin the badge to the top-right; its height is the icon
				// font size plus 2·10·reduzeFaktor, e.g. 16 + 20 = 36 with a factor of 1. It is
				// shown only when TypIconVisible is true.
				AbsoluteLayout.SetLayoutBounds(typLayout, new Rectangle() { X = 1, Y = 0, Width = 1, Height = -1 });
				AbsoluteLayout.SetLayoutFlags(typLayout, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
				typLayout.HeightRequest = lblTypHeaderTitle.CustomFontSize + (2 * 10 * LayoutSettings.reduzeFaktor);
				typLayout.TranslationX = 1;
				typLayout.TranslationY = -1;
				typLayout.SetBinding(AbsoluteLayout.IsVisibleProperty, "TypIconVisible");
				imageLayout.Children.Add(typLayout);

				// The shimmer has the image's size and theme colours and stands in for the image
				// until it has loaded.
				SfShimmer shimmer = new SfShimmer();
				Grid shimmerView = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection()
					{
						new ColumnDefinition() {Width = GridLength.Star}
					},
					RowDefinitions = new RowDefinitionCollection()
					{
						new RowDefinition() {Height = GridLength.Star}
					}
				};
				BoxView shimmerBox = new BoxView()
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand
				};
				shimmerBox.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
				shimmerView.Children.Add(shimmerBox, 0, 0);
				shimmer.CustomView = shimmerView;
				shimmer.WidthRequest = imgStart.WidthRequest;
				shimmer.HeightRequest = imgStart.HeightRequest;
				shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
				shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
				AbsoluteLayout.SetLayoutBounds(shimmer, new Rectangle() { X = 0, Y = 0, Width = 1, Height = 1 });
				AbsoluteLayout.SetLayoutFlags(shimmer, AbsoluteLayoutFlags.SizeProportional);

				// Inserted at index 1, after whatever getDarkedImage placed first, so it draws
				// above that child but below the title bar, overlay and badge added earlier, which
				// move up one place.
				imageLayout.Children.Insert(1, shimmer);

				// The Item binding is only attached once the image has finished loading; the
				// shimmer is stopped and hidden through the main thread since the control may only
				// change there.
				imgStart.AfterLoading += (object sender, EventArgs ev) =>
				{
					imgStart.SetBinding(CachedImageFF.ItemProperty, "Item");
					Device.BeginInvokeOnMainThread(() =>
					{
						shimmer.IsActive = false;
						shimmer.IsVisible = false;
					});
				};
				
				// Attached before the Title binding below so the first bound title already names
				// the card: on other platforms the whole row gets the name, on iOS the image does.
				lblTitle.PropertyChanged += (object sender, System.ComponentModel.PropertyChangedEventArgs ev) =>
				{
					if (ev.PropertyName == Label.TextProperty.PropertyName)
					{
						if (Device.RuntimePlatform != Device.iOS)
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
				// The fourth argument is the binding's value converter, so isvcCarousel turns
				// Image into the value for CacheUrlSource.
				imgStart.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, isvcCarousel);
				
				// This frame rounds all four card corners and clips every layer of imageLayout to
				// them.
				TorreviaPancake bottomGestureFrame = new TorreviaPancake
				{
					Border = new TorreviaBorder()
					{
						Thickness = 0,
						Color = Color.Transparent
					},
					CornerRadius = new CornerRadius(10 * LayoutSettings.reduzeFaktor),
					Padding = 0,
					Content = imageLayout,
					HasShadow = false,
					IsClippedToBounds = true
				};

				itemRow.Children.Add(bottomGestureFrame, 0, 0);

				// CommandParameter carries the bound Item; the recognizer itself is passed as
				// sender, so DoSwitchContent can read the item from it.
				TapGestureRecognizer tgrGestureRecognizer = new TapGestureRecognizer();
				tgrGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");
				tgrGestureRecognizer.Tapped += (object sender, EventArgs ev) =>
				{
					DoSwitchContent(sender, ev);
				};

				itemRow.GestureRecognizers.Add(tgrGestureRecognizer);

				// Outside iOS the row is an accessibility element from the start; on iOS the image
				// carries the name instead.
				if (Device.RuntimePlatform != Device.iOS)
				{
					AutomationProperties.SetIsInAccessibleTree(itemRow, true);
				}

				return itemRow;
			});
		}
	}
}
