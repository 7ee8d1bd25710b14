/*
 * Loads one life-situation entry from the server and shows its HTML text in a full-width web view,
 * then routes taps on links inside that text. loadDetailData builds the query from the loading
 * data and chooses between the detail and the list function. The view is built on the main thread
 * only when exactly one item comes back. The link handler reads the loaded item from itemData and
 * passes it on as the source when it switches to another entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using static zentero.data.Gem2GoHttpConnection;
using Xamarin.Forms;
using static Gem2Go.views.MasterDetailView;
using System.Text.RegularExpressions;

namespace Gem2Go.views
{
    public class lebenslageDetailView : MasterDetailView
    {
        private WebViewRender wvr = null;
        /// <summary>
        /// Set inside the main-thread callback; the navigation handler reads it later as
        /// SourceItemData.
        /// </summary>
        private lebenlageItem itemData { get; set; }

        public lebenslageDetailView()
        {
        }

        public override bool CanShare()
        {
            return true;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<KeyValuePair<string, string>> pars = new List<KeyValuePair<string, string>>();
            // The detail number and its gnr are sent together, and only when the number is
            // positive.
            if (data.DetailOnr > 0)
            {
                pars.Add(new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()));
                pars.Add(new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString()));
            }
            if (!string.IsNullOrEmpty(data.LebenslagePageContentId))
            {
                pars.Add(new KeyValuePair<string, string>("contentid", data.LebenslagePageContentId));
            }
            if (!string.IsNullOrEmpty(data.LebenslagePageLk))
            {
                pars.Add(new KeyValuePair<string, string>("lk", data.LebenslagePageLk));
            }
            if (data.LebenslageTypId > 0)
            {
                pars.Add(new KeyValuePair<string, string>("typ", data.LebenslageTypId.ToString()));
            }
            //load first lebenslage
            data.Funktion = !string.IsNullOrEmpty(data.LebenslagePageLk) || !string.IsNullOrEmpty(data.LebenslagePageContentId) ? Gem2GoFunktion.LebenslagenDetailList : Gem2GoFunktion.LebenslagenList;
            // Result blocks the calling thread until the request completes.
            List<jsonLebenslageListItem> lebenslage = connection.getDataList<jsonLebenslageListItem>(data.Funktion.ToString(), pars.ToArray()).Result;
            // A null, empty or multi-item response leaves the view without content.
            if (lebenslage != null && lebenslage.Count == 1)
            {
                // All UI objects are created and attached inside this main-thread callback.
                Device.BeginInvokeOnMainThread(() =>
                {
                    itemData = new lebenlageItem();
                    itemData.loadFromJson(connection.Gnr, false, lebenslage[0]);
                    // Without text no web view is added, so the page stays empty.
                    if (!string.IsNullOrEmpty(itemData.text))
                    {
                        wvr = new WebViewRender(false, false, true)
                        {
                            AllowLinkKlick = true,
                            NoWebViewResize = true,
                            NoBounces = true
                        };
                        wvr.VerticalOptions = LayoutOptions.FillAndExpand;
                        wvr.HorizontalOptions = LayoutOptions.FillAndExpand;
                        StackLayout sl = new StackLayout();
                        sl.HorizontalOptions = LayoutOptions.FillAndExpand;
                        sl.VerticalOptions = LayoutOptions.FillAndExpand;
                        sl.Children.Add(wvr);
                        addContainer(ContainerType.FullWidth, sl, true, true, true);
                        // Returns false only for a null URL and for plain about:blank; every other
                        // URL returns true, including the links it handles by switching content.
                        wvr.OnNavigateTo += (s, u) =>
                        {
                            if (u == null)
                            {
                                return false;
                            }
                            string strNavTo = u.ToString();
                            // Checks both the raw and the URL-encoded '#', so rewritten links with
                            // either form are caught here before the http and about:blank checks
                            // below.
                            if (strNavTo.Contains("#category=lebenslage") || strNavTo.Contains("%23category=lebenslage"))
                            {
                                int typeLebenslage = 0;
                                string lkLebenslage = null;
                                string idLebenslage = null;
                                //extract typ=
                                Match m = Regex.Match(strNavTo, @"typ=(\d+)");
                                if (m.Success)
                                {
                                    if (m.Groups.Count > 1)
                                    {
                                        // If the digits overflow an int, TryParse fails and the
                                        // type stays 0.
                                        int.TryParse(m.Groups[1].Value, out typeLebenslage);
                                    }
                                }
                                //extract lk=
                                m = Regex.Match(strNavTo, @"lk=([\w-]+)");
                                if (m.Success)
                                {
                                    if (m.Groups.Count > 1)
                                    {
                                        lkLebenslage = m.Groups[1].Value;
                                    }
                                }
                                //extract contentid=
                                m = Regex.Match(strNavTo, @"contentid=([\d\.]+)");
                                if (m.Success)
                                {
                                    if (m.Groups.Count > 1)
                                    {
                                        idLebenslage = m.Groups[1].Value;
                                    }
                                }
                                // Opens the linked entry through the same detail function; the
                                // current item goes along as the source.
                                OnSwitchContent(this, new LoadContentEventArgs()
                                {
                                    Target = LoadContentEventArgs.SwitchTarget.GenericView,
                                    TargetFunktion = Gem2GoFunktion.LebenslagenDetailList,
                                    SourceItemData = itemData,
                                    LebenslageTypId = typeLebenslage,
                                    LebenslagePageContentId = idLebenslage,
                                    LebenslagePageLk = lkLebenslage
                                });
                                return true;
                            }
                            else if (strNavTo.StartsWith("http"))
                            {
                                // External http and https links are handed off as a web action
                                // rather than loaded inside this view.
                                OnSwitchContent(this, new ActionLoadEventArgs()
                                {
                                    TypeOfAction = ActionType.Web,
                                    ActionValue = strNavTo
                                });
                                return true;
                            }
                            else if (strNavTo.StartsWith("about:blank"))
                            {
                                // A rewritten about:blank link still contains
                                // "#category=lebenslage" and is handled above, so only a bare
                                // about:blank reaches this branch.
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        };
                        wvr.HtmlBodyContent = DeviceExtensions.OnPlatform<string>(
                            itemData.text,
                            itemData.text.Replace("href=\"#category=lebenslage", "href=\"gem2go:///#category=lebenslage"),
                            itemData.text.Replace("href=\"#category=lebenslage", "href=\"about:blank#category=lebenslage"));
                    }
                });
            }
        }
    }
}
