using System;
using System.Collections.Generic;
using System.Linq;
using Gem2Go.Contracts.Models;
using Gem2Go.Contracts.Views;
using Gem2Go.views;
using zentero.data;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go
{
    /// <summary>
    /// The side menu of the main page: a head with the start page and login buttons (reported
    /// through TapBarClicked like the bars' buttons) and a close button, below it the tiles of the
    /// world shown (the municipality's or a world's) in their groups (menuGroupView). A tapped
    /// tile is reported through MenuItemClicked, with its function; a tapped tile or head button
    /// closes the menu.
    /// </summary>
    public class Gem2GoMenuController : IMenuController
    {
        private Grid gMenu;
        private StackLayout slGroups;
        private IconImage imgHome;
        private IconImage imgUserLogin;
        private IconImage imgClose;

        public event INavBarController.SwitchContentDelegate SwitchContent;
        public event INavBarController.TabBarDelegate TapBarClicked;
        public event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;
        public event EventHandler CloseMenu;

        // the groups and tiles of the world shown, as the main page chose them for the municipality
        private readonly Func<List<menuGroup>> menuGroups;
        private readonly Func<List<menuItem>> menuItems;

        public Gem2GoMenuController(Func<List<menuGroup>> menuGroups, Func<List<menuItem>> menuItems)
        {
            this.menuGroups = menuGroups;
            this.menuItems = menuItems;
        }

        public View GetView()
        {
            gMenu = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            gMenu.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

            var slHead = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)
            };
            imgHome = AddHeadButton(slHead, FontAwesome.FAHome, IconImage.TapImageType.HomeButton, AppResourceTexts.sprshowstartseite);
            imgUserLogin = AddHeadButton(slHead, FontAwesome.FAUser, IconImage.TapImageType.UserLogin, AppResourceTexts.frmLogin);
            imgClose = new IconImage(FontAwesome.FATimes, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose, IconImage.TapImageType.None)
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                AltText = AppResourceTexts.sprclosemenu
            };
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += (s, e) => OnCloseMenu();
            imgClose.GestureRecognizers.Add(closeTap);
            slHead.Children.Add(imgClose);
            gMenu.Children.Add(slHead, 0, 0);

            slGroups = new StackLayout { Spacing = 0 };
            gMenu.Children.Add(new ScrollView { Content = slGroups }, 0, 1);

            UpdateView(false);
            UpdateMenuList();
            return gMenu;
        }

        private IconImage AddHeadButton(StackLayout slHead, string faText, IconImage.TapImageType tapType, string altText)
        {
            var img = new IconImage(faText, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBottomBar, tapType)
            {
                VerticalOptions = LayoutOptions.Center,
                AltText = altText
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => { OnTapBarClicked(img, e); OnCloseMenu(); };
            img.GestureRecognizers.Add(tap);
            slHead.Children.Add(img);
            return img;
        }

        /// <summary>
        /// Builds the groups again from the current municipality's groups and tiles: groups by
        /// their order (those of order 0 hold no menu tiles), each with its tiles by position.
        /// </summary>
        public void UpdateMenuList()
        {
            if (slGroups == null)
            {
                return;
            }

            slGroups.Children.Clear();
            var config = Tools.instanceConfig;
            if (config == null)
            {
                return;
            }

            var items = (menuItems() ?? new List<menuItem>())
                                   .Where(w => w.KachelFunktion != Gem2GoHttpConnection.Gem2GoFunktion.undefined)
                                   .ToList();
            foreach (var group in (menuGroups() ?? new List<menuGroup>()).Where(w => w.Reihung != 0).OrderBy(o => o.Reihung))
            {
                var groupItems = items.Where(w => w.GruppeReihung == group.Reihung).OrderBy(o => o.Position).ToList();
                if (!groupItems.Any())
                {
                    continue;
                }

                var groupView = new menuGroupView(config, group.Bez, group.Reihung, group.MenuTextColor, menuGroupView.GroupMode.Normal);
                groupView.OnMenuItemClicked += (sender, e) =>
                {
                    var item = groupItems.FirstOrDefault(f => f.KachelGid == e.MenuGuid);
                    if (item != null)
                    {
                        e.KachelFunktion = item.KachelFunktion;
                    }
                    MenuItemClicked?.Invoke(sender, e);
                    OnCloseMenu();
                };
                foreach (var item in groupItems)
                {
                    groupView.AddMenuItem(item);
                }
                slGroups.Children.Add(groupView);
            }
        }

        /// <summary>
        /// Reads the tiles again (after they or the language changed).
        /// </summary>
        public void RefreshMenuItems()
        {
            Device.BeginInvokeOnMainThread(UpdateMenuList);
        }

        /// <summary>
        /// Marks the start page button while the start page is shown; the login button shows where
        /// the municipality has a login and the login status is to be shown.
        /// </summary>
        public void SetBarButtons(bool showAuthStatus, bool isHomeButtonActive)
        {
            if (gMenu == null)
            {
                return;
            }

            imgHome.fIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(isHomeButtonActive ? nameof(ThemeColor.ColorAction) : nameof(ThemeColor.ColorNavBarInaktiv)));
            imgUserLogin.IsVisible = showAuthStatus && Tools.instanceConfig != null && Tools.instanceConfig.HasLogin;
        }

        public void UpdateView(bool forceUpdate = false)
        {
            if (gMenu == null)
            {
                return;
            }

            gMenu.RowDefinitions[0].Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBarByOrientation);
            if (forceUpdate)
            {
                LoadBarriereFreiheitsView();
            }
        }

        /// <summary>
        /// The menu has no back button.
        /// </summary>
        public void SetBackButtonAccessibility(bool isVisible)
        {
        }

        /// <summary>
        /// Re-reads the sizes from LayoutSettings: the head's icons and the tiles, which are built
        /// again.
        /// </summary>
        public void LoadBarriereFreiheitsView()
        {
            if (gMenu == null)
            {
                return;
            }

            var size = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularBottomBar).CustomFontSize;
            imgHome.fIcon.CustomFontSize = size;
            imgUserLogin.fIcon.CustomFontSize = size;
            imgClose.fIcon.CustomFontSize = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose).CustomFontSize;
            UpdateMenuList();
        }

        protected void OnTapBarClicked(object sender, EventArgs e)
        {
            TapBarClicked?.Invoke(sender, e);
        }

        protected void OnCloseMenu()
        {
            CloseMenu?.Invoke(this, EventArgs.Empty);
        }
    }
}
