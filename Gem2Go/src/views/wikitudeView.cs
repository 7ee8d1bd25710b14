/*
 * Hosts the augmented-reality page. LoadDetailData builds a new WikitudeRender, gives it the pins
 * and optional click callback, and sets it as the container's content.
 */
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Essentials;
using zentero.data;

namespace Gem2Go.views {
	public class wikitudeView : ViewContainer {

		public wikitudeView() {

			IsClippedToBounds = true;

		}

		public override string getPageTitle() {
			return AppResourceTexts.lblAugmentedReality;
		}

		public void LoadDetailData(Gem2GoHttpConnection connection, List<mapViewDataPin> pins, WikitudeRender.PinClickCallback pinClick) {

			var wikitude = new WikitudeRender();

			// A null callback is skipped, so the renderer keeps its own PinClick value.
			if (pinClick != null) {
				wikitude.PinClick = pinClick;					
			}

			wikitude.pins = pins;

			Content = wikitude;

		}


	}
}
