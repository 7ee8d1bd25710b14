/*
 * Builds the collapsible rewards panel for the login detail view and redeems stored promotion
 * codes. GetBonusPromotionView creates three parts: a form to redeem an invitation code or start a
 * scan, the user's own code with copy and share actions, and a QR code. All of it sits under a
 * tappable header, and every tap on that header, plus one optional call during construction,
 * passes all the controls to TogglePromotionView. TryRedeemPromotionIds reads codes that were
 * saved in settings SP507 and SP508 and sends them to the server on a background task. It clears
 * each setting once the server returns a message, clears the cached benutzerDaten so the copy and
 * share handlers reload it, and shows the result on the main thread.
 */
using Gem2Go.Contracts.Views;
using Gem2Go.ViewModels;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using MvvmHelpers;
using Syncfusion.XForms.Graphics;
using System;
using System.Linq;
using System.Threading.Tasks;
using static zentero.data.Gem2GoHttpConnection;
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Extended;
using static zentero.data.Gem2GoHttpConnection.Gem2GoFunktion;
using static Gem2Go.LoadContentEventArgs;
using XF.Material.Forms.UI;
using static zentero.data.sql.userSetting;
using static Gem2Go.Tools;
using XF.Material.Forms.Resources;
using Xamarin.Forms.Xaml;
using Gem2Go.Api.TalberexMobileApi;
using Xamarin.Forms.PancakeView;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;
using ZXing;
using ZXing.Common;
using Syncfusion.DataSource.Helper;
using static Xamarin.Forms.PancakeView.Border;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms.Maps;

namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        StackLayout GetBonusPromotionView()
        {
            // Outer container returned to the caller; it starts hidden, and every section below is
            // shown or hidden through the same setIsVisible helper.
            StackLayout slBonusPromotionContent = new StackLayout() { Spacing = 0 };
            setIsVisible(slBonusPromotionContent, false);

            #region BONUSWELT PROMOTION EINLÖSEN
            // Redeem section with a single column; each child goes into the row whose definition
            // was added just before it, so rows 0 to 3 hold the info label, the code entry, the
            // redeem button and the scan button.
            Grid gReferral = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition { Width = GridLength.Star },
                },
                ColumnSpacing = 10
            };

            var lblReferralCodeInfo = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblReferralCodeInfo.Text = AppResourceTexts.lblBonusEinladungsCodeInfo;
            lblReferralCodeInfo.HorizontalTextAlignment = TextAlignment.Start;
            lblReferralCodeInfo.VerticalTextAlignment = TextAlignment.Center;
            gReferral.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gReferral.Children.Add(lblReferralCodeInfo, 0, 0);

            #region BONUS EINLADUNGSCODE ENRTY
            TorreviaMaterialTextField entryWerberId = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.lblBonusEinladungsCode,
            };
            // GetFormInput returns the wrapping view for the entry, and that wrapper is what goes
            // into the grid.
            var frameReferer = entryWerberId.GetFormInput();

            gReferral.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gReferral.Children.Add(frameReferer, 0, 1);
            #endregion

            #region BONUS EINLÖSEN BUTTON
            TorreviaButton btnConfirmReferal = new TorreviaButton(AppResourceTexts.lblBonusEinloesen);
            btnConfirmReferal.Clicked += (s, e) =>
            {
                bool isError = false;
                string message = "";

                // The pattern \w+ means one or more letters, digits or underscores; isInputInvalid
                // checks the entry against it and, on failure, the required-field message names
                // the entry's placeholder.
                string pattern = @"\w+";
                if (entryWerberId.isInputInvalid(pattern, out string output))
                {
                    // Messages are appended with blank lines between them so several errors could
                    // share one info sheet.
                    message += string.Format(AppResourceTexts.frmErrorRequiredField, entryWerberId.Placeholder) + "\r\n\r\n";
                    isError = true;
                }

                // Only valid input starts the busy indicator and the background work; invalid
                // input shows the collected message and nothing else.
                if (!isError)
                {
                    busyLoader.setLoading(true);
                    // The database write and the server call run off the UI thread, and the busy
                    // indicator is switched off on both the success and the exception path.
                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // The code is stored in setting SP507 before redemption because
                            // TryRedeemPromotionIds reads the code from that setting, not from the
                            // entry; a null entry becomes an empty string, and surrounding spaces
                            // are trimmed.
                            SqlDatabase.setSetting<string>(httpConnection.Gnr, SettingType.SP507, (entryWerberId.Text??"").Trim());
                            // Asks for the cached user data to be reset, a message to be shown and
                            // the status bar to be reloaded, and passes gReferral so that the
                            // redeem form is hidden after a successful redemption.
                            await this.TryRedeemPromotionIds(true, true, true, gReferral);
                            busyLoader.setLoading(false);
                        }
                        catch (Exception ex)
                        {
                            ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                            busyLoader.setLoading(false);
                        }
                    });
                }
                else
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        ShowMessageInfoSheet(message, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    }
                }
            };


            gReferral.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gReferral.Children.Add(btnConfirmReferal, 0, 2);
            #endregion

            #region SCAN CODE BUTTONS
            TorreviaButton btnScanCode = new TorreviaButton(AppResourceTexts.lblBonusCodeScannen);
            btnScanCode.Clicked += (s, e) =>
            {
                // Scanning happens in another view: the event switches to GenericView with the
                // qrScanBonus function and an empty menuItem as its source item.
                this.OnSwitchContent(this, new LoadContentEventArgs()
                {
                    Target = SwitchTarget.GenericView,
                    TargetFunktion = qrScanBonus,
                    SourceItemData = new menuItem(),
                });
            };
            gReferral.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gReferral.Children.Add(btnScanCode, 0, 3);
            #endregion

            #endregion

            // The redeem form starts hidden like the outer container.
            setIsVisible(gReferral, false);


            #region BONUSWELT MEIN STATUS

            // Own-code section: the intro label goes in row 0 and the nested code grid in row 1.
            Grid gMyReferalCodeMain = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition { Width = GridLength.Star },
                },
                ColumnSpacing = 10
            };

            // No text is set on the intro label here; its only other use is as an argument to
            // TogglePromotionView.
            var lblReferralIntro = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblReferralIntro.HorizontalTextAlignment = TextAlignment.Start;
            lblReferralIntro.VerticalTextAlignment = TextAlignment.Center;
            gMyReferalCodeMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gMyReferalCodeMain.Children.Add(lblReferralIntro, 0, 0);

            // Star column for the code text, then two auto columns for the copy and share icons;
            // rows 1 and 2 below hold the link label and the QR code across all three columns.
            Grid gMyReferalCode = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 10
            };
            gMyReferalCode.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


            #region BONUS EINLADUNGSCODE
            var lblYourCode = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            // The code label starts empty; apart from its font size being copied to the icons,
            // this label is only used by passing it to TogglePromotionView.
            lblYourCode.Text = "";
            lblYourCode.HorizontalTextAlignment = TextAlignment.Start;
            lblYourCode.VerticalTextAlignment = TextAlignment.Center;
            gMyReferalCode.Children.Add(lblYourCode, 0, 0);

            var imgCopy = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgCopy.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgCopy.Text = FontAwesome.FACopy;
            imgCopy.VerticalTextAlignment = TextAlignment.Center;
            // The icons take the code label's font size so that both match in height on the same
            // row.
            imgCopy.CustomFontSize = lblYourCode.CustomFontSize;
            imgCopy.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);
            TapGestureRecognizer copyGestureRecognizer = new TapGestureRecognizer();
            copyGestureRecognizer.Tapped += async (s, e) =>
            {
                // User data is loaded lazily from "getbenutzer" and the handler waits for the
                // result; after a redemption TryRedeemPromotionIds sets benutzerDaten to null, so
                // the next tap fetches fresh data.
                if (benutzerDaten == null)
                {
                    benutzerDaten = await httpConnection.getDataList<jsonBenutzer>("getbenutzer");
                }

                // A null or empty list does nothing; otherwise the promotionid of the first entry
                // is copied together with its confirmation text.
                if (benutzerDaten != null && benutzerDaten.Any())
                {
                    CopyToClipboard(benutzerDaten[0].promotionid, AppResourceTexts.lblBonusCopyClipboardTextCode);
                }
            };
            imgCopy.GestureRecognizers.Add(copyGestureRecognizer);
            AutomationProperties.SetName(imgCopy, AppResourceTexts.lblBonusCopy);
            AutomationProperties.SetIsInAccessibleTree(imgCopy, true);
            gMyReferalCode.Children.Add(imgCopy, 1, 0);

            var imgShare = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgShare.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgShare.Text = FontAwesome.FAShare;
            imgShare.VerticalTextAlignment = TextAlignment.Center;
            imgShare.CustomFontSize = lblYourCode.CustomFontSize;
            imgShare.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);
            TapGestureRecognizer shareGestureRecognizer = new TapGestureRecognizer();
            shareGestureRecognizer.Tapped += async (s, e) =>
            {
                // Same lazy load as the copy action; sharing only proceeds when user data exists,
                // although the link is built from the connection rather than from that data.
                if (benutzerDaten == null)
                {
                    benutzerDaten = await httpConnection.getDataList<jsonBenutzer>("getbenutzer");
                }

                if (benutzerDaten != null && benutzerDaten.Any())
                {
                    // The link is instanceRootDomain followed by app/bonusweltaffiliate/ and the
                    // user Onr, Gnr and SprachId, joined by slashes. For example, UserOnr 12, Gnr
                    // 34 and SprachId 1 give a link ending in app/bonusweltaffiliate/12/34/1.
                    App.ShareUrl(AppResourceTexts.lblBonusGetHeroPoints, instanceRootDomain + "app/bonusweltaffiliate/" + httpConnection.UserOnr.ToString() + "/" + httpConnection.Gnr.ToString() + "/" + httpConnection.SprachId.ToString());
                }
            };
            imgShare.GestureRecognizers.Add(shareGestureRecognizer);
            AutomationProperties.SetName(imgShare, AppResourceTexts.lblTeilen);
            AutomationProperties.SetIsInAccessibleTree(imgShare, true);
            gMyReferalCode.Children.Add(imgShare, 2, 0);
            #endregion

            #region BONUS EINLADUNGSLINK
            // The QR side is 70 percent of the app container width, with the int cast cutting off
            // the fraction; 401 gives 280.7, which becomes 280. The same number sets the encoder
            // size and the view's size request, so the bitmap is not scaled.
            int qrSize = (int)(LayoutSettings.appContainerWidth * 0.7);
            ZXingBarcodeImageView qrCode = new ZXingBarcodeImageView
            {
                BarcodeFormat = BarcodeFormat.QR_CODE,
                BarcodeOptions = new QrCodeEncodingOptions
                {
                    Height = qrSize,
                    Width = qrSize,
                },
                BarcodeValue = "",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            qrCode.WidthRequest = qrSize;
            qrCode.HeightRequest = qrSize;
            qrCode.HorizontalOptions = LayoutOptions.Center;

            gMyReferalCode.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var lblReferralLinkIntro = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblReferralLinkIntro.Text = AppResourceTexts.lblBonusEinladungsLinkQrCode;
            lblReferralLinkIntro.HorizontalTextAlignment = TextAlignment.Start;
            lblReferralLinkIntro.VerticalTextAlignment = TextAlignment.Center;
            gMyReferalCode.Children.Add(lblReferralLinkIntro, 0, 1);

            gMyReferalCode.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gMyReferalCode.Children.Add(qrCode, 0, 2);
            // The QR code spans all three columns so that it is centred under the code and both
            // icons.
            Grid.SetColumnSpan(qrCode, 3);
            #endregion

            gMyReferalCodeMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gMyReferalCodeMain.Children.Add(gMyReferalCode, 0, 1);

            // The own-code section also starts hidden.
            setIsVisible(gMyReferalCodeMain, false);

            #endregion


            #region EXPANDER
            StackLayout expanderView = new StackLayout();
            // Holds both sections under the header and starts invisible, so the panel first shows
            // only the header.
            StackLayout slChangeUserDataContent = new StackLayout() { IsVisible = false };

            #region HEADER
            // The left padding is the full content spacing and the right padding is half, since
            // the right-hand icons bring their own half-spacing padding.
            Grid gridHeader = new Grid()
            {
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 10, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 0
            };

            var lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblHeader.Text = AppResourceTexts.lblBonusFreundeWerben;
            lblHeader.HorizontalTextAlignment = TextAlignment.Start;
            lblHeader.VerticalTextAlignment = TextAlignment.Center;
            gridHeader.Children.Add(lblHeader, 0, 0);
            // The header's label and icons are left out of the accessibility tree; the header grid
            // gets one combined name instead, so a screen reader announces a single control that
            // can be opened.
            AutomationProperties.SetIsInAccessibleTree(lblHeader, false);

            var imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgFont.Text = FontAwesome.FAUsers;
            imgFont.VerticalTextAlignment = TextAlignment.Center;
            imgFont.CustomFontSize = lblHeader.CustomFontSize;
            imgFont.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);
            gridHeader.Children.Add(imgFont, 1, 0);
            AutomationProperties.SetIsInAccessibleTree(imgFont, false);

            var imgFontExpander = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            imgFontExpander.Text = FontAwesome.FAChevronDown;
            imgFontExpander.VerticalTextAlignment = TextAlignment.Center;
            imgFontExpander.CustomFontSize = lblHeader.CustomFontSize;
            gridHeader.Children.Add(imgFontExpander, 2, 0);
            AutomationProperties.SetIsInAccessibleTree(imgFontExpander, false);

            AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclicktoopen);
            AutomationProperties.SetIsInAccessibleTree(gridHeader, true);


            imgFontExpander.Text = FontAwesome.FAChevronDown;
            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            // The header background uses the same theme colour as the frame border set below, so
            // the header appears to be part of the frame.
            gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

            #endregion

            #region CONTENT
            // The frame is created before the tap handler so the closure can pass it in as
            // senderView.
            TorreviaPancake frameExpander = new TorreviaPancake();
            TapGestureRecognizer frameExpanderTapGesture = new TapGestureRecognizer();
            // The tap handler is attached to the header grid, not the frame, so only taps on the
            // header toggle the panel; TogglePromotionView receives every control that the
            // sections above created.
            frameExpanderTapGesture.Tapped += (s, e) =>
            {
                this.TogglePromotionView
                (
                    frameExpander: frameExpander,
                    gReferral: gReferral, 
                    gMyReferalCodeMain: gMyReferalCodeMain, 
                    lblReferralIntro: lblReferralIntro, 
                    lblYourCode: lblYourCode, 
                    qrCode: qrCode, 
                    slChangeUserDataContent: slChangeUserDataContent, 
                    gridHeader: gridHeader, 
                    lblHeader: lblHeader,
                    imgFont: imgFont,
                    imgFontExpander: imgFontExpander
                );
            };

            // Order matters for layout: the redeem form comes above the own-code section.
            slChangeUserDataContent.Children.Add(gReferral);
            slChangeUserDataContent.Children.Add(gMyReferalCodeMain);

            gridHeader.GestureRecognizers.Add(frameExpanderTapGesture);
            #endregion

            AutomationProperties.SetIsInAccessibleTree(expanderView, false);
            expanderView.Children.Add(gridHeader);
            expanderView.Children.Add(slChangeUserDataContent);


            Grid box = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            box.Children.Add(expanderView);
            AutomationProperties.SetIsInAccessibleTree(box, false);

            // The border is 4 units wide, and the corner radius is 10 multiplied by reduzeFaktor,
            // so at a factor of 0.8 it becomes 8.
            frameExpander.Border = new TorreviaBorder() { Thickness = 4 };
            frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
            frameExpander.CornerRadius = new CornerRadius(10 * LayoutSettings.reduzeFaktor);
            frameExpander.Padding = 0;
            frameExpander.Content = box;
            frameExpander.HasShadow = false;
            frameExpander.IsClippedToBounds = false;
            AutomationProperties.SetIsInAccessibleTree(frameExpander, false);

            slChangeUserDataContent.Padding = 8;
            #endregion


            slBonusPromotionContent.Padding = 2;
            slBonusPromotionContent.Children.Add(frameExpander);

            // With ShowPromotion set and a session present, the same toggle a header tap would
            // cause runs once during construction.
            if (this.ShowPromotion && !string.IsNullOrEmpty(httpConnection.SessionId))
            {
                this.TogglePromotionView
                (
                    frameExpander: frameExpander,
                    gReferral: gReferral,
                    gMyReferalCodeMain: gMyReferalCodeMain,
                    lblReferralIntro: lblReferralIntro,
                    lblYourCode: lblYourCode,
                    qrCode: qrCode,
                    slChangeUserDataContent: slChangeUserDataContent,
                    gridHeader: gridHeader,
                    lblHeader: lblHeader,
                    imgFont: imgFont,
                    imgFontExpander: imgFontExpander
                );
            }

            return slBonusPromotionContent;
        }

        /// <summary>
        /// Hilfsfunktion um in allen playern (Aktiv, Pause, Premium) eine BonusWeltPromotion einzulösen 
        /// (nach erstem login muss die bonusWeltpromotion erst eingelöst werden)
        /// </summary>
        private async Task<bool> TryRedeemPromotionIds(bool reloadPromotionView = true, bool showMessage = true, bool reloadStatusBar = false, View senderView = null)
        {
            // Redemption requires the bonus world, an active session and a completed bonus-world
            // account; otherwise nothing is sent, the stored codes stay as they are, and the
            // method returns false.
            if (IsBonusWorld && !string.IsNullOrEmpty(httpConnection.SessionId) && httpConnection.BonusweltUserStatus == zentero.data.Gem2GoHttpConnection.eBonusweltUserStatus.bonusWorldAccountCreateCompleted)
            {
                // The work is awaited, and the server calls inside block on .Result, so the
                // returned task completes only after both the referral and the QR redemption have
                // been tried.
                await Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // The referral code saved by the redeem button, or by other code under
                        // SP507, is tried first; an empty or missing setting skips this step.
                        string refererCode = SqlDatabase.getSetting<string>(httpConnection.Gnr, SettingType.SP507);
                        if (!string.IsNullOrEmpty(refererCode))
                        {
                            //BONUSWELT PROMOTION:
                            var res = httpConnection.setBonusPromotion(refererCode, userAgent).Result;
                            // A null result or an empty response leaves SP507 in place, so the
                            // code is tried again on the next call.
                            if (res != null && !string.IsNullOrEmpty(res.response))
                            {
                                if (reloadPromotionView)
                                {
                                    // Resetting the cache makes the copy and share handlers reload
                                    // user data on their next tap.
                                    benutzerDaten = null;
                                }

                                if (reloadStatusBar)
                                {
                                    this.OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        Target = SwitchTarget.ReloadStatusBar,
                                    });
                                }

                                //PROMOTION EINLOESEN SUCCESSFUL ODER ERROR
                                SqlDatabase.setSetting<string>(httpConnection.Gnr, SettingType.SP507, null);

                                // The info sheet and the visibility change touch the UI, so they
                                // are posted to the main thread from this background task.
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (showMessage)
                                    {
                                        // The server's message is shown in upper case, and
                                        // res.success picks both the sheet's success flag and its
                                        // green or red status.
                                        ShowMessageInfoSheet(res.response.ToUpper(), res.success, res.success ? LoadBottomInfoSheetEventArgs.Status.Green : LoadBottomInfoSheetEventArgs.Status.Red);
                                    }
                                    if (res.success && senderView != null)
                                    {
                                        // Only the referral step hides the sender view, and only
                                        // on success, so a failed code leaves the form available
                                        // for another try.
                                        setIsVisible(senderView, false);
                                    }
                                });
                            }
                        }


                        //QR PROMOTION:
                        string qrCodeRedeemId = SqlDatabase.getSetting<string>(httpConnection.Gnr, SettingType.SP508);
                        // The QR setting must parse as a positive int: "42" redeems id 42, while
                        // "0", "abc" or a missing value fail the check and nothing is sent.
                        var IsValid = int.TryParse(qrCodeRedeemId, out int testInt);
                        if (IsValid && testInt > 0)
                        {
                            var res = httpConnection.setBonusQrPromotion(testInt, userAgent).Result;
                            if (res != null && !string.IsNullOrEmpty(res.response))
                            {
                                if (reloadPromotionView)
                                {
                                    benutzerDaten = null;
                                }

                                if (reloadStatusBar)
                                {
                                    this.OnSwitchContent(this, new LoadContentEventArgs()
                                    {
                                        Target = SwitchTarget.ReloadStatusBar,
                                    });
                                }

                                //PROMOTION EINLOESEN SUCCESSFUL ODER ERROR
                                SqlDatabase.setSetting<string>(httpConnection.Gnr, SettingType.SP508, null);

                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (showMessage)
                                    {
                                        ShowMessageInfoSheet(res.response.ToUpper(), res.success, res.success ? LoadBottomInfoSheetEventArgs.Status.Green : LoadBottomInfoSheetEventArgs.Status.Red);
                                    }
                                });
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //Fehled tun erstmal nix
                    }
                });
                // True only means the preconditions held and the attempt ran, not that anything
                // was redeemed.
                return true;
            }
            return false;
        }
    }
}
