/*
 * Holds one receipt as plain settable fields: register and receipt numbers, receipt date, the
 * amounts Betrag20, Betrag10, Betrag13, Betrag0 and Betrag19, a total and the raw QR text. It is
 * never filled from JSON, because loadJsonData returns false for any source, so callers must
 * assign the values directly. getTitle, getSubTitle and getImage all return null, so the base
 * class gets no text or image from it.
 */
using zentero.data.json;
using System;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class bonusRechnungBelegItem : itemBase
    {
        private string _Registrierkassennummer;
        private string _Belegnummer;
        /// <summary>
        /// MinValue stands for a receipt date that has not been set.
        /// </summary>
        private DateTime _Belegdatum = DateTime.MinValue;
        private double _Betrag20;
        private double _Betrag10;
        private double _Betrag13;
        private double _Betrag0;
        private double _Betrag19;
        private double _Gesamtsumme;
        private string _RohdatenQrCode;

        public string Registrierkassennummer { get { return _Registrierkassennummer; } set { SetProperty(ref _Registrierkassennummer, value); } }
        public string Belegnummer { get { return _Belegnummer; } set { SetProperty(ref _Belegnummer, value); } }
        public DateTime Belegdatum { get { return _Belegdatum; } set { SetProperty(ref _Belegdatum, value); } }
        public double Betrag20 { get { return _Betrag20; } set { SetProperty(ref _Betrag20, value); } }
        public double Betrag10 { get { return _Betrag10; } set { SetProperty(ref _Betrag10, value); } }
        public double Betrag13 { get { return _Betrag13; } set { SetProperty(ref _Betrag13, value); } }
        public double Betrag0 { get { return _Betrag0; } set { SetProperty(ref _Betrag0, value); } }
        public double Betrag19 { get { return _Betrag19; } set { SetProperty(ref _Betrag19, value); } }
        public double Gesamtsumme { get { return _Gesamtsumme; } set { SetProperty(ref _Gesamtsumme, value); } }
        public string RohdatenQrCode { get { return _RohdatenQrCode; } set { SetProperty(ref _RohdatenQrCode, value); } }

        protected override string getTitle()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Rejects every source whatever its type, leaving all fields as they were.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            return false;
        }
    }
}
