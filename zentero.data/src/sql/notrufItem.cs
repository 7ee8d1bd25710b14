/*
 * Copies one jsonNotrufListItem into four string properties, each stored through
 * itemBase.SetProperty. bez serves as the title, and the subtitle and image are always null.
 * loadJsonData returns false and copies nothing for any other source type.
 */
using zentero.data.json;

namespace zentero.data.sql
{
	public class notrufItem : itemBase {
		
		private string _bez;
		public string bez
		{
			get { return _bez; }
			set { base.SetProperty(ref _bez, value); }
		}

		private string _tel;
		public string tel
		{
			get { return _tel; }
			set { base.SetProperty(ref _tel, value); }
		}

		private string _text;
		public string text
		{
			get { return _text; }
			set { base.SetProperty(ref _text, value); }
		}

		private string _web;
		public string web
		{
			get { return _web; }
			set { base.SetProperty(ref _web, value); }
		}

        protected override string getTitle() => bez;

		protected override string getSubTitle() => null;

		protected override string getImage() => null;

		/// <summary>
		/// jsonIsList is not read here, so list and detail payloads fill the same four fields.
		/// </summary>
		protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
		{
			if(source is jsonNotrufListItem)
			{
				jsonNotrufListItem jsonListItem = source as jsonNotrufListItem;

				bez = jsonListItem.bez;
				tel = jsonListItem.tel;
				text = jsonListItem.text;
                web = jsonListItem.web;
                
				return true;
			}

			return false;
		}
	}
}
