/*
 * A Button that carries an ActionLoadEventArgs, so a click handler can read the action it belongs
 * to.
 */
using Xamarin.Forms;
using DataModel = zentero.data.json;

namespace ZenteRo
{
	public class CalendarButton : Button
	{
		public ZenteRo.views.MasterDetailView.ActionLoadEventArgs action;

		public CalendarButton(ZenteRo.views.MasterDetailView.ActionLoadEventArgs action) {
			this.action = action;
		}
	}
}
