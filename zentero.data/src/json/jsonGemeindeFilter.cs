/*
 * Filter contract with a text bez and an integer gnr, both serialized under their property names;
 * with no initializers, bez starts null and gnr starts at 0.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindeFilter : jsonDataItem
    {
        private string _bez;
        private int _gnr;

        public jsonGemeindeFilter()
        {

        }

        [DataMember]
        public string bez { get { return _bez; } set { SetProperty(ref _bez, value); } }
        [DataMember]
        public int gnr { get { return _gnr; } set { SetProperty(ref _gnr, value); } }
    }
}
