/*
 * Builds a notifications screen in two parts: a swipeable carousel of highlighted notifications
 * and a scrollable archive list of the rest. All of this is filled from the shared
 * Tools.notifications collection. loadDetailData fetches the notifications with a blocking call.
 * It then builds every view on the main thread and stores the connection that the later tap
 * handlers reuse. Every query uses the same three filters. Slider items are (ShowInSlider and
 * onrAsInt != int.MinValue) or DataRecordId > 0. Fallback slider items are ShowInSlider with
 * onrAsInt == int.MinValue, shown only when no slider item exists. Archive items are neither
 * ShowInSlider nor DataRecordId > 0. Carousel taps go through UpdateList, which removes or reports
 * the item, and DoSwitchContent, which navigates; archive taps go only through DoSwitchContent.
 */
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using zentero.data;
using Xamarin.Forms;
using zentero.data.sql;
using static Gem2Go.LoadContentEventArgs;
using static zentero.data.Gem2GoHttpConnection;
using Syncfusion.Data;
using static FFImageLoading.Forms.CachedImage;

namespace Gem2Go.views
{
    /// <summary>
    /// Detail view for notifications; the carousel and archive fields stay null until the
    /// main-thread block in loadDetailData has run, so every later use either checks them or is
    /// reachable only from views built there.
    /// </summary>
    public class nachrichtencenterView : MasterDetailView
    {
        private CarouselView carousel;
        private TorreviaListView lvArchiv;
        public bool scrollTaskRunning = false;
        /// <summary>
        /// Starts at the container width, so a first size allocation equal to that width does not
        /// trigger a rebuild in OnSizeAllocated.
        /// </summary>
        private double curWidth = LayoutSettings.appContainerWidth;
        /// <summary>
        /// Shared by the constructor, the carousel template and the stack heights; its
        /// PreferedHeight times two is the height of the whole carousel area.
        /// </summary>
        private ImageSourceValueConverter imageSrcConverter;
        /// <summary>
        /// Assigned in loadDetailData and used later by the tap handlers to call setPushGelesen and
        /// setPushGeloescht, so those handlers rely on loadDetailData having run first.
        /// </summary>
        private Gem2GoHttpConnection con;
        /// <summary>
        /// Count of archive items with UnGelesen set when the list was built; DoSwitchContent
        /// lowers it by one per archive tap on an item not yet Gelesen.
        /// </summary>
        private int archivUngelesen = 0;
        /// <summary>
        /// Archive heading whose text carries the archivUngelesen suffix; it is rebuilt from the
        /// base text whenever the count changes.
        /// </summary>
        private TextLabel lblArchiv;

        public nachrichtencenterView() : base()
        {
            // Image width is the container width minus five left spacings, e.g. 400 with a spacing
            // of 10 gives 350; the height comes from the ImageHighLight layout height, and
            // centering is turned off for the converted sources.
            imageSrcConverter = new ImageSourceValueConverter() { PreferedWidth = (int)((LayoutSettings.appContainerWidth - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 5)), PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ImageHighLight), UseCentering=false };
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Rebuilds only on a real width change; a zero width during early layout or a repeated
            // identical width is ignored.
            if (width > 0 && width != curWidth)
            {
                curWidth = width;
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (carousel != null)
                    {
                        // The empty collection is assigned first, so the carousel is emptied and
                        // then refilled with items laid out for the new width.
                        carousel.ItemsSource = new ObservableCollection<notificationItem>();
                        // Renumbers CountForSlider before the items are bound again, so the "n/m"
                        // labels match the current slider set.
                        SetUngelesenCount();
                        // Uses the slider filter when any item matches it, otherwise the fallback
                        // filter; the source is a lazy LINQ query, so it is evaluated against
                        // Tools.notifications each time the carousel enumerates it.
                        carousel.ItemsSource = Tools.notifications.Any(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0) ? Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0) : Tools.notifications.Where(w => w.ShowInSlider && w.onrAsInt == int.MinValue); 
                    }

