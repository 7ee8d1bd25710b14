/*
 * Lists bonus wallet receipts. loadListData fetches them with the gemcardtransactionen function
 * and blocks on the HTTP result. It then appends one bonusWalletBelegItem per receipt to Items on
 * the main thread. ItemTappedFunction returns the default enum value.
 */
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using static zentero.data.Gem2GoHttpConnection;

namespace Gem2Go.views
{
    public class gemCardTransaktionListView : MasterListView
    {
        public gemCardTransaktionListView() : base(true, true)
        {
        }

        protected override Gem2GoFunktion ItemTappedFunction()
        {
            return default(Gem2GoFunktion);
        }

        protected override void loadListData(Gem2GoHttpConnection connection, MasterListView.ListLoadingData data)
        {
            List<jsonBonusWalletBeleg> transaktionen = connection.getDataList<jsonBonusWalletBeleg>(Gem2GoFunktion.gemcardtransactionen.ToString()).Result;

            if (transaktionen != null)
            {
                // Items is only changed on the main thread. A null result adds nothing, and an
                // empty list queues a loop that adds nothing.
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (jsonBonusWalletBeleg transaktion in transaktionen)
                    {
                        bonusWalletBelegItem item = new bonusWalletBelegItem();
                        item.loadFromJson(connection.Gnr, true, transaktion);
                        Items.Add(item);
                    }
                });
            }
        }
    }
}
