/*
 * Builds a map screen that shows pins and an optional route, with floating buttons for map type,
 * legend, own position and routing, plus optional search and legend overlays. Callers hand pins to
 * LoadDetailData, which spreads pins that share a position, pushes pins and route to the map on
 * the main thread and computes a centre and radius. In search mode with askUmkreis it then asks
 * whether to search around the user; otherwise it zooms after a half-second timer. Nearby search
 * and text search fetch "suchekarte" entries on worker tasks, turn them into pins and feed them
 * back through LoadDetailData. A GPS task, started on demand, refreshes the my-location pin every
 * five seconds until RunTask is cleared, and overlays are shown by flipping IsVisible and moving
 * layers with TranslationX in EnableDisableAccessibility.
 */
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using static zentero.data.Logger;
using Plugin.NFC;
using Sharpnado.Shades;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;

namespace Gem2Go.views
{
    /// <summary>
    /// Uses the ViewContainer members OnBarButtons, OnSwitchContent, OnContentLoaded and
    /// CreatePopupPanel. Its content is one TorreviaAbsolutelayout whose children are added in this
    /// order: map with GPS bar, map type column, action row, route button, legend overlay, search
    /// overlay and the optional intro popup.
    /// </summary>
    public class mapView : ViewContainer
    {
        /// <summary>
        /// Menu tiles from the caller; buildSearchOverlay turns up to 25 of them whose
        /// KachelFunktion passes useKachelAsPinFilter into search filters.
        /// </summary>
        private List<menuItem> menu;
        /// <summary>
        /// Shared busy indicator; GetMyPosition and askGpsMessageDlgResult switch it on before
        /// their worker task and off in that task's finally block.
        /// </summary>
        private busyIndicatorView busyLoader;
        /// <summary>
        /// True when the map acts as a map search: it adds the Search bar button, the separate
        /// position button, the search overlay and, in LoadDetailData with askUmkreis, the
        /// nearby-search question.
        /// </summary>
        private bool useForSearch;

        /// <summary>
        /// Debounce counter counted down in ticks of the 100 ms timer started by toggleSearch. A
        /// text change of three or more characters sets it to 8 and a filter switch sets it to 1. A
        /// running search sets it to int.MaxValue. The search fires on the tick that brings it to
        /// 0, so typing triggers a search about 0.8 s after the last keystroke.
        /// </summary>
        private int textChangedTimeout;
        /// <summary>
        /// Last search task started by the toggleSearch timer; it is assigned and started only
        /// there.
        /// </summary>
        private Task taskSearch;
        /// <summary>
        /// Pins and route currently shown. Each LoadDetailData call replaces it. GetMyPosition, the
        /// GPS task and GetKioskDestination add pins to it in place.
        /// </summary>
        private mapViewData data;
        /// <summary>
        /// Filter entries behind the search overlay switches, each linked to its switch by
        /// FilterValue; built once in buildSearchOverlay and read by the search timer to form the
        /// kachelids parameter.
        /// </summary>
        private List<SucheFilterSetting> lFilters;

        // holds the action images with the map typ icons
        private TorreviaStacklayout slMapTypes;
        /// <summary>
        /// Map-type toggle; tapping it shows or hides the street, satellite, base map and legend
        /// buttons stacked below it.
        /// </summary>
        private ActionImage actionKartenTyp;
        private ActionImage actionStreetTyp;
        private ActionImage actionSatteliteTyp;
        private ActionImage actionBaseMapTyp;
        private ActionImage actionLegend;
        private ActionImage actionImage; // used for button - either Augmented Reality (wikitude) or my position

        private StackLayout slActionImage; // may hold the action image or other GPS action image
        /// <summary>
        /// Set by LoadDetailData when any pin has a PinIconDesc; the legend button can only become
        /// visible while it is true.
        /// </summary>
        private bool showLegend;

        // holds the action image triggering the showing of a qr code with the route or the opening of the route in the map app
        private ActionImage routeQrImage;
        /// <summary>
        /// geo URI of the first pin, built in LoadDetailData with dots as decimal separators. It is
        /// shown as a QR code on Android kiosks, where an empty value removes the QR panel instead.
        /// </summary>
        private string coordiLink;
        /// <summary>
        /// First pin position stored by LoadDetailData; the route button opens it in the device map
        /// app outside Android kiosks.
        /// </summary>
        private Location mapMarkLocation;
        /// <summary>
        /// Response of the last routing request; written inside the task in LoadDetailData and read
        /// there after Wait returns.
        /// </summary>
        private jsonOpenStreetMapRoute routeList;
        
        private MapViewRender map;
        private ActivityIndicator loading;
        private EntryRender entrySearch;
        /// <summary>
        /// Set by any filter switch change so that a countdown reaching zero searches even when the
        /// text has fewer than three characters.
        /// </summary>
        private bool searchBecauseFilterChange;
        /// <summary>
        /// Constructor flags for the Schnitzeljagd map. LoadDetailData uses the start flag to show
        /// a start message and the map flag to begin GPS following when a fix is available.
        /// </summary>
        private bool SchnitzeljagdStart;
        private bool Schnitzeljagd;
        /// <summary>
        /// Loop condition of the GPS task T. LoadDetailData and the GPS bar tap set it.
        /// OnBackButtonPressed, a failed T.Start or a disposed map clear it.
        /// </summary>
        private bool RunTask;
        /// <summary>
        /// Position button added only to app-mode search maps; its icon switches between location
        /// and home according to the stored UseGPSKartensuche result.
        /// </summary>
        private ActionImage actionPosition;
        /// <summary>
        /// Pin tap handler kept from LoadDetailData; askGpsMessageDlgResult hands it on to the
        /// nearby-search results.
        /// </summary>
        private MapViewRender.PinClickCallback pinClick;
        /// <summary>
        /// GPS follow task built but not started by buildGpsOverlay. It stays null in kiosk mode,
        /// which is why LoadDetailData checks it before starting.
        /// </summary>
        private Task T;

        /// <summary>
        /// Shared across instances: LoadDetailData stores the first pin here, and the next
        /// constructed mapView centres its initial 250 m span on it.
        /// </summary>
        public static mapViewDataPin startPosition { get; set; }


        /// <summary>
        /// Search overlay, created only when useForSearch is true; toggleSearch builds its content
        /// the first time it opens.
        /// </summary>
        private TorreviaAbsolutelayout alSearchOverlay;
        private BoxView bvDark;
        private TorreviaStacklayout slMapGps;
        private AbsoluteLayout alGPS;
        /// <summary>
        /// True when the action button opens the WikitudeView target rather than locating the user.
        /// It decides whether the intro popup appears and whether the action button may be hidden.
        /// </summary>
        private bool hasWikiAction;
        /// <summary>
        /// Legend overlay, filled on first open. LoadDetailData and OnBackButtonPressed empty it,
        /// so it is rebuilt from the current pins next time.
        /// </summary>
        private TorreviaAbsolutelayout alLegendOverlay;
        /// <summary>
        /// Used for the search list and the routing requests; its Gnr is passed to
        /// sucheItem.loadFromJson.
        /// </summary>
        private Gem2GoHttpConnection connection;

