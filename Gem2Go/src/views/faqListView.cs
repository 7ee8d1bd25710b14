/*
 * Loads every FAQ for the kiosk Gnr and shows it as a faqItem row without a subtitle; tapping a
 * row uses faq_get. Each title is formatted like the detail page, with the app title as {0} and
 * the region or municipality label as {1}.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class faqListView : MasterListView
    {
        public faqListView() : base(true, true)
        {
        }

        protected override bool ListHasSubtitle()
        {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.faq_get;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<KeyValuePair<string, string>> parameter = new List<KeyValuePair<string, string>>();
            parameter.Add(new KeyValuePair<string, string>("kioskgnr", App.KioskGnr.ToString()));
            // Blocks on .Result until the server answers; a null result leaves the list empty.
            List<jsonFaqListItem> faqs = connection.getDataList<jsonFaqListItem>(data.Funktion.ToString(), parameter.ToArray()).Result;

            if (faqs != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonFaqListItem itemData in faqs)
                    {
                        faqItem item = new faqItem();
                        item.loadFromJson(connection.Gnr, true, itemData);
                        // string.Format throws if the title has a placeholder above {1} or an
                        // unbalanced brace.
                        item.Bezeichnung = string.Format(item.Bezeichnung, AppResourceTexts.appTitle, App.IsShell(connection.Gnr) ? AppResourceTexts.lblRegion : AppResourceTexts.lblGemeinde);
                        this.Items.Add(item);
                    }
                });
            }
        }
    }
}
