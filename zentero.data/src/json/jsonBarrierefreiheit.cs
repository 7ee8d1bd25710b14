/*
 * Defines a two-string data contract, label and text, whose setters pass their fields by reference
 * to the base class's SetProperty and whose fields start as string.Empty.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonBarrierefreiheit: jsonDataItem
    {
        private string _bez = string.Empty;
        private string _text = string.Empty;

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
        public string text
        {
            get
            { return _text; }
            set
            {
                SetProperty(ref _text, value);
            }
        }
    }
}
