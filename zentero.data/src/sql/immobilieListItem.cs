/*
 * Holds one real-estate listing as bindable properties, filled from a jsonImmobilieListItem and
 * shown through the title, subtitle and image hooks of itemBase. The base loadFromJson sets the
 * record keys and then calls loadJsonData here, which copies each listing field one to one. The
 * filter labels are not part of that copy. loadTypen must be called afterwards with the lookup
 * lists, because it resolves ArtTypId and TypTypId, which only hold values once the JSON has been
 * loaded. getSubTitle builds a short line from the date, area and room count, and leaves out any
 * part that is unset.
 */
using zentero.data.json;
using System;
using System.Linq;
using System.Text;

namespace zentero.data.sql
{
    public class immobilieListItem : itemBase
    {
        
        private string _Bezeichnung = default;
        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        private DateTime _Datum = default;
        public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
        private string _Beschreibung = default;
        public string Beschreibung { get { return _Beschreibung; } set { SetProperty(ref _Beschreibung, value); } }
        private string _BildUrl = default;
        public string BildUrl { get { return _BildUrl; } set { SetProperty(ref _BildUrl, value); } }
        private string _BildText = default;
        public string BildText { get { return _BildText; } set { SetProperty(ref _BildText, value); } }
        private string _LogoUrl = default;
        public string LogoUrl { get { return _LogoUrl; } set { SetProperty(ref _LogoUrl, value); } }
        private string _LogoText = default;
        public string LogoText { get { return _LogoText; } set { SetProperty(ref _LogoText, value); } }
        private string _Plz = default;
        public string Plz { get { return _Plz; } set { SetProperty(ref _Plz, value); } }
        private string _Ort = default;
        public string Ort { get { return _Ort; } set { SetProperty(ref _Ort, value); } }
        private string _Strasse = default;
        public string Strasse { get { return _Strasse; } set { SetProperty(ref _Strasse, value); } }
        private string _Hnr = default;
        public string Hnr { get { return _Hnr; } set { SetProperty(ref _Hnr, value); } }
        private double _Latitude = default;
        public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }
        private double _Longitude = default;
        public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }
        private string _DetailUrl = default;
        public string DetailUrl { get { return _DetailUrl; } set { SetProperty(ref _DetailUrl, value); } }
        private int _AnzahlZimmer = default;
        public int AnzahlZimmer { get { return _AnzahlZimmer; } set { SetProperty(ref _AnzahlZimmer, value); } }
        private int _DatenQuelleId = default;
        public int DatenquelleId { get { return _DatenQuelleId; } set { SetProperty(ref _DatenQuelleId, value); } }
        private int _ArtTypId = default;
        public int ArtTypId { get { return _ArtTypId; } set { SetProperty(ref _ArtTypId, value); } }
        private int _TypTypId = default;
        public int TypTypId { get { return _TypTypId; } set { SetProperty(ref _TypTypId, value); } }
        private string _kaufpreisQm = default;
        /// <summary>
        /// Price per square metre, area, object kind and rent are kept as the text the source
        /// delivers, not as parsed numbers, unlike KaufPreis, which is an int. Flaeche is later put
        /// into the subtitle exactly as received.
        /// </summary>
        public string Kaufpreis_qm { get { return _kaufpreisQm; } set { SetProperty(ref _kaufpreisQm, value); } }
        private string _Flaeche = default;
        public string Flaeche { get { return _Flaeche; } set { SetProperty(ref _Flaeche, value); } }
        private string _objektArt = default;
        public string ObjektArt { get { return _objektArt; } set { SetProperty(ref _objektArt, value); } }
        private string _mietPreis = default;
        public string MietPreis { get { return _mietPreis; } set { SetProperty(ref _mietPreis, value); } }
        private string _ProviderName = default;
        public string ProviderName { get { return _ProviderName; } set { SetProperty(ref _ProviderName, value); } }
        private string _ProviderUrl = default;
        public string ProviderUrl { get { return _ProviderUrl; } set { SetProperty(ref _ProviderUrl, value); } }
        private string _ProviderLogoUrl = default;
        public string ProviderLogoUrl { get { return _ProviderLogoUrl; } set { SetProperty(ref _ProviderLogoUrl, value); } }
        private int _KaufPreis = default;
        public int KaufPreis { get { return _KaufPreis; } set { SetProperty(ref _KaufPreis, value); } }

        /// <summary>
        /// Display labels for the art and typ IDs. They keep their previous value (null on a new
        /// item) until loadTypen finds a matching lookup entry, and loadJsonData never touches
        /// them.
        /// </summary>
        private string _FilterArtText = default;
        public string FilterArtText { get { return _FilterArtText; } set { SetProperty(ref _FilterArtText, value); } }
        private string _FilterTypText = default;
        public string FilterTypText { get { return _FilterTypText; } set { SetProperty(ref _FilterTypText, value); } }

        protected override string getTitle()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// Joins the parts that are set with ", " by checking the builder length before each
        /// append, so the first part gets no separator. For a date, Flaeche "85" and 3 rooms the
        /// result is "dd.MM.yyyy, 85m², 3Zi" with the date filled in. With only the rooms set it is
        /// "3Zi", and with nothing set it is empty, which makes SubTitleVisible false.
        /// </summary>
        protected override string getSubTitle()
        {
            StringBuilder sb = new StringBuilder();
            if (Datum != DateTime.MinValue)
            {
                // The separator is argument 1 but is written first because of the format "{1}{0}".
                // ToLocalTime treats a value of unspecified kind as UTC and converts it, and
                // leaves a value already marked local unchanged.
                sb.AppendFormat("{1}{0}", Datum.ToLocalTime().ToString("dd.MM.yyyy"), sb.Length > 0 ? ", " : "");
            }
            if (!String.IsNullOrEmpty(Flaeche))
            {
                sb.AppendFormat("{1}{0}m²", Flaeche, sb.Length > 0 ? ", " : "");
            }
            // A room count of zero or less is treated as unknown and left out.
            if (AnzahlZimmer > 0)
            {
                sb.AppendFormat("{1}{0}Zi", AnzahlZimmer.ToString(), sb.Length > 0 ? ", " : "");
            }
            return sb.ToString();
        }

        protected override string getImage()
        {
            return BildUrl;
        }

        /// <summary>
        /// Resolves the labels for ArtTypId and TypTypId against the filterart and filtertyp lists,
        /// taking the first entry with the same typid. Both lists must be non-null, because Where
        /// is called on them directly.
        /// </summary>
        public void loadTypen(jsonImmobilien immo)
        {
            var filterart = immo.filterart.Where(x => x.typid == ArtTypId).FirstOrDefault();
            var filtertyp = immo.filtertyp.Where(x => x.typid == TypTypId).FirstOrDefault();

            // Without a match the existing label is kept, not cleared, so a reused item can still
            // show a label from an earlier lookup.
            if (filterart != null)
            {
                FilterArtText = filterart.bez;
            }
            if (filtertyp != null)
            {
                FilterTypText = filtertyp.bez;
            }

        }

        /// <summary>
        /// Accepts only a jsonImmobilieListItem; any other source returns false and changes no
        /// field. jsonIsList is not read, so list and detail JSON are copied the same way.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonImmobilieListItem)
            {
                var _source = (source as jsonImmobilieListItem);

                this.Datum = _source.datum;
                this.Bezeichnung = _source.bez;
                this.Beschreibung = _source.shortdesc;
                this.BildUrl = _source.bildurl;
                this.BildText = _source.bildalttext;
                this.LogoUrl = _source.logourl;
                this.LogoText = _source.logoalttext;
                this.Plz = _source.plz;
                this.Ort = _source.ort;
                this.Strasse = _source.strasse;
                this.Hnr = _source.hnr;
                this.Latitude = _source.latitude;
                this.Longitude = _source.longitude;
                // The detail link is taken from the source's externalurl field.
                this.DetailUrl = _source.externalurl;
                this.AnzahlZimmer = _source.anzahlzimmer;
                this.DatenquelleId = _source.datenquelleid;
                this.ArtTypId = _source.arttypid;
                this.TypTypId = _source.typtypid;
                this.Kaufpreis_qm = _source.kaufpreisqm;
                this.Flaeche = _source.flaeche;
                this.ObjektArt = _source.objektart;
                this.MietPreis = _source.mietpreis;
                this.ProviderName = _source.providername;
                this.ProviderUrl = _source.providerurl;
                this.ProviderLogoUrl = _source.providerlogourl;
                this.KaufPreis = _source.kaufpreis;
                return true;
            }
            return false;
        }
    }

}
