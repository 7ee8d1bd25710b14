/*
 * Holds header and time strings plus a list of Personal entries, each with a name, a zeiten string
 * and a tel string. jsonsprechzeiten writes through SetProperty of jsonDataItem; Personal derives
 * from no base class and its setters assign fields directly.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

	/// <summary>
	/// An item within a list of jsonsprechzeiten
	/// </summary>
    [DataContract]
    public class jsonsprechzeiten : jsonDataItem
	{
		// INSTANCE PROPERTIES ------------------------------
		string _zeiten = string.Empty;
        [DataMember]
		public string zeiten
		{
			get
			{
				return _zeiten;
			}

			set
			{
				SetProperty(ref _zeiten, value);
			}
		}

		string _headerzeiten = string.Empty;
        [DataMember]
		public string headerzeiten
		{
			get
			{
				return _headerzeiten;
			}

			set
			{
				SetProperty(ref _headerzeiten, value);
			}
		}
		/// <summary>
		/// _personen has no initializer, so personen is null until assigned and callers must check
		/// it before iterating.
		/// </summary>
		List<Personal> _personen;
        [DataMember]
		public List<Personal> personen
		{
			get
			{
				return _personen;
			}

			set
			{
				SetProperty(ref _personen, value);
			}
		}

		string _sprechtageheader = string.Empty;
        [DataMember]
		public string sprechtageheader
		{
			get
			{
				return _sprechtageheader;
			}

			set
			{
				SetProperty(ref _sprechtageheader, value);
			}
		}
	}

	public class Personal 
	{
		string _name = string.Empty;
        [DataMember]        
		public string name
		{
			get
			{
				return _name;
			}

			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Personal.zeiten belongs to one person and is separate from the outer
		/// jsonsprechzeiten.zeiten; neither is derived from the other.
		/// </summary>
		string _zeiten = string.Empty;
        [DataMember]
		public string zeiten
		{
			get
			{
				return _zeiten;
			}

			set
			{
				_zeiten = value;
			}
		}

		string _tel = string.Empty;
        [DataMember]
		public string tel
		{
			get
			{
				return _tel;
			}

			set
			{
				_tel = value;
			}
		}
	}
}
