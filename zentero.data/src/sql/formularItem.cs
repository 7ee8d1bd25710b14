/*
 * Describes a form entry loaded from a jsonFormularListItem, with a URL, file data, an external
 * link and a Typo number and label. Forms can contain further forms: loadJsonData creates a
 * formularItem for each nested JSON form and calls its loadFromJson, so the tree is built by
 * recursion as deep as the JSON goes. The title is Bezeichnung and the subtitle is TypoBez.
 */
using zentero.data.json;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class formularItem : itemBase
    {
        #region Fields
        private string _Bezeichnung;
        private string _Url;
        private string _datei;
        private string _dateibez;
        private string _dateisize;
        private string _DateiExtension;
        private string _Externallink;
        private int _TypoOnr;
        private string _TypoBez;
        /// <summary>
        /// Child forms of this form; each child can hold its own children in turn.
        /// </summary>
        private List<formularItem> _formulare;
        #endregion

        #region Properties
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public string Url
        {
            get { return _Url; }
            set { SetProperty(ref _Url, value); }
        }

        public string Datei
        {
            get { return _datei; }
            set { SetProperty(ref _datei, value); }
        }

        public string DateiBez
        {
            get { return _dateibez; }
            set { SetProperty(ref _dateibez, value); }
        }

        public string Dateisize
        {
            get { return _dateisize; }
            set { SetProperty(ref _dateisize, value); }
        }

        public string Dateiextension
        {
            get { return _DateiExtension; }
            set { SetProperty(ref _DateiExtension, value); }
        }

        public string Externallink
        {
            get { return _Externallink; }
            set { SetProperty(ref _Externallink, value); }
        }

        public int TypoOnr
        {
            get { return _TypoOnr; }
            set { SetProperty(ref _TypoOnr, value); }
        }

        public string TypoBez
        {
            get { return _TypoBez; }
            set { SetProperty(ref _TypoBez, value); }
        }

        public List<formularItem> formulare
        {
            get { return _formulare; }
            set { SetProperty(ref _formulare, value); }
        }

        #endregion

        #region Methods
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            return TypoBez;
        }

        protected override string getImage()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFormularListItem)
            {
                jsonFormularListItem jsonItem = source as jsonFormularListItem;
                // Scalar values are copied unchanged; TypoOnr stays an int and all other fields
                // stay strings.
                Bezeichnung = jsonItem.bez;
                Url = jsonItem.url;
                Dateisize = jsonItem.dateisize;
                Dateiextension = jsonItem.dateiextension;
                Datei = jsonItem.datei;
                DateiBez = jsonItem.dateibez;
                Externallink = jsonItem.externallink;
                TypoOnr = jsonItem.typoonr;
                TypoBez = jsonItem.typobez;
                // A null or empty nested list creates no child list. Children get this item's Gnr
                // and the caller's jsonIsList flag, unlike foerderungItem, which passes the
                // source's onrGnrAsInt and true. The recursion ends at forms without nested
                // entries.
                if (jsonItem.formulare != null && jsonItem.formulare.Count > 0)
                {
                    formulare = new List<formularItem>();
                    foreach (jsonFormularListItem item in jsonItem.formulare)
                    {
                        formularItem frm = new formularItem();
                        frm.loadFromJson(Gnr, jsonIsList, item);
                        formulare.Add(frm);
                    }
                }
                return true;
            }
            else
                return false;
        }
        #endregion

    }
}
