/*
 * Holds a serializable record with bez and text, a datei group (the datei plus its bez, size and
 * extension), three show flags, three groups of count, type id and label, and three lists of
 * jsonFuehrungsPersonListItem. Each property is a DataMember. Its getter returns the backing field
 * and its setter passes through the base class's SetProperty. The serialized key is the property
 * name, not the field name. The class has no logic of its own, so whatever fills it, from JSON or
 * in code, sets the properties one at a time.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonGremiumItem : jsonDataItem
	{
		/// <summary>
		/// Strings start as string.Empty, so an instance built with new reads back empty rather
		/// than null until they are set.
		/// </summary>
		string _bez = string.Empty;
		string _text = string.Empty;
		string _datei = string.Empty;
		string _dateibez = string.Empty;
		string _dateisize = string.Empty;
		string _dateiextension = string.Empty;
		/// <summary>
		/// The three show flags default to false. Nothing in this class ties them to the counts
		/// below, so a count can be nonzero while its flag is false.
		/// </summary>
		bool _showMitglieder;
		bool _showMitgliederersatz;
		bool _showMitgliederberater;
		/// <summary>
		/// Each member group is a triple of count, type id and label. The ints here start at 0,
		/// unlike the -1 defaults used by several sibling items in this namespace.
		/// </summary>
		int _mitglieder;
		int _mitgliedertypid;
		string _mitgliederbez = string.Empty;
		int _ersatzmitglieder;
		int _ersatzmitgliedertypid;
		string _ersatzmitgliederbez = string.Empty;
		int _mitgliederberater;
		int _mitgliederberatertypid;
		string _mitgliederberaterbez = string.Empty;
		/// <summary>
		/// The three person lists have no initializer, so they are null until assigned, and code
		/// that iterates them must handle null.
		/// </summary>
		List<jsonFuehrungsPersonListItem> _obmann;
		List<jsonFuehrungsPersonListItem> _obmannStv;
		List<jsonFuehrungsPersonListItem> _schriftfuehrer;

		[DataMember]
		public string bez
		{
			get { return _bez; }
			set { SetProperty(ref _bez, value); }
		}

		[DataMember]
		public string text
		{
			get { return _text; }
			set { SetProperty(ref _text, value); }
		}

		[DataMember]
		public string datei
		{
			get { return _datei; }
			set { SetProperty(ref _datei, value); }
		}

		[DataMember]
		public string dateibez
		{
			get { return _dateibez; }
			set { SetProperty(ref _dateibez, value); }
		}

		[DataMember]
		public string dateisize
		{
			get { return _dateisize; }
			set { SetProperty(ref _dateisize, value); }
		}

		[DataMember]
		public string dateiextension
		{
			get { return _dateiextension; }
			set { SetProperty(ref _dateiextension, value); }
		}

		/// <summary>
		/// The key is showmitglieder, all lower case, while the two sibling flags are
		/// showmitgliederErsatz and showmitgliederBerater; each key follows its property's exact
		/// casing.
		/// </summary>
		[DataMember]
		public bool showmitglieder
		{
			get { return _showMitglieder; }
			set { SetProperty(ref _showMitglieder, value); }
		}

		[DataMember]
		public bool showmitgliederErsatz
		{
			get { return _showMitgliederersatz; }
			set { SetProperty(ref _showMitgliederersatz, value); }
		}

		[DataMember]
		public bool showmitgliederBerater
		{
			get { return _showMitgliederberater; }
			set { SetProperty(ref _showMitgliederberater, value); }
		}

		[DataMember]
		public int mitglieder
		{
			get { return _mitglieder; }
			set { SetProperty(ref _mitglieder, value); }
		}

		[DataMember]
		public int mitgliedertypid
		{
			get { return _mitgliedertypid; }
			set { SetProperty(ref _mitgliedertypid, value); }
		}

		[DataMember]
		public string mitgliederbez
		{
			get { return _mitgliederbez; }
			set { SetProperty(ref _mitgliederbez, value); }
		}

		[DataMember]
		public int ersatzmitglieder
		{
			get { return _ersatzmitglieder; }
			set { SetProperty(ref _ersatzmitglieder, value); }
		}

		[DataMember]
		public int ersatzmitgliedertypid
		{
			get { return _ersatzmitgliedertypid; }
			set { SetProperty(ref _ersatzmitgliedertypid, value); }
		}

		[DataMember]
		public string ersatzmitgliederbez
		{
			get { return _ersatzmitgliederbez; }
			set { SetProperty(ref _ersatzmitgliederbez, value); }
		}

		/// <summary>
		/// This property is exposed as beratendemitglieder although its field is
		/// _mitgliederberater, and the typid and bez properties below follow the same pattern.
		/// Renaming the property, not the field, changes the JSON key.
		/// </summary>
		[DataMember]
		public int beratendemitglieder
		{
			get { return _mitgliederberater; }
			set { SetProperty(ref _mitgliederberater, value); }
		}

		[DataMember]
		public int beratendemitgliedertypid
		{
			get { return _mitgliederberatertypid; }
			set { SetProperty(ref _mitgliederberatertypid, value); }
		}

		[DataMember]
		public string beratendemitgliederbez
		{
			get { return _mitgliederberaterbez; }
			set { SetProperty(ref _mitgliederberaterbez, value); }
		}

		/// <summary>
		/// obmann, obmannstv and schriftfuehrer share one item type. Assigning a new list goes
		/// through SetProperty, but adding items to the existing list never touches the setter.
		/// </summary>
		[DataMember]
		public List<jsonFuehrungsPersonListItem> obmann
		{
			get { return _obmann; }
			set { SetProperty(ref _obmann, value); }
		}

		[DataMember]
		public List<jsonFuehrungsPersonListItem> obmannstv
		{
			get { return _obmannStv; }
			set { SetProperty(ref _obmannStv, value); }
		}

		[DataMember]
		public List<jsonFuehrungsPersonListItem> schriftfuehrer
		{
			get { return _schriftfuehrer; }
			set { SetProperty(ref _schriftfuehrer, value); }
		}
	}
}
