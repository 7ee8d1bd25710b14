/*
 * Handles the login view's submit, expand and logout actions, mostly through members reached via
 * enh. BtnSubmitCmd runs in one of two modes chosen by whether gPwdForgottenUser is visible: a
 * password reset guarded by a control number, or a new-user registration. Both modes end by
 * resetting the panel layout and calling ToggleForm with whether a session id exists. The
 * user-data panel loads benutzerDaten lazily when it expands, and BtnSubmitChangeUserClick sets
 * that field to null after a successful update so the next expand fetches fresh values. The
 * bonus-program terms are written into the web view once, the first time its panel becomes
 * visible.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Gem2Go.Contracts.Views;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        /// <summary>
        /// The visibility of gPwdForgottenUser decides the mode: when visible, the password-reset
        /// request runs; otherwise the registration runs.
        /// </summary>
        private async Task BtnSubmitCmd(object s, EventArgs e)
        {
            var content = "";
            // Checks are combined with |=, so once any check fails the flag stays true.
            var isInputInvalid = false;

            if (enh.gPwdForgottenUser.IsVisible)
            {
                // The username must contain at least one word character. The matched text in
                // inputContent is what gets sent to userForgotPwd.
                isInputInvalid |= enh.entryUserName.isInputInvalid("\\w+", out string inputContent);

                if (!isInputInvalid && enh.gPwdForgottenUser.IsVisible)
                {
                    isInputInvalid |= enh.entryControlPwdForgotten.isInputInvalid("\\w+", out string antwortString);
                    // The typed answer must match the displayed control number exactly as text. On
                    // a mismatch the field turns red and a new number from 10000 to 99998 is shown
                    // (Next's upper bound is exclusive).
                    if (lblControlNumber2.Text != antwortString)
                    {
                        enh.entryControlPwdForgotten.SetInputBackgroundColor("ColorRed", "White");
                        lblControlNumber2.Text = new Random().Next(10000, 99999).ToString();

                        // The wrong-number sheet appears only when the field itself passed the
                        // pattern check; otherwise the flag is already true and no sheet is shown.
                        if (!isInputInvalid)
                        {
                            enh.ShowMessageInfoSheet(AppResourceTexts.frmControlNumberWrong, true, LoadBottomInfoSheetEventArgs.Status.Red);
                            isInputInvalid = true;
                        }
                    }
                }

                if (isInputInvalid)
                    return;

                try
                {
                    enh.busyLoader.setLoading(true);
                    var result = await enh.httpConnection.userForgotPwd(inputContent);
                    // A null result, or a first entry with success false, shows the generic error.
                    // An empty list falls through to result[0], which throws and ends in the catch
                    // with the same error.
                    if (result == null || (result != null && result.Count > 0 && !result[0].success))
                        enh.ShowMessageInfoSheet(AppResourceTexts.errPwdForgotten, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    else if (result[0].status < 0)
                        enh.ShowMessageInfoSheet(result[0].response, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    else
                    {
                        enh.ClearForm();
                        enh.ShowMessageInfoSheet(result[0].response, true, LoadBottomInfoSheetEventArgs.Status.Green);
                    }
                }
                catch (Exception)
                {
                    enh.ShowMessageInfoSheet(AppResourceTexts.errPwdForgotten, true, LoadBottomInfoSheetEventArgs.Status.Red);
                }
                finally
                {
                    // The finally block runs whatever the outcome, so every attempt replaces the
                    // control number and clears the answer field.
                    lblControlNumber2.Text = new Random().Next(10000, 99999).ToString();
                    enh.entryControlPwdForgotten.Text = "";
                    enh.busyLoader.setLoading(false);
                }

                // Unless validation returned early, the panels go back to the login layout.
                // ToggleForm gets true when a session id is set.
                enh.entryUserName.Placeholder = AppResourceTexts.frmUserName;
                enh.setIsVisible(enh.gPwdForgottenUser, false);
                enh.setIsVisible(enh.gNewUser, false);
                enh.setIsVisible(enh.gridBtnSubmit, false);
                enh.setIsVisible(enh.gridRememberData, true);
                enh.setIsVisible(enh.framePasswortBestaetigen, false);
                enh.setIsVisible(enh.btnGrid, true);
                enh.ToggleForm(!string.IsNullOrEmpty(enh.httpConnection.SessionId));
            }
            else
            {
                // CheckKontaktFields returns true when the input is invalid and puts any messages
                // into content.
                isInputInvalid = enh.CheckKontaktFields(out content);
                if (!isInputInvalid)
                {
                    try
                    {
                        enh.busyLoader.setLoading(true);
                        // Optional fields are trimmed, and null becomes "". The salutation falls
                        // back to 523 when none is selected. The bonus-program value is the terms
                        // entry's onr only when the switch is on and exactly one terms entry
                        // exists; otherwise it is 0.
                        var result = await enh.httpConnection.registerUser(enh.entryUserName.Text.Trim(),
                            enh.entryPasswort.Text.Trim(), enh.entryEMail.Text.Trim(),
                            enh.comboAnrede.SelectedItem != null ? (int)enh.comboAnrede.SelectedItem.Value : 523, (enh.entryVTitel.Text ?? "").Trim(),
                            (enh.entryVName.Text ?? "").Trim(), (enh.entryNName.Text ?? "").Trim(),
                            (enh.entryHTitel.Text ?? "").Trim(), (enh.entryPlz.Text ?? "").Trim(),
                            (enh.entryOrt.Text ?? "").Trim(), (enh.entryStrasse.Text ?? "").Trim(),
                            (enh.entryHnr.Text ?? "").Trim(), (enh.entryMobil.Text ?? "").Trim(),
                            (enh.entryWeb.Text ?? "").Trim(),
                            enh.swJoinBonusProgram != null &&
                            enh.swJoinBonusProgram.IsSwitchOn == itemBase.SwitchStatus.On &&
                            teilnahmebedinungtext != null && teilnahmebedinungtext.Count == 1
                                ? teilnahmebedinungtext[0].onrAsInt
                                : 0, enh.userAgent);

                        // Each error path hides the loader itself, because the success path hands
                        // control to OnGemeindeSwitch and never reaches a shared reset.
                        if (result == null)
                        {
                            enh.busyLoader.setLoading(false);
                            enh.ShowMessageInfoSheet(AppResourceTexts.errRegisterError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        }
                        else
                        {
                            // Only -1, -2 and -3 count as failures here. Any other status,
                            // including 0, is treated as a successful registration.
                            if (result[0].status == -1)
                            {
                                // Username already in use
                                enh.busyLoader.setLoading(false);
                                enh.ShowMessageInfoSheet(AppResourceTexts.errUserExists, true, LoadBottomInfoSheetEventArgs.Status.Red);
                            }
                            else
                            {
                                if (result[0].status == -2)
                                {
                                    // EMail already in use
                                    enh.busyLoader.setLoading(false);
                                    enh.ShowMessageInfoSheet(AppResourceTexts.errEmailExists, true, LoadBottomInfoSheetEventArgs.Status.Red);
                                }
                                else
                                {
                                    if (result[0].status == -3)
                                    {
                                        // Sonstiger Fehler
                                        enh.busyLoader.setLoading(false);
                                        enh.ShowMessageInfoSheet(AppResourceTexts.errRegisterError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // The remember-data choice is stored per Gnr.
                                            // Credentials go to SecureStorage under keys that end
                                            // in the Gnr, e.g. Gnr 42 gives "Gem2GoUsername42" and
                                            // "Gem2GoPWD42".
                                            SqlDatabase.setSetting(enh.httpConnection.Gnr, userSetting.SettingType.RememberUserData,
                                                enh.rememberDataCheckbox != null && enh.rememberDataCheckbox.IsSwitchOn == itemBase.SwitchStatus.On);
                                            if (enh.rememberDataCheckbox != null && enh.rememberDataCheckbox.IsSwitchOn == itemBase.SwitchStatus.On)
                                            {
                                                await SecureStorage.SetAsync(string.Format("Gem2GoUsername{0}", enh.httpConnection.Gnr), enh.entryUserName.Text.Trim());
                                                await SecureStorage.SetAsync(string.Format("Gem2GoPWD{0}", enh.httpConnection.Gnr), enh.entryPasswort.Text.Trim());
                                            }
                                            else
                                            {
                                                // With remember-data off, any stored credentials for
                                                // this Gnr are deleted.
                                                SecureStorage.Remove(string.Format("Gem2GoUsername{0}", enh.httpConnection.Gnr));
                                                SecureStorage.Remove(string.Format("Gem2GoPWD{0}", enh.httpConnection.Gnr));
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }

                                        // On success the municipality is reloaded, passing a green
                                        // sheet that shows the uppercased server response and does
                                        // not hide on its own. The return skips the layout reset
                                        // below.
                                        enh.OnGemeindeSwitch(enh.httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde,
                                            true, new LoadBottomInfoSheetEventArgs()
                                            {
                                                Meldung = result[0].response.ToUpper(), FAMeldungIcon = FontAwesome.FACheckCircle, AutoHide = false, EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                                            });
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception during registration or status handling shows the generic
                        // registration error, then the layout reset below still runs.
                        enh.busyLoader.setLoading(false);
                        enh.ShowMessageInfoSheet(AppResourceTexts.errRegisterError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    }

                    // Unlike the password-reset branch, this reset hides gridRememberData instead
                    // of showing it.
                    enh.entryUserName.Placeholder = AppResourceTexts.frmUserName;
                    enh.setIsVisible(enh.gPwdForgottenUser, false);
                    enh.setIsVisible(enh.gNewUser, false);
                    enh.setIsVisible(enh.gridRememberData, false);
                    enh.setIsVisible(enh.gridBtnSubmit, false);
                    enh.setIsVisible(enh.framePasswortBestaetigen, false);
                    enh.setIsVisible(enh.btnGrid, true);
                    enh.ToggleForm(!string.IsNullOrEmpty(enh.httpConnection.SessionId));
                }
                else
                {
                    // If validation failed without any message text, no sheet is shown.
                    if (!string.IsNullOrEmpty(content))
                    {
                        enh.ShowMessageInfoSheet(content, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the terms web view only when the panel has just become visible and the view has no
        /// content yet. Writing " " when there is not exactly one terms entry makes the content
        /// non-empty, so the check is not repeated.
        /// </summary>
        private void SlJoinBonusProgramOnPropertyChanged(object s, PropertyChangedEventArgs ev)
        {
            if (ev.PropertyName == VisualElement.IsVisibleProperty.PropertyName && enh.slJoinBonusProgram.IsVisible && wvrJoinBonusProgram != null && string.IsNullOrEmpty(wvrJoinBonusProgram.HtmlBodyContent))
            {
                if (teilnahmebedinungtext != null && teilnahmebedinungtext.Count == 1)
                    wvrJoinBonusProgram.HtmlBodyContent = teilnahmebedinungtext[0].text;
                else
                    wvrJoinBonusProgram.HtmlBodyContent = " ";
            }
        }

        private void BySlStatusBtnLogoutOnClick(object sender, EventArgs e)
        {
            // Builds the logout confirmation sheet and passes it on, with the sender, to
            // OnSwitchContent.
            var btnLogoutClickInfoSheet = enh.GetLogoutBottomInfoSheet();
            enh.OnSwitchContent(sender, btnLogoutClickInfoSheet);
        }

        private void CancelBonusWeltOnClick(object sender, EventArgs e)
        {
            // Same flow as logout, but with the sheet for cancelling the bonus-world membership.
            var btnLogoutClickInfoSheet = enh.GetCancelBonusWeltBottomInfoSheet();
            enh.OnSwitchContent(sender, btnLogoutClickInfoSheet);
        }

        /// <summary>
        /// Toggles the user-data panel, using slChangeUserDataContent.IsVisible as the expanded
        /// flag.
        /// </summary>
        private void enhClickViewChangeUserDataOnTapped(object s, EventArgs ev)
        {
            if (slChangeUserDataContent.IsVisible)
            {
                // Collapsing switches the header back to the detail text and background colours
                // and hides the data grid, with no network call.
                imgFontExpander.Text = FontAwesome.FAChevronDown;
                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));
                frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

                slChangeUserDataContent.IsVisible = false;
                setIsVisible(gUserData, false);
                AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + AppResourceTexts.sprclicktoopen);
            }
            else
            {
                // Expanding runs on a task that is not awaited, so the handler returns at once.
                // Later failures only hide the loader.
                Task.Factory.StartNew(async () =>
                {
                    try
                    {
                        busyLoader.setLoading(true);

                        if (benutzerDaten == null)
                        {
                            benutzerDaten = httpConnection.getDataList<jsonBenutzer>("getbenutzer").Result;
                        }

                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Input backgrounds are reset before filling, which clears red marks
                            // left by earlier validation. This happens even when no data arrives.
                            entryVName.SetInputBackgroundColor("ColorBackgroundOdd", null);
                            entryNName.SetInputBackgroundColor("ColorBackgroundOdd", null);
                            entryMobil.SetInputBackgroundColor("ColorBackgroundOdd", null);
                            entryWeb.SetInputBackgroundColor("ColorBackgroundOdd", null);

                            if (benutzerDaten != null && benutzerDaten.Any())
                            {
                                imgFontExpander.Text = FontAwesome.FAChevronUp;
                                lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                                imgFont.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                                imgFontExpander.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                                if (Tools.IsBonusWorld)
                                {
                                    gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
                                    frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBonusWeltMainColor"));
                                }
                                else
                                {
                                    gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
                                    frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
                                }

                                setIsVisible(gUserData, true);

                                // Add info to opened items
                                AutomationProperties.SetName(gridHeader, lblHeader.Text + " " + string.Format(AppResourceTexts.lblClickToClose, lblHeader.Text));

                                var anrede = benutzerDaten[0].anrede;

                                // The salutation is selected only when it is positive and present
                                // in comboEntryList; otherwise the current selection stays.
                                if (anrede > 0 && comboEntryList.Any(a => (int)a.Value == anrede))
                                {
                                    comboAnredeChange.SelectedIndex = comboEntryList.IndexOf(comboEntryList.FirstOrDefault(a => (int)a.Value == anrede));
                                }
                                entryVTitel.Text = benutzerDaten[0].vtitel;
                                entryHTitel.Text = benutzerDaten[0].htitel;
                                entryVName.Text = benutzerDaten[0].vname;
                                entryNName.Text = benutzerDaten[0].nname;
                                entryPlz.Text = benutzerDaten[0].plz;
                                entryOrt.Text = benutzerDaten[0].ort;
                                entryStrasse.Text = benutzerDaten[0].strasse;
                                entryHnr.Text = benutzerDaten[0].hnr;
                                entryMobil.Text = benutzerDaten[0].mobil;
                                entryWeb.Text = benutzerDaten[0].web;
                                // The panel is marked expanded only when data was loaded, so after
                                // an empty result the next tap tries to expand again.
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

        /// <summary>
        /// Validates the edited user data, collecting every problem into one message, each followed
        /// by a blank line, before anything is sent.
        /// </summary>
        private async void BtnSubmitChangeUserClick(object s, EventArgs e)
        {
            var content = "";
            var isInputInvalid = false;

            // check inputs: Vorname, Nachname
            if (entryVName.isInputInvalid("\\w+", out string inputContent))
            {
                content += string.Format(AppResourceTexts.frmErrorRequiredField, entryVName.Placeholder) + "\r\n\r\n";
                isInputInvalid = true;
            }

            if (entryNName.isInputInvalid("\\w+", out inputContent))
            {
                content += string.Format(AppResourceTexts.frmErrorRequiredField, entryNName.Placeholder) + "\r\n\r\n";
                isInputInvalid = true;
            }

            // Mobile number and web address are optional. They are validated only when not empty,
            // and an empty or valid value gets its normal background back.
            var input = (entryMobil.Text ?? "").Trim();
            if (!string.IsNullOrEmpty(input) && !ContactData.isTelefonValid(input))
            {
                content += string.Format(AppResourceTexts.frmErrorTelNumber, entryMobil.Placeholder) + "\r\n\r\n";
                entryMobil.SetInputBackgroundColor("ColorRed", "White");
                isInputInvalid |= true;
            }
            else
            {
                entryMobil.SetInputBackgroundColor("ColorBackgroundOdd", null);
            }

            input = (entryWeb.Text ?? "").Trim();
            if (!string.IsNullOrEmpty(input) && !ContactData.isWebValid(input))
            {
                content += string.Format(AppResourceTexts.frmErrorWeb, entryWeb.Placeholder) + "\r\n\r\n";
                entryWeb.SetInputBackgroundColor("ColorRed", "White");
                isInputInvalid |= true;
            }
            else
            {
                entryWeb.SetInputBackgroundColor("ColorBackgroundOdd", null);
            }

            if (isInputInvalid == false)
            {
                try
                {
                    busyLoader.setLoading(true);
                    // The salutation falls back to 523 when nothing is selected, as in
                    // registration.
                    var result = await httpConnection.updateUser(comboAnredeChange.SelectedItem != null ? (int)comboAnredeChange.SelectedItem.Value : 523,
                        (entryVTitel.Text ?? "").Trim(), (entryVName.Text ?? "").Trim(),
                        (entryNName.Text ?? "").Trim(), (entryHTitel.Text ?? "").Trim(),
                        (entryPlz.Text ?? "").Trim(), (entryOrt.Text ?? "").Trim(),
                        (entryStrasse.Text ?? "").Trim(), (entryHnr.Text ?? "").Trim(),
                        (entryMobil.Text ?? "").Trim(), (entryWeb.Text ?? "").Trim());

                    // Only a positive status counts as success, so null, 0 or negative shows the
                    // failure sheet. An empty list throws at result[0] and reaches the same sheet
                    // through the catch.
                    if (result != null && result[0].status > 0)
                    {
                        // invalidate 'benutzerDaten', so that they will get reloaded the next time (as some values were changed) 
                        benutzerDaten = null;

                        // The cache cleared just above makes the next expand request the user data
                        // again.
                        busyLoader.setLoading(false);
                        ShowMessageInfoSheet("Benutzerdaten wurden erfolgreich geändert", true, LoadBottomInfoSheetEventArgs.Status.Green);
                    }
                    else
                    {
                        busyLoader.setLoading(false);
                        ShowMessageInfoSheet("Benutzerdaten konnten nicht geändert werden", true, LoadBottomInfoSheetEventArgs.Status.Red);
                    }
                }
                catch (Exception)
                {
                    busyLoader.setLoading(false);
                    ShowMessageInfoSheet("Benutzerdaten konnten nicht geändert werden", true, LoadBottomInfoSheetEventArgs.Status.Red);
                }
            }
            else
            {
                // Validation messages are shown only when at least one was collected.
                if (!string.IsNullOrEmpty(content))
                {
                    ShowMessageInfoSheet(content, true, LoadBottomInfoSheetEventArgs.Status.Red);
                }
            }
        }
    }
}
