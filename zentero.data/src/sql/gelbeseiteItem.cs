/*
 * Represents one directory entry as a bindable record whose scalar properties are SQLite columns
 * and whose nested lists are kept only in memory. loadJsonData is the single fill path shown.
 * Given a jsonGelbeSeiteListItem, it copies every scalar field, then rebuilds five child lists by
 * creating one child item per JSON element and calling its loadFromJson with this item's Gnr. The
 * read-only region recomputes display values (status color, visibility flags, joined category
 * names, layout spacing) from the loaded fields on each get; only an optional spacing override is
 * stored. The title, image and search-text overrides feed the base class from Bez, Foto, Text,
 * Suchbegriff and Branchen.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    /// <summary>
    /// Derives from itemBase, from which this code uses Gnr, onrAsInt, SetProperty and
    /// GemeindeNameVisible; the protected overrides in the Inherited region are the hooks it fills
    /// in.
    /// </summary>
    public class gelbeseiteItem : itemBase
    {
        #region Properties

        /// <summary>
        /// Ignored by SQLite, so it adds no column; it only exposes the inherited onrAsInt value
        /// and therefore always matches whatever the base holds.
        /// </summary>
        [SQLite.Ignore]
        public int Onr => onrAsInt;

        /// <summary>
        /// Every persisted property from here down assigns through SetProperty with a ref to its
        /// backing field rather than writing the field directly, so the base class's change
        /// handling runs for each assignment loadJsonData makes.
        /// </summary>
        private int _IMenuAsInt;
        /// <summary>
        /// Kept next to the string IMenu; loadJsonData copies both from separate JSON fields and
        /// nothing in this class keeps them in step.
        /// </summary>
        public int IMenuAsInt
        {
            get { return _IMenuAsInt; }
            set { SetProperty(ref _IMenuAsInt, value); }
        }

        private string _Bez;
        public string Bez
        {
            get { return _Bez; }
            set { SetProperty(ref _Bez, value); }
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { SetProperty(ref _Text, value); }
        }

        private string _IMenu;
        public string IMenu
        {
            get { return _IMenu; }
            set { SetProperty(ref _IMenu, value); }
        }

        private int _BranchenId;
        public int BranchenId
        {
            get { return _BranchenId; }
            set { SetProperty(ref _BranchenId, value); }
        }

        private string _TypId;
        public string TypId
        {
            get { return _TypId; }
            set { SetProperty(ref _TypId, value); }
        }

        private bool _IsGmdbetrieb;
        public bool IsGmdbetrieb
        {
            get { return _IsGmdbetrieb; }
            set { SetProperty(ref _IsGmdbetrieb, value); }
        }

        private string _Produkte;
        public string Produkte
        {
            get { return _Produkte; }
            set { SetProperty(ref _Produkte, value); }
        }

        private string _Branchen;
        public string Branchen
        {
            get { return _Branchen; }
            set { SetProperty(ref _Branchen, value); }
        }

        private string _BranchenUe;
        public string BranchenUe
        {
            get { return _BranchenUe; }
            set { SetProperty(ref _BranchenUe, value); }
        }

        /// <summary>
        /// Lat and Lng are stored as text, while Latitude and Longitude further down are doubles;
        /// loadJsonData copies all four from separate JSON fields, and this class does no
        /// conversion between the two pairs.
        /// </summary>
        private string _Lat;
        public string Lat
        {
            get { return _Lat; }
            set { SetProperty(ref _Lat, value); }
        }

        private string _Lng;
        public string Lng
        {
            get { return _Lng; }
            set { SetProperty(ref _Lng, value); }
        }

        private string _Foto;
        public string Foto
        {
            get { return _Foto; }
            set { SetProperty(ref _Foto, value); }
        }

        private string _Logo;
        public string Logo
        {
            get { return _Logo; }
            set { SetProperty(ref _Logo, value); }
        }

        private string _AdrStrasse;
        public string AdrStrasse
        {
            get { return _AdrStrasse; }
            set { SetProperty(ref _AdrStrasse, value); }
        }

        private string _AdrHNr;
        public string AdrHNr
        {
            get { return _AdrHNr; }
            set { SetProperty(ref _AdrHNr, value); }
        }

        private string _AdrPlz;
        public string AdrPlz
        {
            get { return _AdrPlz; }
            set { SetProperty(ref _AdrPlz, value); }
        }

        private string _AdrOrt;
        public string AdrOrt
        {
            get { return _AdrOrt; }
            set { SetProperty(ref _AdrOrt, value); }
        }

        private string _AdrTel1;
        public string AdrTel1
        {
            get { return _AdrTel1; }
            set { SetProperty(ref _AdrTel1, value); }
        }

        private string _AdrTel2;
        public string AdrTel2
        {
            get { return _AdrTel2; }
            set { SetProperty(ref _AdrTel2, value); }
        }

        private string _AdrEmail;
        public string AdrEmail
        {
            get { return _AdrEmail; }
            set { SetProperty(ref _AdrEmail, value); }
        }

        private string _AdrLink;
        public string AdrLink
        {
            get { return _AdrLink; }
            set { SetProperty(ref _AdrLink, value); }
        }

        private string _AdrLinkBez;
        public string AdrLinkBez
        {
            get { return _AdrLinkBez; }
            set { SetProperty(ref _AdrLinkBez, value); }
        }

        private string _Zeiten;
        public string Zeiten
        {
            get { return _Zeiten; }
            set { SetProperty(ref _Zeiten, value); }
        }

        private string _Vorstand;
        public string Vorstand
        {
            get { return _Vorstand; }
            set { SetProperty(ref _Vorstand, value); }
        }

        private string _VorFunktion;
        public string VorFunktion
        {
            get { return _VorFunktion; }
            set { SetProperty(ref _VorFunktion, value); }
        }

        private string _VorTitel;
        public string VorTitel
        {
            get { return _VorTitel; }
            set { SetProperty(ref _VorTitel, value); }
        }

        private string _VorHTitel;
        public string VorHTitel
        {
            get { return _VorHTitel; }
            set { SetProperty(ref _VorHTitel, value); }
        }

        private string _VorVorname;
        public string VorVorname
        {
            get { return _VorVorname; }
            set { SetProperty(ref _VorVorname, value); }
        }

        private string _VorNachname;
        public string VorNachname
        {
            get { return _VorNachname; }
            set { SetProperty(ref _VorNachname, value); }
        }

        private string _VorAdress;
        public string VorAdress
        {
            get { return _VorAdress; }
            set { SetProperty(ref _VorAdress, value); }
        }

        private string _VorStrasse;
        public string VorStrasse
        {
            get { return _VorStrasse; }
            set { SetProperty(ref _VorStrasse, value); }
        }

        private string _VorHNr;
        public string VorHNr
        {
            get { return _VorHNr; }
            set { SetProperty(ref _VorHNr, value); }
        }

        private string _VorPlz;
        public string VorPlz
        {
            get { return _VorPlz; }
            set { SetProperty(ref _VorPlz, value); }
        }

        private string _VorOrt;
        public string VorOrt
        {
            get { return _VorOrt; }
            set { SetProperty(ref _VorOrt, value); }
        }

        private string _VorTel1;
        public string VorTel1
        {
            get { return _VorTel1; }
            set { SetProperty(ref _VorTel1, value); }
        }

        private string _VorEmail;
        public string VorEmail
        {
            get { return _VorEmail; }
            set { SetProperty(ref _VorEmail, value); }
        }

        private string _KonFunktion;
        public string KonFunktion
        {
            get { return _KonFunktion; }
            set { SetProperty(ref _KonFunktion, value); }
        }

        private string _KonTitel;
        public string KonTitel
        {
            get { return _KonTitel; }
            set { SetProperty(ref _KonTitel, value); }
        }

        private string _KonHTitel;
        public string KonHTitel
        {
            get { return _KonHTitel; }
            set { SetProperty(ref _KonHTitel, value); }
        }

        private string _KonVorname;
        public string KonVorname
        {
            get { return _KonVorname; }
            set { SetProperty(ref _KonVorname, value); }
        }

        private string _KonNachname;
        public string KonNachname
        {
            get { return _KonNachname; }
            set { SetProperty(ref _KonNachname, value); }
        }

        private string _KonName;
        public string KonName
        {
            get { return _KonName; }
            set { SetProperty(ref _KonName, value); }
        }

        private string _KonAdress;
        public string KonAdress
        {
            get { return _KonAdress; }
            set { SetProperty(ref _KonAdress, value); }
        }

        private string _KonStrasse;
        public string KonStrasse
        {
            get { return _KonStrasse; }
            set { SetProperty(ref _KonStrasse, value); }
        }

        private string _KonHNr;
        public string KonHNr
        {
            get { return _KonHNr; }
            set { SetProperty(ref _KonHNr, value); }
        }

        private string _KonPlz;
        public string KonPlz
        {
            get { return _KonPlz; }
            set { SetProperty(ref _KonPlz, value); }
        }

        private string _KonOrt;
        public string KonOrt
        {
            get { return _KonOrt; }
            set { SetProperty(ref _KonOrt, value); }
        }

        private string _KonTel1;
        public string KonTel1
        {
            get { return _KonTel1; }
            set { SetProperty(ref _KonTel1, value); }
        }

        private string _KonEmail;
        public string KonEmail
        {
            get { return _KonEmail; }
            set { SetProperty(ref _KonEmail, value); }
        }

        private string _KonFunktion2;
        public string KonFunktion2
        {
            get { return _KonFunktion2; }
            set { SetProperty(ref _KonFunktion2, value); }
        }

        private string _KonTitel2;
        public string KonTitel2
        {
            get { return _KonTitel2; }
            set { SetProperty(ref _KonTitel2, value); }
        }

        private string _KonHTitel2;
        public string KonHTitel2
        {
            get { return _KonHTitel2; }
            set { SetProperty(ref _KonHTitel2, value); }
        }

        private string _KonVorname2;
        public string KonVorname2
        {
            get { return _KonVorname2; }
            set { SetProperty(ref _KonVorname2, value); }
        }

        private string _KonNachname2;
        public string KonNachname2
        {
            get { return _KonNachname2; }
            set { SetProperty(ref _KonNachname2, value); }
        }

        private string _KonName2;
        public string KonName2
        {
            get { return _KonName2; }
            set { SetProperty(ref _KonName2, value); }
        }

        private string _KonAdress2;
        public string KonAdress2
        {
            get { return _KonAdress2; }
            set { SetProperty(ref _KonAdress2, value); }
        }

        private string _KonStrasse2;
        public string KonStrasse2
        {
            get { return _KonStrasse2; }
            set { SetProperty(ref _KonStrasse2, value); }
        }

        private string _KonHNr2;
        public string KonHNr2
        {
            get { return _KonHNr2; }
            set { SetProperty(ref _KonHNr2, value); }
        }

        private string _KonPlz2;
        public string KonPlz2
        {
            get { return _KonPlz2; }
            set { SetProperty(ref _KonPlz2, value); }
        }

        private string _KonOrt2;
        public string KonOrt2
        {
            get { return _KonOrt2; }
            set { SetProperty(ref _KonOrt2, value); }
        }

        private string _KonTel2;
        public string KonTel2
        {
            get { return _KonTel2; }
            set { SetProperty(ref _KonTel2, value); }
        }

        private string _KonEmail2;
        public string KonEmail2
        {
            get { return _KonEmail2; }
            set { SetProperty(ref _KonEmail2, value); }
        }

        /// <summary>
        /// Nullable, so null can be stored apart from false; loadJsonData copies the value as
        /// given, and ShowVa below works the same way.
        /// </summary>
        private bool? _ShowKalendar;
        public bool? ShowKalendar
        {
            get { return _ShowKalendar; }
            set { SetProperty(ref _ShowKalendar, value); }
        }

        private bool? _ShowVa;
        public bool? ShowVa
        {
            get { return _ShowVa; }
            set { SetProperty(ref _ShowVa, value); }
        }

        private string _Datei;
        public string Datei
        {
            get { return _Datei; }
            set { SetProperty(ref _Datei, value); }
        }

        private string _DateiBez;
        public string DateiBez
        {
            get { return _DateiBez; }
            set { SetProperty(ref _DateiBez, value); }
        }

        private string _DateiSize;
        public string DateiSize
        {
            get { return _DateiSize; }
            set { SetProperty(ref _DateiSize, value); }
        }

        private string _DateiExtension;
        public string DateiExtension
        {
            get { return _DateiExtension; }
            set { SetProperty(ref _DateiExtension, value); }
        }

        private string _VCard;
        public string VCard
        {
            get { return _VCard; }
            set { SetProperty(ref _VCard, value); }
        }

        private double _Latitude;
        public double Latitude
        {
            get { return _Latitude; }
            set { SetProperty(ref _Latitude, value); }
        }

        private double _Longitude;
        public double Longitude
        {
            get { return _Longitude; }
            set { SetProperty(ref _Longitude, value); }
        }

        private string _Oeffnungszeitenue;
        public string Oeffnungszeitenue
        {
            get { return _Oeffnungszeitenue; }
            set { SetProperty(ref _Oeffnungszeitenue, value); }
        }

        private string _Oeffnungszeiten;
        public string Oeffnungszeiten
        {
            get { return _Oeffnungszeiten; }
            set { SetProperty(ref _Oeffnungszeiten, value); }
        }

        /// <summary>
        /// Filled by casting the JSON integer open to this enum in loadJsonData; OpenColor maps it
        /// to a color, and values that are neither open nor closed yield Transparent.
        /// </summary>
        private Oeffnungsstatus _Oeffnungsstatus;
        public Oeffnungsstatus Oeffnungsstatus
        {
            get { return _Oeffnungsstatus; }
            set { SetProperty(ref _Oeffnungsstatus, value); }
        }

        private string _Oeffnungstext;
        public string Oeffnungstext
        {
            get { return _Oeffnungstext; }
            set { SetProperty(ref _Oeffnungstext, value); }
        }

        /// <summary>
        /// Not assigned by loadJsonData, so it keeps whatever value other code sets; a null or
        /// empty value hides the distance through DistanceAvailable and counts as absent in
        /// SubVisible.
        /// </summary>
        private string _Distance;
        public string Distance
        {
            get { return _Distance; }
            set { SetProperty(ref _Distance, value); }
        }

        private string _VorHtml;
        public string VorHtml
        {
            get { return _VorHtml; }
            set { SetProperty(ref _VorHtml, value); }
        }

        private string _MapIcon;
        public string MapIcon
        {
            get { return _MapIcon; }
            set { SetProperty(ref _MapIcon, value); }
        }

        private string _MapIconDesc ;
        public string MapIconDesc
        {
            get { return _MapIconDesc; }
            set { SetProperty(ref _MapIconDesc, value); }
        }

        private int _Darstellungkontakttypid;
        public int Darstellungkontakttypid
        {
            get { return _Darstellungkontakttypid; }
            set { SetProperty(ref _Darstellungkontakttypid, value); }
        }



        /// <summary>
        /// One of the three inputs that getSeachText joins into the search text.
        /// </summary>
        private string _Suchbegriff;
        public string Suchbegriff
        {
            get { return _Suchbegriff; }
            set { SetProperty(ref _Suchbegriff, value); }
        }


        private bool _IsVerein;
        public bool IsVerein
        {
            get { return _IsVerein; }
            set { SetProperty(ref _IsVerein, value); }
        }


        private bool _IsBonus;
        public bool IsBonus
        {
            get { return _IsBonus; }
            set { SetProperty(ref _IsBonus, value); }
        }

        private bool _IsBonusWeltObjekt;
        public bool IsBonusWeltObjekt
        {
            get { return _IsBonusWeltObjekt; }
            set { SetProperty(ref _IsBonusWeltObjekt, value); }
        }


        /// <summary>
        /// Not filled by loadJsonData, unlike the flags around it, so reloading from JSON leaves
        /// its current value unchanged.
        /// </summary>
        private bool _IsFavorit;
        public bool IsFavorit
        {
            get { return _IsFavorit; }
            set { SetProperty(ref _IsFavorit, value); }
        }


        /// <summary>
        /// The five list properties here use plain setters instead of SetProperty, so assigning
        /// them bypasses the base change handling. SQLite.Ignore keeps them out of the table, so
        /// they exist only after loadJsonData has built them in memory.
        /// </summary>
        private List<branchenItem> _BranchenFilter;
        [SQLite.Ignore]
        public List<branchenItem> BranchenFilter
        {
            set { _BranchenFilter = value; }
            get { return _BranchenFilter; }
        }

        private List<bonusCouponItem> _CouponList;
        [SQLite.Ignore]
        public List<bonusCouponItem> CouponList
        {
            set { _CouponList = value; }
            get { return _CouponList; }
        }


        private List<fotogalerieItem> _Fotos;
        [SQLite.Ignore]
        public List<fotogalerieItem> Fotos
        {
            set { _Fotos = value; }
            get { return _Fotos; }
        }


        private List<typoItem> _TagList;
        [SQLite.Ignore]
        public List<typoItem> TagList
        {
            set { _TagList = value; }
            get { return _TagList; }
        }

        /// <summary>
        /// Read by ProduktKategorien, which orders the entries by Reihung when there are two or
        /// more.
        /// </summary>
        private List<typoItem> _ProduktKategorieList;
        [SQLite.Ignore]
        public List<typoItem> ProduktKategorieList
        {
            set { _ProduktKategorieList = value; }
            get { return _ProduktKategorieList; }
        }


        #endregion

        #region Readonly

        /// <summary>
        /// Maps the status to a color on each read: open gives green, closed gives red, and every
        /// other value, including an out-of-range number cast from JSON, gives Transparent, which
        /// SubVisible treats as no status to show.
        /// </summary>
        public Color OpenColor
        {
            get
            {
                switch (Oeffnungsstatus)
                {
                    case Oeffnungsstatus.open:
                        return Color.Green;

                    case Oeffnungsstatus.closed:
                        return Color.Red;
                }
                return Color.Transparent;
            }
        }

        /// <summary>
        /// True for any non-empty Distance, including whitespace-only text, because only null and
        /// empty are tested.
        /// </summary>
        public bool DistanceAvailable
        {
            get
            {
                return !string.IsNullOrEmpty(Distance);
            }
        }

        /// <summary>
        /// Shows the secondary row when at least one of its parts has content. Example: status
        /// closed with Distance null gives Red, so true; an unrecognised status with Distance ""
        /// gives false.
        /// </summary>
        public bool SubVisible
        {
            get
            {
                return OpenColor != Color.Transparent || !string.IsNullOrEmpty(Distance);
            }
        }

        /// <summary>
        /// Depends only on the joined Branchen string, not on the BranchenFilter list.
        /// </summary>
        public bool BranchenVisible
        {
            get
            {
                return !string.IsNullOrEmpty(Branchen);
            }
        }

        /// <summary>
        /// Rebuilt on every read. A null or empty list returns null; exactly one entry returns its
        /// Bez without ordering; two or more are ordered by Reihung and joined with a comma and a
        /// space. Example: entries (Reihung 2, Bez "B") and (Reihung 1, Bez "A") give "A, B".
        /// </summary>
        public string ProduktKategorien
        {
            get
            {
                if (ProduktKategorieList == null || ProduktKategorieList.Count() <= 0)
                    return null;

                // With a single entry, a null Bez comes back as null, which
                // ProduktKategorienVisible then reports as hidden.
                if (ProduktKategorieList.Count() <= 1)
                    return ProduktKategorieList.FirstOrDefault().Bez;

                return string.Join(", ", ProduktKategorieList.OrderBy(o => o.Reihung).Select(s => s.Bez));
            }
        }

        /// <summary>
        /// Evaluates ProduktKategorien, so each read repeats the ordering and joining.
        /// </summary>
        public bool ProduktKategorienVisible
        {
            get
            {
                return !string.IsNullOrEmpty(ProduktKategorien);
            }
        }


        /// <summary>
        /// double.MinValue marks that no override has been set; while it holds, Spacing computes
        /// its value instead of returning this field.
        /// </summary>
        double _SpacingValue = double.MinValue;

        public double Spacing
        {
            get
            {
                // The tighter spacing of 3 applies only when the sub row, the Branchen row and the
                // inherited GemeindeNameVisible are all shown; if any one of them is hidden the
                // result is 6. Example: Distance "1 km", Branchen set and GemeindeNameVisible
                // false give 6.
                if (_SpacingValue == double.MinValue)
                    return SubVisible == true && BranchenVisible == true && GemeindeNameVisible == true ? 3 : 6;
                else
                    return _SpacingValue;
            }
        }


        /// <summary>
        /// Any value other than double.MinValue makes Spacing return that value unchanged;
        /// assigning double.MinValue again restores the computed value. The setter writes the field
        /// directly, without SetProperty.
        /// </summary>
        public double SpacingValue
        {
            get { return _SpacingValue; }
            set { _SpacingValue = value; }
        }

        #endregion

        #region Inherited

        /// <summary>
        /// Bez serves as the item's title for the base class.
        /// </summary>
        protected override string getTitle()
        {
            return Bez;
        }

        /// <summary>
        /// No subtitle is offered; null is returned in every case.
        /// </summary>
        protected override string getSubTitle()
        {
            return null;
        }

        /// <summary>
        /// The main image is Foto, which loadJsonData sets last from data.foto; Logo is not used
        /// here.
        /// </summary>
        protected override string getImage()
        {
            return Foto;
        }

        /// <summary>
        /// Joins the non-empty values of Text, Suchbegriff and Branchen in that order, with one
        /// space between parts, and returns null when all three are null or empty. Example: Text
        /// null, Suchbegriff "bike" and Branchen "repair" give "bike repair".
        /// </summary>
        protected override string getSeachText()
        {
            string str = null;
            if (!string.IsNullOrEmpty(Text) == true)
                str = Text;

            // While str is still null, concatenation treats it as empty. The separator test uses
            // IsNullOrWhiteSpace but the inclusion test uses IsNullOrEmpty, so a whitespace-only
            // Text " " is kept with no space added after it, giving " bike".
            if (!string.IsNullOrEmpty(Suchbegriff) == true)
                str = str + (!string.IsNullOrWhiteSpace(str) ? " " : "") + Suchbegriff;

            if (!string.IsNullOrEmpty(Branchen) == true)
                str = str + (!string.IsNullOrWhiteSpace(str) ? " " : "") + Branchen;

            return str;
        }

        /// <summary>
        /// Accepts only a jsonGelbeSeiteListItem or a subtype of it; for any other source,
        /// including null, it returns false and leaves every property untouched. jsonIsList is
        /// passed on unchanged to each child's loadFromJson.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGelbeSeiteListItem)
            {
                jsonGelbeSeiteListItem data = source as jsonGelbeSeiteListItem;
                IMenuAsInt = data.imenuAsInt;
                Bez = data.bez;
                Text = data.text;
                IMenu = data.imenu;
                BranchenId = data.branchenid;
                TypId = data.typid;
                IsGmdbetrieb = data.isgmdbetrieb;
                Produkte = data.produkte;
                Branchen = data.branchen;
                BranchenUe = data.branchenue;
                Lat = data.lat;
                Lng = data.lng;
                Latitude = data.latitude;
                Longitude = data.longitude;
                Logo = data.logo;

                AdrStrasse = data.adrstrasse;
                AdrHNr = data.adrhnr;
                AdrPlz = data.adrplz;
                AdrOrt = data.adrort;
                AdrTel1 = data.adrtel1;
                AdrTel2 = data.adrtel2;
                AdrEmail = data.adremail;
                AdrLink = data.adrlink;
                AdrLinkBez = data.adrlinkbez;
                Zeiten = data.zeiten;

                Vorstand = data.vorstand;
                VorFunktion = data.vorfunktion;
                VorTitel = data.vortitel;
                VorHTitel = data.vorhtitel;
                VorVorname = data.vorvorname;
                VorNachname = data.vornachname;
                VorAdress = data.voradress;
                VorStrasse = data.vorstrasse;
                VorHNr = data.vorhnr;
                VorPlz = data.vorplz;
                VorOrt = data.vorort;
                VorTel1 = data.vortel1;
                VorEmail = data.voremail;
                KonFunktion = data.konfunktion;
                KonTitel = data.kontitel;
                KonHTitel = data.konhtitel;
                KonVorname = data.konvorname;
                KonNachname = data.konnachname;
                KonName = data.konname;
                KonAdress = data.konadress;
                KonStrasse = data.konstrasse;
                KonHNr = data.konhnr;
                KonPlz = data.konplz;
                KonOrt = data.konort;
                KonTel1 = data.kontel1;
                KonEmail = data.konemail;
                KonFunktion2 = data.konfunktion2;
                KonTitel2 = data.kontitel2;
                KonHTitel2 = data.konhtitel2;
                KonVorname2 = data.konvorname2;
                KonNachname2 = data.konnachname2;
                KonName2 = data.konname2;
                KonAdress2 = data.konadress2;
                KonStrasse2 = data.konstrasse2;
                KonHNr2 = data.konhnr2;
                KonPlz2 = data.konplz2;
                KonOrt2 = data.konort2;
                KonTel2 = data.kontel2;
                KonEmail2 = data.konemail2;
                ShowKalendar = data.showkalendar;
                ShowVa = data.showva;

                Datei = data.datei;
                DateiBez = data.dateibez;
                DateiSize = data.dateisize;
                DateiExtension = data.dateiextension;
                VCard = data.vcard;
                Oeffnungszeitenue = data.oeffnungszeitenue;
                Oeffnungszeiten = data.oeffnungszeiten;
                // A plain cast with no range check, so any integer from JSON is accepted; numbers
                // outside the enum's named values fall through to OpenColor's Transparent default.
                Oeffnungsstatus = (Oeffnungsstatus)data.open;
                Oeffnungstext = data.opentext;
                VorHtml = data.vorhtml;
                MapIcon = data.mapicon;
                MapIconDesc = data.mapicondesc;
                Darstellungkontakttypid = data.darstellungkontakttypid;
                Suchbegriff = data.suchbegriff;
                IsVerein = data.isverein;
                IsBonus = data.isbonus;
                IsBonusWeltObjekt = data.isbonusweltobjekt;

                // Each list is reset to null before rebuilding, so a reload without that list
                // clears the previous entries instead of keeping stale ones. BranchenFilter and
                // CouponList stay null for an empty JSON list as well as for a missing one.
                BranchenFilter = null;
                if (data.branchenfilter != null && data.branchenfilter.Count > 0)
                {
                    BranchenFilter = new List<branchenItem>();
                    foreach (jsonBranchenListItem branchenItemItem in data.branchenfilter)
                    {
                        var branche = new branchenItem();
                        // Gnr is read from the base and never set by loadJsonData, so the children
                        // get whatever Gnr this item holds at load time.
                        branche.loadFromJson(Gnr, jsonIsList, branchenItemItem);
                        BranchenFilter.Add(branche);
                    }
                }

                CouponList = null;
                if (data.coupons != null && data.coupons.Count > 0)
                {
                    CouponList = new List<bonusCouponItem>();
                    foreach (jsonBonusCouponlist couponItemItem in data.coupons)
                    {
                        var coupon = new bonusCouponItem();
                        coupon.loadFromJson(Gnr, jsonIsList, couponItemItem);
                        CouponList.Add(coupon);
                    }
                }

                // Unlike the two lists above, Fotos, TagList and ProduktKategorieList check only
                // for null, so an empty JSON list yields an empty List rather than null;
                // ProduktKategorien treats both cases as no categories.
                Fotos = null;
                if (data.fotos != null)
                {
                    Fotos = new List<fotogalerieItem>();
                    foreach (jsonFotogalerieListItem fotoItemItem in data.fotos)
                    {
                        var foto = new fotogalerieItem();
                        foto.loadFromJson(Gnr, jsonIsList, fotoItemItem);
                        Fotos.Add(foto);
                    }
                }

                TagList = null;
                if (data.tags != null)
                {
                    TagList = new List<typoItem>();
                    foreach (jsonTypoListItem tagItem in data.tags)
                    {
                        var tag = new typoItem();
                        tag.loadFromJson(Gnr, jsonIsList, tagItem);
                        TagList.Add(tag);
                    }
                }

                ProduktKategorieList = null;
                if (data.produktkategorien != null)
                {
                    ProduktKategorieList = new List<typoItem>();
                    // Product categories reuse typoItem and jsonTypoListItem, the same types used
                    // for the tags.
                    foreach (jsonTypoListItem tagItem in data.produktkategorien)
                    {
                        var produktkategorien = new typoItem();
                        produktkategorien.loadFromJson(Gnr, jsonIsList, tagItem);
                        ProduktKategorieList.Add(produktkategorien);
                    }
                }

                if (jsonIsList == true)
                    Foto = data.foto;
                else
                    Foto = data.foto;

                // True signals that the source type matched and its fields were copied; the false
                // below means nothing was loaded.
                return true;
            }

            return false;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every property at its default: strings and lists null, numbers zero,
        /// Oeffnungsstatus at its zero value, and _SpacingValue at double.MinValue so that Spacing
        /// computes its value.
        /// </summary>
        public gelbeseiteItem()
        {
        }
        #endregion
    }
}
