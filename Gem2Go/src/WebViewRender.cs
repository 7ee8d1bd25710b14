using System;
using System.Net;
using Xamarin.Forms;
using Gem2Go.views;
using System.Text.RegularExpressions;
using zentero.data;

namespace Gem2Go
{
    /// <summary>
    /// CookieJar is static, so one container is shared by every reader in the process, unlike the
    /// per-instance containers below.
    /// </summary>
    public class UserInfo
    {
        public static System.Net.CookieContainer CookieJar = new CookieContainer();
    }

    /// <summary>
    /// Each instance gets its own new container in the constructor, not the static CookieJar.
    /// </summary>
    public class CookieWebView : WebView
    {
        public static readonly BindableProperty CookiesProperty = BindableProperty.Create(
                                                                    "Cookies",
                                    typeof(CookieContainer),
                                    typeof(CookieWebView));

        public bool IsDirectSource { get; set; }

        public bool AllowZoom { get; set; }

        public CookieContainer Cookies
        {
            get { return (CookieContainer)this.GetValue(CookiesProperty); }
            set { this.SetValue(CookiesProperty, value); }
        }

        public CookieWebView()
        {
            this.Cookies = new System.Net.CookieContainer();
        }
    }

    public class WebViewRender : WebView
    {
        public static readonly BindableProperty CookiesProperty = BindableProperty.Create(
                                            "Cookies",
                            typeof(CookieContainer),
                            typeof(WebViewRender));

        public CookieContainer Cookies
        {
            get { return (CookieContainer)this.GetValue(CookiesProperty); }
            set { this.SetValue(CookiesProperty, value); }
        }

        /// <summary>
        /// Handlers return a bool; with several subscribers only the last handler's value comes
        /// back from the multicast call.
        /// </summary>
        public delegate bool NavigateTo(object sender, Uri to);
        public event NavigateTo OnNavigateTo;

        /// <summary>
        /// Set by a screen that takes over the links tapped in this view: it gets each address
        /// first and its result is returned (true: handled, the view stays on its page).
        /// </summary>
        public NavigateTo Navigate { get; set; }

        /// <summary>
        /// The address relative links of the next WebViewSourceHtml resolve against; null leaves
        /// them as they are.
        /// </summary>
        public static string BaseUrl { get; set; }

        /// <summary>
        /// An HTML page as the view's source, based on BaseUrl as it stands when it is made.
        /// </summary>
        public class WebViewSourceHtml : HtmlWebViewSource
        {
            public WebViewSourceHtml(string html)
            {
                Html = html;
                BaseUrl = WebViewRender.BaseUrl;
            }
        }

        public delegate void LoadStarted(object sender, Uri to);
        public event LoadStarted OnLoadStarted;

        public delegate void LoadFinished(object sender, Uri to);
        public event LoadFinished OnLoadFinished;

        public string HtmlBodyContent
        {
            get { return (string)GetValue(HtmlBodyContentProperty); }
            set
            {
                value = value.Replace("href=\"http://#", "href=\"gem2go://");
                SetValue(HtmlBodyContentProperty, value);
            }
        }

        public static readonly BindableProperty HtmlBodyContentProperty = BindableProperty.Create(
                                                                              "HtmlBodyContent",
                                typeof(string),
                                typeof(WebViewRender));

        public bool CanGoForward
        {
            get { return (bool)GetValue(CanGoForwardProperty); }
            set { SetValue(CanGoForwardProperty, value); }
        }

        /// <summary>
        /// OneWayToSource means the view pushes its value to a bound source, and a source never
        /// updates the view.
        /// </summary>
        public static readonly BindableProperty CanGoForwardProperty = BindableProperty.Create(
                          "CanGoForward",
                          typeof(bool),
                          typeof(WebViewRender),
                          defaultValue: false,
                          defaultBindingMode: BindingMode.OneWayToSource);



        public bool _LoadMetaData = false;
        public bool LoadMetaData
        {
            get { return _LoadMetaData; }
            set { _LoadMetaData = value; }
        }
        public string UserAgentData { get; set; }
        public bool AllowZoom { get; set; }
        public string ExtraScripts { get; set; }
        private bool _detectUserAgentData = false;

        public bool DetectUserAgentData
        {
            get { return _detectUserAgentData; }
            set { _detectUserAgentData = value; }
        }

        private bool _AllowLinkKlick = false;

        public bool AllowLinkKlick
        {
            get { return _AllowLinkKlick; }
            set { _AllowLinkKlick = value; }
        }


        private bool _NoWebViewResize = false;
        public bool NoWebViewResize
        {
            get { return _NoWebViewResize; }
            set { _NoWebViewResize = value; }
        }

