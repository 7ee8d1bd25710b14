/*
 * Builds a login view whose intro section depends on the runtime platform and the instance
 * configuration, and asks for camera permission so a subscribed host can reload the page once it
 * is granted.
 */
using Gem2Go.Contracts.ViewModels.Talberex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalberexLoginView : ContentView
    {
        public delegate void ReloadPageDelegate(object sender);
        public event ReloadPageDelegate ReloadPage;
        public TalberexLoginView(zentero.data.sql.gemeindeKonfig instanceConfig)
        {
            InitializeComponent();
            // The two visibility conditions are exact complements, so exactly one intro shows; a
            // Gnr of 1967 selects the iOS intro even on Android.
            AndroidIntro.IsVisible = Xamarin.Forms.Device.RuntimePlatform != Device.iOS && instanceConfig.Gnr != 1967;
            iOSIntro.IsVisible = Xamarin.Forms.Device.RuntimePlatform == Device.iOS || instanceConfig.Gnr == 1967;
            if (instanceConfig.Gnr == 1967)
            {
                iOSIntroText.Text = "Um sich zu registrieren bitte den QR Code von der Dravavelkarte oder den QR Code den Ihnen der Altstoffsammelzentrum Mitarbeiter anzeigt an die Kamera Ihres Smartphones halten";
            }
        }

        public void CheckPermission()
        {
            // ReloadPage fires only when permission is allowed; a denial raises nothing, and no
            // subscribers is tolerated by the null-conditional invoke.
            Gem2Go.App.CheckPermission(new [] { Gem2Go.App.AppPermission.Camera }, false, allowed =>
            {
                if (allowed)
                {
                    ReloadPage?.Invoke(this);
                }
            });
        }
    }
}
