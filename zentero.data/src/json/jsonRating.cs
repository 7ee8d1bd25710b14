/*
 * Data contract for one rating of the object numbered objOnr, with its score, date and text, a
 * deviceId, the gesperrt and locked flags, and an answerText with its answerUser.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonRating : jsonDataItem
    {
        [DataMember] public int objOnr { get; set; }
        [DataMember] public int rating { get; set; }
        [DataMember] public DateTime datum { get; set; }
        [DataMember] public string ratingText { get; set; }
        [DataMember] public string deviceId { get; set; }
        [DataMember] public bool gesperrt { get; set; }
        [DataMember] public bool locked { get; set; }
        [DataMember] public string answerText { get; set; }
        [DataMember] public string answerUser { get; set; }
    }
}
