/*
 * Declares two data contracts: jsonStatusLeberkaes with a single bool, and jsonStatusResponse with
 * flags, an int status, a response string and two lists. Both use auto-properties, so assignments
 * bypass SetProperty.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
    using System.Collections.Generic;
	using System.Runtime.Serialization;

    [DataContract]
    public class jsonStatusLeberkaes : jsonDataItem
	{
        [DataMember]
        public bool status { get; set; }
	}

    /// <summary>
    /// Status response 
    /// </summary>
    [DataContract]
    public class jsonStatusResponse : jsonDataItem
    {
        [DataMember]
        public bool success { get; set; }

        /// <summary>
        /// tags and interessen have no initializer and stay null when absent from the data.
        /// </summary>
        [DataMember]
        public List<string> tags { get; set; }

        [DataMember]
        public int status { get; set; }

        [DataMember]
        public string response { get; set; }

        [DataMember]
        public bool synctodevice { get; set; }
        [DataMember]
        public List<jsonInteressenItem> interessen { get; set; }

        [DataMember]
        public int bonusStatusTypId { get; set; }
        [DataMember]
        public bool isValidToEditBonussystem { get; set; }
    }
}
