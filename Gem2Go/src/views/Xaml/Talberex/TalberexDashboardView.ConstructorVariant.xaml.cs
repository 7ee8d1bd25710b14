/*
 * Code-behind for the dashboard page: it loads the compiled XAML layout, then links the page
 * background and title colours to theme resource keys, so they update whenever those resources are
 * replaced.
 */
using zentero.data.sql;
using Gem2Go.Api.TalberexMobileApi;

using Gem2Go.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Gem2Go.views.Xaml.Talberex
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TalberexDashboardView : ViewContainer
	{
		public TalberexDashboardView ()
		{
			InitializeComponent ();
			this.SetDynamicResource(BackgroundColorProperty, "DefaultSubScreenBackground");
			// The ?. skips binding when the title label or image is null.
			this.NavigationTitleLabel?.SetDynamicResource(Label.TextColorProperty, "ScreenTitleText");
			this.NavigationTitleImage?.SetDynamicResource(Image.TintColorProperty, "ScreenTitleText");
		}
	}
}
