/*
 * Maps two kinds of JSON notice record, jsonAmtstafelSolnorenItem and jsonBeschluesseSolnorenItem,
 * into one AmtstafelSolnorenItem, and maps their attachment records into SolnorenAnhaenge
 * children. Both classes derive from itemBase and answer its title, subtitle and image hooks from
 * their own properties. loadJsonData is the conversion entry point. It checks the runtime type of
 * the source, copies the fields and returns true only when it recognised that type. When it
 * returns false, nothing has been copied. The parent builds attachments inline, not through their
 * own loadJsonData.
 */
using System.Collections.Generic;
using SQLite;

namespace zentero.data.sql
{
	public class AmtstafelSolnorenItem : itemBase
	{
		private string _DokumentId;
		public string DokumentId { get { return _DokumentId; } set { SetProperty(ref _DokumentId, value); } }
		private string _Bezeichnung;
		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
		private int _Nr;
		public int Nr { get { return _Nr; } set { SetProperty(ref _Nr, value); } }
		private string _Datum;
		public string Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
		private string _DatumVon;
		public string DatumVon { get { return _DatumVon; } set { SetProperty(ref _DatumVon, value); } }
		private string _DatumBis;
		public string DatumBis { get { return _DatumBis; } set { SetProperty(ref _DatumBis, value); } }
		private string _Datei;
		public string Datei { get { return _Datei; } set { SetProperty(ref _Datei, value); } }
		private string _DateiTyp;
		public string DateiTyp { get { return _DateiTyp; } set { SetProperty(ref _DateiTyp, value); } }
		private string _Abteilung;
		public string Abteilung { get { return _Abteilung; } set { SetProperty(ref _Abteilung, value); } }
		private List<SolnorenAnhaenge> _Anhaenge;
		public List<SolnorenAnhaenge> Anhaenge { get { return _Anhaenge; } set { SetProperty(ref _Anhaenge, value); } }

		protected override string getTitle()
		{
			return this.Bezeichnung;
		}
		protected override string getSubTitle()
		{
			return this.Datum;
		}
		protected override string getImage()
		{
			return null;
		}

		/// <summary>
		/// Both recognised source types carry the same field names and go through identical copy
		/// steps. Any other source leaves the item untouched and returns false.
		/// </summary>
		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAmtstafelSolnorenItem)
			{
				json.jsonAmtstafelSolnorenItem json = source as json.jsonAmtstafelSolnorenItem;
				this.DokumentId = json.documentId;
				this.Bezeichnung = json.bez;
				this.Nr = json.nr;
				this.Datum = json.datum;
				this.DatumVon = json.onlinevon;
				this.DatumBis = json.onlinebis;
				this.Datei = json.dateiname;
				this.DateiTyp = json.fileextenstion;
				this.Abteilung = json.division;
				// Anhaenge is replaced by a fresh list on every load, so attachments from an
				// earlier load never build up. The loop assumes json.anhaenge is non-null; a null
				// list would make the foreach throw a NullReferenceException.
				this.Anhaenge = new List<SolnorenAnhaenge>();
				foreach (json.jsonSolnorenAnhänge anhang in json.anhaenge)
				{
					// Attachments are built with an object initializer, not through
					// SolnorenAnhaenge.loadJsonData. That is why onrgnr and onr are set here,
					// because that method copies only the name, file name and extension.
					this.Anhaenge.Add(new SolnorenAnhaenge
					{
						Bezeichnung = anhang.bez,
						Datei = anhang.dateiname,
						DateiTyp = anhang.fileextenstion,
						onrgnr = anhang.onrgnr,
						onr = anhang.onr
					});
				}

				return true;
			}

			// Mirrors the block above field for field, so any change to the mapping has to be made
			// in both places.
			if (source is json.jsonBeschluesseSolnorenItem)
			{
				json.jsonBeschluesseSolnorenItem json = source as json.jsonBeschluesseSolnorenItem;
				this.DokumentId = json.documentId;
				this.Bezeichnung = json.bez;
				this.Nr = json.nr;
				this.Datum = json.datum;
				this.DatumVon = json.onlinevon;
				this.DatumBis = json.onlinebis;
				this.Datei = json.dateiname;
				this.DateiTyp = json.fileextenstion;
				this.Abteilung = json.division;
				this.Anhaenge = new List<SolnorenAnhaenge>();
				foreach (json.jsonSolnorenAnhänge anhang in json.anhaenge)
				{
					this.Anhaenge.Add(new SolnorenAnhaenge
					{
						Bezeichnung = anhang.bez,
						Datei = anhang.dateiname,
						DateiTyp = anhang.fileextenstion,
						onrgnr = anhang.onrgnr,
						onr = anhang.onr
					});
				}

				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// One attachment of a notice. It returns a title but no subtitle or image.
	/// </summary>
	public class SolnorenAnhaenge : itemBase
	{
		private string _Bezeichnung;
		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
		private string _Datei;
		public string Datei { get { return _Datei; } set { SetProperty(ref _Datei, value); } }
		private string _DateiTyp;
		public string DateiTyp { get { return _DateiTyp; } set { SetProperty(ref _DateiTyp, value); } }

		protected override string getImage()
		{
			return null;
		}
		protected override string getSubTitle()
		{
			return null;
		}
		protected override string getTitle()
		{
			return this.Bezeichnung;
		}
		/// <summary>
		/// Accepts only jsonSolnorenAnhänge and copies three fields. onrgnr and onr keep whatever
		/// values they already had.
		/// </summary>
		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonSolnorenAnhänge)
			{
				json.jsonSolnorenAnhänge json = source as json.jsonSolnorenAnhänge;
				this.Bezeichnung = json.bez;
				this.Datei = json.dateiname;
				this.DateiTyp = json.fileextenstion;
				return true;
			}
			return false;
		}
	}
}
