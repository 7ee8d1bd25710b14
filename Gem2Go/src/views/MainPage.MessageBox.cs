/*
 * Builds and drives the main page's two bottom sheets, plus a message-box dialog that is shown
 * inside one of them. The info sheet is created once by AddBottomInfoSheetMenu and is then filled
 * by ShowBottomInfoSheet from LoadBottomInfoSheetEventArgs. MessageBoxDialog builds such args with
 * a text label and a row of buttons, and hands them on through MainPage_SwitchContent. The world
 * sheet is created by AddBottomSheetWorldMenu, and SetBottomSheetContent fills it with one entry
 * per world or view the user can switch to. Most entries set the shared Tools.eWorlds, clear the
 * view containers, drop instanceHttpConnection and reload the current Gnr. Both sheets expose a
 * closingSheet flag, which is polled before content or a callback is applied after a close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Xamarin.Forms;
using Xamarin.Essentials;
using zentero.data;
using zentero.data.sql;
using static zentero.data.sql.userSetting;
using Gem2Go.Api.TalberexMobileApi;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using Sharpnado.Shades;
using System.Threading.Tasks;
using System.Web;
using Gem2Go.ViewModels;
using FFImageLoading.Forms;
using Gem2Go.views;
using Xamarin.Forms.PancakeView;
using Rotator = Syncfusion.SfRotator.XForms.Rotator;
using Xamarin.Forms.BehaviorsPack;
using SkiaSharp.Views.Forms;

namespace Gem2Go.views {
	public partial class MainPage : ContentPage {

		/// <summary>
		/// Bindable bool with a default of false that binds two-way by default, so a change made by
		/// the page flows back to its binding source.
		/// </summary>
		public static readonly BindableProperty RemovePanGestureRecognizerProperty = BindableProperty.Create(propertyName: "RemovePanGestureRecognizer", returnType: typeof(bool), declaringType: typeof(MainPage), defaultValue: default(bool), defaultBindingMode: BindingMode.TwoWay);

		// Bottom Sheet
		void CloseBottomInfoSheet() {

			// Closes only a sheet that exists, holds content and still takes input; otherwise the
			// call does nothing and VoiceOver is left as it is.
			if(IsBottomInfoSheetAvailable && bottomInfoSheet.HasContent && !bottomInfoSheet.InputTransparent) {
				bottomInfoSheet.CloseSheet();
				EnableVoiceOver();
			}
		}

		/// <summary>
		/// Creates the info sheet only once and puts it in row 2, column 0 of the main grid; later
		/// calls do nothing once IsBottomInfoSheetAvailable is true.
		/// </summary>
		void AddBottomInfoSheetMenu() {

			if(!IsBottomInfoSheetAvailable) {
				bottomInfoSheet = new BottomSheetMenu();

				bottomInfoSheet.OnPanClosed += () => {
					// Workaround
					bottomInfoSheet.SheetContent = null;
					// A pan-close bypasses CloseBottomInfoSheet, so VoiceOver has to be turned
					// back on here as well.
					EnableVoiceOver();
				};

				(mainLayout.Content as Grid).Children.Add(bottomInfoSheet, 0, 2);

			}

		}

		/// <summary>
		/// Null args are ignored. Args with neither a Meldung nor Content close an existing sheet,
		/// and all other args are passed to the sheet together with the current view containers.
		/// </summary>
		void ShowBottomInfoSheet(object sender, LoadBottomInfoSheetEventArgs sheetItem) {

			if(sheetItem == null) { return; }

			if(String.IsNullOrEmpty(sheetItem.Meldung) && sheetItem.Content == null && IsBottomInfoSheetAvailable) {
				bottomInfoSheet.CloseSheet();
				EnableVoiceOver();
				return;
			} else {
				bottomInfoSheet.ShowBottomInfoSheet(sheetItem, viewContainers);
			}
		}

		/// <summary>
		/// True once AddBottomSheetWorldMenu has created the world sheet; SetBottomSheetContent and
		/// ReloadBottomSheetContent rely on it being set.
		/// </summary>
		public bool IsBottomSheetWorldAvailable { get { return bottomSheetWorld != null; } }

		/// <summary>
		/// Rebuilds the whole world menu. A drag-handle grid sits on top of a ScrollView, and the
		/// ScrollView holds one AddWorldMenu row per entry that applies. Sheet content, height and
		/// state are only set later on the main thread.
		/// </summary>
		void SetBottomSheetContent(BottomSheetMenuWorld bottomSheetMenu) {

			Device.BeginInvokeOnMainThread(async () => {
				bottomSheetWorld.IsVisible = false;
			});

			StackLayout slBottomSheet = new StackLayout() {
				Spacing = 0,
			};

			Grid gBottomSheet = new Grid {
				Padding = new Thickness(0, 0, 0, bottomSheetMenu.SheetPadding.Top),
			};

			BoxView b = new BoxView {
				CornerRadius = 2.5,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 5,
				WidthRequest = 40,
			};
			// Binding instead of a fixed colour lets the handle follow ThemeColor.ColorBlack when
			// the theme changes.
			b.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBlack)));
			gBottomSheet.Children.Add(b);

			slBottomSheet.Children.Add(gBottomSheet);

			ScrollView c = new ScrollView() {};

			int offset = -6;
			var shadows = new Shadows
			{
			    CornerRadius = 10,
			    Shades = new[]
			    {
				new Shade
				{
					Color = Color.Black,
					Opacity = 0.05,
					Offset = new Point(0d, offset)
				 },
			    }
			};

			// Bottom padding of the scrolled list: 20 + (-6) = 14 on Android and 60 + (-6) = 54 on
			// other platforms. It is also counted in the sheet height below.
			int nShift = ((Device.RuntimePlatform == Device.Android ? 20 : 60) + offset);
			StackLayout slInnerBottomSheet = new StackLayout {
				Spacing = 0,
				Padding = new Thickness(0, 0, 0, nShift)
			};
			c.Content = slInnerBottomSheet;

			// Gemeinde Menu

			if(App.KioskGnr == 0 && (viewContainers != null && viewContainers.Any() && viewContainers.Last().ContentType != MainPageViewContainer.ViewContentType.FavoritenLayout)) {
				// Favoritenansicht
				TapGestureRecognizer FavorietenViewTapped = new TapGestureRecognizer();
				// Offered only outside kiosk mode and only when the last view container is not the
				// favourites layout. Tapping it closes the info sheet, clears the views and
				// rebuilds this menu so it matches the new state.
				FavorietenViewTapped.Tapped += (s, e) => {
					CloseBottomInfoSheet();
					cleanViewContainer(false);
					ReloadBottomSheetContent();
				};
				bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, AppResourceTexts.lblBottomSheetMenuFavoritenAnzeigen, AppResourceTexts.lblBottomSheetMenuFavoritenAnzeigenDetail, Color.FromHex("E00033"), FontAwesome.FABars, FavorietenViewTapped);
			}

			// Teltevia
			if(((int)App.ApplicationRunAs == 0 && App.KioskGnr == 0)) {

				var TelteviaAvailable = true;
				if(Tools.instanceConfig != null && Tools.instanceConfig.Gnr > 0 &&
				   Tools.instanceConfig.DisableTeltevia) {

					// When the instance config flags the payment entry, the shown value is
					// replaced by the stored per-Gnr setting, which defaults to false when it is
					// missing.
					TelteviaAvailable = SqlDatabase.getSetting<bool>(Tools.instanceConfig.Gnr,
								 SettingType.DisableTeltevia, false);
				}
				if(TelteviaAvailable) {

					// Teltevia
					TapGestureRecognizer TelteviaTapped = new TapGestureRecognizer();
					TelteviaTapped.Tapped += (s, e) => {
						MainPage_SwitchContent(this, new LoadContentEventArgs {
							Target = LoadContentEventArgs.SwitchTarget.TelteViaPinView,
						});
					};

					var image = new CachedImageFF();

					// Default Image Settings + TelteviaImage Container
					Frame containerTelteviaImage = new Frame {
						BackgroundColor = ThemeColor.Instance.White,
						BorderColor = ThemeColor.Instance.White,
						HasShadow = false,
						CornerRadius = (float)2.0,
						Padding = 2,
						Margin = new Thickness(0, -1, 0, 0),
						Content = image,
						VerticalOptions = LayoutOptions.Center
					};

					image.Aspect = Aspect.Fill;
					image.Source = new FFImageLoading.Svg.Forms.SvgImageSource(
						ImageSource.FromFile(DeviceExtensions.OnPlatform("telteviapay.svg", "telteviapay.svg", "Assets/telteviapay.svg")), 0, 0, true);
					// Tag svg image with LayoutSettings Settings
					LayoutSettings.setLayoutImage(image, LayoutSettings.LayoutImage.TopBotBarImage);

					image.AltText = AppResourceTexts.lblTelteviaIcon;
					image.HeightRequest = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction).CustomFontSize;
					// The SVG is drawn twice as wide as it is high, and its height follows the
					// font size of the solid action icon label, so it lines up with the icon rows.
					image.WidthRequest = image.HeightRequest * 2;
					image.VerticalOptions = LayoutOptions.Center;

					bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, "Mobiles Bezahlen - Teltevia".ToUpper(), "Mit GEM2GO und Teltevia können Sie in ganz Österreich einfach, sicher und schnell per Smartphone bezahlen", ThemeColor.Instance.TelteviaWeltColor, "", TelteviaTapped, containerTelteviaImage);
				}
			}

			// Bonuswelt Menu
			if(Tools.eWorlds != Tools.Worlds.Bonuswelt && Tools.instanceConfig != null && Tools.instanceConfig.HasBonusWelt) {

				var BonusweltTapped = new TapGestureRecognizer();
				// The world-switch entries all follow this same pattern. They set the target
				// world, clear the views and null the connection so the reload makes a new one,
				// then reload the same Gnr without the welcome screen. An entry is left out while
				// its own world is already active.
				BonusweltTapped.Tapped += (s, e) => {
					Tools.eWorlds = Tools.Worlds.Bonuswelt;
					cleanViewContainer(false);
					instanceHttpConnection = null;
					MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
				};
				bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, AppResourceTexts.lblBottomSheetMenuBonuswelt, AppResourceTexts.lblBottomSheetMenuBonusweltDetail, Color.FromHex("4D0099"), FontAwesome.FAGift, BonusweltTapped);
			}

			// Talberex Menu
			if(Tools.eWorlds != Tools.Worlds.Talberex && Tools.instanceConfig != null && Tools.instanceConfig.HasTalberexWelt) {

				var TalberexTapped = new TapGestureRecognizer();
				TalberexTapped.Tapped += (s, e) => {
					Tools.eWorlds = Tools.Worlds.Talberex;
					cleanViewContainer(false);
					instanceHttpConnection = null;
					MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
				};
				// The default title is replaced when any favourite Gemeinde with the current Gnr
				// has Blnr 2.
				var Title = "Recyclinghof Info";
				if(FavoritenView.gemeinden != null) {
					if(FavoritenView.gemeinden.FirstOrDefault(a => a.Gnr == Tools.instanceConfig.Gnr && a.Blnr == 2) != null) {
						Title = "Altstoffsammelzentrum";
					}
				}
				bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, Title, "Webconnect - Infopoint von Beispiel Waagen AG", ThemeColor.Instance.TalberexWeltColor, FontAwesome.FADumpster, TalberexTapped);
			}

			// Gemeindekarte Menu
			if(Tools.eWorlds != Tools.Worlds.Gemeindekarte && Tools.instanceConfig != null && Tools.instanceConfig.HasGemeindekarte) {

				var GemeindekarteTapped = new TapGestureRecognizer();
				GemeindekarteTapped.Tapped += (s, e) => {

					Tools.eWorlds = Tools.Worlds.Gemeindekarte;
					cleanViewContainer(false);
					instanceHttpConnection = null;
					MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
					

				};
				bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, "Gemeindekarte", "Die Gemeindekarte als „Schlüsselerlebnis“: Bürger*innen können bei entsprechender Freischaltung mit ihrer Gemeindekarte Türen entriegeln", 
					ThemeColor.Instance.GemInfoColor, FontAwesome.FAIdCard, GemeindekarteTapped);
			}

			// GemCard Menu
			if(Tools.eWorlds != Tools.Worlds.GemCard && Tools.instanceConfig != null && Tools.instanceConfig.HasGemCard) {

				var GemCardTapped = new TapGestureRecognizer();
				GemCardTapped.Tapped += (s, e) => {

					Tools.eWorlds = Tools.Worlds.GemCard;
					cleanViewContainer(false);
					instanceHttpConnection = null;
					MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);

				};
				bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, AppResourceTexts.lblGemCard, "Finden Sie vielfältige Möglichkeiten zu Freizeitangeboten und mehr",
					ThemeColor.Instance.GemInfoColor, FontAwesome.FAIdCard, GemCardTapped);
			}

			// Favoriten Menu
			if(Tools.IsBonusWorld || Tools.IsTalberexWorld || Tools.IsGemeindekarteWorld || Tools.IsGemCardWorld || (viewContainers != null && Tools.instanceConfig != null && Tools.instanceConfig.Gnr > 0 && viewContainers.Any() && viewContainers.Last().ContentType == MainPageViewContainer.ViewContentType.FavoritenLayout)) {

				TapGestureRecognizer gemeindeTapped = new TapGestureRecognizer();
				// Shown while any special world is active, or on the favourites layout with a Gnr
				// loaded. Tapping it resets to the default world and reloads the current Gnr.
				gemeindeTapped.Tapped += (s, e) => {
					Tools.eWorlds = Tools.Worlds.Default;
					cleanViewContainer(false);
					instanceHttpConnection = null;
					MainPage_OnGemeindeSwitch(Tools.instanceConfig.Gnr, FavoritenView.GemeindeSwitchMode.LoadGemeindeWithoutWelcome);
				};
				// The label comes from AmtsBezOffiziell when it is set, else from the region label
				// for shell instances, else from the Gemeinde label. It is upper-cased for the
				// title and used as it is for the detail text.
				bottomSheetWorld.AddWorldMenu(slInnerBottomSheet, string.Format(AppResourceTexts.lblBottomSheetMenuZurueckZurGemeinde, !String.IsNullOrEmpty(Tools.instanceConfig.AmtsBezOffiziell) ?
						Tools.instanceConfig.AmtsBezOffiziell.ToUpper() : Tools.instanceConfig.IsShell ? AppResourceTexts.lblRegion.ToUpper() : AppResourceTexts.lblGemeinde.ToUpper())
									  , String.Format(AppResourceTexts.lblBottomSheetMenuZurueckZurGemeindeDetail, (!String.IsNullOrEmpty(Tools.instanceConfig.AmtsBezOffiziell) ?
						Tools.instanceConfig.AmtsBezOffiziell : Tools.instanceConfig.IsShell ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde)), Color.Green, FontAwesome.FAHome, gemeindeTapped);
			}

			// Order matters: the handle grid was added first, so the scrolling list sits below it.
			slBottomSheet.Children.Add(c);

			// Workaround
			Device.BeginInvokeOnMainThread(async () => {

				// With no entries the sheet gets null content, which leaves nothing to drag open.
				if(slInnerBottomSheet.Children.Count > 0) {
					bottomSheetWorld.SheetContent = slBottomSheet;
					// Height is rows times bar height plus all paddings plus 5. Example: 3 rows at
					// 50, handle padding 10, sheet padding 20 and Android list padding 14 give
					// 150+10+20+5+14 = 199.
					bottomSheetWorld.SheetHeight = (slInnerBottomSheet.Children.Count * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.BottomSheetBar))
										+ gBottomSheet.Padding.VerticalThickness + bottomSheetWorld.SheetPadding.VerticalThickness + 5 + slInnerBottomSheet.Padding.VerticalThickness;
					// Caps the height at the container height minus one bar height, so a long list
					// scrolls instead of covering the whole page.
					if(bottomSheetWorld.SheetHeight > LayoutSettings.appContainerHeightCurrent - (1 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.BottomSheetBar))) {
						bottomSheetWorld.SheetHeight = LayoutSettings.appContainerHeightCurrent - (1 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.BottomSheetBar));
					}
				} else {
					bottomSheetWorld.SheetContent = null;
				}

				// The rebuilt sheet is always left closed, whatever state it was in before.
				bottomSheetWorld.CloseSheet(false);
			});

		}

		/// <summary>
		/// Runs in the background and polls closingSheet every 50 ms, so the content is only
		/// swapped after a running close animation has finished.
		/// </summary>
		void ReloadBottomSheetContent() {

			if(IsBottomSheetWorldAvailable) {
				Task.Factory.StartNew(async () => {
					// Wait CloseSheeAnimation has finished
					while(bottomSheetWorld.closingSheet) { await Task.Delay(50); }
					// set SheetContent after animation is finished
					SetBottomSheetContent(bottomSheetWorld);
				});
			}
		}

		void AddBottomSheetWorldMenu() {

			// The world sheet is created once, and only when ApplicationRunAs is 0 and the kiosk
			// number allows it. Otherwise IsBottomSheetWorldAvailable stays false and reloads do
			// nothing.
			if(((int)App.ApplicationRunAs == 0)) {

				// Skip Bottom Sheet World Menü in Hardware Mode, except for kiosk 3070
				if(App.KioskGnr == 0 || App.KioskGnr == 3070) {
					if(!IsBottomSheetWorldAvailable) {

						bottomSheetWorld = new BottomSheetMenuWorld();
						// A pan-close restores VoiceOver and clears the bar buttons.
						bottomSheetWorld.OnPanClosed += () => {
							EnableVoiceOver();

							// Clears the bar buttons by passing None with addButton false.
							SetBarButtons(null, new ViewContainer.BarButtonEventArgs {
								addButton = false,
								barButtons = BarButtons.None
							}, IconImage.TapImageType.None);
						};
						(mainLayout.Content as Grid).Children.Add(bottomSheetWorld, 0, 2);

					}
				}
			}
		}

		/// <summary>
		/// Applies the safe-area insets as padding to the root AbsoluteLayout. The menu is shifted
		/// to appContainerOutOfBounds except in kiosk landscape, where it stays at 0.
		/// </summary>
		public void SetTopPadding() {

			if(Content != null && Content.GetType() == typeof(AbsoluteLayout)) {
				(Content as AbsoluteLayout).Padding = new Thickness(Tools.safeArea.Left, Tools.safeArea.Top, Tools.safeArea.Right, Tools.safeArea.Bottom);
			}

			if(Menu != null) {
				if(!LayoutSettings.isKioskLandscape) {
					Menu.TranslationX = LayoutSettings.appContainerOutOfBounds;
				} else {
					Menu.TranslationX = 0;
				}
			}
		}

		/// <summary>
		/// Shows a dialog in the info sheet. An empty Title shows nothing, and then the callback is
		/// never called.
		/// </summary>
		public void MessageBoxDialog(String Title, String Text, App.MessageBoxButtons Buttons, App.MessageBoxButtonCallback callback) {

			if(String.IsNullOrEmpty(Title)) { return; }
			// An error is recognised by comparing the title with the localised error title. That
			// choice switches the button colour, the icon and the status together.
			var IsError = Title == AppResourceTexts.dlgTitleError;
			var ButtonColor = "ColorGreen";
			if(IsError) { ButtonColor = "ColorRed"; }

			LoadBottomInfoSheetEventArgs sheetItem = new LoadBottomInfoSheetEventArgs {
				Meldung = Title.ToUpper(),
				FAMeldungIcon = IsError ? FontAwesome.FAExclamationCircle : FontAwesome.FACheckCircle,
				AutoHide = false,
				EStatus = IsError ? LoadBottomInfoSheetEventArgs.Status.Error : LoadBottomInfoSheetEventArgs.Status.Success
			};

			StackLayout slBottomSheet = new StackLayout() {
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			if(!String.IsNullOrEmpty(Text)) {
				TextLabel lblActionInfoSheetMeldung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
				lblActionInfoSheetMeldung.Text = Text.ToUpper();
				lblActionInfoSheetMeldung.Padding = new Thickness(0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
				lblActionInfoSheetMeldung.VerticalTextAlignment = TextAlignment.Center;
				slBottomSheet.Children.Add(lblActionInfoSheetMeldung);
			}

			List<BottomInfoSheetButton> lstSheetButton = new List<BottomInfoSheetButton>();
			// Buttons are picked from three groups, and at most one comes from each:
			// Yes/Ok/CancelNo, then Cancel/Open/Retry/Facebook, then No/Download. Within a group
			// the first matching flag wins. For example, Yes|No gives the buttons Ja and Nein,
			// while Yes|Ok gives only Ja.
			if((Buttons & App.MessageBoxButtons.Yes) == App.MessageBoxButtons.Yes) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.lblJa, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Yes); };
				lstSheetButton.Add(ibutton);
			} else if((Buttons & App.MessageBoxButtons.Ok) == App.MessageBoxButtons.Ok) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnOk, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Ok); };
				lstSheetButton.Add(ibutton);
			} else if((Buttons & App.MessageBoxButtons.CancelNo) == App.MessageBoxButtons.CancelNo) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnNo, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.CancelNo); };
				lstSheetButton.Add(ibutton);
			}
			if((Buttons & App.MessageBoxButtons.Cancel) == App.MessageBoxButtons.Cancel) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnCancel, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Cancel); };
				lstSheetButton.Add(ibutton);
			} else if((Buttons & App.MessageBoxButtons.Open) == App.MessageBoxButtons.Open) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnOeffnen, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Open); };
				lstSheetButton.Add(ibutton);
			} else if((Buttons & App.MessageBoxButtons.Retry) == App.MessageBoxButtons.Retry) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnRetry, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Retry); };
				lstSheetButton.Add(ibutton);
			} else if((Buttons & App.MessageBoxButtons.Facebook) == App.MessageBoxButtons.Facebook) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnFacebook, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Facebook); };
				lstSheetButton.Add(ibutton);
			}
			if((Buttons & App.MessageBoxButtons.No) == App.MessageBoxButtons.No) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.lblNein, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.No); };
				lstSheetButton.Add(ibutton);
			} else if((Buttons & App.MessageBoxButtons.Download) == App.MessageBoxButtons.Download) {
				BottomInfoSheetButton ibutton = new BottomInfoSheetButton(AppResourceTexts.btnDownload, FontAwesome.FAChevronRight, ButtonColor);
				ibutton.Tapped += (s, e) => { MessageBoxDialogRedirect(callback, App.MessageBoxButtons.Download); };
				lstSheetButton.Add(ibutton);
			}

			if(lstSheetButton.Any()) {
				Grid gSheetButtonGrid = new Grid {
					RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand
				};
				gSheetButtonGrid.ColumnDefinitions = new ColumnDefinitionCollection();

				// One button takes full width, two take 0.5 star each, and three take 0.33 star
				// each. Since the grid uses equal star values, the buttons share the row evenly.
				var ButtonWidthFactor = (lstSheetButton.Count == 1 ? 1 : lstSheetButton.Count == 2 ? 0.5 : 0.33);
				var nFontSizeFactor = 0.0d;

				foreach(var ibutton in lstSheetButton) {

					// Scale Button Labels - max 3 Buttons
					if(ButtonWidthFactor <= 0.33) {
						if(nFontSizeFactor == 0) {
							// The factor is worked out once from the longest label text, so all
							// three buttons scale together. Example: a width of 360 gives 90 per
							// slot, and a font size of 15 with 8 characters needs 120, so the
							// factor is 0.75.
							int LongestString = lstSheetButton.Max(m => m.lblMeldung.Text.Length);
							if(LongestString > 0) {
								nFontSizeFactor = LayoutSettings.appContainerWidthCurrent / 4 / (ibutton.lblMeldung.CustomFontSize * LongestString);
							}
						}

						// A factor of 1 or more keeps the sizes as they are, so labels only ever
						// shrink and never grow.
						if(ibutton.lblMeldung != null && nFontSizeFactor < 1) {
							ibutton.lblMeldung.CustomFontSize = ibutton.lblMeldung.CustomFontSize * nFontSizeFactor;
							ibutton.imgMeldung.CustomFontSize = ibutton.imgMeldung.CustomFontSize * nFontSizeFactor;
						}
					}

					gSheetButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(ButtonWidthFactor, GridUnitType.Star) });
					// Each button goes into the column that was just added, so the buttons appear
					// left to right in the order they were picked.
					gSheetButtonGrid.Children.Add(ibutton, gSheetButtonGrid.ColumnDefinitions.Count - 1, 0);
				}

				slBottomSheet.Children.Add(gSheetButtonGrid);
			}

			sheetItem.Content = slBottomSheet;
			// The dialog reaches the info sheet through the same content-switch path as any other
			// sheet message.
			MainPage_SwitchContent(this, sheetItem);
		}

		public void MessageBoxDialogRedirect(App.MessageBoxButtonCallback callback, App.MessageBoxButtons ButtonClicked) {

			// An empty args object carries no Meldung and no Content, which ShowBottomInfoSheet
			// treats as a request to close the sheet.
			MainPage_SwitchContent(this, new LoadBottomInfoSheetEventArgs {

			});

			if(callback != null) {
				// Polls every 100 ms until the info sheet has finished closing, then calls the
				// callback on the main thread with the button that was tapped.
				Task.Factory.StartNew(async () => {
					// Wait CloseSheetAnimation has finished
					while(bottomInfoSheet.closingSheet) { await Task.Delay(100); }
					Device.BeginInvokeOnMainThread(async () => {
						callback(this, new App.MessageBoxResult { ButtonClicked = ButtonClicked });
					});
				});
			}
		}

		/// <summary>
		/// Adds one label for each font style except Regular, so each of those fonts has been used
		/// once before real content needs it.
		/// </summary>
		void PreloadFontStyles() {

			StackLayout slSymbols = new StackLayout() {
				Orientation = StackOrientation.Horizontal,
			};
			foreach(TextLabel.FontStyle eFontStyle in Enum.GetValues(typeof(TextLabel.FontStyle))) {
				if(eFontStyle != TextLabel.FontStyle.Regular) {
					slSymbols.Children.Add(new TextLabel { CustomFont = eFontStyle, Text = "dummy" });
				}
			}

			// The row is placed at y = -50 with auto width, and inserting it at index 0 puts it
			// beneath all other children of the root layout.
			AbsoluteLayout.SetLayoutBounds(slSymbols,
				new Rectangle(0, (-50), AbsoluteLayout.AutoSize, 1));
			(Content as AbsoluteLayout).Children.Insert(0, slSymbols);
		}

		/// <summary>
		/// Tap handler that only forwards to closeMenu.
		/// </summary>
		void CloseMenuTapped(System.Object s, System.EventArgs e) {
			closeMenu();
		}
	}
}
