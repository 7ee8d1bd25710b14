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


        private StackLayout GetChangeUserPwdView()
        {

            StackLayout slChangeUserDataContainer = new StackLayout()
            {
                Spacing = 0,
            };


            setIsVisible(slChangeUserDataContainer, false);

            #region UserData

            Grid gUserData = new Xamarin.Forms.Grid()
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition() {Width=GridLength.Star}
                },
                ColumnSpacing = 10
            };




            this.entryUserName = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.frmUserName,
            };

            this.entryPasswort = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.frmPassword,
                InputType = MaterialTextFieldInputType.Password,
            };

            this.entryPasswortBestaetigen = new TorreviaMaterialTextField()
            {
                Placeholder = AppResourceTexts.btnConfirmPassword,
                InputType = MaterialTextFieldInputType.Password,
            };


            var usernametab = this.entryUserName.GetFormInput();
            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(usernametab, 0, 0);

            var passwordtab = this.entryPasswort.GetFormInput();

            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(passwordtab, 0, 1);

            var passwordcheck = this.entryPasswortBestaetigen.GetFormInput();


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

            this.rememberDataCheckbox = new PushSwitch(AppResourceTexts.frmSaveLoginData, null, false)
            {
                IsSwitchOn = this.rememberUserData ? SwitchStatus.On : SwitchStatus.Off,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };


            TextLabel lbl_savedata = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText, null);

            lbl_savedata.Text = AppResourceTexts.frmSaveLoginData;
            lbl_savedata.HorizontalTextAlignment = TextAlignment.Start;
            lbl_savedata.VerticalTextAlignment = TextAlignment.Center;

            slSave.Children.Add(this.rememberDataCheckbox, 0, 0);
            slSave.Children.Add(lbl_savedata, 1, 0);

            #endregion RememberCheckbox
            gUserData.Children.Add(slSave, 0, 3);



            TorreviaButton btnPwdChange = new TorreviaButton(AppResourceTexts.lblSpeichern);

            btnPwdChange.Clicked += this.btnChangeUserLoginData_Clicked;



            gUserData.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            gUserData.Children.Add(btnPwdChange, 0, 4);

            setIsVisible(gUserData, false);


            StackLayout slHeader = new StackLayout();

            StackLayout slChangeUserDataContent = new StackLayout()
            {
                Spacing = 0,
                IsVisible = false
            };


            Grid gridHeader = new Grid()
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
            TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold, null);

            lblHeader.Text = AppResourceTexts.lblChangePassword;
            lblHeader.HorizontalTextAlignment = TextAlignment.Start;
            lblHeader.VerticalTextAlignment = TextAlignment.Center;

            gridHeader.Children.Add(lblHeader, 0, 0);
            AutomationProperties.SetIsInAccessibleTree(lblHeader, false);

            var imgFont = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction, null);

            imgFont.Text = FontAwesome.FAKey;

            imgFont.VerticalTextAlignment = TextAlignment.Center;

            imgFont.CustomFontSize = lblHeader.CustomFontSize;

            imgFont.Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);

            gridHeader.Children.Add(imgFont, 1, 0);
            AutomationProperties.SetIsInAccessibleTree(imgFont, false);

            var imgFontExpander = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction, null);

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
            gridHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

            TorreviaPancake frameExpander = new TorreviaPancake();

            TapGestureRecognizer tabHeaderSchuelerListe = new TapGestureRecognizer();

            tabHeaderSchuelerListe.Tapped += expandablePasswordChangeView_Tapped;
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

            frameExpander.Border = new TorreviaBorder
            {
                Thickness = 4,
            };
            frameExpander.Border.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundOdd"));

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

            return slChangeUserDataContainer;
        }
    }
}
