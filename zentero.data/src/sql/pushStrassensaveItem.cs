/*
 * Three record types. pushStrassen gathers lists of pushStrassenItem and pushInteressenItem from
 * one jsonPushStrassen, pushInteressenItem maps one jsonInteressenItem, and pushStrassenSaveItem
 * holds plain strings. pushStrassen.loadJsonData creates both child lists anew on every load and
 * loads each child through its own loadFromJson with this object's Gnr and jsonIsList false.
 * pushStrassenSaveItem's loadJsonData returns false for every input, so its values come only from
 * direct assignment. None of the three returns an image or subtitle, and only pushInteressenItem
 * has a title.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class pushStrassen : itemBase
    {
        //-------------------------------------------------------------------------
        private List<pushStrassenItem> _strassen;
        public List<pushStrassenItem> Strassen { get { return this._strassen; } set { SetProperty(ref _strassen, value); } }
        //-------------------------------------------------------------------------
        private List<pushInteressenItem> _interessen;
        public List<pushInteressenItem> Interessen { get { return this._interessen; } set { SetProperty(ref _interessen, value); } }
        //-------------------------------------------------------------------------
        private DateTime _lastModified;
        /// <summary>
        /// DateTime.MinValue until loadJsonData copies lastModifyDate.
        /// </summary>
        public DateTime LastModified { get { return this._lastModified; } set { SetProperty(ref _lastModified, value); } }
        //-------------------------------------------------------------------------

        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return null;
        }

        /// <summary>
        /// Returns false with nothing changed for any other source type.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source)
        {
            if (source is zentero.data.json.jsonPushStrassen)
            {
                zentero.data.json.jsonPushStrassen item = source as zentero.data.json.jsonPushStrassen;
                onr = item.onr;
                LastModified = item.lastModifyDate;
                // A new list replaces the old one on each load, so earlier children are dropped,
                // not merged.
                Strassen = new List<pushStrassenItem>();
                pushStrassenItem ps;
                // If strassen is null, this foreach throws after Strassen has already been
                // replaced by an empty list; a null interessen throws after Strassen is filled and
                // Interessen emptied.
                foreach (zentero.data.json.jsonMuellkalenderStrassen js in item.strassen)
                {
                    ps = new pushStrassenItem();
                    // Each street is loaded with jsonIsList false whatever the caller passed, and
                    // through the two-argument path, which does not force its Hnrs.
                    ps.loadFromJson(this.Gnr, false, js);
                    Strassen.Add(ps);
                }
                Interessen = new List<pushInteressenItem>();
                pushInteressenItem pi;
                foreach (zentero.data.json.jsonInteressenItem ji in item.interessen)
                {
                    pi = new pushInteressenItem();
                    pi.loadFromJson(this.Gnr, false, ji);
                    Interessen.Add(pi);
                }
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------------
    }

    public class pushInteressenItem : itemBase
    {
        //-------------------------------------------------------------------------
        private string _Bezeichnung;
        public string Bezeichnung { get { return this._Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        //-------------------------------------------------------------------------
        private bool _IsStandard;
        public bool IsStandard { get { return this._IsStandard; } set { SetProperty(ref _IsStandard, value); } }
        //-------------------------------------------------------------------------
        private bool _inUse;
        /// <summary>
        /// Starts false and is not touched by loadJsonData, so it only reflects what callers
        /// assign.
        /// </summary>
        public bool inUse { get { return _inUse; } set { SetProperty(ref _inUse, value); } }
        //-------------------------------------------------------------------------
        private string _GSBezeichnung;
        public string GSBezeichnung { get { return this._GSBezeichnung; } set { SetProperty(ref _GSBezeichnung, value); } }
        //-------------------------------------------------------------------------
        private int _GsOnr;
        /// <summary>
        /// GsOnr and GSBezeichnung are copied from gsonr and gsbez alongside the item's own onr and
        /// bez.
        /// </summary>
        public int GsOnr { get { return this._GsOnr; } set { SetProperty(ref _GsOnr, value); } }
        //-------------------------------------------------------------------------
        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return this.Bezeichnung;
        }

        protected override bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source)
        {
            if (source is zentero.data.json.jsonInteressenItem)
            {
                zentero.data.json.jsonInteressenItem item = source as zentero.data.json.jsonInteressenItem;
                Bezeichnung = item.bez;
                onr = item.onr;
                IsStandard = item.isStandard;
                GSBezeichnung = item.gsbez;
                GsOnr = item.gsonr;
                return true;
            }
            return false;
        }

    }

    public class pushStrassenSaveItem : itemBase
    {
        //-------------------------------------------------------------------------
        private string _StrBezeichnung;
        public string StrBezeichnung { get { return _StrBezeichnung; } set { SetProperty(ref _StrBezeichnung, value); } }
        //-------------------------------------------------------------------------
        private string _HnrBezeichnung;
        public string HnrBezeichnung { get { return _HnrBezeichnung; } set { SetProperty(ref _HnrBezeichnung, value); } }
        //-------------------------------------------------------------------------
        private string _HnrOnr;
        /// <summary>
        /// Kept as a string; nothing in these types converts it or checks it against a
        /// pushStrassenHnr.
        /// </summary>
        public string HnrOnr { get { return _HnrOnr; } set { SetProperty(ref _HnrOnr, value); } }
        //-------------------------------------------------------------------------

        protected override string getImage()
        {
            return null;
        }

        protected override string getSubTitle()
        {
            return null;
        }

        protected override string getTitle()
        {
            return null;
        }

        protected override bool loadJsonData(bool jsonIsList, zentero.data.json.jsonDataItem source)
        {
            return false;
        }
    }
}
