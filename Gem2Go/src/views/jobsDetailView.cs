/*
 * Shows one job vacancy, fetching it first when the page did not receive a ready job item. It then
 * builds the page on the UI thread from that item: an optional web action and the header, the HTML
 * teaser, the occupational-field list, the workplace and company blocks, and a provider bar. A
 * local flag puts a divider line only between blocks that are actually shown.
 */
using Xamarin.Forms;
using MvvmHelpers;
using System;
using System.Collections.Generic;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;

namespace Gem2Go.views
{
	public class jobsDetailView : MasterDetailView
	{
		jobListItem itemData { get; set; }
		
		public jobsDetailView(string typId = null)
		{ }

		public override bool CanShare()
		{
			return true;
		}
		
		/// <summary>
		/// The server is queried only when SourceItem is missing or is some other type; an item
		/// passed in from the list is shown without a request. The call waits synchronously on the
		/// request's Result.
		/// </summary>
		protected override void loadDetailData(Gem2GoHttpConnection connection, DetailLoadingData data)
		{
			if (data != null)
			{
				if (data.SourceItem == null || !(data.SourceItem is jobListItem))
				{
					// Only the first response entry is read. Its type table is attached to each
					// job through loadTypen so that field names can be resolved. Of the items
					// built, only the first becomes SourceItem.
					var detailDataList = connection.getDataList<jsonJobs>(data.Funktion.ToString(), new KeyValuePair<string, string>("detailonr", data.DetailOnr.ToString()),
						new KeyValuePair<string, string>("onrgnr", data.DetailOnrGnr.ToString())).Result;

					if (detailDataList != null && detailDataList.Count > 0)
					{
						var detailList = new List<jobListItem>();
						foreach (var d in detailDataList[0].jobs)
						{
							var itemData = new jobListItem();
							itemData.loadFromJson(connection.Gnr, true, d);
							itemData.loadTypen(detailDataList[0]);
							detailList.Add(itemData);
						}

						if (detailList.Count > 0) data.SourceItem = detailList[0];
					}
				}
			}
			
			if (data != null && data.SourceItem is jobListItem)
			{
				// Adding views and action bar items is queued on the main thread, so this method
				// returns before the page is built.
				Device.BeginInvokeOnMainThread(() =>
				{
					var needsDivider = false;					
					itemData = data.SourceItem as jobListItem;
					// The web action is added before LoadStartElements, so hasActionBarItems()
					// already counts it; that argument is true only when no detail link exists.
					if (!string.IsNullOrEmpty(itemData.DetailUrl))
					{
						addActionBarItem(ActionType.Web, itemData.DetailUrl, null);
					}

					LoadStartElements(null, itemData.Title, itemData.Datum.ToLocalTime().ToString("dd.MM.yyyy"), !hasActionBarItems(), false);

					addActionsGrid();
					
					if (!string.IsNullOrEmpty(itemData.Teaser))
					{
						// needsDivider is still false here, so the teaser never gets a line above
						// it.
						if (needsDivider)
						{
							addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
						}

						needsDivider = true;
						var webView = new WebViewRender(false, false, true);
						webView.HtmlBodyContent = itemData.Teaser;
						addContainer(ContainerType.FullWidth, webView);					
					}

					// The null check is on TypIds, but the labels come from JobTyps: one stacked
					// label per value, under the bold field heading.
					if (itemData.TypIds != null)
					{
						if (needsDivider)
						{
							addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
						}

						needsDivider = true;
						var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
						lblTitle.Text = AppResourceTexts.lblBerufsfelder;						
						var lblTyp = new StackLayout();
						foreach (var kvp in itemData.JobTyps)
						{
							var lbl = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
							lbl.Text = kvp.Value;
							lblTyp.Children.Add(lbl);
						}
						
						addContainer(ContainerType.Content, lblTyp, lblTitle);
					}
					
					if (!string.IsNullOrEmpty(itemData.Ortname))
					{
						if (needsDivider)
						{
							addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
						}

						needsDivider = true;
						var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
						lblTitle.Text = AppResourceTexts.lblDienstort;
						var lblName = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
						lblName.Text = itemData.Ortname;
						
						addContainer(ContainerType.Content, lblName, lblTitle);
					}
					
					if (!string.IsNullOrEmpty(itemData.FirmenName))
					{
						if (needsDivider)
						{
							addContainer(ContainerType.Line, LayoutSettings.getLayoutLine());
						}

						needsDivider = true;
						var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
						lblTitle.Text = AppResourceTexts.lblFirma;
						var lblName = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
						lblName.Text = itemData.FirmenName;
						addContainer(ContainerType.Content, lblName, lblTitle);
					}
					
					if (!string.IsNullOrEmpty(itemData.ProviderLogoUrl))
					{						
						// The provider entry is a caption, the logo URL with "objId=5" replaced by
						// "objId=4", and null. The second addActionsGrid call comes after all
						// content blocks.
						addActionBarItem(ActionType.Provider, new List<string>() { AppResourceTexts.lblServiceVon, itemData.ProviderLogoUrl.Replace("objId=5", "objId=4"), null });
						addActionsGrid(true);
					}
				});
			}			
		}
	}
}
