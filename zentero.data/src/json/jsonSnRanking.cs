/*
 * Represents one ranking entry with an int position, a nickname, an email, a time kept as text and
 * an ownership flag, each written through SetProperty of jsonDataItem.
 */
namespace zentero.data.json
{
	using Newtonsoft.Json;
    using System.Runtime.Serialization;

	/// <summary>
	/// An item within a list of jsonSnRanking
	/// </summary>
    [DataContract]
    public class jsonSnRanking : jsonDataItem
	{
		// INSTANCE PROPERTIES ------------------------------
		int _ranking;
        [DataMember]
		public int ranking
		{
			get
			{
				return _ranking;
			}

			set
			{
				SetProperty(ref _ranking, value);
			}
		}

		string _nickname = string.Empty;
        [DataMember]
		public string nickname
		{
			get
			{
				return _nickname;
			}

			set
			{
				SetProperty(ref _nickname, value);
			}
		}

		string _email = string.Empty;
        [DataMember]
		public string email
		{
			get
			{
				return _email;
			}

			set
			{
				SetProperty(ref _email, value);
			}
		}

		/// <summary>
		/// time is held as text, so arithmetic or chronological ordering on it needs parsing first.
		/// </summary>
		string _time = string.Empty;
        [DataMember]
		public string time
		{
			get
			{
				return _time;
			}

			set
			{
				SetProperty(ref _time, value);
			}
		}

		bool _isowner;
        [DataMember]
		public bool isowner
		{
			get
			{
				return _isowner;
			}

			set
			{
				SetProperty(ref _isowner, value);
			}
		}
	}
}
