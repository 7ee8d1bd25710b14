/*
 * Holds one wallet entry loaded from a jsonBonusWalletBeleg record. Its display strings DateString
 * and PunkteString are computed once at load time, not on each read. Title and subtitle come from
 * Bezeichnung and PunkteString. getDateListViewDate gives the base class BeginnDate rather than
 * Datum.
 */
using zentero.data.json;
using Org.BouncyCastle.Cms;
using System;
using System.Web;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class bonusWalletBelegItem : itemBase
    {
        private string _Bezeichnung;
        private DateTime _Datum = DateTime.MinValue;
        private string _DateString = null;
        private DateTime _BeginnDate = DateTime.MinValue;
        private decimal _Punkte;
        private string _objekttyp;
        /// <summary>
        /// Set only in loadJsonData, so later changes to Punkte do not update it.
        /// </summary>
        private string _PunkteString = null;
        private bool _IsFavorit;

        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
        public string DateString { get { return _DateString; } set { SetProperty(ref _DateString, value); } }
        public DateTime BeginnDate { get { return _BeginnDate; } set { SetProperty(ref _BeginnDate, value); } }
        public decimal Punkte { get { return _Punkte; } set { SetProperty(ref _Punkte, value); } }
        public string ObjektTyp { get { return _objekttyp; } set { SetProperty(ref _objekttyp, value); } }
        public string PunkteString { get { return _PunkteString; } set { SetProperty(ref _PunkteString, value); } }
        public bool IsFavorit { get { return _IsFavorit; } set { SetProperty(ref _IsFavorit, value); } }

        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            return PunkteString;
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Supplies BeginnDate, not Datum, as the date for the base class date list view.
        /// </summary>
        protected override object getDateListViewDate()
        {
            return BeginnDate;
        }

        /// <summary>
        /// Returns false for any source other than jsonBonusWalletBeleg and leaves the fields
        /// unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is jsonBonusWalletBeleg)
            {
                jsonBonusWalletBeleg bwb = source as jsonBonusWalletBeleg;
                this.Bezeichnung = bwb.bez;
                this.ObjektTyp = bwb.objekttyp;
                this.Punkte = bwb.punkte;
                this.Datum = bwb.datum;
                this.BeginnDate = bwb.dtBeginnDate;
                // MinValue and MaxValue both count as having no date and give null, while any
                // other date is formatted as two-digit day, two-digit month and four-digit year
                // separated by dots.
                this.DateString = bwb.datum != DateTime.MinValue && bwb.datum != DateTime.MaxValue ? bwb.datum.ToString("dd.MM.yyyy") : null;
                // Uses the Punkte assigned two lines above, so this line must stay after it. A
                // value of 7.8 truncates to "7", and negative values give "0".
                this.PunkteString = Punkte >= 0 ? ((int)Punkte).ToString() : "0";
                return true;
            }
            return false;
        }
    }
}
