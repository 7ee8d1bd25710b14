/*
 * Shows one news entry: loadDetailData fetches the entry over the shared connection and, in bonus
 * mode, one linked business, then posts all UI work to the main thread. There the entry becomes a
 * newsItem, and an action bar with an optional file download and a header with image and title are
 * built. The body is then either an embedded browser for campaign links or an HTML text block.
 * GetUnternehmen builds the tappable business row that follows the text. Usage is tracked on a
 * separate task whenever the entry has an extra tracking id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.Shimmer;
using Xamarin.Forms;
using static Gem2Go.AppResourceTexts;

namespace Gem2Go.views
{
    public class newsDetailView : MasterDetailView
    {
        /// <summary>
        /// Linked business, filled before the main-thread delegate runs and read inside it. It
        /// stays null when bonus mode is off, when the entry has no positive gsonr, or when the
        /// lookup does not return exactly one item.
        /// </summary>
        gelbeseiteItem gsItemData;

        public newsDetailView()
        {
        }

        /// <summary>
        /// Always reports that the page can be shared.
        /// </summary>
        public override bool CanShare()
        {
            return true;
        }

        /// <summary>
        /// Both fetches block on .Result, so the network work finishes before any view is touched,
        /// and all view creation is posted through Device.BeginInvokeOnMainThread. Nothing is shown
        /// unless the fetch returns exactly one entry; a null, empty or multi-item result leaves
        /// the page unchanged.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // RSS entries switch to the RSS detail function. That choice later decides the
            // endpoint name, the tracked view name and whether the full-article link is appended.
            Gem2GoHttpConnection.Gem2GoFunktion usedFunktion = data.Funktion;
            if (data.SourceItem != null && data.SourceItem is newsItem && ((newsItem)data.SourceItem).IsRss == 1)
            {
                usedFunktion = Gem2GoHttpConnection.Gem2GoFunktion.GloableCachedIndexNewsRssDetail;
            }

            // The plain news detail function is requested under the name "news", and every other
            // function by its enum name. For example, an RSS source item is requested as
            // GloableCachedIndexNewsRssDetail. Both parameters carry the numbers as strings.
            List<jsonNewsListItem> newslist = connection.getDataList<jsonNewsListItem>(usedFunktion == Gem2GoHttpConnection.Gem2GoFunktion.GloableCachedIndexNewsDetail ? "news" : usedFunktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
            if (newslist != null && newslist.Count == 1)
            {
                // The business lookup runs before the UI delegate so that gsItemData is ready when
                // the row is built. It uses the entry's gsonr as the detail number but keeps the
                // request's DetailOnrGnr.
                if (Tools.IsBonusWorld && newslist[0].gsonr > 0) {
                    List<jsonGelbeSeiteListItem> currentItemsGS = connection.getDataList<jsonGelbeSeiteListItem>(Gem2GoHttpConnection.Gem2GoFunktion.bonusweltunternehmen.ToString(),
                        new KeyValuePair<string, string>("detailonr", newslist[0].gsonr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
                    if (currentItemsGS != null && currentItemsGS.Count == 1) {
                        gsItemData = new gelbeseiteItem();
                        gsItemData.loadFromJson(connection.Gnr, jsonIsList: false, currentItemsGS[0]);
                    }
                }

                // Everything below creates or changes views, so it is posted to the main thread.
                // The delegate captures newslist, usedFunktion and connection from this call.
                Device.BeginInvokeOnMainThread(delegate
                {
                    newsItem itemData = new newsItem();
                    itemData.loadFromJson(connection.Gnr, jsonIsList: false, newslist[0]);

                    // Datei Download
                    if (!string.IsNullOrEmpty(itemData.Datei))
                    {
                        // The file action is added before LoadStartElements because
                        // hasActionBarItems decides whether the header drops its top border.
                        addActionBarItem(ActionType.File, new FileData
                        {
                            FileUrl = itemData.Datei,
                            FileSize = itemData.DateiSize,
                            FileBez = itemData.DateiBez,
                            FileExtension = itemData.DateiExtension
                        }, lblFile);
                    }

                    // UI zusammen bauen
                    LoadStartElements(itemData.BildUrl, itemData.Title, coloredBackground: !hasActionBarItems());
                    addActionsGrid();
                    // Collects the HTML body. It stays empty when there is no external link, no
                    // news text and no RSS link, and then no text container is added.
                    string detailText = "";

                    if (!string.IsNullOrEmpty(itemData.ExternalLink))
                    {
                        // A link matching either campaign pattern replaces the whole page content
                        // with a browser. The method then returns early, so no text, business row
                        // or second tracking call follows.
                        if ((itemData.ExternalLink.Contains("campaigns-one.example/kampagne/") || itemData.ExternalLink.Contains("campaigns-two.example/kampagne/")))
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                // On Android a stock WebView is used. Its Navigating handler
                                // cancels every well-formed absolute URL and reroutes it; relative
                                // or malformed URLs are not cancelled and load in place.
                                WebView wvNative = new WebView();
                                wvNative.VerticalOptions = LayoutOptions.FillAndExpand;
                                wvNative.HorizontalOptions = LayoutOptions.FillAndExpand;

                                wvNative.Source = itemData.ExternalLink;
                                this.Content = wvNative;
                                wvNative.Navigating += (sender, ev) =>
                                {
                                    if (Uri.IsWellFormedUriString(ev.Url, UriKind.Absolute))
                                    {
                                        // Only hosts are compared, so any path or query on the
                                        // campaign host opens in the generic HTML link view.
                                        if (new Uri(ev.Url).Host == new Uri(itemData.ExternalLink).Host)
                                        {
                                            OnSwitchContent(this, new LoadContentEventArgs
                                            {
                                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail,
                                                SourceItemData = new htmlLinkItem()
                                                {
                                                    Url = ev.Url
                                                }
                                            });
                                        }
                                        else if (new Uri(ev.Url).IsAbsoluteUri)
                                        {
                                            OnSwitchContent(this, new ActionLoadEventArgs
                                            {
                                                TypeOfAction = ActionType.Web,
                                                ActionValue = ev.Url
                                            });
                                        }

                                        // Cancelled in both branches, so the browser itself never
                                        // follows a well-formed absolute link.
                                        ev.Cancel = true;
                                    }
                                };
                            }
                            else
                            {
                                Logger.Log("htmlDetailView: Load WebView");
                                // Other platforms use WebViewRender with the campaign URL as a
                                // direct source. The handler returns false for null, for route
                                // links and for about:blank, and true in every other case.
                                WebViewRender wvNative = new WebViewRender()
                                {
                                    AllowLinkKlick = true,
                                    NoWebViewResize = true,
                                    NoBounces = true,
                                    LoadMetaData = true,
                                    IsDirectSource = true
                                };
                                wvNative.VerticalOptions = LayoutOptions.FillAndExpand;
                                wvNative.HorizontalOptions = LayoutOptions.FillAndExpand;

                                this.Content = wvNative;
                                wvNative.OnNavigateTo += (s, u) =>
                                {
                                    // A null URI or a link starting with the route prefix returns
                                    // false before the host check, which also keeps u.Host from
                                    // being read on null.
                                    if (u == null || (u.OriginalString != null && u.OriginalString.StartsWith("https://wegfinder.at/route/from")))
                                        return false;
                                    // Same rule as on Android: a matching host opens the URL in
                                    // the generic HTML link view.
                                    if (u.Host == new Uri(itemData.ExternalLink).Host)
                                    {
                                        OnSwitchContent(this, new LoadContentEventArgs
                                        {
                                            Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.htmlLinkDetail,
                                            SourceItemData = new htmlLinkItem()
                                            {
                                                Url = u.OriginalString
                                            }
                                        });
                                        return true;
                                    }

                                    // about:blank is tested only after the host comparison.
                                    if (u.ToString().StartsWith("about:blank"))
                                        return false;
                                    // Other absolute URIs go to the web action; relative ones fall
                                    // through and also return true.
                                    if (u.IsAbsoluteUri)
                                    {
                                        OnSwitchContent(this, new ActionLoadEventArgs
                                        {
                                            TypeOfAction = ActionType.Web,
                                            ActionValue = u.OriginalString
                                        });
                                        return true;
                                    }

                                    return true;
                                };

                                // Source is set only after OnNavigateTo is attached, so the
                                // handler is already in place when loading starts.
                                wvNative.Source = itemData.ExternalLink;
                            }

                            // Tracking is repeated here because the return below skips the call at
                            // the end of the delegate. It runs on its own task, and any exception
                            // is only logged.
                            if (itemData.Extrapiwikid > 0)
                            {
                                Task extraTracking = new TaskFactory().StartNew(() =>
                                {
                                    try
                                    {
                                        if (Tools.piwikTracker != null)
                                        {
                                            // The URL is "v1?view=" plus the function name plus
                                            // getUrlParameter(). An RSS entry, for example, gives
                                            // v1?view=GloableCachedIndexNewsRssDetail followed by
                                            // those parameters.
                                            string url = "v1?view=" + usedFunktion.ToString() + getUrlParameter();
                                            // Three custom variables in fixed order: object type
                                            // label, name, and place name with " GEM2GO" appended.
                                            List<string> customVariables = new List<string>
                                            {
                                                itemData.Objekttypbez,
                                                itemData.Bezeichnung,
                                                itemData.Piwikortname + " GEM2GO"
                                            };
                                            Tools.piwikTracker.trackExtraAction(itemData.Extrapiwikid, url, customVariables, null);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Logger.Log("Tracking not successful: " + e.ToString());
                                    }
                                });
                            }

                            return;
                        }

                        // For external links, the preview text, if not blank, starts the body, and
                        // a link labelled lblopenexternalinfo is appended.
                        if (!string.IsNullOrWhiteSpace(itemData.VorschauText))
                            detailText = itemData.VorschauText;

                        // HtmlEncode turns quotes into entities, so a quote in the URL cannot
                        // close the single-quoted href.
                        detailText = detailText + "<p><a href='" + System.Net.WebUtility.HtmlEncode(itemData.ExternalLink) + "'>" + lblopenexternalinfo + "</a></p>";
                    }
                    else if (!string.IsNullOrEmpty(itemData.NewsText))
                    {
                        // News text is used only when there is no external link; with a link it is
                        // not shown at all.
                        detailText = itemData.NewsText;
                    }

                    // The full-article link is added only for RSS entries and follows either the
                    // preview or the news text.
                    if (usedFunktion == Gem2GoHttpConnection.Gem2GoFunktion.GloableCachedIndexNewsRssDetail && !string.IsNullOrEmpty(itemData.RssLink))
                    {
                        detailText = detailText + "<p><a href='" + System.Net.WebUtility.HtmlEncode(itemData.RssLink) + "'>" + lblfullarticle + "</a></p>";
                    }

                    if (!string.IsNullOrEmpty(detailText))
                    {
                        // A single full-width HTML view holds the whole body.
                        WebViewRender htmlView = new WebViewRender();

                        htmlView.HtmlBodyContent = detailText;

                        addContainer(ContainerType.FullWidth, htmlView, null, null, null);
                    }

                    // Shown only in bonus mode after a successful lookup. Tapping opens the
                    // business detail view with the loaded item as its source.
                    if (Tools.IsBonusWorld && gsItemData != null) {
                        StackLayout content = new StackLayout();
                        Grid gsContent = GetUnternehmen(gsItemData);
                        var tapGestureRecognizer = new TapGestureRecognizer();
                        tapGestureRecognizer.Tapped += (s, e) => {
                            this.OnSwitchContent(s, new LoadContentEventArgs {
                                Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.bonusweltUnternehmenDetail,
                                SourceItemData = gsItemData,
                            });
                        };
                        gsContent.GestureRecognizers.Add(tapGestureRecognizer);
                        gsContent.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));

                        content.Children.Add(gsContent);
                        // Unlike the text container, this one passes true for the three trailing
                        // arguments of addContainer.
                        addContainer(ContainerType.FullWidth, content, true, true, true);
                    }

                    // track usage with extra tracking
                    if (itemData.Extrapiwikid > 0)
                    {
                        // Reached only for entries that did not take the campaign branch, so each
                        // load tracks an entry at most once.
                        Task extraTracking = new TaskFactory().StartNew(() =>
                        {
                            try
                            {
                                if (Tools.piwikTracker != null)
                                {
                                    string url = "v1?view=" + usedFunktion.ToString() + getUrlParameter();
                                    List<string> customVariables = new List<string>
                                    {
                                        itemData.Objekttypbez,
                                        itemData.Bezeichnung,
                                        itemData.Piwikortname + " GEM2GO"
                                    };
                                    Tools.piwikTracker.trackExtraAction(itemData.Extrapiwikid, url, customVariables, null);
                                }
                            }
                            catch (Exception e)
                            {
                                Logger.Log("Tracking not successful: " + e.ToString());
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Builds a one-row grid with an optional rounded photo and loading shimmer in the first
        /// column, the business title in the second, and an arrow from AddArrowToList. Without a
        /// photo the first column has width 0, so the title takes the full width.
        /// </summary>
        private Grid GetUnternehmen(gelbeseiteItem gsItemData) {
            Grid gsGridContent = new Grid();
            CachedImageFF img;
            SfShimmer shimmer;
            bool hasImage = !string.IsNullOrEmpty(gsItemData.Foto);

            gsGridContent.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
            gsGridContent.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
            gsGridContent.ColumnDefinitions = new ColumnDefinitionCollection() {
                new ColumnDefinition{ Width = hasImage ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) : 0 },
                new ColumnDefinition()
            };
            gsGridContent.RowDefinitions = new RowDefinitionCollection {
                new RowDefinition { Height = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) }
            };

            TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItemWorlds);
            View view = null;

            if (hasImage)
            {
                img = new CachedImageFF();
                img.Aspect = Aspect.AspectFill;
                LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImageWithCorners);
                // One unit is taken off the height set by setLayoutImage, and the shimmer below
                // copies this reduced size so that both overlap exactly.
                img.HeightRequest -= 1;

                shimmer = new SfShimmer();
                BoxView shimmerBox = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                shimmerBox.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                shimmer.CustomView = new Grid {
                    ColumnDefinitions = new ColumnDefinitionCollection() {
                            new ColumnDefinition { Width = GridLength.Star }
                        },
                    RowDefinitions = new RowDefinitionCollection() {
                            new RowDefinition { Height = GridLength.Star }
                        },
                    Children = {
                            shimmerBox
                        }
                };

                shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorWhite)));
                shimmer.SetBinding(SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding(nameof(ThemeColor.Instance.ColorBackgroundOdd)));
                // Image and shimmer both sit at the origin of the AbsoluteLayout; the image is
                // added later and is drawn over the shimmer.
                shimmer.WidthRequest = img.WidthRequest;
                shimmer.HeightRequest = img.HeightRequest;

                var content = new AbsoluteLayout();
                content.Children.Add(shimmer);
                content.Children.Add(img);

                // The alternative text follows the title. The handler is attached before the title
                // is set further down, so the first assignment already fills it; on platforms
                // other than iOS it is prefixed with sprbildfor.
                lblTitle.PropertyChanged += (sender, ev) =>
                {
                    if (ev.PropertyName == Label.TextProperty.PropertyName)
                    {
                        img.AltText = (Device.RuntimePlatform != Device.iOS ? sprbildfor + " " : "") + " " + lblTitle.Text;
                    }
                };

                // Loading may finish off the main thread, so hiding the shimmer is posted to the
                // main thread.
                img.AfterLoading += (object sender, EventArgs ev) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        shimmer.IsActive = false;
                        shimmer.IsVisible = false;
                    });
                };

                // hasImage is always true in this branch, so the shimmer starts active and
                // visible.
                shimmer.IsActive = shimmer.IsVisible = hasImage;

                // The photo is requested through a resized URL at fvl's preferred width and
                // height.
                img.UrlSource = fvl.getResizedImageUrl(gsItemData.Foto, fvl.PreferedWidth, fvl.PreferedHeight);
                img.IsVisible = hasImage;

                view = new TorreviaPancake
                {
                    Border = new TorreviaBorder { Thickness = 0, Color = Color.Transparent },
                    CornerRadius = 5 * LayoutSettings.reduzeFaktor,
                    Padding = 0,
                    Content = content,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                // Width and height of -1 keep the view at its own size, and YProportional with y
                // 0.5 centres it vertically in the cell.
                AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0.5, -1, -1));
                AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.YProportional);

                gsGridContent.Children.Add(new AbsoluteLayout { Children = { view } }, 0, 0);
            }

            StackLayout stackLayoutZ = new StackLayout();
            // CenterAndExpand keeps the title vertically centred within the fixed row height.
            stackLayoutZ.VerticalOptions = LayoutOptions.CenterAndExpand;
            lblTitle.Text = gsItemData.Title;
            stackLayoutZ.Children.Add(lblTitle);
            gsGridContent.Children.Add(stackLayoutZ, 1, 0);

            AddArrowToList(gsGridContent);

            return gsGridContent;
        }
    }
}
