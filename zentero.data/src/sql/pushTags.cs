/*
 * Holds one push-tag record as a SQLite row and turns it into one text of key=value pairs joined
 * by '&'. Every stored property maps to a column except lastSynced, which is marked Ignore and
 * lives only in memory. getPushTag writes the fields in a fixed order. It sends dates as whole
 * milliseconds since 1970-01-01, with 0 for DateTime.MinValue, sends Guid.Empty as 0, and passes
 * each text field through EscapeTagValue so its content cannot break the pair structure.
 */
using System;
using System.Text;
using SQLite;

namespace zentero.data.sql
{
    public class pushTags
    {
        /// <summary>
        /// SQLite fills this in on insert; it is not part of the tag text.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int DataRecordId { get; set; }

        private int _Gnr;

        /// <summary>
        /// Indexed makes SQLite keep an index on this column, so queries that filter on Gnr can use
        /// it.
        /// </summary>
        [Indexed]
        public int Gnr
        {
            get { return _Gnr; }
            set { _Gnr = value; }
        }


        private int _Onr;

        public int Onr
        {
            get { return _Onr; }
            set { _Onr = value; }
        }

        private int _OnrGnr;

        public int OnrGnr
        {
            get { return _OnrGnr; }
            set { _OnrGnr = value; }
        }

        private string _Bez;

        public string Bez
        {
            get { return _Bez; }
            set { _Bez = value; }
        }

        private int _FunktionTypId;

        public int FunktionTypId
        {
            get { return _FunktionTypId; }
            set { _FunktionTypId = value; }
        }

        private Guid _KachelGid;

        public Guid KachelGid
        {
            get { return _KachelGid; }
            set { _KachelGid = value; }
        }

        private DateTime _ObjektAktionsDatum;

        public DateTime ObjektAktionsDatum
        {
            get { return _ObjektAktionsDatum; }
            set { _ObjektAktionsDatum = value; }
        }

        private int _PushDelay;

        public int PushDelay
        {
            get { return _PushDelay; }
            set { _PushDelay = value; }
        }

        private DateTime _PushDate;

        public DateTime PushDate
        {
            get { return _PushDate; }
            set { _PushDate = value; }
        }

        /// <summary>
        /// Ignore keeps this out of the table, so every new or reloaded object starts at
        /// DateTime.MinValue; getPushTag does not send it either.
        /// </summary>
        private DateTime _lastSynced = DateTime.MinValue;

        [Ignore]
        public DateTime lastSynced
        {
            get { return _lastSynced; }
            set { _lastSynced = value; }
        }
        

        private string _HnrId;

        public string HnrId
        {
            get { return _HnrId; }
            set { _HnrId = value; }
        }

        private string _TypoOnr;

        public string TypoOnr
        {
            get { return _TypoOnr; }
            set { _TypoOnr = value; }
        }

        private string _StrassenName;

        public string StrassenName
        {
            get { return _StrassenName; }
            set { _StrassenName = value; }
        }

        private string _Hausnummer;

        public string Hausnummer
        {
            get { return _Hausnummer; }
            set { _Hausnummer = value; }
        }



        public string getPushTag()
        {
            StringBuilder sbResult = new StringBuilder();
            sbResult.AppendFormat("&gnr={0}", this.Gnr);
            sbResult.AppendFormat("&onr={0}", this.Onr);
            sbResult.AppendFormat("&onrgnr={0}", this.OnrGnr);
            sbResult.AppendFormat("&funktiontypid={0}", this.FunktionTypId);
            // Guid.Empty is sent as 0; any other Guid uses its default hyphenated ToString form.
            sbResult.AppendFormat("&kachelgid={0}", this.KachelGid == Guid.Empty ? "0" : this.KachelGid.ToString());
            // The ticks are counted from 1970-01-01 00:00 with no time zone conversion, and the
            // long cast cuts off the fraction, e.g. 1970-01-02 00:00:00.5 gives 86400500; MinValue
            // gives 0 instead of a large negative number.
            sbResult.AppendFormat("&objactiondate={0}", this.ObjektAktionsDatum != DateTime.MinValue ? (long)this.ObjektAktionsDatum.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds : 0);
            sbResult.AppendFormat("&pushdelay={0}", this.PushDelay);
            sbResult.AppendFormat("&pushdate={0}", this.PushDate != DateTime.MinValue ? (long)this.PushDate.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds : 0);
            
            // Null text becomes an empty value, so the key is still sent, e.g. &hnrid= .
            sbResult.AppendFormat("&hnrid={0}", EscapeTagValue(this.HnrId));
            sbResult.AppendFormat("&typoonr={0}", EscapeTagValue(this.TypoOnr));
            sbResult.AppendFormat("&strasse={0}", EscapeTagValue(this.StrassenName));
            sbResult.AppendFormat("&hausnummer={0}", EscapeTagValue(this.Hausnummer));

            sbResult.AppendFormat("&bez={0}", EscapeTagValue(this.Bez));

            // Every pair starts with '&', so skipping the first character removes the leading one,
            // e.g. &gnr=5&onr=7 becomes gnr=5&onr=7; pairs are always appended, so the builder is
            // never empty here.
            return sbResult.ToString(1, sbResult.Length - 1);
        }

        // '&' and '=' would split the tag into wrong fields, and '%' is escaped so that an escape reads back;
        // every other character is sent as it is
        private static string EscapeTagValue(string value)
        {
            // '%' must be replaced first: a&b becomes a%26b, whereas replacing '&' first would let
            // the later '%' step turn it into a%2526b.
            return (value ?? "").Replace("%", "%25").Replace("&", "%26").Replace("=", "%3D");
        }
    }
}
