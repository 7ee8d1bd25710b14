/*
 * Carries the user's bonus account state from JSON: the point balance, a numeric status type id
 * and a success flag. success starts true on a constructed instance, and the other two start at
 * zero.
 */
namespace zentero.data.json
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusUserInfo : jsonDataItem
    {
        private decimal _punkte = decimal.Zero;
        [DataMember]
        public decimal punkte
        {
            get { return _punkte; }
            set { SetProperty(ref _punkte, value); }
        }

        private int _bonusStatusTypId = 0;
        [DataMember]
        public int bonusStatusTypId
        {
            get { return _bonusStatusTypId; }
            set { SetProperty(ref _bonusStatusTypId, value); }
        }

        private bool _success = true;
        [DataMember]
        public bool success
        {
            get { return _success; }
            set { SetProperty(ref _success, value); }
        }
    }
}
