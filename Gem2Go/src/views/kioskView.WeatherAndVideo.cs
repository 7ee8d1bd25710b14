/*
 * Builds the weather parts of the kiosk header and the video screensaver. GetPancakeWeatherGrid
 * lays out either one day's current weather (temperatures from GetTemperaturLayout, an animated
 * icon and wind or precipitation figures) or a row of two or three forecast days. In both cases
 * the content goes into a rounded white card with a soft shadow. GetWeatherIcon maps a weather
 * description to an embedded Lottie animation by keyword. GetVideoScreensaver plays a video from a
 * local cached file when one was written within the last 90 minutes, and otherwise from its URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using zentero.data;
using Gem2Go.Contracts;
using Gem2Go.views;
using Lottie.Forms;
using Sharpnado.Shades;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using static zentero.data.FileInfo;
using zentero.data.sql;

namespace Gem2Go.views
{
    public partial class kioskView : ViewContainer
    {
        #region KioskHeaderLayout

        /// <summary>
        /// Temperaturanzeige mit Höchst- und Tiefstwert
        /// </summary>
        private StackLayout GetTemperaturLayout(int highTemp, int lowTemp, double sizeValue)
        {
            // Four labels in one horizontal row, in this order: high value, up caret, low value,
            // down caret.
            StackLayout temperaturInOutDoor = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };

            TextLabel maxOut = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            maxOut.CustomFontSize = sizeValue;
            maxOut.HorizontalTextAlignment = TextAlignment.Start;
            maxOut.VerticalTextAlignment = TextAlignment.Center;
            // Temperatures are shown as whole numbers with a degree sign, for example 23 becomes
            // "23°".
            maxOut.Text = highTemp.ToString() + "°";
            maxOut.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("BonusweltColor"));
            temperaturInOutDoor.Children.Add(maxOut);

            TextLabel faUp = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            faUp.CustomFontSize = sizeValue;
            // The carets are FontAwesome glyphs, so they need the solid icon font. Their AltText
            // gives screen readers a spoken meaning instead of the glyph.
            faUp.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
            faUp.HorizontalTextAlignment = TextAlignment.End;
            faUp.VerticalTextAlignment = TextAlignment.Center;
            faUp.Text = FontAwesome.FACaretUp;
            faUp.AltText = AppResourceTexts.lblMaxTemp;
            // The caret sits 1/8 of the content spacing away from its value, while the low value
            // is 1/2 of the spacing away from the first caret, so each caret stays visually
            // grouped with its value.
            faUp.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 8, 0, 0, 0);
            faUp.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("BonusweltColor"));
            temperaturInOutDoor.Children.Add(faUp);

            TextLabel minOut = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            minOut.CustomFontSize = sizeValue;
            minOut.HorizontalTextAlignment = TextAlignment.Start;
            minOut.VerticalTextAlignment = TextAlignment.Center;
            minOut.Text = lowTemp.ToString() + "°";
            minOut.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
            minOut.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("BonusweltColor"));
            temperaturInOutDoor.Children.Add(minOut);

            TextLabel faDown = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            faDown.CustomFontSize = sizeValue;
            faDown.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
            faDown.HorizontalTextAlignment = TextAlignment.End;
            faDown.VerticalTextAlignment = TextAlignment.Center;
            faDown.Text = FontAwesome.FACaretDown;
            faDown.AltText = AppResourceTexts.lblMinTemp;
            faDown.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 8, 0, 0, 0);
            faDown.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("BonusweltColor"));
            temperaturInOutDoor.Children.Add(faDown);

            return temperaturInOutDoor;
        }

        /// <summary>
        /// Pancake Wetterlayout für Forecast und aktuelles Wetter
        /// </summary>
        private Shadows GetPancakeWeatherGrid(kioskWetterItem weatherDate, double fontSize, bool isForecast, kioskWetterItem weatherDayTwo = null, kioskWetterItem weatherDayThree = null, bool isSplit = false)
        {
            // Every text and icon colour in this card binds to the same theme colour key.
            string bindColor = "BonusweltColor";
            // Icons are 3% of the container height: a height of 1000 gives 30 x 30.
            double iconSize = LayoutSettings.appContainerHeight * .03;

            // In split landscape mode, fonts shrink by 15%: 20 becomes 17.
            if (LayoutSettings.isKioskLandscape && isSplit)
            {
                fontSize *= 0.85;
            }

            TorreviaPancake pancake = new TorreviaPancake();
            pancake.CornerRadius = 5;
            // Split landscape mode uses tiny uniform padding of 0.25% of the height. Otherwise
            // padding is 2% of the width for a single day and 1.5% once a second day is given: 20
            // or 15 on a width of 1000.
            pancake.Padding = (LayoutSettings.isKioskLandscape && isSplit) ? LayoutSettings.appContainerHeight * 0.0025 : new Thickness(LayoutSettings.appContainerWidth * (weatherDayTwo == null ? 0.02 : 0.015));
            pancake.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));

            Shadows pancakeShadow = new Shadows()
            {
                CornerRadius = 5,
                Shades = new List<Shade>
                {
                    new Shade
                    {
                        // The shadow has zero offset, so it spreads evenly around the card.
                        Color = Color.Black,
                        Opacity = 0.2,
                        Offset = new Point(0, 0)
                    }
                }
            };
            pancakeShadow.Content = pancake;

            Grid weekLayout  = new Grid();
            weekLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            weekLayout.VerticalOptions = LayoutOptions.FillAndExpand;

            // Three equal star columns, each 0.3, so each column gets one third of the width.
            weekLayout.ColumnDefinitions = new ColumnDefinitionCollection
            {
                 new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                 new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) },
                 new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) }
            };

            // The current-weather layout places the date with its high and low temperatures in
            // column 0, the icon in column 1 and the wind and precipitation figures in column 2,
            // all in a single row.
            if (!isForecast)
            {
                #region Temperaturen

                StackLayout weatherMinMax = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };

                TextLabel date = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                date.HorizontalTextAlignment = TextAlignment.Start;
                date.VerticalTextAlignment = TextAlignment.Center;
                date.Text = weatherDate.Daytimetext;
                date.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));
                date.CustomFontSize = fontSize;
                weatherMinMax.Children.Add(date);

                StackLayout forecastMinMax = new StackLayout()
                {
                    Spacing = 4,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.Start
                };

                forecastMinMax.Children.Add(weatherMinMax);
                forecastMinMax.Children.Add(GetTemperaturLayout(weatherDate.Tempmaxc, weatherDate.Tempminc, fontSize));

                weekLayout.Children.Add(forecastMinMax, 0, 0);
                #endregion
                #region Icon

                // AutoPlay is off, so the animation shows its first frame unless something starts
                // it.
                AnimationView img = new AnimationView
                {
                    HeightRequest = iconSize,
                    WidthRequest = iconSize,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    AnimationSource = AnimationSource.EmbeddedResource,
                    Animation = GetWeatherIcon(weatherDate.Wettername),
                    AutoPlay = false
                };

                weekLayout.Children.Add(img, 1, 0);
                #endregion
                #region Wetterdaten

                StackLayout weatherData = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.End
                };

                StackLayout weatherWind = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                TextLabel wind = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
                wind.HorizontalTextAlignment = TextAlignment.End;
                wind.VerticalTextAlignment = TextAlignment.Center;
                // Wind speed is shown in km/h. The AltText repeats it with a "Wind" prefix for
                // screen readers.
                wind.Text = weatherDate.Wind.ToString() + " km/h";
                wind.AltText = "Wind " + weatherDate.Wind.ToString() + " km/h";
                wind.CustomFontSize = fontSize;
                wind.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));
                weatherWind.Children.Add(wind);

                TextLabel winddirection = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                winddirection.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                winddirection.HorizontalTextAlignment = TextAlignment.End;
                winddirection.VerticalTextAlignment = TextAlignment.Center;
                winddirection.Text = FontAwesome.FAWind;
                winddirection.AltText = weatherDate.Winddirectionname;
                winddirection.CustomFontSize = fontSize;
                winddirection.WidthRequest = winddirection.CustomFontSize;
                winddirection.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));
                winddirection.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
                weatherWind.Children.Add(winddirection);

                StackLayout weatherPrecipitation = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                TextLabel precipitation = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                precipitation.HorizontalTextAlignment = TextAlignment.End;
                precipitation.VerticalTextAlignment = TextAlignment.Center;
                precipitation.Text = weatherDate.Precipitation.ToString() + " mm";
                precipitation.CustomFontSize = fontSize;
                precipitation.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));
                weatherPrecipitation.Children.Add(precipitation);

                TextLabel weatherIcon = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                weatherIcon.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                weatherIcon.HorizontalTextAlignment = TextAlignment.End;
                weatherIcon.VerticalTextAlignment = TextAlignment.Center;
                weatherIcon.Text = FontAwesome.FATint;
                weatherIcon.AltText = weatherDate.Precipitationtext;
                weatherIcon.CustomFontSize = fontSize;
                // Both icon glyphs take their width from the wind glyph's font size. This keeps
                // their columns aligned, so the values line up on the right.
                weatherIcon.WidthRequest = winddirection.CustomFontSize;
                weatherIcon.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, 0, 0);
                weatherIcon.Padding = new Thickness(0, 0, winddirection.CustomFontSize * 0.25, 0);
                weatherIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));
                weatherPrecipitation.Children.Add(weatherIcon);

                weatherData.Children.Add(weatherWind);
                weatherData.Children.Add(weatherPrecipitation);

                weekLayout.Children.Add(weatherData, 2, 0);
                #endregion
            }
            else
            {
                // The forecast layout puts each day's icon in row 0 and its day name in row 1, one
                // day per column. The grid adds row 1 when it is first used.
                AnimationView img = new AnimationView
                {
                    HeightRequest = iconSize,
                    WidthRequest = iconSize,
                    AnimationSource = AnimationSource.EmbeddedResource,
                    Animation = GetWeatherIcon(weatherDate.Wettername),
                    AutoPlay = false
                };

                TextLabel day = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                day.Text = weatherDate.Dayname;
                day.CustomFontSize = fontSize;
                day.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));

                // In forecast mode a second day must be supplied, because its Wettername and
                // Dayname are read without a null check. The third day is optional and leaves
                // column 2 empty when it is null.
                AnimationView img2 = new AnimationView
                {
                    HeightRequest = iconSize,
                    WidthRequest = iconSize,
                    AnimationSource = AnimationSource.EmbeddedResource,
                    Animation = GetWeatherIcon(weatherDayTwo.Wettername),
                    AutoPlay = false
                };

                TextLabel day2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                day2.Text = weatherDayTwo.Dayname;
                day2.CustomFontSize = fontSize;
                day2.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));

                AnimationView img3 = null;
                TextLabel day3 = null;

                if (weatherDayThree != null)
                {
                    img3 = new AnimationView
                    {
                        HeightRequest = iconSize,
                        WidthRequest = iconSize,
                        AnimationSource = AnimationSource.EmbeddedResource,
                        Animation = GetWeatherIcon(weatherDayThree.Wettername),
                        AutoPlay = false
                    };

                    day3 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                    day3.Text = weatherDayThree.Dayname;
                    day3.CustomFontSize = fontSize;
                    day3.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(bindColor));
                }

                weekLayout.Children.Add(img, 0, 0);
                weekLayout.Children.Add(day, 0, 1);

                weekLayout.Children.Add(img2, 1, 0);
                weekLayout.Children.Add(day2, 1, 1);

                if (weatherDayThree != null)
                {
                    weekLayout.Children.Add(img3, 2, 0);
                    weekLayout.Children.Add(day3, 2, 1);
                }
            }

            pancake.Content = weekLayout;

            return pancakeShadow;
        }

        /// <summary>
        /// Wetter-Icon setzen
        /// </summary>
        private string GetWeatherIcon(string weatherBez)
        {
            // Precondition: weatherBez must not be null, since Contains is called on it directly.
            // The match is case-sensitive and by substring, checked in the order below, so a
            // description containing both "Schnee" and "Regen" gets the snow icon.
            string ico = null;

            if (weatherBez.Contains("Schnee"))
            {
                ico = Lottie.Snow_6634617;
            }
            else if (weatherBez.Contains("Regen") || weatherBez.Contains("Nieseln"))
            {
                ico = Lottie.Mild_Rain_6634615;
            }
            else if (weatherBez.Contains("Gewitter"))
            {
                ico = Lottie.Storm_6634620;
            }
            else if (weatherBez.Contains("Wolkenlos") || weatherBez.Contains("Heiter"))
            {
                ico = Lottie.Sun_6634624;
            }
            else
            {
                // Any description that matches none of the keywords falls back to the cloud
                // animation.
                ico = Lottie.Clouds_6634499;
            }

            return ico;
        }

        #endregion

        #region Video

        /// <summary>
        /// Returns a muted-controls player that starts on its own, with the full container height
        /// and half the container width in landscape mode. Precondition: kItem.Videourl must not be
        /// null.
        /// </summary>
        private MediaElement GetVideoScreensaver(kioskItem kItem)
        {
            MediaElement media = new MediaElement()
            {
                AutoPlay = true,
                ShowsPlaybackControls = false,
                Aspect = Aspect.AspectFit,
                HeightRequest = LayoutSettings.appContainerHeightCurrent,
                WidthRequest = LayoutSettings.appContainerWidthCurrent / (LayoutSettings.isKioskLandscape ? 2 : 1),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Regex rgx = new Regex("[^\\w]");

            string id = rgx.Replace(kItem.Videourl, "_");

            NativeFileInfo fInfo = NativeFile.Invoke(StreamMode.WriteTime, id);

            // A cached file counts only if it exists and was written within the last 90 minutes;
            // otherwise the remote URL is used.
            if (fInfo.FileExists && fInfo.LastWriteTime >= DateTime.Now.AddMinutes(-90))
            {
                NativeFileInfo fiNew = NativeFile.Invoke(StreamMode.Read, id);

                media.Source = fiNew.FileName;
            }
            else
            {
                // The stream is fetched on a worker thread, so blocking on `.Result` there does
                // not block the UI thread. Meanwhile the player streams the URL directly. Any
                // exception in the task stays inside it and is not observed here.
                Task.Factory.StartNew((Action)(() =>
                {
                    using (System.IO.Stream vStream = this.instanceHttpConnection.getStreamFromUrl(kItem.Videourl).Result)
                    {
                        vStream.Seek(0, System.IO.SeekOrigin.Begin);
                    }
                }));

                media.Source = kItem.Videourl;
            }

            return media;
        }

        #endregion
    }
}
