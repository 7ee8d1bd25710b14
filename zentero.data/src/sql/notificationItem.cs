/*
 * Holds one notification entry as a bindable item that can be filled from two sources.
 * loadJsonData copies a jsonNotificationListItem into its properties, while loadMenuItem turns a
 * newMenuItem into an entry marked IsMenuItem, so one type can back both kinds of entry in the
 * same view. Every settable property stores through itemBase.SetProperty. The Visible flags, the
 * archive subtitles and UnGelesen are recomputed from the fields on each read. The title, subtitle
 * and image overrides give itemBase Bezeichnung, a long local date built from Datum, and Foto.
 */
using System;
using Xamarin.Forms;

using zentero.data.json;

namespace zentero.data.sql
{
    public class notificationItem : itemBase
	{

		private Guid _MsgId;
		public Guid MsgId
		{
			get { return _MsgId; }
			set { base.SetProperty(ref _MsgId, value); }
		}

		private string _Bezeichnung;
		public string Bezeichnung
		{
			get { return _Bezeichnung; }
			set { base.SetProperty(ref _Bezeichnung, value); }
		}

		private string _Text;
		public string Text
		{
			get { return _Text; }
			set { base.SetProperty(ref _Text, value); }
		}

		private DateTime _Datum;
		public DateTime Datum
		{
			get { return _Datum; }
			set { base.SetProperty(ref _Datum, value); }
		}

		private int _Funktiontypid;
		public int Funktiontypid
		{
			get { return _Funktiontypid; }
			set { base.SetProperty(ref _Funktiontypid, value); }
		}

		private Guid _Kachelgid;
		public Guid Kachelgid
		{
			get { return _Kachelgid; }
			set { base.SetProperty(ref _Kachelgid, value); }
		}

		private int _TypoOnr;
		public int TypoOnr
		{
			get { return _TypoOnr; }
			set { base.SetProperty(ref _TypoOnr, value); }
		}

		private string _Header;
		public string Header
		{
			get { return _Header; }
			set { base.SetProperty(ref _Header, value); }
		}

		private string _Foto;
		public string Foto
		{
			get { return _Foto; }
			set { base.SetProperty(ref _Foto, value); }
		}

        private string _FontChar;
        public string FontChar
        {
            get { return _FontChar; }
            set { base.SetProperty(ref _FontChar, value); }
        }

        private bool _IsVisible;
		public bool IsVisible
		{
			get { return _IsVisible; }
			set { base.SetProperty(ref _IsVisible, value); }
		}


        private string _HeaderInfo;
		public string HeaderInfo
		{
			get { return _HeaderInfo; }
			set { base.SetProperty(ref _HeaderInfo, value); }
		}

		/// <summary>
		/// A value made only of spaces counts as absent for both HeaderInfosVisible and
		/// DetailTextVisible, because IsNullOrWhiteSpace is used rather than IsNullOrEmpty.
		/// </summary>
		public bool HeaderInfosVisible { get { return !String.IsNullOrWhiteSpace(_HeaderInfo); } }
		/// <summary>
		/// Goes through getTitle, which returns Bezeichnung, so changing getTitle also changes this
		/// flag.
		/// </summary>
		public bool BezeichnungVisible { get { return !String.IsNullOrWhiteSpace(getTitle()); } }
		/// <summary>
		/// Relies on getSubTitle returning null for a Datum of MinValue or MaxValue, so an item
		/// whose Datum was never set has its date hidden.
		/// </summary>
		public bool DatumVisible { get { return (getSubTitle() != null); } }
		public bool DetailTextVisible { get { return !String.IsNullOrWhiteSpace(_Text); } }

		private Gem2GoHttpConnection.Gem2GoFunktion _funktion;
		public Gem2GoHttpConnection.Gem2GoFunktion KachelFunktion
		{
			get { return _funktion; }
			set { base.SetProperty(ref _funktion, value); }
		}

