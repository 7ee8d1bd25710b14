using ZenteRo.viewController;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace ZenteRo.views
{
	public class sitzungsprotokollListView : MasterListView
	{
		public sitzungsprotokollListView() : base(true, true) { }

		protected override ZenteRoHttpConnection.ZenteRoFunktion ItemTappedFunction() => ZenteRoHttpConnection.ZenteRoFunktion.SITZUNGSPROTOKOLL_DETAIL;

		protected override void loadListData(ZenteRoHttpConnection connection, ListLoadingData data)
		{
			var presseList = connection.getDataList<jsonSitzungsprotokollListItem>(data.Funktion.ToString(),
				new System.Collections.Generic.KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())
				).Result;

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
