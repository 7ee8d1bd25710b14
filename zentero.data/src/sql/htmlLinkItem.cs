/*
 * Holds a link item whose only data is Url, copied from a json.jsonHtmlLink and shown as the
 * title, with no subtitle or image.
 */
using zentero.data;

namespace zentero.data.sql
{
	public class htmlLinkItem : itemBase
	{
		private string _Url;
		public string Url { get { return _Url; } set { SetProperty(ref _Url, value); } }

		protected override string getTitle()
		{
			return Url;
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
			// Any other source type returns false and leaves Url unchanged.
			if (source is json.jsonHtmlLink)
			{
				json.jsonHtmlLink item = source as json.jsonHtmlLink;
				Url = item.url;
				return true;
			}
			return false;
		}
	}
}
