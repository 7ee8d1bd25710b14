/*
 * Lists the citizen card's usage history from the last twelve months, newest first. The citizen id
 * comes from the stored user settings; without one no request is made and the list stays empty.
 * Otherwise the history is fetched through the card access API with details requested, then
 * filtered, sorted and added on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using static Gem2Go.views.MasterDetailView;

namespace Gem2Go.views
{
    public class gemeindekarteHistoryListView : MasterListView
    {
        #region Konstruktor
        public gemeindekarteHistoryListView() : base(true, true)
        {
        }
        #endregion

        #region Override Virtual
        protected override Gem2GoHttpConnection.Gem2GoFunktion ItemTappedFunction()
        {
            return Gem2GoHttpConnection.Gem2GoFunktion.undefined;
        }

        protected override void loadListData(Gem2GoHttpConnection connection, ListLoadingData data)
        {
            List<jsonGemeindekarteHistory> _gemeindekarteHistory = null;

            String _citizenID = SqlDatabase.getSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.GemeindeKarteCitizenId);

            if (!String.IsNullOrEmpty(_citizenID))
            {
                GemeindekarteJson _data = new GemeindekarteJson() { citizenid = _citizenID, details = "true" };
                // .Result blocks until the get-full-history call returns; a null result adds
                // nothing.
                _gemeindekarteHistory = Tools.GemeindekarteAccessApiApiInstance.getJson<List<jsonGemeindekarteHistory>>("get-full-history", _data).Result;
            }

            if (_gemeindekarteHistory != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Keeps only entries dated after the current time minus 12 months, so an entry
                    // 13 months old is dropped; the rest are ordered newest first.
                    foreach (jsonGemeindekarteHistory w in _gemeindekarteHistory.Where(w => w.date > DateTime.Now.AddMonths(-12)).OrderByDescending(o => o.date))
                    {
                        gemeindekarteHistoryItem gkhl = new gemeindekarteHistoryItem();
                        gkhl.loadFromJson(connection.Gnr, true, w);

                        Items.Add(gkhl);
                    }
                });
            }
        }
        #endregion
    }
}
