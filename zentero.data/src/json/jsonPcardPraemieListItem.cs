/*
 * Holds one Praemie with a name, a text, an amount betrag and a sofortBuchen flag, each stored
 * through SetProperty from jsonDataItem.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    public class jsonPcardPraemieListItem : jsonDataItem
    {
		private float _betrag = 0;
		private bool _sofortBuchen;

		#region Deklaration

		private string _bez = string.Empty;
		private string _text = string.Empty;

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
        
		/// <summary>
		/// betrag is a float, so amounts carry binary rounding; for example, 0.1 is not held
		/// exactly.
		/// </summary>
		[DataMember]
        public float betrag
        {
            get { return _betrag; }
            set
            {
                SetProperty<float>(ref _betrag, value); 
            }
        }
        
		/// <summary>
		/// sofortBuchen starts false and is only stored in this class.
		/// </summary>
		[DataMember]
        public bool sofortBuchen
        {
            get { return _sofortBuchen; }
            set
            {
                SetProperty<bool>(ref _sofortBuchen, value); 
            }
        }
        
    }
}
