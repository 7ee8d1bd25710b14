/*
 * Holds one calendar entry filled from a jsonKalenderListItem and exposes it through the itemBase
 * title, subtitle, image, link and list-date hooks. loadJsonData copies the JSON fields and pushes
 * the item's showtime flag into each entry of dates. Only when the source comes from a list does
 * it also take the object link and build child kalenderItem objects through loadFromJson. The
 * subtitle falls back from time to datum. The list-view date is the DateTime beginnDate rather
 * than the datum text.
 */
using System;
using System.Collections.Generic;
using zentero.data.json;
using Newtonsoft.Json;
using SQLite;

namespace zentero.data.sql
{
    /// <summary>
    /// Every property setter goes through SetProperty with its own backing field, so loading and
    /// direct assignment take the same path.
    /// </summary>
    public class kalenderItem : itemBase
    {

        #region Properties

        private string _bez;
        private string _text;
        private string _datum;
        /// <summary>
        /// Kept as a DateTime next to the datum string. getDateListViewDate returns this value, not
        /// datum.
        /// </summary>
        private DateTime _beginnDate;
        private string _time;

        private string _Datei;
        private string _DateiSize;
        private string _DateiBez;
        private string _DateiExtension;

        private string _foto;

        private bool _groupdate;

        private bool _showtime;
        private int _typid;
        private string _typbez;
        private string _typtext;

        private string _objekttyp;
        private int _objektlink;

        private string _interneInfo;

        private string _umweltprofislogo;
        private string _bavlogo;

        private string _providerurl;

        /// <summary>
        /// loadJsonData changes the entries of this list in place, setting ShowTimeToString on each
        /// to the item's showtime.
        /// </summary>
        private List<VeranstaltungDatum> _dates;

        /// <summary>
        /// Filled only by list loads whose JSON has at least one child. In every other case it
        /// keeps its current value, which is null on a new item.
        /// </summary>
        private List<kalenderItem> _kalenderitems;

        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

        public string text { get { return _text; } set { SetProperty(ref _text, value); } }

        public string datum { get { return _datum; } set { SetProperty(ref _datum, value); } }

        public DateTime beginnDate { get { return _beginnDate; } set { SetProperty(ref _beginnDate, value); } }

        public string time { get { return _time; } set { SetProperty(ref _time, value); } }

        public string Datei { get { return _Datei; } set { SetProperty(ref _Datei, value); } }

        public string DateiSize { get { return _DateiSize; } set { SetProperty(ref _DateiSize, value); } }

        public string DateiBez { get { return _DateiBez; } set { SetProperty(ref _DateiBez, value); } }

        public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }

        public string foto { get { return _foto; } set { SetProperty(ref _foto, value); } }
        public bool groupdate { get { return _groupdate; } set { SetProperty(ref _groupdate, value); } }
        public bool showtime { get { return _showtime; } set { SetProperty(ref _showtime, value); } }
        public int typid { get { return _typid; } set { SetProperty(ref _typid, value); } }
        public string typbez { get { return _typbez; } set { SetProperty(ref _typbez, value); } }
        public string typtext { get { return _typtext; } set { SetProperty(ref _typtext, value); } }

        public string objekttyp { get { return _objekttyp; } set { SetProperty(ref _objekttyp, value); } }
        public int objektlink { get { return _objektlink; } set { SetProperty(ref _objektlink, value); } }

        public string interneInfo { get { return _interneInfo; } set { SetProperty(ref _interneInfo, value); } }

        public string umweltprofislogo { get { return _umweltprofislogo; } set { SetProperty(ref _umweltprofislogo, value); } }

        public string bavlogo { get { return _bavlogo; } set { SetProperty(ref _bavlogo, value); } }

        public string providerurl { get { return _providerurl; } set { SetProperty(ref _providerurl, value); } }

        public List<VeranstaltungDatum> dates { get { return _dates; } set { SetProperty(ref _dates, value); } }

        public List<kalenderItem> kalenderitems { get { return _kalenderitems; } set { SetProperty(ref _kalenderitems, value); } }


        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return bez;
        }

        protected override string getSubTitle()
        {
            // time wins whenever it has text. A null or empty time shows datum instead, e.g. time
            // "" and datum "X" gives "X".
            if (String.IsNullOrEmpty(time)) { return datum; }
            return time;
        }

        protected override string getImage()
        {
            return foto;
        }

        /// <summary>
        /// Delegates to buildObjektlinkUrl. objektlink and objekttyp are set only by list loads, so
        /// after a detail-only load they hold whatever they held before (0 and null on a new item).
        /// </summary>
        public override string getObjektlinkUrl()
        {

            return buildObjektlinkUrl(objektlink, objekttyp);
        }

        /// <summary>
        /// Returns beginnDate boxed as object, so the list date is the parsed DateTime, not the
        /// display string.
        /// </summary>
        protected override object getDateListViewDate()
        {
            return beginnDate;
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Returns false without touching any property when source is not a jsonKalenderListItem.
        /// Only a matching source leads to true.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {

            if (source is zentero.data.json.jsonKalenderListItem)
            {

                zentero.data.json.jsonKalenderListItem item = source as zentero.data.json.jsonKalenderListItem;

                // List JSON carries the title in bez, detail JSON in name.
                bez = jsonIsList ? item.bez : item.name;

                text = item.text;
                groupdate = item.groupdate;
                showtime = item.showtime;
                typid = item.typid;
                typbez = item.typbez;
                typtext = item.typtext;
                interneInfo = item.interneInfo;
                dates = item.dates;
                // dates can be null in the JSON, and this guard skips the loop then. Otherwise
                // every entry gets the parent's showtime so its time display follows the item's
                // setting.
                if (dates != null)
                {
                    foreach (var date in dates)
                    {
                        date.ShowTimeToString = item.showtime;
                    }
                }

                datum = item.datum;
                beginnDate = item.dtBeginnDate;
                time = item.time;

                foto = item.foto;

                Datei = item.datei;
                DateiBez = item.dateibez;
                DateiSize = item.dateisize;
                DateiExtension = item.dateiextension;

                umweltprofislogo = item.umweltprofislogo;
                bavlogo = item.bavlogo;
                providerurl = item.providerurl;

                // Detail loads leave objekttyp, objektlink and kalenderitems untouched.
                if (jsonIsList) // viele Daten nur in Listen
                {
                    objekttyp = item.objekttyp;
                    objektlink = item.objektlink;
                    // A null or empty child list also leaves kalenderitems untouched instead of
                    // replacing it with an empty list.
                    if (item.kalenderitems != null && item.kalenderitems.Count > 0)
                    {
                        kalenderitems = new List<kalenderItem>();
                        foreach (var jsonKalender in item.kalenderitems)
                        {
                            kalenderItem i = new kalenderItem();

                            // Each child is a fresh kalenderItem loaded with this item's Gnr and
                            // the same jsonIsList flag. Children are appended in JSON order.
                            i.loadFromJson(Gnr, jsonIsList, jsonKalender);
                            kalenderitems.Add(i);
                        }
                    }
                }


                return true;
            }
            return false;
        }
        #endregion // Referenced Methods





    }
}
