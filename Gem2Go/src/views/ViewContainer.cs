/*
 * Base class for content views that talk to their host only through events: a view raises content
 * switches, back navigation, bar-button changes, map-button visibility and municipality switches,
 * and the hosting page subscribes to them. It remembers the last bar-button set so it can be sent
 * again, and it holds a page title. Shared builders produce a darkened image tile, a static map
 * preview with map-type, route and QR controls, and two modal popups whose close handlers detach
 * them from their parent. Other helpers pick the nearest municipality from a filter by GPS, label
 * items with municipality names and show bottom info-sheet messages. Renderer attach and detach
 * drive the appear and disappear hooks, which forward to an IContentViewModel binding context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FFImageLoading;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Gem2Go.views;
using zentero.data;
using zentero.data.sql;
using Newtonsoft.Json;
using Sharpnado.Shadows;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.PancakeView;
using ZXing.Common;
using ZXing.Net.Mobile.Forms;
using ZXing.QrCode;
using Xamarin.Essentials;
using System.Runtime.CompilerServices;
using Gem2Go.Contracts.ViewModels.Base;
using System.Xml.Serialization;
using ZXing;

namespace Gem2Go.views
{
    /// <summary>
    /// Subclasses call the protected On* raisers; each raiser invokes its event only when it has
    /// subscribers, so raising with no host attached does nothing.
    /// </summary>
    public abstract class ViewContainer : ContentView
    {
        public delegate void ContentLoadedDelegate(object sender, EventArgs e);

        public delegate void SwitchContentDelegate(object sender, EventArgs e);

        public delegate void GoBackDelegate(object sender, GoBackEventArgs e);

        /// <summary>
        /// Handlers also receive a tap image type; the raiser in this class always passes None.
        /// </summary>
        public delegate void BarButtonDelegate(object sender, BarButtonEventArgs e, IconImage.TapImageType tapImageType);

        public delegate void ShowMapDelegate(object sender, ShowMapEventArgs e);

        /// <summary>
        /// Unlike the other delegates this one carries no sender; OnGemeindeSwitch forwards all
        /// four arguments unchanged, including their defaults.
        /// </summary>
        public delegate void SwitchGemeinde(int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage = false, LoadBottomInfoSheetEventArgs bottomInfoSheet = null);

        /// <summary>
        /// Selects the icon and the column widths in CreatePopupPanel; AugmentedReality gives a
        /// narrower icon column and a wider text column.
        /// </summary>
        public enum PopUpType
        {
            Error,
            Warning,
            AugmentedReality
        }

        public event ContentLoadedDelegate ContentLoaded;
        public event SwitchContentDelegate SwitchContent;
        public event GoBackDelegate GoBack;
        public event BarButtonDelegate SetBarButtons;
        public event ShowMapDelegate ShowMapButton;
        public event SwitchGemeinde GemeindeSwitch;

        /// <summary>
        /// Also used by GetMap on the ViewContainer passed as Caller, which works because protected
        /// members are reachable on other instances of the same class. The sender is passed through
        /// as given and may be null.
        /// </summary>
        protected void OnSwitchContent(object sender, EventArgs e)
        {
            SwitchContent?.Invoke(sender, e);
        }

        /// <summary>
        /// Arguments that are not GoBackEventArgs, including null, are replaced by an empty
        /// GoBackEventArgs, so handlers always get a non-null object with IsLogin2FA false.
        /// </summary>
        protected void OnGoBack(EventArgs e)
        {
            GoBack?.Invoke(this, e as GoBackEventArgs ?? new GoBackEventArgs());
        }

        /// <summary>
        /// args is passed through as is, so handlers must accept null when this is called without
        /// an argument.
        /// </summary>
        protected void OnContentLoaded(EventArgs args = null)
        {
            ContentLoaded?.Invoke(this, args);
        }

        /// <summary>
        /// Last bar-button set sent to the host; every OnBarButtons call rewrites it and
        /// RestoreBarButtons sends it again.
        /// </summary>
        MainPage.BarButtons supportedButtons;

        /// <summary>
        /// Sends the stored set as a replacement, so the host shows exactly supportedButtons again
        /// after something else changed the bar.
        /// </summary>
        public void RestoreBarButtons()
        {
            OnBarButtons(supportedButtons, false);
        }

        /// <summary>
        /// Hides the given buttons. ORing them into the stored set first makes the following XOR
        /// clear exactly those bits even if they were not set. Example: stored A|B, remove B: the
        /// OR keeps A|B, the XOR yields A, and OnBarButtons(A, false) stores and sends A. Since
        /// OnBarButtons replaces the stored set, the removed buttons are no longer in it
        /// afterwards.
        /// </summary>
        protected void OnBarButtonsRemove(MainPage.BarButtons barButtons)
        {
            supportedButtons |= barButtons;
            OnBarButtons(supportedButtons ^ barButtons, false);
        }

        /// <summary>
        /// With addButtons true the new flags are ORed into the stored set; with false they replace
        /// it. Example: stored A, OnBarButtons(B) gives A|B, then OnBarButtons(B, false) gives B.
        /// The host always receives the complete stored set with addButton false, never just the
        /// change.
        /// </summary>
        protected void OnBarButtons(MainPage.BarButtons barButtons, bool addButtons = true)
        {
            // keep orig supportedButtons
            supportedButtons = (addButtons ? supportedButtons : 0) | barButtons;

            // fire bar buttons event
            SetBarButtons?.Invoke(this, new BarButtonEventArgs
            {
                addButton = false,
                barButtons = supportedButtons
            }, IconImage.TapImageType.None);
        }

        /// <summary>
        /// Asks the host to show or hide its map button.
        /// </summary>
        protected void OnShowMap(bool showMap)
        {
            ShowMapButton?.Invoke(this, new ShowMapEventArgs()
            {
                showMap = showMap
            });
        }

        protected void OnGemeindeSwitch(int gnr, FavoritenView.GemeindeSwitchMode switchMode, bool redirectToStartPage = false, LoadBottomInfoSheetEventArgs bottomInfoSheet = null)
        {
            GemeindeSwitch?.Invoke(gnr, switchMode, redirectToStartPage, bottomInfoSheet);
        }

        /// <summary>
        /// The base never handles the back button and returns false; subclasses override it.
        /// </summary>
        public virtual bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// The base returns null; subclasses override it to supply map data.
        /// </summary>
        public virtual mapViewData getOnMapClickData()
        {
            return null;
        }

        public virtual string getTrackingTitle()
        {
            return null;
        }
        
        /// <summary>
        /// Stays null until SetPageTitle is called.
        /// </summary>
        private string _pageTitle = null;

        /// <summary>
        /// Virtual, so a subclass may compute a title instead of returning the one stored by
        /// SetPageTitle.
        /// </summary>
        public virtual string getPageTitle()
        {
            return _pageTitle;
        }

        public void SetPageTitle(string title)
        {
            _pageTitle = title;
        }
        
        /// <summary>
        /// Stacks the image, an optional second image, a black veil and an optional centered label
        /// in one AbsoluteLayout; children added later draw on top, so this order keeps the label
        /// above the veil. double.MinValue marks an omitted opacity and falls back to 0.5; any
        /// other value, including 0, is used as given.
        /// </summary>
        protected AbsoluteLayout getDarkedImage(CachedImageFF img, double opacity = double.MinValue, TextLabel lblText = null, CachedImageFF img2 = null)
        {
            AbsoluteLayout ovImage = new AbsoluteLayout();
            
            AbsoluteLayout.SetLayoutBounds(img, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(img, AbsoluteLayoutFlags.SizeProportional);
            ovImage.Children.Add(img);

            // The second image fills the tile like the first but is offset left and up by the
            // current container width on both axes.
            if (img2 != null)
            {
                img2.TranslationX = -LayoutSettings.appContainerWidthCurrent;
                img2.TranslationY = -LayoutSettings.appContainerWidthCurrent;

                AbsoluteLayout.SetLayoutBounds(img2, new Rectangle(0.0, 0.0, 1.0, 1.0));
                AbsoluteLayout.SetLayoutFlags(img2, AbsoluteLayoutFlags.SizeProportional);
                ovImage.Children.Add(img2);
            }

            BoxView ov = new BoxView();
            ov.Color = Color.Black;
            ov.Opacity = (opacity != double.MinValue) ? opacity : 0.5;
            
            AbsoluteLayout.SetLayoutBounds(ov, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(ov, AbsoluteLayoutFlags.SizeProportional);
            ovImage.Children.Add(ov);

            // The label is forced to white to contrast with the black veil, padded 5 units left
            // and right, and centered at proportional position 0.5, 0.5 with its own size.
            if (lblText != null)
            {
                lblText.TextColor = Color.White;
                StackLayout stck = new StackLayout();
                stck.Padding = new Thickness(5, 0, 5, 0);
                stck.Children.Add(lblText);
                
                AbsoluteLayout.SetLayoutBounds(stck, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize)); 
                AbsoluteLayout.SetLayoutFlags(stck, AbsoluteLayoutFlags.PositionProportional);
                ovImage.Children.Add(stck);
            }
            return ovImage;
        }

        /// <summary>
        /// Builds a static map preview for one pin, optionally with route points from mapData.
        /// mapPin is read before any null check, for the region, the pin and the QR code, so it
        /// must be non-null. The returned layout holds the map, the map-type buttons and, outside
        /// WPF, a route button; map taps and route choices switch content on Caller.
        /// </summary>
        public AbsoluteLayout GetMap(mapViewDataPin mapPin, Gem2GoHttpConnection connection, ViewContainer Caller, mapViewData mapData = null)
        {
            // Without a configuration for the connection's municipality an empty layout is
            // returned and nothing else is built.
            gemeindeKonfig gemeindeKonfig = SqlDatabase.gemeindeKonfigGet(connection.Gnr);

            if (gemeindeKonfig == null)
            {
                return new AbsoluteLayout();
            }

            var hasBaseMap = gemeindeKonfig.HasBaseMap;

            AbsoluteLayout mapOverlay = new AbsoluteLayout();

            StackLayout mapLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(mapLayout, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(mapLayout, AbsoluteLayoutFlags.SizeProportional);

            // Read once here; the map-ready handler below reads the flag again, so a change in
            // between only affects the recentering.
            bool offlineMode = HttpRequest.EnableOfflineMode;

            MapSpan region = null;

            if (offlineMode)
            {
                // Offline the span is given in degrees, the same for latitude and longitude: 360 /
                // 2^15 ≈ 0.011 on iOS and 360 / 2^16 ≈ 0.0055 elsewhere.
                double EarthRadius = 360 / Math.Pow(2, Device.RuntimePlatform == Device.iOS ? 15 : 16);
                region = new MapSpan(new Position(mapPin.Latitude, mapPin.Longitude), EarthRadius, EarthRadius);
            }
            else
            {
                // Online the initial view is a 500 m radius around the pin.
                region = MapSpan.FromCenterAndRadius(new Position(mapPin.Latitude, mapPin.Longitude), new Distance(500));
            }

            MapViewRender mvp = null;

            // The Huawei renderer is used when Huawei Mobile Services are available, the other
            // renderer otherwise; both get the instance-wide base-map flag (false without an
            // instance config), a zoom value of 16 offline and 19 online, and the initial region.
            if (Gem2GoHttpConnection.IsHuaweiMobileServicesAvailable)
            {
                mvp = new HuaweiMapViewRender(Tools.instanceConfig != null ? Tools.instanceConfig.HasBaseMap : false, offlineMode ? 16 : 19, region);
            }
            else
            {
                mvp = new TorreviaMapViewRender(Tools.instanceConfig != null ? Tools.instanceConfig.HasBaseMap : false, offlineMode ? 16 : 19, region);
            }
            
            // Sets the per-municipality flag from the configuration, which the map-type toggle and
            // the initial type choice below consult.
            mvp.HasBaseMap = hasBaseMap;

            mvp.ShowAsStaticMap = true;

            // Height is half the container width from 400 up, else a fixed 200: width 420 gives
            // 210, width 380 gives 200.
            if (LayoutSettings.appContainerWidth >= 400)
            {
                mvp.HeightRequest = LayoutSettings.appContainerWidth / 2;
            }
            else
            {
                mvp.HeightRequest = 200;
            }

            // This pin is only added directly when there is no mapData; with mapData the pin
            // reaches the map through pinData instead.
            Pin pin = new Pin()
            {
                Position = new Position(mapPin.Latitude, mapPin.Longitude)
            };

            if (!String.IsNullOrEmpty(mapPin.PinTitle))
            {
                pin.Label = mapPin.PinTitle;
            }

            // Route mode: pins and routes are handed to the renderer only once the map is ready,
            // and the view is recentered on the mean of all points.
            if (mapData != null)
            {
                List<mapViewDataPin> pinData = new List<mapViewDataPin>();
                List<List<mapViewDataPin>> routesData = new List<List<mapViewDataPin>>();

                List<mapViewDataPin> routeData = null;

                // routeData collects the pin plus all route points for the bounds; pinData holds
                // just the pin; routesData gets one route made only of mapData.Route, without the
                // pin.
                if (mapPin != null)
                {
                    routeData = routeData ?? new List<mapViewDataPin>();
                    routeData.Add(mapPin);
                    pinData.Add(mapPin);
                }

                if (mapData.Route != null)
                {
                    routeData = routeData ?? new List<mapViewDataPin>();
                    routeData.AddRange(mapData.Route);

                    routesData.Add(new List<mapViewDataPin>());

                    foreach (var rp in mapData.Route)
                    {
                        routesData[0].Add(rp);
                    }
                }

                // lngCnt and latCnt first accumulate sums and become means after the division; the
                // min and max seeds make the first point set all four bounds.
                double lngCnt = 0, latCnt = 0, dist = 0;
                double lngMin = double.MaxValue, lngMax = double.MinValue, latMin = double.MaxValue, latMax = double.MinValue;

                foreach (var rp in routeData)
                {
                    lngCnt += rp.Longitude;
                    latCnt += rp.Latitude;

                    if (rp.Longitude > lngMax) lngMax = rp.Longitude;
                    if (rp.Longitude < lngMin) lngMin = rp.Longitude;

                    if (rp.Latitude > latMax) latMax = rp.Latitude;
                    if (rp.Latitude < latMin) latMin = rp.Latitude;
                }

                // Example: the pin at 48.0/14.0 and one route point at 48.2/14.4 give a centre of
                // 48.1/14.2, with bounds 48.0 to 48.2 and 14.0 to 14.4.
                lngCnt /= routeData.Count();
                latCnt /= routeData.Count();

                // dist is the larger of the centre's distances to the lower and upper corners of
                // the bounding box; a single point skips the calculation and gives 0.
                dist = routeData.Count() == 1 ? 0 : Math.Max(gpsTools.Distance2Postition(latCnt, lngCnt, latMin, lngMin),
                                                            gpsTools.Distance2Postition(latCnt, lngCnt, latMax, lngMax));

                // The assignment of pins and routes and the MoveToRegion call are posted to the
                // main thread when the map reports ready.
                mvp.OnMapReady += delegate
                {
                    Device.BeginInvokeOnMainThread(() => {
                        mvp.pinData = pinData;
                        mvp.routesData = routesData;

                        if (HttpRequest.EnableOfflineMode)
                        {
                            // Offline the span uses the renderer's MaxZoomLevel on non-iOS
                            // platforms instead of the fixed 16 used for the initial region; iOS
                            // keeps 2^15.
                            double EarthRadius = 360 / Math.Pow(2, Device.RuntimePlatform == Device.iOS ? 15 : mvp.MaxZoomLevel);

                            mvp.MoveToRegion(new MapSpan(new Position(latCnt, lngCnt), EarthRadius, EarthRadius));
                        }
                        else
                        {
                            // Online the radius is dist * 1200 + 250 metres: dist 0 (a lone pin)
                            // gives 250 m, dist 0.5 gives 850 m.
                            mvp.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latCnt, lngCnt), new Distance(dist * 1200 + 250)));
                        }
                    });
                };
            }
            else
            {
                // Without mapData the single pin goes onto the map at once.
                mvp.Pins.Add(pin);
            }

            // A map tap opens the full map view on Caller with mapData if given, otherwise with a
            // new mapViewData holding just this pin.
            mvp.MapClick += delegate
            {
                List<mapViewDataPin> mapClickData = new List<mapViewDataPin>();
                mapClickData.Add(mapPin);

                mapViewData pageView = new mapViewData();

                if (mapData != null)
                {
                    pageView = mapData;
                }
                else
                {
                    pageView.Pins = mapClickData;
                }

                Caller.OnSwitchContent(Caller, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.MapView, MapData = pageView });
            };

            // The map-type buttons sit at 5% of the width horizontally and 10 units from the top;
            // only X is proportional.
            StackLayout mapButtons = new StackLayout();
            mapButtons.Orientation = StackOrientation.Vertical;
            AbsoluteLayout.SetLayoutBounds(mapButtons, new Rectangle(0.05, 10, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(mapButtons, AbsoluteLayoutFlags.XProportional);

            // The map-type button toggles the three type choices, which all start hidden.
            ActionImage actionKartenTyp = new ActionImage(LayoutSettings.LayoutImage.MapIconsStatic, FontAwesome.FAMapAlt, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightMapIconStatic);
            actionKartenTyp.AltText = AppResourceTexts.sprshowmaptypes;
            mapButtons.Children.Add(actionKartenTyp);
            
            ActionImage actionStreetTyp = new ActionImage(LayoutSettings.LayoutImage.MapIconsStatic, FontAwesome.FAMapMarkerAlt, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightMapIconStatic);
            actionStreetTyp.AltText = AppResourceTexts.sprmapstandard;
            actionStreetTyp.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionStreetTyp.IsVisible = false;

            var streetTapped = new TapGestureRecognizer();
            // Skipped when the map already shows the street type without base map, so repeated
            // taps do not rewrite the setting. The choice is stored as the standard map type
            // setting that the initial choice below reads.
            streetTapped.Tapped += (s, e) =>
            {
                if (mvp.MapType != MapType.Street || mvp.ShowBaseMap)
                {
                    SqlDatabase.setSetting<string>(0, userSetting.SettingType.StandardMapType, MapType.Street.ToString());
                    mvp.ShowBaseMap = false;
                    mvp.MapType = MapType.Street;
                }
            };
            actionStreetTyp.GestureRecognizers.Add(streetTapped);
            mapButtons.Children.Add(actionStreetTyp);

            ActionImage actionSatteliteTyp = new ActionImage(LayoutSettings.LayoutImage.MapIconsStatic, FontAwesome.FAAfrika, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightMapIconStatic);
            actionSatteliteTyp.AltText = AppResourceTexts.sprmapsatellit;
            actionSatteliteTyp.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionSatteliteTyp.IsVisible = false;

            var satteliteTapped = new TapGestureRecognizer();
            // Same as the street choice, for the satellite type.
            satteliteTapped.Tapped += (s, e) =>
            {
                if (mvp.MapType != MapType.Satellite || mvp.ShowBaseMap)
                {
                    SqlDatabase.setSetting<string>(0, userSetting.SettingType.StandardMapType, MapType.Satellite.ToString());
                    mvp.ShowBaseMap = false;
                    mvp.MapType = MapType.Satellite;
                }
            };
            actionSatteliteTyp.GestureRecognizers.Add(satteliteTapped);
            
            // The satellite choice is only placed in the layout without Huawei Mobile Services;
            // its visibility still toggles, but with those services it is never shown.
            if (!Gem2GoHttpConnection.IsHuaweiMobileServicesAvailable)
            {
                mapButtons.Children.Add(actionSatteliteTyp);
            }
            
            ActionImage actionBaseMapTyp = new ActionImage(LayoutSettings.LayoutImage.MapIconsStatic, FontAwesome.FARoad, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightMapIconStatic);
            actionBaseMapTyp.AltText = AppResourceTexts.sprmapbase;
            actionBaseMapTyp.VerticalOptions = LayoutOptions.CenterAndExpand;
            actionBaseMapTyp.IsVisible = false;

            var baseMapTapped = new TapGestureRecognizer();
            baseMapTapped.Tapped += (s, e) => 
            {
                if (!mvp.ShowBaseMap)
                {
                    // "Basemap" is the only stored value that is not a MapType name, and the
                    // initial choice below checks for it before parsing.
                    SqlDatabase.setSetting<string>(0, userSetting.SettingType.StandardMapType, "Basemap");
                    mvp.ShowBaseMap = true;
                }
            };
            actionBaseMapTyp.GestureRecognizers.Add(baseMapTapped);
            mapButtons.Children.Add(actionBaseMapTyp);
            
            var kartenTypTapped = new TapGestureRecognizer();
            // Street and satellite visibility always flip together; the base-map choice flips only
            // when HasBaseMap is set. The alt text follows the street button and offers closing
            // while the choices are shown.
            kartenTypTapped.Tapped += (s, e) =>
            {
                actionStreetTyp.IsVisible = !actionStreetTyp.IsVisible;
                actionSatteliteTyp.IsVisible = !actionSatteliteTyp.IsVisible;

                if (mvp.HasBaseMap)
                {
                    actionBaseMapTyp.IsVisible = !actionBaseMapTyp.IsVisible;
                }
                actionKartenTyp.AltText = actionStreetTyp.IsVisible ? AppResourceTexts.sprclosemaptypes : AppResourceTexts.sprshowmaptypes;
            };
            actionKartenTyp.GestureRecognizers.Add(kartenTypTapped);

            // Falls back to the street type name when nothing is stored.
            var mapType = SqlDatabase.getSetting<string>(0, userSetting.SettingType.StandardMapType, MapType.Street.ToString());
            
            // Base map is preferred for a stored "Basemap", in offline mode and for a kiosk
            // running as EasyClick; without base-map data these cases use the street type.
            if (mapType == "Basemap" || offlineMode || ( App.KioskGnr > 0 && App.ApplicationRunAs == App.AppRunAs.EasyClick ) )
            {
                if (hasBaseMap) // only show BaseMap if base map data is available at all 
                    mvp.ShowBaseMap = true;
                else
                    mvp.MapType = MapType.Street;
            }
            else
            {
                // The taps above only store MapType names besides "Basemap", so Enum.Parse can
                // read them back; any other string would make Enum.Parse throw.
                mvp.MapType = (MapType)Enum.Parse(typeof(MapType), mapType);
            }
            
            // Offline the map-type controls are hidden entirely.
            mapButtons.IsVisible = !offlineMode;
            
            StackLayout routeLayout = new StackLayout();

            routeLayout.VerticalOptions = LayoutOptions.CenterAndExpand;

            StackLayout QRDescLayout = new StackLayout();

            // The QR code side is 10% of the container height, e.g. 80 for a height of 800; it is
            // truncated to int for the encoder.
            var wvp = LayoutSettings.appContainerHeight * 0.1;

            ActionImage actionRoute = new ActionImage(LayoutSettings.LayoutImage.MapIconsStatic, FontAwesome.FARoute, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightMapIconStatic);
            AbsoluteLayout.SetLayoutBounds(actionRoute, new Rectangle(0.95, 10.1, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(actionRoute, AbsoluteLayoutFlags.XProportional);

            // The car and walking buttons both raise an empty bottom-sheet event on this view
            // first, then switch Caller to the matching route target with mapData or just the pin.
            BottomInfoSheetButton routeCar = new BottomInfoSheetButton(AppResourceTexts.lblRouteAnzeigen, FontAwesome.FACar, "ColorNavBarInaktiv", true);
            routeCar.HorizontalOptions = LayoutOptions.Center;
            routeCar.VerticalOptions = LayoutOptions.Center;
            routeCar.Tapped += delegate {

                OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());

                List<mapViewDataPin> mapClickData = new List<mapViewDataPin>();
                mapClickData.Add(mapPin);

                mapViewData pageView = new mapViewData();

                if (mapData != null)
                {
                    pageView = mapData;
                }
                else
                {
                    pageView.Pins = mapClickData;
                }

                Caller.OnSwitchContent(Caller, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.MapViewRouteCar, MapData = pageView });
            };
            
            BottomInfoSheetButton routeFoot = new BottomInfoSheetButton(AppResourceTexts.lblRouteAnzeigen, FontAwesome.FAWalking, "ColorNavBarInaktiv", true);
            routeFoot.HorizontalOptions = LayoutOptions.Center;
            routeFoot.VerticalOptions = LayoutOptions.Center;
            routeFoot.Tapped += delegate {
                
                OnSwitchContent(this, new LoadBottomInfoSheetEventArgs());

                List<mapViewDataPin> mapClickData = new List<mapViewDataPin>();
                mapClickData.Add(mapPin);

                mapViewData pageView = new mapViewData();

                if (mapData != null)
                {
                    pageView = mapData;
                }
                else
                {
                    pageView.Pins = mapClickData;
                }

                Caller.OnSwitchContent(Caller, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.MapViewRouteFoot, MapData = pageView });
            };
            
            // A 1-unit white vertical line between the route buttons and the QR column.
            BoxView seperate = new BoxView();
            seperate.WidthRequest = 1;
            seperate.HorizontalOptions = LayoutOptions.Center;
            seperate.VerticalOptions = LayoutOptions.Fill;
            seperate.Color = Color.White;

            TextLabel lblRouteMobile = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelActionInfoSheetMeldungRegular);
            lblRouteMobile.Text = AppResourceTexts.lblScanQRForRouteMobile;

            // One star row; the three children go into columns 0, 1 and 2, which the grid adds
            // implicitly.
            Grid routingGrid = new Grid();
            routingGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            routeLayout.Children.Add(routeCar);
            routeLayout.Children.Add(routeFoot);

            routingGrid.Children.Add(routeLayout, 0, 0);
            routingGrid.Children.Add(seperate, 1, 0);
            routingGrid.Children.Add(QRDescLayout, 2, 0);

            Location mapMarkLocation = new Location(mapPin.Latitude, mapPin.Longitude);
            // ToString follows the current culture, so a culture with a decimal comma yields 48,2;
            // replacing commas gives 48.2, the form the geo: URI needs.
            string longitudeStr = mapPin.Longitude.ToString();
            string latitudeStr = mapPin.Latitude.ToString();

            latitudeStr = latitudeStr.Replace(',', '.');
            longitudeStr = longitudeStr.Replace(',', '.');
            
            // Encodes a geo: URI with latitude first, so a phone scanning it can open the
            // location.
            ZXing.Net.Mobile.Forms.ZXingBarcodeImageView qrCode = new ZXingBarcodeImageView
            {
                BarcodeValue = $"geo:{latitudeStr},{longitudeStr}",
                BarcodeFormat = BarcodeFormat.QR_CODE,
                BarcodeOptions = new QrCodeEncodingOptions
                {
                    Height = (int)wvp,
                    Width = (int)wvp,
                },
                WidthRequest = wvp,
                HeightRequest = wvp,
                HorizontalOptions = LayoutOptions.Start,
            };

            QRDescLayout.Children.Add(qrCode);
            QRDescLayout.Children.Add(lblRouteMobile);
            
            var mapRouteTapped = new TapGestureRecognizer();
            // In an Android kiosk the routing grid with the QR code is shown in a bottom sheet
            // that stays open; elsewhere the platform maps app is opened at the pin, and any
            // exception shows a red, auto-hiding GPS notice instead.
            mapRouteTapped.Tapped += async (s, e) =>
            {
                if (App.KioskGnr > 0 && Device.RuntimePlatform == "Android")
                {
                    OnSwitchContent(null, new LoadBottomInfoSheetEventArgs { Content = routingGrid, Meldung = AppResourceTexts.lblNavigationKiosk.ToUpper(), FAMeldungIcon = FontAwesome.FAMapPin, AutoHide = false, EStatus = LoadBottomInfoSheetEventArgs.Status.Grey });
                }
                else
                {
                    try
                    {
                        await Xamarin.Essentials.Map.OpenAsync(mapMarkLocation);
                    }
                    catch
                    {
                        OnSwitchContent(null, new LoadBottomInfoSheetEventArgs { Meldung = AppResourceTexts.dlgCautionGPSnotFound, FAMeldungIcon = FontAwesome.FAMapPin, AutoHide = true, EStatus = LoadBottomInfoSheetEventArgs.Status.Red });
                    }
                }
            };
            actionRoute.GestureRecognizers.Add(mapRouteTapped);

            // On WPF a transparent BoxView covers the map and takes the taps; it always opens the
            // map view with just the pin, ignoring mapData, and no route button is added.
            if (Device.RuntimePlatform == "WPF")
            {
                BoxView ov = new BoxView();
                ov.BackgroundColor = Color.Transparent;
                TapGestureRecognizer ovTapped = new TapGestureRecognizer();
                ovTapped.Tapped += (s, e) =>
                {
                    List<mapViewDataPin> mapClickData = new List<mapViewDataPin>();
                    mapClickData.Add(mapPin);

                    mapViewData pageView = new mapViewData();

                    pageView.Pins = mapClickData;

                    Caller.OnSwitchContent(Caller, new LoadContentEventArgs() { Target = LoadContentEventArgs.SwitchTarget.MapView, MapData = pageView });
                };

                ov.GestureRecognizers.Add(ovTapped);
                
                AbsoluteLayout.SetLayoutBounds(mvp, new Rectangle(0.0, 0.0, 1.0, 1.0));
                AbsoluteLayout.SetLayoutFlags(mvp, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(ov, new Rectangle(0.0, 0.0, 1.0, 1.0));
                AbsoluteLayout.SetLayoutFlags(ov, AbsoluteLayoutFlags.All);

                mapOverlay.Children.Add(mvp);
                mapOverlay.Children.Add(ov);
                mapOverlay.Children.Add(mapButtons);

                return mapOverlay;
            }
            else
            {
                // Elsewhere the map sits inside mapLayout and the renderer's own MapClick handles
                // taps; the route button is placed at 95% of the width, 10.1 units from the top.
                AbsoluteLayout.SetLayoutBounds(mvp, new Rectangle(0.0, 0.0, 1.0, 1.0));
                AbsoluteLayout.SetLayoutFlags(mvp, AbsoluteLayoutFlags.SizeProportional);

                mapLayout.Children.Add(mvp);
                mapOverlay.Children.Add(mapLayout);
                mapOverlay.Children.Add(mapButtons);
                mapOverlay.Children.Add(actionRoute);

                return mapOverlay;
            }
        }
      
        /// <summary>
        /// Builds a dimmed full-screen overlay with a centered card: a header with title and close
        /// icon, then an icon column beside a text column with Bez in bold above Text. The caller
        /// adds the returned layout to a parent; closing hides it, moves it out of bounds and
        /// removes it from that parent.
        /// </summary>
        public AbsoluteLayout CreatePopupPanel(string HeaderText, string Bez, string Text, PopUpType Type)
        {
            // st is never added to the tree; the close handler only resets its padding, background
            // and accessibility.
            TorreviaStacklayout st = new TorreviaStacklayout();

            TorreviaAbsolutelayout overlayPopUp = new TorreviaAbsolutelayout();
            AbsoluteLayout.SetLayoutBounds(overlayPopUp, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(overlayPopUp, AbsoluteLayoutFlags.All);

            var tappedGoBack = new TapGestureRecognizer();
            FontAwesomeIconTextLabel imgClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
            imgClose.Text = FontAwesome.FATimes;
            imgClose.AltText = AppResourceTexts.sprclosewindow;            
            imgClose.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;

            // Hiding and removal go through Task.Run and then back to the main thread, so they run
            // only after this tap handler has returned.
            tappedGoBack.Tapped += (s, e) => {

                if (st != null)
                {
                    st.Padding = new Thickness(0, 0, 0, 0);
                    st.BackgroundColor = Color.Transparent;
                }
                
                Task.Run(() => {
                    Device.BeginInvokeOnMainThread(() => {
                        overlayPopUp.IsVisible = false;
                        st.RemoveAccessibility = true;
                        overlayPopUp.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        // Removal only happens when the parent's runtime type is exactly
                        // AbsoluteLayout; under any other parent, a derived type included, the
                        // overlay stays attached but hidden and out of bounds.
                        if (overlayPopUp.Parent != null && overlayPopUp.Parent.GetType() == typeof(AbsoluteLayout))
                            ((AbsoluteLayout)overlayPopUp.Parent).Children.Remove(overlayPopUp);
                    });
                });
            };

            // Black at 50% opacity, filling the overlay, dims what lies behind the card.
            AbsoluteLayout popUpOverlay = new AbsoluteLayout();
            popUpOverlay.BackgroundColor = Color.Black;
            AbsoluteLayout.SetLayoutBounds(popUpOverlay, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(popUpOverlay, AbsoluteLayoutFlags.All);
            popUpOverlay.Opacity = 0.5;

            StackLayout popUpMain = new StackLayout();
            popUpMain.VerticalOptions = LayoutOptions.Center;
            popUpMain.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            // Only the position is proportional, so the width is an absolute 90% of the container
            // width and the height follows the content.
            AbsoluteLayout.SetLayoutBounds(popUpMain, new Rectangle(0.5, 0.5, LayoutSettings.appContainerWidth * 0.9, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(popUpMain, AbsoluteLayoutFlags.PositionProportional);

            Grid headline = new Grid();
            headline.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
            headline.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            // An auto column for the title and a star column for the close icon, which is aligned
            // to its end.
            ColumnDefinition colHeadlineL = new ColumnDefinition();
            colHeadlineL.Width = GridLength.Auto;
            headline.ColumnDefinitions.Add(colHeadlineL);

            ColumnDefinition colHeadlineR = new ColumnDefinition();
            headline.ColumnDefinitions.Add(colHeadlineR);

            headline.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof (ThemeColor.ColorActionBar)));

            TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            lblHeader.VerticalOptions = LayoutOptions.Center;
            lblHeader.HorizontalOptions = LayoutOptions.Start;
            lblHeader.Text = HeaderText;

            headline.Children.Add(lblHeader, 0, 0);
            
            imgClose.GestureRecognizers.Add(tappedGoBack);
            imgClose.AltText = AppResourceTexts.sprclosewindow;

            AbsoluteLayout.SetLayoutBounds(imgClose, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgClose, AbsoluteLayoutFlags.PositionProportional);
            imgClose.VerticalOptions = LayoutOptions.Center;
            imgClose.HorizontalOptions = LayoutOptions.End;

            headline.Children.Add(imgClose, 1, 0);

            StackLayout popUpContent = new StackLayout();
            popUpContent.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
            popUpContent.Orientation = StackOrientation.Horizontal;
            popUpContent.WidthRequest = LayoutSettings.appContainerWidth * 0.9;

            StackLayout spLeft = new StackLayout() { Spacing = 0 };
            // Icon and text columns together take 90% of the container width: 15% plus 75% for
            // AugmentedReality, 25% plus 65% otherwise. The circle matches the icon column and the
            // glyph is 60% of it, e.g. width 400 gives a 100 circle with a 60 glyph for errors.
            spLeft.WidthRequest = LayoutSettings.appContainerWidth * (Type == PopUpType.AugmentedReality ? 0.15 : 0.25);
            spLeft.VerticalOptions = LayoutOptions.Center;
            spLeft.HorizontalOptions = LayoutOptions.Center;

            ActionImage aiPopUpType = new ActionImage(Type == PopUpType.AugmentedReality ? LayoutSettings.LayoutImage.ActionReadMore : LayoutSettings.LayoutImage.CircleMisc, FontAwesome.FAEye, Type == PopUpType.AugmentedReality ? LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionReadMore : LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularCircleMisc);
            aiPopUpType.CircleSize = LayoutSettings.appContainerWidth * (Type == PopUpType.AugmentedReality ? 0.15 : 0.25);
            aiPopUpType.CustomFontSize = aiPopUpType.CircleSize * 0.6;

            // Replaces the glyph passed to the constructor; the default branch only applies to
            // values outside the three enum members.
            switch (Type)
            {
                case PopUpType.Error:
                    aiPopUpType.FAText = FontAwesome.FAAward;
                    break;

                case PopUpType.Warning:
                    aiPopUpType.FAText = FontAwesome.FAExclamationTriangle;
                    break;

                case PopUpType.AugmentedReality:
                    aiPopUpType.FAText = FontAwesome.FAEye;
                    break;

                default:
                    aiPopUpType.FAText = FontAwesome.FAAward;
                    break;
            }
            aiPopUpType.VerticalOptions = LayoutOptions.Center;
            aiPopUpType.HorizontalOptions = LayoutOptions.Center;
            // The alt text names the popup's subject for screen readers.
            aiPopUpType.AltText = $"{AppResourceTexts.spriconfor} {Bez}";

            spLeft.Children.Add(aiPopUpType);
            popUpContent.Children.Add(spLeft);
            
            TextLabel lblPopupBeitragBez = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblPopupBeitragBez.Text = Bez;
            lblPopupBeitragBez.HorizontalOptions = LayoutOptions.Center;

            TextLabel lblPopupBeitragTxt = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewText);
            lblPopupBeitragTxt.Text = Text;
            lblPopupBeitragTxt.HorizontalOptions = LayoutOptions.Center;

            StackLayout spBeitrag = new StackLayout();
            spBeitrag.WidthRequest = LayoutSettings.appContainerWidth * (Type == PopUpType.AugmentedReality ? 0.75 : 0.65);
            spBeitrag.VerticalOptions = LayoutOptions.Center;
            spBeitrag.Orientation = StackOrientation.Vertical;
            spBeitrag.HorizontalOptions = LayoutOptions.End;

            spBeitrag.Children.Add(lblPopupBeitragBez);
            spBeitrag.Children.Add(lblPopupBeitragTxt);

            popUpContent.Children.Add(spBeitrag);

            overlayPopUp.Children.Add(popUpOverlay);

            popUpMain.Children.Add(headline);

            // The content scrolls so long texts stay reachable inside the card while the header
            // stays fixed.
            var arPopupScrollView = new ScrollView
            {
                Content = popUpContent
            };

            popUpMain.Children.Add(arPopupScrollView);

            overlayPopUp.Children.Add(popUpMain);

            return overlayPopUp;
        }

        /// <summary>
        /// ActionValue must be a List&lt;string&gt; of exactly three entries: title, logo source
        /// and provider URL; anything else, a derived list type included, returns an empty layout.
        /// The card shows the title, the logo and, outside kiosk mode, a button that opens the URL.
        /// </summary>
        public AbsoluteLayout CreateProviderPopupPanel(string HeaderText, MasterDetailView.ActionLoadEventArgs action)
        {
            if (action == null || action.ActionValue == null || action.ActionValue.GetType() != typeof(List<string>) || ((List<string>)action.ActionValue).Count() != 3)
                return new AbsoluteLayout();

            // As in CreatePopupPanel, st is a detached helper touched only by the close handlers.
            TorreviaStacklayout st = new TorreviaStacklayout();
            TorreviaAbsolutelayout overlayPopUp = new TorreviaAbsolutelayout();
            
            AbsoluteLayout.SetLayoutBounds(overlayPopUp, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(overlayPopUp, AbsoluteLayoutFlags.All);

            var tappedGoBack = new TapGestureRecognizer();
            FontAwesomeIconTextLabel imgClose = LayoutSettings.getFontAwesomeIconsLabel(LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeLightActionClose);
            imgClose.Text = FontAwesome.FATimes;
            imgClose.AltText = AppResourceTexts.sprclosewindow;
            imgClose.CustomFontSize = LayoutSettings.appContainerHeight * 0.041;
            
            tappedGoBack.Tapped += (s, e) => {

                if (st != null)
                {
                    st.Padding = new Thickness(0, 0, 0, 0);
                    st.BackgroundColor = Color.Transparent;
                }

                Task.Run(() => {
                    Device.BeginInvokeOnMainThread(() => {
                        overlayPopUp.IsVisible = false;
                        st.RemoveAccessibility = true;
                        overlayPopUp.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                        if (overlayPopUp.Parent != null && overlayPopUp.Parent.GetType() == typeof(AbsoluteLayout))
                            ((AbsoluteLayout)overlayPopUp.Parent).Children.Remove(overlayPopUp);
                    });
                });
            };
            
            AbsoluteLayout popUpOverlay = new AbsoluteLayout();
            popUpOverlay.BackgroundColor = Color.Black;
            AbsoluteLayout.SetLayoutBounds(popUpOverlay, new Rectangle(0.0, 0.0, 1.0, 1.0));
            AbsoluteLayout.SetLayoutFlags(popUpOverlay, AbsoluteLayoutFlags.All);
            popUpOverlay.Opacity = 0.5;

            StackLayout popUpMain = new StackLayout();
            popUpMain.VerticalOptions = LayoutOptions.Center;
            popUpMain.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorWhite)));
            AbsoluteLayout.SetLayoutBounds(popUpMain, new Rectangle(0.5, 0.5, LayoutSettings.appContainerWidth * 0.9, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(popUpMain, AbsoluteLayoutFlags.PositionProportional);
            
            Grid headline = new Grid();
            headline.HeightRequest = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
            headline.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));

            ColumnDefinition colHeadlineL = new ColumnDefinition();
            colHeadlineL.Width = GridLength.Auto;
            headline.ColumnDefinitions.Add(colHeadlineL);

            ColumnDefinition colHeadlineR = new ColumnDefinition();
            headline.ColumnDefinitions.Add(colHeadlineR);

            headline.SetBinding(VisualElement.BackgroundColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBar)));

            TextLabel lblHeader = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailHeaderTitle);
            lblHeader.SetBinding(Label.TextColorProperty, ThemeColor.Instance.GetBinding<ThemeColor>(nameof(ThemeColor.ColorActionBarText)));
            lblHeader.VerticalOptions = LayoutOptions.Center;
            lblHeader.HorizontalOptions = LayoutOptions.Start;
            lblHeader.Text = HeaderText;

            headline.Children.Add(lblHeader, 0, 0);

            imgClose.GestureRecognizers.Add(tappedGoBack);
            imgClose.AltText = AppResourceTexts.sprclosewindow;

            AbsoluteLayout.SetLayoutBounds(imgClose, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(imgClose, AbsoluteLayoutFlags.PositionProportional);
            imgClose.VerticalOptions = LayoutOptions.Center;
            imgClose.HorizontalOptions = LayoutOptions.End;

            headline.Children.Add(imgClose, 1, 0);

            StackLayout popUpContent = new StackLayout();
            popUpContent.Padding = new Thickness(LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingTop), LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight), LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailSpacingBot));
            popUpContent.Orientation = StackOrientation.Vertical;
            popUpContent.WidthRequest = LayoutSettings.appContainerWidth * 0.9;

            TextLabel lblHeaderInternal = LayoutSettings.getLayoutLabel(LayoutSettings.LabelLayout.LabelDetailViewTextBold);
            lblHeaderInternal.Text = ((List<string>)action.ActionValue)[0];
            lblHeaderInternal.HorizontalOptions = LayoutOptions.Center;

            ImageSourceValueConverter ivc = new ImageSourceValueConverter();

            CachedImageFF extlogo = new CachedImageFF(false, true, null);

            // Runs before the source is chosen, because the URL resize below reads the logo's
            // WidthRequest and HeightRequest.
            LayoutSettings.setLayoutImage(extlogo, LayoutSettings.LayoutImage.ExtLogo);

            // A source containing "http" is loaded through a resized URL, any other non-null value
            // as a local file; null leaves the logo without a source.
            if (((List<string>)action.ActionValue)[1] != null)
            {
                if (((List<string>)action.ActionValue)[1].Contains("http"))
                    extlogo.UrlSource = ivc.getResizedImageUrl(((List<string>)action.ActionValue)[1], (int)extlogo.WidthRequest, (int)extlogo.HeightRequest, false, true);
                else
                    extlogo.Source = ImageSource.FromFile(((List<string>)action.ActionValue)[1]);
            }
            
            extlogo.HorizontalOptions = LayoutOptions.Center;

            StackLayout spPopupContent = new StackLayout();
            // The inner width is the popup content width minus the left and right spacing, i.e.
            // the width inside its padding.
            spPopupContent.WidthRequest = popUpContent.WidthRequest - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingLeft) - LayoutSettings.getLayoutWidth(LayoutSettings.LayoutWidth.ContentSpacingRight);
            spPopupContent.VerticalOptions = LayoutOptions.Center;
            spPopupContent.Orientation = StackOrientation.Vertical;
            spPopupContent.HorizontalOptions = LayoutOptions.Center;

            ActionImage aiPopup = null;

            // The provider button and the logo tap exist only when KioskGnr is 0 and a URL is
            // present.
            if (App.KioskGnr == 0)
            {
                if (((List<string>)action.ActionValue)[2] != null)
                {
                    aiPopup = new ActionImage(LayoutSettings.LayoutImage.ActionHotButton, FontAwesome.FAAngleRight, LayoutSettings.IconTextLabelLayout.IconTextLabelFontAwesomeRegularActionRight);
                    aiPopup.CircleSize = LayoutSettings.getLayoutHeight(LayoutSettings.LayoutHeight.DetailHeader);
                    aiPopup.AltText = AppResourceTexts.sprbtnmehr;
                    aiPopup.HorizontalOptions = LayoutOptions.End;

                    var tappedProviderUrl = new TapGestureRecognizer();
                    // Closes the popup at once on the main thread, then raises a Web action with
                    // the URL on this view; the logo shares the same recognizer, so both taps
                    // behave alike.
                    tappedProviderUrl.Tapped += (s, e) => {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            overlayPopUp.IsVisible = false;
                            st.RemoveAccessibility = true;
                            overlayPopUp.TranslationX = -LayoutSettings.appContainerOutOfBounds;
                            if (overlayPopUp.Parent != null && overlayPopUp.Parent.GetType() == typeof(AbsoluteLayout))
                                ((AbsoluteLayout)overlayPopUp.Parent).Children.Remove(overlayPopUp);

                            OnSwitchContent(this, new MasterDetailView.ActionLoadEventArgs() { TypeOfAction = MasterDetailView.ActionType.Web, ActionValue = ((List<string>)action.ActionValue)[2] });
                        });
                    };

                    aiPopup.GestureRecognizers.Add(tappedProviderUrl);
                    extlogo.GestureRecognizers.Add(tappedProviderUrl);
                }
            }

            spPopupContent.Children.Add(lblHeaderInternal);
            spPopupContent.Children.Add(extlogo);

            if (aiPopup != null)
            {
                spPopupContent.Children.Add(aiPopup);
            }
            
            popUpContent.Children.Add(spPopupContent);
            
            overlayPopUp.Children.Add(popUpOverlay);

            popUpMain.Children.Add(headline);

            var arPopupScrollView = new ScrollView
            {
                Content = popUpContent
            };

            popUpMain.Children.Add(arPopupScrollView);

            overlayPopUp.Children.Add(popUpMain);

            return overlayPopUp;
        }

        /// <summary>
        /// Finds the municipality nearest to the current GPS position among those in gmdFilter and
        /// passes its number to ev. The callback given to CheckPermission calls this method again
        /// with the grant result as allowed, and false ends that call without work. ev is not
        /// invoked when permission is missing, no location is known, the municipality list is empty
        /// or nothing in the filter matches.
        /// </summary>
        public void GetNearestGemeindeForFilter(IEnumerable<int> gmdFilter, EventHandler<int> ev, bool allowed = true)
        {
            if (allowed)
            {
            if (App.CheckPermission(new[] { App.AppPermission.Location }, false, granted => { GetNearestGemeindeForFilter(gmdFilter, ev, granted); }))
            {
                    App.GpsLocation currentLocation = App.GetGpsLocation(false);

                    if (currentLocation != null)
                    {
                var ignoreGemeinde = new GemeindeData(App.IndependentGnr);

                        var gemeindenlist = FavoritenView.gemeinden;

                        if (gemeindenlist != null && gemeindenlist.Any())
                        {
                            // Pairs every known municipality with every filter number, keeps the
                            // pairs whose numbers match and are positive, orders them by distance
                            // from the current position and takes the first number. Duplicate
                            // filter numbers only add equal pairs and do not change the result.
                            var nearestGemeinde = gemeindenlist.SelectMany(lst => gmdFilter, (lst, gm) => new { lst, gm }).Where(a => a.lst.Gnr == a.gm && a.gm > 0).OrderBy(
                                                a => gpsTools.Distance2Postition(currentLocation.lat, currentLocation.lng, a.lst.Latitude, a.lst.Longitude)).Select(
                                                    a => new List<int> { a.lst.Gnr }).Take(1).FirstOrDefault();
                            
                            if (nearestGemeinde != null && nearestGemeinde.Any())
                            {
                                ev(this, nearestGemeinde.FirstOrDefault());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Item.GemeindeName from the first filter entry whose Value, unboxed as int, equals
        /// the item's positive number; each Value must hold an int or the cast throws, and with no
        /// match the existing name stays. additionalText is then appended after ", " only when a
        /// name is present: name A plus B gives "A, B", no name gives "B".
        /// </summary>
        public void SetGemeindename(List<ListBoxHelper.ListBoxEntry> gmdFilter, itemBase Item, string additionalText = null)
        {
            if (gmdFilter != null && Item.onrGnrAsInt > 0 && gmdFilter.Any(a => ((int)a.Value).Equals(Item.onrGnrAsInt)))
            {
                Item.GemeindeName = gmdFilter.FirstOrDefault(a => ((int)a.Value).Equals(Item.onrGnrAsInt)).Text;
            }
            if (!String.IsNullOrEmpty(additionalText))
            {
                Item.GemeindeName += (!String.IsNullOrEmpty(Item.GemeindeName) ? ", " : "") + additionalText;
            }
        }

        /// <summary>
        /// Posts to the main thread and raises a bottom-sheet message with a null sender; the text
        /// is upper-cased, so it must not be null. Red status shows an exclamation icon, every
        /// other status a check icon.
        /// </summary>
        public void ShowMessageInfoSheet(string text, bool autoHide, LoadBottomInfoSheetEventArgs.Status status)
        {
            Device.BeginInvokeOnMainThread(() => {
                OnSwitchContent(null, new LoadBottomInfoSheetEventArgs { Meldung = text.ToUpper(), FAMeldungIcon = status == LoadBottomInfoSheetEventArgs.Status.Red ? FontAwesome.FAExclamationCircle : FontAwesome.FACheckCircle, AutoHide = autoHide, EStatus = status });
            });
        }

        /// <summary>
        /// Same as the overload above, with a view shown inside the sheet.
        /// </summary>
        public void ShowMessageInfoSheet(string text, bool autoHide, LoadBottomInfoSheetEventArgs.Status status, View content)
        {
            Device.BeginInvokeOnMainThread(() => {
                OnSwitchContent(null, new LoadBottomInfoSheetEventArgs { Meldung = text.ToUpper(), FAMeldungIcon = status == LoadBottomInfoSheetEventArgs.Status.Red ? FontAwesome.FAExclamationCircle : FontAwesome.FACheckCircle, AutoHide = autoHide, EStatus = status, Content = content });
            });
        }

        /// <summary>
        /// Name of the property the platform sets when it attaches or removes this view's renderer.
        /// </summary>
        private const string RendererPropertyName = "Renderer";

        /// <summary>
        /// True between the appear and disappear notifications; it pairs them so each appear is
        /// followed by at most one disappear.
        /// </summary>
        private bool _didAppear;

        /// <summary>
        /// The first Renderer change while visible counts as appearing, and the next Renderer
        /// change after that as disappearing; if the view is invisible at the first change, nothing
        /// happens until a later change finds it visible. The flag flips before the await, so a
        /// change during the await is not taken for a second appear. Being async void, nobody waits
        /// for it, and exceptions from the hooks are caught and dropped.
        /// </summary>
        protected override async void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == RendererPropertyName && IsVisible && !_didAppear)
            {
                _didAppear = true;
                try
                {
                    await OnViewAppeared();
                }
                catch (Exception)
                {
                }
            }
            else if(propertyName == RendererPropertyName && _didAppear)
            {
                _didAppear = false;
                try
                {
                    await OnViewDisappeared();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// By default forwards to the binding context when it implements IContentViewModel and
        /// completes without work otherwise; overrides can replace this.
        /// </summary>
        public virtual async Task OnViewAppeared()
        {
            var contentViewModel = BindingContext as IContentViewModel;

            if (contentViewModel == null)
                return;
            
            await contentViewModel.OnViewAppeared();
        }

        /// <summary>
        /// Mirrors OnViewAppeared for the disappear notification.
        /// </summary>
        public virtual async Task OnViewDisappeared()
        {
            var contentViewModel = BindingContext as IContentViewModel;

            if (contentViewModel == null)
                return;
            
            await contentViewModel.OnViewDisappeared();
        }

        /// <summary>
        /// Sent with SetBarButtons; OnBarButtons always sets addButton false and barButtons to the
        /// full stored set.
        /// </summary>
        public class BarButtonEventArgs : EventArgs
        {
            public bool addButton;
            public MainPage.BarButtons barButtons;
        }

        public class ShowMapEventArgs : EventArgs
        {
            public bool showMap;
        }

        /// <summary>
        /// Raised with GoBack. A plain back carries no data; after a login that needs a second
        /// factor it carries the credentials and the preselected method for the 2FA view.
        /// </summary>
        public class GoBackEventArgs : EventArgs
        {
            /// <summary>
            /// OnGoBack's fallback instance leaves this false, the credential strings null and both
            /// ids 0.
            /// </summary>
            public bool IsLogin2FA { get; set; }
            public string CredUsername { get; set; }
            public string CredSalt { get; set; }
            public string CredPswHash { get; set; }
            public bool CredRemember { get; set; }
            public int Preselected2FAMethodId { get; set; }
            public int Preselected2FAMethodGnr { get; set; }
        }

        /// <summary>
        /// Payload a view may pass to OnContentLoaded; that method accepts any EventArgs, so
        /// handlers may get this type, another one or null.
        /// </summary>
        public class ContentLoadedEventArgs : EventArgs
        {
            public bool loadSuccess;
            public Gem2GoHttpConnection connection;
            public object data;
        }
    }
}
