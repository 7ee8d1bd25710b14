/*
 * Builds the start screen from its compiled XAML and binds a new view model that receives this
 * view, the busy indicator and the REST client.
 */
using Gem2Go.Contracts;
using Gem2Go.Contracts.Views;
using Gem2Go.Contracts.Api.AccessControl;

using Gem2Go.ViewModels;



using MvvmHelpers;

using Plugin.NFC;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TalberexStartViewXaml : TalberexStartView, IGemeindeStartView
	{
		public TalberexStartViewXaml  (busyIndicatorView busyIndicator,
                                      ITalberexRestApiClient talberexRestApiClient)
		{
			InitializeComponent ();			
			// Set after InitializeComponent, so LoadData later finds this view model.
			BindingContext = new TalberexStartViewModel (this, busyIndicator, talberexRestApiClient);
		}
	}
}
