/*
 * Maps a jsonGemeindeBetriebListItem onto a bindable item whose properties raise change
 * notifications through SetProperty. loadJsonData copies the flat address, contact, file and map
 * fields one to one. It then builds child fuehrungspersonItem and zustaendigkeitItem objects by
 * calling their loadFromJson with this item's current Gnr. The itemBase hooks expose Bez as title
 * and Foto as image. OpenColor and SubVisible derive display state from Oeffnungsstatus, which
 * loadJsonData sets from the integer open value of the json.
 */
using System.Collections.Generic;
using zentero.data.json;
using Xamarin.Forms;
using SQLite;
using Xamarin.Essentials;

namespace zentero.data.sql
{
    public class gemeindebetriebItem : itemBase
    {
        string _Bez;
        public string Bez { get { return _Bez; } set { SetProperty(ref _Bez, value); } }
        string _Text;
        public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
        string _Branchen;
        public string Branchen { get { return _Branchen; } set { SetProperty(ref _Branchen, value); } }

        string _Produkte;
        public string Produkte { get { return _Produkte; } set { SetProperty(ref _Produkte, value); } }

        /// <summary>
        /// Lat and Lng hold the coordinates as text from the json lat and lng fields, while
        /// Latitude and Longitude below get separate numeric values from latitude and longitude.
        /// Nothing here converts one pair into the other, so the two pairs agree only if the source
        /// sends matching values.
        /// </summary>
        string _Lat;
        public string Lat { get { return _Lat; } set { SetProperty(ref _Lat, value); } }

        string _Lng;
        public string Lng { get { return _Lng; } set { SetProperty(ref _Lng, value); } }

        string _Foto;
        public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }

        string _Logo;
        public string Logo { get { return _Logo; } set { SetProperty(ref _Logo, value); } }

        string _AdrStrasse;
        public string AdrStrasse { get { return _AdrStrasse; } set { SetProperty(ref _AdrStrasse, value); } }

        string _AdrHNr;
        public string AdrHNr { get { return _AdrHNr; } set { SetProperty(ref _AdrHNr, value); } }

        string _AdrPlz;
        public string AdrPlz { get { return _AdrPlz; } set { SetProperty(ref _AdrPlz, value); } }

        string _AdrOrt;
        public string AdrOrt { get { return _AdrOrt; } set { SetProperty(ref _AdrOrt, value); } }

        string _AdrTel1;
        public string AdrTel1 { get { return _AdrTel1; } set { SetProperty(ref _AdrTel1, value); } }

        string _AdrTel2;
        public string AdrTel2 { get { return _AdrTel2; } set { SetProperty(ref _AdrTel2, value); } }

        string _AdrEmail;
        public string AdrEmail { get { return _AdrEmail; } set { SetProperty(ref _AdrEmail, value); } }

        string _AdrLink;
        public string AdrLink { get { return _AdrLink; } set { SetProperty(ref _AdrLink, value); } }

        string _AdrLinkBez;
        public string AdrLinkBez { get { return _AdrLinkBez; } set { SetProperty(ref _AdrLinkBez, value); } }

        string _Zeiten;
        public string Zeiten { get { return _Zeiten; } set { SetProperty(ref _Zeiten, value); } }

        /// <summary>
        /// The Vor group and the two Kon groups (plain and suffixed with 2) are parallel sets of
        /// person and contact strings. Each one is copied unchanged from the json field with the
        /// same lowercase name.
        /// </summary>
        string _VorFunktion;
        public string VorFunktion { get { return _VorFunktion; } set { SetProperty(ref _VorFunktion, value); } }

        string _VorTitel;
        public string VorTitel { get { return _VorTitel; } set { SetProperty(ref _VorTitel, value); } }

        string _VorHTitel;
        public string VorHTitel { get { return _VorHTitel; } set { SetProperty(ref _VorHTitel, value); } }

        string _VorVorname;
        public string VorVorname { get { return _VorVorname; } set { SetProperty(ref _VorVorname, value); } }

        string _VorNachname;
        public string VorNachname { get { return _VorNachname; } set { SetProperty(ref _VorNachname, value); } }

        string _VorAdress;
        public string VorAdress { get { return _VorAdress; } set { SetProperty(ref _VorAdress, value); } }

        string _VorTel1;
        public string VorTel1 { get { return _VorTel1; } set { SetProperty(ref _VorTel1, value); } }

        string _VorEmail;
        public string VorEmail { get { return _VorEmail; } set { SetProperty(ref _VorEmail, value); } }

