/*
 * Holds a dated entry with a label, a text, several integer counts and a display flag, plus three
 * nested lists: jsonWahlErgebnissItem rows, jsonSprengelListItem entries and further
 * jsonWahlListItem items under refwahl. Because refwahl holds this same type, the shape is
 * recursive and a serialized tree nests as deep as the data does. All setters go through the
 * inherited SetProperty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using zentero.data.sql;

namespace zentero.data.json
{
    [DataContract]
    public class jsonWahlListItem : jsonDataItem
    {
        /// <summary>
        /// An unassigned DateTime holds DateTime.MinValue, and that is the date that gets
        /// serialized if datum is never set.
        /// </summary>
        private DateTime _datum;
        /// <summary>
        /// Each count is stored exactly as given; no property derives one count from another.
        /// </summary>
        private int _berechtigt;
        private int _abgegeben;
        private int _gueltig;
        private int _ungueltig;
        private int _wahlkarten;
        private int _fremdwahlkarten;
        /// <summary>
        /// The flag sits beside fremdwahlkarten, but both are always serialized whatever the flag's
        /// value.
        /// </summary>
        private bool _showfremdwahlkarten;


        [DataMember]
        public DateTime datum 
        {
            get { return this._datum; }
            set { this.SetProperty(ref _datum, value); }
        }
        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }
        [DataMember]
        public string text
        {
            get { return this._text; }
            set { this.SetProperty(ref _text, value); }
        }
        [DataMember]
        public int berechtigt {
            get { return this._berechtigt; }
            set { this.SetProperty(ref _berechtigt, value); }
        }
        [DataMember]
        public int abgegeben
        {
            get { return this._abgegeben; }
            set { this.SetProperty(ref _abgegeben, value); }
        }
        [DataMember]
        public int gueltig
        {
            get { return this._gueltig; }
            set { this.SetProperty(ref _gueltig, value); }
        }
        [DataMember]
        public int ungueltig
        {
            get { return this._ungueltig; }
            set { this.SetProperty(ref _ungueltig, value); }
        }
        [DataMember]
        public int wahlkarten
        {
            get { return this._wahlkarten; }
            set { this.SetProperty(ref _wahlkarten, value); }
        }
        [DataMember]
        public int fremdwahlkarten
        {
            get { return this._fremdwahlkarten; }
            set { this.SetProperty(ref _fremdwahlkarten, value); }
        }
        [DataMember]
        public bool showfremdwahlkarten
        {
            get { return this._showfremdwahlkarten; }
            set { this.SetProperty(ref _showfremdwahlkarten, value); }
        }



        private string _bez = string.Empty;
        private string _text = string.Empty;





        /// <summary>
        /// The lists start empty on an instance made with new, so items can be added at once and an
        /// untouched list serializes as an empty array.
        /// </summary>
        private List<jsonWahlErgebnissItem> _ergebniss = new List<jsonWahlErgebnissItem>();
        [DataMember]
        public List<jsonWahlErgebnissItem> ergebniss
        {
            get { return this._ergebniss; }
            set { this.SetProperty(ref _ergebniss, value); }
        }

        private List<jsonSprengelListItem> _sprengeln = new List<jsonSprengelListItem>();
        [DataMember]
        public List<jsonSprengelListItem> sprengeln
        {
            get { return this._sprengeln; }
            set { this.SetProperty(ref _sprengeln, value); }
        }

        /// <summary>
        /// Each element can carry its own refwahl, so a recursive walk over this list ends only if
        /// the data contains no cycle back to an ancestor.
        /// </summary>
        private List<jsonWahlListItem> _refwahl = new List<jsonWahlListItem>();
        [DataMember]
        public List<jsonWahlListItem> refwahl
        {
            get { return this._refwahl; }
            set { this.SetProperty(ref _refwahl, value); }
        }
    }
}
