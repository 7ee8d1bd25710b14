/*
 * Builds one page of a kiosk line as a grid of item images, starting at itemToShow and taking as
 * many items as the line's timeline item allows per page. The grid is shrunk to fit the items
 * actually present, and each cell is sized from the parent layout's measured size or the app
 * container size. Images whose item has a PDF file raise OnFotoClicked with a file action when
 * tapped. A page marker is laid over the bottom-right corner only when the line spans more than
 * one page. The returned layout is new; al only supplies size and padding.
 */
using System;
using System.Linq;
using FFImageLoading;
using FFImageLoading.Svg.Forms;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class kioskView : ViewContainer
    {
        #region TimelineView
        public class LoadContentKioskEventArgs : LoadContentEventArgs
        {
            public jsonKioskPlaylist CurrentPlayList { get; set; }
        }
        /// <summary>
        /// Used as the tap payload for PDF items in the screensaver grid.
        /// </summary>
        public class KioskLoadEventArgs : MasterDetailView.ActionLoadEventArgs
        {
            public bool isKiosk = true;
        }
        #region private functions
        AbsoluteLayout GetAmtstafelMultiScreensaver(KioskLine line, kioskItem itemToShow, AbsoluteLayout al)
        {
            var al1 = new AbsoluteLayout { };
            var itemsPerLine = line.currentTimelineItem.nrOfItemsPerLine;
            var lines = line.currentTimelineItem.nrOfLines;
            // If itemToShow is not in KioskItems, IndexOf gives -1 and Skip(-1) skips nothing, so
            // the page starts at the first item.
            var items = line.KioskItems.Skip(line.KioskItems.IndexOf(itemToShow)).Take(itemsPerLine * lines);
            if (items != null)
            {
                // With 10 items and a 2 × 2 grid, Ceiling(10 / 4) gives 3 pages.
                int totalpages = (int)Math.Ceiling((double)line.KioskItems.Count / (itemsPerLine * lines));
                var currentpage = line.currentPage;
                AbsoluteLayout.SetLayoutBounds(al1, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(al1, AbsoluteLayoutFlags.All);
                var sl = new StackLayout { Spacing = 0 };
                sl.VerticalOptions = LayoutOptions.FillAndExpand;
                sl.HorizontalOptions = LayoutOptions.FillAndExpand;
                AbsoluteLayout.SetLayoutBounds(sl, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(sl, AbsoluteLayoutFlags.All);
                var grid = new Grid { ColumnSpacing = 1, RowSpacing = 1, };
                // The configured grid is recomputed for the items on this page. With 3 per line, 2
                // lines and only 4 items, ceil(4 / 2) gives 2 per line and ceil(4 / 2) gives 2
                // lines. A single item gives a 1 × 1 grid.
                itemsPerLine = (int)Math.Ceiling((double)items.Count() / lines);
                lines = (int)Math.Ceiling((double)items.Count() / itemsPerLine);
                for (int i = 0; i < lines; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }

                var contentColumn = 0;
                var contentRow = 0;
                // Width and height are zero before layout, so the app container size is used
                // instead. Cell height also loses each row's share of the parent's top and bottom
                // padding.
                var totalWidth = (al.Width > 0 ? al.Width : LayoutSettings.appContainerWidthCurrent) / itemsPerLine - (itemsPerLine > 1 ? grid.ColumnSpacing : 0);
                var totalHeight = (al.Height > 0 ? al.Height : LayoutSettings.appContainerHeightCurrent) / lines - (lines > 1 ? grid.RowSpacing : 0) - (al.Padding.Top > 0 ? al.Padding.Top / lines : 0) - (al.Padding.Bottom > 0 ? al.Padding.Bottom / lines : 0);
                // Each cell is held to a height-to-width ratio of 1.414 by shrinking whichever
                // side is too large. Width 300 and height 600 give height 424.2. Width 500 and
                // height 400 give width about 282.9.
                if (totalWidth * 1.414 < totalHeight)
                {
                    totalHeight = totalWidth * 1.414;
                }
                else
                {
                    totalWidth = totalHeight / 1.414;
                }

                grid.VerticalOptions = LayoutOptions.CenterAndExpand;
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;

                foreach (var item in items)
                {
                    var img = new CachedImageFF(false, false)
                    {
                        Aspect = Aspect.AspectFit,
                        WidthRequest = (int)totalWidth,
                        HeightRequest = (int)totalHeight,
                    };
                    var pz = new PinchToZoomContainer(img, false, true);
                    grid.Children.Add(pz, contentColumn, contentRow);
                    // The image is requested in physical pixels, so the request width is
                    // multiplied by the display density. The height keeps the same 1.414 ratio.
                    var neededImageWidth = (int)(img.WidthRequest * LayoutSettings.appDisplayDensity);
                    img.UrlSource = item.getResizedImageUrl(item.Foto, neededImageWidth, (int)(neededImageWidth * 1.414), usePredefined: true);
                    img.AltText = item.Bezeichnung;
                    TapGestureRecognizer tgr = new TapGestureRecognizer();
                    // The parameter is read at tap time. For non-PDF items it is null, so
                    // OnFotoClicked receives null.
                    tgr.Tapped += (s, e) =>
                    {
                        if (OnFotoClicked != null)
                        {
                            OnFotoClicked(this, (KioskLoadEventArgs)tgr.CommandParameter);
                        }
                    };
                    // Only items with a file and an extension ending in .pdf in any letter case
                    // get a file action. The size is not known here and is passed as "unknown".
                    if (!string.IsNullOrEmpty(item.Datei) && !string.IsNullOrEmpty(item.DateiExtension) && item.DateiExtension.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                    {
                        tgr.CommandParameter = new KioskLoadEventArgs
                        {
                            TypeOfAction = MasterDetailView.ActionType.File,
                            ActionValue = new MasterDetailView.FileData
                            {
                                FileBez = item.Bezeichnung,
                                FileUrl = item.Datei,
                                FileSize = "unknown",
                                FileExtension = item.DateiExtension,
                                Item = item
                            }
                        };
                    }
                    else
                    {
                        tgr.CommandParameter = null;
                    }

                    img.GestureRecognizers.Add(tgr);
                    // Cells fill row by row, wrapping to the next row after itemsPerLine columns.
                    contentColumn++;
                    if (contentColumn == itemsPerLine)
                    {
                        contentColumn = 0;
                        contentRow++;
                    }

                    // Stops once every row is filled, so the grid never receives more cells than
                    // it has rows.
                    if (contentRow >= lines)
                    {
                        break;
                    }
                }

                #region PageMarker
                // Page marker: a half-transparent black box behind a centred label reading "page
                // current/total", twice the label's font size in height.
                var al2 = new AbsoluteLayout();
                var al2bg = new BoxView
                {
                    Color = Color.Black,
                    Opacity = 0.5
                };
                AbsoluteLayout.SetLayoutBounds(al2bg, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(al2bg, AbsoluteLayoutFlags.SizeProportional);
                al2.Children.Add(al2bg);
                var sl2 = new StackLayout { Spacing = 0 };
                var lbl2 = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderSubTitle);
                AbsoluteLayout.SetLayoutBounds(lbl2, new Rectangle(0.5, 0.5, 1, 1));
                AbsoluteLayout.SetLayoutFlags(lbl2, AbsoluteLayoutFlags.SizeProportional);
                lbl2.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) / 2, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight) / 2, 0);
                lbl2.LineBreakMode = LineBreakMode.WordWrap;
                lbl2.HorizontalTextAlignment = TextAlignment.Center;
                lbl2.VerticalTextAlignment = TextAlignment.Center;
                lbl2.Text = AppResourceTexts.lblSeite + " " + currentpage.ToString() + "/" + totalpages.ToString();
                al2.HeightRequest = lbl2.CustomFontSize * 2;
                al2.Children.Add(lbl2);
                #endregion


                sl.Children.Add(grid);
                al1.Children.Add(sl);
                // Proportional X and Y of 1 anchor the marker at the bottom-right corner, and -1
                // lets it take its own size.
                AbsoluteLayout.SetLayoutBounds(al2, new Rectangle(1, 1, -1, -1));
                AbsoluteLayout.SetLayoutFlags(al2, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);
                if (totalpages > 1)
                {
                    al1.Children.Add(al2);
                }

            }
            return al1;
        }
        #endregion
        #endregion
    }
}
