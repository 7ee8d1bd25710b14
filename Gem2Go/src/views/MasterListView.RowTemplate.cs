/*
 * Builds the per-row DataTemplate for the list screens, picking the row background by the even
 * flag so that callers can alternate rows. The left column holds one of three badges, chosen by
 * ListPicturesTyp: a day/month date frame, a ranking frame, or a photo with a shimmer placeholder
 * and an icon fallback. The right column holds an optional favourite star and a stack of bound
 * text lines. Checks on the concrete subclass type switch padding, extra lines and the arrow on or
 * off. With collectionvItems set the bare Grid is returned; otherwise it is wrapped in a ViewCell
 * for lvItems.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using zentero.data.sql;
using Gem2Go.ViewModels;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.views;
using zentero.data;
using System.ComponentModel;
using Syncfusion.ListView.XForms;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
	{
		/// <summary>
		/// The factory lambda runs once per realised row, so every view below is new for each row,
		/// and the checks on this, including Items[0], are evaluated when the row is created, not
		/// when the template is.
		/// </summary>
		private DataTemplate createItemTemplate(bool even)
		{
			DataTemplate retItemTemplate = new DataTemplate(() => {
				// Bonuswelt lists get half the left spacing, e.g. 20 becomes 10. Coupon and
				// Praemien lists, or lists whose first item is a bonusWalletCouponItem, get no
				// right spacing. Any() short-circuits, so a null or empty Items never reaches the
				// [0] index.
				Grid itemRow = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0,
					Padding = new Thickness(
						LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / (this is bonusweltCouponListView || this is bonusweltStempelpassListView || this is bonusweltGewinnspielListView || this is bonusweltPraemienListView || this is bonusweltUnternehmenListView ? 2 : 1),
						0,
						this is bonusweltCouponListView || this is bonusweltPraemienListView || (this.Items != null && this.Items.Any() && this.Items[0].GetType() == typeof(bonusWalletCouponItem)) ? 0 : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),                        
						0)
				};
				// Bound to a theme key rather than set once, so a theme change recolours rows that
				// already exist.
				itemRow.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
				// Any image type gets the ListImage width for column 0, and None collapses it to 0
				// so the text starts at the padding. Column 1 takes the rest.
				itemRow.ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = this.ListPicturesTyp() != eListImageTyp.None ? (this.ListPicturesTyp() == eListImageTyp.Foto ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage) : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage)) : 0 },
					new ColumnDefinition { }
				};

				// Collection path: the row is either fixed at the ListItem height or sized to its
				// content, as setRowHeight decides.
				if (this.collectionvItems != null)
				{
					itemRow.RowDefinitions = new RowDefinitionCollection {
					    new RowDefinition { Height = this.collectionvItems.setRowHeight ? (GridLength)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto}
					};
				}
				else
				{
					// List path: the single row defaults to star height. The two actions given to
					// OnPlatform (the middle slot is null) switch it to Auto only when lvItems
					// allows uneven rows.
					itemRow.RowDefinitions = new RowDefinitionCollection {
					        new RowDefinition()
					    };
					DeviceExtensions.OnPlatform(() => {
						if (this.lvItems.HasUnevenRows)
						{
							itemRow.RowDefinitions[0].Height = GridLength.Auto;
						}
					}, null, () => {
						if (this.lvItems.HasUnevenRows)
						{
							itemRow.RowDefinitions[0].Height = GridLength.Auto;
						}
					});
				}

				// Created before the image branch because the Foto branch subscribes to its text
				// changes to build alt text.
				TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);
				if (this.ListPicturesTyp() != eListImageTyp.None)
				{
					View imageView = null;
					if (this.ListPicturesTyp() == eListImageTyp.Datum)
					{
						// Date badge: a one-column grid with the day in the upper row and the
						// month in the lower row, both read from DateListViewDate.
						Grid gridDate = new Grid
						{
							RowSpacing = 0,
							ColumnSpacing = 0,
							ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }},                            
							Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 0, 0),
							RowDefinitions = {
								new RowDefinition(),
								new RowDefinition()
							}
						};
						TextLabel lblDay = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
						lblDay.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
						// The converter gets "dd" as its parameter, and stringFormat appends a
						// dot, so a converted value of 07 shows as "07.".
						lblDay.SetBinding(Label.TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, converter:this.listSourceValueConverter, converterParameter:"dd", stringFormat:"{0}."));
						lblDay.HorizontalOptions = LayoutOptions.Center;
						// End alignment here and Start alignment on the month pull the two numbers
						// together at the middle of the frame.
						lblDay.VerticalOptions = LayoutOptions.End;
						gridDate.Children.Add(lblDay, 0, 0);

						TextLabel lblMonth = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListDateItem);
						lblMonth.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
						lblMonth.SetBinding(Label.TextProperty, new Binding("DateListViewDate", BindingMode.OneWay, converter: this.listSourceValueConverter, converterParameter: "MM", stringFormat: "{0}."));
						lblMonth.HorizontalOptions = LayoutOptions.Center;
						lblMonth.VerticalOptions = LayoutOptions.Start;
						gridDate.Children.Add(lblMonth, 0, 1);

						// The frame is square, with a side of 12.5% of appContainerWidth, e.g. 400
						// gives 50. Its outline takes the same theme colour as the text.
						ExtendedFrame frame = new ExtendedFrame
						{
							Content = gridDate,
							BackgroundColor = Color.Transparent,
							BorderWidth = 1,
							BorderRadius = 10,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,                            
							Padding = 0
						};
						frame.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));                        
						frame.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
						frame.HeightRequest = LayoutSettings.appContainerWidth * 0.125;
						imageView = frame;
					}
					else if (this.ListPicturesTyp() == eListImageTyp.Ranking)
					{
						// Ranking badge: the same square frame holding a single row with the
						// item's Ranking text. Its border is 2 wide and drawn in ColorAction.
						Grid gridDate = new Grid
						{
							RowSpacing = 0,
							ColumnSpacing = 0,
							ColumnDefinitions = { new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
							Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 0, 0),
							RowDefinitions = {
								new RowDefinition()
							}
						};
						TextLabel lblDay = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListRankingItem);
						lblDay.SetBinding(Label.TextProperty, "Ranking");
						lblDay.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
						lblDay.HorizontalOptions = LayoutOptions.Center;
						lblDay.VerticalOptions = LayoutOptions.Center;
						gridDate.Children.Add(lblDay, 0, 0);

						ExtendedFrame frame = new ExtendedFrame
						{
							Content = gridDate,
							BorderWidth = 2,
							BorderRadius = 10,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							Padding = 0
						};
						frame.SetBinding(ExtendedFrame.OutlineColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
						frame.WidthRequest = LayoutSettings.appContainerWidth * 0.125;
						frame.HeightRequest = LayoutSettings.appContainerWidth * 0.125;
						imageView = frame;
					}
					else if (this.ListPicturesTyp() == eListImageTyp.Foto)
					{
						// Photo badge: the image fills its box, is sized by the
						// ListImageWithCorners layout and is then reduced by one unit in height.
						// The shimmer and fallback sizes below copy that reduced height.
						CachedImageFF img = new CachedImageFF
						{
							Aspect = Aspect.AspectFill                            
						};
						LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
						img.HeightRequest--;
						// The shimmer's custom view is one BoxView in the row background colour,
						// with a ColorWhite wave. It is added before img in the AbsoluteLayout, so
						// the loaded image draws over it.
						Syncfusion.XForms.Shimmer.SfShimmer shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();                        
						shimmer.CustomView = new Grid
						{
							ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
							RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } },
							Children = { new BoxView
							{
								HorizontalOptions = LayoutOptions.FillAndExpand,
								VerticalOptions = LayoutOptions.FillAndExpand
							} }
						};
                        ((shimmer.CustomView as Grid).Children[0] as BoxView).SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                        shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
						shimmer.WidthRequest = img.WidthRequest;
						shimmer.HeightRequest = img.HeightRequest;
						AbsoluteLayout imgLayout = new AbsoluteLayout
						{
							Children = { shimmer, img }
						};
						// Praemien rows get a type-icon badge in the image's top-right corner, on
						// a semi-transparent main-colour background clipped by a pancake.
						if (this is bonusweltPraemienListView)
						{
							BoxView typIconBackground = new BoxView
							{
								Color = ThemeColor.Instance.ColorBonusWeltMainColor,
								Opacity = 0.65
							};
							AbsoluteLayout.SetLayoutBounds(typIconBackground, new Rectangle(0, 0, 1, 1));
							AbsoluteLayout.SetLayoutFlags(typIconBackground, AbsoluteLayoutFlags.SizeProportional);
							TorreviaPancake typIconPancake = new TorreviaPancake
							{
								Border = new TorreviaBorder 
								{
									Thickness = 0,
									Color = Color.Transparent
								},
								CornerRadius = new CornerRadius (0, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 0),
								Padding = 0,
								Content = typIconBackground,
								HasShadow = false,
								IsClippedToBounds = true
							};
							AbsoluteLayout.SetLayoutBounds(typIconPancake, new Rectangle(0, 0, 1, 1));
							AbsoluteLayout.SetLayoutFlags(typIconPancake, AbsoluteLayoutFlags.SizeProportional);
							FontAwesomeIconTextLabel lblTypIcon = new FontAwesomeIconTextLabel
							{
								CustomFont = TextLabel.FontStyle.FontAwesomeSolid,
								CustomFontSize = img.HeightRequest / 8,
								TextColor = Color.White,
								VerticalTextAlignment = TextAlignment.Center,
								HorizontalTextAlignment = TextAlignment.Center,
							};
							lblTypIcon.SetBinding(Label.TextProperty, "TypIcon");
							StackLayout slTypIcon = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Children = { lblTypIcon } };
							AbsoluteLayout.SetLayoutBounds(slTypIcon, new Rectangle(0, 1, 1, 1));
							AbsoluteLayout.SetLayoutFlags(slTypIcon, AbsoluteLayoutFlags.SizeProportional);
							AbsoluteLayout lyTypIcon = new AbsoluteLayout
							{
								VerticalOptions = LayoutOptions.Start,
								HorizontalOptions = LayoutOptions.End,
								Children = { typIconPancake, slTypIcon }
							};
							AbsoluteLayout.SetLayoutBounds(lyTypIcon, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
							AbsoluteLayout.SetLayoutFlags(lyTypIcon, AbsoluteLayoutFlags.PositionProportional);
							// The badge side is the icon font size plus twice 5*reduzeFaktor. E.g.
							// an image height of 80 and a factor of 1 give a font size of 10 and a
							// badge of 20 by 20.
							lyTypIcon.HeightRequest = lblTypIcon.CustomFontSize + (2 * (5 * LayoutSettings.reduzeFaktor));
							lyTypIcon.WidthRequest = lyTypIcon.HeightRequest;
							// Proportional X of 1 puts the badge at the right edge, and the
							// one-unit translation pushes it slightly right and up. TypIconVisible
							// hides it per item.
							lyTypIcon.TranslationX = 1;
							lyTypIcon.TranslationY = -1;
							lyTypIcon.SetBinding(IsVisibleProperty, "TypIconVisible");
							imgLayout.Children.Add(lyTypIcon);                            
						}
						// Fallback icon label, shown in place of the photo for items that carry an
						// icon instead of an image.
						FontAwesomeIconTextLabel imgFA = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
						// The alt text of both the photo and the icon follows the title. Off iOS
						// it is prefixed with the sprbildfor resource text.
						lblTitle.PropertyChanged += (object sender, PropertyChangedEventArgs ev) => {
							if (ev.PropertyName == Label.TextProperty.PropertyName)
							{
								img.AltText = imgFA.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
							}
						};
                        // AfterLoading may arrive off the UI thread, so the shimmer is stopped and
                        // hidden through BeginInvokeOnMainThread.
                        img.AfterLoading += (object sender, EventArgs ev) =>
						{
							Device.BeginInvokeOnMainThread(() => {
								shimmer.IsActive = false;
                                shimmer.IsVisible = false;
                            });
						};
						// Before loading, HasImage drives the shimmer's activity and the
						// visibility of both shimmer and image. The image URL passes through
						// imageSrcConverter into CacheUrlSource.
						shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.IsActiveProperty, "HasImage");                        
						img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, this.imageSrcConverter);
						img.SetBinding(IsVisibleProperty, "HasImage");
                        shimmer.SetBinding(IsVisibleProperty, "HasImage");
                        imgFA.Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor);
						// The icon is half the image height, e.g. 40 for 80, and is centred in a
						// StackLayout the size of the image. Both are visible only when FAHasImage
						// is true.
						imgFA.CustomFontSize = img.HeightRequest / 2;
						imgFA.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
						imgFA.VerticalOptions = LayoutOptions.CenterAndExpand;
						imgFA.HorizontalOptions = LayoutOptions.CenterAndExpand;
						imgFA.VerticalTextAlignment = TextAlignment.Center;
						imgFA.HorizontalTextAlignment = TextAlignment.Center;
						imgFA.SetBinding(Label.TextProperty, "FAImage");
						imgFA.SetBinding(IsVisibleProperty, "FAHasImage");
						StackLayout imgFAbg = new StackLayout { Spacing = 0, WidthRequest = img.WidthRequest, HeightRequest = img.HeightRequest, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Children = { imgFA } };
						imgFAbg.SetBinding(IsVisibleProperty, "FAHasImage");
						imgLayout.Children.Add(imgFAbg);
						// The whole image stack is clipped to corners of 5*reduzeFaktor.
						imageView = new TorreviaPancake
						{
							Border = new TorreviaBorder
							{
								Thickness = 0,
								Color = Color.Transparent
							},
							CornerRadius = 5 * LayoutSettings.reduzeFaktor,
							Padding = 0,
							Content = imgLayout,
							HasShadow = false,
							IsClippedToBounds = true
						};
					}
					// An image type matched by none of the branches leaves imageView null, and
					// column 0 stays empty at its set width.
					if (imageView != null)
					{
						// Placed at X 0 with proportional Y 0.5 and its own size, so the badge
						// sits left-aligned and vertically centred in column 0.
						AbsoluteLayout.SetLayoutBounds(imageView, new Rectangle(0, .5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
						AbsoluteLayout.SetLayoutFlags(imageView, AbsoluteLayoutFlags.YProportional);
						itemRow.Children.Add(new AbsoluteLayout { Children = { imageView } }, 0, 0);
					}
				}
				
				// The Auto column holds the favourite star and shrinks to nothing when no star is
				// added. The star column takes the text stack.
				Grid iconGrid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0,
					ColumnDefinitions = {
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star }
					},
					VerticalOptions = LayoutOptions.CenterAndExpand
				};

				// Favourite star for bonuswelt lists, shown per item through IsFavorit.
				if (this is bonusweltUnternehmenListView || this is bonusweltCouponListView || this is bonusweltStempelpassListView || this is bonusweltGewinnspielListView || this is bonusweltPraemienListView)
				{
					TextLabel lblFavorit = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);
					lblFavorit.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
					lblFavorit.Text = FontAwesome.FAStar;
					lblFavorit.VerticalTextAlignment = TextAlignment.Start;
					lblFavorit.SetBinding(VisualElement.IsVisibleProperty, "IsFavorit");
					lblFavorit.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainDetailTextColor"));
					StackLayout slGood = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Children = {
					lblFavorit
					} };
					// The column is kept at 1.2 times the glyph size so that titles line up
					// whether or not the star is shown. On iOS it is nudged down by 2.
					slGood.MinimumWidthRequest = slGood.WidthRequest = lblFavorit.CustomFontSize * 1.2;
					if (Device.RuntimePlatform == Device.iOS)
                    {
						slGood.TranslationY = 2;
					}
					iconGrid.Children.Add(slGood, 0, 0);
				}
				
				StackLayout boxLabel = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
				// Titles cut off with an ellipsis instead of wrapping past their allowed lines.
				lblTitle.SetBinding(Label.TextProperty, "Title");
                lblTitle.LineBreakMode = LineBreakMode.TailTruncation;

                // Ranking rows take their title colour from the item's OwnerTextColor instead of
                // the theme.
                if (this is snRankingListView)
                {
					lblTitle.SetBinding(Label.TextColorProperty, "OwnerTextColor");
				}

				// Bonuswelt titles may use two lines. For the four lists handled below, the
				// Spacing binding set later replaces this spacing of 3 once a binding context
				// exists.
				if (this is bonusweltGuthabenListView || this is bonusweltCouponListView || this is bonusweltPraemienListView || this is bonusweltUnternehmenListView || this is bonusweltStempelpassListView || this is bonusweltGewinnspielListView)
				{
					lblTitle.Lines = 2;
					boxLabel.Spacing = 3;
				}

				boxLabel.Children.Add(lblTitle);

				// Optional subtitle, hidden per item by SubTitleVisible. Person lists wrap words
				// only in the two SOLNOREN run modes.
				if (this.ListHasSubtitle())
				{
					TextLabel lblsubtitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
					if (this is personListView)
					{
						if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
						{
							lblsubtitle.LineBreakMode = LineBreakMode.WordWrap;
						}
					}
					lblsubtitle.SetBinding(Label.TextProperty, "SubTitle");
					lblsubtitle.SetBinding(IsVisibleProperty, "SubTitleVisible");
					boxLabel.Children.Add(lblsubtitle);
				}

				// Coupon, Stempelpass and Praemien rows add a GelbeseiteName line. All four lists
				// add a distance line, shown only when DistanceAvailable is true.
				if (this is bonusweltUnternehmenListView || this is bonusweltCouponListView || this is bonusweltPraemienListView || this is bonusweltStempelpassListView)
				{                    
					if (this is bonusweltCouponListView || this is bonusweltStempelpassListView || this is bonusweltPraemienListView)
					{
						TextLabel lblsubtitle2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
						lblsubtitle2.LineBreakMode = LineBreakMode.TailTruncation;
						lblsubtitle2.SetBinding(Label.TextProperty, "GelbeseiteName");
						lblsubtitle2.SetBinding(IsVisibleProperty, "SubVisible");
						boxLabel.Children.Add(lblsubtitle2);
					}

					TextLabel lblsubtitle3 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
					lblsubtitle3.SetBinding(Label.TextProperty, "Distance");
					lblsubtitle3.SetBinding(IsVisibleProperty, "DistanceAvailable");
					boxLabel.Children.Add(lblsubtitle3);

					boxLabel.SetBinding(StackLayout.SpacingProperty, "Spacing");
				}
				

				// The row is handed to AddArrowToList for every list except the ranking list and
				// the two gemeindekarte lists.
				if (!(this is snRankingListView) && !(this is gemeindekartePermissionsListView) && !(this is gemeindekarteHistoryListView))
				{
                    this.AddArrowToList(itemRow);
				}

				// The municipality name is always the last text line, in italics, and hidden per
				// item by GemeindeNameVisible.
				TextLabel lblParentTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItemItalic);
                lblParentTitle.SetBinding(Label.TextProperty, "GemeindeName");
                lblParentTitle.SetBinding(IsVisibleProperty, "GemeindeNameVisible");
				boxLabel.Children.Add(lblParentTitle);

				// The text stack goes into column 1 of iconGrid, beside the star, and iconGrid
				// goes into column 1 of the row.
				iconGrid.Children.Add(boxLabel, 1, 0);
				itemRow.Children.Add(iconGrid, 1, 0);

				if (this.collectionvItems != null)
				{
					// With content-sized rows, a third column 1 unit wide holds a transparent box
					// of ListItem height. This keeps an Auto row from collapsing below the
					// standard row height.
					if (!this.collectionvItems.setRowHeight)
					{
						itemRow.ColumnDefinitions.Add(new ColumnDefinition { Width = 1 });
						itemRow.Children.Add(
                            new BoxView
							{
								BackgroundColor = Color.Transparent,
								HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem)
							},
							itemRow.ColumnDefinitions.Count - 1,
							0
						);
					}
					// The collection path takes the Grid directly as the item view.
					return itemRow;
				}
				else
				{
					// The list path needs a cell, so the same grid becomes the ViewCell's view.
					return new ViewCell { View = itemRow };
				}
			});

			// Callers usually build two of these, one with even set to true and one with it false,
			// to alternate row colours.
			return retItemTemplate;
		}
	}
}
