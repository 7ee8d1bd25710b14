/*
 * Shows one information page of the bonus world (how businesses, coupons, the wallet, stamp passes
 * or prize draws work). The page number arrives as the DetailOnr of the info action; the page is
 * loaded like an FAQ entry and shown with its title in the header and its text as HTML in a
 * full-width web view.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class bonusweltInfoDetailView : MasterDetailView
    {
        public bonusweltInfoDetailView() : base()
        {
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonFaqListItem> infos = connection.getDataList<jsonFaqListItem>(data.Funktion.ToString(),
                new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
                new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

            // The page is built only when exactly one entry comes back.
            if (infos != null && infos.Count == 1)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    faqItem infoItem = new faqItem();
                    infoItem.loadFromJson(connection.Gnr, false, infos[0]);

                    this.LoadStartElements(null, infoItem.Title, null, true, false, true);

                    if (!string.IsNullOrEmpty(infoItem.Text))
                    {
                        WebViewRender web = new WebViewRender(false, false, true);
                        web.HtmlBodyContent = infoItem.Text;
                        this.addContainer(ContainerType.FullWidth, web, null, null, null);
                    }
                });
            }
        }
    }
}
