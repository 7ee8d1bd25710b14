/*
 * Builds the content column of a detail page on top of ViewContainer. LoadDetailData clears old
 * content on a reload, runs the type-specific loading on a background task and then, on the main
 * thread, decides success, adds a share action, counts active filters for the badge and raises
 * OnContentLoaded. While loading, subclasses append blocks to stackView through addContainer,
 * which sets padding per ContainerType. LoadStartElements adds a title, a header image or photo
 * carousel, and a subtitle, in that order. Background colours alternate on the parity of
 * containerBlocks.Count, so the order in which blocks are added changes the colouring.
 */
using System;
using System.Collections.Generic;
using Gem2Go.Contracts.Utils;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using ZXing.Mobile;
using Xamarin.Forms;
using Syncfusion.XForms.Border;
using Xamarin.Essentials;
using System.Net.Http;
using Gem2Go.Contracts.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FFImageLoading;
using FFImageLoading.Work;
using FFImageLoading.Transformations;
using System.IO;
using FFImageLoading.Forms;
using System.IO.IsolatedStorage;
using XF.Material.Forms.UI.Dialogs;
using Syncfusion.SfPicker.XForms;
using System.Security.Cryptography;
using Syncfusion.XForms.Shimmer;

namespace Gem2Go.views
{
    #region MasterDetailView
    /// <summary>
    /// DETAIL VIEW ABSTRAKTE KLASSE
    /// Über diese Klasse werden alle weiteren Detail Elemente (die Rechte Spalte) abgeleitet, die Klasse erbt von der ViewContainer Klasse
    /// ViewContainer regelt das Layout für die Detailansicht. Zu lesen und zu verändern im ViewContainer
    /// Die MasterDetailView nimmt den Actionbar am Kopf als auch die escape Buttons auf (im Kiosk-Modus) und stellt ein Stacklayout zur Verfügung,
    /// damit man mehrere Elemente untereinander einfügen kann.
    /// Schalter für das Ein/Ausschalten der Actionbar, der suchen-Button im Header, Navigation in der Actionbar, escape-Buttons als auch begrenzungs Linien
    /// für die Kisok-Mode liegen alle in der ViewContainer Klasse.
    /// </summary>
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// Appends a chevron in a new Auto-width column at the right of a list row; call it after
        /// the row's other columns exist, because the arrow goes into whatever column is last at
        /// call time.
        /// </summary>
        protected void AddArrowToList(Grid itemRow)
        {
            // The new column becomes the last one, so ColumnDefinitions.Count - 1 below points to
            // it.
            itemRow.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });

            FontAwesomeIconTextLabel arrowLabel = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge, null);
            arrowLabel.Text = FontAwesome.FAChevronRight;
            // Bound to the theme rather than set once, so the arrow colour follows theme changes.
            arrowLabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
            arrowLabel.VerticalOptions = LayoutOptions.Center;
            arrowLabel.HorizontalOptions = LayoutOptions.Center;
            arrowLabel.Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 0, 0, 0);
            // The arrow is decoration; hiding it keeps screen readers from announcing a chevron
            // glyph for every row.
            AutomationProperties.SetIsInAccessibleTree(arrowLabel, false);

            // Placed in row 0 only; the arrow does not span rows if the row grid has more than
            // one.
            itemRow.Children.Add(arrowLabel, itemRow.ColumnDefinitions.Count - 1, 0);
        }

        /// <summary>
        /// Adds the standard page head through addContainer in a fixed order: title block, then
        /// header image or carousel, then subtitle. Each part is skipped when its input is empty.
        /// For example, a null headerTitle with a headerImage adds only the image and the optional
        /// subtitle.
        /// </summary>
        public void LoadStartElements(string headerImage, string headerTitle, string headerSubTitle = null, bool coloredBackground = false, bool headerSubTitleLineWrap = false, bool ShowHeader = true, bool addTitle = false, List<fotogalerieItem> fotos = null)
        {
            // The tracking title is recorded even when ShowHeader is false, so a hidden header
            // still names the page; _pageTitle is only overwritten when addTitle is set.
            if (!string.IsNullOrEmpty(headerTitle)) 
            { 
                _trackingTitle = headerTitle; 
                if (addTitle)
                {
                    _pageTitle = headerTitle;
                }
            }

            StackLayout headerLabelStack = new StackLayout() { Spacing = 3 * LayoutSettings.reduzeFaktor, VerticalOptions = LayoutOptions.Center };
            headerLabelStack.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
            // The top padding uses the full DetailSpacingTop value, while addContainer below is
            // told to add only bottom spacing.
            headerLabelStack.Padding = new Thickness(0, (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), 0, 0);

            // The non-short-circuit & evaluates both operands; the label is added only when the
            // title is non-empty and ShowHeader is true.
            if (!string.IsNullOrEmpty(headerTitle) & ShowHeader)
            {
                TextLabel headerLabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitleBonus);
                headerLabel.Text = headerTitle;
                // Screen readers get the title followed by the heading word, so the label is
                // announced as a heading.
                headerLabel.AltText = headerLabel.Text + " " + AppResourceTexts.lblUeberschrift;

                headerLabelStack.Children.Add(headerLabel);
            }

            // The stack is only added when the title label went in, so an empty header never takes
            // vertical space.
            if (headerLabelStack.Children.Count > 0)
            {
                addContainer(ContainerType.Content, headerLabelStack, useBotSpacing: true, autoColor: false);
            }

            // The image goes between title and subtitle; moving this call changes the visual order
            // and the containerBlocks parity used for the image background.
            AddHeaderBild(headerImage, headerTitle, fotos);


            if (!string.IsNullOrEmpty(headerSubTitle))
            {
                StackLayout headerSubLabelStack = new StackLayout() { Spacing = 3 * LayoutSettings.reduzeFaktor, VerticalOptions = LayoutOptions.Center };

                TextLabel subTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderSubTitleBonus);
                subTitle.Text = headerSubTitle;
                // Without the flag the subtitle keeps the label layout's default line break mode.
                if (headerSubTitleLineWrap) { subTitle.LineBreakMode = LineBreakMode.WordWrap; }

                headerSubLabelStack.Children.Add(subTitle);

                addContainer(ContainerType.Content, headerSubLabelStack, useBotSpacing: true, autoColor: false);
            }
        }

        /// <summary>
        /// Shows either a swipeable carousel (when more than one photo is passed) or a single
        /// header image. With exactly one photo in fotos and an empty headerImage, nothing is
        /// added.
        /// </summary>
        private void AddHeaderBild(string headerImage, string headerTitle, List<fotogalerieItem> fotos = null)
        {
            // The carousel branch returns early, so headerImage is ignored whenever there are two
            // or more photos.
            if (fotos != null && fotos.Any() && fotos.Count > 1)
            {
                // This converter carries the target size for every carousel cell and also fixes
                // the carousel row height below.
                ImageSourceValueConverter local_fvl = new ImageSourceValueConverter() { PreferedWidth = (int)LayoutSettings.appContainerWidth, PreferedHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailImage), UseCentering = false};

                CarouselView foto_cv = new CarouselView();
                // Peeking 80% of the left content spacing lets the neighbouring photos show at
                // both edges.
                foto_cv.PeekAreaInsets = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)*0.8;
                foto_cv.Position = 0;
                foto_cv.VerticalOptions = LayoutOptions.FillAndExpand;
                foto_cv.HorizontalOptions = LayoutOptions.FillAndExpand;
                // Mandatory centre snapping makes each swipe settle on exactly one photo.
                foto_cv.ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal) { ItemSpacing = 0, SnapPointsAlignment = SnapPointsAlignment.Center, SnapPointsType = SnapPointsType.Mandatory }; ;
                if(Device.RuntimePlatform == Device.iOS)
                {
                    // On iOS the carousel itself is hidden from accessibility.
                    AutomationProperties.SetIsInAccessibleTree(foto_cv, false);
                }
                
                foto_cv.ItemTemplate = getFotoHeaderSliderTemplate(local_fvl, fotos, headerTitle);
                // The carousel's own binding context is a fresh highlightItem, while each cell
                // binds to its entry in fotos through ItemsSource.
                foto_cv.BindingContext = new highlightItem();
                foto_cv.ItemsSource = fotos;

                Grid grid = new Grid() { ColumnSpacing = 0 };
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                // A fixed row height is needed because the carousel's FillAndExpand has no height
                // of its own to fill.
                grid.RowDefinitions.Add(new RowDefinition() { Height = local_fvl.PreferedHeight });
                grid.Padding = new Thickness(0, 0, 0, 0);
                grid.Children.Add(foto_cv, 0, 0);

                // FullWidth padding has no side insets, and false turns off top spacing so the
                // carousel sits directly under the title.
                addContainer(ContainerType.FullWidth, grid, false, autoColor: false);
                
                return;
            }
            if (!string.IsNullOrEmpty(headerImage))
            {
                // Single image path: the height comes from the layout settings, the width from the
                // platform below.
                CachedImageFF imgStart = new CachedImageFF() { HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailImage) };
                if (Device.RuntimePlatform == Device.iOS)
                {

                    // On iOS the image is inset by the left and right content spacing; on other
                    // platforms it uses the full container width, and the Content container
                    // padding applies in both cases.
                    imgStart.WidthRequest = LayoutSettings.appContainerWidth - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);
                }
                else
                {
                    imgStart.WidthRequest = LayoutSettings.appContainerWidth;
                }

                // A shimmer placeholder of the same size sits behind the image until it has
                // loaded.
                SfShimmer shimmer = new SfShimmer();
                BoxView shimmerBox = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                // The shimmer colour is based on the parity of containerBlocks.Count, the same
                // rule used for block backgrounds, so the placeholder blends in. For example, 2
                // blocks gives the even colour and 3 blocks gives the odd one.
                shimmerBox.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                Grid shimmerGrid = new Grid()
                {
                    ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Star } },
                    RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Star } }
                };
                shimmerGrid.Children.Add(shimmerBox, 0, 0);
                shimmer.CustomView = shimmerGrid;
                shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

                shimmer.WidthRequest = imgStart.WidthRequest;
                shimmer.HeightRequest = imgStart.HeightRequest;


                // AfterLoading may be raised off the UI thread, so hiding the shimmer is posted to
                // the main thread.
                imgStart.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;

                    });
                };

                // The URL is requested at the exact pixel size computed above, cast to int.
                imgStart.UrlSource = fvl.getResizedImageUrl(headerImage, (int)imgStart.WidthRequest, (int)imgStart.HeightRequest, true, true);
                imgStart.Aspect = Aspect.AspectFill;

                string AltText = null;
                string ImageAltText = null;

                if (!String.IsNullOrEmpty(headerTitle))
                {
                    // Non-iOS platforms prefix the alt text with the "picture for" resource text.
                    // ImageAltText also appends the "click to open" hint for the tappable frame;
                    // AltText is the plain description passed to the fullscreen view.
                    ImageAltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + headerTitle + ". " + AppResourceTexts.sprclicktoopen;
                    AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + headerTitle;

                }

                AbsoluteLayout alImage = new AbsoluteLayout();
                alImage.Children.Add(shimmer);

                StackLayout slImageStart = new StackLayout();
                slImageStart.Children.Add(imgStart);

                AbsoluteLayout.SetLayoutFlags(slImageStart, AbsoluteLayoutFlags.All);
                // Proportional bounds (0,0,1,1) with All flags make the image stack cover the
                // whole layout.
                AbsoluteLayout.SetLayoutBounds(slImageStart, new Rectangle(0, 0, 1, 1));
                alImage.Children.Add(slImageStart);

                TextLabel lblFotoCopyRight = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFotoOverlay, null, false);
                lblFotoCopyRight.VerticalOptions = LayoutOptions.FillAndExpand;
                lblFotoCopyRight.HorizontalOptions = LayoutOptions.EndAndExpand;
                lblFotoCopyRight.IsVisible = false;
                lblFotoCopyRight.BackgroundColor = Color.Black;

                TorreviaPancake copyFrame = new TorreviaPancake() { Border = new TorreviaBorder() { Color = Color.Transparent, Thickness = 0 }, CornerRadius = new CornerRadius(0, 0, 0, 10 * LayoutSettings.reduzeFaktor), Padding = new Thickness(0), Content = lblFotoCopyRight, HasShadow = false, IsClippedToBounds = true };
                // X and Y proportional at 1 with auto size (-1) pins the frame to the bottom-right
                // corner at its natural size.
                AbsoluteLayout.SetLayoutBounds(copyFrame, new Xamarin.Forms.Rectangle(1, 1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(copyFrame, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
                AutomationProperties.SetIsInAccessibleTree(copyFrame, false);

                StackLayout copyStack = new StackLayout() { VerticalOptions = LayoutOptions.End, Opacity = 0.5 };
                copyStack.Children.Add(copyFrame);

                AbsoluteLayout.SetLayoutBounds(copyStack, new Rectangle(1, 1, 1, 1));
                AbsoluteLayout.SetLayoutFlags(copyStack, AbsoluteLayoutFlags.All);
                AutomationProperties.SetIsInAccessibleTree(copyStack, false);

                alImage.Children.Add(copyStack);

                // The image is hidden from accessibility because the surrounding frame carries the
                // accessible name instead.
                AutomationProperties.SetIsInAccessibleTree(imgStart, false);


                // IsClippedToBounds with a corner radius rounds the image, shimmer and overlay
                // together.
                TorreviaPancake frameImage = new TorreviaPancake() { Border = new TorreviaBorder() { Color = Color.Transparent, Thickness = 0 }, CornerRadius = 10 * LayoutSettings.reduzeFaktor, Padding = new Thickness(0), Content = alImage, HasShadow = false, IsClippedToBounds = true};
                AutomationProperties.SetName(frameImage, ImageAltText);
                AutomationProperties.SetIsInAccessibleTree(frameImage, true);

                StackLayout slImage = new StackLayout() { Spacing = 0 };
                slImage.Children.Add(frameImage);
                              

                // false turns off top spacing; bottom spacing and the Content side insets still
                // apply.
                addContainer(ContainerType.Content, slImage, false, autoColor: false);

                //Titel des Anbieters holen
                if (headerImage.ToLower().Contains("getimage"))
                {
                    // Photo info is fetched only for image URLs that contain "getimage",
                    // case-insensitively. The request runs on a background task, and all label and
                    // accessibility updates are posted back to the main thread.
                    Task.Factory.StartNew(async () =>
                    {
                        // The full image URL is escaped and sent as the fotourl parameter of the
                        // "fotoinfo" request.
                        List<jsonFotoInfo> fotoInfoRes = await connection.getDataList<jsonFotoInfo>("fotoinfo", new KeyValuePair<string, string>("fotourl", Uri.EscapeDataString(headerImage)));
                        List<jsonFotoInfo> fotoInfo = fotoInfoRes;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Only the first returned entry is used; a null or empty result leaves
                            // the placeholder alt texts in place.
                            if (fotoInfo != null && fotoInfo.Any())
                            {
                                if (lblFotoCopyRight != null && !string.IsNullOrEmpty(fotoInfo[0].copyright))
                                {
                                    lblFotoCopyRight.Text = " © ";
                                    lblFotoCopyRight.IsVisible = true;
                                }

                                if (!string.IsNullOrEmpty(fotoInfo[0].altbez))
                                {
                                    // The closure updates the captured AltText and ImageAltText
                                    // locals, so a tap made after this point passes the provider's
                                    // description to the fullscreen view.
                                    ImageAltText = fotoInfo[0].altbez + ". " + AppResourceTexts.sprclicktoopen;
                                    AutomationProperties.SetName(frameImage, ImageAltText);
                                    AltText = fotoInfo[0].altbez;
                                }
                            }

                            alImage.ForceLayout();
                        });
                    });
                }

                // Bild ist tappable für fullscreen
                TapGestureRecognizer gestureRecognizerImage = new TapGestureRecognizer();

                // The tap handler is attached to the image, not the frame, and reads the alt text
                // at tap time.
                gestureRecognizerImage.Tapped += (sender, e) =>
                {
                    if (imgStart != null)
                    {
                        // Prefers the plain AltText and falls back to ImageAltText, which is also
                        // null when no title and no photo info were available.
                        fotogalerieItem fotogalerieFoto = new fotogalerieItem { Foto = headerImage, AltBez = !string.IsNullOrEmpty(AltText) ? AltText : ImageAltText };
                        OnSwitchContent(sender, new LoadContentEventArgs()
                        {
                            Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView,
                            SourceItemData = fotogalerieFoto
                        });
                    }
                };
                imgStart.GestureRecognizers.Add(gestureRecognizerImage);
            }

        }

        /// <summary>
        /// Builds the carousel cell template. Each cell layers a blurred copy of the photo under
        /// the sharp photo, overlays a ranking caption, and opens the fullscreen view on tap. isvc
        /// supplies the pixel sizes baked into the URL bindings.
        /// </summary>
        protected DataTemplate getFotoHeaderSliderTemplate(ImageSourceValueConverter isvc, List<fotogalerieItem> fotos, string headerTitle)
        {
            // The factory runs once per cell the carousel creates, so each cell gets its own
            // images, labels and gesture.
            return new DataTemplate(() => {
                Grid content = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0), IsClippedToBounds = true, BackgroundColor = Colors.TransparentWhite };

                content.WidthRequest = isvc.PreferedWidth;

                CachedImageFF imgStart = new CachedImageFF()
                {
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LoadingPriority = LoadingPriority.Normal,
                    CancelIfNotVisible = true
                };
                imgStart.ErrorPlaceholder = "";
                imgStart.LoadingPlaceholder = "";

                // The cache duration follows the theme's ImageCacheDays value.
                imgStart.SetBinding(CachedImageFF.CacheDurationProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ImageCacheDays"));

                // The background copy loads at the lowest priority so the visible photo is fetched
                // first.
                CachedImageFF imgStart_under = new CachedImageFF()
                {
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LoadingPriority = LoadingPriority.Lowest
                };
                imgStart_under.ErrorPlaceholder = "";
                imgStart_under.LoadingPlaceholder = "";
                // The blur and colour transformation apply only to the background copy. With
                // AspectFill, it fills any area the sharp photo leaves uncovered.
                imgStart_under.Transformations = new List<ITransformation>() { new BlurredTransformation(20), new ColorSpaceTransformation(new float[][] { new float[] { 1, 0, 0, 0, 0 }, new float[] { 0, 1, 0, 0, 0 }, new float[] { 0, 0, 1, 0, 0 }, new float[] { 0, 0, 0, 1, 0 }, new float[] { 0, 0.8f, 0, 0, 0 } }) };

                content.Children.Add(imgStart_under);
                // Adding the blurred image first keeps it underneath the sharp one in the grid's
                // single cell.
                content.Children.Add(imgStart);

                TextLabel lblPlazierung = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.HeaderImageListPlazierung);
                // The ranking badge is square, one tenth of the cell width on each side.
                lblPlazierung.WidthRequest = isvc.PreferedWidth / 10;
                lblPlazierung.HeightRequest = isvc.PreferedWidth / 10;

                TextLabel lblTitel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHeaderImageFoto);

                AbsoluteLayout.SetLayoutFlags(lblPlazierung, AbsoluteLayoutFlags.PositionProportional);
                AbsoluteLayout.SetLayoutBounds(lblPlazierung, new Rectangle(0, 0, lblPlazierung.WidthRequest, lblPlazierung.HeightRequest));
                AbsoluteLayout.SetLayoutFlags(lblTitel, AbsoluteLayoutFlags.PositionProportional);
                // The title is offset by 10 scaled units from the left and 50 scaled units high.
                // Its proportional Y of 1 puts it at the bottom.
                AbsoluteLayout.SetLayoutBounds(lblTitel, new Rectangle(10 * LayoutSettings.reduzeFaktor, 1, 1, 50 * LayoutSettings.reduzeFaktor));

                content.Children.Add(lblTitel);

                // The badge's visibility comes from Plazierung through a converter chain that
                // compares the value with 99.
                lblPlazierung.SetBinding(Label.IsVisibleProperty, "Plazierung", BindingMode.Default, new ReverseBoolConverter( new ValueBooleanConverter<int, int, int> { EqualsValue = 99 }));


                // Added after the title so the badge is drawn above it.
                content.Children.Add(lblPlazierung);
                AutomationProperties.SetIsInAccessibleTree(content, false);

                // The target width and height are put into the binding's StringFormat, and isvc is
                // the converter for the Foto path.
                imgStart.SetBinding(CachedImageFF.UrlSourceProperty,
  new Binding
  {
      Path = "Foto",
      StringFormat = "{0:" + isvc.PreferedWidth + ";" + isvc.PreferedHeight + "}",
      Converter = isvc
  }
 );
                //Platzierung Label
                lblTitel.SetBinding(Label.TextProperty, new Binding
                {
                    Path = "Plazierung",
                    StringFormat = "{0}",
                    Converter = new ValueConverter<int, string>()
                    {
                        Convert = (c) => 
                        {
                            // Ranks 1 to 5 get a caption and set the badge colour as a side effect
                            // of the conversion; any other value returns an empty caption and
                            // leaves the badge colour unchanged. For example, Plazierung 2 gives
                            // "Platz 2" on silver.
                            switch(c)
                            {
                                case 1:
                                    lblPlazierung.BackgroundColor = Colors.Gold;
                                    return "Platz 1";
                                case 2:
                                    lblPlazierung.BackgroundColor = Colors.Silver;
                                    return "Platz 2";
                                case 3:
                                    lblPlazierung.BackgroundColor = Colors.LightBrown;
                                    return "Platz 3";
                                case 4:
                                    lblPlazierung.BackgroundColor = Colors.Brown;
                                    return "Platz 4";
                                case 5:
                                    lblPlazierung.BackgroundColor = Colors.Brown;
                                    return "Platz 5";
                                default:
                                    return "";
                            }
                        }
                    }
                });

                // The background copy uses the height for both dimensions, with two extra true
                // flags in the format string.
                imgStart_under.SetBinding(CachedImageFF.UrlSourceProperty,
                  new Binding
                  {
                      Path = "Foto",
                                StringFormat = "{0:" + isvc.PreferedHeight + ";" + isvc.PreferedHeight + ";true;true}",
                      Converter = isvc
                  }
                 );

                // These four bindings copy each image's rendered Height and Width back into its
                // size requests through an identity converter.
                imgStart.SetBinding(CachedImageFF.HeightRequestProperty, new Binding
                {
                    Source = RelativeBindingSource.Self,
                    Path = "Height",
                    Converter = new ValueConverter<double, double>()
                    {
                        Convert = c => { return c; }
                    }
                });

                imgStart.SetBinding(CachedImageFF.WidthRequestProperty, new Binding
                {
                    Source = RelativeBindingSource.Self,
                    Path = "Width",
                    Converter = new ValueConverter<double, double>()
                    {
                        Convert = c => { return c; }
                    }
                });

                imgStart_under.SetBinding(CachedImageFF.HeightRequestProperty, new Binding
                {
                    Source = RelativeBindingSource.Self,
                    Path = "Height",
                    Converter = new ValueConverter<double, double>()
                    {
                        Convert = c => { return c; }
                    }
                });

                imgStart_under.SetBinding(CachedImageFF.WidthRequestProperty, new Binding
                {
                    Source = RelativeBindingSource.Self,
                    Path = "Width",
                    Converter = new ValueConverter<double, double>()
                    {
                        Convert = c => { return c; }
                    }
                });

                // Cell visibility is bound to "bezeichnung" on a new HostDictionary through a
                // converter that accepts null and empty strings.
                content.SetBinding(Grid.IsVisibleProperty, new Binding()
                {
                    Path = "bezeichnung",
                    Source = new HostDictionary(),
                    Mode = BindingMode.Default,
                    Converter = new SpecialNullCollectionConverter() { AcceptNull = true, AcceptEmptyString = true }
                });

                // Bild ist tappable für fullscreen
                TapGestureRecognizer gestureRecognizerImage = new TapGestureRecognizer();

                gestureRecognizerImage.Tapped += (sender, e) =>
                {
                    // The tapped view's BindingContext is the carousel item; non-fotogalerieItem
                    // contexts are ignored.
                    fotogalerieItem fotogalerieFoto = (sender as BindableObject)?.BindingContext as fotogalerieItem;
                    if (imgStart != null && fotogalerieFoto != null)
                    {
                        // A new item with only Foto and AltBez is passed, so the fullscreen view
                        // does not share the carousel's item object.
                        OnSwitchContent(sender, new LoadContentEventArgs()
                        {
                            Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView,
                            SourceItemData = new fotogalerieItem { Foto = fotogalerieFoto.Foto, AltBez = fotogalerieFoto.AltBez}
                        });
                    }
                };
                imgStart.GestureRecognizers.Add(gestureRecognizerImage);

                return content;
            });
        }

        /// <summary>
        /// Entry point for loading a detail page. It stores the connection, clears old content when
        /// reloading, then runs loadDetailData on a new task and finishes on the main thread.
        /// OnContentLoaded is raised exactly once per call, whether loading succeeds or fails.
        /// </summary>
        public void LoadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data, bool isRefresh = false)
        {
            this.connection = connection;
            Logger.Log("LoadDtailData(" + this.GetType().ToString() + ")");

            // Stored before the reset so it is set even when nothing is cleared.
            _loaderData = data;
            // | binds tighter than &&, so content is cleared only when data is non-null and either
            // PageReload or isRefresh is set. A first load normally keeps stackView as it is.
            if (_loaderData != null && _loaderData.PageReload | isRefresh)
            {
                if (actionItemsData != null)
                {
                    actionItemsData.Clear();
                }

                if (contactActionItemsData != null)
                {
                    contactActionItemsData.Clear();
                }

                if (containerBlocks != null)
                {
                    containerBlocks.Clear();
                }

                // The filter and action-image references are reset only when the action bar
                // actually had children.
                if (slActionBar != null && slActionBar.Children.Count > 0)
                {
                    slActionBar.Children.Clear();
                    hasFilter = false;
                    grid = null;
                    actionImage = null;
                }

                stackView.Children.Clear();
            }

            // Push switches are recreated on every call, reload or not.
            pushSwitchesList = new List<PushSwitch>();

            new Task(() =>
            {
                Logger.Log("LoadDtailData-Thread-Start (" + this.GetType().ToString() + ")");

                bool loaded = false;

                // Any exception from the type-specific loading is logged and leaves loaded false,
                // so failures reach OnContentLoaded instead of ending the task.
                try
                {
                    loadDetailData(connection, data);
                    loaded = true;
                }
                catch (Exception e)
                {
                    Logger.Log(e.ToString());
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    Logger.Log("LoadDtailData-OnContentLoaded (" + this.GetType().ToString() + ")");

                    // An empty page counts as a failed load, except for the listed view types and
                    // types whose name starts with "Talberex".
                    if (stackView.Children != null && stackView.Children.Count <= 0)
                    {
                        if (this.GetType() != typeof(wetterDetailView) && this.GetType() != typeof(veranstaltungDetailEventsView) && this.GetType() != typeof(PdfDetailView) && this.GetType() != typeof(nachrichtencenterView) 
                            && this.GetType() != typeof(strassenSearchView) && this.GetType() != typeof(vorDetailView) && this.GetType() != typeof(beaconDetailView) && this.GetType() != typeof(awardDetailView) 
                            && this.GetType() != typeof(pcardDetailView) && this.GetType() != typeof(quizDetailView) && this.GetType() != typeof(htmlDetailView) && this.GetType() != typeof(textDetailView) 
                            && this.GetType() != typeof(qrScanBonusView) && !this.GetType().Name.StartsWith("Talberex"))
                        {
                            loaded = false;
                        }
                    }
                    else
                    {
                        // The stackView background continues the alternation from the last block
                        // index. For example, 3 blocks gives index 2 and the even colour, 2 blocks
                        // gives index 1 and the odd colour, and 0 blocks gives the even colour.
                        stackView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>((containerBlocks.Count > 0 ? containerBlocks.Count - 1 : 0) % 2 == 0 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    }

                    // Sharing is offered only after a successful load, when CanShare allows it,
                    // for detail items with a positive DetailOnr or for PdfDetailView, and only
                    // when App.KioskGnr is 0.
                    if (loaded && CanShare())
                    {
                        if (data.DetailOnr > 0 || this.GetType() == typeof(PdfDetailView))
                        {
                            if (App.KioskGnr == 0)
                            {
                                addActionBarItem(ActionType.Share);
                                addActionsGrid(true);
                            }
                        }
                    }

                    // The filter badge counts active filters by walking exactly three levels: Grid
                    // children of slFilterContent, their Grid children, then FilterCombo controls
                    // inside those. Type checks use exact GetType matches, so subclasses are not
                    // counted.
                    if (slFilterContent != null && slFilterContent.Children != null && slFilterContent.Children.Any())
                    {
                        int badgeCount = 0;
                        foreach (View v in slFilterContent.Children)
                        {
                            if (v.GetType() == typeof(Grid) && ((Grid)v).Children != null)
                            {
                                foreach (View c in ((Grid)v).Children)
                                {
                                    if (c.GetType() == typeof(Grid) && ((Grid)c).Children != null)
                                    {
                                        foreach (View sc in ((Grid)c).Children)
                                        {
                                            if (sc.GetType() == typeof(FilterCombo))
                                            {
                                                if (((FilterCombo)sc).IsMultiselect)
                                                {
                                                    // A multiselect combo adds one for each selected
                                                    // item.
                                                    var filt = ((FilterCombo)sc).SelectedItems;
                                                    if (filt != null)
                                                    {
                                                        badgeCount += filt.Count();
                                                    }
                                                }
                                                else
                                                {
                                                    int intRes = 0;
                                                    // A single-select combo counts only if its value
                                                    // parses as an integer above 0. For example, one
                                                    // multiselect with 2 picks, one combo at "3" and one
                                                    // at "0" give a badge of 3.
                                                    if (((FilterCombo)sc).SelectedItem != null && int.TryParse(((FilterCombo)sc).SelectedItem.Value.ToString(), out intRes) && intRes > 0)
                                                    {
                                                        badgeCount++;
                                                    }
                                                }
                                            }

                                            // Each load also sets every such slider back to 100.
                                            if (sc.GetType() == typeof(FilterUmkreisSlider))
                                            {
                                                ((FilterUmkreisSlider)sc).Value = 100;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Posted again to the main thread, so the badge update runs after this
                        // callback has finished.
                        if(lblBadge != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                lblBadge.Value = badgeCount;
                                // Counts above 9 are shown as "9+" (12 shows "9+"), and a count of
                                // 0 hides the badge.
                                lblBadge.Text = badgeCount > 9 ? "9+" : badgeCount.ToString();
                                lblBadge.IsVisible = badgeCount > 0;
                            });
                        }
                    }

                    // Raised last, after the share action and badge have been handled, with the
                    // loaded flag as the result.
                    OnContentLoaded(new ViewContainer.ContentLoadedEventArgs()
                    {
                        loadSuccess = loaded,
                        connection = connection,
                        data = data
                    });
                });
                // This log can appear before the main-thread callback runs, because
                // BeginInvokeOnMainThread only queues it.
                Logger.Log("LoadDtailData-Thread-End (" + this.GetType().ToString() + ")");

            }).Start();
        }

        /// <summary>
        /// Sets the block's padding from its ContainerType and appends it to stackView. Top and
        /// bottom spacing are each half of the configured detail spacing, using integer division.
        /// For example, a DetailSpacingTop of 15 gives a top padding of 7.
        /// </summary>
        protected void addContainer(ContainerType type, Layout<View> container, bool useTopSpacing = true, bool useBotSpacing = true, bool autoColor = true)
        {
            // Line containers are dropped without being added.
            if (type == ContainerType.Line) { return; }

            int topSpacing = 0, botSpacing = 0;

            if (useTopSpacing)
            {
                topSpacing = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop); topSpacing = topSpacing / 2;
            }
            if (useBotSpacing) { botSpacing = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot); botSpacing = botSpacing / 2; }

            // ContentToRight keeps the left inset and removes the right one. Content and FormInput
            // get both side insets, while ListOnDetail and FullWidth get none. Any other type
            // keeps the padding it already has.
            if (type == ContainerType.ContentToRight)
            {
                container.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),topSpacing,0,botSpacing);
            }
            else if (type == ContainerType.Content)
            {
                container.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),topSpacing,LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight),botSpacing);
            }
            else if (type == ContainerType.ListOnDetail)
            {
                container.Padding = new Thickness(0, topSpacing, 0, botSpacing);
            }
            else if (type == ContainerType.FormInput)
            {
                container.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), topSpacing, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), botSpacing);
            }
            else if (type == ContainerType.FullWidth)
            {
                container.Padding = new Thickness(0, topSpacing, 0, botSpacing);
            }

            if (container.Children.Count > 0)
            {
                // Only direct WebViewRender children get the even theme background; nested ones
                // are not changed.
                if (container.Children.Any(a => a.GetType() == typeof(WebViewRender)))
                {
                    container.Children.Where(w => w.GetType() == typeof(WebViewRender)).ToList().ForEach(f => f.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven")));
                }
            }

            // Blocks appear in stackView in the order addContainer is called.
            stackView.Children.Add(container);
        }
    }
    #endregion
}
