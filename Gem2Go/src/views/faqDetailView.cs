/*
 * Loads one FAQ by its DetailOnr (plus the kiosk Gnr) and shows its title in the page header and
 * its text as HTML in a full-width web view. The title and text are format strings: {0} takes the
 * app title, and {1} takes the region label when App.IsShell is true for the connection's Gnr,
 * otherwise the municipality label.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class faqDetailView : MasterDetailView
    {
        public faqDetailView() : base()
        {
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            Gem2GoHttpConnection.Gem2GoFunktion funktion = data.Funktion;
            List<KeyValuePair<string, string>> parameter = new List<KeyValuePair<string, string>>();
            parameter.Add(new KeyValuePair<string, string>("kioskgnr", App.KioskGnr.ToString()));
            parameter.Add(new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()));
            // Blocks on .Result; the kiosk Gnr is sent as well, and it is 0 or less outside kiosk
            // mode.
            List<jsonFaqListItem> faqs = connection.getDataList<jsonFaqListItem>(funktion.ToString(), parameter.ToArray()).Result;

            // The page is built only when exactly one FAQ comes back; no result or several leave
            // it empty.
            if (faqs != null && faqs.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    faqItem faqitem = new faqItem();
                    faqitem.loadFromJson(connection.Gnr, false, faqs[0]);
                    faqitem.Bezeichnung = string.Format(faqitem.Bezeichnung, AppResourceTexts.appTitle, App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                    
                    this.LoadStartElements(null, faqitem.Title, null, true, false, true);

                    // Without text, only the header is shown.
                    if (!string.IsNullOrEmpty(faqitem.Text))
                    { 
                        WebViewRender web = new WebViewRender(false, false, true);
                        web.HtmlBodyContent = String.Format(faqitem.Text, AppResourceTexts.appTitle, App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                        this.addContainer(ContainerType.FullWidth, web, null, null, null);
                    }
                });
            }
        }
    }
}