		private bool _IsMenuItem;
		public bool IsMenuItem
        {
			get { return _IsMenuItem; }
			set { base.SetProperty(ref _IsMenuItem, value); }
		}

		private Color _BackgroundColor;
		/// <summary>
		/// The new modifier hides any inherited member of the same name, so code holding this
		/// object through a base-typed reference reads that member, not this value. BorderColor
		/// below works the same way.
		/// </summary>
		public new Color BackgroundColor
        {
			get { return _BackgroundColor; }
			set { base.SetProperty(ref _BackgroundColor, value); }
		}

		private Color _BorderColor;
		public new Color BorderColor
        {
			get { return _BorderColor; }
			set { base.SetProperty(ref _BorderColor, value); }
		}

		private string _ExternalLink;
		public string ExternalLink
        {
			get { return _ExternalLink; }
			set { base.SetProperty(ref _ExternalLink, value); }
		}

		#region new InApp-Mailbox Stuff

		private bool _Gelesen;
		public bool Gelesen
        {
			get { return _Gelesen; }
			set { base.SetProperty(ref _Gelesen, value); }
		}

		private DateTime _SendeDatum;
		public DateTime SendeDatum
        {
			get { return _SendeDatum; }
			set { base.SetProperty(ref _SendeDatum, value); }
		}
		
		private bool _ShowInSlider;
		public bool ShowInSlider
        {
			get { return _ShowInSlider; }
			set { base.SetProperty(ref _ShowInSlider, value); }
		}

		private int _ObjektLink;
        public int ObjektLink
        {
			get { return _ObjektLink; }
			set { base.SetProperty(ref _ObjektLink, value); }
		} 

		private string _Objekttyp;
        public string Objekttyp
        {
			get { return _Objekttyp; }
			set { base.SetProperty(ref _Objekttyp, value); }
		} 

		private int _PushId;
        public int PushId
        {
			get { return _PushId; }
			set { base.SetProperty(ref _PushId, value); }
		}

        public bool HasFontAwesomeIcon
        {
            get { return !String.IsNullOrEmpty(_FontChar); }
        }

        /// <summary>
        /// Neither load method in this class sets CountForSlider, so it stays null, and
        /// CountForSliderVisible stays false, unless some other code assigns it.
        /// </summary>
        private string _CountForSlider;
		public string CountForSlider
        {
			get { return _CountForSlider; }
			set { base.SetProperty(ref _CountForSlider, value); }
		}
		/// <summary>
		/// IsNullOrEmpty is used here, so a string of spaces still counts as visible.
		/// </summary>
		public bool CountForSliderVisible => !String.IsNullOrEmpty(CountForSlider);

        /// <summary>
        /// Gives only the date part of SendeDatum in local time, with a two-digit day and month and
        /// a four-digit year. A SendeDatum left at its default of MinValue yields null, which makes
        /// SubTitleArchivVisible false.
        /// </summary>
        public string SubTitleArchiv
        {
			get{
                if ( SendeDatum != DateTime.MinValue && SendeDatum != DateTime.MaxValue )
                    return SendeDatum.ToLocalTime().ToString("dd.MM.yyyy");

				return null;
			}
		}
		public bool SubTitleArchivVisible => !String.IsNullOrEmpty(SubTitleArchiv);

        /// <summary>
        /// Same guard as SubTitleArchiv, but gives a 24-hour time as HH:mm. There is no separate
        /// visibility flag; callers can use SubTitleArchivVisible, because both depend on the same
        /// condition.
        /// </summary>
        public string SubTitleTimeArchiv
        {
			get{
                if ( SendeDatum != DateTime.MinValue && SendeDatum != DateTime.MaxValue )
                    return SendeDatum.ToLocalTime().ToString("HH:mm");

				return null;
			}
		}
		
		/// <summary>
		/// Comparing with true makes this the plain negation of Gelesen.
		/// </summary>
		public bool UnGelesen => _Gelesen != true;

