/*
 * Holds one Notruf entry made of a name, a phone number, a text and a web address, each a string
 * stored through SetProperty from jsonDataItem.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContractAttribute]
    public class jsonNotrufListItem : jsonDataItem
    {
		#region Deklaration

		/// <summary>
		/// Because these start as empty strings, a newly constructed entry reads as "" rather than
		/// null for each field.
		/// </summary>
		private string _bez = string.Empty;
		private string _tel = string.Empty;
		private string _text = string.Empty;
		private string _web = string.Empty;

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
        public string tel
        {
            get { return _tel; }
            set
            {
                SetProperty<string>(ref _tel, value); 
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
        public string web
        {
            get { return _web; }
            set
            {
                SetProperty<string>(ref _web, value); 
            }
        }
        
    }
}
