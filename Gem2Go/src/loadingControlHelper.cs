using System;
using Xamarin.Forms;
using zentero.data.json;

namespace Gem2Go
{
    /// <summary>
    /// Puts a text the server sends (html, e.g. logintext) into a view of a page.
    /// </summary>
    public static class loadingControlHelper
    {
        /// <summary>
        /// A web view shows the text after its body, or instead of it with replace; a layout gets
        /// a web view with the text at position, or in place of the child there with replace.
        /// An empty text changes nothing.
        /// </summary>
        public static void loadTextListItem(View target, jsonTextListItem item, int position, bool replace)
        {
            if (item == null || string.IsNullOrEmpty(item.text))
            {
                return;
            }
            if (target is WebViewRender webView)
            {
                webView.HtmlBodyContent = replace ? item.text : webView.HtmlBodyContent + item.text;
            }
            else if (target is Layout<View> layout)
            {
                int index = Math.Max(0, Math.Min(position, layout.Children.Count));
                if (replace && index < layout.Children.Count)
                {
                    layout.Children.RemoveAt(index);
                }
                layout.Children.Insert(index, new WebViewRender(false, false, true) { HtmlBodyContent = item.text });
            }
        }
    }
}
