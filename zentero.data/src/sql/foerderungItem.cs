/*
 * Builds an item from a jsonFoerderungListItem. Scalar text and file fields are copied, and nested
 * people and forms become personItem and formularItem lists by calling each child's loadFromJson.
 * People arrive grouped under jsonFuehrungsPersonListItem entries and are flattened into one list,
 * so the grouping itself is not kept. Children are loaded with the source's onrGnrAsInt and with
 * jsonIsList set to true, whatever flag this call received. Only the name is used, as title.
 */
using zentero.data.json;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class foerderungItem : itemBase
    {
        #region Fields
        private string _Bezeichnung;
        private string _text;
        private string _foto;
        private string _datei;
        private string _dateibez;
        private string _dateisize;
        private string _dateiExtension;
        /// <summary>
        /// Flat list of the people from every group of the source, in source order.
        /// </summary>
        private List<personItem> _personen;
        private List<formularItem> _formulare;
        #endregion

        #region Properties
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public string text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        public string foto
        {
            get { return _foto; }
            set { SetProperty(ref _foto, value); }
        }
        public string datei
        {
            get { return _datei; }
            set { SetProperty(ref _datei, value); }
        }

        public string dateibez
        {
            get { return _dateibez; }
            set { SetProperty(ref _dateibez, value); }
        }

        public string dateisize
        {
            get { return _dateisize; }
            set { SetProperty(ref _dateisize, value); }
        }

        public string dateiExtension
        {
            get { return _dateiExtension; }
            set { SetProperty(ref _dateiExtension, value); }
        }

        public List<personItem> personen
        {
            get { return _personen; }
            set { SetProperty(ref _personen, value); }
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
            return null;
        }

        protected override string getImage()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFoerderungListItem)
            {
                jsonFoerderungListItem jsonItem = source as jsonFoerderungListItem;
                Bezeichnung = jsonItem.bez;
                text = jsonItem.text;
                datei = jsonItem.datei;
                dateibez = jsonItem.dateibez;
                dateisize = jsonItem.dateisize;
                dateiExtension = jsonItem.dateiextension;

                // A null or empty group list skips building the list. Groups whose person list is
                // null are passed over, and each person in the remaining groups is appended in
                // order; for example, groups with 2 and 1 people give three entries.
                if (jsonItem.personen != null && jsonItem.personen.Count > 0)
                {
                    personen = new List<personItem>();
                    foreach (jsonFuehrungsPersonListItem item in jsonItem.personen)
                    {
                        if (item.person == null)
                            continue;
                        foreach (jsonPersonListItem person in item.person)
                        {
                            personItem dbPerson = new personItem();
                            dbPerson.loadFromJson(source.onrGnrAsInt, true, person);
                            personen.Add(dbPerson);
                        }
                    }
                }

                // Reset before loading, so a source without forms ends with null instead of an
                // empty list or forms from an earlier load.
                formulare = null;
                if (jsonItem.formulare != null && jsonItem.formulare.Count > 0)
                {
                    formulare = new List<formularItem>();
                    foreach (jsonFormularListItem item in jsonItem.formulare)
                    {
                        formularItem frmlr = new formularItem();
                        // Each form may itself contain nested forms, which formularItem loads
                        // recursively.
                        frmlr.loadFromJson(source.onrGnrAsInt, true, item);
                        formulare.Add(frmlr);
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
