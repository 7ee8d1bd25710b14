/*
 * Provides a scanning screen that reads receipt and link QR codes through one of three camera
 * views, and reads a numeric EFSTA number through an OCR view or a manual input field, reporting
 * each outcome in a bottom info sheet. loadDetailData stores the connection, picks the vision
 * camera or the ZXing renderer, and then lays the two-tab menu and a red guide line over it. Every
 * QR result from either camera goes into Qsr_OnScanResult, which opens web links, follows internal
 * gem2go links, shows copyable register fields in kassa mode, or hands receipt codes to
 * SendRechnung. OCR hits and manual input reach SendRechnung through GetEfstaInput. The canScan
 * flag blocks new results while a submission runs, and each camera loader calls ReleaseAllCameras
 * first so that only one camera view and one flash handler stay attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using XF.Material.Forms.UI;
using ZXing;
using Label = Xamarin.Forms.Label;
using Task = System.Threading.Tasks.Task;


namespace Gem2Go.views
{
    public class qrScanBonusView : MasterDetailView
    {
        /// <summary>
        /// ZXing renderer. ReleaseAllCameras detaches it but does not clear the field, so a
        /// non-null value later only means it was created at some point.
        /// </summary>
        private QrScanRender qsr;
        /// <summary>
        /// OCR view, holding either an OcrViewRender or an HWOcrViewRender instance depending on
        /// the platform check in LoadOcrCamera.
        /// </summary>
        private OcrViewRender ocr;
        /// <summary>
        /// Set in loadDetailData. The promotion link path in Qsr_OnScanResult and SendRechnung both
        /// call it, so results can only be processed after that call.
        /// </summary>
        private zentero.data.Gem2GoHttpConnection connection;
        private busyIndicatorView biv;
        private string userAgent;
        /// <summary>
        /// When true, every result, even a null one, ends in the kassa branch of Qsr_OnScanResult,
        /// and web or internal links are never followed.
        /// </summary>
        private bool usedForKassaScan;
        /// <summary>
        /// Root absolute layout. Cameras are inserted at index 0 and overlays are appended, so the
        /// menu and lines draw above the camera picture.
        /// </summary>
        private AbsoluteLayout al;
        /// <summary>
        /// Vision camera view, used only on Android when loadDetailData or the QR tab chooses it.
        /// </summary>
        private TorreviaCameraView qr;
        /// <summary>
        /// False while a receipt or EFSTA submission is waiting for the server. SendRechnung sets
        /// it back to true once an answer has been handled.
        /// </summary>
        private bool canScan = true;
        /// <summary>
        /// Cancels the five-second fallback from the vision camera to ZXing. LoadOcrCamera and
        /// OnViewDisappeared set it, and LoadVisionCamera clears it.
        /// </summary>
        private bool dontSwitch = false;
        /// <summary>
        /// Red horizontal guide line over the QR camera on Android.
        /// </summary>
        private BoxView b;
        /// <summary>
        /// Button that opens the manual EFSTA input sheet. It is visible only after the EFSTA tab
        /// was tapped and is hidden again by the QR tab.
        /// </summary>
        private TorreviaPancake panScanProblems;
        /// <summary>
        /// Last EFSTA number read by OCR or submitted by hand. It suppresses repeated OCR hits and
        /// prefills the input field.
        /// </summary>
        private string eftsNr = "";
        /// <summary>
        /// Red guide line for the OCR view on iOS. ReleaseAllCameras removes it together with the
        /// OCR view.
        /// </summary>
        private BoxView biOSOcr;
        private TextLabel lblQrCode;
        private TextLabel lblEfsta;
        private TorreviaBorder borderQrCode;
        private TorreviaBorder borderEfsta;
        /// <summary>
        /// Re-entry guards for the two tab taps. Each is cleared once its camera switch has
        /// finished.
        /// </summary>
        private bool tappedQrCodeSwitched;
        private bool tappedEfstaSwitched;

        /// <summary>
        /// Only stores the dependencies. The whole UI is built later in loadDetailData, once the
        /// connection is known.
        /// </summary>
        public qrScanBonusView(busyIndicatorView biv, string userAgent, bool usedForKassaScan = false)
        {
            this.biv = biv;
            this.userAgent = userAgent;
            this.usedForKassaScan = usedForKassaScan;
        }

        /// <summary>
        /// wenn der Scan durchgeführt wird
        /// </summary>
        /// <param name="res">das Ergebnis des QR-Codes</param>
        private bool Qsr_OnScanResult(object sender, Result res)
        {

            // Raised for every result, including the ones the canScan check right below ignores.
            OnGoBack(new EventArgs());
            // While a submission is running, results are dropped but still reported as handled.
            if (!canScan)
            {
                return true;
            }
            var isBonusweltPromotion = false;
            // In the bonus world or in kassa mode the text is first tested for the receipt format.
            // In any other world the flag stays false.
            if (Tools.eWorlds == Tools.Worlds.Bonuswelt || usedForKassaScan)
            {
                // Receipt test: the text must start with the literal prefix and, once spaces are
                // removed, split into exactly 14 underscore-separated parts, that is, contain 13
                // underscores. Because it starts with an underscore, the first part is always
                // empty.
                if (res != null &&
                    !string.IsNullOrEmpty(res.Text) &&
                    res.Text.StartsWith("_R1-AT") && res.Text.Replace(" ", string.Empty).Split('_').Length == 14
                )
                {
                    isBonusweltPromotion = true;
                }
                // Kassa mode ends here for each result, valid or not, and always returns true.
                if (usedForKassaScan)
                {

                    // The success sheet stays open so the user has time to copy the values. The
                    // failure sheet hides itself.
                    var alItem = new LoadBottomInfoSheetEventArgs()
                    {
                        Meldung = isBonusweltPromotion ? AppResourceTexts.lblBonusCodeScanSuccess.ToUpper() : AppResourceTexts.lblBonusQrScanFailed.ToUpper(),
                        FAMeldungIcon = isBonusweltPromotion ? FontAwesome.FACheckCircle : FontAwesome.FAExclamationCircle,
                        AutoHide = !isBonusweltPromotion,
                        EStatus = isBonusweltPromotion ? LoadBottomInfoSheetEventArgs.Status.Green : LoadBottomInfoSheetEventArgs.Status.Red,
                    };

                    if (isBonusweltPromotion)
                    {
                        StackLayout slPromotion = new StackLayout()
                        {
                            Spacing = 0,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        // Uses the same split as the format test, so indexes 2 and 11 exist among
                        // the 14 parts. With the leading underscore, index 0 is empty, index 1
                        // holds the prefix field, index 2 is the third field and index 11 the
                        // twelfth.
                        var arrRegistrierKassencode = res.Text.Replace(" ", string.Empty).Split('_');

                        var registrierKassennummer = arrRegistrierKassencode[2];
                        var zertifikatSeriennummer = arrRegistrierKassencode[11];

                        // Two rows, each holding a label in the star column and its copy icon in
                        // the auto column at the right edge.
                        Grid gBody = new Grid()
                        {
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Star },
                                new ColumnDefinition { Width = GridLength.Auto },
                            },
                            ColumnSpacing = 10
                        };
                        gBody.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        gBody.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                        TextLabel lblRegisterKassennummer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
                        lblRegisterKassennummer.Text = AppResourceTexts.lblBonusweltRegistrierkassennummer.ToUpper() + ": " + registrierKassennummer;
                        lblRegisterKassennummer.VerticalTextAlignment = TextAlignment.Center;

                        // Copy icon for the register number. It is drawn 1.5 times the label's
                        // font size and named for screen readers.
                        FontAwesomeIconTextLabel imgCopyRegistrierKassennummer = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        imgCopyRegistrierKassennummer.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
                        imgCopyRegistrierKassennummer.Text = FontAwesome.FACopy;
                        imgCopyRegistrierKassennummer.VerticalTextAlignment = TextAlignment.Center;
                        imgCopyRegistrierKassennummer.HorizontalTextAlignment = TextAlignment.End;
                        imgCopyRegistrierKassennummer.HorizontalOptions = LayoutOptions.EndAndExpand;
                        imgCopyRegistrierKassennummer.CustomFontSize = lblRegisterKassennummer.CustomFontSize * 1.5;
                        imgCopyRegistrierKassennummer.Padding = new Thickness(0, 0, 0, 0);
                        AutomationProperties.SetName(imgCopyRegistrierKassennummer, AppResourceTexts.lblBonusCopy);
                        AutomationProperties.SetIsInAccessibleTree(imgCopyRegistrierKassennummer, true);

                        TapGestureRecognizer tapKopierenRegistrierKassennummer = new TapGestureRecognizer();
                        // Per-sheet guard captured by the tap lambda. A second tap during the
                        // roughly one-second check-mark animation is ignored.
                        var copyRegistrierKassennummer = false;
                        tapKopierenRegistrierKassennummer.Tapped += async (s, e) =>
                        {
                            if (!copyRegistrierKassennummer)
                            {
                                copyRegistrierKassennummer = true;
                                // The clipboard write is started without being awaited. The icon
                                // then fades to a check mark, waits 1000 ms and fades back to the
                                // copy icon, and only then is the guard released.
                                Clipboard.SetTextAsync(registrierKassennummer);

                                await imgCopyRegistrierKassennummer.FadeTo(0);
                                imgCopyRegistrierKassennummer.Text = FontAwesome.FACheck;
                                await imgCopyRegistrierKassennummer.FadeTo(1);

                                await Task.Delay(1000);

                                await imgCopyRegistrierKassennummer.FadeTo(0);
                                imgCopyRegistrierKassennummer.Text = FontAwesome.FACopy;
                                await imgCopyRegistrierKassennummer.FadeTo(1);

                                copyRegistrierKassennummer = false;
                            }
                        };
                        imgCopyRegistrierKassennummer.GestureRecognizers.Add(tapKopierenRegistrierKassennummer);

                        gBody.Children.Add(lblRegisterKassennummer, 0, 0);
                        gBody.Children.Add(imgCopyRegistrierKassennummer, 1, 0);

                        TextLabel lblZertifikatSeriennummer = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
                        lblZertifikatSeriennummer.Text = AppResourceTexts.lblBonusweltSchluessel.ToUpper() + ": " + zertifikatSeriennummer;
                        lblZertifikatSeriennummer.VerticalTextAlignment = TextAlignment.Center;

                        // Second copy icon, built the same way as the first but copying the value
                        // at index 11.
                        FontAwesomeIconTextLabel imgCopyZertifikatSeriennummer = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
                        imgCopyZertifikatSeriennummer.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
                        imgCopyZertifikatSeriennummer.Text = FontAwesome.FACopy;
                        imgCopyZertifikatSeriennummer.VerticalTextAlignment = TextAlignment.Center;
                        imgCopyZertifikatSeriennummer.HorizontalTextAlignment = TextAlignment.End;
                        imgCopyZertifikatSeriennummer.HorizontalOptions = LayoutOptions.EndAndExpand;
                        imgCopyZertifikatSeriennummer.CustomFontSize = lblZertifikatSeriennummer.CustomFontSize * 1.5;
                        imgCopyZertifikatSeriennummer.Padding = new Thickness(0, 0, 0, 0);
                        AutomationProperties.SetName(imgCopyZertifikatSeriennummer, AppResourceTexts.lblBonusCopy);
                        AutomationProperties.SetIsInAccessibleTree(imgCopyZertifikatSeriennummer, true);

                        TapGestureRecognizer tapKopierenZertifikatSeriennummer = new TapGestureRecognizer();
                        // Own guard for the second icon, so the two copy buttons animate
                        // independently.
                        var copyZertifikatSeriennummer = false;
                        tapKopierenZertifikatSeriennummer.Tapped += async (s, e) =>
                        {
                            if (!copyZertifikatSeriennummer)
                            {
                                copyZertifikatSeriennummer = true;
                                Clipboard.SetTextAsync(zertifikatSeriennummer);

                                await imgCopyZertifikatSeriennummer.FadeTo(0);
                                imgCopyZertifikatSeriennummer.Text = FontAwesome.FACheck;
                                await imgCopyZertifikatSeriennummer.FadeTo(1);

                                await Task.Delay(1000);

                                await imgCopyZertifikatSeriennummer.FadeTo(0);
                                imgCopyZertifikatSeriennummer.Text = FontAwesome.FACopy;
                                await imgCopyZertifikatSeriennummer.FadeTo(1);

                                copyZertifikatSeriennummer = false;
                            }
                        };
                        imgCopyZertifikatSeriennummer.GestureRecognizers.Add(tapKopierenZertifikatSeriennummer);

                        gBody.Children.Add(lblZertifikatSeriennummer, 0, 1);
                        gBody.Children.Add(imgCopyZertifikatSeriennummer, 1, 1);

                        slPromotion.Children.Add(gBody);

                        alItem.Content = slPromotion;
                    }

                    // The sheet, with or without the copy grid, replaces the current bottom sheet.
                    OnSwitchContent(sender, alItem);
                    return true;
                }
            }

            // Outside kassa mode a missing result is dropped silently and never produces the
            // failure sheet.
            if (res == null)
            {
                return true;
            }

            // Only QR-format results with text are handled here. Any other format or empty text
            // falls through to the failure sheet. Results from the vision camera always pass this
            // format check, because Qr_OnDetected tags them QR_CODE.
            if (res.BarcodeFormat == BarcodeFormat.QR_CODE && !string.IsNullOrEmpty(res.Text))
            {
                string result = res.Text;
                if (Tools.instanceConfig != null)
                {
                    if ((Tools.instanceConfig.Gnr == 1967 || Tools.instanceConfig.Gnr == 3070) && result.Length == 24)
                    {
                        // Es handelt sich um einen reinen GUID-Downloadcode für Promotionscoupons (OOP-Links)
                        result = "gem2go://detailview?category=pcard&gnr=" + Tools.instanceConfig.Gnr + "&pcardid=" + res.Text;
                    }
                }

                // Web links leave the app through the URI launcher, and nothing else is done with
                // them.
                if (result.StartsWith("http://") || result.StartsWith("https://"))
                {
                    App.GetUriLauncher.Invoke(result);
                    return true;
                }

                //internen Link?
                if (result.StartsWith("gem2go://"))
                {
                    //gem2go://detailview?category=pcard&gnr=3070&pcardid=6197def551b3375b4032a1b4
                    Task.Factory.StartNew(async () =>
                    {
                        // The link is handled in a background task after a 250 ms delay, while
                        // this method returns true at once.
                        await Task.Delay(250);
                        var needsStatusbarRound = false;
                        // The first "category=" word is parsed as a Gem2GoFunktion name. This
                        // TryParse overload is case-sensitive, and if the link has no category the
                        // empty group fails to parse and the link goes to plain navigation.
                        var urlCategoryMatch = System.Text.RegularExpressions.Regex.Match(result, @"category=(\w+)");
                        if (Enum.TryParse<Gem2GoHttpConnection.Gem2GoFunktion>(urlCategoryMatch.Groups[1].Value, out Gem2GoHttpConnection.Gem2GoFunktion gotoCategory))
                        {
                            // A promotion is booked only for a logged-in user (UserOnr above zero)
                            // whose bonus status is VALID. Anyone else gets the plain navigation
                            // below.
                            if (gotoCategory == Gem2GoHttpConnection.Gem2GoFunktion.PromotionCardDetail
                                && connection.UserOnr > 0
                                && connection.BonusweltUserStatus == zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.VALID)
                            {
                                // gem2go://detailview?category=pcard&gnr=1967&pcardid=6228ca24bc43ca5377e8da2e&bonusqrpromotionid=1
                                var urlCustomActionMatch = System.Text.RegularExpressions.Regex.Match(result, @"bonusqrpromotionid=([^&?]+)");
                                if (urlCustomActionMatch.Success)
                                {
                                    string bonusqrpromotionid = urlCustomActionMatch.Groups[1].Value;
                                    int intBonusqrpromotionid = 0;
                                    if (!string.IsNullOrEmpty(bonusqrpromotionid)
                                        && int.TryParse(bonusqrpromotionid, out intBonusqrpromotionid)
                                        && intBonusqrpromotionid > 0)
                                    {
                                        // Waits on the server call synchronously inside the
                                        // background task, so the UI thread is not held.
                                        var statusResponse = connection.setBonusQrPromotion(intBonusqrpromotionid, userAgent).Result;
                                        // Only a non-empty response text counts as handled. A null
                                        // response or an empty text leaves needsStatusbarRound
                                        // false, and the link is then navigated to instead.
                                        if (statusResponse != null && !string.IsNullOrEmpty(statusResponse.response))
                                        {

                                            // The status bar reload is raised from the background
                                            // task itself, while the message sheet is posted to
                                            // the main thread.
                                            OnSwitchContent(this, new LoadContentEventArgs()
                                            {
                                                Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar,
                                            });
                                            // die Statusmeldung anzeigen
                                            Device.BeginInvokeOnMainThread(() =>
                                            {
                                                Device.BeginInvokeOnMainThread(() =>
                                                {
                                                    // Shows the server's text in upper case, green with
                                                    // a check icon on success and red otherwise. It
                                                    // hides itself in both cases.
                                                    OnSwitchContent(null, new LoadBottomInfoSheetEventArgs()
                                                    {
                                                        Meldung = statusResponse.response.ToUpper(),
                                                        FAMeldungIcon = statusResponse.success ? FontAwesome.FACheckCircle : FontAwesome.FAExclamationCircle,
                                                        AutoHide = true,
                                                        EStatus = statusResponse.success ? LoadBottomInfoSheetEventArgs.Status.Green : LoadBottomInfoSheetEventArgs.Status.Red,
                                                    });
                                                });
                                            });
                                            // Skips the detail navigation below, so a booked
                                            // promotion link only shows the message and refreshes
                                            // the status bar.
                                            needsStatusbarRound = true;
                                        }
                                    }
                                }
                            }
                        }
                        // Any other internal link, or a promotion link that got no usable answer,
                        // is opened by URL, using the possibly rewritten result.
                        if (!needsStatusbarRound)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                OnSwitchContent(this, new LoadContentByUrlEventArgs { Url = result });
                            });
                        }
                    });
                    // Logged right away, before the background task has done anything.
                    Logger.Log("intern Link: " + result);
                    return true;
                }

                //externer Link?
                if (Tools.eWorlds == Tools.Worlds.Bonuswelt & isBonusweltPromotion)
                {
                    // Stays locked until SendRechnung's background task sets canScan back to true.
                    canScan = false;
                    SendRechnung(res.Text);
                }
                else
                {
                    // Non-link text is shown raw in a green sheet that stays open.
                    LoadBottomInfoSheetEventArgs alItem = new LoadBottomInfoSheetEventArgs()
                    {
                        Meldung = AppResourceTexts.lblBonusCodeScanSuccess.ToUpper(),
                        FAMeldungIcon = FontAwesome.FACheckCircle,
                        AutoHide = false,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Green,
                    };

                    StackLayout slPromotion = new StackLayout()
                    {
                        Spacing = 0,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };

                    TextLabel lblMeldung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldung);
                    lblMeldung.Text = res.Text;
                    lblMeldung.VerticalTextAlignment = TextAlignment.Center;
                    slPromotion.Children.Add(lblMeldung);

                    TapGestureRecognizer tapKopierenMeldung = new TapGestureRecognizer();
                    // Tapping the text area passes the raw scan text to App.ShareUrl.
                    tapKopierenMeldung.Tapped += (s, e) => App.ShareUrl("", res.Text);
                    slPromotion.GestureRecognizers.Add(tapKopierenMeldung);

                    alItem.Content = slPromotion;

                    OnSwitchContent(sender, alItem);
                }
                // Every QR result with text returns true, whichever branch handled it.
                return true;
            }

            // Reached for non-QR formats or empty text. This is the only path that returns false.
            OnSwitchContent(sender, new LoadBottomInfoSheetEventArgs()
            {
                Meldung = AppResourceTexts.lblBonusQrScanFailed.ToUpper(),
                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                AutoHide = true,
                EStatus = LoadBottomInfoSheetEventArgs.Status.Red,
            });

            return false;
        }

        /// <summary>
        /// Decodes quoted-printable text. An '=' followed by CR LF is a soft line break and is
        /// skipped, an '=' followed by two hex digits becomes one byte, and any other character is
        /// kept as a byte. The bytes are then decoded with charSet, or with UTF-8 when charSet is
        /// null or empty. Example: "caf=C3=A9" gives the bytes 63 61 66 C3 A9, which decode in
        /// UTF-8 to "café".
        /// </summary>
        public static string DecodeQuotedPrintable(string input, string charSet)
        {
            int iCounter = 0;
            List<byte> outputList = new List<byte>();

            while (iCounter < input.Length)
            {
                // The char codes 61, 13 and 10 are '=', CR and LF. The bound check requires two
                // more characters after the '='; an '=' with fewer left is copied as a literal.
                if (input[iCounter] == 61 && iCounter + 2 < input.Length && input[iCounter + 1] == 13 && input[iCounter + 2] == 10)
                {
                    iCounter = iCounter + 3;
                }
                else if (input[iCounter] == 61 && iCounter + 2 < input.Length)
                {
                    // The two characters after '=' are read as base 16. A non-hex pair such as
                    // "=ZZ" makes Convert.ToInt32 throw a FormatException.
                    var x = Convert.ToByte(Convert.ToInt32($"{input.Substring(iCounter + 1, 2)}", 16));
                    outputList.Add(x);
                    iCounter = iCounter + 3;
                }
                else
                {
                    // Casting a char to byte keeps only its low 8 bits, so characters above 255 do
                    // not survive the round trip.
                    outputList.Add((byte)input[iCounter]);
                    iCounter++;
                }
            }

            // With no charset UTF-8 is used. Otherwise Encoding.GetEncoding resolves the name and
            // throws for a name it does not know.
            if (string.IsNullOrEmpty(charSet))
            {
                return System.Text.Encoding.UTF8.GetString(
                    outputList.ToArray(),
                    0,
                    outputList.ToArray().Length
                );
            }

            return System.Text.Encoding.GetEncoding(charSet).GetString(
                outputList.ToArray(),
                0,
                outputList.ToArray().Length
            );
        }

        /// <summary>
        /// Fixed tracking title, the same in every world and mode.
        /// </summary>
        public override string getTrackingTitle()
        {
            return "Rechnung scannen";
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            // Stored before any camera starts, because scan handling depends on it. All UI work
            // below is posted to the main thread.
            this.connection = connection;

            Device.BeginInvokeOnMainThread(() =>
            {
                // The flash action raises SwitchBonusFlash, which only the current camera's
                // handler is subscribed to.
                addActionBarItem(MasterDetailView.ActionType.BonusFlashLight);
                addActionBarItem(MasterDetailView.ActionType.BonusWeltInfo);

                addActionsGrid(false);

                this.al = new AbsoluteLayout() { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };
                slMain.Children.Add(this.al);

                // When the footer is visible, a bottom padding of one bar height keeps the camera
                // area above it.
                if (slFooterAction.IsVisible)
                {
                    slMain.Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
                }
                slMain.BackgroundColor = Color.Black;

                // Proportional bounds of 0,0,1,1 with all flags make the layout fill slMain.
                AbsoluteLayout.SetLayoutBounds(this.al, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(this.al, AbsoluteLayoutFlags.All);

                // Android with isPlayServiceAvailable set and IfDevice not "HMS" gets the vision
                // camera. Other Android devices and every other platform get the ZXing renderer.
                if (Device.RuntimePlatform == "Android")
                {
                    if (!zentero.data.Gem2GoHttpConnection.isPlayServiceAvailable ||
                        zentero.data.Gem2GoHttpConnection.IfDevice == "HMS")
                    {
                        LoadZxingCamera();
                    }
                    else
                    {
                        LoadVisionCamera();
                    }
                }
                else
                {
                    LoadZxingCamera();
                }

                // Added after the camera so that they sit above it. The guide line takes its width
                // from the camera created just before.
                AddTabMenu();
                AddOverlayLine();

            });
        }

        /// <summary>
        /// Loads the vision camera and schedules the ZXing fallback. Any previous camera is
        /// released first, and dontSwitch is cleared so the fallback is armed.
        /// </summary>
        private void LoadVisionCamera()
        {
            ReleaseAllCameras();
            dontSwitch = false;
            // Vibration on detection is turned off.
            qr = new TorreviaCameraView { VibrationOnDetected = false };

            qr.OnDetected += Qr_OnDetected;

            // Unsubscribed again in ReleaseAllCameras, so switching cameras does not stack flash
            // handlers.
            SwitchBonusFlash += QrScanBonusView_SwitchBonusFlash;

            qr.VerticalOptions = qr.HorizontalOptions = LayoutOptions.CenterAndExpand;
            var appWidth = LayoutSettings.appContainerWidth;
            // Available height is the container height minus three bar heights, minus another 0.72
            // bar height in the bonus world.
            var appHeight = LayoutSettings.appContainerHeight - (3 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation)) - (Tools.IsBonusWorld ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72 : 0); ;

            // Keeps a 3:4 width-to-height preview inside the available area. Example: width 360
            // and height 400 give 480 > 400, so the height becomes 400 and the width 300. With a
            // height of 600, 480 ≤ 600, so the width stays 360 and the height becomes 480.
            if (appWidth * 4 / 3 > appHeight)
            { //zu flache Panzerglas gläser
                qr.HeightRequest = appHeight;
                qr.WidthRequest = appHeight * 3 / 4;
            }
            else
            {
                qr.WidthRequest = appWidth;
                qr.HeightRequest = appWidth * 4 / 3;
            }

            // Width and height of -1 use the requested size, and position 0.5,0.5 centres the
            // camera.
            AbsoluteLayout.SetLayoutBounds(qr, new Rectangle(0.5, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(qr, AbsoluteLayoutFlags.PositionProportional);

            // The scroll view is hidden so the camera layout takes the page.
            this.scrollView.IsVisible = false;
            this.al.Children.Insert(0, qr);

            // One-shot timer (the callback returns false). After five seconds it replaces the
            // vision camera with ZXing unless dontSwitch was set in the meantime, whether or not
            // codes were detected.
            Device.StartTimer(new TimeSpan(0, 0, 0, 0, 5000), () =>
            {
                if (!dontSwitch)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadZxingCamera();
                    });
                }
                return false;
            });
        }

        /// <summary>
        /// Each flash handler toggles only its own camera's torch. ReleaseAllCameras and the
        /// loaders keep just one of them subscribed.
        /// </summary>
        private void QrScanBonusView_SwitchBonusFlash(object sender, EventArgs e)
        {
            qr.TorchOn = !qr.TorchOn;
        }

        private void OcrScanBonusView_SwitchBonusFlash(object sender, EventArgs e)
        {
            ocr.TorchOn = !ocr.TorchOn;
        }

        private void QsrScanBonusView_SwitchBonusFlash(object sender, EventArgs e)
        {
            qsr.FlashLightOn = !qsr.FlashLightOn;
        }

        /// <summary>
        /// Loads the OCR view. dontSwitch is set first, so a pending vision fallback cannot replace
        /// the OCR view with ZXing.
        /// </summary>
        private void LoadOcrCamera()
        {
            dontSwitch = true;
            ReleaseAllCameras();

            // Android with IsHuaweiMobileServicesAvailable set uses HWOcrViewRender. Every other
            // case uses OcrViewRender.
            if (Device.RuntimePlatform == "Android" && zentero.data.Gem2GoHttpConnection.IsHuaweiMobileServicesAvailable)
            {
                ocr = new HWOcrViewRender();

            }
            else
            {
                ocr = new OcrViewRender();
            }

            SwitchBonusFlash += OcrScanBonusView_SwitchBonusFlash;

            ocr.OnScanResult += Ocr_OnScanResult;

            ocr.VerticalOptions = ocr.HorizontalOptions = LayoutOptions.CenterAndExpand;

            // Android uses the same centred 3:4 fit as the QR cameras. Other platforms fill the
            // width and the available height, less the bottom safe area, anchored at the top-left.
            if (Device.RuntimePlatform == "Android")
            {
                var appWidth = LayoutSettings.appContainerWidth;
                var appHeight = LayoutSettings.appContainerHeight - (3 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation)) - (Tools.IsBonusWorld ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72 : 0);

                if (appWidth * 4 / 3 > appHeight)
                { //zu flache Panzerglas gläser
                    ocr.HeightRequest = appHeight;
                    ocr.WidthRequest = appHeight * 3 / 4;
                }
                else
                {
                    ocr.WidthRequest = appWidth;
                    ocr.HeightRequest = appWidth * 4 / 3;
                }
            }
            else
            {
                ocr.WidthRequest = LayoutSettings.appContainerWidth;
                ocr.HeightRequest = LayoutSettings.appContainerHeight - (3 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation)) - (Tools.IsBonusWorld ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72 : 0) - Tools.safeArea.Bottom;
            }


            if (Device.RuntimePlatform == "Android")
            {
                AbsoluteLayout.SetLayoutBounds(ocr, new Rectangle(0.5, 0.5, -1, -1));
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(ocr, new Rectangle(0, 0, -1, -1));

            }
            AbsoluteLayout.SetLayoutFlags(ocr, AbsoluteLayoutFlags.PositionProportional);


            this.scrollView.IsVisible = false;
            this.al.Children.Insert(0, ocr);

            // On iOS a red centre line is added. Its width is copied from qsr when that exists,
            // otherwise from qr.
            if (Device.RuntimePlatform == "iOS")
            {
                biOSOcr = new BoxView()
                {
                    Color = Color.Red,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 1,
                    WidthRequest = (qsr != null ? qsr.WidthRequest : qr.WidthRequest),
                };

                AbsoluteLayout.SetLayoutBounds(biOSOcr, new Rectangle(0.5, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(biOSOcr, AbsoluteLayoutFlags.PositionProportional);

                this.al.Children.Add(biOSOcr);
            }
        }

        /// <summary>
        /// Detaches the handlers and removes the views of every camera created so far. Removing a
        /// handler that is not attached, or a view that is not a child, does nothing, so repeated
        /// calls are fine.
        /// </summary>
        private void ReleaseAllCameras()
        {
            if (ocr != null)
            {
                SwitchBonusFlash -= OcrScanBonusView_SwitchBonusFlash;
                ocr.OnScanResult -= Ocr_OnScanResult;

                if (al != null)
                {
                    al.Children.Remove(ocr);
                    if (biOSOcr != null)
                    {
                        al.Children.Remove(biOSOcr);
                    }
                }
            }

            if (qr != null)
            {
                qr.OnDetected -= Qr_OnDetected;
                SwitchBonusFlash -= QrScanBonusView_SwitchBonusFlash;

                if (al != null)
                {
                    al.Children.Remove(qr);
                }
            }

            if (qsr != null)
            {
                qsr.OnScanResult -= Qsr_OnScanResult;
                SwitchBonusFlash -= QsrScanBonusView_SwitchBonusFlash;

                if (al != null)
                {
                    al.Children.Remove(qsr);
                }
            }
        }

        /// <summary>
        /// Opens the prefilled input sheet only for a non-empty number that differs from the stored
        /// one, so repeated reads of the same number do not reopen it.
        /// </summary>
        private void Ocr_OnScanResult(object sender, string efstaNr)
        {
            if (!string.IsNullOrEmpty(efstaNr) && eftsNr != efstaNr)
            {
                eftsNr = efstaNr;
                OnSwitchContent(null,
                    new LoadBottomInfoSheetEventArgs
                    {
                        Meldung = AppResourceTexts.lblEfstaBottomHeader,
                        AutoHide = false,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Lila,
                        Content = GetEfstaInput(),
                    });
            }
        }

        /// <summary>
        /// Loads the ZXing renderer. Unlike LoadVisionCamera it leaves dontSwitch untouched.
        /// </summary>
        private void LoadZxingCamera()
        {
            ReleaseAllCameras();
            // Zxing
            qsr = new QrScanRender();

            SwitchBonusFlash += QsrScanBonusView_SwitchBonusFlash;
            // ZXing results go straight to Qsr_OnScanResult, with no adapter in between.
            qsr.OnScanResult += Qsr_OnScanResult;

            qsr.VerticalOptions = qsr.HorizontalOptions = LayoutOptions.CenterAndExpand;

            if (Device.RuntimePlatform == "Android")
            {
                var appWidth = LayoutSettings.appContainerWidth;
                var appHeight = LayoutSettings.appContainerHeight - (3 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation)) - (Tools.IsBonusWorld ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72 : 0);

                if (appWidth * 4 / 3 > appHeight)
                { //zu flache Panzerglas gläser
                    qsr.HeightRequest = appHeight;
                    qsr.WidthRequest = appHeight * 3 / 4;
                }
                else
                {
                    qsr.WidthRequest = appWidth;
                    qsr.HeightRequest = appWidth * 4 / 3;
                }
            }
            else
            {
                qsr.WidthRequest = LayoutSettings.appContainerWidth;
                qsr.HeightRequest = LayoutSettings.appContainerHeight - (3 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation)) - (Tools.IsBonusWorld ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation) * 0.72 : 0) - Tools.safeArea.Bottom;
            }


            if (Device.RuntimePlatform == "Android")
            {
                AbsoluteLayout.SetLayoutBounds(qsr, new Rectangle(0.5, 0.5, -1, -1));
            }
            else
            {
                AbsoluteLayout.SetLayoutBounds(qsr, new Rectangle(0, 0, -1, -1));
            }
            AbsoluteLayout.SetLayoutFlags(qsr, AbsoluteLayoutFlags.PositionProportional);


            this.scrollView.IsVisible = false;
            this.al.Children.Insert(0, qsr);
        }

        /// <summary>
        /// Adds the red guide line on Android only, and only once a QR camera exists. Its width
        /// comes from qsr when set, otherwise from qr.
        /// </summary>
        private void AddOverlayLine()
        {
            if (Device.RuntimePlatform == "Android")
            {
                if (qr != null || qsr != null)
                {
                    b = new BoxView()
                    {
                        Color = Color.Red,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        HeightRequest = 1,
                        WidthRequest = (qsr != null ? qsr.WidthRequest : qr.WidthRequest),
                    };

                    AbsoluteLayout.SetLayoutBounds(b, new Rectangle(0.5, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(b, AbsoluteLayoutFlags.PositionProportional);

                    this.al.Children.Add(b);
                }
            }
        }

        /// <summary>
        /// Builds the two-tab switch near the top, 45% of the container width with each tab taking
        /// half. It also adds the hidden scan-problems button near the bottom, at 92% of the
        /// height.
        /// </summary>
        private void AddTabMenu()
        {
            panScanProblems = new TorreviaPancake();

            var panMenuInner = new TorreviaPancake();
            panMenuInner.CornerRadius = 5;
            panMenuInner.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            panMenuInner.WidthRequest = (LayoutSettings.appContainerWidth) * 0.45;
            AbsoluteLayout.SetLayoutBounds(panMenuInner, new Rectangle(0.5, 0.05, -1, -1));
            AbsoluteLayout.SetLayoutFlags(panMenuInner, AbsoluteLayoutFlags.PositionProportional);

            Grid gMenu = new Grid();
            gMenu.ColumnSpacing = 0;
            gMenu.ColumnDefinitions = new ColumnDefinitionCollection();
            gMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            TorreviaPancake panQrCodeInner = new TorreviaPancake();
            panQrCodeInner.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            panQrCodeInner.HorizontalOptions = LayoutOptions.FillAndExpand;
            panQrCodeInner.VerticalOptions = LayoutOptions.FillAndExpand;
            panQrCodeInner.Padding = new Thickness(LayoutSettings.appContainerHeight * 0.01);
            panQrCodeInner.CornerRadius = 5;
            panQrCodeInner.WidthRequest = LayoutSettings.appContainerWidth * 0.45 / 2;

            // The active tab gets a BonusweltColor border and the inactive one white, so QR starts
            // out active.
            borderQrCode = new TorreviaBorder();
            borderQrCode.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));
            borderQrCode.Thickness = 3;

            TorreviaPancake panEfstaInner = new TorreviaPancake();
            panEfstaInner.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            panEfstaInner.HorizontalOptions = LayoutOptions.FillAndExpand;
            panEfstaInner.VerticalOptions = LayoutOptions.FillAndExpand;
            panEfstaInner.Padding = new Thickness(LayoutSettings.appContainerHeight * 0.01);
            panEfstaInner.CornerRadius = 5;
            panEfstaInner.WidthRequest = LayoutSettings.appContainerWidth * 0.45 / 2;

            borderEfsta = new TorreviaBorder();
            borderEfsta.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            borderEfsta.Thickness = 3;

            // Text color also marks the active tab. Both tap handlers compare it with
            // BonusweltColor to tell whether their tab is already active.
            lblQrCode = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelBonusScannerSwitch);
            lblQrCode.Text = "QR-Code";
            lblQrCode.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

            lblEfsta = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelBonusScannerSwitch);
            lblEfsta.Text = "EFSTA#";

            panQrCodeInner.Border = borderQrCode;
            panEfstaInner.Border = borderEfsta;

            panQrCodeInner.Content = lblQrCode;
            panEfstaInner.Content = lblEfsta;

            TapGestureRecognizer tapQrCodeSwitch = new TapGestureRecognizer();
            // Both guards start cleared each time the menu is built.
            tappedQrCodeSwitched = false;
            tapQrCodeSwitch.Tapped += TappedQrCodeSwitched;

            TapGestureRecognizer tapEfstaSwitch = new TapGestureRecognizer();
            tappedEfstaSwitched = false;
            tapEfstaSwitch.Tapped += TappedEfstaSwitched;

            panQrCodeInner.GestureRecognizers.Add(tapQrCodeSwitch);
            panEfstaInner.GestureRecognizers.Add(tapEfstaSwitch);

            gMenu.Children.Add(panQrCodeInner, 0, 0);
            gMenu.Children.Add(panEfstaInner, 1, 0);

            panMenuInner.Content = gMenu;

            this.al.Children.Add(panMenuInner);

            panScanProblems.IsVisible = false;
            panScanProblems.Padding = new Thickness(LayoutSettings.appContainerHeight * 0.01);
            panScanProblems.CornerRadius = 5;
            panScanProblems.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

            var lblQrScanProblem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelBonusScannerSwitch);
            lblQrScanProblem.Text = AppResourceTexts.lblProblemWithScan;
            lblQrScanProblem.HorizontalTextAlignment = TextAlignment.Center;
            lblQrScanProblem.VerticalTextAlignment = TextAlignment.Center;
            panScanProblems.Content = lblQrScanProblem;

            TapGestureRecognizer tapScanProblems = new TapGestureRecognizer();
            // Opens the manual input sheet whether or not a number is known. GetEfstaInput
            // prefills it when one is.
            tapScanProblems.Tapped += (s, e) =>
            {
                OnSwitchContent(null,
                    new LoadBottomInfoSheetEventArgs
                    {
                        Meldung = AppResourceTexts.lblEfstaBottomHeader,
                        AutoHide = false,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Lila,
                        Content = GetEfstaInput(),
                    });
            };
            panScanProblems.GestureRecognizers.Add(tapScanProblems);

            AbsoluteLayout.SetLayoutBounds(panScanProblems, new Rectangle(0.5, 0.92, -1, -1));
            AbsoluteLayout.SetLayoutFlags(panScanProblems, AbsoluteLayoutFlags.PositionProportional);
            this.al.Children.Add(panScanProblems);
        }

        /// <summary>
        /// Hides the problems button. When QR is not yet active, it swaps the tab colors, releases
        /// the cameras and, after 25 ms, loads a QR camera on the main thread.
        /// </summary>
        private void TappedQrCodeSwitched(object s, EventArgs e)
        {
            panScanProblems.IsVisible = false;
            if (!tappedQrCodeSwitched)
            {
                tappedQrCodeSwitched = true;
                // If QR is already active, nothing is reloaded and the guard is simply cleared.
                if (lblQrCode.TextColor != ThemeColor.Instance.BonusweltColor)
                {
                    lblQrCode.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));
                    lblEfsta.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorNavBarInaktiv)));

                    borderEfsta.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
                    borderQrCode.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));

                    // Released at once, so the old view is gone before the delayed load.
                    ReleaseAllCameras();
                    Task.Factory.StartNew(async () =>
                    {
                        await Task.Delay(25);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (Device.RuntimePlatform == "Android")
                            {
                                // Android with isPlayServiceAvailable set loads the vision camera,
                                // which starts a new five-second fallback. Without it, ZXing is
                                // loaded.
                                if (zentero.data.Gem2GoHttpConnection.isPlayServiceAvailable)
                                {
                                    LoadVisionCamera();
                                }
                                else
                                {
                                    LoadZxingCamera();
                                }
                            }
                            else
                            {
                                LoadZxingCamera();
                            }
                            // Cleared only after the new camera exists, so taps during the 25 ms
                            // wait are ignored.
                            tappedQrCodeSwitched = false;
                        });
                    });
                    return;
                }
                tappedQrCodeSwitched = false;
            }
        }

        /// <summary>
        /// Shows the problems button even when EFSTA is already active, and reopens the input sheet
        /// whenever a number is already stored.
        /// </summary>
        private void TappedEfstaSwitched(object s, EventArgs e)
        {
            panScanProblems.IsVisible = true;
            if (!tappedEfstaSwitched)
            {
                tappedEfstaSwitched = true;
                if (!string.IsNullOrEmpty(eftsNr)) {
                    OnSwitchContent(null,
                        new LoadBottomInfoSheetEventArgs
                        {
                            Meldung = AppResourceTexts.lblEfstaBottomHeader,
                            AutoHide = false,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Lila,
                            Content = GetEfstaInput(),
                        });
                }
                // Only when EFSTA is not yet active: swaps the colors and loads the OCR view
                // synchronously.
                if (lblEfsta.TextColor != ThemeColor.Instance.BonusweltColor)
                {
                    lblEfsta.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));
                    lblQrCode.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorNavBarInaktiv)));

                    borderEfsta.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.BonusweltColor)));
                    borderQrCode.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

                    LoadOcrCamera();
                    tappedEfstaSwitched = false;
                    return;
                }
                tappedEfstaSwitched = false;
            }
        }

        /// <summary>
        /// Adapts vision results. The first barcode's DisplayValue is wrapped in a ZXing Result
        /// tagged QR_CODE, with no raw bytes or points, so both cameras share one handler. A null
        /// or empty barcode list is ignored.
        /// </summary>
        private void Qr_OnDetected(object sender, OnDetectedEventArg e)
        {
            var barcodes = e.BarcodeResults;
            string result = null;

            if (barcodes != null && barcodes.Any())
            {
                result = barcodes[0].DisplayValue;
                Qsr_OnScanResult(sender, new Result(result, null, null, BarcodeFormat.QR_CODE));
            }
        }

        /// <summary>
        /// Builds the manual EFSTA sheet at half the container height. With isError true the button
        /// is red and the field is not focused automatically.
        /// </summary>
        public StackLayout GetEfstaInput(bool isError = false)
        {
            StackLayout slBottom = new StackLayout
            {
                HeightRequest = LayoutSettings.appContainerHeight / 2,
                Spacing = 10,
            };
            // Starting isFocused at isError skips auto-focus on error sheets. Otherwise the first
            // Height change, which happens once the field is laid out, focuses it once, and only
            // when it is empty.
            bool isFocused = isError;
            TextLabel lblBonusReport = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungRegular);
            lblBonusReport.Text = AppResourceTexts.lblEfstaExplanation;
            lblBonusReport.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            TorreviaMaterialTextField efstaInputField = new TorreviaMaterialTextField
            {
                Placeholder = "EFSTA.NET#",
            };
            efstaInputField.SetBinding(MaterialTextField.PlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBlack)));
            efstaInputField.SetBinding(MaterialTextField.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBlack)));
            efstaInputField.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorWhite)));
            efstaInputField.SetBinding(MaterialTextField.FloatingPlaceholderColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBlack)));
            efstaInputField.InputType = XF.Material.Forms.UI.MaterialTextFieldInputType.Numeric;
            // Prefilled with the last OCR or submitted number.
            if (!string.IsNullOrEmpty(eftsNr)) {
                efstaInputField.Text = eftsNr;
            }
            efstaInputField.PropertyChanged += (s, e) =>
            {
                if (!isFocused && e.PropertyName == nameof(Xamarin.Forms.VisualElement.Height))
                {
                    isFocused = true;
                    Device.BeginInvokeOnMainThread(() => {
                        if (efstaInputField != null && (efstaInputField.Text == null || string.IsNullOrEmpty(efstaInputField.Text)))
                        {
                            efstaInputField.Focus();
                        }
                    });
                }
            };

            // Caps the text at 24 characters. Pasting 30 characters sets Text to the first 24,
            // which raises TextChanged again with 24 characters and stops there.
            efstaInputField.TextChanged += (s, e)=> {
                if (efstaInputField != null && e.NewTextValue != null && e.NewTextValue.Count() > 24)
                {
                    efstaInputField.Text = e.NewTextValue.Substring(0, 24);
                }
            };

            BottomInfoSheetButton btnSendRechnung = new BottomInfoSheetButton(AppResourceTexts.btnOk, FontAwesome.FAArrowRight, isError ? nameof(ThemeColor.Instance.ColorRed) : nameof(ThemeColor.Instance.BonusweltColor), true);
            btnSendRechnung.Tapped += (s, e) =>
            {
                // canScan blocks a second submit until the server has answered the first.
                if (canScan)
                {
                    canScan = false;
                    SendRechnung(efstaInputField.Text, true);
                }
            };
            slBottom.Children.Add(lblBonusReport);
            slBottom.Children.Add(efstaInputField);
            slBottom.Children.Add(btnSendRechnung);
            return slBottom;
        }

        /// <summary>
        /// Submits a receipt text, or an EFSTA number when isEfsta is set, and shows the server's
        /// answer. The request runs in a background task, and every sheet change is posted to the
        /// main thread.
        /// </summary>
        public void SendRechnung(string text, bool isEfsta = false)
        {
            if (isEfsta)
            {
                // Stored before sending, so the error sheet built on failure is prefilled with the
                // same number.
                eftsNr = text;
            }
            // Busy indicator on. The main-thread block after the answer turns it off again.
            biv.setLoading(true);

            Task.Factory.StartNew(async () =>
            {
                var statusResponse = await connection.setSendRechnung(text, userAgent, isEfsta);
                // Retry button that reloads the qrScanBonus view and then raises an empty sheet
                // argument object.
                BottomInfoSheetButton erneutScannenBtn = new BottomInfoSheetButton(AppResourceTexts.lblScanAgain, FontAwesome.FAChevronRight, "ColorBonusActionRed", true);
                erneutScannenBtn.Tapped += (s, e) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.qrScanBonus });
                        OnSwitchContent(s, new LoadBottomInfoSheetEventArgs());
                    });
                };
                LoadBottomInfoSheetEventArgs aItem = null;

                // A non-empty response text builds the result sheet. For example, success with
                // response "ok" gives the uppercased success text, a line break and "OK". A
                // failure shows only the uppercased response.
                if (statusResponse != null && !string.IsNullOrEmpty(statusResponse.response))
                {
                    aItem = new LoadBottomInfoSheetEventArgs()
                    {
                        Meldung = (statusResponse.success ? AppResourceTexts.lblBonusCodeScanSuccess.ToUpper() + "\n" : "") + statusResponse.response.ToUpper(),
                        FAMeldungIcon = statusResponse.success ? FontAwesome.FACheckCircle : FontAwesome.FAExclamationCircle,
                        AutoHide = !statusResponse.success,
                        EStatus = statusResponse.success ? LoadBottomInfoSheetEventArgs.Status.Green : LoadBottomInfoSheetEventArgs.Status.Red,
                    };

                    // On success the content is a tappable panel that opens the PromotionCards
                    // view.
                    if (statusResponse.success)
                    {

                        TapGestureRecognizer tapActionZeigeMeineBonusaktionen = new TapGestureRecognizer();
                        tapActionZeigeMeineBonusaktionen.Tapped += (s, e) =>
                        {
                            OnSwitchContent(s, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.PromotionCards });
                            OnSwitchContent(s, new LoadBottomInfoSheetEventArgs());
                        };

                        // Bonusaktion zeigen
                        StackLayout slBody = new StackLayout()
                        {
                            Spacing = 0,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };
                        slBody.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));

                        Grid gBody = new Grid()
                        {
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Star },
                                new ColumnDefinition { Width = GridLength.Auto },
                            },
                        };
                        gBody.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                        gBody.Padding = new Thickness(
                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                            LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
                            LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),
                            LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

                        TextLabel btnLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                        btnLabel.Text = AppResourceTexts.lblBonusAktuelleCouponsZeigen.ToUpper();
                        btnLabel.VerticalTextAlignment = TextAlignment.Center;
                        btnLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBonusActionGreen)));
                        AutomationProperties.SetIsInAccessibleTree(btnLabel, false);

                        gBody.Children.Add(btnLabel, 0, 0);

                        TextLabel btnFALabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
                        btnFALabel.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                        btnFALabel.Text = FontAwesome.FAChevronRight;
                        btnFALabel.VerticalTextAlignment = TextAlignment.Center;
                        btnFALabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBonusActionGreen)));
                        AutomationProperties.SetIsInAccessibleTree(btnFALabel, false);

                        gBody.Children.Add(btnFALabel, 1, 0);

                        slBody.Children.Add(gBody);

                        TorreviaPancake panBtn = new TorreviaPancake
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                            CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                            Padding = 0,
                            Content = slBody,
                            HasShadow = false,
                            IsClippedToBounds = true,
                        };

                        panBtn.GestureRecognizers.Add(tapActionZeigeMeineBonusaktionen);
                        AutomationProperties.SetName(panBtn, AppResourceTexts.lblBonusAktuelleCouponsZeigen);
                        AutomationProperties.SetIsInAccessibleTree(panBtn, true);

                        aItem.Content = panBtn;
                    }
                    else if (!isEfsta)
                    {
                        aItem.Content = erneutScannenBtn;
                    }
                }
                else
                {
                    // With no usable answer the failure sheet is shown at once. EFSTA keeps it
                    // open with an error input, while receipts get an auto-hiding sheet with the
                    // retry button. aItem stays null, so the block below only hides the busy
                    // indicator.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnSwitchContent(this, new LoadBottomInfoSheetEventArgs()
                        {
                            Meldung = AppResourceTexts.lblBonusQrScanFailed.ToUpper(),
                            FAMeldungIcon = FontAwesome.FAExclamationCircle,
                            AutoHide = !isEfsta,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Red,
                            Content = isEfsta ? (View)GetEfstaInput(true) : erneutScannenBtn,
                        });
                    });

                }
                // Scanning is re-enabled before the posted main-thread work runs.
                canScan = true;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (aItem != null)
                    {
                        if (isEfsta)
                        {
                            // EFSTA success: the sheet is cleared, then after 300 ms OnGoBack is
                            // raised, the result is shown and the status bar reloads.
                            if (aItem.EStatus == LoadBottomInfoSheetEventArgs.Status.Green)
                            {
                                OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
                                Task.Factory.StartNew(async () =>
                                {
                                    await Task.Delay(300);
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        OnGoBack(new EventArgs());
                                        OnSwitchContent(this, aItem);
                                        OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
                                    });
                                });
                            } else
                            {
                                // EFSTA failure: the content is replaced by an error input field,
                                // and the sheet is kept open.
                                aItem.Content = GetEfstaInput(true);
                                aItem.AutoHide = false;
                                OnSwitchContent(this, aItem);
                                OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
                            }
                        } else
                        {
                            OnSwitchContent(this, aItem);
                            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ReloadStatusBar });
                        }
                    }
                    biv.setLoading(false);
                });
                // The receipt path restarts ZXing scanning. The EFSTA path leaves the current
                // camera as it is.
                if (!isEfsta)
                {
                    qsr.OnStartScan();
                }
                return true;
            });
        }

        public override Task OnViewDisappeared()
        {
            // Stops a pending vision-to-ZXing fallback from loading a camera after the view has
            // been left.
            dontSwitch = true;
            return base.OnViewDisappeared();
        }
    }
}
