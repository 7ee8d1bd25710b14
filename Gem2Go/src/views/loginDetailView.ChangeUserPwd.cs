/*
 * Builds and drives a collapsible section where a logged-in user changes their user name and
 * password. GetChangeUserPwdView creates the header, the three input fields, a remember switch and
 * a save button, stores them in the instance fields below, and wires the header tap to hl_Tapped
 * and the button to saveChanges. hl_Tapped opens the section only when a stored login exists for
 * httpConnection.Gnr, prefilling the user name, and otherwise closes it. saveChanges validates the
 * inputs and sends the update, then acts on the status code. On success it refreshes the stored
 * session and saved credentials and reloads the community. The expander fields are shared, so the
 * header tap first points them back at this section's own controls.
 */
using System;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.sql;
using static zentero.data.sql.itemBase;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts.Views;
using MvvmHelpers;
using Plugin.NFC;
using SkiaSharp.Views.Forms;
using System.Net.Http;
using XF.Material.Forms.UI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode.Internal;

namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {


        #region password change controls

        // the user name, password and remember switch the change section edits (the login form has its own)
        TorreviaMaterialTextField entryNewUserName;
        TorreviaMaterialTextField entryNewPasswort;
        TorreviaMaterialTextField entryNewPasswortBestaetigen;
        /// <summary>
        /// This section's own remember switch; its state, not the login form's, decides in
        /// saveChanges whether the new credentials are saved in secure storage.
        /// </summary>
        PushSwitch rememberNewDataCheckbox;
        /// <summary>
        /// gUserData holds the fields, switch and save button. slChangeUserDataContent wraps it,
        /// and its IsVisible is what hl_Tapped tests to choose between opening and closing.
        /// </summary>
        Grid gUserData;
        StackLayout slChangeUserDataContent;
        /// <summary>
        /// Header parts whose colours hl_Tapped rebinds. Closed uses the detail text colour on the
        /// odd background; open uses the action bar text on the action bar colour, or on the
        /// bonus-world main colour.
        /// </summary>
        Grid gridHeader;
        TextLabel lblHeader;
        FontAwesomeIconTextLabel imgFont;
        FontAwesomeIconTextLabel imgFontExpander;
        /// <summary>
        /// Rounded frame around the whole section; its border colour is always rebound together
        /// with the header background.
        /// </summary>
        TorreviaPancake frameExpander;

        #endregion password change controls

        #region <<<< toggle >>>> opens or closes the frame with user data

        /// <summary>
        /// expands und closes user data frame
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        void hl_Tapped(object s, EventArgs e)
        {
            // Closing hides both slChangeUserDataContent and gUserData, restores the closed
            // colours and chevron, and puts back the accessibility name ending in sprclicktoopen.
            if (slChangeUserDataContent.IsVisible)
            {
                imgFontExpander.Text = FontAwesome.FAChevronDown;

                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorDetailText)));
                imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorDetailText)));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorDetailText)));
                gridHeader.SetBinding(Frame.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorBackgroundOdd)));
                frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty,
                    ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorBackgroundOdd)));

                slChangeUserDataContent.IsVisible = false;
                setIsVisible(gUserData, false);

                AutomationProperties.SetName(gridHeader, $"{lblHeader.Text} {AppResourceTexts.sprclicktoopen}");
            }
            else
            {
                // Opening runs in a task started with StartNew, so the database lookup happens
                // there. Every control change is posted back through
                // Device.BeginInvokeOnMainThread.
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        busyLoader.setLoading(true);
                        // Without a stored login for this Gnr, the section stays closed. Only the
                        // field backgrounds are reset and the loader is turned off.
                        userLoging user = SqlDatabase.userLoginGet(httpConnection.Gnr);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // remove red warning on all input fields
                            entryNewUserName.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd), null);
                            entryNewPasswort.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd), null);
                            entryNewPasswortBestaetigen.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd), null);

                            if (user != null)
                            {
                                imgFontExpander.Text = FontAwesome.FAChevronUp;

                                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                                imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));

                                // In the bonus world, the open header and border use
                                // ColorBonusWeltMainColor instead of ColorActionBar.
                                if (Tools.IsBonusWorld)
                                {
                                    gridHeader.SetBinding(Frame.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorBonusWeltMainColor)));
                                    frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty,
                                        ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorBonusWeltMainColor)));
                                }
                                else
                                {
                                    gridHeader.SetBinding(Frame.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBar)));
                                    frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, 
                                        ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBar)));
                                }
                                
                                setIsVisible(gUserData, true);

                                // The name is the header text followed by lblClickToClose, which
                                // is formatted with that same text.
                                AutomationProperties.SetName(gridHeader, $"{lblHeader.Text} {string.Format(AppResourceTexts.lblClickToClose, lblHeader.Text)}");

                                // Only the user name is prefilled from the stored login; the
                                // password fields keep their current content.
                                entryNewUserName.Text = user.UserName;

                                slChangeUserDataContent.IsVisible = true;
                            }
                            busyLoader.setLoading(false);

                        });
                    }
                    catch (Exception)
                    {
                        // An exception thrown in the task body only turns the loader off. The task
                        // from StartNew is not awaited, so nothing else sees the failure.
                        busyLoader.setLoading(false);
                    }
                });
            }
        }

        #endregion <<<< toggle >>>>

        #region >>>> password chage <<<<

        /// <summary>
        /// save changings to user data
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        async void saveChanges(object s, EventArgs e)
        {
            string s_ButtonText = "";

            bool error = false;

            // Errors are combined with |=, so all three pattern checks run even after one of them
            // fails.
            error |= entryNewUserName.isInputInvalid("\\w+", out string validationText);
            error |= entryNewPasswort.isInputInvalid("\\w+", out string message);
            error |= entryNewPasswortBestaetigen.isInputInvalid("\\w+", out string messageConfirm);

            // Runs only when the pattern checks passed. The password field's out value must be
            // non-null and at least 4 characters long. For example, "abc" has length 3, so the
            // too-short sheet appears, error is set, and the mismatch check below is skipped.
            if (!error && (message == null || message.Length < 4))
            {
                entryNewPasswort.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                entryNewPasswortBestaetigen.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                ShowMessageInfoSheet(AppResourceTexts.frmPasswordToShort, true, LoadBottomInfoSheetEventArgs.Status.Red);

                error = true;
            }
            // The out value must also equal the confirmation's out value. For example, "abcd"
            // against "abce" marks both fields red and shows the mismatch sheet.
            if (!error && (message == null || message != messageConfirm))
            {
                entryNewPasswort.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                entryNewPasswortBestaetigen.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                ShowMessageInfoSheet(AppResourceTexts.frmPasswordDifferent, true, LoadBottomInfoSheetEventArgs.Status.Red);
                error = true;
            }
            // check if message is present and show on screen
            if (!string.IsNullOrEmpty(s_ButtonText))
            {
                ShowMessageInfoSheet(s_ButtonText, true, LoadBottomInfoSheetEventArgs.Status.Red);
            }
            if (error)
            {
                return;
            }
            try
            {
                busyLoader.setLoading(true);

                // isUserNameChanged is true only when a stored login exists and the trimmed entry
                // differs from its UserName. Without a stored login it stays false.
                userLoging userForUpdate = SqlDatabase.userLoginGet(httpConnection.Gnr);
                bool isUserNameChanged = false;

                if (userForUpdate != null)
                    isUserNameChanged = (entryNewUserName.Text ?? "").Trim() != userForUpdate.UserName;

                var response = await httpConnection.updateUserPwd((entryNewUserName.Text ?? "").Trim(),
                                                                  (entryNewPasswort.Text ?? "").Trim(),
                                                                  isUserNameChanged);

                // A null response shows the generic change error; nothing local is modified.
                if (response == null)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet(AppResourceTexts.lblPasswordChangeError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }
                // Status codes from the first entry: -1 shows errUserExists, -2 clears the
                // password fields and shows the success-with-hint sheet without touching the
                // session, -3 shows the change error, and -4 shows the server's own response text.
                // Any other value continues as success.
                if (response[0].status == -1)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet(AppResourceTexts.errUserExists, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }
                else if (response[0].status == -2)
                {
                    busyLoader.setLoading(false);
                    entryNewPasswort.Text = "";
                    entryNewPasswortBestaetigen.Text = "";

                    ShowMessageInfoSheet(AppResourceTexts.lblPasswordChangeSuccessWithHint, true, LoadBottomInfoSheetEventArgs.Status.Green);
                    return;
                }
                else if (response[0].status == -3)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet(AppResourceTexts.lblPasswordChangeError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }
                else if (response[0].status == -4)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet(response[0].response, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }

                try
                {
                    // Reached only on the success path. This block updates the remember setting
                    // and the saved credentials under the same keys as the login handler, and
                    // swallows any failure.
                    SqlDatabase.setSetting(httpConnection.Gnr, userSetting.SettingType.RememberUserData, rememberNewDataCheckbox?.IsSwitchOn == itemBase.SwitchStatus.On);

                    if (rememberNewDataCheckbox?.IsSwitchOn == itemBase.SwitchStatus.On)
                    {
                        await SecureStorage.SetAsync($"Gem2GoUsername{httpConnection.Gnr}", entryNewUserName.Text.Trim());
                        await SecureStorage.SetAsync($"Gem2GoPWD{httpConnection.Gnr}", entryNewPasswort.Text.Trim());
                    }
                    else
                    {
                        SecureStorage.Remove($"Gem2GoUsername{httpConnection.Gnr}");
                        SecureStorage.Remove($"Gem2GoPWD{httpConnection.Gnr}");
                    }
                }
                catch(Exception) { }

                // Without a stored login, the local session and label stay unchanged, but the
                // success sheet and the reload still run.
                if (userForUpdate != null)
                {
                    // The response text becomes the new session id, stored both in the local login
                    // and on httpConnection.
                    userForUpdate.SessionId = response[0].response;  // set new sesionID after password update!
                    userForUpdate.UserName = (entryNewUserName.Text ?? "").Trim(); // update username
                    if (lblLoggedInUser != null)
                        lblLoggedInUser.Text = AppResourceTexts.frmLoggedIn + " " + (entryNewUserName.Text ?? "").Trim();
                    userForUpdate.LastLoggedIn = DateTime.Now;
                    SqlDatabase.userLoginAdd(userForUpdate);

                    httpConnection.SessionId = userForUpdate.SessionId;

                    entryNewPasswort.Text = "";
                    entryNewPasswortBestaetigen.Text = "";
                }

                busyLoader.setLoading(false);
                ShowMessageInfoSheet(AppResourceTexts.lblPasswordChangeSuccess, true, LoadBottomInfoSheetEventArgs.Status.Green);
                // Reloads with false and no message, like the plain successful login.
                OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, false, null);
            }
            catch (Exception)
            {
                // Exceptions only clear the loader; no error sheet is shown.
                busyLoader.setLoading(false);
            }
        }

        #endregion >>>> password chage <<<<

        /// <summary>
        /// Creates every control field used by hl_Tapped and saveChanges, so it must run before
        /// either handler can fire. Returns the container hidden, with the content collapsed and
        /// the closed colours and chevron applied.
        /// </summary>
        private StackLayout GetChangeUserPwdView()
        {

            StackLayout slChangeUserDataContainer = new StackLayout()
            {
                Spacing = 0,
            };


            setIsVisible(slChangeUserDataContainer, false);

            #region UserData

            // Single-column grid with one Auto row per child: user name in row 0, password in 1,
            // confirmation in 2, the remember row in 3 and the save button in 4.
            gUserData = new Xamarin.Forms.Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() {Width=GridLength.Star}
                },
                ColumnSpacing = 10
            };




            this.entryNewUserName = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.frmUserName,
            };

            this.entryNewPasswort = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.frmPassword,
                InputType = MaterialTextFieldInputType.Password,
            };

            this.entryNewPasswortBestaetigen = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.btnConfirmPassword,
                InputType = MaterialTextFieldInputType.Password,
            };


            var usernametab = this.entryNewUserName.GetFormInput();
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(usernametab, 0, 0);

            var passwordtab = this.entryNewPasswort.GetFormInput();

            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(passwordtab, 0, 1);

            var passwordcheck = this.entryNewPasswortBestaetigen.GetFormInput();


            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(passwordcheck, 0, 2);

            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            Grid slSave = new Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() {Width=GridLength.Auto},
                    new ColumnDefinition() {Width=GridLength.Star},
                },
                ColumnSpacing = 10
            };

            #region RememberCheckbox

            // The initial switch state comes from rememberUserData.
            this.rememberNewDataCheckbox = new PushSwitch(AppResourceTexts.frmSaveLoginData, null, false)
            {
                IsSwitchOn = this.rememberUserData ? SwitchStatus.On : SwitchStatus.Off,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };


            TextLabel lbl_savedata = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null);

            lbl_savedata.Text = AppResourceTexts.frmSaveLoginData;
            lbl_savedata.HorizontalTextAlignment = TextAlignment.Start;
            lbl_savedata.VerticalTextAlignment = TextAlignment.Center;

            slSave.Children.Add(this.rememberNewDataCheckbox, 0, 0);
            slSave.Children.Add(lbl_savedata, 1, 0);

            #endregion RememberCheckbox
            gUserData.Children.Add(slSave, 0, 3);



            TorreviaButton btnPwdChange = new TorreviaButton(AppResourceTexts.lblSpeichern);

            btnPwdChange.Clicked += this.saveChanges;



            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(btnPwdChange, 0, 4);

            // gUserData and slChangeUserDataContent both start hidden, matching the closed
            // chevron, so the first header tap takes the opening branch of hl_Tapped.
            setIsVisible(gUserData, false);


            StackLayout slHeader = new StackLayout();

            slChangeUserDataContent = new StackLayout()
            {
                Spacing = 0,
                IsVisible = false
            };


            // The title column takes the remaining width, and the key icon and chevron are sized
            // to content. Right padding is half the content spacing, and the key icon adds another
            // half on its right.
            gridHeader = new Grid()
            {
                ColumnSpacing = 0,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 10, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() { Width =GridLength.Star },
                    new ColumnDefinition() { Width =GridLength.Auto },
                    new ColumnDefinition() { Width =GridLength.Auto }
                }
            };
            lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold, null);

            lblHeader.Text = AppResourceTexts.lblChangePassword;
            lblHeader.HorizontalTextAlignment = TextAlignment.Start;
            lblHeader.VerticalTextAlignment = TextAlignment.Center;

            gridHeader.Children.Add(lblHeader, 0, 0);
            // The title and icons are hidden from accessibility, so the header grid alone is
            // announced, with the title plus sprclicktoopen as its name.
            AutomationProperties.SetIsInAccessibleTree(lblHeader, false);

            imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction, null);

            imgFont.Text = FontAwesome.FAKey;

            imgFont.VerticalTextAlignment = TextAlignment.Center;

            // Both icons take the title's font size so the header row stays even.
            imgFont.CustomFontSize = lblHeader.CustomFontSize;

            imgFont.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);

            gridHeader.Children.Add(imgFont, 1, 0);
            AutomationProperties.SetIsInAccessibleTree(imgFont, false);

            imgFontExpander = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction, null);

            imgFontExpander.Text = FontAwesome.FAChevronDown;

            imgFontExpander.VerticalTextAlignment = TextAlignment.Center;

            imgFontExpander.CustomFontSize = lblHeader.CustomFontSize;

            gridHeader.Children.Add(imgFontExpander, 2, 0);
            AutomationProperties.SetIsInAccessibleTree(imgFontExpander, false);

            AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclicktoopen);
            AutomationProperties.SetIsInAccessibleTree(gridHeader, true);

            imgFontExpander.Text = FontAwesome.FAChevronDown;


            // These are the closed-state colours; hl_Tapped rebinds the same ThemeColor keys when
            // it closes the section.
            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

            frameExpander = new TorreviaPancake();

            TapGestureRecognizer tabHeaderSchuelerListe = new TapGestureRecognizer();

            // hl_Tapped works on the expander fields; the contact data section points them at its own
            // controls when it opens, so this header points them back first
            var ownExpander = (gUserData, slChangeUserDataContent, gridHeader, lblHeader, imgFont, imgFontExpander, frameExpander);
            // The tuple holds references to this section's controls, so frameExpander's border and
            // content, set later, still apply. Each tap restores the seven shared fields from the
            // tuple before hl_Tapped runs.
            tabHeaderSchuelerListe.Tapped += (s, e) => { (gUserData, slChangeUserDataContent, gridHeader, lblHeader, imgFont, imgFontExpander, frameExpander) = ownExpander; hl_Tapped(s, e); };
            // The content panel holds gUserData, and hl_Tapped shows and hides both together.
            slChangeUserDataContent.Children.Add(gUserData);

            gridHeader.GestureRecognizers.Add(tabHeaderSchuelerListe);

            Grid gExpanderContainer = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            AutomationProperties.SetIsInAccessibleTree(slHeader, false);

            slHeader.Children.Add(gridHeader);
            slHeader.Children.Add(slChangeUserDataContent);

            gExpanderContainer.Children.Add(slHeader);
            AutomationProperties.SetIsInAccessibleTree(gExpanderContainer, false);

            // The border must exist before the binding on the next line and before hl_Tapped
            // rebinds its colour.
            frameExpander.Border = new TorreviaBorder
            {
                Thickness = 4,
            };
            frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

            // The radius scales with LayoutSettings.reduzeFaktor: 10 at a factor of 1, 5 at 0.5.
            frameExpander.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
            frameExpander.Padding = 0;
            frameExpander.Content = gExpanderContainer;
            frameExpander.HasShadow = false;
            frameExpander.IsClippedToBounds = false;
            AutomationProperties.SetIsInAccessibleTree(frameExpander, false);

            slChangeUserDataContent.Padding = 8;
            slChangeUserDataContainer.Padding = 2;
            slChangeUserDataContainer.Children.Add(frameExpander);

            #endregion UserData

            // Only the outer container is returned; the inner controls stay reachable through the
            // instance fields.
            return slChangeUserDataContainer;
        }
    }
}
