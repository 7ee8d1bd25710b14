/*
 * Shows one session-minutes record. loadDetailData fetches the record list for the detail key and
 * builds an item from its first entry. On the main thread it then adds an optional file action,
 * the start elements and the action grid, and finally the HTML body when the item has text.
 */
using System;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class sitzungsprotokollDetailView : MasterDetailView
	{
		private sitzungsprotokollItem itemData { get; set; }
		
		public sitzungsprotokollDetailView() {}

		public override bool CanShare() => true;
		
		protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
		{
			// Blocks the calling thread on .Result; detailonr and onrgnr identify the record, and
			// only the first returned entry is used.
			var presseList =connection.getDataList<jsonSitzungsprotokollListItem>(data.Funktion.ToString(), 
				new System.Collections.Generic.KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
				new System.Collections.Generic.KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())
				).Result;

			if (presseList != null && presseList.Count > 0)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					var firstElementDrawn = false;

					//Daten
					itemData = new sitzungsprotokollItem();
					itemData.loadFromJson(connection.Gnr, false, presseList[0]);

					// The file action is added before LoadStartElements because that call's last
					// argument depends on whether any action bar item exists.
					if (!string.IsNullOrEmpty(itemData.datei))
					{
						addActionBarItem(ActionType.File, new FileData() { FileUrl = itemData.datei, FileSize = itemData.dateisize, 
							FileBez = itemData.dateibez, FileExtension = itemData.dateiExtension }, AppResourceTexts.lblFile);
					}

					//Start
					var datum = (itemData.datum != DateTime.MinValue) ? 
						AppResourceTexts.lblDatum + ": " + itemData.datum.ToLocalTime().ToString("dd.MM.yyyy") :
						AppResourceTexts.lblYear + ": " + itemData.jahr.ToLocalTime().ToString("yyyy");
					
					// The subtitle shows the full date unless datum is DateTime.MinValue; then it
					// falls back to the year label plus the four-digit year of jahr.
					LoadStartElements(itemData.Image, itemData.Title, datum, !hasActionBarItems());

					//Aktionen
					addActionsGrid();

					if (string.IsNullOrEmpty(itemData.text)) return;
				
					if (firstElementDrawn)
						addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());

					firstElementDrawn = true;

					var webViewRender = new WebViewRender(false, false, true);
					webViewRender.HtmlBodyContent = itemData.text; 

					addContainer(ContainerType.FullWidth, webViewRender);
				});
			}
		}
	}
}
