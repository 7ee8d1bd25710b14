/*
 * Fills the page's shared web view with one text, chosen by the kind of source item. A
 * datenschutzItem gets either a built-in resource text or a text fetched with getText. A textItem
 * with DetailOnr 0 is shown straight from memory. Any other source is fetched with the requested
 * function. Fetches block on .Result before any web view change, and those changes run on the main
 * thread.
 */
using System;
using System.Collections.Generic;
using Gem2Go;
using Gem2Go.views;

using Xamarin.Forms;

using zentero.data;
using zentero.data.json;
namespace Gem2Go.views
{
    public partial class textDetailView : MasterDetailView
    {
        public textDetailView() : base()
        {
          
        }
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {         
            if (data.SourceItem is zentero.data.sql.datenschutzItem)
            {
                List<jsonTextListItem> text = null;
                // Without HasApp no request is made: a one-entry list holding the resource text is
                // built locally, so the display step below handles both branches the same way.
                if (!((zentero.data.sql.datenschutzItem)data.SourceItem).HasApp)
                {
                    text = new List<jsonTextListItem>();
                    text.Add(new jsonTextListItem
                    {
                        text = AppResourceTexts.txtImpressum
                    });
                }
                else
                {                
                    // Blocks this thread until the reply arrives; only onrgnr is sent here, not
                    // detailonr.
                    text = connection.getDataList<zentero.data.json.jsonTextListItem>(Gem2GoHttpConnection.Gem2GoFunktion.getText.ToString(), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Content is set only for exactly one entry; a null list, zero entries or
                    // several entries leave the web view source unchanged.
                    if (text != null && text.Count == 1)
                    {

                        var item = text[0];

                        // The container height comes from the entry: a high of 400 gives a
                        // HeightRequest of 430.
                        contView.HeightRequest = item.high + 30;
                        ((MasterDetailView)this).baseWebView.Navigating -= BaseWebView_Navigating;

                        // BaseUrl is static, so clearing it here is seen by every WebViewRender
                        // instance.
                        WebViewRender.BaseUrl              = null;

                        WebViewRender.NavigateTo navigateTo = (s, u) =>
                        {
                            String urlToNavigateTo = u.ToString();
                            if (urlToNavigateTo.StartsWith("http") || urlToNavigateTo.StartsWith("mailto") || urlToNavigateTo.StartsWith("tel"))
                            {
                                this.OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = urlToNavigateTo });

                                return true;
                            }
                            else if (urlToNavigateTo.StartsWith("gem2go://"))
                            {


                                this.OnSwitchContent(this, new LoadContentByUrlEventArgs() { Url = urlToNavigateTo });



                                Logger.Log("intern Link: " + urlToNavigateTo);

                                return true;

                            }
                            else if (urlToNavigateTo.StartsWith("about:blank"))
                            {
                                return false;
                            }

                            return true;
                        };
                        ((MasterDetailView)this).baseWebView.Navigate = navigateTo;

                        ((MasterDetailView)this).baseWebView.Source = new WebViewRender.WebViewSourceHtml(App.GetSmallClearHeader() + "<div style=\"background-color:white\">" + item.text + "</div>");

                        contView.IsVisible = true;
                        baseWebView.IsVisible = true;

                    }
                      // Runs for every outcome: with one entry both views end visible, otherwise
                      // both are hidden.
                      contView.IsVisible = text != null && text.Count == 1;
                    baseWebView.IsVisible = contView.IsVisible;
                });

              
              
                return;
            }
            else if (data.DetailOnr == 0 && data.SourceItem != null && data.SourceItem is zentero.data.sql.textItem)
            {
                  // This branch makes no request; the text comes from the passed item, and the
                  // returns keep the fetch below from running.
                  var textItem = (zentero.data.sql.textItem)data.SourceItem;

                Device.BeginInvokeOnMainThread(() =>
                {
                    //fix for strange html formats ...
                    textItem.Text = textItem.Text.Replace("<div id=\"srtext\" dir=\"ltr\"><p>", "<span id=\"srtext\" dir=\"ltr\">");

                    // Both replacements write back to the passed item's Text, so the source item
                    // keeps the rewritten markup.
                    textItem.Text = textItem.Text.Replace("</p></div>", "</span>");

                    loadDetailByTextItem(textItem);
                });
                return;
            }

            // Used for every other source: fetches by the requested function with detailonr and
            // onrgnr, blocking on .Result. If the reply is not exactly one entry, the visibility
            // is left as it was.
            var textList = connection.getDataList<zentero.data.json.jsonTextListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()), new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            if (textList != null && textList.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var item = textList[0];

                    contView.HeightRequest = item.high + 30;
                    ((MasterDetailView)this).baseWebView.Navigating -= BaseWebView_Navigating;

                    WebViewRender.BaseUrl = null;

                    WebViewRender.NavigateTo navigateTo = (s, u) =>
                    {
                        String urlToNavigateTo = u.ToString();
                        if (urlToNavigateTo.StartsWith("http") || urlToNavigateTo.StartsWith("mailto") || urlToNavigateTo.StartsWith("tel"))
                        {
                            this.OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs() { TypeOfAction = ActionType.Web, ActionValue = urlToNavigateTo });

                            return true;
                        }
                        else if (urlToNavigateTo.StartsWith("gem2go://"))
                        {


                            this.OnSwitchContent(this, new LoadContentByUrlEventArgs() { Url = urlToNavigateTo });



                            Logger.Log("intern Link: " + urlToNavigateTo);

                            return true;

                        }
                        else if (urlToNavigateTo.StartsWith("about:blank"))
                        {
                            return false;
                        }

                        return true;
                    };
                    ((MasterDetailView)this).baseWebView.Navigate = navigateTo;

                    ((MasterDetailView)this).baseWebView.Source = new WebViewRender.WebViewSourceHtml(App.GetSmallClearHeader() + "<div style=\"background-color:white\">" + item.text + "</div>");

                    contView.IsVisible = true;
                    baseWebView.IsVisible = true;
                });
            }

        }
        
        /// <summary>
        /// Shows the text the opening screen handed over (an info text) in the page's web view;
        /// links in it open in the app through the base handler.
        /// </summary>
        void loadDetailByTextItem(zentero.data.sql.textItem textItem)
        {
            // Wraps the text the same way as the fetched branches: small header first, then the
            // text inside a white div.
            baseWebView.Source = new WebViewRender.WebViewSourceHtml(App.GetSmallClearHeader() + "<div style=\"background-color:white\">" + textItem.Text + "</div>");

            // An empty or null text hides both the container and the web view.
            contView.IsVisible = !string.IsNullOrEmpty(textItem.Text);
            baseWebView.IsVisible = contView.IsVisible;
        }
    }
}
