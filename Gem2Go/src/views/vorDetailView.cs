/*
 * Fetches a text list from the server for the function given in the loading data, then builds a
 * detail page on the main thread from the list's first entry: its title and a full-width web view
 * of its text. Depending on the connection's interface version, the text reaches the web view
 * either as an HTML body with extra scripts or as its source. Tapped http links are passed to the
 * host as web actions.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;

namespace Gem2Go.views
{
    public class vorDetailView : MasterDetailView
    {
        public vorDetailView() : base()
        {

        }

        /// <summary>
        /// The blocking call below waits for the request to finish before any page building starts.
        /// </summary>
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            Gem2GoHttpConnection.Gem2GoFunktion getFunction = data.Funktion;

            // .Result blocks this thread until the list arrives; a null or empty list leaves the
            // page unchanged.
            List<jsonTextListItem> vorText = connection.getDataList<jsonTextListItem>(getFunction.ToString(), null).Result;

            if (vorText != null && vorText.Count > 0)
            {
                // Page elements are created on the main thread, so all building is posted there;
                // only the first list item is used.
                Device.BeginInvokeOnMainThread(() =>
                {
                    textItem text = new textItem();
                    text.loadFromJson(connection.Gnr, false, vorText[0]);

                    LoadStartElements(null, text.Title, null, true, false, true, false, null);

                    // With empty text no web view or container is added, so the page shows only
                    // its title.
                    if (!string.IsNullOrEmpty(text.Text))
                    {
                        WebViewRender webViewRender = new WebViewRender(true, false, true)
                        {
                            NoBounces = true,
                            LoadMetaData = true
                        };

                        // Versions up to and including 312 get the text as an HTML body; later
                        // versions get it as the source further below.
                        if (Gem2GoHttpConnection.IfVersionId <= 312)
                        {
                            webViewRender.HtmlBodyContent = text.Text;
                        }

                        webViewRender.NoWebViewResize = true;
                        webViewRender.AllowLinkKlick = true;
                        webViewRender.VerticalOptions = LayoutOptions.FillAndExpand;
                        webViewRender.HorizontalOptions = LayoutOptions.FillAndExpand;

                        // Any URL starting with "http" (https included) goes to OnSwitchContent as
                        // a web action and returns true; other URLs return true unless they are
                        // exactly about:blank.
                        webViewRender.OnNavigateTo += (object s, Uri u) =>
                        {
                            string s1 = u.ToString();

                            if (s1.StartsWith("http"))
                            {
                                OnSwitchContent(this, new ActionLoadEventArgs
                                {
                                    TypeOfAction = ActionType.Web,
                                    ActionValue = s1
                                });

                                return true;
                            }

                            return s1 != "about:blank";
                        };

                        StackLayout stackLayout = new StackLayout()
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand
                        };

                        stackLayout.Children.Add(webViewRender);

                        if (Gem2GoHttpConnection.IfVersionId <= 312)
                        {
                            // The script retries every second until the document has forms, then
                            // prefixes "https:" to each form action not starting with http and
                            // turns POST forms into GET with a hidden field; the style hides the
                            // tariff wrapper.
                            webViewRender.ExtraScripts = "<script> function findForm(){  if (document.forms && document.forms.length > 0)  {  for (var i = 0; i < document.forms.length; i++)  {  if (document.forms[i].getAttribute(\"action\").indexOf(\"http\") != 0)\t\t document.forms[i].action = \"https:\" + document.forms[i].getAttribute(\"action\");  if (document.forms[i].getAttribute(\"method\") == \"POST\")  {  document.forms[i].method = \"GET\"; \t  var input = document.createElement(\"input\");  input.type = \"hidden\";  input.name = \"L\";  input.value = \"vs_voranachb\";  document.forms[i].appendChild(input);  } }  }  else {  setTimeout(function(){ findForm(); }, 1000);  }  }  findForm(); </script><style>.hfs_tariffWrapRight{ display:none;}</style>";
                        }

                        addContainer(ContainerType.FullWidth, stackLayout, true, true, true);

                        // The source is set only after the web view has been added to the page's
                        // container.
                        if (Gem2GoHttpConnection.IfVersionId > 312)
                        {
                            webViewRender.Source = text.Text;
                        }
                    }
                });
            }
        }
    }

}
