/*
 * Describes one listed entry as a data contract: its text, address, a vor block and two kon
 * contact blocks, file and vCard fields, opening-hours state, map icon, and nested lists of
 * persons and zustaendigkeiten. Every serialized member is a property marked DataMember whose
 * getter returns its backing field and whose setter passes that field to the inherited
 * SetProperty, so every write through a property takes the same path. Most strings start as empty
 * strings, while the file, vCard, opening-hours and list members start as null. latitude and
 * longitude are computed from the lat and lng strings and carry no DataMember, so they are
 * read-only helpers outside the contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindeBetriebListItem : jsonDataItem
    {
        /// <summary>
        /// Most string fields start as string.Empty rather than null, so an item created with the
        /// constructor returns empty text from these getters until a value is set.
        /// </summary>
        private string _bez = string.Empty;
        private string _text = string.Empty;
        private string _branchen = string.Empty;
        private string _produkte = string.Empty;
        private string _lat = string.Empty;
        private string _lng = string.Empty;
        private string _logo = string.Empty;
        /// <summary>
        /// The adr-prefixed fields form one group, and adrtel1 and adrtel2 are two phone values of
        /// that same group, unlike kontel1 and kontel2 further down.
        /// </summary>
        private string _adrstrasse=string.Empty;
        private string _adrhnr=string.Empty;
        private string _adrplz=string.Empty;
        private string _adrort=string.Empty;
        private string _adrtel1=string.Empty;
        private string _adrtel2=string.Empty;
        private string _adremail=string.Empty;
        private string _adrlink=string.Empty;
        private string _adrlinkbez=string.Empty;
        private string _zeiten=string.Empty;
        /// <summary>
        /// The vor-prefixed fields form a single block with only one phone field, vortel1.
        /// </summary>
        private string _vorfunktion=string.Empty;
        private string _vortitel=string.Empty;
        private string _vorhtitel=string.Empty;
        private string _vorvorname=string.Empty;
        private string _vornachname = string.Empty;
        private string _voradress = string.Empty;
        private string _vortel1 = string.Empty;
        private string _voremail = string.Empty;
        /// <summary>
        /// The kon-prefixed fields form a first block whose phone is kontel1. The fields from
        /// _konfunktion2 on repeat that block with a 2 suffix, and there kontel2 is the phone of
        /// the second block, not a second phone of the first. In each block, konname is stored
        /// separately from konvorname and konnachname, and nothing here derives one from the
        /// others.
        /// </summary>
        private string _konfunktion = string.Empty;
        private string _kontitel = string.Empty;
        private string _konhtitel = string.Empty;
        private string _konvorname = string.Empty;
        private string _konnachname = string.Empty;
        private string _konname = string.Empty;
        private string _konadress = string.Empty;
        private string _kontel1 = string.Empty;
        private string _konemail = string.Empty;
        private string _konfunktion2 = string.Empty;
        private string _kontitel2 = string.Empty;
        private string _konhtitel2 = string.Empty;
        private string _konvorname2 = string.Empty;
        private string _konnachname2 = string.Empty;
        private string _konname2 = string.Empty;
        private string _konadress2 = string.Empty;
        private string _kontel2 = string.Empty;
        private string _konemail2 = string.Empty;
        /// <summary>
        /// Stored as a plain bool, so the value is never null even though the property exposes
        /// bool?.
        /// </summary>
        private bool _showkalendar = false;
        /// <summary>
        /// Unlike the fields above, the file fields and _vcard start as null, while _dateiextension
        /// starts empty. A missing file name therefore reads as null, but a missing extension reads
        /// as an empty string.
        /// </summary>
        private string _datei = null;
        private string _dateibez = null;
        private string _dateisize = null;
        private string _dateiextension = string.Empty;
        private string _vcard = null;
        /// <summary>
        /// The person and staff lists stay null until assigned; no empty list is created, so
        /// callers must check for null before iterating.
        /// </summary>
        private List<jsonFuehrungsPersonListItem> _person1 = null;
        private List<jsonFuehrungsPersonListItem> _person2 = null;
        private List<jsonFuehrungsPersonListItem> _person3 = null;
        private List<jsonFuehrungsPersonListItem> _mitarbeiter = null;
        /// <summary>
        /// The opening-hours texts start null. _oeffnungsstatus and _oeffnungstext back the open
        /// and opentext properties, whose contract names differ from these field names.
        /// </summary>
        private string _oeffnungszeitenue = null;
        private string _oeffnungszeiten = null;
        private int _oeffnungsstatus = 0;
        private string _oeffnungstext = null;
        private string _vorhtml = string.Empty;
        private string _mapicon = string.Empty;
        private string _mapicondesc = string.Empty;
        /// <summary>
        /// Stays 0 when never set; this class gives the number no meaning of its own.
        /// </summary>
        private int _darstellungkontakttypid = 0;
        /// <summary>
        /// Like the person lists, this stays null until a list is assigned.
        /// </summary>
        private List<jsonZustaendigkeitListItem> _zustaendigkeiten=null;

        /// <summary>
        /// Empty constructor; all starting values come from the field initializers above.
        /// </summary>
        public jsonGemeindeBetriebListItem()
        {

        }

        /// <summary>
        /// Each DataMember property is serialized under its own property name, so renaming a
        /// property changes the key in the serialized form.
        /// </summary>
        [DataMember]
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
        [DataMember]
        public string text { get { return _text; } set { SetProperty(ref _text, value); } }
        [DataMember]
        public string branchen { get { return _branchen; } set { SetProperty(ref _branchen, value); } }
        [DataMember]
        public string produkte { get { return _produkte; } set { SetProperty(ref _produkte, value); } }
        [DataMember]
        public string lat { get { return _lat; } set { SetProperty(ref _lat, value); } }
        [DataMember]
        public string lng { get { return _lng; } set { SetProperty(ref _lng, value); } }
        /// <summary>
        /// The getter turns an empty or null logo into null, so readers and serializers see null
        /// instead of an empty string. The setter stores whatever it is given, so setting "" and
        /// reading it back yields null.
        /// </summary>
        [DataMember]
        public string logo { get { if (string.IsNullOrEmpty(_logo)) return null; else return _logo; } set { SetProperty(ref _logo, value); } }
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
        public string zeiten { get { return _zeiten; } set { SetProperty(ref _zeiten, value); } }
        [DataMember]
        public string vorfunktion { get { return _vorfunktion; } set { SetProperty(ref _vorfunktion, value); } }
        [DataMember]
        public string vortitel { get { return _vortitel; } set { SetProperty(ref _vortitel, value); } }
        [DataMember]
        public string vorhtitel { get { return _vorhtitel; } set { SetProperty(ref _vorhtitel, value); } }
        [DataMember]
        public string vorvorname { get { return _vorvorname; } set { SetProperty(ref _vorvorname, value); } }
        [DataMember]
        public string vornachname { get { return _vornachname; } set { SetProperty(ref _vornachname, value); } }
        [DataMember]
        public string voradress { get { return _voradress; } set { SetProperty(ref _voradress, value); } }
        [DataMember]
        public string vortel1 { get { return _vortel1; } set { SetProperty(ref _vortel1, value); } }
        [DataMember]
        public string voremail { get { return _voremail; } set { SetProperty(ref _voremail, value); } }
        [DataMember]
        public string konfunktion { get { return _konfunktion; } set { SetProperty(ref _konfunktion, value); } }
        [DataMember]
        public string kontitel { get { return _kontitel; } set { SetProperty(ref _kontitel, value); } }
        [DataMember]
        public string konhtitel { get { return _konhtitel; } set { SetProperty(ref _konhtitel, value); } }
        [DataMember]
        public string konvorname { get { return _konvorname; } set { SetProperty(ref _konvorname, value); } }
        [DataMember]
        public string konnachname { get { return _konnachname; } set { SetProperty(ref _konnachname, value); } }
        [DataMember]
        public string konname { get { return _konname; } set { SetProperty(ref _konname, value); } }
        [DataMember]
        public string konadress { get { return _konadress; } set { SetProperty(ref _konadress, value); } }
        [DataMember]
        public string kontel1 { get { return _kontel1; } set { SetProperty(ref _kontel1, value); } }
        [DataMember]
        public string konemail { get { return _konemail; } set { SetProperty(ref _konemail, value); } }
        [DataMember]
        public string konfunktion2 { get { return _konfunktion2; } set { SetProperty(ref _konfunktion2, value); } }
        [DataMember]
        public string kontitel2 { get { return _kontitel2; } set { SetProperty(ref _kontitel2, value); } }
        [DataMember]
        public string konhtitel2 { get { return _konhtitel2; } set { SetProperty(ref _konhtitel2, value); } }
        [DataMember]
        public string konvorname2 { get { return _konvorname2; } set { SetProperty(ref _konvorname2, value); } }
        [DataMember]
        public string konnachname2 { get { return _konnachname2; } set { SetProperty(ref _konnachname2, value); } }
        [DataMember]
        public string konname2 { get { return _konname2; } set { SetProperty(ref _konname2, value); } }
        [DataMember]
        public string konadress2 { get { return _konadress2; } set { SetProperty(ref _konadress2, value); } }
        [DataMember]
        public string kontel2 { get { return _kontel2; } set { SetProperty(ref _kontel2, value); } }
        [DataMember]
        public string konemail2 { get { return _konemail2; } set { SetProperty(ref _konemail2, value); } }
        /// <summary>
        /// Exposed as bool? but backed by a bool, so a null write is stored as false and reads
        /// never return null. For example, setting null and then reading gives false, and
        /// SetProperty receives false rather than null.
        /// </summary>
        [DataMember]
        public bool? showkalendar { get { return _showkalendar; } set { SetProperty(ref _showkalendar, value == null ? false : (bool)value); } }
        /// <summary>
        /// datei, dateibez and dateisize are all kept as text; dateisize is not turned into a
        /// number here.
        /// </summary>
        [DataMember]
        public string datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
        [DataMember]
        public string dateibez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
        [DataMember]
        public string dateisize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
        [DataMember]
        public string dateiextension { get { return _dateiextension; } set { SetProperty(ref _dateiextension, value); } }
        /// <summary>
        /// The vCard content is held as a single string and is neither parsed nor built in this
        /// class.
        /// </summary>
        [DataMember]
        public string vcard { get { return _vcard; } set { SetProperty(ref _vcard, value); } }
        /// <summary>
        /// person1, person2, person3 and mitarbeiter are separate nested lists of the same item
        /// type, and any of them may be null.
        /// </summary>
        [DataMember]
        public List<jsonFuehrungsPersonListItem> person1 { get { return _person1; } set { SetProperty(ref _person1, value); } }
        [DataMember]
        public List<jsonFuehrungsPersonListItem> person2 { get { return _person2; } set { SetProperty(ref _person2, value); } }
        [DataMember]
        public List<jsonFuehrungsPersonListItem> person3 { get { return _person3; } set { SetProperty(ref _person3, value); } }
        [DataMember]
        public List<jsonFuehrungsPersonListItem> mitarbeiter { get { return _mitarbeiter; } set { SetProperty(ref _mitarbeiter, value); } }
        [DataMember]
        public string oeffnungszeitenue { get { return _oeffnungszeitenue; } set { SetProperty(ref _oeffnungszeitenue, value); } }
        [DataMember]
        public string oeffnungszeiten { get { return _oeffnungszeiten; } set { SetProperty(ref _oeffnungszeiten, value); } }
        /// <summary>
        /// Serialized as open but backed by _oeffnungsstatus; it is an int that stays 0 when not
        /// supplied.
        /// </summary>
        [DataMember]
        public int open { get { return _oeffnungsstatus; } set { SetProperty(ref _oeffnungsstatus, value); } }
        /// <summary>
        /// Serialized as opentext and backed by _oeffnungstext; it is null when unset.
        /// </summary>
        [DataMember]
        public string opentext { get { return _oeffnungstext; } set { SetProperty(ref _oeffnungstext, value); } }
        /// <summary>
        /// Has no DataMember, so longitude and latitude are left out of the contract. Each read
        /// converts the current lng or lat string with the inherited doubleFromString, so a later
        /// change to lng or lat shows up at once.
        /// </summary>
        public double longitude { get { return doubleFromString(this.lng); } }
        public double latitude { get { return doubleFromString(this.lat); } }
        [DataMember]
        public string vorhtml { get { return _vorhtml; } set { SetProperty(ref _vorhtml, value); } }
        [DataMember]
        public string mapicon { get { return _mapicon; } set { SetProperty(ref _mapicon, value); } }
        [DataMember]
        public string mapicondesc { get { return _mapicondesc; } set { SetProperty(ref _mapicondesc, value); } }
        [DataMember]
        public int darstellungkontakttypid { get { return _darstellungkontakttypid; } set { SetProperty(ref _darstellungkontakttypid, value); } }

        /// <summary>
        /// Nested list of jsonZustaendigkeitListItem, null unless assigned.
        /// </summary>
        [DataMember]
        public List<jsonZustaendigkeitListItem> zustaendigkeiten { get { return _zustaendigkeiten; } set { SetProperty(ref _zustaendigkeiten, value); } }
    }
}
