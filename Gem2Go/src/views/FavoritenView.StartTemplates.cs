/*
 * Builds, in code, the two Xamarin.Forms item templates for favourites: a three-column list row
 * (GetTemplate) and a tile with a centred name over an image (GetDataTemplateStart). Each
 * template's factory lambda builds a new view tree for each cell. That tree binds to the item's
 * Name, FavImage and badge flags and to theme colours from ThemeColor.Instance. The even flag
 * chooses between the even and odd background colours. In both templates the single controls are
 * hidden from screen readers, and a PropertyChanged handler on the title label gives the whole
 * cell an accessible name whenever the bound Name text changes.
 */
using Gem2Go.ViewModels;  
using Xamarin.Forms;
using Gem2Go.Contracts;
using Xamarin.Forms.PancakeView;
using Syncfusion.XForms.Shimmer;
using MvvmHelpers.Commands;

namespace Gem2Go.views
{
    public partial class FavoritenView:ViewContainer
    {
        /// <summary>
        /// Returns a template whose ViewCell is a one-row grid: a rounded image with a loading
        /// shimmer and four stacked badges in column 0, title and subtitle in column 1, and a
        /// chevron in column 2.
        /// </summary>
        public DataTemplate GetTemplate(bool even)
        {
            // The lambda runs once per cell the list creates, so every local below, and every
            // closure over shimmerView or lblTitle, belongs to that one cell.
            return new DataTemplate(() =>
            {
                var itemRow = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
                // Column 0 has a fixed image width and column 1 takes the remaining star space.
                itemRow.ColumnDefinitions.Add(new ColumnDefinition() { Width = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) });
                itemRow.ColumnDefinitions.Add(new ColumnDefinition());
                // The cast to int truncates the icon column width, e.g. 44.7 becomes 44.
                itemRow.ColumnDefinitions.Add(new ColumnDefinition() { Width = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) });
                itemRow.RowDefinitions.Add(new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) });


