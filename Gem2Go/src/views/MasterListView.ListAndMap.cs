/*
 * Drives a screen that shows entries as a flat list (Items) or a grouped list (GroupItems) and
 * lets the user switch between that list, a map and a filter panel. Search text filters Items or
 * GroupItems into ItemsSource, and ItemsSource is what the list shows. It is also what GetMapPins
 * uses to cut down the map pins and route points before the map is shown. The collection-changed
 * handlers give new entries without a picture a default image from the current menu item, and they
 * switch between the list and the "no entries" panel. The current mode is not kept in a field: it
 * is read from the visibility of the last child next to the list icon and next to the map icon.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using zentero.data.sql;
using Sharpnado.Shades;
using Syncfusion.DataSource;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        /// <summary>
        /// Shows the filter panel and moves the list area and footer sideways by
        /// appContainerOutOfBounds, so only the filter stays in view. Passing true sets the
        /// InitShowFilter field, but this method never resets it to false.
        /// </summary>
        public void ShowFilter(bool InitShowFilter = false)
        {
            if (InitShowFilter)
            {
                this.InitShowFilter = true;
            }

            // Without animation the panel is placed at its final position at once. With animation
            // the list is moved away first, and the panel then slides from its current
            // TranslationY to 0 over 250 ms.
            if (!App.IsAnimationEnabled())
            {
                slFilter.TranslationY = 0;
                slFilter.IsVisible = true;
                slHeaderAndList.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            }
            else
            {
                slFilter.IsVisible = true;
                slHeaderAndList.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                slFilter.TranslateTo(0, 0, 250).ContinueWith((t) =>
                {
                });
            }
            // Runs after the panel is made visible, so the multiselect combos reload their values
            // while the filter is on screen.
            ReloadMultiselectDD();
        }

        /// <summary>
        /// On iOS only, reloads the values of every multiselect FilterCombo inside slFilterContent.
        /// It searches exactly three levels: Grid, then Grid, then FilterCombo. Types are compared
        /// exactly, so subclasses of Grid or FilterCombo are skipped, and combos nested at any
        /// other depth are not reached.
        /// </summary>
        private void ReloadMultiselectDD()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (slFilterContent != null && slFilterContent.Children != null && slFilterContent.Children.Any())
                {
                    foreach (View item1 in slFilterContent.Children)
                    {
                        if (item1.GetType() == typeof(Grid))
                        {
                            if (((Grid)item1).Children != null)
                            {
                                foreach (View item2 in ((Grid)item1).Children)
                                {
                                    if (item2.GetType() == typeof(Grid))
                                    {
                                        if (((Grid)item2).Children != null)
                                        {
                                            foreach (View item3 in ((Grid)item2).Children)
                                            {
                                                if (item3.GetType() == typeof(FilterCombo))
                                                {
                                                    if (((FilterCombo)item3).IsMultiselect)
                                                    {
                                                        ((FilterCombo)item3).ReloadValues();
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles changes to the grouped collection. Only on Add, and only when
        /// OnRequestCurrentMenuItem is set and the picture type is Foto, it gives every entry in
        /// each new group that has no Image the menu item's font icon or image. It casts sender to
        /// ObservableCollection&lt;groupItem&gt;, so it must only be attached to such a collection.
        /// </summary>
        void GroupItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (OnRequestCurrentMenuItem != null && ListPicturesTyp() == eListImageTyp.Foto)
                {
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // Each added object is a groupItem, which is itself a sequence of itemBase
                        // entries.
                        foreach (itemBase b in (groupItem)e.NewItems[i])
                        {
                            if (string.IsNullOrEmpty(b.Image))
                            {
                                if (currentMenuItem != null)
                                {
                                    if (currentMenuItem.HasFontAwesomeIcon)
                                    {
                                        b.setDefaultFAImage(currentMenuItem.FontChar);
                                    }
                                    else
                                    {
                                        b.setDefaultImage(currentMenuItem.Image);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The collection view is used when it exists, otherwise lvItems. Exactly one of the
            // list and slNoEntries ends up visible. For example, removing the last group gives
            // Count 0, which hides the list and shows slNoEntries.
            if (collectionvItems != null)
            {
                collectionvItems.IsVisible = ((ObservableCollection<groupItem>)sender).Count > 0;
                slNoEntries.IsVisible = !collectionvItems.IsVisible;
            }
            else
            {
                lvItems.IsVisible = ((ObservableCollection<groupItem>)sender).Count > 0;
                slNoEntries.IsVisible = !(lvItems.IsVisible);
            }
        }

        /// <summary>
        /// Switches between list and map. The mode is read from the visibility of the last child in
        /// each icon's AbsoluteLayout parent. If the requested mode is already shown and
        /// forceReload is false, it returns before anything changes, including the colours. Search
        /// passes forceReload so the current mode is rebuilt with the new results. Any other
        /// ActionType switches nothing but still rebinds the colours.
        /// </summary>
        public void toggleListAndMap(ActionType actionType, bool forceReload = false)
        {
            if (imgListIcon != null && imgMapIcon != null)
            {
                if (actionType == ActionType.List)
                {
                    if (((AbsoluteLayout)imgListIcon.Parent).Children.LastOrDefault().IsVisible && !forceReload)
                    {
                        return;
                    }
                    else
                    {
                        ((AbsoluteLayout)imgListIcon.Parent).Children.LastOrDefault().IsVisible = true;
                        ((AbsoluteLayout)imgMapIcon.Parent).Children.LastOrDefault().IsVisible = false;
                        ShowList();
                    }
                }
                else if (actionType == ActionType.Map)
                {
                    if (((AbsoluteLayout)imgMapIcon.Parent).Children.LastOrDefault().IsVisible && !forceReload)
                    {
                        return;
                    }
                    else
                    {
                        ((AbsoluteLayout)imgMapIcon.Parent).Children.LastOrDefault().IsVisible = true;
                        ((AbsoluteLayout)imgListIcon.Parent).Children.LastOrDefault().IsVisible = false;
                        // Unlike ShowList, this does not move slList or slMap itself. It raises
                        // OnSwitchContent with freshly filtered map data.
                        SwitchToMap();
                    }
                }

                // Each icon and its indicator child get the action colour when that indicator is
                // visible and the inactive colour otherwise, so the active mode is highlighted.
                if (Tools.IsBonusWorld)
                {
                    imgMapIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((AbsoluteLayout)imgMapIcon.Parent).Children.LastOrDefault().IsVisible ? "ColorHighlightFilterAction" : "ColorHighlightFilterInaktiv"));
                    ((AbsoluteLayout)imgMapIcon.Parent).Children.LastOrDefault().SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((AbsoluteLayout)imgMapIcon.Parent).Children.LastOrDefault().IsVisible ? "ColorHighlightFilterAction" : "ColorHighlightFilterInaktiv"));
                    imgListIcon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((AbsoluteLayout)imgListIcon.Parent).Children.LastOrDefault().IsVisible ? "ColorHighlightFilterAction" : "ColorHighlightFilterInaktiv"));
                    ((AbsoluteLayout)imgListIcon.Parent).Children.LastOrDefault().SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(((AbsoluteLayout)imgListIcon.Parent).Children.LastOrDefault().IsVisible ? "ColorHighlightFilterAction" : "ColorHighlightFilterInaktiv"));
                }
            }
        }

        /// <summary>
        /// Brings the list to position 0 and both hides the map and moves it off-screen, mirroring
        /// ShowMap.
        /// </summary>
        void ShowList()
        {
            slList.TranslationX = 0;
            slList.IsVisible = true;
            slMap.IsVisible = false;
            slMap.TranslationX = -LayoutSettings.appContainerOutOfBounds;
        }

        public void ShowMap()
        {
            slList.IsVisible = false;
            slList.TranslationX = -LayoutSettings.appContainerOutOfBounds;
            slMap.TranslationX = 0;
            slMap.IsVisible = true;
        }

        void SwitchToMap()
        {
            // Pins are built again on every switch, so the map always matches the current
            // ItemsSource, including any search result.
            mapViewData mapData = GetMapPins();

            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.ListMap, MapData = mapData });
            // Shows the active-search bar button only while the search bar is visible, and removes
            // it otherwise.
            if (slSearch.IsVisible)
            {
                OnBarButtons(MainPage.BarButtons.ButtonSearchActive, true);
            }
            else
            {
                OnBarButtonsRemove(MainPage.BarButtons.ButtonSearchActive);
            }
        }

        /// <summary>
        /// Starts from getOnMapClickData and keeps only the pins and route points whose PinTitle,
        /// or PinIconDesc when set, exactly equals the Title of an entry in ItemsSource. For
        /// example, pins "A", "B" and "C" with listed titles "A" and "C" leave A and C. A null
        /// result is returned unchanged, and null or empty Pins or Route are left as they are.
        /// </summary>
        mapViewData GetMapPins()
        {
            mapViewData mapData = getOnMapClickData();

            if (mapData != null)
            {
                // The branch is chosen by GroupItems, while ItemsSource is cast to the matching
                // collection type. ItemsSource must therefore hold groupItem collections whenever
                // GroupItems has entries, as the search and rebind code assign.
                if (GroupItems.Any())
                {
                    if (mapData.Pins != null && mapData.Pins.Any())
                    {
                        mapData.Pins = mapData.Pins.Where(w => ((ObservableCollection<groupItem>)ItemsSource).Any(a => a.Any(b => b.Title.Equals(w.PinTitle) || (w.PinIconDesc != null && b.Title.Equals(w.PinIconDesc))))).ToList();
                    }

                    if (mapData.Route != null && mapData.Route.Any())
                    {
                        mapData.Route = mapData.Route.Where(w => ((ObservableCollection<groupItem>)ItemsSource).Any(a => a.Any(b => b.Title.Equals(w.PinTitle) || (w.PinIconDesc != null && b.Title.Equals(w.PinIconDesc))))).ToList();
                    }
                }
                else
                {
                    if (mapData.Pins != null && mapData.Pins.Any())
                    {
                        mapData.Pins = mapData.Pins.Where(w => ((ObservableCollection<itemBase>)ItemsSource).Any(a => a.Title.Equals(w.PinTitle) || (w.PinIconDesc != null && a.Title.Equals(w.PinIconDesc)))).ToList();
                    }

                    if (mapData.Route != null && mapData.Route.Any())
                    {
                        mapData.Route = mapData.Route.Where(w => ((ObservableCollection<itemBase>)ItemsSource).Any(a => a.Title.Equals(w.PinTitle) || (w.PinIconDesc != null && a.Title.Equals(w.PinIconDesc)))).ToList();
                    }
                }
            }

            return mapData;
        }

        /// <summary>
        /// Stores the map view and puts its Content into slMap. Each call adds one more content
        /// view.
        /// </summary>
        public void AddMap(mapView mv)
        {
            map = mv;
            slMap.Children.Add(map.Content);
            map.Content.VerticalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>
        /// Views added here sit above the list. Views from addViewAfterList go into slList, so they
        /// are hidden together with the list when the map is shown.
        /// </summary>
        protected void addViewBeforeList(View view)
        {
            slBeforeList.Children.Add(view);
        }

        protected void RemoveViewBeforeList(View view)
        {
            slBeforeList.Children.Remove(view);
        }

        protected void addViewAfterList(View view)
        {
            slList.Children.Add(view);
        }

        /// <summary>
        /// Flat-list counterpart of GroupItems_CollectionChanged. On Add, each new itemBase without
        /// an Image gets the current menu item's default picture, and then the list and the
        /// no-entries panel are switched by Count.
        /// </summary>
        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                if (OnRequestCurrentMenuItem != null && ListPicturesTyp() == eListImageTyp.Foto)
                {
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        if (string.IsNullOrEmpty(((itemBase)e.NewItems[i]).Image))
                        {
                            if (currentMenuItem != null)
                            {
                                if (currentMenuItem.HasFontAwesomeIcon)
                                {
                                    ((itemBase)e.NewItems[i]).setDefaultFAImage(currentMenuItem.FontChar);
                                }
                                else
                                {
                                    ((itemBase)e.NewItems[i]).setDefaultImage(currentMenuItem.Image);
                                }
                            }
                        }
                    }
                }
            }

            if (collectionvItems != null)
            {
                collectionvItems.IsVisible = ((ObservableCollection<itemBase>)sender).Count > 0;
                slNoEntries.IsVisible = !collectionvItems.IsVisible;
            }
            else
            {
                lvItems.IsVisible = ((ObservableCollection<itemBase>)sender).Count > 0;
                slNoEntries.IsVisible = !(lvItems.IsVisible);
            }
        }

        /// <summary>
        /// Builds the search bar: a padded grid holding a shadow, which holds a bordered panel,
        /// which holds the entry and a clear icon. It assigns the entrySearch field and subscribes
        /// to its TextChanged. RebindListSource reads entrySearch.Text while search is active, so
        /// this must have run before then.
        /// </summary>
        protected StackLayout getSearchBar()
        {
            Grid g = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            g.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            g.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor);

            Shadows shadowBorderCard = new Shadows
            {
                Shades = new List<Shade>()
                {
                    new Shade
                    {
                        Color = Color.Black,
                        Opacity = 0.2,
                        Offset = new Point(0, 0)
                    }
                }
            };
            // The shadow corner radius depends on the platform: 1 on iOS and 10 elsewhere.
            if (Device.RuntimePlatform == Device.iOS)
            {
                shadowBorderCard.CornerRadius = 1;
            }
            else
            {
                shadowBorderCard.CornerRadius = 10;
            }
            
            TorreviaBorder brdSearch = new TorreviaBorder { Thickness = 1 };
            brdSearch.SetBinding(Xamarin.Forms.PancakeView.Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

            TorreviaPancake bar = new TorreviaPancake { Border = brdSearch, CornerRadius = 0, Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor) };
            bar.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            shadowBorderCard.Content = bar;
            StackLayout sl = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
            entrySearch = new EntryRender { ShowBorder = false };
            entrySearch.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
            entrySearch.TextChanged += EntrySearch_TextChanged;
            entrySearch.Placeholder = AppResourceTexts.searchInList;
            entrySearch.VerticalOptions = LayoutOptions.CenterAndExpand;
            entrySearch.HorizontalOptions = LayoutOptions.FillAndExpand;
            sl.Children.Add(entrySearch);
            var imgClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
            imgClose.Text = FontAwesome.FATimes;
            imgClose.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            imgClose.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
            imgClose.VerticalTextAlignment = TextAlignment.Center;
            imgClose.HorizontalTextAlignment = TextAlignment.Center;
            // The accessibility text is the search placeholder with periods removed, followed by
            // the clear-field text.
            imgClose.AltText = AppResourceTexts.searchInList.Replace(".", "") + " " + AppResourceTexts.sprcleartextfield;
            sl.Children.Add(imgClose);

            // When the layout is reduced, the entry width is set so the entry and icon fit. The
            // width is the container width minus four paddings of 5×factor and twice the icon font
            // size. With width 300, factor 0.8 and font size 20 the result is 300 − 16 − 40 = 244.
            if (LayoutSettings.reduzeFaktor < 1)
            {
                entrySearch.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor - 4 * (5 * LayoutSettings.reduzeFaktor) - 2 * imgClose.CustomFontSize;
            }

            bar.Content = sl;

            g.Children.Add(shadowBorderCard, 0, 0);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += ((s, e) =>
            {
                // Clearing the text raises TextChanged with empty text, which restores the
                // unfiltered source. Focus is queued on the main thread so it runs after the tap
                // has been handled.
                entrySearch.Text = "";

                Device.BeginInvokeOnMainThread(() =>
                {
                    entrySearch.Focus();
                });
            });
            imgClose.GestureRecognizers.Add(tapGestureRecognizer);

            StackLayout slSwSearch = new StackLayout() { Spacing = 0 };
            slSwSearch.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
            slSwSearch.Children.Add(g);
            g.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack);
            return slSwSearch;
        }

        /// <summary>
        /// Filters by a case-insensitive substring match on Title or Suchbegriffe. For example,
        /// "park" matches "Parkplatz" and also an entry whose Suchbegriffe contain "Park". In
        /// grouped mode it keeps only groups with a match and rebuilds each one, under the same
        /// Name, with only its matching entries.
        /// </summary>
        void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (GroupItems.Any())
            {
                ObservableCollection<groupItem> GroupItemsFiltered = new ObservableCollection<groupItem>();
                foreach (groupItem gItem in GroupItems.Where(c => c.Any(a => a.Title.ToLower().Contains(e.NewTextValue.ToLower()) || (a.Suchbegriffe != null && a.Suchbegriffe.ToLower().Contains(e.NewTextValue.ToLower())))))
                {
                    groupItem newGroup = new groupItem(gItem.Name);
                    foreach (itemBase item in gItem.Where(w => w.Title.ToLower().Contains(e.NewTextValue.ToLower()) || (w.Suchbegriffe != null && w.Suchbegriffe.ToLower().Contains(e.NewTextValue.ToLower()))))
                    {
                        newGroup.Add(item);
                    }
                    GroupItemsFiltered.Add(newGroup);
                }
                // Text that is only whitespace restores the full GroupItems. Any other text is
                // matched as typed, including leading or trailing spaces.
                ItemsSource = e.NewTextValue.Trim() == "" ? GroupItems : GroupItemsFiltered;
            }
            else
            {
                // Uses the same whitespace rule for the flat list. A match creates a new
                // collection, so Items itself is never changed.
                ItemsSource = e.NewTextValue.Trim() == "" ? Items : new ObservableCollection<itemBase>(Items.Where(x => x.Title.ToLower().Contains(e.NewTextValue.ToLower()) || (x.Suchbegriffe != null && x.Suchbegriffe.ToLower().Contains(e.NewTextValue.ToLower()))));
                slList.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            }

            // Forces the current mode to run again so the map pins follow the new search result.
            toggleListAndMap(slMap.IsVisible ? ActionType.Map : ActionType.List, true);
        }

        /// <summary>
        /// Sets up grouping on whichever list control exists, then chooses the source, keeping an
        /// active search. In grouped mode this keeps whole groups that contain any match.
        /// EntrySearch_TextChanged instead keeps only the matching entries within each group.
        /// </summary>
        protected void RebindListSource(bool isGrouped = false)
        {
            if (isGrouped)
            {
                if (collectionvItems != null)
                {
                    collectionvItems.IsGrouped = true;
                    collectionvItems.GroupHeaderTemplate = getHeaderTemplate();
                }
                else
                {
                    lvItems.IsGroupingEnabled = true;
                    lvItems.GroupDisplayBinding = new Binding("Name");
                    lvItems.GroupHeaderTemplate = getHeaderTemplate();
                }

                if (IsSearchActive && !string.IsNullOrWhiteSpace(entrySearch.Text))
                {
                    ItemsSource = new ObservableCollection<groupItem>(GroupItems.Where(x => x.Any(a => a.Title.ToLower()
                                                                            .Contains(entrySearch.Text.ToLower()) || (a.Suchbegriffe != null && a.Suchbegriffe.ToLower().Contains(entrySearch.Text.ToLower())))));
                }
                else
                {
                    ItemsSource = GroupItems;
                }
            }
            else
            {
                // Filters with the same rules as the search handler. When search is inactive or
                // has no text, it binds Items directly, so later changes to Items reach the list.
                if (IsSearchActive && !string.IsNullOrWhiteSpace(entrySearch.Text))
                {
                    ItemsSource = new ObservableCollection<itemBase>(Items.Where(x => x.Title.ToLower()
                                                                            .Contains(entrySearch.Text.ToLower()) || (x.Suchbegriffe != null && x.Suchbegriffe.ToLower().Contains(entrySearch.Text.ToLower()))));
                }
                else
                {
                    ItemsSource = Items;
                }
            }
        }

        /// <summary>
        /// Search counts as active only while slSearch exists and is visible. Whether the entry
        /// holds any text does not matter.
        /// </summary>
        protected bool IsSearchActive
        {
            get { return slSearch != null && slSearch.IsVisible; }
        }
    }
}
