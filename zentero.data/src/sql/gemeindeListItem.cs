/*
 * Holds one municipality entry that is stored in SQLite (see the PrimaryKey, MaxLength and Ignore
 * attributes) and raises change notifications through SetProperty from BindableBase. Two derived
 * values are built lazily and cached: a normalized search string made from Name and Suchbegriffe,
 * and a neighbour list parsed from the comma-separated sNachbarn. The setters of those source
 * properties clear the matching cache, so the next read rebuilds it from the new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace zentero.data.sql
{
	public class gemeindeListItem : BindableBase
	{

		private int _Gnr;
		private int _Blnr;
		private string _Name;
		private string _Plz;
		private double _Latitude;
		private double _Longitude;
		private string _FavImage;
		private bool _HasApp;
		private bool _HasAmtswege;
		private bool _HasMapfinder;
		private DateTime _LastModifyDate;
		private string _Suchbegriffe;
		private string _sNachbarn;

		private string _searchModifiedOrtname;
		private List<int> _nachbarn;

		/// <summary>
		/// Not stored in the table; marks the entry as Unchanged, New or Update in memory only.
		/// </summary>
		[Ignore]
		public EntryState entryState { get; set; }
		public enum EntryState
		{
			Unchanged,
			New,
			Update,
		}

		[PrimaryKey]
		public int Gnr
		{
			get { return _Gnr; }
			set { SetProperty(ref _Gnr, value); }
		}
		public int Blnr
		{
			get { return _Blnr; }
			set { SetProperty(ref _Blnr, value); }
		}
		/// <summary>
		/// The Gnr of the region (shell) the municipality belongs to; 0 for none.
		/// </summary>
		public int Depend { get; set; }

		[MaxLength(56)]
		public string Name
		{
			get { return _Name; }
			// Clearing the cache makes searchModifiedOrtname rebuild itself from the new name on
			// its next read.
			set { SetProperty(ref _Name, value); _searchModifiedOrtname = null; }
		}
		public string Plz
		{
			get { return _Plz; }
			set { SetProperty(ref _Plz, value); }
		}
		public double Latitude
		{
			get { return _Latitude; }
			set { SetProperty(ref _Latitude, value); }
		}
		public double Longitude
		{
			get { return _Longitude; }
			set { SetProperty(ref _Longitude, value); }
		}

		[MaxLength(1024)]
		public string FavImage
		{
			get { return _FavImage; }
			set { SetProperty(ref _FavImage, value); }
		}

		public bool HasApp
		{
			get { return _HasApp; }
			set { SetProperty(ref _HasApp, value); }
		}
		public bool HasAmtswege
		{
			get { return _HasAmtswege; }
			set { SetProperty(ref _HasAmtswege, value); }
		}
		public bool HasMapfinder
		{
			get { return _HasMapfinder; }
			set { SetProperty(ref _HasMapfinder, value); }
		}
		public DateTime LastModifyDate
		{
			get { return _LastModifyDate; }
			set { SetProperty(ref _LastModifyDate, value); }
		}
		public string Suchbegriffe
		{
			get { return _Suchbegriffe; }
			set { SetProperty(ref _Suchbegriffe, value); _searchModifiedOrtname = null; }
		}
		public string sNachbarn
		{
			get { return _sNachbarn; }
			// Clearing the parsed list makes nachbarn reparse the new string on its next read.
			set { SetProperty(ref _sNachbarn, value); _nachbarn = null; }
		}


		[Ignore]
		public string searchModifiedOrtname
		{
			get
			{
				// A cached empty string counts as missing, so it is recomputed on every read; Name
				// must be non-null here because ToLower is called on it.
				if (String.IsNullOrEmpty(_searchModifiedOrtname))
				{
					_searchModifiedOrtname = Name.ToLower();

					if (!String.IsNullOrEmpty(Suchbegriffe))
						_searchModifiedOrtname += " " + Suchbegriffe.ToLower();

					// The replacements run after lowercasing, so only lowercase forms are needed.
					// Example: "Sankt Pölten" becomes "sankt pölten", then "sankt poelten", then
					// "st. poelten", so a query typed without umlauts still matches.
					_searchModifiedOrtname = _searchModifiedOrtname.Replace("ß", "ss");
					_searchModifiedOrtname = _searchModifiedOrtname.Replace("ä", "ae");
					_searchModifiedOrtname = _searchModifiedOrtname.Replace("ö", "oe");
					_searchModifiedOrtname = _searchModifiedOrtname.Replace("ü", "ue");
					_searchModifiedOrtname = _searchModifiedOrtname.Replace("sankt ", "st. ");
				}
				return _searchModifiedOrtname;
			}
		}

		[Ignore]
		public List<int> nachbarn
		{
			get
			{
				if (_nachbarn == null)
				{
					// With an empty sNachbarn, a new empty list is returned on each read and
					// nothing is cached, so items added to that list are not kept.
					if (!String.IsNullOrEmpty(sNachbarn))
					{
						// Each part must parse as an int, or int.Parse throws; for example "12,34"
						// gives [12, 34], while a trailing comma leaves an empty part that fails.
						_nachbarn = sNachbarn.Split(',').Select(s => int.Parse(s)).ToList();
					}
					else
						return new List<int>();
				}
				return _nachbarn;
			}
		}


	}
}
