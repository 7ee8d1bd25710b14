/*
 * Represents one answer option of a quiz question, taking its text and a correct flag from a
 * jsonQuizAntwort; the answer text doubles as the title, and there is no subtitle or image.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class quizAntwortItem : itemBase
    {
        private string _Antwort;

        public string Antwort
        {
            get { return _Antwort; }
            set { SetProperty(ref _Antwort, value); }
        }


        private bool _Correct; 

        public bool Correct
        {
            get { return _Correct; }
            set { SetProperty(ref _Correct, value); }
        }

        protected override string getTitle()
        {
            return this.Antwort;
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
        /// Any other source type returns false and leaves both fields unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonQuizAntwort)
            {
                var jqa = source as jsonQuizAntwort;

                this.Antwort = jqa.antwort;
                this.Correct = jqa.correct;

                return true;
            }

            return false;
        }
    }
}
