/*
 * Builds one titled group of menu tiles: an upper-case header label sits above a three-column
 * grid. AddMenuItem places tiles left to right, starting a new row after every third tile. A
 * single tap recognizer is shared by all tiles and raises OnMenuItemClicked with the tapped tile's
 * Guid and the group's ordering value. GetMenuItems returns the tile Guids in the order the tiles
 * were added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using zentero.data.sql;

namespace Gem2Go.views
{ 
    public partial class menuGroupView : ContentView
    {
        public int MenuGroupReihung { get; private set; }

        private TapGestureRecognizer gestureRecognizer;
        private Grid menuItems;
        private gemeindeKonfig instanceConfig;
        private Color fgColor;

        public delegate void MenuItemClicked(object sender, Contracts.Models.MenuItemClickedEventArgs e);

        public event MenuItemClicked OnMenuItemClicked;

        public menuGroupView(gemeindeKonfig instanceConfig, string groupName, int groupReihung, string groupColor, GroupMode mode)
        {
            this.instanceConfig = instanceConfig;

            var TxtMenu = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelMenuGroup, null);
            // The group colour is the tiles' last text colour fallback; without one they take the header's colour.
            fgColor = instanceConfig.getColor(groupColor);
            if (fgColor == Color.Transparent)
            {
                fgColor = TxtMenu.TextColor;
            }
            // Only Normal groups bind to the theme's white colour. TopUsed groups keep the default
            // background.
            if (mode == GroupMode.Normal)
            {
                SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding("ColorWhite"));
            }
            // A null group name leaves the label text as the layout helper created it.
            if (groupName != null)
            {
                TxtMenu.Text = groupName.ToUpper();
            }

            var grGrid = new AbsoluteLayout { Padding = new Thickness(0, 0, 0, 5) };

            grGrid.Children.Add(TxtMenu);

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.RowSpacing = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.MenuGroupBot); 

            menuItems = grid;

            var layout = new StackLayout {Spacing = 15, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.MenuGroupTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.MenuGroupBot))};
            layout.Children.Add(grGrid);
            layout.Children.Add(menuItems);

            MenuGroupReihung = groupReihung;
            Content = layout;


            // One recognizer instance serves every tile, and the sender identifies which tile was
            // tapped.
            gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += MenuItem_Tapped;
        }

        void MenuItem_Tapped(object sender, EventArgs e)
        {

            // The cast holds because AddMenuItem is the only place that attaches this recognizer,
            // and it attaches it only to menuItemView instances.
            var menuItemView = (menuItemView)sender;
            // When nobody has subscribed, a tap does nothing.
            OnMenuItemClicked?.Invoke(sender, new Contracts.Models.MenuItemClickedEventArgs { MenuGuid = menuItemView.MenuGuid, MenuGroupReihung = MenuGroupReihung });


        }

        public void AddMenuItem(menuItem menuItem)
        {
            var newMenuItem = new menuItemView(instanceConfig, menuItem, fgColor);
            newMenuItem.GestureRecognizers.Add(gestureRecognizer);
            // The position comes from the count before adding. With 4 tiles already present, the
            // new tile goes to column 4 % 3 = 1 and row 4 / 3 = 1, so it is the second tile of the
            // second row. The Grid creates the extra rows implicitly.
            menuItems.Children.Add(newMenuItem, menuItems.Children.Count % 3, (int)menuItems.Children.Count / 3);

        }

        public void ClearMenuItems()
        {
            // After clearing, the next tile added starts again at row 0, column 0.
            menuItems.Children.Clear();
        }

        public List<Guid> GetMenuItems()
        {
            // Each child is cast to menuItemView, which holds while AddMenuItem is the only code
            // that adds children.
            return menuItems.Children.Select(mi=> ((menuItemView)mi).MenuGuid).ToList();
        }

        public class menuItemView : ContentView
        {

            public Guid MenuGuid { get; set; }
            public menuItemView(gemeindeKonfig gmdConfig, menuItem menuItem, Color textColor)
            {
                // A Transparent colour means the item does not set one, so the tile falls back to
                // the configuration's background colour.
                Color eckenColor = menuItem.getColor(menuItem.BackgroundColor);
                if (eckenColor == Color.Transparent)
                { 
                    eckenColor = gmdConfig.GetBackgroundColor;
                }


                Color borderColor = menuItem.getColor(menuItem.BorderColor);
                if (borderColor == Color.Transparent)
                { 
                    borderColor = gmdConfig.GetBorderColor;
                }

                TextLabel menuTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelMenuItem, null);
                // Text colour falls back in three steps: the item's colour, then the
                // configuration's menu text colour, then the textColor argument. Each step applies
                // only while the colour found so far is Transparent.
                Color fntColor = menuItem.getColor(menuItem.MenuTextColor);
                if (fntColor == Color.Transparent)
                {
                    fntColor = gmdConfig.getColor(gmdConfig.MenuTextColor);
                } 
                if (fntColor == Color.Transparent)
                {
                    fntColor = textColor;
                }
                menuTitle.TextColor = fntColor;
                menuTitle.Text = menuItem.Text;

                // This Guid is what MenuItem_Tapped reports for the tile.
                this.MenuGuid = menuItem.KachelGid;
                 
                var menuImage = new MenuImage(menuItem.IconImage, borderColor, eckenColor, menuItem.Text);

                StackLayout stack = new StackLayout();
                stack.Children.Add(menuImage);
                stack.Children.Add(menuTitle);
                Content = stack;
            }
        }

        public enum GroupMode
        {
            TopUsed,
            Normal
        }
    }
}
