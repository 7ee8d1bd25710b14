using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Gem2Go;
using Gem2Go.Api.TalberexMobileApi;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// Content is set to an AbsoluteLayout in the constructor, and later code casts base.Content
    /// back to AbsoluteLayout, so Content must stay that layout.
    /// </summary>
    public class fotoView : ViewContainer
    {
        /// <summary>
        /// switchFoto and the arrow visibility both work from GalerieItems.IndexOf(CurrentItem), so
        /// the item passed to LoadDetailData must be an element of this list. A null list disables
        /// switching and leaves the arrows as they are.
        /// </summary>
        public List<zentero.data.sql.fotogalerieItem> GalerieItems { get; set; }
        /// <summary>
        /// The constructor reads this flag to decide whether to build the close, arrow and share
        /// controls. Changing it later does not add or remove them, but it does change how
        /// switchFoto and LoadDetailData behave.
        /// </summary>
        public bool IsIdleTimerSlideshow { get; set; }
        /// <summary>
        /// When true, the item's Bezeichnung is put in front of the caption. This happens only for
        /// URLs that contain "getimage".
        /// </summary>
        public bool ShowFotoBez { get; set; }

        /// <summary>
        /// Used only for the "fotoinfo" request in LoadDetailData.
        /// </summary>
        private zentero.data.Gem2GoHttpConnection instanceHttpConnection;
        /// <summary>
        /// Set at the start of LoadDetailData. The share handler reads CurrentItem.Foto, so a photo
        /// must be loaded before share can be tapped.
        /// </summary>
        private zentero.data.sql.fotogalerieItem CurrentItem { get; set; }
        /// <summary>
        /// Raised through tgr, which sits on the close button and, in slideshow mode, on every
        /// loaded image.
        /// </summary>
        public delegate void FotoClicked(object sender, EventArgs e);
        public event FotoClicked OnFotoClicked;
        public delegate void FotoZoomed(object sender, bool zoomedIn);
        public event FotoZoomed OnFotoZoomed;

        /// <summary>
        /// The arrows and imgClose stay null in slideshow mode. imgShare also stays null when
        /// App.KioskGnr is not 0.
        /// </summary>
        FontAwesomeIconTextLabel lblArrowLeft;
        FontAwesomeIconTextLabel lblArrowRight;
        /// <summary>
        /// Holds the zoom containers. The newest container is always inserted at index 0.
        /// </summary>
        AbsoluteLayout alImgView;
        ActionImage imgClose, imgShare;
        PinchToZoomContainer zoomContainer;
        TextLabel lblFotoCopyright, lblFotoBez;
        StackLayout slFotoContainer;
        TapGestureRecognizer tgr, tgrShare;

        public fotoView(zentero.data.Gem2GoHttpConnection instanceHttpConnection, bool runAsIdleTimerSlideshow = false)
        {
            this.instanceHttpConnection = instanceHttpConnection;
            this.IsIdleTimerSlideshow = runAsIdleTimerSlideshow;
            this.BackgroundColor = Color.Black;

            // One recognizer is shared by the close button and every slideshow image, so all of
            // them raise the same event.
            tgr = new TapGestureRecognizer();
            //Singletap for close foto with GestureRecognizer
            tgr.Tapped += (s, e) =>
            {
                OnFotoClicked?.Invoke(this, e);
            };

            //Root Layout Absolut
            AbsoluteLayout root = new AbsoluteLayout();
            // Bounds (0,0,1,1) with the All flag make the root fill the whole view.
            AbsoluteLayout.SetLayoutBounds(root, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(root, AbsoluteLayoutFlags.All);

            //Image Absolutes Layout (Background for zooming value... running under the actual image)
            alImgView = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);
            // alImgView is added before any control, so the buttons, arrows and overlay added
            // later are drawn on top of the image.
            root.Children.Add(alImgView);
            base.Content = root;

            //Image close button
            if (!IsIdleTimerSlideshow)
            {
                imgClose = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FATimes, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
                imgClose.CircleSize = 47;
                imgClose.GestureRecognizers.Add(tgr);
                imgClose.AltText = AppResourceTexts.sprclosefullscreen;
                // The proportional position 0.95, 0.03 places the button near the top right
                // corner.
                AbsoluteLayout.SetLayoutBounds(imgClose, new Rectangle(0.95, 0.03, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(imgClose, AbsoluteLayoutFlags.PositionProportional);
                ((AbsoluteLayout)base.Content).Children.Add(imgClose);

                //Arrows for switching images
                lblArrowLeft = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightSettings);
                lblArrowLeft.Text = FontAwesome.FAChevronLeft;
                lblArrowLeft.TextColor = Color.White;
                lblArrowLeft.AltText = AppResourceTexts.lblZurueck;
                AbsoluteLayout.SetLayoutBounds(lblArrowLeft, new Rectangle(0.05, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(lblArrowLeft, AbsoluteLayoutFlags.PositionProportional);
                ((AbsoluteLayout)base.Content).Children.Add(lblArrowLeft);
                // Both arrows start hidden and moved out of bounds. LoadDetailData brings them
                // back by setting TranslationX to 0.
                lblArrowLeft.IsVisible = false;
                lblArrowLeft.TranslationX = LayoutSettings.appContainerOutOfBounds;
                TapGestureRecognizer lblTgLeft = new TapGestureRecognizer();
                lblTgLeft.Tapped += (s, e) =>
                {
                    // isArrow must be true, because outside slideshow mode switchFoto ignores any
                    // call that does not come from an arrow.
                    switchFoto(false, true);
                };
                lblArrowLeft.GestureRecognizers.Add(lblTgLeft);

                lblArrowRight = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightSettings);
                lblArrowRight.Text = FontAwesome.FAChevronRight;
                lblArrowRight.TextColor = Color.White;
                lblArrowRight.AltText = AppResourceTexts.lblWeiter;
                AbsoluteLayout.SetLayoutBounds(lblArrowRight, new Rectangle(0.95, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(lblArrowRight, AbsoluteLayoutFlags.PositionProportional);
                ((AbsoluteLayout)base.Content).Children.Add(lblArrowRight);
                lblArrowRight.IsVisible = false;
                lblArrowRight.TranslationX = LayoutSettings.appContainerOutOfBounds;
                TapGestureRecognizer lblTgRight = new TapGestureRecognizer();
                lblTgRight.Tapped += (s, e) =>
                {
                    switchFoto(true, true);
                };
                lblArrowRight.GestureRecognizers.Add(lblTgRight);
            }//end if runAsIdleTimerSlideShow

            //Labels Foto Copyright & Foto Bezeichnung
            lblFotoCopyright = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFotoOverlay);
            lblFotoCopyright.VerticalOptions = LayoutOptions.FillAndExpand;
            lblFotoCopyright.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblFotoCopyright.IsVisible = false;
            lblFotoBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFotoOverlay);
            lblFotoBez.VerticalOptions = LayoutOptions.FillAndExpand;
            lblFotoBez.HorizontalOptions = LayoutOptions.StartAndExpand;
            // The caption wraps at word boundaries and is limited to 7 lines.
            lblFotoBez.Lines = 7;
            lblFotoBez.LineBreakMode = LineBreakMode.WordWrap;
            lblFotoBez.IsVisible = false;

            //StackLayout Container for Labels
            slFotoContainer = new StackLayout
            {
                Spacing = 0,
                IsVisible = false,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.5
            };

            // On iOS only, the overlay gets 6 units of bottom padding.
            if (Device.RuntimePlatform == "iOS")
            {
                slFotoContainer.Padding = new Thickness(0, 0, 0, 6);
            }

            // Position (0,1) with the PositionProportional flag anchors the auto-sized overlay to
            // the bottom left.
            AbsoluteLayout.SetLayoutBounds(slFotoContainer, new Rectangle(0, 1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(slFotoContainer, AbsoluteLayoutFlags.PositionProportional);

            Grid gFotoOverlay = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.75, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.25, GridUnitType.Star)
                    },
                },
                RowDefinitions =
                {
                    new RowDefinition
                    {
                         Height = GridLength.Auto
                    },
                    new RowDefinition
                    {
                        Height = GridLength.Auto
                    }
                },
                VerticalOptions = LayoutOptions.EndAndExpand,
                RowSpacing = 6,
                ColumnSpacing = 0
            };
            gFotoOverlay.Children.Add(lblFotoBez, 0, 0);
            gFotoOverlay.Children.Add(lblFotoCopyright, 0, 1);

            slFotoContainer.Children.Add(gFotoOverlay);
            (base.Content as AbsoluteLayout).Children.Add(slFotoContainer);

            // The share button is built only outside slideshow mode and only when App.KioskGnr is
            // 0.
            if (!IsIdleTimerSlideshow && App.KioskGnr == 0)
            {
                imgShare = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAShareAlt, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidActionClose);
                imgShare.CircleSize = 47;

                tgrShare = new TapGestureRecognizer();
                tgrShare.Tapped += (s, e) =>
                {
                    // The URL is cut at the first "&cts", then at the first "&cropping". For
                    // example, "a?id=1&cropping=x&cts=2" becomes "a?id=1&cropping=x" and then
                    // "a?id=1". Because the test is > 0, a match at position 0 is not cut.
                    string fotoUrltShare = CurrentItem.Foto;
                    if (fotoUrltShare.IndexOf("&cts") > 0)
                        fotoUrltShare = fotoUrltShare.Substring(0, fotoUrltShare.IndexOf("&cts"));
                    if (fotoUrltShare.IndexOf("&cropping") > 0)
                        fotoUrltShare = fotoUrltShare.Substring(0, fotoUrltShare.IndexOf("&cropping"));

                    // The share title is GalleryBez, or an empty string when GalleryBez is null or
                    // empty.
                    App.ShareUrl?.Invoke(!string.IsNullOrEmpty(CurrentItem.GalleryBez)?CurrentItem.GalleryBez:"", fotoUrltShare);
                };
                imgShare.GestureRecognizers.Add(tgrShare);
                imgShare.FAMargin = new Thickness(-3, 0, 0, 0);
                imgShare.AltText = AppResourceTexts.lblTeilen;
                AbsoluteLayout.SetLayoutBounds(imgShare, new Rectangle(0.95, 0.99, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(imgShare, AbsoluteLayoutFlags.PositionProportional);
                ((AbsoluteLayout)base.Content).Children.Add(imgShare);
            }
        }//End constructor

        /// <summary>
        /// The guard returns without change in three cases: GalerieItems is null, the call is not
        /// from an arrow outside slideshow mode, or the slideshow image is zoomed in (Scale &gt;
        /// 1), so a zoomed photo is never replaced.
        /// </summary>
        public void switchFoto(bool forward, bool isArrow = false)
        {
            //Outside the slideshow only the arrows switch fotos

            if ((GalerieItems == null) || (!IsIdleTimerSlideshow && !isArrow) || (IsIdleTimerSlideshow && zoomContainer != null && zoomContainer.img != null && zoomContainer.img.Scale > 1))
                return;

            // The index is negative when CurrentItem is null or not in the list. In that case the
            // method throws before it moves anywhere.
            int fotoIdx = GalerieItems.IndexOf(CurrentItem);
            zentero.data.Logger.Log(string.Format("FotoIdx:{0}", fotoIdx));
            if (fotoIdx < 0)
                throw new Exception("--should not happen / check code--");

            // With 5 items and index 4, forward gives 5. In slideshow mode 5 wraps to 0. Otherwise
            // 5 fails the range check and nothing loads. Backward from 0 gives -1, which never
            // wraps.
            fotoIdx += (forward) ? 1 : -1;
            if (IsIdleTimerSlideshow && fotoIdx == GalerieItems.Count)
                fotoIdx = 0;
            if (fotoIdx >= 0 && fotoIdx < GalerieItems.Count)
            {
                LoadDetailData(GalerieItems[fotoIdx]);
            }
        }//End switchFoto

        /// <summary>
        /// Makes fotoItem current, builds a new zoomable image for it, clears and refills the
        /// overlay from fotoinfo, and sets the arrow visibility. Every photo change, including
        /// those from switchFoto and the orientation handler, ends here.
        /// </summary>
        public async void LoadDetailData(zentero.data.sql.fotogalerieItem fotoItem)
        {
            CurrentItem = fotoItem;

            //Get Foto information with foto URL "fotoinfo"
            List<zentero.data.json.jsonFotoInfo> fotoInfo = null;
            // The ToLower comparison makes the "getimage" test case-insensitive. Other URLs get no
            // fotoinfo, and their overlay stays hidden.
            if (fotoItem.Foto.ToLower().Contains("getimage"))
            {
                // The request runs on a worker task, and this method awaits the list before the
                // image is built. The photo URL is escaped with Uri.EscapeDataString and sent as
                // "fotourl".
                var taskFotoInfo = Task<List<zentero.data.json.jsonFotoInfo>>.Factory.StartNew(() =>
                {
                    return instanceHttpConnection.getDataList<zentero.data.json.jsonFotoInfo>("fotoinfo"
                        , new KeyValuePair<string, string>("fotourl", Uri.EscapeDataString(fotoItem.Foto))
                    ).Result;
                });
                try
                {
                    fotoInfo = await taskFotoInfo;
                }
                catch (Exception)
                {
                    fotoInfo = null;
                }
                if (CurrentItem != fotoItem)
                    return;
            }
            // Children[0] is still the previous container at this point. The fade is asynchronous,
            // and the new container is inserted at index 0 before the fade ends, so the old one
            // has moved to index 1 when the continuation runs. The continuation then removes every
            // child after index 0 and keeps only the new image.
            if (alImgView.Children.Count > 0)
            {
                alImgView.Children[0].FadeTo(0, App.IsAnimationEnabled() ? (uint)250 : (uint)0).ContinueWith(x => Device.BeginInvokeOnMainThread(() =>
                {
                    while (alImgView.Children.Count > 1)
                    {
                        alImgView.Children.RemoveAt(1);
                    }
                }));
            }

            
            // True only when the first fotoinfo entry has typid 2. This flag, like slideshow mode,
            // decides whether the zoom and orientation handlers are attached and what third
            // argument the container gets.
            bool isGallerieFoto = fotoInfo != null && fotoInfo.Any() && fotoInfo[0].typid == 2;
            CachedImageFF curImage = new CachedImageFF() { Aspect = Aspect.AspectFit };
            // The image starts at opacity 0 and fades in only after it has loaded. OnContentLoaded
            // is then called with null.
            curImage.AfterLoading += (s, e) =>
            {
                curImage.FadeTo(1, App.IsAnimationEnabled() ? (uint)250 : (uint)0);
                OnContentLoaded(null);
            };
            curImage.WidthRequest = LayoutSettings.appContainerWidth;
            curImage.HeightRequest = LayoutSettings.appContainerHeight;
            // The requested pixel size is the container size times the display density, cast to
            // int. For example, 400 x 700 at density 2.5 gives 1000 x 1750.
            curImage.UrlSource = fotoItem.getResizedImageUrl(fotoItem.Foto, (int)(LayoutSettings.appContainerWidth * LayoutSettings.appDisplayDensity), (int)(LayoutSettings.appContainerHeight * LayoutSettings.appDisplayDensity), false);
            if (!string.IsNullOrEmpty(fotoItem.AltBez))
                curImage.AltText = fotoItem.AltBez;
            

            if (IsIdleTimerSlideshow || isGallerieFoto)
            {
                curImage.OnFotoZoomed += CurImage_OnFotoZoomed;
                curImage.OnOrientationChanged += CurImage_OnOrientationChanged;
            }

            // The second argument is true outside slideshow mode. The third is true in slideshow
            // mode or for a gallery photo.
            zoomContainer = new PinchToZoomContainer(curImage, !IsIdleTimerSlideshow, IsIdleTimerSlideshow || isGallerieFoto);
            AbsoluteLayout.SetLayoutBounds(zoomContainer, new Rectangle(0.5, 0.5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(zoomContainer, AbsoluteLayoutFlags.All);

            if (IsIdleTimerSlideshow)
            {
                // In slideshow mode a tap anywhere on the image raises OnFotoClicked.
                curImage.GestureRecognizers.Add(tgr);
            }

            // Opacity is set to 0 before the insert, so the image stays invisible until
            // AfterLoading fades it in. At index 0 it is drawn beneath the fading previous image.
            curImage.Opacity = 0;
            alImgView.Children.Insert(0, zoomContainer);

            // The overlay is hidden on every load, so a caption from the previous photo never
            // stays on a photo without info. The code below shows it again only when it has text.
            lblFotoBez.IsVisible = false;
            lblFotoCopyright.IsVisible = false;
            slFotoContainer.IsVisible = false;
            (base.Content as AbsoluteLayout).ForceLayout();

            if (fotoItem.Foto.ToLower().Contains("getimage"))
            {
                // Posted to the main thread because it changes labels and layout.
                Device.BeginInvokeOnMainThread(() =>
                {

                    //"initial bez" from Card-Text if GalerieItem.Bezeichnung is set but fotoInfo does not return any description
                    if (ShowFotoBez && !string.IsNullOrEmpty(fotoItem.Bezeichnung))
                    {
                        //"initial bez" from Card is put in front of the editor's description
                        if (fotoInfo != null && fotoInfo.Any())
                        {
                            // With Bezeichnung "A" and bez "B", the caption becomes "A\r\nB". With
                            // an empty bez it becomes just "A".
                            fotoInfo[0].bez = fotoItem.Bezeichnung + ((!string.IsNullOrEmpty(fotoInfo[0].bez)) ? ("\r\n" + fotoInfo[0].bez) : "");
                        }
                        else
                        {
                            //only initial card bez is set:
                            fotoInfo = new List<zentero.data.json.jsonFotoInfo>();
                            fotoInfo.Add(new zentero.data.json.jsonFotoInfo
                            {
                                bez = fotoItem.Bezeichnung
                            });
                        }
                    }

                    //fotoinfo update updateable descriptions by editor
                    if (fotoInfo != null && fotoInfo.Any())
                    {
                        if (lblFotoBez != null && !string.IsNullOrEmpty(fotoInfo[0].bez))
                        {
                            lblFotoBez.Text = fotoInfo[0].bez;
                            lblFotoBez.IsVisible = true;
                            slFotoContainer.IsVisible = true;
                        }
                        if (lblFotoCopyright != null && !string.IsNullOrEmpty(fotoInfo[0].copyright))
                        {
                            // "©" plus a space is added only when the text does not already start
                            // with "©". For example, "X" becomes "© X".
                            lblFotoCopyright.Text = (!fotoInfo[0].copyright.StartsWith("©") ? "© " : "") + fotoInfo[0].copyright;
                            lblFotoCopyright.IsVisible = true;
                            slFotoContainer.IsVisible = true;
                        }
                        // An altbez from fotoinfo replaces the AltBez taken from the item.
                        if (curImage != null && !string.IsNullOrEmpty(fotoInfo[0].altbez))
                            curImage.AltText = fotoInfo[0].altbez;
                    }

                    (base.Content as AbsoluteLayout).ForceLayout();
                });
            }
            //arrows for switching images
            if (!IsIdleTimerSlideshow && (GalerieItems != null && GalerieItems.Count > 1 && CurrentItem != null))
            {
                // The left arrow shows when the index is above 0. The right arrow shows when the
                // index is below Count - 1. With 3 items, index 0 shows only the right arrow and
                // index 2 shows only the left. With a single item the whole block is skipped.
                if (lblArrowLeft != null)
                {
                    lblArrowLeft.TranslationX = (GalerieItems.IndexOf(CurrentItem) > 0) ? 0 : LayoutSettings.appContainerOutOfBounds;
                    lblArrowLeft.IsVisible = (GalerieItems.IndexOf(CurrentItem) > 0);
                }
                if (lblArrowRight != null)
                {
                    lblArrowRight.TranslationX = GalerieItems.IndexOf(CurrentItem) < (GalerieItems.Count - 1) ? 0 : LayoutSettings.appContainerOutOfBounds;
                    lblArrowRight.IsVisible = GalerieItems.IndexOf(CurrentItem) < GalerieItems.Count - 1;
                }
            }
            return;
        }//End Load

        /// <summary>
        /// Acts only in slideshow mode on iOS. It clears every container and reloads CurrentItem,
        /// so the new image is sized with the current LayoutSettings values. Because the layout is
        /// already empty, LoadDetailData skips its fade-out step.
        /// </summary>
        private void CurImage_OnOrientationChanged(object sender, double width, double height)
        {
            if (IsIdleTimerSlideshow && Device.RuntimePlatform == "iOS" && alImgView != null && zoomContainer != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    alImgView.Children.Clear();
                    AbsoluteLayout.SetLayoutBounds(alImgView, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(alImgView, AbsoluteLayoutFlags.All);
                    LoadDetailData(CurrentItem);
                });
            }
        }

        private void CurImage_OnFotoZoomed(object sender, bool zoomedIn)
        {
        }

        /// <summary>
        /// Raises OnFotoClicked with this view as sender, and only when there are subscribers.
        /// </summary>
        void OnCloseTapped(object s, EventArgs e)
        {
            if (OnFotoClicked != null)
                OnFotoClicked(this, e);
        }

        /// <summary>
        /// Passes isArrow true so the call gets past the guard in switchFoto outside slideshow
        /// mode.
        /// </summary>
        void OnArrowLeftTapped(object s, EventArgs e)
        {
            switchFoto(false, true);
        }

        void OnArrowRightTapped(object s, EventArgs e)
        {
            switchFoto(true, true);
        }

        /// <summary>
        /// Builds the same title and trimmed URL as the share tap handler in the constructor. Like
        /// that handler, it needs CurrentItem to be set.
        /// </summary>
        void OnShareTapped(object s, EventArgs e)
        {
            string fotoUrltShare = CurrentItem.Foto;
            if (fotoUrltShare.IndexOf("&cts") > 0)
                fotoUrltShare = fotoUrltShare.Substring(0, fotoUrltShare.IndexOf("&cts"));
            if (fotoUrltShare.IndexOf("&cropping") > 0)
                fotoUrltShare = fotoUrltShare.Substring(0, fotoUrltShare.IndexOf("&cropping"));

            App.ShareUrl?.Invoke(!string.IsNullOrEmpty(CurrentItem.GalleryBez) ? CurrentItem.GalleryBez : "", fotoUrltShare);

        }
    }
}
