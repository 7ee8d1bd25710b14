using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    /// <summary>
    /// The bonus world's referral programme for the logged-in user: intro text, the user's own
    /// code and the users who joined with it; Error is set when the server refused.
    /// </summary>
    [DataContract]
    public class jsonReferral : jsonDataItem
    {
        [DataMember] public string Error { get; set; }
        [DataMember] public ReferralText Text { get; set; }
        [DataMember] public ReferralUserData UserReferralData { get; set; }
        [DataMember] public List<ReferralUserData> ReferralList { get; set; }

        [DataContract]
        public class ReferralText
        {
            [DataMember] public string ReferralProgramIntro { get; set; }
        }

        [DataContract]
        public class ReferralUserData
        {
            [DataMember] public string ReferralCode { get; set; }
            [DataMember] public bool ReferralCodeIsEditable { get; set; }
        }
    }
}
