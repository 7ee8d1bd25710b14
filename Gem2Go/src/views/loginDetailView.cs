/*
 * Builds the login and account page: it loads login text or bonus-programme terms from the server,
 * pre-fills credentials, and switches between the logged-out and logged-in sections.
 * loadDetailData must run first, because it sets httpConnection, which every later step reads; it
 * also expects the form controls to exist already. It does the server and database reads, then
 * moves all control updates into one main-thread callback that ends with ToggleForm. ToggleForm
 * shows or hides each section through setIsVisible. The change-user-data section validates contact
 * entries with CheckKontaktFields before sending them with saveKontaktAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zentero.data.sql;
using Xamarin.Forms;
using Xamarin.Essentials;
using zentero.data;
using Gem2Go.Contracts;
using Gem2Go.Contracts.Views;
using Newtonsoft.Json;
using zentero.data.json;
using XF.Material.Forms.UI;
using Gem2Go.Api.TalberexMobileApi;
using XF.Material.Forms.Models;
using Syncfusion.SfComboBox.XForms;
using Gem2Go.Contracts.Models;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading;
using Syncfusion.SfListView.XForms;
using FFImageLoading.Svg.Forms;

namespace Gem2Go.views
{
    public partial class loginDetailView : MasterDetailView, IGemeindeStartView
    {
        
        /// <summary>
        /// Assigned only in loadDetailData; GetSecureLoginData, ToggleForm and the save handler all
        /// dereference it, so they depend on that method having run first.
        /// </summary>
        private Gem2GoHttpConnection httpConnection;

        private busyIndicatorView busyLoader;

        private List<jsonBenutzer> benutzerDaten;

        private string userAgent;

        #region fields

        TorreviaPancake frameUserName;
        TorreviaMaterialTextField entryUserName;

        TorreviaPancake framePasswort;
        TorreviaMaterialTextField entryPasswort;

        Grid btnGrid;
        TorreviaButton btn;
        TorreviaButton btnNewUser;
        TorreviaButton btnLogout;
        TextLabel lblLoggedInUser;

        TorreviaPancake framePasswortBestaetigen;
        TorreviaMaterialTextField entryPasswortBestaetigen;

        Grid gNewUser;
        FilterCombo comboAnrede;
        TorreviaMaterialTextField entryEMail;
        TorreviaMaterialTextField entryVTitel;
        TorreviaMaterialTextField entryVName;
        TorreviaMaterialTextField entryNName;
        TorreviaMaterialTextField entryHTitel;
        TorreviaMaterialTextField entryPlz;
        TorreviaMaterialTextField entryOrt;
        TorreviaMaterialTextField entryStrasse;
        TorreviaMaterialTextField entryHnr;
        TorreviaMaterialTextField entryMobil;
        TorreviaMaterialTextField entryWeb;

        TorreviaMaterialTextField entryControl;

        TorreviaMaterialTextField entryControlPwdForgotten;

        Grid gridBtnSubmit;
        Grid gPwdForgottenUser;
        
        TorreviaButton btnBack;
        TorreviaButton btnWeiter;
        TorreviaButton btnAbsenden;

        /// <summary>
        /// Shown only while logged out, through ToggleForm; the remember-data switch lives with the
        /// login inputs.
        /// </summary>
        Grid gridRememberData;
        /// <summary>
        /// Filled by GetSecureLoginData from platform secure storage, and only when no database
        /// login exists and the remember setting is on.
        /// </summary>
        string storedPWD;
        string storedUsername;
        /// <summary>
        /// Read from the per-Gnr settings in loadDetailData, defaulting to false when nothing is
        /// stored.
        /// </summary>
        bool rememberUserData;
        PushSwitch rememberDataCheckbox;

        /// <summary>
        /// Stored from the constructor, where it defaults to Startseite when the caller passes
        /// nothing.
        /// </summary>
        private Gem2GoHttpConnection.Gem2GoFunktion redirectfunkion;
        WebViewRender wvrLogin;
        TextLabel lblControlNumber2;
        WebViewRender wvrJoinBonusProgram;
        List<ListBoxHelper.ListBoxEntry> comboEntryList;

        /// <summary>
        /// Read by loadDetailData before the form is built: the server's login text, the bonus
        /// world's terms and the login stored for this municipality.
        /// </summary>
        List<jsonTextListItem> loginText;
        List<jsonTextListItem> teilnahmebedinungtext;
        zentero.data.sql.userLoging user;

        /// <summary>
        /// The view whose form the login handlers work on.
        /// </summary>
        loginDetailView enh => this;

        #endregion fields

        public event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;

        public event EventHandler AreaItemClicked;

        TorreviaButton btnPwdForgotten;
        StackLayout slPwdForgotton;
        StackLayout slJoinBonusProgram;
        TorreviaButton btnJoinBonusWorld;
        TorreviaButton btnCancelJoinBonusWorld;
        TorreviaButton btnCancelBonusWorld;
        PushSwitch swJoinBonusProgram;
        StackLayout slChangeUserPwd;
        StackLayout slChangeUserData;

        /// <summary>
        /// Created only in GetChangeUserDataView, so it stays null until that view is built;
        /// OnBackButtonPressed checks for null for that reason.
        /// </summary>
        FilterCombo comboAnredeChange;
        StackLayout slBonusPromotion;
        public bool ShowPromotion = false;
        /// <summary>
        /// Returning true consumes the back press, so an open salutation drop-down closes and the
        /// page stays. One press closes at most one list, checking comboAnrede first. Navigation
        /// goes to the base handler only when neither list is open.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if(comboAnrede!=null && comboAnrede.IsDropDownOpen)
            {
                comboAnrede.IsDropDownOpen = false;
                return true;
            }
            if (comboAnredeChange != null && comboAnredeChange.IsDropDownOpen)
            {
                comboAnredeChange.IsDropDownOpen = false;
                return true;
            }
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// Only stores the arguments; no controls or data are created here, so loadDetailData
        /// supplies the connection later.
        /// </summary>
        public loginDetailView(busyIndicatorView biv, string userAgent, Gem2GoHttpConnection.Gem2GoFunktion redirectfunkion = Gem2GoHttpConnection.Gem2GoFunktion.startseite)
        {
            busyLoader = biv;
            this.userAgent = userAgent;
            this.redirectfunkion = redirectfunkion;
        }

        /// <summary>
        /// The storage keys add the connection's Gnr to a fixed prefix, so each Gnr value keeps its
        /// own username and password entry. Missing or empty values leave the text fields as they
        /// are rather than blanking them.
        /// </summary>
        async void GetSecureLoginData()
        {
            // An async void method hands its exceptions to no caller, so a store that can't be read
            // is caught here and leaves the fields as they are.
            try
            {
                storedUsername = await SecureStorage.GetAsync("Gem2GoUsername" + httpConnection.Gnr);
                storedPWD = await SecureStorage.GetAsync("Gem2GoPWD" + httpConnection.Gnr);
            }
            catch { }
            if (!string.IsNullOrEmpty(storedUsername))
            {
                entryUserName.Text = storedUsername;
            }
            if (!string.IsNullOrEmpty(storedPWD))
            {
                entryPasswort.Text = storedPWD;
            }
        }
        /// <summary>
        /// Blocks on the server calls and the database reads before touching any control. It then
        /// applies everything in one main-thread callback. A login stored in the database takes
        /// precedence over secure storage.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            httpConnection = connection;
            user = SqlDatabase.userLoginGet(httpConnection.Gnr);
            rememberUserData = SqlDatabase.getSetting(httpConnection.Gnr, zentero.data.sql.userSetting.SettingType.RememberUserData, false);


            loginText = null;
            teilnahmebedinungtext = null;
            // The terms are fetched only in the bonus world and only when the user status is not
            // Status3WochenNichtTeilnehmend; otherwise the list stays null and nothing is added to
            // slBonusPromotion.
            if (Tools.IsBonusWorld && httpConnection.BonusweltUserStatus != Gem2GoHttpConnection.eBonusweltUserStatus.Status3WochenNichtTeilnehmend)
                teilnahmebedinungtext = connection.getDataList<jsonTextListItem>("getBonusWeltTeilnahmebedingungText").Result;
            // the form is built once the terms are read (its join section shows them); the login text goes into it below
            Device.InvokeOnMainThreadAsync(loadElements).Wait();
            // The login text is fetched only outside the bonus world; otherwise it stays null and
            // the callback skips the web view.
            if(!Tools.IsBonusWorld)
                loginText = httpConnection.getDataList<jsonTextListItem>("logintext").Result;
            // All control changes are made here, so the page is updated on the UI thread only
            // after every blocking read has finished.
            Device.BeginInvokeOnMainThread(() =>
            {
                
                if (loginText != null)
                {
                    foreach (jsonTextListItem text in loginText)
                    {
                        loadingControlHelper.loadTextListItem(wvrLogin, text, 0, false);
                    }
                    
                }
                // slBonusPromotion can be null, so all three conditions must hold before any terms
                // item is added.
                if(slBonusPromotion!=null && Tools.IsBonusWorld && teilnahmebedinungtext!=null)
                {
                    foreach (jsonTextListItem text in teilnahmebedinungtext)
                    {
                        loadingControlHelper.loadTextListItem(slBonusPromotion, text, 0, false);
                    }

                }
                // A stored database login fills the user name, and the password the connection
                // logged in with; secure storage is consulted only when there is none.
                if (user != null)
                {
                    entryUserName.Text = user.UserName;
                    entryPasswort.Text = httpConnection.Password;
                }
                else if (rememberUserData)
                {
                    try
                    {
                        GetSecureLoginData();
                    }
                    catch { }


                }
                // Called last so that section visibility matches the current login state after the
                // fields have been filled.
                ToggleForm(httpConnection.loggedIn);
            });


        }

        /// <summary>
        /// Logged out shows the login text, forgot-password area, remember switch, buttons and
        /// credential frames; logged in shows logout, the user label and both change sections. It
        /// dispatches to the main thread itself, so any thread can call it.
        /// </summary>
        void ToggleForm(bool loggedIn)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                setIsVisible(wvrLogin, !loggedIn);
                setIsVisible(slPwdForgotton, !loggedIn);
                setIsVisible(btnLogout, loggedIn);
                setIsVisible(lblLoggedInUser, loggedIn);
                // The join section appears only for a logged-in user whose status is
                // nochNichtTeilnehmend. The cancel button and the promotion appear only for status
                // Status3WochenNichtTeilnehmend.
                setIsVisible(slJoinBonusProgram, loggedIn && httpConnection.BonusweltUserStatus == Gem2GoHttpConnection.eBonusweltUserStatus.nochNichtTeilnehmend);
                // These two views may not exist, so they are checked before visibility is set;
                // setIsVisible would skip a null view anyway.
                if (btnCancelBonusWorld != null)
                    setIsVisible(btnCancelBonusWorld, loggedIn && httpConnection.BonusweltUserStatus == Gem2GoHttpConnection.eBonusweltUserStatus.Status3WochenNichtTeilnehmend);
                if(slBonusPromotion!=null)
                    setIsVisible(slBonusPromotion, loggedIn && httpConnection.BonusweltUserStatus == Gem2GoHttpConnection.eBonusweltUserStatus.Status3WochenNichtTeilnehmend);
                // These two buttons are made visible regardless of login state.
                setIsVisible(btnJoinBonusWorld, true);
                setIsVisible(btnCancelJoinBonusWorld, true);
                setIsVisible(gridRememberData, !loggedIn);
                setIsVisible(btnGrid, !loggedIn);
                setIsVisible(framePasswort, !loggedIn);
                setIsVisible(frameUserName, !loggedIn);
                setIsVisible(slChangeUserData, loggedIn);
                setIsVisible(slChangeUserPwd, loggedIn);
            });
            

            
        }

        /// <summary>
        /// Switches between the login form and one of its sub-forms (registration, password
        /// forgotten): while the send buttons are hidden, the flags name the parts that show
        /// (contact data, control number, password confirmation, send buttons, remember switch;
        /// the password is hidden when the form does not ask for it); otherwise the login form
        /// comes back.
        /// </summary>
        void ToggleVisibility(bool newUser, bool pwdForgotten, bool pwdConfirm, bool submit, bool rememberData = false, bool hidePassword = false)
        {
            bool open = !gridBtnSubmit.IsVisible;
            setIsVisible(gNewUser, open && newUser);
            setIsVisible(gPwdForgottenUser, open && pwdForgotten);
            setIsVisible(framePasswortBestaetigen, open && pwdConfirm);
            setIsVisible(gridBtnSubmit, open && submit);
            setIsVisible(gridRememberData, !open || rememberData);
            setIsVisible(framePasswort, !open || !hidePassword);
            setIsVisible(btnGrid, !open);
            setIsVisible(slPwdForgotton, !open);
        }

        /// <summary>
        /// Keeps the form from being sent twice while it is on its way.
        /// </summary>
        void disableForm()
        {
            btnAbsenden.IsEnabled = false;
        }

        /// <summary>
        /// A link in the terms opens in the browser.
        /// </summary>
        bool OnStaticWebsitesClicked(object sender, Uri url)
        {
            if (url == null || !url.IsAbsoluteUri || url.ToString().StartsWith("about:blank"))
                return false;
            OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = url.OriginalString });
            return true;
        }

        async Task ShowLoadingIndicator(bool show, int delay, string text = null)
        {
            if (delay > 0)
                await Task.Delay(delay);
            busyLoader.setLoading(show, text);
        }

        /// <summary>
        /// Shows the messages of a refused input in one red sheet.
        /// </summary>
        Task handleError(List<string> errors, int status, string title)
        {
            ShowMessageInfoSheet(string.Join("\r\n\r\n", errors), true, LoadBottomInfoSheetEventArgs.Status.Red);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Asks whether to log out (the sheet's yes logs out and opens the municipality again);
        /// the button is ready again meanwhile.
        /// </summary>
        async Task logoutUser()
        {
            OnSwitchContent(this, GetLogoutBottomInfoSheet());
            await ShowLoadingIndicator(false, 0);
            btnLogout.Text = AppResourceTexts.frmLogout;
            btnLogout.IsEnabled = true;
        }

        /// <summary>
        /// Asks whether to leave the bonus programme, as logoutUser does for the login.
        /// </summary>
        async Task LogoutBonusWorld()
        {
            OnSwitchContent(this, GetCancelBonusWeltBottomInfoSheet());
            await ShowLoadingIndicator(false, 0);
            btnCancelBonusWorld.Text = AppResourceTexts.lblBonusVerlassen;
            btnCancelBonusWorld.IsEnabled = true;
        }

        /// <summary>
        /// The logged-in user joins the bonus programme under its terms; waiting promotion codes are
        /// redeemed and the municipality opens again at its start page with the new status and the
        /// success message.
        /// </summary>
        async Task JoinBonusProgram()
        {
            await ShowLoadingIndicator(true, 0, AppResourceTexts.lblBonusJetztMitmachen);
            int iRet = await httpConnection.setJoinBonusProgram(teilnahmebedinungtext != null && teilnahmebedinungtext.Count == 1 ? teilnahmebedinungtext[0].onrAsInt : 0, userAgent);
            if (iRet < 0)
            {
                await ShowLoadingIndicator(false, 0);
                ShowMessageInfoSheet(AppResourceTexts.dlgErrCouldNotLoadData, true, LoadBottomInfoSheetEventArgs.Status.Red);
                return;
            }
            userLoging login = SqlDatabase.userLoginGet(httpConnection.Gnr);
            if (login != null)
            {
                login.BonusStatusTypId = iRet;
                SqlDatabase.userLoginAdd(login);
            }
            httpConnection.BonusStatusTypId = iRet;
            await this.TryRedeemPromotionIds(false);
            OnGemeindeSwitch(httpConnection.Gnr, FavoritenView.GemeindeSwitchMode.ReloadGemeinde, true, new LoadBottomInfoSheetEventArgs()
            {
                Meldung = AppResourceTexts.lblBonusMitmachenSuccess.ToUpper(),
                FAMeldungIcon = FontAwesome.FACheckCircle,
                AutoHide = true,
                EStatus = LoadBottomInfoSheetEventArgs.Status.Green
            });
        }

        /// <summary>
        /// Empties every registration input and resets the salutation to its first entry; the
        /// username field is left as it is.
        /// </summary>
        void ClearForm()
        {
            entryPasswort.Text = "";
            entryPasswortBestaetigen.Text = "";
            entryEMail.Text = "";
            entryVTitel.Text = "";
            entryVName.Text = "";
            entryNName.Text = "";
            entryHTitel.Text = "";
            entryPlz.Text = "";
            entryOrt.Text = "";
            entryStrasse.Text = "";
            entryHnr.Text = "";
            entryMobil.Text = "";
            entryWeb.Text = "";
            comboAnrede.SelectedIndex = 0;
        }

        /// <summary>
        /// Returns true when sending must be blocked, which is the opposite of "valid". Every
        /// failing field adds its message followed by a blank line, so one alert lists all
        /// problems. First name and last name are always checked, e-mail whenever the form has one.
        /// Phone and web are checked only when filled in. Without entries given, the registration
        /// form's are checked.
        /// </summary>
        bool CheckKontaktFields(out string errorText) => CheckKontaktFields(out errorText, entryEMail, entryVName, entryNName, entryMobil, entryWeb);

        bool CheckKontaktFields(out string errorText, TorreviaMaterialTextField entryEMail, TorreviaMaterialTextField entryVName, TorreviaMaterialTextField entryNName, TorreviaMaterialTextField entryMobil, TorreviaMaterialTextField entryWeb)
        {
            bool absendeSperre = false;
            errorText = "";

            string errorEMail;
            if (entryEMail != null && entryEMail.isInputInvalid(ContactData.emailValidationRegex, out errorEMail))
            {
                errorText += String.Format(AppResourceTexts.frmErrorEmail, entryEMail.Placeholder) + "\r\n\r\n";
                absendeSperre = true;
            }

            string errorVName;
            // Uses isInputInvalid with the pattern \w+, so a name like "Anna" passes the pattern.
            if (entryVName.isInputInvalid(@"\w+", out errorVName))
            {
                errorText += String.Format(AppResourceTexts.frmErrorRequiredField, entryVName.Placeholder) + "\r\n\r\n";
                absendeSperre = true;
            }

            string errorNName;
            if (entryNName.isInputInvalid(@"\w+", out errorNName))
            {
                errorText += String.Format(AppResourceTexts.frmErrorRequiredField, entryNName.Placeholder) + "\r\n\r\n";
                absendeSperre = true;
            }

            // A null Text counts as empty, and trimming makes whitespace-only input count as not
            // entered, so the optional phone check is skipped.
            string mobil = entryMobil.Text != null ? entryMobil.Text.Trim() : "".Trim();
            // An invalid number turns the input red with white text. Otherwise the normal
            // background is restored, so an error marker from an earlier attempt disappears once
            // the field is fixed or emptied.
            if (!String.IsNullOrEmpty(mobil) && !ContactData.isTelefonValid(mobil))
            {
                errorText += String.Format(AppResourceTexts.frmErrorTelNumber, entryMobil.Placeholder) + "\r\n\r\n";
                entryMobil.SetInputBackgroundColor("ColorRed", "White");
                absendeSperre |= true;
            }
            else
            {
                entryMobil.SetInputBackgroundColor("ColorBackgroundOdd", null);
            }

            // Follows the same rule as the phone field: optional, trimmed, and coloured red only
            // when non-empty and rejected by ContactData.isWebValid.
            string web = entryWeb.Text != null ? entryWeb.Text.Trim() : "".Trim();
            if (!String.IsNullOrEmpty(web) && !ContactData.isWebValid(web))
            {
                errorText += String.Format(AppResourceTexts.frmErrorWeb, entryWeb.Placeholder) + "\r\n\r\n";
                entryWeb.SetInputBackgroundColor("ColorRed", "White");
                absendeSperre |= true;
            }
            else
            {
                entryWeb.SetInputBackgroundColor("ColorBackgroundOdd", null);
            }

            return absendeSperre;

        }


        /// <summary>
        /// Does nothing for null views, so callers can pass sections that were never built. Hidden
        /// views are also moved left by appContainerOutOfBounds. Showing resets TranslationX before
        /// setting IsVisible, so the view does not flash at the shifted position.
        /// </summary>
        public void setIsVisible(View container, bool isVisible)
        {
            if (container != null)
            {
                if (isVisible)
                {
                    container.TranslationX = 0;
                    container.IsVisible = true;
                }
                else
                {
                    container.IsVisible = false;
                    container.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                }
            }
        }
        /// <summary>
        /// Builds a collapsible section with a two-column grid for editing contact data. Each new
        /// row is added first, and its children go into row Count - 1, which is the row just added.
        /// Pairs of inputs share a row in columns 0 and 1. entryUserName must already exist,
        /// because its font size is read here.
        /// </summary>
        StackLayout GetChangeUserDataView()
        {
            StackLayout container = new StackLayout() { Spacing = 0 };
            


            setIsVisible(container, false);

            // Two equal star columns split the width evenly between the paired inputs.
            Grid gUserData = new Grid() { ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) }, new ColumnDefinition() { Width = new GridLength(0.5, GridUnitType.Star) } }, ColumnSpacing = 10 };

            

            TextLabel lblAnrede = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
            lblAnrede.CustomFont = TextLabel.FontStyle.Default;
            lblAnrede.Text = AppResourceTexts.frmAnrede;
            // Copies the font size of the username field so the salutation label matches the other
            // form inputs.
            lblAnrede.CustomFontSize = entryUserName.TextFontSize;
            comboAnredeChange = new FilterCombo(AppResourceTexts.frmAnrede, false, false, null, lblAnrede);
            List<ListBoxHelper.ListBoxEntry> comboAnredeEntryList = new List<ListBoxHelper.ListBoxEntry>();

            comboAnredeEntryList = new List<ListBoxHelper.ListBoxEntry>();
            // The Value of the selected entry is what the save handler sends as the salutation,
            // through SelectedValue.ToString(). SelectedIndex 0 then preselects this first entry.
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeKeineAuswahl, Value = 523 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeHerr, Value = 520 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeFrau, Value = 521 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeDamenHerren, Value = 522 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeFamilie, Value = 524 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeVerein, Value = 525 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeOrg, Value = 526 });
            comboAnredeEntryList.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeFirma, Value = 527 });

            comboAnredeChange.ComboBoxSource = comboEntryList = comboAnredeEntryList;
            comboAnredeChange.comboBox.ShowBorder = false;
            comboAnredeChange.SelectedIndex = 0;

            // On iOS the left padding is ContentSpacingLeft divided by 2 and the top and bottom
            // spacing is applied; elsewhere it is divided by 1.5 with no vertical padding. For
            // example, a spacing of 30 gives 15 on iOS and 20 on other platforms.
            Grid gAnrede = new Grid() { ColumnDefinitions = { new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() { Width = GridLength.Star } }, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / (Device.RuntimePlatform == Device.iOS ? 2d : 1.5), Device.RuntimePlatform == Device.iOS ? (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop) : 0, 0, Device.RuntimePlatform == Device.iOS ? (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot) : 0) };
            gAnrede.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
            lblAnrede.VerticalTextAlignment = TextAlignment.Center;
            gAnrede.Children.Add(lblAnrede, 0, 0);
            gAnrede.Children.Add(comboAnredeChange, 1, 0);
            // A borderless rounded frame clips the salutation row. It is placed in the first grid
            // row and spans both columns.
            TorreviaPancake fAnrede = new TorreviaPancake();
            fAnrede.Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent };
            fAnrede.CornerRadius = 10 * LayoutSettings.reduzeFaktor;
            fAnrede.Padding = 0;
            fAnrede.Content = gAnrede;
            fAnrede.HasShadow = false;
            fAnrede.IsClippedToBounds = true;
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(fAnrede, 0, gUserData.RowDefinitions.Count - 1);
            Grid.SetColumnSpan(fAnrede, 2);

            TorreviaMaterialTextField entryVTitel = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmVTitel, };
            TorreviaPancake pancakeVTitel = entryVTitel.GetFormInput(false, true, true);
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(pancakeVTitel, 0, gUserData.RowDefinitions.Count - 1);
            TorreviaMaterialTextField entryVName = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmVorname, };
            TorreviaPancake pancakeVName = entryVName.GetFormInput(true, true, true);
            gUserData.Children.Add(pancakeVName, 1, gUserData.RowDefinitions.Count - 1);

            TorreviaMaterialTextField entryNName = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmNachname, };
            TorreviaPancake pancakeNName = entryNName.GetFormInput(true, true, true);
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(pancakeNName, 0, gUserData.RowDefinitions.Count - 1);
            TorreviaMaterialTextField entryHTitel = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmHTitel, };
            TorreviaPancake pancakeHTitel = entryHTitel.GetFormInput(false, true, true);
            gUserData.Children.Add(pancakeHTitel, 1, gUserData.RowDefinitions.Count - 1);

            TorreviaMaterialTextField entryPlz = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmPlz, };
            TorreviaPancake pancakePlz = entryPlz.GetFormInput(false, true, true);
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(pancakePlz, 0, gUserData.RowDefinitions.Count - 1);
            TorreviaMaterialTextField entryOrt = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmOrt, };
            TorreviaPancake pancakeOrt = entryOrt.GetFormInput(false, true, true);
            gUserData.Children.Add(pancakeOrt, 1, gUserData.RowDefinitions.Count - 1);

            TorreviaMaterialTextField entryStrasse = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmStrasse, };
            TorreviaPancake pancakeStrasse = entryStrasse.GetFormInput(false, true, true);
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(pancakeStrasse, 0, gUserData.RowDefinitions.Count - 1);
            TorreviaMaterialTextField entryHnr = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmHnr, };
            TorreviaPancake pancakeHnr = entryHnr.GetFormInput(false, true, true);
            gUserData.Children.Add(pancakeHnr, 1, gUserData.RowDefinitions.Count - 1);

            TorreviaMaterialTextField entryMobil = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmMobil };
            // A phone-number input type so the platform offers a matching keyboard; validation
            // still happens in CheckKontaktFields.
            entryMobil.InputType = MaterialTextFieldInputType.PhoneNumber;
            TorreviaPancake pancakeMobil = entryMobil.GetFormInput(false, true, true); ;
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(pancakeMobil, 0, gUserData.RowDefinitions.Count - 1);
            TorreviaMaterialTextField entryWeb = new TorreviaMaterialTextField { Placeholder = AppResourceTexts.frmWeb };
            entryWeb.InputType = MaterialTextFieldInputType.Url;
            TorreviaPancake pancakeWeb = entryWeb.GetFormInput(false, true, true);
            gUserData.Children.Add(pancakeWeb, 1, gUserData.RowDefinitions.Count - 1);
            TorreviaButton btnSubmit = new TorreviaButton(AppResourceTexts.lblSpeichern);
            // Stops silently without a connection, then shows a plausibility alert if validation
            // blocks sending. Otherwise it shows the loading overlay and awaits the server save.
            // The overlay is hidden on both success and failure, before the alert appears.
            btnSubmit.Clicked += async (s, e) =>
            {
                if (!(await Gem2GoHttpConnection.CheckInteretConnection())) return;


                bool absendeSperre = CheckKontaktFields(out string errorText, null, entryVName, entryNName, entryMobil, entryWeb);
                if (absendeSperre)
                {
                    string errorTitle = AppResourceTexts.msgErrorPlausi;

                    await App.Current.MainPage.DisplayAlert(errorTitle, errorText, AppResourceTexts.msgcOk);
                    return;
                }
                try
                {
                    string vorname = entryVName.Text;
                    string nachname = entryNName.Text;
                    string strasse = entryStrasse.Text;
                    string hnr = entryHnr.Text;
                    string plz = entryPlz.Text;
                    string ort = entryOrt.Text;
                    // SelectedValue is the Value of the chosen entry, turned into text for the
                    // request; SelectedIndex is set to 0 at build time.
                    string anrede = comboAnredeChange.SelectedValue.ToString();
                    string email = entryEMail.Text;
                    string wwwLink = entryWeb.Text;
                    // Username and password come from the active connection, not from the form, so
                    // the save is sent under the logged-in account.
                    string userName = httpConnection.Username;
                    string pwd = httpConnection.Password;
                    // The busy overlay covers the page while the save is running.
                    busyLoader.setLoading(true);
                    zentero.data.json.jsonKontaktdaten kk = await httpConnection.saveKontaktAsync(anrede, email, vtitel: entryVTitel.Text, vname: vorname, ntitel: entryHTitel.Text, name: nachname, str: strasse, hnr: hnr, plz: plz, ort: ort, telefon: entryMobil.Text, www: wwwLink, user:userName, pwd: pwd);
                    // the section loads the user's data anew when it opens again
                    benutzerDaten = null;
                    busyLoader.setLoading(false);
                    // The confirmation uses the first and last name returned by the server in kk,
                    // not the values that were typed in.
                    await App.Current.MainPage.DisplayAlert("ok", string.Format(AppResourceTexts.lblUserDatenSaved, kk.vname, kk.name), AppResourceTexts.msgcOk);
                }
                catch (Exception ex)
                {
                    // Only the exception message is logged, and the user sees a general connection
                    // error whatever the cause was.
                    Logger.Log("SaveFrmKontakt: " + ex.Message);
                    busyLoader.setLoading(false);
                    await App.Current.MainPage.DisplayAlert(AppResourceTexts.msgErrorConnect, AppResourceTexts.msgErrorConnectForm, AppResourceTexts.msgcOk);
                }


            };
            // The save button takes its own last row and spans both columns, below all input
            // pairs.
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(btnSubmit, 0, gUserData.RowDefinitions.Count - 1);
            Grid.SetColumnSpan(btnSubmit, 2);

            setIsVisible(gUserData, false);

            // Passes the grid to GetExpandableContainer through a factory, with the header text
            // and user icon, and then adds 8 units of padding around the expandable section.
            EventHandler openUserData = null;
            StackLayout container1 = new StackLayout
            {
                Children =
                {

                    LayoutSettings.GetExpandableContainer(() => { return gUserData; }, out StackLayout slChangeUserDataContent, out Grid gridHeader, out Label lblHeader, out Label imgFont, out Label imgFontExpander, out TorreviaPancake frameExpander, AppResourceTexts.lblBenutzerdatenAendern, false,FontAwesome.FAUser, (s, e) => openUserData(s, e))
                },
                Padding = 8
            };
            // The header opens and closes the section through enhClickViewChangeUserDataOnTapped,
            // which fills the user's data into the fields of these names: they are pointed at this
            // section's controls first (the password section points the expander ones at its own).
            openUserData = (s, e) =>
            {
                (this.gUserData, this.slChangeUserDataContent, this.gridHeader, this.lblHeader, this.imgFont, this.imgFontExpander, this.frameExpander) = (gUserData, slChangeUserDataContent, gridHeader, (TextLabel)lblHeader, (FontAwesomeIconTextLabel)imgFont, (FontAwesomeIconTextLabel)imgFontExpander, frameExpander);
                (this.entryVTitel, this.entryVName, this.entryNName, this.entryHTitel, this.entryPlz, this.entryOrt, this.entryStrasse, this.entryHnr, this.entryMobil, this.entryWeb) = (entryVTitel, entryVName, entryNName, entryHTitel, entryPlz, entryOrt, entryStrasse, entryHnr, entryMobil, entryWeb);
                enhClickViewChangeUserDataOnTapped(s, e);
            };

            setIsVisible(container, false);
            
            container.Padding = 2;
            container.Children.Add(container1);
            return container;
        }

    }
}
