/*
 * Hosts a native Android WebView for the WebViewRender element: it loads the element's content,
 * measures the rendered page and resizes the element to fit. OnElementChanged builds the WebView
 * only once, wires the navigation filter and the pre-draw hook, and may ask the page for its user
 * agent. Later changes to the content or background color reload the page and reset the stored
 * height. The pre-draw handler and the element-changed handler share _oldHeight, and
 * OnReceiveValue writes the user-agent result back to the element.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Webkit;
using System;
using System.Threading.Tasks;
using Gem2Go.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.OS;
using Android.Util;

[assembly: ExportRenderer(typeof(Gem2Go.WebViewRender), typeof(Gem2Go.Shared.WebViewRenderer))]
namespace Gem2Go.Shared
{
    public class WebViewRenderer : Xamarin.Forms.Platform.Android.WebViewRenderer, IValueCallback
    {
        private Android.Webkit.WebView _webView;
        private string bgColor = "FFFFFF";
        private string fgColor = "000000";
        /// <summary>
        /// Last content height applied to the element; -1 means nothing has been measured yet, so
        /// the next measured height is applied.
        /// </summary>
        private int _oldHeight = -1;

        public WebViewRenderer(Context context) : base(context)
        {

        }
        [Obsolete]
        public WebViewRenderer(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        [Obsolete]
        public WebViewRenderer(IntPtr handle, Android.Runtime.JniHandleOwnership transfer, Type targetType) { }

        /// <summary>
        /// Posts LoadUrl with the content string to the UI thread from a background task, so the
        /// caller returns before loading begins.
        /// </summary>
        private void loadWebViewData(string content, string extraScript = null)
        {
            Task.Factory.StartNew(async () =>
            {
                await Task.Delay(0);
                Device.BeginInvokeOnMainThread(() =>
                {
                    _webView.LoadUrl(content);
                });
            });
            
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            this.VerticalScrollBarEnabled = false;
            // The native view is built only once; later element changes reuse it.
            if (_webView == null)
            {
                var webViewClient = new myWebView();
                webViewClient.OnNewUrl += Mww_OnNewUrl;
                // If the renderer's Context cannot create a WebView, the application context is
                // tried instead.
                try
                {
                    _webView = new Android.Webkit.WebView(base.Context);
                }
                catch (Java.Lang.Exception)
                {
                    _webView = new Android.Webkit.WebView(base.Context.ApplicationContext);
                }
                _webView.Settings.JavaScriptEnabled = true;
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    _webView.Settings.MixedContentMode = MixedContentHandling.CompatibilityMode;
                }
                _webView.SetWebChromeClient(new WebChromeClient());
                _webView.SetWebViewClient(webViewClient);

                _webView.Settings.DomStorageEnabled = true;
                _webView.Settings.DefaultTextEncodingName = "utf-8";
                // EvaluateJavascript needs API 19, so older devices clear UserAgentData instead of
                // detecting it.
                if ((int)Android.OS.Build.VERSION.SdkInt < 19)
                {
                    ((WebViewRender)Element).UserAgentData = null;
                }
                else
                {
                    if (((WebViewRender)Element).DetectUserAgentData)
                    {
                        // Passes this renderer as the callback, so the result arrives in
                        // OnReceiveValue.
                        _webView.EvaluateJavascript(@"navigator.userAgent;", this);
                    }
                }
                _webView.ViewTreeObserver.PreDraw += ViewTreeObserver_PreDraw;
                SetNativeControl(_webView);
                if (!string.IsNullOrEmpty(((WebViewRender)Element).HtmlBodyContent))
                {
                    loadWebViewData(((WebViewRender)Element).HtmlBodyContent, ((WebViewRender)Element).ExtraScripts);
                }
            }
        }

        /// <summary>
        /// Returning true makes ShouldOverrideUrlLoading cancel the load in the WebView, so pages
        /// load only when the URL is blank or CheckNavigation returns false.
        /// </summary>
        private bool Mww_OnNewUrl(string url)
        {
            return !string.IsNullOrWhiteSpace(url) && ((WebViewRender)Element).CheckNavigation(new Uri(url));
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (_webView is object)
            {
                if (e.PropertyName == WebViewRender.HtmlBodyContentProperty.PropertyName || e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
                {
                    // Hides the element when there is no content, and resets _oldHeight so the
                    // reloaded page is measured again.
                    Element.IsVisible = !string.IsNullOrEmpty(((WebViewRender)Element).HtmlBodyContent);
                    _oldHeight = -1;
                    loadWebViewData(((WebViewRender)Element).HtmlBodyContent, ((WebViewRender)Element).ExtraScripts);
                }
            }
        }

        private void ViewTreeObserver_PreDraw(object sender, ViewTreeObserver.PreDrawEventArgs e)
        {
            // Because && binds tighter than ||, resizing is skipped when Element is null or when
            // NoWebViewResize is set and NoBounces is not.
            if (Element is null || (Element as WebViewRender).NoWebViewResize && !(Element as WebViewRender).NoBounces)
            {
                return;
            }

            int height = _webView.ContentHeight;

            // Ignores zero, the height 8, and changes under 5 units: with _oldHeight 400, a height
            // of 403 is skipped but 420 is applied. From the initial -1, a height of 3 is still
            // skipped (difference 4).
            if (height == _oldHeight || height == 0 || height == 8 || Math.Abs(height - _oldHeight) < 5)
            {
                return;
            }

            _oldHeight = height;
            // Keeps the element's position and width and replaces only its height, then sets
            // HeightRequest so later layout passes keep that height.
            var bounds = new Rectangle(Element.Bounds.X, Element.Bounds.Y, Element.Bounds.Width, height);
            Element.LayoutTo(bounds, 0);
            Element.HeightRequest = height;
        }

        public void OnReceiveValue(Java.Lang.Object value)
        {
            var jsonData = value as Java.Lang.String;
            if (jsonData is object && Element is object && (Element as WebViewRender).DetectUserAgentData)
            {
                (Element as WebViewRender).UserAgentData = jsonData.ToString();
            }
        }

        static double scaleFactorFont = 0.98;

        private class myWebView : WebViewClient
        {

            public event checkNewUrl OnNewUrl;
            public delegate bool checkNewUrl(string url);
            /// <summary>
            /// Falls back to the default handling only when nothing is subscribed to OnNewUrl.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
            {
                if (OnNewUrl != null)
                {
                    return OnNewUrl(url);
                }

                return base.ShouldOverrideUrlLoading(view, url);
            }

        }
    }
    
}
