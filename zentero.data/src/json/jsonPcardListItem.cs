/*
 * Describes one Pcard record: holder names, a user, a gender code, birth and expiry dates, an
 * expired flag, and three lists. The lists hold praemien, transactions and fahrgast entries, and
 * the fahrgast entries are themselves jsonPcardListItem, so a card can carry nested cards. Each
 * setter passes its value to SetProperty from jsonDataItem with the backing field by reference.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContractAttribute]
    public class jsonPcardListItem : jsonDataItem
    {
		/// <summary>
		/// _geschlecht, the two dates and _abgelaufen start at their type defaults (0,
		/// DateTime.MinValue, false), and the three lists start as null.
		/// </summary>
		private int _geschlecht;
		private DateTime _ablaufdatum;
		private DateTime _geburtsdatum;
		private bool _abgelaufen;
		private List<jsonPcardPraemieListItem> _praemien;
		private List<jsonPcardListItem> _fahrgast;
		private List<jsonPcardTransactionListItem> _transaktion;

		#region Deklaration

		private string _bez = string.Empty;
		private string _text = string.Empty;
		private string _vorname = string.Empty;
		private string _nachname = string.Empty;
		private string _user = string.Empty;

		#endregion

        [DataMember]
        public string bez
        {
            get { return _bez; }
            set
            {
                SetProperty<string>(ref _bez, value); 
            }
        }
        
		[DataMember]
        public string text
        {
            get { return _text; }
            set
            {
                SetProperty<string>(ref _text, value); 
            }
        }
        
		[DataMember]
        public string vorname
        {
            get { return _vorname; }
            set
            {
                SetProperty<string>(ref _vorname, value); 
            }
        }
        
		[DataMember]
        public string nachname
        {
            get { return _nachname; }
            set
            {
                SetProperty<string>(ref _nachname, value); 
            }
        }
        
		[DataMember]
        public string user
        {
            get { return _user; }
            set
            {
                SetProperty<string>(ref _user, value); 
            }
        }
        
		/// <summary>
		/// geschlecht is an int code that this class stores without any mapping.
		/// </summary>
		[DataMember]
        public int geschlecht
        {
            get { return _geschlecht; }
            set
            {
                SetProperty<int>(ref _geschlecht, value); 
            }
        }
        
		/// <summary>
		/// ablaufdatum and abgelaufen are stored separately. Nothing here derives the flag from the
		/// date, so the two agree only if both are set that way.
		/// </summary>
		[DataMember]
        public DateTime ablaufdatum
        {
            get { return _ablaufdatum; }
            set
            {
                SetProperty<DateTime>(ref _ablaufdatum, value); 
            }
        }
        
		[DataMember]
        public bool abgelaufen
        {
            get { return _abgelaufen; }
            set
            {
                SetProperty<bool>(ref _abgelaufen, value); 
            }
        }
        
		[DataMember]
        public DateTime geburtsdatum
        {
            get { return _geburtsdatum; }
            set
            {
                SetProperty<DateTime>(ref _geburtsdatum, value); 
            }
        }
        
		[DataMember]
        public List<jsonPcardPraemieListItem> praemien
        {
            get { return _praemien; }
            set
            {
                SetProperty<List<jsonPcardPraemieListItem>>(ref _praemien, value); 
            }
        }
        
		/// <summary>
		/// fahrgast nests the same type, so each passenger can itself hold praemien, transaktion
		/// and further fahrgast lists. Code that walks it recursively has to stop at null or empty
		/// lists.
		/// </summary>
		[DataMember]
        public List<jsonPcardListItem> fahrgast
        {
            get { return _fahrgast; }
            set
            {
                SetProperty<List<jsonPcardListItem>>(ref _fahrgast, value); 
            }
        }
        
		[DataMember]
        public List<jsonPcardTransactionListItem> transaktion
        {
            get { return _transaktion; }
            set
            {
                SetProperty<List<jsonPcardTransactionListItem>>(ref _transaktion, value); 
            }
        }
        
    }
}
