/*
 * Maps a json.jsonGebuehrListItem onto a list item whose title is Bezeichnung and which has no
 * subtitle or image. loadJsonData copies the source's text, file, zustaendigkeit, zusatzseite and
 * amount fields through the property setters. It then flattens the nested person groups into one
 * personen list of personItem objects. Amounts are kept as the strings received and are not parsed
 * here. A source of any other type is rejected with false and leaves the item unchanged.
 */
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class gebuehrItem : itemBase
    {
        private string             _bez;
        private string             _text;
        /// <summary>
        /// Null until loaded, and null again after loading a source without person groups, so
        /// readers must check for null as well as for an empty list.
        /// </summary>
        private List<personItem>   _personen           = null;
        private string             _datei;
        private string             _dateibez;
        private string             _dateisize;
        private string             _dateiExtension;
        /// <summary>
        /// Numeric and flag fields default to 0 and false until a matching source sets them.
        /// </summary>
        private int                _zustaendigkeitOnr  = 0;
        private bool               _nurzustaendigkeit  = false;
        private int                _zusatzseiteOnr     = 0;
        private string             _zustaendigkeitBez;
        private string             _zusatzseiteBez;
        /// <summary>
        /// The amount fields and their label texts are plain strings, so no formatting or rounding
        /// happens in this class.
        /// </summary>
        private string             _euroexclusiveText;
        private string             _euroexclusive;
        private string             _zusatzeuroexcl;
        private string             _euroinclusiveText;
        private string             _euroinclusive;
        private string             _zusatzeuroincl;
        private bool               _shownachkomma      = false;

        public string Bezeichnung
        {
            set { SetProperty(ref _bez, value); }
            get { return _bez; }
        }

        public string text
        {
            set { SetProperty(ref _text, value); }
            get { return _text; }
        }

        public List<personItem> personen
        {
            set { SetProperty(ref _personen, value); }
            get { return _personen; }
        }

        public string datei
        {
            set { SetProperty(ref _datei, value); }
            get { return _datei; }
        }

        public string dateibez
        {
            set { SetProperty(ref _dateibez, value); }
            get { return _dateibez; }
        }

        public string dateisize
        {
            set { SetProperty(ref _dateisize, value); }
            get { return _dateisize; }
        }

        public string dateiExtension
        {
            set { SetProperty(ref _dateiExtension, value); }
            get { return _dateiExtension; }
        }

        public int zustaendigkeitOnr
        {
            set { SetProperty(ref _zustaendigkeitOnr, value); }
            get { return _zustaendigkeitOnr; }
        }

        public bool nurzustaendigkeit
        {
            set { SetProperty(ref _nurzustaendigkeit, value); }
            get { return _nurzustaendigkeit; }
        }

        public int zusatzseiteOnr
        {
            set { SetProperty(ref _zusatzseiteOnr, value); }
            get { return _zusatzseiteOnr; }
        }

        public string zustaendigkeitBez
        {
            set { SetProperty(ref _zustaendigkeitBez, value); }
            get { return _zustaendigkeitBez; }
        }

        public string zusatzseiteBez
        {
            set { SetProperty(ref _zusatzseiteBez, value); }
            get { return _zusatzseiteBez; }
        }

        public string euroexclusiveText
        {
            set { SetProperty(ref _euroexclusiveText, value); }
            get { return _euroexclusiveText; }
        }

        public string euroexclusive
        {
            set { SetProperty(ref _euroexclusive, value); }
            get { return _euroexclusive; }
        }

        public string zusatzeuroexcl
        {
            set { SetProperty(ref _zusatzeuroexcl, value); }
            get { return _zusatzeuroexcl; }
        }

        public string euroinclusiveText
        {
            set { SetProperty(ref _euroinclusiveText, value); }
            get { return _euroinclusiveText; }
        }

        public string euroinclusive
        {
            set { SetProperty(ref _euroinclusive, value); }
            get { return _euroinclusive; }
        }

        public string zusatzeuroincl
        {
            set { SetProperty(ref _zusatzeuroincl, value); }
            get { return _zusatzeuroincl; }
        }

        public bool shownachkomma
        {
            set { SetProperty(ref _shownachkomma, value); }
            get { return _shownachkomma; }
        }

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
        /// jsonIsList is not read. Only a jsonGebuehrListItem source is accepted.
        /// </summary>
        protected override bool loadJsonData( bool jsonIsList, json.jsonDataItem source )
        {
            if (source is json.jsonGebuehrListItem)
            {
                json.jsonGebuehrListItem item = source as json.jsonGebuehrListItem;

                // Some names differ between the JSON and this class. zusatzBez fills
                // zusatzseiteBez, and the JSON's inklusive and exklusive spellings fill the
                // inclusive and exclusive properties.
                Bezeichnung  = item.bez;
                text         = item.text;
                datei        = item.datei;
                dateibez     = item.dateibez;
                dateisize    = item.dateisize;
                dateiExtension = item.dateiextension;
                zustaendigkeitOnr = item.zustaendigkeitonr;
                nurzustaendigkeit = item.nurzustaendigkeit;
                zusatzseiteOnr    = item.zusatzseiteOnr;
                zustaendigkeitBez = item.zustaendigkeitBez;
                zusatzseiteBez  = item.zusatzBez;
                euroinclusiveText = item.euroinklusivetext;
                euroinclusive     = item.euroinklusive;
                zusatzeuroincl    = item.zusatzeuroinkl;
                euroexclusiveText = item.euroexklusivetext;
                euroexclusive     = item.euroexklusive;
                zusatzeuroexcl    = item.zusatzeuroexkl;
                shownachkomma     = item.shownachkomma;

                // Resetting to null first means that reloading from a source without persons
                // clears any list left over from an earlier load.
                personen = null;
                // A list is created only for a non-null, non-empty group collection. If every
                // group then has a null person list, personen ends up as an empty list, not null.
                if (item.personen != null && item.personen.Count > 0)
                {
                    personen = new List<personItem>();
                    // Persons of all groups are appended in order into one list. For example,
                    // groups holding 2 and 3 persons give a single list of 5, and the grouping is
                    // lost.
                    foreach (json.jsonFuehrungsPersonListItem fp in item.personen)
                    {
                        // A group without a person list contributes nothing and does not stop the
                        // loop.
                        if (fp.person == null)
                            continue;
                        foreach (json.jsonPersonListItem p in fp.person)
                        {
                            personItem i = new personItem();
                            // Each person is loaded with the parent source's onrGnrAsInt, not a
                            // value from the person entry, and with true as the list flag.
                            i.loadFromJson( source.onrGnrAsInt, true, p );
                            personen.Add( i );
                        }
                    }
                }

                // Returns true whether or not any persons were found.
                return true;
            }
            return false;
        }
    }
}
