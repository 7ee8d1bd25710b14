/*
 * Builds the kiosk weather screensaver for one kioskItem. On one side it shows a hero panel: a
 * background image, a recolored SVG logo, an animated weather icon, a headline, the current
 * weather text, temperatures, and date and time badges. On the other side it shows weather cards
 * for today plus one combined forecast card. Both branches build the same widgets and differ only
 * in arrangement: side by side in one grid row, or stacked in one grid column. The branch is
 * chosen from the kiosk orientation setting and the current timeline's layout type. Fonts and icon
 * sizes scale from half the height and width of the passed AbsoluteLayout.
 */
using zentero.data.json;
using zentero.data.sql;
using Lottie.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public partial class kioskView : ViewContainer
	{
        // kiosk weather screensaver
        private StackLayout GetWeatherScreensaver(kioskItem kItem, AbsoluteLayout al)
		{
            // get local weather
            StackLayout sl = new StackLayout();
            // KioskWetter must be non-null, and each entry supplies a day name, an IsNow flag and
            // the values read below.
            List<kioskWetterItem> weatherPlus = kItem.KioskWetter;
            // Today's entries are matched by comparing Dayname with the current day name formatted
            // in the device culture, so Dayname must use the same language and spelling or today's
            // set is empty.
            List<kioskWetterItem> weatherDay = weatherPlus.Where(w => w.Dayname == DateTime.Now.ToString("dddd")).ToList();
            // Single throws unless exactly one of today's entries is flagged IsNow, so the data
            // must mark one and only one.
            kioskWetterItem weatherNow = weatherDay.Single(s => s.IsNow == true);
            // weatherList keeps every entry of the other days in source order, and the forecast
            // card below reads indexes 0, 4 and 8 from it.
            List<kioskWetterItem> weatherList = weatherPlus.Where(w => w.Dayname != weatherNow.Dayname).ToList();
			// tbSize mostly drives the vertical arrangement and lbSize the horizontal one; e.g. a
			// 1080 × 1920 parent gives lbSize 540 and tbSize 960.
			double tbSize = al.Height / 2;
			double lbSize = al.Width / 2;
            string imgUrl = "https://media.example/system/web/GetImage.ashx?fileid=898033&mode=o";

			// horizontal or vertical layout
			bool isPortrait = currentTimeline.layouttypid != 7600;
			// The horizontal arrangement is used when the orientation setting and the portrait
			// flag disagree: a landscape kiosk with type 7600, or a non-landscape kiosk with any
			// other type. The other two combinations take the vertical arrangement below.
			if ((LayoutSettings.isKioskLandscape && !isPortrait) || (!LayoutSettings.isKioskLandscape && isPortrait)) 
			{
				// horizonal layout
				Grid grid = new Grid
				{
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Star }
					},
					ColumnSpacing = 1,
					BackgroundColor = Color.White
				};
				// The grid has one star row and no column definitions; adding children at columns
				// 0 and 1 further down makes the grid create those columns itself.
				grid.VerticalOptions = LayoutOptions.FillAndExpand;
				grid.HorizontalOptions = LayoutOptions.FillAndExpand;

				// image area
				StackLayout content = new StackLayout
				{
					BackgroundColor = Color.White
				};
				content.VerticalOptions = LayoutOptions.FillAndExpand;
				content.HorizontalOptions = LayoutOptions.FillAndExpand;
				// The image panel is pinned to the full app container height.
				content.HeightRequest = LayoutSettings.appContainerHeight;

				// image and overlay
				AbsoluteLayout imageAl = new AbsoluteLayout();
				imageAl.HorizontalOptions = LayoutOptions.FillAndExpand;
				imageAl.VerticalOptions = LayoutOptions.FillAndExpand;
				// Bounds (0,0,1,1) with All flags make this layer fill its parent, so the
				// background image and all overlays share the same area.
				AbsoluteLayout.SetLayoutBounds(imageAl, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(imageAl, AbsoluteLayoutFlags.All);

				// logo image
				CachedImageFF image = new CachedImageFF
				{
					Aspect = Aspect.AspectFit,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Source = imgUrl
				};
				// The image fills the whole image layer behind the other children, scaled to fit
				// without cropping.
				AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);

				// change colors
				Dictionary<String, String> tbColorMapping = new Dictionary<string, string>();
				// The mapping makes the SVG source render black "#000000" fills in the hex of
				// e00034 instead.
				tbColorMapping.Add("#000000", Color.FromHex("e00034").ToHex());

                CachedImageFF infoTB = new CachedImageFF
                {
                    Source = new FFImageLoading.Svg.Forms.SvgImageSource(ImageSource.FromFile("tbiLogoSvg.svg"), 0, 0, true, tbColorMapping)
                };
				// The logo is a square of 12% of lbSize, e.g. about 65 units for lbSize 540, inset
				// 5% from the top-left corner.
				infoTB.WidthRequest = lbSize * 0.12;
				infoTB.HeightRequest = lbSize * 0.12;
				AbsoluteLayout.SetLayoutBounds(infoTB, new Rectangle(0.05, 0.05, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(infoTB, AbsoluteLayoutFlags.PositionProportional);

				// overlay layout
				StackLayout overlyContent = new StackLayout()
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 8
				};
				// Proportional position 0.5,0.5 with auto size centers the overlay stack in the
				// image layer.
				AbsoluteLayout.SetLayoutBounds(overlyContent, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(overlyContent, AbsoluteLayoutFlags.PositionProportional);

				// label gif animation
				AnimationView imageAV = new AnimationView()
				{
					HeightRequest = lbSize * 0.28,
					WidthRequest = lbSize * 0.28,
					Speed = 1,
					EnableMergePathsForKitKatAndAbove = true,
					AnimationSource = AnimationSource.AnimationName,
					Animation = GetWeatherIcon(weatherNow.Wettername),
					AutoPlay = true,
					RepeatMode = RepeatMode.Restart
				};

                // label headline, Mobilename from Parameter 
                TextLabel labelHead = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
				// Text sizes are fractions of lbSize: headline 7%, weather, date and time 4%; for
				// lbSize 540 that is 37.8 and 21.6.
				labelHead.CustomFontSize = lbSize * 0.07;
                labelHead.Text = Tools.instanceConfig.MobileName;
				// Colors are bound to the shared theme instance, so they follow theme changes
				// instead of being fixed when the view is built.
				labelHead.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

                // label weather type
                TextLabel labelWeather = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
				labelWeather.CustomFontSize = lbSize * 0.04;
                labelWeather.Text = weatherNow.Wettername;
				labelWeather.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

                // label date
                TextLabel labelDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                labelDate.Text = weatherNow.Datum;
				labelDate.CustomFontSize = lbSize * 0.04;
				labelDate.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

                // label time
                TextLabel labelTime = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                // Seeds the clock text with the current short time so the badge is not empty
                // before the first idle tick refreshes it.
                if (string.IsNullOrEmpty(kioskSettings.Time))
                    kioskSettings.Time = DateTime.Now.ToString("t");
                // The path "Time" resolves against the inherited binding context, which the view
                // sets to its kiosk settings object, so later updates of Time repaint the badge.
                labelTime.SetBinding(Label.TextProperty, "Time");
				labelTime.CustomFontSize = lbSize * 0.04;
				labelTime.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

                // rounded background for date
                TorreviaPancake dateBackground = new TorreviaPancake
                {
                    CornerRadius = 10,
                    Content = labelDate
                };
                dateBackground.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));
                // Badge padding is 1% of the app container width.
                dateBackground.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.01);

                // rounded background for time
                TorreviaPancake timeBackground = new TorreviaPancake
                {
                    CornerRadius = 10,
                    Content = labelTime
                };
                timeBackground.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

                timeBackground.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.01);

                // add to overlay
                AbsoluteLayout.SetLayoutBounds(dateBackground, new Rectangle(0.95, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				// The date badge sits bottom-right at (95%, 97%); the time badge at 65% lies to
				// its left on the same line.
				AbsoluteLayout.SetLayoutFlags(dateBackground, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds(timeBackground, new Rectangle(0.65, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(timeBackground, AbsoluteLayoutFlags.PositionProportional);
				// The overlay stack reads from top to bottom: animation, headline, weather text,
				// then the max/min temperature row sized at 10% of lbSize.
				overlyContent.Children.Add(imageAV);
				overlyContent.Children.Add(labelHead);
				overlyContent.Children.Add(labelWeather);
				overlyContent.Children.Add(GetTemperaturLayout(weatherNow.Tempmaxc, weatherNow.Tempminc, lbSize * 0.1));

				// Children added later draw above earlier ones, so the image stays underneath and
				// the date badge is drawn last.
				imageAl.Children.Add(image);
				imageAl.Children.Add(infoTB);
				imageAl.Children.Add(overlyContent);
				imageAl.Children.Add(timeBackground);
				imageAl.Children.Add(dateBackground);

				// weather area
				StackLayout weatherArea = new StackLayout()
				{
					BackgroundColor = Color.White
				};
				// content now holds the whole image layer; weatherArea is filled only after the
				// cards are built.
				content.Children.Add(imageAl);

				// weather area
				StackLayout weatherStack = new StackLayout
				{
					Padding = new Thickness(LayoutSettings.appContainerHeight * 0.015),
					Spacing = 15
				};

				// scale grid to parent
				var weatherMaxFont = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize;
				// Width is not positive until the parent has been laid out; in that case the base
				// bold font size is kept unscaled.
				if (al.Width > 0)
				{
					// The width of the word "Nachmittag" in the bold font at the base size is the
					// reference for how wide a card label may get.
					double textWidth = App.CalculateTextWidth.Invoke("Nachmittag", LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize, "OpenSans-Bold-webfont.ttf");
					// Scales the base font so the reference word spans 13% of the parent width
					// (11% when portrait); e.g. base 20, width 1000 and measured width 120 give 20
					// × 130 / 120 ≈ 21.7.
					weatherMaxFont = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize * ((al.Width * (isPortrait ? 0.11 : 0.13)) / textWidth);
				}

				// add local weather
				foreach (kioskWetterItem item in weatherDay)
				{
					// Adds one card per entry of today, in source order and including the IsNow
					// entry; false builds them as day cards, not the forecast card.
					weatherStack.Children.Add(GetPancakeWeatherGrid(item, weatherMaxFont, false));
				}

				// add weather foreacst
				kioskWetterItem itemTomorrow = null;
				// weatherList must hold at least five entries or reading index 4 throws; the entry
				// at index 8 is optional.
				kioskWetterItem item1 = weatherList[0];
				kioskWetterItem item2 = weatherList[4];
				if (weatherList.Count > 8)
				{
					// itemTomorrow stays null when weatherList has eight or fewer entries.
					itemTomorrow = weatherList[8];
				}
				// All three forecast entries go into one combined card, with itemTomorrow passed
				// as null when absent.
				weatherStack.Children.Add(GetPancakeWeatherGrid(item1, weatherMaxFont, true, item2, itemTomorrow));

				// powered by ubimet notice
				TextLabel labelUbimet = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
				// The attribution line uses the card font size, right alignment and a right
				// padding of 2.5% of the container width.
				labelUbimet.Text = " Powered by UBIMET GmbH";
				labelUbimet.CustomFontSize = weatherMaxFont;
				labelUbimet.Padding = new Thickness(0, 0, LayoutSettings.appContainerWidth * 0.025, 0);
				labelUbimet.HorizontalTextAlignment = TextAlignment.End;
				weatherArea.Children.Add(weatherStack);
				weatherArea.Children.Add(labelUbimet);

				// add all to grid layout
				grid.Children.Add(content, 0, 0);
				grid.Children.Add(weatherArea, 1, 0);

                // The returned StackLayout only wraps the grid.
                sl.Children.Add(grid);
            }
			else
			{
				// vertical layout
				Grid grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star }
					},
					ColumnSpacing = 1,
					BackgroundColor = Color.White
				};
				// Vertical arrangement: one star column, with rows 0 and 1 created implicitly when
				// the children are added below.
				grid.VerticalOptions = LayoutOptions.FillAndExpand;
				grid.HorizontalOptions = LayoutOptions.FillAndExpand;

				// image area
				StackLayout content = new StackLayout
				{
					BackgroundColor = Color.White
				};
				content.VerticalOptions = LayoutOptions.FillAndExpand;
				content.HorizontalOptions = LayoutOptions.FillAndExpand;
				// In this arrangement the image panel's height is set to the container width.
				content.HeightRequest = LayoutSettings.appContainerWidth;

				// image and overlay
				AbsoluteLayout imageAl = new AbsoluteLayout();
				imageAl.HorizontalOptions = LayoutOptions.FillAndExpand;
				imageAl.VerticalOptions = LayoutOptions.FillAndExpand;
				AbsoluteLayout.SetLayoutBounds(imageAl, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(imageAl, AbsoluteLayoutFlags.All);

				// logo image
				CachedImageFF image = new CachedImageFF
				{
					Aspect = Aspect.AspectFit,
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					Source = imgUrl
				};
				AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);

				// change colors
				Dictionary<String, String> tbColorMapping = new Dictionary<string, string>();
				tbColorMapping.Add("#000000", Color.FromHex("e00034").ToHex());

				CachedImageFF infoTB = new CachedImageFF
				{
					Source = new FFImageLoading.Svg.Forms.SvgImageSource(ImageSource.FromFile("tbiLogoSvg.svg"), 0, 0, true, tbColorMapping)
				};
				// Here the logo is 18% of tbSize, e.g. about 173 units for tbSize 960.
				infoTB.WidthRequest = tbSize * 0.18;
				infoTB.HeightRequest = tbSize * 0.18;
				AbsoluteLayout.SetLayoutBounds(infoTB, new Rectangle(0.05, 0.05, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(infoTB, AbsoluteLayoutFlags.PositionProportional);

				// overlay layout
				StackLayout overlyContent = new StackLayout()
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Spacing = 8
				};

				// label gif animation
				AnimationView imageAV = new AnimationView()
				{
					HeightRequest = tbSize * 0.25,
					WidthRequest = tbSize * 0.25,
					Speed = 1,
					EnableMergePathsForKitKatAndAbove = true,
					AnimationSource = AnimationSource.AnimationName,
					Animation = GetWeatherIcon(weatherNow.Wettername),
					AutoPlay = true,
					RepeatMode = RepeatMode.Restart
				};

                // label headline, Mobilename from Parameter 
                TextLabel labelHead = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
				// Headline (8%) and weather text (5%) scale with tbSize, while the date and time
				// below use 5% of lbSize, so the badges follow the width and the other text
				// follows the height.
				labelHead.CustomFontSize = tbSize * 0.08;
                labelHead.Text = Tools.instanceConfig.MobileName;
                labelHead.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

                // label weather type
                TextLabel labelWeather = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                labelWeather.CustomFontSize = tbSize * 0.05;
                labelWeather.Text = weatherNow.Wettername;
                labelWeather.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

                // label date
                TextLabel labelDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                labelDate.Text = weatherNow.Datum;
                labelDate.CustomFontSize = lbSize * 0.05;
                labelDate.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

                // label time
                TextLabel labelTime = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                if (string.IsNullOrEmpty(kioskSettings.Time))
                    kioskSettings.Time = DateTime.Now.ToString("t");
                labelTime.SetBinding(Label.TextProperty, "Time");
                labelTime.CustomFontSize = lbSize * 0.05;
                labelTime.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

                // rounded background for date
                TorreviaPancake dateBackground = new TorreviaPancake
				{
					CornerRadius = 10,
					Content = labelDate
				};
				dateBackground.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));
				// Badge padding here follows 1% of the parent height instead of the container
				// width.
				dateBackground.Padding = new Thickness(al.Height * 0.01);

				// rounded background for time
				TorreviaPancake timeBackground = new TorreviaPancake
				{
					CornerRadius = 10,
					Content = labelTime
				};
				timeBackground.SetBinding(Xamarin.Forms.VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

				timeBackground.Padding = new Thickness(al.Height * 0.01);

				// add to overlay
				overlyContent.Children.Add(imageAV);
				overlyContent.Children.Add(labelHead);
				overlyContent.Children.Add(labelWeather);
				// The temperature row is sized at 15% of tbSize.
				overlyContent.Children.Add(GetTemperaturLayout(weatherNow.Tempmaxc, weatherNow.Tempminc, tbSize * 0.15));
				AbsoluteLayout.SetLayoutBounds(overlyContent, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(overlyContent, AbsoluteLayoutFlags.PositionProportional);
				AbsoluteLayout.SetLayoutBounds(dateBackground, new Rectangle(0.95, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(dateBackground, AbsoluteLayoutFlags.PositionProportional);
				// The time badge is placed at 75% here, closer to the date badge than in the
				// horizontal arrangement.
				AbsoluteLayout.SetLayoutBounds(timeBackground, new Rectangle(0.75, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(timeBackground, AbsoluteLayoutFlags.PositionProportional);

				// add all to image
				imageAl.Children.Add(image);
				imageAl.Children.Add(infoTB);
				imageAl.Children.Add(overlyContent);
				imageAl.Children.Add(timeBackground);
				imageAl.Children.Add(dateBackground);
				content.Children.Add(imageAl);

				// weather area
				StackLayout weatherArea = new StackLayout();

				// weather area
				StackLayout weatherStack = new StackLayout
				{
					Padding = new Thickness(al.Height * 0.015),
					Spacing = 20
				};

				// scale grid to parent
				var weatherMaxFont = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize;
				// Scaling follows the parent height: the reference word spans 12% of it, with no
				// portrait distinction; e.g. base 20, height 1920 and measured width 120 give 20 ×
				// 230.4 / 120 = 38.4.
				if (al.Height > 0)
				{
					double textWidth = App.CalculateTextWidth.Invoke("Nachmittag", LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize, "OpenSans-Bold-webfont.ttf");
					weatherMaxFont = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize * ((al.Height * 0.12) / textWidth);
				}

				// add local weather
				foreach (kioskWetterItem item in weatherDay)
				{
					// Unlike the horizontal branch, isPortrait is passed on, with null forecast
					// arguments.
					weatherStack.Children.Add(GetPancakeWeatherGrid(item, weatherMaxFont, false, null, null, isPortrait));
				}

				// add weather foreacst
				kioskWetterItem itemTomorrow = null;
				// Same forecast rule as above: at least five other-day entries are required, and
				// index 8 is used only when present.
				kioskWetterItem item1 = weatherList[0];
				kioskWetterItem item2 = weatherList[4];
				if (weatherList.Count > 8)
				{
					itemTomorrow = weatherList[8];
				}
				weatherStack.Children.Add(GetPancakeWeatherGrid(item1, weatherMaxFont, true, item2, itemTomorrow, isPortrait));

				// powered by ubimet notice
				TextLabel labelUbimet = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
				labelUbimet.Text = " Powered by UBIMET GmbH";
				labelUbimet.CustomFontSize = weatherMaxFont;
				labelUbimet.Padding = new Thickness(0, 0, LayoutSettings.appContainerWidth * 0.025, 0);
				labelUbimet.HorizontalTextAlignment = TextAlignment.End;

				// finally add layouts
				weatherArea.Children.Add(weatherStack);
				weatherArea.Children.Add(labelUbimet);

				// add all to grid layout
				grid.Children.Add(content, 0, 0);
				// weatherArea goes in row 1, beneath the image panel in row 0.
				grid.Children.Add(weatherArea, 0, 1);

				sl.Children.Add(grid);
			}

			// Both branches return a StackLayout holding exactly one grid.
			return sl;
		}
	}
}
