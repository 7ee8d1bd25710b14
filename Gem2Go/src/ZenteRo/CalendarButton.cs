/*
 * A Button that carries an ActionLoadEventArgs, so a click handler can read the action it belongs
 * to.
 */
using Xamarin.Forms;
using DataModel = zentero.data.json;

namespace Gem2Go
{
	public class CalendarButton : Button
	{
		public Gem2Go.views.MasterDetailView.ActionLoadEventArgs action;

		public CalendarButton(Gem2Go.views.MasterDetailView.ActionLoadEventArgs action) {
			this.action = action;
		}
	}
}
