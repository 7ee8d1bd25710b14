/*
 * Loads a list of municipal business entries from the server and shows them as list items,
 * optionally with a radius filter around the device position. loadListData fetches the list
 * synchronously and decides whether a radius slider can be offered: there must be coordinates,
 * App.KioskGnr must be 0, the location permission check must pass and a position must be found.
 * All UI work is then posted to the main thread. Without the slider every entry is added at once;
 * with it, the list is rebuilt through FilteredList each time the slider reports a new radius. The
 * gpsLocation, filterUmkreisSlider and umkreis fields carry that state between the load and the
 * slider handler, and getOnMapClickData turns the current Items into map pins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using FFImageLoading.Forms;
using FFImageLoading;
using static Gem2Go.App;
using static Gem2Go.views.MasterDetailView;

namespace Gem2Go.views
{
    public class gemeindebetriebListView : MasterListView
    {
        /// <summary>
        /// Device position read in loadListData; stays null when no position could be used, which
        /// makes FilteredList let every entry through.
        /// </summary>
        private App.GpsLocation gpsLocation;
        /// <summary>
        /// Created only when a position is available; whether it is set decides which branch
        /// loadListData takes on the main thread.
        /// </summary>
        private FilterUmkreisSlider filterUmkreisSlider;
        /// <summary>
        /// Radius last reported by the slider and passed to gpsTools.InRange; it stays -1 until the
        /// slider's first SelectionChanged.
        /// </summary>
        private int umkreis = -1;

        #region Konstruktor
        public gemeindebetriebListView() : base(true, false)
        {
        }
        #endregion

        #region Override Virtual
        protected override Boolean ListHasSubtitle()
        {
            return false;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.amtDetail;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // .Result blocks until the request returns; the request sends the tile GUID and type
            // id from the loading data.
            List<jsonGemeindeBetriebListItem> gemeindebetrieblist = connection.getDataList <jsonGemeindeBetriebListItem>(data.Funktion.ToString(),
                new KeyValuePair<String, String>("kachelgid", data.KachelGuid.ToString()),
                new KeyValuePair<String, String>("typ", data.TypoId.ToString())).Result;

            // A null result leaves the view empty, with no action bar items added.
            if (gemeindebetrieblist != null)
            {
                addActionBarItem(ActionType.ListAndMap);

                if (App.KioskGnr == 0)
                {
                    // A NaN latitude marks an entry without coordinates, so the radius filter is
                    // only offered when at least one entry can be placed.
                    if (gemeindebetrieblist.Any(a => !Double.IsNaN(a.latitude)))
                    {
                        if (CheckPermission(new AppPermission[] { AppPermission.Location }, false, null))
                        {
                            gpsLocation = GetGpsLocation(false);

                            if (gpsLocation != null)
                            {
                                filterUmkreisSlider = new FilterUmkreisSlider(AppResourceTexts.lblUmkreissuche);
                            }
                        }
                    }
                }



                Device.BeginInvokeOnMainThread(() =>
                {
                    List<View> filterViews = new List<View>();


                    if (filterUmkreisSlider != null)
                    {
                        filterViews.Add(filterUmkreisSlider);
                    }


                    if (filterViews.Any())
                    {
                        addActionBarItem(ActionType.Filter, null, AppResourceTexts.lblFilter, filterViews);

                        addActionsGrid();

                        if (filterUmkreisSlider != null)
                        {
                            // In this branch Items are filled only by this handler, so entries are
                            // listed once the slider raises SelectionChanged.
                            filterUmkreisSlider.SelectionChanged += (object s, TorreviaDragThumbEventArgs e) =>
                            {
                                umkreis = e.Value;

                                // Clears and rebuilds the whole list on every radius change, and
                                // recomputes whether any shown entry has both coordinates.
                                this.Items.Clear();
                                Boolean _hasMapData = false;
                                foreach (jsonGemeindeBetriebListItem w in FilteredList(gemeindebetrieblist))
                                {
                                    gemeindebetriebItem gbItem = new gemeindebetriebItem();
                                    gbItem.loadFromJson(connection.Gnr, true, w);

                                    this.Items.Add(gbItem);

                                    if (!Double.IsNaN(gbItem.Latitude) && !Double.IsNaN(gbItem.Longitude))
                                    {
                                        _hasMapData = true;
                                    }
                                }

                                // The map button is shown or removed to match the filtered list;
                                // for example, a radius that keeps only entries without
                                // coordinates removes it.
                                OnShowMap(_hasMapData);

                                if (_hasMapData)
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
                        // Without a filter the full list is added once and only OnShowMap is
                        // called; the map bar button is not touched here.
                        addActionsGrid();

                        Boolean _hasMapData = false;

                        foreach (jsonGemeindeBetriebListItem w in gemeindebetrieblist)
                        {
                            gemeindebetriebItem gbItem = new gemeindebetriebItem();
                            gbItem.loadFromJson(connection.Gnr, true, w);

                            this.Items.Add(gbItem);

                            if (!Double.IsNaN(gbItem.Latitude) && !Double.IsNaN(gbItem.Longitude))
                            {
                                _hasMapData = true;
                            }
                        }

                        OnShowMap(_hasMapData);
                    }

                });
            }
        }

        /// <summary>
        /// Builds one pin per current item that has both coordinates set; a pin's click action
        /// opens the amtDetail view for that item.
        /// </summary>
        public override mapViewData getOnMapClickData()
        {
            mapViewData _onMapClickData = new mapViewData();
            _onMapClickData.Pins = new List<mapViewDataPin>();

            foreach (gemeindebetriebItem g in this.Items)
            {
                if (!Double.IsNaN(g.Latitude) && !Double.IsNaN(g.Longitude))
                {
                    _onMapClickData.Pins.Add(new mapViewDataPin()
                    {
                        Latitude = g.Latitude,
                        Longitude = g.Longitude,
                        PinTitle = g.Title,
                        PinFoto = g.Foto,
                        PinIcon = g.MapIcon,
                        PinIconDesc = g.MapIconDesc,
                        ClickInfo = g.Text,
                        ClickActionData = new LoadContentEventArgs()
                        {
                            TargetFunktion = Gem2GoHttpConnection.Gem2GoFunktion.amtDetail,
                            SourceItemData = g,
                            Target = LoadContentEventArgs.SwitchTarget.GenericView
                        }
                    });
                }
            }

            return _onMapClickData;
        }


        #endregion

        #region Hilfsprozeduren
        private IEnumerable<jsonGemeindeBetriebListItem> FilteredList(List<jsonGemeindeBetriebListItem> gList)
        {
            // With no position every entry passes; otherwise an entry passes when gpsTools.InRange
            // accepts its coordinates against the device position and the current umkreis.
            return (gList.Where(w => gpsLocation == null ||
            (gpsLocation != null && zentero.data.gpsTools.InRange(gpsLocation.lat, gpsLocation.lng, w.latitude, w.longitude, umkreis))));
        }
        #endregion
    }
}
