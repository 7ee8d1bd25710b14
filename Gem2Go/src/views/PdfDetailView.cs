/*
 * Shows one official document taken from the loading data and builds the actions around it. On iOS
 * it does all its work on the main thread: it adds the action bar entries and then a full-width
 * web view that loads the document URL and routes link taps. On other platforms it downloads the
 * document on the calling thread and loads it into an SfPdfViewer. Then, on the main thread, the
 * viewer either becomes the whole page or is placed in slMain below the actions. Both branches
 * share itemData and the optional details action built from the sender item.
 */
using Gem2Go;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.SfPdfViewer.XForms;
using Syncfusion.XForms.ImageEditor;
using System;
using System.IO;
using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Stream = System.IO.Stream;

namespace Gem2Go.views
{
    /// <summary>
    /// A detail view for dateiItem sources, driven through the loadDetailData override.
    /// </summary>
    class PdfDetailView : MasterDetailView
    {
        private AutoResetEvent arePdfLoaded;
        /// <summary>
        /// This may be null, so every use in the web view handlers checks it first.
        /// </summary>
        private busyIndicatorView busyIndicator;
        /// <summary>
        /// Stays null until loadDetailData receives a dateiItem, and only then does getShareLink
        /// return a URL.
        /// </summary>
        public dateiItem itemData;

        public PdfDetailView(busyIndicatorView busyIndicator)
        {
            this.busyIndicator = busyIndicator;
            this.arePdfLoaded = new AutoResetEvent(false);
        }

        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Shares the document URL itself, and an empty string while no document is loaded.
        /// </summary>
        public override string getShareLink()
        {
            if (itemData != null)
            {
                return itemData.datei;
            }

            return "";
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        { 
            // Any source that is not a dateiItem leaves the view untouched, and nothing is built.
            if (data.SourceItem != null && data.SourceItem is dateiItem)
            {
                itemData = (data.SourceItem as dateiItem);

                LoadContentEventArgs detailPageLcde = null;
                // The details action exists only when the sender item carries board content in one
                // of three ways. An amtstafelItem needs non-blank Text. A kioskItem needs a
                // Funktion containing "amtstafel" and non-blank VorschauText. A highlightItem
                // needs a KachelFunktion string containing "amtstafel" and non-blank Text. For
                // example, a kioskItem whose Funktion contains "amtstafel" but whose VorschauText
                // is empty gets no details action.
                if((data.SenderItem is amtstafelItem && !string.IsNullOrWhiteSpace((data.SenderItem as amtstafelItem).Text))
                    || (data.SenderItem is kioskItem && !string.IsNullOrWhiteSpace((data.SenderItem as kioskItem).Funktion)
                        && (data.SenderItem as kioskItem).Funktion.Contains("amtstafel") && !string.IsNullOrWhiteSpace((data.SenderItem as kioskItem).VorschauText))
                    || (data.SenderItem is highlightItem && !string.IsNullOrWhiteSpace((data.SenderItem as highlightItem).KachelFunktion.ToString())
                        && (data.SenderItem as highlightItem).KachelFunktion.ToString().Contains("amtstafel") && !string.IsNullOrWhiteSpace((data.SenderItem as highlightItem).Text))
                    )
                {
                    detailPageLcde = new LoadContentEventArgs
                    {
                        Target = LoadContentEventArgs.SwitchTarget.GenericView,
                        TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.amtstafelDetail,
                        SourceItemData = data.SenderItem
                    };
                }

                // iOS shows the document in a web view, and every other platform uses the PDF
                // viewer in the else branch.
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The file action appears only when KioskGnr is exactly 0 and a URL
                        // exists.
                        if (App.KioskGnr == 0 && !string.IsNullOrEmpty(itemData.datei))
                        {
                            addActionBarItem(ActionType.File, new FileData { FileUrl = itemData.datei, FileSize = itemData.dateisize, FileBez = itemData.dateibez }, AppResourceTexts.lblFile);
                        }

                        if (detailPageLcde != null)
                        {
                            addActionBarItem(MasterDetailView.ActionType.DetailPage, detailPageLcde, AppResourceTexts.lblDetails);
                        }

                        // In both branches the action bar items are registered first and
                        // addActionsGrid comes after them.
                        addActionsGrid();

                        Logger.Log("htmlDetailView: Load WebView");
                        WebViewRender wvContent = new WebViewRender(false, false, true)
                        {
                            AllowZoom = true,
                            AllowLinkKlick = true,
                            NoWebViewResize = true,
                            NoBounces = true,
                            LoadMetaData = true,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        // A gray wrapper that fills the page and holds the web view.
                        StackLayout slWrapWebview = new StackLayout()
                        {
                            BackgroundColor = Color.Gray,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                        };
                        slWrapWebview.Children.Add(wvContent);
                        addContainer(ContainerType.FullWidth, slWrapWebview, false, true, true);

                        // Returning false lets the web view load the URL itself. Returning true
                        // means the view has taken over the navigation.
                        wvContent.OnNavigateTo += (s, u) =>
                        {  
                            if (u == null)
                                return false;

                            // A link on the same host as the document stays inside the app through
                            // htmlLinkDetail and is not opened in the web view.
                            if(u.Host == new Uri(itemData.datei).Host)
                            {
                                OnSwitchContent(this, new LoadContentEventArgs
                                {
                                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                    TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail,
                                    SourceItemData = new htmlLinkItem { Url = u.OriginalString }
                                });
                                return true;
                            }

                            // about:blank must load normally, so it is let through.
                            if (u.ToString().StartsWith("about:blank"))
                            {
                                return false;
                            }

                            // Absolute links on other hosts are handed to the web action.
                            if (u.IsAbsoluteUri)
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.Web, ActionValue = u.OriginalString});
                                return true;
                            }

                            // Any remaining URI, for example a relative one, is swallowed and
                            // nothing happens.
                            return true;
                        };

                        // The indicator is always updated on the main thread, whichever thread
                        // raises the event.
                        wvContent.OnLoadFinished += (s, u) =>
                        {
                            if (busyIndicator != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    busyIndicator.setLoading(false);
                                });
                            }
                        };

