/*
 * Holds a glossary entry whose fields are copied from a json.jsonGlossar in loadJsonData. Through
 * the itemBase overrides it shows Bez as the title, the data source name as the subtitle, and no
 * image.
 */
using System;
using zentero.data;

namespace zentero.data.sql
{
	public class glossarItem : itemBase
	{
		private string _Bez;
		private string _Text;
		private string _Link;
		private int _DatenquelleId;
		private string _DatenquelleBez;
		public string Bez { get { return _Bez; } set { SetProperty(ref _Bez, value); } }
		public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
		public string Link { get { return _Link; } set { SetProperty(ref _Link, value); } }
		public int DatenquelleId { get { return _DatenquelleId; } set { SetProperty(ref _DatenquelleId, value); } }
		public string DatenquelleBez { get { return _DatenquelleBez; } set { SetProperty(ref _DatenquelleBez, value); } }

		protected override string getTitle()
		{
			return Bez;
		}
		protected override string getSubTitle()
		{
			// An empty source name is turned into null, so the subtitle is either null or
			// non-empty text.
			if (String.IsNullOrEmpty(DatenquelleBez))
				return null;
			return DatenquelleBez;
		}
		protected override string getImage()
		{
			return null;
		}


		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			// Any other source type returns false and leaves every property unchanged.
			if (source is json.jsonGlossar)
			{
				json.jsonGlossar item = source as json.jsonGlossar;
				Bez = item.bez;
				Text = item.text;
				Link = item.link;
				DatenquelleId = item.datenquelleid;
				DatenquelleBez = item.datenquellebez;
				return true;
			}
			return false;
		}
	}
}
