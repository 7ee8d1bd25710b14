/*
 * Builds one screensaver page of news tiles for a kiosk line and returns it as a new
 * AbsoluteLayout that fills its parent. The page holds the items starting at the given item, up to
 * the configured items per line times lines, in a grid of rounded, tappable cells. Each cell has
 * an image and a text block with title and preview. Cell sizes come from the passed layout's size,
 * or from the app container size while that layout has no width or height yet; the passed layout
 * is only read. A "page x/y" badge is overlaid when the line spans more than one page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using FFImageLoading.Forms;
using zentero.data;
using zentero.data.sql;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class kioskView : ViewContainer
    {

        /// <summary>
        /// Tapping a tile raises OnFotoClicked with a detail-page action carrying that tile's
        /// kioskItem. If kItem is not in line.KioskItems, IndexOf gives -1 and Skip(-1) skips
        /// nothing, so the page starts at the first item.
        /// </summary>
        private AbsoluteLayout GetVANewsMultiScreensaver(KioskLine line, kioskItem kItem, AbsoluteLayout al)
        {
            var newsMultiGrid = new AbsoluteLayout();
            var columnCount = line.currentTimelineItem.nrOfItemsPerLine;
            var rowCount = line.currentTimelineItem.nrOfLines;
            // Page slice: for example, 3 items per line and 2 lines take up to 6 items starting at
            // kItem's index.
            var kioskItems = line.KioskItems.Skip(line.KioskItems.IndexOf(kItem)).Take(columnCount * rowCount);

            if (kioskItems != null)
            {
                // Total pages over the whole line, rounded up: 14 items at 6 per page gives
                // ceil(2.33) = 3.
                var pageCount = (int)Math.Ceiling((double)line.KioskItems.Count / (columnCount * rowCount));
                // pageNr is taken from the line as is and only appears in the page badge text.
                var pageNr = line.currentPage;
                AbsoluteLayout.SetLayoutBounds(newsMultiGrid, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(newsMultiGrid, AbsoluteLayoutFlags.All);

                var newsVerticalGrid = new StackLayout()
                {
                    Spacing = 0
                };
                newsVerticalGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                newsVerticalGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                AbsoluteLayout.SetLayoutBounds(newsVerticalGrid, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(newsVerticalGrid, AbsoluteLayoutFlags.All);

                var newsGrid = new Grid()
                {
                    ColumnSpacing = 10,
                    RowSpacing = 10
                };
                // Columns and rows are recomputed from the items actually on this page, so a short
                // last page is not laid out with empty cells. For example, 2 rows and 3 items give
                // ceil(3/2) = 2 columns and then ceil(3/2) = 2 rows.
                columnCount = (int)Math.Ceiling(kioskItems.Count() / (double)rowCount);
                rowCount = (int)Math.Ceiling(kioskItems.Count() / (double)columnCount);

                // Only rows are defined explicitly, each sized to its content; cells are placed by
                // column and row index when added.
                for (int i = 0; i < rowCount; i++)
                {
                    newsGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }
                var column = 0;
                var row = 0;

                // Width per cell is the container width divided by the columns, minus one column
                // spacing when there is more than one column. For example, 1200 / 3 - 10 = 390.
                var newsCellWidth = (al.Width > 0 ? al.Width : LayoutSettings.appContainerWidthCurrent) / columnCount - (columnCount > 1 ? newsGrid.ColumnSpacing : 0);
                // Height also subtracts each row's share of the container's top and bottom
                // padding. For example, 800 high, 2 rows and 20 padding on both sides give 400 -
                // 10 - 10 - 10 = 370.
                var newsCellHeight = (al.Height > 0 ? al.Height : LayoutSettings.appContainerHeightCurrent) / rowCount - (rowCount > 1 ? newsGrid.RowSpacing : 0) - (al.Padding.Top > 0 ? al.Padding.Top / rowCount : 0) - (al.Padding.Bottom > 0 ? al.Padding.Bottom / rowCount : 0);

                newsGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
                newsGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
                foreach (kioskItem newsItem in kioskItems)
                {
                    var newsCachedImage = new CachedImageFF(false, false)
                    {
                        Aspect = Aspect.AspectFill,
                    };

                    // The image is sized to the whole cell and cropped by AspectFill; the sizes
                    // are truncated to whole units.
                    newsCachedImage.WidthRequest = (int)newsCellWidth;
                    newsCachedImage.HeightRequest = (int)newsCellHeight;

                    var newsTextStack = new StackLayout { Spacing = 0 };
                    newsTextStack.VerticalOptions = LayoutOptions.EndAndExpand;
                    newsTextStack.HorizontalOptions = LayoutOptions.FillAndExpand;

                    // Date label with the item's stripped date string. It is only added to the
                    // cell for the daily and service news screensaver functions further down.
                    var upper = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskVeranstaltungHeader,
                        null, true);
                    upper.SetBinding(Label.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    upper.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                    upper.LineBreakMode = LineBreakMode.TailTruncation;
                    // Padding is 2.5% of the smaller cell side, so a 390 by 370 cell gets 9.25.
                    var pad = (newsCellHeight < newsCellWidth ? newsCellHeight : newsCellWidth) * 0.025;
                    upper.Padding = new Thickness(pad);
                    upper.Text = newsItem.StrippedDateString;


                    // Title label, kept to one truncated line and centered, drawn in a colored
                    // banner.
                    TextLabel center = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskScreensaverVeranstaltungHeader, null, true);
                    center.SetBinding(Label.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                    center.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    center.LineBreakMode = LineBreakMode.TailTruncation;
                    center.Lines = 1;
                    center.Padding = new Thickness(5);
                    center.Text = newsItem.Bezeichnung;
                    center.VerticalOptions = LayoutOptions.FillAndExpand;
                    center.HorizontalOptions = LayoutOptions.Center;
                    center.VerticalTextAlignment = TextAlignment.Start;
                    center.HorizontalTextAlignment = TextAlignment.Center;

                    var lower = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskVeranstaltungHeader,
                        null, true);
                    lower.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                    lower.LineBreakMode = LineBreakMode.TailTruncation;
                    lower.Lines = 2;
                    // HTML tags are removed first and entities decoded afterwards, so decoded text
                    // such as "&lt;b&gt;" is not stripped as a tag. A null preview becomes an
                    // empty label.
                    var flatString = newsItem.VorschauText != null ? Regex.Replace(newsItem.VorschauText, "<[^>]+>", string.Empty) : "";
                    lower.Text = System.Net.WebUtility.HtmlDecode(flatString);
                    lower.VerticalOptions = LayoutOptions.CenterAndExpand;
                    lower.HorizontalOptions = LayoutOptions.Center;
                    lower.VerticalTextAlignment = TextAlignment.Center;
                    lower.HorizontalTextAlignment = TextAlignment.Start;

                    var upperBanner = new StackLayout();
                    upperBanner.Children.Add(upper);
                    // The date banner sits at the right edge, 10% down the cell, at its natural
                    // size.
                    AbsoluteLayout.SetLayoutBounds(upperBanner, new Rectangle(1, 0.1, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(upperBanner, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.XProportional);

                    var centerBanner = new StackLayout();
                    centerBanner.Opacity = 1;
                    centerBanner.Children.Add(center);
                    // The title banner is centered at the top of the text block. It is moved up by
                    // half its font size plus 5 so that it straddles the top edge of the white
                    // backdrop.
                    AbsoluteLayout.SetLayoutBounds(centerBanner, new Rectangle(0.5, 0, -1, -1));
                    AbsoluteLayout.SetLayoutFlags(centerBanner, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.XProportional);
                    centerBanner.TranslationY = -(center.CustomFontSize * 0.5) - 5;

                    var lowerLayout = new StackLayout()
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    // Top padding adds half the title font size minus 5 to the normal 2.5% of cell
                    // width, leaving room under the overlapping title. For example, width 390 and
                    // font 20 give 9.75 + 5 = 14.75.
                    lowerLayout.Padding = new Thickness(newsCellWidth * 0.025, (newsCellWidth * 0.025 + (center.CustomFontSize * 0.5 - 5)), newsCellWidth * 0.025, newsCellWidth * 0.025);
                    lowerLayout.Children.Add(lower);

                    // White backdrop at 75% opacity, so the image stays faintly visible behind the
                    // text.
                    var lowerTransparency = new BoxView();
                    lowerTransparency.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    lowerTransparency.Opacity = 0.75;
                    AbsoluteLayout.SetLayoutBounds(lowerTransparency, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(lowerTransparency, AbsoluteLayoutFlags.SizeProportional);
                    AbsoluteLayout.SetLayoutBounds(lowerLayout, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(lowerLayout, AbsoluteLayoutFlags.SizeProportional);

                    // Share of the container width taken by one cell; one column gives about 1.
                    var ratio = newsCellWidth / ((al.Width > 0 ? al.Width : LayoutSettings.appContainerWidthCurrent));

                    // Fonts shrink only when a cell is under half the container width, by the
                    // factor ratio + 0.5. With 3 columns the ratio is about 0.325, giving a factor
                    // of 0.825. The banner offset and padding set above were computed before this
                    // scaling.
                    if (ratio < 0.5)
                    {

                        var size = (ratio + 0.5);
                        if (size < 1)
                        {
                            center.CustomFontSize = center.CustomFontSize * size;
                            upper.CustomFontSize = upper.CustomFontSize * size;
                            lower.CustomFontSize = lower.CustomFontSize * size;
                        }
                    }

                    // Children are drawn in the order added: backdrop, then title banner, then the
                    // text.
                    var loLayout = new AbsoluteLayout();
                    loLayout.Children.Add(lowerTransparency);
                    loLayout.Children.Add(centerBanner);
                    loLayout.Children.Add(lowerLayout);
                    loLayout.VerticalOptions = LayoutOptions.FillAndExpand;
                    loLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                    var lowerLayoutContainer = loLayout;
                    // Height leaves room for the two preview lines, using the scaled font: 3 ×
                    // font size plus the vertical padding. For example, 3 × 16 + 24.5 = 72.5.
                    lowerLayoutContainer.MinimumHeightRequest = lowerLayoutContainer.HeightRequest = lower.CustomFontSize * 3 + lowerLayout.Padding.VerticalThickness;
                    AbsoluteLayout.SetLayoutBounds(lowerLayoutContainer, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(lowerLayoutContainer, AbsoluteLayoutFlags.All);

                    // For the two estate news functions, the title keeps the same colors and is
                    // moved up by 2.5 plus half its now scaled font size.
                    if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.estateNewsKeller || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.estateNewsGalerie)
                    {
                        center.SetBinding(Label.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                        center.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                        center.TranslationY = -2.5 - center.CustomFontSize * 0.5;
                    }

                    newsTextStack.Children.Add(lowerLayoutContainer);
                    AbsoluteLayout.SetLayoutBounds(newsCachedImage, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(newsCachedImage, AbsoluteLayoutFlags.All);
                    // The text block is pinned to the bottom of the cell at full width and its
                    // natural height.
                    AbsoluteLayout.SetLayoutBounds(newsTextStack, new Rectangle(0, 1, 1, -1));
                    AbsoluteLayout.SetLayoutFlags(newsTextStack, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

                    var newsRounded = new TorreviaPancake
                    {
                        CornerRadius = 5,
                        IsClippedToBounds = true
                    };
                    var newsGridCell = new AbsoluteLayout();
                    newsGridCell.Children.Add(newsCachedImage);
                    newsGridCell.Children.Add(newsTextStack);
                    var newsGridCellDef = newsGridCell;
                    // Without an image, the image view is hidden and the text block is centered
                    // vertically instead of pinned to the bottom.
                    if (!newsItem.ShowImage)
                    {
                        newsCachedImage.IsVisible = false;
                        AbsoluteLayout.SetLayoutBounds(newsTextStack, new Rectangle(0, 0.5, 1, -1));
                        AbsoluteLayout.SetLayoutFlags(newsTextStack, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
                    }

                    AbsoluteLayout.SetLayoutBounds(newsGridCellDef, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(newsGridCellDef, AbsoluteLayoutFlags.All);

                    // The daily and service news screensavers also show the date banner, with the
                    // same title shift as the estate functions.
                    if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.tagesNewsScreensaver || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.serviceNewsScreensaver)
                    {
                        newsGridCell.Children.Add(upperBanner);
                        center.TranslationY = -2.5 - center.CustomFontSize * 0.5;
                    }

                    newsRounded.Content = newsGridCellDef;
                    // The rounded container clips its content to 5-unit corners and is placed at
                    // the current grid position.
                    newsGrid.Children.Add(newsRounded, column, row);

                    // The image is requested in physical pixels: a 390-wide cell at density 2 asks
                    // for 780.
                    var width = (int)(newsCellWidth * LayoutSettings.appDisplayDensity);
                    var height = (int)(newsCellHeight * LayoutSettings.appDisplayDensity);
                    newsCachedImage.UrlSource = newsItem.getResizedImageUrl(newsItem.Foto, width, height, true);
                    newsCachedImage.AltText = newsItem.Bezeichnung;

                    var tgr = new TapGestureRecognizer();
                    // The handler reads CommandParameter when the tap happens, so it gets the
                    // event args assigned just below.
                    tgr.Tapped += (s, e) =>
                    {
                        OnFotoClicked?.Invoke(this, (tgr.CommandParameter as KioskLoadEventArgs));
                    };
                    tgr.CommandParameter = new KioskLoadEventArgs()
                    {
                        TypeOfAction = MasterDetailView.ActionType.DetailPage,
                        ActionValue = newsItem
                    };
                    newsRounded.GestureRecognizers.Add(tgr);

                    // Cells fill row by row: the column advances, and at columnCount it wraps to
                    // column 0 of the next row.
                    column++;

                    if (column == columnCount)
                    {
                        column = 0;
                        row++;
                    }

                    // Stops once every computed row is full, even if items remain.
                    if (row >= rowCount)
                    {
                        break;
                    }



                }
                // The page badge is a 50% black backdrop under a centered label reading the page
                // text followed by pageNr/pageCount.
                AbsoluteLayout stickyPageBanner = new AbsoluteLayout();
                var bg = new BoxView();
                bg.Color = Color.Black;
                bg.Opacity = 0.5;
                AbsoluteLayout.SetLayoutBounds(bg, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(bg, AbsoluteLayoutFlags.SizeProportional);

                stickyPageBanner.Children.Add(bg);

                var stickyPageBannerGrid = new StackLayout();
                stickyPageBannerGrid.Spacing = 0;


                TextLabel stickyPageBannerText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderSubTitle, null, true);
                AbsoluteLayout.SetLayoutBounds(stickyPageBannerText, new Rectangle(0.5, 0.5, 1, 1));
                AbsoluteLayout.SetLayoutFlags(stickyPageBannerText, AbsoluteLayoutFlags.SizeProportional);
                stickyPageBannerText.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);
                stickyPageBannerText.LineBreakMode = LineBreakMode.WordWrap;
                stickyPageBannerText.HorizontalTextAlignment = TextAlignment.Center;
                stickyPageBannerText.VerticalTextAlignment = TextAlignment.Center;
                stickyPageBannerText.Text = AppResourceTexts.lblSeite + " " + pageNr + "/" + pageCount;
                // Badge height is twice the label's font size; its width comes from its content.
                stickyPageBanner.HeightRequest = stickyPageBannerText.CustomFontSize * 2;
                stickyPageBanner.Children.Add(stickyPageBannerText);
                newsVerticalGrid.Children.Add(newsGrid);


                newsMultiGrid.Children.Add(newsVerticalGrid);
                // The badge is placed in the bottom-right corner of the page, over the grid.
                AbsoluteLayout.SetLayoutBounds(stickyPageBanner, new Rectangle(1, 1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(stickyPageBanner, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.XProportional);
                if (pageCount > 1)
                    newsMultiGrid.Children.Add(stickyPageBanner);
            }

            // If the page block does not run, an empty layout is returned.
            return newsMultiGrid;
        }
    }
}
