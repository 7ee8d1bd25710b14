/*
 * Represents one classified ad as bindable properties, filled from a jsonInseratListItem when
 * itemBase.loadFromJson calls loadJsonData. Besides copying the plain fields, it turns the
 * source's typoonrlist into a fresh list of typoItem children. Each child is loaded through the
 * same loadFromJson entry point with this item's Gnr. The title, subtitle and image hooks give
 * itemBase's display properties the name, the formatted date and the photo URL.
 */
using zentero.data.json;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class inseratItem : itemBase
    {

        private string _Bezeichnung = default(string);
        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        private string _Foto = default(string);
        public string Foto { get { return _Foto; } set { SetProperty(ref _Foto, value); } }
        private DateTime _Datum = default(DateTime);
        public DateTime Datum { get { return _Datum; } set { SetProperty(ref _Datum, value); } }
        private string _Datei = default(string);
        public string Datei { get { return _Datei; } set { SetProperty(ref _Datei, value); } }
        private string _DateiSize = default(string);
        public string DateiSize { get { return _DateiSize; } set { SetProperty(ref _DateiSize, value); } }
        private string _DateiBez = default(string);
        public string DateiBez { get { return _DateiBez; } set { SetProperty(ref _DateiBez, value); } }
        private string _DateiExtension = default(string);
        public string DateiExtension { get { return _DateiExtension; } set { SetProperty(ref _DateiExtension, value); } }
        private string _Text = default(string);
        public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
        private string _Kontakt = default(string);
        public string Kontakt { get { return _Kontakt; } set { SetProperty(ref _Kontakt, value); } }
        private string _Link = default(string);
        public string Link { get { return _Link; } set { SetProperty(ref _Link, value); } }
        private string _LinkBez = default(string);
        public string LinkBez { get { return _LinkBez; } set { SetProperty(ref _LinkBez, value); } }
        private int _RubrikTypId = default(int);
        public int RubrikTypId { get { return _RubrikTypId; } set { SetProperty(ref _RubrikTypId, value); } }
        private string _RubrikTypBez = default(string);
        public string RubrikTypBez { get { return _RubrikTypBez; } set { SetProperty(ref _RubrikTypBez, value); } }
        private int _InseratTypId = default(int);
        public int InseratTypId { get { return _InseratTypId; } set { SetProperty(ref _InseratTypId, value); } }
        private string _InseratTypBez = default(string);
        public string InseratTypBez { get { return _InseratTypBez; } set { SetProperty(ref _InseratTypBez, value); } }
        private string _Email = default(string);
        public string Email { get { return _Email; } set { SetProperty(ref _Email, value); } }

        /// <summary>
        /// Uses a plain setter instead of SetProperty, so replacing the list raises no property
        /// change notification, and adding entries to a List does not raise one either.
        /// </summary>
        private List<typoItem> _TypoOnrList = default(List<typoItem>);
        public List<typoItem> TypoOnrList { get { return _TypoOnrList; } set { _TypoOnrList = value; } }
        protected override string getTitle()
        {
            return this.Bezeichnung;
        }

        /// <summary>
        /// Returns a date only when Datum is neither the default MinValue nor MaxValue. Otherwise
        /// it returns null, which makes SubTitleVisible false. ToLocalTime treats a value of
        /// unspecified kind as UTC.
        /// </summary>
        protected override string getSubTitle()
        {
            if (this.Datum != DateTime.MinValue && this.Datum != DateTime.MaxValue)
            {
                return this.Datum.ToLocalTime().ToString("dd.MM.yyyy");
            }
            return null;
        }

        protected override string getImage()
        {
            return this.Foto;
        }

        /// <summary>
        /// Copies the fields only for a jsonInseratListItem and returns false for any other source,
        /// leaving the item unchanged. The base loadFromJson assigns Gnr before calling this, so
        /// this.Gnr already holds the new value when it is handed to the children.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonInseratListItem)
            {
                var _source = (source as jsonInseratListItem);
                this.Bezeichnung = _source.bez;
                this.Foto = _source.foto;
                this.Datum = _source.datum;
                this.Datei = _source.datei;
                this.DateiSize = _source.dateisize;
                this.DateiBez = _source.dateibez;
                this.DateiExtension = _source.dateiextension;
                this.Text = _source.text;
                this.Kontakt = _source.kontakt;
                this.Link = _source.link;
                this.LinkBez = _source.linkbez;
                this.RubrikTypId = _source.rubriktypid;
                this.RubrikTypBez = _source.rubriktypbez;
                this.InseratTypId = _source.inserattypid;
                this.InseratTypBez = _source.inserattypbez;
                this.Email = _source.email;
                this.TypoOnrList = null;
                // The child list is rebuilt on every load, so no children from an earlier load
                // remain. A null or empty typoonrlist leaves an empty list, not null.
                this.TypoOnrList = new List<typoItem>();
                if (_source.typoonrlist != null)
                {
                    if ((_source.typoonrlist).Count > 0)
                    {
                        foreach (var t in _source.typoonrlist)
                        {
                            typoItem ti = new typoItem();
                            // Each child gets this item's Gnr and the same jsonIsList flag. The
                            // bool that loadFromJson returns is ignored, so a child whose
                            // loadJsonData rejects its source is still added, with only its Gnr,
                            // onr and onrgnr set.
                            ti.loadFromJson(this.Gnr, jsonIsList, t);
                            
                            this.TypoOnrList.Add(ti);                            
                        }

                    }
                }

                if (jsonIsList)
                {
                    this.Foto = _source.foto;
                }
                else
                {
                    this.Foto = _source.foto;
                }
                return true;
            }
            return false;
        }

    }

}
