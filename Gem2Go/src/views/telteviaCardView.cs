/*
 * Shows the payment wallet (the card view of the payment SDK). The PIN screen switches here once
 * the user is set up; the card renderer of the platform fills the view. LoadDetailData places the
 * renderer at the height handed to the constructor and reports the view as loaded.
 */
using Xamarin.Forms;
using data = zentero.data;

namespace Gem2Go.views
{
	public class telteviaCardView : ViewContainer
	{
		/// <summary>
		/// Created by LoadDetailData; null before that.
		/// </summary>
		TelteviaCardRender cardView;

		/// <summary>
		/// Overwritten by the constructor argument; the card renderer takes its height from it.
		/// </summary>
		double height = LayoutSettings.appContainerHeight;

		public telteviaCardView(double height)
		{
			IsClippedToBounds = true;
			this.height = height;
		}

		public override string getPageTitle()
		{
			return AppResourceTexts.lblTeltevia;
		}

		public void LoadDetailData(data.Gem2GoHttpConnection connection)
		{
			cardView = new TelteviaCardRender();
			cardView.HeightRequest = height;
			cardView.BackgroundColor = Color.White;
			Content = cardView;

			OnContentLoaded(new ContentLoadedEventArgs { loadSuccess = true, connection = connection });
		}

		/// <summary>
		/// A back press goes first to the card screen, which answers whether it used it.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			return (cardView != null && cardView.SendBackButton()) || base.OnBackButtonPressed();
		}
	}
}
