/*
 * Holds one wahlItem with its counts and three optional child lists: wahlErgebnissItem rows,
 * sprengelItem entries and further wahlItem objects under Refwahl. loadJsonData copies the scalar
 * fields from a jsonWahlListItem. It then builds every child through the child's own loadFromJson,
 * passing this item's Gnr and fixing jsonIsList to false whatever the parent received. Each
 * sprengelItem also gets this item's onrAsInt as WahlOnr, which links it back to its parent.
 * Refwahl entries are wahlItem objects themselves and carry their own child lists.
 */
using System;
using System.Collections.Generic;

using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class wahlItem : itemBase
    {
        public wahlItem()
        {
        }


        private String _Bezeichnung;
        public String Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        /// <summary>
        /// Stored as a DateTime. getSubTitle treats MinValue and MaxValue as "no date".
        /// </summary>
        private DateTime _Datum;
        public DateTime Datum
        {
            get { return _Datum; }
            set { SetProperty(ref _Datum, value); }
        }

        private String _Text;
        public String Text
        {
            get { return _Text; }
            set { SetProperty(ref _Text, value); }
        }

        private int _Berechtigt;
        public int Berechtigt
        {
            get { return _Berechtigt; }
            set { SetProperty(ref _Berechtigt, value); }
        }

        private int _Abgegeben;
        public int Abgegeben
        {
            get { return _Abgegeben; }
            set { SetProperty(ref _Abgegeben, value); }
        }

        private int _Gueltig;
        public int Gueltig
        {
            get { return _Gueltig; }
            set { SetProperty(ref _Gueltig, value); }
        }
        private int _Ungueltig;
        public int Ungueltig
        {
            get { return _Ungueltig; }
            set { SetProperty(ref _Ungueltig, value); }
        }

        private int _Wahlkarten;
        public int Wahlkarten
        {
            get { return _Wahlkarten; }
            set { SetProperty(ref _Wahlkarten, value); }
        }

        private int _FremdWahlkarten;
        public int FremdWahlkarten
        {
            get { return _FremdWahlkarten; }
            set { SetProperty(ref _FremdWahlkarten, value); }
        }

        /// <summary>
        /// Copied from JSON. No code in this class reads it.
        /// </summary>
        private Boolean _ShowFremdWahlkarten;
        public Boolean ShowFremdWahlkarten
        {
            get { return _ShowFremdWahlkarten; }
            set { SetProperty(ref _ShowFremdWahlkarten, value); }
        }

        private List<wahlErgebnissItem> _Ergebniss;
        public List<wahlErgebnissItem> Ergebniss
        {
            get { return _Ergebniss; }
            set { SetProperty(ref _Ergebniss, value); }
        }

        private List<sprengelItem> _Sprengeln;
        public List<sprengelItem> Sprengeln
        {
            get { return _Sprengeln; }
            set { SetProperty(ref _Sprengeln, value); }
        }

        /// <summary>
        /// Children of the same type, and each one may carry its own Refwahl list.
        /// </summary>
        private List<wahlItem> _Refwahl;
        public List<wahlItem> Refwahl
        {
            get { return _Refwahl; }
            set { SetProperty(ref _Refwahl, value); }
        }

        protected override String getTitle()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// Returns null for an unset date; otherwise it returns the date converted to local time as
        /// dd.MM.yyyy. ToLocalTime treats a Kind of Unspecified as UTC, so a value shortly before
        /// midnight UTC can show as the next day in a zone east of UTC.
        /// </summary>
        protected override String getSubTitle()
        {
            if (Datum!=DateTime.MinValue && Datum!=DateTime.MaxValue)
            {
                DateTime aDate = Datum;
                aDate = aDate.ToLocalTime();
                return aDate.ToString("dd.MM.yyyy");
            }
            return null;
        }

        protected override String getImage()
        {
            return null;
        }

        /// <summary>
        /// Returns false for any source other than jsonWahlListItem and leaves the fields
        /// unchanged.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonWahlListItem)
            {
                jsonWahlListItem jsonItem = source as jsonWahlListItem;
                Bezeichnung = jsonItem.bez;
                Datum = jsonItem.datum;
                Text = jsonItem.text;

                Berechtigt = jsonItem.berechtigt;
                Abgegeben = jsonItem.abgegeben;
                Gueltig = jsonItem.gueltig;
                Ungueltig = jsonItem.ungueltig;
                Wahlkarten = jsonItem.wahlkarten;
                FremdWahlkarten= jsonItem.fremdwahlkarten;
                ShowFremdWahlkarten = jsonItem.showfremdwahlkarten;

                // Each list is reset to null first and built only from a non-empty JSON list, so
                // consumers see null and never an empty list.
                Ergebniss = null;
                if (jsonItem.ergebniss != null && jsonItem.ergebniss.Count > 0)
                {
                    Ergebniss = new List<wahlErgebnissItem>();
                    foreach (jsonWahlErgebnissItem aWahlErgebniss in jsonItem.ergebniss)
                    {
                        wahlErgebnissItem aItem = new wahlErgebnissItem();

                        // jsonIsList is fixed to false here, whatever this call received.
                        aItem.loadFromJson(Gnr, false, aWahlErgebniss);
                        
                        Ergebniss.Add(aItem);
                    }
                }

                Sprengeln = null;
                if (jsonItem.sprengeln != null && jsonItem.sprengeln.Count > 0)
                {
                    Sprengeln = new List<sprengelItem>();
                    foreach (jsonSprengelListItem aSprengelItem in jsonItem.sprengeln)
                    {
                        sprengelItem aItem = new sprengelItem();

                        aItem.loadFromJson(Gnr, false, aSprengelItem);
                        // WahlOnr comes from the parent JSON item, not from the child. It ties
                        // each entry to this item.
                        aItem.WahlOnr = jsonItem.onrAsInt;
                        Sprengeln.Add(aItem);
                    }
                }

                Refwahl = null;
                if (jsonItem.refwahl != null && jsonItem.refwahl.Count > 0)
                {
                    Refwahl = new List<wahlItem>();
                    foreach (jsonWahlListItem aRefWahlItem in jsonItem.refwahl)
                    {
                        wahlItem aItem = new wahlItem();

                        // The child is loaded the same way as this item, with Gnr passed on and
                        // jsonIsList false.
                        aItem.loadFromJson(Gnr, false, aRefWahlItem);

                        Refwahl.Add(aItem);
                    }
                }
                return true;
            }
            return false;
        }

    }
}
