/*
 * Citizen record contract whose member names follow the snake_case keys of the exchanged data,
 * covering personal details, a postal address, file_path, token, expires and gemCard. Every member
 * is a string read from its backing field and written through the inherited SetProperty, and none
 * of them is parsed or checked here.
 */
using zentero.data;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindekarteCitizen : jsonDataItem
    {
        /// <summary>
        /// No field has an initializer, so every member reads null until the data supplies it.
        /// </summary>
        private string _id;
        private string _first_name;
        private string _last_name;
        private string _gender;
        private string _prefix;
        private string _suffix;
        private string _email;
        private string _country;
        private string _mobile;
        /// <summary>
        /// birthdate and modified_on stay raw strings. Unlike jsonGemeindekarteHistory.date, they
        /// have no parsed DateTime companion, so callers must parse them in whatever format the
        /// data uses.
        /// </summary>
        private string _birthdate;
        private string _flag;
        private string _modified_on;

        //Adresse
        private string _street;
        private string _street_number;
        private string _postal_code;
        private string _city;
        /// <summary>
        /// _file_path, _token, _expires and _gemCard follow the address fields but are separate
        /// from that group.
        /// </summary>
        private string _file_path;
        private string _token;
        private string _expires;
        private string _gemCard;


        /// <summary>
        /// Each property name, including the snake_case ones, is the key in the serialized form.
        /// Renaming one to C# style would change the contract unless a DataMember Name keeps the
        /// old key.
        /// </summary>
        [DataMember]
        public string id { get { return _id; } set { SetProperty(ref _id, value); } }
        [DataMember]
        public string first_name { get { return _first_name; } set { SetProperty(ref _first_name, value); } }
        [DataMember]
        public string last_name { get { return _last_name; } set { SetProperty(ref _last_name, value); } }
        [DataMember]
        public string gender { get { return _gender; } set { SetProperty(ref _gender, value); } }
        [DataMember]
        public string prefix { get { return _prefix; } set { SetProperty(ref _prefix, value); } }
        [DataMember]
        public string suffix { get { return _suffix; } set { SetProperty(ref _suffix, value); } }
        [DataMember]
        public string email { get { return _email; } set { SetProperty(ref _email, value); } }
        [DataMember]
        public string country { get { return _country; } set { SetProperty(ref _country, value); } }
        [DataMember]
        public string mobile { get { return _mobile; } set { SetProperty(ref _mobile, value); } }
        [DataMember]
        public string birthdate { get { return _birthdate; } set { SetProperty(ref _birthdate, value); } }
        [DataMember]
        public string flag { get { return _flag; } set { SetProperty(ref _flag, value); } }
        [DataMember]
        public string modified_on { get { return _modified_on; } set { SetProperty(ref _modified_on, value); } }

        [DataMember]
        public string street { get { return _street; } set { SetProperty(ref _street, value); } }
        [DataMember]
        public string street_number { get { return _street_number; } set { SetProperty(ref _street_number, value); } }
        [DataMember]
        public string postal_code { get { return _postal_code; } set { SetProperty(ref _postal_code, value); } }
        [DataMember]
        public string city { get { return _city; } set { SetProperty(ref _city, value); } }
        [DataMember]
        public string file_path { get { return _file_path; } set { SetProperty(ref _file_path, value); } }
        [DataMember]
        public string token { get { return _token; } set { SetProperty(ref _token, value); } }
        /// <summary>
        /// expires is kept as text, and nothing in this class compares it with the current time.
        /// </summary>
        [DataMember]
        public string expires { get { return _expires; } set { SetProperty(ref _expires, value); } }
        [DataMember]
        public string gemCard { get { return _gemCard; } set { SetProperty(ref _gemCard, value); } }
    }
}
