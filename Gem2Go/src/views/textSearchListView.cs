/*
 * Implements a search page with a text box, an overlay for choosing which tiles to search, and a
 * result list. Typing three or more characters, or tapping a filter, sets textChangedTimeout to 8.
 * A repeating timer counts it down, and at zero starts a background task that queries "suche" with
 * the text, the active filter ids and the world. The results are turned into sucheItem rows on the
 * main thread. Selecting a row either raises LoadContentByUrl with its link or switches to the
 * menu tile that has its KachelId.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using zentero.data;
using zentero.data.sql;
using zentero.data.json;
using static zentero.data.Logger;
using static zentero.data.Gem2GoHttpConnection;
using System.Threading.Tasks;
using Sharpnado.Shades;

namespace Gem2Go.views
{
	public class textSearchListView : ViewContainer
	{
		private AbsoluteLayout alMainContainer;
		private TorreviaListView lvSearchResult;
		private AbsoluteLayout alLoading;
		private ActivityIndicator loading;
		private EntryRender entrySearch;
		/// <summary>
		/// Debounce counter in timer ticks: 8 means a search about 800 ms after the last change, 0
		/// means idle, and int.MaxValue marks a search in flight so the countdown never reaches
		/// zero during it.
		/// </summary>
		private int textChangedTimeout;
		/// <summary>
		/// Holds only the most recent search task; earlier tasks are not awaited or cancelled.
		/// </summary>
		private Task taskSearch;
		private TorreviaGrid gFilterView;
		private TorreviaGrid gSearchBoxAndResult;
		/// <summary>
		/// One entry per tile in the filtered menu; the query sends the FilterId of every entry
		/// whose FilterAktiv is true.
		/// </summary>
		private List<SucheFilterSetting> lFilters;
		private Gem2GoHttpConnection connection;
		public event loadContentByUrlDelegate LoadContentByUrl;
		public delegate void loadContentByUrlDelegate(string url);
		/// <summary>
		/// The sender argument is ignored, and nothing happens when no handler is subscribed.
		/// </summary>
		protected void OnLoadContentByUrl(object sender, string url)
		{
			if (LoadContentByUrl != null) { LoadContentByUrl(url); }
		}

		public override string getPageTitle()
		{
			return AppResourceTexts.lblSuche;
		}

		public textSearchListView(Gem2GoHttpConnection connection, List<menuItem> menuItems)
		{
			this.connection = connection;

			// In the bonus world only tiles with KachelId up to 2 or equal to 7 are kept;
			// otherwise every tile except the search and shopping-cart functions is kept. This
			// list feeds the filters, result subtitles and row navigation.
			List<menuItem> menu = menuItems.Where(w=> Tools.IsBonusWorld? w.KachelId<=2 || w.KachelId == 7 : w.KachelFunktion != Gem2GoFunktion.KachelFunktionSuche && w.KachelFunktion != Gem2GoFunktion.KachelFunktionShoppingCart).ToList();

			gSearchBoxAndResult = new TorreviaGrid { RowSpacing = 0 };
			gSearchBoxAndResult.RowDefinitions = new RowDefinitionCollection
			{
				 new RowDefinition { Height = GridLength.Auto },
				 new RowDefinition{ Height = GridLength.Auto },
				 new RowDefinition{ Height = GridLength.Auto },
				 new RowDefinition{ Height = new GridLength(1,GridUnitType.Star) }
			};
			AbsoluteLayout.SetLayoutBounds(gSearchBoxAndResult, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(gSearchBoxAndResult, AbsoluteLayoutFlags.SizeProportional);

			// getSearchBar assigns the entrySearch field, so it must run before the focus call and
			// the timer below read that field.
			gSearchBoxAndResult.Children.Add(getSearchBar(), 0, 0);

			#region loading

			loading = new ActivityIndicator { IsRunning = false };
			alLoading = new AbsoluteLayout { IsVisible = false, HeightRequest = DeviceExtensions.OnPlatform<int>(30, 30, 4), HorizontalOptions = LayoutOptions.FillAndExpand };
			AbsoluteLayout.SetLayoutBounds(loading, new Rectangle(0.5, 0.5, DeviceExtensions.OnPlatform<int>(30, 30, 1), DeviceExtensions.OnPlatform<int>(30, 30, 1)));
			DeviceExtensions.OnPlatform(null, null, () => { AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All); }, () => { AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.PositionProportional); });
			alLoading.Children.Add(loading);
			gSearchBoxAndResult.Children.Add(alLoading, 0, 2);

			#endregion

			lvSearchResult = new TorreviaListView();
			lvSearchResult.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			AlternateColorDataTemplateSelector altColorTemplate = new AlternateColorDataTemplateSelector();
			altColorTemplate.EvenTemplate = GetTemplate(true);
			altColorTemplate.OddTemplate = GetTemplate(false);
			lvSearchResult.ItemTemplate = altColorTemplate;
			lvSearchResult.RowHeight = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
			// Rows with a non-empty Link raise LoadContentByUrl; other rows look up the menu tile
			// by KachelId and switch to its generic view, and do nothing if no tile matches.
			lvSearchResult.ItemSelected += (s, e) => {
				if (e.SelectedItem as sucheItem != null)
				{
					if (!String.IsNullOrEmpty((e.SelectedItem as sucheItem).Link))
					{
						OnLoadContentByUrl(s, (e.SelectedItem as sucheItem).Link);
					}
					else
					{
						var currentMenu = menu.Where(w => w.KachelId.Equals((e.SelectedItem as sucheItem).KachelId)).FirstOrDefault();
						if (currentMenu != null)
						{
							OnSwitchContent(s, new LoadContentEventArgs()
							{
								Target = LoadContentEventArgs.SwitchTarget.GenericView,
								TargetFunktion = currentMenu.KachelFunktion,
								SourceItemData = currentMenu
							});
						}
					}
				}
				((ListView)s).SelectedItem = null;
			};
			var layout = new StackLayout { Padding = new Thickness(0, 0, 0, 0) };
			layout.Children.Add(lvSearchResult);
			gSearchBoxAndResult.Children.Add(layout, 0, 3);
			// Every filter starts active, so the first search covers all tiles in the menu.
			lFilters = menu.Select(x => new SucheFilterSetting { FilterName = x.Text, FilterId = x.KachelId, FilterAktiv = true }).ToList();

			gFilterView = new TorreviaGrid { Padding = 0, IsVisible = false };
			gFilterView.RowDefinitions = new RowDefinitionCollection
			{
				 new RowDefinition { Height = GridLength.Auto },
				 new RowDefinition{ Height = new GridLength(1,GridUnitType.Star) }
			};
			gFilterView.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

			AbsoluteLayout.SetLayoutBounds(gFilterView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(gFilterView, AbsoluteLayoutFlags.SizeProportional);
			AbsoluteLayout alFilterInfo = new AbsoluteLayout { Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0) };
			alFilterInfo.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			TextLabel lblInfo = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListHeader);
			lblInfo.Text = AppResourceTexts.lblSearchIn;
			lblInfo.AltText = lblInfo.Text + " " + AppResourceTexts.lblUeberschrift;
			alFilterInfo.Children.Add(lblInfo);
			gFilterView.Children.Add(alFilterInfo, 0, 0);

			ScrollView sv = new ScrollView { Orientation = ScrollOrientation.Vertical, IsClippedToBounds = false};
			gFilterView.Children.Add(sv, 0, 1);

			Grid gridFilterItems = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0, 0, 0, 0) };
			gridFilterItems.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = GridLength.Star } };
			sv.Content = gridFilterItems;
			bool even = false;
			int c = 0;

			foreach (SucheFilterSetting filter in lFilters)
			{
				// Rows alternate backgrounds starting with the even colour at c = 0, matching the
				// result list's template selector.
				even = c % 2 == 0;
				gridFilterItems.RowDefinitions.Add(new RowDefinition { Height = (GridLength)(int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) });
				Grid gridFilterElement = new Grid();
				gridFilterElement.ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { }, new ColumnDefinition { Width = (GridLength)(int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) } };
				gridFilterElement.RowDefinitions.Add(new RowDefinition { Height = (GridLength)(int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) });
				gridFilterElement.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
				gridFilterElement.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
				StackLayout stackFilter = new StackLayout { Spacing = 0 };
				stackFilter.VerticalOptions = LayoutOptions.CenterAndExpand;
				TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
				lblTitle.Text = filter.FilterName;
				lblTitle.VerticalTextAlignment = TextAlignment.Center;
				stackFilter.Children.Add(lblTitle);
				AutomationProperties.SetIsInAccessibleTree(lblTitle, false);

				gridFilterElement.Children.Add(stackFilter, 0, 0);

				var fSwitch = new PushSwitch("Suchfilter", filter.FilterName, true)
				{
					Tag = filter.FilterId,
					IsSwitchOn = filter.FilterAktiv ? itemBase.SwitchStatus.On : itemBase.SwitchStatus.Off
				};
				fSwitch.pushImg.Text = fSwitch.IsSwitchOn == itemBase.SwitchStatus.Off ? FontAwesome.FASquare : FontAwesome.FACheckSquare;

				gridFilterElement.Children.Add(fSwitch, 1, 0);

				var tapGestureForawd = new TapGestureRecognizer();
				tapGestureForawd.Tapped += (s, e) => {
					// Toggles between On and Off and redraws the checkbox glyph from the new
					// state.
					if (fSwitch.IsSwitchOn == itemBase.SwitchStatus.Off) fSwitch.IsSwitchOn = itemBase.SwitchStatus.On; else fSwitch.IsSwitchOn = itemBase.SwitchStatus.Off;
					fSwitch.pushImg.Text = fSwitch.IsSwitchOn == itemBase.SwitchStatus.Off ? FontAwesome.FASquare : FontAwesome.FACheckSquare;
					// The accessible name appends spraktivieren while the switch is Off,
					// sprdeaktivieren while it is On, and nothing when Disabled, as in the initial
					// name set below.
					gridFilterElement.SetValue(AutomationProperties.NameProperty, "Suchfilter " + 
						lblTitle.Text + " " + 
						(fSwitch.IsSwitchOn == itemBase.SwitchStatus.Disabled ? "" : fSwitch.IsSwitchOn == itemBase.SwitchStatus.Off ? AppResourceTexts.spraktivieren : AppResourceTexts.sprdeaktivieren));

					// Writes the new state back into lFilters by FilterId. Resetting the counter
					// to 8 reruns the search with the changed filter set, as long as the text
					// still has three or more characters when the countdown ends.
					lFilters.Where(x => x.FilterId == filter.FilterId).FirstOrDefault().FilterAktiv = fSwitch.IsSwitchOn == itemBase.SwitchStatus.On;
					textChangedTimeout = 8;
				};
				gridFilterElement.GestureRecognizers.Add(tapGestureForawd);
				gridFilterElement.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
				gridFilterElement.SetValue(AutomationProperties.NameProperty, "Suchfilter " + lblTitle.Text + " " + (fSwitch.IsSwitchOn == itemBase.SwitchStatus.Disabled ? "" : fSwitch.IsSwitchOn == itemBase.SwitchStatus.Off ? AppResourceTexts.spraktivieren : AppResourceTexts.sprdeaktivieren));
				// The row index is the one just added, so the filter rows follow the order of
				// lFilters.
				gridFilterItems.Children.Add(gridFilterElement, 0, gridFilterItems.RowDefinitions.Count - 1);

				c++;
			}

			// Builds the tappable bar that opens the filter overlay; both the shaded background
			// and its label carry the same recognizer.
			AbsoluteLayout alItem3 = new AbsoluteLayout();
			BoxView bg = new BoxView { Opacity = 0.15 };
			bg.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
			AbsoluteLayout.SetLayoutBounds(bg, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(bg, AbsoluteLayoutFlags.SizeProportional);
			alItem3.Children.Add(bg);
			TextLabel lblSchliessen = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
			AbsoluteLayout.SetLayoutBounds(lblSchliessen, new Rectangle(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0.5, -1, -1));
			AbsoluteLayout.SetLayoutFlags(lblSchliessen, AbsoluteLayoutFlags.YProportional);
			lblSchliessen.Text = AppResourceTexts.lblToSearchFilter;
			lblSchliessen.AltText = lblSchliessen.Text;
			alItem3.Children.Add(lblSchliessen);
			var tapGestureRecognizerSchliessen = new TapGestureRecognizer();
			tapGestureRecognizerSchliessen.Tapped += (s, e) =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					// gFilterView is added to alMainContainer only on the first tap and is then
					// shown or hidden through IsVisible. The lambda reads alMainContainer, which
					// is assigned further down but before any tap can occur.
					if (!alMainContainer.Children.Contains(gFilterView))
					{
						alMainContainer.Children.Add(gFilterView);
					}
					gFilterView.IsVisible = true;
					// Passing false skips the -1 reset and moves the search grid out of view while
					// the overlay sits at 0.
					EnableDisableAccessibility(false);
					gFilterView.ForceLayout();
				});
			};
			bg.GestureRecognizers.Add(tapGestureRecognizerSchliessen);
			lblSchliessen.GestureRecognizers.Add(tapGestureRecognizerSchliessen);
			gSearchBoxAndResult.Children.Add(alItem3, 0, 1);

			alMainContainer = new AbsoluteLayout();
			alMainContainer.Children.Add(gSearchBoxAndResult);
			Content = alMainContainer;

			OnBarButtons(MainPage.BarButtons.ButtonSearchActive, false);

			// Focus is posted to the main thread so it runs after construction, once the entry is
			// part of the page.
			Device.BeginInvokeOnMainThread(()=>{
				entrySearch.Focus();
				});

			// 1,000,000 ticks of 100 ns is 0.1 s, so a timeout of 8 fires the search about 0.8 s
			// after the last qualifying change.
			Device.StartTimer(new TimeSpan(1000000), () => {
				// Returning false stops the timer for good once the view is detached from its
				// parent's parent, so a detached page never searches again.
				if (Parent == null || Parent.Parent == null) return false;
				if (textChangedTimeout < 10)
				{
					Log.Invoke(String.Format("Timeout: {0}", textChangedTimeout));
				}
				if (textChangedTimeout > 0)
				{
					textChangedTimeout -= 1;
					// Null text counts as empty, so the search is skipped.
					string search = entrySearch.Text != null ? entrySearch.Text.Trim() : "";
					// If the text drops below three characters during the countdown, the counter
					// still reaches 0 but no search starts. Because TextChanged ignores short
					// text, it stays at 0 until the text is long enough again.
					if (textChangedTimeout == 0 && search.Length >= 3)
					{
						// Setting int.MaxValue keeps the countdown from reaching zero while the
						// request runs. Only a text change, a filter tap or the stale-text check
						// resets it to 8.
						textChangedTimeout = int.MaxValue;
						alLoading.IsVisible = true;
						loading.IsRunning = true;
						// The old results are cleared and the spinner shown before the request, so
						// stale rows never appear beside the loader.
						lvSearchResult.ItemsSource = null;
						taskSearch = new Task(() => {
							try
							{
								List<jsonSuche> searchResult = null;
								// The text is URI-escaped and the active ids are joined with
								// commas, for example "1,2,7"; with every filter off, kachelids is
								// an empty string. The world is sent as the integer value of
								// Tools.eWorlds. Reading .Result blocks this worker thread until
								// the response arrives.
								searchResult = connection.getDataList<jsonSuche>("suche", new KeyValuePair<string, string>("search", Uri.EscapeDataString(search)),
									new KeyValuePair<string, string>("kachelids", String.Join(",", lFilters.Where(x => x.FilterAktiv)
										.Select(x => x.FilterId))),
									new KeyValuePair<string, string>("world", ((int)Tools.eWorlds).ToString())).Result;
								// If the text changed while the request ran, the result is
								// discarded and the countdown restarts at 8 for the new text; the
								// spinner stays visible until that next search finishes.
								if (search != entrySearch.Text.Trim())
								{
									textChangedTimeout = 8;
									return;
								}
								if (searchResult != null)
								{
									// ItemsSource and the loader are UI state, so the result list
									// is built and assigned on the main thread.
									Device.BeginInvokeOnMainThread(() =>
									{
										List<sucheItem> sucheErgeinisListe = new List<sucheItem>();
										foreach (jsonSuche item in searchResult)
										{
											sucheItem si = new sucheItem();
											si.loadFromJson(connection.Gnr, true, item);
											// The subtitle is the Title of the menu tile with the
											// same KachelId; without a match, loadFromJson's
											// SubTitle is kept.
											var currentMenu = menu.Where(x => x.KachelId == si.KachelId).FirstOrDefault();
											if (currentMenu != null)
											{
												si.SubTitle = currentMenu.Title;
											}
											sucheErgeinisListe.Add(si);
										}

										lvSearchResult.ItemsSource = new ObservableCollection<itemBase>(sucheErgeinisListe);
										alLoading.IsVisible = false;
										loading.IsRunning = false;
									});

								}
								else
								{
									// A null result only hides the loader. The counter stays at
									// int.MaxValue, so no further search runs until the text or a
									// filter changes.
									Device.BeginInvokeOnMainThread(() =>
									{
										alLoading.IsVisible = false;
										loading.IsRunning = false;
									});
								}
							}
							catch (Exception ex)
							{
								// Any failure in the request or result handling is logged and the
								// loader hidden; the list stays empty from the earlier clear.
								Log.Invoke(ex.ToString());
								Device.BeginInvokeOnMainThread(() =>
								{
									alLoading.IsVisible = false;
									loading.IsRunning = false;
								});
							}

						});
						taskSearch.Start();
					}
				}

				return true;
			});
		}

		/// <summary>
		/// Returns a template for either the even or the odd background. Each cell binds Title and
		/// SubTitle from its item and adds an auto-width second column holding a chevron that is
		/// hidden from accessibility.
		/// </summary>
		private DataTemplate GetTemplate(bool even)
		{
			return new DataTemplate(() =>
			{
				Grid grid = new Grid
				{
					ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { } },
					RowDefinitions = new RowDefinitionCollection { new RowDefinition { } }
				};
				grid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
				grid.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
				StackLayout stackSearch = new StackLayout();
				stackSearch.VerticalOptions = LayoutOptions.CenterAndExpand;
				TextLabel lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
				lblTitle.SetBinding(Label.TextProperty, "Title");
				stackSearch.Children.Add(lblTitle);
				TextLabel lblSubTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
				lblSubTitle.SetBinding(Label.TextProperty, "SubTitle");
				stackSearch.Children.Add(lblSubTitle);
				grid.Children.Add(stackSearch, 0, 0);

				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				FontAwesomeIconTextLabel ifaForawd = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularListIconLarge);
				ifaForawd.Text = FontAwesome.FAChevronRight;
				ifaForawd.SetValue(AutomationProperties.IsInAccessibleTreeProperty,false);
				ifaForawd.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
				ifaForawd.VerticalOptions = LayoutOptions.Center;
				ifaForawd.HorizontalOptions = LayoutOptions.Center;
				ifaForawd.Padding = new Thickness(5.0 * LayoutSettings.reduzeFaktor, 0, 0, 0);
				// The column index is Count - 1, which is 1 here, placing the chevron right of the
				// text stack.
				grid.Children.Add(ifaForawd, grid.ColumnDefinitions.Count - 1, 0);
				return new ViewCell { View = grid };
			});
		}

		/// <summary>
		/// Builds the shadowed, bordered search box with the entry and a clear icon, and assigns
		/// entrySearch. Its TextChanged handler feeds the debounce counter read by the
		/// constructor's timer.
		/// </summary>
		protected StackLayout getSearchBar()
		{
			Grid grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5.0 * LayoutSettings.reduzeFaktor, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5.0 * LayoutSettings.reduzeFaktor);

			Shadows shadow = new Shadows()
            {
                Shades = new List<Sharpnado.Shades.Shade>()
                {
                    new Sharpnado.Shades.Shade { Color = Color.Black, Opacity = 0.2, Offset = new Point(0.0, 0.0) }
                },
                CornerRadius = (Device.RuntimePlatform == "iOS" ? 1 : 10)
			};

			TorreviaBorder border = new TorreviaBorder
			{
				Thickness = 1
			};
			border.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

			TorreviaPancake pancakeFilter = new TorreviaPancake
			{
				Border = border,
				Padding = new Thickness (5.0 * LayoutSettings.reduzeFaktor, 5.0 * LayoutSettings.reduzeFaktor, 5.0 * LayoutSettings.reduzeFaktor, 5.0 * LayoutSettings.reduzeFaktor),
				CornerRadius = 0
			};
			pancakeFilter.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			shadow.Content = pancakeFilter;

			StackLayout stackSearch = new StackLayout
			{
				Spacing = 0,
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			entrySearch = new EntryRender()
			{
				ShowBorder = false
			};
			entrySearch.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
			entrySearch.TextChanged += EntrySearch_TextChanged;
			entrySearch.Placeholder = AppResourceTexts.searchInList;
			entrySearch.VerticalOptions = LayoutOptions.CenterAndExpand;
			entrySearch.HorizontalOptions = LayoutOptions.FillAndExpand;
			stackSearch.Children.Add(entrySearch);
			FontAwesomeIconTextLabel ift = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
			ift.Text = FontAwesome.FATimes;
			ift.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
			ift.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
			ift.VerticalTextAlignment = TextAlignment.Center;
			ift.HorizontalTextAlignment = TextAlignment.Center;
			ift.AltText = entrySearch.Placeholder.Replace(".","") + " " + AppResourceTexts.sprcleartextfield;

			stackSearch.Children.Add(ift);

            // On reduced layouts the entry width is fixed so the clear icon still fits. Four
            // paddings of 5 × factor and twice the icon font size are subtracted from the
            // container width; with factor 0.8 that is 16 plus 2 × CustomFontSize.
            if (LayoutSettings.reduzeFaktor < 1)
            {
                entrySearch.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor - ((4.0*(5.0 * LayoutSettings.reduzeFaktor)) + (2.0 * ift.CustomFontSize));
			}
			pancakeFilter.Content = stackSearch;
			grid.Children.Add(shadow, 0, 0);

			TapGestureRecognizer tapGestureLoeschKarte = new TapGestureRecognizer();
			// Clearing sets an empty string, which is under three characters, so TextChanged
			// leaves the counter alone and the current results stay listed. Focus is posted to the
			// main thread so the keyboard returns after the clear.
			tapGestureLoeschKarte.Tapped += (s, e) =>
			{
				entrySearch.Text = "";
				Device.BeginInvokeOnMainThread(()=>{
					entrySearch.Focus();
					});
			};
			ift.GestureRecognizers.Add(tapGestureLoeschKarte);

			StackLayout layout = new StackLayout { Spacing = 0 };
			layout.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
			layout.Children.Add(grid);
			grid.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack);
			return layout;
		}

		/// <summary>
		/// Only trimmed text of three or more characters restarts the countdown at 8. Every
		/// keystroke at that length pushes the search back another 0.8 s, so the query runs once
		/// typing pauses.
		/// </summary>
		private void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (e.NewTextValue.Trim().Length >= 3)
			{
				textChangedTimeout = 8;
			}
		}

		/// <summary>
		/// Reports the filter overlay as open only if it has been added to the main container and
		/// is visible; the null checks make it return false when called before the constructor has
		/// finished.
		/// </summary>
		public bool IsFilterVisible()
		{
			return			
					alMainContainer != null && 
					alMainContainer.Children != null && 
					alMainContainer.Children.Contains(gFilterView) && 
					gFilterView.IsVisible;
		}

		/// <summary>
		/// While the filter overlay is open, back hides it and returns true to consume the press;
		/// otherwise the base handling runs.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			if (alMainContainer.Children.Contains(gFilterView) && gFilterView.IsVisible)
			{
				gFilterView.IsVisible = false;
				EnableDisableAccessibility(false);
				return true;
			}
			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Puts the visible grid at translation 0 and shifts the other by -appContainerOutOfBounds
		/// so it is moved out of view. With reset true, both are first set to -1 before the final
		/// values are applied.
		/// </summary>
		public void EnableDisableAccessibility(bool reset = true)
        {
			if (reset) 
            {
				gFilterView.TranslationX=-1;
				gSearchBoxAndResult.TranslationX = -1;
			}

			if (gFilterView.IsVisible)
			{
				gFilterView.TranslationX = 0;
				gSearchBoxAndResult.TranslationX = -LayoutSettings.appContainerOutOfBounds;
			}
			else
			{
				gFilterView.TranslationX = -LayoutSettings.appContainerOutOfBounds;
				gSearchBoxAndResult.TranslationX = 0;
			}
		}

	}
}
