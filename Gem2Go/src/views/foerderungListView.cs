/*
 * Shows the funding programmes of one tile as a list. They are fetched by the tile's GUID, and
 * each JSON entry becomes a foerderungItem added to Items on the main thread. A tap leads on to
 * the funding detail function.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class foerderungListView : MasterListView
	{
		public foerderungListView() : base(true, true)
		{
		}

		protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
		{
			return Gem2GoHttpConnection.Gem2GoFunktion.foerderdateienDetail;
		}

		protected override bool ListHasSubtitle()
		{
			return false;
		}

		protected override void loadListData(Gem2GoHttpConnection connection, MasterListView.ListLoadingData data)
		{
			var foerderunglist = connection.getDataList<jsonFoerderungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result as List<jsonFoerderungListItem>;
			// A null result adds nothing and leaves Items as it was.
			if (foerderunglist != null)
			{
				Device.BeginInvokeOnMainThread(() => {


					foreach (var item in foerderunglist)
					{
						var itemData = new foerderungItem();

						itemData.loadFromJson(connection.Gnr, true, item);
						Items.Add(itemData);
					}


				});
			}
		}
	}
}
