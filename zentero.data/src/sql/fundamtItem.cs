/*
 * Holds one entry from a jsonFundamtListItem: contact and address fields, a provider logo and a
 * single TypId. The readable type names are not part of that JSON. loadJsonData clears
 * FundamtTyps, and loadTypen must be called afterwards with the surrounding jsonFundamt to look up
 * TypId in its filter list. getSubTitle then joins the names in FundamtTyps, so calling loadTypen
 * before loadJsonData would have its result wiped and leave an empty subtitle.
 */
using zentero.data.json;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace zentero.data.sql
{
    public class fundamtItem : itemBase
    {
        #region Fields
        private string _Bezeichnung;
        private string _Fundbuero;
        private string _Strasse;
        private string _Ort;
        private string _Tel;
        private string _Fax;
        private string _Email;
        private string _Oeffnungszeiten;
        private string _ProviderLogoUrl;
        /// <summary>
        /// Null after loadJsonData until loadTypen fills it; when built by loadTypen it holds at
        /// most one entry.
        /// </summary>
        private List<fundamtFilterItem> _fundamtTyps;
        private List<fundamtUmkreisItem> _fundamtUmkreis;
        private int _TypId;
        private string _Meldungstext;
        #endregion

        #region Properties
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty(ref _Bezeichnung, value); }
        }

        public string Fundbuero
        {
            get { return _Fundbuero; }
            set { SetProperty(ref _Fundbuero, value); }
        }

        public string Strasse
        {
            get { return _Strasse; }
            set { SetProperty(ref _Strasse, value); }
        }

        public string Ort
        {
            get { return _Ort; }
            set { SetProperty(ref _Ort, value); }
        }

        public string Tel
        {
            get { return _Tel; }
            set { SetProperty(ref _Tel, value); }
        }

        public string Fax
        {
            get { return _Fax; }
            set { SetProperty(ref _Fax, value); }
        }

        public string Email
        {
            get { return _Email; }
            set { SetProperty(ref _Email, value); }
        }

        public string Oeffnungszeiten
        {
            get { return _Oeffnungszeiten; }
            set { SetProperty(ref _Oeffnungszeiten, value); }
        }

        public string ProviderLogoUrl
        {
            get { return _ProviderLogoUrl; }
            set { SetProperty(ref _ProviderLogoUrl, value); }
        }
        public List<fundamtFilterItem> FundamtTyps
        {
            get { return _fundamtTyps; }
            set { SetProperty(ref _fundamtTyps, value); }
        }

        public List<fundamtUmkreisItem> FundamtUmkreis
        {
            get { return _fundamtUmkreis; }
            set { SetProperty(ref _fundamtUmkreis, value); }
        }

        public int TypId
        {
            get { return _TypId; }
            set { SetProperty(ref _TypId, value); }
        }
        public string Meldungstext
        {
            get { return _Meldungstext; }
            set { SetProperty(ref _Meldungstext, value); }
        }
        #endregion

        #region Methods
        protected override string getTitle()
        {
            return Bezeichnung;
        }

        protected override string getSubTitle()
        {
            // Joins the type names with ", " between them. A null list counts as empty, so the
            // subtitle is "" rather than null; for example, names A and B give "A, B", and a
            // single name gives just that name.
            StringBuilder sbm = new StringBuilder();
            foreach (fundamtFilterItem item in FundamtTyps ?? Enumerable.Empty<fundamtFilterItem>())
                sbm.AppendFormat("{0}{1}", ((sbm.Length > 0) ? ", " : ""), item.Bezeichnung);
            return sbm.ToString();
        }

        protected override string getImage()
        {
            return null;
        }

        public void loadTypen(jsonFundamt fundamt)
        {
            // int.MinValue counts as no type: the list is left as it was, which after loadJsonData
            // is null.
            if (TypId != int.MinValue)
            {
                FundamtTyps = new List<fundamtFilterItem>();
                // Takes the first filter entry whose typid equals TypId; with no match the new
                // list stays empty, which gives an empty subtitle. fundamt.filter must not be
                // null, or Where throws ArgumentNullException.
                jsonFundamtTyp typ = fundamt.filter.Where(x => x.typid == TypId).FirstOrDefault();
                if (typ != null)
                    FundamtTyps.Add(new fundamtFilterItem()
                    {
                        TypId = typ.typid,
                        Bezeichnung = typ.bez,
                        VorgaengerId = typ.vorgaengertypid
                    });
            }
        }

        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonFundamtListItem)
            {
                jsonFundamtListItem jsonItem = source as jsonFundamtListItem;
                Bezeichnung = jsonItem.bez;
                Fundbuero = jsonItem.fundbuero;
                Strasse = jsonItem.strasse;
                Ort = jsonItem.ort;
                Tel = jsonItem.tel;
                Fax = jsonItem.fax;
                Email = jsonItem.email;
                Oeffnungszeiten = jsonItem.oeffnungszeiten;
                ProviderLogoUrl = jsonItem.providerlogourl;
                TypId = jsonItem.typid;
                // Cleared here so that types from an earlier load are not kept; loadTypen rebuilds
                // the list from TypId.
                FundamtTyps = null;

                return true;
            }
            else
                return false;
        }
        #endregion
    }
}
