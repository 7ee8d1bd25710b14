/*
 * Holds one sehenswuerdigkeit record as an itemBase and fills it from a
 * json.jsonSehenswuerdigkeitListItem. Every public property wraps a private backing field and
 * sends its setter through SetProperty. loadJsonData assigns through the properties rather than
 * the fields, so each copied value takes that path. The three get hooks give itemBase bez as the
 * title, foto as the image and no subtitle. loadJsonData is a type-guarded copy: for any other
 * source type it changes nothing and returns false.
 */
using SQLite;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace zentero.data.sql
{
    /// <summary>
    /// No SQLite attribute appears on this class or its members, so it declares no primary key,
    /// index or length limit of its own.
    /// </summary>
    public class sehenswuerdigkeitItem : itemBase
    {
        /// <summary>
        /// The lowercase fields from _bez to _konstadt match the JSON member names exactly.
        /// loadJsonData copies all of them in one block, except _foto, which it assigns last.
        /// </summary>
        private string _bez;
        private string _foto;
        private string _text;
        private string _kurztext;
        private string _oeffnungszeiten;
        /// <summary>
        /// _lat and _lng are strings and are independent of the double _Latitude and _Longitude.
        /// loadJsonData fills each pair from its own JSON members and converts neither into the
        /// other, so the two pairs can disagree if the source does.
        /// </summary>
        private string _lat;
        private string _lng;
        private string _logo;
        private string _adrvorname;
        private string _adrnachname;
        private string _adrfirma;
        private string _adrstrasse;
        private string _adrhnr;
        private string _adrplz;
        private string _adrort;
        private string _adrtel1;
        private string _adrtel2;
        private string _adremail;
        private string _adrlink;
        private string _adrlinkbez;
        private string _konstrasse;
        private string _konhnr;
        private string _konplz;
        private string _konstadt;
        /// <summary>
        /// As non-nullable doubles, _Latitude and _Longitude start at 0 and cannot record an absent
        /// value, unlike the string pair above.
        /// </summary>
        private double _Latitude;
        private double _Longitude;
        private string _VorHtml;
        private string _MapIcon;
        private string _MapIconDesc;
        private string _anfahrt;
        private string _produkte;
        private string _TypId;
        private string _Branchen;
        private string _BranchenUe;
        private string _Zeiten;
        /// <summary>
        /// The Vor… fields form one group, and the Kon…1 and Kon…2 fields form two parallel groups
        /// with identical members. Keep the two Kon groups aligned, both here and in the two
        /// matching runs of loadJsonData.
        /// </summary>
        private string _Vorstand;
        private string _VorFunktion;
        private string _VorTitel;
        private string _VorHTitel;
        private string _VorVorname;
        private string _VorNachname;
        private string _VorAdress;
        private string _VorStrasse;
        private string _VorHNr;
        private string _VorPlz;
        private string _VorOrt;
        private string _VorTel1;
        private string _VorEmail;
        private string _KonFunktion1;
        private string _KonTitel1;
        private string _KonHTitel1;
        private string _KonVorname1;
        private string _KonNachname1;
        private string _KonName1;
        private string _KonAdress1;
        private string _KonStrasse1;
        private string _KonHNr1;
        private string _KonPlz1;
        private string _KonOrt1;
        private string _KonTel1;
        private string _KonEmail1;
        private string _KonFunktion2;
        private string _KonTitel2;
        private string _KonHTitel2;
        private string _KonVorname2;
        private string _KonNachname2;
        private string _KonName2;
        private string _KonAdress2;
        private string _KonStrasse2;
        private string _KonHNr2;
        private string _KonPlz2;
        private string _KonOrt2;
        private string _KonTel2;
        private string _KonEmail2;
        /// <summary>
        /// _ShowKalendar and _ShowVa are nullable, so they can hold null as a third state distinct
        /// from false.
        /// </summary>
        private bool? _ShowKalendar;
        private bool? _ShowVa;
        /// <summary>
        /// _DateiSize is a string, so no numeric check or unit conversion happens when it is copied
        /// from the JSON.
        /// </summary>
        private string _Datei;
        private string _DateiBez;
        private string _DateiSize;
        private string _DateiExtension;
        private string _Oeffnungszeitenue;
        /// <summary>
        /// _Oeffnungsstatus is the only enum-typed field here; loadJsonData derives it from the
        /// JSON open value by a cast, not by a direct copy.
        /// </summary>
        private Oeffnungsstatus _Oeffnungsstatus;
        private string _Oeffnungstext;

        /// <summary>
        /// Each property reads its backing field directly and writes through SetProperty(ref field,
        /// value). To add a member you need a backing field, a property in this form and a copy
        /// line in loadJsonData.
        /// </summary>
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
        public string foto { get { return _foto; } set { SetProperty(ref _foto, value); } }
        public string text { get { return _text; } set { SetProperty(ref _text, value); } }
        public string kurztext { get { return _kurztext; } set { SetProperty(ref _kurztext, value); } }
        public string oeffnungszeiten { get { return _oeffnungszeiten; } set { SetProperty(ref _oeffnungszeiten, value); } }
        public string lat { get { return _lat; } set { SetProperty(ref _lat, value); } }
        public string lng { get { return _lng; } set { SetProperty(ref _lng, value); } }
        public string logo { get { return _logo; } set { SetProperty(ref _logo, value); } }
        public string adrvorname { get { return _adrvorname; } set { SetProperty(ref _adrvorname, value); } }
        public string adrnachname { get { return _adrnachname; } set { SetProperty(ref _adrnachname, value); } }
        public string adrfirma { get { return _adrfirma; } set { SetProperty(ref _adrfirma, value); } }
        public string adrstrasse { get { return _adrstrasse; } set { SetProperty(ref _adrstrasse, value); } }
        public string adrhnr { get { return _adrhnr; } set { SetProperty(ref _adrhnr, value); } }
        public string adrplz { get { return _adrplz; } set { SetProperty(ref _adrplz, value); } }
        public string adrort { get { return _adrort; } set { SetProperty(ref _adrort, value); } }
        public string adrtel1 { get { return _adrtel1; } set { SetProperty(ref _adrtel1, value); } }
        public string adrtel2 { get { return _adrtel2; } set { SetProperty(ref _adrtel2, value); } }
        public string adremail { get { return _adremail; } set { SetProperty(ref _adremail, value); } }
        public string adrlink { get { return _adrlink; } set { SetProperty(ref _adrlink, value); } }
        public string adrlinkbez { get { return _adrlinkbez; } set { SetProperty(ref _adrlinkbez, value); } }
        public string konstrasse { get { return _konstrasse; } set { SetProperty(ref _konstrasse, value); } }
        public string konhnr { get { return _konhnr; } set { SetProperty(ref _konhnr, value); } }
        public string konplz { get { return _konplz; } set { SetProperty(ref _konplz, value); } }
        public string konstadt { get { return _konstadt; } set { SetProperty(ref _konstadt, value); } }
        public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }
        public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }
        public string VorHtml { get { return _VorHtml; } set { SetProperty(ref _VorHtml, value); } }
        public string MapIcon { get { return _MapIcon; } set { SetProperty(ref _MapIcon, value); } }
        public string MapIconDesc { get { return _MapIconDesc; } set { SetProperty(ref _MapIconDesc, value); } }
        public string anfahrt { get { return _anfahrt; } set { SetProperty(ref _anfahrt, value); } }
        public string produkte { get { return _produkte; } set { SetProperty(ref _produkte, value); } }
        public string TypId { get { return _TypId; } set { SetProperty(ref _TypId, value); } }
        public string Branchen { get { return _Branchen; } set { SetProperty(ref _Branchen, value); } }
        public string BranchenUe { get { return _BranchenUe; } set { SetProperty(ref _BranchenUe, value); } }
        public string Zeiten { get { return _Zeiten; } set { SetProperty(ref _Zeiten, value); } }
        public string Vorstand { get { return _Vorstand; } set { SetProperty(ref _Vorstand, value); } }
        public string VorFunktion { get { return _VorFunktion; } set { SetProperty(ref _VorFunktion, value); } }
        public string VorTitel { get { return _VorTitel; } set { SetProperty(ref _VorTitel, value); } }
        public string VorHTitel { get { return _VorHTitel; } set { SetProperty(ref _VorHTitel, value); } }
        public string VorVorname { get { return _VorVorname; } set { SetProperty(ref _VorVorname, value); } }
        public string VorNachname { get { return _VorNachname; } set { SetProperty(ref _VorNachname, value); } }
        public string VorAdress { get { return _VorAdress; } set { SetProperty(ref _VorAdress, value); } }
        public string VorStrasse { get { return _VorStrasse; } set { SetProperty(ref _VorStrasse, value); } }
        public string VorHNr { get { return _VorHNr; } set { SetProperty(ref _VorHNr, value); } }
        public string VorPlz { get { return _VorPlz; } set { SetProperty(ref _VorPlz, value); } }
        public string VorOrt { get { return _VorOrt; } set { SetProperty(ref _VorOrt, value); } }
        public string VorTel1 { get { return _VorTel1; } set { SetProperty(ref _VorTel1, value); } }
        public string VorEmail { get { return _VorEmail; } set { SetProperty(ref _VorEmail, value); } }
        public string KonFunktion1 { get { return _KonFunktion1; } set { SetProperty(ref _KonFunktion1, value); } }
        public string KonTitel1 { get { return _KonTitel1; } set { SetProperty(ref _KonTitel1, value); } }
        public string KonHTitel1 { get { return _KonHTitel1; } set { SetProperty(ref _KonHTitel1, value); } }
        public string KonVorname1 { get { return _KonVorname1; } set { SetProperty(ref _KonVorname1, value); } }
        public string KonNachname1 { get { return _KonNachname1; } set { SetProperty(ref _KonNachname1, value); } }
        public string KonName1 { get { return _KonName1; } set { SetProperty(ref _KonName1, value); } }
        public string KonAdress1 { get { return _KonAdress1; } set { SetProperty(ref _KonAdress1, value); } }
        public string KonStrasse1 { get { return _KonStrasse1; } set { SetProperty(ref _KonStrasse1, value); } }
        public string KonHNr1 { get { return _KonHNr1; } set { SetProperty(ref _KonHNr1, value); } }
        public string KonPlz1 { get { return _KonPlz1; } set { SetProperty(ref _KonPlz1, value); } }
        public string KonOrt1 { get { return _KonOrt1; } set { SetProperty(ref _KonOrt1, value); } }
        public string KonTel1 { get { return _KonTel1; } set { SetProperty(ref _KonTel1, value); } }
        public string KonEmail1 { get { return _KonEmail1; } set { SetProperty(ref _KonEmail1, value); } }
        public string KonFunktion2 { get { return _KonFunktion2; } set { SetProperty(ref _KonFunktion2, value); } }
        public string KonTitel2 { get { return _KonTitel2; } set { SetProperty(ref _KonTitel2, value); } }
        public string KonHTitel2 { get { return _KonHTitel2; } set { SetProperty(ref _KonHTitel2, value); } }
        public string KonVorname2 { get { return _KonVorname2; } set { SetProperty(ref _KonVorname2, value); } }
        public string KonNachname2 { get { return _KonNachname2; } set { SetProperty(ref _KonNachname2, value); } }
        public string KonName2 { get { return _KonName2; } set { SetProperty(ref _KonName2, value); } }
        public string KonAdress2 { get { return _KonAdress2; } set { SetProperty(ref _KonAdress2, value); } }
        public string KonStrasse2 { get { return _KonStrasse2; } set { SetProperty(ref _KonStrasse2, value); } }
        public string KonHNr2 { get { return _KonHNr2; } set { SetProperty(ref _KonHNr2, value); } }
        public string KonPlz2 { get { return _KonPlz2; } set { SetProperty(ref _KonPlz2, value); } }
        public string KonOrt2 { get { return _KonOrt2; } set { SetProperty(ref _KonOrt2, value); } }
        public string KonTel2 { get { return _KonTel2; } set { SetProperty(ref _KonTel2, value); } }
        public string KonEmail2 { get { return _KonEmail2; } set { SetProperty(ref _KonEmail2, value); } }
        public bool? ShowKalendar { get {return _ShowKalendar; } set { SetProperty(ref _ShowKalendar, value); } }
        public bool? ShowVa { get {return _ShowVa; } set { SetProperty(ref _ShowVa, value); } }
        public string Datei { get {return _Datei; } set { SetProperty(ref _Datei, value); } }
        public string DateiBez { get {return _DateiBez; } set { SetProperty(ref _DateiBez, value); } }
        public string DateiSize { get {return _DateiSize; } set { SetProperty(ref _DateiSize, value); } }
        public string DateiExtension { get {return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }
        public string Oeffnungszeitenue { get {return _Oeffnungszeitenue; } set { SetProperty(ref _Oeffnungszeitenue, value); } }
        /// <summary>
        /// The property shares its name with its enum type. In the cast inside loadJsonData the
        /// name stands in a type position, so it still resolves to the enum and not to this
        /// property.
        /// </summary>
        public Oeffnungsstatus Oeffnungsstatus { get {return _Oeffnungsstatus; } set { SetProperty(ref _Oeffnungsstatus, value); } }
        public string Oeffnungstext { get {return _Oeffnungstext; } set { SetProperty(ref _Oeffnungstext, value); } }

        /// <summary>
        /// The title is bez as it stands; a null or empty bez is passed through unchanged.
        /// </summary>
        protected override string getTitle()
        {
            return bez;
        }
        /// <summary>
        /// This item never has a subtitle.
        /// </summary>
        protected override string getSubTitle()
        {
            return null;
        }
        /// <summary>
        /// The image is whatever foto holds, which loadJsonData sets from js.foto.
        /// </summary>
        protected override string getImage()
        {
            return foto;
        }

        /// <summary>
        /// For a json.jsonSehenswuerdigkeitListItem, copies every member through the property
        /// setters and returns true. For any other source, including null, the is test fails and
        /// the method returns false without touching any property.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            // The is test guarantees that the following as-cast yields a non-null js, so js is
            // dereferenced without a further null check.
            if (source is json.jsonSehenswuerdigkeitListItem)
            {
                json.jsonSehenswuerdigkeitListItem js = source as json.jsonSehenswuerdigkeitListItem;
                this.bez = js.bez;
                this.text = js.text;
                this.kurztext = js.kurztext;
                this.oeffnungszeiten = js.oeffnungszeiten;
                this.lat = js.lat;
                this.lng = js.lng;
                this.logo = js.logo;
                this.adrvorname = js.adrvorname;
                this.adrnachname = js.adrnachname;
                this.adrfirma = js.adrfirma;
                this.adrstrasse = js.adrstrasse;
                this.adrhnr = js.adrhnr;
                this.adrplz = js.adrplz;
                this.adrort = js.adrort;
                this.adrtel1 = js.adrtel1;
                this.adrtel2 = js.adrtel2;
                this.adremail = js.adremail;
                this.adrlink = js.adrlink;
                this.adrlinkbez = js.adrlinkbez;
                this.konstrasse = js.konstrasse;
                this.konhnr = js.konhnr;
                this.konplz = js.konplz;
                this.konstadt = js.konstadt;
                // Latitude and Longitude come from the JSON latitude and longitude members,
                // separately from the lat and lng strings copied above.
                this.Latitude = js.latitude;
                this.Longitude = js.longitude;
                // From here on the JSON members are lowercase while the properties are PascalCase,
                // so each pair matches only by case-insensitive name and has to be kept in step by
                // hand.
                this.VorHtml = js.vorhtml;
                this.MapIcon = js.mapicon;
                this.MapIconDesc = js.mapicondesc;
                this.anfahrt = js.anfahrt;
                this.produkte = js.produkte;
                this.TypId = js.typid;
                this.Branchen = js.branchen;
                this.BranchenUe = js.branchenue;
                this.Zeiten = js.zeiten;
                this.Vorstand = js.vorstand;
                this.VorFunktion = js.vorfunktion;
                this.VorTitel = js.vortitel;
                this.VorHTitel = js.vorhtitel;
                this.VorVorname = js.vorvorname;
                this.VorNachname = js.vornachname;
                this.VorAdress = js.voradress;
                this.VorStrasse = js.vorstrasse;
                this.VorHNr = js.vorhnr;
                this.VorPlz = js.vorplz;
                this.VorOrt = js.vorort;
                this.VorTel1 = js.vortel1;
                this.VorEmail = js.voremail;
                this.KonFunktion1 = js.konfunktion1;
                this.KonTitel1 = js.kontitel1;
                this.KonHTitel1 = js.konhtitel1;
                this.KonVorname1 = js.konvorname1;
                this.KonNachname1 = js.konnachname1;
                this.KonName1 = js.konname1;
                this.KonAdress1 = js.konadress1;
                this.KonStrasse1 = js.konstrasse1;
                this.KonHNr1 = js.konhnr1;
                this.KonPlz1 = js.konplz1;
                this.KonOrt1 = js.konort1;
                this.KonTel1 = js.kontel1;
                this.KonEmail1 = js.konemail1;
                this.KonFunktion2 = js.konfunktion2;
                this.KonTitel2 = js.kontitel2;
                this.KonHTitel2 = js.konhtitel2;
                this.KonVorname2 = js.konvorname2;
                this.KonNachname2 = js.konnachname2;
                this.KonName2 = js.konname2;
                this.KonAdress2 = js.konadress2;
                this.KonStrasse2 = js.konstrasse2;
                this.KonHNr2 = js.konhnr2;
                this.KonPlz2 = js.konplz2;
                this.KonOrt2 = js.konort2;
                this.KonTel2 = js.kontel2;
                this.KonEmail2 = js.konemail2;
                this.ShowKalendar = js.showkalendar;
                this.ShowVa = js.showva;
                this.Datei = js.datei;
                this.DateiBez = js.dateibez;
                this.DateiSize = js.dateisize;
                this.DateiExtension = js.dateiextension;
                this.Oeffnungszeitenue = js.oeffnungszeitenue;
                // An explicit cast to an enum checks no range, so a number with no named
                // Oeffnungsstatus member is stored as that raw value rather than rejected.
                this.Oeffnungsstatus = (Oeffnungsstatus)js.open;
                this.Oeffnungstext = js.opentext;
                if (jsonIsList)
                {
                    this.foto = js.foto;
                }
                else
                {
                    this.foto = js.foto;
                }
                // True tells the caller that this item accepted the source and has been filled.
                return true;
            }
            return false;
        }

    }
}
