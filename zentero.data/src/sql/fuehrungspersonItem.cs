/*
 * Represents one function entry together with its list of people, loaded from a
 * jsonFuehrungsPersonListItem. Each JSON person becomes a personItem through its loadFromJson.
 * Title and image come from the first person in that list, and the subtitle is the function text.
 */
using zentero.data.json;
using System.Collections.Generic;
using System.Linq;

namespace zentero.data.sql
{
    public class fuehrungspersonItem : itemBase
    {
        #region Fields
        private string _Funktion;
        private List<personItem> _Person;
        #endregion


        #region Properties
        public string Funktion
        {
            get { return _Funktion; }
            set { SetProperty(ref _Funktion, value); }
        }

        public List<personItem> Person
        {
            get { return _Person; }
            set { SetProperty(ref _Person, value); }
        }
        #endregion

        #region Methods
        protected override string getTitle()
        {
            // Guards against a null list, an empty list and a null first entry; in each of these
            // cases the title is null, and getImage below applies the same checks.
            if (Person != null && Person.Count > 0 && Person.First() != null)
                return Person.First().Bezeichnung;
            else return null;
        }

        protected override string getSubTitle()
        {
            return Funktion;
        }

        protected override string getImage()
        {
            if (Person != null && Person.Count > 0 && Person.First() != null)
                return Person.First().Foto;
            else return null;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFuehrungsPersonListItem)
            {
                jsonFuehrungsPersonListItem jsonItem = source as jsonFuehrungsPersonListItem;
                Funktion = jsonItem.funktion;
                // Reset first, so a source with a null or empty person list leaves Person null,
                // never an empty list. Children are loaded with the source's onrGnrAsInt and with
                // jsonIsList set to true.
                Person = null;
                if (jsonItem.person != null && jsonItem.person.Count > 0)
                {
                    Person = new List<personItem>();

                    foreach (jsonPersonListItem item in jsonItem.person)
                    {
                        personItem dbPerson = new personItem();
                        dbPerson.loadFromJson(source.onrGnrAsInt, true, item);
                        Person.Add(dbPerson);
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
