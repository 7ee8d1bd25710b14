/*
 * Builds a list screen's slide-in filter panel and its action bar. AddFilter creates the panel
 * hidden and shifted down by twice the container height, with a header, a scrollable
 * slFilterContent stack and a footer holding the clear and apply labels, and adds it over
 * alRootLayout. addActionBarItem queues ActionBarItem records in actionItemsData, and
 * addActionsGrid turns them into buttons in FilterGrid and pours each item's filter views into
 * slFilterContent. When an item carries filters, AddFilter must run before addActionsGrid, because
 * slFilterContent is used there without a null check. EvaluateFilters sets the hasFilterOnly and
 * hasMoreFilters flags, and these choose whether the back label is shown and where the filter
 * label sits.
 */
using Plugin.NFC;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfPicker.XForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Gem2Go.LayoutSettings;

namespace Gem2Go.views
{
	public abstract partial class MasterListView : ViewContainer
	{
		// Add filters
		public void AddFilter()
        {
            // Create filter stacklayout
            slFilter = new StackLayout
            {
                IsVisible = false,
                TranslationY = 2 * appContainerHeight
            };
            // The panel's background is bound to the theme rather than set once, so it follows
            // later theme changes. Together with IsVisible false and TranslationY set above, the
            // panel starts hidden and below the screen.
            slFilter.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

            // There are three rows: an Auto header, a Star scroll area that takes all remaining
            // height, and an Auto footer, so only the middle part scrolls.
            Grid GrdFilter = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };

            // The header is fixed to the TopBottomBar height (minimum and requested) so it lines
            // up with the screen's other bars.
            StackLayout slFilterHeader = new StackLayout
            {
                Spacing = 0,
                MinimumHeightRequest = getLayoutHeight(LayoutHeight.TopBottomBar), HeightRequest = getLayoutHeight(LayoutHeight.TopBottomBar),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = getLayoutColor(LayoutColor.ColorDetailBackgroundTitle),
            };

            // autoHeight is false so the label does not size itself, and CenterAndExpand with
            // centred text keeps the title vertically centred in the fixed header height.
            TextLabel lblTitle = getLayoutLabel(LabelLayout.LabelDetailHeaderTitle, autoHeight: false);
            lblTitle.Text = AppResourceTexts.lblFilter;
            AutomationProperties.SetIsInAccessibleTree(lblTitle, true);
            lblTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblTitle.VerticalTextAlignment = TextAlignment.Center;
            slFilterHeader.Children.Add(lblTitle);

            GrdFilter.Children.Add(slFilterHeader, 0, 0);

