/*
 * Builds the stamp-collecting bottom sheet for a stamp pass and turns scanned QR codes into server
 * stamp requests. LoadStempelSammeln builds two bordered info panels (the pass name and the scan
 * instructions) above a square camera scanner, then shows the sheet through OnSwitchContent. A
 * valid scan stops the camera, turns on the loading indicator and runs CollectStempelPass on a
 * background task. That method awaits the server call and then, on the main thread, updates the
 * collected count and stamps, shows a green or red result sheet and clears the loading state. Both
 * methods read the page's itemData and biv.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Newtonsoft.Json;
using Plugin.NFC;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Gem2Go.views {
	public partial class bonusweltStempelpassDetailView : MasterDetailView {

		/// <summary>
		/// Sends one stamp request and reports the outcome only through a bottom sheet; the
		/// returned value is always true whatever the server answered.
		/// </summary>
		private async Task<bool> CollectStempelPass(Gem2GoHttpConnection connection, int qrOnr, int onrGnr, bool refreshStempelPass = false, bool triggerLoading = false) {

			// Starts as the red error sheet, so a null server result still produces an error
			// message without further branching.
			LoadBottomInfoSheetEventArgs aItem = new LoadBottomInfoSheetEventArgs() { Meldung = AppResourceTexts.dlgErrCouldNotLoadData.ToUpper(), FAMeldungIcon = FontAwesome.FAExclamationCircle, AutoHide = true, EStatus = LoadBottomInfoSheetEventArgs.Status.Red };

			jsonStatusResponse result = await connection.setCollectStempelpass(qrOnr, onrGnr,userAgent);

			// Runs on the main thread because this method is started from a background task and
			// every step below touches the UI.
			Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
				if (result != null) {
					if (result.success) {
						if (refreshStempelPass) {
							if (itemData != null) {
								// Increments the local count to mirror the stamp the server just
								// accepted, so FillStempel can redraw without reloading the pass.
								itemData.AnzahlGesammelt++;
							}
							FillStempel();
							HideThirdLevelMenu();
						}
						aItem.EStatus = LoadBottomInfoSheetEventArgs.Status.Green;
						aItem.FAMeldungIcon = FontAwesome.FACheckCircle;
					}
					// Message precedence is the server's own text if non-empty, else the generic
					// success text, else the generic error text.
					aItem.Meldung = !String.IsNullOrEmpty(result.response) ? result.response.ToUpper() : result.success ? AppResourceTexts.lblBonusStempelCollected.ToUpper() : AppResourceTexts.dlgErrCouldNotLoadData.ToUpper();
				}
				if (aItem != null) {
					OnSwitchContent(this, aItem);
				}
				// Pairs with the setLoading(true) made by the scan handler before starting this
				// call.
				if (triggerLoading) {
					biv.setLoading(false);
				}
			});
			return true;
		}
		/// <summary>
		/// Builds and shows the collecting sheet; itemData must be non-null, since its Bezeichnung
		/// and onrGnrAsInt are read.
		/// </summary>
		private void LoadStempelSammeln(Gem2GoHttpConnection connection) {
			LoadBottomInfoSheetEventArgs aItem = new LoadBottomInfoSheetEventArgs() { FAMeldungIcon = FontAwesome.FAStamp, EStatus = LoadBottomInfoSheetEventArgs.Status.Lila, AutoHide = false };

			aItem.Meldung = AppResourceTexts.lblBonusStempelpassSammeln.ToUpper();

			StackLayout stackLayout = new StackLayout() { Spacing = 10 };
			StackLayout layout1 = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
			};
			layout1.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusWeltMainColor)));
			TextLabel meldungLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung, null, false);
			meldungLabel.Text = itemData.Bezeichnung;
			meldungLabel.VerticalTextAlignment = TextAlignment.Center;
			meldungLabel.HorizontalTextAlignment = TextAlignment.Center;
			// The label is hidden from the accessibility tree and its panel carries the name
			// instead, so screen readers announce the text once.
			AutomationProperties.SetIsInAccessibleTree(meldungLabel, false);
			layout1.Children.Add(meldungLabel);
			TorreviaPancake rp2 = new TorreviaPancake() { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder() { Thickness = 1, Color = Color.White, TorreviaDrawingStyle = TorreviaBorder.TorreviaBorderDrawingStyle.Outside }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = layout1, HasShadow = false, IsClippedToBounds = false };
			AutomationProperties.SetName(rp2, meldungLabel.Text);
			AutomationProperties.SetIsInAccessibleTree(rp2, true);
			stackLayout.Children.Add(rp2);

			StackLayout layout2 = new StackLayout {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
			};
			layout2.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBonusWeltMainColor)));
			TextLabel meldungLabel1 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungRegular, null, false);
			meldungLabel1.Text = AppResourceTexts.lblBonusScanQrAndCollectStamps;
			meldungLabel1.VerticalTextAlignment = TextAlignment.Center;
			meldungLabel1.HorizontalTextAlignment = TextAlignment.Center;
			AutomationProperties.SetIsInAccessibleTree(meldungLabel1, false);
			layout2.Children.Add(meldungLabel1);
			TorreviaPancake rp3 = new TorreviaPancake() { VerticalOptions = LayoutOptions.Center, Border = new TorreviaBorder() { Thickness = 1, Color = Color.White, TorreviaDrawingStyle = TorreviaBorder.TorreviaBorderDrawingStyle.Outside }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = 0, Content = layout2, HasShadow = false, IsClippedToBounds = false };
			// The accessible name here is the visible instruction text.
			AutomationProperties.SetName(rp3, meldungLabel1.Text);
			AutomationProperties.SetIsInAccessibleTree(rp3, true);
			stackLayout.Children.Add(rp3);

			var qrScanner = new TorreviaZXingScannerView();
			qrScanner.IsVisible = true;
			qrScanner.IsScanning = true;
			qrScanner.HorizontalOptions = LayoutOptions.Center;
			// The scanner is a square of 40% of the container height, clamped to the content
			// width. Example: height 800 gives 320; with width 300 and spacings of 15 each, 320
			// exceeds 270, so size becomes 270.
			double size = LayoutSettings.appContainerHeightCurrentWithFaktor / 2.5;
			if (size > LayoutSettings.appContainerWidthCurrentWithFaktor - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight)) {
				size = LayoutSettings.appContainerWidthCurrentWithFaktor - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);
			}
			qrScanner.WidthRequest = size;
			qrScanner.HeightRequest = size;
			int scanHandled = 0;
			qrScanner.OnScanResult += (scanResult) => {
				
				if (scanResult != null && !String.IsNullOrEmpty(scanResult.Text) && System.Threading.Interlocked.Exchange(ref scanHandled, 1) == 0) {
					
					Device.BeginInvokeOnMainThread(() => {
						// Scanning is switched off after the first readable result so the same
						// code does not trigger further requests.
						qrScanner.IsScanning = false;
					});

					// link should be .../bonuswelt/stempelpasstest/qr/70164600
					int qrOnr = Int32.MinValue;
					// The digits must end the text. For ".../qr/70164600", group 2 is "70164600";
					// a trailing slash or query string makes the match fail.
					var m = Regex.Match(scanResult.Text, @"\/(qr\/(\d+)$)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
					// Zero, a negative value or a number too large for int fails this test and
					// falls through to the error sheet.
					if (m.Success && m.Groups.Count >= 3 && Int32.TryParse(m.Groups[2].Value, out qrOnr) && qrOnr > 0) {
						biv.setLoading(true);
						// The task is not awaited, so the scan handler returns at once while the
						// request runs in the background.
						Task.Factory.StartNew(async () => {
							await CollectStempelPass(connection, qrOnr, itemData.onrGnrAsInt, true, true);
						});
					}
					else {
						Device.BeginInvokeOnMainThread(() => {
							OnSwitchContent(this, new LoadBottomInfoSheetEventArgs() { Meldung = AppResourceTexts.dlgErrCouldNotLoadData.ToUpper(), FAMeldungIcon = FontAwesome.FAExclamationCircle, AutoHide = true, EStatus = LoadBottomInfoSheetEventArgs.Status.Red });
						});
					}
				}
			};

			stackLayout.Children.Add(qrScanner);
			
			aItem.Content = stackLayout;
			// AutoHide is false, so this sheet stays until another OnSwitchContent call replaces
			// it.
			OnSwitchContent(this, aItem);

		}

	}
}
