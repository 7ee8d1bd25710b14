/*
 * Holds a dated entry with a label, a text and a file reference described by name, size, display
 * name and extension. Every value except datum is a string, and each setter goes through the
 * inherited SetProperty.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonZeitungListItem : jsonDataItem
    {
        /// <summary>
        /// Until it is assigned, datum holds DateTime.MinValue and is serialized as that date.
        /// </summary>
        private DateTime _datum;

        [DataMember]
        public string text
        {
            get { return this._text; }
            set { this.SetProperty(ref _text, value); }
        }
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
        public string datei
        {
            get { return this._datei; }
            set { this.SetProperty(ref _datei, value); }
        }
        /// <summary>
        /// dateisize is text, so its unit and format depend entirely on whoever fills it; it is not
        /// computed from datei.
        /// </summary>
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
        /// All strings start empty rather than null on an instance created with new.
        /// </summary>
        private string _text = string.Empty;
        private string _bez = string.Empty;
        private string _datei = string.Empty;
        private string _dateisize = string.Empty;
        private string _dateibez = string.Empty;
        private string _dateiextension = string.Empty;
}
}
