/*
 * Holds one weather forecast entry for the kiosk, copied field by field from a jsonWetterInfo. The
 * title is Bez, the subtitle is Datum, and there is no image. Temperatures, wind direction and
 * precipitation stay integers exactly as received. Their text counterparts are kept as separate
 * strings. Nothing in this class converts, formats or cross-checks these values.
 */
using zentero.data.json;
using Newtonsoft.Json;
using SQLite;

namespace zentero.data.sql
{
    public class kioskWetterItem : itemBase
    {

        #region Properties

        private string _Bez;
        /// <summary>
        /// Minimum and maximum temperature are copied unchanged from tempminc and tempmaxc, with no
        /// unit conversion or check that the minimum is not above the maximum.
        /// </summary>
        private int _Tempminc;
        private int _Tempmaxc;
        private string _Daytimetext;
        private string _Datum;
        private string _Dayname;
        private string _Winddirectionname;
        /// <summary>
        /// The numeric Winddirection and the Winddirectionname text both come straight from the
        /// source; neither is derived from the other here.
        /// </summary>
        private int _Winddirection;
        private string _Wind;
        private string _Wettername;
        private string _Precipitationtext;
        private int _Precipitation;
        /// <summary>
        /// Taken as received from fontChar; nothing here derives it from Wettername or any other
        /// field.
        /// </summary>
        private string _FontChar;
        /// <summary>
        /// Copied from isnow; nothing in this class compares it with the current time.
        /// </summary>
        private bool _IsNow;
        public string Bez { get { return _Bez; } set { SetProperty(ref _Bez, value); } }
        public int Tempminc { get { return _Tempminc; } set { SetProperty(ref _Tempminc, value); } }
        public int Tempmaxc { get { return _Tempmaxc; } set { SetProperty(ref _Tempmaxc, value); } }
        public string Daytimetext { get { return _Daytimetext; } set { SetProperty(ref _Daytimetext, value); } }
        public string Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
        public string Dayname { get { return _Dayname; } set { SetProperty(ref _Dayname, value); } }
        public string Winddirectionname { get { return _Winddirectionname; } set { SetProperty(ref _Winddirectionname, value); } }
        public int Winddirection { get { return _Winddirection; } set { SetProperty(ref _Winddirection, value); } }
        public string Wind { get { return _Wind; } set { SetProperty(ref _Wind, value); } }
        public string Wettername { get { return _Wettername; } set { SetProperty(ref _Wettername, value); } }
        public string Precipitationtext { get { return _Precipitationtext; } set { SetProperty(ref _Precipitationtext, value); } }
        public int Precipitation { get { return _Precipitation; } set { SetProperty(ref _Precipitation, value); } }
        public string FontChar { get { return _FontChar; } set { SetProperty(ref _FontChar, value); } }
        public bool IsNow { get { return _IsNow; } set { SetProperty(ref _IsNow, value); } }

        #endregion // Properties


        #region Abstract Method Implementations
        protected override string getTitle()
        {
            return Bez;
        }

        protected override string getSubTitle()
        {
            return Datum;
        }

        /// <summary>
        /// Returns null, so this item supplies no image path.
        /// </summary>
        protected override string getImage()
        {
            return null;
        }

        #endregion // Abstract Method Implementations

        #region Referenced Methods
        /// <summary>
        /// Returns true only for a jsonWetterInfo source. Any other source leaves every property as
        /// it was and returns false. jsonIsList is ignored, so list and detail JSON load alike.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is zentero.data.json.jsonWetterInfo)
            {
                zentero.data.json.jsonWetterInfo item = source as zentero.data.json.jsonWetterInfo;

                Bez = item.bez;
                Tempminc = item.tempminc;
                Tempmaxc = item.tempmaxc;
                Daytimetext = item.daytimetext;
                Datum = item.datum;
                Dayname = item.dayname;
                Winddirectionname = item.winddirectionname;
                Winddirection = item.winddirection;
                Wind = item.wind;
                Wettername = item.wettername;
                Precipitationtext = item.precipitationtext;
                Precipitation = item.precipitation;
                IsNow = item.isnow;
                FontChar = item.fontChar;

                return true;
            }
            return false;
        }
        #endregion // Referenced Methods

    }
}