                    if (lvArchiv != null)
                    {
                        lvArchiv.ItemsSource = new ObservableCollection<itemBase>();
                        // Unlike the carousel, the archive gets a snapshot copy in an
                        // ObservableCollection, so later changes to Tools.notifications do not
                        // show up until the source is rebuilt.
                        lvArchiv.ItemsSource = new ObservableCollection<itemBase>(Tools.notifications.Any(w => !w.ShowInSlider && !(w.DataRecordId > 0)) ? Tools.notifications.Where(w => !w.ShowInSlider && !(w.DataRecordId > 0)) : new ObservableCollection<notificationItem>());
                    }
                });
            }
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            con = connection;
            // Blocks on .Result until the notifications are loaded, so Tools.notifications is
            // filled before the UI is built; the second argument is true only for the
            // Alle_Nachrichten function.
            var result = Tools.GetNewNotifications(con, data.Funktion == Gem2GoFunktion.Alle_Nachrichten, true).Result;

            Device.BeginInvokeOnMainThread(() =>
            {
                LoadStartElements(null, AppResourceTexts.lblNachrichten, null, true, false, false, true);

                Grid topGrid = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
                topGrid.RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = GridLength.Star } };
                topGrid.ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Star }, new ColumnDefinition() { Width = GridLength.Auto } };
                topGrid.Padding = new Thickness(20 * LayoutSettings.reduzeFaktor, 0, 20 * LayoutSettings.reduzeFaktor, 0);
                topGrid.VerticalOptions = LayoutOptions.CenterAndExpand;

                // The action bar row holds a truncating text label in the star column and a bell
                // icon in the auto column; both take their color from ColorHighlightFilterInaktiv
                // in the bonus world and from ColorActionBarText otherwise.
                TextLabel lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelGemeindeStartTopUsed, null, false);
                lbl.LineBreakMode = LineBreakMode.TailTruncation;
                lbl.VerticalTextAlignment = TextAlignment.Center;
                if (Tools.IsBonusWorld)
                {
                    lbl.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
                }
                else
                {
                    lbl.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                }


                lbl.Text = AppResourceTexts.lblPushVerwalten;
                topGrid.Children.Add(lbl, 0, 0);

                FontAwesomeIconTextLabel fac = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidAction, null);
                fac.Text = FontAwesome.FABell;
                fac.VerticalTextAlignment = TextAlignment.Center;
                fac.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
                if (Tools.IsBonusWorld)
                {
                    fac.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorHighlightFilterInaktiv"));
                }
                else
                {
                    fac.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                }

                // The label and icon are hidden from accessibility while the grid itself is
                // exposed, so a screen reader announces one element named after the label text
                // plus the button word.
                AutomationProperties.SetIsInAccessibleTree(lbl, false);
                AutomationProperties.SetIsInAccessibleTree(fac, false);
                AutomationProperties.SetIsInAccessibleTree(topGrid, true);
                AutomationProperties.SetName(topGrid, lbl.Text + " " + AppResourceTexts.lblSchaltfläche);

                topGrid.Children.Add(fac, 1, 0);

                var tapGesture = new TapGestureRecognizer();
                // A tap anywhere in slActionBar opens the generic view for
                // Providerfunktion_Reminder with an empty menuItem as source data.
                tapGesture.Tapped += (s, e) =>
                {
                    OnSwitchContent(s, new LoadContentEventArgs() { Target = SwitchTarget.GenericView, SourceItemData = new menuItem(), TargetFunktion = Gem2GoFunktion.Providerfunktion_Reminder });
                };

                slActionBar.GestureRecognizers.Add(tapGesture);

                slActionBar.Children.Add(topGrid);

                // Bottom padding of one TopBottomBar height keeps room for slFooterAction, which
                // is made visible and moved back to x = 0 here.
                stackView.Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
                slFooterAction.TranslationX = 0;
                slFooterAction.IsVisible = true;

                StackLayout tempStack = new StackLayout() { Spacing = 0 };
                tempStack.VerticalOptions = LayoutOptions.Start;
                tempStack.WidthRequest = (int)LayoutSettings.appContainerWidth;
                // The carousel block is twice the image height: the image takes one PreferedHeight
                // and the header and text rows share the rest.
                tempStack.HeightRequest = imageSrcConverter.PreferedHeight * 2;
                tempStack.SetBinding(StackLayout.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                tempStack.IsVisible = true;

                carousel = new CarouselView();
                tempStack.Children.Add(carousel);
                // Insets of two left spacings let neighbouring items peek in at both edges, and
                // mandatory center snapping makes each swipe end with one item centered.
                carousel.PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) * 2;
                carousel.Position = 0;

                carousel.VerticalOptions = LayoutOptions.FillAndExpand;
                carousel.HorizontalOptions = LayoutOptions.FillAndExpand;
                carousel.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal);
                carousel.ItemsLayout.ItemSpacing = 0;
                carousel.ItemsLayout.SnapPointsAlignment = SnapPointsAlignment.Center;
                carousel.ItemsLayout.SnapPointsType = SnapPointsType.Mandatory;

                // On iOS the carousel as a whole is hidden from accessibility; on other platforms
                // each item grid is added to the tree instead (see the end of the template).
                if (Device.RuntimePlatform == Device.iOS)
                {
                    AutomationProperties.SetIsInAccessibleTree(carousel, false);
                }

                carousel.MinimumHeightRequest = carousel.HeightRequest = imageSrcConverter.PreferedHeight * 2;
                carousel.SetBinding(CarouselView.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));

                // Each carousel item is a three-row grid: a header bar with title and close icon,
                // the image area, and the text area with the position counter.
                DataTemplate itemTemplate = new DataTemplate(() =>
                {
                    Grid itemGrid = new Grid() { ColumnSpacing = 0, RowSpacing = 0 };
                    itemGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    itemGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    itemGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });
                    itemGrid.ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Star } };

                    itemGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                    itemGrid.SetBinding(Grid.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
                    itemGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                    itemGrid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);
                    itemGrid.MinimumHeightRequest = itemGrid.HeightRequest = imageSrcConverter.PreferedHeight * 2;

                    Grid headerGrid = new Grid();
                    headerGrid.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
                    headerGrid.Padding = new Thickness(5, 0, 0, 0);
                    headerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

                    headerGrid.SetBinding(Grid.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

                    TextLabel headerLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle, null, false);
                    headerLabel.LineBreakMode = LineBreakMode.TailTruncation;

                    headerLabel.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    headerLabel.VerticalOptions = LayoutOptions.Center;
                    headerLabel.HorizontalOptions = LayoutOptions.Center;
                    headerLabel.SetBinding(TextLabel.TextProperty, "Header");

                    headerGrid.Children.Add(headerLabel, 0, 0);

                    var tapCloseGesture = new TapGestureRecognizer();
                    // The command parameter is bound to the item's Item property; UpdateList later
                    // casts TappedEventArgs.Parameter to notificationItem, so that property must
                    // hold the notification itself.
                    tapCloseGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");

                    tapCloseGesture.Tapped += (s, ev) =>
                    {
                        // The close icon calls UpdateList with gelesen false, which removes the
                        // item from the carousel and, for ordinary messages, reports it through
                        // setPushGeloescht.
                        UpdateList(ev, false);
                    };

                    FontAwesomeIconTextLabel fab = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose, null);
                    fab.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
                    fab.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader) * 0.95;
                    fab.Text = FontAwesome.FATimes;
                    fab.WidthRequest = fab.CustomFontSize;
                    fab.HeightRequest = fab.CustomFontSize;
                    fab.SetBinding(TextLabel.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));
                    fab.GestureRecognizers.Add(tapCloseGesture);
                    fab.AltText = AppResourceTexts.sprrempve;
                    // The close icon's visibility follows the item's IsVisible property, so some
                    // items can be shown without a way to remove them.
                    fab.SetBinding(IsVisibleProperty, "IsVisible");
                    // Bounds and flags for an AbsoluteLayout are set here, but the icon is placed
                    // in headerGrid, where its position comes from the End and Center options
                    // below.
                    AbsoluteLayout.SetLayoutBounds(fab, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                    AbsoluteLayout.SetLayoutFlags(fab, AbsoluteLayoutFlags.PositionProportional);
                    fab.VerticalOptions = LayoutOptions.Center;
                    fab.HorizontalOptions = LayoutOptions.End;
                    headerGrid.Children.Add(fab, 0, 0);

                    itemGrid.Children.Add(headerGrid, 0, 0);

                    AbsoluteLayout imageGrid = new AbsoluteLayout();

                    CachedImageFF cachImage = new CachedImageFF();
                    cachImage.HeightRequest = imageSrcConverter.PreferedHeight;
                    cachImage.WidthRequest = imageSrcConverter.PreferedWidth;
                    cachImage.Aspect = Aspect.AspectFill;
                    // The image URL comes from the Image property through the shared converter, so
                    // every item requests an image at the PreferedWidth and PreferedHeight set in
                    // the constructor.
                    cachImage.SetBinding(CachedImageFF.CacheUrlSource, new Binding("Image", BindingMode.OneWay, imageSrcConverter));
                    cachImage.VerticalOptions = LayoutOptions.Start;
                    AutomationProperties.SetIsInAccessibleTree(cachImage, false);
                    AbsoluteLayout.SetLayoutBounds(cachImage, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(cachImage, AbsoluteLayoutFlags.SizeProportional);
                    imageGrid.Children.Add(cachImage);
                    // Icon size is 71 percent of the MenuImage width, truncated twice, e.g. a
                    // width of 60 gives 42.6 and then 42.
                    int fontSize = (int)((int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.MenuImage) * 0.71);
                    FontAwesomeIconTextLabel faicon = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon, null);
                    faicon.CustomFontSize = fontSize;
                    faicon.SetBinding(TextLabel.TextColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                    faicon.SetBinding(TextLabel.TextProperty, "FontChar");
                    // The icon overlay is centered on the image by proportional position and shows
                    // only when HasFontAwesomeIcon is true.
                    faicon.SetBinding(IsVisibleProperty, "HasFontAwesomeIcon");
                    AbsoluteLayout.SetLayoutBounds(faicon, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                    AbsoluteLayout.SetLayoutFlags(faicon, AbsoluteLayoutFlags.PositionProportional);
                    imageGrid.Children.Add(faicon);

                    AbsoluteLayout.SetLayoutBounds(imageGrid, new Rectangle(0d, 0d, 1d, 1d));
                    AbsoluteLayout.SetLayoutFlags(imageGrid, AbsoluteLayoutFlags.SizeProportional);

                    imageGrid.SetBinding(VisualElement.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

                    AbsoluteLayout.SetLayoutBounds(imageGrid, new Rectangle(0d, 0d, 1d, 1d));
                    AbsoluteLayout.SetLayoutFlags(imageGrid, AbsoluteLayoutFlags.SizeProportional);

                    itemGrid.Children.Add(imageGrid, 0, 1);

                    Grid contentGrid = new Grid() { ColumnSpacing = 0, RowSpacing = 0 };
                    contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                    contentGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    contentGrid.SetBinding(Grid.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    contentGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                    contentGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                    Grid dataGrid = new Grid();
                    dataGrid.Padding = new Thickness(5, 5, 5, 0);
                    dataGrid.ColumnSpacing = 0;
                    dataGrid.RowSpacing = 0;
                    dataGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    dataGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    dataGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    dataGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                    dataGrid.SetBinding(Grid.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    dataGrid.VerticalOptions = LayoutOptions.Center;
                    dataGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                    TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationTitle, null);
                    lblHeader.Lines = 2;
                    lblHeader.SetBinding(TextLabel.TextProperty, "HeaderInfo");
                    lblHeader.SetBinding(TextLabel.IsVisibleProperty, "HeaderInfosVisible");
                    dataGrid.Children.Add(lblHeader, 0, 0);

                    TextLabel lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationSubTitle, null, false);
                    lblSubTitle.Lines = 2;
                    lblSubTitle.SetBinding(TextLabel.TextProperty, "Title");
                    lblSubTitle.SetBinding(IsVisibleProperty, "BezeichnungVisible");
                    dataGrid.Children.Add(lblSubTitle, 0, 1);

                    TextLabel lblDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationDate, null, false);
                    lblDate.SetBinding(TextLabel.TextProperty, "SubTitle");
                    lblDate.SetBinding(IsVisibleProperty, "DatumVisible");
                    dataGrid.Children.Add(lblDate, 0, 2);

                    StackLayout textStack= new StackLayout();
                    textStack.VerticalOptions = LayoutOptions.Center;
                    textStack.HorizontalOptions = LayoutOptions.Center;
                    TextLabel lblText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationText, null, false);
                    lblText.Lines = 2;
                    lblText.SetBinding(TextLabel.TextProperty, "Text");
                    lblText.SetBinding(IsVisibleProperty, "DetailTextVisible");
                    textStack.Children.Add(lblText);
                    dataGrid.Children.Add(textStack, 0, 3);

                    // Both branches attach one recognizer to the text grid and the image area, so
                    // a tap on either part opens the same target.
                    if ((int)data.Funktion == (int)Gem2GoFunktion.Alle_Nachrichten)
                    {
                        var tapGestureOpen = new TapGestureRecognizer();
                        tapGestureOpen.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");

                        tapGestureOpen.Tapped += (s, ev) =>
                        {
                            // In the Alle_Nachrichten mode a tap ignores the item and switches to
                            // the menu view, without marking or removing anything.
                            OnSwitchContent(s, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.MenuView });
                        };
                        dataGrid.GestureRecognizers.Add(tapGestureOpen);
                        imageGrid.GestureRecognizers.Add(tapGestureOpen);
                    }
                    else
                    {
                        var tapGestureOpen = new TapGestureRecognizer();
                        tapGestureOpen.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Item");

                        tapGestureOpen.Tapped += (s, ev) =>
                        {
                            // UpdateList runs first with gelesen true, queueing the removal from
                            // the carousel and reporting the item; DoSwitchContent then navigates
                            // using the same tapped item.
                            UpdateList(ev, true);
                            DoSwitchContent(s, ev);
                        };
                        dataGrid.GestureRecognizers.Add(tapGestureOpen);
                        imageGrid.GestureRecognizers.Add(tapGestureOpen);
                    }

                    contentGrid.Children.Add(dataGrid, 0, 0);

                    TextLabel lblSubTitleDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelNotificationSubTitle, null, false);
                    lblSubTitleDate.Lines = 1;
                    lblSubTitleDate.VerticalOptions = LayoutOptions.End;
                    lblSubTitleDate.HorizontalOptions = LayoutOptions.End;
                    lblSubTitleDate.VerticalTextAlignment = TextAlignment.End;
                    lblSubTitleDate.HorizontalTextAlignment = TextAlignment.End;
                    // Shows the "position/total" text written by SetUngelesenCount, e.g. "2/5";
                    // its visibility follows CountForSliderVisible.
                    lblSubTitleDate.SetBinding(TextLabel.TextProperty, "CountForSlider");
                    lblSubTitleDate.SetBinding(IsVisibleProperty, "CountForSliderVisible");

                    contentGrid.Children.Add(lblSubTitleDate, 0, 1);

                    itemGrid.Children.Add(contentGrid, 0, 2);
                    // This is the counterpart to hiding the carousel on iOS: only off iOS do the
                    // single item grids become accessible elements.
                    if (Device.RuntimePlatform != Device.iOS)
                    {
                        AutomationProperties.SetIsInAccessibleTree(itemGrid, true);
                    }

                    return itemGrid;
                });

                // The carousel gets a blank notificationItem as its own binding context, while
                // each item view binds to its entry in ItemsSource.
                carousel.BindingContext = new notificationItem();
                carousel.ItemTemplate = itemTemplate;

                // The counters must be written before ItemsSource is set so the first rendered
                // items already show their position.
                SetUngelesenCount();

                carousel.ItemsSource = Tools.notifications.Any(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0) ? Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0) : Tools.notifications.Where(w => w.ShowInSlider && w.onrAsInt == int.MinValue);

                addContainer(ContainerType.FullWidth, tempStack);

                StackLayout sl = new StackLayout() { Spacing = 0 };

                lvArchiv = new TorreviaListView(false);

                // After navigating, the selection is cleared so the row does not stay selected and
                // the same row can be tapped again.
                lvArchiv.ItemTapped += (s, e) => {
                    DoSwitchContent(s, e);
                    lvArchiv.SelectedItem = null;
                };

                lvArchiv.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);

                // The selector gets two variants of the archive cell that differ only in the
                // ColorBackgroundEven and ColorBackgroundOdd background binding.
                var archivDT = new AlternateColorDataTemplateSelector();
                archivDT.EvenTemplate = getArchivItemTemplate(true);
                archivDT.OddTemplate = getArchivItemTemplate(false);
                lvArchiv.ItemTemplate = archivDT;            
                // When no archive item exists, an empty collection is used, so archivItems holds
                // zero or more items and the count below is never taken on a missing list.
                var archivItems = new ObservableCollection<notificationItem>(Tools.notifications.Any(w => !w.ShowInSlider && !(w.DataRecordId>0)) ? Tools.notifications.Where(w => !w.ShowInSlider && !(w.DataRecordId > 0)) : new ObservableCollection<notificationItem>());
                lvArchiv.ItemsSource = new ObservableCollection<itemBase>(archivItems);


                StackLayout slList = new StackLayout() { Spacing = 0 };
                lblArchiv = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderBlock, null);
                lblArchiv.Text = AppResourceTexts.nachrichtendienstPushnachrichten;
                lblArchiv.AltText = lblArchiv.Text + " " + AppResourceTexts.lblUeberschrift;

                // The heading gets an unread suffix only if at least one archive item has
                // UnGelesen set, e.g. three such items add " (3 " plus the lblungelesen text plus
                // ")".
                if (archivItems != null)
                {
                    if (archivItems.Any(w => w.UnGelesen))
                    {
                        archivUngelesen = archivItems.Where(w => w.UnGelesen).Count();

                        lblArchiv.Text += " (" + archivUngelesen.ToString() + " " + AppResourceTexts.lblungelesen + ")";
                    }
                }

                slList.Padding = new Thickness(0, 5, 0, 5);

                slList.Children.Add(lblArchiv);
                sl.Children.Add(slList);

                sl.Children.Add(lvArchiv);
                // The list is sized to show every row without its own scrolling: rows times the
                // ListItem height plus 10, e.g. 4 rows of 60 give 250.
                lvArchiv.HeightRequest = ((int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) * archivItems.Count) + 10;
                lvArchiv.BackgroundColor = Color.Transparent;

                if (archivItems == null || archivItems.Count() == 0)
                {
                    TextLabel emptyLbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                    emptyLbl.VerticalOptions = LayoutOptions.Center;
                    emptyLbl.LineBreakMode = LineBreakMode.TailTruncation;
                    emptyLbl.HorizontalTextAlignment = TextAlignment.Center;
                    emptyLbl.Text = AppResourceTexts.lblNoReminders;
                    sl.Children.Add(emptyLbl);
                }

                // The archive container is added only when items exist; otherwise slMain is
                // centered vertically.
                if (archivItems != null && archivItems.Count() > 0)
                {
                    addContainer(ContainerType.ListOnDetail, sl, true);
                }
                else
                {
                    slMain.VerticalOptions = LayoutOptions.CenterAndExpand;
                }

                // Shows the home bar button once the screen is fully built.
                OnBarButtons(MainPage.BarButtons.ButtonHome, true);
            });
        }

        /// <summary>
        /// Writes each slider item's CountForSlider as its 1-based position over the slider total,
        /// in collection order; e.g. three slider items get "1/3", "2/3" and "3/3". Fallback items
        /// are not touched, and nothing changes when no slider item exists.
        /// </summary>
        private void SetUngelesenCount()
        {
            if (Tools.notifications.Any(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0))
            {
                int curCount = 1;
                int maxCount = Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0).Count();

                foreach (notificationItem item in Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0))
                {
                    item.CountForSlider = curCount.ToString() + "/" + maxCount.ToString();
                    curCount++;
                }
            }
        }

        /// <summary>
        /// Builds the archive row cell as a two-by-two grid: title and SubTitleArchiv on the left,
        /// a dot icon and SubTitleTimeArchiv on the right; the even flag picks only the background
        /// color.
        /// </summary>
        protected DataTemplate getArchivItemTemplate(bool even)
        {
            return new DataTemplate(() =>
            {
                Grid itemGrid = new Grid();
                itemGrid.ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition() { Width = GridLength.Star },
                    new ColumnDefinition() { Width = GridLength.Auto }
                };
                itemGrid.RowDefinitions = new RowDefinitionCollection() {
                    new RowDefinition(),
                    new RowDefinition()
                };
                itemGrid.SetBinding(Grid.BackgroundColorProperty, (BindingBase)ThemeColor.Instance.GetBinding<ThemeColor>(even?"ColorBackgroundEven":"ColorBackgroundOdd"));
                itemGrid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);

                TextLabel label = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                label.VerticalOptions = LayoutOptions.End;
                label.LineBreakMode = LineBreakMode.TailTruncation;
                label.SetBinding(TextLabel.TextProperty, "Title");
                // Text and icon colors all follow Gelesen through BoolToColorConverter, so a row's
                // colors are tied to that property rather than set per row.
                label.SetBinding(TextLabel.TextColorProperty, new Binding("Gelesen", BindingMode.OneWay, new BoolToColorConverter()));
                itemGrid.Children.Add(label, 0, 0);
                TextLabel labelSub = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem, null, false);
                labelSub.VerticalOptions = LayoutOptions.Start;
                labelSub.SetBinding(TextLabel.TextProperty, "SubTitleArchiv");
                labelSub.SetBinding(TextLabel.IsVisibleProperty, "SubTitleArchivVisible");
                labelSub.SetBinding(TextLabel.TextColorProperty, new Binding("Gelesen", BindingMode.OneWay, new BoolToColorConverter()));
                itemGrid.Children.Add(labelSub, 0, 1);

                TextLabel lblNotify = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem, null, false);
                lblNotify.VerticalOptions = LayoutOptions.End;
                lblNotify.CustomFont = TextLabel.FontStyle.FontAwesomeSolid;
                lblNotify.Text = FontAwesome.FACircle;
                lblNotify.HorizontalTextAlignment = TextAlignment.End;
                // The dot is shown only while UnGelesen is true.
                lblNotify.SetBinding(IsVisibleProperty, "UnGelesen");
                lblNotify.SetBinding(TextLabel.TextColorProperty, new Binding("Gelesen", BindingMode.OneWay, new BoolToColorConverter()));
                itemGrid.Children.Add(lblNotify, 1, 0);

                TextLabel labelSubDate = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem, null, false);
                labelSubDate.VerticalOptions = LayoutOptions.Start;
                labelSubDate.HorizontalTextAlignment = TextAlignment.End;
                labelSubDate.SetBinding(TextLabel.TextProperty, "SubTitleTimeArchiv");
                labelSubDate.SetBinding(TextLabel.IsVisibleProperty, "SubTitleArchivVisible");
                labelSubDate.SetBinding(TextLabel.TextColorProperty, new Binding("Gelesen", BindingMode.OneWay, new BoolToColorConverter()));
                itemGrid.Children.Add(labelSubDate, 1, 1);

                // The ListView expects a cell from its template, so the grid is wrapped in a
                // ViewCell.
                return new ViewCell
                {
                    View = itemGrid
                };
            });
        }

        /// <summary>
        /// Maps a bool to a theme color for one-way bindings: true gives ColorDetailText, false
        /// gives ColorAction, and any non-bool value gives null.
        /// </summary>
        private class BoolToColorConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if (value is bool)
                    return ((bool)value) ? ThemeColor.Instance.ColorDetailText : ThemeColor.Instance.ColorAction;

                return null;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // Bindings using this converter are OneWay, so conversion back is never needed and
                // returns null.
                return null;
            }
        }

        /// <summary>
        /// Handles both carousel taps (TappedEventArgs, carrying the bound Item) and archive taps
        /// (ItemTappedEventArgs, carrying the row item); any other event args are ignored.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs || e is ItemTappedEventArgs)
            {
                notificationItem selectedItem = e is TappedEventArgs ? (notificationItem)((TappedEventArgs)e).Parameter : (notificationItem)((ItemTappedEventArgs)e).Item;
                // Items with a DataRecordId navigate through the tile list stored for their Gnr
                // and need a tile with a matching KachelGid, or nothing opens; other items open
                // their own KachelFunktion directly unless it is undefined.
                if (selectedItem.DataRecordId > 0)
                {
                    List<menuItem> nutzeKacheln = SqlDatabase.gemeindeKachelGetList(selectedItem.Gnr);

                    if (nutzeKacheln != null && nutzeKacheln.Any(a => a.KachelGid == selectedItem.Kachelgid))
                    {
                        // The matching tile, not the notification, becomes the source data, so the
                        // target view receives the same data as when the tile is opened normally.
                        OnSwitchContent(sender, new LoadContentEventArgs() { Target = SwitchTarget.GenericView, TargetFunktion = (Gem2GoFunktion)selectedItem.KachelFunktion, SourceItemData = nutzeKacheln.FirstOrDefault(a => a.KachelGid == selectedItem.Kachelgid) });
                    }
                }
                else if ((Gem2GoFunktion)selectedItem.KachelFunktion != Gem2GoFunktion.undefined)
                {
                    OnSwitchContent(sender, new LoadContentEventArgs() { Target = SwitchTarget.GenericView, TargetFunktion = (Gem2GoFunktion)selectedItem.KachelFunktion, SourceItemData = selectedItem });
                }

                // Marking as Gelesen happens here only for archive taps; carousel taps already
                // reported the item through UpdateList before this runs.
                if (e is ItemTappedEventArgs && lvArchiv != null)
                {
                    if (!selectedItem.Gelesen)
                    {
                        // The first id argument is onrAsInt only when it is positive and
                        // Funktiontypid is not 7174, the second whenever onrAsInt is positive;
                        // int.MinValue is passed for every missing id.
                        con.setPushGelesen(selectedItem.MsgId, selectedItem.onrAsInt>0 && selectedItem.Funktiontypid!=7174?selectedItem.onrAsInt: int.MinValue, selectedItem.onrAsInt > 0 ? selectedItem.onrAsInt : int.MinValue, int.MinValue);
                        selectedItem.Gelesen = true;
                        if (lblArchiv != null)
                        {
                            // The heading is rebuilt from its base text, e.g. a count going from 2
                            // to 1 shows " (1 ...)", and from 1 to 0 shows no suffix.
                            archivUngelesen--;

                            lblArchiv.Text = AppResourceTexts.nachrichtendienstPushnachrichten;

                            if (archivUngelesen > 0)
                            {
                                lblArchiv.Text += " (" + archivUngelesen.ToString() + " " + AppResourceTexts.lblungelesen + ")";
                            }

                            // The badge is cleared after each archive item is marked.
                            Gem2GoBotBarController.SetBadge(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a tapped carousel item and records the result. The view update is queued on the
        /// main thread, while the database and server calls below run right away without waiting
        /// for it. gelesen picks between setPushGelesen (open tap) and setPushGeloescht (close
        /// tap).
        /// </summary>
        private void UpdateList(EventArgs e, bool gelesen)
        {
            notificationItem selectedItem;
            try
            {
                if (e is TappedEventArgs)
                {
                    selectedItem = (notificationItem)((TappedEventArgs)e).Parameter;
                    // Fallback items, with onrAsInt == int.MinValue and no DataRecordId, are
                    // neither removed nor reported.
                    if (selectedItem.onrAsInt == int.MinValue && selectedItem.DataRecordId <= 0)
                    {
                        return;
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            if (Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0).Count() > 0)
                            {
                                // The index is taken among slider items before removal, so it is
                                // the item's carousel position; an item not found there gives -1.
                                int newPos = Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0).ToList().IndexOf(selectedItem);
                                Tools.notifications.Remove(selectedItem);

                                // The carousel steps back one place after removal, e.g. removing
                                // position 2 shows position 1; positions 0 and -1 end at 0.
                                if (newPos > 0)
                                {
                                    newPos--;
                                }

                                // If slider items remain, they are renumbered and bound again;
                                // otherwise the carousel falls back to the fallback items and
                                // starts at 0.
                                if (Tools.notifications.Any(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0))
                                {
                                    SetUngelesenCount();
                                    carousel.ItemsSource = Tools.notifications.Where(w => (w.ShowInSlider && w.onrAsInt != int.MinValue) || w.DataRecordId > 0);
                                    try
                                    {
                                        // If setting the position throws, the carousel falls back
                                        // to position 0.
                                        carousel.Position = (newPos > 0 ? newPos : 0);
                                    }
                                    catch (Exception) { carousel.Position = 0; }
                                }
                                else
                                {
                                    carousel.ItemsSource = Tools.notifications.Where(w => w.ShowInSlider && w.onrAsInt == int.MinValue);
                                    carousel.Position = 0;
                                }

                            }
                            else
                            {
                                carousel.ItemsSource = Tools.notifications.Where(w => w.ShowInSlider && w.onrAsInt == int.MinValue);
                                carousel.Position = 0;
                            }
                        }
                        catch (Exception)
                        {
                        }
                        // The badge is cleared after the carousel update even if that update
                        // threw, since the inner catch swallows the error.
                        Gem2GoBotBarController.SetBadge(false);
                    });

                    // Items with a DataRecordId are not reported to the server; instead the
                    // matching tile from gemeindeKachelGetListNew for their Gnr is deleted from
                    // the local database.
                    if (selectedItem.DataRecordId > 0)
                    {
                        List<newMenuItem> nutzeKacheln = SqlDatabase.gemeindeKachelGetListNew(selectedItem.Gnr);

                        if (nutzeKacheln != null && nutzeKacheln.Any(a => a.DataRecordId == selectedItem.DataRecordId))
                        {
                            var kachel = nutzeKacheln.FirstOrDefault(a => a.DataRecordId == selectedItem.DataRecordId);
                            if (kachel != null)
                            {
                                SqlDatabase.gemeindeKachelDelNew(kachel);
                            }
                        }
                    }
                    else if (selectedItem.MsgId == Guid.Empty && selectedItem.onrAsInt == 0 && !string.IsNullOrEmpty(selectedItem.ExternalLink))
                    {
                        // An item with an empty MsgId, onrAsInt 0 and an ExternalLink stores
                        // IfVersion as the noappUpdate setting; if IfVersion does not parse,
                        // TryParse leaves ifVer at 0 and that value is stored.
                        int ifVer ;
                        int.TryParse(IfVersion,out ifVer);
                        SqlDatabase.setSetting<int>(0, userSetting.SettingType.noappUpdate, ifVer);
                    }
                    else if (gelesen)
                    {
                        // For an open tap, onrAsInt is passed only when positive; int.MinValue
                        // fills every other id.
                        con.setPushGelesen(selectedItem.MsgId, selectedItem.onrAsInt>0?selectedItem.onrAsInt: int.MinValue, int.MinValue, int.MinValue);
                    }
                    else
                    {
                        // For a close tap, the item is reported with setPushGeloescht, using the
                        // same positive-or-int.MinValue rule for onrAsInt.
                        con.setPushGeloescht(selectedItem.MsgId, selectedItem.onrAsInt > 0 ? selectedItem.onrAsInt : int.MinValue);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure before or during the queueing, such as a cast of a parameter that is
                // not a notificationItem, is only logged, so the tap has no further effect.
                Logger.Log("Tapped failed: " + ex.Message);
            }
        }
    }
}
