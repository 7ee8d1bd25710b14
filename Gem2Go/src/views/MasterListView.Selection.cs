/*
 * Counts how many filter controls in the filter panel are active and shows that number as a badge,
 * or resets those controls first when asked. It also holds the nested data classes that pass tile
 * and list details between views, and the handlers for list taps, the footer filter bar and the
 * search field. A tap on the list view or the collection view is turned into an
 * ItemTappedEventArgs and passed to DoSwitchContent, and then the selection is cleared. The footer
 * filter bar slides in and out with 250 ms animations, and its follow-up steps run on the main
 * thread once each animation ends.
 */
using zentero.data;
using zentero.data.sql;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts;
using Syncfusion.Data.Extensions;
using Syncfusion.SfListView.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
namespace Gem2Go.views
{
    #region GRUNDLEGENDE LISTEN - KLASSE

    /// <summary>
    /// ///////////////////////////////////////////////////////////////////////////////////
    /// 
    /// ABSTRAKTE MASTER - KLASSE FÜR LIST- VIEWS
    /// ABSTRAKTE MASTER - KLASSE FÜR LIST- VIEWS
    /// ABSTRAKTE MASTER - KLASSE FÜR LIST- VIEWS
    /// ABSTRAKTE MASTER - KLASSE FÜR LIST- VIEWS
    /// ABSTRAKTE MASTER - KLASSE FÜR LIST- VIEWS
    /// 
    /// ///////////////////////////////////////////////////////////////////////////////////
    /// </summary>
    /// 
    public abstract partial class MasterListView : ViewContainer
    {
        /// <summary>
        /// SETZEN DER FILTER - BADGES
        /// RESET, WENN BOOL TRUE - SONST NUR AKTUALISIEREN (Z.B. NACH FILTERN)
        /// </summary>
        /// <param name="reset">WENN TRUE FILTER ZURÜCKSETZEN</param>
        private void SetFilterBadge(bool reset, bool init = false)
        {
            // With no filter panel or no children, nothing is counted and the badge is left as it
            // was.
            if (this.slFilterContent != null && this.slFilterContent.Children != null && this.slFilterContent.Children.Any())
            {
                var count = 0;

                foreach (var item in this.slFilterContent.Children)
                {
                    // Only exact Grid instances are searched, so subclasses of Grid are skipped.
                    // Filter controls are found only at the second Grid level below
                    // slFilterContent, never deeper or shallower.
                    if (item.GetType() == typeof(Grid) && ((Grid)item).Children != null)
                    {
                        foreach (var gridInner in ((Grid)item).Children)
                        {
                            if (gridInner.GetType() == typeof(Grid) && ((Grid)gridInner).Children != null)
                            {
                                foreach (var item2 in ((Grid)gridInner).Children)
                                {
                                    if (item2.GetType() == typeof(FilterCombo))
                                    {
                                        // Multiselect combos are cleared on reset and add nothing
                                        // to the count. Otherwise each selected entry counts, so
                                        // three selected entries add 3.
                                        if (((FilterCombo)item2).IsMultiselect)
                                        {
                                            if (reset)
                                            {
                                                ((FilterCombo)item2).SelectedIndices = null;
                                            }
                                            else
                                            {
                                                if (((FilterCombo)item2).SelectedItems != null)
                                                {
                                                    count += ((FilterCombo)item2).SelectedItems.Count;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Single-select combos go back to index 0 on reset,
                                            // and the check below still runs afterwards. A
                                            // selected value that parses to 5 adds 1, while a
                                            // value of 0 or one that does not parse adds nothing.
                                            if (reset)
                                            {
                                                ((FilterCombo)item2).SelectedIndex = 0;
                                            }

                                            var i = 0;
                                            if (((FilterCombo)item2).SelectedItem != null && int.TryParse(((FilterCombo)item2).SelectedItem.Value.ToString(), out i))
                                            {
                                                if (i > 0)
                                                {
                                                    count += 1;
                                                }
                                            }

                                        }
                                        ((FilterCombo)item2).IsDropDownOpen = false;
                                    }
                                    // The radius slider is set to 100 on reset and also on init,
                                    // which LoadListData requests with SetFilterBadge(false, true)
                                    // after each load. In both cases it adds nothing; at any other
                                    // time it counts once whenever its value differs from 100.
                                    if (item2.GetType() == typeof(FilterUmkreisSlider))
                                    {
                                        if (reset | init)
                                        {
                                            ((FilterUmkreisSlider)item2).Value = 100;
                                        }
                                        else
                                        {
                                            if (((FilterUmkreisSlider)item2).Value != 100)
                                            {
                                                count += 1;
                                            }
                                        }
                                    }
                                    // Filter buttons are only read, never changed, whether or not
                                    // reset is set. A button counts when its background equals the
                                    // action bar colour and its value is a boxed int other than
                                    // -1.
                                    if (item2.GetType() == typeof(FilterButtonsView))
                                    {
                                        if (((FilterButtonsView)item2).filterButtons != null)
                                        {
                                            foreach (TerminFilter.FilterButton filterButton in ((FilterButtonsView)item2).filterButtons)
                                            {
                                                if (filterButton.BackgroundColor == ThemeColor.Instance.ColorActionBar)
                                                {
                                                    if (filterButton.Value != null && filterButton.Value.GetType() == typeof(int) && (int)filterButton.Value != -1)
                                                    {
                                                        count += 1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Checkboxes are cleared on reset and add nothing. Otherwise
                                    // one counts when its switch status is Enabled.
                                    if (item2.GetType() == typeof(FilterCheckbox))
                                    {
                                        if (reset)
                                        {
                                            ((FilterCheckbox)item2).ClearFilter();
                                        }
                                        else
                                        {
                                            if (((FilterCheckbox)item2).IsSwitchOn == itemBase.SwitchStatus.Enabled)
                                            {
                                                count += 1;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                // After a reset, the count can still be above zero if a single-select combo's
                // index-0 value or a highlighted button qualifies.
                this.SetBadgeCount(count);
            }
        }

        #endregion

        #region GRUNDLEGENDE LISTEN - KLASSE - HILFSKLASSEN

        /// <summary>
        /// ANFORDERUNG EINES STANDARD - BILDES FÜR EINE KACHEL
        /// </summary>
        public class DefaultImageRequestEventArgs : EventArgs
        {
            /// <summary>
            /// LoadListData fills this with the tile id and function from _loaderData, falling back
            /// to 0 and undefined, and passes it to OnRequestCurrentMenuItem to get the current
            /// menu item.
            /// </summary>
            public int KachelId { get; set; }
            public Gem2GoHttpConnection.Gem2GoFunktion KachelFunktion { get; set; }
        }

        /// <summary>
        /// DATEN ZUM LADEN EINER LISTE
        /// </summary>
        public class ListLoadingData
        {
            /// <summary>
            /// LoadListData stores the whole object as _loaderData, and the methods below read it
            /// back from there.
            /// </summary>
            public Gem2GoHttpConnection.Gem2GoFunktion Funktion { get; set; }
            public Guid KachelGuid { get; set; }
            public int KachelPosition { get; set; }
            /// <summary>
            /// getUrlParameter adds KachelId as &amp;kid and GelbeSeiteTypId as &amp;tid only when
            /// each is above 0, and adds KatId as &amp;cid only when it is non-empty.
            /// </summary>
            public int KachelId { get; set; }
            public int NotDienstTyp { get; set; }
            public int GelbeSeiteTypId { get; set; }
            public int GelbeSeiteBranchenId { get; set; }
            public int TypoId { get; set; }
            public int TypId { get; set; }
            public string KatId { get; set; }
            /// <summary>
            /// Used as the header text and as the page and tracking titles; when it is empty, the
            /// header and search block is hidden.
            /// </summary>
            public string Capiton { get; set; }
            public object ListItems { get; set; }
            /// <summary>
            /// DoSwitchContent forwards this flag, SenderItem and the tile position, id and Guid
            /// into the LoadContentEventArgs of the opened item.
            /// </summary>
            public bool ShowAdditionalFilter { get; set; }
            public itemBase SenderItem { get; set; }
            public Color RoutesColor { get; set; }
        }

        /// <summary>
        /// EINTRAG DER ACTION - BAR
        /// </summary>
        private class ActionBarItem
        {
            public ActionType actionType { get; set; }
            public object actionData { get; set; }
            public string actionText { get; set; }
            public bool IsHighPriority { get; set; }
            public bool SkipOnActionBar { get; set; }
            public List<View> filters { get; set; }
        }

        /// <summary>
        /// SWITCH LISTEN - EVENT
        /// ENUM LIST TYPE = ARTSTYP DER KACHEL
        /// </summary>
        public class ListSwitchEventArgs : EventArgs
        {
            public ListType eListType;
            public enum ListType
            {
                RechnungList = 0,
                CouponList = 1
            }
        }

        #endregion

        #region EVENTS



        /// <summary>
        /// Builds a transparent spacer whose minimum and requested height both equal
        /// GetBottomSpacerSize, the same shape GetFooterTemplate creates, so the last row can
        /// scroll clear of the footer.
        /// </summary>
        private Object PlaceholderBottomListItemTemplate()
        {
            StackLayout btnEntsorgung = new StackLayout { Spacing = 0 };
            btnEntsorgung.BackgroundColor = Color.Transparent;
            btnEntsorgung.MinimumHeightRequest = GetBottomSpacerSize();
            btnEntsorgung.HeightRequest = GetBottomSpacerSize();
            btnEntsorgung.VerticalOptions = LayoutOptions.FillAndExpand;
            btnEntsorgung.HorizontalOptions = LayoutOptions.FillAndExpand;
            return btnEntsorgung;
        }

        /// <summary>
        /// Turns a list selection into an ItemTappedEventArgs, with the item used as both group and
        /// item and the index kept, and passes it to DoSwitchContent. That method opens a
        /// GenericView using ItemTappedFunction and the stored tile details.
        /// </summary>
        private void ListViewSelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (lvItems.SelectedItem != null)
            {
                ItemTappedEventArgs args = new ItemTappedEventArgs(e.SelectedItem, e.SelectedItem, e.SelectedItemIndex);
                DoSwitchContent(sender, args);
                // Clearing the selection raises this event again with no selection, which the null
                // check above ignores. It also lets the same row be tapped again later.
                lvItems.SelectedItem = null;
            }
        }
        /// <summary>
        /// Works like ListViewSelectionChanged, but the index is always 0 because
        /// SelectionChangedEventArgs carries no index.
        /// </summary>
        private void CollectionViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (collectionvItems.SelectedItem != null)
            {
                ItemTappedEventArgs args = new ItemTappedEventArgs(collectionvItems.SelectedItem, collectionvItems.SelectedItem, 0);
                DoSwitchContent(sender, args);
                collectionvItems.SelectedItem = null;
            }
        }

        /// <summary>
        /// When there is a single filter and no push options, the filter opens directly. Otherwise
        /// the footer bar is placed at the container's right edge at half a list-item height and
        /// slid to 0 over 250 ms.
        /// </summary>
        private void hotButtonFilter_Clicked(object s, EventArgs e)
        {
            if (!this.hasMoreFilters && this.hasFilterOnly)
            {
                this.ShowFilter(false);
            }
            else
            {
                slFooterAction.TranslationX = LayoutSettings.appContainerWidthCurrent;
                slFooterAction.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
                slFooterAction.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
                slFooterAction.IsVisible = true;
                hotButtonFilter.IsVisible = false;
                // The hot button is parked outside the visible area as well as hidden, matching
                // the layout OnSizeAllocated sets for non-kiosk widths.
                hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                slFooterAction.TranslateTo(0, 0, 250).ContinueWith(t =>
                {
                    // ContinueWith may run off the UI thread, so the close button is shown through
                    // the main thread once the slide-in ends.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                            hotButtonFilterClose.TranslationX = 0;
                            hotButtonFilterClose.IsVisible = true;
                    });
                });
            }
        }

        /// <summary>
        /// Reverses hotButtonFilter_Clicked: the close button goes first, and the footer slides to
        /// the right edge over 250 ms. It is then hidden, parked out of bounds and set back to
        /// top/bottom bar height while the hot button returns.
        /// </summary>
        private void hotButtonFilterBack_Clicked(object s, EventArgs e)
        {
            hotButtonFilterClose.IsVisible = false;
            hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            slFooterAction.TranslateTo(LayoutSettings.appContainerWidthCurrent, 0, 250).ContinueWith(t =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    hotButtonFilter.IsVisible = true;
                    hotButtonFilter.TranslationX = 0;
                    slFooterAction.IsVisible = false;
                    slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    slFooterAction.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                    slFooterAction.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                });
            });
        }
        #region FILTER

        private void Filter_Selected(object s, EventArgs e)
        {
            // Resets every filter control found by SetFilterBadge and recounts the badge.
            this.SetFilterBadge(true);
        }

        #endregion
        private void Back_Clicked(object s, EventArgs e)
        {
            OnBackButtonPressed();
        }
        #region SEARCH

        private void btnClearInputOne_Clicked(object s, EventArgs e)
        {
            // Focus is queued on the main thread so it is requested after the text change has been
            // applied.
            entrySearch.Text = "";
            Device.BeginInvokeOnMainThread(() =>
            {
                entrySearch.Focus();
            });
        }

        #endregion

        #region OLD EVENTS
        /// <summary>
        /// Does the same as CollectionViewSelectionChanged, including the fixed index 0 and
        /// clearing the selection.
        /// </summary>
        private void CollectionView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (collectionvItems.SelectedItem != null)
            {
                ItemTappedEventArgs args = new ItemTappedEventArgs(collectionvItems.SelectedItem, collectionvItems.SelectedItem, 0);
                DoSwitchContent(sender, args);
                collectionvItems.SelectedItem = null;
            }
        }

        #endregion
    }

    #endregion
}
