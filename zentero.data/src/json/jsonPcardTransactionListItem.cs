/*
 * Records one Pcard transaction: a transaktionsnummer, the praemie id and its name, the numeric
 * ids of the fahrgast and the user, and a start time. Each value is stored through SetProperty
 * from jsonDataItem.
 */
using System;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    public class jsonPcardTransactionListItem : jsonDataItem
    {
		/// <summary>
		/// _praemie, _fahrgastOnr and _userOnr start at 0 and _started starts at DateTime.MinValue,
		/// so an unset id reads as 0 rather than as missing.
		/// </summary>
		private int _praemie;
		private string _praemieBez;
		private int _fahrgastOnr = 0;
		private int _userOnr = 0;
		private DateTime _started;

		#region Deklaration

		/// <summary>
		/// transaktionsnummer is a string and starts empty.
		/// </summary>
		private string _transaktionsnummer = string.Empty;

		#endregion

        [DataMember]
        public string transaktionsnummer
        {
            get { return _transaktionsnummer; }
            set
            {
                SetProperty<string>(ref _transaktionsnummer, value); 
            }
        }
        
		/// <summary>
		/// praemie is an int id while praemieBez carries its name text, and nothing here checks
		/// that the two match.
		/// </summary>
		[DataMember]
        public int praemie
        {
            get { return _praemie; }
            set
            {
                SetProperty<int>(ref _praemie, value); 
            }
        }
        
		[DataMember]
        public string praemieBez
        {
            get { return _praemieBez; }
            set
            {
                SetProperty<string>(ref _praemieBez, value); 
            }
        }
        
		[DataMember]
        public int fahrgastOnr
        {
            get { return _fahrgastOnr; }
            set
            {
                SetProperty<int>(ref _fahrgastOnr, value); 
            }
        }
        
		[DataMember]
        public int userOnr
        {
            get { return _userOnr; }
            set
            {
                SetProperty<int>(ref _userOnr, value); 
            }
        }
        
		[DataMember]
        public DateTime started
        {
            get { return _started; }
            set
            {
                SetProperty<DateTime>(ref _started, value); 
            }
        }
        
    }
}
