/*
 * Groups the user's bonus wallet from JSON into two lists, one of point entries and one of
 * coupons. Neither list is created here, so each is null until the JSON or code sets it.
 */
namespace zentero.data.json
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    [DataContract]
    public class jsonBonusWallet : jsonDataItem
    {
        private List<jsonBonusWalletBeleg> _walletbeleg;
        [DataMember]
        public List<jsonBonusWalletBeleg> walletbeleg
        {
            get { return _walletbeleg; }
            set { SetProperty(ref _walletbeleg, value); }
        }
        private List<jsonBonusWalletCoupon> _walletCoupon;
        [DataMember]
        public List<jsonBonusWalletCoupon> walletCoupon
        {
            get { return _walletCoupon; }
            set { SetProperty(ref _walletCoupon, value); }

        }
    }
}
