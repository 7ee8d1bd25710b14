/*
 * Maps one answer option of a televoting entry from a jsonTelevotingListItemWertItem: its label,
 * colour string and count, plus the base class's onr. The label is the title; subtitle and image
 * are null.
 */
using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class televotingItemWert : itemBase
    {
        #region Properties

        private string _Bezeichnung;

        public string Bezeichnung
        {
            get => _Bezeichnung;
            set => SetProperty(ref _Bezeichnung, value);
        }

        private string _Farbe;

        public string Farbe
        {
            get => _Farbe;
            set => SetProperty(ref _Farbe, value);
        }

        private int _Anzahl;

        public int Anzahl
        {
            get => _Anzahl;
            set => SetProperty(ref _Anzahl, value);
        }

        #endregion

        protected override string getTitle()
        {
            return Bezeichnung;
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
        /// Any other JSON type returns false and leaves the option unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonTelevotingListItemWertItem)
            {
                jsonTelevotingListItemWertItem wert = (source as jsonTelevotingListItemWertItem);
                Bezeichnung = wert.bez;
                Farbe = wert.farbe;
                Anzahl = wert.anzahl;
                // onr belongs to the base class and is copied straight from the JSON value.
                onr = wert.onr;

                return true;
            }

            return false;
        }
    }
}
