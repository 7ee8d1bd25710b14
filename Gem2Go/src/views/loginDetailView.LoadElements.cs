/*
 * Builds the whole login view in code. The parts are a registration web view, the credentials
 * form, the contact-data grid for new users, the forgotten-password grid, the bonus consent
 * section, the button rows and the logged-in area. All are stacked in one form container in the
 * order they are added, which is also their top-to-bottom order. Most parts start hidden and are
 * shown later through ToggleVisibility, ToggleForm and setIsVisible, so the fields assigned here
 * must exist before those calls run. Bonus-world parts are created only when Tools.IsBonusWorld is
 * set. Button handlers hand the real work to OnbtnClicked, BtnSubmitCmd, logoutUser,
 * LogoutBonusWorld and JoinBonusProgram.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Gem2Go;
using Gem2Go.Contracts;
using Gem2Go.Contracts.Views;


using zentero.data.sql;


using static zentero.data.sql.itemBase;





using Syncfusion.SfRangeSlider.XForms;

using FFImageLoading;
using FFImageLoading.Transformations;
using Gem2Go.Api.TalberexMobileApi;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Shapes;
using static Gem2Go.LayoutSettings;
using System.Net.Http;
using Xamarin.Essentials;
using XF.Material.Forms.UI;

using ZXing.Net.Mobile.Forms;

namespace Gem2Go.views
{
public partial class loginDetailView : MasterDetailView, IGemeindeStartView
{
    /// <summary>
    /// httpConnection is dereferenced without a null check for the language id. loginText and user
    /// are checked for null before use.
    /// </summary>
    public void loadElements()
    {

        // The start elements get the login caption; the action-bar flag is true when the view has
        // no action-bar items.
        LoadStartElements(null, AppResourceTexts.frmLogin, null, !hasActionBarItems(), false, false, true, null);
        wvrLogin = new WebViewRender();
        var instanceUrl = Tools.instanceRootDomain;
        var partUrl = "system/web/benutzer.aspx?sprache=";
        var lang = httpConnection.SprachId;
        // The register link is the instance root, then the fixed benutzer.aspx path, then the
        // language id; a SprachId of 1 ends in ?sprache=1. The link is inserted into the register
        // resource text through string.Format, so that text decides where the link appears.
        var url = instanceUrl + partUrl + lang;
        string registerHtml = string.Format(Tools.IsBonusWorld ? AppResourceTexts.lblRegisterBonuswelt : AppResourceTexts.lblRegister, url);
        // Extra login text is appended only when exactly one entry with non-empty text was loaded.
        if (loginText != null && loginText.Count == 1 && !string.IsNullOrEmpty(loginText[0].text))
        {
            registerHtml += loginText[0].text;
        }
        wvrLogin.HtmlBodyContent = registerHtml;
        addContainer(ContainerType.FullWidth, wvrLogin);

        var stack = new StackLayout();
        addContainer(ContainerType.FormInput, stack, true, true, false);
        slPwdForgotton = new StackLayout() { Spacing = 0 };
        btnPwdForgotten = new TorreviaButton(AppResourceTexts.lblPwdForgotten);
        // The six-flag ToggleVisibility call sets the layout reached from this button; each button
        // below passes its own flag pattern.
        btnPwdForgotten.Clicked += delegate
        {
            ToggleVisibility(false, true, false, true, false, true);

        };
        slPwdForgotton.Children.Add(btnPwdForgotten);

        slPwdForgotton.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
        addContainer(ContainerType.FormInput, slPwdForgotton, Tools.IsBonusWorld, true, false);

        // TabIndex 0 to 2, together with ReturnType.Next, lets the keyboard step from user name to
        // password to confirmation.
        entryUserName = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmUserName, TabIndex = 0, ReturnType = ReturnType.Next };
        entryPasswort = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmPassword, InputType = MaterialTextFieldInputType.Password, TabIndex = 1, ReturnType = ReturnType.Next };
        entryPasswortBestaetigen = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.btnConfirmPassword, InputType = MaterialTextFieldInputType.Password, TabIndex = 2, ReturnType = ReturnType.Next };

       


        frameUserName = entryUserName.GetFormInput(true, false, true);
        stack.Children.Add(frameUserName);

        framePasswort = entryPasswort.GetFormInput(true, false, true);
        stack.Children.Add(framePasswort);

        // GetSecureLoginData runs once both the user-name and password entries exist, and before
        // the confirmation entry is built.
        GetSecureLoginData();

        framePasswortBestaetigen = entryPasswortBestaetigen.GetFormInput(true, false, true);
        // The confirmation frame starts hidden; the registration steps show it later.
        setIsVisible(framePasswortBestaetigen, false);
        stack.Children.Add(framePasswortBestaetigen);


        gridRememberData = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = GridLength.Auto },
                new ColumnDefinition() { Width = GridLength.Star }
            },
            ColumnSpacing = 10,
            IsVisible = false
        };
        rememberDataCheckbox = new PushSwitch(AppResourceTexts.frmSaveLoginData, null, false);
        // The switch starts from the stored rememberUserData flag, and the login button reads it
        // back when tapped.
        rememberDataCheckbox.IsSwitchOn = rememberUserData ? SwitchStatus.SWITCH_ON : SwitchStatus.SWITCH_OFF;
        rememberDataCheckbox.VerticalOptions = LayoutOptions.CenterAndExpand;
        rememberDataCheckbox.HorizontalOptions = LayoutOptions.StartAndExpand;
        var labelRememberData = LayoutSettings.getLayoutLabel(LabelLayout.LabelDetailViewText);
        labelRememberData.Text = AppResourceTexts.frmSaveLoginData;
        labelRememberData.HorizontalTextAlignment = TextAlignment.Start;
        labelRememberData.VerticalTextAlignment = TextAlignment.Center;
        gridRememberData.Children.Add(rememberDataCheckbox, 0,0);
        gridRememberData.Children.Add(labelRememberData, 1,0);
        stack.Children.Add(gridRememberData);


        // Two equal columns. Rows are appended one at a time and each element goes into the last
        // row (RowDefinitions.Count - 1). An element that starts a row adds a RowDefinition first,
        // and the next element goes into column 1 of that same row, so fields sit in pairs.
        gNewUser = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) },
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) }
            },
            ColumnSpacing = 10
        };
        setIsVisible(gNewUser, false);

        var labelHeaderData = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
        labelHeaderData.LineBreakMode = LineBreakMode.WordWrap;
        labelHeaderData.HorizontalTextAlignment = TextAlignment.Center;
        labelHeaderData.VerticalTextAlignment = TextAlignment.Center;

        labelHeaderData.Text = AppResourceTexts.lblContactData.ToUpper();
        // The header row is twice the label's font size high; a size of 16 gives a row of 32.
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = labelHeaderData.CustomFontSize * 2 });
        gNewUser.Children.Add(labelHeaderData, 0, gNewUser.RowDefinitions.Count - 1);
        Grid.SetColumnSpan(labelHeaderData, 2);

        //***************
        //add email entry
        //****************
        entryEMail = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmEMail, TabIndex = 0, ReturnType = ReturnType.Next };
        entryEMail.InputType = MaterialTextFieldInputType.Email;
        // The e-mail field spans both columns and uses the Email keyboard.
        var formInputMail = entryEMail.GetFormInput(true, true, true);
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(formInputMail, 0, gNewUser.RowDefinitions.Count - 1);
        Grid.SetColumnSpan(formInputMail, 2);

        //***************
        //add combo box
        //****************
        var label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFormInputLabel);
        label.CustomFont = TextLabel.FontStyle.Default;
        label.Text = AppResourceTexts.frmAnrede;
        // The salutation label takes the user-name entry's font size, so it matches the text
        // fields around it.
        label.CustomFontSize = entryUserName.TextFontSize;

        comboAnrede = new FilterCombo(AppResourceTexts.frmAnrede, false,false,null,label, false, false);
        var list = new List<ListBoxHelper.ListBoxEntry>();


        // Each salutation carries a fixed Value. Index 0 is preselected below, so an untouched
        // combo holds the entry whose Value is 523.
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeKeineAuswahl, Value = 523 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeHerr, Value = 520 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeFrau, Value = 521 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeDamenHerren, Value = 522 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeFamilie, Value = 524 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeVerein, Value = 525 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeOrg, Value = 526 });
        list.Add(new ListBoxHelper.ListBoxEntry() { Text = AppResourceTexts.frmAnredeFirma, Value = 527 });

        comboAnrede.ComboBoxSource = list;
        comboAnrede.comboBox.ShowBorder = false;
        comboAnrede.SelectedIndex = 0;


        // Padding depends on the platform. On iOS the left spacing is halved and the detail top
        // and bottom spacing are added; elsewhere the left spacing is divided by 1.5 and top and
        // bottom are 0. A left spacing of 15 gives 7.5 on iOS and 10 elsewhere.
        var gridAnrede = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = GridLength.Auto },
                new ColumnDefinition() { Width = GridLength.Star }
            },


            Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / (Device.RuntimePlatform == Device.iOS ? 2 : 1.5), Device.RuntimePlatform == Device.iOS ? (int)LayoutSettings.getLayoutHeight(LayoutHeight.DetailSpacingTop) : 0, 0, Device.RuntimePlatform == Device.iOS ? (int)LayoutSettings.getLayoutHeight(LayoutHeight.DetailSpacingBot) : 0)
        };

        gridAnrede.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundOdd)));
        label.VerticalTextAlignment = TextAlignment.Center;
        gridAnrede.Children.Add(label, 0, 0);
        gridAnrede.Children.Add(comboAnrede, 1, 0);


        // The frame drops the border and clips the grid to rounded corners scaled by reduzeFaktor.
        var frameAnrede = new TorreviaPancake()
        {
            Border = new TorreviaBorder() { Thickness = 0, Color = Color.Transparent },
            CornerRadius = 10 * LayoutSettings.reduzeFaktor,
            Padding = 0,
            Content = gridAnrede,
            HasShadow = false,
            IsClippedToBounds = true
        };
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(frameAnrede, 0, gNewUser.RowDefinitions.Count - 1);
        Grid.SetColumnSpan(frameAnrede, 2);




        // Tab indices restart at 0 with the e-mail entry and run 1 to 10 over the paired rows:
        // titles and names, postcode and town, street and number, mobile and web.
        entryVTitel = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmVTitel, TabIndex = 1, ReturnType = ReturnType.Next };
        var formInputT1 = entryVTitel.GetFormInput(false, true, true);
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(formInputT1, 0, gNewUser.RowDefinitions.Count - 1);

        entryVName = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmVorname, TabIndex = 2, ReturnType = ReturnType.Next };
        var formInputT2 = entryVName.GetFormInput(true, true, true);
        gNewUser.Children.Add(formInputT2, 1, gNewUser.RowDefinitions.Count - 1);

        entryNName = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmNachname, TabIndex = 3, ReturnType = ReturnType.Next };
        var formInput1 = entryNName.GetFormInput(true, true, true);
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(formInput1, 0, gNewUser.RowDefinitions.Count - 1);


        entryHTitel = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmHTitel, TabIndex = 4, ReturnType = ReturnType.Next };
        var formInputA = entryHTitel.GetFormInput(false, true, true);
        gNewUser.Children.Add(formInputA, 1, gNewUser.RowDefinitions.Count - 1);

        entryPlz = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmPlz, TabIndex = 5, ReturnType = ReturnType.Next };
        var formInput2 = entryPlz.GetFormInput(false, true, true);
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(formInput2, 0, gNewUser.RowDefinitions.Count - 1);

        entryOrt = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmOrt, TabIndex = 6, ReturnType = ReturnType.Next };
        var formInput3 = entryOrt.GetFormInput(false, true, true);
        gNewUser.Children.Add(formInput3, 1, gNewUser.RowDefinitions.Count - 1);

        entryStrasse = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmStrasse, TabIndex = 7, ReturnType = ReturnType.Next };
        var formInput4 = entryStrasse.GetFormInput(false, true, true);
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(formInput4, 0, gNewUser.RowDefinitions.Count - 1);

        entryHnr = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmHnr, TabIndex = 8, ReturnType = ReturnType.Next };
        var formInput5 = entryHnr.GetFormInput(false, true, true);
        gNewUser.Children.Add(formInput5, 1, gNewUser.RowDefinitions.Count - 1);

        entryMobil = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmMobil, TabIndex = 9, ReturnType = ReturnType.Next };
        entryMobil.InputType = MaterialTextFieldInputType.Telephone;
        var formInput6 = entryMobil.GetFormInput(false, true, true);
        gNewUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gNewUser.Children.Add(formInput6, 0, gNewUser.RowDefinitions.Count - 1);

        entryWeb = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.frmWeb, TabIndex = 10, ReturnType = ReturnType.Next };
        entryWeb.InputType = MaterialTextFieldInputType.Url;
        var formInputX = entryWeb.GetFormInput(false, true, true);
        gNewUser.Children.Add(formInputX, 1, gNewUser.RowDefinitions.Count - 1);



        gPwdForgottenUser = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) },
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) }
            },
            ColumnSpacing = 10
        };
        setIsVisible(gPwdForgottenUser, false);

        //lblControlNumber
        var slContr = new StackLayout()
        {
            Spacing = 0,
            VerticalOptions = LayoutOptions.End
        };
        var lblControlNumber = LayoutSettings.getLayoutLabel(LabelLayout.LabelFormInputLabel);
        lblControlNumber.Text = AppResourceTexts.frmControlNumberInput;
        slContr.Children.Add(lblControlNumber);
        gPwdForgottenUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gPwdForgottenUser.Children.Add(slContr, 0, gPwdForgottenUser.RowDefinitions.Count - 1);
        Grid.SetColumnSpan(slContr, 2);

        lblControlNumber2 = LayoutSettings.getLayoutLabel(LabelLayout.LabelFormInputLabel);
        lblControlNumber2.CustomFont = TextLabel.FontStyle.OpenSansBold;
        // Random.Next excludes its upper bound, so the control number is a five-digit value from
        // 10000 to 99998. A new number is drawn each time loadElements runs.
        lblControlNumber2.Text = new Random().Next(10000, 99999).ToString() ?? "";
        gPwdForgottenUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gPwdForgottenUser.Children.Add(lblControlNumber2, 0, gPwdForgottenUser.RowDefinitions.Count - 1);
        Grid.SetColumnSpan(lblControlNumber2, 2);

        // The user types into this entry; the forgotten-password handler refuses to send while it
        // is empty.
        entryControlPwdForgotten = new TorreviaMaterialTextField() { Placeholder = AppResourceTexts.lblKontrollnummer };
        var formInputP = entryControlPwdForgotten.GetFormInput(true, true, true);
        gPwdForgottenUser.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
        gPwdForgottenUser.Children.Add(formInputP, 0, gPwdForgottenUser.RowDefinitions.Count - 1);
        Grid.SetColumnSpan(formInputP, 2);



        btnWeiter = new TorreviaButton(AppResourceTexts.lblWeiter);
        btnAbsenden = new TorreviaButton(AppResourceTexts.frmSend);
        btnBack = new TorreviaButton(AppResourceTexts.lblZurueck);
        btnBack.Clicked += delegate
        {


            ToggleVisibility(true, false, true, true, true);
        };
        setIsVisible(btnWeiter, false);
        // disableForm runs before the submit command, and the send button is enabled again once
        // the awaited command returns.
        btnAbsenden.Clicked += async delegate
        {
            {
                disableForm();
                await BtnSubmitCmd(btnAbsenden, EventArgs.Empty);
                btnAbsenden.IsEnabled = true;


            }
        };
        // Weiter's flag pattern has four entries, unlike the five used by back and new user.
        btnWeiter.Clicked += delegate
        {
            ToggleVisibility(false, false, false, true);
        };
        gridBtnSubmit = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) },
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) }
            },
            ColumnSpacing = 10
        };
        setIsVisible(gridBtnSubmit, false);
        gridBtnSubmit.Children.Add(btnBack, 0, 0);
        gridBtnSubmit.Children.Add(btnWeiter, 1, 0);
        // Weiter and Absenden share cell (1,0) of the submit row, so visibility decides which one
        // appears; the layouts set elsewhere show one or the other.
        gridBtnSubmit.Children.Add(btnAbsenden, 1, 0);

        stack.Children.Add(gNewUser);



        // The consent section and its two buttons are created only in the bonus world. The
        // constructor's handlers check slJoinBonusProgram for null for that reason.
        if (Tools.IsBonusWorld)
        {
        slJoinBonusProgram = new StackLayout()
        {
            Padding = new Thickness(0,0,0, (int)LayoutSettings.getLayoutHeight(LayoutHeight.DetailSpacingBot))
        };
        var labelHeaderBonus = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
        labelHeaderBonus.LineBreakMode = LineBreakMode.WordWrap;
        labelHeaderBonus.HorizontalTextAlignment = TextAlignment.Center;
        
        labelHeaderBonus.Text =  AppResourceTexts.lblBonusZustimmungBonusProgramHeader.ToUpper();
        slJoinBonusProgram.Children.Add(labelHeaderBonus);


        var labelBonusInfo = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
        labelBonusInfo.LineBreakMode = LineBreakMode.WordWrap;
        labelBonusInfo.HorizontalTextAlignment = TextAlignment.Start;
        labelBonusInfo.Text =  AppResourceTexts.lblBonusZustimmungBonusInfo;
        slJoinBonusProgram.Children.Add(labelBonusInfo);

        var gridBonusProgram = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() {Width = GridLength.Auto},
                new ColumnDefinition() {Width = GridLength.Star}
            },
            ColumnSpacing = 10
        };




        swJoinBonusProgram = new PushSwitch(AppResourceTexts.lblBonusZustimmungTeilnahme,null,false);
        swJoinBonusProgram.VerticalOptions = LayoutOptions.StartAndExpand;
        swJoinBonusProgram.HorizontalOptions = LayoutOptions.StartAndExpand;
        gridBonusProgram.Children.Add(swJoinBonusProgram, 0, 0);

        // AllowLinkKlick makes the terms text tappable; taps are routed to
        // OnStaticWebsitesClicked.
        wvrJoinBonusProgram= new WebViewRender() {AllowLinkKlick = true};
        wvrJoinBonusProgram.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));

        wvrJoinBonusProgram.OnNavigateTo +=  OnStaticWebsitesClicked ;
        wvrJoinBonusProgram.HorizontalOptions = LayoutOptions.FillAndExpand;
        wvrJoinBonusProgram.VerticalOptions = LayoutOptions.FillAndExpand;

        // Visibility and other property changes of the section reach
        // SlJoinBonusProgramOnPropertyChanged.
        slJoinBonusProgram.PropertyChanged += SlJoinBonusProgramOnPropertyChanged;




        gridBonusProgram.Children.Add(wvrJoinBonusProgram, 1, 0);
        slJoinBonusProgram.Children.Add(gridBonusProgram);


            btnJoinBonusWorld = new TorreviaButton(AppResourceTexts.lblBonusJetztMitmachen);
            btnJoinBonusWorld.Clicked += async delegate
            {

                // Without consent, the loading indicator is called with false and 400, and the
                // consent error is reported through handleError. JoinBonusProgram runs only when
                // the switch is not off.
                if (swJoinBonusProgram.IsSwitchOn  == SwitchStatus.SWITCH_OFF)
                {
                    var errlst = new List<string>
                    {
                        AppResourceTexts.msgErrBonusZustimmung
                    };

                    await ShowLoadingIndicator(false, 400);

                    await handleError(errlst, 0, "");



                    return;
                }

                await JoinBonusProgram();



            };
            btnCancelJoinBonusWorld =  new TorreviaButton(AppResourceTexts.btnCancel);
            btnCancelJoinBonusWorld.Clicked += delegate
            {
                // Cancelling the join uses five flags, the first three false, unlike the back
                // button's pattern.
                ToggleVisibility(false, false, false, true, true);

                
            };
        // Join and cancel sit below the consent switch; the whole section starts hidden.
        slJoinBonusProgram.Children.Add(btnJoinBonusWorld);
        slJoinBonusProgram.Children.Add(btnCancelJoinBonusWorld);

        setIsVisible(slJoinBonusProgram, false);
        stack.Children.Add(slJoinBonusProgram);
        }


        stack.Children.Add(gPwdForgottenUser);
        stack.Children.Add(gridBtnSubmit);

        btnLogout = new TorreviaButton(AppResourceTexts.frmLogout);
        setIsVisible(btnLogout, false);


        btn = new TorreviaButton(AppResourceTexts.frmLogin);
        // Taps while the button is disabled are ignored. The login and new-user buttons are both
        // disabled and the label changes to a wait text before OnbtnClicked runs; this handler
        // doesn't re-enable them.
        btn.Clicked += async delegate
        {
            if (btn.IsEnabled == false)
                return;

            btn.IsEnabled = false;
            btnNewUser.IsEnabled = false;
            btn.Text = AppResourceTexts.lblBitteWarten;


            // The remember choice is read at tap time, so the login uses the switch state the user
            // last set.
            rememberUserData = (rememberDataCheckbox.IsSwitchOn == SwitchStatus.SWITCH_ON);

            if (!string.IsNullOrEmpty(entryUserName.Text))
            {
                // Surrounding spaces are trimmed from the user name before login; an empty or null
                // name is left as is.
                entryUserName.Text = entryUserName.Text.Trim();
            }

            OnbtnClicked(btn, EventArgs.Empty);

        };

        btnNewUser = new TorreviaButton(AppResourceTexts.lblNewUser);
        btnNewUser.Clicked += delegate
        {
            // Same flags as the back button, so new user and back lead to the same layout.
            ToggleVisibility(true, false, true, true, true);

        };
        btnGrid = new Grid()
        {
            ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) },
                new ColumnDefinition() { Width = new GridLength(.5, GridUnitType.Star) }
            }
        };
        btnGrid.Children.Add(btn, 0, 0);
        btnGrid.Children.Add(btnNewUser, 1, 0);


        stack.Children.Add(btnGrid);




        btnLogout.Clicked += async delegate
        {

            // A second tap during logout is ignored because the button is disabled right after the
            // wait text is set.
            if (btnLogout.IsEnabled == false)
                return;
            btnLogout.Text = AppResourceTexts.lblBitteWarten;
            btnLogout.IsEnabled = false;

            await ShowLoadingIndicator(true, 0, AppResourceTexts.frmLogout);

            await logoutUser();

        };
        lblLoggedInUser = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
        setIsVisible(lblLoggedInUser, false);
        stack.Children.Add(lblLoggedInUser);

        slChangeUserPwd = GetChangeUserPwdView();
        stack.Children.Add(slChangeUserPwd);

        slChangeUserData = GetChangeUserDataView();
        stack.Children.Add(slChangeUserData);

        if (Tools.IsBonusWorld)
        {
            slBonusPromotion = GetBonusPromotionView();
            stack.Children.Add(slBonusPromotion);
        }


        if (Tools.IsBonusWorld)
        {
            btnCancelBonusWorld = new TorreviaButton(AppResourceTexts.lblBonusVerlassen);
            btnCancelBonusWorld.Clicked += async delegate
            {

                // Same guard as logout: disabled means a leave is already running.
                if (btnCancelBonusWorld.IsEnabled == false)
                    return;
                btnCancelBonusWorld.Text = AppResourceTexts.lblBitteWarten;
                btnCancelBonusWorld.IsEnabled = false;

                await ShowLoadingIndicator(true, 0, AppResourceTexts.lblBonusVerlassen);

                await LogoutBonusWorld();

            };
            setIsVisible(btnCancelBonusWorld, false);
            stack.Children.Add(btnCancelBonusWorld);
        }







        // Logout is added last, so it sits below every other part.
        stack.Children.Add(btnLogout);


        if (user != null)
        {
            // The logged-in label shows the resource text followed by a space and the user name.
            lblLoggedInUser.Text = AppResourceTexts.frmLoggedIn + " " + user.UserName;
        }

        // true is passed only when a user exists and has a non-empty session id.
        ToggleForm(user != null && !string.IsNullOrEmpty(user.SessionId));

        Task.Factory.StartNew(async () =>
        {

        });

        // For a logged-in bonus-world user whose BonusweltUserStatus equals 3903, the view
        // switches at once to the sheet built by getUserBlockedBottomInfoSheet(true).
        if (Tools.IsBonusWorld && user != null && !string.IsNullOrEmpty(user.SessionId) && ((int)connection.BonusweltUserStatus == 3903))
        {
            var bottominfosheeteventargs = getUserBlockedBottomInfoSheet(true);
            OnSwitchContent(this, bottominfosheeteventargs);
        }

    }


}
}
