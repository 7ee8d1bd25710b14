/*
 * Carries one news entry as a flat set of serialized properties: headline, body and preview texts,
 * a date with a flag for showing it, an external link, an attached file's name, size, label and
 * extension, RSS data, the extrapiwikid and piwikortname values and a list of interest ids. Every
 * setter hands its value to SetProperty from jsonDataItem with the backing field passed by
 * reference. The only property with logic of its own is icon, whose getter reports an empty value
 * as null. Nothing here checks the values or ties one to another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContractAttribute]
    public class jsonNewsListItem : jsonDataItem
    {
		/// <summary>
		/// _showdate starts false and the int fields start at 0. The unassigned string fields
		/// (_externallink, _icon, _datei, _dateisize, _dateibez, _rsslink, _objekttypbez,
		/// _piwikortname) and _interessen start as null. Only _dateiextension and _typtext start as
		/// empty strings.
		/// </summary>
		private bool _showdate = false;
		private string _externallink;
		private int _typid = 0;
		private int _isrss = 0;
		private string _icon;
		private string _datei;
		private string _dateisize;
		private string _dateibez;
		private string _dateiextension = string.Empty;
		private string _rsslink;
		private string _objekttypbez;
		private int _extrapiwikid;
		private string _piwikortname;
		private List<int> _interessen;
		private int _gsonr = 0;
		private string _typtext = string.Empty;

		#region Deklaration

		/// <summary>
		/// These start as empty strings and _datum starts as DateTime.MinValue, so a newly
		/// constructed entry reads as empty text with the smallest possible date rather than null.
		/// </summary>
		private string _bez = string.Empty;
		private string _text = string.Empty;
		private string _vorschautext = string.Empty;
		private string _typobez = string.Empty;
		private DateTime _datum = DateTime.MinValue;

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
        
		[DataMember]
        public string text
        {
            get { return _text; }
            set
            {
                SetProperty<string>(ref _text, value); 
            }
        }
        
		[DataMember]
        public string vorschautext
        {
            get { return _vorschautext; }
            set
            {
                SetProperty<string>(ref _vorschautext, value); 
            }
        }
        
		[DataMember]
        public string typobez
        {
            get { return _typobez; }
            set
            {
                SetProperty<string>(ref _typobez, value); 
            }
        }
        
		/// <summary>
		/// datum is a plain DateTime with no time zone handling in this class, and
		/// DateTime.MinValue is what a newly constructed entry reports.
		/// </summary>
		[DataMember]
        public DateTime datum
        {
            get { return _datum; }
            set
            {
                SetProperty<DateTime>(ref _datum, value); 
            }
        }
        
		/// <summary>
		/// showdate is only stored, and nothing in this class hides or shows datum based on it.
		/// </summary>
		[DataMember]
        public bool showdate
        {
            get { return _showdate; }
            set
            {
                SetProperty<bool>(ref _showdate, value); 
            }
        }
        
		[DataMember]
        public string externallink
        {
            get { return _externallink; }
            set
            {
                SetProperty<string>(ref _externallink, value); 
            }
        }
        
		[DataMember]
        public int typid
        {
            get { return _typid; }
            set
            {
                SetProperty<int>(ref _typid, value); 
            }
        }
        
		[DataMember]
        public int isrss
        {
            get { return _isrss; }
            set
            {
                SetProperty<int>(ref _isrss, value); 
            }
        }
        
		[DataMember]
        public string icon
        {
            get 
			{ 
				// An empty stored icon becomes null on read, e.g. a stored "" is read back as
				// null, so callers need only a null check. The field itself keeps the empty
				// string.
				if (string.IsNullOrEmpty(_icon))
					return null;

				return _icon; 
			}
            set
            {
                SetProperty<string>(ref _icon, value); 
            }
        }
        
		[DataMember]
        public string datei
        {
            get { return _datei; }
            set
            {
                SetProperty<string>(ref _datei, value); 
            }
        }
        
		[DataMember]
        public string dateisize
        {
            get { return _dateisize; }
            set
            {
                SetProperty<string>(ref _dateisize, value); 
            }
        }
        
		[DataMember]
        public string dateibez
        {
            get { return _dateibez; }
            set
            {
                SetProperty<string>(ref _dateibez, value); 
            }
        }
        
		/// <summary>
		/// dateiextension starts as an empty string, unlike datei, dateisize and dateibez, which
		/// start as null.
		/// </summary>
		[DataMember]
        public string dateiextension
        {
            get { return _dateiextension; }
            set
            {
                SetProperty<string>(ref _dateiextension, value); 
            }
        }
        
		[DataMember]
        public string rsslink
        {
            get { return _rsslink; }
            set
            {
                SetProperty<string>(ref _rsslink, value); 
            }
        }
        
		[DataMember]
        public string objekttypbez
        {
            get { return _objekttypbez; }
            set
            {
                SetProperty<string>(ref _objekttypbez, value); 
            }
        }
        
		[DataMember]
        public int extrapiwikid
        {
            get { return _extrapiwikid; }
            set
            {
                SetProperty<int>(ref _extrapiwikid, value); 
            }
        }
        
		[DataMember]
        public string piwikortname
        {
            get { return _piwikortname; }
            set
            {
                SetProperty<string>(ref _piwikortname, value); 
            }
        }
        
		/// <summary>
		/// interessen is null until it is assigned. Adding or removing items in an existing list
		/// does not pass through this setter.
		/// </summary>
		[DataMember]
        public List<int> interessen
        {
            get { return _interessen; }
            set
            {
                SetProperty<List<int>>(ref _interessen, value); 
            }
        }
        
		[DataMember]
        public int gsonr
        {
            get { return _gsonr; }
            set
            {
                SetProperty<int>(ref _gsonr, value); 
            }
        }
        
		[DataMember]
        public string typtext
        {
            get { return _typtext; }
            set
            {
                SetProperty<string>(ref _typtext, value); 
            }
        }
        
    }
}
