/*
 * Wraps one response holding three lists: immobilien entries and the filterart and filtertyp
 * options that go with them. No list has an initializer, so each stays null until it is set or
 * filled. Replacing a list goes through SetProperty, but adding to an existing list does not.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonImmobilien : jsonDataItem
	{
		List<jsonImmobilieListItem> _immobilien;
		List<jsonImmobilieFilterart> _filterart;
		List<jsonImmobilieFiltertyp> _filtertyp;

		[DataMember]
		public List<jsonImmobilieListItem> immobilien
		{
			get { return _immobilien; }
			set { SetProperty(ref _immobilien, value); }
		}

		[DataMember]
		public List<jsonImmobilieFilterart> filterart
		{
			get { return _filterart; }
			set { SetProperty(ref _filterart, value); }
		}

		[DataMember]
		public List<jsonImmobilieFiltertyp> filtertyp
		{
			get { return _filtertyp; }
			set { SetProperty(ref _filtertyp, value); }
		}
	}
}
