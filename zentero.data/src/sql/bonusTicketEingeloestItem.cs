/*
 * Holds a redeemed ticket's name, remaining-time text and value, redemption tick count and tile
 * function, all set directly by callers. loadJsonData returns true for any source without reading
 * it, so a load reports success but leaves every field as it was.
 */
using zentero.data.json;

namespace zentero.data.sql
{
    public class bonusTicketEingeloestItem : itemBase
    {
        private string _Bezeichnung;
        private string _TimeLeftString;
        private int _TimeLeft = 0;
        private long _RedeemTicks = 0;
        private Gem2GoHttpConnection.Gem2GoFunktion _funktion;

        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        public string TimeLeftString { get { return _TimeLeftString; } set { SetProperty(ref _TimeLeftString, value); } }
        public int TimeLeft { get { return _TimeLeft; } set { SetProperty(ref _TimeLeft, value); } }
        public long RedeemTicks { get { return _RedeemTicks; } set { SetProperty(ref _RedeemTicks, value); } }
        /// <summary>
        /// Backed by the field _funktion but exposed under the name KachelFunktion.
        /// </summary>
        public Gem2GoHttpConnection.Gem2GoFunktion KachelFunktion { get { return _funktion; } set { SetProperty(ref _funktion, value); } }

        protected override string getTitle()
        {
            return Bezeichnung;
        }

        /// <summary>
        /// SQLite.Ignore keeps this property out of the SQLite mapping.
        /// </summary>
        [SQLite.Ignore]
        public string SubTitleFormat { get; set; }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getImage()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            return true;
        }
    }
}
