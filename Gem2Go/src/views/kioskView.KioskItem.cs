/*
 * Loads the content for one kiosk line and puts it on screen. LoadTimelineItem turns the line's
 * current timeline item into the line's list of kiosk items. It fetches weather or slideshow
 * entries through instanceHttpConnection and sets nextTimer. ShowKioskItem then takes
 * line.CurrentKioskItem, releases the view the line showed before, builds a new view for the
 * line's function and makes it the only child of the line's AbsoluteLayout. The two methods hand
 * data to each other through the KioskLine fields funktion, KioskItems and CurrentKioskItem. For
 * the view to match the item, LoadTimelineItem has to have set them first.
 */
using System;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using ZXing.Mobile;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using System.IO;
using System.Text.RegularExpressions;
using Gem2Go.Contracts;
using static Gem2Go.views.MasterDetailView;
using static Xamarin.Essentials.Permissions;

namespace Gem2Go.views
{
    public partial class kioskView : ViewContainer
    {
        /// <summary>
        /// Reads the item and the target layout from the line at call time, but does all UI work
        /// later on the main thread, so changing line.CurrentKioskItem after the call does not
        /// change what is shown. With a null item only the padding sync runs and the old view stays
        /// on screen. An exception inside the dispatched block is logged and not rethrown, leaving
        /// the line as far as it got.
        /// </summary>
        private void ShowKioskItem(KioskLine line)
        {
            zentero.data.sql.kioskItem itemToShow = line.CurrentKioskItem;
            AbsoluteLayout al = line.al;

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Keeps this view's own padding equal to alImgView.LayoutPadding, which
                    // SetTimelineLayout sets; the forced layout runs only when the two differ.
                    if (base.Padding != alImgView.LayoutPadding)
                    {
                        base.Padding = alImgView.LayoutPadding;
                        base.ForceLayout();
                    }
                    if (itemToShow != null)
                    {
                        // Releases the previous view before building a new one: it stops playback,
                        // blanks the web page, stops the ticker and drops image references. Types
                        // are matched with GetType() ==, so a subclass of any of these types gets
                        // no cleanup.
                        if (line.curView != null)
                        {
                            if (line.curView.GetType() == typeof(MediaElement))
                            {
                                ((MediaElement)line.curView).Stop();
                            }
                            else if (line.curView.GetType() == typeof(CookieWebView))
                            {
                                ((CookieWebView)line.curView).Source = "about:blank";
                            }
                            else if (line.curView.GetType() == typeof(AbsoluteLayout))
                            {
                                // Treats an AbsoluteLayout as a multi-item panel. Its last child
                                // may be a footer whose first child is a zoom container. Its first
                                // child may be a row whose Grid holds zoom containers and cards
                                // that contain cached images.
                                AbsoluteLayout pnl = (AbsoluteLayout)line.curView;
                                if (pnl.Children != null && pnl.Children.Count() > 0 && pnl.Children.Last().GetType() == typeof(StackLayout))
                                {
                                    StackLayout pnlFooter = (StackLayout)pnl.Children.Last();
                                    if (pnlFooter.Children.Count() > 0 && pnlFooter.Children.First().GetType() == typeof(PinchToZoomContainer))
                                    {
                                        PinchToZoomContainer vPnl = (PinchToZoomContainer)pnlFooter.Children.First();
                                        if (vPnl != null)
                                        {
                                            vPnl.img = null;
                                        }
                                        vPnl = null;
                                    }
                                }
                                if (pnl.Children != null && pnl.Children.Count() > 0 && pnl.Children.First().GetType() == typeof(StackLayout))
                                {
                                    StackLayout line1 = (StackLayout)pnl.Children.First();
                                    if (line1 != null && line1.Children.Count() > 0 && line1.Children.First().GetType() == typeof(Grid))
                                    {
                                        Grid line1Grid = (Grid)line1.Children.First();
                                        if (line1Grid != null && line1Grid.Children != null && line1Grid.Children.Any())
                                        {
                                            foreach (var view in line1Grid.Children)
                                            {
                                                if (view.GetType() == typeof(PinchToZoomContainer))
                                                {
                                                    PinchToZoomContainer vPnl = (PinchToZoomContainer)view;
                                                    if (vPnl != null)
                                                    {
                                                        vPnl.img = null;
                                                    }
                                                    vPnl = null;
                                                }
                                                else if (view.GetType() == typeof(TorreviaPancake))
                                                {
                                                    TorreviaPancake pnlCard = (TorreviaPancake)view;
                                                    if (pnlCard != null && pnlCard.Content != null && pnlCard.Content.GetType() == typeof(AbsoluteLayout))
                                                    {
                                                        AbsoluteLayout pnlCardContent = (AbsoluteLayout)pnlCard.Content;
                                                        if (pnlCardContent != null && pnlCardContent.Children != null)
                                                        {
                                                            foreach (var vNext in pnlCardContent.Children)
                                                            {
                                                                if (vNext != null && vNext.GetType() == typeof(CachedImageFF))
                                                                {
                                                                    CachedImageFF cimg = (CachedImageFF)vNext;
                                                                    if (cimg != null)
                                                                    {
                                                                        cimg.Source = null;
                                                                    }
                                                                    cimg = null;
                                                                }
                                                            }
                                                        }
                                                        // Emptying each card and then the grid detaches the
                                                        // released views from the old panel.
                                                        pnlCardContent.Children.Clear();
                                                    }
                                                    pnlCard.Content = null;
                                                }
                                            }
                                            line1Grid.Children.Clear();
                                        }
                                    }
                                }
                            }
                            else if (line.curView.GetType() == typeof(StackLayout))
                            {
                                // A StackLayout is the ticker panel built below, where the ticker
                                // sits at first child AbsoluteLayout, then its last StackLayout,
                                // then that one's first child; it has to be stopped explicitly.
                                StackLayout pnl = (StackLayout)line.curView;
                                if (pnl != null && pnl.Children != null && pnl.Children.First().GetType() == typeof(AbsoluteLayout))
                                {
                                    AbsoluteLayout _pnl = (AbsoluteLayout)pnl.Children.First();
                                    if (_pnl != null && _pnl.Children != null && _pnl.Children.Count() > 0 && _pnl.Children.Last().GetType() == typeof(StackLayout))
                                    {
                                        StackLayout _pnlFooter = (StackLayout)_pnl.Children.Last();
                                        if (_pnlFooter != null && _pnlFooter.Children != null && _pnlFooter.Children.Count() > 0 && _pnlFooter.Children.First().GetType() == typeof(TorreviaScrollTicker))
                                        {
                                            ((TorreviaScrollTicker)_pnlFooter.Children.First()).StopScroll();
                                        }
                                    }
                                }
                            }
                            else if (line.curView.GetType() == typeof(PinchToZoomContainer))
                            {
                                PinchToZoomContainer vPnl = (PinchToZoomContainer)line.curView;
                                if (vPnl.img != null)
                                {
                                    vPnl.img.Source = null;
                                }
                                vPnl.img = null;
                                vPnl = null;
                            }
                            // From here on curView is null until one of the branches below assigns
                            // the new view.
                            line.curView = null;

                        }

                        // Picks the view by line.funktion. A Videoservice item without a video URL
                        // matches none of the later tests and ends in the image branch at the end.
                        if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Videoservice && !string.IsNullOrEmpty(itemToShow.Videourl))
                        {
                            line.curView = GetVideoScreensaver(itemToShow);
                        }
                        else if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Kiosk_Wetter)
                        {
                            line.curView = GetWeatherScreensaver(itemToShow, al);
                        }
                        else if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Webservice)
                        {
                            // The address comes from the timeline item, because LoadTimelineItem
                            // builds the kiosk item for Webservice lines from nothing but the
                            // timeline item's bez.
                            CookieWebView wv = new CookieWebView { VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Source = line.currentTimelineItem.externallink };
                            wv.Navigating += (s, e) =>
                            {
                            };

                            line.curView = wv;
                        }
                        else if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.ScrollTickerText)
                        {
                            // The ticker uses the full area, so the padding synced above is
                            // dropped here; the next non-ticker item restores it through the check
                            // at the top.
                            base.Padding = new Thickness(0, 0, 0, 0);

                            StackLayout mainPnl = new StackLayout { Spacing = 0 };
                            mainPnl.VerticalOptions = LayoutOptions.End;
                            mainPnl.HorizontalOptions = LayoutOptions.FillAndExpand;
                            AbsoluteLayout scrollTickerAl = new AbsoluteLayout();

                            // Semi-transparent black band behind the text. Only X, width and
                            // height are proportional, so Y is 1 unit and the height is the full
                            // layout height.
                            BoxView bx = new BoxView();
                            bx.Color = Color.Black;
                            bx.Opacity = 0.5;
                            AbsoluteLayout.SetLayoutBounds(bx, new Rectangle(0, 1, 1, 1));
                            AbsoluteLayout.SetLayoutFlags(bx, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
                            scrollTickerAl.Children.Add(bx);
                            StackLayout scrollTickerSl = new StackLayout { Spacing = 0 };
                            scrollTickerSl.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                            AbsoluteLayout.SetLayoutBounds(scrollTickerSl, new Rectangle(0, .5, 1, 1));
                            AbsoluteLayout.SetLayoutFlags(scrollTickerSl, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.YProportional);
                            TorreviaScrollTicker scrollTicker = new TorreviaScrollTicker { Orientation = ScrollOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill, HorizontalScrollBarVisibility = ScrollBarVisibility.Always, VerticalOptions = LayoutOptions.CenterAndExpand, AllowRight = false, IsEnabled = false };

                            StackLayout scrollTickerStack = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
                            scrollTickerStack.VerticalOptions = LayoutOptions.CenterAndExpand;
                            scrollTickerStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                            TextLabel tl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelHighlightHeaderTitle);
                            // Ticker text is 1.5 times the highlight header size, e.g. 20 becomes
                            // 30.
                            tl.CustomFontSize = tl.CustomFontSize * 1.5;
                            string plainText = "";
                            if (!string.IsNullOrEmpty(line.currentTimelineItem.laufschrift))
                            {
                                // Removes everything between angle brackets, so "<b>Markt</b>
                                // heute" becomes "Markt heute"; entities such as &amp; are left as
                                // they are.
                                plainText = Regex.Replace(line.currentTimelineItem.laufschrift, "<[^>]+>", "");
                            }
                            tl.Text = plainText;
                            tl.HorizontalOptions = LayoutOptions.StartAndExpand;
                            tl.VerticalTextAlignment = TextAlignment.Center;
                            tl.HorizontalTextAlignment = TextAlignment.Start;

                            scrollTickerStack.Children.Add(tl);

                            scrollTicker.Content = scrollTickerStack;

                            scrollTickerSl.Children.Add(scrollTicker);

                            scrollTickerAl.Children.Add(scrollTickerSl);

                            mainPnl.Children.Add(scrollTickerAl);

                            // StartScroll gets the label whose text the ticker moves; the panel is
                            // only inserted into al after the shared steps below.
                            line.curView = mainPnl;
                            scrollTicker.StartScroll(tl);
                        }
                        else if ((line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.VANews
                                || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Blog
                                || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Text
                                || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Fremdeinträge)
                                && (line.currentTimelineItem.nrOfItemsPerLine > 1 || line.currentTimelineItem.nrOfLines > 1))
                        {
                            // Several news items per screen when the timeline item asks for more
                            // than one item per line or more than one line, e.g. nrOfItemsPerLine
                            // 2 with nrOfLines 1; with 1 and 1 the single-item view below is used.
                            line.curView = GetVANewsMultiScreensaver(line, itemToShow, al);
                        }
                        else if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Fremdeinträge || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Text || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.VANews || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Blog)
                        {
                            line.curView = GetVANewsScreensaver(line, itemToShow, al);
                        }
                        else if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafel
                                && (line.currentTimelineItem.nrOfItemsPerLine > 1 || line.currentTimelineItem.nrOfLines > 1))
                        {
                            // An amtstafel item with one item per line and one line has no branch
                            // of its own and is shown by the image branch below.
                            line.curView = GetAmtstafelMultiScreensaver(line, itemToShow, al);
                        }
                        else
                        {
                            // Fallback image view for every function not handled above, including
                            // Videoservice without a URL and single amtstafel items.
                            var ffImage = new CachedImageFF(false, false, null, null) { Aspect = Aspect.AspectFit };
                            // Before the layout has been measured, its Width and Height are not
                            // positive, so the size falls back to the app container. A landscape
                            // kiosk uses half the width (e.g. 1920 becomes 960), otherwise the
                            // full width is used.
                            ffImage.WidthRequest = al.Width > 0 ? al.Width : LayoutSettings.appContainerWidthCurrent / (LayoutSettings.isKioskLandscape ? 2 : 1);
                            ffImage.HeightRequest = al.Height > 0 ? al.Height : LayoutSettings.appContainerHeightCurrent;
                            if (itemToShow.Foto != null)
                            {
                                // The resized image is requested in physical pixels: a 960 by 540
                                // request at density 2 asks for 1920 by 1080.
                                ffImage.UrlSource = itemToShow.getResizedImageUrl(itemToShow.Foto, (int)(ffImage.WidthRequest * LayoutSettings.appDisplayDensity), (int)(ffImage.HeightRequest * LayoutSettings.appDisplayDensity));
                            }
                            if (!string.IsNullOrEmpty(itemToShow.AltBez))
                            {
                                ffImage.AltText = itemToShow.AltBez;
                            }
                            // the container takes the image's size and address when it is made
                            var pZoom = new PinchToZoomContainer(ffImage, false);
                            line.curView = pZoom;
                        }
                        // Fills the whole line layout; every branch above assigns curView, so
                        // these calls and the insert below act on the new view.
                        AbsoluteLayout.SetLayoutBounds(line.curView, new Rectangle(0, 0, 1, 1));
                        AbsoluteLayout.SetLayoutFlags(line.curView, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional | AbsoluteLayoutFlags.YProportional);

                        // Views showing several items, and all amtstafel views, get no tap
                        // recognizer here; every other view gets one that raises OnFotoClicked.
                        if (!(line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.amtstafel
                                || ((line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.VANews
                                     || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Blog
                                     || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Text || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Fremdeinträge)
                                    && (line.currentTimelineItem.nrOfItemsPerLine > 1 || line.currentTimelineItem.nrOfLines > 1))))
                        {
                            line.tgr = new TapGestureRecognizer();
                            // The handler reads line.tgr at tap time rather than a copy taken now,
                            // so the argument is the CommandParameter of whatever recognizer the
                            // line holds at that moment; a null parameter is passed on as null.
                            line.tgr.Tapped += (s, e) =>
                             {
                                 if (OnFotoClicked != null)
                                 {
                                     OnFotoClicked(this, (KioskLoadEventArgs)line.tgr.CommandParameter);
                                 }
                             };
                            // A positive exit tile id takes precedence over a PDF file: such a tap
                            // asks for the detail page of the item.
                            if (itemToShow.ExitScreensaverKachelId > 0)
                            {
                                line.tgr.CommandParameter = new KioskLoadEventArgs { TypeOfAction = ActionType.DetailPage, ActionValue = itemToShow };
                            }
                            else if (!string.IsNullOrEmpty(itemToShow.Datei) && !string.IsNullOrEmpty(itemToShow.DateiExtension) && itemToShow.DateiExtension.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Only a file whose extension ends with .pdf, in any letter case,
                                // becomes a file action; the size is not known here, so the text
                                // "unknown" is passed.
                                line.tgr.CommandParameter = new KioskLoadEventArgs { TypeOfAction = ActionType.File, ActionValue = new FileData { FileBez = itemToShow.Bezeichnung, FileUrl = itemToShow.Datei, FileSize = "unknown", FileExtension = itemToShow.DateiExtension, Item = itemToShow } };
                            }
                            else
                            {
                                // Any other item still gets a recognizer, and OnFotoClicked then
                                // receives null as its argument.
                                line.tgr.CommandParameter = null;
                            }
                            line.curView.GestureRecognizers.Add(line.tgr);
                        }

                        // Old children are removed only now, after the new view exists, and the
                        // new view becomes the layout's only child.
                        al.Children.Clear();
                        al.Children.Insert(0, line.curView);
                        al.ForceLayout();
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged with the method name and swallowed, so curView may already
                    // be null or the new view may not yet be in al.
                    Logger.Log("ShowKioskItem: " + e.ToString());
                }
            });
        }
        /// <summary>
        /// Fills line.KioskItems and line.CurrentKioskItem from line.currentTimelineItem and sets
        /// line.funktion and line.nextTimer; with no current timeline item nothing changes. The
        /// data requests wait on .Result, so the calling thread blocks until the response arrives.
        /// </summary>
        private void LoadTimelineItem(KioskLine line)
        {
            if (line.currentTimelineItem != null)
            {
                // Starts from the timeline item's duration; the paths below that find no data
                // lower it to 1.
                line.nextTimer = line.currentTimelineItem.duration;

                // A temporary KachelGruppeItem is used only to map funktiontypid to a
                // Gem2GoFunktion through getFunktion, whose text also names the data request.
                zentero.data.json.jsonGmdKonfig.KachelGruppeItem k = new zentero.data.json.jsonGmdKonfig.KachelGruppeItem { funktiontypid = line.currentTimelineItem.funktiontypid };
                line.funktion = k.getFunktion;
                if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Kiosk_Wetter)
                {
                    // All weather entries become one kiosk item carrying the whole list, so the
                    // line gets one weather item rather than one per entry.
                    List<jsonWetterInfo> jw = instanceHttpConnection.getDataList<jsonWetterInfo>(k.getFunktion.ToString()).Result;
                    if (jw != null && jw.Any())
                    {
                        List<kioskWetterItem> kwis = new List<kioskWetterItem>();
                        foreach (var ji in jw)
                        {
                            var kwi = new kioskWetterItem();
                            kwi.loadFromJson(instanceHttpConnection.Gnr, false, ji);
                            kwis.Add(kwi);
                        }
                        List<kioskItem> kis = new List<kioskItem> { new kioskItem { KioskWetter = kwis, Funktion = k.getFunktion.ToString(), ExitScreensaverKachelId = line.currentTimelineItem.exitScreensaverKachelId } };

                        line.KioskItems = kis;
                        line.CurrentKioskItem = line.KioskItems.FirstOrDefault();
                        return;
                    }

                    // With no weather data, a blank placeholder keeps CurrentKioskItem non-null,
                    // and nextTimer drops to 1 in place of the duration.
                    line.KioskItems = new List<kioskItem> { new kioskItem() };
                    line.CurrentKioskItem = line.KioskItems.FirstOrDefault();
                    line.nextTimer = 1;
                }
                else if (line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.Webservice || line.funktion == Gem2GoHttpConnection.Gem2GoFunktion.ScrollTickerText)
                {
                    // Webservice and ticker lines fetch nothing here, since ShowKioskItem reads
                    // the link and text from currentTimelineItem; the kiosk item carries only the
                    // name and exit tile id, and its Funktion is not set, unlike the other paths.
                    List<kioskItem> kis = new List<kioskItem>();
                    jsonKioskItem kiJson = new jsonKioskItem
                    {
                        bez = line.currentTimelineItem.bez
                    };
                    var ki = new kioskItem();
                    ki.loadFromJson(instanceHttpConnection.Gnr, false, kiJson);
                    ki.ExitScreensaverKachelId = line.currentTimelineItem.exitScreensaverKachelId;
                    kis.Add(ki);

                    line.KioskItems = kis;
                    line.CurrentKioskItem = line.KioskItems.FirstOrDefault();
                    return;
                }
                else
                {
                    // isslideshow and onrgnr are sent on every request. detailonr and typ are sent
                    // only when positive. typeids is sent only when the list has entries, joined
                    // by commas, e.g. [3, 7] gives "3,7".
                    List<KeyValuePair<string, string>> parms = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("isslideshow", "true") };
                    if (line.currentTimelineItem.detailonr > 0)
                    {
                        parms.Add(new KeyValuePair<string, string>("detailonr", line.currentTimelineItem.detailonr.ToString()));
                    }
                    parms.Add(new KeyValuePair<string, string>("onrgnr", line.currentTimelineItem.onrgnr.ToString()));

                    if (line.currentTimelineItem.typoonrs != null && line.currentTimelineItem.typoonrs.Any())
                    {
                        parms.Add(new KeyValuePair<string, string>("typeids", string.Join(",", line.currentTimelineItem.typoonrs)));
                    }
                    if (line.currentTimelineItem.typoonr > 0)
                    {
                        parms.Add(new KeyValuePair<string, string>("typ", line.currentTimelineItem.typoonr.ToString()));
                    }

                    List<jsonKioskItem> jkis = instanceHttpConnection.getDataList<jsonKioskItem>(k.getFunktion.ToString(), parms.ToArray()).Result;
                    // With nrofentries above 0, only entries with no end date (MinValue) or an end
                    // date after now are kept, then the first nrofentries of them; 0 or less means
                    // no limit.
                    if (line.currentTimelineItem.nrofentries > 0 && jkis != null)
                    {
                        jkis = jkis.Where(w => w.datumbis == DateTime.MinValue || ((w.datumbis != DateTime.MinValue) && (w.datumbis > DateTime.UtcNow))).Take(line.currentTimelineItem.nrofentries).ToList();
                    }

                    if (jkis != null && jkis.Any())
                    {
                        List<kioskItem> kis = new List<kioskItem>();
                        foreach (jsonKioskItem ji in jkis)
                        {
                            // Entries need a photo or a video URL. This check comes after Take, so
                            // fewer than nrofentries can remain: with a limit of 5 and two of the
                            // first five lacking both, 3 items are kept. The end-date test is
                            // repeated because it is the only one when there is no limit.
                            if (!string.IsNullOrEmpty(ji.foto) || !string.IsNullOrEmpty(ji.videourl))
                            {
                                if (ji.datumbis == DateTime.MinValue || (ji.datumbis != DateTime.MinValue && ji.datumbis >= DateTime.UtcNow))
                                {
                                    var ki = new kioskItem();
                                    ki.loadFromJson(instanceHttpConnection.Gnr, false, ji);
                                    ki.Funktion = k.getFunktion.ToString();
                                    ki.ExitScreensaverKachelId = line.currentTimelineItem.exitScreensaverKachelId;

                                    kis.Add(ki);
                                }
                            }
                        }
                        // If every entry was filtered out, the list is empty, CurrentKioskItem is
                        // null and nextTimer keeps the full duration; ShowKioskItem then leaves
                        // the old view in place.
                        line.KioskItems = kis;
                        line.CurrentKioskItem = line.KioskItems.FirstOrDefault();
                        return;
                    }

                    // No response or no entries gives a blank placeholder and nextTimer 1, as in
                    // the weather path.
                    line.KioskItems = new List<kioskItem> { new kioskItem() };
                    line.CurrentKioskItem = line.KioskItems.FirstOrDefault();
                    line.nextTimer = 1;
                }
            }
        }

    }
}
