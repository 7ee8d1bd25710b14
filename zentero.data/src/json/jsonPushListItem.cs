/*
 * Models pushed list data. jsonGemeindePushListItem groups a kacheldetail list of jsonPushListItem
 * entries under a gnr and a hasApp flag. Each jsonPushListItem carries a position, a function type
 * id, a kachelgid Guid, icon text, a label, two timestamps and a group name. All properties write
 * through the base class's SetProperty and are serialized under their property names.
 */
namespace zentero.data.json
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Xamarin.Forms;
	using System;

	using sqlite = SQLite;

	[DataContract]
	public class jsonGemeindePushListItem : jsonDataItem {

		private int _gnr;
		private bool _hasApp;
		private List<jsonPushListItem> _kacheldetail;

		[DataMember]
		public int gnr {
			get => _gnr;
			set => SetProperty(ref _gnr, value);
		}

		[DataMember]
		public bool hasApp {
			get => _hasApp;
			set => SetProperty(ref _hasApp, value);
		}

		[DataMember]
		public List<jsonPushListItem> kacheldetail {
			get => this._kacheldetail;
			set => SetProperty(ref _kacheldetail, value);
		}
	}

	[DataContract]
	public class jsonPushListItem : jsonDataItem
	{
		private int _position;
		[DataMember] 
		public int position { 
			get { return _position; }
			set { SetProperty(ref _position, value); } 
		}

		private int _funktionstypid;
		/// <summary>
		/// The JSON key is "funktiontypid" while the field is _funktionstypid, because the key
		/// follows the property name and not the field name.
		/// </summary>
		[DataMember]
		public int funktiontypid { 
			get { return _funktionstypid; }
			set { SetProperty(ref _funktionstypid, value); } }

		private Guid _kachelGid = Guid.Empty;
		[DataMember]
		public Guid kachelgid {
			get { return _kachelGid; }
			set { SetProperty(ref _kachelGid, value); } }

		private string _icontext = string.Empty;
		[DataMember]
		public string icontext {
			get { return _icontext; }
			set { SetProperty(ref _icontext, value); } }

		private string _bez = string.Empty;
		[DataMember]
		public string bez {
			get { return _bez; }
			set { SetProperty(ref _bez, value); } }

		/// <summary>
		/// For items built with new, both timestamps start at DateTime.MinValue and kachelgid at
		/// Guid.Empty. Those are therefore the values seen when nothing has been assigned.
		/// </summary>
		private DateTime _objActionDate = DateTime.MinValue;
		[DataMember]
		public DateTime objActionDate {
			get { return _objActionDate; }
			set { SetProperty(ref _objActionDate, value); } }

		private DateTime _pushDate = DateTime.MinValue;
		[DataMember] public DateTime pushDate {
			get { return _pushDate; }
			set { SetProperty(ref _pushDate, value); } }

		private string _gruppenName = string.Empty;
		[DataMember] public string gruppenName {
			get { return _gruppenName; }
			set { SetProperty(ref _gruppenName, value); } }
	}
}
