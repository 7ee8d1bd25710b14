/*
 * Holds one list entry as a data object whose properties carry DataMember attributes for
 * serialization. Each property keeps a private backing field and writes it through SetProperty
 * from the jsonDataItem base. Most strings start as string.Empty, while a few file, vCard and
 * opening-hours strings and all the lists start as null. Some members reshape stored values on
 * read: imenuid shares the imenu field, imenuAsInt and the two coordinate properties parse
 * strings, logo turns an empty value into null, and the two nullable flags store null as false.
 * getSqlItem passes the whole object to a new sql.gelbeseiteItem.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    /// <summary>
    /// Inherits SetProperty, doubleFromString and onrGnrAsInt from jsonDataItem, since they are
    /// used here without qualification. imenuAsInt, longitude and latitude carry no DataMember, so
    /// they are computed on every read and are not part of the serialized form.
    /// </summary>
    public class jsonGelbeSeiteListItem : jsonDataItem
    {
        /// <summary>
        /// Parameterless constructor that does nothing, so every starting value comes from the
        /// field initializers below.
        /// </summary>
        public jsonGelbeSeiteListItem()
        {

        }

        /// <summary>
        /// Setters here never assign a backing field directly but go through SetProperty with a ref
        /// to the field, so every change follows one path in the base class; a new property should
        /// follow the same pattern.
        /// </summary>
        private string _bez = string.Empty;
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private string _text = string.Empty;
        [DataMember]
        public string text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        /// <summary>
        /// _imenu backs two serialized members, imenu and imenuid, so both names always read the
        /// same value.
        /// </summary>
        private string _imenu = string.Empty;
        [DataMember]
        public string imenu
        {
            get { return _imenu; }
            set { SetProperty(ref _imenu, value); }
        }

        /// <summary>
        /// Alias over the same _imenu field: a payload carrying either name fills imenu, and if
        /// both names appear, the one assigned last overwrites the other. With DataMember on both
        /// properties, the value is written out under both names.
        /// </summary>
        [Obsolete("nicht verwenden; nur zum deserialisieren wegen branchenlist da; stattdessen imenu nehmen!")]
        [DataMember]
        public string imenuid
        {
            get { return _imenu; }
            set { SetProperty(ref _imenu, value); }
        }

        /// <summary>
        /// Parses imenu and falls back to 0 for null, empty, non-numeric or out-of-range text, so 0
        /// also stands for a missing value. Example: "42" gives 42, "4x" gives 0, and "3000000000"
        /// overflows Int32 and gives 0.
        /// </summary>
        public int imenuAsInt
        {
            get
            {
                if (!string.IsNullOrEmpty(imenu))
                {
                    // TryParse with no style argument uses NumberStyles.Integer and the current
                    // culture, so surrounding spaces and a leading sign are accepted: " -7 " gives
                    // -7.
                    if (int.TryParse(imenu, out int result)) return result;
                    return 0;
                }
                return 0;
            }
        }

        /// <summary>
        /// Value-type fields such as this bool and the int below have no initializer and start at
        /// false and 0.
        /// </summary>
        private bool _isgmdbetrieb;
        [DataMember]
        public bool isgmdbetrieb
        {
            get { return _isgmdbetrieb; }
            set { SetProperty(ref _isgmdbetrieb, value); }
        }

        private int _branchenid;
        [DataMember]
        public int branchenid
        {
            get { return _branchenid; }
            set { SetProperty(ref _branchenid, value); }
        }

        private string _typid = string.Empty;
        [DataMember]
        public string typid
        {
            get { return _typid; }
            set { SetProperty(ref _typid, value); }
        }

        private string _produkte = string.Empty;
        [DataMember]
        public string produkte
        {
            get { return _produkte; }
            set { SetProperty(ref _produkte, value); }
        }

        private string _branchen = string.Empty;
        [DataMember]
        public string branchen
        {
            get { return _branchen; }
            set { SetProperty(ref _branchen, value); }
        }

        private string _branchenue = string.Empty;
        [DataMember]
        public string branchenue
        {
            get { return _branchenue; }
            set { SetProperty(ref _branchenue, value); }
        }

        /// <summary>
        /// Coordinates are kept as the raw strings they arrive as; the numeric forms come from
        /// latitude and longitude further down, which parse these fields on each read.
        /// </summary>
        private string _lat = string.Empty;
        [DataMember]
        public string lat
        {
            get { return _lat; }
            set { SetProperty(ref _lat, value); }
        }

        private string _lng = string.Empty;
        [DataMember]
        public string lng
        {
            get { return _lng; }
            set { SetProperty(ref _lng, value); }
        }

        /// <summary>
        /// Unlike the other strings, logo has a getter that reshapes the stored value, so the
        /// stored field and the returned value can differ.
        /// </summary>
        private string _logo = string.Empty;
        [DataMember]
        public string logo
        {
            get
            {
                // Both null and string.Empty come back as null, so a freshly built object, whose
                // field starts as string.Empty, reports no logo. The setter stores whatever it is
                // given, so callers should test logo against null rather than against "".
                if (!string.IsNullOrEmpty(_logo))
                    return _logo;
                else
                    return null;
            }
            set
            {
                SetProperty(ref _logo, value);
            }
        }

        private string _adrstrasse = string.Empty;
        [DataMember]
        public string adrstrasse
        {
            get { return _adrstrasse; }
            set { SetProperty(ref _adrstrasse, value); }
        }

        private string _adrhnr = string.Empty;
        [DataMember]
        public string adrhnr
        {
            get { return _adrhnr; }
            set { SetProperty(ref _adrhnr, value); }
        }

        private string _adrplz = string.Empty;
        [DataMember]
        public string adrplz
        {
            get { return _adrplz; }
            set { SetProperty(ref _adrplz, value); }
        }

        private string _adrort = string.Empty;
        [DataMember]
        public string adrort
        {
            get { return _adrort; }
            set { SetProperty(ref _adrort, value); }
        }

        private string _adrtel1 = string.Empty;
        [DataMember]
        public string adrtel1
        {
            get { return _adrtel1; }
            set { SetProperty(ref _adrtel1, value); }
        }

        private string _adrtel2 = string.Empty;
        [DataMember]
        public string adrtel2
        {
            get { return _adrtel2; }
            set { SetProperty(ref _adrtel2, value); }
        }

        private string _adremail = string.Empty;
        [DataMember]
        public string adremail
        {
            get { return _adremail; }
            set { SetProperty(ref _adremail, value); }
        }

        private string _adrlink = string.Empty;
        [DataMember]
        public string adrlink
        {
            get { return _adrlink; }
            set { SetProperty(ref _adrlink, value); }
        }

        private string _adrlinkbez = string.Empty;
        [DataMember]
        public string adrlinkbez
        {
            get { return _adrlinkbez; }
            set { SetProperty(ref _adrlinkbez, value); }
        }

        private string _zeiten = string.Empty;
        [DataMember]
        public string zeiten
        {
            get { return _zeiten; }
            set { SetProperty(ref _zeiten, value); }
        }

        private string _vorstand = string.Empty;
        [DataMember]
        public string vorstand
        {
            get { return _vorstand; }
            set { SetProperty(ref _vorstand, value); }
        }

        private string _vorfunktion = string.Empty;
        [DataMember]
        public string vorfunktion
        {
            get { return _vorfunktion; }
            set { SetProperty(ref _vorfunktion, value); }
        }

        private string _vortitel = string.Empty;
        [DataMember]
        public string vortitel
        {
            get { return _vortitel; }
            set { SetProperty(ref _vortitel, value); }
        }

        private string _vorhtitel = string.Empty;
        [DataMember]
        public string vorhtitel
        {
            get { return _vorhtitel; }
            set { SetProperty(ref _vorhtitel, value); }
        }

        private string _vorvorname = string.Empty;
        [DataMember]
        public string vorvorname
        {
            get { return _vorvorname; }
            set { SetProperty(ref _vorvorname, value); }
        }

        private string _vornachname = string.Empty;
        [DataMember]
        public string vornachname
        {
            get { return _vornachname; }
            set { SetProperty(ref _vornachname, value); }
        }

        private string _voradress = string.Empty;
        [DataMember]
        public string voradress
        {
            get { return _voradress; }
            set { SetProperty(ref _voradress, value); }
        }

        private string _vorstrasse = string.Empty;
        [DataMember]
        public string vorstrasse
        {
            get { return _vorstrasse; }
            set { SetProperty(ref _vorstrasse, value); }
        }

        private string _vorhnr = string.Empty;
        [DataMember]
        public string vorhnr
        {
            get { return _vorhnr; }
            set { SetProperty(ref _vorhnr, value); }
        }

        private string _vorplz = string.Empty;
        [DataMember]
        public string vorplz
        {
            get { return _vorplz; }
            set { SetProperty(ref _vorplz, value); }
        }

        private string _vorort = string.Empty;
        [DataMember]
        public string vorort
        {
            get { return _vorort; }
            set { SetProperty(ref _vorort, value); }
        }

        private string _vortel1 = string.Empty;
        [DataMember]
        public string vortel1
        {
            get { return _vortel1; }
            set { SetProperty(ref _vortel1, value); }
        }

        private string _voremail = string.Empty;
        [DataMember]
        public string voremail
        {
            get { return _voremail; }
            set { SetProperty(ref _voremail, value); }
        }

        private string _konfunktion = string.Empty;
        [DataMember]
        public string konfunktion
        {
            get { return _konfunktion; }
            set { SetProperty(ref _konfunktion, value); }
        }

        private string _kontitel = string.Empty;
        [DataMember]
        public string kontitel
        {
            get { return _kontitel; }
            set { SetProperty(ref _kontitel, value); }
        }

        private string _konhtitel = string.Empty;
        [DataMember]
        public string konhtitel
        {
            get { return _konhtitel; }
            set { SetProperty(ref _konhtitel, value); }
        }

        private string _konvorname = string.Empty;
        [DataMember]
        public string konvorname
        {
            get { return _konvorname; }
            set { SetProperty(ref _konvorname, value); }
        }

        private string _konnachname = string.Empty;
        [DataMember]
        public string konnachname
        {
            get { return _konnachname; }
            set { SetProperty(ref _konnachname, value); }
        }

        private string _konname = string.Empty;
        [DataMember]
        public string konname
        {
            get { return _konname; }
            set { SetProperty(ref _konname, value); }
        }

        private string _konadress = string.Empty;
        [DataMember]
        public string konadress
        {
            get { return _konadress; }
            set { SetProperty(ref _konadress, value); }
        }

        private string _konstrasse = string.Empty;
        [DataMember]
        public string konstrasse
        {
            get { return _konstrasse; }
            set { SetProperty(ref _konstrasse, value); }
        }

        private string _konhnr = string.Empty;
        [DataMember]
        public string konhnr
        {
            get { return _konhnr; }
            set { SetProperty(ref _konhnr, value); }
        }

        private string _konplz = string.Empty;
        [DataMember]
        public string konplz
        {
            get { return _konplz; }
            set { SetProperty(ref _konplz, value); }
        }

        private string _konort = string.Empty;
        [DataMember]
        public string konort
        {
            get { return _konort; }
            set { SetProperty(ref _konort, value); }
        }

        private string _kontel1 = string.Empty;
        [DataMember]
        public string kontel1
        {
            get { return _kontel1; }
            set { SetProperty(ref _kontel1, value); }
        }

        private string _konemail = string.Empty;
        [DataMember]
        public string konemail
        {
            get { return _konemail; }
            set { SetProperty(ref _konemail, value); }
        }

        private string _konfunktion2 = string.Empty;
        [DataMember]
        public string konfunktion2
        {
            get { return _konfunktion2; }
            set { SetProperty(ref _konfunktion2, value); }
        }

        private string _kontitel2 = string.Empty;
        [DataMember]
        public string kontitel2
        {
            get { return _kontitel2; }
            set { SetProperty(ref _kontitel2, value); }
        }

        private string _konhtitel2 = string.Empty;
        [DataMember]
        public string konhtitel2
        {
            get { return _konhtitel2; }
            set { SetProperty(ref _konhtitel2, value); }
        }

        private string _konvorname2 = string.Empty;
        [DataMember]
        public string konvorname2
        {
            get { return _konvorname2; }
            set { SetProperty(ref _konvorname2, value); }
        }

        private string _konnachname2 = string.Empty;
        [DataMember]
        public string konnachname2
        {
            get { return _konnachname2; }
            set { SetProperty(ref _konnachname2, value); }
        }

        private string _konname2 = string.Empty;
        [DataMember]
        public string konname2
        {
            get { return _konname2; }
            set { SetProperty(ref _konname2, value); }
        }

        private string _konadress2 = string.Empty;
        [DataMember]
        public string konadress2
        {
            get { return _konadress2; }
            set { SetProperty(ref _konadress2, value); }
        }

        private string _konplz2 = string.Empty;
        [DataMember]
        public string konplz2
        {
            get { return _konplz2; }
            set { SetProperty(ref _konplz2, value); }
        }

        private string _konort2 = string.Empty;
        [DataMember]
        public string konort2
        {
            get { return _konort2; }
            set { SetProperty(ref _konort2, value); }
        }

        private string _konstrasse2 = string.Empty;
        [DataMember]
        public string konstrasse2
        {
            get { return _konstrasse2; }
            set { SetProperty(ref _konstrasse2, value); }
        }

        private string _konhnr2 = string.Empty;
        [DataMember]
        public string konhnr2
        {
            get { return _konhnr2; }
            set { SetProperty(ref _konhnr2, value); }
        }

        private string _kontel2 = string.Empty;
        [DataMember]
        public string kontel2
        {
            get { return _kontel2; }
            set { SetProperty(ref _kontel2, value); }
        }

        private string _konemail2 = string.Empty;
        [DataMember]
        public string konemail2
        {
            get { return _konemail2; }
            set { SetProperty(ref _konemail2, value); }
        }


        /// <summary>
        /// A plain bool sits behind a bool? property. The setter turns null into false before
        /// SetProperty, so the getter never returns null, even after null is assigned or received.
        /// </summary>
        private bool _showkalendar;
        /// <summary>
        /// Anzeige TerminSuche
        /// </summary>
        [DataMember]
        public bool? showkalendar
        {
            get { return _showkalendar; }
            set { SetProperty(ref _showkalendar, value ?? false); }
        }


        /// <summary>
        /// Same null-to-false mapping as showkalendar: assigning null stores false, and reading
        /// always gives true or false.
        /// </summary>
        private bool _showva;
        [DataMember]
        public bool? showva
        {
            get { return _showva; }
            set { SetProperty(ref _showva, value ?? false); }
        }


        /// <summary>
        /// _datei, _dateibez, _dateisize and _vcard have no initializer and start as null, unlike
        /// most strings in this class, so readers must allow for null as well as an empty value.
        /// </summary>
        private string _datei;
        /// <summary>
        /// Datei-Name für VA-Liste
        /// </summary>
        [DataMember]
        public string datei
        {
            get { return _datei; }
            set { SetProperty(ref _datei, value); }
        }

        private string _dateibez;
        /// <summary>
        /// Datei-Bezeichnung für VA-Liste
        /// </summary>
        [DataMember]
        public string dateibez
        {
            get { return _dateibez; }
            set { SetProperty(ref _dateibez, value); }
        }

        /// <summary>
        /// The size is kept as a string exactly as set; nothing here parses or formats it.
        /// </summary>
        private string _dateisize;
        /// <summary>
        /// Datei-Größe für VA-Liste
        /// </summary>
        [DataMember]
        public string dateisize
        {
            get { return _dateisize; }
            set { SetProperty(ref _dateisize, value); }
        }

        /// <summary>
        /// Unlike the three datei fields above it, this one starts as string.Empty, so a new object
        /// reports an empty extension together with a null file name.
        /// </summary>
        private string _dateiextension = string.Empty;
        [DataMember]
        public string dateiextension
        {
            get { return _dateiextension; }
            set { SetProperty(ref _dateiextension, value); }
        }


        private string _vcard;
        /// <summary>
        /// Adresse-VCard.
        /// </summary>
        [DataMember]
        public string vcard
        {
            get { return _vcard; }
            set { SetProperty(ref _vcard, value); }
        }

        /// <summary>
        /// _oeffnungszeitenue, _oeffnungszeiten and _oeffnungstext start as null, like the datei
        /// fields, not as string.Empty.
        /// </summary>
        private string _oeffnungszeitenue;
        /// <summary>
        /// Öffnungszeiten Übersicht für Anzeige in der Liste, direkt nach der Adresse,
        /// sollte generell verfügbar sein; oder auf Anfrage anzeigen lassen.
        /// </summary>
        [DataMember]
        public string oeffnungszeitenue
        {
            get { return _oeffnungszeitenue; }
            set { SetProperty(ref _oeffnungszeitenue, value); }
        }

        private string _oeffnungszeiten;
        /// <summary>
        /// Öffnungszeiten
        /// </summary>
        [DataMember]
        public string oeffnungszeiten
        {
            get { return _oeffnungszeiten; }
            set { SetProperty(ref _oeffnungszeiten, value); }
        }

        /// <summary>
        /// The serialized name comes from the property, so this status travels as open and the text
        /// below as opentext, while the fields keep other names; the status starts at 0.
        /// </summary>
        private int _oeffnungsstatus = 0;
        /// <summary>
        /// Status für Detail-Details
        /// </summary>
        [DataMember]
        public int open
        {
            get { return _oeffnungsstatus; }
            set { SetProperty(ref _oeffnungsstatus, value); }
        }

        private string _oeffnungstext;
        /// <summary>
        /// Öffnungstext für Detail-Details
        /// </summary>
        [DataMember]
        public string opentext
        {
            get { return _oeffnungstext; }
            set { SetProperty(ref _oeffnungstext, value); }
        }


        /// <summary>
        /// Both values are recomputed on every read from lng and lat through the inherited
        /// doubleFromString, so they always follow the current strings. What an empty or unparsable
        /// string yields depends on that helper.
        /// </summary>
        public double longitude => doubleFromString(lng);
        public double latitude => doubleFromString(lat);

        private string _vorhtml = string.Empty;
        [DataMember]
        public string vorhtml
        {
            get { return _vorhtml; }
            set { SetProperty(ref _vorhtml, value); }
        }

        private string _mapicon = string.Empty;
        [DataMember]
        public string mapicon
        {
            get { return _mapicon; }
            set { SetProperty(ref _mapicon, value); }
        }

        private string _suchbegriff = string.Empty;
        [DataMember]
        public string suchbegriff
        {
            get { return _suchbegriff; }
            set { SetProperty(ref _suchbegriff, value); }
        }

        private string _mapicondesc = string.Empty;
        /// <summary>
        /// Index aus jsonFilterGelbeSeiten detailsIconText
        /// </summary>
        [DataMember]
        public string mapicondesc
        {
            get { return _mapicondesc; }
            set { SetProperty(ref _mapicondesc, value); }
        }

        private int _darstellungkontakttypid;
        /// <summary>
        /// 1 = Eintrag des Vorstands hat Vorrang
        /// </summary>
        [DataMember]
        public int darstellungkontakttypid
        {
            get { return _darstellungkontakttypid; }
            set { SetProperty(ref _darstellungkontakttypid, value); }
        }

        /// <summary>
        /// The backing fields from here on use mixed-case names, while the serialized names stay
        /// lowercase because they are taken from the properties.
        /// </summary>
        private bool _isVerein;
        [DataMember]
        public bool isverein
        {
            get { return _isVerein; }
            set { SetProperty(ref _isVerein, value); }
        }

        private bool _isBonus;
        [DataMember]
        public bool isbonus
        {
            get { return _isBonus; }
            set { SetProperty(ref _isBonus, value); }
        }

        private bool _isBonusWeltObjekt;
        [DataMember]
        public bool isbonusweltobjekt
        {
            get { return _isBonusWeltObjekt; }
            set { SetProperty(ref _isBonusWeltObjekt, value); }
        }

        /// <summary>
        /// The lists start as null and change through SetProperty only when the whole list is
        /// replaced. Items added to or removed from an existing list in place bypass the setter,
        /// and callers must check for null before use.
        /// </summary>
        private List<jsonBranchenListItem> _branchenfilter;
        [DataMember]
        public List<jsonBranchenListItem> branchenfilter
        {
            get { return _branchenfilter; }
            set { SetProperty(ref _branchenfilter, value); }
        }

        private List<jsonBonusCouponlist> _coupons;
        [DataMember]
        public List<jsonBonusCouponlist> coupons
        {
            get { return _coupons; }
            set { SetProperty(ref _coupons, value); }
        }

        private List<jsonFotogalerieListItem> _fotos;
        [DataMember]
        public List<jsonFotogalerieListItem> fotos
        {
            get { return _fotos; }
            set { SetProperty(ref _fotos, value); }
        }

        /// <summary>
        /// tags and produktkategorien share the element type jsonTypoListItem but are independent
        /// lists with separate backing fields.
        /// </summary>
        private List<jsonTypoListItem> _tags;
        [DataMember]
        public List<jsonTypoListItem> tags
        {
            get { return _tags; }
            set { SetProperty(ref _tags, value); }
        }

        private List<jsonTypoListItem> _produktkategorien;
        [DataMember]
        public List<jsonTypoListItem> produktkategorien
        {
            get { return _produktkategorien; }
            set { SetProperty(ref _produktkategorien, value); }
        }

        /// <summary>
        /// The entry as the sql item the local store keeps (gnr taken from onrgnr).
        /// </summary>
        public sql.gelbeseiteItem getSqlItem()
        {
            // Each call builds a new sql item rather than reusing one. loadFromJson fills it from
            // the inherited onrGnrAsInt and this whole object, with false as its second argument.
            var item = new sql.gelbeseiteItem();
            item.loadFromJson(onrGnrAsInt, false, this);
            return item;
        }
    }
}
