/*
 * Maps a jsonGemeindeInfo onto bindable properties for one info record: name, address, contact,
 * coordinates, opening hours and map icon. loadJsonData copies each json field once, a few under
 * different names (bez to Bezeichnung, str to Strasse, welcometext to WelcomeTxt). It also casts
 * the integer open to Oeffnungsstatus. The itemBase hooks show Bezeichnung as title, AmtsBez as
 * subtitle and StdFoto as image. OpenColor and SubVisible turn the opening status into display
 * state.
 */
using zentero.data.json;
using SQLite;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class gemeindeinfoItem : itemBase
    {
        string _Bezeichnung;
        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        string _StdFoto;
        public string StdFoto { get { return _StdFoto; } set { SetProperty(ref _StdFoto, value); } }
        string _Ortname;
        public string Ortname { get { return _Ortname; } set { SetProperty(ref _Ortname, value); } }
        string _AmtsBez;
        public string AmtsBez { get { return _AmtsBez; } set { SetProperty(ref _AmtsBez, value); } }
        string _Plz;
        public string Plz { get { return _Plz; } set { SetProperty(ref _Plz, value); } }
        string _Ort;
        public string Ort { get { return _Ort; } set { SetProperty(ref _Ort, value); } }
        string _Strasse;
        public string Strasse { get { return _Strasse; } set { SetProperty(ref _Strasse, value); } }
        string _Zeiten;
        public string Zeiten { get { return _Zeiten; } set { SetProperty(ref _Zeiten, value); } }
        string _WelcomeTxt;
        public string WelcomeTxt { get { return _WelcomeTxt; } set { SetProperty(ref _WelcomeTxt, value); } }
        string _Url;
        public string Url { get { return _Url; } set { SetProperty(ref _Url, value); } }
        string _KontaktDaten;
        public string KontaktDaten { get { return _KontaktDaten; } set { SetProperty(ref _KontaktDaten, value); } }
        string _GemeindeBeschreibung;
        public string GemeindeBeschreibung { get { return _GemeindeBeschreibung; } set { SetProperty(ref _GemeindeBeschreibung, value); } }
        string _Tel1;
        public string Tel1 { get { return _Tel1; } set { SetProperty(ref _Tel1, value); } }
        string _Tel2;
        public string Tel2 { get { return _Tel2; } set { SetProperty(ref _Tel2, value); } }
        /// <summary>
        /// Text coordinates from lat and lng. Latitude and Longitude below come from separate
        /// numeric json fields and are not derived from these strings.
        /// </summary>
        string _Lat;
        public string Lat { get { return _Lat; } set { SetProperty(ref _Lat, value); } }
        string _Lng;
        public string Lng { get { return _Lng; } set { SetProperty(ref _Lng, value); } }
        double _Latitude;
        public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }
        double _Longitude;
        public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }
        string _Email;
        public string Email { get { return _Email; } set { SetProperty(ref _Email, value); } }
        string _ZertifizierteEmail;
        public string ZertifizierteEmail { get { return _ZertifizierteEmail; } set { SetProperty(ref _ZertifizierteEmail, value); } }
        string _Oeffnungszeitenue;
        public string Oeffnungszeitenue { get { return _Oeffnungszeitenue; } set { SetProperty(ref _Oeffnungszeitenue, value); } }
        string _Oeffnungszeiten;
        public string Oeffnungszeiten { get { return _Oeffnungszeiten; } set { SetProperty(ref _Oeffnungszeiten, value); } }
        /// <summary>
        /// Holds the raw cast of the json open integer, so a value matching no enum member is
        /// possible; it falls into the default branch of OpenColor.
        /// </summary>
        Oeffnungsstatus _Oeffnungsstatus;
        public Oeffnungsstatus Oeffnungsstatus { get { return _Oeffnungsstatus; } set { SetProperty(ref _Oeffnungsstatus, value); } }
        string _Oeffnungstext;
        public string Oeffnungstext { get { return _Oeffnungstext; } set { SetProperty(ref _Oeffnungstext, value); } }
        string _VorHtml;
        public string VorHtml { get { return _VorHtml; } set { SetProperty(ref _VorHtml, value); } }
        string _MapIcon;
        public string MapIcon { get { return _MapIcon; } set { SetProperty(ref _MapIcon, value); } }
        string _MapIconDesc;
        public string MapIconDesc { get { return _MapIconDesc; } set { SetProperty(ref _MapIconDesc, value); } }
        [Ignore]
        public Xamarin.Forms.Color OpenColor
        {
            get
            {
                // Open gives Green, closed gives Red and anything else gives Transparent. The same
                // mapping is written out separately in gemeindebetriebItem, so changing one copy
                // does not change the other.
                switch (Oeffnungsstatus)
                {
                    case zentero.data.sql.Oeffnungsstatus.open:
                        return Xamarin.Forms.Color.Green;
                    case zentero.data.sql.Oeffnungsstatus.closed:
                        return Xamarin.Forms.Color.Red;
                    default:
                        return Xamarin.Forms.Color.Transparent;
                }
            }
        }

        [Ignore]
        public bool SubVisible
        {
            // True only for open or closed status. It is derived from OpenColor rather than from
            // the status directly, so it follows any change to the color mapping.
            get
            {
                return OpenColor != Xamarin.Forms.Color.Transparent;
            }
        }


        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            // The subtitle is AmtsBez, whereas gemeindebetriebItem returns no subtitle.
            return AmtsBez;
        }

        protected override string getImage()
        {
            return StdFoto;
        }
        /// <summary>
        /// Returns false without touching any property when source is not a jsonGemeindeInfo.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGemeindeInfo)
            {
                jsonGemeindeInfo jitem = source as jsonGemeindeInfo;
                Bezeichnung = jitem.bez;
                Ortname = jitem.ortname;
                AmtsBez = jitem.amtsbez;
                Plz = jitem.plz;
                Ort = jitem.ort;
                // Strasse is filled from the json field str; the phone and email fields come from
                // their lowercase counterparts.
                Strasse = jitem.str;
                Zeiten = jitem.zeiten;
                WelcomeTxt = jitem.welcometext;
                Url = jitem.url;
                KontaktDaten = jitem.kontaktdaten;
                GemeindeBeschreibung = jitem.gemeindebeschreibung;
                Tel1 = jitem.tel1;
                Tel2 = jitem.tel2;
                Lat = jitem.lat;
                Lng = jitem.lng;
                Latitude = jitem.latitude;
                Longitude = jitem.longitude;
                Email = jitem.email;
                ZertifizierteEmail = jitem.zertifizierteemail;
                Oeffnungszeitenue = jitem.oeffnungszeitenue;
                Oeffnungszeiten = jitem.oeffnungszeiten;
                Oeffnungsstatus = (Oeffnungsstatus)jitem.open;
                Oeffnungstext = jitem.opentext;
                VorHtml = jitem.vorhtml;
                MapIcon = jitem.mapicon;
                MapIconDesc = jitem.mapicondesc;
                // Both branches read jitem.stdfoto, so jsonIsList has no effect on the result.
                if (jsonIsList)
                {
                    StdFoto = jitem.stdfoto;
                }
                else
                {
                    StdFoto = jitem.stdfoto;
                }
                return true;
            }
            return false;
        }
    }
}
