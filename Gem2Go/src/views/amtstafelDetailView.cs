/*
 * Shows amtstafel entries either as a page of photo tiles or as the detail of a single entry,
 * inside the MasterDetailView frame. loadDetailData fetches JSON rows over the
 * Gem2GoHttpConnection and blocks until they arrive, then posts all view building to the main
 * thread. A menu item as source gives the tile list; any other source gives one entry with its
 * HTML texts, an optional file action and a subtitle block. Kept rows are stored in itemData,
 * which every later filter reads again: in the flex tile grid, FillList is driven by the category
 * combo and the search box, which share selTypoOnr and searchText, while the kiosk landscape
 * slider is refilled by FillListSlider from chip buttons made in CreateFilterButton. Tapping any
 * tile sends its item through DoSwitchContent to OnSwitchContent as a file action.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using MvvmHelpers;
using Syncfusion.XForms.Shimmer;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace Gem2Go.views
{
    /// <summary>
    /// Page whose entry point is the loadDetailData override; the other members are layout helpers
    /// and overrides of the base class hooks.
    /// </summary>
    public class amtstafelDetailView : MasterDetailView
    {
        /// <summary>
        /// Every entry that loadDetailData kept. Filters never remove anything from it; they pass a
        /// Where over it to FillList or FillListSlider, so picking 0 with an empty search shows all
        /// entries again.
        /// </summary>
        private List<amtstafelItem> itemData = new List<amtstafelItem>();

        /// <summary>
        /// Wrapping tile grid of the non-kiosk path. It also marks the layout as built, because
        /// loadDetailData builds the layout only while this is null. FillList writes into it, so
        /// FillList must not run before it is set.
        /// </summary>
        private FlexLayout fotoContainer;
        /// <summary>
        /// Category number chosen by the combo or by a chip. The value 0 belongs to the inserted
        /// "Alle" entry and makes every filter predicate true.
        /// </summary>
        private int selTypoOnr;
        /// <summary>
        /// Tile width computed by the last FillList pass, before the small per-tile reduction is
        /// taken off.
        /// </summary>
        private double dokumentWidth;
        /// <summary>
        /// Holds the scroller's ScrollX read at the moment an arrow is tapped; it is the base that
        /// one photo step is added to or taken from.
        /// </summary>
        double curScrollPositionX = 0;
        private Grid fotoGrid;
        /// <summary>
        /// Photo height in the slider, set by FillListSlider. The arrow handlers read it to scroll
        /// by exactly one photo width plus the column gap.
        /// </summary>
        private double finalHeight;

        /// <summary>
        /// Horizontal scroller around fotoGrid, created only in the kiosk landscape path. Each chip
        /// tap scrolls it back to the start.
        /// </summary>
        private ScrollView scrollAmtstafelFiles;
        private FilterCombo comboAmtstafelFilter;
        /// <summary>
        /// Search text, lowercased and trimmed. An empty value turns off the text part of the
        /// filter.
        /// </summary>
        private string searchText = "";
        /// <summary>
        /// Every chip returned by CreateFilterButton. A tap uses the list to reset all chip
        /// colours, and FillListSlider uses its count to decide between one and two filter rows
        /// when it works out the photo height.
        /// </summary>
        List<TorreviaPancake> panChips = new List<TorreviaPancake>();
        /// <summary>
        /// With IsVorschau true, itemData is replaced by a new empty list and the base scrollView's
        /// Scrolled event is attached to ScrollView_Scrolled. Otherwise the field initializer's
        /// list is kept.
        /// </summary>
        public amtstafelDetailView(bool IsVorschau = false) : base ()
        {
            if (IsVorschau == true)
            {
                itemData = new List<amtstafelItem>();
                scrollView.Scrolled += ScrollView_Scrolled;
            }
        }

        public override bool CanShare()
        {
            return true;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Works only with TappedEventArgs whose Parameter is an amtstafelItem, which FillList and
        /// FillListSlider put in each tile's CommandParameter. It copies the item's Datei fields
        /// into a FileData and passes that to OnSwitchContent as an ActionType.File load. Any other
        /// argument type is ignored.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs switchParameter)
            {
                amtstafelItem switchItem = (amtstafelItem)switchParameter.Parameter;
                OnSwitchContent(sender, new ActionLoadEventArgs() { TypeOfAction = ActionType.File, ActionValue = new FileData() { FileUrl = switchItem.Datei, FileSize = switchItem.DateiSize, FileBez = switchItem.DateiBez, FileExtension = switchItem.DateiExtension , Item = switchItem} });

            }

        }

        /// <summary>
        /// Fills the page from the server. When SourceItem is a menuItem it requests the list for
        /// that tile's KachelId and builds the photo list; otherwise it requests one entry by
        /// DetailOnr and DetailOnrGnr and builds the detail. Network work runs on the calling
        /// thread and view work is posted to the main thread.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            if (data.SourceItem != null && data.SourceItem is menuItem) // Standart-Menu-Table
            {
                // .Result blocks this thread until the request finishes. Both a null result and an
                // empty list go to the "no entries" branch below.
                List<jsonAmtstafelListItem> amtstafellisttemp = connection.getDataList<jsonAmtstafelListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelid", ((menuItem)data.SourceItem).KachelId.ToString()), new KeyValuePair<string, string>("isslideshow", "true")).Result;

                if (amtstafellisttemp != null && amtstafellisttemp.Count > 0)
                {
                    String amtstafelText = "";

                    //Typo filter füllen
                    List<ListBoxHelper.ListBoxEntry> filterList = new List<ListBoxHelper.ListBoxEntry>();

                    foreach (var amtstafelrow in amtstafellisttemp)
                    {
                        // A row without a foto is dropped completely: it adds no item, no filter
                        // categories and no info text.
                        if (!String.IsNullOrEmpty(amtstafelrow.foto))
                        {
                            // DateTime.MinValue counts as "no end date", so the row stays.
                            // Otherwise the row is kept only while datumbis is not earlier than
                            // the current UTC time.
                            if(
                                amtstafelrow.datumbis == DateTime.MinValue
                                || amtstafelrow.datumbis >= DateTime.UtcNow)
                            {

                                amtstafelItem tempAmtstafel = new amtstafelItem();
                                tempAmtstafel.loadFromJson(connection.Gnr, false, amtstafelrow);
                                // Collects the categories of the kept rows for the filter. Rows
                                // with a null typolist take part in the list but add no
                                // categories.
                                if (amtstafelrow.typolist != null)
                                {
                                    foreach (var typo in amtstafelrow.typolist)
                                    {
                                        ListBoxHelper.ListBoxEntry filterEntry = new ListBoxHelper.ListBoxEntry()
                                        {
                                            Text = typo.bez,
                                            Value = typo.onrAsInt,
                                        };

                                        // Duplicates are detected by onrAsInt alone, so the first
                                        // bez seen for a number becomes its label.
                                        if (!filterList.Any(a => a.Value.Equals(typo.onrAsInt))) { filterList.Add(filterEntry); }
                                    }
                                }
                                // Keeps only the first non-empty amtstafelText among the kept
                                // rows; it later becomes the Info action.
                                if (!String.IsNullOrEmpty(amtstafelrow.amtstafelText) && String.IsNullOrEmpty(amtstafelText))
                                {
                                    amtstafelText = amtstafelrow.amtstafelText;
                                }
                                itemData.Add(tempAmtstafel);
                            }
                        }

                    }

                    //sortieren
                    if (filterList.Count > 1) { filterList = filterList.OrderBy(a => a.Text).ToList(); }
                    //Zuletzt einfügen -> Alle
                    filterList.Insert(0, new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });

                    // All view building happens here on the main thread, after itemData and
                    // filterList are complete.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The layout is built only once; fotoContainer is assigned right inside
                        // this block, so a later call skips the block entirely.
                        if (fotoContainer == null)
                        {
                            
                            //Titel in der Überschrift fest! Sichert aktuell Screenshotfähigkeit, da sonst der Filter mit dem Titel ersetzt wird
                            LoadStartElements(null, ((menuItem)data.SourceItem).Title, null, false, false, false, true);
                            //Inhalt
                            fotoContainer = new FlexLayout();

                            // A menu item with ListImageTyp 8504 on a kiosk in landscape gets the
                            // horizontal slider with chip filters. Every other case gets the
                            // wrapping grid, where the combo filter and the search box are
                            // available.
                            if (((menuItem)data.SourceItem).ListImageTyp == 8504 && LayoutSettings.isKioskLandscape)
                            {
                                StackLayout fotoFilterContainer = new StackLayout() { VerticalOptions = LayoutOptions.FillAndExpand };
                                Grid topBottomZone = new Grid()
                                {
                                    ColumnDefinitions = new ColumnDefinitionCollection
                                                        {
                                                            new ColumnDefinition { Width = GridLength.Auto },
                                                            new ColumnDefinition { Width = GridLength.Star },
                                                            new ColumnDefinition { Width = GridLength.Auto },
                                                        },
                                    Padding = new Thickness(LayoutSettings.appContainerWidth * 0.01, 0)
                                };
                                Grid filterGrid = new Grid()
                                {
                                    VerticalOptions = LayoutOptions.CenterAndExpand,
                                    Padding = new Thickness(LayoutSettings.appContainerWidth * 0.01, LayoutSettings.appContainerHeight * 0.005, LayoutSettings.appContainerWidth * 0.01, 0),
                                    ColumnSpacing = 6 * LayoutSettings.reduzeFaktor,
                                    RowSpacing = 6 * LayoutSettings.reduzeFaktor
                                };

                                // indexY counts the chips already placed in row 1. Only the first
                                // 10 entries become chips, "Alle" included.
                                int indexY = 0;
                                // With more than 5 entries, entries 2k and 2k+1 are stacked in
                                // column k. Traced: 0 goes to (0,0), 1 to (0,1) and indexY becomes
                                // 1, 2 goes to (2-1,0)=(1,0), 3 to (1,1), 4 to (4-2,0)=(2,0). With
                                // 5 or fewer entries all chips sit in row 0, one column each.
                                for (int indexX = 0; indexX < filterList.Take(10).Count(); indexX++)
                                {
                                    if (filterList.Count > 5)
                                    {
                                        if (indexX % 2 == 0)
                                        {
                                            if (indexX == 0)
                                            {
                                                filterGrid.Children.Add(CreateFilterButton(filterList[indexX]), indexX, 0);
                                            }
                                            else
                                            {
                                                filterGrid.Children.Add(CreateFilterButton(filterList[indexX]), indexX - indexY, 0);
                                            }
                                        }
                                        else if (indexX % 2 == 1)
                                        {
                                            filterGrid.Children.Add(CreateFilterButton(filterList[indexX]), indexY, 1);
                                            indexY++;
                                        }
                                    }
                                    else
                                    {
                                        filterGrid.Children.Add(CreateFilterButton(filterList[indexX]), indexX, 0);
                                    }
                                }

                                TextLabel labelArrowLeft = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidBottomBar);
                                TextLabel labelArrowRight = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidBottomBar);
                                TapGestureRecognizer scrollLeft = new TapGestureRecognizer();
                                TapGestureRecognizer scrollRight = new TapGestureRecognizer();
                                labelArrowLeft.Text = FontAwesome.FAChevronCircleLeft;
                                labelArrowRight.Text = FontAwesome.FAChevronCircleRight;

                                labelArrowLeft.VerticalOptions = LayoutOptions.Center;
                                labelArrowRight.VerticalOptions = LayoutOptions.Center;

                                scrollAmtstafelFiles = new ScrollView();
                                scrollAmtstafelFiles.Orientation = ScrollOrientation.Horizontal; 
                                fotoGrid = new Grid() {ColumnSpacing = 15};
                                scrollAmtstafelFiles.Content = fotoGrid;

                                topBottomZone.Children.Add(labelArrowLeft, 0, 0);
                                topBottomZone.Children.Add(scrollAmtstafelFiles, 1, 0);
                                topBottomZone.Children.Add(labelArrowRight, 2, 0);

                                // Each arrow moves by one photo width, finalHeight/1.41, plus the
                                // 15 column gap. For example, with finalHeight 705 a tap moves
                                // ScrollX by 500+15 = 515.
                                scrollLeft.Tapped += (s, e) =>
                                {
                                    curScrollPositionX = scrollAmtstafelFiles.ScrollX;
                                    scrollAmtstafelFiles.ScrollToAsync(curScrollPositionX - ((finalHeight / 1.41) + fotoGrid.ColumnSpacing), 0, true);
                                };

                                scrollRight.Tapped += (s, e) =>
                                {
                                    curScrollPositionX = scrollAmtstafelFiles.ScrollX;
                                    scrollAmtstafelFiles.ScrollToAsync(curScrollPositionX + ((finalHeight / 1.41) + fotoGrid.ColumnSpacing), 0, true);
                                };

                                labelArrowLeft.GestureRecognizers.Add(scrollLeft);
                                labelArrowRight.GestureRecognizers.Add(scrollRight);

                                fotoFilterContainer.Children.Add(topBottomZone);
                                fotoFilterContainer.Children.Add(filterGrid);

                                addContainer(ContainerType.FullWidth, fotoFilterContainer, true, true, true);

                                scrollView.Orientation = ScrollOrientation.Neither;
                                // Runs after the chip loop above, so panChips already holds every
                                // chip when FillListSlider reads its count.
                                FillListSlider(itemData);
                            }
                            else
                            {
                                // The combo appears only when filterList.Count > 2, that is "Alle"
                                // plus at least two categories. With a single category, filtering
                                // would change nothing.
                                if (filterList != null && filterList.Count > 2)
                                {
                                    comboAmtstafelFilter = new FilterCombo(AppResourceTexts.lblKategorie);
                                    comboAmtstafelFilter.ComboBoxSource = filterList;
                                    // addActionsGrid is called after every addActionBarItem in
                                    // both branches, so the Filter and Info items both end up in
                                    // the grid.
                                    addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { comboAmtstafelFilter });


                                    if (!String.IsNullOrEmpty(amtstafelText))
                                    {
                                        addActionBarItem(ActionType.Info, amtstafelText);
                                    }
                                    addActionsGrid();
                                    // SelectedIndex is set to the "Alle" entry before the
                                    // SelectionChanged handler is attached, so this assignment
                                    // cannot reach the handler.
                                    comboAmtstafelFilter.SelectedIndex = 0;
                                    comboAmtstafelFilter.SelectionChanged += (s, e) =>
                                    {
                                        // The combo filter also applies the current searchText,
                                        // and the search handler applies the current selTypoOnr,
                                        // so each filter keeps the other one in effect.
                                        selTypoOnr = (int)comboAmtstafelFilter.SelectedItem.Value;
                                        // && binds tighter than ||, so the category part reads
                                        // (Typolist not null and some onrAsInt equal to
                                        // selTypoOnr) or selTypoOnr is 0. The null check comes
                                        // first, so a null Typolist matches only when the value is
                                        // 0.
                                        FillList(itemData.Where(w => (w.Bezeichnung.ToLower().Contains(searchText) || String.IsNullOrEmpty(searchText)) && (w.Typolist != null && w.Typolist.Any(a => a.onrAsInt.Equals(selTypoOnr)) || selTypoOnr == 0)));

                                    };
                                }
                                else if (!String.IsNullOrEmpty(amtstafelText))
                                {
                                    addActionBarItem(ActionType.Info, amtstafelText);
                                    addActionsGrid();
                                }

                                // Tiles flow left to right, wrap onto new lines and share the free
                                // space evenly, with every line aligned to the top.
                                fotoContainer.AlignItems = FlexAlignItems.Start;
                                fotoContainer.AlignContent = FlexAlignContent.Start;
                                fotoContainer.Direction = FlexDirection.Row;
                                fotoContainer.FlowDirection = FlowDirection.LeftToRight;
                                fotoContainer.JustifyContent = FlexJustify.SpaceEvenly;
                                fotoContainer.Wrap = FlexWrap.Wrap;
                                fotoContainer.HorizontalOptions = LayoutOptions.StartAndExpand;

                                fotoContainer.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundEven)));

                                //Add to Scrollviewer
                                addContainer(ContainerType.FullWidth, fotoContainer, false, true, true);

                                // The search button is enabled only in the grid path.
                                // EntrySearch_TextChanged writes into fotoContainer through
                                // FillList, which exists only in this path.
                                OnBarButtons(MainPage.BarButtons.ButtonSearch, true);

                                FillList(itemData);
                            }
                        }
                    });

                }
                else
                {
                    // No usable list at all gives only the title and a "no entries" label. The
                    // kept-row filter can still leave itemData empty while this branch is skipped.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //Titel in der Überschrift fest! Sichert aktuell Screenshotfähigkeit, da sonst der Filter mit dem Titel ersetzt wird
                        LoadStartElements(null, ((menuItem)data.SourceItem).Title, null, false, false, true, false);

                        TextLabel labelAmtstafelempty = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                        labelAmtstafelempty.Text = AppResourceTexts.lblNoEntries;
                        labelAmtstafelempty.Margin = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0);
                        addContainer(ContainerType.Content, labelAmtstafelempty);
                    });
                }
            }

            else // Detail aus Amtstafel
            {
                // Detail mode asks for one entry by DetailOnr and DetailOnrGnr; only the first
                // returned row is used.
                List<jsonAmtstafelListItem> amtstafellist = connection.getDataList<jsonAmtstafelListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

                if (amtstafellist != null && amtstafellist.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        amtstafelItem tempAmtstafel = new amtstafelItem();
                        // SubTitleFormat is assigned before loadFromJson fills the item.
                        tempAmtstafel.SubTitleFormat = AppResourceTexts.lblAmtstafelAushangVom;
                        tempAmtstafel.loadFromJson(connection.Gnr, false, amtstafellist[0]);

                        // The file action is offered only when App.KioskGnr is 0 or less and the
                        // entry has a Datei.
                        if (App.KioskGnr <= 0 && !String.IsNullOrEmpty(tempAmtstafel.Datei))
                        {
                            addActionBarItem(ActionType.File, new FileData() { FileUrl = tempAmtstafel.Datei, FileSize = tempAmtstafel.DateiSize, FileBez = tempAmtstafel.DateiBez, FileExtension = tempAmtstafel.DateiExtension }, AppResourceTexts.lblFile);
                        }
                        // Must run after the file action is added, because its fourth argument is
                        // taken from hasActionBarItems() at this moment.
                        LoadStartElements(null, tempAmtstafel.Title, null, !hasActionBarItems(), false, true, false);
                        addActionsGrid();


                        bool hasContent = false;
                        // hasContent records whether anything was added above, so the subtitle
                        // block gets a separator line only when content comes before it.
                        if (!String.IsNullOrEmpty(tempAmtstafel.KurzText) || !String.IsNullOrEmpty(tempAmtstafel.Text))
                        {
                            hasContent = true;
                            if (!String.IsNullOrEmpty(tempAmtstafel.KurzText))
                            {
                                WebViewRender webViewAmtstafelKurztext = new WebViewRender() { NoBounces = true };
                                // On iOS the web view gets NoWebViewResize and fill options; on
                                // the other platforms only NoBounces is set.
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    webViewAmtstafelKurztext.NoWebViewResize = true;
                                    webViewAmtstafelKurztext.VerticalOptions = LayoutOptions.FillAndExpand;
                                    webViewAmtstafelKurztext.HorizontalOptions = LayoutOptions.FillAndExpand;
                                }
                                webViewAmtstafelKurztext.HtmlBodyContent = tempAmtstafel.KurzText;
                                addContainer(ContainerType.FullWidth, webViewAmtstafelKurztext);
                            }

                            if (!String.IsNullOrEmpty(tempAmtstafel.Text))
                            {
                                WebViewRender webViewAmtstafelText = new WebViewRender() { NoBounces = true };
                                if (Device.RuntimePlatform == Device.iOS)
                                {
                                    webViewAmtstafelText.NoWebViewResize = true;
                                    webViewAmtstafelText.VerticalOptions = LayoutOptions.FillAndExpand;
                                    webViewAmtstafelText.HorizontalOptions = LayoutOptions.FillAndExpand;
                                }
                                webViewAmtstafelText.HtmlBodyContent = tempAmtstafel.Text;
                                addContainer(ContainerType.FullWidth, webViewAmtstafelText);
                            }
                        }

                        // The subtitle is shown as a text block under a header, and it is the last
                        // thing added to the detail page.
                        string description = tempAmtstafel.SubTitle;
                        if (!String.IsNullOrEmpty(description))
                        {
                            if (hasContent) { addContainer(ContainerType.Line, LayoutSettings.getLayoutLine()); }
                            hasContent = true;
                            TextLabel amtstafelDescrHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock);
                            amtstafelDescrHeader.Text = AppResourceTexts.blockHdrAushaengezeitraum;
                            amtstafelDescrHeader.AltText = amtstafelDescrHeader.Text + " " + AppResourceTexts.lblUeberschrift;

                            TextLabel amtstafelDescr = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                            amtstafelDescr.Text = description;
                            addContainer(ContainerType.Content, amtstafelDescr, amtstafelDescrHeader);
                        }


                    });

                }
                else
                {
                    // The detail request returned nothing, so only the "no entries" label is
                    // shown, without calling LoadStartElements.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TextLabel labelAmtstafelempty = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                        labelAmtstafelempty.Text = AppResourceTexts.lblNoEntries;
                        addContainer(ContainerType.Content, labelAmtstafelempty);
                    });
                }

            }
        }

        /// <summary>
        /// Rebuilds the wrapping grid from whatever sequence it receives. It clears fotoContainer
        /// first, so a null sequence leaves the grid empty. The sequence is enumerated on the main
        /// thread, so a Where passed in sees the filter fields as they are at that moment.
        /// </summary>
        private void FillList(IEnumerable<amtstafelItem> filteredItemData)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                //Alles löschen
                fotoContainer.Children.Clear();
                if (filteredItemData != null)
                {
                    foreach (var item in filteredItemData)
                    {
                        TapGestureRecognizer tgr = new TapGestureRecognizer();
                        tgr.CommandParameter = item;
                        tgr.Tapped += (sender, e) => { DoSwitchContent(sender, e); };
                        AbsoluteLayout fotoAbsContainer = new AbsoluteLayout() { Padding  = new Thickness(1, 1, 1, 1) };

                        CachedImageFF fotoImage = new CachedImageFF();
                        fotoImage.GestureRecognizers.Add(tgr);
                        // Width of the container, less menuFaktor on a kiosk in landscape, split
                        // into 3 columns on a kiosk in landscape and 2 columns otherwise. For
                        // example, a width of 800 without kiosk gives 400; the image then asks for
                        // 398 wide and 400*1.41 = 564 high.
                        dokumentWidth = (LayoutSettings.appContainerWidthCurrentWithFaktor
                            - (LayoutSettings.isKioskLandscape ? LayoutSettings.menuFaktor : 0))
                            / (LayoutSettings.isKioskLandscape ? 3 : 2);
                        fotoImage.WidthRequest = dokumentWidth
                            - (LayoutSettings.isKioskLandscape ? 3 : 2);
                        fotoImage.Aspect = Aspect.AspectFill;

                        fotoImage.HeightRequest = dokumentWidth * 1.41;

                        SfShimmer sfShimmer = new SfShimmer()
                        {
                            CustomView = new Grid()
                            {
                                RowDefinitions = new RowDefinitionCollection {
                                    new RowDefinition   { Height = GridLength.Star },
                        },
                                ColumnDefinitions = new ColumnDefinitionCollection {
                                    new ColumnDefinition   { Width = GridLength.Star }
                        },
                                Children =
                        {
                            new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand  }.Apply(obj =>
                            {
                                // Placeholder colour depends on how many container blocks the page
                                // already has: an odd count uses ColorBackgroundEven, an even
                                // count uses ColorBackgroundOdd.
                                obj.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>((containerBlocks.Count % 2 == 1)?nameof(ThemeColor.Instance.ColorBackgroundEven):nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                            }  ),
                        }
                            }
                        };

                        sfShimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        sfShimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>((containerBlocks.Count % 2 == 1) ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                        sfShimmer.WidthRequest = fotoImage.WidthRequest;
                        sfShimmer.HeightRequest = fotoImage.HeightRequest;
                        // The shimmer sits under the image in the same AbsoluteLayout and is
                        // switched off once the image has loaded.
                        fotoImage.AfterLoading += (sender, ev) => { Device.BeginInvokeOnMainThread(() =>
                        {
                            sfShimmer.IsActive = false;  
                            sfShimmer.IsVisible = false;

                        }); };
                        fotoAbsContainer.Children.Add(sfShimmer);
                        fotoAbsContainer.Children.Add(fotoImage);

                        // Image size is requested in device pixels. For example, 398 wide at
                        // density 2 gives maxDim 796 and a height of (int)(796*1.414) = 1125.
                        int maxDim = (int)(fotoImage.WidthRequest * LayoutSettings.appDisplayDensity);
                        fotoImage.UrlSource = item.getResizedImageUrl(item.Foto, maxDim, (int)(maxDim * 1.414), false, true);
                        fotoImage.AltText = item.Bezeichnung + " " + AppResourceTexts.sprclicktoopen;

                        // The order is set to the current child count, so tiles keep the order of
                        // the sequence passed in.
                        FlexLayout.SetOrder(fotoAbsContainer, this.fotoContainer.Children.Count);
                        this.fotoContainer.Children.Add(fotoAbsContainer);
                    }
                }
            });

        }


        /// <summary>
        /// Slider version of FillList: it clears fotoGrid and places one photo per column in row 0,
        /// in the order of the sequence. It also sets finalHeight, which the arrow handlers use.
        /// </summary>
        private void FillListSlider(IEnumerable<amtstafelItem> filteredItemData)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                //Alles löschen
                fotoGrid.Children.Clear();
                if (filteredItemData != null)
                {
                    var counter = 0;
                    // Height of one chip row: the label font size, the label's top and bottom
                    // padding of 0.0075 of the height each (the same values as in
                    // CreateFilterButton), 2*reduzeFaktor, and 6*reduzeFaktor, which equals
                    // filterGrid's RowSpacing. For example, font 20, height 1000 and factor 1 give
                    // 20+7.5+7.5+2+6 = 43.
                    double lblFilterHeight = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationText).CustomFontSize + (LayoutSettings.appContainerHeight * 0.0075) + (LayoutSettings.appContainerHeight * 0.0075) + 2 * LayoutSettings.reduzeFaktor + 6 * LayoutSettings.reduzeFaktor;
                    // Space left for the photos after the chip rows, half the TopBottomBar height
                    // and a small margin. More than 5 chips means two rows, so 2.5 row heights are
                    // taken off instead of 1.5. For example, 1000 - 2.5*43 - 40 - 5 = 847.5.
                    finalHeight = LayoutSettings.appContainerHeightCurrentWithFaktor
                        - (panChips.Count > 5 ? 2.5 : 1.5) * lblFilterHeight
                        - (LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) * 0.5)
                        - (LayoutSettings.appContainerHeight * 0.005);
                    foreach (var item in filteredItemData)
                    {
                        TapGestureRecognizer tgr = new TapGestureRecognizer();
                        tgr.CommandParameter = item;
                        tgr.Tapped += (sender, e) => { DoSwitchContent(sender, e); };
                        AbsoluteLayout fotoAbsContainer = new AbsoluteLayout();

                        CachedImageFF fotoImage = new CachedImageFF();
                        fotoImage.GestureRecognizers.Add(tgr);
                        fotoImage.Aspect = Aspect.AspectFill;
                        // Each photo is finalHeight/1.41 wide, about 601 for a height of 847.5.
                        fotoImage.WidthRequest = finalHeight / 1.41;

                        fotoImage.HeightRequest = finalHeight;

                        SfShimmer sfShimmer = new SfShimmer()
                        {
                            CustomView = new Grid()
                            {
                                RowDefinitions = new RowDefinitionCollection {
                                    new RowDefinition   { Height = GridLength.Star },
                        },
                                ColumnDefinitions = new ColumnDefinitionCollection {
                                    new ColumnDefinition   { Width = GridLength.Star }
                        },
                                Children =
                        {
                            new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand  }.Apply(obj =>
                            {
                                obj.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>((containerBlocks.Count % 2 == 1)?nameof(ThemeColor.Instance.ColorBackgroundEven):nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                            }  ),
                        }
                            }
                        };

                        sfShimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        sfShimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>((containerBlocks.Count % 2 == 1) ? nameof(ThemeColor.Instance.ColorBackgroundEven) : nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                        sfShimmer.WidthRequest = fotoImage.WidthRequest;
                        sfShimmer.HeightRequest = fotoImage.HeightRequest;
                        fotoImage.AfterLoading += (sender, ev) => { Device.BeginInvokeOnMainThread(() =>
                        {
                            sfShimmer.IsActive = false;  
                            sfShimmer.IsVisible = false;

                        }); };
                        fotoAbsContainer.Children.Add(sfShimmer);
                        fotoAbsContainer.Children.Add(fotoImage);

                        int maxDim = (int)(fotoImage.WidthRequest * LayoutSettings.appDisplayDensity);
                        fotoImage.UrlSource = item.getResizedImageUrl(item.Foto, maxDim, (int)(maxDim * 1.414), false, true);
                        fotoImage.AltText = item.Bezeichnung + " " + AppResourceTexts.sprclicktoopen;

                        fotoGrid.Children.Add(fotoAbsContainer, counter, 0);

                        counter++;
                    }
                }
            });

        }

        /// <summary>
        /// Builds one filter chip for the kiosk slider and adds it to panChips. The label is a
        /// single line cut off at the end, and the "Alle" chip starts highlighted.
        /// </summary>
        TorreviaPancake CreateFilterButton(ListBoxHelper.ListBoxEntry filterListElement)
        {
            TorreviaPancake panChip = new TorreviaPancake();
            TorreviaBorder border = new TorreviaBorder() { Color = Color.FromHex("6B6B6B"), Thickness = 1 };
            panChip.CornerRadius = 5;
            panChip.Border = border;
            panChip.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

            TextLabel lblFilter = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationText);
            lblFilter.LineBreakMode = LineBreakMode.TailTruncation;
            lblFilter.Lines = 1;
            lblFilter.CustomFont = TextLabel.FontStyle.OpenSansBold;
            lblFilter.Text = filterListElement.Text;
            // Labels longer than 16 characters are drawn at half the font size.
            if (lblFilter.Text.Length > 16) { lblFilter.CustomFontSize = lblFilter.CustomFontSize * 0.5; }
            lblFilter.Padding = new Thickness(LayoutSettings.appContainerWidth * 0.01, LayoutSettings.appContainerHeight * 0.0075, LayoutSettings.appContainerWidth * 0.01, LayoutSettings.appContainerHeight * 0.0075);
            TapGestureRecognizer tgrFilter = new TapGestureRecognizer();
            // The filter value is stored on the recognizer and unboxed with (int) when the chip is
            // tapped.
            tgrFilter.CommandParameter = filterListElement.Value;
            
            // The "Alle" chip is recognized by its text, so it is highlighted when the slider
            // first opens.
            if (lblFilter.Text == AppResourceTexts.lblAlle)
            {
                panChip.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorAction)));
                lblFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            }
            tgrFilter.Tapped += (s, e) =>
            {
                scrollAmtstafelFiles.ScrollToAsync(0, 0, false);
                foreach (TorreviaPancake p in panChips)
                {
                    p.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                    (((TextLabel)p.Content)).SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorDetailText)));

                }
                selTypoOnr = (int)tgrFilter.CommandParameter;
                FillListSlider(itemData.Where(w => (w.Typolist != null && w.Typolist.Any(a => a.onrAsInt.Equals(selTypoOnr)) || selTypoOnr == 0)));

                panChip.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.ColorAction)));
                lblFilter.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.Instance.White)));
            };

            panChip.GestureRecognizers.Add(tgrFilter);
            panChip.Content = lblFilter;

            panChips.Add(panChip);
            return panChip;
        }

        protected override void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A null NewTextValue becomes "". Lowercasing here matches the lowercased Bezeichnung
            // in the filter, so the search ignores case.
            searchText = e.NewTextValue != null ? e.NewTextValue.ToLower().Trim() : "";
            if (searchText == null) { searchText = ""; }
            // Uses the same combined predicate as the combo handler, keeping the selected category
            // while the text changes.
            FillList(itemData.Where(w => (w.Bezeichnung.ToLower().Contains(searchText) || String.IsNullOrEmpty(searchText)) && (w.Typolist != null && w.Typolist.Any(a => a.onrAsInt.Equals(selTypoOnr)) || selTypoOnr == 0)));
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {

        }
    }
}
