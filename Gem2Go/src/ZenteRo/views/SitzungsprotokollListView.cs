/*
 * Lists session-minutes items for a tile: loadListData fetches them by the tile's Guid, blocking
 * on .Result, then appends one item per entry to Items on the main thread; a tap opens the detail
 * function returned by ItemTappedFunction.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class sitzungsprotokollListView : MasterListView
	{
		public sitzungsprotokollListView() : base(true, true) { }

		protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction() => Gem2GoHttpConnection.Gem2GoFunktion.SITZUNGSPROTOKOLL_DETAIL;

		protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
		{
			var presseList = connection.getDataList<jsonSitzungsprotokollListItem>(data.Funktion.ToString(),
				new System.Collections.Generic.KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())
				).Result;

			// A null result leaves Items unchanged, and an empty list adds nothing.
			if (presseList != null)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					foreach (var item in presseList)
					{
						var listItem = new sitzungsprotokollItem();
						listItem.loadFromJson(connection.Gnr, true, item);
						Items.Add(listItem);
					}
				});
			}
		}
	}
}