        private bool _NoBounces = false;
        public bool NoBounces
        {
            get { return _NoBounces; }
            set { _NoBounces = value; }
        }

        /// <summary>
        /// Removes trimString repeatedly, so "ababx" with "ab" gives "x". A null or empty
        /// trimString returns target unchanged; without that guard StartsWith("") would always be
        /// true and the loop would never end.
        /// </summary>
        public string TrimStart(string target, string trimString)
        {
            if (string.IsNullOrEmpty(trimString))
            {
                return target;
            }

            string result = target;
            while (result.StartsWith(trimString))
            {
                result = result.Substring(trimString.Length);
            }

            return result;
        }
        /// <summary>
        /// Mirrors TrimStart from the right: "x//" with "/" gives "x".
        /// </summary>
        public string TrimEnd(string target, string trimString)
        {
            if (string.IsNullOrEmpty(trimString))
            {
                return target;
            }

            string result = target;
            while (result.EndsWith(trimString))
            {
                result = result.Substring(0, result.Length - trimString.Length);
            }

            return result;
        }

        public bool Center { get; set; }
        public bool IsDirectSource { get; set; }
        public bool useCustomPreDraw { get; set; }
        private bool _usePadding = true;
        public bool UsePadding { get { return _usePadding; } }


        /// <summary>
        /// HeightRequest starts at 1, so the view asks for almost no height until something sets
        /// more. Cookies stays null unless useCookies is true, because CookiesProperty has no
        /// default value.
        /// </summary>
        public WebViewRender(bool center = true, bool useCookies = false, bool usePadding = true)
        {
            _usePadding = usePadding;
            this.SetBinding(WebView.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.HeightRequest = 1;
            Center = center;
            if (useCookies)
            {
                this.Cookies = new System.Net.CookieContainer();
            }
        }
        /// <summary>
        /// Returns true on every path except when Navigate or OnNavigateTo is called, whose result
        /// is passed through. Anchor URIs are handled here only when link clicks are allowed and a
        /// handler is attached.
        /// </summary>
        public bool CheckNavigation(Uri to)
        {
            if (Navigate != null)
            {
                return Navigate(this, to);
            }
            if (AllowLinkKlick)
            {

                if (OnNavigateTo != null)
                {
                    if (to.ToString().StartsWith("scrollinapptoanchor://"))
                    {

                        string AnchorTarget = to.ToString();
                        // targetX starts from this view's Y and gathers each ancestor's Y, so it
                        // ends as the vertical offset given to ScrollToAsync.
                        double targetY = X;
                        double targetX = Y;
                        ScrollView parentscroller = null;

                        //Calculate absolut view positions to scroll
                        if (this.Parent.GetType() != typeof(App))
                        {
                            VisualElement parent = (VisualElement)this.Parent;

                            while (parent != null)
                            {
                                targetY += parent.X;
                                targetX += parent.Y;
                                
                                // The walk stops below MainPageViewContainer or App, so the sum is
                                // relative to that container. For example: Y 40 in a layout at 100
                                // inside a ScrollView at 0 gives 140.
                                if (parent.Parent.GetType() == typeof(MainPageViewContainer) || parent.Parent.GetType() == typeof(App))
                                {
                                    parent = null;
                                }
                                else
                                {
                                    // Only the nearest ScrollView ancestor is kept; outer ones are
                                    // ignored.
                                    if (parentscroller == null && parent.Parent.GetType() == typeof(ScrollView))
                                    {
                                        parentscroller = (ScrollView)(parent.Parent);
                                    }

                                    parent = (VisualElement)parent.Parent;

                                }
                            }
                        }


                        AnchorTarget = Regex.Replace(AnchorTarget, @"[^\d]", "");
                        int anchorDelta = 0;
                        int.TryParse(AnchorTarget, out anchorDelta);

                        // With 140 from the walk and 250 from the URI, the scroll view jumps,
                        // without animation, to 390; a zero delta or no ScrollView ancestor means
                        // no scroll, yet true is still returned.
                        if(parentscroller != null && anchorDelta > 0)
                            parentscroller.ScrollToAsync(0, targetX + anchorDelta, false);

                        return true;
                    }
                    else
                    {
                        Logger.Log("CheckNavigation true");
                        return OnNavigateTo(this, to);
                    }
                }
                else
                {
                    Logger.Log("CheckNavigation false");
                    return true;
                }

            }
            else
            {
                Logger.Log("CheckNavigation false");
                return true;
            }
        }

        public void HtmlLoadStarted()
        {
            // The Uri argument is always null here, so load handlers cannot take the address from
            // it.
            OnLoadStarted?.Invoke(this, null);
        }
        public void HtmlLoadFinished()
        {
            OnLoadFinished?.Invoke(this, null);
        }
    }
}
