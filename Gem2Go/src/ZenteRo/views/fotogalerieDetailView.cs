/*
 * Loads one photo gallery from the server and builds its detail page: a header, a short teaser
 * that expands into a web view showing the full HTML, and a two-column grid of thumbnails.
 * loadDetailData runs off the main thread and queues UI work for each photo. For the first photo
 * it waits until the main thread has built the header, description and grid, so later photos only
 * add tiles. Only thumbnails that fit the first screen get an image URL at once, and
 * ScrollView_Scrolled fills in the rest as the grid scrolls into view. A tile's index in the grid
 * always equals its index in itemData, which both the scroll handler and the fullscreen view rely
 * on.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Sharpnado.Shadows;
using Syncfusion.XForms.Shimmer;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class fotogalerieDetailView : MasterDetailView
    {
        /// <summary>
        /// Carries the whole gallery list along with the tapped item, so the fullscreen view can
        /// page through all photos.
        /// </summary>
        public class LoadContentFotogalerieEventArgs : LoadContentEventArgs
        {
            public List<fotogalerieItem> GalerieItems { get; set; }

            public bool IsIdleTimerSlideshow { get; set; }

            public bool ShowFotoBez { get; set; }

            public LoadContentFotogalerieEventArgs() { }

        }

        /// <summary>
        /// Photos in load order; entry i belongs to the tile at position i in fotoContainer.
        /// </summary>
        List<fotogalerieItem> itemData;
        Xamarin.Forms.StackLayout slDescription;
        TextLabel lblDescription;
        Xamarin.Forms.FlexLayout fotoContainer;
        public fotogalerieDetailView() : base()
        {
            itemData = new List<fotogalerieItem>();
            // Loading of further thumbnails is driven by scrolling of the base view's scroll view.
            scrollView.Scrolled += ScrollView_Scrolled;
        }

        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Only thumbnail taps are handled. The tapped item arrives as the gesture's
        /// CommandParameter, and the fullscreen view gets it together with all items, with photo
        /// captions shown.
        /// </summary>
        protected override void DoSwitchContent(object sender, EventArgs e)
        {
            if (e is TappedEventArgs)
            {
                OnSwitchContent(sender, new LoadContentFotogalerieEventArgs() { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = (itemBase)((TappedEventArgs)e).Parameter, GalerieItems = itemData, ShowFotoBez = true });
            }
        }

        /// <summary>
        /// Fetches the items synchronously by blocking on Result. If this ran on the main thread,
        /// waiter.WaitOne would deadlock against the work queued with BeginInvokeOnMainThread.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, MasterDetailView.DetailLoadingData data)
        {
            List<jsonFotogalerieListItem> listDetail = connection.getDataList<jsonFotogalerieListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (listDetail != null)
            {
                bool thumbnailAdded = false;
                WebViewRender wvr = null;
                System.Threading.AutoResetEvent waiter = null;
                foreach (jsonFotogalerieListItem listItem in listDetail)
                {
                    // Items lacking either a thumbnail or a full photo URL are skipped and never
                    // reach itemData, so indexes stay aligned with grid tiles.
                    if (!string.IsNullOrEmpty(listItem.thumbnail) && !string.IsNullOrEmpty(((jsonDataItem)listItem).foto))
                    {
                        fotogalerieItem item = new fotogalerieItem();
                        item.loadFromJson(connection.Gnr, false, (jsonDataItem)listItem);
                        itemData.Add(item);
                        if (!thumbnailAdded)
                        {
                            // Only the first kept item gets a waiter, so the main-thread block
                            // below sees it as non-null and builds the page frame before adding
                            // the first tile.
                            waiter = new System.Threading.AutoResetEvent(false);
                        }
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The lambda reads the captured waiter variable. It is still set for
                            // the first item because the loop blocks on it, and it is already null
                            // for later items, so this setup runs once.
                            if (fotoContainer == null || waiter != null)
                            {
                                fotoContainer = new Xamarin.Forms.FlexLayout();

                                fotoContainer.AlignItems = Xamarin.Forms.FlexAlignItems.Center;
                                fotoContainer.AlignContent = Xamarin.Forms.FlexAlignContent.Center;
                                fotoContainer.Direction = Xamarin.Forms.FlexDirection.Row;
                                fotoContainer.FlowDirection = Xamarin.Forms.FlowDirection.LeftToRight;
                                fotoContainer.JustifyContent = Xamarin.Forms.FlexJustify.Start;
                                fotoContainer.Wrap = Xamarin.Forms.FlexWrap.Wrap;
                                fotoContainer.HorizontalOptions = Xamarin.Forms.LayoutOptions.StartAndExpand;

                                lblDescription = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                lblDescription.LineBreakMode = LineBreakMode.TailTruncation;
                                lblDescription.HorizontalTextAlignment = TextAlignment.Start;

                                TextLabel lblDescriptionMore = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
                                lblDescriptionMore.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorAction"));
                                lblDescriptionMore.HorizontalTextAlignment = TextAlignment.Start;

                                wvr = new WebViewRender(false, false, true) { IsVisible = false, AllowLinkKlick = true };
                                wvr.OnNavigateTo += (s, u) =>
                                {
                                    string url = u.ToString();
                                    // Returning true reports the link as handled; app-internal
                                    // links are routed to content loading by URL.
                                    if (url.StartsWith("zentero://")) {
                                        OnSwitchContent(this, new LoadContentByUrlEventArgs() { Url = url });
                                        Logger.Log.Invoke("intern Link: " + url);
                                        return true;
                                    }
                                    if (url.StartsWith("http") || url.StartsWith("mailto:") || url.StartsWith("tel")) {
                                        // Links to the image handlers open that image fullscreen
                                        // as a single-photo item. Other web, mail and phone links
                                        // are handed to the web action.
                                        if (url.ToLower().Contains("getimage.ashx") || url.ToLower().Contains("getremoteimage.ashx")) { OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.FullscreenFotoView, SourceItemData = new fotogalerieItem() { Foto = url } }); } else { OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = url }); }
                                        return true;
                                    }
                                    // Any other URL returns true, except about:blank, which
                                    // returns false.
                                    return url != "about:blank";
                                };

                                LoadStartElements(headerImage: null, headerTitle: item.GalleryBez);
                                slDescription = new Xamarin.Forms.StackLayout();
                                var slDescriptionText = new Xamarin.Forms.StackLayout { Padding = new Xamarin.Forms.Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0.0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0.0), Children = { lblDescription } };
                                slDescription.Children.Add(slDescriptionText);
                                slDescription.Children.Add(wvr);
                                addContainer(ContainerType.FullWidth, slDescription);
                                addContainer(ContainerType.FullWidth, fotoContainer);

                                string bez = item.GalleryText;
                                bool shortened = false;
                                // The teaser is plain text: tags are stripped, entities decoded
                                // and whitespace runs collapsed to one space before truncation.
                                bez = System.Text.RegularExpressions.Regex.Replace(bez, "<[^>]+>", "");
                                bez = System.Net.WebUtility.HtmlDecode(bez);
                                bez = System.Text.RegularExpressions.Regex.Replace(bez, @"[\s]+", " ");
                                bez = bez.Substring(0, Math.Min(100, bez.Length));
                                // A text of exactly 100 characters also counts as shortened. The
                                // cut goes back to just after the last space, "!", ".", "?" or
                                // "-": a last space at index 94 keeps 95 characters plus "...". If
                                // none of these characters occurs in the first 100, all 100 stay.
                                int cutIndex = bez.LastIndexOfAny(new char[] { ' ', '!', '.', '?', '-' }) + 1;
                                if ((shortened = (bez.Length == 100))) bez = bez.Substring(0, (cutIndex > 0) ? cutIndex : bez.Length) + "...";
                                lblDescription.Text = bez;
                                if (shortened)
                                {
                                    slDescriptionText.Children.Add(lblDescriptionMore);
                                    lblDescriptionMore.CustomFont = TextLabel.FontStyle.OpenSansBold;
                                    lblDescriptionMore.Text = AppResourceTexts.lblMehr;
                                    lblDescriptionMore.AltText = lblDescriptionMore.Text + " " + AppResourceTexts.lblSchaltfläche;
                                    var tapGestureRecognizer = new TapGestureRecognizer();
                                    // The full HTML travels as the tap parameter and replaces the
                                    // teaser in the web view; after that neither label becomes
                                    // visible again.
                                    tapGestureRecognizer.CommandParameter = item.GalleryText;
                                    tapGestureRecognizer.Tapped += (sender, e) =>
                                    {
                                        lblDescription.IsVisible = false;
                                        lblDescriptionMore.IsVisible = false;
                                        wvr.IsVisible = true;
                                        wvr.HtmlBodyContent = (string)((TappedEventArgs)e).Parameter;

                                    };
                                    lblDescription.GestureRecognizers.Add(tapGestureRecognizer);
                                    lblDescriptionMore.GestureRecognizers.Add(tapGestureRecognizer);
                                }
                            }


                            var tapGestureRecognizer2 = new TapGestureRecognizer();
                            tapGestureRecognizer2.CommandParameter = item;
                            tapGestureRecognizer2.Tapped += (sender, e) =>
                            {
                                DoSwitchContent(sender, e);
                            };

                            var AL = new AbsoluteLayout() { Padding = new Thickness(1.0, 1.0, 1.0, 1.0) };

                            var thumb = new CachedImageFF();
                            thumb.GestureRecognizers.Add(tapGestureRecognizer2);
                            // Half the container width less 2 units, plus the AbsoluteLayout's
                            // 1-unit padding on each side, yields two square tiles per row.
                            thumb.WidthRequest = thumb.HeightRequest = LayoutSettings.appContainerWidth / 2.0 - 2.0;

                            var shimmerBox = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                            // The shimmer colours alternate between the even and odd background,
                            // depending on how many container blocks the base view already holds.
                            shimmerBox.SetBinding(BoxView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 1 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

                            SfShimmer shimmer = new SfShimmer
                            {
                                CustomView = new Xamarin.Forms.Grid
                                {
                                    ColumnDefinitions = new ColumnDefinitionCollection
                                    {
                                        new ColumnDefinition { Width = GridLength.Star }

                                    },

                                    RowDefinitions = new RowDefinitionCollection
                                    {
                                        new RowDefinition { Height = GridLength.Star }
                                    },
                                    Children =
                                    {
                                        shimmerBox
                                }
                            }
                            };
                            shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                            shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(containerBlocks.Count % 2 == 1 ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                            shimmer.WidthRequest = thumb.WidthRequest;
                            shimmer.HeightRequest = thumb.HeightRequest;

                            // Once the image has loaded, the shimmer is stopped and hidden on the
                            // main thread, leaving the picture that was added above it.
                            thumb.AfterLoading += (object sender, EventArgs ev) =>
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    shimmer.IsActive = false;
                                    shimmer.IsVisible = false;
                                });
                            };

                            thumb.Aspect = Aspect.AspectFill;
                            // The shimmer must be child 0 and the image child 1, because
                            // ScrollView_Scrolled reads the image at Children[1].
                            AL.Children.Add(shimmer);
                            AL.Children.Add(thumb);

                            // The requested pixel size is the tile size in layout units times the
                            // display density.
                            int tnSize = (int)(thumb.WidthRequest * LayoutSettings.appDisplayDensity);
                            // Only tiles within the first screen get a URL now. With integer
                            // division, a container 800 high and 400 wide allows 800/200 = 4 rows,
                            // so tiles 0 to 7 load (count/2 up to 3) and tile 8 onward waits for
                            // scrolling.
                            if ((LayoutSettings.appContainerHeight) / (LayoutSettings.appContainerWidth / 2.0) > (fotoContainer.Children.Count / 2))
                            {
                                thumb.UrlSource = item.getResizedImageUrl(item.Thumbnail, tnSize, tnSize, true, true);
                                thumb.AltText = item.AltBez + " " + AppResourceTexts.sprclicktoopen;
                            }


                            // The order value equals the tile's index, which keeps display order
                            // identical to itemData order.
                            FlexLayout.SetOrder(AL, fotoContainer.Children.Count);

                            fotoContainer.Children.Add(AL);

                            // Releases the background loop after the first tile; for later items
                            // waiter is null here.
                            if (waiter != null) waiter.Set();
                        });
                        if (!thumbnailAdded && waiter != null)
                        {
                            // Blocks until the page frame exists, then clears waiter so later
                            // main-thread blocks skip the setup.
                            waiter.WaitOne();
                            waiter = null;
                            thumbnailAdded = true;
                        }
                    }
                }
            }
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Bottom edge of the viewport in content coordinates, counted with the grid's top
            // offset; for example, ScrollY 300, grid top 200 and height 800 give 1300.
            if (fotoContainer == null) return;
            int visibleHeight = (int)(e.ScrollY + fotoContainer.Bounds.Top + LayoutSettings.appContainerHeight);
            var fotoSize = (int)((LayoutSettings.appContainerWidth / 2.0 - 2.0) * LayoutSettings.appDisplayDensity);

            // Rows are half the container width tall. With width 400, the 1300 above gives
            // ceil(6.5) = 7 rows, so the first 14 tiles are checked.
            int visibleRows = (int)Math.Ceiling(visibleHeight / (LayoutSettings.appContainerWidth / 2.0));
            for (int i = 0; i < visibleRows * 2 && i < fotoContainer.Children.Count; i++)
            {
                // Tiles that already have a URL are left alone. The rest load the full photo URL,
                // not the thumbnail, resized to the tile's pixel size.
                if (String.IsNullOrEmpty(((CachedImageFF)((AbsoluteLayout)fotoContainer.Children[i]).Children[1]).UrlSource))
                {
                    ((CachedImageFF)((AbsoluteLayout)fotoContainer.Children[i]).Children[1]).UrlSource = itemData[i].getResizedImageUrl(itemData[i].Foto, fotoSize, fotoSize, true, true);
                }

            }
        }
    }
}
