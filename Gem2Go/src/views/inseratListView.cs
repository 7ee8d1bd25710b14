/*
 * Shows a list of classified ads. Filter choices are built from the data the server returns and
 * start out at the choices saved last time. loadListData fetches the ads and turns them into
 * inseratItem objects. It then builds up to four filter lists (municipality, category, section, ad
 * type) and creates the combos on the main thread. Every combo change stores the new choice in the
 * selection fields and saves it as a setting. It then rebuilds Items by running every cached ad
 * through FilterList, which reads those same selection fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using SkiaSharp.Views.Forms;
using zentero.data.json;
using Syncfusion.XForms.ComboBox;

namespace Gem2Go.views
{
	public class inseratListView : MasterListView
	{
		#region fields

		/// <summary>
		/// Full set of ads from the last load; each filter change filters this cache again instead
		/// of fetching new data.
		/// </summary>
		private List<zentero.data.sql.inseratItem> inserate;

		private FilterCombo comboInseratTypoFilterList;
		private FilterCombo comboInseratRubrikFilterList;
		private FilterCombo comboInseratInseratTypFilterList;

		private FilterCombo comboInserateFilter;
		/// <summary>
		/// Municipality numbers to show; null means no municipality restriction in FilterList.
		/// </summary>
		private List<int> selFilterValGnr;
		/// <summary>
		/// For this and the next two fields, 0 means "all" and a positive value must match;
		/// FilterList lets no ad through while a value is negative.
		/// </summary>
		private int selFilterValTypoOnr;
		private int selFilterValRubrikTypId;
		private int selFilterValInseratTyp;

		#endregion

		#region constructor

		public inseratListView() : base(true, false)
		{
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Gives the base list the Inserat function for tapped items.
		/// </summary>
		protected override zentero.data.Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
			return zentero.data.Gem2GoHttpConnection.Gem2GoFunktion.inserat;
		}

		#endregion

		#region public methods

		public override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		#endregion

		#region private methods

		/// <summary>
		/// Blocks on task.Result, so the fetch runs to completion before any filter is built; if
		/// nothing comes back, neither the list nor the filters change.
		/// </summary>
		protected override void loadListData(zentero.data.Gem2GoHttpConnection connection, ListLoadingData data)
		{
			var task = connection.getDataList<jsonInserat>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
				new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()));
			var t = task.Result;
			if (t != null && t.Count > 0)
			{
				inserate = new List<zentero.data.sql.inseratItem>();
				// Only the first returned block is read, both here and for all the filter lists
				// below.
				foreach (var i in t[0].inserate)
				{
					var inserateList = new zentero.data.sql.inseratItem();
					inserateList.loadFromJson(connection.Gnr, true, i);
					inserate.Add(inserateList);
				}

				#region fill filter data
                bool found = false;
				int filterindex = 0;

				List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
				int lastUsedGnr = 0;
                // The municipality filter exists only when App.IsShell holds for the connection,
                // the ads come from more than one municipality, and those municipalities are found
                // among FavoritenView.gemeinden.
                if (App.IsShell(connection.Gnr))
                {
					if (t[0].inserate != null && t[0].inserate.Count > 0)
					{
						var filterList = t[0].inserate.GroupBy(x => new { x.onrGnrAsInt });
						if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
						{
							List<zentero.data.sql.gemeindeListItem> gList = FavoritenView.gemeinden.Where(w => filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))).OrderBy(o => o.Name).ToList();
							if (gList != null && gList.Any())
							{
								// Last-used municipality, falling back to the stored Gnr setting
								// and then to -1.
								lastUsedGnr = zentero.data.SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.LastUsedGnr, zentero.data.SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.Gnr, -1));

								gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
								foreach (var gemeinde in gList)
								{
									if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
									{
										gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
									}
									// Counts entries up to and including the first match; the
									// matching municipality also becomes the sole preselected
									// value in selFilterValGnr.
									if (!found && gemeinde.Gnr != lastUsedGnr)
									{
										filterindex++;
									}
									else if (!found)
									{
										filterindex++;
										found = true;
										selFilterValGnr = new List<int>() { gemeinde.Gnr };
									}

								}
							}
						}
					}
				}

				found = false;
				int inseratTypoIndex = 0;
				List<ListBoxHelper.ListBoxEntry> InseratTypos = null;
				// Category entries come from filterkat, sorted by name, behind an "all" entry with
				// value 0.
				if (t[0].filterkat != null && t[0].filterkat.Count > 0)
				{
					int lastUsedValue = zentero.data.SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.InseratTypo, -1);

					InseratTypos = new List<ListBoxHelper.ListBoxEntry>();
					InseratTypos.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
					foreach (var f in t[0].filterkat.OrderBy(o => o.bez))
					{
						InseratTypos.Add(new ListBoxHelper.ListBoxEntry() { Value = f.onrAsInt, Text = f.bez });
						// The index works out one-based because the "all" entry sits at 0. For
						// example, if the saved value is the third sorted entry, the count goes 1,
						// 2 and then 3 on the match, which is that entry's position in the combo.
						if (!found && f.onrAsInt != lastUsedValue)
						{
							inseratTypoIndex++;
						}
						else if (!found)
						{
							inseratTypoIndex++;
							found = true;
							selFilterValTypoOnr = f.onrAsInt;
						}
					}
				}

				found = false;
				int inseratRubrikIndex = 0;
				List<ListBoxHelper.ListBoxEntry> InseratRubrik = null;
				// Sections are offered only when the ads fall into more than one distinct id/name
				// pair; a single section gives no filter.
				var filterListRubriken = t[0].inserate.GroupBy(x => new { x.rubriktypid, x.rubriktypbez });
				if (filterListRubriken != null && filterListRubriken.Count() > 1)
				{
					int lastUsedValue = zentero.data.SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.InseratRubrik, -1);

					InseratRubrik = new List<ListBoxHelper.ListBoxEntry>();
					InseratRubrik.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
					foreach (var f in filterListRubriken.OrderBy(o => o.Key.rubriktypbez))
					{
						InseratRubrik.Add(new ListBoxHelper.ListBoxEntry() { Value = f.Key.rubriktypid, Text = f.Key.rubriktypbez });
						if (!found && f.Key.rubriktypid != lastUsedValue)
						{
							inseratRubrikIndex++;
						}
						else if (!found)
						{
							inseratRubrikIndex++;
							found = true;
							selFilterValRubrikTypId = f.Key.rubriktypid;
						}
					}
				}

				found = false;
				int inseratInseratTypIndex = 0;
				List<ListBoxHelper.ListBoxEntry> InseratInseratTyp = null;
				// Unlike sections, one ad type is enough to build this filter, and the entries are
				// sorted by id rather than by name.
				var filterListinseratTyp = t[0].inserate.GroupBy(x => new { x.inserattypid, x.inserattypbez });
				if (filterListinseratTyp != null && filterListinseratTyp.Count() > 0)
				{
					int lastUsedValue = zentero.data.SqlDatabase.getSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.InseratTyp, -1);

					InseratInseratTyp = new List<ListBoxHelper.ListBoxEntry>();
					InseratInseratTyp.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
					foreach (var f in filterListinseratTyp.OrderBy(o => o.Key.inserattypid))
					{
						InseratInseratTyp.Add(new ListBoxHelper.ListBoxEntry() { Value = f.Key.inserattypid, Text = f.Key.inserattypbez });
						if (!found && f.Key.inserattypid != lastUsedValue)
						{
							inseratInseratTypIndex++;
						}
						else if (!found)
						{
							inseratInseratTypIndex++;
							found = true;
							selFilterValInseratTyp = f.Key.inserattypid;
						}
					}
				}
				// Everything above runs off the UI thread; the lists are passed into the closure
				// below, which creates the views on the main thread.
				found = false;
				#endregion

				Grid grdListContainerHdr = new Grid
                {
					Padding = new Thickness(
						LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft),
						LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop),
						LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 
						LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
					ColumnDefinitions =
					{
						new ColumnDefinition{ Width = GridLength.Auto},
						new ColumnDefinition{ Width = GridLength.Star}
					}
				};
				grdListContainerHdr.SetBinding(Grid.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorBackgroundEven)));

				StackLayout sMasterListContainer = new StackLayout
				{
					Padding = new Thickness(0, 0, 0, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot)),
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children =
					{
						grdListContainerHdr
					}
				};

				Device.BeginInvokeOnMainThread(() =>
				{
					List<View> filterViews = new List<View>();
					// The municipality combo has no "all" entry and gets a "no selection" text,
					// unlike the other three combos.
					if (gmdFilter != null)
					{
						comboInserateFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true);
						comboInserateFilter.ComboBoxSource = gmdFilter;
						filterViews.Add(comboInserateFilter);
					}

					if (InseratTypos != null)
					{
						comboInseratTypoFilterList = new FilterCombo(AppResourceTexts.lblKategorie, false, false, null, null, true);
						comboInseratTypoFilterList.ComboBoxSource = InseratTypos;
						filterViews.Add(comboInseratTypoFilterList);
					}

					if (InseratRubrik != null)
					{
						comboInseratRubrikFilterList = new FilterCombo(AppResourceTexts.lblRubrik, false, false, null, null, true);
						comboInseratRubrikFilterList.ComboBoxSource = InseratRubrik;
						filterViews.Add(comboInseratRubrikFilterList);
					}

					if (InseratInseratTyp != null)
					{
						comboInseratInseratTypFilterList = new FilterCombo(AppResourceTexts.lblTyp, false, false, null, null, true);
						comboInseratInseratTypFilterList.ComboBoxSource = InseratInseratTyp;
						filterViews.Add(comboInseratInseratTypFilterList);
					}


					// Filters show up in the action bar only when at least one combo was built;
					// otherwise every ad is listed without filtering.
					if (filterViews.Any())
					{
						this.addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViews);
						this.addActionsGrid(false);

						if (this.comboInserateFilter != null)
						{
							// Takes the combo's selected items as the new municipality set and
							// saves the first one, or 0 when the selection is null or empty.
							this.comboInserateFilter.SelectionChanged += (s, e) =>
							{
								this.selFilterValGnr = this.comboInserateFilter.SelectedItems;

								zentero.data.SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.LastUsedGnr, (this.selFilterValGnr != null ? this.selFilterValGnr.FirstOrDefault() : 0));

								this.Items.Clear();
								foreach (var w in this.inserate.Where(w => FilterList(w)))
								{
									// This handler fills in the municipality name on every item;
									// the other handlers do so only when a municipality list
									// exists.
									this.SetGemeindename(gmdFilter, w);
									this.Items.Add(w);
								}
							};

							ListBoxHelper.ListBoxEntry defEntry = null;
							// Preselects the saved municipality only if it is still one of the
							// offered entries.
							if (lastUsedGnr > 0 && gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
								defEntry = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);

							if (defEntry != null)
							{
								this.comboInserateFilter.SelectedIndices = new List<int> { this.comboInserateFilter.ComboBoxSource.IndexOf(defEntry) };
							}
							else
							{
								// With nothing to preselect, the combo's own selection-change
								// routine is invoked directly with no event arguments.
								this.comboInserateFilter.OnSelectionChange(this, null);
							}
						}
						if (this.comboInseratTypoFilterList != null)
						{
							// The selection is set before the handler is attached, so restoring
							// the saved category does not write the setting back or rebuild Items.
							// If the saved value was not found, the field stays 0 and the combo
							// shows "all".
							this.comboInseratTypoFilterList.SelectedIndex = (this.selFilterValTypoOnr > 0 ? inseratTypoIndex : 0);

							this.comboInseratTypoFilterList.SelectionChanged += (s, e) =>
							{
								// Reads the entry's Value as an int; the "all" entry gives 0,
								// which FilterList treats as no restriction.
								var filterVal = (int)this.comboInseratTypoFilterList.SelectedItem.Value;
								this.selFilterValTypoOnr = filterVal;

								zentero.data.SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.InseratTypo, filterVal);

								this.Items.Clear();
								foreach (var w in this.inserate.Where(w => FilterList(w)))
								{
									if (gmdFilter != null)
									{
										this.SetGemeindename(gmdFilter, w);
									}
									this.Items.Add(w);
								}
							};
						}
						if (this.comboInseratRubrikFilterList != null)
						{
							// Same pattern as the category combo: restore first, then subscribe.
							this.comboInseratRubrikFilterList.SelectedIndex = (selFilterValRubrikTypId > 0 ? inseratRubrikIndex : 0);

							this.comboInseratRubrikFilterList.SelectionChanged += (s, e) =>
							{
								var filterVal = (int)this.comboInseratRubrikFilterList.SelectedItem.Value;
								this.selFilterValRubrikTypId = filterVal;

								zentero.data.SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.InseratRubrik, filterVal);

								this.Items.Clear();
								foreach (var w in this.inserate.Where(w => FilterList(w)))
								{
									if (gmdFilter != null)
									{
										this.SetGemeindename(gmdFilter, w);
									}
									this.Items.Add(w);
								}
							};
						}
						if (this.comboInseratInseratTypFilterList != null)
						{
							// Same pattern again: the saved ad type is restored only when it was
							// found among the offered types.
							this.comboInseratInseratTypFilterList.SelectedIndex = (this.selFilterValInseratTyp > 0 ? inseratInseratTypIndex : 0);

							this.comboInseratInseratTypFilterList.SelectionChanged += (s, e) =>
							{
								var filterVal = (int)this.comboInseratInseratTypFilterList.SelectedItem.Value;
								this.selFilterValInseratTyp = filterVal;

								zentero.data.SqlDatabase.setSetting<int>(connection.Gnr, zentero.data.sql.userSetting.SettingType.InseratTyp, filterVal);

								this.Items.Clear();
								foreach (var w in this.inserate.Where(w => FilterList(w)))
								{
									if (gmdFilter != null)
									{
										this.SetGemeindename(gmdFilter, w);
									}
									this.Items.Add(w);
								}
							};
						}

						// First fill of the list, using the restored selections; SetGemeindename
						// is not called here.
						this.Items.Clear();
						foreach (var w in inserate.Where(w => FilterList(w)))
						{
							this.Items.Add(w);
						}
					}
					else
					{
						foreach (var item in inserate)
						{
							this.Items.Add(item);
						}
					}
				});
			}
		}

		/// <summary>
		/// Returns true only when the ad passes all four filters. A null municipality set or a
		/// value of 0 lets every ad pass. For categories an ad passes if any entry in its
		/// TypoOnrList matches; for example, with selFilterValTypoOnr 5, an ad listing categories 2
		/// and 5 is kept.
		/// </summary>
		private bool FilterList(zentero.data.sql.inseratItem w)
		{
			return ((this.selFilterValGnr == null || this.selFilterValGnr.Any(a => a == w.Gnr)) &&
						(this.selFilterValInseratTyp > 0 ? w.InseratTypId == this.selFilterValInseratTyp : this.selFilterValInseratTyp == 0) &&
						(this.selFilterValRubrikTypId > 0 ? w.RubrikTypId == this.selFilterValRubrikTypId : this.selFilterValRubrikTypId == 0) &&
						(this.selFilterValTypoOnr > 0 ? w.TypoOnrList.Any(a => a.onrAsInt == this.selFilterValTypoOnr) : this.selFilterValTypoOnr == 0));
		}

		#endregion
	}
}
