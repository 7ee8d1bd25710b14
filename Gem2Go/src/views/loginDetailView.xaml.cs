/*
 * Builds bottom info sheets for this partial master-detail view: a blocked-user notice whose panel
 * starts a support mail action, and yes/no confirmations that log the user out or leave the bonus
 * program. Each sheet is a LoadBottomInfoSheetEventArgs that carries a message, icon, status
 * colour and a Content view, and handlers pass it to OnSwitchContent to show it. The yes handlers
 * run their server call on a background task with busyLoader on, update httpConnection and
 * SqlDatabase, then call OnGemeindeSwitch on the main thread with a green confirmation sheet.
 * TogglePromotionView collapses the referral section, or loads referral data from the server and
 * then expands it with the code, a QR image and optional code editing. LoadData starts
 * loadDetailData in the background.
 */
using Gem2Go.Contracts.Models;
using Gem2Go.Contracts.Views;
using zentero.data;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Plugin.NFC;
using ZXing.Net.Mobile.Forms;
using zentero.data.json;

namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        /// <summary>
        /// Returns a red sheet with the blocked-user message and a tappable support row. The
        /// autoHide argument goes straight into AutoHide, so the caller decides whether the sheet
        /// closes by itself.
        /// </summary>
        private LoadBottomInfoSheetEventArgs getUserBlockedBottomInfoSheet(bool autoHide)
        {
            // The message is upper-cased here, so the resource text itself can stay in normal
            // case.
            LoadBottomInfoSheetEventArgs returnValue = new LoadBottomInfoSheetEventArgs()
            {
                Meldung = AppResourceTexts.lblBonusBenutzerGesperrtMeldung.ToUpper(),
                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                AutoHide = autoHide,
                EStatus = LoadBottomInfoSheetEventArgs.Status.Red
            };
            var layout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // The white background comes from a theme binding rather than a fixed colour, so it
            // follows ThemeColor when the theme changes.
            layout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));

            #region Support Content
            // Two columns: the star column takes the support label and all free width, and the
            // auto column fits the chevron at the right edge. The padding uses the same content
            // and detail spacing values that LayoutSettings supplies elsewhere.
            Grid contentGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = GridLength.Auto}
                },
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto}//ContactSupportStackLayout
                },
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            TapGestureRecognizer tgrMail = new TapGestureRecognizer();
            // The lambda reads CommandParameter when the tap happens, not when it subscribes, so
            // setting the parameter on the next line still takes effect. The cast assumes the
            // parameter stays an ActionLoadEventArgs.
            tgrMail.Tapped += (s, e) => OnSwitchContent(this, (ActionLoadEventArgs)tgrMail.CommandParameter);
            // A Mail action with a ContactData that holds only the support e-mail address;
            // OnSwitchContent receives it as the sheet content request.
            tgrMail.CommandParameter = new ActionLoadEventArgs()
            {
                TypeOfAction = ActionType.Mail,
                ActionValue = new ContactData()
                {
                    EMail = "support@contact.example",
                }
            };

            TextLabel lblContactSupport = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            lblContactSupport.Text = AppResourceTexts.lblBonusSupportKontaktieren.ToUpper();
            lblContactSupport.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusActionRed"));
            // The label and the chevron are both taken out of the accessibility tree, so a screen
            // reader meets only mainPanel, which gets the same support text as its name further
            // down.
            AutomationProperties.SetIsInAccessibleTree(lblContactSupport, false);
            contentGrid.Children.Add(lblContactSupport, 0, 0);
            TextLabel fontArrow = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed);
            fontArrow.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
            fontArrow.Text = FontAwesome.FAChevronRight;
            fontArrow.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusActionRed"));
            AutomationProperties.SetIsInAccessibleTree(fontArrow, false);
            contentGrid.Children.Add(fontArrow, 1, 0);
            layout.Children.Add(contentGrid);
            #endregion Support Content

            // The panel wraps the whole layout and holds the tap recogniser, so a tap anywhere on
            // the row starts the mail action, not only a tap on the label.
            TorreviaPancake mainPanel = new TorreviaPancake()
            {
                VerticalOptions = LayoutOptions.Center,
                Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent },
                CornerRadius = (CornerRadius)(10 * LayoutSettings.reduzeFaktor),
                Padding = 0,
                Content = layout,
                HasShadow = false,
                IsClippedToBounds = true,
            };
            mainPanel.GestureRecognizers.Add(tgrMail);
            AutomationProperties.SetName(mainPanel, AppResourceTexts.lblBonusSupportKontaktieren);
            AutomationProperties.SetIsInAccessibleTree(mainPanel, true);
            returnValue.Content = mainPanel;
            return returnValue;
        }
        #region Logout
        /// <summary>
        /// Returns a red confirmation sheet with yes and no buttons. AutoHide is off, so the sheet
        /// stays until the user picks one of them.
        /// </summary>
        private LoadBottomInfoSheetEventArgs GetLogoutBottomInfoSheet()
        {
            LoadBottomInfoSheetEventArgs returnValue = new LoadBottomInfoSheetEventArgs()
            {
                Meldung = AppResourceTexts.lblHinweisLogoutConfirm.ToUpper(),
                FAMeldungIcon = FontAwesome.FAExclamationCircle, 
                AutoHide = false, 
                EStatus = LoadBottomInfoSheetEventArgs.Status.Red
            };
            var layout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // Two columns of 0.5 star each split the width evenly between the yes and the no
            // button.
            Grid contentGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto},
                }
            };
            BottomInfoSheetButton btnYes = new BottomInfoSheetButton(AppResourceTexts.lblJa, FontAwesome.FAChevronRight, "ColorBonusActionRed");
            btnYes.Tapped += (s, e) =>
            {
                // The work runs off the tapping thread, and the later UI switch goes through
                // BeginInvokeOnMainThread. StartNew gets an async lambda here, so its Task
                // finishes at the first await, not when logout completes.
                Task.Factory.StartNew(async () =>
                {
                    busyLoader.setLoading(true);
                    try
                    {
                        // The server logout comes first. If it throws, the local login record and
                        // the session fields are left unchanged and only the error sheet shows.
                        await httpConnection.setLogout();
                        // After a successful server logout, the code clears the stored login for
                        // the current Gnr and resets the in-memory session: no session id, user
                        // number int.MinValue, bonus status 3901 and no right to edit the bonus
                        // system.
                        SqlDatabase.userLoginDel(httpConnection.Gnr);
                        httpConnection.SessionId = null;
                        httpConnection.UserOnr = int.MinValue;
                        httpConnection.BonusStatusTypId = 3901;
                        httpConnection.IsValidToEditBonussystem = false;
                        Tools.ClearBonusNeighborsGemeinde(httpConnection.Gnr);
                        // Reloading with ReloadGemeinde rebuilds the view for the same Gnr from
                        // the cleared state, and the green sheet passed along confirms the logout
                        // with AutoHide on.
                        Device.BeginInvokeOnMainThread(() =>
                            OnGemeindeSwitch(httpConnection.Gnr, 
                                    FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                     true, new LoadBottomInfoSheetEventArgs()
                                     {
                                         Meldung = AppResourceTexts.lblLogoutConfirm.ToUpper(),
                                         FAMeldungIcon = FontAwesome.FACheckCircle, 
                                         AutoHide = true, 
                                         EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                                     }
                               ));
                    }
                    catch (Exception)
                    {
                        // On failure the busy loader is turned off here. On the success path the
                        // code here leaves it on and goes straight to the reload.
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData,
                            true, LoadBottomInfoSheetEventArgs.Status.Red);
                        busyLoader.setLoading(false);
                    }
                });
            };
            contentGrid.Children.Add(btnYes, 0, 0);
            BottomInfoSheetButton btnNo = new BottomInfoSheetButton(AppResourceTexts.lblNein, FontAwesome.FAChevronRight, "ColorBonusActionRed");
            // Passing an empty LoadBottomInfoSheetEventArgs to OnSwitchContent dismisses the
            // confirmation sheet without any server call.
            btnNo.Tapped += (s, e) => OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
            contentGrid.Children.Add(btnNo, 1, 0);
            layout.Children.Add(contentGrid);
            returnValue.Content = layout;
            return returnValue;
        }
        #endregion Logout
        #region Abmelden
        /// <summary>
        /// Same yes/no layout as the logout sheet, but the yes button calls setJoinBonusProgram to
        /// leave the bonus program and keeps the user logged in.
        /// </summary>
        private LoadBottomInfoSheetEventArgs GetCancelBonusWeltBottomInfoSheet()
        {
            LoadBottomInfoSheetEventArgs returnValue = new LoadBottomInfoSheetEventArgs()
            {
                Meldung = AppResourceTexts.lblBonusVerlassenHinweis.ToUpper(),
                FAMeldungIcon = FontAwesome.FAExclamationCircle,
                AutoHide = false,
                EStatus = LoadBottomInfoSheetEventArgs.Status.Red
            };
            var layout = new StackLayout()
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            Grid contentGrid = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                },
                RowDefinitions = {
                    new RowDefinition {Height = GridLength.Auto},
                }
            };
            BottomInfoSheetButton btnYes = new BottomInfoSheetButton(AppResourceTexts.lblJa, FontAwesome.FAChevronRight, "ColorBonusActionRed");
            btnYes.Tapped += (s, e) =>
            {
                Task.Factory.StartNew(async () =>
                {
                    busyLoader.setLoading(true);
                    try
                    {
                        // The call gets int.MinValue as its first argument and true as its last. A
                        // result of zero or more counts as success, and a negative result shows
                        // the error sheet.
                        int iRet = await httpConnection.setJoinBonusProgram(int.MinValue, userAgent, true);
                        if (iRet >= 0)
                        {
                            // Only the stored record for the current Gnr changes: its status
                            // becomes 3901, userLoginAdd writes it back, and httpConnection takes
                            // the same value, so the database and the session agree before the
                            // reload.
                            userLoging user = SqlDatabase.userLoginGet(httpConnection.Gnr);
                            if(user != null)
                            {
                                user.BonusStatusTypId = 3901;
                                SqlDatabase.userLoginAdd(user);
                                httpConnection.BonusStatusTypId = user.BonusStatusTypId;
                                // The reload goes through the main thread because OnGemeindeSwitch
                                // rebuilds UI. The green sheet then confirms that the user left
                                // the program.
                                Device.BeginInvokeOnMainThread(() =>
                                    OnGemeindeSwitch(httpConnection.Gnr,
                                            FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                             true, new LoadBottomInfoSheetEventArgs()
                                             {
                                                 Meldung = AppResourceTexts.lblBonusVerlassenConfirm.ToUpper(),
                                                 FAMeldungIcon = FontAwesome.FACheckCircle,
                                                 AutoHide = true,
                                                 EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                                             }
                                       ));
                            }
                        }
                        else
                        {
                            ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData,
                                true, LoadBottomInfoSheetEventArgs.Status.Red);
                            busyLoader.setLoading(false);
                        }
                    }
                    catch (Exception)
                    {
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData,
                            true, LoadBottomInfoSheetEventArgs.Status.Red);
                        busyLoader.setLoading(false);
                    }
                });
            };
            contentGrid.Children.Add(btnYes, 0, 0);
            BottomInfoSheetButton btnNo = new BottomInfoSheetButton(AppResourceTexts.lblNein, FontAwesome.FAChevronRight, "ColorBonusActionRed");
            btnNo.Tapped += (s, e) => OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
            contentGrid.Children.Add(btnNo, 1, 0);
            layout.Children.Add(contentGrid);
            returnValue.Content = layout;
            return returnValue;
        }
        #endregion Abmelden
        #region Referral
        /// <summary>
        /// Opens or closes the referral section. The visibility of slChangeUserDataContent decides
        /// the direction: if it is visible the section collapses at once, and if not, data is
        /// loaded before the section expands.
        /// </summary>
        void TogglePromotionView(Grid gReferral, Grid gMyReferalCodeMain, TextLabel lblReferralIntro,
            TextLabel lblYourCode, ZXingBarcodeImageView qrCode, StackLayout slChangeUserDataContent,
            Grid gridHeader, TextLabel lblHeader, FontAwesomeIconTextLabel imgFont,
            FontAwesomeIconTextLabel imgFontExpander, TorreviaPancake frameExpander)
        {
            if(slChangeUserDataContent.IsVisible)
            {
                // Collapsing switches the chevron to down, resets the header colours to the detail
                // text and odd-row background, hides the content and both referral grids, and
                // names the header for screen readers as something to open.
                imgFontExpander.Text = FontAwesome.FAChevronDown;
                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
                frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
                slChangeUserDataContent.IsVisible = false;
                setIsVisible(gMyReferalCodeMain, false);
                setIsVisible(gReferral, false);
                AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclicktoopen);
            }
            else
            {
                // Expanding runs on the main thread so the async load can update controls directly
                // after each await.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    LoadBottomInfoSheetEventArgs biWebViewInfo = new LoadBottomInfoSheetEventArgs()
                    {
                        Meldung = AppResourceTexts.dlgLoad,
                        FAMeldungIcon = FontAwesome.FAExclamationCircle,
                        AutoHide = false,
                        EStatus = LoadBottomInfoSheetEventArgs.Status.Blue
                    };
                    // A blue loading sheet with AutoHide off shows while the referral request is
                    // pending.
                    OnSwitchContent(this, biWebViewInfo);
                    zentero.data.json.jsonReferral jsonBonusReferral;
                    try
                    {
                        // The first load passes an empty string, whereas the confirm handler
                        // further down passes the edited code.
                        jsonBonusReferral = await httpConnection.GetReferralData("");
                    }
                    catch (Exception ex)
                    {
                        // If the request throws, the exception text goes after the error message,
                        // both referral grids stay hidden, and the method returns before the
                        // section expands.
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData + " " + ex.Message, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        gMyReferalCodeMain.IsVisible = false;
                        gReferral.IsVisible = false;
                        return;
                    }
                    // Three outcomes: no Error and a result means success, a null result goes to
                    // the inner else, and a set Error goes to the outer else. In each of them the
                    // section still expands further down.
                    if (jsonBonusReferral?.Error == null)
                    {
                        if (jsonBonusReferral != null)
                        {
                            // the sections the closing hides show again
                            setIsVisible(gMyReferalCodeMain, true);
                            setIsVisible(gReferral, true);
                            lblReferralIntro.Text = jsonBonusReferral.Text.ReferralProgramIntro;
                            lblYourCode.Text = jsonBonusReferral.UserReferralData.ReferralCode;
                            // The QR value is the ProgramDownloadReferralCode resource with its
                            // PH1 placeholder replaced by the user's code, so the image encodes
                            // the full text and not only the code.
                            qrCode.BarcodeValue = 
                                AppResourceTexts.ProgramDownloadReferralCode.Replace("PH1", jsonBonusReferral.UserReferralData.ReferralCode);
                            qrCode.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
                            // Width and height are set to the same value, so the image is square;
                            // for example, a reduzeFaktor of 1.5 gives 75 by 75.
                            qrCode.BarcodeOptions.Width = qrCode.BarcodeOptions.Height = (int)(50.0d * LayoutSettings.reduzeFaktor);
                            qrCode.BarcodeOptions.PureBarcode = true;
                            // Only when the server marks the code as editable is an EditableText
                            // built. It is not placed in the grid yet; its toggle button swaps it
                            // in for the QR image and label.
                            if(jsonBonusReferral.UserReferralData.ReferralCodeIsEditable)
                            {
                                EditableText editableText = new EditableText();
                                // The font size comes from an EditableText already in gReferral if
                                // there is one, otherwise the new control keeps its own default.
                                editableText.FontSize = gReferral.Children.OfType<EditableText>().FirstOrDefault()?.FontSize ?? editableText.FontSize;
                                editableText.Text = lblYourCode.Text;
                                editableText.BtnToggleVisibility.Tapped += (s, e) =>
                                {
                                    // The toggle looks at qrCode.IsVisible: when the QR is
                                    // showing, the label and QR are replaced by the editor
                                    // spanning both rows and columns. Otherwise the edited text
                                    // goes back to the label, and QR and label return side by side
                                    // over two rows.
                                    if (qrCode.IsVisible)
                                    {
                                        editableText.Text = lblYourCode.Text;
                                        gReferral.Children.Remove(qrCode);
                                        gReferral.Children.Remove(lblYourCode);
                                        Grid.SetRowSpan(editableText, 2);
                                        Grid.SetColumnSpan(editableText, 2);
                                        gReferral.Children.Add(editableText, 0, 0);
                                        UpdateEntryFont();
                                    }
                                    else
                                    {
                                        lblYourCode.Text = editableText.Text;
                                        gReferral.Children.Remove(editableText);
                                        Grid.SetRowSpan(qrCode, 2);
                                        Grid.SetRowSpan(lblYourCode, 2);
                                        gReferral.Children.Add(qrCode, 0, 0);
                                        Grid.SetColumnSpan(lblYourCode, 1);
                                        gReferral.Children.Add(lblYourCode, 1, 0);
                                        // A focus event is made up for gReferral so that
                                        // OnEntryFocused scrolls the grid into view after the
                                        // layout change.
                                        OnEntryFocused(null, new FocusEventArgs(gReferral, true));
                                        UpdateEntryFont();
                                    }
                                };
                                // Confirming sends the edited code to the server and rebuilds
                                // intro text and QR value from the reply, so the shown code is
                                // whatever the server returns, which may differ from what was
                                // typed.
                                editableText.Confirmed += async (s, e) =>
                                {
                                    // When the event value equals the current text, the handler
                                    // returns at once and sends no request.
                                    if (e.Value == editableText.Text)
                                        return;
                                    busyLoader.setLoading(true);
                                    try
                                    {
                                        jsonBonusReferral = await httpConnection.GetReferralData(editableText.Text);
                                        lblReferralIntro.Text = jsonBonusReferral.Text.ReferralProgramIntro;
                                        qrCode.BarcodeValue = 
                                            AppResourceTexts.ProgramDownloadReferralCode.Replace("PH1", jsonBonusReferral.UserReferralData.ReferralCode);
                                        // The returned code is shown in a red sheet, and the
                                        // editor text is then set to it, so the user sees the code
                                        // that was actually stored.
                                        ShowMessageInfoSheet(jsonBonusReferral.UserReferralData.ReferralCode,
                                            true, LoadBottomInfoSheetEventArgs.Status.Red);
                                        editableText.Text = jsonBonusReferral.UserReferralData.ReferralCode;
                                        // The toggle button icon is set to the QR symbol, which
                                        // marks that the next tap leads back to the QR view.
                                        editableText.BtnToggleVisibility.Text = FontAwesome.FAQrcode;
                                        busyLoader.setLoading(false);
                                        gReferral.IsVisible = true;
                                        OnEntryFocused(null, new FocusEventArgs(gReferral, true));
                                        UpdateEntryFont();
                                    }
                                    catch (Exception ex)
                                    {
                                        // On failure only the message appears and the loader
                                        // stops. The editor keeps the typed text, and
                                        // jsonBonusReferral keeps its earlier value.
                                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData + " " + ex.Message, true, LoadBottomInfoSheetEventArgs.Status.Red);
                                        busyLoader.setLoading(false);
                                    }
                                };
                            }
                            // With at least one entry in ReferralList, the editor and the first QR
                            // image are removed from gReferral and a new QR image is added that
                            // encodes the bare referral code instead of the download text.
                            if(jsonBonusReferral.ReferralList.Count > 0)
                            {
                                ZXingBarcodeImageView qrCodeReferral = new ZXingBarcodeImageView();
                                qrCodeReferral.BarcodeValue = jsonBonusReferral.UserReferralData.ReferralCode;
                                qrCodeReferral.BarcodeFormat = ZXing.BarcodeFormat.QR_CODE;
                                qrCodeReferral.BarcodeOptions.Width = qrCodeReferral.BarcodeOptions.Height = (int)(50.0d * LayoutSettings.reduzeFaktor);
                                qrCodeReferral.BarcodeOptions.PureBarcode = true;
                                // FirstOrDefault returns null when no such child exists, and that
                                // null is then passed to Remove.
                                gReferral.Children.Remove(gReferral.Children.FirstOrDefault(x => x is EditableText));
                                gReferral.Children.Remove(gReferral.Children.FirstOrDefault(x => x is ZXingBarcodeImageView));
                                Grid.SetRowSpan(qrCodeReferral, 2);
                                Grid.SetRowSpan(lblYourCode, 2);
                                gReferral.Children.Add(qrCodeReferral, 0, 0);
                                Grid.SetColumnSpan(lblYourCode, 1);
                                UpdateEntryFont();
                            }
                        }
                        else
                        {
                            // A null result with no exception hides both referral grids, shows the
                            // error message and switches the sheet to a red status.
                            gMyReferalCodeMain.IsVisible = false;
                            gReferral.IsVisible = false;
                            ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData,
                                true, LoadBottomInfoSheetEventArgs.Status.Red);
                            OnSwitchContent(this, new LoadBottomInfoSheetEventArgs() { EStatus = LoadBottomInfoSheetEventArgs.Status.Red });
                        }
                    }
                    else
                    {
                        // Here the result exists but has an Error, and its text is appended to the
                        // message. The referral grids keep their current visibility.
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData + " " + jsonBonusReferral.Error,
                            true, LoadBottomInfoSheetEventArgs.Status.Red);
                        OnSwitchContent(this, new LoadBottomInfoSheetEventArgs() { EStatus = LoadBottomInfoSheetEventArgs.Status.Red });
                    }
                    // Expanding mirrors the collapse branch: chevron up, white header text on the
                    // header background colour, and a screen-reader name that offers closing.
                    slChangeUserDataContent.IsVisible = true;
                    imgFontExpander.Text = FontAwesome.FAChevronUp;
                    lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                    imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                    imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("White"));
                    gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailHeaderBackground"));
                    frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailHeaderBackground"));
                    AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclickclose);
                    // the loading sheet opened above (AutoHide off) closes once the code is shown
                    OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
                });
            }
        }

        /// <summary>
        /// The code entries of the referral view take the size of the code label they stand for.
        /// </summary>
        void UpdateEntryFont()
        {
            double size = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold).CustomFontSize;
            foreach (EditableText editableText in this.Descendants().OfType<EditableText>())
            {
                editableText.FontSize = size;
            }
        }

        /// <summary>
        /// Scrolls the page so that the focused element shows.
        /// </summary>
        void OnEntryFocused(object sender, FocusEventArgs e)
        {
            // Only a gained focus scrolls. ScrollToAsync is not awaited, so the caller goes on
            // while the animated scroll runs.
            if (e.IsFocused)
            {
                scrollView.ScrollToAsync(e.VisualElement, ScrollToPosition.MakeVisible, true);
            }
        }
        #endregion Referral
        public void StopTasks()
        { }
        /// <summary>
        /// The call returns at once. Apart from the connection, the arguments are not passed on;
        /// loadDetailData runs on a pool thread with a new DetailLoadingData.
        /// </summary>
        public void LoadData(Gem2GoHttpConnection instanceHttpConnection, gemeindeKonfig instanceConfig, List<menuItem> instanceMenuItems, List<menuItem> newItems, bool v)
        {
            Task.Factory.StartNew(() => loadDetailData(instanceHttpConnection, new DetailLoadingData()));
        }

        public void BuildMostUsed(List<menuItem> newItems)
        {
        }

        public void OnMenuItemClicked(MenuItemClickedEventArgs menuItemClickedEventArgs)
        {
        }
    }
}
