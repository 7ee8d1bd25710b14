/*
 * Declares the detail view's nested enums and one delegate: the actions content and the action bar
 * can raise, the kinds of container content goes into, and the roles of a contact block.
 */
using System;

namespace Gem2Go.views
{
    public abstract partial class MasterDetailView : ViewContainer
    {
        /// <summary>
        /// PushTagAdd is 0 and each later member counts up by one. Inserting a member shifts every
        /// value after it. The reminder switch handlers pick PushTagAdd or PushTagDel from the
        /// switch's new state.
        /// </summary>
        public enum ActionType
        {
            PushTagAdd = 0,
            PushTagDel,
            Telefon,
            Mail,
            Calender,
            Web,
            CalenderEvents,
            File,
            Contact,
            AppFunction,
            scrollViewScrollToPosKalender,
            scrollViewScrollToPosAnhang,
            Review,
            StartSchnitzeljagd,
            SNLogin,
            Bestenliste,
            ResetSchnitzeljagd,
            NextSnPoi,
            NotAvaliableYes,
            NotAvaliableNo,
            Filter,
            Provider,
            Share,
            Info,
            VereinAbo,
            Firma,
            GutscheinScannen,
            BonusFavoriten,
            BonusWeltInfo,
            BonusFlashLight,
            BonusAbo,
            Reminder,
            ShopUrl,
            DetailPage,
            BonusUnternehmen,
            VAAnmeldung,
            VMVAAnmeldung,
            VMLeaveClub
        }

        /// <summary>
        /// The event rows use Content when they add themselves to the view.
        /// </summary>
        public enum ContainerType
        {
            Content,
            ContentToRight,
            Line,
            FullWidth,
            ListOnDetail,
            FormInput,
            Info,
            Map,
            TextBlock
        }

        /// <summary>
        /// Has the same signature as EventHandler.
        /// </summary>
        public delegate void SwitchBonusFlashDelegate(object sender, EventArgs e);

        /// <summary>
        /// The values 0 to 2 are set explicitly.
        /// </summary>
        protected enum ContactBlockVerwendung
        {
            Kontakt = 0,
            Vorstand = 1,
            Ansprechperson = 2,
        }
    }
}
