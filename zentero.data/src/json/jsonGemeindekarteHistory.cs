/*
 * History entry contract with a name, an activity result and its description, and a time string,
 * plus a date helper that parses that string on every read.
 */
using zentero.data;
using SQLite;
using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonGemeindekarteHistory : jsonDataItem
    {
        private string _name;
        private string _activity_result;
        private string _activity_result_desc;
        private string _time;

        [DataMember]
        public string name { get { return _name; } set { SetProperty(ref _name, value); } }
        [DataMember]
        public string activity_result { get { return _activity_result; } set { SetProperty(ref _activity_result, value); } }
        [DataMember]
        public string activity_result_desc { get { return _activity_result_desc; } set { SetProperty(ref _activity_result_desc, value); } }
        [DataMember]
        public string time { get { return _time; } set { SetProperty(ref _time, value); } }
        /// <summary>
        /// This is not a DataMember, so it is never serialized. It parses time with the exact
        /// pattern yyyy-MM-dd HH:mm:ss in the invariant culture and returns DateTime.MinValue for
        /// null, empty or any other layout, such as text missing the seconds or using a T
        /// separator. With DateTimeStyles.None the result has DateTimeKind.Unspecified.
        /// </summary>
        public DateTime date {
            get
            {
                DateTime dt = DateTime.MinValue;
                if (!string.IsNullOrEmpty(time) && DateTime.TryParseExact(time, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    return dt;
                return DateTime.MinValue;
            }
        }
    }
}
