/*
 * Turns a route entry from JSON into a displayable item and keeps a per-point progress table in
 * SqlDatabase in step with it. loadJsonData accepts only a jsonRouteListItem and copies its scalar
 * fields. If the route has points, it reads the stored progress rows for this Gnr and the stored
 * SNUser and SNEmail settings, and marks the route's rows inactive. It then picks a start point,
 * rotates the point list to begin there, and writes one active row per point with its new
 * position. Last, it parses the polygon string into gpsLocation entries, while the title, subtitle
 * and image overrides read bez, punkteBez and foto.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data.json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace zentero.data.sql
{
    /// <summary>
    /// Each public property reads its private field and writes through itemBase.SetProperty;
    /// loadJsonData is the one place in this class that fills them from a source.
    /// </summary>
    public class schnitzeljagdItem : itemBase
    {
        #region variables
        private string _bez;
        private string _destination;
        /// <summary>
        /// Stays null unless the last load found a non-empty polygon string; it holds only the
        /// parts that parsed.
        /// </summary>
        private List<gpsLocation> _polygon;
        private string _web;
        private string _startort;
        private string _foto;
        private string _length;
        private string _time;
        private string _highest;
        private string _lowest;
        private string _text;
        private int _wildpaths;
        private int _garvalpaths;
        private int _asphaltpahts;
        private bool _familyfriendly;
        private int _difficulttypid;
        private bool _kinderwagentauglich;
        private bool _wildwasser;
        private bool _hindernisse;
        private bool _ladestation;
        private bool _beschilderung;
        private bool _gefahren;
        private bool _geraeumt;
        private string _bootstype;
        private double _Latitude;
        private double _Longitude;
        private string _strasse;
        private string _hnr;
        private string _plz;
        private string _ort;
        private string _anstieg;
        private int _punkte;
        /// <summary>
        /// Null when the JSON route had no points; otherwise in rotated order, each point carrying
        /// the user's stored earned points.
        /// </summary>
        private List<poiItem> _pois;
        private string _punkteBez;
        private string _MapIcon;
        private string _MapIconDesc;
        /// <summary>
        /// Compared against SchnitzelJagdTyp values in loadJsonData to decide whether the stored
        /// rows of this route are flagged as quiz rows.
        /// </summary>
        private int _schnitzeljagdtyp;
        private bool _schnitzeljagdNeustartErlaubt;
        #endregion

        #region properties
        public string bez
        {
            get => _bez;
            set => SetProperty(ref _bez, value);
        }
        public string destination
        {
            get => _destination;
            set => SetProperty(ref _destination, value);
        }
        public List<gpsLocation> polygon
        {
            get => _polygon;
            set => SetProperty(ref _polygon, value);
        }
        public string web
        {
            get => _web;
            set => SetProperty(ref _web, value);
        }
        public string startort
        {
            get => _startort;
            set => SetProperty(ref _startort, value);
        }
        public string foto
        {
            get => _foto;
            set => SetProperty(ref _foto, value);
        }
        public string length
        {
            get => _length;
            set => SetProperty(ref _length, value);
        }
        public string time
        {
            get => _time;
            set => SetProperty(ref _time, value);
        }
        public string highest
        {
            get => _highest;
            set => SetProperty(ref _highest, value);
        }
        public string lowest
        {
            get => _lowest;
            set => SetProperty(ref _lowest, value);
        }
        public string text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }
        public int wildpaths
        {
            get => _wildpaths;
            set => SetProperty(ref _wildpaths, value);
        }
        public int garvalpaths
        {
            get => _garvalpaths;
            set => SetProperty(ref _garvalpaths, value);
        }
        public int asphaltpahts
        {
            get => _asphaltpahts;
            set => SetProperty(ref _asphaltpahts, value);
        }
        public bool familyfriendly
        {
            get => _familyfriendly;
            set => SetProperty(ref _familyfriendly, value);
        }
        public int difficulttypid
        {
            get => _difficulttypid;
            set => SetProperty(ref _difficulttypid, value);
        }
        public bool kinderwagentauglich
        {
            get => _kinderwagentauglich;
            set => SetProperty(ref _kinderwagentauglich, value);
        }
        public bool wildwasser
        {
            get => _wildwasser;
            set => SetProperty(ref _wildwasser, value);
        }
        public bool hindernisse
        {
            get => _hindernisse;
            set => SetProperty(ref _hindernisse, value);
        }
        public bool ladestation
        {
            get => _ladestation;
            set => SetProperty(ref _ladestation, value);
        }
        public bool beschilderung
        {
            get => _beschilderung;
            set => SetProperty(ref _beschilderung, value);
        }
        public bool gefahren
        {
            get => _gefahren;
            set => SetProperty(ref _gefahren, value);
        }
        public bool geraeumt
        {
            get => _geraeumt;
            set => SetProperty(ref _geraeumt, value);
        }
        public string bootstype
        {
            get => _bootstype;
            set => SetProperty(ref _bootstype, value);
        }
        public double Latitude
        {
            get => _Latitude;
            set => SetProperty(ref _Latitude, value);
        }
        public double Longitude
        {
            get => _Longitude;
            set => SetProperty(ref _Longitude, value);
        }
        public string strasse
        {
            get => _strasse;
            set => SetProperty(ref _strasse, value);
        }
        public string hnr
        {
            get => _hnr;
            set => SetProperty(ref _hnr, value);
        }
        public string plz
        {
            get => _plz;
            set => SetProperty(ref _plz, value);
        }
        public string ort
        {
            get => _ort;
            set => SetProperty(ref _ort, value);
        }
        public string anstieg
        {
            get => _anstieg;
            set => SetProperty(ref _anstieg, value);
        }
        public int punkte
        {
            get => _punkte;
            set => SetProperty(ref _punkte, value);
        }
        public List<poiItem> pois
        {
            get => _pois;
            set => SetProperty(ref _pois, value);
        }
        public string punkteBez
        {
            get => _punkteBez;
            set => SetProperty(ref _punkteBez, value);
        }
        public string MapIcon
        {
            get => _MapIcon;
            set => SetProperty(ref _MapIcon, value);
        }
        public string MapIconDesc
        {
            get => _MapIconDesc;
            set => SetProperty(ref _MapIconDesc, value);
        }
        public int schnitzeljagdtyp
        {
            get => _schnitzeljagdtyp;
            set => SetProperty(ref _schnitzeljagdtyp, value);
        }
        public bool schnitzeljagdNeustartErlaubt
        {
            get => _schnitzeljagdNeustartErlaubt;
            set => SetProperty(ref _schnitzeljagdNeustartErlaubt, value);
        }
        #endregion

        #region override abstract memberss
        protected override string getTitle()
        {
            return bez;
        }

        /// <summary>
        /// punkteBez is not assigned by loadJsonData, so the subtitle is whatever was set on the
        /// property from outside.
        /// </summary>
        protected override string getSubTitle()
        {
            return punkteBez;
        }

        protected override string getImage()
        {
            return foto;
        }

        /// <summary>
        /// Returns false without touching any property when source is not a jsonRouteListItem;
        /// jsonIsList is only passed on to each poiItem.loadFromJson.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonRouteListItem)
            {
                var jsonItem = source as jsonRouteListItem;
                bez = jsonItem.bez;
                destination = jsonItem.destination;
                text = jsonItem.text;
                web = jsonItem.web;
                foto = jsonItem.foto;
                startort = jsonItem.startort;
                length = jsonItem.length;
                time = jsonItem.time;
                highest = jsonItem.highest;
                lowest = jsonItem.lowest;
                wildpaths = jsonItem.wildpaths;
                garvalpaths = jsonItem.garvalpaths;
                asphaltpahts = jsonItem.asphaltpahts;
                familyfriendly = jsonItem.familyfriendly;
                difficulttypid = jsonItem.difficulttypid;
                anstieg = jsonItem.anstieg;
                kinderwagentauglich = jsonItem.kinderwagentauglich;
                wildwasser = jsonItem.wildwasser;
                hindernisse = jsonItem.hindernisse;
                ladestation = jsonItem.ladestation;
                beschilderung = jsonItem.beschilderung;
                gefahren = jsonItem.gefahren;
                geraeumt = jsonItem.geraeumt;
                bootstype = jsonItem.bootstype;
                Latitude = jsonItem.latitude;
                Longitude = jsonItem.longitude;
                strasse = jsonItem.strasse;
                hnr = jsonItem.hnr;
                plz = jsonItem.plz;
                ort = jsonItem.ort;
                schnitzeljagdtyp = jsonItem.schnitzeljagdtyp;
                punkte = jsonItem.punkte;
                MapIcon = jsonItem.mapicon;
                MapIconDesc = jsonItem.mapicondesc;
                schnitzeljagdNeustartErlaubt = jsonItem.schnitzeljagdneustarterlaubt;
                // Cleared first so a route without points leaves pois null instead of keeping the
                // points of an earlier load.
                pois = null;
                if (jsonItem.pois != null && jsonItem.pois.Count > 0)
                {
                    // The stored nickname and e-mail settings both filter the progress query and
                    // are written into any row created below.
                    var snUser = SqlDatabase.getSetting(0, userSetting.SettingType.SNUser, "");
                    var snEmail = SqlDatabase.getSetting(0, userSetting.SettingType.SNEmail, "");
                    var sqlSchnitzelJagdItems = SqlDatabase.SchnitzelJagdList(Gnr, snUser, snEmail);
                    // Rows of this route only, in stored order; the null-conditional chain leaves
                    // the result null when the query returns null.
                    var sqlSchnitzelJagdItemsRoutes = sqlSchnitzelJagdItems?.Where(w => w.onrAsInt.Equals(jsonItem.onrAsInt))
                                                                            ?.OrderBy(o => o.reihung)
                                                                            .ToList();
                    var sortedPois = new List<jsonPoiListItem>();
                    // -1 means no stored row has matched a point of the current JSON yet.
                    int startIndex = -1;
                    if (sqlSchnitzelJagdItemsRoutes != null && sqlSchnitzelJagdItemsRoutes.Any())
                    {
                        // One pass does two jobs. The first row, in reihung order, whose poiOnr is
                        // still among the JSON points fixes the start index. Every stored row of
                        // the route is set inactive and saved, so rows for points dropped from the
                        // JSON stay inactive after the loop below reactivates the rest.
                        foreach (var sqlSchnitzelJagdItemsRoute in sqlSchnitzelJagdItemsRoutes)
                        {
                            if (startIndex == -1)
                            {
                                var currentPoiToStart = jsonItem.pois.FirstOrDefault(f => f.onrAsInt.Equals(sqlSchnitzelJagdItemsRoute.poiOnr));
                                if (currentPoiToStart != null)
                                {
                                    startIndex = jsonItem.pois.IndexOf(currentPoiToStart);
                                }
                            }
                            sqlSchnitzelJagdItemsRoute.aktiv = false;
                            SqlDatabase.SchnitzelJagdUpdate(sqlSchnitzelJagdItemsRoute);
                        }
                    }
                    // A stored start wins over randomStartPoi, so a random start is drawn only on
                    // a load with no matching stored row; because the start point is saved with
                    // reihung 1 below, later loads keep the same rotation.
                    if (startIndex >= 0 || jsonItem.randomStartPoi)
                    {
                        // Rotation example: with 5 points and start 2, the two loops give indexes
                        // 2, 3, 4, 0, 1. The upper bound of Random.Next is exclusive, so a random
                        // start lies between 0 and Count - 1.
                        int start = startIndex >= 0 ? startIndex : new Random().Next(0, jsonItem.pois.Count);
                        sortedPois = new List<jsonPoiListItem>();
                        for (int i = start; i < jsonItem.pois.Count; i++)
                        {
                            sortedPois.Add(jsonItem.pois[i]);
                        }
                        for (int i = 0; i < start; i++)
                        {
                            sortedPois.Add(jsonItem.pois[i]);
                        }
                    }
                    else
                    {
                        // With no stored order and no random start, the JSON order is used
                        // unchanged.
                        sortedPois = jsonItem.pois;
                    }
                    pois = new List<poiItem>();
                    var reihung = 1;
                    // Quiz routes are the three listed SchnitzelJagdTyp values; every row of this
                    // route gets the same flag.
                    var isQuiz = schnitzeljagdtyp == (int)SchnitzelJagdTyp.SNJWissensQuiz || schnitzeljagdtyp == (int)SchnitzelJagdTyp.SNJGeoQuiz || schnitzeljagdtyp == (int)SchnitzelJagdTyp.SNJGeoQuizmeFo;
                    foreach (var poi in sortedPois)
                    {
                        var needInsert = false;
                        var poiItem = new poiItem();
                        poiItem.loadFromJson(Gnr, jsonIsList, poi);
                        var sqlSchnitzelJagdItem = (schnitzeljagdUserPunkteItem)null;
                        // Rows are matched by point number and route number. A point with no row
                        // gets a new one with zero earned points, sent false and the current user
                        // settings, and that row is inserted instead of updated.
                        if (sqlSchnitzelJagdItems != null && sqlSchnitzelJagdItems.Any(a => a.poiOnr == poiItem.onrAsInt && a.onrAsInt == jsonItem.onrAsInt))
                        {
                            sqlSchnitzelJagdItem = sqlSchnitzelJagdItems.FirstOrDefault(f => f.poiOnr == poiItem.onrAsInt && f.onrAsInt == jsonItem.onrAsInt);
                        }
                        else
                        {
                            sqlSchnitzelJagdItem = new schnitzeljagdUserPunkteItem() { Gnr = Gnr, onr = jsonItem.onr, poiOnr = poiItem.onrAsInt, sent = false, userpunkte = 0, nickname = snUser, email = snEmail };
                            needInsert = true;
                        }
                        // Each row is refreshed from the point's current JSON data, so position,
                        // distances and points follow changes in the source.
                        sqlSchnitzelJagdItem.aktiv = true;
                        sqlSchnitzelJagdItem.Latitude = poiItem.Latitude;
                        sqlSchnitzelJagdItem.Longitude = poiItem.Longitude;
                        sqlSchnitzelJagdItem.maxDistance = poiItem.maxDistance;
                        sqlSchnitzelJagdItem.sicherheitsstufe = poiItem.sicherheitsstufe;
                        sqlSchnitzelJagdItem.punkte = poiItem.punkte;
                        sqlSchnitzelJagdItem.instanceId = poiItem.instanceId;
                        sqlSchnitzelJagdItem.beaconDistance = poiItem.beacondistance;
                        // reihung restarts at 1 on every load and counts along the rotated list,
                        // so the start point always gets 1.
                        sqlSchnitzelJagdItem.reihung = reihung;
                        sqlSchnitzelJagdItem.isQuiz = isQuiz;
                        // quizOnr is overwritten only for quiz routes; on other routes a row keeps
                        // whatever quizOnr it already had.
                        if (sqlSchnitzelJagdItem.isQuiz)
                        {
                            sqlSchnitzelJagdItem.quizOnr = poiItem.quizOnr;
                        }
                        // Earned points follow a changed point value, but zero stays zero. A row
                        // with userpunkte 10 whose point is now worth 15 gets 15, while a row with
                        // 0 keeps 0.
                        if (sqlSchnitzelJagdItem.userpunkte != 0 && sqlSchnitzelJagdItem.punkte != sqlSchnitzelJagdItem.userpunkte)
                        {
                            sqlSchnitzelJagdItem.userpunkte = sqlSchnitzelJagdItem.punkte;
                        }
                        // The point shown in the list carries the stored earned points.
                        poiItem.userpunkte = sqlSchnitzelJagdItem.userpunkte;
                        pois.Add(poiItem);
                        if (needInsert)
                        {
                            SqlDatabase.SchnitzelJagdAdd(sqlSchnitzelJagdItem);
                        }
                        else
                        {
                            SqlDatabase.SchnitzelJagdUpdate(sqlSchnitzelJagdItem);
                        }
                        reihung++;
                    }
                }
                polygon = null;
                // The polygon string is split on ';' and each part goes to
                // gpsLocation.readFromString; parts it rejects are skipped.
                if (!string.IsNullOrEmpty(jsonItem.polygon))
                {
                    polygon = new List<gpsLocation>();
                    var i = 1;
                    foreach (var pos in jsonItem.polygon.Split(';'))
                    {
                        // The counter advances for every part, parsed or not, so with three parts
                        // where the second fails the entries are titled Pos 1 and Pos 3.
                        var newpos = new gpsLocation() { Title = "Pos " + (i++).ToString() };
                        if (newpos.readFromString(pos))
                        {
                            polygon.Add(newpos);
                        }
                    }
                }
                // True for any jsonRouteListItem, even one with no points and no polygon.
                return true;
            }
            return false;
        }
        #endregion
    }
}
