/*
 * Builds the detail page's content containers, handles link taps from embedded web views, and
 * assembles the action bar with its filter panel. addContainer stacks an optional header, a main
 * view, an optional second header and an optional second view into one StackLayout, applies theme
 * backgrounds, routes link taps through NavigateTo, and hands the stack on to another addContainer
 * overload. addActionBarItem collects entries into actionItemsData and contactActionItemsData.
 * addActionsGrid later trims and filters actionItemsData, passes each item to addActionGridItem
 * with the shared grid, and turns each item's filter views into themed rows in slFilterContent.
 * EvaluateFilters records in hasFilterOnly and hasMoreFilters which kinds of items were accepted,
 * and that decides where the filter label sits, so items must be added before addActionsGrid runs.
 */
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// Only the header and second-layout arguments may be null, and a null part is skipped.
        /// layout is required because GetType is called on it unconditionally. Children are stacked
        /// in the order header, layout, second header, second layout.
        /// </summary>
        protected void addContainer(ContainerType type, View layout, View layoutHeader = null, View layout2 = null, View layoutHeader2 = null)
        {
            StackLayout newlayout = new StackLayout();


            if (layoutHeader != null)
            {
                // The header gets padding only in a full-width container whose main view is
                // exactly a WebViewRender, because GetType equality does not match subclasses. The
                // padding applies the content side spacing and leaves top and bottom at zero. Only
                // TextLabel and StackLayout headers are padded, and any other header type is added
                // unchanged.
                if (type == ContainerType.FullWidth && layout.GetType() == typeof(WebViewRender))
                {
                    if (layoutHeader.GetType() == typeof(TextLabel))
                    {
                        ((TextLabel)layoutHeader).Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                    }
                    else if (layoutHeader.GetType() == typeof(StackLayout))
                    {
                        ((StackLayout)layoutHeader).Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                    }
                }
                newlayout.Children.Add(layoutHeader);
            }



            // Buttons keep their own background. Every other main view is bound to the even
            // background colour, so it follows theme changes instead of holding a fixed colour.
            if (layout.GetType() != typeof(Button))
            {
                layout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));
            }

            newlayout.Children.Add(layout);

            if (layoutHeader2 != null)
            {
                // Unlike the first header, the second header is padded only when it is exactly a
                // TextLabel. A StackLayout used as the second header stays unpadded.
                if (type == ContainerType.FullWidth && layout.GetType() == typeof(WebViewRender) && layoutHeader2.GetType() == typeof(TextLabel))
                {
                    ((TextLabel)layoutHeader2).Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                }
                newlayout.Children.Add(layoutHeader2);
            }
            if (layout2 != null)
            {
                if (layout2.GetType() != typeof(Button))
                {
                    layout2.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));
                }
                newlayout.Children.Add(layout2);
            }

            // OnPlatform(true, true, false) turns link handling on for the first two platforms
            // only. The AllowLinkKlick check makes sure the NavigateTo handler is attached at most
            // once for each web view, even if the same view passes through here again. The is test
            // matches subclasses, unlike the exact type tests above.
            if (DeviceExtensions.OnPlatform(true, true, false) && layout is WebViewRender && !((WebViewRender)layout).AllowLinkKlick)
            {
                ((WebViewRender)layout).AllowLinkKlick = true;
                ((WebViewRender)layout).OnNavigateTo += (object s, Uri u) => NavigateTo(u);
            }
            // The second layout is null-checked first, because the is test alone would not stop a
            // later cast on a null value from being evaluated in the wrong order.
            if (layout2 != null && DeviceExtensions.OnPlatform(true, true, false) && layout2 is WebViewRender && !((WebViewRender)layout2).AllowLinkKlick)
            {
                ((WebViewRender)layout2).AllowLinkKlick = true;
                ((WebViewRender)layout2).OnNavigateTo += (object s, Uri u) => NavigateTo(u);
            }
            // This call has three bool arguments, so it resolves to a different addContainer
            // overload rather than recursing into this method.
            addContainer(type, newlayout, true, true, true);

        }

        /// <summary>
        /// Pads the view with the content side spacing and the detail top and bottom spacing, adds
        /// an optional header label, and wraps everything in a borderless rounded frame with no
        /// shadow before passing it to addContainer.
        /// </summary>
        protected void addBonusContainer(ContainerType type, View layout, string header = null)
        {
            StackLayout bonusLayout = new StackLayout
            {
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot))
            };
            bonusLayout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

            // A null or empty header adds no label, so the layout becomes the frame's first child.
            if (!string.IsNullOrEmpty(header))
            {
                TextLabel headerLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlockFrameBonus);
                headerLabel.Text = header;
                bonusLayout.Children.Add(headerLabel);
            }
            bonusLayout.Children.Add(layout);
            // Only an exact WebViewRender is rebound to the odd colour, so it matches the
            // surrounding bonus background. Other views keep whatever background they already had.
            if (layout.GetType() == typeof(WebViewRender))
            {
                layout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
            }
            // The radius scales with reduzeFaktor, so a factor of 0.8 gives 8. IsClippedToBounds
            // clips the content to the rounded corners.
            TorreviaPancake BorderStack = new TorreviaPancake
            {
                Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                CornerRadius = 10 * LayoutSettings.reduzeFaktor,
                Padding = 0,
                Content = bonusLayout,
                HasShadow = false,
                IsClippedToBounds = true
            };

            addContainer(type, BorderStack);
        }

        /// <summary>
        /// Routes a tapped link by its prefix. Links in the internal scheme load content by URL.
        /// http, https, mailto and tel links open an image, a campaign page or a web action. Any
        /// other URL switches nothing, and the method returns true for it unless the URL is
        /// about:blank.
        /// </summary>
        protected bool NavigateTo(Uri u)
        {
            string url = u.ToString();
            // StartsWith is case-sensitive here, so a prefix written in upper case falls through
            // to the later checks. The image and campaign checks below lowercase the URL first.
            if (url.StartsWith("gem2go://"))
            {
                OnSwitchContent(this, new LoadContentByUrlEventArgs { Url = url });
                zentero.data.Logger.Log.Invoke("intern Link: " + url);
                return true;
            }
            else if (url.StartsWith("http") || url.StartsWith("mailto:") || url.StartsWith("tel:"))
            {
                // Image-handler URLs, matched without regard to case, open the fullscreen photo
                // view with the URL itself as the photo source.
                if (url.ToLower().Contains("getimage.ashx") || url.ToLower().Contains("getremoteimage.ashx"))
                {
                    OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = new zentero.data.sql.fotogalerieItem { Foto = url } });
                }
                else if (url.ToLower().Contains("campaign-host.example/kampagne/"))
                {
                    OnSwitchContent(this, new LoadContentByUrlEventArgs { Url = url });
                }
                else
                {
                    // All other web, mail and phone links become a Web action that carries the raw
                    // URL.
                    OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.Web, ActionValue = url });
                }
                return true;
            }
            // Unknown schemes are not switched to, but they still report true. Only about:blank
            // reports false.
            return url != "about:blank";
        }

        /// <summary>
        /// Creates both lists on first use. On any idiom other than Phone, Telefon items are
        /// dropped entirely. Telefon, Mail and Contact items always go into contactActionItemsData.
        /// They go into actionItemsData only when the contact list was empty before this call, so
        /// only the first contact-type item shows in the action bar. For example, on a phone,
        /// adding Mail and then Telefon puts Mail in both lists and Telefon only in the contact
        /// list.
        /// </summary>
        protected void addActionBarItem(ActionType type, object actionData = null, string sText = null, List<View> filters = null, string FAIcon = null, bool isAktiv = false)
        {
            if (actionItemsData == null)
            {
                actionItemsData = new List<ActionBarItem>();
            }
            if (contactActionItemsData == null)
            {
                contactActionItemsData = new List<ActionBarItem>();
            }
            if (Device.Idiom == TargetIdiom.Phone || type != ActionType.Telefon)
            {
                if ((type != ActionType.Telefon && type != ActionType.Mail && type != ActionType.Contact) || (contactActionItemsData.Count == 0 && (type == ActionType.Telefon || type == ActionType.Mail || type == ActionType.Contact)))
                {
                    // IsHighPriority is true only for the listed types. Filters, icon and active
                    // state are stored only in this entry, and the contact-list entry below
                    // carries just the data, text and type.
                    actionItemsData.Add(new ActionBarItem { actionData = actionData, actionText = sText, filters = filters, FAIcon = FAIcon, actionType = type, IsHighPriority = type == ActionType.ShopUrl || type == ActionType.VAAnmeldung || type == ActionType.VMVAAnmeldung || type == ActionType.CalenderEvents || type == ActionType.File|| type == ActionType.Review || type == ActionType.Firma || type == ActionType.BonusUnternehmen || type == ActionType.VereinAbo || type == ActionType.StartSchnitzeljagd || type == ActionType.SNLogin || type == ActionType.Bestenliste || type == ActionType.VMLeaveClub || type == ActionType.ResetSchnitzeljagd || type == ActionType.NextSnPoi ||type == ActionType.Info ? true : false, IsAktiv = isAktiv });
                }
                if (type == ActionType.Telefon || type == ActionType.Mail || type == ActionType.Contact)
                {
                    contactActionItemsData.Add(new ActionBarItem { actionData = actionData, actionText = sText, actionType = type });
                }
            }
        }
        /// <summary>
        /// Returns false for a null or empty list. Outside kiosk mode (KioskGnr 0) it returns true.
        /// With a positive KioskGnr it returns true only if at least one item has one of the listed
        /// types, and with a negative KioskGnr it always returns false.
        /// </summary>
        protected bool hasActionBarItems()
        {
            if (actionItemsData != null && actionItemsData.Count > 0)
            {
                if (App.KioskGnr != 0)
                {
                    if (App.KioskGnr > 0)
                    {
                        return actionItemsData.Any(a => a.actionType == ActionType.File || a.actionType == ActionType.DetailPage || a.actionType == ActionType.Filter || a.actionType == ActionType.Reminder || a.actionType == ActionType.Provider || a.actionType == ActionType.CalenderEvents || a.actionType == ActionType.Review || a.actionType == ActionType.Firma || a.actionType == ActionType.Info);
                    }
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// actionBarItems is reset to 0 before the early return, so it is zero even when no bar is
        /// built. The shared grid field is created only once and is reused on later calls.
        /// </summary>
        protected void addActionsGrid(bool addOnlyLast = false)
        {

            actionBarItems = 0;
            if (!hasActionBarItems())
            {
                return;
            }
            if (grid == null)
            {
                grid = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition()
                    },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    RowSpacing = 0,
                };
            }
            // With addOnlyLast, only the newest item is added to the grid. Its filter views are
            // not built into the filter panel.
            if (addOnlyLast)
            {
                if (addActionGridItem(grid, actionItemsData.Last()))
                {
                    EvaluateFilters(actionItemsData.Last());
                }
            }
            else
            {
                int Anzahl = actionItemsData.Count();
                // When there are more than five items, the range starting at index 4 is removed so
                // that the first four and the last item remain. For example, with 8 items,
                // RemoveRange(4, 3) drops indices 4, 5 and 6 and keeps 0, 1, 2, 3 and 7. The list
                // is changed in place.
                if (Anzahl > 5)
                {
                    actionItemsData.RemoveRange(4, (Anzahl - 5));
                }
                // The filtered list replaces the field, so later calls and the count check below
                // see only the filtered items.
                actionItemsData = GetFilteredActionList(actionItemsData);

                foreach (ActionBarItem i in actionItemsData)
                {
                    // EvaluateFilters runs only for items that addActionGridItem accepted. The
                    // item's filter views are built below regardless of that result.
                    if (addActionGridItem(grid, i))
                    {
                        EvaluateFilters(i);

                    }
                    // Each item with filters gets its own filtergrid. Row counts that grid's rows
                    // and drives the alternation between even and odd backgrounds. RowFC counts
                    // rows inside the shared combo grid.
                    if (i.filters != null)
                    {
                        Grid filtergrid = new Grid
                        {
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            Padding = new Thickness(0, 0, 0, 0),

                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Star }
                            }
                        };

                        // All FilterCombo views of one item share this two-column grid, with the
                        // label at auto width and the combo filling the rest. The whole grid
                        // occupies a single filtergrid row.
                        Grid filterOfGrid = new Grid
                        {
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor),
                            ColumnDefinitions =
                            {
                                new ColumnDefinition { Width = GridLength.Auto },

                                new ColumnDefinition { Width = GridLength.Star }
                            }
                        };
                        int Row = 0;
                        int RowFC = 0;
                        foreach (View v in i.filters)
                        {
                            // Views are matched by exact type. A view of any other type, including
                            // a subclass, is skipped without a row.
                            if (v.GetType() == typeof(CalendarButton))
                            {
                                Grid calendarGrid = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor),
                                    ColumnDefinitions =
                                {
                                    new ColumnDefinition { Width = GridLength.Star }
                                }
                                };
                                // Even rows use the even colour and odd rows use the odd colour,
                                // so Row 0 is even, Row 1 is odd and Row 2 is even again.
                                calendarGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(Row % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                                CalendarButton calButton = (CalendarButton)v;
                                // The click handler is attached on every pass through this item,
                                // and it saves the calendar entry using the button's own action.
                                calButton.Clicked += (object s, EventArgs e) =>
                                {
                                    SaveCalendar(calButton, calButton.action);
                                };
                                calendarGrid.Children.Add(v, 0, 0);
                                filtergrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                filtergrid.Children.Add(calendarGrid, 0, Row);
                                Row++;
                            }
                            else if (v.GetType() == typeof(FlexLayout))
                            {
                                // This local grid is a new per-row wrapper, not the shared action
                                // grid field used earlier in this method.
                                Grid grid = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor),
                                    ColumnDefinitions =
                                {
                                    new ColumnDefinition { Width = GridLength.Star }
                                }
                                };
                                grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(Row % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                                grid.Children.Add(v, 0, 0);
                                filtergrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                filtergrid.Children.Add(grid, 0, Row);
                                Row++;
                            }
                            else if (v.GetType() == typeof(FilterCombo))
                            {
                                // A combo shows both the delete-filter label and the badge and
                                // puts the delete label in the accessibility tree. A checkbox,
                                // further down, shows only the delete label.
                                lblDelFilter.IsVisible = true;
                                lblBadge.IsVisible = true;
                                AutomationProperties.SetIsInAccessibleTree(lblDelFilter, true);
                                // The combo grid joins filtergrid only when the first combo
                                // arrives, and its colour is fixed by the Row value at that
                                // moment. Later combos add rows only inside the combo grid and do
                                // not advance Row. For example, a checkbox, a combo and a second
                                // combo give Row values 0, 1 and 1, with RowFC at 0 and then 1.
                                if (filterOfGrid.Children.Count < 1)
                                {
                                    filterOfGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(Row % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                                    filtergrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                    filtergrid.Children.Add(filterOfGrid, 0, Row);
                                    Row++;
                                }

                                // The combo's own lbl field goes in column 0 of the combo's row,
                                // and the combo itself goes in column 1.
                                filterOfGrid.Children.Add(((FilterCombo)v).lbl, 0, RowFC);
                                filterOfGrid.Children.Add(v, 1, RowFC);
                                RowFC++;



                            }
                            else if (v.GetType() == typeof(PushPicker))
                            {
                                Grid pickGrid = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor),
                                    ColumnDefinitions =
                                {
                                     new ColumnDefinition { Width = GridLength.Star }
                                }
                                };
                                pickGrid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(Row % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                                pickGrid.Children.Add((PushPicker)v, 0, 0);
                                // pushPicker keeps the last PushPicker seen. Every change of its
                                // selection re-runs UpdatePushes.
                                pushPicker = (PushPicker)v;
                                ((PushPicker)v).SelectionChanged += (object s, Syncfusion.SfPicker.XForms.SelectionChangedEventArgs e) => { UpdatePushes(); };
                                filtergrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                filtergrid.Children.Add(pickGrid, 0, Row);
                                Row++;
                            }
                            else if (v.GetType() == typeof(FilterCheckbox))
                            {
                                lblDelFilter.IsVisible = true;
                                AutomationProperties.SetIsInAccessibleTree(lblDelFilter, true);

                                Grid grid = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor),
                                    ColumnDefinitions =
                                {
                                    new ColumnDefinition { Width = GridLength.Star }
                                }
                                };
                                grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(Row % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                                grid.Children.Add(v, 0, 0);
                                filtergrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                filtergrid.Children.Add(grid, 0, Row);
                                Row++;
                            }
                            else if (v.GetType() == typeof(FilterButtonsView))
                            {
                                Grid grid = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 30 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor, 20 * LayoutSettings.reduzeFaktor),
                                    ColumnDefinitions =
                                {
                               new ColumnDefinition { Width = GridLength.Star }
                                }
                                };
                                grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(Row % 2 == 0 ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                                grid.Children.Add(v, 0, 0);
                                filtergrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                // RowDefinitions.Count - 1 is always equal to Row here, because
                                // every branch that adds a row definition also increments Row.
                                filtergrid.Children.Add(grid, 0, filtergrid.RowDefinitions.Count - 1);
                                Row++;
                            }
                        }
                        // A filtergrid with no recognised views is left out, so no empty block is
                        // added to the panel.
                        if (filtergrid.Children.Any())
                        {
                            slFilterContent.Children.Add(filtergrid);
                        }
                    }
                }
            }

            // The shared grid is attached only while slActionBar is empty, which stops repeated
            // calls from adding it twice.
            if (slActionBar.Children.Count <= 0)
            {
                slActionBar.Children.Add(grid);
            }

            // This checks the count after trimming and filtering. Even when hasActionBarItems was
            // true, the filtered list can be empty, and then the footer state below stays
            // untouched.
            if (actionItemsData.Count() > 0)
            {
                // When only Filter or Reminder items were accepted, the back label is hidden and
                // moved out of bounds, and the filter label is centred horizontally at 0.5.
                // Otherwise the back label stays visible and the filter label moves to 0.7. The
                // width and height of -1 let the label size itself.
                if (!hasMoreFilters && hasFilterOnly)
                {
                    this.fALabelBack.IsVisible = false;
                    this.fALabelBack.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    AbsoluteLayout.SetLayoutBounds(this.fALabelFilter, new Rectangle(0.5, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(this.fALabelFilter, AbsoluteLayoutFlags.PositionProportional);
                }
                else
                {
                    this.fALabelBack.IsVisible = true;
                    this.fALabelBack.TranslationX = 0;
                    AbsoluteLayout.SetLayoutBounds(this.fALabelFilter, new Rectangle(0.7, 0.5, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(this.fALabelFilter, AbsoluteLayoutFlags.PositionProportional);
                }
                // In kiosk landscape, the hot filter button replaces the footer action bar.
                // Otherwise it is the other way round. The hidden view is also translated out of
                // bounds, not only made invisible.
                if (LayoutSettings.isKioskLandscape)
                {
                    slFooterAction.IsVisible = false;
                    slFooterAction.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    this.hotButtonFilter.TranslationX = 0;
                    this.hotButtonFilter.IsVisible = true;
                }
                else
                {
                    this.hotButtonFilter.IsVisible = false;
                    this.hotButtonFilter.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    this.slFooterAction.TranslationX = 0;
                    this.slFooterAction.IsVisible = true;
                }
                // hasFilter becomes true whenever any item remains, even if none of them has
                // filters. The bottom padding reserves room for the footer.
                hasFilter = true;
                stackView.Padding = new Thickness(0, 0, 0, GetBottomSpacerSize());
            }
        }

        /// <summary>
        /// Filter and Reminder items set hasFilterOnly, and every other type sets hasMoreFilters.
        /// The flags are only ever set here, never cleared, so they accumulate across calls.
        /// </summary>
        private void EvaluateFilters(ActionBarItem i)
        {
            if (i.actionType == ActionType.Filter || i.actionType == ActionType.Reminder)
                hasFilterOnly = true;
            else
                hasMoreFilters = true;
        }
    }
}