        string _KonFunktion;
        public string KonFunktion { get { return _KonFunktion; } set { SetProperty(ref _KonFunktion, value); } }

        string _KonTitel;
        public string KonTitel { get { return _KonTitel; } set { SetProperty(ref _KonTitel, value); } }

        string _KonHTitel;
        public string KonHTitel { get { return _KonHTitel; } set { SetProperty(ref _KonHTitel, value); } }

        string _KonVorname;
        public string KonVorname { get { return _KonVorname; } set { SetProperty(ref _KonVorname, value); } }

        string _KonNachname;
        public string KonNachname { get { return _KonNachname; } set { SetProperty(ref _KonNachname, value); } }

        string _KonName;
        public string KonName { get { return _KonName; } set { SetProperty(ref _KonName, value); } }

        string _KonAdress;
        public string KonAdress { get { return _KonAdress; } set { SetProperty(ref _KonAdress, value); } }

        string _KonTel1;
        public string KonTel1 { get { return _KonTel1; } set { SetProperty(ref _KonTel1, value); } }

        string _KonEmail;
        public string KonEmail { get { return _KonEmail; } set { SetProperty(ref _KonEmail, value); } }

        string _KonFunktion2;
        public string KonFunktion2 { get { return _KonFunktion2; } set { SetProperty(ref _KonFunktion2, value); } }

        string _KonTitel2;
        public string KonTitel2 { get { return _KonTitel2; } set { SetProperty(ref _KonTitel2, value); } }

        string _KonHTitel2;
        public string KonHTitel2 { get { return _KonHTitel2; } set { SetProperty(ref _KonHTitel2, value); } }

        string _KonVorname2;
        public string KonVorname2 { get { return _KonVorname2; } set { SetProperty(ref _KonVorname2, value); } }

        string _KonNachname2;
        public string KonNachname2 { get { return _KonNachname2; } set { SetProperty(ref _KonNachname2, value); } }

        string _KonName2;
        public string KonName2 { get { return _KonName2; } set { SetProperty(ref _KonName2, value); } }

        string _KonAdress2;
        public string KonAdress2 { get { return _KonAdress2; } set { SetProperty(ref _KonAdress2, value); } }

        string _KonTel2;
        public string KonTel2 { get { return _KonTel2; } set { SetProperty(ref _KonTel2, value); } }

        string _KonEmail2;
        public string KonEmail2 { get { return _KonEmail2; } set { SetProperty(ref _KonEmail2, value); } }

        /// <summary>
        /// Nullable, so besides true and false it can hold a third, unset state; loadJsonData
        /// copies showkalendar as it comes.
        /// </summary>
        bool? _ShowKalendar;
        public bool? ShowKalendar { get { return _ShowKalendar; } set { SetProperty(ref _ShowKalendar, value); } }

        string _Datei;
        public string Datei { get { return _Datei; } set { SetProperty(ref _Datei, value); } }

        string _DateiBez;
        public string DateiBez { get { return _DateiBez; } set { SetProperty(ref _DateiBez, value); } }

        string _DateiSize;
        public string DateiSize { get { return _DateiSize; } set { SetProperty(ref _DateiSize, value); } }

