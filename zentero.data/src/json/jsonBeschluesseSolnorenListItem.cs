/*
 * Defines a result container and its parts as data contracts. The container holds two lists of
 * filter entries and a list of items. Each filter is a label and value pair, and each item carries
 * an id, a label, a number, three date strings, a file name and type, a division and a list of
 * attachments. All setters pass their backing fields by reference to the base class's SetProperty.
 * Several item fields are named differently from their properties, and the serialized keys follow
 * the property names.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonBeschluesseSolnorenListItem : jsonDataItem
    {
        /// <summary>
        /// The filter lists and the item list start empty, so a freshly built container can be
        /// enumerated without a null check.
        /// </summary>
        private List<jsonFilter> _filteryear = new List<jsonFilter>();
        private List<jsonFilter> _filterart = new List<jsonFilter>();
        private List<jsonBeschluesseSolnorenItem> _beschluesse = new List<jsonBeschluesseSolnorenItem>();


        [DataMember]
        public List<jsonFilter> filteryear
        {
            get { return _filteryear; }
            set
            {
                SetProperty(ref _filteryear, value);
            }
        }

        [DataMember]
        public List<jsonFilter> filterart
        {
            get { return _filterart; }
            set
            {
                SetProperty(ref _filterart, value);
            }
        }

        [DataMember]
        public List<jsonBeschluesseSolnorenItem> beschluesse
        {
            get { return _beschluesse; }
            set
            {
                SetProperty(ref _beschluesse, value);
            }
        }
           

    }

    [DataContract]
    public class jsonFilter : jsonDataItem
    {
        private string _bez = string.Empty;
        private string _value = string.Empty;
        [DataMember]
        public string bez
        {
            get
            { return _bez; }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        [DataMember]
        public string value
        {
            get
            { return _value; }
            set
            {
                // Inside this setter, value means the incoming parameter, not the property itself,
                // so this line stores the new value rather than reading the property back.
                SetProperty(ref _value, value);
            }

        }



    }

    /// <summary>
    /// Several properties expose fields under other names; for example, documentId reads and writes
    /// _docid and division reads and writes _abteilung.
    /// </summary>
    public class jsonBeschluesseSolnorenItem : jsonDataItem
    {
        private string _docid = string.Empty;
        private string _bez = string.Empty;
        private int _nr;
        /// <summary>
        /// The three dates are plain strings with no initializer, so they are null until assigned
        /// and are never parsed here.
        /// </summary>
        private string _datum;
        private string _datumvon;
        private string _datumbis;
        private string _datei = string.Empty;
        private string _dateityp = string.Empty;
        private string _abteilung = string.Empty;
        private List<jsonSolnorenAnhänge> _anhaenge = new List<jsonSolnorenAnhänge>();

        /// <summary>
        /// Callers and the DataMember see the name documentId; the field name _docid plays no part
        /// outside this class.
        /// </summary>
        [DataMember]
        public string documentId
        {
            get { return _docid ; }
            set
            {
                SetProperty(ref _docid, value);
            }
        }
        /// <summary>
        /// Bezeichnung
        /// </summary>
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set
            {
                SetProperty(ref _bez, value);
            }
        }

        /// <summary>
        /// Onr
        /// </summary>
        [DataMember]
        public int nr
        {
            get { return _nr; }
            set
            {
                SetProperty(ref _nr, value);
            }
        }

        /// <summary>
        /// Datum
        /// </summary>
        [DataMember]
        public string datum
        {
            get { return _datum; }
            set
            {
                SetProperty(ref _datum, value);
            }
        }

        /// <summary>
        /// Veröffenlichung von ...
        /// </summary>
        [DataMember]
        public string onlinevon
        {
            // Backed by _datumvon, so the property name and the field name both need searching
            // when tracing uses.
            get { return _datumvon; }
            set
            {
                SetProperty(ref _datumvon, value);
            }
        }

        /// <summary>
        /// ...bis
        /// </summary>
        [DataMember]
        public string onlinebis
        {
            get { return _datumbis; }
            set
            {
                SetProperty(ref _datumbis, value);
            }
        }
        /// <summary>
        /// Dateiname
        /// </summary>
        [DataMember]
        public string dateiname
        {
            get { return _datei; }
            set
            {
                SetProperty(ref _datei, value);
            }
        }
        /// <summary>
        /// Dateityp
        /// </summary>
        [DataMember]
        public string fileextenstion
        {
            // fileextenstion is used as it stands; as the DataMember name it is also the
            // serialized key, so renaming it changes the contract.
            get { return _dateityp; }
            set
            {
                SetProperty(ref _dateityp, value);
            }
        }
        
        /// <summary>
        /// Abteilung
        /// </summary>
        [DataMember]
        public string division
        {
            get { return _abteilung; }
            set
            {
                SetProperty(ref _abteilung, value);
            }
        }

        [DataMember]
        public List<jsonSolnorenAnhänge> anhaenge
        {
            // The attachment list starts empty for items built in code.
            get { return _anhaenge; }
            set
            {
                SetProperty(ref _anhaenge, value);
            }
        }
                 
    }
}
