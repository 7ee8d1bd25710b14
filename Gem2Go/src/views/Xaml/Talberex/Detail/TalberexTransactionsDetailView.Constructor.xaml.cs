/*
 * Builds this transactions view from its XAML through InitializeComponent, with the markup
 * compiled ahead of time.
 */
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex.Detail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TalberexTransactionsDetailView : MasterDetailView
    {
        public TalberexTransactionsDetailView()
        {
            InitializeComponent();
        }
    }
}
