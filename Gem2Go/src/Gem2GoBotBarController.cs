using System;
using System.Collections.Generic;
using Gem2Go.Contracts.Views;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The bottom bar of the main page: buttons for the favourites, the start page, the
    /// notifications, the menu and the settings. A tap is reported through TapBarClicked with the
    /// tapped IconImage as sender (its Tag tells the button); SetBarButtons marks the button of
    /// the screen shown. SetBadge marks the notifications button while new messages wait.
    /// </summary>
    public class Gem2GoBotBarController : INavBarController
    {
        private readonly bool IsBottomSheetAvailable;
        private Grid gBotBar;
        private IconImage imgFavoriten;
        private IconImage imgHome;
        private IconImage imgNotification;
        private IconImage imgMenu;
        private IconImage imgSettings;
        private readonly List<IconImage> buttons = new List<IconImage>();
        private BoxView bxBadge;
        private static Gem2GoBotBarController current;

        public event INavBarController.SwitchContentDelegate SwitchContent;
        public event INavBarController.TabBarDelegate TapBarClicked;

        public Gem2GoBotBarController(bool IsBottomSheetAvailable)
        {
            this.IsBottomSheetAvailable = IsBottomSheetAvailable;
        }

        public View GetView()
        {
            gBotBar = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            gBotBar.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

            imgFavoriten = AddButton(FontAwesome.FAStar, IconImage.TapImageType.Icon, IsBottomSheetAvailable ? AppResourceTexts.sprNavigationsLeisteOpen : AppResourceTexts.sprshowfavorit);
            imgHome = AddButton(FontAwesome.FAHome, IconImage.TapImageType.HomeButton, AppResourceTexts.sprshowstartseite);
            imgNotification = AddButton(FontAwesome.FABell, IconImage.TapImageType.NotificationButton, AppResourceTexts.sprshownachrichtencenter);
            imgMenu = AddButton(FontAwesome.FABars, IconImage.TapImageType.MenuButton, AppResourceTexts.sprshowmenu);
            imgSettings = AddButton(FontAwesome.FASliders, IconImage.TapImageType.SettingsButton, AppResourceTexts.spropensettings);

            var badgeSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 6;
            bxBadge = new BoxView
            {
                WidthRequest = badgeSize,
                HeightRequest = badgeSize,
                CornerRadius = badgeSize / 2,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                TranslationX = badgeSize,
                InputTransparent = true,
                IsVisible = false
            };
            bxBadge.SetBinding(BoxView.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorRed)));
            gBotBar.Children.Add(bxBadge, buttons.IndexOf(imgNotification), 0);
            current = this;

            UpdateView(true);
            return gBotBar;
        }

        private IconImage AddButton(string faText, IconImage.TapImageType tapType, string altText)
        {
            var img = new IconImage(faText, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBottomBar, tapType)
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                AltText = altText
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnTapBarClicked(img, e);
            img.GestureRecognizers.Add(tap);

            gBotBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gBotBar.Children.Add(img, gBotBar.ColumnDefinitions.Count - 1, 0);
            buttons.Add(img);
            return img;
        }

        /// <summary>
        /// Sets the bar's height; every button shows as not active until the next SetBarButtons.
        /// </summary>
        public void UpdateView(bool forceUpdate = false)
        {
            if (gBotBar == null)
            {
                return;
            }

            gBotBar.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation);
            foreach (var button in buttons)
            {
                SetActive(button, false);
            }
            if (forceUpdate)
            {
                LoadBarriereFreiheitsView();
            }
        }

        /// <summary>
        /// Marks the active button; while a search is shown (showAuthStatus false) none is.
        /// </summary>
        public void SetBarButtons(bool showAuthStatus, bool isSettingsAktiv, bool isMenuButtonActive, bool isStarButtonActive, bool isHomeButtonActive)
        {
            if (gBotBar == null)
            {
                return;
            }

            SetActive(imgSettings, showAuthStatus && isSettingsAktiv);
            SetActive(imgMenu, showAuthStatus && !isSettingsAktiv && isMenuButtonActive);
            SetActive(imgFavoriten, showAuthStatus && !isSettingsAktiv && isStarButtonActive);
            SetActive(imgHome, showAuthStatus && !isSettingsAktiv && isHomeButtonActive);
            SetActive(imgNotification, false);
        }

        private static void SetActive(IconImage button, bool active)
        {
            button.fIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(active ? nameof(ThemeColor.ColorAction) : nameof(ThemeColor.ColorNavBarInaktiv)));
        }

        /// <summary>
        /// Shows (true) or hides the mark of new messages on the notifications button.
        /// </summary>
        public static void SetBadge(bool hasNewMessages)
        {
            var bar = current;
            if (bar?.bxBadge != null)
            {
                Device.BeginInvokeOnMainThread(() => bar.bxBadge.IsVisible = hasNewMessages);
            }
        }

        /// <summary>
        /// The bottom bar has no header.
        /// </summary>
        public void UpdateHeader(string headerText)
        {
        }

        /// <summary>
        /// The bottom bar has no back button.
        /// </summary>
        public void SetBackButtonAccessibility(bool isVisible)
        {
        }

        /// <summary>
        /// Re-reads the icon size from LayoutSettings.
        /// </summary>
        public void LoadBarriereFreiheitsView()
        {
            var size = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBottomBar).CustomFontSize;
            foreach (var button in buttons)
            {
                button.fIcon.CustomFontSize = size;
            }
        }

        protected void OnTapBarClicked(object sender, EventArgs e)
        {
            TapBarClicked?.Invoke(sender, e);
        }
    }
}
