/*
 * Shows the web page of a link item inside the detail screen and decides where clicked links go.
 * loadDetailData takes the htmlLinkItem it is given, or fetches exactly one jsonHtmlLink entry,
 * and stores its URL in currentUrl. On the main thread it then builds one of two hosts: a
 * CookieWebView set as the whole page content, or a WebViewRender inside a gray container. Both
 * hosts keep links on the item's host inside the app by raising OnSwitchContent for a new HTML
 * view, and pass absolute links to other hosts on as a web action.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;

using zentero.data;
using zentero.data.sql;
using zentero.data.json;

namespace Gem2Go.views
{
    public class htmlDetailView : MasterDetailView
    {
        /// <summary>
        /// Only set in the WebViewRender branch; it stays null when the CookieWebView branch is
        /// taken.
        /// </summary>
        private WebViewRender wvr;

        private htmlLinkItem itemData { get; set; }
        /// <summary>
        /// Holds the URL of the loaded item; stays empty when no item could be resolved.
        /// </summary>
        public string currentUrl = "";
        public htmlDetailView()
        {
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            // Reset first, so a fetch that yields no item leaves the view without content.
            itemData = null;
            if (data.SourceItem is htmlLinkItem)
            {
                itemData = data.SourceItem as htmlLinkItem;
            }
            else
            {
                // Blocks on the request result. The item is only built when exactly one entry
                // comes back, so zero or several entries leave itemData null and nothing is shown.
                List<jsonHtmlLink> lstData = connection.getDataList<jsonHtmlLink>(data.Funktion.ToString()).Result;
                if ((lstData != null) && (lstData.Count == 1))
                {
                    itemData = new htmlLinkItem();
                    itemData.loadFromJson(connection.Gnr, false, lstData[0]);
                }
            }
            zentero.data.Logger.Log("htmlDetailView: itemData " + (itemData == null ? "<NULL>" : "nicht null"));
            if (itemData != null)
            {
                currentUrl = itemData.Url;
                // Controls must be created and attached on the UI thread, so all view building is
                // posted there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!String.IsNullOrEmpty(itemData.additionalHeader))
                    {
                        this.LoadStartElements(null, itemData.additionalHeader);
                    }
                    // Because && binds tighter than ||, this reads: the URL contains the first
                    // marker, or (Android and the URL lacks the second marker), or the URL
                    // contains the instance root domain. On Android most pages therefore take the
                    // CookieWebView branch.
                    if (itemData.Url.Contains("vor.at") || Device.RuntimePlatform == "Android" && !itemData.Url.Contains("wegfinder") || itemData.Url.Contains(Tools.instanceRootDomain))
                    {
                        CookieWebView cwv = new CookieWebView() { IsDirectSource = true };
                        if (App.ApplicationRunAs == App.AppRunAs.Torrotra) { cwv.AllowZoom = true; }
                        cwv.VerticalOptions = LayoutOptions.FillAndExpand;
                        cwv.HorizontalOptions = LayoutOptions.FillAndExpand;
                        cwv.Source = itemData.Url;
                        this.Content = cwv;
                        // Navigation to the item's own URL loads normally, and so does any URL
                        // that is not a well-formed absolute URI. Every well-formed absolute URL
                        // is cancelled after it has been handed on.
                        cwv.Navigating += (object sender, WebNavigatingEventArgs ev) =>
                        {
                            if (ev.Url != itemData.Url)
                            {
                                if (Uri.IsWellFormedUriString(ev.Url, UriKind.Absolute))
                                {
                                    if (new Uri(ev.Url).Host == new Uri(itemData.Url).Host)
                                    {
                                        // On Android, same-host links to media or PDF print paths
                                        // open through the generic view as a file read instead of
                                        // as a web page.
                                        if (Device.RuntimePlatform == "Android" && (ev.Url.Contains("fairportal.example/media/") || ev.Url.Contains("/print/pdf/")))
                                        {
                                            this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.A_BinaryLocalRead_SDCard, SourceItemData = new zentero.data.sql.dateiItem() { datei = ev.Url } });
                                        }
                                        else
                                        {
                                            this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.A_HTMLView, SourceItemData = new htmlLinkItem() { Url = ev.Url } });
                                        }
                                    }
                                    else if (new Uri(ev.Url).IsAbsoluteUri)
                                    {
                                        this.OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = ev.Url });
                                    }
                                    // Cancels loading inside this view for both same-host and
                                    // other-host links, since another screen now shows them.
                                    ev.Cancel = true;
                                }
                            }
                        };
                    }
                    else
                    {
                        zentero.data.Logger.Log("htmlDetailView: Load WebView");
                        this.wvr = new WebViewRender(false, true, true) { AllowLinkKlick = true, NoWebViewResize=true, NoBounces=true, LoadMetaData = true, IsDirectSource = true };
                        if (App.ApplicationRunAs == App.AppRunAs.Torrotra) { this.wvr.AllowZoom = true; }
                        this.wvr.VerticalOptions = LayoutOptions.FillAndExpand;
                        this.wvr.useCustomPreDraw = true;
                        this.wvr.HorizontalOptions = LayoutOptions.FillAndExpand;

                        // Fallback host for all other cases: the web view sits in a gray
                        // StackLayout that fills the full-width container.
                        StackLayout sl = new StackLayout() { BackgroundColor = Color.Gray };
                        sl.HorizontalOptions = LayoutOptions.FillAndExpand;
                        sl.VerticalOptions = LayoutOptions.FillAndExpand;
                        sl.Children.Add(this.wvr);

                        this.addContainer(ContainerType.FullWidth, sl, false, true, true);

                        // Returns false for null, the route result pages and about:blank. Returns
                        // true after handing a link on, and also for any remaining URI that is not
                        // absolute.
                        this.wvr.OnNavigateTo += (s, u) =>
                        {
                            if (u == null) {
                                return false; 
                            } else if (u.OriginalString != null && (u.OriginalString.StartsWith("https://wegfinder.at/route/from") || u.OriginalString.StartsWith("https://wegfinder.at/routing/route/from"))) {
                                return false;
                            } else if (u.Host == new Uri(itemData.Url).Host)
                            {
                                this.OnSwitchContent(this, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.GenericView, TargetFunktion = zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.A_HTMLView, SourceItemData = new htmlLinkItem() { Url = u.OriginalString } });
                                return true;
                            }
                            else if (u.ToString().StartsWith("about:blank"))
                            {
                                return false;
                            }
                            else if (u.IsAbsoluteUri)
                            {
                                this.OnSwitchContent(this, new ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = u.OriginalString });
                                return true;
                            }
                            return true;
                        };

                        zentero.data.Logger.Log("htmlDetailView-Url: " + (itemData.Url ?? "<NULL>"));
                        // Source is set last, after OnNavigateTo is attached, so navigation raised
                        // by this load reaches the handler.
                        this.wvr.Source = itemData.Url;

                    }
                });
            }
        }
    }
}
