/*
 * Describes one Notdienst entry: a name, a time span from von to bis, a person's title and names,
 * an address, phone, info and zeiten texts, an HTML text, and a position held as the strings lat
 * and lng. Most setters go through SetProperty from jsonDataItem, but typid writes its field
 * directly and calls OnPropertyChanged itself. The read-only properties longitude and latitude
 * convert the stored strings into numbers on every read through doubleFromString.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    public class jsonNotdienstListItem : jsonDataItem
    {
		#region Deklaration

		/// <summary>
		/// Every string starts empty rather than null, and von and bis start at DateTime.MinValue,
		/// so a newly constructed entry reads as empty text with the smallest possible date.
		/// </summary>
		private string _bez = string.Empty;
		private string _onr = string.Empty;
		private DateTime _von = DateTime.MinValue;
		private DateTime _bis = DateTime.MinValue;
		private string _titel = string.Empty;
		private string _vorname = string.Empty;
		private string _name = string.Empty;
		private string _lat = string.Empty;
		private string _lng = string.Empty;
		private string _strasse = string.Empty;
		private string _hnr = string.Empty;
		private string _plz = string.Empty;
		private string _ort = string.Empty;
		private string _info = string.Empty;
		private string _tel = string.Empty;
		private string _zeiten = string.Empty;
		private string _vorhtml = string.Empty;

		#endregion

        [DataMember]
        public string bez
        {
            get { return _bez; }
            set
            {
                SetProperty<string>(ref _bez, value); 
            }
        }
        
		/// <summary>
		/// typid keeps its value in the field _onr. The setter assigns directly and calls
		/// OnPropertyChanged("typid") on every assignment, including one that repeats the current
		/// value.
		/// </summary>
		[DataMember]
        public string typid
        {
            get { return _onr; }
            set
            {
                _onr = value;
                OnPropertyChanged("typid");
            }
        }
        
		/// <summary>
		/// von and bis are stored independently, and nothing here requires von to come before bis.
		/// </summary>
		[DataMember]
        public DateTime von
        {
            get { return _von; }
            set
            {
                SetProperty<DateTime>(ref _von, value); 
            }
        }
        
		[DataMember]
        public DateTime bis
        {
            get { return _bis; }
            set
            {
                SetProperty<DateTime>(ref _bis, value); 
            }
        }
        
		[DataMember]
        public string titel
        {
            get { return _titel; }
            set
            {
                SetProperty<string>(ref _titel, value); 
            }
        }
        
		[DataMember]
        public string vorname
        {
            get { return _vorname; }
            set
            {
                SetProperty<string>(ref _vorname, value); 
            }
        }
        
		[DataMember]
        public string name
        {
            get { return _name; }
            set
            {
                SetProperty<string>(ref _name, value); 
            }
        }
        
		/// <summary>
		/// lat and lng stay strings as they are set, and the numeric forms come from latitude and
		/// longitude below.
		/// </summary>
		[DataMember]
        public string lat
        {
            get { return _lat; }
            set
            {
                SetProperty<string>(ref _lat, value); 
            }
        }
        
		[DataMember]
        public string lng
        {
            get { return _lng; }
            set
            {
                SetProperty<string>(ref _lng, value); 
            }
        }
        
		[DataMember]
        public string strasse
        {
            get { return _strasse; }
            set
            {
                SetProperty<string>(ref _strasse, value); 
            }
        }
        
		[DataMember]
        public string hnr
        {
            get { return _hnr; }
            set
            {
                SetProperty<string>(ref _hnr, value); 
            }
        }
        
		[DataMember]
        public string plz
        {
            get { return _plz; }
            set
            {
                SetProperty<string>(ref _plz, value); 
            }
        }
        
		[DataMember]
        public string ort
        {
            get { return _ort; }
            set
            {
                SetProperty<string>(ref _ort, value); 
            }
        }
        
		[DataMember]
        public string info
        {
            get { return _info; }
            set
            {
                SetProperty<string>(ref _info, value); 
            }
        }
        
		[DataMember]
        public string tel
        {
            get { return _tel; }
            set
            {
                SetProperty<string>(ref _tel, value); 
            }
        }
        
		[DataMember]
        public string zeiten
        {
            get { return _zeiten; }
            set
            {
                SetProperty<string>(ref _zeiten, value); 
            }
        }
        
        /// <summary>
        /// longitude is computed from lng on each read and has no setter or DataMember, so it is
        /// derived state only. What an empty or unparsable lng yields depends on doubleFromString
        /// in jsonDataItem.
        /// </summary>
        public double longitude
        {
            get { return doubleFromString(lng); }
        }
        
        /// <summary>
        /// latitude reads lat the same way, so both coordinates follow the same conversion rules.
        /// </summary>
        public double latitude
        {
            get { return doubleFromString(lat); }
        }
        
		/// <summary>
		/// vorhtml is held as raw text, and this class does not parse or escape it.
		/// </summary>
		[DataMember]
        public string vorhtml
        {
            get { return _vorhtml; }
            set
            {
                SetProperty<string>(ref _vorhtml, value); 
            }
        }
        
    }
}
