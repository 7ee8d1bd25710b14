/*
 * Lists the forms of one tile and adds a category filter when they span more than one category.
 * loadListData fetches the forms and groups them by category number and name. On the main thread
 * it either fills Items directly or keeps every form in List, letting the combo box selection
 * decide which ones reach Items. A tapped form opens its file if one is set, otherwise its
 * external link.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class formularListView : MasterListView
	{
		/// <summary>
		/// Filled only when a filter is built; it stays null otherwise.
		/// </summary>
		List<formularItem> List;		//alle Elemente (für Filterfunktion)
		FilterCombo comboBoxKat = null;

		public formularListView() : base(true, true)
		{
		}

		public override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		protected override void DoSwitchContent(object sender, System.EventArgs e)
		{
			// A form with neither a file nor a link does nothing when tapped.
			if (e is ItemTappedEventArgs)
			{
				var item = (formularItem)((ItemTappedEventArgs)e).Item;
				if (!string.IsNullOrEmpty(item.Datei))
				{
					OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs() { TypeOfAction = MasterDetailView.ActionType.File, ActionValue = new MasterDetailView.FileData() { FileUrl = item.Datei, FileSize = item.Dateisize, FileBez = item.DateiBez, FileExtension = item.Dateiextension } });
				}
				else if (!string.IsNullOrEmpty(item.Externallink))
				{
					OnSwitchContent(sender, new MasterDetailView.ActionLoadEventArgs() { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = item.Externallink });
				}
			}
		}

		protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
		{
			return Gem2GoHttpConnection.Gem2GoFunktion.LV_FORMULAR_GROUP;
		}

		protected override void loadListData(Gem2GoHttpConnection connection, MasterListView.ListLoadingData data)
		{
			var formularlist = connection.getDataList<jsonFormularListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString())).Result as List<jsonFormularListItem>;
			if (formularlist != null)
			{
				var selval = 0;
				List<ListBoxHelper.ListBoxEntry> katFilter = null;

				//KATEGORIEN SAMMELN
				if (formularlist != null && formularlist.Count > 0)
				{
					// Grouping on the number and name pair makes one number under two names count
					// as two categories.
					var tempKat = formularlist.GroupBy(x => new { typoonr = x.typoonr, typobez = x.typobez }).OrderBy(o => o.Key.typobez);
					// With one category no filter is built, katFilter stays null and the forms go
					// straight into Items. With categories 3 and 7 the entries are All (0), then
					// both categories sorted by name.
					if (tempKat != null && tempKat.Count() > 1)
					{
						katFilter = new List<ListBoxHelper.ListBoxEntry>();
						// Value 0 stands for all categories; the selection handler lets every form
						// through for it.
						var emptyEntryKat = new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle };
						katFilter.Add(emptyEntryKat);

						foreach (var item in tempKat)
						{
							var uniqueKat = new ListBoxHelper.ListBoxEntry() { Value = item.Key.typoonr, Text = item.Key.typobez };
							katFilter.Add(uniqueKat);
						}
					}
				}

				Device.BeginInvokeOnMainThread(() => {
					if (formularlist != null && formularlist.Count > 0)
					{
						List = new List<formularItem>();
						foreach (var item in formularlist)
						{
							var itemData = new formularItem();

							itemData.loadFromJson(connection.Gnr, true, item);
							if (katFilter == null)
							{
								Items.Add(itemData);
							}
							else
							{
								List.Add(itemData);
							}
						}

						if (katFilter != null)
						{
							//FILTER SETZEN
							comboBoxKat = new FilterCombo(AppResourceTexts.lblKategorie);
							comboBoxKat.ComboBoxSource = katFilter;

							addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { comboBoxKat });
							addActionsGrid(false);

							//selectionchanged
							comboBoxKat.SelectionChanged += new Syncfusion.XForms.ComboBox.SfComboBox.SelectionChangedEventHandler((object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
							{
								// Each selection clears Items and re-adds the matching forms from
								// List, so Items only ever holds the filtered view.
								var typ = ((int)comboBoxKat.SelectedItem.Value);
								//liste löschen
								Items.Clear();
								foreach (var item in List.Where(x => (typ == 0 || x.TypoOnr.Equals(typ))))
								{
									Items.Add(item);
								}
							});

							ListBoxHelper.ListBoxEntry selectedEntry = null;
							if (selval > 0)
							{
								selectedEntry = comboBoxKat.ComboBoxSource.FirstOrDefault(x => (int)x.Value == selval);
							}
							// With no matching entry the first one, the all-categories entry, is
							// used.
							if (selectedEntry == null)
							{
								selectedEntry = comboBoxKat.ComboBoxSource.FirstOrDefault();
							}
							// The handler is attached before SelectedIndex is set, so it is
							// already in place for the initial selection.
							comboBoxKat.SelectedIndex = comboBoxKat.ComboBoxSource.IndexOf(selectedEntry);
						}
					}
				});
			}
		}
	}
}
