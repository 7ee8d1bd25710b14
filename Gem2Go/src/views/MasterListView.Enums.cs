/*
 * Declares types nested in the abstract list view base that list pages share. These are the
 * actions a list screen can offer, delegate signatures for asking which menu item is current and
 * for switching lists, and the kinds of image a list can show.
 */
using zentero.data.sql;
using Gem2Go.Api.TalberexMobileApi;
using Gem2Go.Contracts.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using TableView = Xamarin.Forms.TableView;

namespace Gem2Go.views
{
    public abstract partial class MasterListView : ViewContainer
    {
        /// <summary>
        /// Every member has an explicit number, so adding or reordering members does not change the
        /// value stored for any existing action.
        /// </summary>
        public enum ActionType
        {
            ListAndMap = 0,
            List = 1,
            Map = 2,
            Filter = 3,
            Provider = 4,
            Info = 5,
            InfoSign = 6,
            GutscheinScannen = 7,
            BonusWeltInfo = 8,
            BonusWalletBelegList = 9,
            BonusWalletCouponList = 10,
            BonusAbo = 11,
            Reminder = 12
        }

        public delegate zentero.data.sql.menuItem RequestCurrentMenuItem(object sender, DefaultImageRequestEventArgs e);

        public delegate void SwitchListDelegate(object sender, ListSwitchEventArgs e);

        #region HELPERS

        public enum eListImageTyp
        {
            /// <summary>
            /// Int32.MinValue keeps None apart from the 8500-range values, so it cannot collide
            /// with any real image kind.
            /// </summary>
            None = Int32.MinValue,
            Foto = 8500,
            Datum = 8501,
            Ranking = 8502,
            Float = 8503
        }

        #endregion
    }
}
