/*
 * Response contract with message, data and statusCode, all kept as strings, so the status code is
 * compared as text rather than as a number and data is left unparsed.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindekarteActivationResponse : jsonDataItem
    {
        private string _message;
        private string _data;
        private string _statusCode;

        [DataMember]
        public string message { get { return _message; } set { SetProperty(ref _message, value); } }
        [DataMember]
        public string data { get { return _data; } set { SetProperty(ref _data, value); } }
        [DataMember]
        public string statusCode { get { return _statusCode; } set { SetProperty(ref _statusCode, value); } }
    }
}