                // A binding rather than a fixed colour, so the row follows theme changes; the
                // shimmer background below uses the same even/odd key so it blends with the row.
                itemRow.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                itemRow.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);

                var listImage = new CachedImageFF();
                LayoutSettings.setLayoutImage(listImage, LayoutSettings.LayoutImage.ListImageWithCorners);
                // The image ends up one unit shorter than the layout setting gives; the shimmer
                // copies this reduced height, so the adjustment must stay before the size copy
                // below.
                listImage.HeightRequest = listImage.HeightRequest - 1;

                // The shimmer is a placeholder shown until the image has loaded. Its custom view
                // is a single full-size box in the row colour, so the wave plays over a background
                // that matches the row.
                var shimmerView = new SfShimmer();
                var shimmerBackground = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                shimmerBackground.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                shimmerView.CustomView = new Grid()
                {
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } },
                    RowDefinitions = new RowDefinitionCollection { new RowDefinition { Height = GridLength.Star } },
                    Children = {
                                      { shimmerBackground, 0, 0 }
                                      }
                };
                shimmerView.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding("ColorWhite"));
                shimmerView.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                // Copied from the image after its size has been set, so the placeholder covers
                // exactly the area the image will fill.
                shimmerView.WidthRequest = listImage.WidthRequest;
                shimmerView.HeightRequest = listImage.HeightRequest;
                // The handler marshals to the main thread before it changes the shimmer's IsActive
                // and IsVisible, so those view properties are set only on the UI thread, whichever
                // thread raises AfterLoading.
                listImage.AfterLoading += (sender,ev) => {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmerView.IsActive = false;
                        shimmerView.IsVisible = false;
                    });
                };
                // FavImage passes through imageSrcConverter before it reaches the cached image's
                // URL property; OneWay means the control never writes back to the item.
                listImage.SetBinding(CachedImageFF.CacheUrlSource, "FavImage", mode: BindingMode.OneWay, converter: imageSrcConverter);

                var ailImage = new AbsoluteLayout();

                // X = 0 and Y = 0.5 are proportional, and the -1 sizes mean autosize, so the image
                // sits at the left edge and is vertically centred inside its AbsoluteLayout.
                AbsoluteLayout.SetLayoutBounds(listImage, new Rectangle(0, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(listImage, AbsoluteLayoutFlags.PositionProportional);

                var ailShimmerAndImage = new AbsoluteLayout();

                // The shimmer is added first and the image second, so the image draws over the
                // placeholder once it has loaded.
                ailShimmerAndImage.Children.Add(shimmerView);
                ailShimmerAndImage.Children.Add(listImage);

                // The pancake view rounds the corners to 5 times LayoutSettings.reduzeFaktor.
                // Clipping to bounds below makes both the image and the shimmer follow those
                // corners.
                var rpiBorder = new TorreviaPancake()
                {
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = 5d * LayoutSettings.reduzeFaktor,
                    Padding = 0d,
                    Content = ailShimmerAndImage,
                    HasShadow = false,
                };

                rpiBorder.IsClippedToBounds = true;
                AbsoluteLayout.SetLayoutBounds(rpiBorder, new Rectangle(0, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(rpiBorder, AbsoluteLayoutFlags.PositionProportional);

                // The badges are added to ailImage after the rounded image, so they draw on top of
                // it.
                ailImage.Children.Add(rpiBorder);

                var imageProBadge = new Image()
                {
                    IsVisible = false,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("proSign.png", "proSign.png", "Assets/proSign.png"))
                };

                LayoutSettings.setLayoutImage(imageProBadge, LayoutSettings.LayoutImage.ProImageList);

                // Proportional X shared by all badges: (1 - (column width - image width) / column
                // width) * 0.95. For example, with a column of 80 and an image of 60 this gives (1
                // - 20/80) * 0.95 = 0.7125.
                var bagdeRelVal = (1-(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) - listImage.WidthRequest)/ LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing))*0.95;


                // All four badges get the same bounds and the same size setting, and each is bound
                // to its own flag. If several flags are true, they stack at one spot, and the one
                // added last draws on top.
                imageProBadge.SetBinding(IsVisibleProperty, "IsPro");

                AbsoluteLayout.SetLayoutBounds(imageProBadge, new Rectangle(bagdeRelVal, 0, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageProBadge, AbsoluteLayoutFlags.PositionProportional);

                ailImage.Children.Add(imageProBadge);

                var imageMgovBadge = new Image()
                {
                    IsVisible = false,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("mgovSign.png", "mgovSign.png", "Assets/mgovSign.png"))
                };
                LayoutSettings.setLayoutImage(imageMgovBadge, LayoutSettings.LayoutImage.ProImageList);

                imageMgovBadge.SetBinding(IsVisibleProperty, "HasAmtswege");

                AbsoluteLayout.SetLayoutBounds(imageMgovBadge, new Rectangle(bagdeRelVal, 0, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageMgovBadge, AbsoluteLayoutFlags.PositionProportional);

                ailImage.Children.Add(imageMgovBadge);

                var imageMapBadge = new Image()
                {
                    IsVisible = false,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("mapSign.png", "mapSign.png", "Assets/mapSign.png"))
                };
                LayoutSettings.setLayoutImage(imageMapBadge, LayoutSettings.LayoutImage.ProImageList);

                imageMapBadge.SetBinding(IsVisibleProperty, "HasMapfinder");

                AbsoluteLayout.SetLayoutBounds(imageMapBadge, new Rectangle(bagdeRelVal, 0, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageMapBadge, AbsoluteLayoutFlags.PositionProportional);

                ailImage.Children.Add(imageMapBadge);

                var imageLiteBadge = new Image()
                {
                    IsVisible = false,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("liteSign.png", "liteSign.png", "Assets/liteSign.png"))
                };

                LayoutSettings.setLayoutImage(imageLiteBadge, LayoutSettings.LayoutImage.ProImageList);

                imageLiteBadge.SetBinding(IsVisibleProperty, "IsLight");

                AbsoluteLayout.SetLayoutBounds(imageLiteBadge, new Rectangle(bagdeRelVal, 0, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageLiteBadge, AbsoluteLayoutFlags.PositionProportional);

                // The add order here sets the draw order of the badges: pro, mgov, map, then lite
                // on top.
                ailImage.Children.Add(imageLiteBadge);

                


                itemRow.Children.Add(ailImage,0,0);

                var stckTextAll = new StackLayout();
                stckTextAll.VerticalOptions = LayoutOptions.CenterAndExpand;

                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                // Only in these two run modes is the title cut with a trailing ellipsis instead of
                // keeping the label's configured break mode.
                if (App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.Gem2GoSOLNORENShell)
                {
                    lblTitle.LineBreakMode = LineBreakMode.TailTruncation;
                }

                // The chevron glyph comes from the icon font, and its colour is bound to the
                // theme's list-arrow colour.
                var iflMore = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);
                iflMore.Text = FontAwesome.FAChevronRight;
                iflMore.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding("ColorListArrow"));

                stckTextAll.Children.Add(lblTitle);

                var lblSubtitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblSubtitle.SetBinding(Label.TextProperty, "SubTitle");

                stckTextAll.Children.Add(lblSubtitle);

                // The text stack goes in the star column and is centred vertically by
                // CenterAndExpand.
                itemRow.Children.Add(stckTextAll, 1, 0);

                var iflMoreLayout = new StackLayout();
                iflMoreLayout.HorizontalOptions = LayoutOptions.Center;
                iflMoreLayout.VerticalOptions = LayoutOptions.Center;
                iflMoreLayout.Children.Add(iflMore);
                itemRow.Children.Add(iflMoreLayout, 2, 0);

              


                // The single controls are removed from the accessibility tree, so a screen reader
                // meets the row as one element named by the handler below.
                AutomationProperties.SetIsInAccessibleTree(lblTitle, false);
                AutomationProperties.SetIsInAccessibleTree(lblSubtitle, false);
                AutomationProperties.SetIsInAccessibleTree(listImage, false);
                AutomationProperties.SetIsInAccessibleTree(imageProBadge, false);
                AutomationProperties.SetIsInAccessibleTree(imageMgovBadge, false);
                AutomationProperties.SetIsInAccessibleTree(imageMapBadge, false);
                AutomationProperties.SetIsInAccessibleTree(imageLiteBadge, false);
                AutomationProperties.SetIsInAccessibleTree(iflMore, false);


                var viewCell = new ViewCell();
                viewCell.View = itemRow;

                // This runs on each Text change, so a reused cell gets a new accessible name for
                // each item: the title followed by AppResourceTexts.spraddfavorit.
                lblTitle.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        AutomationProperties.SetIsInAccessibleTree(itemRow, true);
                        AutomationProperties.SetName(itemRow, lblTitle.Text + " " + AppResourceTexts.spraddfavorit);
                    }
                };

          

                lblTitle.SetBinding(Label.TextProperty, "Name");

                return viewCell;

            });
        }

        /// <summary>
        /// Returns the tile template. If enableSwipe or isShell is set, the tile gets a dark
        /// overlay with white text. Otherwise it has no overlay, and a plus-circle icon and the
        /// name are both drawn in the action colour.
        /// </summary>
        DataTemplate GetDataTemplateStart(bool even,bool enableSwipe = false,bool isShell = false)
        {
            return new DataTemplate(() =>
            {

                var itemLayout = new AbsoluteLayout();
                // The width comes from the item. The height is read from lvFavoriten.ItemSize
                // once, when the cell is built, so later changes to ItemSize do not resize cells
                // that already exist.
                itemLayout.SetBinding(WidthRequestProperty, "Width");
                itemLayout.HeightRequest = lvFavoriten.ItemSize;
                itemLayout.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding("ColorWhite"));


                var cimgFav = new CachedImageFF();
                cimgFav.SetBinding(WidthRequestProperty, "Width");
                // The image is 10 units shorter than the tile, which matches the bottom padding of
                // 10 set near the end.
                cimgFav.HeightRequest = lvFavoriten.ItemSize-10;
                cimgFav.Aspect = Aspect.AspectFit;
                cimgFav.SetBinding(CachedImageFF.CacheUrlSource, "FavImage", mode: BindingMode.OneWay, converter: isvcFavList);
                itemLayout.Children.Add(cimgFav);

                AutomationProperties.SetIsInAccessibleTree(cimgFav, false);

                var opacityView = new BoxView();
                opacityView.Color = Color.Black;
                // The OpacityGet binding replaces this 0.5 once the item supplies a value.
                opacityView.Opacity = 0.5;
                opacityView.SetBinding(BoxView.OpacityProperty, "OpacityGet");
                AbsoluteLayout.SetLayoutBounds(opacityView, new Rectangle(0, 0, 1, 1));
                // With SizeProportional, the width and height of 1 mean 100% of the tile, and the
                // position 0,0 stays absolute, so the overlay covers the whole tile.
                AbsoluteLayout.SetLayoutFlags(opacityView, AbsoluteLayoutFlags.SizeProportional);

                // On bools, the non-short-circuit | gives the same result as ||. The overlay is
                // only added in swipe or shell mode; otherwise it is created but never shown.
                if(enableSwipe | isShell)
                {
                    itemLayout.Children.Add(opacityView);
                }

                AutomationProperties.SetIsInAccessibleTree(opacityView, false);

                var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView);

                var labelLayout = new Grid();
                labelLayout.Padding = new Thickness(20,0,20,0);

                // Without the overlay, the plus icon and the name label both go into a grid with
                // no row or column definitions. Both land in the single cell and overlap, and both
                // take the action colour.
                if (!enableSwipe && !isShell)
                {
                    var favelabel = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView);
                    favelabel.CustomFont = TextLabel.FontStyle.FontAwesomeRegular;
                    favelabel.Text = FontAwesome.FAPlusCircle;
                    favelabel.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding("ColorAction"));
                    labelLayout.Children.Add(favelabel);
                    AutomationProperties.SetIsInAccessibleTree(favelabel, false);

                    lbl.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding("ColorAction"));
                } else
                {
                    // In overlay mode the text is fixed white, to stand out against the black
                    // overlay.
                    lbl.TextColor = Color.White;
                                               
                }
                labelLayout.Children.Add(lbl);
                AutomationProperties.SetIsInAccessibleTree(lbl, false);

                // Proportional 0.5, 0.5 with autosize centres the label grid in the tile.
                AbsoluteLayout.SetLayoutBounds(labelLayout, new Rectangle(.5, .5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(labelLayout, AbsoluteLayoutFlags.PositionProportional);
                itemLayout.Children.Add(labelLayout);


                // The badge height is a quarter of the tile height, e.g. an ItemSize of 120 gives
                // 30. It reads itemLayout.HeightRequest, so it depends on the height having been
                // set above.
                var imageProBadge = new Image()
                {
                    IsVisible = false,
                    HeightRequest = itemLayout.HeightRequest / 4,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("proSign.png", "proSign.png", "Assets/proSign.png"))
                };

                // Here the pro badge follows HasApp, whereas the list row's pro badge follows
                // IsPro.
                imageProBadge.SetBinding(IsVisibleProperty, "HasApp");

                // Only X is proportional, so X = 1 puts the badge against the right edge. Y = -1
                // is absolute and places it one unit above the top; the -1 sizes autosize.
                AbsoluteLayout.SetLayoutBounds(imageProBadge, new Rectangle(1, -1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageProBadge, AbsoluteLayoutFlags.XProportional);

                AutomationProperties.SetIsInAccessibleTree(imageProBadge, false);

                itemLayout.Children.Add(imageProBadge);


                var imageMgovBadge = new Image()
                {
                    IsVisible = false,
                    HeightRequest = itemLayout.HeightRequest / 4,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("mgovSign.png", "mgovSign.png", "Assets/mgovSign.png"))
                };

                imageMgovBadge.SetBinding(IsVisibleProperty, "HasAmtswege");

                AbsoluteLayout.SetLayoutBounds(imageMgovBadge, new Rectangle(1, -1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageMgovBadge, AbsoluteLayoutFlags.XProportional);

                AutomationProperties.SetIsInAccessibleTree(imageMgovBadge, false);

                itemLayout.Children.Add(imageMgovBadge);

                var imageMapBadge = new Image()
                {
                    IsVisible = false,
                    HeightRequest = itemLayout.HeightRequest / 4,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("mapSign.png", "mapSign.png", "Assets/mapSign.png"))
                };

                imageMapBadge.SetBinding(IsVisibleProperty, "HasMapfinder");

                AbsoluteLayout.SetLayoutBounds(imageMapBadge, new Rectangle(1, -1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageMapBadge, AbsoluteLayoutFlags.XProportional);

                AutomationProperties.SetIsInAccessibleTree(imageMapBadge, false);

                itemLayout.Children.Add(imageMapBadge);

                var imageLiteBadge = new Image()
                {
                    IsVisible = false,
                    HeightRequest = itemLayout.HeightRequest / 4,
                    Source = ImageSource.FromFile(DeviceExtensions.OnPlatform("liteSign.png", "liteSign.png", "Assets/liteSign.png"))
                };

                imageLiteBadge.IsVisible = false;

                imageLiteBadge.SetBinding(IsVisibleProperty, "IsLight");

                AbsoluteLayout.SetLayoutBounds(imageLiteBadge, new Rectangle(1, -1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(imageLiteBadge, AbsoluteLayoutFlags.XProportional);

                AutomationProperties.SetIsInAccessibleTree(imageLiteBadge, false);


                itemLayout.Children.Add(imageLiteBadge);

                var textcell = new ViewCell();
                textcell.View = itemLayout;
                // The bottom padding of 10 leaves a gap under each tile that the shortened image
                // does not cover.
                itemLayout.Padding = new Thickness(0, 0, 0, 10);

                // Besides setting the accessible name (the name followed by
                // AppResourceTexts.sprclicktoopen), the handler uses a change in
                // DynamicCustomFontSize only as a trigger. It then copies the font size from a
                // newly built favourite-view label, so the tile picks up the current layout
                // setting. The bound value itself is not used.
                lbl.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        AutomationProperties.SetIsInAccessibleTree(itemLayout, true);
                        AutomationProperties.SetName(itemLayout,lbl.Text+" "+AppResourceTexts.sprclicktoopen);
                    }

                    if(ev.PropertyName == TextLabel.DynamicCustomFontSizeProperty.PropertyName)
                    {
                        lbl.CustomFontSize = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFavoriteView).CustomFontSize;
                    }

                };

                // This binding feeds the trigger above from the item's CustomFontSize property.
                lbl.SetBinding(TextLabel.DynamicCustomFontSizeProperty, "CustomFontSize");

                lbl.SetBinding(Label.TextProperty, "Name");

                // Asks the tile for a layout pass after all its children and bindings are in
                // place.
                itemLayout.ForceLayout();
                return textcell;
            });
        }
    }
}
