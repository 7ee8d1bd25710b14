/*
 * Holds a label, a string type id, a text, a file reference and four nested lists. The lists hold
 * jsonFuehrungsPersonListItem, jsonZustaendigkeitObjectObjectListItem,
 * jsonZustaendigkeitFoerderungListItem and jsonFormularListItem items. The object and Foerderung
 * lists each add a wrapper level before reaching their leaf items. Every setter goes through the
 * inherited SetProperty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonZustaendigkeitListItem : jsonDataItem
    {
        /// <summary>
        /// Unlike _bez, _typid, _text and _dateiextension below, these three strings have no
        /// initializer and are null on a fresh instance.
        /// </summary>
        private string _datei;
        private string _dateibez;
        private string _dateisize;

        /// <summary>
        /// None of the four lists has an initializer, so each stays null until assigned and must be
        /// checked before adding to it or iterating it.
        /// </summary>
        private List<jsonFuehrungsPersonListItem> _personen;
        private List<jsonZustaendigkeitObjectObjectListItem> _objects;
        private List<jsonZustaendigkeitFoerderungListItem> _foerderungen;
        private List<jsonFormularListItem> _formulare;

        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }
        /// <summary>
        /// typid is a string here, while jsonZustaendigkeitObjectListItem uses an int typid, so
        /// values from the two types do not compare directly.
        /// </summary>
        [DataMember]
        public string typid
        {
            get { return this._typid; }
            set { this.SetProperty(ref _typid, value); }
        }

        [DataMember]
        public List<jsonFuehrungsPersonListItem> personen
        {
            get { return this._personen; }
            set { this.SetProperty(ref _personen, value); }
        }
        [DataMember]
        public string text
        {
            get { return this._text; }
            set { this.SetProperty(ref _text, value); }
        }
        [DataMember]
        public string datei
        {
            get { return this._datei; }
            set { this.SetProperty(ref _datei, value); }
        }
        [DataMember]
        public string dateisize
        {
            get { return this._dateisize; }
            set { this.SetProperty(ref _dateisize, value); }
        }
        [DataMember]
        public string dateibez
        {
            get { return this._dateibez; }
            set { this.SetProperty(ref _dateibez, value); }
        }
        [DataMember]
        public string dateiextension
        {
            get { return this._dateiextension; }
            set { this.SetProperty(ref _dateiextension, value); }
        }
        /// <summary>
        /// The serialized name follows the property, objekts, not the backing field _objects, so
        /// renaming this property changes the name in the serialized data.
        /// </summary>
        [DataMember]
        public List<jsonZustaendigkeitObjectObjectListItem> objekts
        {
            get { return this._objects; }
            set { this.SetProperty(ref _objects, value); }
        }
        [DataMember]
        public List<jsonZustaendigkeitFoerderungListItem> foerderungen
        {
            get { return this._foerderungen; }
            set { this.SetProperty(ref _foerderungen, value); }
        }
        [DataMember]
        public List<jsonFormularListItem> formulare
        {
            get { return this._formulare; }
            set { this.SetProperty(ref _formulare, value); }
        }


        private string _bez = string.Empty;
        private string _typid = string.Empty;
        private string _text = string.Empty;
        private string _dateiextension = string.Empty;
}
}
