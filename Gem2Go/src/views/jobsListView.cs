/*
 * Loads every job in one request and builds a filter by occupational field from the response's
 * filter table. For shell apps, it also adds a municipality filter when the jobs span more than
 * one known municipality. Both combo handlers rebuild Items from the full jobList using the shared
 * fields typ and selGnrs, so each filter is applied together with the other's current choice. With
 * all fields selected, the list is capped at 25; if any job has DatenquelleId 83, those jobs come
 * first and the rest follow newest first. The chosen municipality is saved as a setting and
 * reselected on the next load.
 */
using System.Collections.Generic;
using System.Linq;
using zentero.data.sql;
using Xamarin.Forms;
using zentero.data;
using zentero.data.json;

namespace Gem2Go.views
{
	public class jobsListView : MasterListView
	{
		/// <summary>
		/// jobList keeps every loaded item; the filters only copy matching items into Items. A null
		/// selGnrs means no municipality restriction, and a typ of 0 means all fields.
		/// </summary>
		private List<jobListItem> jobList;
		private FilterCombo comboJobTyp;
		private FilterCombo comboJobFilter;
		private List<int> selGnrs;		
		private int typ = 0;
		
		public jobsListView() : base(true)
		{ }
		
		protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
		{
			return Gem2GoHttpConnection.Gem2GoFunktion.getJobs;
		}
        
		public override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
		{
			// No query parameters are sent. The first response entry supplies both the jobs and
			// the field filter table.
			var response = connection.getDataList<jsonJobs>(data.Funktion.ToString(), null).Result;
			if (response != null)
			{
				jobList = new List<jobListItem>();
				foreach (var d in response[0].jobs)
				{
					var item = new jobListItem();
					item.loadFromJson(connection.Gnr, true, d);
					item.loadTypen(response[0]);
					jobList.Add(item);
				}

				var gmdFilter = default(List<ListBoxHelper.ListBoxEntry>);
				var lastUsedGnr = 0;
				if (App.IsShell(connection.Gnr) && jobList != null && jobList.Count > 0)
				{
					// Jobs are grouped by municipality number. The combo is offered only with at
					// least two groups, and only lists entries of FavoritenView.gemeinden that
					// match a group, sorted by name.
					var filterList = jobList.GroupBy(x => new {x.onrGnrAsInt});
					if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
					{
						var content = FavoritenView.gemeinden
							.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr)))
							.OrderBy(o => o.Name).ToList();
						if (content != null && content.Any())
						{
							// The saved filter choice is used; without one, the ShellOrgNo setting
							// is used, and without that, -1.
							lastUsedGnr = SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.JobGmdFilter, SqlDatabase.getSetting(connection.Gnr, userSetting.SettingType.ShellOrgNo, -1));
							gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
							foreach (var gemeinde in content)
							{
								if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
								{
									gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
								}
							}
						}
					}
				}

				var jobTypen = new List<ListBoxHelper.ListBoxEntry>();
				// The "all fields" entry has Value 0 and is at index 0, which maps to typ 0.
				jobTypen.Add(new ListBoxHelper.ListBoxEntry { Value = 0, Text = AppResourceTexts.lblAlleBerufsfelder });

				foreach (var f in response[0].filter)
				{
					jobTypen.Add(new ListBoxHelper.ListBoxEntry { Value = f.typid, Text = f.bez });
				}

				Device.BeginInvokeOnMainThread(() =>
				{
					var filterItems = new List<View>();

					// filter - jobtypen
					comboJobTyp = new FilterCombo(AppResourceTexts.lblBerufsfeldFilter);
					comboJobTyp.ComboBoxSource = jobTypen;
					filterItems.Add(comboJobTyp);

					// filter - gemeinde
					if (gmdFilter != null)
					{
						comboJobFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
						comboJobFilter.ComboBoxSource = gmdFilter;
						filterItems.Add(comboJobFilter);
					}
					
					addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterItems);
					addActionsGrid();

					// filter handling
					if (comboJobFilter != null)
					{
						comboJobFilter.SelectionChanged += (s, e) =>
						{							
							selGnrs = comboJobFilter.SelectedItems;
							// Only the first selected municipality is stored, or 0 when the
							// selection is null.
							SqlDatabase.setSetting(connection.Gnr, userSetting.SettingType.JobGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);
							Items.Clear();
							if (typ == 0)
							{
								if (jobList.Any(a => a.DatenquelleId == 83))
								{
									// OrderByDescending on a bool puts true first. Example: 40
									// jobs, 3 of them with DatenquelleId 83, give those 3, then
									// the other 37 newest first, cut to 25. The return skips the
									// unordered path below.
									foreach (var x in jobList.Where(x => (selGnrs == null || selGnrs.Any(a => a == x.onrGnrAsInt)) && (typ == 0 || x.TypIds.Contains(typ))).OrderByDescending(o => o.DatenquelleId == 83).ThenByDescending(t => t.Datum)
										.Take(typ == 0 ? 25 : int.MaxValue))
									{
										Items.Add(x);
										SetGemeindename(gmdFilter, x);
									}
									return;
								}
							}
							
							// This path keeps the server's order. The 25-item cap applies only
							// when typ is 0; with a specific field, every match is shown.
							foreach (var x in jobList.Where(x => (selGnrs == null || selGnrs.Any(a => a == x.onrGnrAsInt)) && (typ == 0 || x.TypIds.Contains(typ))).Take(typ == 0 ? 25 : int.MaxValue)) 
							{
								SetGemeindename(gmdFilter, x);
								Items.Add(x);								
							}
						};
						
						// The saved municipality is reselected by its index in the combo source.
						// Without a saved match, OnSelectionChange is called directly with null
						// arguments instead.
						if (lastUsedGnr > 0 && gmdFilter.Any(a => (int) a.Value == lastUsedGnr))
						{
							
							var selectItem = gmdFilter.FirstOrDefault(x => (int) x.Value == lastUsedGnr); 
							if (selectItem != null)
							{
								comboJobFilter.SelectedIndices = new List<int> { comboJobFilter.ComboBoxSource.IndexOf(selectItem) };
							}
							else
							{
								comboJobFilter.OnSelectionChange(this, null);
							}
						}
						else
						{
							comboJobFilter.OnSelectionChange(this, null);
						}
					}
					
					comboJobTyp.SelectionChanged += (s, e) =>
					{						
						// typ comes from the selected entry's Value, while selGnrs keeps whatever
						// the municipality combo last set.
						typ = (int) comboJobTyp.SelectedItem.Value;				
						Items.Clear();
						if (typ == 0)
						{
							if (jobList.Any(a => a.DatenquelleId == 83))
							{
								foreach (var x in jobList.Where(x => (selGnrs == null || selGnrs.Any(a => a == x.onrGnrAsInt)) && (typ == 0 || x.TypIds.Contains(typ))).OrderByDescending(o => o.DatenquelleId == 83).ThenByDescending(t => t.Datum)
									.Take(typ == 0 ? 25 : int.MaxValue))
								{
									Items.Add(x);
									SetGemeindename(gmdFilter, x);
								}
								return;
							}
						}
						
						foreach (var x in jobList.Where(x => (selGnrs == null || selGnrs.Any(a => a == x.onrGnrAsInt)) && (typ == 0 || x.TypIds.Contains(typ))).Take(typ == 0 ? 25 : int.MaxValue))
						{
							SetGemeindename(gmdFilter, x);
							Items.Add(x);
						}
					};

					// Index 0 is set after the handler is attached, so a change notification from
					// this selection reaches it and fills the list for all fields.
					comboJobTyp.SelectedIndex = 0;
				});
			}
		}
	}
}
