/*
 * Holds one file entry from JSON: a display name, a date kept as text, the file extension, the
 * file reference, its label and its size. Each of these is a string that starts empty, and the
 * date is not parsed into a DateTime here.
 */
namespace zentero.data.json
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonDateiListItem : jsonDataItem
    {

        private string _bez = string.Empty;
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private string _text = string.Empty;
        /// <summary>
        /// The date is kept as the raw string from the JSON; any formatting or parsing is left to
        /// the caller.
        /// </summary>
        private string _datum = string.Empty;
        [DataMember]
        public string datum
        {
            get { return _datum; }
            set { SetProperty(ref _datum, value); }
        }
        private string _fileextenstion = string.Empty;
        [DataMember]
        public string fileextenstion
        {
            get { return _fileextenstion; }
            set { SetProperty(ref _fileextenstion, value); }
        }

        private string _datei = string.Empty;
        [DataMember]
        public string datei
        {
            get { return _datei; }
            set { SetProperty(ref _datei, value); }
        }

        private string _dateibez = string.Empty;
        [DataMember]
        public string dateibez
        {
            get { return _dateibez; }
            set { SetProperty(ref _dateibez, value); }
        }

        /// <summary>
        /// The size is also a string, so it is not usable for arithmetic without parsing.
        /// </summary>
        private string _dateisize = string.Empty;
        [DataMember]
        public string dateisize
        {
            get { return _dateisize; }
            set { SetProperty(ref _dateisize, value); }
        }
    }
}
