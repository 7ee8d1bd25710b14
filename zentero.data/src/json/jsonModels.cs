/*
 * Models that carry event lists, event types, event registrations and interest groups in
 * serialized form, most of them deriving from jsonDataItem and sending their setters through the
 * inherited SetProperty. VeranstaltungDatum and VeranstaltungTyp are plain classes that a list
 * item holds in its dates and typs lists. VeranstaltungDatum also turns its start and end into
 * display text. For that text it reads the language setting through SqlDatabase to choose Italian
 * or German weekday names.
 */
using zentero.data.sql;
using static zentero.data.sql.userSetting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace zentero.data.json
{
    /// <summary>
    /// A line of text together with its display height. It uses auto-properties, so unlike the
    /// other jsonDataItem classes here, its setters do not go through SetProperty.
    /// </summary>
    [DataContract]
    public class jsonTextListItem : jsonDataItem
    {

        #region "properties"
        [DataMember]
        public string text { get; set; }

        /// <summary>
        /// The height the text takes when shown, as the server measures it.
        /// </summary>
        [DataMember]
        public int high { get; set; }

        #endregion
    }

    /// <summary>
    /// An event type with an id and a label. typid starts at -1 and bez starts as an empty string
    /// until a value is set.
    /// </summary>
    [DataContract]
    public class jsonTyp : jsonDataItem
    {

        #region "fields"
        private string _bez = "";
        private int _typid = -1;
        #endregion

        #region "properties"
        [DataMember]
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

        [DataMember]
        public int typid { get { return _typid; } set { SetProperty(ref _typid, value); } }

        #endregion
    }

    /// <summary>
    /// One event as shown in a list, with venue, contact and file data. Most string fields start as
    /// empty strings. _planungsstatus and the _datei fields start as null. The typs and dates lists
    /// start empty, while interessen and typids start as null.
    /// </summary>
    [DataContract]
    public class jsonVeranstaltungListItem : jsonDataItem
    {

        #region "fields"
        private string _bez = "";
        private string _logo = "";
        private string _datum = "";
        private DateTime _beginndate = DateTime.MinValue;
        private string _text = "";
        private string _adrstaettebez = "";
        private string _venue = "";
        private string _venuelink = "";
        private string _lat = "";
        private string _lng = "";
        private string _adrstrasse = "";
        private string _adrhnr = "";
        private string _adrplz = "";
        private string _adrort = "";
        private string _adrtel1 = "";
        private string _adrtel2 = "";
        private string _adremail = "";
        private string _adrlink = "";
        private string _adrlinkbez = "";
        private string _konAnrede = "";
        private string _kontitel = "";
        private string _konhtitel = "";
        private string _konvorname = "";
        private string _konnachname = "";
        private string _konveranstalter = "";
        private string _konstrasse = "";
        private string _konhnr = "";
        private string _konplz = "";
        private string _konort = "";
        private string _kontel1 = "";
        private string _kontel2 = "";
        private string _konemail = "";
        private string _konlink = "";
        private string _konlinkbez = "";
        private List<VeranstaltungTyp> _typs = new List<VeranstaltungTyp>();
        private List<VeranstaltungDatum> _daten = new List<VeranstaltungDatum>();
        private bool _groupdate = false;
        private bool _ganztaegigAnzeigen = false;
        private bool _showTime = false;
        private int _vagnr = 0;
        private string _planungsstatus;
        private string _datei;
        private string _dateisize;
        private string _dateibez;
        private string _dateiextension = "";
        private string _vorhtml = "";
        private string _mapicon = "";
        private string _mapicondesc = "";
        private string _shopurl = "";
        private string _anmeldeurl = "";
        private DateTime _anmeldenbis = DateTime.MinValue;
        private bool _intern = false;
        private bool _redirect = false;

        /// <summary>
        /// These two lists stay null until assigned, so callers must check for null here, unlike
        /// with typs and dates.
        /// </summary>
        private List<int> _interessen = null;
        private List<jsonTyp> _typids = null;

        #endregion

        #region "properties"

        [DataMember]
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

        /// <summary>
        /// Shares the _bez backing field with bez, so setting either one changes both. When both
        /// are serialized they carry the same value.
        /// </summary>
        [DataMember]
        [Obsolete]
        public string name { get { return _bez; } set { SetProperty(ref _bez, value); } }

        /// <summary>
        /// Turns an empty or unset logo into null when read, so the default "" is reported as null
        /// rather than as an empty string.
        /// </summary>
        [DataMember]
        public string logo { get { return !string.IsNullOrEmpty(_logo) ? _logo : null; } set { SetProperty(ref _logo, value); } }

        [DataMember]
        public string datum { get { return _datum; } set { SetProperty(ref _datum, value); } }

        [DataMember]
        public DateTime beginndate { get { return _beginndate; } set { SetProperty(ref _beginndate, value); } }

        [DataMember]
        public string text { get { return _text; } set { SetProperty(ref _text, value); } }

        [DataMember]
        public string adrstaettebez { get { return _adrstaettebez; } set { SetProperty(ref _adrstaettebez, value); } }

        [DataMember]
        public string venue { get { return _venue; } set { SetProperty(ref _venue, value); } }

        [DataMember]
        public string venuelink { get { return _venuelink; } set { SetProperty(ref _venuelink, value); } }

        [DataMember]
        public string lat { get { return _lat; } set { SetProperty(ref _lat, value); } }

        [DataMember]
        public string lng { get { return _lng; } set { SetProperty(ref _lng, value); } }

        [DataMember]
        public string adrstrasse { get { return _adrstrasse; } set { SetProperty(ref _adrstrasse, value); } }

        [DataMember]
        public string adrhnr { get { return _adrhnr; } set { SetProperty(ref _adrhnr, value); } }

        [DataMember]
        public string adrplz { get { return _adrplz; } set { SetProperty(ref _adrplz, value); } }

        [DataMember]
        public string adrort { get { return _adrort; } set { SetProperty(ref _adrort, value); } }

        [DataMember]
        public string adrtel1 { get { return _adrtel1; } set { SetProperty(ref _adrtel1, value); } }

        [DataMember]
        public string adrtel2 { get { return _adrtel2; } set { SetProperty(ref _adrtel2, value); } }

        [DataMember]
        public string adremail { get { return _adremail; } set { SetProperty(ref _adremail, value); } }

        [DataMember]
        public string adrlink { get { return _adrlink; } set { SetProperty(ref _adrlink, value); } }

        [DataMember]
        public string adrlinkbez { get { return _adrlinkbez; } set { SetProperty(ref _adrlinkbez, value); } }

        [DataMember]
        public string konAnrede { get { return _konAnrede; } set { SetProperty(ref _konAnrede, value); } }

        [DataMember]
        public string kontitel { get { return _kontitel; } set { SetProperty(ref _kontitel, value); } }

        [DataMember]
        public string konhtitel { get { return _konhtitel; } set { SetProperty(ref _konhtitel, value); } }

        [DataMember]
        public string konvorname { get { return _konvorname; } set { SetProperty(ref _konvorname, value); } }

        [DataMember]
        public string konnachname { get { return _konnachname; } set { SetProperty(ref _konnachname, value); } }

        [DataMember]
        public string konveranstalter { get { return _konveranstalter; } set { SetProperty(ref _konveranstalter, value); } }

        [DataMember]
        public string konstrasse { get { return _konstrasse; } set { SetProperty(ref _konstrasse, value); } }

        [DataMember]
        public string konhnr { get { return _konhnr; } set { SetProperty(ref _konhnr, value); } }

        [DataMember]
        public string konplz { get { return _konplz; } set { SetProperty(ref _konplz, value); } }

        [DataMember]
        public string konort { get { return _konort; } set { SetProperty(ref _konort, value); } }

        [DataMember]
        public string kontel1 { get { return _kontel1; } set { SetProperty(ref _kontel1, value); } }

        [DataMember]
        public string kontel2 { get { return _kontel2; } set { SetProperty(ref _kontel2, value); } }

        [DataMember]
        public string konemail { get { return _konemail; } set { SetProperty(ref _konemail, value); } }

        [DataMember]
        public string konlink { get { return _konlink; } set { SetProperty(ref _konlink, value); } }

        [DataMember]
        public string konlinkbez { get { return _konlinkbez; } set { SetProperty(ref _konlinkbez, value); } }

        [DataMember]
        public List<VeranstaltungTyp> typs { get { return _typs; } set { SetProperty(ref _typs, value); } }

        [DataMember]
        public List<VeranstaltungDatum> dates { get { return _daten; } set { SetProperty(ref _daten, value); } }

        [DataMember]
        public bool groupdate { get{ return _groupdate; } set{ SetProperty(ref _groupdate, value); } }

        [DataMember]
        public bool ganztaegiganzeigen { get { return _ganztaegigAnzeigen; } set { SetProperty(ref _ganztaegigAnzeigen, value); } }

        [DataMember]
        public bool showtime { get { return _showTime; } set { SetProperty(ref _showTime, value); } }

        [DataMember]
        public int vagnr { get { return _vagnr; } set { SetProperty(ref _vagnr, value); } }

        [DataMember]
        public string planungsstatus { get { return _planungsstatus; } set { SetProperty(ref _planungsstatus, value); } }

        [DataMember]
        public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }

        [DataMember]
        public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }

        [DataMember]
        public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }

        [DataMember]
        public string dateiextension { get { return _dateiextension; } set { SetProperty(ref _dateiextension, value); } }


        /// <summary>
        /// These are read-only views that parse the lat and lng strings through the inherited
        /// doubleFromString. They have no [DataMember] attribute, so under the class's DataContract
        /// they are not serialized.
        /// </summary>
        public double longitude => doubleFromString(lng);
        public double latitude => doubleFromString(lat);

        [DataMember]
        public string vorhtml { get { return _vorhtml; } set { SetProperty(ref _vorhtml, value); } }

        /// <summary>
        /// Keeps the unset value as exactly DateTime.MinValue instead of converting it, so callers
        /// can still compare against MinValue. Any other value goes through ToLocalTime, which
        /// treats a value of unspecified kind as UTC.
        /// </summary>
        public DateTime dtBeginnDate => beginndate != DateTime.MinValue ? beginndate.ToLocalTime() : DateTime.MinValue;

        [DataMember]
        public string mapicon { get { return _mapicon; } set { SetProperty(ref _mapicon, value); } }

        [DataMember]
        public string mapicondesc { get { return _mapicondesc; } set { SetProperty(ref _mapicondesc, value); } }

        [DataMember]
        public string shopurl { get { return _shopurl; } set { SetProperty(ref _shopurl, value); } }

        [DataMember]
        public string anmeldeurl { get { return _anmeldeurl; } set { SetProperty(ref _anmeldeurl, value); } }

        [DataMember]
        public List<int> interessen { get { return _interessen; } set { SetProperty(ref _interessen, value); } }

        [DataMember]
        public List<jsonTyp> typids { get { return _typids; } set { SetProperty(ref _typids, value); } }

        [DataMember]
        public DateTime anmeldenbis { get { return _anmeldenbis; } set { SetProperty(ref _anmeldenbis, value); } }

        [DataMember]
        public bool intern { get { return _intern; } set { SetProperty(ref _intern, value); } }

        [DataMember]
        public bool redirect { get { return _redirect; } set { SetProperty(ref _redirect, value); } }

        #endregion

    }

    /// <summary>
    /// One date range of an event. It renders as a weekday plus a date, optionally followed by an
    /// end date and a time span or an all-day note.
    /// </summary>
    public class VeranstaltungDatum
    {
        #region "fields"
        private DateTime _datumvon;
        private DateTime _datumbis;
        #endregion

        /// <summary>
        /// Both are composite format strings used by ToString. UntilEndOfDayFormatString receives
        /// the start time as {0}. AllDayLongFormatString is appended as plain text.
        /// </summary>
        public string UntilEndOfDayFormatString { get; set; }
        public string AllDayLongFormatString { get; set; }
        /// <summary>
        /// Defaults to true. Setting it to false suppresses the whole time or all-day part of
        /// ToString, leaving only the date or dates.
        /// </summary>
        private bool _ShowTimeToString = true;
        public bool ShowTimeToString { get => _ShowTimeToString; set { _ShowTimeToString = value; } }

        #region "properties"
        [DataMember]
        public DateTime datumvon { get { return _datumvon; } set { _datumvon = value; } }
        [DataMember]
        public DateTime datumbis { get { return _datumbis; } set { _datumbis = value; } }

        /// <summary>
        /// Both values are converted to local time, and an unspecified kind is treated as UTC. All
        /// weekday, hour and all-day checks below work on these local values.
        /// </summary>
        public DateTime dtVon => datumvon.ToLocalTime();

        public DateTime dtBis => datumbis.ToLocalTime();

        /// <summary>
        /// True only when the local start is at 00:00 (seconds are not checked) and the length is
        /// exactly 24 hours, or is whole days minus one minute or minus one second. For example,
        /// 00:00 to 23:59 the same day is 86340 s, so true. 00:00 to 23:59:59 the next day is
        /// 172799 s, and 172799 % 86400 = 86399, so true. 00:00 to 00:00 two days later is 48 h
        /// with remainder 0, so false.
        /// </summary>
        public bool isGanztaegig
        {
            get
            {
                var r = false;

                var d = dtBis.Subtract(dtVon);
                if (((d.TotalSeconds % 86400) == 86340 || (d.TotalSeconds % 86400) == 86399 || d.TotalHours == 24) && dtVon.Hour == 0 && dtVon.Minute == 0)
                    r = true;

                return r;
            }
        }

        /// <summary>
        /// Chooses the compact one-line form, an abbreviated weekday with a dot and no line breaks.
        /// False gives the long form, a full weekday with the time on a new line.
        /// </summary>
        public bool IsList { get; set; }
        #endregion


        /// <summary>
        /// Example with a start of 10:00 and an end of 12:00 on the same day, and ShowTimeToString
        /// true. The long form gives "&lt;weekday&gt; dd.MM.yyyy\r\n10:00 - 12:00". The list form
        /// gives "&lt;abbr&gt;. dd.MM.yyyy 10:00 - 12:00".
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();

            result.Append((IsList ? TextDay(dtVon) + "." : TextDayLong(dtVon)) + " " + dtVon.ToString("dd.MM.yyyy"));

            // The end date is added only for spans of 24 hours or more. So 22:00 to 02:00 the next
            // day (4 h) shows only the start date, followed by "22:00 - 02:00".
            if (dtBis.Subtract(dtVon).TotalHours >= 24)
                result.AppendFormat(" - {0}", (IsList ? TextDay(dtBis) + "." : TextDayLong(dtBis)) + " " + dtBis.ToString("dd.MM.yyyy"));


            if (ShowTimeToString)
            {
                if (!isGanztaegig)
                {
                    // In the long form the time starts on its own line. In the list form the
                    // leading space in the format below separates it instead.
                    if (!IsList) result.AppendFormat("{0}", "\r\n");

                    // An end of exactly 23:59:59 counts as open-ended when a format is set, and
                    // only the start time is shown. For example, a format "from {0}" with a start
                    // at 18:00 gives "from 18:00". The long form trims leading and trailing commas
                    // and spaces because the text stands on its own line. The list form keeps
                    // them, so the format can carry its own separator.
                    if (!string.IsNullOrEmpty(UntilEndOfDayFormatString) && 
                        dtBis.Hour == 23 && dtBis.Minute == 59 && dtBis.Second == 59)
                        result.AppendFormat(!IsList ? UntilEndOfDayFormatString.Trim(',',' ') : UntilEndOfDayFormatString,dtVon.ToString("HH:mm"));
                    else
                        result.AppendFormat((!IsList ? "" : " ") + "{0} - {1}", dtVon.ToString("HH:mm"), dtBis.ToString("HH:mm"));
                }
                else
                {
                    // An all-day range with no AllDayLongFormatString set adds nothing, so only
                    // the date or dates remain. The string is passed as the {0} argument, so
                    // braces inside it are not read as placeholders.
                    if (!string.IsNullOrEmpty(AllDayLongFormatString))
                    {
                        if (!IsList) result.AppendFormat("{0}", "\r\n");

                        result.AppendFormat("{0}", !IsList ? AllDayLongFormatString.Trim(',', ' ') : AllDayLongFormatString);
                    }
                }
            }

            return result.ToString();
        }
        /// <summary>
        /// Full weekday name. The setting is read with key 0 and a default of -1 on each call, and
        /// ToString can call it twice. Only the value 3 selects it-IT, where the first letter is
        /// upper-cased and the rest lower-cased. Any other value, including the default, gives
        /// de-DE names as they are.
        /// </summary>
        private string TextDayLong(DateTime dt)
        {
            if (SqlDatabase.getSetting<int>(0, SettingType.Language, -1) == 3)
            {
                CultureInfo info = new CultureInfo("it-IT");
                var s = dt.ToString("dddd", info);
                return char.ToUpper(s[0]) + s.Substring(1).ToLower();
            }
            else
                return dt.ToString("dddd", new CultureInfo("de-DE"));
        }
        /// <summary>
        /// Same language choice as TextDayLong, but with the abbreviated "ddd" name. ToString
        /// appends the trailing dot in the list form.
        /// </summary>
        private string TextDay(DateTime dt)
        {
            if (SqlDatabase.getSetting<int>(0, SettingType.Language, -1) == 3)
            {
                CultureInfo info = new CultureInfo("it-IT");
                var s = dt.ToString("ddd", info);
                return char.ToUpper(s[0]) + s.Substring(1).ToLower();
            }
            else
                return dt.ToString("ddd", new CultureInfo("de-DE"));

    }
    }

    /// <summary>
    /// A type entry of an event, held in jsonVeranstaltungListItem.typs. typbez reads and writes
    /// _bez. The values default to 0 and "".
    /// </summary>
    public class VeranstaltungTyp
    {

        #region "fields"
        private int _typid = 0;
        private string _bez = "";
        #endregion

        #region "properties"
        [DataMember]
        public string typbez { get { return _bez; } set { _bez = value; } }
        [DataMember]
        public int typid { get { return _typid; } set { _typid = value; } }
        #endregion
    }

    /// <summary>
    /// One registration for an event. datum starts at DateTime.MinValue until set, and the string
    /// fields start as null.
    /// </summary>
    [DataContract]
    public class jsonVeranstaltungAnmeldung : jsonDataItem
    {

        #region "fields"
        private int _benutzerOnr= 0;
        private DateTime _datum = DateTime.MinValue;
        private string _anmerkung;
        private string _vorname;
        private string _nachname;
        private int _statusTypId = 0;
        private string _abbreviation;
        private bool _isUser = false;
        #endregion

        #region "properties"
        [DataMember]
        public int benutzerOnr { get => _benutzerOnr; set => SetProperty(ref _benutzerOnr, value); }        
        [DataMember]
        public string anmerkung { get => _anmerkung; set => SetProperty(ref _anmerkung, value); }
        [DataMember]
        public string vorname { get => _vorname; set => SetProperty(ref _vorname, value); }
        [DataMember]
        public string nachname { get => _nachname; set => SetProperty(ref _nachname, value); }
        [DataMember]
        public int statusTypId { get => _statusTypId; set => SetProperty(ref _statusTypId, value); }
        [DataMember]
        public string abbreviation { get => _abbreviation; set => SetProperty(ref _abbreviation, value); }
        [DataMember]
        public bool isUser { get => _isUser; set => SetProperty(ref _isUser, value); }
        [DataMember]
        public DateTime datum { get => _datum; set => SetProperty(ref _datum, value); }
        #endregion
    }

    /// <summary>
    /// An interest group with a label, a member count and whether the current entry has this
    /// interest. Its string and count fields start at the type defaults (null and 0).
    /// </summary>
    [DataContract]
    public class jsonVereinsInteresse : jsonDataItem
    {

        #region "fields"
        private string _bez;
        private int _members;
        private bool _hasInteresse;
        private string _datum;
        private int _veranstaltungsCount;
        private int _newsCount;
        #endregion

        #region "properties"

        [DataMember]
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }

        [DataMember]
        public int members { get { return _members; } set { SetProperty(ref _members, value); } }

        [DataMember]
        public bool hasInteresse { get { return _hasInteresse; } set { SetProperty(ref _hasInteresse, value); } }

        [DataMember]
        public string datum { get { return _datum; } set { SetProperty(ref _datum, value); } }

        /// <summary>
        /// Unlike the members above, this count and newsCount have no [DataMember] attribute. So
        /// under the class's DataContract they are left out of serialization and are only set and
        /// read in code.
        /// </summary>
        public int veranstaltungsCount { get { return _veranstaltungsCount; } set { SetProperty(ref _veranstaltungsCount, value); }  }

        public int newsCount { get { return _newsCount; } set { SetProperty(ref _newsCount, value); }  }
        #endregion

    }
}
