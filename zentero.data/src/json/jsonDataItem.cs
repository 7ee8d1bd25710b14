/*
 * Serves as the abstract base for the JSON items. It provides change notification through
 * BindableBase and the data members every item shares: onr, onrgnr, foto, objektlink and
 * objekttyp. onrAsInt and onrGnrAsInt parse their string keys lazily and cache the result.
 * doubleFromString and intFromString give subclasses culture-independent number parsing, and
 * buildObjektlinkUrl joins objekttyp and objektlink into a link string.
 */
namespace zentero.data.json
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    [DataContract]
    public abstract class jsonDataItem : BindableBase, IJsonDataBase
    {
        private string _onrgnr = string.Empty;
        [DataMember]
        public string onr
        {
            get { return _onr; }
            set { SetProperty(ref _onr, value); }
        }

        private int _onrAsInt = 0;
        /// <summary>
        /// Parses onr on first read. A nonzero result is cached and returned from then on, even if
        /// onr is later changed. A failed or zero parse leaves 0, so parsing is retried on the next
        /// read.
        /// </summary>
        public virtual int onrAsInt
        {
            get
            {
                if (_onrAsInt == 0)
                {
                    int.TryParse(_onr, out _onrAsInt);
                }

                return _onrAsInt;
            }
        }

        [DataMember]
        public string onrgnr
        {
            get { return _onrgnr; }
            set { SetProperty(ref _onrgnr, value); }
        }

        private string _onr = string.Empty;
        private int _onrGnrAsInt = 0;
        /// <summary>
        /// Same lazy parse and cache rule as onrAsInt, applied to onrgnr.
        /// </summary>
        public virtual int onrGnrAsInt
        {
            get
            {
                if (_onrGnrAsInt == 0)
                {
                    int.TryParse(_onrgnr, out _onrGnrAsInt);
                }

                return _onrGnrAsInt;
            }
        }

        /// <summary>
        /// Parses with en-US formatting so that "." is always the decimal separator, whatever the
        /// device culture. NumberStyles.Any also accepts signs, thousands separators and a currency
        /// symbol. For example, "12.5" gives 12.5, while null, empty or unparsable input gives NaN.
        /// </summary>
        protected double doubleFromString(string s)
        {
            if (!string.IsNullOrEmpty(s) && double.TryParse(s,
                                                               NumberStyles.Any,
                                                               NumberFormatInfo.GetInstance(new CultureInfo("en-US")),
                                                               out double d))
            {
                return d;
            }
            return double.NaN;
        }

        /// <summary>
        /// Parses as a double first, so decimal text is accepted, then casts, which truncates
        /// toward zero. For example, "3.9" gives 3 and "-3.9" gives -3. Null, empty or unparsable
        /// input gives 0.
        /// </summary>
        protected int intFromString(string s)
        {
            if (!string.IsNullOrEmpty(s) && double.TryParse(s,
                                                               NumberStyles.Any,
                                                               NumberFormatInfo.GetInstance(new CultureInfo("en-US")),
                                                               out double d))
            {
                return (int)d;
            }
            return 0;
        }


        protected string _foto = string.Empty;
        [DataMember]
        public string foto
        {
            // An empty stored value reads back as null, so callers only need a null check before
            // loading an image.
            get { return (string.IsNullOrEmpty(_foto) ? null : _foto); }
            set { SetProperty(ref _foto, value); }
        }

        private int _objektlink = 0;
        [DataMember]
        public int objektlink
        {
            get { return _objektlink; }
            set { SetProperty(ref _objektlink, value); }
        }

        private string _objekttyp = string.Empty;
        [DataMember]
        public string objekttyp
        {
            get { return _objekttyp; }
            set { SetProperty(ref _objekttyp, value); }
        }

        /// <summary>
        /// Builds a link only when both parts are present. For example, objekttyp "news" and
        /// objektlink 42 give "news&amp;onr=42". A zero link or an empty type returns null.
        /// </summary>
        public string buildObjektlinkUrl()
        {
            if ((_objektlink != 0) && (!string.IsNullOrEmpty(_objekttyp)))
            {
                return _objekttyp + @"&onr=" + _objektlink.ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
