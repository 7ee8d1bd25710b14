/*
 * Describes a quiz as a three-level tree. jsonQuiz holds a title, text and a fragen list of
 * jsonQuizFrage. Each question holds its own title, text, an integer typ and an antworten list of
 * jsonQuizAntwort. Each answer holds its text and a correct flag. All properties write through the
 * base class's SetProperty.
 */
namespace zentero.data.json
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using Xamarin.Forms;

	using sqlite = SQLite;

	[DataContract]
	public class jsonQuiz : jsonDataItem
	{
		[DataMember]
		public string bez
		{
			get
			{
				return _bez;
			}
			set
			{
				SetProperty(ref _bez, value);
			}
		}

		[DataMember]
		public string text
		{
			get
			{
				return _text;
			}
			set
			{
				SetProperty(ref _text, value);
			}
		}

		/// <summary>
		/// The list fields here and in jsonQuizFrage have no initializer and stay null until set,
		/// so walking the tree needs a null check at each level.
		/// </summary>
		private List<jsonQuizFrage> _fragen;

		[DataMember]
		public List<jsonQuizFrage> fragen
		{
			get
			{
				return _fragen;
			}
			set
			{
				SetProperty(ref _fragen, value);
			}
		}

		private string _bez = string.Empty;
		private string _text = string.Empty;
	}

	[DataContract]
	public class jsonQuizFrage : jsonDataItem
	{
		[DataMember]
		public string bez
		{
			get
			{
				return _bez;
			}
			set
			{
				SetProperty(ref _bez, value);
			}
		}

		[DataMember]
		public string text
		{
			get
			{
				return _text;
			}
			set
			{
				SetProperty(ref _text, value);
			}
		}

		private int _typ;

		[DataMember]
		public int typ
		{
			get
			{
				return _typ;
			}
			set
			{
				SetProperty(ref _typ, value);
			}
		}

		private List<jsonQuizAntwort> _antworten;

		[DataMember]
		public List<jsonQuizAntwort> antworten
		{
			get
			{
				return _antworten;
			}
			set
			{
				SetProperty(ref _antworten, value);
			}
		}

		private string _bez = string.Empty;
		private string _text = string.Empty;
	}

	[DataContract]
	public class jsonQuizAntwort : jsonDataItem
	{
		[DataMember]
		public string antwort
		{
			get
			{
				return _antwort;
			}
			set
			{
				SetProperty(ref _antwort, value);
			}
		}

		/// <summary>
		/// This defaults to false, so an answer whose payload omits correct counts as not correct.
		/// </summary>
		private bool _correct;

		[DataMember]
		public bool correct
		{
			get
			{
				return _correct;
			}
			set
			{
				SetProperty(ref _correct, value);
			}
		}

		private string _antwort = string.Empty;
	}
}
