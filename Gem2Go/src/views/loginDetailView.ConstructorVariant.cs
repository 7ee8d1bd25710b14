/*
 * Wires the login, registration and forgotten-password screen of loginDetailView. The constructor
 * attaches handlers to controls that already exist on the instance, subscribes
 * LoginDetailView_Loaded, and ends by raising OnProgramSwitch once. Each step of the flow is
 * defined only by which shared grids, frames and buttons are visible, and every handler changes
 * the step through setIsVisible on that same set. Server calls go through httpConnection, and
 * updated login records are written back with SqlDatabase.userLoginAdd. Several handlers switch
 * busyLoader on before a request and switch it off again on their error paths.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.ListView.XForms;
using FFImageLoading.Transformations;
using Gem2Go.Contracts.Views;

namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        public loginDetailView() : base()
        {
            // Bindings on child elements resolve against this view's own properties.
            this.BindingContext = this;
            this.OnDetailAreaInitialized += FavoritenView_OnDetailAreaInitialized;

            // The start list is shown and the detail list hidden, so the view opens on its start
            // content.
            contentListDataStart.IsVisible = true;
            contentListDataDetail.IsVisible = false;

            // Program-switch handler: shows the user-name-or-email grid, the submit row and the
            // send button, and hides the password frame, the login buttons, the remember row and
            // Weiter. The event args are not read, so any caller gets the same layout.
            this.OnProgramSwitch += ((s, e) =>
            {
                // The send button may not exist yet, so its label is reset only when it is set.
                if (this.btnAbsenden != null)
                {
                    btnAbsenden.Text = AppResourceTexts.frmSend;
                }

                setIsVisible(gPwdForgottenUser, true);
                setIsVisible(slPwdForgotton, false);
                setIsVisible(framePasswort, false);
                setIsVisible(btnGrid, false);
                setIsVisible(gridBtnSubmit, true);
                setIsVisible(gridRememberData, false);
                setIsVisible(btnWeiter, false);
                setIsVisible(btnAbsenden, true);

                entryUserName.Placeholder = AppResourceTexts.lblUserNameOrEmail;

            });

            lblEintragGuest.Show = Tools.IsBonusWorld;

            listSuchbegriff.Text = AppResourceTexts.lblBonusCodeErfassen;

            // Pressing return in the code entry redeems only while the redeem button is visible,
            // so the keyboard can't start a redemption the screen doesn't offer. Failures go to
            // Tools.HandleException and don't escape the async void handler.
            entryCode.Completed += async (object sender, EventArgs e) =>
            {
                if (btnCodeEinloesen.IsVisible)
                {
                    try
                    {
                        await promotionCodeEinloesen(entryCode.Text);
                    }
                    catch (Exception ex)
                    {
                        Tools.HandleException(ex);
                    }
                }
            };

            this.btnAbsenden.Clicked += async (object sender, EventArgs e) =>
            {
                // While watchDogProtect is running, clicks are ignored so a second submit isn't
                // started on top of the first.
                if (watchDogProtect.IsRunning)
                {
                    return;
                }
                await submitForm();
            };

            // Weiter handler: checks the credentials, then moves on to the contact-data step. In
            // the bonus world, a second press moves from contact data on to the join step.
            this.btnWeiter.Clicked += (sender, e) =>
            {
                string fehler = "";
                bool patternMismatch = false;

                // The non-short-circuit |= runs all three checks, so each out value is filled, and
                // keeps patternMismatch true once any entry fails \w+. The out values of the two
                // password entries are used below as the entered passwords.
                patternMismatch |= entryUserName.isInputInvalid("\\w+", out _);
                patternMismatch |= entryPasswort.isInputInvalid("\\w+", out string fehler2);
                patternMismatch |= entryPasswortBestaetigen.isInputInvalid("\\w+", out string fehler3);

                if (!patternMismatch)
                {
                    // Minimum length is four. A value of "abc" (length 3) or null colours both
                    // password entries red, shows the too-short sheet and leaves the handler.
                    if (fehler2 == null 
                        || fehler2.Length < 4)
                    {
                        entryPasswort.SetInputBackgroundColor("ColorRed", "White");
                        entryPasswortBestaetigen.SetInputBackgroundColor("ColorRed", "White");
                        this.ShowMessageInfoSheet(AppResourceTexts.frmPasswordToShort, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        patternMismatch = true;

                        return;
                    }
                }

                if (!patternMismatch)
                {
                    // The two values must match exactly, since string != compares ordinally.
                    // "abcd" against "abce" colours both entries red and keeps the user on this
                    // step.
                    if (fehler2 == null 
                        || fehler2 != fehler3)
                    {
                        entryPasswort.SetInputBackgroundColor("ColorRed", "White");
                        entryPasswortBestaetigen.SetInputBackgroundColor("ColorRed", "White");
                        this.ShowMessageInfoSheet(AppResourceTexts.frmPasswordDifferent, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        patternMismatch = true;
                    }
                }

                if (!String.IsNullOrEmpty(fehler))
                {
                    this.ShowMessageInfoSheet(fehler, true, LoadBottomInfoSheetEventArgs.Status.Red);
                }

                // The layout changes only when every check above passed.
                if (!patternMismatch)
                {
                    if (this.btnAbsenden != null)
                    {
                        // In the bonus world the send button reads as the join prompt; otherwise
                        // it reads as a plain send.
                        btnAbsenden.Text = Tools.IsBonusWorld ? AppResourceTexts.lblBonusJetztMitmachen : AppResourceTexts.frmSend;
                    }

                    // A visible contact-data grid means the user is already on the second step. In
                    // the bonus world those fields are validated here before the join consent is
                    // shown.
                    if (gNewUser.IsVisible && Tools.IsBonusWorld)
                    {
                        patternMismatch = CheckKontaktFields(out fehler);
                        // Only a reported mismatch that carries a message stops the move to the
                        // join step; that message is shown as a red sheet.
                        if (patternMismatch && !String.IsNullOrEmpty(fehler))
                        {
                            this.ShowMessageInfoSheet(fehler, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        }
                        else
                        {
                            // Join step: every input part is hidden and slJoinBonusProgram is
                            // shown. The leave-bonus button is created only in the bonus world,
                            // hence its null check.
                            setIsVisible(wvrLogin, false);
                            setIsVisible(framePasswort, false);
                            setIsVisible(frameUserName, false);
                            setIsVisible(framePasswortBestaetigen, false);
                            setIsVisible(btnWeiter, false);
                            setIsVisible(gNewUser, false);
                            setIsVisible(gridRememberData, false);
                            if (this.btnCancelBonusWorld != null)
                            {
                                setIsVisible(btnCancelBonusWorld, false);
                            }
                            setIsVisible(slJoinBonusProgram, true);

                            // Immer ganz oben anzeigen, Bonus JA/NEIN 
                            setIsVisible(btnAbsenden, true);
                            // The scroll is started without awaiting it and brings the new step to
                            // the top.
                            scrollView.ScrollToAsync(0, 0, false);
                        }
                    }
                    else
                    {
                        // Contact-data step: credentials are hidden and gNewUser is shown. Weiter
                        // stays visible for a further step only in the bonus world and only when
                        // slJoinBonusProgram was built. Outside the bonus world the send button
                        // finishes registration from here.
                        setIsVisible(wvrLogin, false);
                        setIsVisible(framePasswort, false);
                        setIsVisible(frameUserName, false);
                        setIsVisible(framePasswortBestaetigen, false);
                        setIsVisible(gNewUser, true);
                        setIsVisible(gridRememberData, false);
                        setIsVisible(btnWeiter, Tools.IsBonusWorld && this.slJoinBonusProgram != null );

                        setIsVisible(btnJoinBonusWorld, false);
                        setIsVisible(btnCancelJoinBonusWorld, false);

                        setIsVisible(btnAbsenden, !Tools.IsBonusWorld);
                        scrollView.ScrollToAsync(0, 0, false);
                    }

                }

            };

            // Links in the login web view are dispatched by scheme. For example, a link ending in
            // /GetImage.ashx?id=1 matches the lower-cased check and opens in the full-screen photo
            // view, while a tel: link is passed on as a web action.
            this.wvrLogin.OnNavigating = (object s, Uri u) =>
            {
                string url = u.ToString();

                // The "http" prefix also covers https. The prefix test is case-sensitive, while
                // the image-handler test works on the lower-cased URL.
                if (url.StartsWith("http") || url.StartsWith("mailto:") || url.StartsWith("tel:"))
                {
                    if (url.ToLower().Contains("getimage.ashx") || url.ToLower().Contains("getremoteimage.ashx"))
                    {
                        OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = new fotogalerieItem() { Foto = url } });
                    }
                    else
                    {
                        OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs() { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = url });
                    }

                    // Every link handed to the app returns true.
                    return true;
                }

                // Other schemes also return true, except about:blank, which returns false.
                return url != "about:blank";
            };

            // Joins the bonus program: refuses with a red sheet unless the consent switch is on.
            // The server call then runs in a task started with Task.Factory.StartNew and not
            // awaited, so the click returns at once.
            this.btnJoinBonusWorld.Clicked  += (object sender, EventArgs e) =>
            {
                bool patternMismatch = false;

                if (swJoinBonusProgram.IsSwitchOn != itemBase.SwitchStatus.ON)
                {
                    patternMismatch = true;
                    this.ShowMessageInfoSheet(AppResourceTexts.frmBonusTeilnahmebedingungError, true, LoadBottomInfoSheetEventArgs.Status.Red);
                }

                if (!patternMismatch)
                {
                    busyLoader.setLoading(true);


                    Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // The terms id is sent only when exactly one terms entry was loaded;
                            // otherwise 0 is sent. A result of 0 or more counts as success, and
                            // any negative value as failure.
                            int userLoginId = await httpConnection.setJoinBonusProgram(teilnahmebedinungtext != null && teilnahmebedinungtext.Count == 1 ? teilnahmebedinungtext[0].onrAsInt : 0, userAgent);

                            if (userLoginId >= 0)
                            {
                                // The stored login for the current Gnr gets the new bonus status
                                // and is saved again. The same status is copied to httpConnection
                                // so later checks in this session see it.
                                userLoging userAccount = SqlDatabase.userLoginGet(httpConnection.Gnr);

                                if (userAccount != null)
                                {
                                    userAccount.BonusStatusTypId = 3900;
                                    SqlDatabase.userLoginAdd(userAccount);
                                    httpConnection.BonusStatusTypId = userAccount.BonusStatusTypId;

                                    // Pending promotion ids are tried only after the new status is
                                    // saved.
                                    await this.TryRedeemPromotionIds(false);


                                    // The reload changes the UI, so it is marshalled to the main
                                    // thread. It reloads the current Gemeinde and shows a green,
                                    // auto-hiding success sheet.
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, true, new LoadBottomInfoSheetEventArgs()
                                        {
                                            Meldung = AppResourceTexts.lblBonusMitmachenSuccess.ToUpper(),
                                            FAMeldungIcon = FontAwesome.FACheckCircle,
                                            AutoHide = true,
                                            EStatus = LoadBottomInfoSheetEventArgs.Status.Green
                                        });
                                    });
                                }
                            }
                            else
                            {
                                // A negative id shows a load error and clears the busy indicator;
                                // the exception path below does the same.
                                ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                                busyLoader.setLoading(false);
                            }
                        }
                        catch (Exception ex)
                        {
                            ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                            busyLoader.setLoading(false);
                        }
                    });
                }

            };


            // Cancelling the join reloads the current Gemeinde on the main thread without an info
            // sheet. The busy indicator is switched on first, from the background task.
            this.btnCancelJoinBonusWorld.Clicked  += (object sender, EventArgs e) =>
            {
                Task.Factory.StartNew(async () =>
                {
                    busyLoader.setLoading(true);

                    try
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, true, null);
                        });

                    }
                    catch (Exception ex)
                    {
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        busyLoader.setLoading(false);
                    }
                });
            };

            // Forgotten-password request: runs on the main thread and checks the control-number
            // entry when its grid is visible. It then sends the contact fields and the control
            // entry to the server and maps the integer reply to a message.
            this.btnPwdForgotton.Clicked += (s, e) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {

                    // The grid is built by loadElements; if it doesn't exist yet, the click does
                    // nothing.
                    if (gPwdForgottenUser == null)
                    {
                        return;
                    }

                    input userInput;
                    string val;

                    if (((VisualElement)gPwdForgottenUser).IsVisible)
                    {
                        // The input wrapper reads the control entry. An empty value marks the
                        // entry, shows the check-inputs error and stops before any request is
                        // sent.
                        userInput = new input(AppResourceTexts.frmUserName, entryControlPwdForgotten, "(\\w+)", "^$");

                        if (string.IsNullOrEmpty(userInput.Value))
                        {
                            ShowValidation(userInput);
                            ShowMessageInfoSheet(AppResourceTexts.frmErrCheckInputs, true, LoadBottomInfoSheetEventArgs.Status.Red);
                            return;
                        }
                    }

                    busyLoader.setLoading(true);

                    try
                    {
                        val = await httpConnection.checkUserPasswortForgetBydateOfBirthAndCustomerInfo(AppResourceTexts.Culture, entryEMail.Text, entryWeb.Text, entryMobil.Text, entryVName.Text, entryNName.Text, entryControlPwdForgotten.Text);
                    }
                    catch (Exception ex)
                    {
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        busyLoader.setLoading(false);
                        return;
                    }

                    busyLoader.setLoading(false);

                    string returnVal;

                    // Reply codes 0 and -1 to -6 each select a red error message. Any other
                    // integer, e.g. 5, counts as success and is stored as ExpiresOn. A reply that
                    // doesn't parse as an integer shows no message at all.
                    if (Int32.TryParse(val, out int parseVal))
                    {

                        if (parseVal == 0)
                        {
                            returnVal = AppResourceTexts.errUserAndPWDNotFound;
                        }
                        else if (parseVal == -1)
                        {
                            returnVal = AppResourceTexts.errUserIsLocke;
                        }
                        else if (parseVal == -2)
                        {
                            returnVal = AppResourceTexts.lblAccountLockedGatherInformation;
                        }
                        else if (parseVal == -3)
                        {
                            returnVal = AppResourceTexts.errUserIsNotReachable;
                        }
                        else if (parseVal == -4)
                        {
                            returnVal = AppResourceTexts.errUserIsNotReachableByEmail;
                        }
                        else if (parseVal == -5)
                        {
                            returnVal = AppResourceTexts.errUserIsNotReachableByWeb;
                        }
                        else if (parseVal == -6)
                        {
                            returnVal = AppResourceTexts.errUserIsNotReachableCall;
                        }
                        else
                        {
                            // Success: the expiry is stored, Remember is turned off, and the
                            // account settings are saved. All input parts and send buttons are
                            // then hidden, so the same request can't be sent again from this
                            // screen.
                            httpConnection.AccountSettingData.ExpiresOn = parseVal;
                            returnVal = AppResourceTexts.pwdForgottenSend;
                            httpConnection.AccountSettingData.Remember = false;
                            SqlDatabase.userLoginAdd(httpConnection.AccountSettingData);
                            entryUserName.SetInputBackgroundColor("ColorBackgroundOdd", null);
                            this.ShowMessageInfoSheet(returnVal, true, LoadBottomInfoSheetEventArgs.Status.Green);
                            setIsVisible(frameUserName, false);
                            setIsVisible(framePasswort, false);
                            setIsVisible(framePasswortBestaetigen, false);
                            setIsVisible(gPwdForgottenUser, false);
                            setIsVisible(gridInput_Guest, false);
                            setIsVisible(gNewUser, false);
                            setIsVisible(btnAbsenden, false);
                            setIsVisible(gridBtnSubmit, false);

                                  this.SendMessageToMessageCenter(null);



                            return;
                        }

                        this.ShowMessageInfoSheet(returnVal, true, LoadBottomInfoSheetEventArgs.Status.Red);
                    }
                });
            };

            // Leaving registration: re-checks the login on a background task. It then shows the
            // login layout, or, when a session exists, clears the form and opens the profile
            // content.
            this.btnRegistrationCancel.Clicked += async (object sender, EventArgs e) =>
            {
                if (watchDogProtect.IsRunning)
                {
                    return;
                }

                // Task.Run keeps CheckLogin off the UI thread. Awaiting it means the session id
                // below is read only after the check has finished or failed.
                await Task.Run(async () =>
                {
                    try
                    {
                        await Tools.CheckLogin(httpConnection, null, TokenSource.Token, 0);
                    }
                    catch (Exception ex)
                    {
                        ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                        busyLoader.setLoading(false);
                        return;
                    }
                });

                if (string.IsNullOrWhiteSpace(this.httpConnection.SessionId))
                {
                    // No session: back to the login buttons and remember row, with the guest input
                    // shown.
                    setIsVisible(gNewUser, false);
                    setIsVisible(gPwdForgottenUser, false);
                    setIsVisible(gridBtnSubmit, false);
                    setIsVisible(gridRememberData, true);
                    setIsVisible(framePasswortBestaetigen, false);
                    setIsVisible(btnGrid, true);
                    setIsVisible(gridInput_Guest, true);

                    this.SendMessageToMessageCenter(null);
                }
                else
                {

                    // With a session the form is cleared before the view switches to the profile
                    // text content.
                    ClearForm();

                    setIsVisible(gNewUser, false);
                    setIsVisible(gPwdForgottenUser, false);
                    setIsVisible(gridBtnSubmit, false);
                    setIsVisible(gridRememberData, true);
                    setIsVisible(framePasswortBestaetigen, false);
                    setIsVisible(btnGrid, true);

                    this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.TextContentView, Caption = AppResourceTexts.menuMyProfile });


                    this.SendMessageToMessageCenter(null);

                }
            };


            // The Loaded handler decides on each load which registration page the view falls back
            // to.
            this.Loaded += LoginDetailView_Loaded;

            // Raising the switch handler here leaves the freshly wired view in the layout that
            // handler sets.
            this.OnProgramSwitch(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.LoginPage });

        }

        /// <summary>
        /// Steps back one registration page when a later page is showing: the join step returns to
        /// contact data, and contact data returns to credentials. Any other state resets and clears
        /// the form.
        /// </summary>
        private void LoginDetailView_Loaded(object sender, EventArgs e)
        {
            // BONUS WORLD, hat Benutzer bis jetzt noch nicht mitgemacht
            if (Tools.IsBonusWorld && slJoinBonusProgram != null && slJoinBonusProgram.IsVisible)
            {
                setIsVisible(slJoinBonusProgram, false);
                if (this.btnCancelBonusWorld != null)
                {
                    setIsVisible(btnCancelBonusWorld, false);
                }
                setIsVisible(wvrLogin, false);
                setIsVisible(framePasswort, false);
                setIsVisible(frameUserName, false);
                setIsVisible(framePasswortBestaetigen, false);
                setIsVisible(gNewUser, true);
                setIsVisible(btnWeiter, true);
                setIsVisible(gridRememberData, false);
                setIsVisible(btnJoinBonusWorld, false);
                setIsVisible(btnCancelJoinBonusWorld, false);
                setIsVisible(btnAbsenden, false);

                scrollView.ScrollToAsync(0, 0, false);
            }
            else if (gNewUser.IsVisible)
            {
                // From the contact-data step, the credential frames, remember row and Weiter come
                // back, and the contact grid is hidden.
                setIsVisible(wvrLogin, true);
                setIsVisible(framePasswort, true);
                setIsVisible(frameUserName, true);
                setIsVisible(framePasswortBestaetigen, true);
                setIsVisible(gridRememberData, true);
                setIsVisible(btnWeiter, true);
                setIsVisible(gNewUser, false);
                setIsVisible(btnAbsenden, false);
            }
            else
            {
                // Reset path: the user-name placeholder goes back to plain user name (the switch
                // handler sets user-name-or-email), and every entry loses its red error colour.
                this.entryUserName.Placeholder = AppResourceTexts.frmUserName;
                this.entryUserName.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryPasswort.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryPasswortBestaetigen.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryEMail.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryVName.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryNName.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryMobil.SetInputBackgroundColor("ColorBackgroundOdd", null);
                entryWeb.SetInputBackgroundColor("ColorBackgroundOdd", null);

                entryControlPwdForgotten.SetInputBackgroundColor("ColorBackgroundOdd", null);

                ClearForm();

                setIsVisible(gPwdForgottenUser, false);
                setIsVisible(gNewUser, false);
                setIsVisible(gridBtnSubmit, false);
                setIsVisible(gridRememberData, true);
                setIsVisible(framePasswortBestaetigen, false);
                setIsVisible(btnGrid, true);

                // A null or empty SessionId passes false.
                ToggleForm(!String.IsNullOrEmpty(httpConnection.SessionId)); // Init Visibility of controls
            }
        }
    }
}
