/*
 * Sets up the dashboard's QR codes after the layout is built. The small code is sized to a third
 * of the app container width, the full-size copy to the whole width, and taps switch between them.
 * Tapping the small code shows the overlay and fades the large code in; tapping the large one
 * fades it out and hides the overlay again.
 */
using System;
using Plugin.NFC;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalberexDashboardView : ViewContainer
    {
        public TalberexDashboardView()
        {
            InitializeComponent();
            
            // init QR-Codes
            this.talberexQrCode.WidthRequest = this.talberexQrCode.HeightRequest = (int) (LayoutSettings.appContainerWidth * 0.33);
            // Both codes are rendered at the full container width with a margin of 1, so the small
            // view shows the same image scaled down into its third-width box.
            this.talberexQrCode.BarcodeOptions = new ZXing.Common.EncodingOptions
            {
                PureBarcode = true,
                Margin = 1,
                Width = (int) LayoutSettings.appContainerWidth,
                Height = (int) LayoutSettings.appContainerWidth
            };

            //make smal QR full screen
            var talberexQrCodeTap = new TapGestureRecognizer();
            talberexQrCodeTap.Tapped += async (s, e) =>
            {
                // The overlay is made visible and able to take taps before the fade, so the large
                // code can be tapped to close it.
                this.slTalberexQrCodeFull.IsVisible = true;
                this.slTalberexQrCodeFull.InputTransparent = false;
                await this.talberexQrCodeFull.FadeTo(1, 250);
            };
            this.talberexQrCode.GestureRecognizers.Add(talberexQrCodeTap);
            
            var talberexQrCodeFullTap = new TapGestureRecognizer();
            this.talberexQrCodeFull.WidthRequest = this.talberexQrCodeFull.HeightRequest = LayoutSettings.appContainerWidth;
            this.talberexQrCodeFull.BarcodeOptions = new ZXing.Common.EncodingOptions
            {
                PureBarcode = true,
                Margin = 1,
                Width = (int)LayoutSettings.appContainerWidth,
                Height = (int)LayoutSettings.appContainerWidth
            };
            talberexQrCodeFullTap.Tapped += async (s, e) =>
            {
                // Hiding waits for the fade-out to finish, so the code disappears visibly before
                // the overlay stops taking input.
                await this.talberexQrCodeFull.FadeTo(0, 250);
                this.slTalberexQrCodeFull.IsVisible = false;
                this.slTalberexQrCodeFull.InputTransparent = true;

            };
            this.talberexQrCodeFull.GestureRecognizers.Add(talberexQrCodeFullTap);
            
          

        }

       
    }
}
