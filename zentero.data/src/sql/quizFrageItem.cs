/*
 * Represents a quiz question with a name, text, a numeric type and its answer options.
 * loadJsonData copies the fields from a jsonQuizFrage and builds one quizAntwortItem per JSON
 * answer, handing each one this question's Gnr.
 */
using zentero.data.json;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class quizFrageItem : itemBase
    {
        private string _Bez;

        public string Bez
        {
            get { return _Bez; }
            set { SetProperty(ref _Bez, value); }
        }

        private string _Text;

        public string Text
        {
            get { return _Text; }
            set { SetProperty(ref _Text, value); }
        }

        private int _Typ;

        public int Typ
        {
            get { return _Typ; }
            set { SetProperty(ref _Typ, value); }
        }

        private List<quizAntwortItem> _Antworten;

        public List<quizAntwortItem> Antworten
        {
            get { return _Antworten; }
            // Unlike the scalar properties, this is set directly rather than through SetProperty.
            set { _Antworten = value; }
        }

        protected override string getTitle()
        {
            return this.Bez;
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
            if (source is jsonQuizFrage)
            {
                var jqf = source as jsonQuizFrage;

                this.Bez = jqf.bez;
                this.Text = jqf.text;
                this.Typ = jqf.typ;
                
                // Cleared first so that a reload replaces the old answers; it stays null, not
                // empty, when the JSON has no answer list, while an empty JSON list gives an empty
                // list.
                this.Antworten = null;
                if (jqf.antworten != null)
                {
                    this.Antworten = new List<quizAntwortItem>();

                    foreach(var jqa in jqf.antworten)
                    {
                        var ja = new quizAntwortItem();
                        ja.loadFromJson(this.Gnr, jsonIsList, jqa);
                        this.Antworten.Add(ja);
                    }

                }

                return true;
            }


            // Other source types return false and change nothing.
            return false;
        }
    }
}
