/*
 * Fetches an event list for a tile and shows it as a filterable list with optional map pins.
 * loadListData requests the list, derives municipality and category choices from the events, and
 * decides whether a radius slider is offered. It then builds a date filter plus those controls on
 * the main thread and attaches handlers. Each handler stores its selection in fields or captured
 * locals and rebuilds Items through FilteredList, which combines all active criteria. The map
 * button is kept only when some listed event has coordinates, and getOnMapClickData turns the
 * currently listed Items into pins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class veranstaltungListView : MasterListView
	{
		/// <summary>
		/// Set during loading only when some event has a latitude and location permission is
		/// granted. While it is non-null, FilteredList also requires each event to lie within
		/// umkreis of this position, and the radius slider exists only in that case.
		/// </summary>
		App.GpsLocation gpsLocation = null;

		FilterCombo comboVaFilter = null;
		FilterCombo comboVAKategorieFilter = null;
		FilterUmkreisSlider filterUmkreisSlider = null;

		/// <summary>
		/// Current category and municipality selections read by FilteredList. Null means the
		/// criterion is not applied, while an empty list matches no event. selFilterValObj survives
		/// reloads of this view instance and is reapplied to the category combo.
		/// </summary>
		List<int> selFilterValObj = null;
		List<int> selGnrs = null;
		/// <summary>
		/// Radius passed to gpsTools.InRange; it stays -1 until the slider reports a value.
		/// </summary>
		int umkreis = -1;

		public veranstaltungListView() : base(true, false)
		{
		}

		protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
		{
			return Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungseinzeln;
		}

		public override bool OnBackButtonPressed()
		{
				return base.OnBackButtonPressed();
		}

		protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
		{
			// Result blocks until the request completes. A null list leaves the view without
			// action bar items or filters.
			var veranstaltunglist = connection.getDataList<jsonVeranstaltungListItem>(data.Funktion.ToString(), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()), new KeyValuePair<string, string>("typ", data.TypoId.ToString())).Result;

			if (veranstaltunglist != null)
			{
				addActionBarItem(ActionType.ListAndMap, null, null, null);

				List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
				int lastUsedGnr = 0;

				if (App.IsShell(connection.Gnr))
				{
					if (veranstaltunglist != null && veranstaltunglist.Count > 0)
					{
						var filterList = veranstaltunglist
																.GroupBy(x => new { x.onrGnrAsInt });
						var filterListVaGnr = veranstaltunglist
																.GroupBy(x => new { x.vagnr });
						
						
						// A municipality filter is built only for shell connections, and only when
						// the events span more than one distinct onrGnrAsInt or more than one
						// distinct vagnr. For example, ten events that all share the same pair of
						// values produce no municipality combo.
						if (FavoritenView.gemeinden != null && ((filterList != null && filterList.Count() > 1) || (filterListVaGnr != null && filterListVaGnr.Count() > 1)))
						{
							// Keeps the known municipalities whose Gnr appears as either key,
							// sorted by name, so the combo lists only places that have events.
							List<gemeindeListItem> gemeinden = FavoritenView.gemeinden
								.Where(w => (filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr)))
												|| (filterListVaGnr != null && filterListVaGnr.Any(a => a.Key.vagnr.Equals(w.Gnr))))
								.OrderBy(o => o.Name)
								.ToList();

							if (gemeinden != null && gemeinden.Any())
							{
								// The preselection comes from the stored event-municipality
								// setting, which falls back to the last selected municipality and
								// then to -1.
								lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.VaGmdFilter,
														SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.LastSelectedGemeinde, -1));

								gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
								foreach (gemeindeListItem gemeinde in gemeinden)
								{
									if ((filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
											|| (filterListVaGnr != null && filterListVaGnr.Any(a => a.Key.vagnr.Equals(gemeinde.Gnr))))
									{
										gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
								}
							}
						}
					}
				}
				}

				List<ListBoxHelper.ListBoxEntry> katFilter = null;
				if (veranstaltunglist != null && veranstaltunglist.Count > 0)
				{
					// Categories are collected from the typids of all events and grouped by the
					// (typid, bez) pair, so a category shared by many events yields one entry;
					// entries are sorted by label.
					var filterCat = veranstaltunglist
						.Where(w => w.typids != null)
						.SelectMany(s => s.typids)
						.GroupBy(x => new { onrAsInt = x.typid, bez = x.bez })
						.OrderBy(o => o.Key.bez)
						.ToList();

					if (filterCat != null && filterCat.Count() > 0)
					{
						katFilter = new List<ListBoxHelper.ListBoxEntry>();
						foreach (var filterLt in filterCat)
						{
							katFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = filterLt.Key.onrAsInt, Text = filterLt.Key.bez });
						}
					}

					// The radius slider is never offered when App.KioskGnr is non-zero. Otherwise
					// a fresh GPS fix is requested only if some event carries a latitude and
					// location permission is granted, and the slider is created only when a
					// position was obtained.
					if (App.KioskGnr == 0)
					{
						bool checkLocationEntry = veranstaltunglist.Any(a => !double.IsNaN(a.latitude));

						if ((checkLocationEntry) && (App.CheckPermission(new App.AppPermission[] { App.AppPermission.Location })))
						{
							gpsLocation = App.GetGpsLocation(useLastPosition: false);

							if (gpsLocation != null)
							{
								filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
							}
						}
					}
				}

				Device.BeginInvokeOnMainThread(() =>
				{

					// Date choices as FilteredList reads them: 0 is today, 1 is the next days and
					// 2 is the weekend. int.MinValue is the from-date choice that supplies a
					// picked date, and -1 shows all events.
					var terminfilterList = new List<TerminFilter.FilterButton>();
					terminfilterList.Add(new TerminFilter.FilterButton(AppResourceTexts.lblHeute, 0));
					terminfilterList.Add(new TerminFilter.FilterButton(AppResourceTexts.lbl2Tage, 1));
					terminfilterList.Add(new TerminFilter.FilterButton(AppResourceTexts.lblWochenende, 2));
					terminfilterList.Add(new TerminFilter.FilterButton((Device.RuntimePlatform == "iOS" ? "    " : "") + AppResourceTexts.lblAb + " " + AppResourceTexts.lblDatum + (Device.RuntimePlatform == "iOS" ? "    " : ""), int.MinValue, true, int.MinValue, true));
					terminfilterList.Add(new TerminFilter.FilterButton(AppResourceTexts.lblAlleFilter, -1));

					// Starts at -1, the value of the last button, so no date restriction applies
					// until the user picks one; the same value is applied to the date filter at
					// the end of this block.
					int terminfilterValue = (int)terminfilterList.LastOrDefault().Value;

					DateTime fromDate = DateTime.MinValue;

					var terminFilter = new TerminFilter();
					// terminfilterValue and fromDate are locals captured by every handler below,
					// so a date change also shapes later municipality, category and radius
					// refreshes. fromDate is reset to MinValue for every choice except the
					// from-date one.
					terminFilter.FilterChanged += (object s, SelectedItemChangedEventArgs e) =>
					{
						terminfilterValue = (int)((TerminFilter.FilterButton)e.SelectedItem).Value;
						if (terminfilterValue == int.MinValue)
						{
							fromDate = ((TerminFilter.FilterButton)e.SelectedItem).selectedDate;
						}
						else
						{
							fromDate = DateTime.MinValue;
						}

						Items.Clear();
						bool mapVisible = false;

						// Each refresh discards the previous items and rebuilds them from the full
						// fetched list, so the filters combine instead of narrowing step by step.
						foreach (var veranstaltung in FilteredList(veranstaltunglist, terminfilterValue, fromDate))
						{
							var veranstaltungitem = new veranstaltungItem();
							veranstaltungitem.loadFromJson(connection.Gnr, true, veranstaltung);

							SetGemeindename(gmdFilter, veranstaltungitem);

							Items.Add(veranstaltungitem);

							if (!double.IsNaN(veranstaltungitem.Latitude) && !double.IsNaN(veranstaltungitem.Longitude))
							{
								mapVisible = true;
							}
						}

						// The map button is kept only when at least one listed event has both
						// coordinates.
						OnShowMap(mapVisible);

						if (mapVisible)
						{
							OnBarButtons(MainPage.BarButtons.ButtonMap, true);
						}
						else
						{
							OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
					}

					};

					View terminfilter;
					terminFilter.GetTerminFilterNew(terminfilterList, out terminfilter);

					List<View> additionalFilter = new List<View>();
					if (gmdFilter != null)
					{
						comboVaFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl);
						comboVaFilter.ComboBoxSource = gmdFilter;
						additionalFilter.Add(comboVaFilter);
					}

					if (katFilter != null)
					{
						comboVAKategorieFilter = new FilterCombo(AppResourceTexts.lblKategorie, false, true, AppResourceTexts.lblKeineAuswahl);
						comboVAKategorieFilter.ComboBoxSource = katFilter;
						additionalFilter.Add(comboVAKategorieFilter);
					}

					if (filterUmkreisSlider != null)
					{
						additionalFilter.Add(filterUmkreisSlider);
					}

					// The date filter is placed first in the filter panel; when no other filter
					// exists, the panel holds only the date filter.
					if (additionalFilter.Any())
					{
						additionalFilter.Insert(0, terminfilter);
						addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, additionalFilter);
						addActionsGrid(addOnlyLast: false);

						if (comboVaFilter != null)
						{
							// The handler is attached before the initial selection is set below.
							// The first selected municipality is persisted, or 0 when the
							// selection is null; on the next load, 0 fails the lastUsedGnr > 0
							// test and leads to the OnSelectionChange branch instead of a
							// preselection.
							comboVaFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
							{
								selGnrs = comboVaFilter.SelectedItems;
								SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.VaGmdFilter, selGnrs != null ? selGnrs.FirstOrDefault() : 0);

								Items.Clear();
								bool mapVisible = false;

								foreach (var veranstaltung in FilteredList(veranstaltunglist, terminfilterValue, fromDate))
								{
									var veranstaltungitem = new veranstaltungItem();
									veranstaltungitem.loadFromJson(connection.Gnr, true, veranstaltung);

									SetGemeindename(gmdFilter, veranstaltungitem);

									Items.Add(veranstaltungitem);

									if (!double.IsNaN(veranstaltungitem.Latitude) && !double.IsNaN(veranstaltungitem.Longitude))
									{
										mapVisible = true;
									}
								}

								OnShowMap(mapVisible);

								if (mapVisible)
								{
									OnBarButtons(MainPage.BarButtons.ButtonMap, true);
								}
								else
								{
									OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
								}

							};

							ListBoxHelper.ListBoxEntry selLastGemeinde = null;
							// The stored municipality is preselected only if it is positive and
							// still among the offered entries.
							if (lastUsedGnr > 0)
							{
								if (gmdFilter.Any(a => (int)a.Value == lastUsedGnr))
								{
									selLastGemeinde = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
								}
							}

							if (selLastGemeinde != null)
							{
								comboVaFilter.SelectedIndices = new List<int>() { comboVaFilter.ComboBoxSource.IndexOf(selLastGemeinde) };
							}
							else
							{
								comboVaFilter.OnSelectionChange(this, null);
							}
						}

						if (comboVAKategorieFilter != null)
						{
							comboVAKategorieFilter.SelectionChanged += (object s, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e) =>
							{
								selFilterValObj = comboVAKategorieFilter.SelectedItems;

								Items.Clear();
								bool mapVisible = false;

								foreach (var veranstaltung in FilteredList(veranstaltunglist, terminfilterValue, fromDate))
								{
									var veranstaltungitem = new veranstaltungItem();
									veranstaltungitem.loadFromJson(connection.Gnr, true, veranstaltung);

									SetGemeindename(gmdFilter, veranstaltungitem);

									Items.Add(veranstaltungitem);

									if (!double.IsNaN(veranstaltungitem.Latitude) && !double.IsNaN(veranstaltungitem.Longitude))
									{
										mapVisible = true;
									}
								}

								OnShowMap(mapVisible);

								if (mapVisible)
								{
									OnBarButtons(MainPage.BarButtons.ButtonMap, true);
								}
								else
								{
									OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
								}
							};
							// Reapplies category ids kept from an earlier load of this instance by
							// mapping each id to its index in the new source. The value stays null
							// when nothing was selected before.
							comboVAKategorieFilter.SelectedIndices = selFilterValObj?.Select(v => comboVAKategorieFilter.ComboBoxSource.FindIndex(f => (int)f.Value == v)).ToList();
						}

						if (filterUmkreisSlider != null)
						{
							// The slider value becomes umkreis, which FilteredList reads in its
							// InRange check.
							filterUmkreisSlider.SelectionChanged += (object s, TorreviaDragThumbEventArgs e) =>
							{
								umkreis = e.Value;

								Items.Clear();
								bool mapVisible = false;

								foreach (var veranstaltung in FilteredList(veranstaltunglist, terminfilterValue, fromDate))
								{
									var veranstaltungitem = new veranstaltungItem();
									veranstaltungitem.loadFromJson(connection.Gnr, true, veranstaltung);

									SetGemeindename(gmdFilter, veranstaltungitem);

									Items.Add(veranstaltungitem);

									if (!double.IsNaN(veranstaltungitem.Latitude) && !double.IsNaN(veranstaltungitem.Longitude))
									{
										mapVisible = true;
									}
								}

								OnShowMap(mapVisible);

								if (mapVisible)
								{
									OnBarButtons(MainPage.BarButtons.ButtonMap, true);
								}
								else
								{
									OnBarButtonsRemove(MainPage.BarButtons.ButtonMap);
								}

							};
						}
						}
					else
					{
						addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, new List<View>() { terminfilter });
						addActionsGrid(addOnlyLast: false);
					}
					// Applies the initial value -1 to the date filter after all controls and
					// handlers exist.
					terminFilter.SelectedValue = terminfilterValue;
				});
			}
		}

		IEnumerable<jsonVeranstaltungListItem> FilteredList(List<jsonVeranstaltungListItem> veranstaltunglist, int terminfilterValue, DateTime fromDate)
		{
			// Now is read once so that every comparison in one pass uses the same day.
			DateTime dtNow = DateTime.Now;

			// An event passes only when it meets every active criterion. Municipality matches on
			// either onrGnrAsInt or vagnr. Category matches on any shared typid, and a selected 0
			// also admits events without typids. The radius check applies while gpsLocation is
			// set.
			return (veranstaltunglist.Where(w => (selGnrs == null || selGnrs.Any(a => a == w.onrGnrAsInt) || selGnrs.Any(a => a == w.vagnr))
													&& (selFilterValObj == null || (selFilterValObj.Any(a => a == 0) && (w.typids == null || !w.typids.Any())) || (w.typids != null && w.typids.Any(a => selFilterValObj.Any(x => x == a.typid))))
													&& (gpsLocation == null || (gpsLocation != null && zentero.data.gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.latitude, w.longitude, umkreis)))        // Umkreissuche
														&& (terminfilterValue == -1 || (w.dtBeginnDate != DateTime.MinValue// Datumsfilter
																&& (w.dtBeginnDate.Date - dtNow.Date).Days >= 0 &&         // älter sind Gestern nicht mehr anzeigen           
																((terminfilterValue == int.MinValue && w.dtBeginnDate.Date >= fromDate.Date) ||
																(terminfilterValue == 0 && (w.dtBeginnDate.Date - dtNow.Date).Days == terminfilterValue) ||
																(terminfilterValue == 1 && (w.dtBeginnDate.Date - dtNow.Date).Days <= 2) ||
																(terminfilterValue == 2 &&
																	(w.dtBeginnDate.Date - dtNow.Date).Days <= (7 - (dtNow.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)dtNow.DayOfWeek))
																	&& ((w.dtBeginnDate.DayOfWeek == DayOfWeek.Friday && w.dtBeginnDate.Hour >= 18) ||
																		(w.dtBeginnDate.DayOfWeek == DayOfWeek.Saturday) ||
																		(w.dtBeginnDate.DayOfWeek == DayOfWeek.Sunday))))))));
		}

		/// <summary>
		/// Builds pins only from events currently in Items that have both coordinates. Each pin
		/// opens the single-event view with the item as its source data.
		/// </summary>
		public override mapViewData getOnMapClickData()
		{
			mapViewData mapData = new mapViewData();

			mapData.Pins = new List<mapViewDataPin>();
			foreach (veranstaltungItem item in Items)
			{
				if (item != null && !double.IsNaN(item.Latitude) && !double.IsNaN(item.Longitude))
				{
					mapData.Pins.Add(
						new mapViewDataPin()
						{
							Latitude = item.Latitude,
							Longitude = item.Longitude,
							PinTitle = item.Title,
							PinFoto = item.Foto,
							PinIcon = item.mapIcon,
							PinIconDesc = item.mapIconDesc,
							ClickInfo = item.Text,
							ClickActionData = new LoadContentEventArgs()
							{
								TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.veranstaltungseinzeln,
								SourceItemData = item,
								Target = LoadContentEventArgs.SwitchTarget.GenericView
							}
						});
				}
			}

			return mapData;
		}
	}
}
