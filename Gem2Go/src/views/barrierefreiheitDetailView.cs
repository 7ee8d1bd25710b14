/*
 * Shows the accessibility statement of the current municipality: its title (and photo, if any) in
 * the page header and its text as HTML in a full-width web view. The busy indicator handed in by
 * the main page is switched off once the statement has been built or the request came back empty.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class barrierefreiheitDetailView : MasterDetailView
    {
        private busyIndicatorView busyLoader;

        public barrierefreiheitDetailView(busyIndicatorView biv) : base()
        {
            busyLoader = biv;
        }

        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            List<jsonBarrierefreiheit> barrierefreiheit = connection.getDataList<jsonBarrierefreiheit>(data.Funktion.ToString(), null).Result;

            Device.BeginInvokeOnMainThread(() =>
            {
                // The page is built only when exactly one statement comes back.
                if (barrierefreiheit != null && barrierefreiheit.Count == 1)
                {
                    barrierefreiheitItem itemData = new barrierefreiheitItem();
                    itemData.loadFromJson(connection.Gnr, false, barrierefreiheit[0]);

                    this.LoadStartElements(itemData.Foto, string.IsNullOrEmpty(itemData.Title) ? AppResourceTexts.lblBarrierefreiheitserklärung : itemData.Title, null, true, false, true);

                    if (!string.IsNullOrEmpty(itemData.Text))
                    {
                        WebViewRender web = new WebViewRender(false, false, true);
                        web.HtmlBodyContent = itemData.Text;
                        this.addContainer(ContainerType.FullWidth, web, null, null, null);
                    }
                }

                if (busyLoader != null)
                {
                    busyLoader.setLoading(false);
                }
            });
        }
    }
}
