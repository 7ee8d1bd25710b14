/*
 * Holds one result row of a wahlItem: Stimmen, Mandate and Prozent plus the matching Ref values,
 * all copied from a jsonWahlErgebnissItem. The read-only string properties turn the percentages
 * into display text. sProzent and sRefProzent format each value, and sDiffProzent formats their
 * difference. Each of them falls back to "-" on any exception.
 */
using System;

using zentero.data.json;
using Xamarin.Forms;


namespace zentero.data.sql
{
    public class wahlErgebnissItem : itemBase
    {
        public wahlErgebnissItem()
        {
        }


        private String _Bezeichnung;
        public String Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }
        private String _BezeichnungLang;
        public String BezeichnungLang
        {
            get { return _BezeichnungLang; }
            set { SetProperty(ref _BezeichnungLang, value); }
        }


        private int _Stimmen;
        public int Stimmen
        {
            get { return _Stimmen; }
            set { SetProperty(ref _Stimmen, value); }
        }

        private int _Mandate;
        public int Mandate
        {
            get { return _Mandate; }
            set { SetProperty(ref _Mandate, value); }
        }

        /// <summary>
        /// The formatting below treats this as a number of percent, for example 37.5, and divides
        /// it by 100 before applying a percent format.
        /// </summary>
        private Double _Prozent;
        public Double Prozent
        {
            get { return _Prozent; }
            set { SetProperty(ref _Prozent, value); }
        }

        private int _RefStimmen;
        public int RefStimmen
        {
            get { return _RefStimmen; }
            set { SetProperty(ref _RefStimmen, value); }
        }

        private int _RefMandate;
        public int RefMandate
        {
            get { return _RefMandate; }
            set { SetProperty(ref _RefMandate, value); }
        }

        private Double _RefProzent;
        public Double RefProzent
        {
            get { return _RefProzent; }
            set { SetProperty(ref _RefProzent, value); }
        }


        protected override String getTitle()
        {
            return Bezeichnung;
        }

        protected override String getSubTitle()
        {
            return null;
        }

        protected override String getImage()
        {
            return null;
        }

        public String sProzent
        {
            get
            {
                try
                {
                   // Dividing by 100 cancels the times-100 of the % format. Prozent 37.5 gives
                   // 0.375, shown as 37.50%, or 37,50% where the current culture uses a comma. The
                   // float cast limits precision to about seven digits.
                   String aStr = ((float)Prozent / (float)100).ToString("0.00%");
                   // Puts a 0 in front when the text starts with a comma.
                   if (aStr.IndexOf(",")==0)
                    {
                       aStr = "0" + aStr;
                    }
                    return aStr;
                }
                catch
                {
                    // Any exception during formatting yields "-" instead of a value.
                    return "-";
                }
            }
        }

        public String sRefProzent
        {
            get
            {
                
                try
                {
                    String aStr = ((float)RefProzent / (float)100).ToString("0.00%");
                    if (aStr.IndexOf(",") == 0)
                    {
                        aStr = "0" + aStr;
                    }
                    return aStr;
                }
                catch
                {
                    return "-";
                }
            }
        }

        public String sDiffProzent
        {
            get
            {

                try
                {
                    // A difference is shown only when both values are above zero; otherwise the
                    // result is "-".
                    if (Prozent>0 && RefProzent > 0)
                    { 
                        // The pattern '#.##%' drops zeros it does not need. For example, 40.4
                        // minus 40.0 gives 0.004, formatted as ',4%' under a comma culture. An
                        // exact tie gives just '%'.
                        String aStr = ((float)(Prozent-RefProzent) / (float)100).ToString("#.##%");
                        // Restores a leading zero, so ',4%' becomes '0,4%' and '%' becomes '0%'.
                        // Only a comma is looked for.
                        if (aStr.IndexOf(",") == 0 || aStr == "%")
                        {
                            aStr = "0" + aStr;
                        }
                        // Does the same for negatives, so '-,4%' becomes '-0,4%'.
                        if (aStr.StartsWith("-") && aStr.IndexOf(",") == 1)
                        {
                            aStr = aStr.Insert(1, "0");
                        }
                        return aStr;
                    }
                    return "-";
                }
                catch
                {
                    return "-";
                }
            }
        }



        /// <summary>
        /// Besides the base onr, copies both the current and the Ref values. Returns false for any
        /// other source type.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonWahlErgebnissItem)
            {
                jsonWahlErgebnissItem jsonItem = source as jsonWahlErgebnissItem;
                Bezeichnung = jsonItem.bez;
                onr = jsonItem.onr;
                BezeichnungLang = jsonItem.bezlang;

                Stimmen = jsonItem.stimmen;
                Mandate = jsonItem.mandate;
                Prozent = jsonItem.prozent;
                RefStimmen = jsonItem.refstimmen;
                RefMandate = jsonItem.refmandate;
                RefProzent = jsonItem.refprozent;
                return true;
            }
            return false;
        }

    }
}
