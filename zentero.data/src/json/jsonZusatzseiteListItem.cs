/*
 * Holds a label, a text and a typtext, all strings, each written through the inherited
 * SetProperty.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonZusatzseiteListItem : jsonDataItem
    {
        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }

        [DataMember]
        public string text
        {
            get { return this._text; }
            set { this.SetProperty(ref _text, value); }
        }

        [DataMember]
        public string typtext
        {
            get { return this._typtext; }
            set { this.SetProperty(ref _typtext, value); }
        }

        /// <summary>
        /// The strings start empty, not null, when the object is created with new.
        /// </summary>
        private string _bez = string.Empty;
        private string _text = string.Empty;
        private string _typtext = string.Empty;
}
}
