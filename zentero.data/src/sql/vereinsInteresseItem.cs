/*
 * Holds one vereinsInteresseItem as a bindable entry: loadJsonData copies its name, three counts,
 * a flag and a date text from a jsonVereinsInteresse. The overrides supply only a title, with no
 * subtitle or image.
 */
using System;
using zentero.data.json; 

namespace zentero.data.sql
{
    public class vereinsInteresseItem : itemBase
    {
        public vereinsInteresseItem()
        {
        }

        private String _Bezeichnung;
        public String Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }


        private Int32 _Members;
        public Int32 Members
        {
            get { return _Members; }
            set { SetProperty(ref _Members, value); }
        }

         
         
        /// <summary>
        /// Copied from the source's hasInteresse flag. No code in this class changes it after
        /// loading.
        /// </summary>
        private Boolean _HasInteresse;
        public Boolean HasInteresse
        {
            get { return _HasInteresse; }
            set { SetProperty(ref _HasInteresse, value); }
        }

        private Int32 _VeranstaltungsCount;
        public Int32 VeranstaltungsCount
        {
            get { return _VeranstaltungsCount; }
            set { SetProperty(ref _VeranstaltungsCount, value); }
        }

        private Int32 _NewsCount;
        public Int32 NewsCount
        {
            get { return _NewsCount; }
            set { SetProperty(ref _NewsCount, value); }
        }

        /// <summary>
        /// Date kept as the text from JSON, not parsed.
        /// </summary>
        private string _Datum;
        public string Datum
        {
            get { return _Datum; }
            set { SetProperty(ref _Datum, value); }
        }

        


        /// <summary>
        /// getImage and getSubTitle both return null, so getTitle is the only one of the three that
        /// supplies a value.
        /// </summary>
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
            return Bezeichnung;
        }
        /// <summary>
        /// Returns false and leaves every field as it was when source is another type. On a match,
        /// all six properties are overwritten.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonVereinsInteresse)
            {
                jsonVereinsInteresse jsonItem = source as jsonVereinsInteresse;
               
                Bezeichnung = jsonItem.bez;
                Members = jsonItem.members;
                VeranstaltungsCount = jsonItem.veranstaltungsCount;
                NewsCount = jsonItem.newsCount;
                HasInteresse = jsonItem.hasInteresse;
                Datum = jsonItem.datum;


                return true;
            }
            return false;
        }
    }
}
