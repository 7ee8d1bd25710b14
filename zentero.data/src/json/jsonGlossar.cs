/*
 * Defines the glossary payload: a list type that holds the glossary entries together with a list
 * of jsonTyp filters, and the entry type with its label, text, link and data source id and name.
 * Every property stores into a backing field through the base class SetProperty.
 */
using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;

using System.Runtime.Serialization;

using Newtonsoft.Json;

namespace zentero.data.json
{
    public class jsonGlossarList : jsonDataItem
    {
        /// <summary>
        /// Neither list has an initializer, so glossar and filter stay null on a new instance until
        /// they are assigned; code that iterates them must allow for that.
        /// </summary>
        private List<jsonGlossar> _glossar;
        [DataMember]
        public List<jsonGlossar> glossar
        {
            get { return _glossar; }
            set { SetProperty(ref _glossar, value); }
        }

        private List<jsonTyp> _filter;
        [DataMember]
        public List<jsonTyp> filter
        {
            get { return _filter; }
            set { SetProperty(ref _filter, value); }
        }
    }

    [DataContract]
    public class jsonGlossar : jsonDataItem
    {
        /// <summary>
        /// String fields start as string.Empty, so a newly constructed entry exposes empty text
        /// rather than null until a value is assigned.
        /// </summary>
        private string _bez = string.Empty;
        [DataMember]
        public string bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private string _text = string.Empty;
        [DataMember]
        public string text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        private string _link = string.Empty;
        [DataMember]
        public string link
        {
            get { return _link; }
            set { SetProperty(ref _link, value); }
        }

        private int _datenquelleid;
        [DataMember]
        public int datenquelleid
        {
            get { return _datenquelleid; }
            set { SetProperty(ref _datenquelleid, value); }
        }

        private string _datenquellebez = string.Empty;
        [DataMember]
        public string datenquellebez
        {
            get { return _datenquellebez; }
            set { SetProperty(ref _datenquellebez, value); }
        }
    }
}