            // This stack is kept in a field because addActionsGrid adds one grid per action item
            // with filters to it later. It stays empty until then.
            slFilterContent = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0)
            };

            // The filter content sits in a ScrollView so a long list of filters can scroll between
            // the header and footer.
            ScrollView scrFilter = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = slFilterContent
            };

            GrdFilter.Children.Add(scrFilter, 0, 1);

            // The footer height comes from GetBottomSpacerSize, so the apply and clear bar matches
            // the screen's bottom spacer. Its background follows the action bar theme colour.
            slFooterFilter = new StackLayout
            {
                Spacing = 0,
                MinimumHeightRequest = GetBottomSpacerSize(), HeightRequest = GetBottomSpacerSize(),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            slFooterFilter.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

            // Actionbar Grid
            Grid GrdFilterBar = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = new RowDefinitionCollection {
					new RowDefinition { Height = GridLength.Star },
				},
                ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition() { Width = GridLength.Star }
				},
                Padding = new Thickness(20 * reduzeFaktor, 0, 20 * reduzeFaktor, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // "Filter Ansicht löschen"
            lblDelFilter = getLayoutLabel(LabelLayout.LabelGemeindeStartTopUsed);
            // The label is truncated at the tail so a long text stays on one line in the Auto
            // column and leaves room for the apply label.
            lblDelFilter.LineBreakMode = LineBreakMode.TailTruncation;
            lblDelFilter.VerticalTextAlignment = TextAlignment.Center;
            lblDelFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            lblDelFilter.Text = AppResourceTexts.lblFilterLoeschen;
            AutomationProperties.SetIsInAccessibleTree(lblDelFilter, true);
            TapGestureRecognizer tapGestureFilterAction = new TapGestureRecognizer();
            // Tapping the clear label only calls SetFilterBadge(true, false). Any resetting of
            // filter controls happens there, not in this panel.
            tapGestureFilterAction.Tapped += (s, e) =>
            {
                // handle the tap
                SetFilterBadge(true, false);
            };
            // The recognizer goes on the label itself, so only the text area reacts to taps.
            lblDelFilter.GestureRecognizers.Add(tapGestureFilterAction);
            // The clear label sits in the Auto column 0, and the apply label goes in the Star
            // column 1, pushed to the end.
            GrdFilterBar.Children.Add(lblDelFilter, 0, 0);

            // back
            StackLayout slSideRight = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.EndAndExpand };
            // The apply label uses the same label layout and theme text colour as the clear label,
            // but it is aligned to the end.
            TextLabel lblClosedetail = getLayoutLabel(LabelLayout.LabelGemeindeStartTopUsed);
            lblClosedetail.LineBreakMode = LineBreakMode.TailTruncation;
            lblClosedetail.VerticalTextAlignment = TextAlignment.Center;
            lblClosedetail.HorizontalTextAlignment = TextAlignment.End;
            lblClosedetail.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            lblClosedetail.Text = AppResourceTexts.lblAnwenden;
            AutomationProperties.SetIsInAccessibleTree(lblClosedetail, true);
            TapGestureRecognizer tapGestureCloseDetail = new TapGestureRecognizer();
            tapGestureCloseDetail.Tapped += (s, e) =>
            {
                // Apply takes the same path as the back button, so closing the panel and applying
                // share OnBackButtonPressed.
                OnBackButtonPressed();
            };
            // The wrapping stack is kept out of the accessibility tree, while the label inside it
            // is put into the tree.
            AutomationProperties.SetIsInAccessibleTree(slSideRight, false);
            slSideRight.Children.Add(lblClosedetail);
            lblClosedetail.GestureRecognizers.Add(tapGestureCloseDetail);


            // The apply stack goes in column 1. Its EndAndExpand option keeps it at the right edge
            // however wide the clear label is.
            GrdFilterBar.Children.Add(slSideRight, 1, 0);
            slFooterFilter.Children.Add(GrdFilterBar);

            GrdFilter.Children.Add(slFooterFilter, 0, 2);

            slFilter.Children.Add(GrdFilter);
            // The bar grid and the panel container are left out of the accessibility tree, while
            // the title and the two action labels are put into it.
            AutomationProperties.SetIsInAccessibleTree(GrdFilterBar, false);
            AutomationProperties.SetIsInAccessibleTree(slFilter, false);

            // The bounds 0,0,1,1 with AbsoluteLayoutFlags.All make the panel cover the whole root
            // layout once it is made visible and its translation is undone.
            AbsoluteLayout.SetLayoutBounds(slFilter, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slFilter, AbsoluteLayoutFlags.All);
            // The panel is added after the existing children of alRootLayout, so it is drawn on
            // top of them.
            alRootLayout.Children.Add(slFilter);
        }

        /// <summary>
        /// This resets actionBarItems, then builds or extends the action bar from actionItemsData.
        /// With addOnlyLast set, only the last queued item gets a button. Its filter views are not
        /// added to the panel, and the clear label's visibility is not touched. Without it, the
        /// list is capped and every item is processed again.
        /// </summary>
        protected void addActionsGrid(bool addOnlyLast = false)
        {
            // The reset happens before the early return, so the count is zero even when there are
            // no items.
            actionBarItems = 0;

            // With a null or empty list, nothing is built and hasFilter and the label visibility
            // stay as they were.
            if (actionItemsData is null || actionItemsData.Count < 1)
            {
                return;
            }

            // FilterGrid is created only once and then reused, so later calls add buttons to the
            // same grid instead of replacing it.
            if (FilterGrid is null)
            {
                FilterGrid = new Grid
                {
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } },
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    RowSpacing = 0,
                };

                FilterGrid.HeightRequest = getLayoutHeight(LayoutHeight.TopBottomBar);
            }

            if (addOnlyLast)
            {
                ActionBarItem i = actionItemsData.Last();

                // EvaluateFilters runs only for items whose addActionGridItem call returns true,
                // so the layout flags reflect only those items.
                if (addActionGridItem(FilterGrid, i))
                    EvaluateFilters(i);
            }
            else
            {
                // remove all but 5 filter options for the grid
                var atLength = actionItemsData.Count();
                // The list is capped at five. RemoveRange(4, count - 5) keeps the first four items
                // and the original last one. Example: with 7 items, indices 4 and 5 are removed,
                // leaving old indices 0 to 3 and 6.
                if (atLength > 5)
                {
                    // This changes actionItemsData itself, so the dropped items are gone for later
                    // calls as well.
                    actionItemsData.RemoveRange(4, atLength - 5);
                }
                // the grid needs updated action bar items

                bool ifContent = false;
                // These flags record whether any slider, combo or checkbox filter was found.
                // Button and push-picker filters set none of them.
                bool ifFilterContent = false;
                bool ifCheckboxContent = false;
                foreach (ActionBarItem i in actionItemsData)
                {
                    // An item gets its button in FilterGrid whether or not it has filters.
                    if (addActionGridItem(FilterGrid, i))
                        EvaluateFilters(i);

                    // Check for action item filter provided, add these to the filter content
                    if (i.filters != null)
                    {
                        // GrdAllFilter is a one-column grid per action item. Each filter section
                        // is appended to it as a new Auto row.
                        Grid GrdAllFilter = new Grid
                        {
                            ColumnSpacing = 0,
                            RowSpacing = 0,
                            Padding = new Thickness(0, 0, 0, 0)
                        };

                        GrdAllFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                        // GrdFilter is shared by all FilterCombo views of this item, with labels
                        // in the Auto column and combos in the Star column.
                        Grid GrdFilter = new Grid
                        {
                            ColumnSpacing = 5 * reduzeFaktor,
                            RowSpacing = 0,
                            Padding = new Thickness(20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor),
                        };

                        GrdFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                        GrdFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                        // filterRow counts the sections and picks even or odd backgrounds.
                        // filterItemRow counts the combo rows inside GrdFilter. Example: buttons,
                        // combo, combo, slider gives an even buttons section, one odd block
                        // holding both combos in rows 0 and 1, then an even slider.
                        int filterRow = 0;
                        int filterItemRow = 0;
                        foreach (View filterView in i.filters)
                        {
                            // The type checks compare exact types, so a subclass of any of these
                            // views matches no branch and is skipped.
                            if (filterView.GetType() == typeof(FilterButtonsView))
                            {
                                Grid GrdButtonFilter = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * reduzeFaktor, 30 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor),
                                };

                                GrdButtonFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                                GrdButtonFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(filterRow % 2 == 0 ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                                GrdButtonFilter.Children.Add(filterView, 0, 0);

                                GrdAllFilter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                GrdAllFilter.Children.Add(GrdButtonFilter, 0, GrdAllFilter.RowDefinitions.Count - 1);


                                // Only spacers whose exact type is TorreviaDatePicker are kept. A
                                // later FilterButtonsView with date pickers replaces the earlier
                                // list.
                                if (((FilterButtonsView)filterView).spacers != null)
                                {
                                    // check for received spacers (datepicker) and get them
                                    var hasDatePickers = ((FilterButtonsView)filterView).spacers.Any(a => a.GetType() == typeof(TorreviaDatePicker));
                                    if (hasDatePickers)
                                    {
                                        this.datePickers = ((FilterButtonsView)filterView).spacers.Where(w => w.GetType() == typeof(TorreviaDatePicker)).Select(s => (TorreviaDatePicker)s).ToList();
                                    }
                                }

                                filterRow++;
                            }
                            else if (filterView.GetType() == typeof(FilterCombo))
                            {
                                ifContent = true;

                                // The shared combo grid is inserted as a section only on the first
                                // combo, so all combos of one item share one section and one
                                // background.
                                if (GrdFilter.Children.Count < 1)
                                {
                                    GrdFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(filterRow % 2 == 0 ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                                    GrdAllFilter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                    GrdAllFilter.Children.Add(GrdFilter, 0, GrdAllFilter.RowDefinitions.Count - 1);

                                    filterRow++;
                                }

                                // Each combo's own label is placed in column 0 of the same row as
                                // the combo.
                                GrdFilter.Children.Add(((FilterCombo)filterView).lbl, 0, filterItemRow);
                                GrdFilter.Children.Add(filterView, 1, filterItemRow);

                                filterItemRow++;
                            }
                            else if (filterView.GetType() == typeof(PushPicker))
                            {
                                Grid GrdPushFilter = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor),
                                };

                                GrdPushFilter.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                                GrdPushFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(filterRow % 2 == 0 ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                                GrdPushFilter.Children.Add((PushPicker)filterView, 0, 0);
                                // Only the last PushPicker found is kept in the field. Each
                                // selection change calls UpdatePushes.
                                this.pushPicker = (PushPicker)filterView;
                                ((PushPicker)filterView).SelectionChanged += (s, e) =>
                                {
                                    UpdatePushes();
                                };

                                GrdAllFilter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                GrdAllFilter.Children.Add(GrdPushFilter, 0, GrdAllFilter.RowDefinitions.Count - 1);

                                filterRow++;
                            }
                            else if (filterView.GetType() == typeof(FilterUmkreisSlider))
                            {
                                // A slider marks filter content, so the clear label stays visible.
                                ifFilterContent = true;
                                Grid GrdFilterSlider = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor),
                                };

                                GrdFilterSlider.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                                GrdFilterSlider.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(filterRow % 2 == 0 ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                                GrdFilterSlider.Children.Add(filterView, 0, 0);

                                GrdAllFilter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                GrdAllFilter.Children.Add(GrdFilterSlider, 0, GrdAllFilter.RowDefinitions.Count - 1);

                                filterRow++;

                            }
                            else if (filterView.GetType() == typeof(FilterCheckbox))
                            {
                                // The checkbox layout uses the same single-cell padded grid as the
                                // slider and only sets its own content flag.
                                ifCheckboxContent = true;
                                Grid GrdFilterSlider = new Grid
                                {
                                    ColumnSpacing = 0,
                                    RowSpacing = 0,
                                    Padding = new Thickness(20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor, 20 * reduzeFaktor),
                                };

                                GrdFilterSlider.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                                GrdFilterSlider.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(filterRow % 2 == 0 ? nameof(ThemeColor.ColorBackgroundEven) : nameof(ThemeColor.ColorBackgroundOdd)));
                                GrdFilterSlider.Children.Add(filterView, 0, 0);

                                GrdAllFilter.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                GrdAllFilter.Children.Add(GrdFilterSlider, 0, GrdAllFilter.RowDefinitions.Count - 1);

                                filterRow++;
                            }
                        }

                        // Items whose filters list is empty or holds only unmatched types add
                        // nothing to the panel.
                        if (GrdAllFilter.Children.Any())
                            slFilterContent.Children.Add(GrdAllFilter);
                    }
                }

                // if there was no filter content, hide the clear filter label
                if (!ifContent && !ifFilterContent && !ifCheckboxContent && lblDelFilter != null)
                {
                    lblDelFilter.IsVisible = false;
                    AutomationProperties.SetIsInAccessibleTree(lblDelFilter, false);
                }
            }

            // FilterGrid is added only while the action bar is empty, so repeated calls do not
            // insert it twice.
            if (slActionBar.Children.Count <= 0)
                slActionBar.Children.Add(FilterGrid);

            if (actionItemsData.Count() > 0)
            {
                // The bar layout is changed only if at least one button in FilterGrid is visible.
                if (FilterGrid.Children.Any(a => a.IsVisible))
                {
                    // When the items are only Filter or Reminder types, the back label is hidden
                    // and moved out of bounds, and the filter label is centred. A size of -1 means
                    // autosize, and the position is proportional at 0.5. Otherwise the back label
                    // is shown and the filter label moves to 0.7 of the width.
                    if (!this.hasMoreFilters && this.hasFilterOnly)
                    {
                        fALabelBack.IsVisible = false;
                        fALabelBack.TranslationX = -appContainerOutOfBounds;
                        AbsoluteLayout.SetLayoutBounds(fALabelFilter, new Rectangle(.5, .5, -1, -1));
                        AbsoluteLayout.SetLayoutFlags(fALabelFilter, AbsoluteLayoutFlags.PositionProportional);
                    }
                    else
                    {
                        fALabelBack.IsVisible = true;
                        fALabelBack.TranslationX = 0;
                        AbsoluteLayout.SetLayoutBounds(fALabelFilter, new Rectangle(.7, .5, -1, -1));
                        AbsoluteLayout.SetLayoutFlags(fALabelFilter, AbsoluteLayoutFlags.PositionProportional);
                    }

                    // In kiosk landscape the filter hot button replaces the footer action bar.
                    // Otherwise the footer is shown and the hot button is moved out of bounds.
                    if (isKioskLandscape)
                    {
                        slFooterAction.IsVisible = false;
                        slFooterAction.TranslationX = -appContainerOutOfBounds;

                        hotButtonFilter.TranslationX = 0;
                        hotButtonFilter.IsVisible = true;
                    }
                    else
                    {
                        hotButtonFilter.IsVisible = false;
                        hotButtonFilter.TranslationX = -appContainerOutOfBounds;

                        slFooterAction.TranslationX = 0;
                        slFooterAction.IsVisible = true;
                    }
                    // hasFilter is set only on this path, that is with items present and at least
                    // one visible button. It is never cleared here.
                    hasFilter = true;
                }
            }
        }

        /// <summary>
        /// Filter and Reminder items set hasFilterOnly, and any other type sets hasMoreFilters.
        /// Neither flag is reset here, so they add up across calls and items.
        /// </summary>
        void EvaluateFilters(ActionBarItem i)
        {
            if (i.actionType == ActionType.Filter || i.actionType == ActionType.Reminder)
            {
                this.hasFilterOnly = true;
            }
            else
            {
                hasMoreFilters = true;
            }
        }

        /// <summary>
        /// This only queues an item. Nothing is shown until addActionsGrid runs. The call order
        /// becomes the button order, and the cap of five keeps the first four and the last.
        /// </summary>
        protected void addActionBarItem(ActionType type, object actionData = null, string sText = null, List<View> filterViewElemts = null)
        {
            // The list is created on first use, so the first addActionBarItem call also makes
            // addActionsGrid stop returning early.
            if (this.actionItemsData is null)
                this.actionItemsData = new List<ActionBarItem>();

            this.actionItemsData.Add(new ActionBarItem
            {
                actionData = actionData,
                actionText = sText,
                actionType = type,
                filters = filterViewElemts
            });
        }
    }
}
