/*
 * The imprint of the app: its text (the kiosk text on kiosk terminals) as HTML under the imprint
 * header. It needs no connection; the dispatcher loads it without one.
 */
using Xamarin.Forms;
using zentero.data;

namespace Gem2Go.views
{
    public partial class impressumDetailView : MasterDetailView
    {
        protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadStartElements(null, AppResourceTexts.lblImprint, null, true, false, true);
                WebViewRender web = new WebViewRender(false, false, true);
                web.HtmlBodyContent = App.KioskGnr > 0 ? AppResourceTexts.txtImpressumKiosk : AppResourceTexts.txtImpressum;
                addContainer(ContainerType.FullWidth, web, null, null, null);
            });
        }
    }
}
