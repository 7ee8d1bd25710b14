using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.XForms.ComboBox;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = Xamarin.Forms.Color;
using Gem2Go.Contracts.Views;

namespace Gem2Go.views
{
    /// <summary>
    /// Login Benutzerdetails
    /// </summary>
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        #region Controls

        #region <<<< toggle >>>> opens or closes the frame with user data

        /// <summary>
        /// expands und closes user data frame
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        void hl_Tapped(object s, EventArgs e)
        {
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
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        busyLoader.setLoading(true);
                        userLoging user = SqlDatabase.userLoginGet(httpConnection.Gnr);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // remove red warning on all input fields
                            entryUserName.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd), null);
                            entryPasswort.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd), null);
                            entryPasswortBestaetigen.SetInputBackgroundColor(nameof(ThemeColor.ColorBackgroundOdd), null);

                            if (user != null)
                            {
                                imgFontExpander.Text = FontAwesome.FAChevronUp;

                                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                                imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));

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

                                AutomationProperties.SetName(gridHeader, $"{lblHeader.Text} {string.Format(AppResourceTexts.lblClickToClose, lblHeader.Text)}");

                                entryUserName.Text = user.UserName;

                                slChangeUserDataContent.IsVisible = true;
                            }
                            busyLoader.setLoading(false);

                        });
                    }
                    catch (Exception)
                    {
                        busyLoader.setLoading(false);
                    }
                });
            }
        }

        #endregion <<<< toggle >>>>

        #region >>>> referal Card <<<<

        private async Task loadReferallData()
        {
            try
            {
                busyLoader.setLoading(true);

                if (benutzerDaten == null)
                    benutzerDaten = httpConnection.getDataList<jsonBenutzer>("getbenutzer", null).Result;

                Device.BeginInvokeOnMainThread(() => {

                    if (benutzerDaten != null && benutzerDaten.Any())
                    {
                        #region Expanded Layout

                        imgFontExpander.Text = FontAwesome.FAChevronUp;

                        lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                        imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));
                        imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.ColorActionBarText)));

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

                        string intro = AppResourceTexts.lblBonusWirbDeineFreunde;

                        if (benutzerDaten[0].werberpunkte > 0)
                            intro += $"\r\n{string.Format(AppResourceTexts.lblBonusHinweisFreundWerben, ((int)benutzerDaten[0].werberpunkte) + " " + ((int)benutzerDaten[0].werberpunkte == 1 ? AppResourceTexts.lblPunkt : AppResourceTexts.lblPunkte))}";

                        if (benutzerDaten[0].geworbenpunkte > 0)
                            intro += $"\r\n{string.Format(AppResourceTexts.lblBonusHinweisDeinFreund, ((int)benutzerDaten[0].geworbenpunkte) + " " + ((int)benutzerDaten[0].geworbenpunkte == 1 ? AppResourceTexts.lblPunkt : AppResourceTexts.lblPunkte))}";

                        intro += "\r\n" + AppResourceTexts.lblBonusDeinEinladungsCode;

                        lblReferralIntro.Text = intro;
                        lblYourCode.Text = benutzerDaten[0].promotionid;
                        qrCode.BarcodeValue = Tools.instanceRootDomain + "app/bonusweltaffiliate/" + httpConnection.UserOnr + "/" + httpConnection.Gnr + "/" + httpConnection.SprachId;
                        setIsVisible(gMyReferalCodeMain, benutzerDaten[0].geworbenpunkte > 0 || benutzerDaten[0].werberpunkte > 0);
                        setIsVisible(gReferral,!benutzerDaten[0].promoted && (benutzerDaten[0].geworbenpunkte > 0 || benutzerDaten[0].werberpunkte > 0));
                        AutomationProperties.SetName(gridHeader, $"{lblHeader.Text} {string.Format(AppResourceTexts.lblClickToClose, lblHeader.Text)}");

                        slChangeUserDataContent.IsVisible = true;

                        #endregion Expanded Layout
                    }

                    busyLoader.setLoading(false);
                });
            }
            catch (Exception)
            {
                busyLoader.setLoading(false);
            }
        }

        #endregion >>>> referal Card <<<<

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

            error |= entryUserName.isInputInvalid("\\w+", out string validationText);
            error |= entryPasswort.isInputInvalid("\\w+", out string message);
            error |= entryPasswortBestaetigen.isInputInvalid("\\w+", out string messageConfirm);

            if (!error && (message == null || message.Length < 4))
            {
                entryPasswort.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                entryPasswortBestaetigen.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                ShowMessageInfoSheet(AppResourceTexts.frmPasswordToShort, true, LoadBottomInfoSheetEventArgs.Status.Red);

                error = true;
            }
            if (!error && (message == null || message != messageConfirm))
            {
                entryPasswort.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
                entryPasswortBestaetigen.SetInputBackgroundColor(nameof(ThemeColor.ColorRed), "White");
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

                userLoging userForUpdate = SqlDatabase.userLoginGet(httpConnection.Gnr);
                bool isUserNameChanged = false;

                if (userForUpdate != null)
                    isUserNameChanged = (entryUserName.Text ?? "").Trim() != userForUpdate.UserName;

                var response = await httpConnection.updateUserPwd((entryUserName.Text ?? "").Trim(),
                                                                  (entryPasswort.Text ?? "").Trim(),
                                                                  isUserNameChanged);

                if (response == null)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet(AppResourceTexts.lblPasswordChangeError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }
                if (response[0].status == -1)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet(AppResourceTexts.errUserExists, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    return;
                }
                else if (response[0].status == -2)
                {
                    busyLoader.setLoading(false);
                    entryPasswort.Text = "";
                    entryPasswortBestaetigen.Text = "";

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
                    SqlDatabase.setSetting(httpConnection.Gnr, userSetting.SettingType.RememberUserData, rememberDataCheckbox?.IsSwitchOn == itemBase.SwitchStatus.On);

                    if (rememberDataCheckbox?.IsSwitchOn == itemBase.SwitchStatus.On)
                    {
                        await SecureStorage.SetAsync($"Gem2GoUsername{httpConnection.Gnr}", entryUserName.Text.Trim());
                        await SecureStorage.SetAsync($"Gem2GoPWD{httpConnection.Gnr}", entryPasswort.Text.Trim());
                    }
                    else
                    {
                        SecureStorage.Remove($"Gem2GoUsername{httpConnection.Gnr}");
                        SecureStorage.Remove($"Gem2GoPWD{httpConnection.Gnr}");
                    }
                }
                catch(Exception) { }

                if (userForUpdate != null)
                {
                    userForUpdate.SessionId = response[0].response;  // set new sesionID after password update!
                    userForUpdate.UserName = (entryUserName.Text ?? "").Trim(); // update username
                    if (lblLoggedInUser != null)
                        lblLoggedInUser.Text = AppResourceTexts.frmLoggedIn + " " + (entryUserName.Text ?? "").Trim();
                    userForUpdate.LastLoggedIn = DateTime.Now;
                    SqlDatabase.userLoginAdd(userForUpdate);

                    httpConnection.SessionId = userForUpdate.SessionId;

                    entryPasswort.Text = "";
                    entryPasswortBestaetigen.Text = "";
                }

                busyLoader.setLoading(false);
                ShowMessageInfoSheet(AppResourceTexts.lblPasswordChangeSuccess, true, LoadBottomInfoSheetEventArgs.Status.Green);
                OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, false, null);
            }
            catch (Exception)
            {
                busyLoader.setLoading(false);
            }
        }

        #endregion >>>> password chage <<<<

        #region >>>> messages <<<<

        void tgrMail_Tapped(object s, EventArgs e)
        {
            OnSwitchContent(this, (MasterDetailView.ActionLoadEventArgs)tgrMail.CommandParameter);
        }

        #endregion >>>> messages <<<<

        #endregion Controls
    }
}
