/*
 * Shows a first-run payment intro or the PIN screen, choosing between them with a stored user
 * setting that defaults to true. LoadDetailData reads that flag as captured by the constructor.
 * When it is set, LoadDetailData builds a grid with a swipeable picture carousel and a bottom
 * setup bar. Otherwise it shows the PIN renderer. Reaching the last carousel page or tapping the
 * bar clears the setting and asks the host to switch to the PIN view, so later constructions skip
 * the intro. OnSizeAllocated rebuilds the carousel when the width changes, until a switch has been
 * triggered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using data = zentero.data;

namespace Gem2Go.views
{
	public class telteviaPinView : ViewContainer
	{
		/// <summary>
		/// Created only on the returning-user path; stays null while the intro is shown.
		/// </summary>
		TelteviaPinRender pinView;
		/// <summary>
		/// Copied from the stored setting in the constructor and cleared once the intro has been
		/// passed.
		/// </summary>
		private bool firstStart;
		private StackLayout alCarousel;
		private CarouselView carousel;
		private IndicatorView i;
		private List<data.sql.localImageItem> imageSources;
		private double curWidth;
		private Grid main;
		/// <summary>
		/// Set once the switch to the PIN view has been triggered; it stops further carousel
		/// rebuilds and further switch requests.
		/// </summary>
		private bool invoked;

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			// Rebuilds only when the width really changes and no switch is pending, so repeated
			// layout passes with the same width do nothing.
			if (width > 0 && width != curWidth && !invoked)
			{
				curWidth = width;

				Device.BeginInvokeOnMainThread(() =>
				{
					// These checks keep the rebuild out before LoadDetailData has built the intro,
					// and out of the PIN path, where main and imageSources stay null.
					if (main != null &&
						alCarousel != null &&
						carousel.ItemsSource != null &&
						imageSources != null &&
						imageSources.Count > 0)
					{
						main.WidthRequest = LayoutSettings.appContainerWidthCurrent;
						foreach (data.sql.localImageItem _item in imageSources)
						{
							// Drops each SVG source before the list is cleared, so the old pages
							// no longer hold their images.
							_item.Source = null;
						}

						imageSources.Clear();
						main.ForceLayout();

						AddCarousel();
					}
				});
			}
		}

		/// <summary>
		/// Overwritten by the constructor argument; the PIN renderer on the returning-user path
		/// takes its height from it.
		/// </summary>
		double height = LayoutSettings.appContainerHeight;

		/// <summary>
		/// The fifth entry has no caption and only acts as the landing page that triggers the
		/// switch; the indicator shows dots for the first four only.
		/// </summary>
		private string[] _introImages = new string[]{
			"Teltevia_Intro_1.svg",
			"Teltevia_Intro_2.svg",
			"Teltevia_Intro_3.svg",
			"Teltevia_Intro_4.svg",
			"introneu6.svg"
		};

		public telteviaPinView(double height)
		{
			IsClippedToBounds = true;
			this.height = height;
			// Defaults to true, so a user with no stored value sees the intro.
			firstStart = data.SqlDatabase.getSetting<bool>(0, data.sql.userSetting.SettingType.ACCEPT_DBINFO, true);
		}

		public override string getPageTitle()
		{
			return AppResourceTexts.lblTeltevia;
		}

		public void LoadDetailData(data.Gem2GoHttpConnection connection)
		{
			// Must run after construction; main and alCarousel are assigned before AddCarousel
			// because it reads main.WidthRequest and fills alCarousel.
			if (firstStart)
			{
				main = new Grid();
				main.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
				main.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
				// The second row has the bottom bar's fixed height; the first row takes all
				// remaining space for the carousel.
				main.RowDefinitions.Add(new RowDefinition() { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) });
				main.RowSpacing = 0;

				AbsoluteLayout.SetLayoutBounds(main, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(main, AbsoluteLayoutFlags.SizeProportional);

				alCarousel = new StackLayout()
				{
					Spacing = 0,
				};
				alCarousel.VerticalOptions = LayoutOptions.FillAndExpand;
				alCarousel.HorizontalOptions = LayoutOptions.FillAndExpand;

				AddCarousel();

				main.Children.Add(alCarousel, 0, 0);

				StackLayout pinSuggest = new StackLayout()
				{
					Spacing = 0
				};
				pinSuggest.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));
				pinSuggest.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
				pinSuggest.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
				pinSuggest.HorizontalOptions = LayoutOptions.FillAndExpand;
				pinSuggest.VerticalOptions = LayoutOptions.EndAndExpand;

				// Side padding is a fifth of the width left after five bar heights, e.g. width 400
				// and bar 60 give (400 − 300) × 0.2 = 20 on each side.
				double padding = LayoutSettings.appContainerWidth - 5 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
				padding *= 0.2;

				StackLayout pinSuggestMiddle = new StackLayout()
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.Center,
					Spacing = 0,
					Padding = new Thickness(padding, 0, padding, 0),
				};

				TextLabel lblJetztEinrichten = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
				lblJetztEinrichten.LineBreakMode = LineBreakMode.TailTruncation;
				lblJetztEinrichten.VerticalTextAlignment = TextAlignment.Center;
				lblJetztEinrichten.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
				lblJetztEinrichten.Text = "Jetzt einrichten";
				TapGestureRecognizer jetztEinrichten = new TapGestureRecognizer();
				jetztEinrichten.Tapped += (s, e) =>
				{
					if (invoked)
						return;
					// Does the same as reaching the last carousel page: set the flags, persist
					// false and request the PIN view.
					invoked = true;
					firstStart = false;
					data.SqlDatabase.setSetting<bool>(0, data.sql.userSetting.SettingType.ACCEPT_DBINFO, false);
					OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.TelteViaPinView });
				};
				lblJetztEinrichten.AltText = "Jetzt einrichten";
				pinSuggestMiddle.Children.Add(lblJetztEinrichten);
				pinSuggestMiddle.GestureRecognizers.Add(jetztEinrichten);

				Grid panel = new Grid()
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					RowSpacing = 0,
					HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar)
				};
				panel.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
				panel.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

				panel.Children.Add(pinSuggestMiddle, panel.ColumnDefinitions.Count, 0);

				pinSuggest.Children.Add(panel);
				main.Children.Add(pinSuggest, 0, 1);

				Content = main;
				Content.BackgroundColor = Color.White;
			}
			else
			{
				pinView = new TelteviaPinRender();
				pinView.HeightRequest = height;
				pinView.OnSwitchCardView += SwitchCardView;
				pinView.BackgroundColor = Color.White;
				Content = pinView;
			}
		}

		/// <summary>
		/// Throws the current carousel away and builds a new one with fresh page items, so it
		/// serves both the first build and width-change rebuilds.
		/// </summary>
		private void AddCarousel()
		{
			alCarousel.Children.Clear();
			carousel = null;
			alCarousel.ForceLayout();

			carousel = new CarouselView();
			carousel.WidthRequest = main.WidthRequest;
			carousel.PeekAreaInsets = 0;
			carousel.Position = 0;
			carousel.VerticalOptions = LayoutOptions.FillAndExpand;
			carousel.HorizontalOptions = LayoutOptions.FillAndExpand;
			carousel.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
			{
				ItemSpacing = 0,
				SnapPointsAlignment = SnapPointsAlignment.Center,
				SnapPointsType = SnapPointsType.Mandatory
			};
			carousel.ItemsSource = new List<zentero.data.sql.localImageItem>();

			if (Device.RuntimePlatform == Device.iOS)
			{
				AutomationProperties.SetIsInAccessibleTree(carousel, false);
			}

			imageSources = new List<data.sql.localImageItem>();

			TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);

			for (int i = 0; i < _introImages.Length; i++)
			{
				var item = new data.sql.localImageItem();

				// Image height leaves room for the bars, the safe area and about three caption
				// lines, e.g. 800 − 5×60 − 34 − 16×3 = 418.
				item.Height = LayoutSettings.appContainerHeight -
				              5 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) -
				              Tools.safeArea.Bottom - lbl.CustomFontSize * 3;

				// The SVG is rendered at the computed height; the third platform variant looks the
				// file up under an Assets folder.
				item.Source = new SvgImageSource(ImageSource.FromFile(DeviceExtensions.OnPlatform<string>(_introImages[i], _introImages[i], $"Assets/{_introImages[i]}")), 0, (int)item.Height, true);

				switch (i)
				{
					case 0:
						item.bez = "Mit GEM2GO und Teltevia können Sie in ganz Österreich einfach, sicher und schnell per Smartphone bezahlen.";
						break;
					case 1:
						item.bez = "Verknüpfen Sie Ihr Bankkonto und schon können Sie mit dem blauen Barcode von Teltevia ganz in Ihrer Nähe bezahlen.";
						break;
					case 2:
						item.bez = "Durch Vorzeigen von Teltevia an der Kasse in einem teilnehmenden Geschäft in Ihrer Gemeinde bezahlen Sie.";
						break;
					case 3:
						item.bez = "Zudem profitieren Sie von zahlreichen Vorteilen, wie Gutscheine oder auch Treuerabatte.";
						break;
					default:
						item.bez = "";
						break;
				}

				imageSources.Add(item);
			}

			// Each page is a vertical stack of the picture and a centred, word-wrapped caption.
			var dataTemplate = new DataTemplate(() =>
			{
				StackLayout text = new StackLayout()
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0
				};

				CachedImageFF icon = new CachedImageFF(false,true)
				{
					Aspect = Aspect.AspectFit,
					DownsampleToViewSize = true,
				};
				icon.SetBinding(CachedImage.SourceProperty, path: "Source");
				icon.SetBinding(VisualElement.HeightRequestProperty, path: "Height");
				icon.PropertyChanged += (s, e) =>
				{
				};

				text.Children.Add(icon);

				StackLayout textStackLayout = new StackLayout()
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Spacing = 0,
					Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
						LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)
				};

				var lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
				lblText.LineBreakMode = LineBreakMode.WordWrap;
				lblText.TextColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorDetailText);
				lblText.HorizontalTextAlignment = TextAlignment.Center;
				lblText.PropertyChanged += (s, e) =>
				{
					if (e.PropertyName == Label.TextProperty.PropertyName)
					{
						// The page stack becomes one accessible element named after the caption,
						// while label and icon are hidden below, so a screen reader reads each
						// page once.
						AutomationProperties.SetIsInAccessibleTree(text, true);
						AutomationProperties.SetName(text, lblText.Text);
					}
				};
				lblText.SetBinding(Label.TextProperty, path: "Title");

				AutomationProperties.SetIsInAccessibleTree(lblText, false);
				AutomationProperties.SetIsInAccessibleTree(icon, false);

				textStackLayout.Children.Add(lblText);
				text.Children.Add(textStackLayout);

				return text;
			});

			carousel.BindingContext = new data.sql.localImageItem();
			carousel.ItemTemplate = dataTemplate;
			carousel.ItemsSource = imageSources;
			carousel.Scrolled += Carousel_Scrolled;

			i = new IndicatorView();
			i.Padding = new Thickness(0, 5, 0, 10);
			i.SetBinding(IndicatorView.IndicatorColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorNavBarInaktiv)));
			i.SelectedIndicatorColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorAction);
			i.HorizontalOptions = LayoutOptions.Center;
			i.Position = 0;
			// Only four indicator dots are shown, because the fifth page is just the switch
			// trigger.
			i.ItemsSource = imageSources.Take(4);
			alCarousel.Children.Add(carousel);
			alCarousel.Children.Add(i);

			AbsoluteLayout.SetLayoutBounds(alCarousel, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(alCarousel, AbsoluteLayoutFlags.SizeProportional);

			alCarousel.ForceLayout();
		}

		void Carousel_Scrolled(object sender, ItemsViewScrolledEventArgs e)
		{
			if (!invoked)
			{
				// With five pages, Count − 2 is 3, so at position 4 the indicator stays on the
				// last of the four dots.
				if (carousel.Position > imageSources.Count - 2)
					i.Position = imageSources.Count - 2;
				else
					i.Position = carousel.Position;

				// Switches only when both the position and the centred item are the final index,
				// 4, so passing scroll events part-way onto the last page do not trigger it.
				if (!invoked && carousel.Position >= imageSources.Count - 1 && e.CenterItemIndex == imageSources.Count - 1)
				{
					invoked = true;
					firstStart = false;
					data.SqlDatabase.setSetting<bool>(0, data.sql.userSetting.SettingType.ACCEPT_DBINFO, false);
					OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.TelteViaPinView });
				}
			}
		}

		/// <summary>
		/// Forwards the PIN renderer's card-view request to the host as a card-view switch.
		/// </summary>
		private void SwitchCardView()
		{
			OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.TelteViaCardView });
		}

		public override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		public void Reset()
		{
			// Only has an effect when the returning-user branch built the PIN renderer.
			if (pinView != null)
			{
				pinView.Reset();
			}
		}

		public void ResetCarousel()
		{
			if (carousel != null)
			{
				// Unhooking the handler and emptying the items means later scroll events on this
				// carousel can no longer request a switch.
				carousel.Scrolled -= Carousel_Scrolled;
				carousel.ItemsSource = new List<data.sql.localImageItem>();
			}
		}

		/// <summary>
		/// True once an intro carousel has been built, including after ResetCarousel, which empties
		/// it but keeps the instance.
		/// </summary>
		public bool HasCarousel()
		{
			return carousel != null;
		}
	}
}
