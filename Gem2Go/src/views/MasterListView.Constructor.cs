/*
 * Builds the shared list screen. The constructor assembles an AbsoluteLayout root holding a
 * stacked search/list/map column, a bottom filter bar, and two corner buttons that slide that bar
 * in and out. Items feed the list, and a selection in either list control is turned into an
 * ItemTappedEventArgs for DoSwitchContent and then cleared. The filter bar, the open button and
 * the close button coordinate only through IsVisible and TranslationX, where an X of
 * -appContainerOutOfBounds parks an element off-screen. MasterListView_ShowMapButton, wired to
 * ShowMapButton, toggles the list/map icons and decides which filter control is showing.
 */
using System;
using Gem2Go;
using System.Collections.ObjectModel;
using System.Linq;
using zentero.data.sql;
using MvvmHelpers;
using MvvmHelpers.Commands;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        /// <summary>
        /// setRowHeight chooses fixed rows or uneven rows and is also passed to the collection
        /// view. useCollectionView only has an effect on platforms other than iOS and Android,
        /// because on those two it is forced to true.
        /// </summary>
        public MasterListView(bool setRowHeight = true, bool useCollectionView = false)
        {
            alRootLayout = new AbsoluteLayout();
            // Subscribed before any data exists; the handler's guard on actionItemsData makes
            // early events harmless.
            ShowMapButton += MasterListView_ShowMapButton;
            this.IsClippedToBounds = true;
            // Images are requested at the configured list-image size; the casts truncate the
            // layout values to whole pixels.
            imageSrcConverter = new ImageSourceValueConverter
            {
                PreferedWidth = (int) LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage),
                PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage),
                
            };
            listSourceValueConverter = new ListSourceValueConverter();

            Items = new ObservableCollection<itemBase>();
            GroupItems = new ObservableCollection<groupItem>();
            Items.CollectionChanged += Items_CollectionChanged;
            GroupItems.CollectionChanged += GroupItems_CollectionChanged;

            // The local flag is overwritten here, and every later branch that picks a list control
            // reads the overwritten value.
            if (useCollectionView || Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "Android" )
            {
                useCollectionView = true;
                collectionvItems = new TorreviaColletionView(setRowHeight);
                collectionvItems.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical);
            }

            // The ListView is always built and configured, even when the collection view is used,
            // but it is only added to slList when useCollectionView stays false.
            lvItems = new TorreviaListView();
            lvItems.BackgroundColor = Color.Transparent;


            // Clearing SelectedItem after forwarding lets the same row be tapped again. Clearing
            // raises ItemSelected a second time with a null selection, and the null check makes
            // that second event do nothing.
            lvItems.ItemSelected += (sender, e) =>
            {
                if (lvItems.SelectedItem != null)
                {
                    // The selected object is passed both as the group and as the item, and the row
                    // index comes from the event.
                    var eventArgs = new ItemTappedEventArgs(e.SelectedItem, e.SelectedItem, e.SelectedItemIndex);
                    DoSwitchContent(sender, eventArgs);
                    lvItems.SelectedItem = null;
                }
            };

            // A fixed height from LayoutSettings keeps every row equal; otherwise rows size to
            // their templates.
            if (setRowHeight)
            {
                lvItems.RowHeight = (int) LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
            }
            else
            {
                lvItems.HasUnevenRows = true;
            }

            lvItems.SeparatorColor = Color.Transparent;
            lvItems.SeparatorVisibility = SeparatorVisibility.None;
            // One selector alternates between two templates by row parity; GetTemplate(true)
            // supplies the even rows and GetTemplate(false) the odd ones.
            AlternateColorDataTemplateSelector dts = new AlternateColorDataTemplateSelector();
            
            dts.EvenTemplate = GetTemplate(true);
            dts.OddTemplate = GetTemplate(false);

            lvItems.ItemTemplate = dts;

            // The footer is a one-element collection whose textItem serves only as the binding
            // context, so that GetFooterTemplate has something to render.
            lvItems.Footer = new ObservableCollection<itemBase>() { new textItem() { Text = "Footer" } };
            lvItems.FooterTemplate = GetFooterTemplate();

            if (useCollectionView)
            {
                collectionvItems.BackgroundColor = Color.Transparent;
                // This mirrors the ListView handler: forward the selection, then clear it so the
                // same item can be selected again. The null check ignores the change event that
                // the clearing raises.
                collectionvItems.SelectionChanged += (sender, e) =>
                {
                    if (collectionvItems.SelectedItem != null)
                    {
                        // SelectionChanged carries no index, so 0 is passed for every item.
                        var eventArgs = new ItemTappedEventArgs(collectionvItems.SelectedItem, collectionvItems.SelectedItem, 0);
                        this.DoSwitchContent(sender, eventArgs);
                        collectionvItems.SelectedItem = null;
                    }
                };

                // The same selector instance is shared with the ListView, so both controls render
                // the same even/odd templates.
                collectionvItems.ItemTemplate = dts;

                collectionvItems.Footer = new ObservableCollection<itemBase>() { new textItem() { Text = "Footer" } };
                collectionvItems.FooterTemplate = GetFooterTemplate();


            }



            ItemsSource = Items;

            slHeaderAndList = new TorreviaStacklayout {Spacing = 0};

            lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListHeader, null, false);
            // Left and right padding use the content spacing, and top and bottom are 5 scaled by
            // reduzeFaktor; for example, a factor of 2 gives 10.
            gHeader = new Grid() { Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5*LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5* LayoutSettings.reduzeFaktor) };
            gHeader.Children.Add(lblHeader);
            

            // The search bar starts hidden and sits in the single auto-height row of SuchHead.
            slSearch = getSearchBar();
            slSearch.IsVisible = false;
            TorreviaGrid SuchHead = new TorreviaGrid
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                }
            };

            AbsoluteLayout.SetLayoutBounds(SuchHead, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(SuchHead, AbsoluteLayoutFlags.SizeProportional);
            headerTitleSearch = new AbsoluteLayout();
            // The search strip is sized 5 units taller than the search stack height and also
            // starts hidden.
            headerTitleSearch.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack) + 5;
            SuchHead.Children.Add(slSearch, 0, 0);
            headerTitleSearch.IsVisible = false;
            slSearch.IsVisible = false;

            // slBeforeList is an empty slot placed between the search row and the list, so content
            // can be added there later.
            slBeforeList = new StackLayout();

            // slList holds exactly one list control, chosen by useCollectionView, with the
            // no-entries grid below it; FillAndExpand lets it take the remaining height.
            slList = new TorreviaStacklayout { Spacing = 0 };
            slList.VerticalOptions = LayoutOptions.FillAndExpand;
            if (useCollectionView)
            {
                slList.Children.Add(collectionvItems);
            }
            else
            {
                slList.Children.Add(lvItems);
            }

            lblNoEntries = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
            lblNoEntries.Text = AppResourceTexts.lblNoEntries;

            // The no-entries message starts hidden and is padded like detail content, with no
            // bottom padding.
            slNoEntries = new Grid() { IsVisible = false, Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0 ) };
            slNoEntries.Children.Add(lblNoEntries);

            slList.Children.Add(slNoEntries);


            // The column order is fixed: search row, pre-list slot, list, then map. The map is a
            // sibling of the list in the same stack.
            slHeaderAndList.Children.Add(SuchHead);
            slHeaderAndList.Children.Add(slBeforeList);
            slHeaderAndList.Children.Add(slList);

            slMap = new TorreviaStacklayout { Spacing = 0 };
            slMap.VerticalOptions = LayoutOptions.FillAndExpand;
            // The map starts hidden. Its bottom padding is the bottom spacer size minus 10 scaled
            // units, so the map stops short of the bottom edge.
            slMap.Padding = new Thickness(0, 0, 0, GetBottomSpacerSize() -(10*LayoutSettings.reduzeFaktor));
            slMap.IsVisible = false;

            slHeaderAndList.Children.Add(slMap);

            // All flags with (0,0,1,1) make the column fill the whole root, so the footer and
            // corner buttons added afterwards draw on top of it.
            AbsoluteLayout.SetLayoutBounds(slHeaderAndList, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slHeaderAndList, AbsoluteLayoutFlags.All);

            alRootLayout.Children.Add(slHeaderAndList);


            slActionBar = new StackLayout { Spacing = 0 };
            slActionBar.VerticalOptions = LayoutOptions.FillAndExpand;
            slActionBar.HorizontalOptions = LayoutOptions.FillAndExpand;

            // Binding to ThemeColor rather than assigning a color lets the bar follow theme
            // changes. IsBonusWorld switches the bar to white.
            if (Tools.IsBonusWorld)
            {
                slActionBar.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            }
            else
            {
                slActionBar.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
            }
            
            // The pancake rounds only the top corners, each 10 scaled units, so the bar reads as a
            // tab rising from the bottom edge.
            TorreviaPancake pView = new TorreviaPancake()
            {
                Border = new TorreviaBorder
                {
                    Thickness = 0,
                    Color = Color.Transparent                   
                },


                CornerRadius = new CornerRadius(Convert.ToSingle(10* LayoutSettings.reduzeFaktor), Convert.ToSingle(10* LayoutSettings.reduzeFaktor), 0, 0),
                Padding = new Thickness(0),
                Content = slActionBar,
                IsClippedToBounds = false,

            };

            if (Tools.IsBonusWorld)
            {
                
                TorreviaDropShadow shadow = new TorreviaDropShadow();
                shadow.SetBinding(DropShadow.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                shadow.Offset = new Point(0, 0);
                // The shadow blur is 1 on iOS and 5 elsewhere; the offset is zero, so the shadow
                // spreads evenly on all sides.
                shadow.BlurRadius = Device.RuntimePlatform == Device.iOS ? 1 : 5;
                pView.Shadow = shadow;

            }
            else
            {
                pView.HasShadow = false;
            }
            
            // The filter bar starts hidden and parked off-screen at the TopBottomBar height. The
            // open animation later shrinks it and the close animation restores this height.
            slFooterAction = new StackLayout() { Spacing = 0, MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar), HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) };
            slFooterAction.IsVisible = false;
            slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            // Bounds (0,1,1,-1) with position and width proportional dock the bar at the
            // bottom-left and span the full width, and -1 lets the height come from the request.
            AbsoluteLayout.SetLayoutBounds(slFooterAction, new Rectangle(0, 1, 1, -1));
            AbsoluteLayout.SetLayoutFlags(slFooterAction, AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.PositionProportional);
            slFooterAction.Children.Add(pView);
            alRootLayout.Children.Add(slFooterAction);


            // ============== FilterHotbutton
            hotButtonFilter = new TorreviaAbsolutelayout();

            // The open button is a square whose side is half a list row. Its color is copied once
            // from the theme rather than bound.
            BoxView bvFilter = new BoxView();
            bvFilter.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
            bvFilter.WidthRequest = bvFilter.HeightRequest;

            bvFilter.BackgroundColor = ThemeColor.Instance.ColorActionBar;
            hotButtonFilter.Children.Add(bvFilter);


            fALabelFilter = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            fALabelFilter.Text = FontAwesome.FAFilter;
            // The filter glyph uses a quarter of the row height and the back chevron an eighth, so
            // the chevron reads as a small hint beside the icon.
            fALabelFilter.CustomFontSize = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 4);
            fALabelFilter.AltText = $"{AppResourceTexts.lblFilter} {AppResourceTexts.lblSchaltfläche}";

            fALabelBack = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            fALabelBack.Text = FontAwesome.FAChevronLeft;
            fALabelBack.CustomFontSize = (int)(LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 8);
            fALabelBack.AltText = $"{string.Format( AppResourceTexts.lblClickToClose , AppResourceTexts.lblFilter)} {AppResourceTexts.lblSchaltfläche}";

            // Proportional positions place the chevron at 20% and the filter icon at 70% across
            // the button, both vertically centred.
            AbsoluteLayout.SetLayoutBounds(fALabelBack, new Rectangle(0.2, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(fALabelBack, AbsoluteLayoutFlags.PositionProportional);

            AbsoluteLayout.SetLayoutBounds(fALabelFilter, new Rectangle(0.7, 0.5, -1, -1));
            AbsoluteLayout.SetLayoutFlags(fALabelFilter, AbsoluteLayoutFlags.PositionProportional);

            // Only the filter icon stays in the accessibility tree, so screen readers announce the
            // button once, using the filter icon's text.
            AutomationProperties.SetIsInAccessibleTree(fALabelBack, false);

            hotButtonFilter.Children.Add(fALabelBack);
            hotButtonFilter.Children.Add(fALabelFilter);


            // The open button also starts hidden and off-screen, and the map handler decides
            // whether it appears.
            hotButtonFilter.IsVisible = false;
            hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            var gestureHotButtonFilter = new TapGestureRecognizer();
            gestureHotButtonFilter.Tapped += (s, e) =>
            {

                // When the screen has only a filter and no further filters, the tap is handed to
                // ShowFilter(false) and the slide-in never runs.
                if (!hasMoreFilters && hasFilterOnly) { ShowFilter(false); return; }




                // The bar is placed at the container's right edge and shrunk to half a row before
                // it is shown. For example, with a width of 400 it starts at X=400 and slides to 0
                // over 250 ms, while the open button is parked off-screen.
                slFooterAction.TranslationX = LayoutSettings.appContainerWidthCurrent;
                slFooterAction.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
                slFooterAction.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
                slFooterAction.IsVisible = true;
                hotButtonFilter.IsVisible = false;
                hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;

                
                // ContinueWith runs on a thread-pool thread by default, so the close button is
                // revealed through BeginInvokeOnMainThread, and only after the slide finishes.
                slFooterAction.TranslateTo(0, 0, 250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() => {
                        hotButtonFilterClose.TranslationX = 0;
                        hotButtonFilterClose.IsVisible = true;
                    });

                });
                
            };

            hotButtonFilter.GestureRecognizers.Add(gestureHotButtonFilter);

            // Bounds (1,1) with auto size pin the open button to the bottom-right corner.
            AbsoluteLayout.SetLayoutBounds(hotButtonFilter, new Rectangle(1, 1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(hotButtonFilter, AbsoluteLayoutFlags.PositionProportional);

            alRootLayout.Children.Add(hotButtonFilter);


            // ============== FilterHotbutton Close
            hotButtonFilterClose = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAChevronRight, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction);
            // The close button matches the open button's size: a circle half a row tall with a
            // quarter-row glyph. It starts hidden and off-screen.
            hotButtonFilterClose.CircleSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
            hotButtonFilterClose.IsVisible = false;
            hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            hotButtonFilterClose.CustomFontSize = (int) (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 4);

            var gestureHotButtonCloseFilter = new TapGestureRecognizer();
            // Closing reverses the opening. The close button hides at once, the bar slides right
            // to the container width, and only when that finishes is the open button restored. The
            // bar is then hidden, parked off-screen and reset to the TopBottomBar height.
            gestureHotButtonCloseFilter.Tapped += (s, e) =>
            {
                hotButtonFilterClose.IsVisible = false;
                hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                slFooterAction.TranslateTo(LayoutSettings.appContainerWidthCurrent, 0, 250).ContinueWith(t =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        hotButtonFilter.TranslationX = 0;
                        hotButtonFilter.IsVisible = true;
                        slFooterAction.IsVisible = false;
                        slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        slFooterAction.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                        slFooterAction.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
                    });

                });
            };

            hotButtonFilterClose.GestureRecognizers.Add(gestureHotButtonCloseFilter);


            // The close button sits at the bottom-left, on the opposite corner from the open
            // button, above the bar it dismisses.
            AbsoluteLayout.SetLayoutBounds(hotButtonFilterClose, new Rectangle(0, 1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(hotButtonFilterClose, AbsoluteLayoutFlags.PositionProportional);
            alRootLayout.Children.Add(hotButtonFilterClose);

            hotButtonFilterClose.AltText = string.Format(AppResourceTexts.lblClickToClose, AppResourceTexts.lblFilter);


            Content = alRootLayout;

            // Bar buttons depend on the concrete subclass: map and search for
            // schnitzeljagdListView, none for beaconListView, and search for every other list.
            if (this is schnitzeljagdListView)
            {
                OnBarButtons(MainPage.BarButtons.ButtonMap | MainPage.BarButtons.ButtonSearch);
            }
            else if (this is beaconListView)
            {
                OnBarButtons(MainPage.BarButtons.None);
            }
            else
            {
                OnBarButtons(MainPage.BarButtons.ButtonSearch);
            }

               

            // AddFilter runs last, so every control and field it may touch already exists.
            AddFilter();
        }


        /// <summary>
        /// e.showMap true shows the list/map icons and brings up filter controls if any filter is
        /// visible. False hides the icons and removes the filter controls only when no filter is
        /// visible.
        /// </summary>
        public void MasterListView_ShowMapButton(object sender, ShowMapEventArgs e)
        {
            // Nothing happens unless action data has entries and the filter grid and both icons
            // exist.
            if (actionItemsData != null && actionItemsData.Count() > 0 && this.FilterGrid != null && imgListIcon != null && imgMapIcon != null)
            {

                if (e.showMap)
                {
                    // The icon's grandparent is expected to be the container that toggles it. The
                    // exact type comparison means a subclass of StackLayout does not match, and
                    // the icon is then left as it is.
                    if (imgListIcon.Parent?.Parent != null && (imgListIcon.Parent.Parent).GetType() == typeof(StackLayout))
                    {
                        ((StackLayout) imgListIcon.Parent.Parent).IsVisible = true;
                        AutomationProperties.SetIsInAccessibleTree(imgListIcon, true);
                    }

                    if (imgMapIcon.Parent?.Parent != null && (imgMapIcon.Parent.Parent).GetType() == typeof(StackLayout))
                    {
                        ((StackLayout) imgMapIcon.Parent.Parent).IsVisible = true;
                        AutomationProperties.SetIsInAccessibleTree(imgMapIcon, true);
                    }
                    
                    
                    // Filter controls appear only if at least one child of FilterGrid is visible.
                    if (this.FilterGrid.Children.Any(a => a.IsVisible))
                    {
                        
                        // In kiosk landscape the bar starts collapsed, with only the open button
                        // shown. Elsewhere the bar is docked open at X=0 and the open button is
                        // parked off-screen.
                        if (LayoutSettings.isKioskLandscape)
                        {
                            hotButtonFilterClose.IsVisible = false;
                            hotButtonFilterClose.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                            slFooterAction.IsVisible = false;
                            slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                            hotButtonFilter.TranslationX = 0;
                            hotButtonFilter.IsVisible = true;
                        }
                        else
                        {
                            hotButtonFilter.IsVisible = false;
                            hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                            slFooterAction.TranslationX = 0;
                            slFooterAction.IsVisible = true;
                        }
                        


                        // hasFilter is set only here, so a call with no visible filter leaves its
                        // previous value.
                        hasFilter = true;
                    }
                }
                else
                {
                    

                    if (imgListIcon.Parent?.Parent != null && (imgListIcon.Parent.Parent).GetType() == typeof(StackLayout))
                    {
                        ((StackLayout) imgListIcon.Parent.Parent).IsVisible = false;
                        AutomationProperties.SetIsInAccessibleTree(imgListIcon, false);
                    }
                    
                    if (imgMapIcon.Parent?.Parent != null && (imgMapIcon.Parent.Parent).GetType() == typeof(StackLayout))
                    {
                        ((StackLayout) imgMapIcon.Parent.Parent).IsVisible = false;
                        AutomationProperties.SetIsInAccessibleTree(imgMapIcon, false);
                    }
                    

                    // While any filter is still visible this branch changes nothing, so whichever
                    // filter state was showing stays.
                    if (!(this.FilterGrid.Children.Any(a => a.IsVisible)))
                    {
                        hotButtonFilter.IsVisible = false;
                        hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        slFooterAction.IsVisible = false;
                        slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        hasFilter = false;
                    }
                }

            }
        }
    }
}
