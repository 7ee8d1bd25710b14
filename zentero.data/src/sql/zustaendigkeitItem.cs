/*
 * Builds an itemBase entry from a jsonZustaendigkeitListItem together with personItem,
 * foerderungItem, zustaendigkeitObjectItem and formularItem children. loadJsonData first copies
 * the scalar members, then rebuilds each of the four child lists. For each source entry it creates
 * a new child and loads it through loadFromJson with the parent source's onrGnrAsInt. The
 * ObjektLink and ObjektTyp copied here feed getObjektlinkUrl through the inherited
 * buildObjektlinkUrl.
 */
using zentero.data.json;
using SQLite;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class zustaendigkeitItem : itemBase
    {
        #region property
        private string _Bezeichnung;
        public string Bezeichnung
        {
            get { return _Bezeichnung; }
            set { SetProperty<string>(ref _Bezeichnung, value); }
        }
        private string _Onr;
        public string Onr
        {
            get { return _Onr; }
            set { SetProperty<string>(ref _Onr, value); }
        }
        /// <summary>
        /// TypId is a string in this class, whereas zustaendigkeitObjectItem keeps its TypId as an
        /// int.
        /// </summary>
        private string _TypId;
        public string TypId
        {
            get { return _TypId; }
            set { SetProperty<string>(ref _TypId, value); }
        }
        private int _ObjektLink;
        public int ObjektLink
        {
            get { return _ObjektLink; }
            set { SetProperty<int>(ref _ObjektLink, value); }
        }
        private string _ObjektTyp;
        public string ObjektTyp
        {
            get { return _ObjektTyp; }
            set { SetProperty<string>(ref _ObjektTyp, value); }
        }
        private string _Datei;
        public string Datei
        {
            get { return _Datei; }
            set { SetProperty<string>(ref _Datei, value); }
        }
        private string _DateiBez;
        public string DateiBez
        {
            get { return _DateiBez; }
            set { SetProperty<string>(ref _DateiBez, value); }
        }
        private string _DateiSize;
        public string DateiSize
        {
            get { return _DateiSize; }
            set { SetProperty<string>(ref _DateiSize, value); }
        }
        private string _DateiExtension;
        public string DateiExtension
        {
            get { return _DateiExtension; }
            set { SetProperty<string>(ref _DateiExtension, value); }
        }

        private string _Text;
        public string Text
        {
            get { return _Text; }
            set { SetProperty<string>(ref _Text, value); }
        }

        /// <summary>
        /// Each of the four child lists is null, not empty, when the source had no entries for it,
        /// so callers must check for null before iterating. A grouped list can only end up empty
        /// when every source group lacked its inner list.
        /// </summary>
        private List<personItem> _Personen;
        public List<personItem> Personen
        {
            get { return _Personen; }
            set { SetProperty<List<personItem>>(ref _Personen, value); }
        }


        private List<foerderungItem> _Foerderungen;
        public List<foerderungItem> Foerderungen
        {
            get { return _Foerderungen; }
            set { SetProperty<List<foerderungItem>>(ref _Foerderungen, value); }
        }

        private List<zustaendigkeitObjectItem> _objects;
        public List<zustaendigkeitObjectItem> Objekts
        {
            get { return _objects; }
            set { SetProperty<List<zustaendigkeitObjectItem>>(ref _objects, value); }
        }


        private List<formularItem> _formulare;
        public List<formularItem> Formulare
        {
            get { return _formulare; }
            set { SetProperty<List<formularItem>>(ref _formulare, value); }
        }
        #endregion
        #region base member
        protected override string getTitle()
        {
            return this.Bezeichnung;
        }
        protected override string getSubTitle()
        {
            return null;
        }
        protected override string getImage()
        {
            return null;
        }
        /// <summary>
        /// This override is public, unlike the others, and combines ObjektLink and ObjektTyp
        /// through the inherited buildObjektlinkUrl.
        /// </summary>
        public override string getObjektlinkUrl()
        {
            return buildObjektlinkUrl(ObjektLink, ObjektTyp);
        }
        /// <summary>
        /// A source of another type returns false and leaves every property, including the child
        /// lists, as it was.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonZustaendigkeitListItem)
            {
                jsonZustaendigkeitListItem srcData = (source as jsonZustaendigkeitListItem);
                this.Bezeichnung = srcData.bez;
                this.Onr = srcData.onr;
                this.TypId = srcData.typid;
                this.ObjektLink = srcData.objektlink;
                this.ObjektTyp = srcData.objekttyp;
                this.Text = srcData.text;
                this.Datei = srcData.datei;
                this.DateiBez = srcData.dateibez;
                this.DateiSize = srcData.dateisize;
                this.DateiExtension = srcData.dateiextension;
                // Each child list is reset to null before it is rebuilt. A reload therefore never
                // keeps children from an earlier load, and a null or empty source list leaves the
                // child list null.
                this.Personen = null;
                // Persons arrive in groups, each entry of personen holding its own person list,
                // and all of them are flattened into one list in source order. With two groups of
                // 2 and 3 persons, Personen ends up with 5 items.
                if (srcData.personen != null && srcData.personen.Count > 0)
                {
                    this.Personen = new List<personItem>();
                    foreach (var f in srcData.personen)
                    {
                        // A group whose person list is null is skipped. If every group is like
                        // that, Personen stays an empty list rather than null.
                        if (f.person == null) continue;
                        foreach (var i in f.person)
                        {
                            personItem item = new personItem();
                            // The child gets the parent's onrGnrAsInt rather than a number of its
                            // own. Its second argument is always true, however this item itself
                            // was loaded.
                            item.loadFromJson(source.onrGnrAsInt, true, i);
                            this.Personen.Add(item);
                        }
                    }
                }
                this.Foerderungen = null;
                if (srcData.foerderungen != null && srcData.foerderungen.Count > 0)
                {
                    this.Foerderungen = new List<foerderungItem>();
                    // This uses the same flattening as for persons: each group's foerderung
                    // entries are appended in order, and groups with a null inner list are
                    // skipped.
                    foreach (var f in srcData.foerderungen)
                    {
                        if (f.foerderung != null)
                        {
                            foreach (var i in f.foerderung)
                            {
                                foerderungItem item = new foerderungItem();
                                item.loadFromJson(source.onrGnrAsInt, true, i);
                                this.Foerderungen.Add(item);
                            }
                        }
                    }
                }
                this.Objekts = null;
                if (srcData.objekts != null && srcData.objekts.Count > 0)
                {
                    this.Objekts = new List<zustaendigkeitObjectItem>();
                    // Objects are flattened the same way, from each group's objekt list.
                    foreach (var f in srcData.objekts)
                    {
                        if (f.objekt != null)
                        {
                            foreach (var i in f.objekt)
                            {
                                zustaendigkeitObjectItem item = new zustaendigkeitObjectItem();
                                item.loadFromJson(source.onrGnrAsInt, true, i);
                                this.Objekts.Add(item);
                            }
                        }
                    }
                }
                this.Formulare = null;
                if (srcData.formulare != null && srcData.formulare.Count > 0)
                {
                    this.Formulare = new List<formularItem>();
                    // Forms are not grouped, so each entry of formulare becomes exactly one
                    // formularItem.
                    foreach (var i in srcData.formulare)
                    {
                        formularItem item = new formularItem();
                        item.loadFromJson(source.onrGnrAsInt, true, i);
                        this.Formulare.Add(item);
                    }
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
