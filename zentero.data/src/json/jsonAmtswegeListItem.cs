/*
 * Describes one list entry as a data contract. It holds a label, an external link, a provider logo
 * and a provider URL as strings, and a number typoonr paired with the label typobez. Each
 * [DataMember] property reads its field and writes through the inherited SetProperty.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonAmtswegeListItem : jsonDataItem
    {
        private string _bez = string.Empty;
        /// <summary>
        /// externallink, providerlogo and providerurl are stored as plain strings, and nothing here
        /// checks that they are well-formed.
        /// </summary>
        private string _externallink = string.Empty;
        private string _providerlogo = string.Empty;
        private string _providerurl = string.Empty;
        /// <summary>
        /// This starts at int.MinValue rather than 0, so a new instance reports int.MinValue for
        /// typoonr until a value is assigned. A check against 0 will therefore not match an
        /// unassigned value.
        /// </summary>
        private int _typoonr = int.MinValue;
        private string _typobez = string.Empty;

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
        public string externallink
        {
            get
            {
                return _externallink;
            }
            set
            {
                SetProperty(ref _externallink, value);
            }
        }


        [DataMember]
        public string providerlogo
        {
            get
            {
                return _providerlogo;
            }
            set
            {
                SetProperty(ref _providerlogo, value);
            }
        }



        [DataMember]
        public string providerurl
        {
            get
            {
                return _providerurl;
            }
            set
            {
                SetProperty(ref _providerurl, value);
            }
        }



        [DataMember]
        public int typoonr
        {
            get
            {
                return _typoonr;
            }
            set
            {
                SetProperty(ref _typoonr, value);
            }
        }

        [DataMember]
        public string typobez
        {
            get
            {
                return _typobez;
            }
            set
            {
                SetProperty(ref _typobez, value);
            }
        }

    }
}
