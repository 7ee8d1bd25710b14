/*
 * Builds a notice list from one server request and keeps only notices whose end date is unset or
 * not yet past. A tap routes the notice either to a file action or to a detail view. loadListData
 * collects the distinct categories and the first non-empty info text. With at least two categories
 * it shows a filter combo whose selection handler refills Items from the fetched list; otherwise
 * it fills Items directly. All UI work runs on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gem2Go.Contracts;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using Syncfusion.XForms.ComboBox;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
	public class amtstafelListView : MasterListView
	{
		FilterCombo comboBoxAmtstafel;
		public amtstafelListView() : base(false, true) { }
		protected override bool ListHasSubtitle() {
			return true;
		}
		public override bool OnBackButtonPressed() {
			return base.OnBackButtonPressed();
		}
		protected override Gem2GoFunktion ItemTappedFunction() {
			return Gem2GoFunktion.bekanntmachungenContent;
		}
		/// <summary>
		/// Only item taps are handled; a notice with no file URL opens the generic detail view,
		/// otherwise its file data is passed on.
		/// </summary>
		protected override void DoSwitchContent(object sender, EventArgs e)
		{
			if (e is ItemTappedEventArgs) {
				amtstafelItem item = (amtstafelItem)((ItemTappedEventArgs)e).Item;
				if (string.IsNullOrEmpty(item.Datei)) {
					OnSwitchContent(sender, new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						SourceItemData = (item),
						TargetFunktion = Gem2GoFunktion.bekanntmachungenContent
					});
				} else {
					OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs
					{
						TypeOfAction = MasterDetailView.ActionType.File,
						ActionValue = new MasterDetailView.FileData
						{
							FileUrl = item.Datei,
							FileSize = item.DateiSize,
							FileBez = item.DateiBez,
							FileExtension = item.DateiExtension,
							Item = item
						}
					});
				}
			}
		}
		protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data) {
			// Result blocks until the request completes; a null list leaves the view untouched.
			List<jsonAmtstafelListItem> amtstafellist = connection.getDataList<jsonAmtstafelListItem>(
				data.Funktion.ToString(),
				new KeyValuePair<string,string>("kachelgid", data.KachelGuid.ToString()),
				new KeyValuePair<string,string>("kachelid", data.KachelId.ToString())).Result;
			if(amtstafellist != null) {
				string amtstafelText = "";
				List<ListBoxHelper.ListBoxEntry> filterList = new List<ListBoxHelper.ListBoxEntry>();
				foreach(jsonAmtstafelListItem item in amtstafellist) {
					if(item.typolist != null) {
						foreach(jsonTypoListItem typo in item.typolist) {
							var c = new ListBoxHelper.ListBoxEntry {
								Text = typo.bez,
								Value = typo.onrAsInt
							};
							// Categories are deduplicated by onrAsInt, so the first name seen for
							// a number wins.
							if(!filterList.Any(a => a.Value.Equals(typo.onrAsInt))) {
								filterList.Add(c);
							}
						}
					}
					// Only the first non-empty info text across all notices is kept.
					if(!string.IsNullOrEmpty(item.amtstafelText) && string.IsNullOrEmpty(amtstafelText)) {
						amtstafelText = item.amtstafelText;
					}
				}
				if (filterList.Count > 1) {
					filterList = filterList.OrderBy(a => a.Text).ToList();
				}
				// The value 0 stands for all categories, and the selection handler treats it as no
				// filter. With categories 3 and 7 the list has three entries and the filter is
				// shown; with one category it has two and is not.
				filterList.Insert(0, new ListBoxHelper.ListBoxEntry { Value = 0, Text = AppResourceTexts.lblAlle });
				Device.BeginInvokeOnMainThread(() =>
				{
					if (filterList != null && filterList.Count > 2) {
						comboBoxAmtstafel = new FilterCombo(AppResourceTexts.lblKategorie, false, false, null, null, true, false);
						comboBoxAmtstafel.ComboBoxSource = filterList;
						addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View> {
								comboBoxAmtstafel 
						});
						if (!string.IsNullOrEmpty(amtstafelText)) {
							addActionBarItem(ActionType.Info, amtstafelText, null, null);
						}
						addActionsGrid(false);
						comboBoxAmtstafel.SelectionChanged += delegate (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) {
							int selTypoOnr = (int)comboBoxAmtstafel.SelectedItem.Value;
							Items.Clear();
							foreach (var item in amtstafellist.Where(w => (w.typolist != null && w.typolist.Any(a => a.onrAsInt.Equals(selTypoOnr))) || selTypoOnr == 0)) {
								// DateTime.MinValue means no end date; otherwise the end date is
								// compared with the current UTC time.
								if (item.datumbis == DateTime.MinValue || item.datumbis >= DateTime.UtcNow) {
									amtstafelItem i = new amtstafelItem();
									i.SubTitleFormat = AppResourceTexts.lblAmtstafelAushangVom;
									i.loadFromJson(connection.Gnr, true, item);
									Items.Add(i);
								}
							}
						};
						// The handler is attached first because on this path Items is filled only
						// inside it.
						comboBoxAmtstafel.SelectedIndex = 0;
					} else {
						// Without a filter every current notice is listed unfiltered.
						foreach (jsonAmtstafelListItem item in amtstafellist) {
							if (item.datumbis == DateTime.MinValue || item.datumbis >= DateTime.UtcNow) {
								amtstafelItem i = new amtstafelItem();
								i.SubTitleFormat = AppResourceTexts.lblAmtstafelAushangVom;
								i.loadFromJson(connection.Gnr, true, item);
								Items.Add(i);
							}
						}
						if (!string.IsNullOrEmpty(amtstafelText)) {
							addActionBarItem(ActionType.Info, amtstafelText, null, null);
							addActionsGrid(false);
						}
					}
				});
			}
		}
	}
}
