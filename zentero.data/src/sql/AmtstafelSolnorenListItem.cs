/*
 * Converts a JSON group of Solnoren notices into an AmtstafelSolnorenListItem that holds a list of
 * AmtstafelSolnorenItem children. loadJsonData returns false and changes nothing unless the source
 * is a jsonAmtstafelSolnorenListItem.
 */
using System.Collections.Generic;
using SQLite;

namespace zentero.data.sql
{
	public class AmtstafelSolnorenListItem : itemBase
	{
		private string _TypId;
		public string TypId { get { return _TypId; } set { SetProperty(ref _TypId, value); } }
		private string _Bezeichnung;
		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
		private List<AmtstafelSolnorenItem> _Amtstafeln;
		public List<AmtstafelSolnorenItem> Amtstafeln { get { return _Amtstafeln; } set { SetProperty(ref _Amtstafeln, value); } }

		protected override string getTitle()
		{
			return this.Bezeichnung;
		}
		protected override string getSubTitle()
		{
			return null;
		}
		protected override string getImage()
		{
			return null;
		}

		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAmtstafelSolnorenListItem)
			{
				json.jsonAmtstafelSolnorenListItem json = source as json.jsonAmtstafelSolnorenListItem;
				this.TypId = json.typeid;
				this.Bezeichnung = json.bez;
				// The list is rebuilt on each load, and children are built with an object
				// initializer, so only the properties listed there are filled. Each child takes
				// onrgnr and onr from the group's JSON, not from its own entry, so all children of
				// one group share those two values. The loop assumes json.amtstafeln is non-null.
				this.Amtstafeln = new List<AmtstafelSolnorenItem>();
				foreach (json.jsonAmtstafelSolnorenItem item in json.amtstafeln)
				{
					this.Amtstafeln.Add(new AmtstafelSolnorenItem
					{
						Bezeichnung = item.bez,
						Abteilung = item.division,
						Datum = item.datum,
						DatumVon = item.onlinevon,
						DatumBis = item.onlinebis,
						Nr = item.nr,
						DokumentId = item.documentId,
						onrgnr = json.onrgnr,
						onr = json.onr

					});
				}

				return true;
			}
			return false;
		}
	}
}
