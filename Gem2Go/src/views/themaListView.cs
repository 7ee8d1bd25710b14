/*
 * Builds a topic list of points of interest and routes, with map pins and detail navigation for
 * each entry. For the topic list functions, loadListData fetches categories, flattens their POIs
 * and routes into a sortable tuple list, and may build a municipality filter and a type filter.
 * Both filter handlers share the fields selFilterVal and selFilterValObj, clear Items and rebuild
 * them from that tuple list. getOnMapClickData reads the same two fields, so the pins match what
 * the list shows. Tapping an entry or a pin builds LoadContentEventArgs that open the POI, the
 * page or the route.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ComboBox;
using Syncfusion.XForms.Shimmer;
using static zentero.data.sql.userSetting;
using static zentero.data.SqlDatabase;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using Gem2Go.Contracts;
using Gem2GoHttpConnection = zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
	/// <summary>
	/// themaListView.
	/// </summary>
	public class themaListView : MasterListView
	{

        /// <summary>
        /// Municipality filter combo; stays null unless the loaded entries span more than one
        /// municipality and matching municipalities were found.
        /// </summary>
        FilterCombo comboRoutesFilter;
        /// <summary>
        /// Type filter combo; stays null unless the loaded data contains both POIs and routes.
        /// </summary>
        FilterCombo comboObjFilter;
        /// <summary>
        /// Selected municipality numbers, compared with onrGnrAsInt; null means no municipality
        /// filter is applied.
        /// </summary>
        List<int> selFilterVal;
        /// <summary>
        /// Selected type filter value: 0 shows all entries, 1 shows routes only and 2 shows POIs
        /// only. The default of 0 shows everything when no type combo exists.
        /// </summary>
        int selFilterValObj;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Gem2Go.views.themaListView"/> class.
		/// </summary>
		public themaListView() : base(true, false)
		{
			
		}

		/// <summary>
		/// listdings has SubTitle.
		/// </summary>
		/// <returns><c>true</c>, if has subtitle, <c>false</c> otherwise.</returns>
		protected override bool ListHasSubtitle()
		{
			return false;
		}

		/// <summary>
		/// Handle when the BackButton is pressed
		/// </summary>
		/// <returns><c>true</c>, if back button pressed was oned, <c>false</c> otherwise.</returns>
		public override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Gets the item tapped function.
		/// </summary>
		/// <returns>The item tapped function.</returns>
		protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
		{
			// Maps the sublist function this view was loaded with to the list function used for
			// tapped items. Any other function falls back to routesDetail.
			if (_loaderData.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.ContentRoutesPoiSubList) {
				return Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoiUndTouren;
			} 
			
			if (_loaderData.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.ContentPoiSubList) {
				return Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoi;
			} 
			
			if (_loaderData.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.ContentRoutesSubList) {
				return Gem2GoHttpConnection.Gem2GoFunktion.ListThemenTouren;
			} 
			
			return Gem2GoHttpConnection.Gem2GoFunktion.routesDetail;
		}

		/// <summary>
		/// Does the switch content.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		protected override void DoSwitchContent(object sender, EventArgs e)
        {
			// Only tap events are handled; any other event args are ignored here and are not
			// passed to the base class.
			if (e is ItemTappedEventArgs)
            {
				if (((ItemTappedEventArgs)e).Item is poiItem)
				{
					poiItem itemData = (poiItem)((ItemTappedEventArgs)e).Item;

					var args = new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView,
						TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
						SourceItemData = itemData
					};
					
					// POIs whose cross-reference type is "GELBESEITE" open as a business page instead of a
					// POI detail view; the map pin click data follows the same rule.
					if (itemData.querverweisobjekttyp == "GELBESEITE")
					{
						args.TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail;
					}

					OnSwitchContent(sender, args);
				}
				else if (((ItemTappedEventArgs)e).Item is routesListListItem)
				{
					routesListListItem itemData = (routesListListItem)((ItemTappedEventArgs)e).Item;
					LoadContentEventArgs args = new LoadContentEventArgs
					{
						Target = LoadContentEventArgs.SwitchTarget.GenericView, 
						TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routesDetail, 
						SourceItemData = itemData
					};
					OnSwitchContent(sender, args);
				}
				else
				{
					// Items that are neither POIs nor routes fall back to the base class
					// navigation.
					base.DoSwitchContent(sender, e);
				}
            }
        }

		/// <summary>
		/// OnMapClick data
		/// </summary>
		/// <returns>The on map click data.</returns>
		public override mapViewData getOnMapClickData()
		{
			mapViewData data = new mapViewData();

			data.Pins = new List<mapViewDataPin>();

			// Routes are skipped entirely when the type filter is 2 (POIs only). A route qualifies
			// if it has a polygon or valid coordinates, and it must match the selected
			// municipalities when a municipality filter is set.
			var routes = selFilterValObj == 2 ? null :
				(from w in this.Items
					where (w is routesListListItem)
					let x = (routesListListItem)w
					where (x.polygon != null || 
						   (!double.IsNaN(x.Latitude) && !double.IsNaN(x.Longitude))) &&
						   (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt))
					select x).ToList();
			
			// POIs are skipped when the type filter is 1 (routes only) and need both coordinates
			// to be numbers, not NaN.
			var pois = selFilterValObj == 1 ? null :
				(from w in this.Items
					where (w is poiItem)
					let x = (poiItem)w
					where (!double.IsNaN(x.Latitude) && !double.IsNaN(x.Longitude)) &&
						   (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt))
					select x).ToList();

			if (routes != null)
			{
				foreach (routesListListItem route in routes)
				{
					// Each coordinate falls back to the first polygon point on its own, so a route
					// with NaN latitude and longitude but a polygon is pinned at that polygon's
					// first vertex.
					data.Pins.Add(new mapViewDataPin
					{
						Latitude = !double.IsNaN(route.Latitude) ? route.Latitude : route.polygon.FirstOrDefault().Latitude,
						Longitude = !double.IsNaN(route.Longitude) ? route.Longitude : route.polygon.FirstOrDefault().Longitude,
						PinTitle = route.Title,
						PinFoto = route.foto,
						PinIcon = route.MapIcon,
						PinIconDesc = route.MapIconDesc,
						ClickInfo = route.Title,
						ClickActionData = new LoadContentEventArgs
						{
							TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routesDetail,
							SourceItemData = route,
							Target = LoadContentEventArgs.SwitchTarget.GenericView
						}
					});
				}
			}
			
			if (pois != null)
			{
				foreach (poiItem poi in pois)
				{
					// POI pins show the POI text as click info, while route pins repeat the title.
					data.Pins.Add(new mapViewDataPin
					{
						Latitude = poi.Latitude,
						Longitude = poi.Longitude,
						PinTitle = poi.Title,
						PinFoto = poi.foto,
						PinIconDesc = poi.mapIconDesc,
						PinIcon = poi.mapIcon,
						ClickInfo = poi.text,
						ClickActionData = new LoadContentEventArgs
						{
							TargetFunktion = poi.querverweisobjekttyp == "GELBESEITE" ? Gem2GoHttpConnection.Gem2GoFunktion.gelbeseiteDetail : Gem2GoHttpConnection.Gem2GoFunktion.poiDetail,
							SourceItemData = poi,
							Target = LoadContentEventArgs.SwitchTarget.GenericView
						}
					});
				}
			}

			return data;
		}

		/// <summary>
		/// returns the listViewItem template
		/// </summary>
		/// <param name="even">If set to <c>true</c> even.</param>
		/// <returns>The template.</returns>
		protected override DataTemplate GetTemplate(bool even)
		{
			// The template lays out each row as a grid with an image or spacer column and a title
			// column; a new view tree is built for every row.
			return new DataTemplate(() =>
			{
				Grid grid = new Grid
				{
					RowSpacing = 0,
					ColumnSpacing = 0,
					Padding = new Thickness(0, 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0),
					ColumnDefinitions =
					{
						new ColumnDefinition {Width = ListPicturesTyp() != eListImageTyp.None ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft)},
						new ColumnDefinition()
					}
				};
				grid.SetBinding(VisualElement.BackgroundColorProperty,
					ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));

				if (collectionvItems != null)
				{
					// A fixed list item height is used only when the collection view asks for it;
					// otherwise the row sizes to its content.
					grid.RowDefinitions = new RowDefinitionCollection {new RowDefinition {Height = collectionvItems.setRowHeight ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto}};
				}
				else
				{
					grid.RowDefinitions = new RowDefinitionCollection {new RowDefinition()};
				}
				
				var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);

				if (ListPicturesTyp() != eListImageTyp.None)
				{
					var img = new CachedImageFF();

					LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImage);
					img.HeightRequest = img.HeightRequest - 1;
				
					// A shimmer placeholder of the same size sits under the image in an
					// AbsoluteLayout and is shown while the image loads.
					var shimmer = new SfShimmer();
					var boxShimmer = new Grid
					{
						ColumnDefinitions = new ColumnDefinitionCollection
							{new ColumnDefinition {Width = GridLength.Star}},
						RowDefinitions = new RowDefinitionCollection
							{new RowDefinition {Height = GridLength.Star}},
					};
					var boxView = new BoxView
					{
						HorizontalOptions = LayoutOptions.FillAndExpand,
						VerticalOptions = LayoutOptions.FillAndExpand
					};
					boxView.SetBinding(VisualElement.BackgroundColorProperty,
						ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
					boxShimmer.Children.Add(boxView, 0, 0);
					shimmer.CustomView = boxShimmer;
					shimmer.SetBinding(SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
					shimmer.SetBinding(SfShimmer.ColorProperty,
						ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
					shimmer.WidthRequest = img.WidthRequest;
					shimmer.HeightRequest = img.HeightRequest;

					var absolut = new AbsoluteLayout {Children = {shimmer, img}};
				
					// Once the image has loaded, the shimmer is stopped and hidden on the UI
					// thread, because AfterLoading may be raised off the main thread.
					img.AfterLoading += (sender, ev) =>
					{
						Device.BeginInvokeOnMainThread(() =>
						{
							shimmer.IsActive = false;
							shimmer.IsVisible = false;
						});
					};
				
					// Rows without an image show neither the shimmer nor the image, since both
					// bind their visibility to HasImage.
					shimmer.SetBinding(SfShimmer.IsActiveProperty, "HasImage");
					img.SetBinding(VisualElement.IsVisibleProperty, "HasImage");
					img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);
					shimmer.SetBinding(VisualElement.IsVisibleProperty, "HasImage");

					AbsoluteLayout.SetLayoutBounds(absolut, new Rectangle(0, 0.5, -1, -1));
					AbsoluteLayout.SetLayoutFlags(absolut, AbsoluteLayoutFlags.YProportional);

					// The image's alternative text follows the title label. On platforms other
					// than iOS it gets the sprbildfor prefix; on iOS it is only a space and the
					// title.
					lblTitle.PropertyChanged += (sender, ev) =>
					{
						if (ev.PropertyName == Label.TextProperty.PropertyName)
						{
							img.AltText =
								(Device.RuntimePlatform != "iOS" ? AppResourceTexts.sprbildfor + " " : "")
								+ " " + lblTitle.Text;
						}
					};

					grid.Children.Add(new AbsoluteLayout
					{
						Children =
						{
							absolut
						},
					}, 0, 0);
				}

				var lblTitleStack = new StackLayout()
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
				};
				lblTitle.SetBinding(Label.TextProperty, "Title");
				lblTitleStack.Children.Add(lblTitle);
				
				// The subtitle shows a rating value and a star, and the whole subtitle grid is
				// hidden when the item has no ratings.
				var lblSubTitleGrid = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection
						{new ColumnDefinition{Width = GridLength.Star}, new ColumnDefinition{Width = GridLength.Auto}},
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				var lblSubTitleStack = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal
				};
				var lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
				lblSubTitle.SetBinding(Label.TextProperty, "RatingValue");
				lblSubTitle.SetBinding(VisualElement.IsVisibleProperty, "HasRatings");

				var lblSubTitleStar = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFontAwesomeSolidSubList);
				lblSubTitleStar.TextColor = Color.FromRgb(255, 195, 0);
				lblSubTitleStar.Text = FontAwesome.FAStar;
				lblSubTitleStar.SetBinding(VisualElement.IsVisibleProperty, "HasRatings");

				lblSubTitleStack.Children.Add(lblSubTitle);
				lblSubTitleStack.Children.Add(lblSubTitleStar);
				
				lblSubTitleGrid.Children.Add(lblSubTitleStack, 0, 0);
				lblSubTitleGrid.SetBinding(VisualElement.IsVisibleProperty, "HasRatings");
				lblTitleStack.Children.Add(lblSubTitleGrid);
				
				grid.Children.Add(lblTitleStack, 1, 0);

				AddArrowToList(grid);

				// A collection view takes the grid itself as the template content; a ListView
				// needs it wrapped in a ViewCell.
				return collectionvItems != null ? (object)grid : new ViewCell {View = grid};
			});
		}

		/// <summary>
		/// Loads the list data.
		/// </summary>
		/// <param name="connection">Connection.</param>
		/// <param name="data">Data.</param>
		protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
		{
			// Any function other than the four topic list functions loads plain category entries
			// into the list, with no filters and no map.
			if (data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.ListThemenTouren
					&& data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.ListThemenKat
					&& data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoi 
					&& data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoiUndTouren) 
			{
				// The request waits for its result; a null result leaves the list empty.
				List<jsonThemaKatListItem> themenKatList = connection.getDataList<jsonThemaKatListItem>(
					data.Funktion.ToString(),
					new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
				new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()),
					new KeyValuePair<string, string>("typ",
						data.TypoId > 0 ? data.TypoId.ToString() : data.TypId.ToString())).Result;

				if (themenKatList != null)
				{
					// Items is changed on the main thread because it is the data source of a view
					// on screen.
					Device.BeginInvokeOnMainThread(() =>
					{
						foreach (var itemData in themenKatList)
						{
							var item = new themaKatListItem();
							
							item.loadFromJson(connection.Gnr, true, itemData);
							
							this.Items.Add(item);
						}
					});
				}
			}
			else
			{
				// For the topic list functions, the same request is made, and the response drives
				// the filters and the map.
				List<jsonThemaKatListItem> themenKatList = connection.getDataList<jsonThemaKatListItem>(
					data.Funktion.ToString(),
					new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
					new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()),
					new KeyValuePair<string, string>("typ",
						data.TypoId > 0 ? data.TypoId.ToString() : data.TypId.ToString())).Result;

				List<ListBoxHelper.ListBoxEntry> gmdFilter = null;
				List<ListBoxHelper.ListBoxEntry> objFilter = null;
				int lastUsedGnr = 0;

				// An empty or null response adds no action bar items, filters or map.
				if (themenKatList != null && themenKatList.Count() > 0)
				{
					addActionBarItem(ActionType.ListAndMap, null, null, null);
					List<poiItem> poiItemList = new List<poiItem>();
					List<routesListListItem> routesItemList = new List<routesListListItem>();

					foreach (var itemData in themenKatList)
					{
						var item = new themaKatListItem();
							
						item.loadFromJson(connection.Gnr, true, itemData);

						// Only the first element of each category's items is read. Routes are
						// skipped for ListThemenPoi and POIs are skipped for ListThemenTouren.
						if (data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.ListThemenPoi)
						{
							var routes = item.items[0].Routes;

							if (routes != null)
							{
								routesItemList.AddRange(routes);
							}
						}
						
						if (data.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.ListThemenTouren)
						{
							var pois = item.items[0].Pois;

							if (pois != null)
							{
								poiItemList.AddRange(pois);
							}
						}
					}

					// Tuple fields: Item1 onrAsInt, Item2 onrGnrAsInt (municipality), Item3 bez,
					// Item4 themaReihung, Item5 true for a POI and false for a route.
					List<Tuple<int, int, string, int, bool>> combinedList = new List<Tuple<int, int, string, int, bool>>();
					if (poiItemList != null)
					{ 
						combinedList.AddRange(poiItemList.Select(s => new Tuple<int, int, string, int, bool>(s.onrAsInt, s.onrGnrAsInt, s.bez, s.themaReihung, true)));
					}
					if (routesItemList != null)
					{ 
						combinedList.AddRange(routesItemList.Select(s => new Tuple<int, int, string, int, bool>(s.onrAsInt, s.onrGnrAsInt, s.bez, s.themaReihung, false)));
					}

					// The number of groups decides whether a municipality filter is offered. For
					// example, POIs in municipalities 10 and 20 and a route in 10 give two groups,
					// so the filter appears.
					var filterList = poiItemList
						.Select(x => new j<int>(x.onrGnrAsInt))
						.Union(routesItemList.Select(x => new j<int>(x.onrGnrAsInt)))
						.GroupBy(x => new j<int>(x.onrGnrAsInt));

					//Filter nur wenn mehr als 1 verschiedene Gemeinden
					if (FavoritenView.gemeinden != null 
						&& filterList != null 
						&& filterList.Count() > 1)
					{
						// Only municipalities from FavoritenView.gemeinden that occur in the data
						// are offered, sorted by name.
						List<gemeindeListItem> orderedGmd = 
							FavoritenView.gemeinden.Where(w => (filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr))))
							.OrderBy(o => o.Name)
							.ToList();
						
						if (orderedGmd != null && orderedGmd.Any())
						{
							// The preselected municipality comes from the Gemeinde setting, then
							// from the MapGemeinde setting, and finally from -1, which never
							// matches an entry.
							lastUsedGnr = getSetting(connection.Gnr, SettingType.ThemenGmdFilter, getSetting(connection.Gnr, SettingType.MapGemeinde, -1));
							
							gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
							foreach (var gemeinde in orderedGmd)
							{
								if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
								{
									gmdFilter.Add(new ListBoxHelper.ListBoxEntry { Value = gemeinde.Gnr, Text = gemeinde.Name });
								}
							}
						}
					}

					//Filter nur wenn pois und routen vorhanden
					if (poiItemList != null && poiItemList.Any() && routesItemList != null && routesItemList.Any())
					{
						// The values 0, 1 and 2 here are the values selFilterValObj takes and that
						// the list and pin filters test.
						objFilter = new List<ListBoxHelper.ListBoxEntry>();
						objFilter.Add(new ListBoxHelper.ListBoxEntry { Value = 0, Text = AppResourceTexts.lblAlle});
						objFilter.Add(new ListBoxHelper.ListBoxEntry { Value = 1, Text = AppResourceTexts.lblRoute});
						objFilter.Add(new ListBoxHelper.ListBoxEntry { Value = 2, Text = AppResourceTexts.lblPoi});
					}

					Device.BeginInvokeOnMainThread(() =>
					{
						List<View> views = new List<View>();

						if (gmdFilter != null)
						{
							// Combos are created on the main thread because they are views.
							comboRoutesFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true);
							comboRoutesFilter.ComboBoxSource = gmdFilter;
							views.Add(comboRoutesFilter);
						}
						if (objFilter != null)
						{
							comboObjFilter = new FilterCombo(AppResourceTexts.lblThema, false, false, null, null, true);
							comboObjFilter.ComboBoxSource = objFilter;
							views.Add(comboObjFilter);
						}

						if (views.Any())
						{
							addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, views);
							addActionsGrid(false);

							if (comboRoutesFilter != null)
							{
								// The handler is attached before a selection is set below, so that
								// the initial selection fills the list.
								comboRoutesFilter.SelectionChanged +=
									(s, e) =>
									{
										selFilterVal = comboRoutesFilter.SelectedItems;
										
										// The first selected municipality is stored as the new
										// Gemeinde setting, or 0 when there is no selection; this
										// is the value read back on the next load.
										setSetting(connection.Gnr, SettingType.ThemenGmdFilter,
											(selFilterVal != null
												? selFilterVal.FirstOrDefault()
												: 0));
										
										this.Items.Clear();
										if (combinedList != null && combinedList.Any())
										{
											// Entries are sorted by themaReihung, then by bez. For
											// example, (1, "B"), (1, "A") and (0, "C") become C,
											// A, B. Distinct drops tuples that are equal in every
											// field.
											foreach (var combinedItem in combinedList
												.Where(w => (selFilterVal == null 
															 || selFilterVal.Any(a => a == w.Item2)))
												.OrderBy(o => o.Item4)
												.ThenBy(t => t.Item3)
												.Distinct())
											{

												// A POI tuple is listed only when the type filter
												// allows POIs, a route tuple only when it allows
												// routes.
												if (combinedItem.Item5 && (this.selFilterValObj == 0 || this.selFilterValObj == 2))
												{
													//Poi
													var poi = poiItemList.FirstOrDefault(f => f.onrAsInt.Equals(combinedItem.Item1));
													if (poi != null)
													{
														// POIs and routes are resolved by onr through
														// FirstOrDefault, so two entries with the same onr
														// in one list both resolve to the first of them.
														SetGemeindename(gmdFilter, poi);
														this.Items.Add(poi);
													}
												}
												else if (!combinedItem.Item5 && (this.selFilterValObj == 0 || this.selFilterValObj == 1))
												{
													//Route
													var route = routesItemList.FirstOrDefault(f => f.onrAsInt.Equals(combinedItem.Item1));
													if (route != null)
													{
														SetGemeindename(gmdFilter, route);
														this.Items.Add(route);
													}
												}
											}
										}
									};

								// The stored municipality is preselected only if it is among the
								// offered entries. Setting SelectedIndices raises the handler.
								ListBoxHelper.ListBoxEntry lastUsedGmd = null;
								if (lastUsedGnr > 0
									&& gmdFilter.Any(a => (int) a.Value == lastUsedGnr))
								{
									lastUsedGmd = gmdFilter.FirstOrDefault(x => (int)x.Value == lastUsedGnr);
								}

								if (lastUsedGmd != null)
								{
									comboRoutesFilter.SelectedIndices = new List<int>()
									{
										comboRoutesFilter.ComboBoxSource.IndexOf(lastUsedGmd)
									};
								}
								else
								{
									// With no stored municipality to preselect, the handler is
									// invoked directly so the list is filled once without a
									// selection.
									comboRoutesFilter.OnSelectionChange(this, null);
								}
							}

							if (comboObjFilter != null)
							{
								this.comboObjFilter.SelectionChanged +=
									(s, e) =>
									{
										// The type value is read from the selected entry, and the
										// list is rebuilt using the current municipality
										// selection.
										var value = comboObjFilter.SelectedItem.Value;
										var objId = (int)value;
										this.selFilterValObj = objId;

										this.Items.Clear();
										if (combinedList != null && combinedList.Any())
										{
											foreach (var combinedItem in combinedList
												.Where(w => (selFilterVal == null ||
															 selFilterVal.Any(a => a == w.Item2)))
												.OrderBy(o => o.Item4)
												.ThenBy(t => t.Item3)
												.Distinct())
											{

												if (combinedItem.Item5 && (this.selFilterValObj == 0 || this.selFilterValObj == 2))
												{
													//Poi
													var poi = poiItemList.FirstOrDefault(f =>
														f.onrAsInt.Equals(combinedItem.Item1));
													if (poi != null)
													{
														SetGemeindename(gmdFilter, poi);
														this.Items.Add(poi);
													}
												}
												else if (!combinedItem.Item5 && (this.selFilterValObj == 0 || this.selFilterValObj == 1))
												{
													//Route
													var route = routesItemList.FirstOrDefault(f =>
														f.onrAsInt.Equals(combinedItem.Item1));
													if (route != null)
													{
														SetGemeindename(gmdFilter, route);
														this.Items.Add(route);
													}
												}
											}
										}
									};
								// Selecting "all" here raises the handler, so the list is rebuilt
								// once more after the municipality handler has already filled it.
								comboObjFilter.SelectedIndex = 0;
							}
						}
						else
						{
							// Without any filters, every POI and route is listed in the same order
							// as the filtered lists.
							addActionsGrid(false);
							if (combinedList != null && combinedList.Any())
							{
								foreach (var combinedItem in combinedList
									.OrderBy(o => o.Item4)
									.ThenBy(t => t.Item3)
									.Distinct())
								{

									if (combinedItem.Item5)
									{
										//Poi
										var poi = poiItemList.FirstOrDefault(f => f.onrAsInt.Equals(combinedItem.Item1));
										if (poi != null)
										{
											SetGemeindename(gmdFilter, poi);
											this.Items.Add(poi);
										}
									}
									else
									{
										//Route
										var route = routesItemList.FirstOrDefault(f => f.onrAsInt.Equals(combinedItem.Item1));
										if (route != null)
										{
											SetGemeindename(gmdFilter, route);
											this.Items.Add(route);
										}
									}
								}
							}
						}
						
						// The map button and the map are enabled only when the response contained
						// entries; getOnMapClickData then builds the pins.
						OnBarButtons(MainPage.BarButtons.ButtonMap, true);
						OnShowMap(true);
					});
				}
			}
		}

	}
}
