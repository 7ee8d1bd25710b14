using Gem2Go.viewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalberexDashboardView : ViewContainer
    {
    }

}