        #endregion new InApp-Mailbox Stuff

        protected override string getTitle() => Bezeichnung;

		/// <summary>
		/// ToLocalTime treats a DateTime of Unspecified kind as UTC, so such a value moves by the
		/// device offset. MMMM gives the full month name in the current culture.
		/// </summary>
		protected override string getSubTitle()
        {
            if (Datum != DateTime.MinValue && Datum != DateTime.MaxValue)
			    return Datum.ToLocalTime().ToString("dd.MMMM yyyy");

            return null;
        }

		protected override string getImage() => Foto;

		public override string getObjektlinkUrl() => buildObjektlinkUrl(ObjektLink, Objekttyp);

		protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
		{
			if(source is jsonNotificationListItem)
			{
				jsonNotificationListItem jsonListItem = source as jsonNotificationListItem;

                Guid msgUuid;
                // MsgId changes only when msgid parses as a Guid. On a parse failure it keeps its
                // earlier value, which is Guid.Empty on a new item.
                if (Guid.TryParse(jsonListItem.msgid, out msgUuid))
                {
                    MsgId = msgUuid;
                }
				HeaderInfo = jsonListItem.headerinfo;
				Bezeichnung = jsonListItem.bez;
				Text = jsonListItem.text;
				Datum = jsonListItem.datum;
				Funktiontypid = jsonListItem.funktiontypid;
				KachelFunktion = jsonListItem.getFunktion;

                Guid gKachel;
                // Same rule as MsgId: a kachelgid that does not parse leaves Kachelgid unchanged.
                if (Guid.TryParse(jsonListItem.kachelgid, out gKachel))
                {
                    Kachelgid = gKachel;
                }

				TypoOnr = jsonListItem.typoonr;
				Header = jsonListItem.header;
				Foto = jsonListItem.foto;
				ExternalLink = jsonListItem.externallink;
				// The conditional operator binds more loosely than ||, so this reads (onrAsInt is
				// MinValue or onrGnrAsInt is MinValue) ? false : true. If either one is
				// int.MinValue, the item is hidden.
				IsVisible = jsonListItem.onrAsInt == int.MinValue
					|| jsonListItem.onrGnrAsInt == int.MinValue ? false : true;
				ShowInSlider = jsonListItem.showinslider;

				Gelesen = jsonListItem.gelesen;
				SendeDatum = jsonListItem.sendedatum;
				ObjektLink = jsonListItem.objektlink;
				Objekttyp = jsonListItem.objekttyp;
				PushId = jsonListItem.pushid;

				
				return true;
			}

			return false;
		}

		/// <summary>
		/// Only fills identity, icon, function and colour fields from the menu item, and forces
		/// IsVisible, IsMenuItem and ShowInSlider to true. Text, Datum and the mailbox fields are
		/// not touched, so on a new item getSubTitle returns null and DatumVisible is false. It
		/// returns false and changes nothing for any other source type.
		/// </summary>
		public bool loadMenuItem(itemBase source)
		{
			if(source is newMenuItem)
			{
				newMenuItem menuItem = source as newMenuItem;

				DataRecordId = menuItem.DataRecordId;
				FontChar = menuItem.FontChar;
				// onr is set to the fixed string "-1" instead of being copied from the menu item.
				onr = "-1";
				Gnr = menuItem.Gnr;
				Kachelgid = menuItem.KachelGid;
				KachelFunktion = menuItem.KachelFunktion;
                Bezeichnung = menuItem.Title;
                IsVisible = true;
				IsMenuItem = true;
				// The colour values of the menu item are converted through its own getColor before
				// they are stored as Color.
				BackgroundColor = menuItem.getColor(menuItem.BackgroundColor);
				BorderColor = menuItem.getColor(menuItem.BorderColor);
				ShowInSlider = true;

				return true;
			}

			return false;
		}

	}
}
