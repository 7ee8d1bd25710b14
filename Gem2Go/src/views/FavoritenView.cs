/*
 * Builds a favourites screen for municipalities: a swipeable list whose row templates depend on
 * the FavoriteViewMode, a hidden search overlay with its own list, and a sort-by-distance bar, all
 * stacked in one absolute layout set as Content. The constructor creates the favourites list
 * before the search overlay, so in the absolute layout the overlay is the later child and draws
 * above the list. Choosing a search result makes that municipality a favourite (onSelectGem).
 * OnSizeAllocated resizes the favourites list and its entries when the size
 * changes, using the same converters, remembered size and favoriteList that the constructor set
 * up.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using zentero.data;
using zentero.data.sql;
using Gem2Go.Contracts;
using Xamarin.Forms;

namespace Gem2Go.views
{
    public partial class FavoritenView : ViewContainer
    {
         GemeindeData       gemeindeData;
         busyIndicatorView  busyLoader;
		public ImageSourceValueConverter	imageSrcConverter;
		/// <summary>
		/// Static, so every instance of this view shares the same list.
		/// </summary>
		public static System.Collections.Generic.List<gemeindeListItem> gemeinden = null;

		/// <summary>
		/// Favourites backing the list; OnSizeAllocated and GetFavoritenCount treat null as not yet
		/// loaded.
		/// </summary>
		System.Collections.ObjectModel.ObservableCollection<gemeindeFavorite> favoriteList = null;
        gemeindeListItem torreviaDorf = null;

		
		public delegate void ResetAllPushDelegate(object sender, EventArgs e);
		public event ResetAllPushDelegate ResetAllPushes;
		/// <summary>
		/// Raises ResetAllPushes only when a handler is attached, passing on the caller's sender
		/// and arguments unchanged.
		/// </summary>
		protected void OnResetAllPushes(object sender, EventArgs e)
		{
			if (this.ResetAllPushes != null)
                this.ResetAllPushes.Invoke(sender, e);
        }
		public event SwitchGemeinde OnGemeindeSwitch = null;
		public FavoritesListChanged     OnFavoritesListChanged = null;


        // Suchergebnisliste ist immer bei den Favoriten

        System.Collections.ObjectModel.ObservableCollection <SearchListItem> searchList = null;		

        private bool addHomeGemeinde = false;
		/// <summary>
		/// Search preparation state; the constructor resets _delay to _delayTimes, so both start at
		/// 10.
		/// </summary>
		bool _isSearchPreparing			 = false;
		int _delayTimes					 = 10;
		int _delay						 = 10;

		/// <summary>
		/// Public so code outside the swipe handlers can see whether a swipe is in progress.
		/// </summary>
		public bool swipeStarted = false;
		App.GpsLocation	gpsLocation;
		StackLayout			slList;

		TorreviaAbsolutelayout				alFavoritenView;
		TorreviaAbsolutelayout				alSlSearch;

		TorreviaSfListView				    lvFavoriten;
        TorreviaAbsolutelayout				allvFavoritenList;
		FavoriteViewMode				favoritenMode;

		public StackLayout				slSearchView;
		TorreviaSfListView			lvSearch;
        EntryRender					searchEntry;
		ImageSourceValueConverter	isvcSearch;
		ImageSourceValueConverter	isvcFavList;
		int							errors = 0;
		/// <summary>
		/// Last size applied by OnSizeAllocated; starts at zero, so the first positive size always
		/// counts as a change.
		/// </summary>
		double						curWidth = 0;
		double						curHeight = 0;
		public gemeindeFavorite		selectedItem;


		/// <summary>
		/// Counts only entries with a Gnr greater than zero, so entries with zero or a negative Gnr
		/// are left out. Returns Int32.MinValue when the list is null, which lets callers tell "not
		/// loaded" apart from an empty list (0).
		/// </summary>
		public int GetFavoritenCount()
		{
			if (this.favoriteList == null)
				return Int32.MinValue;

			return favoriteList.Count(c => c.Gnr > 0);
		}
		/// <summary>
		/// Only delegates to the base layout.
		/// </summary>
		protected override void LayoutChildren(double x, double y, double width, double height)
		{
            base.LayoutChildren(x, y, width, height);
        }

        protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);

			// Reacts only when a positive width or height differs from the stored one; a zero size
			// during layout passes is ignored. For example, 400x700 after 400x650 passes on the
			// height change alone.
			if( (width > 0 && width != curWidth) || (height > 0 && height != curHeight))
			{
				// Nothing is resized until favourites exist and are bound to the list.
				if( this.favoriteList!= null && lvFavoriten.ItemsSource != null)
				{
					if(isvcFavList != null)
					{
						try
						{
							if(lvSearch != null)
								lvSearch.HeightRequest = height;
							
							// The new size is stored inside the try, so if a later step throws,
							// the size is still recorded as applied.
							curWidth		= width;
							curHeight		= height;
							lvFavoriten.WidthRequest = LayoutSettings.appContainerWidthCurrent;
							// The swipe offset follows the container width, so a swipe can move a
							// row across its full width.
							lvFavoriten.SwipeOffset = LayoutSettings.appContainerWidthCurrent;
							// Rebuilds the favourites converter for the current container width;
							// the height stays at the ImageThird layout height.
							isvcFavList = new ImageSourceValueConverter()
							{
								PreferedWidth       = (int)LayoutSettings.appContainerWidthCurrent,
								PreferedHeight      = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ImageThird),
								UseCentering        = false
							};
							if (favoriteList != null)
							{
								// Every favourite gets the new width so its row can size to the
								// container.
								foreach(gemeindeFavorite g in favoriteList)
								{
									g.Width = LayoutSettings.appContainerWidthCurrent;
								}
							}
						}
						catch(Exception ex)
						{
							Logger.Log(ex.ToString());
						}
					}
				}   
			}
		}
        /// <summary>
        /// Builds the whole view tree in order: data source and converters, then the favourites
        /// list for the chosen mode, then the hidden search overlay with its list, then the sort
        /// bar. Event handlers are attached here and never detached.
        /// </summary>
        public FavoritenView(busyIndicatorView biv, FavoriteViewMode mode)
		{
            gemeindeData = new GemeindeData(App.IndependentGnr);
			_delay = _delayTimes;
			favoritenMode = mode;
			busyLoader = biv;

			searchList	 = new System.Collections.ObjectModel.ObservableCollection<SearchListItem>();
		

			alFavoritenView = new TorreviaAbsolutelayout();
			this.Content = alFavoritenView;
			
			imageSrcConverter = new ImageSourceValueConverter()
			{
				PreferedWidth       = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage),
				PreferedHeight      = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage)
			};

			isvcFavList = new ImageSourceValueConverter()
			{
				PreferedWidth       = (int)LayoutSettings.appContainerWidthCurrent,
				PreferedHeight      = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ImageThird),
				UseCentering        = false
			};


			lvFavoriten					= new TorreviaSfListView();
			// Background colour comes from a theme binding, so it follows theme changes.
			lvFavoriten.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			lvFavoriten.WidthRequest	= LayoutSettings.appContainerWidthCurrent;
			lvFavoriten.AllowSwiping	= true;
			lvFavoriten.SwipeOffset		= lvFavoriten.WidthRequest;
            lvFavoriten.SelectionChanged	+= LvFavoriten_SelectionChanged;
            lvFavoriten.SwipeStarted		+= SwView_SwipeStarted;
			lvFavoriten.SwipeEnded			+= SwView_SwipeEnded;
			lvFavoriten.Swiping				+= SwView_SwipeChanging;

			// Simple mode shows taller rows (ImageThird height) without a search button. Every
			// other mode uses ListItem-height rows with remove templates and a floating button
			// that toggles search.
			if (favoritenMode == FavoriteViewMode.Simple)
			{
				lvFavoriten.ItemSize		= (double)(int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ImageThird);
				// The swipe template is built lazily per row; DeleteSwipeView reads
				// lvFavoriten.ItemSize, which is set on the line before.
				lvFavoriten.RightSwipeTemplate = new DataTemplate(() =>
				{
					return DeleteSwipeView(false);
				});

				// The selector holds six templates: even and odd rows, each plain, swipe-enabled,
				// or in the variant flagged for the shell.
				AlternateColorDataTemplateSelector ads = new AlternateColorDataTemplateSelector();
				ads.EvenTemplate				= GetDataTemplateStart(true, false, false);
				ads.EvenTemplateEnableSwipe		= GetDataTemplateStart(true, true, false);
				ads.EvenTemplateEnableSwipeForShell = GetDataTemplateStart(true, false, true);
				ads.OddTemplate					= GetDataTemplateStart(false, false, false);
				ads.OddTemplateEnableSwipe		= GetDataTemplateStart(false, true, false);
				ads.OddTemplateEnableSwipeForShell = GetDataTemplateStart(false, false, true);
				lvFavoriten.ItemTemplate		= ads;


				AbsoluteLayout.SetLayoutBounds(lvFavoriten, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(lvFavoriten, AbsoluteLayoutFlags.All);

				allvFavoritenList				= new TorreviaAbsolutelayout();
				AbsoluteLayout.SetLayoutBounds(allvFavoritenList, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(allvFavoritenList, AbsoluteLayoutFlags.All);
				allvFavoritenList.Children.Add(lvFavoriten);

				alFavoritenView.Children.Add(allvFavoritenList);
			}
			else
			{
				lvFavoriten.ItemSize		= (double)(int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
				lvFavoriten.RightSwipeTemplate = new DataTemplate(() =>
				{   
				   return DeleteSwipeView(true);
				});

				AlternateColorDataTemplateSelector agds = new AlternateColorDataTemplateSelector();
				agds.EvenTemplate			= GetGemeindeRemoveTemplate(true, false, false);
				agds.EvenTemplateEnableSwipe	= GetGemeindeRemoveTemplate(true, true, false);
				agds.EvenTemplateEnableSwipeForShell = GetGemeindeRemoveTemplate(true, false, true);
				agds.OddTemplate				= GetGemeindeRemoveTemplate(false, false, false);
				agds.OddTemplateEnableSwipe	= GetGemeindeRemoveTemplate(false, true, false);
				agds.OddTemplateEnableSwipeForShell = GetGemeindeRemoveTemplate(false, false, true);

				lvFavoriten.ItemTemplate		= agds;

				allvFavoritenList				= new TorreviaAbsolutelayout();
				AbsoluteLayout.SetLayoutBounds(allvFavoritenList, new Rectangle(0, 0, 1, 1));
				AbsoluteLayout.SetLayoutFlags(allvFavoritenList, AbsoluteLayoutFlags.All);
				allvFavoritenList.Children.Add(lvFavoriten);

				alFavoritenView.Children.Add(allvFavoritenList);

				TapGestureRecognizer tapShowSearch = new TapGestureRecognizer();
                tapShowSearch.Tapped += (s, e) => 
				{
					toggleSearch();
                };


				// Floating add button placed at 95% across and 97% down with its own size; it is
				// added after the list, so it draws on top of it.
				ActionImage			ActionSearch	= new ActionImage(LayoutSettings.LayoutImage.ActionHotButton
																		 , FontAwesome.FAPlus
																		 , LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
				ActionSearch.GestureRecognizers.Add(tapShowSearch);

				AbsoluteLayout.SetLayoutBounds(ActionSearch, new Rectangle(0.95, 0.97, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
				AbsoluteLayout.SetLayoutFlags(ActionSearch, AbsoluteLayoutFlags.PositionProportional);
				alFavoritenView.Children.Add(ActionSearch);
				ActionSearch.AltText = AppResourceTexts.sprshowsearch;
			}


			isvcSearch = new ImageSourceValueConverter()
			{
				PreferedWidth       = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImage),
				PreferedHeight      = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListImage)
			};

			// The search overlay starts hidden at both levels, the inner stack and its
			// absolute-layout container.
			slSearchView = new StackLayout()
			{
				IsVisible = false,
				Spacing = 0,
			};
			AbsoluteLayout.SetLayoutBounds(slSearchView, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(slSearchView, AbsoluteLayoutFlags.All);

			alSlSearch = new TorreviaAbsolutelayout();
			alSlSearch.IsVisible = false;
			AbsoluteLayout.SetLayoutBounds(alSlSearch, new Rectangle(0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags(alSlSearch, AbsoluteLayoutFlags.All);

			alSlSearch.Children.Add(slSearchView);
			alFavoritenView.Children.Add(alSlSearch);


			 
			slSearchView.Children.Add(getSearchBar());
            lvSearch                = new TorreviaSfListView();
			lvSearch.BackgroundColor = Color.Transparent;
            lvSearch.ItemsSource    = searchList;

			AlternateColorDataTemplateSelector adts = new AlternateColorDataTemplateSelector();
			adts.EvenTemplate			= GetTemplate(true);
			adts.OddTemplate			= GetTemplate(false);
			lvSearch.ItemTemplate		= adts;

			lvSearch.ItemSize           = (double)(int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem);
            // A tap on a search result makes the municipality a favourite (onSelectGem).
            lvSearch.SelectionChanged	+= onSelectGem;

			slList = new StackLayout()
			{
				Spacing = 0
			};

			slList.VerticalOptions = LayoutOptions.FillAndExpand;

			slList.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

			slList.Children.Add(lvSearch);  

			slSearchView.Children.Add(slList);

			// Tapping the location icon calls GetGPS(true) to get the position for sorting results
			// by distance.
			TapGestureRecognizer tapSortByDistance = new TapGestureRecognizer();

			tapSortByDistance.Tapped += (s, e) =>
			{
				GetGPS(true);
			};

			StackLayout slSorting = new StackLayout
			{
				Spacing = 0
			};

			slSorting.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBar"));

			slSorting.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
			slSorting.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
			slSorting.HorizontalOptions = LayoutOptions.FillAndExpand;
			slSorting.VerticalOptions = LayoutOptions.EndAndExpand;

			// Side padding is the container width minus five bar heights, scaled to 20%. For
			// example, a width of 400 and a bar of 50 give (400 - 250) * 0.2 = 30 on each side.
			double	padding = LayoutSettings.appContainerWidth - (5 * LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar));
			padding *= 0.2;   // linken und rechten Rand kleiner machen
			var slPadding = new StackLayout
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				Padding = new Thickness(padding, 0, padding, 0),
				Spacing = 0
			};

			FontAwesomeIconTextLabel fatlSortByLocation = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularAction);
			fatlSortByLocation.Text = FontAwesome.FALocation;
			// The icon is half the bar height, so it fits inside the bar.
			fatlSortByLocation.CustomFontSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar) / 2;
			fatlSortByLocation.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorActionBarText"));
			fatlSortByLocation.VerticalOptions = LayoutOptions.Center;
			fatlSortByLocation.AltText = AppResourceTexts.lblSortByDistance;
			slPadding.Children.Add(fatlSortByLocation);

			slPadding.GestureRecognizers.Add(tapSortByDistance);

			Grid grSorting = new Grid
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				RowSpacing = 0
			};
			grSorting.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.TopBottomBar);
			grSorting.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grSorting.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			// The icon stack goes into column index ColumnDefinitions.Count, which is 1 here,
			// while only one auto column is defined.
			grSorting.Children.Add(slPadding, grSorting.ColumnDefinitions.Count, 0);
			slSorting.Children.Add(grSorting);
			slList.Children.Add(slSorting);

			// Requests the map and search bar buttons for this view.
			OnBarButtons(MainPage.BarButtons.ButtonMap | MainPage.BarButtons.ButtonSearch);
		}
        /// <summary>
        /// Builds the trash panel shown behind a row when it is swiped right. It is as wide as the
        /// container and the icon is a third of the row height. The bottom margin of 10 is added
        /// only when usedForRemove is false, which is how Simple mode calls it.
        /// </summary>
        object DeleteSwipeView(bool usedForRemove = false)
        {
            StackLayout slDelete = new StackLayout()
            {
                Spacing = 0,
				WidthRequest	= LayoutSettings.appContainerWidthCurrent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
			};
			// On Android the panel is inset on the right by 7% of the container width; for
			// example, 400 gives 28.
			if (Device.RuntimePlatform == Device.Android)
			{
				slDelete.Padding = new Thickness(0, 0, LayoutSettings.appContainerWidthCurrent * 7 / 100, 0);
			}

			FontAwesomeIconTextLabel fatlDelete = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidBigAction);
			fatlDelete.Text = FontAwesome.FATrash;
			// On iOS the icon itself gets 7% padding on both sides instead of padding on the
			// panel.
			if (Device.RuntimePlatform == Device.iOS)
			{
				fatlDelete.Padding = new Thickness(LayoutSettings.appContainerWidthCurrent * 7 / 100, 0, LayoutSettings.appContainerWidthCurrent * 7 / 100, 0);
			}
			fatlDelete.CustomFontSize = lvFavoriten.ItemSize / 3;
			fatlDelete.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
			fatlDelete.VerticalOptions = LayoutOptions.CenterAndExpand;

			fatlDelete.VerticalTextAlignment = TextAlignment.Center;
			fatlDelete.HorizontalTextAlignment = TextAlignment.End;
			slDelete.Children.Add(fatlDelete);
			TorreviaSwipeItem fr = new TorreviaSwipeItem()
			{
				Spacing = 0,
				WidthRequest        = LayoutSettings.appContainerWidthCurrent,
				HorizontalOptions   = LayoutOptions.FillAndExpand,
                VerticalOptions     = LayoutOptions.FillAndExpand
            };

			fr.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
			if (!usedForRemove)
			{
				fr.Margin = new Thickness(0, 0, 0, 10);
			}
			fr.Children.Add(slDelete);

            return fr;
        }
        /// <summary>
        /// Turns the list's selection event into a SelectedItemChangedEventArgs for
        /// LvFavoriten_ItemSelected. It always passes lvFavoriten as the sender and 0 as the index,
        /// whichever row was chosen.
        /// </summary>
        private void LvFavoriten_SelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            LvFavoriten_ItemSelected(lvFavoriten, new SelectedItemChangedEventArgs(((Syncfusion.ListView.XForms.SfListView)sender).SelectedItem, 0));
        }
    }
}
