/*
 * Loads the dashboard's XAML layout at runtime, then stores each named control in its field, from
 * the QR code images to the indicator and the full-size QR layout.
 */
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;

namespace Gem2Go.views.Xaml.Talberex
{
    [XamlFilePath("views\\Xaml\\Talberex\\TalberexDashboardView.xaml")]
    public partial class TalberexDashboardView : ViewContainer
    {
        private void __InitComponentRuntime() {
            // Must run before the lookups below, since FindByName searches only the element tree
            // this call builds.
            this.LoadFromXaml (typeof (TalberexDashboardView));
            This = this.FindByName<Gem2Go.views.Xaml.Talberex.TalberexDashboardView> ("This");
            talberexQrCode = this.FindByName<ZXing.Net.Mobile.Forms.ZXingBarcodeImageView> ("talberexQrCode");
            IndicatorView = this.FindByName<Xamarin.Forms.IndicatorView> ("IndicatorView");
            slTalberexQrCodeFull = this.FindByName<Xamarin.Forms.StackLayout> ("slTalberexQrCodeFull");
            talberexQrCodeFull = this.FindByName<ZXing.Net.Mobile.Forms.ZXingBarcodeImageView> ("talberexQrCodeFull");
        }
    }
}
