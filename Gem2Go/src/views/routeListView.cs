/*
 * Shows leisure routes at two levels: route categories fetched from the server, and routes whose
 * rows show an image or icon, a rating and a municipality. loadListData picks the level from the
 * type of data.ListItems. It builds optional municipality and theme filter choices on the calling
 * thread, then creates and wires the combos on the main thread, and every selection rebuilds
 * Items. The selected municipalities and theme id are kept in fields that getOnMapClickData reads
 * again, so the map pins follow the same filters as the list. The chosen municipality is saved as
 * a user setting and preselected on the next load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using zentero.data;
using Gem2Go.Contracts;
using zentero.data.sql;
using zentero.data.json;
using Syncfusion.XForms.ComboBox;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace Gem2Go.views
{
    public class routeListView : MasterListView
    {
        /// <summary>
        /// Municipality filter combo. It stays null when the loaded data offers too few
        /// municipalities, and then its handler and preselection are skipped.
        /// </summary>
        private FilterCombo comboRoutesFilter;
        /// <summary>
        /// Theme filter combo. It stays null unless data.ShowAdditionalFilter is set and at least
        /// one route carries themes.
        /// </summary>
        private FilterCombo comboThemaFilter;
        /// <summary>
        /// Municipality numbers picked in comboRoutesFilter. Null means no municipality
        /// restriction, both in the list rebuilds and in the map pins.
        /// </summary>
        private List<int> selFilterVal;
        /// <summary>
        /// Theme category id picked in comboThemaFilter. 0 is the value of the "all" entry and
        /// turns theme filtering off; it is also the default before any selection.
        /// </summary>
        int selFilterValThema;

        public routeListView()
            : base(true,false)
        {
        }

        /// <summary>
        /// Rows show a title, a rating row and a municipality line instead of a subtitle.
        /// </summary>
        protected override bool ListHasSubtitle()
        {
            return false;
        }

        public override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }


        /// <summary>
        /// Chooses what a tap loads from the loader state. Route details are loaded only when the
        /// function is not routesKatList and ListItems is set; every other case loads a route
        /// list. loadListData sets data.ListItems to null before it fills categories, so when that
        /// object is the loader data, a category tap gives routeslist. After a single category
        /// has been unfolded, ListItems holds its routes, so a tap gives routesDetail.
        /// </summary>
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            if (_loaderData.Funktion != Gem2GoHttpConnection.Gem2GoFunktion.routesKatList && _loaderData.ListItems != null)
            {
                return Gem2GoHttpConnection.Gem2GoFunktion.routesDetail;
            }
            return Gem2GoHttpConnection.Gem2GoFunktion.routeslist;
        }

        /// <summary>
        /// Builds map pins from the routes currently loaded, applying the same municipality and
        /// theme filters as the list, so the map and the list show the same subset.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData data = new mapViewData();
            data.Pins = new List<mapViewDataPin>();
            // Returns an empty pin list when the list holds categories; this is detected only from
            // the type of the first item.
            if (Items == null && !Items.Any() || (Items != null && Items.Any() && Items.FirstOrDefault().GetType() == typeof(routesKatListItem)))
            {
                return data;
            }
            // Every item is cast to routesListListItem. A route is kept if it has a polygon or
            // both coordinates, if its onrGnrAsInt is in selFilterVal (or that is null), and if
            // one of its themes has a katid equal to selFilterValThema (or that is 0). Example:
            // selFilterVal [3] and theme 0 keep a route with onrGnrAsInt 3 and NaN coordinates but
            // a polygon, and drop a route with onrGnrAsInt 5.
            var routeList = Items.Select(x => (routesListListItem)x).Where(w => (w.polygon != null || (!double.IsNaN(w.Longitude) && !double.IsNaN(w.Latitude))) &&
                                                                           (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt))
                                                                            && (selFilterValThema == 0 || (w.Themen != null && w.Themen.Any(b=> Convert.ToInt32(b.katid) == selFilterValThema)))
                                                                            ).ToList();
            foreach (var route in routeList)
            {
                // Latitude and longitude each fall back on their own to the first polygon point
                // when the route's value is NaN. A pin tap opens the route detail in the generic
                // view, with the route as the source data.
                data.Pins.Add(new mapViewDataPin()
                {
                    Latitude = !double.IsNaN(route.Latitude) ? route.Latitude : route.polygon.FirstOrDefault().Latitude,
                    Longitude = !double.IsNaN(route.Longitude) ? route.Longitude : route.polygon.FirstOrDefault().Longitude,
                    PinTitle = route.Title,
                    PinFoto = route.foto,
                    PinIcon = route.MapIcon,
                    PinIconDesc = route.MapIconDesc,
                    ClickInfo = route.Title,
                    ClickActionData = new LoadContentEventArgs() { TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.routesDetail, SourceItemData = route, Target = LoadContentEventArgs.SwitchTarget.GenericView }
            });
            }
            return data;
        }

        /// <summary>
        /// Row template. even picks the alternating background key, which is used for the row, the
        /// shimmer background box and the shimmer base color alike.
        /// </summary>
        protected override DataTemplate GetTemplate(bool even)
        {
            return new DataTemplate(() =>
            { 
                Grid grdmain = new Grid() { RowSpacing = 0, ColumnSpacing = 0 };
                grdmain.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                // When there is an image column, the left padding is 0 because the column width
                // ListImageWithSpaceing already includes the spacing. Without images that column
                // is 0 wide and ContentSpacingLeft pads the text instead.
                grdmain.Padding = new Thickness(ListPicturesTyp() != eListImageTyp.None ? 0 : LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0, LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0);
                grdmain.ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = ListPicturesTyp() != eListImageTyp.None ? LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListImageWithSpaceing) : 0 }, new ColumnDefinition() };
                // A set collectionvItems means the template feeds a CollectionView. The row height
                // is then fixed to the ListItem height when setRowHeight is true, and Auto
                // otherwise; the ListView case gets one default row.
                if (collectionvItems != null)
                {
                    grdmain.RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = collectionvItems.setRowHeight ? LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) : GridLength.Auto } };
                }
                else
                {
                    grdmain.RowDefinitions = new RowDefinitionCollection() { new RowDefinition() };
                }
                /*create layout items*/
                var lblTitle = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                // The image cell stacks three layers in an AbsoluteLayout, each shown by its own
                // binding: a shimmer placeholder, the cached image on top of it, and an icon-font
                // fallback canvas.
                if (ListPicturesTyp() != eListImageTyp.None)
                {               
                    // AspectFill crops the picture to fill the fixed list image size instead of
                    // letterboxing it.
                    var img = new CachedImageFF();
                    img.Aspect = Aspect.AspectFill;
                    LayoutSettings.setLayoutImage(img, LayoutSettings.LayoutImage.ListImage);
                    img.HeightRequest = img.HeightRequest - 1d;    //avoids deformation because of different scaling factors of divers options

                    // The shimmer's custom view is one full-size box in the row background color,
                    // so the placeholder blends into the row while the wave uses ColorWhite. The
                    // shimmer takes the image's size so it covers the same area.
                    Syncfusion.XForms.Shimmer.SfShimmer shimmer = new Syncfusion.XForms.Shimmer.SfShimmer();
                    Grid customVw = new Grid()
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Star } },
                        RowDefinitions = new RowDefinitionCollection() { new RowDefinition { Height = GridLength.Star } },
                    };
                    var shimmerBackground = new BoxView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
                    shimmerBackground.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    customVw.Children.Add(shimmerBackground, 0, 0);
                    shimmer.CustomView = customVw;
                    shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.WaveColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
                    shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(even ? "ColorBackgroundEven" : "ColorBackgroundOdd"));
                    shimmer.WidthRequest = img.WidthRequest;
                    shimmer.HeightRequest = img.HeightRequest;

                    AbsoluteLayout absl = new AbsoluteLayout();
                    absl.Children.Add(shimmer);
                    absl.Children.Add(img);

                    FontAwesomeIconTextLabel imgFA = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeSolidListIcon);
                    // The alt text is refreshed each time the bound Title reaches the label, so it
                    // follows row reuse. Image and icon get the same text, which is prefixed with
                    // the sprbildfor resource text on every platform except iOS.
                    lblTitle.PropertyChanged += (sender, ev) =>
                    {
                        if (ev.PropertyName == Label.TextProperty.PropertyName)
                        {
                            img.AltText = imgFA.AltText = (Device.RuntimePlatform != Device.iOS ? AppResourceTexts.sprbildfor + " " : "") + " " + lblTitle.Text;
                        }
                    };

                    // When loading finishes, the shimmer is stopped and hidden. The change is
                    // posted to the main thread because it touches views.
                    img.AfterLoading += (sender, ev) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            shimmer.IsActive = false;
                            shimmer.IsVisible = false;
                        });
                    };
                    // Shimmer activity, shimmer visibility and image visibility all follow
                    // HasImage, so a row without an image shows neither a placeholder nor an image
                    // slot.
                    shimmer.SetBinding(Syncfusion.XForms.Shimmer.SfShimmer.IsActiveProperty, "HasImage");
                    img.SetBinding(CachedImageFF.CacheUrlSource, "Image", BindingMode.OneWay, imageSrcConverter);
                    img.SetBinding(VisualElement.IsVisibleProperty, "HasImage");
                    shimmer.SetBinding(VisualElement.IsVisibleProperty, "HasImage");
                    // The icon's font size is half the image height, and it is centered in a
                    // canvas the size of the image, with padding scaled by reduzeFaktor. The
                    // canvas and the icon show only when FAHasImage is true.
                    imgFA.Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor);
                    imgFA.CustomFontSize = img.HeightRequest / 2;
                    imgFA.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorListArrow"));
                    imgFA.VerticalOptions = LayoutOptions.CenterAndExpand;
                    imgFA.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    imgFA.VerticalTextAlignment = TextAlignment.Center;
                    imgFA.HorizontalTextAlignment = TextAlignment.Center;
                    imgFA.SetBinding(Label.TextProperty, "FAImage");
                    imgFA.SetBinding(VisualElement.IsVisibleProperty, "FAHasImage");
                    StackLayout faCanvas = new StackLayout() { Spacing = 0 };
                    faCanvas.WidthRequest = img.WidthRequest;
                    faCanvas.HeightRequest = img.HeightRequest;
                    faCanvas.VerticalOptions = LayoutOptions.FillAndExpand;
                    faCanvas.HorizontalOptions = LayoutOptions.FillAndExpand;
                    faCanvas.SetBinding(VisualElement.IsVisibleProperty, "FAHasImage");

                    faCanvas.Children.Add(imgFA);
                    absl.Children.Add(faCanvas);

                    grdmain.Children.Add(new AbsoluteLayout() { Children = { absl } }, 0, 0);
                }

                // Text column, top to bottom: the title, then a rating row (the value plus a gold
                // star, hidden as a whole unless HasRatings), then the italic municipality name,
                // shown only when GemeindeNameVisible.
                var stlTitle = new StackLayout();
                stlTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
                lblTitle.SetBinding(Label.TextProperty, "Title");
                stlTitle.Children.Add(lblTitle);
                Grid grdRetaing = new Grid();
                grdRetaing.ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition() { Width = GridLength.Auto } };
                grdRetaing.VerticalOptions = LayoutOptions.CenterAndExpand;
                StackLayout stkRating = new StackLayout() { Orientation = StackOrientation.Horizontal };
                var lblRatings = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItem);
                lblRatings.SetBinding(Label.TextProperty, "RatingValue");
                lblRatings.SetBinding(VisualElement.IsVisibleProperty, "HasRatings");
                var imgStar = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelFontAwesomeSolidSubList);
                imgStar.TextColor = Color.FromRgb(255, 195, 0);
                imgStar.Text = FontAwesome.FAStar;
                imgStar.SetBinding(VisualElement.IsVisibleProperty, "HasRatings");
                stkRating.Children.Add(lblRatings);
                stkRating.Children.Add(imgStar);
                grdRetaing.Children.Add(stkRating, 0, 0);
                grdRetaing.SetBinding(VisualElement.IsVisibleProperty, "HasRatings");
                stlTitle.Children.Add(grdRetaing);

                var lblgemeinde = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListSubItemItalic);
                lblgemeinde.FontAttributes = FontAttributes.Italic;
                lblgemeinde.SetBinding(Label.TextProperty, "GemeindeName");
                lblgemeinde.SetBinding(VisualElement.IsVisibleProperty, "GemeindeNameVisible");
                stlTitle.Children.Add(lblgemeinde);

                grdmain.Children.Add(stlTitle, 1, 0);
                AddArrowToList(grdmain);
                // CollectionView templates return the view itself, while ListView templates need
                // it wrapped in a ViewCell.
                if (collectionvItems != null)
                {
                    return grdmain;
                }
                else
                {
                    return new ViewCell { View = grdmain };
                }
            });
            
        }

        /// <summary>
        /// Works at one of two levels. If data.ListItems is not already a
        /// List&lt;routesListListItem&gt;, the category list is fetched from the server; otherwise
        /// the routes in data.ListItems are shown. The filter preparation runs on the calling
        /// thread, and all combo creation and Items changes happen in the
        /// Device.BeginInvokeOnMainThread blocks.
        /// </summary>
        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            if (data.ListItems == null || (data.ListItems != null && data.ListItems.GetType() != typeof(List<routesListListItem>)))
            {
                // Blocks on .Result until the request completes. typ sends TypoId when it is
                // positive and TypId otherwise: with TypoId 0 and TypId 4, typ is "4".
                List<jsonRoutesKatListItem> routelist = connection.getDataList<jsonRoutesKatListItem>(Convert.ToString(data.Funktion), new KeyValuePair<string, string>("kachelgid", data.KachelGuid.ToString()),
                                                                                                            new KeyValuePair<string, string>("kachelid", data.KachelId.ToString()),
                                                                                                            new KeyValuePair<string, string>("typ", data.TypoId > 0 ? data.TypoId.ToString() : data.TypId.ToString())).Result;
                // Cleared so the category level carries no route items. If routelist is null,
                // nothing else happens and Items is left untouched.
                data.ListItems = null;
                if (routelist != null)
                {
                    // A single category that has routes, requested as routeslist, skips the
                    // category level. Its title, color and routes are written into data and this
                    // method runs again. That second run takes the route branch when kat.routes is
                    // a List<routesListListItem>.
                    if (routelist.Count == 1 && routelist[0].routes!=null && routelist[0].routes.Any() && data.Funktion == Gem2GoHttpConnection.Gem2GoFunktion.routeslist)
                    {
                        var katroute = routelist.FirstOrDefault();
                        routesKatListItem kat = new routesKatListItem();
                        kat.loadFromJson(connection.Gnr, true, katroute);
                        data.Capiton = kat.Title;
                        data.Funktion = Gem2GoHttpConnection.Gem2GoFunktion.routeslist;
                        data.ListItems = kat.routes;
                        data.RoutesColor = kat.Farbe;
                        loadListData(connection, data);
                        return;
                    }
                    else
                    {
                        addActionBarItem(ActionType.ListAndMap, null, null);
                        // All routes of all categories, flattened into one sequence. They only
                        // feed the filter choices; Items still receives categories.
                        var routeList = from w in routelist where w.routes != null from s in w.routes select s;                       
                        (List<ListBoxHelper.ListBoxEntry> gmdFilter, List<ListBoxHelper.ListBoxEntry> themenFilter, int lastUsedGnr) filterAssemblies = default;
                        if (routeList != null && routeList.Count() > 0)
                        {
                            var themenList = from w in routeList where w.themen != null from s in w.themen select s;                        
                            // Theme choices are the distinct (katid, bez) pairs sorted by bez,
                            // behind an "all" entry with value 0 that matches the no-filter value
                            // of selFilterValThema. Example: themes (2,Bike), (1,Hike), (2,Bike)
                            // give All/0, Bike/2, Hike/1.
                            if (data.ShowAdditionalFilter && themenList != null && themenList.Count() > 0)
                            {
                                var themenGroups = themenList.GroupBy(x => new { x.katid, x.bez }).OrderBy(o => o.Key.bez);
                                if (themenGroups != null && themenGroups.Count() > 0)
                                {
                                    filterAssemblies.themenFilter = new List<ListBoxHelper.ListBoxEntry>();
                                    filterAssemblies.themenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
                                    foreach (var f in themenGroups)
                                    {
                                        filterAssemblies.themenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = Convert.ToInt32(f.Key.katid), Text = f.Key.bez });
                                    }
                                }
                            }
                            // A municipality filter is built only when the routes span more than
                            // one gnr. Its entries come from FavoritenView.gemeinden, sorted by
                            // name, so a gnr not listed there gets no entry.
                            var filterList = routeList.GroupBy(x => new { x.gnr });
                            if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                            {
                                var gmdList = FavoritenView.gemeinden.Where(w => (filterList != null && filterList.Any(a => a.Key.gnr.Equals(w.Gnr)))).OrderBy(o => o.Name).ToList();
                                if (gmdList != null && gmdList.Any())
                                {
                                    // The preselection is Last_Gde, falling back to Homegem_Gnr
                                    // and then to -1; -1 fails the > 0 check at preselection time.
                                    filterAssemblies.lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.RouteGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.Heimatgemeinde, -1));
                                    filterAssemblies.gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                                    foreach (gemeindeListItem gemeinde in gmdList)
                                    {
                                        if (filterList.Any(a => a.Key.gnr.Equals(gemeinde.Gnr)))
                                        {
                                            filterAssemblies.gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                        }
                                    }
                                }
                            }
                        }
                        // This closure captures routelist and filterAssemblies, so later filter
                        // changes rebuild from the data already fetched, without a new request.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            List<View> filterCombos = new List<View>();
                            if (filterAssemblies.gmdFilter != null)
                            {
                                comboRoutesFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                                comboRoutesFilter.ComboBoxSource = filterAssemblies.gmdFilter;
                                filterCombos.Add(comboRoutesFilter);
                            }
                            if (filterAssemblies.themenFilter != null)
                            {
                                comboThemaFilter = new FilterCombo(AppResourceTexts.lblThema, false, false, null, null, true, false);
                                comboThemaFilter.ComboBoxSource = filterAssemblies.themenFilter;
                                filterCombos.Add(comboThemaFilter);
                            }
                            // The filter action bar item is added only when at least one combo
                            // exists.
                            if (filterCombos.Any())
                            {
                                addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterCombos);
                                addActionsGrid(false);   //keine Aktionen, wenn Filter vorhanden
                                if (comboRoutesFilter != null)
                                {
                                    // Stores the selection, then saves the first selected value (0
                                    // with no selection) as Last_Gde. Items is rebuilt with every
                                    // category where any route matches the chosen municipalities
                                    // and any route matches the current theme. Each kept category
                                    // is built anew from its JSON.
                                    comboRoutesFilter.SelectionChanged += delegate (object s, SelectionChangedEventArgs e)
                                    {
                                        selFilterVal = comboRoutesFilter.SelectedItems;
                                        SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.RouteGmdFilter, selFilterVal != null ? selFilterVal.FirstOrDefault() : 0);

                                        Items.Clear();
                                        foreach (jsonRoutesKatListItem itm in routelist.Where(w => w.routes != null && w.routes.Any(a => (selFilterVal == null || selFilterVal.Any(x => x == a.gnr))) && w.routes.Any(a => selFilterValThema == 0 || (a.themen != null && a.themen.Any(b => Convert.ToInt32(b.katid) == selFilterValThema)))))
                                        {
                                            routesKatListItem lst = new routesKatListItem();
                                            lst.loadFromJson(connection.Gnr, true, itm);
                                            Items.Add(lst);
                                        }
                                    };
                                    // The stored municipality is preselected only if it is among
                                    // the offered entries, by its index in ComboBoxSource.
                                    // Otherwise OnSelectionChange is called with null arguments
                                    // instead.
                                    ListBoxHelper.ListBoxEntry selGnr = null;
                                    if (filterAssemblies.lastUsedGnr > 0 && filterAssemblies.gmdFilter.Any(a => (int)a.Value == filterAssemblies.lastUsedGnr))
                                    {
                                        selGnr = filterAssemblies.gmdFilter.FirstOrDefault(x => (int)x.Value == filterAssemblies.lastUsedGnr); ;
                                    }
                                    if (selGnr != null)
                                    {
                                        comboRoutesFilter.SelectedIndices = new List<int>() { comboRoutesFilter.ComboBoxSource.IndexOf(selGnr) };
                                    }
                                    else
                                    {
                                        comboRoutesFilter.OnSelectionChange(this, null);
                                    }
                                }
                                if (comboThemaFilter != null)
                                {
                                    // Same rebuild as the municipality handler, but it uses the
                                    // newly picked katid from the local selKatId, while
                                    // selFilterVal still restricts municipalities.
                                    comboThemaFilter.SelectionChanged += delegate (object s, SelectionChangedEventArgs e)
                                    {
                                        int selKatId = (int)comboThemaFilter.SelectedItem.Value;
                                        selFilterValThema = selKatId;

                                        Items.Clear();
                                        foreach (jsonRoutesKatListItem itm in routelist.Where(w => w.routes != null && w.routes.Any(a => (selFilterVal == null || selFilterVal.Any(x => x == a.gnr))) && w.routes.Any(a => selKatId == 0 || (a.themen != null && a.themen.Any(b => Convert.ToInt32(b.katid) == selKatId)))))
                                        {
                                            routesKatListItem lst = new routesKatListItem();
                                            lst.loadFromJson(connection.Gnr, true, itm);
                                            Items.Add(lst);
                                        }
                                    };
                                    // Index 0 is the "all" entry, so the theme combo starts
                                    // unfiltered.
                                    comboThemaFilter.SelectedIndex = 0;
                                }
                            }
                            else
                            {
                                // Without combos, every fetched category is listed unfiltered.
                                foreach (jsonRoutesKatListItem itm in routelist)
                                {
                                    routesKatListItem lst = new routesKatListItem();
                                    lst.loadFromJson(connection.Gnr, true, itm);
                                    Items.Add(lst);
                                }
                            }                         
                        });
                        // The category level sets up no map button, and getOnMapClickData gives no
                        // pins for category items.
                        return;
                    }
                }
            }
            else
            {
                // Route level. The type test above guarantees that this cast matches.
                List<routesListListItem> routesList = (List<routesListListItem>)data.ListItems;

                (List<ListBoxHelper.ListBoxEntry> gmdFilter, List<ListBoxHelper.ListBoxEntry> themenFilter, int lastUsedGnr) filterAssemblies = default;
                // Same Last_Gde, Homegem_Gnr, -1 lookup as at the category level. It is read again
                // below once a municipality list exists.
                filterAssemblies.lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.RouteGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.Heimatgemeinde, -1));
                if (routesList != null && routesList.Count() > 0)
                {
                    addActionBarItem(ActionType.ListAndMap, null, null);
                    // Themes come from the loaded routes themselves, so the choices cover only
                    // themes present in this list.
                    var themenList = from w in routesList where w.Themen != null from s in w.Themen select s;                   
                    if (data.ShowAdditionalFilter && themenList != null && themenList.Count() > 0)
                    {
                        var themenGroups = themenList.GroupBy(x => new { x.katid, x.bez }).OrderBy(o => o.Key.bez);
                        if (themenGroups != null && themenGroups.Count() > 0)
                        {
                            filterAssemblies.themenFilter = new List<ListBoxHelper.ListBoxEntry>();
                            filterAssemblies.themenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = 0, Text = AppResourceTexts.lblAlle });
                            foreach (var f in themenGroups)
                            {
                                filterAssemblies.themenFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = Convert.ToInt32(f.Key.katid), Text = f.Key.bez });
                            }
                        }
                    }
                    // Groups by onrGnrAsInt, the same key that getOnMapClickData and the handlers
                    // below compare against selFilterVal.
                    var filterList = routesList.GroupBy(x => new { x.onrGnrAsInt });
                    if (FavoritenView.gemeinden != null && filterList != null && filterList.Count() > 1)
                    {
                        var gmdList = FavoritenView.gemeinden.Where(w => (filterList != null && filterList.Any(a => a.Key.onrGnrAsInt.Equals(w.Gnr)))).OrderBy(o => o.Name).ToList();
                        if (gmdList != null && gmdList.Any())
                        {
                            filterAssemblies.lastUsedGnr = SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.RouteGmdFilter, SqlDatabase.getSetting<int>(connection.Gnr, userSetting.SettingType.Heimatgemeinde, -1));
                            filterAssemblies.gmdFilter = new List<ListBoxHelper.ListBoxEntry>();
                            foreach (gemeindeListItem gemeinde in gmdList)
                            {
                                if (filterList.Any(a => a.Key.onrGnrAsInt.Equals(gemeinde.Gnr)))
                                {
                                    filterAssemblies.gmdFilter.Add(new ListBoxHelper.ListBoxEntry() { Value = gemeinde.Gnr, Text = gemeinde.Name });
                                }
                            }
                        }
                    }                 
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    List<View> filterCombos = new List<View>();
                    // Unlike the category level, the municipality combo here needs more than two
                    // entries. Routes in exactly two municipalities give a two-entry gmdFilter and
                    // no municipality combo, although the theme combo can still appear.
                    if (filterAssemblies.gmdFilter != null && filterAssemblies.gmdFilter.Count>2)
                    {
                        comboRoutesFilter = new FilterCombo(AppResourceTexts.lblGemeinde, false, true, AppResourceTexts.lblKeineAuswahl, null, true, false);
                        comboRoutesFilter.ComboBoxSource = filterAssemblies.gmdFilter;
                        filterCombos.Add(comboRoutesFilter);
                    }
                    if (filterAssemblies.themenFilter != null)
                    {
                        comboThemaFilter = new FilterCombo(AppResourceTexts.lblThema, false, false, null, null, true, false);
                        comboThemaFilter.ComboBoxSource = filterAssemblies.themenFilter;
                        filterCombos.Add(comboThemaFilter);
                    }
                    if (filterCombos.Any())
                    {
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterCombos);
                        addActionsGrid(false); //keine Aktionen, wenn Filter vorhanden                       
                        if (comboRoutesFilter != null)
                        {
                            // Saves the first selected value (or 0) as Last_Gde, then re-adds the
                            // existing route objects that pass both filters. SetGemeindename
                            // receives the municipality entries for each kept route before it is
                            // added.
                            comboRoutesFilter.SelectionChanged += delegate (object s, SelectionChangedEventArgs e)
                            {
                                selFilterVal = comboRoutesFilter.SelectedItems;
                                SqlDatabase.setSetting<int>(connection.Gnr, userSetting.SettingType.RouteGmdFilter, selFilterVal != null ? selFilterVal.FirstOrDefault() : 0);
                                Items.Clear();
                                foreach (routesListListItem w in routesList.Where(w => (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) && (selFilterValThema == 0 || (w.Themen != null && w.Themen.Any(b => Convert.ToInt32(b.katid) == selFilterValThema)))))
                                {
                                    SetGemeindename(filterAssemblies.gmdFilter, w);
                                    Items.Add(w);
                                }
                            };
                            // Preselection works as at the category level: use the stored
                            // municipality's index when it is offered, otherwise call
                            // OnSelectionChange with null arguments.
                            ListBoxHelper.ListBoxEntry selGnr = null;
                            if (filterAssemblies.lastUsedGnr > 0 && filterAssemblies.gmdFilter.Any(a => (int)a.Value == filterAssemblies.lastUsedGnr))
                            {
                                selGnr = filterAssemblies.gmdFilter.FirstOrDefault(x => (int)x.Value == filterAssemblies.lastUsedGnr); ;
                            }
                            if (selGnr != null)
                            {
                                comboRoutesFilter.SelectedIndices = new List<int>() { comboRoutesFilter.ComboBoxSource.IndexOf(selGnr) };
                            }
                            else
                            {
                                comboRoutesFilter.OnSelectionChange(this, null);
                            }
                        }
                        if (comboThemaFilter != null)
                        {
                            // Rebuilds the routes with the newly picked katid and the current
                            // selFilterVal. Unlike the municipality handler, it does not call
                            // SetGemeindename.
                            comboThemaFilter.SelectionChanged += delegate (object s, SelectionChangedEventArgs e)
                            {
                                int selKatId = (int)comboThemaFilter.SelectedItem.Value;
                                selFilterValThema = selKatId;
                                Items.Clear();
                                foreach (routesListListItem w in routesList.Where(w => (selFilterVal == null || selFilterVal.Any(a => a == w.onrGnrAsInt)) && (selKatId == 0 || (w.Themen != null && w.Themen.Any(b => Convert.ToInt32(b.katid) == selKatId)))))
                                {
                                    Items.Add(w);
                                }
                            };
                            // Starts at the "all" entry, so routes are not restricted by theme at
                            // first.
                            comboThemaFilter.SelectedIndex = 0;
                        }
                    }
                    else
                    {
                        //kein Filter nur Liste
                        addActionsGrid(false);
                        // Without combos, all routes are added. gmdFilter is passed whether or not
                        // it was built, so it can be null here.
                        foreach (routesListListItem w in routesList)
                        {
                            SetGemeindename(filterAssemblies.gmdFilter, w);
                            Items.Add(w);
                        }
                    }        
                    // Only the route level turns on the map button and shows the map, which fits
                    // getOnMapClickData producing pins for route items only. This also runs when
                    // routesList is empty.
                    OnBarButtons(MainPage.BarButtons.ButtonMap, true);
                    OnShowMap(true);
                });
                return;
            }
        }
    }
}
