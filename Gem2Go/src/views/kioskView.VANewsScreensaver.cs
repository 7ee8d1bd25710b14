/*
 * Builds the kiosk screensaver tile for one event or news item: an image with a translucent text
 * panel, a title badge, a preview text, and below it a row with a QR code and a hint about the
 * next item. GetVANewsScreensaver takes the item's data and the size of the target layout `al`,
 * and scales the image, padding, QR size and fonts from that size. Which `line.funktion` is active
 * decides the title colours and whether the date badge is shown. The QR code starts hidden at
 * scale 0 and grows in once the image reports its size. Tapping the framed tile raises
 * OnFotoClicked with a detail-page request for the item.
 */
using Gem2Go.Contracts;
using MvvmHelpers;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using System.Timers;
using Syncfusion.SfListView.XForms;
using Syncfusion.DataSource;
using zentero.data;
using zentero.data.json;
using ZXing.Net.Mobile.Forms;
using zentero.data.sql;

namespace Gem2Go.views
{
    public partial class kioskView : ViewContainer
    {
        /// <summary>
        /// Returns a new layout tree each time it is called, and reads `al.Width` and `al.Height`
        /// once, so `al` should already be laid out. A zero width is handled for font scaling but
        /// not for the image size.
        /// </summary>
        private AbsoluteLayout GetVANewsScreensaver(KioskLine line, zentero.data.sql.kioskItem itemToShow, AbsoluteLayout al)
        {
            CachedImageFF ciff = new CachedImageFF();
            ciff.Aspect = Aspect.AspectFill;

            ciff.WidthRequest = al.Width;

            // The image takes two thirds of the tile height by default; in portrait kiosk mode
            // with layout type 7600 it takes the full height instead.
            ciff.HeightRequest = al.Height * 0.66;

            if (!LayoutSettings.isKioskLandscape && currentTimeline.layouttypid == 7600)
            {
                ciff.HeightRequest = al.Height;
            }

            if (!string.IsNullOrEmpty(itemToShow.AltBez))
            {
                ciff.AltText = itemToShow.AltBez;
            }
            
            StackLayout slImage = new StackLayout();
            slImage.Spacing = 0;
            slImage.VerticalOptions = LayoutOptions.EndAndExpand;
            slImage.HorizontalOptions = LayoutOptions.FillAndExpand;

            

            TextLabel veranstaltunsLabelHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskVeranstaltungHeader);
            veranstaltunsLabelHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            veranstaltunsLabelHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
            veranstaltunsLabelHeader.LineBreakMode = LineBreakMode.TailTruncation;
            // Padding is 2.5% of the smaller side of the tile; a tile of 800 x 600 gives 15 on
            // every side.
            double dPadding = (al.Height < al.Width ? al.Height : al.Width) * 0.025;
            veranstaltunsLabelHeader.Padding = new Thickness(dPadding);
            veranstaltunsLabelHeader.Text = itemToShow.StrippedDateString;
          

            // This is the title badge, a different label from the date label above despite the
            // similar name; it is kept to one line and truncated at the end.
            TextLabel veranstaltungsLabelHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskScreensaverVeranstaltungHeader);
            veranstaltungsLabelHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
            veranstaltungsLabelHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            veranstaltungsLabelHeader.LineBreakMode = LineBreakMode.TailTruncation;
            veranstaltungsLabelHeader.Lines = 1;
            veranstaltungsLabelHeader.Padding = new Thickness(5);
            veranstaltungsLabelHeader.Text = itemToShow.Bezeichnung;
            veranstaltungsLabelHeader.VerticalOptions = LayoutOptions.FillAndExpand;
            veranstaltungsLabelHeader.HorizontalOptions = LayoutOptions.Center;
            veranstaltungsLabelHeader.VerticalTextAlignment = TextAlignment.Start;
            veranstaltungsLabelHeader.HorizontalTextAlignment = TextAlignment.Center;




