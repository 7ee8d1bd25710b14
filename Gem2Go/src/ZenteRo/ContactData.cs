/*
 * Holds one contact's name, phone, mail, web and address fields, and offers static helpers that
 * normalise phone numbers and check phone, mail and web values against patterns. The validation
 * methods use the exposed pattern strings, which callers can also use directly.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;

namespace Gem2Go
{
	public class ContactData
	{
		public string TitelVorangestellt { get; set; }
		public string Vorname { get; set; }
		public string Nachname { get; set; }
		public string TitelNachgestellt { get; set; }

		public string Telefon1 { get; set; }
		public string Mobile { get; set; }
		public string EMail { get; set; }
		public string Web { get; set; }

		public string Strasse { get; set; }
		public string Hausnummer { get; set; }
		public string Plz { get; set; }
		public string Ort { get; set; }


		/// <summary>
		/// Joins the prefix title, first name and last name with single spaces and adds a suffix
		/// title after a comma: "Dr", "A", "B", "MSc" gives "Dr A B, MSc". Returns null when all
		/// are empty, and a suffix alone gives ", MSc".
		/// </summary>
		public string getCombinedName()
		{
			StringBuilder sb = new StringBuilder();
			if(! String.IsNullOrEmpty(this.TitelVorangestellt)) {
				sb.AppendFormat("{0}{1}", sb.Length > 0 ? " " : "", this.TitelVorangestellt);
			}
			if (!String.IsNullOrEmpty(this.Vorname))
			{
				sb.AppendFormat("{0}{1}", sb.Length > 0 ? " " : "", this.Vorname);
			}
			if (!String.IsNullOrEmpty(this.Nachname))
			{
				sb.AppendFormat("{0}{1}", sb.Length > 0 ? " " : "", this.Nachname);
			}
			if (!String.IsNullOrEmpty(this.TitelNachgestellt))
			{
				sb.AppendFormat(", {0}", this.TitelNachgestellt);
			}
			return sb.Length > 0 ? sb.ToString() : null;
		}

        /// <summary>
        /// Returns "" for null or empty input; otherwise keeps the detected prefix and strips
        /// everything else to digits.
        /// </summary>
        public static string getNormalizedTelefon(string telNr)
        {
            if (!string.IsNullOrEmpty(telNr))
            {
                // In these run modes only spaces are removed.
                if (App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNOREN || App.ApplicationRunAs == App.AppRunAs.ZenteRoSOLNORENShell)
                {
                    telNr = telNr.Replace(" ", "");
                    return telNr;
                }
                string internationaleVorwahl = "";
                telNr = telNr.Trim();
                if (telNr.StartsWith("+"))
                {
                    // "+43 (0)664 12" gives prefix "+43"; the rest " (0)664 12" becomes "066412",
                    // the leading 0 is dropped and the result is "+4366412".
                    internationaleVorwahl = Regex.Match(telNr, @"\+\d{1,3}").Value;
                }
                else if (telNr.StartsWith("00"))
                {
                    // Takes the first run of up to five digits, so "0043 664" gives "0043".
                    internationaleVorwahl = Regex.Match(telNr, @"\d{1,5}").Value;
                }
                else if (telNr.StartsWith("0") /* nationale Vorwahl */)
                {
                    internationaleVorwahl = "0";
                }
                telNr = telNr.Substring(internationaleVorwahl.Length);
                telNr = telNr.Replace(" ", "");      // Leerzeichen entfernen
                telNr = Regex.Replace(telNr, @"[^\d]", ""); // alle Zeichen entfernen die keine Ziffern sind
                // A national 0 after an international prefix is removed once; a number with no
                // prefix keeps its digits unchanged.
                if (telNr.StartsWith("0") && (!internationaleVorwahl.Equals("")))
                {
                    telNr = telNr.Substring(1);
                }
                return internationaleVorwahl + telNr;
            }
            return "";
        }

        public static string emailValidationRegex
        {
            get { return @"^\S+@\S+\.\w+$";  }    // \S => Any non-whitespace char
        }

        public static string telValidationRegex
        {
            // Matches an empty string or anything that starts with + and a digit; with no end
            // anchor, "+43abc" also matches, while "0664" fails.
            get { return @"^($|\+([0-9]{1,}))"; }
        }

        public static bool isMailValid(string email)
        {
            // Regex.IsMatch throws ArgumentNullException for a null input.
            return Regex.IsMatch(email, emailValidationRegex);
        }

        public static bool isTelefonValid(string tel)
        {
            return Regex.IsMatch(tel, telValidationRegex);
        }

        public static bool isWebValid(string url)
        {
            // keine volle URL Validierung, da kann man sonst lange dran rumfeilen. Die Precise Regex ist mittlre 2k Zeilen lang
            string strRegex = @"^(((http[s]?|ftp):\/\/)|\/)(?:[a-zA-Zäöü]|[0-9]|[$-_@.&#+]|[!*\(\),]|(?:%[0-9a-fA-F][0-9a-fA-F]))+$";
            return Regex.IsMatch(url, strRegex);
        }


	}
}
