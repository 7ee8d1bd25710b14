/*
 * Builds the bonus start view's lower area from a list of recently used menu items: a horizontally
 * scrolling row of tiles, each showing an image or icon and a label, and below it a bar that opens
 * the barcode scanner. BuildMostUsed stores the list and its layouts in the lastUsed, slTop,
 * origLastUsedHeight, slMainLastUsed and slMore fields, and reuses slTop across calls. Tapping a
 * tile raises MenuItemClicked with that item's identifiers. Tapping the bar raises OnSwitchContent
 * for the BonuswareScanCode function. getOnMapClickData supplies one map pin built from gmdConfig.
 */
using FFImageLoading.Transformations;
using Newtonsoft.Json.Bson;
using System;
using System.Collections.Generic;
using System.Linq;
using Gem2Go.Contracts.Models;
using Gem2Go.Contracts.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views {
		public partial class BonusweltStartView: ViewContainer, IGemeindeStartView {

				#region IGemeindeStartView implementation

				public void BuildMostUsed(List<zentero.data.sql.menuItem> lastUsed)
				{
					// A null or empty list returns at once, leaving lastUsed, slTop and every
					// layout from an earlier call as they were.
					if(lastUsed!=null && lastUsed.Any()) {
						this.lastUsed = lastUsed;

						//create top stacklayout for most used
						if(this.slTop!=null) {
							// On repeated calls the existing slTop is emptied rather than
							// recreated, so the tile list and scan bar from a previous build are
							// not added a second time.
							this.slTop.Children.Clear();
						}
						else {
							slTop = new StackLayout() {
								Orientation = StackOrientation.Vertical,
								Padding = 0,
								Spacing = 0
							};
							slTop.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
							AbsoluteLayout.SetLayoutBounds(slTop, new Rectangle(0,1, AbsoluteLayout.AutoSize,AbsoluteLayout.AutoSize));
							AbsoluteLayout.SetLayoutFlags(slTop, AbsoluteLayoutFlags.PositionProportional);
							// slTop goes into row 2 and spans both columns; rows 0 and 1 are the
							// ones subtracted from innerHeight below.
							alStartImage.Children.Add(slTop, 0, 2);
							Grid.SetColumnSpan(slTop, 2);
						}
						//create wanted size for the most used items
						double fullHeight = alStartImage.RowDefinitions[0].Height.Value + alStartImage.RowDefinitions[1].Height.Value;

						// The remaining height is truncated to int and divided by 3 in integer
						// arithmetic. For example, an innerHeight of 900 with rows of 300 and 200
						// leaves 400, giving 133, so the list height below becomes 399.
						this.origLastUsedHeight = ( (int)(this.innerHeight - fullHeight) ) / 3;

						//create full stacklayout for most used items
						slMainLastUsed = new StackLayout() { 
							Spacing = 0,
							Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, RowSpacing),
							HeightRequest = origLastUsedHeight * 3
						};

							var lastUsedPageStack = new StackLayout () { 
								Orientation = StackOrientation.Horizontal,
								VerticalOptions = LayoutOptions.CenterAndExpand,
								HorizontalOptions = LayoutOptions.CenterAndExpand,
								HeightRequest = slMainLastUsed.HeightRequest,
								Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025, 0, LayoutSettings.appContainerHeight * 0.025, RowSpacing),
							};
							
						ScrollView svAll = new ScrollView { 
							Orientation = ScrollOrientation.Horizontal,
							VerticalOptions = LayoutOptions.CenterAndExpand
						};
						// Padding is set to zero here, replacing the thickness given at
						// construction.
						slMainLastUsed.Padding = 0;
						svAll.Content = lastUsedPageStack;
						slMainLastUsed.Children.Add(svAll);
						

						foreach(zentero.data.sql.menuItem item in this.lastUsed) {
							var mostUsedItemStack = new StackLayout() { Spacing = 0 };
							
							mostUsedItemStack.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
							// Each tile gets a third of the usable width, so three fit side by
							// side and any further tiles are reached by scrolling. For example, a
							// width of 360 with 15 padding on each side, the default spacing of 6
							// and a reduzeFaktor of 1 gives (360 - 30 - 12 - 1) / 3, about 105.7.
							mostUsedItemStack.WidthRequest = (LayoutSettings.appContainerWidthCurrentWithFaktor - lastUsedPageStack.Padding.Left - lastUsedPageStack.Padding.Right - (2*lastUsedPageStack.Spacing) - 1*LayoutSettings.reduzeFaktor) / 3;
							AutomationProperties.SetIsInAccessibleTree(mostUsedItemStack, true);
							// The whole tile is one accessible element named by the item text plus
							// the button word; its label, picture and icon are kept out of the
							// tree or given no alt text.
							AutomationProperties.SetName(mostUsedItemStack, item.Text + " " + AppResourceTexts.lblSchaltfläche);
							mostUsedItemStack.HeightRequest = slMainLastUsed.HeightRequest;

							mostUsedItemStack.VerticalOptions = LayoutOptions.FillAndExpand;
							mostUsedItemStack.HorizontalOptions = LayoutOptions.FillAndExpand;

							var mostUsedContentStack = new StackLayout () { 
								Spacing = this.slMainLastUsed.HeightRequest * 0.05,
								VerticalOptions = LayoutOptions.CenterAndExpand
							};

							var lastUsedLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
							lastUsedLabel.CustomFontSize = lastUsedLabel.CustomFontSize * 0.75;
							lastUsedLabel.Padding = new Thickness(2 * LayoutSettings.reduzeFaktor, 0, 2 * LayoutSettings.reduzeFaktor, 0);
							lastUsedLabel.LineBreakMode = LineBreakMode.TailTruncation;
							lastUsedLabel.Text = item.Text;
							lastUsedLabel.HorizontalTextAlignment = TextAlignment.Center;
							AutomationProperties.SetIsInAccessibleTree(lastUsedLabel, false);

							var tap = new TapGestureRecognizer();
							// Each iteration captures its own item, so every tile reports the
							// KachelGid, GruppeReihung and KachelFunktion of the item it shows.
							tap.Tapped += (sender, e) => { MenuItemClicked.Invoke(sender, new MenuItemClickedEventArgs() { MenuGuid = item.KachelGid, MenuGroupReihung = item.GruppeReihung, KachelFunktion = item.KachelFunktion }); };
							mostUsedItemStack.GestureRecognizers.Add(tap);

							var InnerAL = new AbsoluteLayout();
							
							var lastUsedPicture = new CachedImageFF();
							// The image is a third of the list height, for example 133 for a
							// height of 399, and that size truncated to int is also requested from
							// getResizedImageUrl.
							var lastUsedImageSize = slMainLastUsed.HeightRequest/3.0;
							lastUsedPicture.WidthRequest = lastUsedImageSize;
							lastUsedPicture.HeightRequest = lastUsedImageSize;
							lastUsedPicture.BackgroundColor = this.gmdConfig.GetBackgroundColor;
							lastUsedPicture.Aspect = Aspect.Fill;
							if(item.Image!=null) {
								lastUsedPicture.UrlSource = item.getResizedImageUrl(item.Image, (int)lastUsedImageSize, (int)lastUsedImageSize);
							}
							// The picture and the font icon sit at the same centred spot in
							// InnerAL, and HasIconImage and HasFontAwesomeIcon decide which of
							// them is visible.
							lastUsedPicture.IsVisible = item.HasIconImage;
							AbsoluteLayout.SetLayoutBounds(lastUsedPicture, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
							AbsoluteLayout.SetLayoutFlags(lastUsedPicture, AbsoluteLayoutFlags.PositionProportional);
							InnerAL.Children.Add(lastUsedPicture);

							var lastUsedIcon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
							
							lastUsedIcon.CustomFontSize = lastUsedImageSize;
							lastUsedIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorDetailText)));
							lastUsedIcon.Text = item.FontChar;
							lastUsedIcon.IsVisible = item.HasFontAwesomeIcon;

							AbsoluteLayout.SetLayoutBounds(lastUsedIcon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
							AbsoluteLayout.SetLayoutFlags(lastUsedIcon, AbsoluteLayoutFlags.PositionProportional);
							InnerAL.Children.Add(lastUsedIcon);


							lastUsedIcon.AltText = null;
							lastUsedPicture.AltText = null;

							InnerAL.VerticalOptions = LayoutOptions.Center;

							mostUsedContentStack.Children.Add(InnerAL);
							mostUsedContentStack.Children.Add(lastUsedLabel);

							mostUsedItemStack.Children.Add(mostUsedContentStack);

							// The rounded frame clips the tile's background to the corner radius
							// scaled by reduzeFaktor.
							TorreviaPancake lastUsedEntryStack = new TorreviaPancake () {
								Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
								CornerRadius = 10 * LayoutSettings.reduzeFaktor,
								Padding = 0,
								Content = mostUsedItemStack,
								HasShadow = false,
								IsClippedToBounds = true
							};
 
							lastUsedPageStack.Children.Add(lastUsedEntryStack);
						}

						if(!slMainLastUsed.Children.Contains(svAll)) {
							slMainLastUsed.Children.Add(svAll);
						}
						slMainLastUsed.VerticalOptions = LayoutOptions.CenterAndExpand;
						// slTop receives the tile list first, so the scan bar added later appears
						// beneath it.
						slTop.Children.Add(slMainLastUsed);

						//bonuswelt barcode scan button
						this.slMore = new StackLayout () { 
							Spacing = 0,
							HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation),
							HorizontalOptions = LayoutOptions.FillAndExpand,
							VerticalOptions = LayoutOptions.EndAndExpand
						};
						this.slMore.SetBinding(StackLayout.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWeltMainColor)));

						// The star column lets the label take the free width, and the auto column
						// sizes itself to the barcode icon.
						Grid barcodeGrid = new Grid() {
							RowSpacing = 0,
							ColumnSpacing = 0,
							RowDefinitions = 
							{
								new RowDefinition { Height = GridLength.Star},
							},
							ColumnDefinitions =
							{
								new ColumnDefinition { Width = GridLength.Star},
								new ColumnDefinition { Width = GridLength.Auto }
							},
							Padding = new Thickness(LayoutSettings.appContainerHeight * 0.025,0, LayoutSettings.appContainerHeight * 0.025,0 ),
							VerticalOptions = LayoutOptions.CenterAndExpand
						};

						var lblMenu = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
						lblMenu.LineBreakMode = LineBreakMode.TailTruncation;
						lblMenu.VerticalTextAlignment = TextAlignment.Center;
						lblMenu.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
						barcodeGrid.Children.Add(lblMenu, 0, 0);

						var imageMenu = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
						imageMenu.VerticalTextAlignment = TextAlignment.Center;

						// The icon font is half the bar height given by TopBottomBarByOrientation.
						imageMenu.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation)/2;
						imageMenu.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));

						AutomationProperties.SetIsInAccessibleTree(lblMenu, false);
						AutomationProperties.SetIsInAccessibleTree(imageMenu, false);

						AutomationProperties.SetIsInAccessibleTree(barcodeGrid, true);
						barcodeGrid.Children.Add(imageMenu, 1, 0);

						lblMenu.Text = AppResourceTexts.lblBonusScanCode;
						imageMenu.Text = FontAwesome.FABarcodeRead;

						AutomationProperties.SetName(barcodeGrid, lblMenu.Text + " " + AppResourceTexts.lblSchaltfläche);

						var tapScanBarcode = new TapGestureRecognizer();
						// The tap recognizer sits on slMore, so the whole bar is the touch target;
						// the request carries a new, empty menuItem as its source data.
						tapScanBarcode.Tapped += (s, e) => {
							OnSwitchContent(this, new LoadContentEventArgs()
								{
									Target = LoadContentEventArgs.SwitchTarget.GenericView,
									TargetFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.BonuswareScanCode,
									SourceItemData = new zentero.data.sql.menuItem()
								});
						};
						this.slMore.GestureRecognizers.Add(tapScanBarcode);

						this.slMore.Children.Add(barcodeGrid);

						// Only the two top corners are rounded, so the bar joins flush with
						// whatever lies below it.
						TorreviaPancake lastUsedStack = new TorreviaPancake () {
							Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
							CornerRadius = new CornerRadius( Convert.ToSingle(10 * LayoutSettings.reduzeFaktor),Convert.ToSingle(10* LayoutSettings.reduzeFaktor),0,0),
							Padding = 0,
							Content = this.slMore,
							HasShadow = false,
							IsClippedToBounds = true
						};


						// In Kommunalmesse mode the scan bar is built but never added, so slTop
						// shows only the tile list.
						if(App.ApplicationRunAs!=App.AppRunAs.Kommunalmesse)
						{
							slTop.Children.Add(lastUsedStack);
						}
					}
				}

				public void StopTasks()
				{
				}

				#endregion



				public override mapViewData getOnMapClickData()
				{
					// The map data always holds exactly one pin, titled and positioned from
					// gmdConfig.
					var list = new mapViewData() { Pins = new List<mapViewDataPin> () };

					list.Pins.Add(new mapViewDataPin () { PinTitle = this.gmdConfig.Title, Latitude = this.gmdConfig.Latitude, Longitude = this.gmdConfig.Longitude });

					return list;
				}
		}
}
