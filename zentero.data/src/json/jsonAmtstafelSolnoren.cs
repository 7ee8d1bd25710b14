/*
 * Models a three-level structure. A jsonAmtstafelSolnorenListItem groups jsonAmtstafelSolnorenItem
 * entries under a typeid and bez, and each of those items carries its own list of
 * jsonSolnorenAnhänge entries. All three types derive from jsonDataItem and route every write
 * through SetProperty. Several properties have names that differ from their backing fields, and
 * callers see the property name, such as documentId for _docid or onlinevon for _datumvon.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    public class jsonAmtstafelSolnorenListItem : jsonDataItem
    {
        /// <summary>
        /// typeid is kept as a string here, not as a number.
        /// </summary>
        private string _typeid = string.Empty;
        private string _bez = string.Empty;
        /// <summary>
        /// The list is initialised empty, so a newly constructed group returns an empty list rather
        /// than null. Assigning null through the setter replaces it.
        /// </summary>
        private List<jsonAmtstafelSolnorenItem> _amtstafeln = new List<jsonAmtstafelSolnorenItem>();


        [DataMember]
        public string typeid
        {
            get
            {
                return _typeid;
            }
            set
            {
                SetProperty(ref _typeid, value);
            }
        }

        [DataMember]
        public string bez
        {
            get
            {
                return _bez;
            }
            set
            {
                SetProperty(ref _bez, value);
            }
        }


        [DataMember]
        public List<jsonAmtstafelSolnorenItem> amtstafeln
        {
            get
            {
                return _amtstafeln;
            }
            set
            {
                SetProperty(ref _amtstafeln, value);
            }
        }



    }
    public class jsonAmtstafelSolnorenItem : jsonDataItem
    {
        private string _docid = string.Empty;
        private string _bez = string.Empty;
        /// <summary>
        /// _nr starts at 0. The three date fields below have no initializer and so start as null,
        /// unlike the other strings here, which start empty.
        /// </summary>
        private int _nr;
        private string _datum;
        private string _datumvon;
        private string _datumbis;
        private string _datei = string.Empty;
        private string _dateityp = string.Empty;
        private string _abteilung = string.Empty;
        /// <summary>
        /// This starts as an empty list, like amtstafeln in the group type.
        /// </summary>
        private List<jsonSolnorenAnhänge> _anhaenge = new List<jsonSolnorenAnhänge>();




        /// <summary>
        /// Exposed as documentId, although the backing field is _docid.
        /// </summary>
        [DataMember]
        public string documentId
        {
            get
            {
                return _docid;
            }
            set
            {
                SetProperty(ref _docid, value);
            }
        }

        [DataMember]
        public string bez
        {
            get
            {
                return _bez;
            }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public int nr
        {
            get
            {
                return _nr;
            }
            set
            {
                SetProperty(ref _nr, value);
            }
        }

        [DataMember]
        public string datum
        {
            get
            {
                return _datum;
            }
            set
            {
                SetProperty(ref _datum, value);
            }
        }
        /// <summary>
        /// onlinevon and onlinebis store _datumvon and _datumbis as text, and nothing here parses
        /// them or checks their order.
        /// </summary>
        [DataMember]
        public string onlinevon
        {
            get
            {
                return _datumvon;
            }
            set
            {
                SetProperty(ref _datumvon, value);
            }
        }
        [DataMember]
        public string onlinebis
        {
            get
            {
                return _datumbis;
            }
            set
            {
                SetProperty(ref _datumbis, value);
            }
        }
        [DataMember]
        public string dateiname
        {
            get
            {
                return _datei;
            }
            set
            {
                SetProperty(ref _datei, value);
            }
        }
        /// <summary>
        /// This backs _dateityp, and callers see it under the property name fileextenstion, so that
        /// exact spelling must be kept.
        /// </summary>
        [DataMember]
        public string fileextenstion
        {
            get
            {
                return _dateityp;
            }
            set
            {
                SetProperty(ref _dateityp, value);
            }
        }
        /// <summary>
        /// division reads and writes the _abteilung field.
        /// </summary>
        [DataMember]
        public string division
        {
            get
            {
                return _abteilung;
            }
            set
            {
                SetProperty(ref _abteilung, value);
            }
        }
        [DataMember]
        public List<jsonSolnorenAnhänge> anhaenge
        {
            get
            {
                return _anhaenge;
            }
            set
            {
                SetProperty(ref _anhaenge, value);
            }
        }

    }
    /// <summary>
    /// One attachment, made of a label, a file name and a file extension, all starting as empty
    /// strings, with no nested lists.
    /// </summary>
    public class jsonSolnorenAnhänge : jsonDataItem
    {
        private string _bez = string.Empty;
        private string _datei = string.Empty;
        private string _dateityp = string.Empty;
        [DataMember]
        public string bez
        {
            get
            {
                return _bez;
            }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public string dateiname
        {
            get
            {
                return _datei;
            }
            set
            {
                SetProperty(ref _datei, value);
            }
        }
        [DataMember]
        public string fileextenstion
        {
            get
            {
                return _dateityp;
            }
            set
            {
                SetProperty(ref _dateityp, value);
            }
        }
    }

}