            TextLabel veranstaltunsLabelText = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelKioskVeranstaltungHeader);
            veranstaltunsLabelText.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBlack)));
            veranstaltunsLabelText.LineBreakMode = LineBreakMode.TailTruncation;
            veranstaltunsLabelText.Lines = 2;   
            // Removes anything shaped like an HTML tag and then decodes entities, so "<p>A &amp;
            // B</p>" becomes "A & B"; a null preview text gives an empty label.
            String sSanitzer = (itemToShow.VorschauText != null) ? Regex.Replace(itemToShow.VorschauText, "<[^>]+>", "") : "";
            veranstaltunsLabelText.Text = System.Net.WebUtility.HtmlDecode(sSanitzer);
            veranstaltunsLabelText.VerticalOptions = LayoutOptions.CenterAndExpand;
            veranstaltunsLabelText.HorizontalOptions = LayoutOptions.Center;
            veranstaltunsLabelText.VerticalTextAlignment = TextAlignment.Center;
            veranstaltunsLabelText.HorizontalTextAlignment = TextAlignment.Start;


            StackLayout bvText = new StackLayout();
            bvText.Children.Add(veranstaltunsLabelHeader);
            // Position-proportional with size -1: the date block sizes itself and sits at the
            // right edge, 10% down the image.
            AbsoluteLayout.SetLayoutBounds(bvText, new Rectangle(1, 0.1, -1, -1));
            AbsoluteLayout.SetLayoutFlags(bvText, AbsoluteLayoutFlags.PositionProportional);

            StackLayout stackview = new StackLayout();
            stackview.Opacity = 1;
            stackview.Children.Add(veranstaltungsLabelHeader);
            AbsoluteLayout.SetLayoutBounds(stackview, new Rectangle(0.5, 0, -1, -1));
            AbsoluteLayout.SetLayoutFlags(stackview, AbsoluteLayoutFlags.PositionProportional);
            // Moves the title badge up by half its font size plus 5, so it straddles the top edge
            // of the text panel; a font size of 30 gives an offset of -20.
            stackview.TranslationY = -(veranstaltungsLabelHeader.CustomFontSize * 0.5) - 5;

            StackLayout slDetail = new StackLayout();
            slDetail.VerticalOptions = LayoutOptions.FillAndExpand;
            slDetail.HorizontalOptions = LayoutOptions.FillAndExpand;
            // This is the same object as slDetail, not a copy, so the padding and child set here
            // apply to slDetail as well.
            StackLayout slDetailText = slDetail;
            // The top padding adds half the title font size minus 5, to leave room for the badge
            // that hangs over the edge. With a width of 1000 and a font size of 30 the padding is
            // 25 on the left, right and bottom, and 35 on the top.
            slDetailText.Padding = new Thickness(al.Width * 0.025, al.Width * 0.025 + (veranstaltungsLabelHeader.CustomFontSize * 0.5 - 5), al.Width * 0.025, al.Width * 0.025);
            
            slDetailText.Children.Add(veranstaltunsLabelText);

            BoxView bvHighlider = new BoxView();
            bvHighlider.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            // A white box at 75% opacity behind the text lets the image show through while keeping
            // the text readable.
            bvHighlider.Opacity = 0.75;

            AbsoluteLayout.SetLayoutBounds(bvHighlider, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(bvHighlider, AbsoluteLayoutFlags.SizeProportional);

            AbsoluteLayout.SetLayoutBounds(slDetailText, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slDetailText, AbsoluteLayoutFlags.SizeProportional);

            // Ratio of the tile width to the container width. A width of 0 or less falls back to
            // the container width, which gives 1, so no scaling.
            double d = (al.Width > 0 ? al.Width : LayoutSettings.appContainerWidthCurrent) / LayoutSettings.appContainerWidthCurrent;

            // Only tiles narrower than half the container shrink their fonts. The factor is the
            // ratio plus 0.5, so a tile of 300 in a container of 1000 gives 0.8. Whenever the
            // ratio is below 0.5 the factor is below 1, so the inner check always passes here.
            if (d < 0.5)
            {
                var s = d + 0.5;

                if (s < 1)
                {
                    veranstaltungsLabelHeader.CustomFontSize = veranstaltungsLabelHeader.CustomFontSize * s;
                    veranstaltunsLabelHeader.CustomFontSize = veranstaltunsLabelHeader.CustomFontSize * s;
                    veranstaltunsLabelText.CustomFontSize = veranstaltunsLabelText.CustomFontSize * s;
                }

            }


            AbsoluteLayout backgroundLayout = new AbsoluteLayout
            {
                Children = {
                    bvHighlider, stackview, slDetailText
                },
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The panel is sized for about three lines of preview text plus its padding: a font
            // size of 20 and padding of 35 and 25 give 60 + 60 = 120.
            backgroundLayout.HeightRequest = backgroundLayout.MinimumHeightRequest = veranstaltunsLabelText.CustomFontSize * 3 + slDetailText.Padding.VerticalThickness;

            AbsoluteLayout.SetLayoutBounds(backgroundLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundLayout, AbsoluteLayoutFlags.All);

            // For the plain kiosk functions, the badge colours are set again and the label itself
            // gets its own upward offset, on top of the offset of its container.
            if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.kiosk || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Kiosk1)
            {
                
                veranstaltungsLabelHeader.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorAction)));
                veranstaltungsLabelHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));

                veranstaltungsLabelHeader.TranslationY = -2.5 - veranstaltungsLabelHeader.CustomFontSize * 0.5;
            }


            slImage.Children.Add(backgroundLayout);

            AbsoluteLayout.SetLayoutBounds(ciff, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ciff, AbsoluteLayoutFlags.All);

            // The text block is pinned to the bottom, at full width and its natural height, over
            // the full-size image.
            AbsoluteLayout.SetLayoutBounds(slImage, new Rectangle(0, 1, 1, -1));
            AbsoluteLayout.SetLayoutFlags(slImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);

            TorreviaPancake rpBackgroundFrame = new TorreviaPancake
            {
                CornerRadius = 5,
                IsClippedToBounds = true
            };

            AbsoluteLayout alDisplayLayout = new AbsoluteLayout
            {
                Children = {
                    ciff, slImage
                },
            };

            // Without an image, the image view is hidden and the text block moves to the vertical
            // centre of the tile.
            if (!itemToShow.ShowImage)
            {
                ciff.IsVisible = false;

                AbsoluteLayout.SetLayoutBounds(slImage, new Rectangle(0, 0.5, 1, -1));
                AbsoluteLayout.SetLayoutFlags(slImage, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.YProportional);
            }

            AbsoluteLayout.SetLayoutBounds(alDisplayLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alDisplayLayout, AbsoluteLayoutFlags.All);

            // Only the background and page kiosk functions show the date block in the image's top
            // right corner.
            if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.KioskHintergrund || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.KioskSeite)
            {
                alDisplayLayout.Children.Add(bvText);

                veranstaltungsLabelHeader.TranslationY = -2.5 - veranstaltungsLabelHeader.CustomFontSize * 0.5;
            }



            rpBackgroundFrame.Content = alDisplayLayout;


            var alsDetail = new AbsoluteLayout();
            StackLayout slDetailQr = new StackLayout { Spacing = 0, IsVisible = false };
            StackLayout slContainer = new StackLayout();
            slContainer.Children.Add(rpBackgroundFrame);

            // Indents the QR row by 2.5% of the tile width on the left and the right only.
            StackLayout slPadding = new StackLayout { Spacing = 0 };
            slPadding.Padding = new Thickness(al.Width * 0.025, 0, al.Width * 0.025, 0);
            slPadding.HorizontalOptions = LayoutOptions.FillAndExpand;
            slPadding.VerticalOptions = LayoutOptions.FillAndExpand;

            AbsoluteLayout.SetLayoutBounds(slContainer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(slContainer, AbsoluteLayoutFlags.All);

            Grid gDetailsQr = new Grid()
            {
                ColumnSpacing = 5,
                RowSpacing = 0,
                ColumnDefinitions =
                          {
                            new ColumnDefinition { Width = GridLength.Auto},
                            new ColumnDefinition { Width = GridLength.Star}
                          },
                RowDefinitions =
                          {
                              new RowDefinition { Height = GridLength.Star}
                          }
            };
            
            gDetailsQr.VerticalOptions = LayoutOptions.EndAndExpand;

            // The QR code encodes an app link built from the root domain, the function, the item
            // number, a group number and the language. The item's own group number is used when it
            // is greater than 0, otherwise the connection's. For example, function kiosk, item 12
            // and group 0 give "…app/kiosk/12/<connection Gnr>/<SprachId>".
            string onr = Tools.instanceRootDomain + "app/" + line.funktion.ToString() + "/" + itemToShow.onrAsInt + "/" +
                  ((itemToShow.onrGnrAsInt > 0) ? itemToShow.onrGnrAsInt : instanceHttpConnection.Gnr)
                  + "/" + instanceHttpConnection.SprachId;

            // The QR side is 30% of the tile height, or 30% of the width in portrait mode with
            // layout type 7600, cast down to whole units.
            int size = (int)(al.Height * 0.3);

            if (!LayoutSettings.isKioskLandscape && currentTimeline.layouttypid == 7600)
            {
                size = (int)(al.Width * 0.3);
            }

            ZXingBarcodeImageView qrCode = new ZXingBarcodeImageView
            {
                BarcodeFormat = ZXing.BarcodeFormat.QR_CODE,
                BarcodeOptions = new ZXing.QrCode.QrCodeEncodingOptions
                {
                    Height = size,
                    Width = size
                },

                BarcodeValue = onr,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start
            };

            qrCode.WidthRequest = size;
            qrCode.HeightRequest = size;

            gDetailsQr.Children.Add(qrCode, 0, 0);


            StackLayout slDetailGrid = new StackLayout { Spacing = 0 };
            slDetailGrid.VerticalOptions = LayoutOptions.CenterAndExpand;

            // Takes the entry after the current one in the line's list. If the current entry is
            // the last one, the result is null. If the current entry is not in the list, IndexOf
            // returns -1 and the first entry is taken.
            zentero.data.sql.kioskItem nextItem = line.KioskItems.Skip(line.KioskItems.IndexOf(line.CurrentKioskItem) + 1).FirstOrDefault();

            // With a next entry, a "next" caption and its title are shown, each truncated to two
            // lines.
            if(nextItem != null)
            {
                TextLabel lblNextTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderSubTitle);
                lblNextTitle.LineBreakMode = LineBreakMode.TailTruncation;
                lblNextTitle.HorizontalTextAlignment = TextAlignment.Start;
                lblNextTitle.Lines = 2;
                lblNextTitle.TextDecorations = TextDecorations.Underline;
                lblNextTitle.Text = AppResourceTexts.lblNextEntryKiosk;

                slDetailGrid.Children.Add(lblNextTitle);

                TextLabel lblNextDescription = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderSubTitle);
                lblNextDescription.HorizontalTextAlignment = TextAlignment.Start;
                lblNextDescription.LineBreakMode = LineBreakMode.TailTruncation;
                lblNextDescription.Lines = 2;
                lblNextDescription.Text = nextItem.Bezeichnung;

                slDetailGrid.Children.Add(lblNextDescription);

            }
            else
            {
                // With no next entry, a word-wrapped call-to-action text takes its place.
                TextLabel lblNextTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderSubTitle);
                lblNextTitle.LineBreakMode = LineBreakMode.WordWrap;

                lblNextTitle.HorizontalTextAlignment = TextAlignment.Start;
                lblNextTitle.Text = AppResourceTexts.lblNimmMichMit;

                slDetailGrid.Children.Add(lblNextTitle);
            }

            gDetailsQr.Children.Add(slDetailGrid, 1, 0);

            slPadding.Children.Add(gDetailsQr);

            slContainer.Children.Add(slPadding);

            alsDetail.Children.Add(slContainer);


            // The QR code stays invisible until the image-size handler below animates it in.
            qrCode.Scale = 0;

            TapGestureRecognizer tgr = new TapGestureRecognizer();
            tgr.Tapped += (s, e) =>
            {
                if (OnFotoClicked != null)
                {
                    // The handler reads CommandParameter when the tap happens, so the item
                    // assigned just below is the one passed.
                    OnFotoClicked(this, (KioskLoadEventArgs)tgr.CommandParameter);
                }
            };
            tgr.CommandParameter = new KioskLoadEventArgs
            {
                TypeOfAction = MasterDetailView.ActionType.DetailPage,
                ActionValue = itemToShow
            };

            rpBackgroundFrame.GestureRecognizers.Add(tgr);

            // Each time the image reports a new size, the QR code grows from 0 to full size over
            // 1000 ms. The animation is posted to the main thread because UI changes must run
            // there, and any exception is swallowed.
            ciff.OnFotoSizeChanged += (s, e) =>
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                           slDetailQr.IsVisible = true;
                           qrCode.ScaleTo(1, 1000);
                        }
                        catch(Exception e1)
                        {
                        }
                    });
                }
                catch (Exception e1)
                {


                }
            };

            

            if (itemToShow.Foto != null)
            {
                // Requests an image already sized in device pixels: a width request of 500 at
                // density 2 asks for 1000 pixels. This must come after the height has been
                // decided, so the requested size matches the view.
                ciff.UrlSource = itemToShow.getResizedImageUrl(itemToShow.Foto, (int)(ciff.WidthRequest * LayoutSettings.appDisplayDensity), (int)(ciff.HeightRequest * LayoutSettings.appDisplayDensity));
            }

            // Only alsDetail is returned; the image, panels and QR row all sit inside it through
            // slContainer.
            return alsDetail;
        }
    }
}
