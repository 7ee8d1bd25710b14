/*
 * Fetches the ranking for a scavenger hunt from the server and lists the first ten entries, plus
 * the entry that matches the locally saved profile if it ranks lower. The hunt item passed in
 * supplies the point ids and the hunt type that are sent with the request. For type 6993, a
 * missing nickname or e-mail is replaced by an anonymous value built from the device id. The same
 * values that are sent to the server are then used to find the user's own entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Gem2Go.views
{
	public class snRankingListView : MasterListView
	{
		public snRankingListView() : base(true, false) { }

        protected override eListImageTyp ListPicturesTyp()
        {
            return eListImageTyp.Ranking;
        }

        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
		{
			return Gem2GoHttpConnection.Gem2GoFunktion.undefined;
		}

		protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            // Without a hunt item or a point list, an empty point list and type 0 are sent.
            List<int> pois = new List<int>();
            int schnitzeljagdtyp = 0;

            if(data.ListItems != null && data.ListItems is schnitzeljagdItem)
            {
                schnitzeljagdItem sj = (schnitzeljagdItem)data.ListItems;

                if (sj.pois != null)
                {
                    pois = sj.pois.Select(s => s.onrAsInt).ToList();

                    schnitzeljagdtyp = sj.schnitzeljagdtyp;
                }
            }

            string nickname = SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNUser, "");
            string email = SqlDatabase.getSetting<string>(0, userSetting.SettingType.SNEmail, "");

            if(schnitzeljagdtyp == 6993)
            {
                // The unique device id is used when present, otherwise the plain device id. It is
                // URL-escaped and then cut to its first 8 characters; an escaped id of only 5
                // characters, for example, is used whole.
                var identifier = Uri.EscapeDataString(Gem2GoHttpConnection.AppUniqueDeviceId ?? Gem2GoHttpConnection.AppDeviceId);
                if (string.IsNullOrEmpty(nickname))
                // setze den nickname auf Anonymous_XXXXXXXX mit 8 Stellen der Geräte-Id

                    nickname = "Anonymous_" + (identifier.Length < 8 ? identifier : identifier.Substring(0, 8));
                if (string.IsNullOrEmpty(email))
                    // setze die email auf Anonymous_XXXXXXXX@anonymous.at
                    email = "Anonymous_" + (identifier.Length < 8 ? identifier : identifier.Substring(0, 8)) + "@anonymous.at";
            }

            // .Result blocks this thread until the request has finished, and a null list leaves
            // Items untouched.
            List<jsonSnRanking> snrankinglist = connection.getDataList<jsonSnRanking>(data.Funktion.ToString(),
                new KeyValuePair<string, string>(@"pois", string.Join(@",", pois)),
                new KeyValuePair<string, string>(@"email", Uri.EscapeDataString(email)),
                new KeyValuePair<string, string>(@"nickname", Uri.EscapeDataString(nickname)),
                new KeyValuePair<string, string>(@"typ", schnitzeljagdtyp.ToString())).Result;
            
            if (snrankinglist != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
					// pos counts every returned entry, so it is the rank by list order and not the
					// number of items added.
					long pos = 1;
                    foreach (var jsnr in snrankinglist)
                    {
                        // um im Ranking unten zusätzlich meine eigene Position anzuzeigen
                        if (pos <= 10 || jsnr.nickname.ToLower() == nickname.ToLower() && jsnr.email.ToLower() == email.ToLower())
                        {
                            snRankingItem si = new snRankingItem();
                            si.loadFromJson(connection.Gnr, true, jsnr);
                            si.OwnerTextColor = si.IsOwner ? ThemeColor.Instance.ColorAction : ThemeColor.Instance.ColorBlack;
                            Items.Add(si);
                        }
						pos++;
                    }
                });
            }
        }
    }
}
