/*
 * Loads one regulation by its detail number and municipality number and renders the first returned
 * entry as a detail page with a header, an optional file action and an HTML body. Parsing and all
 * UI construction run inside the main-thread callback, and nothing is shown when the request
 * returns no entries.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Syncfusion.XForms.Buttons;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public class verordnungDetailView : MasterDetailView
    {
		verordnungItem itemData { get; set; }
		
		public verordnungDetailView() : base()
		{
		}

		public override bool CanShare()
		{
			return true;
		}

		protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
		{
			List<jsonVerordnungListItem> verordnunglist = connection.getDataList<jsonVerordnungListItem>(data.Funktion.ToString(),
				new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
				new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

			if (verordnunglist != null && verordnunglist.Count > 0)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					bool containerContentAvaliable = false;

					itemData = new verordnungItem();
					itemData.loadFromJson(connection.Gnr, jsonIsList: false, source: verordnunglist[0]);

					// The file action is added before LoadStartElements because
					// hasActionBarItems() is passed there, so that call reflects whether a file
					// exists.
					if (!string.IsNullOrEmpty(itemData.datei))
					{
						addActionBarItem(ActionType.File, 
							new FileData()
							{
								FileUrl = itemData.datei, 
								FileSize = itemData.dateisize,
								FileBez = itemData.dateibez, 
								FileExtension = itemData.dateiExtension
							},
							AppResourceTexts.lblFile);
					}

					LoadStartElements(itemData.Image, itemData.Title, itemData.datum, !hasActionBarItems(), headerSubTitleLineWrap: false, ShowHeader: true);
					addActionsGrid(addOnlyLast: false);

					if (!string.IsNullOrEmpty(itemData.text))
					{
						// containerContentAvaliable is still false at this point, so no separator
						// line precedes the text; the flag would insert one before any later
						// block.
						if (containerContentAvaliable)
							addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
						containerContentAvaliable = true;

						WebViewRender txtBlock = new WebViewRender();
						txtBlock.HtmlBodyContent  = itemData.text;
						addContainer(ContainerType.FullWidth, txtBlock);
					}
				});
			}
		}
	}
}
