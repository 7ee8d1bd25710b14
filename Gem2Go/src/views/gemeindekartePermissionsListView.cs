/*
 * Lists the citizen card's permissions for the stored citizen id. Without a stored id no request
 * is made. Otherwise get-permissions is called through the card access API with details requested,
 * and each returned entry is added on the main thread in the order it was received.
 */
using System;
using System.Collections.Generic;
using zentero.data;
using zentero.data.json;
using zentero.data.sql;
using Xamarin.Forms;
using static Gem2Go.views.MasterDetailView;

namespace Gem2Go.views
{
    public class gemeindekartePermissionsListView : MasterListView
    {
        #region Konstruktor
        public gemeindekartePermissionsListView() : base(true, true)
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
            List<jsonGemeindekartePermission> _gemeindekartePermission = null;
            
            String _citizenID = SqlDatabase.getSetting<string>(Tools.instanceConfig.Gnr, userSetting.SettingType.GemeindeKarteCitizenId);

            if (!String.IsNullOrEmpty(_citizenID))
            {
                GemeindekarteJson _data = new GemeindekarteJson() { citizenid = _citizenID, details = "true" };
                // .Result blocks until the call returns; a null result leaves the list empty.
                _gemeindekartePermission = Tools.GemeindekarteAccessApiApiInstance.getJson<List<jsonGemeindekartePermission>>("get-permissions", _data).Result;
            }

            if (_gemeindekartePermission != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Entries are added as returned, with no date filter or sorting, unlike the
                    // history list.
                    foreach (jsonGemeindekartePermission w in _gemeindekartePermission)
                    {
                        gemeindekartePermissionItem p = new gemeindekartePermissionItem();
                        p.loadFromJson(connection.Gnr, true, w);

                        Items.Add(p);
                    }
                });
            }
        }
        #endregion
    }
}
