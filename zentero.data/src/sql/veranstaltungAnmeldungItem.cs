/*
 * Holds one event registration mapped from a jsonVeranstaltungAnmeldung. It carries the user
 * number, a date, a remark, first and last name, a status type id, an abbreviation and an IsUser
 * flag. All eight setters go through SetProperty, and the base class receives null for title,
 * subtitle and image.
 */
using zentero.data.json;
using System;

namespace zentero.data.sql
{
    public class veranstaltungAnmeldungItem : itemBase
    {
        #region properties

        private int _BenutzerOnr;

        public int BenutzerOnr
        {
            get => _BenutzerOnr;
            set => SetProperty(ref _BenutzerOnr, value);
        }

        /// <summary>
        /// Copied from the JSON datum with no conversion. An item that was never loaded keeps
        /// DateTime's default value.
        /// </summary>
        private DateTime _Datum;

        public DateTime Datum
        {
            get => _Datum;
            set => SetProperty(ref _Datum, value);
        }

        private string _Anmerkung;

        public string Anmerkung
        {
            get => _Anmerkung;
            set => SetProperty(ref _Anmerkung, value);
        }

        private string _Vorname;

        public string Vorname
        {
            get => _Vorname;
            set => SetProperty(ref _Vorname, value);
        }

        private string _Nachname;

        public string Nachname
        {
            get => _Nachname;
            set => SetProperty(ref _Nachname, value);
        }

        private int _StatusTypId;

        public int StatusTypId
        {
            get => _StatusTypId;
            set => SetProperty(ref _StatusTypId, value);
        }

        private string _Abbreviation;

        public string Abbreviation
        {
            get => _Abbreviation;
            set => SetProperty(ref _Abbreviation, value);
        }

        private bool _IsUser;

        public bool IsUser
        {
            get => _IsUser;
            set => SetProperty(ref _IsUser, value);
        }

        #endregion

        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return null;
        }

        /// <summary>
        /// Only a jsonVeranstaltungAnmeldung is accepted. Any other type returns false and every
        /// property keeps its earlier value, which for a fresh item means null strings, zero
        /// numbers and false.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonVeranstaltungAnmeldung)
            {
                jsonVeranstaltungAnmeldung anmeldung = (source as jsonVeranstaltungAnmeldung);
                BenutzerOnr = anmeldung.benutzerOnr;
                Datum = anmeldung.datum;
                Anmerkung = anmeldung.anmerkung;
                Vorname = anmeldung.vorname;
                Nachname = anmeldung.nachname;
                StatusTypId = anmeldung.statusTypId;
                Abbreviation = anmeldung.abbreviation;
                IsUser = anmeldung.isUser;

                return true;
            }

            return false;
        }
    }
}