                        wvContent.OnLoadStarted += (s, u) =>
                        {
                            if (busyIndicator != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    busyIndicator.setLoading(true);
                                });
                            }
                        };

                        Logger.Log("htmlDetailView-Url: " + (itemData.datei ?? "<NULL>"));
                        // The source is set last, after all handlers are attached, so the first
                        // load's start and finish events reach them.
                        wvContent.Source = new UrlWebViewSource { Url = itemData.datei };
                    });
                }
                else
                {

                    // The viewer is created and filled off the UI thread, and only the layout work
                    // below is sent to the main thread.
                    SfPdfViewer pdfView = new SfPdfViewer();
                    pdfView.BackgroundColor = ThemeColor.Instance.White;
                    // In kiosk mode, links inside the PDF cannot be followed.
                    if (App.KioskGnr > 0)
                        pdfView.AllowHyperlinkNavigation = false;
                    pdfView.IsTextSelectionEnabled = true;
                    pdfView.Toolbar.Enabled = false;
                    pdfView.TextSelectionSettings.MenuOptions.Highlight.IsVisible = false;
                    pdfView.TextSelectionSettings.MenuOptions.Underline.IsVisible = false;
                    pdfView.TextSelectionSettings.MenuOptions.Strikethrough.IsVisible = false;
                    pdfView.HyperlinkClicked += PdfView_HyperlinkClicked;
                    // This blocks until the download finishes. The stream is rewound to position 0
                    // so the viewer reads it from the start.
                    Stream strmPdf = connection.getStreamFromUrl(itemData.datei).Result;
                    strmPdf.Seek(0, SeekOrigin.Begin);
                    pdfView.LoadDocument(strmPdf);
                    
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Places the viewer at the top left at full width. A height of -1 is
                        // AbsoluteLayout's auto-size value.
                        AbsoluteLayout.SetLayoutBounds(pdfView, new Xamarin.Forms.Rectangle(0, 0, 1, -1));
                        AbsoluteLayout.SetLayoutFlags(pdfView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

                        // In kiosk mode with no details action, the viewer replaces the whole page
                        // and no action bar is shown.
                        if(App.KioskGnr > 0 && detailPageLcde == null)
                        {
                            this.Content = pdfView;
                        }
                        else
                        {
                            // slMain is cleared first so a repeated load does not stack a second
                            // viewer.
                            slMain.Children.Clear();
                            // Outside kiosk mode (KioskGnr of 0 or less), the file action also
                            // carries the file extension, which the iOS branch does not pass.
                            if (!string.IsNullOrEmpty(itemData.datei) && App.KioskGnr <= 0)
                            {
                                addActionBarItem(ActionType.File, new FileData { FileUrl = itemData.datei, FileSize = itemData.dateisize, FileBez = itemData.dateibez, FileExtension = itemData.fileextenstion }, AppResourceTexts.lblFile);
                            }

                            if (detailPageLcde != null)
                            {
                                addActionBarItem(MasterDetailView.ActionType.DetailPage, detailPageLcde, AppResourceTexts.lblDetails);
                            }

                            addActionsGrid();
                            
                            slMain.Children.Add(pdfView);
                            // A gray spacer below the viewer whose height comes from
                            // GetBottomSpacerSize.
                            StackLayout spacer = new StackLayout { Spacing = 0 };
                            spacer.BackgroundColor = Xamarin.Forms.Color.FromHex("CECECE");
                            spacer.MinimumHeightRequest = spacer.HeightRequest = GetBottomSpacerSize();
                            slMain.Children.Add(spacer);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Marking the click as handled stops the viewer's own link handling, and the URI goes to
        /// the web action.
        /// </summary>
        private void PdfView_HyperlinkClicked(object sender, HyperlinkClickedEventArgs args)
        {
            args.Handled = true;
            OnSwitchContent(this, new ActionLoadEventArgs { TypeOfAction = ActionType.Web, ActionValue = args.Uri});
        }

        private void PdfView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            arePdfLoaded.Set();
        }
    }
}
