/*
 * Holds a card record loaded from a jsonPcardListItem: scalar card data, a user type, and three
 * child lists built from the same payload. loadJsonData copies the scalar fields and parses the
 * user string into PCardUser. It then rebuilds Praemien, Fahrgast and Transaktion by creating one
 * child per JSON entry and calling that child's loadFromJson with this item's Gnr and the same
 * jsonIsList flag. Fahrgast holds further pcardItem objects, so a nested payload passes through
 * this same method again. The list properties are plain assignments and do not go through
 * SetProperty.
 */
using System;
using System.Collections.Generic;

using SQLite;

using zentero.data.json;


namespace zentero.data.sql
{
	public class pcardItem : itemBase {
		/// <summary>
		/// DEFAULT is the first member, value 0, so it is also the value a failed Enum.TryParse
		/// leaves behind.
		/// </summary>
		public enum PCardUser
        {
			DEFAULT,
            GEMEINDEBUERGER,
			FAHRER,
			// a pupil's card (server string "student"); the Talberex start shows the P-card with it
			student
		}

        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { base.SetProperty(ref _Bezeichnung, value); }
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { base.SetProperty(ref _Text, value); }
        }

        private string _Vorname;
        public string Vorname
        {
            get { return _Vorname; }
            set { base.SetProperty(ref _Vorname, value); }
        }

        private string _Nachname;
        public string Nachname
        {
            get { return _Nachname; }
            set { base.SetProperty(ref _Nachname, value); }
        }

        private int _Geschlecht;
        public int Geschlecht
        {
            get { return _Geschlecht; }
            set { base.SetProperty(ref _Geschlecht, value); }
        }

        private DateTime _Ablaufdatum;
        public DateTime Ablaufdatum
        {
            get { return _Ablaufdatum; }
            set { base.SetProperty(ref _Ablaufdatum, value); }
        }

		private DateTime _Geburtsdatum;
        public DateTime Geburtsdatum
        {
            get { return _Geburtsdatum; }
            set { base.SetProperty(ref _Geburtsdatum, value); }
        }

		/// <summary>
		/// Converted on each read; an Ablaufdatum of Unspecified kind is treated as UTC by
		/// ToLocalTime.
		/// </summary>
		public DateTime AblaufdatumLocalDate => Ablaufdatum.ToLocalTime( );

		private bool _Abgelaufen;
        public bool Abgelaufen
        {
            get { return _Abgelaufen; }
            set { base.SetProperty(ref _Abgelaufen, value); }
        }

		private PCardUser _eUser;
        /// <summary>
        /// The sqlite-net Ignore attribute keeps eUser out of the table mapping.
        /// </summary>
        [Ignore]
        public PCardUser eUser
        {
            get { return _eUser; }
            set { base.SetProperty(ref _eUser, value); }
        }

        private List<praemienItem> _praemien;
        public List<praemienItem> Praemien
        {
            get { return _praemien; }
            set { _praemien = value; }
        }

        private List<pcardItem> _Fahrgast;
        public List<pcardItem> Fahrgast
        {
            get { return _Fahrgast; }
            set { _Fahrgast = value; }
        }

        private List<transaktionen> _Transaktion;
        public List<transaktionen> Transaktion
        {
            get { return _Transaktion; }
            set { _Transaktion = value; }
        }

        protected override string getTitle() => Bezeichnung;

		protected override string getSubTitle() => null;

		protected override string getImage() => null;

		protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
		{
			if(source is jsonPcardListItem)
			{
				jsonPcardListItem jsonListItem = source as jsonPcardListItem;

				Bezeichnung = jsonListItem.bez;
                Text = jsonListItem.text;
				Vorname = jsonListItem.vorname;
				Nachname = jsonListItem.nachname;

				// This Enum.TryParse overload is case-sensitive. "student" matches, but "Student"
				// fails and leaves DEFAULT. A numeric string also parses, so "2" gives FAHRER.
				PCardUser userType = PCardUser.DEFAULT;
				if( !String.IsNullOrEmpty(jsonListItem.user) )
					Enum.TryParse(jsonListItem.user, out userType);

				eUser = userType;

				Geschlecht = jsonListItem.geschlecht;
				Ablaufdatum = jsonListItem.ablaufdatum;
				Abgelaufen = jsonListItem.abgelaufen;
				Geburtsdatum = jsonListItem.geburtsdatum;

                // Each list is reset to null before it is rebuilt. A missing or empty JSON list
                // therefore leaves null rather than an empty list, and readers must check for
                // null. Fahrgast and Transaktion follow the same rule.
                Praemien = null;
				if(jsonListItem.praemien != null && jsonListItem.praemien.Count > 0)
                {
                    Praemien = new List<praemienItem>();
					foreach(jsonPcardPraemieListItem praemienItemJson in jsonListItem.praemien)
					{
						praemienItem curPraemenItem = new praemienItem();
						// The Gnr passed is whatever this item holds at the moment loadJsonData
						// runs.
						curPraemenItem.loadFromJson(Gnr, jsonIsList, praemienItemJson);

						Praemien.Add(curPraemenItem);
					}
				}

				Fahrgast = null;
				if(jsonListItem.fahrgast != null && jsonListItem.fahrgast.Count > 0)
                {
                    Fahrgast = new List<pcardItem>();
					// Each passenger is itself loaded through pcardItem.loadFromJson, so its own
					// nested lists are built the same way.
					foreach(jsonPcardListItem fahrgastItemJson in jsonListItem.fahrgast )
					{
						pcardItem fahrgastItem = new pcardItem();
						fahrgastItem.loadFromJson(Gnr, jsonIsList, fahrgastItemJson);

						Fahrgast.Add(fahrgastItem);
					}
				}

                Transaktion = null;
				if(jsonListItem.transaktion != null && jsonListItem.transaktion.Count > 0)
				{
					Transaktion = new List<transaktionen>();
					foreach (jsonPcardTransactionListItem transItemJson in jsonListItem.transaktion)
					{
						transaktionen transItem = new transaktionen();
						transItem.loadFromJson(Gnr, jsonIsList, transItemJson);

						Transaktion.Add(transItem);
					}
				}

				return true;
			}

			return false;
		}

	}
}
