/*
 * Resource dictionary whose XAML-defined resources are loaded by the constructor's
 * InitializeComponent call.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.Styles {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemePalette : ResourceDictionary {
        
        public ThemePalette() {
            this.InitializeComponent();
        }
    }
}
