/*
 * Holds one administrative-procedure link read from JSON: a name, an external link, a provider
 * logo and URL, and a category number and name. loadJsonData accepts only jsonAmtswegeListItem and
 * copies the six fields; any other source returns false. The category name TypoBez is the
 * subtitle, and no image is given.
 */
using SQLite;

namespace zentero.data.sql
{
	public class amtswegeItem : itemBase
	{
		private string _Bezeichnung;
		public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
		private string _Externallink;
		public string Externallink { get { return _Externallink; } set { SetProperty(ref _Externallink, value); } }
		private string _Providerlogo;
		public string Providerlogo { get { return _Providerlogo; } set { SetProperty(ref _Providerlogo, value); } }
		private string _Providerurl;
		public string Providerurl { get { return _Providerurl; } set { SetProperty(ref _Providerurl, value); } }
		private int _TypoOnr;
		public int TypoOnr { get { return _TypoOnr; } set { SetProperty(ref _TypoOnr, value); } }
		private string _TypoBez;
		public string TypoBez { get { return _TypoBez; } set { SetProperty(ref _TypoBez, value); } }

		protected override string getTitle()
		{
			return this.Bezeichnung;
		}
		protected override string getSubTitle()
		{
			return this.TypoBez;
		}
		protected override string getImage()
		{
			return null;
		}
		protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
		{
			if (source is json.jsonAmtswegeListItem)
			{
				json.jsonAmtswegeListItem json = source as json.jsonAmtswegeListItem;
					this.Bezeichnung = json.bez;
					this.Externallink = json.externallink;
					this.Providerlogo = json.providerlogo;
					this.Providerurl = json.providerurl;
					this.TypoOnr = json.typoonr;
					this.TypoBez = json.typobez;

				return true;
			}
			return false;
		}
	}
}