        string _DateiExtension;
        public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }
        string _VCard;
        public string VCard { get { return _VCard; } set { SetProperty(ref _VCard, value); } }

        /// <summary>
        /// Person1 to Person3 are rebuilt on every load from only the first entry of the matching
        /// json list. Each stays null when its list is null or empty.
        /// </summary>
        fuehrungspersonItem _Person1;
        public fuehrungspersonItem Person1 { get { return _Person1; } set { SetProperty(ref _Person1, value); } }

        fuehrungspersonItem _Person2;
        public fuehrungspersonItem Person2 { get { return _Person2; } set { SetProperty(ref _Person2, value); } }

        fuehrungspersonItem _Person3;
        public fuehrungspersonItem Person3 { get { return _Person3; } set { SetProperty(ref _Person3, value); } }

        /// <summary>
        /// Null, not empty, when the json has no mitarbeiter entries. It can be an empty list when
        /// entries exist but none of them carries a person.
        /// </summary>
        List<fuehrungspersonItem> _Mitarbeiter;
        public List<fuehrungspersonItem> Mitarbeiter { get { return _Mitarbeiter; } set { SetProperty(ref _Mitarbeiter, value); } }

        double _Latitude;
        public double Latitude { get { return _Latitude; } set { SetProperty(ref _Latitude, value); } }

        double _Longitude;
        public double Longitude { get { return _Longitude; } set { SetProperty(ref _Longitude, value); } }

        string _VorHtml;
        public string VorHtml { get { return _VorHtml; } set { SetProperty(ref _VorHtml, value); } }

        string _MapIcon;
        public string MapIcon { get { return _MapIcon; } set { SetProperty(ref _MapIcon, value); } }

        string _MapIconDesc;
        public string MapIconDesc { get { return _MapIconDesc; } set { SetProperty(ref _MapIconDesc, value); } }

        /// <summary>
        /// Copied as a plain int; this class does not interpret its value.
        /// </summary>
        int _Darstellungkontakttypid;
        public int Darstellungkontakttypid { get { return _Darstellungkontakttypid; } set { SetProperty(ref _Darstellungkontakttypid, value); } }

        string _Oeffnungszeitenue;
        public string Oeffnungszeitenue { get { return _Oeffnungszeitenue; } set { SetProperty(ref _Oeffnungszeitenue, value); } }

        string _Oeffnungszeiten;
        public string Oeffnungszeiten { get { return _Oeffnungszeiten; } set { SetProperty(ref _Oeffnungszeiten, value); } }

        /// <summary>
        /// Set by casting the raw integer open from the json, so an integer that matches no enum
        /// member is stored as is and counts as neither open nor closed in OpenColor.
        /// </summary>
        Oeffnungsstatus _Oeffnungsstatus;
        public Oeffnungsstatus Oeffnungsstatus { get { return _Oeffnungsstatus; } set { SetProperty(ref _Oeffnungsstatus, value); } }

        string _Oeffnungstext;
        public string Oeffnungstext { get { return _Oeffnungstext; } set { SetProperty(ref _Oeffnungstext, value); } }

        /// <summary>
        /// Null when the source list is null or empty; otherwise it holds one zustaendigkeitItem
        /// per json entry, with no filtering.
        /// </summary>
        List<zustaendigkeitItem> _Zustaendigkeiten;
        public List<zustaendigkeitItem> Zustaendigkeiten { get { return _Zustaendigkeiten; } set { SetProperty(ref _Zustaendigkeiten, value); } }

        /// <summary>
        /// itemBase title hook: Bez here, with getSubTitle always null and getImage returning Foto.
        /// </summary>
        protected override string getTitle()
        {
            return Bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return Foto;
        }

        [Ignore]
        public Xamarin.Forms.Color OpenColor
        {
            get
            {
                // Open gives Green and closed gives Red. Every other value, including out-of-range
                // casts, gives Transparent, which SubVisible reads as nothing to show.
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
            // True exactly when Oeffnungsstatus is open or closed, because only those two cases
            // produce a non-transparent OpenColor. A new colored case in OpenColor would change
            // this result too.
            get
            {
                return OpenColor != Xamarin.Forms.Color.Transparent;
            }
        }

        /// <summary>
        /// When source is not a jsonGemeindeBetriebListItem, it returns false and leaves every
        /// property unchanged. Otherwise it overwrites all mapped properties and returns true. The
        /// jsonIsList flag only picks between two Foto assignments that read the same field; the
        /// child objects get fixed flags instead.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGemeindeBetriebListItem)
            {
                jsonGemeindeBetriebListItem jItem = source as jsonGemeindeBetriebListItem;
                Bez = jItem.bez;
                Text = jItem.text;
                Branchen = jItem.branchen;
                Produkte = jItem.produkte;
                Lat = jItem.lat;
                Lng = jItem.lng;
                Latitude = jItem.latitude;
                Longitude = jItem.longitude;
                Logo = jItem.logo;
                AdrStrasse = jItem.adrstrasse;
                AdrHNr = jItem.adrhnr;
                AdrPlz = jItem.adrplz;
                AdrOrt = jItem.adrort;
                AdrTel1 = jItem.adrtel1;
                AdrTel2 = jItem.adrtel2;
                AdrEmail = jItem.adremail;
                AdrLink = jItem.adrlink;
                AdrLinkBez = jItem.adrlinkbez;
                Zeiten = jItem.zeiten;
                VorFunktion = jItem.vorfunktion;
                VorTitel = jItem.vortitel;
                VorHTitel = jItem.vorhtitel;
                VorVorname = jItem.vorvorname;
                VorNachname = jItem.vornachname;
                VorAdress = jItem.voradress;
                VorTel1 = jItem.vortel1;
                VorEmail = jItem.voremail;
                KonFunktion = jItem.konfunktion;
                KonTitel = jItem.kontitel;
                KonHTitel = jItem.konhtitel;
                KonVorname = jItem.konvorname;
                KonNachname = jItem.konnachname;
                KonName = jItem.konname;
                KonAdress = jItem.konadress;
                KonTel1 = jItem.kontel1;
                KonEmail = jItem.konemail;
                KonFunktion2 = jItem.konfunktion2;
                KonTitel2 = jItem.kontitel2;
                KonHTitel2 = jItem.konhtitel2;
                KonVorname2 = jItem.konvorname2;
                KonNachname2 = jItem.konnachname2;
                KonName2 = jItem.konname2;
                KonAdress2 = jItem.konadress2;
                KonTel2 = jItem.kontel2;
                KonEmail2 = jItem.konemail2;
                ShowKalendar = jItem.showkalendar;
                Datei = jItem.datei;
                DateiBez = jItem.dateibez;
                DateiSize = jItem.dateisize;
                DateiExtension = jItem.dateiextension;
                VCard = jItem.vcard;
                VorHtml = jItem.vorhtml;
                MapIcon = jItem.mapicon;
                MapIconDesc = jItem.mapicondesc;
                Darstellungkontakttypid = jItem.darstellungkontakttypid;
                // Cleared first, so that a reload whose json lacks a person does not keep the
                // person from the previous load.
                Person1 = null;
                Person2 = null;
                Person3 = null;
                if (jItem.person1 != null && jItem.person1.Count > 0)
                {
                    Person1 = new fuehrungspersonItem();
                    // Only index 0 is read and further entries in person1 are ignored; the child
                    // is loaded with jsonIsList false.
                    Person1.loadFromJson(Gnr, false, jItem.person1[0]);
                }
                if (jItem.person2 != null && jItem.person2.Count > 0)
                {
                    Person2 = new fuehrungspersonItem();
                    Person2.loadFromJson(Gnr, false, jItem.person2[0]);
                }
                if (jItem.person3 != null && jItem.person3.Count > 0)
                {
                    Person3 = new fuehrungspersonItem();
                    Person3.loadFromJson(Gnr, false, jItem.person3[0]);
                }
                // Reset before rebuilding for the same reason as the persons: without it, an empty
                // source would leave the old list in place.
                Mitarbeiter = null;
                if (jItem.mitarbeiter != null && jItem.mitarbeiter.Count > 0)
                {
                    Mitarbeiter = new List<fuehrungspersonItem>();
                    foreach (jsonFuehrungsPersonListItem f in jItem.mitarbeiter)
                    {
                        // Entries whose person list is null or empty are skipped. For example,
                        // three entries where one has an empty person list yield two items.
                        if (f.person != null && f.person.Count > 0)
                        {
                            fuehrungspersonItem person = new fuehrungspersonItem();
                            // The whole list entry f, not f.person, is handed over with jsonIsList
                            // true, so the child reads the person data from f itself.
                            person.loadFromJson(Gnr, true, f);
                            Mitarbeiter.Add(person);
                        }
                    }
                }
                // Reset so that a source without zustaendigkeiten leaves the property null rather
                // than holding an earlier list.
                Zustaendigkeiten = null;
                if (jItem.zustaendigkeiten != null && jItem.zustaendigkeiten.Count > 0)
                {
                    Zustaendigkeiten = new List<zustaendigkeitItem>();
                    foreach (jsonZustaendigkeitListItem j in jItem.zustaendigkeiten)
                    {

                        zustaendigkeitItem zust = new zustaendigkeitItem();
                        // Every entry is loaded with jsonIsList true and this item's Gnr.
                        zust.loadFromJson(Gnr, true, j);
                        Zustaendigkeiten.Add(zust);
                    }
                }
                Oeffnungszeitenue = jItem.oeffnungszeitenue;
                Oeffnungszeiten = jItem.oeffnungszeiten;
                Oeffnungsstatus = (Oeffnungsstatus)jItem.open;
                Oeffnungstext = jItem.opentext;
                // Both branches assign jItem.foto, so Foto gets the same value whether the json
                // came from a list or from a single item.
                if (jsonIsList)
                {
                    Foto = jItem.foto;
                }
                else
                {
                    Foto = jItem.foto;
                }
                return true;
            }
            // Type mismatch: nothing is copied.
            return false;
        }
    }
}
