/*
 * Carries two labels and three numeric values, stimmen, mandate and prozent, each mirrored by a
 * ref-prefixed field of the same type. Every property is a DataMember whose setter goes through
 * the inherited SetProperty rather than writing the field directly.
 */
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonWahlErgebnissItem : jsonDataItem
    {
        /// <summary>
        /// The numeric fields have no initializer, so a fresh instance starts with 0 and 0.0 until
        /// set.
        /// </summary>
        private int _stimmen;
        private int _mandate;
        /// <summary>
        /// prozent is stored as given; nothing here derives it from stimmen, so the producer must
        /// supply it.
        /// </summary>
        private double _prozent;
        private int _refstimmen;
        private int _refmandate;
        private double _refprozent;

        [DataMember]
        public string bez
        {
            get { return this._bez; }
            set { this.SetProperty(ref _bez, value); }
        }
        [DataMember]
        public string bezlang
        {
            get { return this._bezlang; }
            set { this.SetProperty(ref _bezlang, value); }
        }
        [DataMember]
        public int stimmen
        {
            get { return this._stimmen; }
            set { this.SetProperty(ref _stimmen, value); }
        }
        [DataMember]
        public int mandate
        {
            get { return this._mandate; }
            set { this.SetProperty(ref _mandate, value); }
        }
        [DataMember]
        public double prozent
        {
            get { return this._prozent; }
            set { this.SetProperty(ref _prozent, value); }
        }
        [DataMember]
        public int refstimmen
        {
            get { return this._refstimmen; }
            set { this.SetProperty(ref _refstimmen, value); }
        }
        [DataMember]
        public int refmandate
        {
            get { return this._refmandate; }
            set { this.SetProperty(ref _refmandate, value); }
        }
        [DataMember]
        public double refprozent
        {
            get { return this._refprozent; }
            set { this.SetProperty(ref _refprozent, value); }
        }

        /// <summary>
        /// The two strings start empty rather than null on an instance created with new.
        /// </summary>
        private string _bez = string.Empty;
        private string _bezlang = string.Empty;
    }
}
