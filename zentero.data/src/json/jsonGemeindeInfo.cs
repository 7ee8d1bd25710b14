/*
 * Carries one info record as a data contract: names, address parts, welcome and description texts,
 * contact data, coordinates, opening-hours state and map icon. Each DataMember property reads its
 * backing field and writes through the inherited SetProperty. The opening-hours, map-icon and
 * coordinate members mirror those in jsonGemeindeBetriebListItem, including the open and opentext
 * names and the computed latitude and longitude helpers that stay outside the contract.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindeInfo : jsonDataItem
    {
        /// <summary>
        /// Apart from the last three fields, none of these has an initializer, so the strings read
        /// as null and _oeffnungsstatus reads as 0 until set.
        /// </summary>
        private string _bez;
        private string _ortname;
        private string _amtsbez;
        private string _plz;
        private string _ort;
        private string _str;
        private string _zeiten;
        private string _welcometext;
        private string _url;
        private string _kontaktdaten;
        private string _gemeindebeschreibung;
        private string _tel1;
        private string _tel2;
        private string _lat;
        private string _lng;
        private string _email;
        private string _zertifizierteemail;
        private string _oeffnungszeitenue;
        private string _oeffnungszeiten;
        private int _oeffnungsstatus;
        private string _oeffnungstext;
        /// <summary>
        /// Only these three start as empty strings, so vorhtml, mapicon and mapicondesc read as ""
        /// on a new instance unless null is assigned.
        /// </summary>
        private string _vorhtml= string.Empty;
        private string _mapicon = string.Empty;
        private string _mapicondesc = string.Empty;

        [DataMember]
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
        [DataMember]
        public string ortname { get { return _ortname; } set { SetProperty(ref _ortname, value); } }
        [DataMember]
        public string amtsbez { get { return _amtsbez; } set { SetProperty(ref _amtsbez, value); } }
        [DataMember]
        public string plz { get { return _plz; } set { SetProperty(ref _plz, value); } }
        [DataMember]
        public string ort { get { return _ort; } set { SetProperty(ref _ort, value); } }
        [DataMember]
        public string str { get { return _str; } set { SetProperty(ref _str, value); } }
        [DataMember]
        public string zeiten { get { return _zeiten; } set { SetProperty(ref _zeiten, value); } }
        [DataMember]
        public string welcometext { get { return _welcometext; } set { SetProperty(ref _welcometext, value); } }
        /// <summary>
        /// Serialized as stdfoto but backed by _foto rather than by a field named after the
        /// property.
        /// </summary>
        [DataMember]
        public string stdfoto { get { return _foto; } set { SetProperty(ref _foto, value); } }
        [DataMember]
        public string url { get { return _url; } set { SetProperty(ref _url, value); } }
        [DataMember]
        public string kontaktdaten { get { return _kontaktdaten; } set { SetProperty(ref _kontaktdaten, value); } }
        [DataMember]
        public string gemeindebeschreibung { get { return _gemeindebeschreibung; } set { SetProperty(ref _gemeindebeschreibung, value); } }
        [DataMember]
        public string tel1 { get { return _tel1; } set { SetProperty(ref _tel1, value); } }
        [DataMember]
        public string tel2 { get { return _tel2; } set { SetProperty(ref _tel2, value); } }
        [DataMember]
        public string lat { get { return _lat; } set { SetProperty(ref _lat, value); } }
        [DataMember]
        public string lng { get { return _lng; } set { SetProperty(ref _lng, value); } }
        [DataMember]
        public string email { get { return _email; } set { SetProperty(ref _email, value); } }
        [DataMember]
        public string zertifizierteemail { get { return _zertifizierteemail; } set { SetProperty(ref _zertifizierteemail, value); } }
        [DataMember]
        public string oeffnungszeitenue { get { return _oeffnungszeitenue; } set { SetProperty(ref _oeffnungszeitenue, value); } }
        [DataMember]
        public string oeffnungszeiten { get { return _oeffnungszeiten; } set { SetProperty(ref _oeffnungszeiten, value); } }
        /// <summary>
        /// Serialized as open and backed by _oeffnungsstatus; opentext below likewise maps to
        /// _oeffnungstext.
        /// </summary>
        [DataMember]
        public int open { get { return _oeffnungsstatus; } set { SetProperty(ref _oeffnungsstatus, value); } }
        [DataMember]
        public string opentext { get { return _oeffnungstext; } set { SetProperty(ref _oeffnungstext, value); } }
        /// <summary>
        /// These are not DataMembers. Each read converts the current lng or lat string with the
        /// inherited doubleFromString, and neither value is written out with the contract.
        /// </summary>
        public double longitude { get { return doubleFromString(this.lng); } }
        public double latitude { get { return doubleFromString(this.lat); } }
        [DataMember]
        public string vorhtml { get { return _vorhtml; } set { SetProperty(ref _vorhtml, value); } }
        [DataMember]
        public string mapicon { get { return _mapicon; } set { SetProperty(ref _mapicon, value); } }
        [DataMember]
        public string mapicondesc { get { return _mapicondesc; } set { SetProperty(ref _mapicondesc, value); } }

    }
}
