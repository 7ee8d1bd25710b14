/*
 * Holds one inserat entry as a data contract: label, date, text, contact, a link with its label, a
 * datei group, rubrik and inserat type ids with labels, an email and a list of jsonTypoListItem.
 * Each property reads its backing field and writes through SetProperty, and its key is the
 * property name. The class has no derived values or checks, so every field holds exactly what was
 * last assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
	[DataContract]
	public class jsonInseratListItem : jsonDataItem
	{
		string _bez = string.Empty;
		DateTime _datum = DateTime.MinValue;
		string _text = string.Empty;
		string _kontakt = string.Empty;
		/// <summary>
		/// link and linkbez are independent strings, so a label can be present without a link, and
		/// a link without a label.
		/// </summary>
		string _link = string.Empty;
		string _linkbez = string.Empty;
		string _datei = string.Empty;
		string _dateibez = string.Empty;
		string _dateisize = string.Empty;
		string _dateiextension = string.Empty;
		/// <summary>
		/// Type ids start at -1 and their labels empty. Nothing here keeps an id and its paired bez
		/// in step, so setting one leaves the other unchanged.
		/// </summary>
		int _rubriktypid = -1;
		string _rubriktypbez = string.Empty;
		int _inserattypid = -1;
		string _inserattypbez = string.Empty;
		string _email = string.Empty;
		/// <summary>
		/// typoonrlist has no initializer and is null until assigned, unlike every string here,
		/// which starts empty.
		/// </summary>
		List<jsonTypoListItem> _typoonrlist;

		[DataMember]
		public string bez
		{
			get { return _bez; }
			set { SetProperty(ref _bez, value); }
		}

		[DataMember]
		public DateTime datum
		{
			get { return _datum; }
			set { SetProperty(ref _datum, value); }
		}

		[DataMember]
		public string text
		{
			get { return _text; }
			set { SetProperty(ref _text, value); }
		}

		[DataMember]
		public string kontakt
		{
			get { return _kontakt; }
			set { SetProperty(ref _kontakt, value); }
		}

		[DataMember]
		public string link
		{
			get { return _link; }
			set { SetProperty(ref _link, value); }
		}

		[DataMember]
		public string linkbez
		{
			get { return _linkbez; }
			set { SetProperty(ref _linkbez, value); }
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

		[DataMember]
		public int rubriktypid
		{
			get { return _rubriktypid; }
			set { SetProperty(ref _rubriktypid, value); }
		}

		[DataMember]
		public string rubriktypbez
		{
			get { return _rubriktypbez; }
			set { SetProperty(ref _rubriktypbez, value); }
		}

		[DataMember]
		public int inserattypid
		{
			get { return _inserattypid; }
			set { SetProperty(ref _inserattypid, value); }
		}

		[DataMember]
		public string inserattypbez
		{
			get { return _inserattypbez; }
			set { SetProperty(ref _inserattypbez, value); }
		}

		[DataMember]
		public string email
		{
			get { return _email; }
			set { SetProperty(ref _email, value); }
		}

		[DataMember]
		public List<jsonTypoListItem> typoonrlist
		{
			get { return _typoonrlist; }
			set { SetProperty(ref _typoonrlist, value); }
		}
	}
}
