/*
 * Represents a notice-board entry loaded from JSON. It carries a validity period, an optional
 * attached file, a photo used as the image, a link target and nested typo entries. getSubTitle
 * builds the date line from three DateTime fields and treats DateTime.MinValue and MaxValue as
 * unset. getObjektlinkUrl passes Objektlink and ObjektTyp to buildObjektlinkUrl in itemBase.
 * loadJsonData copies the JSON fields and loads each typo entry through its own loadFromJson,
 * using this item's Gnr.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SQLite;

namespace zentero.data.sql
{
	public class amtstafelItem : itemBase
	{
		private string _Bezeichnung;
		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
		private DateTime _Datum;
		public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
		private bool _hideDate;
		public bool HideDate { get { return _hideDate; } set { SetProperty(ref _hideDate, value); } }
		private int _objektlink;
		public int Objektlink { get { return _objektlink; } set { SetProperty(ref _objektlink, value); } }
		private int _typid;
		public int TypId { get { return _typid; } set { SetProperty(ref _typid, value); } }
		private DateTime _datumvon;
		public DateTime DatumVon { get { return _datumvon; } set { SetProperty(ref _datumvon, value); } }
		private DateTime _datumbis;
		public DateTime DatumBis { get { return _datumbis; } set { SetProperty(ref _datumbis, value); } }
		private string _text;
		public string Text { get { return _text; } set { SetProperty(ref _text, value); } }
		private string _kurztext;
		public string KurzText { get { return _kurztext; } set { SetProperty(ref _kurztext, value); } }
		private string _datei;
		public string Datei { get { return _datei; } set { SetProperty(ref _datei, value); } }
		private string _dateibez;
		public string DateiBez { get { return _dateibez; } set { SetProperty(ref _dateibez, value); } }
		private string _dateisize;
		public string DateiSize { get { return _dateisize; } set { SetProperty(ref _dateisize, value); } }
		private string _DateiExtension;
		public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }
		private string _objekttyp;
		public string ObjektTyp { get { return _objekttyp; } set { SetProperty(ref _objekttyp, value); } }
		private string _Foto;
		public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }
		private List<typoItem> _Typolist;
		/// <summary>
		/// Unlike the other properties, this setter assigns the field directly instead of going
		/// through SetProperty.
		/// </summary>
		public List<typoItem> Typolist{ get { return _Typolist; } set { _Typolist = value; } }

		protected override string getTitle()
		{
			return this.Bezeichnung;
		}
		/// <summary>
		/// Marked [Ignore] so SQLite-net maps no column for it. It must be set before getSubTitle
		/// runs whenever Datum is a real date, because AppendFormat throws ArgumentNullException
		/// for a null format.
		/// </summary>
		[Ignore]
		public string SubTitleFormat { get; set; }
		/// <summary>
		/// HideDate overrides everything and yields null. A date counts only if its day is neither
		/// DateTime.MinValue nor MaxValue; it is converted with ToLocalTime and shown as
		/// dd.MM.yyyy. Datum goes into SubTitleFormat, DatumVon is appended right after it with no
		/// separator, and DatumBis gets " - " only if text already exists. Example: Datum unset,
		/// DatumVon day D1 and DatumBis day D2 give "D1 - D2". Only DatumBis set gives "D2". No
		/// dates set gives an empty string, not null.
		/// </summary>
		protected override string getSubTitle()
		{
			if (HideDate)
				return null;
			StringBuilder value = new StringBuilder();
			if (this.Datum.Date != DateTime.MinValue.Date && this.Datum.Date != DateTime.MaxValue.Date)
				value.AppendFormat(this.SubTitleFormat, this.Datum.ToLocalTime().ToString("dd.MM.yyyy"));
			if (this.DatumVon.Date != DateTime.MinValue.Date && this.DatumVon.Date != DateTime.MaxValue.Date)
				value.Append(this.DatumVon.ToLocalTime().ToString("dd.MM.yyyy"));
			if (this.DatumBis.Date != DateTime.MinValue.Date && this.DatumBis.Date != DateTime.MaxValue.Date)
				value.AppendFormat("{0}{1}", value.Length > 0 ? " - " : "", this.DatumBis.ToLocalTime().ToString("dd.MM.yyyy"));
			return value.ToString();
		}
		protected override string getImage()
		{
			return this.Foto;
		}

		public override string getObjektlinkUrl()
		{
			return buildObjektlinkUrl(this.Objektlink, this.ObjektTyp);
		}

		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAmtstafelListItem)
			{
				json.jsonAmtstafelListItem json = source as json.jsonAmtstafelListItem;
					this.Bezeichnung = json.bez;
					this.Datum = json.datum;
					this.HideDate = json.hideDate;
					this.Objektlink = json.objektlink;
					this.TypId = json.typid;
					this.ObjektTyp = json.objekttyp;
					this.DatumVon = json.datumvon;
					this.DatumBis = json.datumbis;
					this.Text = json.text;
					this.KurzText = json.kurztext;
					this.Datei = json.datei;
					this.DateiBez = json.dateibez;
					this.DateiSize = json.dateisize;
					this.DateiExtension = json.dateiextension;
					this.Foto = json.foto;
					// Reset to null first, so an item reloaded from JSON without typo entries does
					// not keep its old list. An empty JSON list also leaves null, not an empty
					// list.
					this.Typolist = null;
					if (json.typolist != null && json.typolist.Count > 0)
					{
						this.Typolist = new List<typoItem>();
						foreach (json.jsonTypoListItem item in json.typolist)
						{
							typoItem newitem = new typoItem();
							// Gnr is read from this item as it stands when loadJsonData runs, and
							// jsonIsList is passed through unchanged.
							newitem.loadFromJson(this.Gnr, jsonIsList, item);
							this.Typolist.Add(newitem);
						}
					}

				return true;
			}
			return false;
		}
	}
}
