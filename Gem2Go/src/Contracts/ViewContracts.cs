using System;
using System.Collections.Generic;
using Gem2Go.Contracts.Models;
using zentero.data;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.Contracts.Views
{
    /// <summary>
    /// A municipality's start screen (the default one, the login, bonus world, citizen card and
    /// access card worlds): filled from the municipality's configuration and tiles; a tapped
    /// tile is reported through MenuItemClicked.
    /// </summary>
    public interface IGemeindeStartView
    {
        event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;

        void LoadData(Gem2GoHttpConnection connection, gemeindeKonfig gmdConfig, List<menuItem> instanceMenuItems, List<menuItem> lastUsed, bool showEntdecken);
        void BuildMostUsed(List<menuItem> lastUsed);
        void StopTasks();
        void OnMenuItemClicked(MenuItemClickedEventArgs menuItemClickedEventArgs);
    }

    /// <summary>
    /// A bar of the main page (top or bottom): its view, and the taps and content switches it
    /// reports.
    /// </summary>
    public interface INavBarController
    {
        delegate void SwitchContentDelegate(object sender, EventArgs e);
        delegate void TabBarDelegate(object sender, EventArgs e);

        event SwitchContentDelegate SwitchContent;
        event TabBarDelegate TapBarClicked;

        View GetView();
        void UpdateView(bool forceUpdate = false);
        void UpdateHeader(string headerText);
        void SetBackButtonAccessibility(bool isVisible);
        void LoadBarriereFreiheitsView();
    }

    /// <summary>
    /// The side menu of the main page: the municipality's tiles in their groups.
    /// </summary>
    public interface IMenuController
    {
        event INavBarController.SwitchContentDelegate SwitchContent;
        event INavBarController.TabBarDelegate TapBarClicked;
        event EventHandler<MenuItemClickedEventArgs> MenuItemClicked;
        event EventHandler CloseMenu;

        View GetView();
        void UpdateView(bool forceUpdate = false);
        void UpdateMenuList();
        void RefreshMenuItems();
        void SetBackButtonAccessibility(bool isVisible);
        void LoadBarriereFreiheitsView();
    }
}
