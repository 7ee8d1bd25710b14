/*
 * Fetches a weather forecast list from the server, turns each JSON entry into a weather item, and
 * builds the detail page from those items. The network call and conversion run on the calling
 * thread, blocking until the response arrives. All layout work is then posted to the main thread
 * in one batch. Inside that batch, each item becomes a three-column row: times of day and
 * temperatures, a weather icon, and wind and rainfall. A title block is inserted before every
 * group of four rows, and a data credit line closes the page.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

using zentero.data;
using zentero.data.sql;
using zentero.data.json;

namespace Gem2Go.views
{
    public class wetterDetailView : MasterDetailView
    {
	    /// <summary>
	    /// Holds the converted items from the latest load; it is replaced with a new list on every
	    /// call, so rows never accumulate across loads.
	    /// </summary>
	    private List<wetterItem> items = null;


        public wetterDetailView() : base()
        {
        }


		/// <summary>
		/// Passes the function name and the two detail identifiers as query pairs, then builds UI
		/// only when at least one item arrived.
		/// </summary>
		protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
		{
			// Result blocks until the request task finishes; a failed task surfaces here as an
			// AggregateException, and no UI is touched in that case.
			var items2 = connection.getDataList<jsonWetterInfo>(
				data.Funktion.ToString(),
				new KeyValuePair<string, string>[]
				{
					new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
					new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())
				}).Result;

			// The list is created before the check below, so a null or empty response leaves an
			// empty list rather than null.
			items = new List<wetterItem>();

			// Guards against both a null response and an empty one; either case skips conversion
			// entirely.
			if ((items2 != null) && (items2.Count > 0))
			{
				foreach (jsonWetterInfo item2 in items2)
				{
					wetterItem item = new wetterItem();
					item.loadFromJson(connection.Gnr, false, item2);

					items.Add(item);
				}
			}

			// With no items, not even the start elements or the credit line are added, so the page
			// stays as it was.
			if (items.Count > 0)
			{
				// Views must be created and attached on the main thread, so the whole page is
				// built inside this single posted action.
				Device.BeginInvokeOnMainThread(() =>
				{
					// Sets up the page start with the weather caption before any row is added, so
					// the rows follow it.
					LoadStartElements(null, AppResourceTexts.lblWetter);

					// Counts rendered rows; it only drives the title grouping below.
					int cnt = 0;

					foreach (wetterItem item in items)
					{

						// The title is emitted for items 0, 4, 8 and so on, taking the day name
						// and date of the first item in each group of four.
						if ((cnt % 4) == 0)
						{
							StackLayout stackTitle = new StackLayout();
							stackTitle.BackgroundColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ColorDetailBackgroundTitle);

							TextLabel ltitle1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
							ltitle1.Text = item.Dayname;
							ltitle1.HorizontalTextAlignment = TextAlignment.Start;
							stackTitle.Children.Add(ltitle1);

							TextLabel ltitle2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitle);
							ltitle2.Text = item.Datum;
							ltitle2.HorizontalTextAlignment = TextAlignment.Start;
							stackTitle.Children.Add(ltitle2);

							addContainer(ContainerType.Content, stackTitle, true, true);
						}

						// Star widths of 0.4, 0.2 and 0.4 split the row into 40%, 20% and 40% of
						// its width, whatever the screen size.
						Grid gridDay = new Grid
						{
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.FillAndExpand,

							ColumnDefinitions = new ColumnDefinitionCollection
							{
								new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
								new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) },
								new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
							}
						};

						StackLayout stackDayLeft = new StackLayout
						{
							VerticalOptions = LayoutOptions.CenterAndExpand,
							HorizontalOptions = LayoutOptions.Start
						};

						// Holds the optional current-time marker and the time-of-day text side by
						// side with no gap.
						StackLayout stack31 = new StackLayout
						{
							Spacing = 0,
							Orientation = Xamarin.Forms.StackOrientation.Horizontal,
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						// Only the current entry gets a caret glyph in front of its time text.
						if (item.IsNow)
						{
							var customlabelleftnow = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);

							customlabelleftnow.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;

							customlabelleftnow.HorizontalTextAlignment = TextAlignment.Start;
							customlabelleftnow.VerticalTextAlignment = TextAlignment.Center;

							customlabelleftnow.Text = FontAwesome.FACaretRight;
							// The negative left margin of half the content spacing pulls the caret
							// out into the left padding, so the text after it shifts only
							// slightly.
							customlabelleftnow.Margin = new Thickness((-LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2), 0, 0, 0);

							stack31.Children.Add(customlabelleftnow);
						}

						var customlabelleft = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);

						customlabelleft.HorizontalTextAlignment = TextAlignment.Start;
						customlabelleft.VerticalTextAlignment = TextAlignment.Center;

						customlabelleft.Text = item.Daytimetext;
						if (item.IsNow)
						{
							// This small extra margin is applied only when the caret is present,
							// to separate the text from the caret.
							customlabelleft.Margin = new Thickness((LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 4.9), 0, 0, 0);
						}

						stack31.Children.Add(customlabelleft);

						stackDayLeft.Children.Add(stack31);

						// Holds the high value, an up caret, the low value and a down caret in
						// that order.
						StackLayout stack32 = new StackLayout
						{
							Spacing = 0,
							Orientation = Xamarin.Forms.StackOrientation.Horizontal,
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var customlabelleft2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);

						customlabelleft2.HorizontalTextAlignment = TextAlignment.Start;
						customlabelleft2.VerticalTextAlignment = TextAlignment.Center;

						customlabelleft2.Text = item.Tempmaxc + "°";
						stack32.Children.Add(customlabelleft2);

						var customlabelleft2a = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);

						customlabelleft2a.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;

						customlabelleft2a.HorizontalTextAlignment = TextAlignment.End;
						customlabelleft2a.VerticalTextAlignment = TextAlignment.Center;

						customlabelleft2a.Text = FontAwesome.FACaretUp;
						customlabelleft2a.AltText = AppResourceTexts.lblMaxTemp;
						customlabelleft2a.Margin = new Thickness((LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 8), 0, 0, 0);
						stack32.Children.Add(customlabelleft2a);

						var customlabelleft3 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);

						customlabelleft3.HorizontalTextAlignment = TextAlignment.Start;
						customlabelleft3.VerticalTextAlignment = TextAlignment.Center;

						customlabelleft3.Text = item.Tempminc + "°";
						customlabelleft3.Margin = new Thickness((LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2), 0, 0, 0);
						stack32.Children.Add(customlabelleft3);

						var customlabelleft3a = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);

						customlabelleft3a.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;

						customlabelleft3a.HorizontalTextAlignment = TextAlignment.End;
						customlabelleft3a.VerticalTextAlignment = TextAlignment.Center;

						customlabelleft3a.Text = FontAwesome.FACaretDown;
						customlabelleft3a.AltText = AppResourceTexts.lblMinTemp;
						customlabelleft3a.Margin = new Thickness((LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 8), 0, 0, 0);
						stack32.Children.Add(customlabelleft3a);

						stackDayLeft.Children.Add(stack32);

						// Places the time and temperature block in the left column of the row.
						gridDay.Children.Add(stackDayLeft, 0, 0);

						// Shows the weather icon glyph, with the weather name as its accessible
						// alternative text.
						var customlabelmiddle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStart);

						customlabelmiddle.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;

						customlabelmiddle.Text = item.FontChar;
						customlabelmiddle.AltText = item.Wettername;
						// The text colour is bound to the theme value rather than set once, so it
						// follows changes to that property.
						customlabelmiddle.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorDetailText)));
						customlabelmiddle.HorizontalOptions = LayoutOptions.CenterAndExpand;
						customlabelmiddle.VerticalOptions = LayoutOptions.CenterAndExpand;

						gridDay.Children.Add(customlabelmiddle, 1, 0);

						// Right-aligned column with wind on the first line and rainfall on the
						// second.
						StackLayout stackDayRight = new StackLayout
						{
							VerticalOptions = LayoutOptions.CenterAndExpand,
							HorizontalOptions = LayoutOptions.End
						};

						StackLayout stack21 = new StackLayout
						{
							Spacing = 0,
							Orientation = Xamarin.Forms.StackOrientation.Horizontal,
							HorizontalOptions = LayoutOptions.End,
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var customlabelright1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);

						customlabelright1.HorizontalTextAlignment = TextAlignment.End;
						customlabelright1.VerticalTextAlignment = TextAlignment.Center;

						// The visible text shows only the number and unit; the alternative text
						// adds the word for screen readers.
						customlabelright1.Text = item.Wind + " km/h";
						customlabelright1.AltText = "Wind " + item.Wind + " km/h";
						stack21.Children.Add(customlabelright1);

						var customlabelright1a = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);

						customlabelright1a.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;

						customlabelright1a.HorizontalTextAlignment = TextAlignment.End;
						customlabelright1a.VerticalTextAlignment = TextAlignment.Center;

						customlabelright1a.Text = FontAwesome.FALocationArrow;
						customlabelright1a.AltText = item.Winddirectionname;
						// Fixing the width to the font size gives the rotated arrow a square box,
						// so rotation does not change the row width.
						customlabelright1a.WidthRequest = customlabelright1a.CustomFontSize;
						// Adds 135 degrees to the wind direction; for example, direction 0 gives
						// 135 and direction 180 gives 315. No wrap to 360 is applied.
						customlabelright1a.Rotation = (item.Winddirection + 135);

						// Two 44-degree bands get a shifted pivot. Rotations strictly between 113
						// and 157 use 0.4, and those strictly between 293 and 337 use 0.6. All
						// other rotations keep the default anchor.
						if ((customlabelright1a.Rotation > (180 - 45 - 22)) && (customlabelright1a.Rotation < (180 - 45 + 22)))
						{
							customlabelright1a.AnchorY = 0.4;
						}
						else if ((customlabelright1a.Rotation > (360 - 45 - 22)) && (customlabelright1a.Rotation < (360 - 45 + 22)))
						{
							customlabelright1a.AnchorY = 0.6;
						}

						customlabelright1a.Margin = new Thickness((LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2), 0, 0, 0);
						stack21.Children.Add(customlabelright1a);

						StackLayout stack22 = new StackLayout
						{
							Spacing = 0,
							Orientation = Xamarin.Forms.StackOrientation.Horizontal,
							HorizontalOptions = LayoutOptions.End,
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var customlabelright2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);

						customlabelright2.HorizontalTextAlignment = TextAlignment.End;
						customlabelright2.VerticalTextAlignment = TextAlignment.Center;

						customlabelright2.Text = item.Precipitation + " mm";
						stack22.Children.Add(customlabelright2);

						var customlabelright2a = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);

						customlabelright2a.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;

						customlabelright2a.HorizontalTextAlignment = TextAlignment.End;
						customlabelright2a.VerticalTextAlignment = TextAlignment.Center;

						customlabelright2a.Text = FontAwesome.FATint;
						customlabelright2a.AltText = item.Precipitationtext;
						// Reuses the wind arrow's font size, so the drop and arrow icons get equal
						// widths and line up in the right column.
						customlabelright2a.WidthRequest = customlabelright1a.CustomFontSize;
						customlabelright2a.Margin = new Thickness((LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2), 0, 0, 0);
						// Right padding of a quarter of the font size insets the drop glyph, for
						// example 4 units at size 16.
						customlabelright2a.Padding = new Thickness(0, 0, (customlabelright1a.CustomFontSize * 0.25), 0);
						stack22.Children.Add(customlabelright2a);

						stackDayRight.Children.Add(stack21);
						stackDayRight.Children.Add(stack22);

						gridDay.Children.Add(stackDayRight, 2, 0);

						// Each item adds exactly one row container after any title that was
						// inserted for it.
						addContainer(ContainerType.Content, gridDay, true, true, true);

						// Advanced after the row so the next header check sees the correct index.
						cnt += 1;
					}

					// The data source credit is appended once after all rows, right-aligned.
					TextLabel copyright = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
					copyright.Text = "© UBIMET GmbH";
					copyright.HorizontalTextAlignment = TextAlignment.End;
					addContainer(ContainerType.Content, copyright);
				});
			}
		}
    }
}
