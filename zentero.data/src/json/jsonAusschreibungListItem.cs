/*
 * Carries one list entry as a data contract of seven string members: a label, a text, a date and
 * four file fields (reference, label, size and extension). Every setter passes its backing field
 * by reference to the base class's SetProperty. Nothing is parsed or derived, so the date and the
 * size stay as text exactly as received.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAusschreibungListItem : jsonDataItem
    {
        private string _bez = String.Empty;
        private string _text = String.Empty;
        /// <summary>
        /// Unlike the other fields, the date string has no initializer and is null until assigned.
        /// </summary>
        private string _datum;
        private string _datei = String.Empty;
        private string _dateibez = String.Empty;
        /// <summary>
        /// The size is kept as a string, so any numeric use needs parsing by the caller.
        /// </summary>
        private string _dateisize = String.Empty;
        private string _dateiextension = String.Empty;
        
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public string text
        {
            get { return _text; }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        [DataMember]
        public string datum
        {
            get { return _datum; }
            set
            {
                SetProperty(ref _datum, value);
            }
        }

        [DataMember]
        public string datei
        {
            get { return _datei; }
            set
            {
                SetProperty(ref _datei, value);
            }
        }

        [DataMember]
        public string dateibez
        {
            get { return _dateibez; }
            set
            {
                SetProperty(ref _dateibez, value);
            }
        }
        
        [DataMember]
        public string dateisize
        {
            get { return _dateisize; }
            set
            {
                SetProperty(ref _dateisize, value);
            }
        }

        [DataMember]
        public string dateiextension
        {
            get { return _dateiextension; }
            set
            {
                SetProperty(ref _dateiextension, value);
            }
        }

    }
}