        /// <summary>
        /// Builds every layer in a fixed order; map type, base map and the initial span must be
        /// settled before Content is assigned at the end. hasBaseMap goes to the map renderer and
        /// decides whether a stored "Basemap" choice can be applied. isDetailPage adds the routing
        /// button, and isSchnitzeljagdStart only matters together with isSchnitzeljagdMap.
        /// </summary>
        public mapView(Gem2GoHttpConnection connection,
            busyIndicatorView busyLoader,
            List<menuItem> menu,
            bool useForSearch,
            bool hasWikitude,
            bool hasBaseMap,
            bool isSchnitzeljagdMap = false,
            bool isSchnitzeljagdStart = false,
            bool isDetailPage = false)
        {
            slMapGps = new TorreviaStacklayout();
            alGPS = new AbsoluteLayout();
            hasWikitude = hasWikitude && App.ApplicationRunAs != App.AppRunAs.Kommunalmesse; // not available on kommunalmesse
            actionImage = null;
            slActionImage = null;
            this.menu = menu;
            this.busyLoader = busyLoader;
            this.connection = connection;
            this.useForSearch = useForSearch;
            SchnitzeljagdStart = isSchnitzeljagdStart;
            Schnitzeljagd = isSchnitzeljagdMap;
            // Back is shown in every case; Search is added only for search maps, and toggleSearch
            // later swaps it for Ok while the search overlay is open.
            OnBarButtons(MainPage.BarButtons.Back | (useForSearch ? MainPage.BarButtons.Search : 0), false);

            // Picks HuaweiMapViewRender when IsHuaweiMobileServicesAvailable is true and
            // TorreviaMapViewRender otherwise. Both get the same arguments: 16.9 with a start
            // position or 16 without one in offline mode, 19 online, and a 250 m span around
            // startPosition when one is stored.
            if (Gem2GoHttpConnection.IsHuaweiMobileServicesAvailable)
            {
                map = startPosition != null ? new HuaweiMapViewRender(hasBaseMap, HttpRequest.EnableOfflineMode ? 16.9f : 19, MapSpan.FromCenterAndRadius(new Position(startPosition.Latitude, startPosition.Longitude), new Distance(250))) :
                                              new HuaweiMapViewRender(hasBaseMap, HttpRequest.EnableOfflineMode ? 16f : 19);
            }
            else
            {
                map = startPosition != null ? new TorreviaMapViewRender(hasBaseMap, HttpRequest.EnableOfflineMode ? 16.9f : 19, MapSpan.FromCenterAndRadius(new Position(startPosition.Latitude, startPosition.Longitude), new Distance(250))) :
                                              new TorreviaMapViewRender(hasBaseMap, HttpRequest.EnableOfflineMode ? 16f : 19);
            }

            map.VerticalOptions = LayoutOptions.FillAndExpand;
            map.HorizontalOptions = LayoutOptions.FillAndExpand;
            // slMapGps fills the whole content; the GPS bar is added to it first, then the map, so
            // the bar sits above the map.
            AbsoluteLayout.SetLayoutBounds(slMapGps, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(slMapGps, AbsoluteLayoutFlags.SizeProportional);

            TorreviaAbsolutelayout alContent = new TorreviaAbsolutelayout();

            slMapGps.Children.Add(alGPS);
            AbsoluteLayout.SetLayoutBounds(map, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(map, AbsoluteLayoutFlags.SizeProportional);
            slMapGps.Children.Add(map);
            alContent.Children.Add(slMapGps);
            
            // create action icon for augmented reality or my position
            hasWikiAction = false;
            // One recognizer serves whichever action button is chosen below; it is attached only
            // if actionImage ends up non-null.
            TapGestureRecognizer actionTap = new TapGestureRecognizer();
            // The eye button appears outside kiosks (KioskGnr <= 0) for the TalroNo and IxraLio
            // run modes, or when hasWikitude holds on Android or iOS.
            if (App.KioskGnr <= 0 && ((App.ApplicationRunAs == App.AppRunAs.TalroNo || App.ApplicationRunAs == App.AppRunAs.IxraLio)
                                      || (hasWikitude && (Device.RuntimePlatform == "Android" || Device.RuntimePlatform == "iOS"))   // camera
                                    )
            )
            {
                hasWikiAction = true;
                actionImage = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAEye, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
                actionImage.AltText = AppResourceTexts.sprshowwikitude;
                actionTap.Tapped += (s, e) =>
                {
                    // The target view receives the current data, so it opens only when at least
                    // one pin is loaded; otherwise an lblNoEntries error is shown.
                    if (data != null && data.Pins != null && data.Pins.Any())
                    {
                        if (Device.RuntimePlatform == "iOS")
                        {
                            // On iOS the camera permission check is awaited on a worker task, and
                            // every UI step goes back to the main thread.
                            Task.Factory.StartNew(async () =>
                            {
                                PermissionStatus statusCamera = await Permissions.CheckStatusAsync<Permissions.Camera>();

                                if (statusCamera == PermissionStatus.Granted)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.WikitudeView, MapData = data });
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // A status other than Unknown is taken as already
                                        // answered, so only a message is shown. Unknown leads to a
                                        // system request, and the view opens only if that returns
                                        // Granted.
                                        if (statusCamera != PermissionStatus.Unknown)
                                        {
                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, $"{AppResourceTexts.permissionKamera} {AppResourceTexts.permissionInfo}",
                                                App.MessageBoxButtons.Ok);
                                        }
                                        else if (await Permissions.RequestAsync<Permissions.Camera>() == PermissionStatus.Granted)
                                        {
                                            OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.WikitudeView, MapData = data });
                                        }
                                        else
                                        {
                                            App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, $"{AppResourceTexts.permissionKamera} {AppResourceTexts.permissionInfo}",
                                                App.MessageBoxButtons.Ok);
                                        }
                                    });
                                }
                            });
                        }
                        else
                        {
                            // On other platforms CheckPermission covers camera and location. A
                            // true result opens the view at once, and the callback opens it when
                            // the user allows later.
                            if (App.CheckPermission(new[] {
                                            App.AppPermission.Camera,
                                            App.AppPermission.Location
                            },
                            true,
                            (allowed) =>
                            {
                                if (allowed)
                                {
                                    OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.WikitudeView, MapData = data });
                                }
                            }))
                            {
                                OnSwitchContent(this, new LoadContentEventArgs { Target = LoadContentEventArgs.SwitchTarget.WikitudeView, MapData = data });
                            }
                        }
                    }
                    else
                    {
                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.lblNoEntries,
                            App.MessageBoxButtons.Ok);
                    }
                };
            }
            else if (App.KioskGnr == 0)  // nur in der APP
            {
                actionImage = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FALocation, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
                actionImage.AltText = AppResourceTexts.sprshowmyposition;
                actionTap.Tapped += (s, e) =>
                {
                    GetMyPosition();
                };
            }
            // The row is created here but filled only after the position block below, which may
            // replace it with a new row.
            if (actionImage != null)
            {
                slActionImage = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };
                actionImage.GestureRecognizers.Add(actionTap);
            }

            // App-mode search maps get a separate position button that replays the stored
            // UseGPSKartensuche result instead of asking again.
            if (useForSearch && App.KioskGnr == 0)
            {
                actionPosition = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FALocation, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
                actionPosition.AltText = AppResourceTexts.sprshowmyposition;
                TapGestureRecognizer actionPositionTap = new TapGestureRecognizer();
                actionPositionTap.Tapped += (s, e) =>
                {
                    App.MessageBoxButtons lastButton = App.MessageBoxButtons.Ok;
                    // Only a stored Ok maps to Ok. None or Cancel map to Cancel, so a user who
                    // never answered gets the search around the stored centre without GPS and
                    // without the GPS bar.
                    lastButton = (App.MessageBoxButtons)Enum.Parse(typeof(App.MessageBoxButtons), SqlDatabase.getSetting(0, userSetting.SettingType.UseGPSKartensuche, App.MessageBoxButtons.None.ToString())) == App.MessageBoxButtons.Ok ? App.MessageBoxButtons.Ok : App.MessageBoxButtons.Cancel;
                    askGpsMessageDlgResult(null, new App.MessageBoxResult
                    {
                        ButtonClicked = lastButton
                    });
                };
                actionPosition.GestureRecognizers.Add(actionPositionTap);
                // The my-position action button would duplicate this one, so it is hidden; an eye
                // button stays visible.
                if (actionImage != null && !hasWikiAction)
                {
                    actionImage.IsVisible = false;
                }
                // Replaces the row created above; actionImage is added to this new row further
                // down.
                slActionImage = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                };
                slActionImage.Children.Add(actionPosition);
            }

            // build floating map type action buttons
            actionKartenTyp = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAMapAlt, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
            actionKartenTyp.AltText = AppResourceTexts.sprshowmaptypes;
            slMapTypes = new TorreviaStacklayout
            {
                Spacing = 6 * LayoutSettings.reduzeFaktor,
                Orientation = StackOrientation.Vertical,
            };
            // The map type column sits 5% from the left and at 7% of the container height. Only
            // its toggle button starts visible.
            AbsoluteLayout.SetLayoutBounds(slMapTypes, new Rectangle(0.05, LayoutSettings.appContainerHeight * 0.07, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(slMapTypes, AbsoluteLayoutFlags.XProportional);
            slMapTypes.Children.Add(actionKartenTyp);

            actionStreetTyp = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAMapMarkerAlt, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
            actionStreetTyp.AltText = AppResourceTexts.sprmapstandard;
            actionStreetTyp.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionStreetTyp.IsVisible = false;
            TapGestureRecognizer tgrStreetTyp = new TapGestureRecognizer();
            tgrStreetTyp.Tapped += (s, e) =>
            {
                // Acts only when the type or the base-map state would change; the choice is stored
                // as LastMapView so that the next constructor restores it.
                if (map.MapType != MapType.Street || map.ShowBaseMap)
                {
                    SqlDatabase.setSetting(0, userSetting.SettingType.LastMapView, MapType.Street.ToString());
                    map.MapType = MapType.Street;
                    map.ShowBaseMap = false;
                }
            };
            actionStreetTyp.GestureRecognizers.Add(tgrStreetTyp);
            slMapTypes.Children.Add(actionStreetTyp);

            actionSatteliteTyp = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAAfrika, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
            actionSatteliteTyp.AltText = AppResourceTexts.sprmapsatellit;
            actionSatteliteTyp.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionSatteliteTyp.IsVisible = false;
            TapGestureRecognizer tgrSatelliteTyp = new TapGestureRecognizer();
            tgrSatelliteTyp.Tapped += (s, e) =>
            {
                if (map.MapType != MapType.Satellite || map.ShowBaseMap)
                {
                    SqlDatabase.setSetting(0, userSetting.SettingType.LastMapView, MapType.Satellite.ToString());
                    map.MapType = MapType.Satellite;
                    map.ShowBaseMap = false;
                }
            };
            actionSatteliteTyp.GestureRecognizers.Add(tgrSatelliteTyp);
            // The satellite button is created in both cases but added to the column only when
            // IsHuaweiMobileServicesAvailable is false.
            if (!Gem2GoHttpConnection.IsHuaweiMobileServicesAvailable)
            {
                slMapTypes.Children.Add(actionSatteliteTyp);
            }

            actionBaseMapTyp = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FARoad, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
            actionBaseMapTyp.AltText = AppResourceTexts.sprmapbase;
            actionBaseMapTyp.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionBaseMapTyp.IsVisible = false;
            TapGestureRecognizer tgrBaseMapTyp = new TapGestureRecognizer();
            tgrBaseMapTyp.Tapped += (s, e) =>
            {
                // Stores the literal "Basemap", which the constructor checks before parsing
                // LastMapView as a MapType name.
                if (!map.ShowBaseMap)
                {
                    SqlDatabase.setSetting(0, userSetting.SettingType.LastMapView, "Basemap");
                    map.ShowBaseMap = true;
                }
            };
            actionBaseMapTyp.GestureRecognizers.Add(tgrBaseMapTyp);
            slMapTypes.Children.Add(actionBaseMapTyp);

            actionLegend = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAQuestion, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);
            actionLegend.AltText = AppResourceTexts.lblShowLegend;
            TapGestureRecognizer tgrLegend = new TapGestureRecognizer();
            tgrLegend.Tapped += (s, e) =>
            {
                // show/hide legend
                Device.BeginInvokeOnMainThread(() =>
                {
                    alLegendOverlay.IsVisible = !alLegendOverlay.IsVisible;
                    if (alLegendOverlay.IsVisible)
                    {
                        // With reset false, only the layers are repositioned: the legend moves
                        // into view and the map, buttons and search overlay move out.
                        EnableDisableAccessibility(false);
                        // Built only when empty; LoadDetailData clears the children after new pins
                        // arrive, so the next open gives a new legend.
                        if (alLegendOverlay.Children.Count == 0)
                        {
                            buildLegendOverlay();
                        }
                    }
                });
            };
            actionLegend.GestureRecognizers.Add(tgrLegend);
            actionLegend.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionLegend.IsVisible = false;
            slMapTypes.Children.Add(actionLegend);

            TapGestureRecognizer tgrKarte = new TapGestureRecognizer();
            tgrKarte.Tapped += (s, e) =>
            {
                actionStreetTyp.IsVisible = !actionStreetTyp.IsVisible;
                actionSatteliteTyp.IsVisible = !actionSatteliteTyp.IsVisible;
                // The base-map button toggles only when the renderer reports HasBaseMap, so it
                // stays hidden otherwise.
                if (map.HasBaseMap)
                {
                    actionBaseMapTyp.IsVisible = !actionBaseMapTyp.IsVisible;
                }

                // The legend button flips with the others, but it can become visible only while
                // showLegend is set.
                actionLegend.IsVisible = showLegend && !actionLegend.IsVisible;
                // The accessibility text of the toggle follows the street button, naming the close
                // action while the column is open.
                actionKartenTyp.AltText = actionStreetTyp.IsVisible ? AppResourceTexts.sprclosemaptypes : AppResourceTexts.sprshowmaptypes;
            };
            actionKartenTyp.GestureRecognizers.Add(tgrKarte);

            // Restores the saved map view. Offline mode and the EasyClick kiosk force the base map
            // when the renderer has one and Street otherwise.
            string lastView = SqlDatabase.getSetting(0, userSetting.SettingType.LastMapView, MapType.Street.ToString());
            if (lastView == "Basemap" || HttpRequest.EnableOfflineMode || (App.KioskGnr > 0 && App.ApplicationRunAs == App.AppRunAs.EasyClick))
            {
                if (hasBaseMap)
                {
                    map.ShowBaseMap = true;
                }
                else
                {
                    map.MapType = MapType.Street;
                }
            }
            else
            {
                // Any other stored value must be a MapType name as written by the street and
                // satellite buttons; Street is the default when nothing is stored.
                map.MapType = (MapType)Enum.Parse(typeof(MapType), lastView);
            }
            // In offline mode the map type column is hidden entirely, leaving the base map or
            // Street chosen above.
            slMapTypes.IsVisible = !HttpRequest.EnableOfflineMode;
            alContent.Children.Add(slMapTypes);

            if (slActionImage != null)
            {
                AbsoluteLayout.SetLayoutBounds(slActionImage, new Rectangle(0.05, LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.HotButton),
                                                            AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(slActionImage, AbsoluteLayoutFlags.PositionProportional);
                // The action row is added after the map type column, so it is drawn above the map
                // layers.
                alContent.Children.Add(slActionImage);
                if (actionImage != null)
                {
                    slActionImage.Children.Add(actionImage);
                }
            }

            // Detail pages get a route button in the top-right corner; it either shows a routing
            // sheet or opens the device map app.
            if (isDetailPage)
            {
                // show button for routing
                Xamarin.Forms.StackLayout routingButtons = new Xamarin.Forms.StackLayout();
                routingButtons.VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;

                StackLayout stlShowQrCode = new StackLayout();
                // The QR code is sized to 10% of the container height, both in its encoder options
                // and in its view size.
                double iSize = LayoutSettings.appContainerHeight * 0.1;
                routeQrImage = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FARoute, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightBigAction);

                AbsoluteLayout.SetLayoutBounds(routeQrImage, new Rectangle(0.95, LayoutSettings.appContainerHeight * 0.07, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                AbsoluteLayout.SetLayoutFlags(routeQrImage, AbsoluteLayoutFlags.XProportional);

                BottomInfoSheetButton buttonCar = new BottomInfoSheetButton(AppResourceTexts.lblRouteAnzeigen, FontAwesome.FACar, "ColorNavBarInaktiv", true);
                buttonCar.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                buttonCar.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                // Both route buttons go through GetKioskDestination. It needs data already loaded,
                // appends the kiosk location pin and requests the route for the chosen target.
                buttonCar.Tapped += (s, e) => { GetKioskDestination(LoadContentEventArgs.SwitchTarget.MapViewRouteCar); };
                BottomInfoSheetButton buttonFoot = new BottomInfoSheetButton(AppResourceTexts.lblRouteAnzeigen, FontAwesome.FAWalking, "ColorNavBarInaktiv", true);
                buttonFoot.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                buttonFoot.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
                buttonFoot.Tapped += (s, e) => { GetKioskDestination(LoadContentEventArgs.SwitchTarget.MapViewRouteFoot); };

                BoxView bvSeparator = new BoxView();
                bvSeparator.WidthRequest = 1;
                bvSeparator.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
                bvSeparator.VerticalOptions = Xamarin.Forms.LayoutOptions.Fill;
                bvSeparator.Color = Xamarin.Forms.Color.White;

                TextLabel lblShowMapPinLocationMobile = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungRegular);
                lblShowMapPinLocationMobile.Text = AppResourceTexts.lblScanQRForRouteMobile;
                // Only one row is defined; the buttons, the separator and the QR panel take
                // columns 0, 1 and 2.
                Grid routingGrid = new Grid { RowDefinitions = { new RowDefinition { Height = GridLength.Star } } };
                var qrCodeRoute = new ZXingBarcodeImageView
                {
                    BarcodeValue = "",
                    BarcodeFormat = ZXing.BarcodeFormat.QR_CODE,
                    BarcodeOptions = new ZXing.QrCode.QrCodeEncodingOptions
                    {
                        Height = (int)iSize,
                        Width = (int)iSize,
                    },
                    WidthRequest = iSize,
                    HeightRequest = iSize,
                    HorizontalOptions = LayoutOptions.Start
                };

                stlShowQrCode.Children.Add(qrCodeRoute);
                stlShowQrCode.Children.Add(lblShowMapPinLocationMobile);

                routingButtons.Children.Add(buttonCar);
                routingButtons.Children.Add(buttonFoot);

                routingGrid.Children.Add(routingButtons, 0, 0);
                routingGrid.Children.Add(bvSeparator, 1, 0);
                routingGrid.Children.Add(stlShowQrCode, 2, 0);

                TapGestureRecognizer routeQrImageTap = new TapGestureRecognizer();
                routeQrImageTap.Tapped += async (s, e) =>
                {
                    // Android kiosks show a routing sheet with car and foot buttons and the QR
                    // code; every other case opens Xamarin.Essentials Map at mapMarkLocation.
                    if (App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
                    {
                        if (!String.IsNullOrEmpty(coordiLink))
                        {
                            qrCodeRoute.BarcodeValue = coordiLink;
                        }
                        else
                        {
                            // Without a geo link, the QR code and its label are removed; the sheet
                            // then offers only the two route buttons.
                            stlShowQrCode.Children.Clear();
                        }

                        // The sheet gets autoHide false, so it stays open until something else
                        // replaces it.
                        ShowNavigationBottomSheet(routingGrid, AppResourceTexts.lblNavigationKiosk, false, FontAwesome.FAMapPin, LoadBottomInfoSheetEventArgs.Status.Grey);
                    }
                    else
                    {
                        // mobil, phone, tablet, ipad
                        try
                        {
                            // mapMarkLocation is null until LoadDetailData has seen a first pin
                            // with nonzero coordinates. Any exception from OpenAsync leads to the
                            // red GPS-not-found sheet.
                            await Xamarin.Essentials.Map.OpenAsync(mapMarkLocation);
                        }
                        catch
                        {
                            OnSwitchContent(null, new LoadBottomInfoSheetEventArgs
                            {
                                Meldung = AppResourceTexts.dlgCautionGPSnotFound,
                                FAMeldungIcon = FontAwesome.FAMapPin,
                                AutoHide = true,
                                EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                            });
                        }
                    }
                };
                routeQrImage.GestureRecognizers.Add(routeQrImageTap);

                alContent.Children.Add(routeQrImage);
            }

            // The legend overlay is created in every case, starts hidden and covers the full
            // content; later methods use it without a null check.
            alLegendOverlay = new TorreviaAbsolutelayout { IsVisible = false };
            AbsoluteLayout.SetLayoutBounds(alLegendOverlay, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(alLegendOverlay, AbsoluteLayoutFlags.SizeProportional);
            alContent.Children.Add(alLegendOverlay);

            if (useForSearch)
            {
                // Added after the legend overlay, so when both are visible the search overlay is
                // drawn on top.
                alSearchOverlay = new TorreviaAbsolutelayout { IsVisible = false };
                AbsoluteLayout.SetLayoutBounds(alSearchOverlay, new Rectangle(0f, 0f, 1f, 1f));
                AbsoluteLayout.SetLayoutFlags(alSearchOverlay, AbsoluteLayoutFlags.SizeProportional);
                alContent.Children.Add(alSearchOverlay);
            }

            // Only app mode gets the live GPS bar and its follow task; kiosks hide the bar, and T
            // stays null.
            if (App.KioskGnr == 0)
            {
                buildGpsOverlay();
            }
            else
            {
                alGPS.IsVisible = false;
            }

            // The intro popup appears once: the WikitudeIntro flag is stored before the panel is
            // added.
            if (hasWikiAction && !SqlDatabase.getSetting(0, userSetting.SettingType.WikitudeIntro, false))
            {
                SqlDatabase.setSetting(0, userSetting.SettingType.WikitudeIntro, true);
                alContent.Children.Add(CreatePopupPanel(AppResourceTexts.dlgTitleNote, AppResourceTexts.lblAugmentedReality, AppResourceTexts.lblAugmentedRealityText, PopUpType.AugmentedReality));
            }

            Content = alContent;
        }

        public override string getPageTitle()
        {
            return AppResourceTexts.lblKarte;
        }
        /// <summary>
        /// Locates the user once on a worker task and merges the result into data as a single
        /// PinMyLocation pin, then reloads the map through LoadDetailData without the nearby-search
        /// question.
        /// </summary>
        private void GetMyPosition()
        {
            busyLoader.setLoading(true);
            try
            {
                new Task(() =>
                {
                    try
                    {
                        App.GpsLocation loc = null;
                        // Without location permission loc stays null and nothing is shown. With
                        // permission but no fix, an error message appears.
                        if (App.CheckPermission(new[] { App.AppPermission.Location },
                            true))
                        {
                            loc = App.GetGpsLocation(false);
                            if (loc == null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // show message about Gps activation needed
                                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgGpsError,
                                        App.MessageBoxButtons.Ok);
                                });
                            }
                        }
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (loc != null)
                            {
                                // An existing my-location pin is moved rather than a second one
                                // added, so repeated taps keep one such pin.
                                mapViewDataPin myLocationPin = data == null ? null : data.Pins.Where(x => x.TypeOfPin == mapViewDataPin.PinType.PinMyLocation).FirstOrDefault();
                                if (myLocationPin != null)
                                {
                                    myLocationPin.Latitude = loc.lat;
                                    myLocationPin.Longitude = loc.lng;
                                }
                                else
                                {
                                    myLocationPin = new mapViewDataPin { 
                                        Latitude = loc.lat, 
                                        Longitude = loc.lng, 
                                        PinTitle = AppResourceTexts.lblMyPosition, 
                                        TypeOfPin = mapViewDataPin.PinType.PinMyLocation 
                                    };
                                    
                                    if (data == null) {
                                        data = new mapViewData();
                                    }
                                    data.Pins.Add(myLocationPin);
                                }
                                // askUmkreis false keeps search maps from asking about nearby
                                // search again. Passing null leaves map.PinClick as it was,
                                // because LoadDetailData assigns only non-null handlers.
                                LoadDetailData(data, null, false);
                            }
                        });
                    }
                    catch (Exception exc)
                    {
                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgGpsError, App.MessageBoxButtons.Ok);
                        Log.Invoke(exc.ToString());
                    }
                    finally
                    {
                        // Runs when the worker part ends, which can be before the main-thread
                        // block queued above has run.
                        busyLoader.setLoading(false);
                    }

                }).Start();
            }
            catch (Exception e)
            {
                // Reached only if creating or starting the task throws; the busy indicator is
                // switched off here as well.
                Log.Invoke(e.ToString());
                busyLoader.setLoading(false);
            }
        }

        /// <summary>
        /// Main entry for showing pins. It optionally requests a route, stores data and pinClick,
        /// pushes pins and route to the map, and moves the view or asks the nearby-search question.
        /// askUmkreis matters only in search maps. isRouting expects Pins[1] to be the start point,
        /// and showMapRouting hands off to GetKioskDestination with target.
        /// </summary>
        public void LoadDetailData(mapViewData data, MapViewRender.PinClickCallback pinClick, bool askUmkreis = true, bool isRouting = false, bool showMapRouting = false, LoadContentEventArgs.SwitchTarget target = LoadContentEventArgs.SwitchTarget.None)
        {
            // Routing and the geo link need a first pin with both coordinates nonzero, so a pin
            // exactly on the equator or the zero meridian counts as missing here.
            if (data.Pins != null && data.Pins.Count > 0 && data.Pins[0].Latitude != 0 && data.Pins[0].Longitude != 0)
            {
                // saving MapMarkLocation
                mapMarkLocation = new Location(data.Pins[0].Latitude, data.Pins[0].Longitude);
                // saving latitude & longitude for qr coordination
                string qrLongCoordinate = data.Pins[0].Longitude.ToString();
                string qrLatCoordinate = data.Pins[0].Latitude.ToString();
                // ToString uses the current culture, so a decimal comma is replaced. For 47,5 and
                // 13,25 the link reads geo:47.5,13.25.
                qrLatCoordinate = qrLatCoordinate.Replace(",", ".");
                qrLongCoordinate = qrLongCoordinate.Replace(",", ".");
                // example Lat/Lon for marking - geo:37.786971,-122.399677
                coordiLink = "geo:" + qrLatCoordinate + "," + qrLongCoordinate;
                if (showMapRouting)
                {
                    // GetKioskDestination appends the kiosk pin and calls back here with isRouting
                    // set. When it returns, this call continues below with the data passed in.
                    GetKioskDestination(target, data);
                }
                else if (isRouting)
                {
                    // get the kiosk coordinates
                    var kioskLocationLat = data.Pins[1].Latitude.ToString();
                    var kioskLocationLong = data.Pins[1].Longitude.ToString();
                    kioskLocationLat = kioskLocationLat.Replace(",", ".");
                    kioskLocationLong = kioskLocationLong.Replace(",", ".");
                    // The request runs on a pool task, but Wait blocks the calling thread until
                    // the route has arrived; .Result inside the task waits for the HTTP call.
                    Task.Factory.StartNew(() =>
                    {
                        // create url link request
                        var url = "";
                        // Coordinates go longitude first, start then destination, each pair joined
                        // by a comma and the two points by a semicolon. The car target and the
                        // foot target use different public routing services, and both are asked
                        // for the full geometry as an encoded polyline.
                        if (target == LoadContentEventArgs.SwitchTarget.MapViewRouteCar)
                        {
                            url = Gem2GoServer.Rebase("http://router.project-osrm.org/route/v1/driving/" + kioskLocationLong + "," + kioskLocationLat + ";" + qrLongCoordinate + "," + qrLatCoordinate + "?geometries=polyline&overview=full");
                        }
                        else
                        {
                            url = Gem2GoServer.Rebase("http://routing.openstreetmap.de/routed-foot/route/v1/driving/" + kioskLocationLong + "," + kioskLocationLat + ";" + qrLongCoordinate + "," + qrLatCoordinate + "?geometries=polyline&overview=full");
                        }
                        routeList = connection.getRouteList<jsonOpenStreetMapRoute>(url).Result;
                    }).Wait();

                    // A route is drawn only when a geometry came back and the start pin has
                    // nonzero coordinates. Otherwise a red could-not-load sheet appears and
                    // data.Route is left as it was.
                    if (routeList != null && routeList.routes != null && routeList.routes.Any() && !string.IsNullOrEmpty(routeList.routes[0].geometry) && data.Pins[1].Latitude != 0 && data.Pins[1].Longitude != 0)
                    {
                        // decodePolylinePoints and hand over to the routeData
                        string encodedPoints = routeList.routes[0].geometry;
                        List<Location> routeListData = DecodePolylinePoints(encodedPoints);
                        OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());
                        // The route runs from the start pin through the decoded points to the
                        // destination pin, so the drawn line begins at the kiosk pin and ends at
                        // the first pin.
                        data.Route = new List<mapViewDataPin>();
                        data.Route.Add(new mapViewDataPin() { Latitude = data.Pins[1].Latitude, Longitude = data.Pins[1].Longitude });
                        foreach (Location routeData in routeListData)
                        {
                            data.Route.Add(new mapViewDataPin() { Latitude = (routeData.Latitude), Longitude = (routeData.Longitude) });
                        }
                        data.Route.Add(new mapViewDataPin() { Latitude = data.Pins[0].Latitude, Longitude = data.Pins[0].Longitude });
                    }
                    else
                    {
                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs
                        {
                            Meldung = AppResourceTexts.dlgErrCouldNotLoadData,
                            FAMeldungIcon = FontAwesome.FAAbacus,
                            AutoHide = true,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                        });
                    }
                }
            }

            // showLegend is recomputed from the new pins below, and the legend button is updated
            // at the end of this method.
            showLegend = false;
            this.data = data;
            this.pinClick = pinClick;
            double lngCnt = 0.0;
            double latCnt = 0.0;
            double dist = 0.0;

            if (data != null)
            {
                // Bounds start at the extreme values so that the first point sets all four.
                double minLongitude = Double.MaxValue;
                double maxLongitude = Double.MinValue;
                double minLatitude = Double.MaxValue;
                double maxLatitude = Double.MinValue;


                // A null handler keeps the map's previous PinClick.
                if (pinClick != null)
                {
                    map.PinClick = pinClick;
                }
                // all collects the pins and then the route points for the centre and the bounds;
                // it stays null when data has neither.
                IEnumerable<mapViewDataPin> all = null;
                if (data.Pins != null)
                {
                    all = all == null ? data.Pins : all.Concat(data.Pins);
                    // Finds groups of two or more pins at exactly the same coordinates. Each group
                    // member is shifted by 0, 0.00001, 0.00002 and so on in both latitude and
                    // longitude, so three identical pins end up along a short diagonal. The shift
                    // changes the pin objects in data itself.
                    var groups = data.Pins.GroupBy(n => new { n.Latitude, n.Longitude }).Where(x => x.Skip(1).Any());
                    if (groups != null)
                    {
                        foreach (var gItem in groups)
                        {
                            IEnumerable<mapViewDataPin> diffs = data.Pins.Where(w => w.Latitude == gItem.Key.Latitude && w.Longitude == gItem.Key.Longitude);
                            double num = 0;
                            foreach (mapViewDataPin diff in diffs)
                            {
                                diff.Latitude = diff.Latitude + num;
                                diff.Longitude = diff.Longitude + num;
                                num += 0.00001;
                            }
                        }
                    }
                    // A new list is handed to the map on the main thread; the pin objects in it
                    // are the same ones held by data.
                    var pinData = new List<mapViewDataPin>();
                    foreach (mapViewDataPin p in data.Pins)
                    {
                        pinData.Add(p);
                        if (!string.IsNullOrEmpty(p.PinIconDesc))
                        {
                            showLegend = true;
                        }
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        map.pinData = pinData;
                    });
                }
                // The route becomes one polyline, the first and only entry of routesData.
                if (data.Route != null)
                {
                    all = all == null ? data.Route : all.Concat(data.Route);
                    var routesData = new List<List<mapViewDataPin>>();
                    routesData.Add(new List<mapViewDataPin>());

                    foreach (mapViewDataPin p in data.Route)
                    {
                        routesData[0].Add(p);
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        map.routesData = routesData;
                    });
                }

                // The sums give the arithmetic mean as the centre; for two points at latitude 48.0
                // and 48.2 the centre latitude is 48.1.
                foreach (mapViewDataPin pinRef in all)
                {
                    lngCnt += pinRef.Longitude;
                    latCnt += pinRef.Latitude;

                    if (pinRef.Longitude > maxLongitude)
                        maxLongitude = pinRef.Longitude;

                    if (pinRef.Longitude < minLongitude)
                        minLongitude = pinRef.Longitude;

                    if (pinRef.Latitude > maxLatitude)
                        maxLatitude = pinRef.Latitude;

                    if (pinRef.Latitude < minLatitude)
                        minLatitude = pinRef.Latitude;
                }

                // With pins and route both empty the division is 0/0, so the centre becomes NaN
                // and the default zoom below is skipped.
                lngCnt /= all.Count();
                latCnt /= all.Count();
                // dist is the larger of the distances from the centre to the minimum and the
                // maximum corner of the bounding box, and 0 for a single point; it widens the zoom
                // radius below.
                dist = all.Count() == 1 ? 0 : Math.Max(gpsTools.Distance2Postition(latCnt, lngCnt, minLatitude, minLongitude), gpsTools.Distance2Postition(latCnt, lngCnt, maxLatitude, maxLongitude));
                if (data.Pins != null && data.Pins.Count > 0)
                {
                    // The first pin is remembered for the next mapView instance.
                    startPosition = data.Pins[0];

                }
            }

            bool goForDefault = true;
            // The non-short-circuit & evaluates both flags. In search maps with askUmkreis, the
            // nearby-search question replaces the default zoom.
            if (useForSearch & askUmkreis)
            {
                goForDefault = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    askGpsMessage(latCnt, lngCnt);
                });
            }
            else if (Schnitzeljagd)
            {
                // Only the Schnitzeljagd start shows this message; its text differs on WPF.
                if (SchnitzeljagdStart)
                {

                    if (Device.RuntimePlatform == "WPF")
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.GetMessageBoxDialog(AppResourceTexts.pushAchtung, AppResourceTexts.pushSchnitzeljagdStartWinP, App.MessageBoxButtons.Ok);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.GetMessageBoxDialog(AppResourceTexts.pushAchtung, AppResourceTexts.pushSchnitzeljagdStart, App.MessageBoxButtons.Ok);
                        });
                    }

                }
                //update my position in follow mode

                if (App.CheckPermission(new[] { App.AppPermission.Location },
                    true))
                {
                    // With permission and a current fix, the GPS loop is enabled. T is started
                    // only while it is still in the Created state, so a task that has already been
                    // started is not started again. Without a fix, a popup is shown.
                    if (App.GetGpsLocation(false) != null)
                    {
                        RunTask = true;
                        if (T != null && T.Status == TaskStatus.Created)
                        {
                            T.Start();
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            App.SendPopupMessage();
                        });
                    }
                }
            }


            // The default zoom runs on the main thread after a one-shot 0.5 s timer (5,000,000
            // ticks); a NaN centre, which comes from zero points, skips it.
            if (goForDefault && !(double.IsNaN(latCnt) || double.IsNaN(lngCnt)))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Device.StartTimer(new TimeSpan(5000000), () =>
                    {
                        if (HttpRequest.EnableOfflineMode)
                        {
                            // Offline, the span is 360 / 2^zoom degrees: iOS uses 15, giving about
                            // 0.011 degrees, and other platforms use the renderer's MaxZoomLevel.
                            double radius = 360d / Math.Pow(2, (Device.RuntimePlatform == "iOS" ? 15f : map.MaxZoomLevel));
                            map.MoveToRegion(new MapSpan(new Position(latCnt, lngCnt), radius, radius));
                        }
                        else
                        {
                            // Online, the radius is dist * 1200 + 250 metres, so a single pin
                            // (dist 0) is shown with a 250 m radius.
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latCnt, lngCnt), new Distance((dist * 1200) + 250)));
                        }
                        // Returning false makes the timer fire only once.
                        return false; // True = Repeat again, False = Stop the timer
                    });
                    // OnContentLoaded is raised at once on the main thread, before the timed move
                    // has happened.
                    OnContentLoaded(null);
                });
            }

            // The legend button follows the street button's visibility, so it appears only while
            // the map type column is open. The legend overlay is closed and emptied so that it is
            // rebuilt for the new pins.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (showLegend)
                {
                    actionLegend.IsVisible = actionStreetTyp.IsVisible;
                }
                else
                {
                    actionLegend.IsVisible = false;
                }
                alLegendOverlay.IsVisible = false;
                alLegendOverlay.Children.Clear();
            });
        }


        /// <summary>
        /// Runs the nearby search for an Ok or Cancel answer on a worker task. Ok tries a GPS fix
        /// and stores the outcome in UseGPSKartensuche. Cancel stores the answer and removes the
        /// GPS bar. Without a fix, the centre stored by askGpsMessage is used instead.
        /// </summary>
        private void askGpsMessageDlgResult(Object s, App.MessageBoxResult mbr)
        {
            busyLoader.setLoading(true);
            new Task(() =>
            {
                try
                {
                    App.GpsLocation myLocation = null;
                    bool showRangedAll = false;
                    if (mbr.ButtonClicked == App.MessageBoxButtons.Ok)
                    {
                        try
                        {
                            // Denied permission still stores Ok and shows the home icon, while
                            // myLocation stays null and the fallback centre below is used.
                            if (App.CheckPermission(new[] { App.AppPermission.Location },
                            true))
                            {
                                myLocation = App.GetGpsLocation(false);
                                if (myLocation == null)
                                {
                                    // No fix: Cancel is stored, so the position button replays
                                    // Cancel next time, and the button shows the location icon
                                    // again.
                                    SqlDatabase.setSetting(0, userSetting.SettingType.UseGPSKartensuche, App.MessageBoxButtons.Cancel.ToString());
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (actionPosition != null)
                                        {
                                            actionPosition.FAText = FontAwesome.FALocation;
                                            actionPosition.AltText = AppResourceTexts.sprshowmyposition;
                                        }

                                        App.SendPopupMessage();
                                    });
                                }
                                else
                                {
                                    SqlDatabase.setSetting(0, userSetting.SettingType.UseGPSKartensuche, App.MessageBoxButtons.Ok.ToString());
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        if (actionPosition != null)
                                        {
                                            // With a fix, the button shows a home icon whose
                                            // accessibility text names
                                            // Tools.instanceConfig.MobileName when one is set.
                                            actionPosition.FAText = FontAwesome.FAHome;
                                            if (Tools.instanceConfig != null &&
                                                !string.IsNullOrEmpty(Tools.instanceConfig.MobileName))
                                            {
                                                actionPosition.AltText = string.Format(AppResourceTexts.sprcentermapto, Tools.instanceConfig.MobileName);
                                            }
                                            else
                                            {
                                                actionPosition.AltText = AppResourceTexts.sprcentermap;
                                            }
                                        }
                                    });
                                }
                            }
                            else
                            {
                                SqlDatabase.setSetting(0, userSetting.SettingType.UseGPSKartensuche, App.MessageBoxButtons.Ok.ToString());
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (actionPosition != null)
                                    {
                                        actionPosition.FAText = FontAwesome.FAHome;
                                        if (Tools.instanceConfig != null &&
                                            !string.IsNullOrEmpty(Tools.instanceConfig.MobileName))
                                        {
                                            actionPosition.AltText = string.Format(AppResourceTexts.sprcentermapto, Tools.instanceConfig.MobileName);
                                        }
                                        else
                                        {
                                            actionPosition.AltText = AppResourceTexts.sprcentermap;
                                        }
                                    }
                                });
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors in this GPS part are only logged; the search below still runs
                            // with the fallback centre.
                            Log.Invoke(e.ToString());
                        }
                    }
                    else
                    {
                        SqlDatabase.setSetting(0, userSetting.SettingType.UseGPSKartensuche, mbr.ButtonClicked.ToString());
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Without the GPS bar, the map type column moves to 10 * reduzeFaktor
                            // from the top and the bar is taken out of slMapGps; nothing in this
                            // file adds it back.
                            AbsoluteLayout.SetLayoutBounds(slMapTypes, new Rectangle(0.05, 10 * LayoutSettings.reduzeFaktor, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                            slMapGps.Children.Remove(alGPS);
                            if (actionPosition != null)
                            {
                                actionPosition.FAText = FontAwesome.FALocation;
                                actionPosition.AltText = AppResourceTexts.sprshowmyposition;
                            }
                        });
                    }

                    // Falls back to the centre stored by askGpsMessage, and showRangedAll then
                    // suppresses the my-position pin. Both stored values are 0 if askGpsMessage
                    // never ran.
                    if (myLocation == null && !(double.IsNaN(askGpsMessageDlgLatCnt) || double.IsNaN(askGpsMessageDlgLngCnt)))
                    {
                        showRangedAll = true;
                        myLocation = new App.GpsLocation
                        {
                            lat = askGpsMessageDlgLatCnt,
                            lng = askGpsMessageDlgLngCnt
                        };
                    }

                    if (myLocation != null)
                    {
                        List<jsonSuche> suchen = null;
                        // All suchekarte entries are fetched without parameters and filtered by
                        // distance here.
                        suchen = connection.getDataList<jsonSuche>("suchekarte", null).Result;

                        if (suchen != null)
                        {
                            mapViewData data = new mapViewData();
                            data.Pins = new List<mapViewDataPin>();
                            if (!showRangedAll)
                            {
                                mapViewDataPin myPosPin = new mapViewDataPin();
                                myPosPin.TypeOfPin = mapViewDataPin.PinType.PinMyLocation;
                                myPosPin.PinTitle = AppResourceTexts.lblMyPosition;
                                myPosPin.Latitude = myLocation.lat;
                                myPosPin.Longitude = myLocation.lng;
                                data.Pins.Add(myPosPin);
                            }

                            // Entries closer than 15 in gpsTools.Distance2Postition units are
                            // kept, nearest first, after the optional my-position pin.
                            foreach (var item in suchen.Where(x => gpsTools.Distance2Postition(myLocation.lat, myLocation.lng, x.lat, x.lng) < 15).OrderBy(x => gpsTools.Distance2Postition(myLocation.lat, myLocation.lng, x.lat, x.lng)))
                            {
                                sucheItem si = new sucheItem();
                                si.loadFromJson(connection.Gnr, true, item);

                                var pin = new mapViewDataPin();
                                pin.PinTitle = si.Bez;
                                pin.Latitude = si.Latitude;
                                pin.Longitude = si.Longitude;
                                pin.PinDescription = si.Text;
                                pin.PinFoto = si.Foto;
                                pin.PinIcon = si.MapIcon;
                                pin.PinIconDesc = si.MapIconDesc;
                                pin.ClickInfo = si.Title;
                                pin.ClickActionData = new LoadContentByUrlEventArgs { Url = si.Link };
                                data.Pins.Add(pin);
                            }

                            // askUmkreis false stops the result load from asking again, which
                            // would otherwise start another nearby search.
                            LoadDetailData(data, pinClick, false);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Invoke(e.ToString());
                }
                finally
                {
                    busyLoader.setLoading(false);
                }
            }).Start();
        }
        /// <summary>
        /// Centre passed to askGpsMessage, kept for askGpsMessageDlgResult when no GPS fix is used.
        /// </summary>
        double askGpsMessageDlgLatCnt;
        double askGpsMessageDlgLngCnt;
        /// <summary>
        /// Decides the nearby-search answer. In app mode the stored UseGPSKartensuche value is
        /// reused, with a dialog shown only while it is None. Kiosks always take Cancel.
        /// </summary>
        private void askGpsMessage(double latCnt, double lngCnt)
        {
            askGpsMessageDlgLatCnt = latCnt;
            askGpsMessageDlgLngCnt = lngCnt;
            if (App.KioskGnr == 0)
            {
                App.MessageBoxButtons lastButton = (App.MessageBoxButtons)Enum.Parse(typeof(App.MessageBoxButtons), SqlDatabase.getSetting(0, userSetting.SettingType.UseGPSKartensuche, App.MessageBoxButtons.None.ToString()));
                if (lastButton == App.MessageBoxButtons.None)
                {
                    App.GetMessageBoxDialog(AppResourceTexts.dlgTitleGps, AppResourceTexts.dlgTextShowUmkreis,
                        App.MessageBoxButtons.Cancel | App.MessageBoxButtons.Ok, (s, mbr) =>
                    {
                        // The answer is stored before the search runs; askGpsMessageDlgResult may
                        // overwrite it, for example with Cancel when no fix is found.
                        SqlDatabase.setSetting(0, userSetting.SettingType.UseGPSKartensuche, mbr.ButtonClicked.ToString());
                        askGpsMessageDlgResult(s, mbr);
                    });
                }
                else
                {
                    askGpsMessageDlgResult(null, new App.MessageBoxResult
                    {
                        ButtonClicked = lastButton
                    });
                }
            }
            else
            {
                askGpsMessageDlgResult(this, new App.MessageBoxResult
                {
                    ButtonClicked = App.MessageBoxButtons.Cancel
                });
            }
        }

        /// <summary>
        /// Fills the GPS bar with a my-position label and a signal label and creates the follow
        /// task T without starting it. Tapping the bar starts T if needed and centres the map on
        /// the my-location pin.
        /// </summary>
        private void buildGpsOverlay()
        {
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            alGPS.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));

            TextLabel lblMyPosition = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblMyPosition.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            TextLabel lblGpsSignal = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblGpsSignal.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            lblGpsSignal.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblGpsSignal.VerticalOptions = LayoutOptions.CenterAndExpand;
            // grid for border bottom
            Grid grdInnerGps = new Grid
            {
                ColumnDefinitions =
                    {
                        new ColumnDefinition {  },
                        new ColumnDefinition {  },
                    },
                Padding = new Thickness(0, 5 * LayoutSettings.reduzeFaktor, 0, 0),

            };
            AbsoluteLayout.SetLayoutBounds(grdInnerGps, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(grdInnerGps, AbsoluteLayoutFlags.SizeProportional);
            lblMyPosition.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblMyPosition.VerticalOptions = LayoutOptions.CenterAndExpand;
            alGPS.Children.Add(grdInnerGps);
            lblMyPosition.Text = AppResourceTexts.lblMyPosition;
            lblMyPosition.AltText = lblMyPosition.Text;
            lblGpsSignal.Text = AppResourceTexts.lblGps;
            lblGpsSignal.AltText = lblGpsSignal.Text;
            grdInnerGps.Children.Add(lblMyPosition,0,0);
            grdInnerGps.Children.Add(lblGpsSignal,1,0);
            // T wraps an async lambda, so the Task object completes at the first await while the
            // loop keeps running, and its Status does not show whether the loop is alive. Each
            // round takes a fix, updates the label colour and the my-location pin, waits 5 s, and
            // ends when RunTask is cleared or the map is disposed.
            T = new Task(async () =>
            {
                bool isShowingMessage = false;
                if (App.CheckPermission(new[] { App.AppPermission.Location },
                            true))
                {
                    while (RunTask)
                    {
                        try
                        {
                            // GetGpsLocation(true) is asked first; on null, the main-thread block
                            // below retries with false and keeps the label in the no-GPS state.
                            App.GpsLocation pos = App.GetGpsLocation(true);
                            if (pos != null)
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    // Signal colour is red for BAD, orange for MODERATE and green
                                    // for PERFEKT, and the theme text colour for UNAVAILABLE and
                                    // any other value.
                                    switch (pos.accuracy)
                                    {
                                        case App.GpsAccurracy.UNAVAILABLE:
                                            lblGpsSignal.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                                            lblGpsSignal.AltText = AppResourceTexts.sprnogps;
                                            break;
                                        case App.GpsAccurracy.BAD:
                                            lblGpsSignal.TextColor = Color.Red;
                                            lblGpsSignal.AltText = AppResourceTexts.sprweekgps;
                                            break;
                                        case App.GpsAccurracy.MODERATE:
                                            lblGpsSignal.TextColor = Color.FromHex("FFA500");
                                            lblGpsSignal.AltText = AppResourceTexts.sprmediumgps;
                                            break;
                                        case App.GpsAccurracy.PERFEKT:
                                            lblGpsSignal.TextColor = Color.Green;
                                            lblGpsSignal.AltText = AppResourceTexts.sprgoodgps;
                                            break;
                                        default:
                                            lblGpsSignal.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                                            lblGpsSignal.AltText = AppResourceTexts.sprnogps;
                                            break;
                                    }

                                    mapViewDataPin myLocationPin = data == null ? null : data.Pins.Where(x => x.TypeOfPin == mapViewDataPin.PinType.PinMyLocation).FirstOrDefault();
                                    if (myLocationPin != null)
                                    {
                                        myLocationPin.Latitude = pos.lat;
                                        myLocationPin.Longitude = pos.lng;
                                        // pinData is reassigned after the pin moves; the branch
                                        // below that adds a new pin does not reassign it.
                                        map.pinData = data.Pins;
                                    }
                                    else
                                    {
                                        myLocationPin = new mapViewDataPin { 
                                        Latitude =pos.lat, 
                                        Longitude = pos.lng, 
                                        PinTitle = AppResourceTexts.lblMyPosition, 
                                        TypeOfPin = mapViewDataPin.PinType.PinMyLocation 
                                        };

                                        if (data == null)
                                        {
                                            data = new mapViewData();
                                        }
                                        data.Pins.Add(myLocationPin);
                                    }
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    lblGpsSignal.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
                                    lblGpsSignal.AltText = AppResourceTexts.sprnogps;

                                    pos = App.GetGpsLocation(false);
                                    if (pos != null)
                                    {
                                        mapViewDataPin myLocationPin = data == null ? null : data.Pins.Where(x => x.TypeOfPin == mapViewDataPin.PinType.PinMyLocation).FirstOrDefault();
                                        if (myLocationPin != null)
                                        {
                                            myLocationPin.Latitude = pos.lat;
                                            myLocationPin.Longitude = pos.lng;
                                            map.pinData = data.Pins;
                                        }
                                        else
                                        {
                                            myLocationPin = new mapViewDataPin { Latitude = pos.lat, Longitude = pos.lng, PinTitle = AppResourceTexts.lblMyPosition, TypeOfPin = mapViewDataPin.PinType.PinMyLocation };
                                            if (data == null)
                                            {
                                                data = new mapViewData();
                                            }
                                            data.Pins.Add(myLocationPin);
                                        }
                                    }
                                    else if(!isShowingMessage)
                                    {
                                        // isShowingMessage limits this popup to one per run of the
                                        // task.
                                        isShowingMessage = true;
                                        App.SendPopupMessage();
                                    }
                                });
                            }

                            // Five seconds pass between fixes, and the disposal check follows the
                            // wait.
                            await Task.Delay(TimeSpan.FromSeconds(5));

                            if (map != null && map.IsDisposed)
                            {
                                RunTask = false;
                            }
                        }
                        catch (Exception e)
                        {
                            // Errors are logged and the loop goes on while RunTask stays true.
                            Log.Invoke(e.ToString());
                        }
                    }
                }
                else
                {
                    // Without location permission the loop never runs and only a popup is shown.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        App.SendPopupMessage();
                    });
                }
            });

            TapGestureRecognizer clickOnGPS = new TapGestureRecognizer();
            clickOnGPS.Tapped += (s, e) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (App.CheckPermission(new[] { App.AppPermission.Location },
                            true))
                    {
                        // A Task can be started only once. If T has already been started, Start
                        // throws, RunTask is reset and the loop is not resumed, but the map still
                        // centres on the current my-location pin.
                        if (!RunTask)
                        {
                            RunTask = true;
                            try
                            {
                                T.Start();
                            }
                            catch(Exception)
                            {
                                RunTask = false;
                            }

                        }
                        moveToMyPosition();
                    }
                    else
                    {
                        App.SendPopupMessage();
                    }
                });
            };
            alGPS.GestureRecognizers.Add(clickOnGPS);
        }

        /// <summary>
        /// Lists the 14 tile functions whose tiles buildSearchOverlay offers as search filters;
        /// every other function returns false.
        /// </summary>
        private bool useKachelAsPinFilter(Gem2GoHttpConnection.Gem2GoFunktion funk, bool forUmkreisSuche = false)
        {
            return (funk == Gem2GoHttpConnection.Gem2GoFunktion.wetter ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Muelltermin ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Muelltouren ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.SchuelerTransport ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.AbfallSammelpunkt ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Suche ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Veranstaltungen ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Fundstuecke ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Parkinformation ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Arztsuche ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Apothekensuche ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Kfz ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.OepnvSpezial ||
                    funk == Gem2GoHttpConnection.Gem2GoFunktion.Geocache);
        }

        /// <summary>
        /// Centres on the first PinMyLocation pin: offline with the degree span used by
        /// LoadDetailData, online with a 1000 m radius. A null data throws inside the try and is
        /// only logged.
        /// </summary>
        private void moveToMyPosition()
        {
            try
            {
                mapViewDataPin myPosPin = data.Pins.Where(x => x.TypeOfPin == mapViewDataPin.PinType.PinMyLocation).FirstOrDefault();
                if (myPosPin != null && !(double.IsNaN(myPosPin.Latitude) || double.IsNaN(myPosPin.Longitude)))
                {
                    if (HttpRequest.EnableOfflineMode)
                    {
                        double radius = 360d / Math.Pow(2, (Device.RuntimePlatform == "iOS" ? 15f : map.MaxZoomLevel));
                        map.MoveToRegion(new MapSpan(new Position(myPosPin.Latitude, myPosPin.Longitude), radius, radius));
                    }
                    else
                    {
                        map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(myPosPin.Latitude, myPosPin.Longitude),
                            new Distance(1000)));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Invoke("Could not move to my Position: " + e.Message);
            }
        }

        /// <summary>
        /// Builds the search overlay once: a backdrop at 0.9 opacity, then a grid with the search
        /// bar, loading indicator, scrolling filter list and back bar in rows 0 to 3.
        /// </summary>
        private void buildSearchOverlay()
        {
            bvDark = new BoxView() { Opacity = 0.9 };
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            bvDark.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            AbsoluteLayout.SetLayoutBounds(bvDark, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(bvDark, AbsoluteLayoutFlags.SizeProportional);
            alSearchOverlay.Children.Add(bvDark);

            Grid grid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition{ Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition(),
                        new RowDefinition{ Height = GridLength.Auto },
                    },
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0f, 0f, 1f, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.WidthProportional);
            grid.Children.Add(getSearchBar(), 0, 0);

            loading = new ActivityIndicator { IsVisible = false, IsRunning = false };
            // The loading indicator is centred; its size and layout flags are chosen per platform
            // through DeviceExtensions.OnPlatform.
            AbsoluteLayout.SetLayoutBounds(loading, new Rectangle(0.5f, 0.5f, DeviceExtensions.OnPlatform<int>(30, 30, 1), DeviceExtensions.OnPlatform<int>(30, 30, 1)));
            DeviceExtensions.OnPlatform(
            (Action)null,
            (Action)null,
            new Action(() => AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All)),
            new Action(() => AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.PositionProportional)));
            grid.Children.Add(loading, 0, 1);

            lFilters = new List<SucheFilterSetting>();

            // At most 25 menu tiles become filters, in menu order; with no matching tile, lFilters
            // stays empty and no select-all entry is added.
            var filters = menu.Where(w => useKachelAsPinFilter(w.KachelFunktion, forUmkreisSuche: false)).Take(25).ToList();
            if (filters != null && filters.Any())
            {
                // A select-all entry goes first; FilterId int.MinValue marks it and keeps it out
                // of the kachelids parameter.
                lFilters.Add(new SucheFilterSetting
                {
                    FilterName = AppResourceTexts.lblAlleAuswaehlen,
                    FilterId = int.MinValue,
                    FilterAktiv = false,
                    FilterValue = "alle"
                });

                foreach (var item in filters)
                {
                    // Event tiles give three entries whose values append -0, -1 and -2 for today,
                    // two days and weekend, so tile 30 yields 30-0, 30-1 and 30-2. Other tiles use
                    // the plain KachelId. Switches are matched by FilterValue, so these values
                    // have to be unique.
                    if (item.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.Veranstaltungen ||
                        item.KachelFunktion == Gem2GoHttpConnection.Gem2GoFunktion.VeranstaltungenRegion)
                    {
                        lFilters.Add(new SucheFilterSetting
                        {
                            FilterName = $"{item.Text} ({AppResourceTexts.lblHeute})",
                            FilterAktiv = false,
                            FilterValue = $"{item.KachelId}-{0}",
                            FilterId = item.KachelId,
                            isVAFilter = true
                        });

                        lFilters.Add(new SucheFilterSetting
                        {
                            FilterName = $"{item.Text} ({AppResourceTexts.lbl2Tage})",
                            FilterAktiv = false,
                            FilterValue = $"{item.KachelId}-{1}",
                            FilterId = item.KachelId,
                            isVAFilter = true
                        });

                        lFilters.Add(new SucheFilterSetting
                        {
                            FilterName = $"{item.Text} ({AppResourceTexts.lblWochenende})",
                            FilterAktiv = false,
                            FilterValue = $"{item.KachelId}-{2}",
                            FilterId = item.KachelId,
                            isVAFilter = true
                        });
                    }
                    else
                    {
                        lFilters.Add(new SucheFilterSetting
                        {
                            FilterName = item.Text,
                            FilterAktiv = false,
                            FilterValue = $"{item.KachelId}",
                            FilterId = item.KachelId,
                        });
                    }
                }
            }

            ScrollView svOuterFilter = new ScrollView { Orientation = ScrollOrientation.Vertical, IsClippedToBounds = false };
            svOuterFilter.VerticalOptions = LayoutOptions.FillAndExpand;

            grid.Children.Add(svOuterFilter, 0, 2);
            grid.Children.Add(getBackBar(), 0, 3);

            Grid gridFilterRows = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition() { Width = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) }
                },
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)
            };

            // i counts entries so that a 1-pixel separator row follows every entry except the
            // last; three filters give the grid five rows.
            int i = 1;
            int count = lFilters.Count;
            foreach (SucheFilterSetting sfs in lFilters)
            {
                gridFilterRows.RowDefinitions.Add(new RowDefinition { Height = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) });
                StackLayout slItemLabel = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                TextLabel lblItem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                lblItem.Text = sfs.FilterName;
                slItemLabel.Children.Add(lblItem);

                gridFilterRows.Children.Add(slItemLabel, 0, gridFilterRows.RowDefinitions.Count - 1);

                // Tag carries FilterValue and links the switch back to its entry in lFilters.
                var ps = new PushSwitch($"{sfs.FilterName} Suchfilter") { Tag = sfs.FilterValue, IsSwitchOn = sfs.FilterAktiv ? itemBase.SwitchStatus.Set : itemBase.SwitchStatus.NotSet };
                ps.OnSwitchStatusChanged += (s, e) =>
                {
                    SucheFilterSetting fs = lFilters.Where(x => x.FilterValue == (string)((PushSwitch)s).Tag).FirstOrDefault();
                    fs.FilterAktiv = e.NewState;
                    // Select-all and event entries affect other switches; a plain filter change
                    // only updates its own entry.
                    if (fs.isVAFilter || fs.FilterId == int.MinValue)  // showAll or VA show all filter
                    {
                        // For select-all, every other entry is in the list; for an event entry,
                        // only the other event entries are.
                        List<SucheFilterSetting> suchFilterSetting = lFilters.Where(w => (w.isVAFilter || fs.FilterId == int.MinValue) && !w.FilterValue.Equals((string)((PushSwitch)s).Tag)).ToList();
                        var switchViews = gridFilterRows.Children.Where(x => x.GetType() == typeof(PushSwitch));
                        if (suchFilterSetting != null && switchViews != null && suchFilterSetting.Any() && switchViews.Any())
                        {
                            var all = fs.FilterId == int.MinValue;
                            bool hasVaFilter = false;
                            foreach (SucheFilterSetting item in suchFilterSetting)
                            {
                                // Select-all switched on sets every plain filter and only the
                                // first other event entry, since hasVaFilter turns true after it;
                                // switched off, it clears them all. An event entry clears every
                                // other event entry, so this path leaves at most one event range
                                // active.
                                item.FilterAktiv = ((all && (!item.isVAFilter || (item.isVAFilter && !hasVaFilter))) ? fs.FilterAktiv : false);
                                if (!hasVaFilter && fs.FilterAktiv)
                                {
                                    hasVaFilter = item.isVAFilter;
                                }
                            }

                            // The switches of the affected entries are set to their new
                            // FilterAktiv values so that the screen matches lFilters.
                            var pushSwitchs = switchViews.Select(sel => { return (PushSwitch)sel; }).ToList();
                            if (pushSwitchs != null && pushSwitchs.Any(a => suchFilterSetting.Any(sel => sel.FilterValue.Equals(a.Tag.ToString()))))
                            {
                                var deselect = pushSwitchs.Where(a => suchFilterSetting.Any(sel => sel.FilterValue.Equals(a.Tag.ToString())));
                                foreach (var pushSwitch in deselect)
                                {
                                    pushSwitch.IsSwitchOn = suchFilterSetting.FirstOrDefault(f => f.FilterValue.Equals(pushSwitch.Tag.ToString())).FilterAktiv ? itemBase.SwitchStatus.Set : itemBase.SwitchStatus.NotSet;
                                }
                            }
                        }
                    }
                    // The next 100 ms tick of the toggleSearch timer brings the counter to 0 and
                    // starts the search.
                    searchBecauseFilterChange = true;
                    textChangedTimeout = 1;
                };

                gridFilterRows.Children.Add(ps, 1, gridFilterRows.RowDefinitions.Count - 1);
                if (i < count)
                {
                    gridFilterRows.RowDefinitions.Add(new RowDefinition { Height = 1 });
                    BoxView bvSeperator = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
                    bvSeperator.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                    gridFilterRows.Children.Add(bvSeperator, 0, gridFilterRows.RowDefinitions.Count - 1);
                    Grid.SetColumnSpan(bvSeperator, 2);
                }
                i++;
            }
            svOuterFilter.Content = gridFilterRows;

            alSearchOverlay.Children.Add(grid);
        }

        /// <summary>
        /// Lists one row per distinct icon and description among the map's current pins, sorted by
        /// description; pins without a description are left out.
        /// </summary>
        private void buildLegendOverlay()
        {
            BoxView bvDark = new BoxView() { Opacity = 0.9 };
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            bvDark.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            AbsoluteLayout.SetLayoutBounds(bvDark, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(bvDark, AbsoluteLayoutFlags.SizeProportional);
            alLegendOverlay.Children.Add(bvDark);

            Grid grid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition{ },
                        new RowDefinition { Height = GridLength.Auto },
                    },
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0f, 0f, 1f, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.WidthProportional);


            ScrollView svOuterFilter = new ScrollView { Orientation = ScrollOrientation.Vertical, IsClippedToBounds = false };
            svOuterFilter.VerticalOptions = LayoutOptions.FillAndExpand;

            grid.Children.Add(svOuterFilter, 0, 0);
            grid.Children.Add(getBackBar(), 0, 1);

            Grid gridFilterRows = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition() { Width = (int)LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons) }
                },
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 0,
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 0)
            };

            //legend
            if (map.pinData != null)
            {
                var groups = map.pinData.GroupBy(x => new { x.PinIcon, x.PinIconDesc }).Where(w => !String.IsNullOrEmpty(w.Key.PinIconDesc)).OrderBy(o => o.Key.PinIconDesc);
                if (groups != null)
                {
                    int i = 1;
                    int count = groups.Count();
                    foreach (var group in groups)
                    {
                        // Legend rows are two thirds of a list item high.
                        gridFilterRows.RowDefinitions.Add(new RowDefinition { Height = (int)LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.ListItem) / 1.5 });
                        StackLayout slItemLabel = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
                        TextLabel lblItem = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelListItem);
                        lblItem.Text = group.Key.PinIconDesc;
                        slItemLabel.Children.Add(lblItem);

                        gridFilterRows.Children.Add(slItemLabel, 0, gridFilterRows.RowDefinitions.Count - 1);

                        var ci = new CachedImageFF();
                        ci.UrlSource = group.Key.PinIcon;
                        ci.AltText = group.Key.PinIconDesc;
                        gridFilterRows.Children.Add(ci, 1, gridFilterRows.RowDefinitions.Count - 1);

                        if (i < count)
                        {
                            gridFilterRows.RowDefinitions.Add(new RowDefinition { Height = 1 });
                            BoxView bvSeperator = new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Center };
                            bvSeperator.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
                            gridFilterRows.Children.Add(bvSeperator, 0, gridFilterRows.RowDefinitions.Count - 1);
                            Grid.SetColumnSpan(bvSeperator, 2);
                        }
                        i++;
                    }
                }
            }
            svOuterFilter.Content = gridFilterRows;

            alLegendOverlay.Children.Add(grid);
        }

        /// <summary>
        /// Back bar shared by both overlays; its button calls OnBackButtonPressed, which closes
        /// whichever overlay is open.
        /// </summary>
        private StackLayout getBackBar()
        {
            StackLayout slContainer = new StackLayout();
            slContainer.Padding = new Thickness(0, 5 * LayoutSettings.reduzeFaktor, 0, 5 * LayoutSettings.reduzeFaktor);
            slContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            slContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            StackLayout slBack = new StackLayout { Spacing = 0, HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };

            TerminFilter.FilterButton backButton = new TerminFilter.FilterButton(AppResourceTexts.lblZurueckZurKarte, 0, false, int.MinValue, false);
            backButton.HorizontalOptions = LayoutOptions.Center;
            backButton.VerticalOptions = LayoutOptions.CenterAndExpand;
            backButton.WidthRequest = LayoutSettings.appContainerWidth / 2;
            // On reduced layouts the button takes the SearchStack height of its row.
            if (LayoutSettings.reduzeFaktor < 1)
            {
                backButton.HeightRequest = slBack.HeightRequest;
            }
            backButton.Clicked += (s, e) => { OnBackButtonPressed(); };
            slBack.Children.Add(backButton);

            slContainer.Children.Add(LayoutSettings.getLayoutLine());
            slContainer.Children.Add(slBack);

            return slContainer;
        }

        /// <summary>
        /// Builds the search field inside a shadowed, bordered white box with a clear icon; the
        /// field's TextChanged drives the debounce counter.
        /// </summary>
        protected StackLayout getSearchBar()
        {
            Grid grd = new Grid
            {
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                    },
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), 5 * LayoutSettings.reduzeFaktor,
                                        LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), 5 * LayoutSettings.reduzeFaktor)
            };

            // The shadow corner radius is 1 on iOS and 10 elsewhere.
            Shadows innerShade = new Shadows
            {
                Shades = new List<Shade>
                {
                    new Shade
                    {
                        Color = Color.Black,
                        Opacity = 0.2,
                        Offset = new Point(0, 0)
                    }
                },
                CornerRadius = Device.RuntimePlatform == "iOS" ? 1 : 10
            };

            TorreviaBorder brd = new TorreviaBorder { Thickness = 1 };
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            brd.SetBinding(Border.ColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));

            TorreviaPancake pcInnerContainer = new TorreviaPancake
            {
                Border = brd,
                Padding = new Thickness(5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor, 5 * LayoutSettings.reduzeFaktor),
                CornerRadius = 0
            };
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            pcInnerContainer.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorWhite"));
            innerShade.Content = pcInnerContainer;
            StackLayout slContainer = new StackLayout();
            slContainer.Spacing = 0;
            slContainer.Orientation = StackOrientation.Horizontal;
            slContainer.VerticalOptions = LayoutOptions.CenterAndExpand;
            slContainer.HorizontalOptions = LayoutOptions.FillAndExpand;

            entrySearch = new EntryRender();
            entrySearch.ShowBorder = false;
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            entrySearch.SetBinding(Entry.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBlack"));
            entrySearch.TextChanged += EntrySearch_TextChanged;
            entrySearch.Placeholder = AppResourceTexts.searchInList;
            entrySearch.VerticalOptions = LayoutOptions.CenterAndExpand;
            entrySearch.HorizontalOptions = LayoutOptions.FillAndExpand;
            slContainer.Children.Add(entrySearch);
            FontAwesomeIconTextLabel clearButton = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightListIconLarge);
            clearButton.Text = FontAwesome.FATimes;
            //note-: GetBinding from string is not working we need to instantiate class in binding to properly display
            clearButton.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorDetailText"));
            clearButton.WidthRequest = LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ListWidthIcons);
            clearButton.VerticalTextAlignment = TextAlignment.Center;
            clearButton.HorizontalTextAlignment = TextAlignment.Center;
            clearButton.AltText = $"{AppResourceTexts.searchInList.Replace(".", "")} {AppResourceTexts.sprcleartextfield}";
            slContainer.Children.Add(clearButton);

            if (LayoutSettings.reduzeFaktor < 1)
            {
                // On reduced layouts the field width is the scaled container width minus four
                // paddings of 5 * reduzeFaktor and twice the icon font size; with factor 0.8 the
                // paddings take 16.
                entrySearch.WidthRequest = LayoutSettings.appContainerWidthCurrentWithFaktor - (4 * (5 * LayoutSettings.reduzeFaktor)) - (2 * clearButton.CustomFontSize);
            }

            pcInnerContainer.Content = slContainer;

            grd.Children.Add(innerShade, 0, 0);

            TapGestureRecognizer clearBtn = new TapGestureRecognizer();
            // Clearing sets an empty text, which is too short to reset the counter, and then
            // refocuses the field on the main thread.
            clearBtn.Tapped += (s, e) =>
            {
                entrySearch.Text = "";
                Device.BeginInvokeOnMainThread(() =>
                {
                    entrySearch.Focus();
                });
            };
            clearButton.GestureRecognizers.Add(clearBtn);

            StackLayout slContainerTopLine = new StackLayout { Spacing = 0 };
            slContainerTopLine.SetBinding(BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>("ColorBackgroundEven"));
            slContainerTopLine.Children.Add(grd);
            grd.MinimumHeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.SearchStack);
            return slContainerTopLine;
        }

        /// <summary>
        /// Only text with three or more trimmed characters restarts the 8-tick countdown. Shorter
        /// text leaves a running countdown alone, and that countdown then ends without a search
        /// unless a filter has changed.
        /// </summary>
        private void EntrySearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue.Trim().Length >= 3)
            {
                textChangedTimeout = 8;
            }
        }

        /// <summary>
        /// True while either overlay is shown.
        /// </summary>
        public bool IsFilterVisible()
        {
            return (alSearchOverlay != null && alSearchOverlay.IsVisible) || (alLegendOverlay != null && alLegendOverlay.IsVisible);
        }

        /// <summary>
        /// Closes the search overlay first, then the legend, and returns true when it closed one.
        /// Otherwise it stops the GPS loop and returns false, so the back press goes on.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // hide overlay
            if (alSearchOverlay != null && alSearchOverlay.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (entrySearch != null)
                    {
                        entrySearch.Unfocus();
                    }
                    alSearchOverlay.ForceLayout();
                });

                // toggleSearch returns false after hiding the overlay, so this returns true.
                return !toggleSearch();
            }
            else if (alLegendOverlay != null && alLegendOverlay.IsVisible)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    slMapGps.TranslationX = 0;
                    slMapTypes.TranslationX = 0;
                    if (slActionImage != null)
                    {
                        slActionImage.TranslationX = 0;
                    }
                    // A my-position action button is hidden when the legend closes; an eye button
                    // is kept.
                    if (!hasWikiAction && actionImage != null)
                    {
                        actionImage.IsVisible = false;
                    }
                    alLegendOverlay.IsVisible = false;
                    alLegendOverlay.Children.Clear();
                    // The emptied legend is also moved out of view, the same position
                    // EnableDisableAccessibility gives a hidden overlay.
                    alLegendOverlay.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                });

                return true;
            }

            RunTask = false;
            return false;
        }

        /// <summary>
        /// Shows or hides the search overlay and returns its new visibility, or false without a
        /// search overlay. Opening builds the overlay on first use and starts a 100 ms timer
        /// (1,000,000 ticks). The timer runs the debounced search and stops when the overlay hides
        /// or the view loses its parent chain.
        /// </summary>
        public bool toggleSearch()
        {
            if (alSearchOverlay == null)
            {
                return false;
            }

            alSearchOverlay.IsVisible = !alSearchOverlay.IsVisible;
            // Opening or closing search also hides the legend, which keeps its children for the
            // next open.
            alLegendOverlay.IsVisible = false;
            EnableDisableAccessibility(false);

            OnBarButtons(MainPage.BarButtons.Back | (alSearchOverlay.IsVisible ? MainPage.BarButtons.Ok : MainPage.BarButtons.Search), false);
            if (alSearchOverlay.IsVisible)
            {
                if (alSearchOverlay.Children.Count == 0)
                {
                    buildSearchOverlay();
                }

                Device.StartTimer(new TimeSpan(1000000), () =>
                {
                    if (Parent == null || Parent.Parent == null)
                    {
                        return false;
                    }

                    // Values under 10 are logged on each tick, which covers the active countdown
                    // but not the int.MaxValue lock.
                    if (textChangedTimeout < 10)
                    {
                        Log.Invoke(string.Format("Timeout: {0}", textChangedTimeout));
                    }
                    if (textChangedTimeout > 0)
                    {
                        textChangedTimeout--;
                        String search = (entrySearch.Text ?? "").Trim();
                        if (textChangedTimeout == 0)
                        {
                            if (search.Length >= 3 || searchBecauseFilterChange)
                            {
                                // int.MaxValue stops this timer from searching again until the
                                // text changes or a filter switch resets the counter.
                                textChangedTimeout = int.MaxValue;
                                loading.IsVisible = true;
                                loading.IsRunning = true;
                                taskSearch = new Task(() =>
                                {
                                    try
                                    {
                                        List<jsonSuche> suchen = null;

                                        // hasFilter is fixed to true, so only active entries go
                                        // into kachelids; with 12 and 30-0 active, the value is
                                        // 12,30-0.
                                        var hasFilter = true;

                                        suchen = connection.getDataList<jsonSuche>("suchekarte",
                                            new[]
                                        {
                                            new KeyValuePair<string, string>("search", Uri.EscapeDataString(search)),
                                            new KeyValuePair<string, string>("kachelids", string.Join(",", lFilters.Where(x => x.FilterId != int.MinValue && (x.FilterAktiv || !hasFilter)).Select(x => x.FilterValue)))
                                        }).Result;

                                        // If the text changed during the request, the results are
                                        // dropped and the countdown restarts at 8.
                                        if (entrySearch.Text != null && search != entrySearch.Text.Trim())
                                        {
                                            textChangedTimeout = 8;
                                            return;
                                        }

                                        if (suchen != null)
                                        {
                                            mapViewData data = new mapViewData();
                                            data.Pins = new List<mapViewDataPin>();

                                            foreach (var item in suchen)
                                            {
                                                sucheItem si = new sucheItem();
                                                si.loadFromJson(connection.Gnr, true, item);

                                                var pin = new mapViewDataPin();
                                                pin.PinTitle = si.Bez;
                                                pin.Latitude = si.Latitude;
                                                pin.Longitude = si.Longitude;
                                                pin.PinDescription = si.Text;
                                                pin.PinFoto = si.Foto;
                                                pin.PinIcon = si.MapIcon;
                                                pin.PinIconDesc = si.MapIconDesc;
                                                pin.ClickInfo = si.Title;
                                                pin.ClickActionData = new LoadContentByUrlEventArgs { Url = si.Link };
                                                data.Pins.Add(pin);
                                            }

                                            // Results replace the pins through LoadDetailData,
                                            // with no pin handler and no nearby-search question.
                                            LoadDetailData(data, null, false);
                                        }
                                    }
                                    catch (Exception e)
                                    {
                                        Log.Invoke(e.ToString());
                                        App.GetMessageBoxDialog(AppResourceTexts.dlgTitleError, AppResourceTexts.dlgErrCouldNotLoadData, App.MessageBoxButtons.Ok);
                                    }
                                    finally
                                    {
                                        // The indicator is hidden on the main thread whether the
                                        // search succeeded, failed or was dropped.
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            loading.IsVisible = false;
                                            loading.IsRunning = false;
                                        });
                                    }
                                });
                                taskSearch.Start();
                            }
                        }
                    }

                    // The timer repeats while the overlay stays visible.
                    return alSearchOverlay.IsVisible;
                });
            }

            return alSearchOverlay.IsVisible;
        }

        /// <summary>
        /// Moves the map layer out of view without hiding it; EnableDisableAccessibility puts it
        /// back at 0.
        /// </summary>
        public void DisableMap()
        {
            slMapGps.TranslationX = -LayoutSettings.appContainerOutOfBounds;
        }

        /// <summary>
        /// Positions layers by TranslationX: the visible overlay goes to 0 and every other layer to
        /// -appContainerOutOfBounds. The legend takes priority over search, and the map layers
        /// return to 0 when no overlay is visible. reset first moves each layer to -1 before the
        /// chosen branch assigns it again.
        /// </summary>
        public void EnableDisableAccessibility(bool reset = true)
        {
            if (reset)
            {
                alLegendOverlay.TranslationX = -1;
                if (alSearchOverlay != null)
                {
                    alSearchOverlay.TranslationX = -1;
                }
                slMapGps.TranslationX = -1;
                slMapTypes.TranslationX = -1;
                if (slActionImage != null)
                {
                    slActionImage.TranslationX = -1;
                }
            }
            if (alLegendOverlay.IsVisible)
            {
                alLegendOverlay.TranslationX = 0;

                if (alSearchOverlay != null)
                {
                    alSearchOverlay.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                }
                slMapGps.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                slMapTypes.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                if (slActionImage != null)
                {
                    slActionImage.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                }
            }
            else
            {
                if (alSearchOverlay != null && alSearchOverlay.IsVisible)
                {
                    alLegendOverlay.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    slMapGps.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    slMapTypes.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    if (slActionImage != null)
                    {
                        slActionImage.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    }

                    alSearchOverlay.TranslationX = 0;
                }
                else
                {
                    alLegendOverlay.TranslationX = -LayoutSettings.appContainerOutOfBounds;

                    if (alSearchOverlay != null)
                    {
                        alSearchOverlay.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                    }
                    slMapGps.TranslationX = 0;
                    slMapTypes.TranslationX = 0;
                    if (slActionImage != null)
                    {
                        slActionImage.TranslationX = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a bottom-sheet event with the given content and the message in upper case.
        /// </summary>
        private void ShowNavigationBottomSheet(View content, string text, bool autoHide, string icon, LoadBottomInfoSheetEventArgs.Status status)
        {
            OnSwitchContent(null, new LoadBottomInfoSheetEventArgs
            {
                Content = content,
                Meldung = text.ToUpper(),
                FAMeldungIcon = icon,
                AutoHide = autoHide,
                EStatus = status
            });
        }

        // Method for converting route to decode points
        private List<Location> DecodePolylinePoints(string encodedPoints)
        {
            // Null or empty input returns null; any other input returns a list, possibly empty.
            if (encodedPoints == null || encodedPoints == "")
            {
                return null;
            }

            List<Location> poly = new List<Location>();
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0;
            int currentLng = 0;
            int next5bits;

            // Decodes an encoded polyline with five decimal places. Each character minus 63 gives
            // 5 data bits plus a continuation bit (32), and the chunks are combined low bits
            // first. Latitude and longitude come as deltas that are added to the running values.
            try
            {
                while (index < polylinechars.Length)
                {
                    // calculating next latitude
                    int sum = 0;
                    int shifter = 0;
                    do
                    {
                        // A character below 63 gives a negative value, which reads as a final
                        // chunk because it is below 32.
                        next5bits = (int)polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // If the latitude used up the last character, decoding stops without adding a
                    // point.
                    if (index >= polylinechars.Length)
                        break;

                    // The lowest bit carries the sign: 'A' (65) gives 2, a delta of +1; 'B' (66)
                    // gives 3, so ~(1) is a delta of -2.
                    currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                    //calculating next longitude
                    sum = 0;
                    shifter = 0;
                    do
                    {
                        next5bits = (int)polylinechars[index++] - 63;
                        sum |= (next5bits & 31) << shifter;
                        shifter += 5;
                    } while (next5bits >= 32 && index < polylinechars.Length);

                    // The longitude is kept when it ends at the last character; it is dropped only
                    // if that character still has the continuation bit set.
                    if (index >= polylinechars.Length && next5bits >= 32)
                        break;

                    currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);
                    Location p = new Location();
                    // Deltas are in units of 0.00001 degrees, so a running value of 4750000
                    // becomes 47.5.
                    p.Latitude = Convert.ToDouble(currentLat) / 100000.0;
                    p.Longitude = Convert.ToDouble(currentLng) / 100000.0;
                    poly.Add(p);
                }
            }
            catch (Exception)
            {
            }

            // An exception during decoding leaves the points decoded so far.
            return poly;
        }

        /// <summary>
        /// Appends the location from Tools.gemeindeLocation as a pin, to this.data when set and to
        /// staticData otherwise, then reloads with isRouting set and the given target. A missing
        /// location or a zero coordinate leads to a red message instead.
        /// </summary>
        public void GetKioskDestination(LoadContentEventArgs.SwitchTarget target, mapViewData staticData = null)
        {
            App.GpsLocation Loc = Tools.gemeindeLocation;
            var kioskLatitude = Loc == null ? 0 : Loc.lat;
            var kioskLongitude = Loc == null ? 0 : Loc.lng;
            if (kioskLatitude != 0 && kioskLongitude != 0)
            {
                mapViewDataPin locationPin = new mapViewDataPin
                {
                    Longitude = kioskLongitude,
                    Latitude = kioskLatitude
                };
                if (data != null)
                {
                    data.Pins.Add(locationPin);
                    LoadDetailData(data, null, false, true, false, target);
                }
                else
                {
                    staticData.Pins.Add(locationPin);
                    LoadDetailData(staticData, null, false, true, false, target);
                }
            }
            // no gemeinde coordinates available, show a message after a short delay
            else
            {
                // The message is sent from a pool task after a 300 ms delay and posted to the main
                // thread.
                Task.Factory.StartNew(async () =>
                {
                    await Task.Delay(300);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs
                        {
                            Meldung = AppResourceTexts.dlgCautionGPSnotFound,
                            FAMeldungIcon = FontAwesome.FAExclamationCircle,
                            AutoHide = true,
                            EStatus = LoadBottomInfoSheetEventArgs.Status.Red
                        });
                    });
                });
            }
        }
    }
}
