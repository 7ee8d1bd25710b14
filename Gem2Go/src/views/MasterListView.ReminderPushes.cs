/*
 * Runs the interactive parts of a list screen: the search bar, the back-button chain that closes
 * open panels, the reminder switch row, the list rebuild and the filter badge. Reminder state is
 * shared between getReminderPushSettings, which fills the time picker from a stored tag and keeps
 * the tag keys in fields, and Sw_OnSwitchStatusChanged, which reads that picker and those keys
 * to build the tag it sends through OnSwitchContent. A push time is kept as lead days and time of
 * day, added to a fixed reference day. GetPushDate turns stored absolute dates back into that form
 * so UpdatePushes can compare them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FFImageLoading.Svg.Forms;
using zentero.data;
using zentero.data.sql;
using System.Linq;
using Syncfusion.XForms.Pickers;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;


namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        public bool toggleSearch()
        {
            // Search cannot open while the filter panel or the provider popup is showing. It also
            // cannot open on a screen that has no search bar.
            if (slSearch == null || slFilter.IsVisible ||
                (alProviderPopUp != null && alProviderPopUp.IsVisible))
                return false;

            // The entry loses focus before the bar is hidden, so the keyboard does not stay up
            // over the list.
            if (slSearch.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() => entrySearch.Unfocus());
            }

            slSearch.IsVisible = !slSearch.IsVisible;

            // Header and the area above the list are both set from the header's old value, so they
            // always flip together and stay opposite to the search bar.
            gHeader.IsVisible = slBeforeList.IsVisible = !gHeader.IsVisible;

            if (slSearch.IsVisible)
            {
                OnBarButtons(MainPage.BarButtons.ButtonSearchActive, true);
            }
            else
            {
                OnBarButtonsRemove(MainPage.BarButtons.ButtonSearchActive);
            }

            headerTitleSearch.IsVisible = slSearch.IsVisible;

            entrySearch.Keyboard = Keyboard.Text;

            if (slSearch.IsVisible)
            {
                // Focus is posted to the main thread so it runs after the visibility change has
                // been applied.
                Device.BeginInvokeOnMainThread(() => entrySearch.Focus());
            }
            else
            {
                // On close, the list background is rebound and the query is cleared.
                slList.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                entrySearch.Text = "";
            }

            // The measured height is pinned as the requested height, but only once a layout pass
            // has given a positive value. This keeps the block at its current size while
            // visibility flips.
            if (slBeforeList.Height > 0)
            {
                slBeforeList.HeightRequest = slBeforeList.MinimumHeightRequest = slBeforeList.Height;
            }

            if (headerTitleSearch.Height > 0)
            {
                headerTitleSearch.HeightRequest = headerTitleSearch.MinimumHeightRequest = headerTitleSearch.Height;
            }

            return slSearch.IsVisible;
        }

        /// <summary>
        /// True while any overlay that takes input is open: the filter panel, the search bar or the
        /// map's own filter.
        /// </summary>
        public bool IsFilterVisible()
        {
            return (slFilter != null && slFilter.IsVisible) || (slSearch != null && slSearch.IsVisible) ||
                   (map != null && map.IsFilterVisible());
        }

        /// <summary>
        /// Closes the topmost open overlay and returns true when the press was used for that. The
        /// order is provider popup, push time picker, date pickers, filter panel, search, then map.
        /// Only when none of them is open does the base handling run.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (alProviderPopUp != null && alProviderPopUp.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    alProviderPopUp.IsVisible = false;
                    // The popup is taken out of the root layout, not only hidden, so a later popup
                    // can be added fresh.
                    alRootLayout.Children.Remove(alProviderPopUp);
                });
                return true;
            }

            if (pushPicker != null && pushPicker.picker.IsOpen)
            {
                pushPicker.picker.IsOpen = false;
                pushPicker.picker.IsVisible = false;
                // The closed picker is moved off screen and removed from the accessibility tree,
                // so screen readers skip it.
                pushPicker.picker.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                AutomationProperties.SetIsInAccessibleTree(pushPicker.picker, false);
                return true;
            }

            if (datePickers != null)
            {
                if (datePickers.Any(a => a.IsOpen))
                {
                    // All date pickers are closed together, even though only one needs to be open
                    // for the press to be used.
                    datePickers.ForEach(f => f.IsOpen = false);
                    return true;
                }
            }


            if (slFilter != null && slFilter.IsVisible)
            {
                // The filter badge is reset as the panel closes.
                SetFilterBadge(false, false);

                if (!App.IsAnimationEnabled())
                {
                    slHeaderAndList.TranslationX = 0;
                    slFooterAction.TranslationX = 0;

                    slFilter.IsVisible = false;

                    // Without animation, the panel is placed twice the container height below its
                    // origin. That is off screen, where the animated branch also ends.
                    slFilter.TranslationY = 2 * LayoutSettings.appContainerHeight;
                }
                else
                {
                    slHeaderAndList.TranslationX = 0;
                    slFooterAction.TranslationX = 0;
                    slFilter.TranslateTo(0, 2 * LayoutSettings.appContainerHeight, 250).ContinueWith(t =>
                    {
                        // The 250 ms slide continues on a task, so hiding is posted back to the
                        // main thread.
                        Device.BeginInvokeOnMainThread(() => slFilter.IsVisible = false);
                    });
                }

                var mapPins = GetMapPins();

                var withMapPins = mapPins != null && ((mapPins.Pins != null && mapPins.Pins.Any()) ||
                                                      (mapPins.Route != null && mapPins.Route.Any()));
                // The map is shown again only if it was visible and has pins or a route to
                // display. In every other case the list is shown.
                toggleListAndMap(slMap.IsVisible && withMapPins ? ActionType.Map : ActionType.List, true);
                return true;
            }

            if (slSearch != null && slSearch.IsVisible)
            {
                toggleSearch();
                return true;
            }

            if (slMap != null && slMap.IsVisible && map != null)
            {
                return map.OnBackButtonPressed();
            }


            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Builds the reminder row: a bell icon, an optional label and a switch, in a three-column
        /// grid. The five key values are stored in fields. The switch handler uses the key values
        /// passed to the call that created it, so a later call to this method does not change the
        /// keys used by earlier switches.
        /// </summary>
        protected AbsoluteLayout getReminderPushSettings(bool showPush, int funktionTypId = int.MinValue, string typoOnr = null, string hnrId = null, string strassenName = null, string hausnummer = null, pushTags pt = null)
        {
            this.typoOnr = typoOnr;
            this.hnrId = hnrId;
            this.strassenName = strassenName;
            this.hausnummer = hausnummer;
            
            var subContentGridAuf = new Grid
            {
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto },
                    new ColumnDefinition {Width = GridLength.Star },
                    new ColumnDefinition {Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListSwitch) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var content = new AbsoluteLayout
            {
                HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ActionRow)
            };
            content.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

            // Y-proportional 0.5 centres the grid vertically, width-proportional 1 spans the whole
            // row, and height -1 lets the grid size itself.
            AbsoluteLayout.SetLayoutBounds(subContentGridAuf, new Rectangle(0, 0.5, 1, -1));
            AbsoluteLayout.SetLayoutFlags(subContentGridAuf, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            
            content.Children.Add(subContentGridAuf);

            var icon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings
                    .IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionGridIcon);
            icon.Text = FontAwesome.FABell;
            icon.VerticalOptions = LayoutOptions.Center;
            icon.VerticalTextAlignment = TextAlignment.Center;
            icon.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar)/2;
            icon.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));

            var iconStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start
            };

            iconStack.Children.Add(icon);
            subContentGridAuf.Children.Add(iconStack, 0, 0);

            ObservableCollection<object> selectedPushTimeEntrys = new ObservableCollection<object>();

            if (showPush)
            {
                var label = LayoutSettings
                .getLayoutLabel(LayoutSettings
                    .LabelLayout.LabelDetailViewText);
                label.Text = AppResourceTexts.lblAllePushAbonnieren;
                label.VerticalOptions = LayoutOptions.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.HorizontalOptions = LayoutOptions.Center;
                label.HorizontalTextAlignment = TextAlignment.Center;
                subContentGridAuf.Children.Add(label, 1, 0);
            }

            // The stored subscription is the first saved tag for this municipality whose five keys
            // all match. Null keys match only null.
            var pp = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr).Where(x => x.FunktionTypId == funktionTypId && x.TypoOnr == typoOnr && x.HnrId == hnrId && x.StrassenName == strassenName && x.Hausnummer == hausnummer).FirstOrDefault();

            var isPP = pp != null;

            swPush = new PushSwitch() {HorizontalOptions = LayoutOptions.Center};
            // A matching stored tag means the reminder for all items is already on.
            swPush.IsSwitchOn = isPP ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;

            DateTime pushDate = DateTime.MinValue;

            // A stored tag's date takes priority over the passed-in tag's date. MinValue on both
            // leaves the picker untouched.
            if (isPP && pp.PushDate != DateTime.MinValue)
            {
                pushDate = pp.PushDate.ToLocalTime();
            }
            else if (pt != null && pt.PushDate != DateTime.MinValue)
            {
                pushDate = pt.PushDate.ToLocalTime();
            }

            if (pushDate != DateTime.MinValue && pushPicker != null)
            {
                selectedPushTimeEntrys = new ObservableCollection<object>();

                var x = pushPicker;
                // Lead days are the whole days between the fixed reference day and the local push
                // date. For example, reference day plus 2 days at 18:30 selects lead 2, hour 18,
                // minute 30.
                var vorlauf = x.GetVorlaufItem((int) Math.Floor((pushDate.Subtract(new DateTime(2000, 1, 1))).TotalDays));

                // A value the picker does not offer is skipped, so the selection may end up with
                // fewer than three entries. The switch handler then ignores toggles until a full
                // selection exists.
                if (vorlauf != null)
                {
                    selectedPushTimeEntrys.Add(vorlauf);
                }

                var hour = pushPicker.GetHourItem(pushDate.Hour);

                if (hour != null)
                {
                    selectedPushTimeEntrys.Add(hour);
                }

                var minute = pushPicker.GetMinuteItem(pushDate.Minute);

                if (minute != null)
                {
                    selectedPushTimeEntrys.Add(minute);
                }

                pushPicker.SelectedItem = selectedPushTimeEntrys;

                if (isPP)
                {
                    // Only items with a positive onr are shown as covered by the all-items
                    // reminder.
                    foreach (var item in CurrentListItems.Where(w => w.onrAsInt > 0))
                    {
                        item.PushSwitchStatus = itemBase.SwitchStatus.AllOn;
                    }
                }
            }
            
            swPush.OnSwitchStatusChanged += delegate(object s, PushSwitchSwitchedEventArgs e)
            {
                Sw_OnSwitchStatusChanged(s, e, funktionTypId, typoOnr, hnrId, strassenName, hausnummer);
            };

            
            var lalle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailAction);
                        lalle.LineBreakMode = LineBreakMode.NoWrap;
                        lalle.Text = AppResourceTexts.lblAlle;
                        lalle.HorizontalOptions = LayoutOptions.Center;

                        var pushSwitchStack = new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            HorizontalOptions = LayoutOptions.End,
                            VerticalOptions = LayoutOptions.Center,
                            Children = {swPush}
                        };

                        // Every switch created here is kept in pushSwitchesList so UpdatePushes
                        // can reach it later.
                        pushSwitchesList.Add(swPush);
                        subContentGridAuf.Children.Add(pushSwitchStack, 2, 0);

            content.Padding = new Thickness
            {
                Left = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
                Right = 0,
                Top = 0,
                Bottom = 0
            };

            return content;
        }

        /// <summary>
        /// Turns a toggle into a tag add or delete request, using the picker's current lead days,
        /// hour and minute. A switch bound to one item handles only that item. A switch without an
        /// item handles the all-items reminder for the stored keys.
        /// </summary>
        void Sw_OnSwitchStatusChanged(object sender, PushSwitchSwitchedEventArgs e, int funktionTypId = int.MinValue, string typoOnr = null, string hnrId = null, string strassenName = null, string hausnummer = null)
        {
            var selectedPushTimeEntrys = pushPicker?.SelectedItem;

            // Exactly three entries are required, in the order lead days, hour, minute. Any other
            // count makes the toggle do nothing.
            if (selectedPushTimeEntrys == null || selectedPushTimeEntrys.Count != 3) return;

            var dbList = SqlDatabase.gemeindePushList(Tools.instanceConfig.Gnr);

            
            if (((PushSwitch)sender).Item != null)
            {
                itemBase baseItem = (itemBase) ((PushSwitch) sender).Item;

                // Every list row with the same onr and onrGnr is updated, so duplicate rows of one
                // item show the same state.
                foreach (var item in CurrentListItems.Where(x => x.onrAsInt.Equals(baseItem.onrAsInt) && x.onrGnrAsInt.Equals(baseItem.onrGnrAsInt)))
                {
                    item.PushSwitchStatus = e.NewState ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off;
                }

                var itemPushTag = dbList.Where(x => x.Onr == baseItem.onrAsInt && x.OnrGnr == baseItem.onrGnrAsInt).FirstOrDefault();
                
                if(itemPushTag == null)
                    itemPushTag = new pushTags
                    {
                        Gnr = Tools.instanceConfig.Gnr,
                        Onr = baseItem.onrAsInt,
                        OnrGnr = baseItem.onrGnrAsInt,
                        PushDelay = 0
                    };

                itemPushTag.Bez = baseItem.Title;
                // The push time is encoded as hour and minute in local time on the fixed reference
                // day, plus the lead days, then stored as UTC. For example, lead 1 at 07:00 gives
                // the reference day plus one at 07:00 local.
                itemPushTag.PushDate = new DateTime(2000, 1, 1,
                    (int) ((ListBoxHelper.ListBoxEntry) selectedPushTimeEntrys[1]).Value,
                    (int) ((ListBoxHelper.ListBoxEntry) selectedPushTimeEntrys[2]).Value, 0, DateTimeKind.Local).AddDays((int) (((ListBoxHelper.ListBoxEntry) selectedPushTimeEntrys[0]).Value)).ToUniversalTime();

                OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs{ActionValue = itemPushTag, TypeOfAction = e.NewState ? MasterDetailView.ActionType.PushTagAdd : MasterDetailView.ActionType.PushTagDel});
            }
            else
            {
                
                
                // Switching the all-items reminder either sets every real item to AllOn or turns
                // them all off.
                foreach (var item in CurrentListItems.Where(w => w.onrAsInt > 0))
                {
                    item.PushSwitchStatus = e.NewState ? itemBase.SwitchStatus.AllOn : itemBase.SwitchStatus.Off;
                }
                
                // Single-item tags are deleted from the database for each distinct item, whatever
                // the new state is. One delete request per item is raised with the last matching
                // tag, so the all-items reminder replaces any single ones.
                foreach (var group in CurrentListItems.GroupBy(x => new { x.onrAsInt, x.onrGnrAsInt, x.Title }))
                {
                    var items = dbList.Where(x => x.Onr == group.Key.onrAsInt && x.OnrGnr == group.Key.onrGnrAsInt);
                    

                    foreach (var item in items)
                    {
                        if(item != null)
                            SqlDatabase.gemeindePushTagDel(item);
                    }

                    if (items != null && items.Any())
                    {
                        OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs { ActionValue = items.LastOrDefault(), TypeOfAction = MasterDetailView.ActionType.PushTagDel });
                    }
                }


                var itemPushTag = dbList.Where(x => x.FunktionTypId == funktionTypId && x.TypoOnr == typoOnr && x.HnrId == hnrId 
                                        && x.StrassenName == strassenName && x.Hausnummer == hausnummer).FirstOrDefault();

                if(itemPushTag == null)
                    itemPushTag = new pushTags
                    {
                        Gnr = Tools.instanceConfig.Gnr,
                        PushDelay = 0,
                        FunktionTypId = funktionTypId,
                        TypoOnr = typoOnr,
                        HnrId = hnrId,
                        StrassenName = strassenName,
                        Hausnummer = hausnummer
                    };

                // The label is the list caption. The street and house number are added only when
                // both are given.
                itemPushTag.Bez = _loaderData.Capiton + (strassenName != null && hausnummer != null ? $" - {strassenName} {hausnummer}" : "");
                itemPushTag.PushDate = new DateTime(2000, 1, 1,
                    (int) ((ListBoxHelper.ListBoxEntry) selectedPushTimeEntrys[1]).Value,
                    (int) ((ListBoxHelper.ListBoxEntry) selectedPushTimeEntrys[2]).Value, 0, DateTimeKind.Local).AddDays((int) (((ListBoxHelper.ListBoxEntry) selectedPushTimeEntrys[0]).Value)).ToUniversalTime();

                // For this one function type id, an analytics event is logged with the
                // municipality's mobile name. The event name depends on the new state.
                if (itemPushTag.FunktionTypId == 7165)
                {
                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d.Add("gemeinde",Tools.instanceConfig.MobileName);
                    App.LogEvent(e.NewState ? "enableMuellPush" : "disableMuellPush", d);   
                }
                
                if (e.NewState)
                {
                    OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs { ActionValue = itemPushTag, TypeOfAction = MasterDetailView.ActionType.PushTagAdd });
                }
                else
                {
                    OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs { ActionValue = itemPushTag, TypeOfAction = MasterDetailView.ActionType.PushTagDel });
                }
            }
        }

        /// <summary>
        /// Calls UpdatePush on switched-on switches that share a push time. The first switch's time
        /// becomes the reference, and switches with a different time are skipped. Failures are
        /// logged and not thrown.
        /// </summary>
        private void UpdatePushes()
        {
            try
            {
                List<PushSwitch> bla = pushSwitchesList.Where(w => w.IsSwitchOn == itemBase.SwitchStatus.On).ToList();
                if (bla != null)
                {
                    DateTime callBackPushDate = DateTime.MinValue;
                    foreach (PushSwitch pwItem in bla)
                    {
                        // While the reference is still MinValue, it is taken from the current
                        // switch. A switch without a tag therefore leaves it unset for the next
                        // switch.
                        if (callBackPushDate == DateTime.MinValue)
                            callBackPushDate = GetPushDate(pwItem);

                        if (callBackPushDate == GetPushDate(pwItem))
                            Device.BeginInvokeOnMainThread(() => pwItem.UpdatePush()); 
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log("failed to update pushes: " + e.ToString());
            }
        }
        
        
        /// <summary>
        /// Returns a switch's push time in the lead-days form, or MinValue when the switch has no
        /// tag.
        /// </summary>
        private DateTime GetPushDate(PushSwitch pwItem)
        {
            var tag = (pushTags)pwItem.Tag;
            if (!(tag is pushTags))
            {
                return DateTime.MinValue;
            }

            var pushDate = tag.PushDate;

            // A year after the reference year means an absolute date. It is rebuilt as the local
            // hour and minute on the reference day, shifted by the day difference between push day
            // and action day. For example, 18:00 one day before the action day gives the reference
            // day minus one at 18:00.
            if (pushDate.Year > 2000)
            {
                pushDate = new DateTime(2000, 1, 1, tag.PushDate.ToLocalTime().Hour,
                    tag.PushDate.ToLocalTime().Minute, 0, DateTimeKind.Local).AddDays(
                    new DateTime(tag.PushDate.ToLocalTime().Year, tag.PushDate.ToLocalTime().Month,
                        tag.PushDate.ToLocalTime().Day).Subtract(new DateTime(
                        tag.ObjektAktionsDatum.ToLocalTime().Year, tag.ObjektAktionsDatum.ToLocalTime().Month,
                        tag.ObjektAktionsDatum.ToLocalTime().Day)).Days);
            }
            else
            {
                // Dates already in the lead-days form are only converted to local time.
                pushDate = pushDate.ToLocalTime();
            }

            return pushDate;
        }

        
        /// <summary>
        /// Kiosk landscape uses half a list item's height. Every other layout uses the height of
        /// the top and bottom bar.
        /// </summary>
        double GetBottomSpacerSize()
        {
            if (LayoutSettings.isKioskLandscape)
            {
                return LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 2;
            }
            else return LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
        }

        /// <summary>
        /// Replaces the collection view with a new one bound to an empty Items collection, so the
        /// list starts empty until items are added again.
        /// </summary>
        public void ListRefresh()
        {
            slList.Children.Remove(collectionvItems);

            var template = new AlternateColorDataTemplateSelector
            {
                EvenTemplate = GetTemplate(true), OddTemplate = GetTemplate(false),
            };

            Items = new ObservableCollection<itemBase>();
            // The change handler is attached to the new collection, because the old one is no
            // longer the source.
            Items.CollectionChanged += Items_CollectionChanged;
            ItemsSource = Items;
            InitCollectionView(template, true);
            // The view is inserted at index 0 so it stays above the other children of slList.
            slList.Children.Insert(0, collectionvItems);
            collectionvItems.IsVisible = true;
            slList.ForceLayout();
        }
        
        
        
        #region Actions
        
        protected void OnSwitchList(object sender, ListSwitchEventArgs e)
        {
            if (SwitchList != null)
            {
                SwitchList(sender, e);
            }
        }

        
        private void SetBadgeCount(int badgeCount)
        {
            if (lblBadge != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    lblBadge.Value = badgeCount;
                    // The badge text stops at "9+", while Value keeps the exact count. A count of
                    // zero hides the badge.
                    lblBadge.Text = badgeCount > 9 ? "9+" : badgeCount.ToString();
                    lblBadge.IsVisible = badgeCount > 0;

                    if (Tools.IsBonusWorld && imgFontFilter != null)
                    {
                        // In the bonus world theme, the filter icon colour also shows whether any
                        // filter is active.
                        imgFontFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(badgeCount > 0 ? "ColorHighlightFilterAction" : "ColorHighlightFilterInaktiv"));
                    }
                });
            }
        }

        void InitCollectionView(AlternateColorDataTemplateSelector template, bool setRowHeight)
        {
            collectionvItems = new TorreviaColletionView(setRowHeight)
            {
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical),
                BackgroundColor = Color.Transparent
            };


            // Selection acts as a tap. The selected item is forwarded as a tap event and then
            // cleared, so tapping the same item again raises a new selection. Clearing also fires
            // this handler, and the null check makes that second call do nothing.
            collectionvItems.SelectionChanged += (sender, e) =>
            {
                if (collectionvItems.SelectedItem != null)
                {
                    var itemTappedEventArgs =
                        new ItemTappedEventArgs(collectionvItems.SelectedItem, collectionvItems.SelectedItem, 0);
                    DoSwitchContent(sender, itemTappedEventArgs);
                    collectionvItems.SelectedItem = null;
                }
            };

            collectionvItems.ItemTemplate = template;

            // A single placeholder item gives the footer template something to render.
            collectionvItems.Footer = new ObservableCollection<itemBase>
                {new textItem {Text = "Footer"}};
            collectionvItems.FooterTemplate = GetFooterTemplate();
        }

        #endregion
    }
}
