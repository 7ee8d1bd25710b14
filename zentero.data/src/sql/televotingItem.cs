/*
 * Holds one televoting entry mapped from a jsonTelevotingListItem, with its answer options kept as
 * a list of televotingItemWert children. loadJsonData copies each scalar field across, then builds
 * one child per JSON value by calling loadFromJson on it with this item's Gnr. Every setter goes
 * through the base class's SetProperty. The title comes from bez, the subtitle from datum, and
 * there is no image.
 */
using zentero.data.json;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class televotingItem : itemBase
    {
        #region Properties

        private string _bez;

        public string bez
        {
            get => _bez;
            set => SetProperty(ref _bez, value);
        }

        private string _text;

        public string text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        private int _votingtyp;

        public int votingtyp
        {
            get => _votingtyp;
            set => SetProperty(ref _votingtyp, value);
        }

        private int _sicherheitsstufe;

        public int sicherheitsstufe
        {
            get => _sicherheitsstufe;
            set => SetProperty(ref _sicherheitsstufe, value);
        }

        private int _gueltigkeitsdauersekunden;

        public int gueltigkeitsdauersekunden
        {
            get => _gueltigkeitsdauersekunden;
            set => SetProperty(ref _gueltigkeitsdauersekunden, value);
        }

        private int _decimalplaces;

        public int decimalplaces
        {
            get => _decimalplaces;
            set => SetProperty(ref _decimalplaces, value);
        }

        private bool _showergebnis;

        public bool showergebnis
        {
            get => _showergebnis;
            set => SetProperty(ref _showergebnis, value);
        }

        /// <summary>
        /// datum stays the string the JSON carries and is not parsed, so the subtitle shows it
        /// exactly as received.
        /// </summary>
        private string _datum;

        public string datum
        {
            get => _datum;
            set => SetProperty(ref _datum, value);
        }
        private bool _abgelaufen;

        public bool abgelaufen
        {
            get => _abgelaufen;
            set => SetProperty(ref _abgelaufen, value);
        }
        private bool _canvote;

        public bool canvote
        {
            get => _canvote;
            set => SetProperty(ref _canvote, value);
        }
        private string _textalreadyvoted;

        public string textalreadyvoted
        {
            get => _textalreadyvoted;
            set => SetProperty(ref _textalreadyvoted, value);
        }
        private string _textvotesuccess;

        public string textvotesuccess
        {
            get => _textvotesuccess;
            set => SetProperty(ref _textvotesuccess, value);
        }

        /// <summary>
        /// Werte is null, not an empty list, when the JSON has no values, so consumers must check
        /// for null before iterating.
        /// </summary>
        private List<televotingItemWert> _Werte;

        public List<televotingItemWert> Werte
        {
            get => _Werte;
            set => SetProperty(ref _Werte, value);
        }

        #endregion

        protected override string getTitle()
        {
            return bez;
        }

        protected override string getSubTitle()
        {
            return datum;
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// For any other JSON type this returns false and changes no property, so the caller can
        /// tell the mapping did not apply. On a match every field below is overwritten.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonTelevotingListItem)
            {
                jsonTelevotingListItem televote = (source as jsonTelevotingListItem);
                bez = televote.bez;
                text = televote.text;
                votingtyp = televote.votingtyp;
                sicherheitsstufe = televote.sicherheitsstufe;
                gueltigkeitsdauersekunden = televote.gueltigkeitsdauersekunden;
                showergebnis = televote.showergebnis;
                decimalplaces = televote.decimalplaces;
                datum = televote.datum;
                abgelaufen = televote.abgelaufen;
                canvote = televote.canvote;
                textalreadyvoted = televote.textalreadyvoted;
                textvotesuccess = televote.textvotesuccess;

                // Resetting first keeps a reload from leaving the old list in place. For example,
                // a first load with three values followed by a reload whose werte is null or empty
                // leaves Werte null.
                Werte = null;
                if(televote.werte != null && televote.werte.Count > 0)
                {
                    Werte = new List<televotingItemWert>();
                    foreach(var wert in televote.werte)
                    {
                        televotingItemWert item = new televotingItemWert();
                        // Each child shares this item's Gnr and is always loaded with jsonIsList
                        // false, whatever flag this call received.
                        item.loadFromJson(Gnr, false, wert);
                        Werte.Add(item);
                    }
                }

                return true;
            }

            return false;
        }
    }
}
