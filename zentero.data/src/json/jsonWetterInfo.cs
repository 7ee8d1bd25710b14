/*
 * Pairs several numeric readings with matching text for display: a label, whole-number minimum and
 * maximum temperatures, wind and precipitation each as an int with a separate text form, and day,
 * date and weather strings. It also holds a fontChar string and an isnow flag. Every property is a
 * DataMember whose setter goes through the inherited SetProperty.
 */
using zentero.data.sql;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonWetterInfo : jsonDataItem
    {
        /// <summary>
        /// The temperatures are ints, so fractional values must be rounded before they are
        /// assigned.
        /// </summary>
        private int _tempminc;
        private int _tempmaxc;
        /// <summary>
        /// winddirection and winddirectionname are set independently; neither is derived from the
        /// other here.
        /// </summary>
        private int _winddirection;
        /// <summary>
        /// precipitation and precipitationtext are likewise separate, so the producer keeps them in
        /// step.
        /// </summary>
        private int _precipitation;
        private bool _isnow;

        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }
        [DataMember]
        public int tempminc
        {
            get { return this._tempminc; }
            set { this.SetProperty(ref _tempminc, value); }
        }
        [DataMember]
        public int tempmaxc
        {
            get { return this._tempmaxc; }
            set { this.SetProperty(ref _tempmaxc, value); }
        }
        [DataMember]
        public string daytimetext
        {
            get { return this._daytimetext; }
            set { this.SetProperty(ref _daytimetext, value); }
        }
        [DataMember]
        public string datum
        {
            get { return this._datum; }
            set { this.SetProperty(ref _datum, value); }
        }
        [DataMember]
        public string dayname
        {
            get { return this._dayname; }
            set { this.SetProperty(ref _dayname, value); }
        }
        [DataMember]
        public string winddirectionname
        {
            get { return this._winddirectionname; }
            set { this.SetProperty(ref _winddirectionname, value); }
        }
        [DataMember]
        public int winddirection
        {
            get { return this._winddirection; }
            set { this.SetProperty(ref _winddirection, value); }
        }

        [DataMember]
        public string wind
        {
            get { return this._wind; }
            set { this.SetProperty(ref _wind, value); }
        }
        [DataMember]
        public string wettername
        {
            get { return this._wettername; }
            set { this.SetProperty(ref _wettername, value); }
        }
        [DataMember]
        public string precipitationtext
        {
            get { return this._precipitationtext; }
            set { this.SetProperty(ref _precipitationtext, value); }
        }
        [DataMember]
        public int precipitation
        {
            get { return this._precipitation; }
            set { this.SetProperty(ref _precipitation, value); }
        }

        /// <summary>
        /// fontChar is a string rather than a char, so it can hold several characters or stay
        /// empty.
        /// </summary>
        [DataMember]
        public string fontChar
        {
            get { return this._fontChar; }
            set { this.SetProperty(ref _fontChar, value); }
        }
        [DataMember]
        public bool isnow
        {
            get { return this._isnow; }
            set { this.SetProperty(ref _isnow, value); }
        }
        

        /// <summary>
        /// The strings start empty rather than null on an instance created with new.
        /// </summary>
        private string _bez = string.Empty;
        private string _daytimetext = string.Empty;
        /// <summary>
        /// The date is kept as preformatted text. Comparing two values therefore follows character
        /// order, not calendar order: "10.1." sorts before "9.1.".
        /// </summary>
        private string _datum = string.Empty;
        private string _dayname = string.Empty;
        private string _winddirectionname = string.Empty;
        private string _wind =  string.Empty;
        private string _wettername = string.Empty;
        private string _precipitationtext = string.Empty;
        private string _fontChar = string.Empty;
    }
}
