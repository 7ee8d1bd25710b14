/*
 * Represents a quiz with a name, text, photo and its questions, loaded from a jsonQuiz. Each JSON
 * question becomes a quizFrageItem that receives this quiz's Gnr and in turn builds its own
 * answers, so one call fills the whole quiz tree.
 */
using zentero.data.json;
using System.Collections.Generic;



namespace zentero.data.sql
{
    public class quizItem : itemBase
    {
        private string _Bez;

        public string Bez
        {
            get { return _Bez; }
            set { SetProperty( ref _Bez, value); }
        }

        private string _Text;

        public string Text
        {
            get { return _Text; }
            set { SetProperty(ref _Text, value); }
        }

        private string _Foto;

        public string Foto
        {
            get { return _Foto; }
            set { SetProperty(ref _Foto, value); }
        }

        private List<quizFrageItem> _Fragen;

        public List<quizFrageItem> Fragen
        {
            get { return _Fragen; }
            set { _Fragen = value; }
        }

        protected override string getTitle()
        {
            return this.Bez;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        /// <summary>
        /// The photo value serves as the item's image.
        /// </summary>
        protected override string getImage()
        {
            return this.Foto;
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonQuiz)
            {
                jsonQuiz jq = source as jsonQuiz;

                this.Bez = jq.bez;
                this.Text = jq.text;
                this.Foto = jq.foto;

                // Reset before loading so that old questions never survive a reload; a missing
                // JSON list leaves null, and an empty one gives an empty list.
                this.Fragen = null;
                if (jq.fragen != null)
                {
                    this.Fragen = new List<quizFrageItem>();

                    foreach (var jqf in jq.fragen)
                    {
                        var jf = new quizFrageItem();
                        // Passes the quiz's Gnr and the same jsonIsList flag down to every
                        // question.
                        jf.loadFromJson(this.Gnr, jsonIsList, jqf);
                        this.Fragen.Add(jf);
                    }

                }

                return true;
            }

            return false;
        }
    }
}
