/*
 * Holds one list entry that pairs a funktion text with a list of persons, and takes its numeric
 * onr from the first person in that list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContractAttribute]
    public class jsonFuehrungsPersonListItem : jsonDataItem
    {
        private string _funktion = string.Empty;
        
		[DataMember]
        public string funktion
        {
            get { return _funktion; }
            set
            {
                SetProperty<string>(ref _funktion, value); 
            }
        }
        
		[DataMember]
        public List<jsonPersonListItem> person { get; set; }
        
        public override int onrAsInt
        {
            get
            {
                // A null or empty person list gives 0 and leaves onr as it was; otherwise, e.g. a
                // first person whose onrAsInt is 42 sets onr to "42" and returns 42, so reading
                // this property also changes onr.
                if (person != null && person.Count > 0)
                {
                    onr = person[0].onrAsInt.ToString();
                    return person[0].onrAsInt;
                }

                return 0;
            }
        }
    }
}
