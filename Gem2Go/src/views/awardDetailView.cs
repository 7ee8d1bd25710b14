/*
 * Shows a list of scavenger-hunt awards filtered by route, or the detail of a single award,
 * depending on what loadDetailData receives. In list mode the awards and route filters come from
 * the server, and the locally stored hunt items supply the points the user has collected. Each
 * filter change rebuilds the points total, the award list, a progress bar and a two-column image
 * grid. Awards that are reached but not yet stored locally are pushed onto popUps, and their
 * popups are shown one at a time; closing one stores its award and shows the next. Images below
 * the first screen get their URLs only when ScrollView_Scrolled brings their rows into range.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Plugin.NFC;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{

	public class awardDetailView : MasterDetailView
    {
        /// <summary>
        /// Every award from the server response across all routes, rebuilt on each list load; the
        /// filter handler reads it.
        /// </summary>
        List<awardItem> awardList;
        /// <summary>
        /// Image grid of the currently selected route; it is replaced on each filter change and
        /// stays null until the first one, and the scroll handler does nothing while it is null.
        /// </summary>
        Grid fotoContainer;
        /// <summary>
        /// Pending award popups. Only one is added to alRootLayout at a time, and each close or
        /// "more" tap pops the next, so the most recently pushed popup appears first.
        /// </summary>
        private Stack<AbsoluteLayout> popUps = new Stack<AbsoluteLayout>();
        private AbsoluteLayout activePopUp;
        private List<awardItem> queuedAwards = new List<awardItem>();
        private List<awardItem> fotoAwardList;
        public awardDetailView() : base()
        {
            awardList = new List<awardItem>();
            // Subscribed once here so images that start without a URL can be loaded as the user
            // scrolls.
            scrollView.Scrolled += ScrollView_Scrolled;
        }

        /// <summary>
        /// Reacts only to taps: the TappedEventArgs parameter is the gesture's CommandParameter and
        /// must be an awardItem, otherwise the cast throws. It requests the generic view for the
        /// award-item function at the same tile position. The awardItem branch of loadDetailData
        /// renders that kind of source item.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.awardDetail, KachelPosition = _loaderData.KachelPosition, SourceItemData = ((awardItem)((TappedEventArgs)e).Parameter) });
            }
        }
        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Has two modes. An awardItem source renders that single award's detail. Any other source
        /// fetches the award list and route filters from the server and builds the filterable
        /// overview.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data.SourceItem != null && data.SourceItem is awardItem)
            {
                // Reached and unreached awards show different content: the photo and "text" only
                // once reached, otherwise no photo and the "info" HTML as a hint.
                awardItem awardItem = (awardItem)data.SourceItem;
                Device.BeginInvokeOnMainThread(() =>
                {
                    LoadStartElements(awardItem.reached ? awardItem.foto : "", awardItem.Title, null, true, false, true, false);

                    // The web view is added only when the text chosen for the current state is
                    // non-empty, so an award without a hint shows just its title.
                    if (!string.IsNullOrEmpty(!awardItem.reached ? awardItem.info : awardItem.text))
                    {
                        WebViewRender wv = new WebViewRender(false, false, true);
                        wv.HtmlBodyContent = awardItem.reached ? awardItem.text : awardItem.info;
                        addContainer(ContainerType.FullWidth, wv, null, null, null);
                    }
                    if (awardItem.reached)
                    {
                        // Opening a reached award also records it locally, keyed by Gnr, route and
                        // onr, so it never triggers a congratulation popup later.
                        List<awardItem> sqlItems = SqlDatabase.AwardList(connection.Gnr);
                        if (sqlItems == null || !sqlItems.Any(a => a.Gnr == connection.Gnr && a.routesonr == awardItem.routesonr && a.onr == awardItem.onr))
                            SqlDatabase.AwardAdd(awardItem);
                    }
                });
                return;
            }
            // Blocks on the request's Result until it finishes. All view building below is pushed
            // to the main thread via BeginInvokeOnMainThread.
            var json = connection.getDataList<jsonAward>(data.Funktion.ToString(), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (json != null)
            {
                if (json != null && json.Count > 0)
                {
                    awardList = new List<awardItem>();
                    // Only the first response element is read; its awards and filter arrays feed
                    // awardList and the combo entries.
                    foreach (var jot in json[0].awards)
                    {
                        var nd = new awardItem();
                        nd.loadFromJson(connection.Gnr, true, jot);
                        awardList.Add(nd);
                    }
                    var awardFilter = new List<ListBoxHelper.ListBoxEntry>();
                    foreach (var af in json[0].filter)
                    {
                        // Each filter entry's Value is the route's routesonr, which the selection
                        // handler later casts to int.
                        awardFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = af.routesonr, Text = af.bez });
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        // Loads the stored hunt items for the last requested filter settings. Each
                        // item is marked aktiv when a filter entry with value 0 exists or one
                        // matches its onrAsInt, and is written back. Only aktiv items count toward
                        // the points.
                        var sqlSchnitzelJagdItems = SqlDatabase.SchnitzelJagdList(connection.Gnr, SqlDatabase.getSetting<string>(0, userSetting.SettingType.LastRequestedFilter1, ""), SqlDatabase.getSetting<string>(0, userSetting.SettingType.LastRequestedFilter2, ""));
                        if (sqlSchnitzelJagdItems != null)
                        {
                            foreach (var sqlSchnitzelJagdItem in sqlSchnitzelJagdItems)
                            {
                                sqlSchnitzelJagdItem.aktiv = awardFilter.Any(a => (int)a.Value == 0 || (int)a.Value == sqlSchnitzelJagdItem.onrAsInt);
                                SqlDatabase.SchnitzelJagdUpdate(sqlSchnitzelJagdItem);
                            }
                        }


                        // In list mode SourceItem must be null or a menuItem, because the cast
                        // throws for any other type; with null the default awards title is used.
                        LoadStartElements(null, (data.SourceItem != null) ? ((menuItem)data.SourceItem).Title : AppResourceTexts.lblAwards, null, false, false, true, false);
                        FilterCombo comboAwardFilter;

                        comboAwardFilter = new FilterCombo(AppResourceTexts.lblFontSize, false, false);

                        if (awardFilter.Any())
                        {
                            comboAwardFilter.ComboBoxSource = awardFilter;
                        }


                        Grid gdComboFilter = new Grid()
                        {
                            Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                            ColumnDefinitions = { new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() }
                        };
                        gdComboFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));
                        var slDetailHeader = new StackLayout()
                        {
                            Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                            Children = { gdComboFilter }
                        };
                        TextLabel tlTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFilterActionLarger);
                        tlTitle.VerticalOptions = LayoutOptions.Center;
                        tlTitle.Text = "";

                        gdComboFilter.Children.Add(tlTitle, 0, 0);
                        gdComboFilter.Children.Add(comboAwardFilter, 1, 0);
                        // The filter header only shows when there is a real choice, meaning more
                        // than one route entry.
                        slDetailHeader.IsVisible = awardFilter.Count > 1;
                        addContainer(ContainerType.FullWidth, slDetailHeader, true, true, true);
                        // Container that the selection handler clears and refills on every filter
                        // change.
                        StackLayout slDetailData = new StackLayout();
                        addContainer(ContainerType.FullWidth, slDetailData, true, true, true);

                        // Rebuilds the whole award area for the selected route. dummy0 receives
                        // one name/points row per award, dummy1 the collected-points total, dummy2
                        // the progress bar, and fotoContainer the image grid. The four containers
                        // are added in this order, so that is the order they appear on screen.
                        comboAwardFilter.SelectionChanged += (s, e) =>
                        {
                            slDetailData.Children.Clear();
                            StackLayout dummy0 = new StackLayout()
                            {
                                Padding = new Thickness() { Left = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), Right = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), Top = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), Bottom = 0 }
                            };
                            StackLayout dummy1 = new StackLayout()
                            {
                                Padding = new Thickness() { Left = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), Right = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), Top = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), Bottom = 0 }
                            };
                            StackLayout dummy2 = new StackLayout()
                            {
                                Padding = new Thickness() { Left = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), Right = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), Top = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), Bottom = 0 }
                            };

                            // A new grid replaces the field, so ScrollView_Scrolled always works
                            // on the grid of the current selection.
                            fotoContainer = new Grid()
                            {
                                ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() },
                                RowDefinitions = { new RowDefinition() }
                            };

                            slDetailData.Children.Add(dummy0);
                            slDetailData.Children.Add(dummy1);
                            slDetailData.Children.Add(dummy2);
                            slDetailData.Children.Add(fotoContainer);
                            // Route number of the selected filter entry. A value of 0 includes
                            // every aktiv hunt item in the points sum, while the award loop below
                            // still needs an exact routesonr match.
                            int selOnr = (int)comboAwardFilter.SelectedItem.Value;
                            fotoAwardList = awardList.Where(x => x.routesonr.Equals(selOnr)).ToList();
                            int punkte = 0;
                            {
                                punkte = 0;
                                if(sqlSchnitzelJagdItems != null)
                                {
                                    // Example: aktiv items on route 3 with 10 and 15 user points
                                    // give punkte 25 when route 3 is selected; with selOnr 0 every
                                    // aktiv item is summed.
                                    punkte = sqlSchnitzelJagdItems
                                    .Where(w => w.aktiv && (w.onrAsInt == selOnr || selOnr == 0))
                                    .Sum(sum=>sum.userpunkte);
                                    Grid gdGesPunkte = new Grid()
                                    {
                                        ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() }
                                    };
                                    TextLabel tlGesamtPunkte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailAction);
                                    tlGesamtPunkte.HorizontalOptions = LayoutOptions.Start;
                                    tlGesamtPunkte.Text = AppResourceTexts.lblPunkteGesammelt;
                                    TextLabel tlGesPunkte = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailAction);
                                    tlGesPunkte.HorizontalOptions = LayoutOptions.End;
                                    // Uses the singular label only for exactly 1 point, so 0 and
                                    // 25 both take the plural.
                                    tlGesPunkte.Text = punkte.ToString() + " " + ((punkte != 1) ? AppResourceTexts.lblPunkte : AppResourceTexts.lblPunkt);

                                    gdGesPunkte.Children.Add(tlGesamtPunkte, 0, 0);
                                    gdGesPunkte.Children.Add(tlGesPunkte, 1, 0);
                                    dummy1.Children.Add(gdGesPunkte);

                                }

                                // Read once per rebuild; an award counts as new when it is reached
                                // but missing from this list.
                                var awardMeilensteine = SqlDatabase.AwardList(connection.Gnr);

                                foreach (var jil in fotoAwardList)
                                {
                                    Grid gdAward = new Grid()
                                    {
                                        ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() }
                                    };
                                    StackLayout st = new StackLayout();
                                    TapGestureRecognizer popupGesture = new TapGestureRecognizer();
                                    // The award travels as the tap's CommandParameter, which
                                    // DoSwitchContent reads from TappedEventArgs.Parameter.
                                    popupGesture.CommandParameter = jil;
                                    popupGesture.Tapped += (object sender, EventArgs ev) =>
                                    {
                                        // Clears the "new award" border before leaving, so the
                                        // highlight shows only until the award is first opened.
                                        if (st != null)
                                        {
                                            st.Padding = new Thickness(0, 0, 0, 0);
                                            st.BackgroundColor = Color.Transparent;
                                        }
                                        DoSwitchContent(sender, ev);
                                    };
                                    CachedImageFF imgAward = new CachedImageFF(false, true);
                                    imgAward.GestureRecognizers.Add(popupGesture);
                                    imgAward.WidthRequest = imgAward.HeightRequest = LayoutSettings.appContainerWidth / 2;
                                    imgAward.Aspect = Aspect.AspectFit;

                                    // Unreached awards are drawn almost transparent. Example: with
                                    // 20 points collected, an award needing 25 is dimmed.
                                    if (punkte < jil.punkte)
                                        imgAward.Opacity = 0.1;
                                    imgAward.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

                                    // Opacity is 1 unless dimmed above, so reached is true exactly
                                    // when punkte is at least jil.punkte. The flag is also what
                                    // the detail branch uses to pick photo and text.
                                    jil.reached = imgAward.Opacity == 1;
                                    if(jil.reached)
                                    {
                                        if(awardMeilensteine == null || !awardMeilensteine.Any(a => a.routesonr == jil.routesonr && a.onr == jil.onr))
                                        {
                                            // A new award gets a 3-unit coloured frame (padding
                                            // plus background on its wrapper). Its popup is queued
                                            // with that wrapper so closing the popup can remove
                                            // the frame.
                                            st.Padding = new Thickness(3, 3, 3, 3);
                                            st.BackgroundColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ImageBorderColor);
                                            QueuePopUp(jil, st);
                                        }
                                    }    
                                    int imgWidthPx = (int)(imgAward.WidthRequest * LayoutSettings.appDisplayDensity);
                                    // Only the first screenful of images gets a URL now; the rest
                                    // wait for ScrollView_Scrolled. Example: height 800 and width
                                    // 400 give a ratio of 4, so URLs are assigned while the grid
                                    // holds fewer than 8 images (rows 0 to 3).
                                    if (((LayoutSettings.appContainerHeight) / (LayoutSettings.appContainerWidth / 2)) > (fotoContainer.Children.Count / 2))
                                        imgAward.UrlSource = jil.getResizedImageUrl(jil.foto, imgWidthPx, imgWidthPx, true);
                                    
                                    // Each grid cell is a StackLayout whose first child is the
                                    // image; the casts in ScrollView_Scrolled depend on this
                                    // structure.
                                    st.Children.Add(imgAward);

                                    // Fills the grid left to right, two per row, using the count
                                    // before adding. Counts 0, 1 and 2 go to column 0 row 0,
                                    // column 1 row 0 and column 0 row 1.
                                    fotoContainer.Children.Add(st, (fotoContainer.Children.Count % 2), (fotoContainer.Children.Count / 2));

                                    Grid gdAwardBez = new Grid()
                                    {
                                        ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() }
                                    };
                                    TextLabel tbt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                    tbt.HorizontalOptions = LayoutOptions.Start;
                                    tbt.Text = jil.bez;
                                    TextLabel tpt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                    tpt.HorizontalOptions = LayoutOptions.End;
                                    tpt.Text = jil.punkte.ToString() + " " + ((jil.punkte != 1) ? AppResourceTexts.lblPunkte : AppResourceTexts.lblPunkt);

                                    gdAwardBez.Children.Add(tbt, 0, 0);
                                    gdAwardBez.Children.Add(tpt, 1, 0);

                                    dummy0.Children.Add(gdAwardBez);
                                }
                                // The highest award threshold on the route is the progress bar's
                                // 100 percent mark.
                                int topPunkte = 0;
                                if (awardList.Any(a => a.routesonr.Equals(selOnr)))
                                    topPunkte = awardList.Where(x => x.routesonr.Equals(selOnr)).Max(a => a.punkte);
                                double procent = 0;
                                // Example: 30 of 50 points gives 0.6, and 70 of 50 gives 1.4,
                                // which is capped to 1 below. With no awards or a top threshold of
                                // 0 the bar is shown full.
                                if(topPunkte > 0)
                                {
                                    procent = ((double)punkte / (double)topPunkte);
                                } else
                                {
                                    procent = 1;
                                }
                                if (procent > 1)
                                    procent = 1.0;
                                // Starts at 0 and animates to the computed fraction over 500 ms
                                // with a linear easing.
                                ColorProgressBar progress = new ColorProgressBar() { Progress = 0 };
                                progress.BarColor = LayoutSettings.getLayoutColor(LayoutSettings.LayoutColor.ImageBorderColor);
                                progress.ProgressTo(procent, 500, Easing.Linear);
                                dummy2.Children.Add(progress);

                            }
                            // Shows only the top queued popup; the rest follow as each one is
                            // closed.
                            ShowNextPopUp();
                        };
                        // Selects the first filter entry as the initial route.
                        comboAwardFilter.SelectedIndex = 0;

                        if (comboAwardFilter.SelectedItem != null)
                        {
                            int selOnr = (int)comboAwardFilter.SelectedItem.Value;
                            var awardMeilensteine = SqlDatabase.AwardList(connection.Gnr);
                            // Also checks awards of every route other than the selected one.
                            // Awards reached there are marked and queued for a popup even though
                            // they are not on screen.
                            foreach (var routeOnr in awardList.Where(x => !x.routesonr.Equals(selOnr)).Select(x => x.routesonr).Distinct())
                            {
                                int routePunkte = 0;
                                if (sqlSchnitzelJagdItems != null)
                                    routePunkte = sqlSchnitzelJagdItems.Where(w => w.aktiv && w.onrAsInt == routeOnr).Sum(sum => sum.userpunkte);
                                foreach (var routeAward in awardList.Where(x => x.routesonr.Equals(routeOnr)))
                                {
                                    if (routePunkte >= routeAward.punkte)
                                    {
                                        routeAward.reached = true;
                                        if (awardMeilensteine == null || !awardMeilensteine.Any(a => a.routesonr == routeAward.routesonr && a.onr == routeAward.onr))
                                            QueuePopUp(routeAward, null);
                                    }
                                }
                            }
                        }
                        // Starts the popup chain for awards found outside the displayed route,
                        // unless a popup is already shown.
                        ShowNextPopUp();
                        
                    });
                }
            }
        }
        /// <summary>
        /// Assigns URLs to images whose rows come into range while scrolling. Images that already
        /// have a URL are left alone, so each one is set only once.
        /// </summary>
        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (fotoContainer != null)
            {
                // Bottom edge of the visible area measured from the grid's rows: scroll offset
                // plus the grid's top plus one screen height.
                int pos = (int)(e.ScrollY + fotoContainer.Bounds.Top + LayoutSettings.appContainerHeight);
                int imgWidthPx = (int)(LayoutSettings.appContainerWidth / 2 * LayoutSettings.appDisplayDensity);
                // Rows are half the container width tall. Example: ScrollY 300, grid top 400 and
                // height 800 give 1500; with a width of 400 that is 1500 / 200 = 7.5, rounded up
                // to 8 rows, so the first 16 cells are checked.
                int reihen = (int)Math.Ceiling((double)(pos) / (LayoutSettings.appContainerWidth / 2));
                for (int i = 0; i < (reihen * 2) && i < fotoContainer.Children.Count; i++)
                {
                    // A cell without a URL gets one built from the displayed route's award at the
                    // same index, sized to the half-width in pixels.
                    if (string.IsNullOrEmpty(((CachedImageFF)(((StackLayout)fotoContainer.Children[i]).Children[0])).UrlSource))
                    {
                        ((CachedImageFF)(((StackLayout)fotoContainer.Children[i]).Children[0])).UrlSource = fotoAwardList[i].getResizedImageUrl(fotoAwardList[i].foto, imgWidthPx, imgWidthPx, true);
                    }
                }
            }
        }

        private void QueuePopUp(awardItem award, StackLayout st)
        {
            if (queuedAwards.Any(q => q.routesonr == award.routesonr && q.onr == award.onr))
                return;
            queuedAwards.Add(award);
            popUps.Push(CreatePopupPanel(AppResourceTexts.lblGewonnen, award.bez, "", st, award));
        }

        private void ShowNextPopUp()
        {
            if ((activePopUp == null || !activePopUp.IsVisible) && popUps != null && popUps.Count > 0)
            {
                activePopUp = popUps.Pop();
                alRootLayout.Children.Add(activePopUp);
            }
        }

        /// <summary>
        /// Creates the popup shown for a newly reached award
        /// </summary>
        private AbsoluteLayout CreatePopupPanel(string HeaderText, string AwardBez, string AwardText, StackLayout st, awardItem jil)
        {
            // Proportional bounds (0, 0, 1, 1) with all flags make the overlay cover the entire
            // root layout.
            AbsoluteLayout overlayPopUp = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(overlayPopUp, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlayPopUp, AbsoluteLayoutFlags.All);
            // CloseButton
            TapGestureRecognizer popupCloseGesture = new TapGestureRecognizer();
            // Closing clears the award's highlight, hides this overlay, records the award locally
            // if it is not stored yet, and then shows the next queued popup. The stored record is
            // what keeps the award from popping up again.
            popupCloseGesture.Tapped += (object s, EventArgs e) =>
            {
                if (st != null)
                {
                    st.Padding = new Thickness(0, 0, 0, 0);
                    st.BackgroundColor = Color.Transparent;
                }
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        overlayPopUp.IsVisible = false;
                        var sqlItems = SqlDatabase.AwardList(jil.Gnr);
                        if (sqlItems == null || !sqlItems.Any(a => a.Gnr == jil.Gnr && a.routesonr == jil.routesonr && a.onr == jil.onr))
                            SqlDatabase.AwardAdd(jil);
                        ShowNextPopUp();
                    });
                });
            };
            FontAwesomeIconTextLabel imgIconClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose, null);
            imgIconClose.Text = FontAwesome.FATimes;
            imgIconClose.AltText = AppResourceTexts.sprclosewindow;
            // The close icon's font size follows the screen: 4.1 percent of the container height.
            imgIconClose.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;

            TaggedImage imgClose = new TaggedImage();
            imgClose.Source = ImageSource.FromFile("hotButtonsClose.png");

            AbsoluteLayout overlayBackground = new AbsoluteLayout()
            {
                BackgroundColor = Color.Black
            };
            // Full-size black layer at half opacity that dims the page behind the popup.
            AbsoluteLayout.SetLayoutBounds(overlayBackground, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlayBackground, AbsoluteLayoutFlags.All);
            overlayBackground.Opacity = 0.5;
            StackLayout overlayContent = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center
            };
            overlayContent.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

            // Centred by proportional position (0.5, 0.5). Its width is absolute at 80 percent of
            // the container width and its height is sized to the content.
            AbsoluteLayout.SetLayoutBounds(overlayContent, new Rectangle(0.5, 0.5, LayoutSettings.appContainerWidth * 0.8, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(overlayContent, AbsoluteLayoutFlags.PositionProportional);

            Grid GdPopupHeader = new Grid()
            {
                HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader),
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                ColumnDefinitions = { new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() }
            };
            GdPopupHeader.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));

            TextLabel tlHeaderPanel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            tlHeaderPanel.VerticalOptions = LayoutOptions.Center;
            tlHeaderPanel.HorizontalOptions = LayoutOptions.Start;
            tlHeaderPanel.Text = HeaderText;
            GdPopupHeader.Children.Add(tlHeaderPanel, 0, 0);
            imgIconClose.GestureRecognizers.Add(popupCloseGesture);
            AbsoluteLayout.SetLayoutBounds(imgIconClose, new Rectangle(1, 0, -1, -1));
            AbsoluteLayout.SetLayoutFlags(imgIconClose, AbsoluteLayoutFlags.PositionProportional);
            imgIconClose.AltText = AppResourceTexts.sprclosewindow;
            imgIconClose.VerticalOptions = LayoutOptions.Center;
            imgIconClose.HorizontalOptions = LayoutOptions.End;
            GdPopupHeader.Children.Add(imgIconClose, 1, 0);

            StackLayout stContentPopup = new StackLayout()
            {
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
                Orientation = StackOrientation.Vertical,
                WidthRequest = LayoutSettings.appContainerWidth * 0.8
            };
            StackLayout overlayImage = new StackLayout()
            {
                WidthRequest = LayoutSettings.appContainerWidth * 0.35,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // The award image path depends on the platform, and one platform needs the Assets
            // folder prefix.
            imgClose.Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("hotButtonsAward.png", "hotButtonsAward.png", "Assets/hotButtonsAward.png"));
            imgClose.VerticalOptions = LayoutOptions.Center;
            imgClose.HorizontalOptions = LayoutOptions.Center;

            imgClose.Aspect = Aspect.AspectFit;
            overlayImage.Children.Add(imgClose);
            stContentPopup.Children.Add(overlayImage);
            //Auszeichnungen Bezeichung:
            TextLabel tlAwardBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            tlAwardBez.Text = AwardBez;
            tlAwardBez.HorizontalOptions = LayoutOptions.Center;
            //AUszeichnungen Text:
            TextLabel tlAwardText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            // Both callers pass an empty AwardText, so this label stays empty.
            tlAwardText.Text = AwardText;
            tlAwardText.HorizontalOptions = LayoutOptions.Center;
            
            ActionImage imgMehr = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAAngleRight, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionRight);
            imgMehr.CircleSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
            imgMehr.AltText = AppResourceTexts.sprbtnmehr;
            imgMehr.HorizontalOptions = LayoutOptions.End;
            
            TapGestureRecognizer tgrImgMehr = new TapGestureRecognizer();
            TapGestureRecognizer popupGesture = new TapGestureRecognizer();
            tgrImgMehr.CommandParameter = jil;
            // The "more" tap clears the highlight, hides this popup, shows the next queued one,
            // and then opens the award detail through DoSwitchContent. The tap's CommandParameter
            // carries the award.
            tgrImgMehr.Tapped += (object sender, EventArgs ev) =>
            {
                if (st != null)
                {
                    st.Padding = new Thickness(0, 0, 0, 0);
                    st.BackgroundColor = Color.Transparent;
                }
                Task.Run(() =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        overlayPopUp.IsVisible = false;
                        ShowNextPopUp();
                        DoSwitchContent(sender, ev);
                    });
                });
            };
            imgMehr.GestureRecognizers.Add(tgrImgMehr);

            // Horizontal row with the award name, the text and the "more" button, aligned to the
            // end at 65 percent of the container width.
            StackLayout slAward = new StackLayout()
            {
                WidthRequest = LayoutSettings.appContainerWidth * 0.65,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { tlAwardBez,tlAwardText,imgMehr}
            };
            stContentPopup.Children.Add(slAward);

            // The dimmed background is added before the content, so the content box is drawn on
            // top of it.
            overlayPopUp.Children.Add(overlayBackground);
            overlayContent.Children.Add(GdPopupHeader);

            // The popup body sits in a scroll view so long content stays reachable inside the
            // fixed-width box.
            ScrollView sv = new ScrollView();
            sv.Content = stContentPopup;
            overlayContent.Children.Add(sv);
            overlayPopUp.Children.Add(overlayContent);
            return overlayPopUp;
        }
    }
}
