/*
 * Turns a jsonWetterInfo into an itemBase entry. loadJsonData copies each source member into a
 * matching property. The getTitle, getSubTitle and getImage overrides then expose Bez, Datum and
 * no image. Every property is a plain stored value written through SetProperty<T>, so the item
 * only holds what the last successful load copied in.
 */
using zentero.data.json;
using SQLite;

namespace zentero.data.sql
{
    public class wetterItem : itemBase
    {
        #region property
        private string _Bez;
        public string Bez
        {
            get { return _Bez; }
            set { SetProperty<string>(ref _Bez, value); }
        }
        /// <summary>
        /// Temperatures, wind direction and precipitation are stored as int exactly as the source
        /// supplies them, with no unit conversion or rounding here.
        /// </summary>
        private int _Tempminc;
        public int Tempminc
        {
            get { return _Tempminc; }
            set { SetProperty<int>(ref _Tempminc, value); }
        }
        private int _Tempmaxc;
        public int Tempmaxc
        {
            get { return _Tempmaxc; }
            set { SetProperty<int>(ref _Tempmaxc, value); }
        }
        private string _Daytimetext;
        public string Daytimetext
        {
            get { return _Daytimetext; }
            set { SetProperty<string>(ref _Daytimetext, value); }
        }
        private string _Datum;
        public string Datum
        {
            get { return _Datum; }
            set { SetProperty<string>(ref _Datum, value); }
        }
        private string _Dayname;
        public string Dayname
        {
            get { return _Dayname; }
            set { SetProperty<string>(ref _Dayname, value); }
        }
        private string _Winddirectionname;
        public string Winddirectionname
        {
            get { return _Winddirectionname; }
            set { SetProperty<string>(ref _Winddirectionname, value); }
        }
        private int _Winddirection;
        public int Winddirection
        {
            get { return _Winddirection; }
            set { SetProperty<int>(ref _Winddirection, value); }
        }
        private string _Wind;
        public string Wind
        {
            get { return _Wind; }
            set { SetProperty<string>(ref _Wind, value); }
        }
        private string _Wettername;
        public string Wettername
        {
            get { return _Wettername; }
            set { SetProperty<string>(ref _Wettername, value); }
        }
        private string _Precipitationtext;
        public string Precipitationtext
        {
            get { return _Precipitationtext; }
            set { SetProperty<string>(ref _Precipitationtext, value); }
        }
        private int _Precipitation;
        public int Precipitation
        {
            get { return _Precipitation; }
            set { SetProperty<int>(ref _Precipitation, value); }
        }
        /// <summary>
        /// FontChar is copied verbatim from the source's fontChar, and this class does not
        /// interpret it.
        /// </summary>
        private string _FontChar;
        public string FontChar
        {
            get { return _FontChar; }
            set { SetProperty<string>(ref _FontChar, value); }
        }
        /// <summary>
        /// This is overwritten from the source's isnow flag on every successful load.
        /// </summary>
        private bool _IsNow;
        public bool IsNow
        {
            get { return _IsNow; }
            set { SetProperty<bool>(ref _IsNow, value); }
        }

        #endregion
        #region base member
        protected override string getTitle()
        {
            return this.Bez;
        }
        /// <summary>
        /// Datum is a string here, so the subtitle is returned as received, with no date parsing or
        /// formatting.
        /// </summary>
        protected override string getSubTitle()
        {
            return this.Datum;
        }
        protected override string getImage()
        {
            // Returns null, so this item has no image.
            return null;
        }
        /// <summary>
        /// jsonIsList is not consulted, so list and detail loads copy the same members. A source
        /// that is not a jsonWetterInfo returns false and leaves every property unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonWetterInfo)
            {
                // The as cast cannot yield null here, because the is check above has already
                // passed.
                jsonWetterInfo srcData = (source as jsonWetterInfo);
                this.Bez = srcData.bez;
                this.Tempminc = srcData.tempminc;
                this.Tempmaxc = srcData.tempmaxc;
                this.Daytimetext = srcData.daytimetext;
                this.Datum = srcData.datum;
                this.Dayname = srcData.dayname;
                this.Winddirectionname = srcData.winddirectionname;
                this.Winddirection = srcData.winddirection;
                this.Wind = srcData.wind;
                this.Wettername = srcData.wettername;
                this.Precipitationtext = srcData.precipitationtext;
                this.Precipitation = srcData.precipitation;
                this.IsNow = srcData.isnow;
                this.FontChar = srcData.fontChar;
                return true;
            }
            return false;
        }

        #endregion
    }
}
