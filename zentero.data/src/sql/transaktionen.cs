/*
 * Stores one card transaction copied from a jsonPcardTransactionListItem. It uses plain
 * auto-properties rather than SetProperty, so assignments go straight to the values. It has no
 * title, subtitle or image.
 */
using zentero.data.json;
using SQLite;
using System;

namespace zentero.data.sql
{
    public class transaktionen : itemBase
    {
        #region Properties
        public string Transaktionsnummer { get; set; }
        public int Praemie { get; set; }
        public string PraemieBez { get; set; }
        public DateTime Transaktionstarted { get; set; }
        public int UserOnr { get; set; }
        public int FahrgastOnr { get; set; }

        /// <summary>
        /// Ignore keeps this out of the SQLite columns. It returns Transaktionstarted as stored,
        /// with no time-zone conversion.
        /// </summary>
        [Ignore]
        public DateTime TransaktionstartedLocalDate { get => Transaktionstarted; }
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
        /// Any other JSON type returns false and leaves all six values unchanged, so a fresh item
        /// keeps null strings, zeros and DateTime's default.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if(source is jsonPcardTransactionListItem)
            {
                jsonPcardTransactionListItem transaction = (source as jsonPcardTransactionListItem);
                Transaktionsnummer = transaction.transaktionsnummer;
                Praemie = transaction.praemie;
                PraemieBez = transaction.praemieBez;
                Transaktionstarted = transaction.started;
                FahrgastOnr = transaction.fahrgastOnr;
                UserOnr = transaction.userOnr;

                return true;
            }

            return false;
        }
    }
}
