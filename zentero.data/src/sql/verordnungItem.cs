/*
 * Holds one verordnungItem with text, a date text, a photo, an attached file's name, label, size
 * and extension, and an optional list of typoItem children. loadJsonData copies the fields from a
 * jsonVerordnungListItem. It then builds each child through that child's loadFromJson, passing
 * this item's Gnr and the same jsonIsList flag. The overrides give bez as title, datum as subtitle
 * and foto as image.
 */
using System;
using System.Collections.Generic;

using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class verordnungItem : itemBase
    {

        public verordnungItem()
        {
        }

        private String _bez;
        public String bez
        {
            get { return _bez; }
            set { SetProperty(ref _bez, value); }
        }

        private String _text;
        public String text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        private String _datum;
        public String datum
        {
            get { return _datum; }
            set { SetProperty(ref _datum, value); }
        }

        private String _foto;
        public String foto
        {
            get { return _foto; }
            set { SetProperty(ref _foto, value); }
        }

        private String _datei;
        public String datei
        {
            get { return _datei; }
            set { SetProperty(ref _datei, value); }
        }

        private String _dateibez;
        public String dateibez
        {
            get { return _dateibez; }
            set { SetProperty(ref _dateibez, value); }
        }

        private String _dateisize;
        public String dateisize
        {
            get { return _dateisize; }
            set { SetProperty(ref _dateisize, value); }
        }

        private String _dateiExtension;
        public String dateiExtension
        {
            get { return _dateiExtension; }
            set { SetProperty(ref _dateiExtension, value); }
        }

        /// <summary>
        /// The setter skips SetProperty. The list is null when the JSON list is missing or empty,
        /// never an empty list.
        /// </summary>
        private List<typoItem> _Typolist;
        public List<typoItem> Typolist
        {
            get { return _Typolist; }
            set { _Typolist = value; }
        }

        /// <summary>
        /// Title, subtitle and image map straight to bez, datum and foto, so the subtitle is the
        /// raw date text and not a formatted date.
        /// </summary>
        protected override String getTitle()
        {
            return bez;
        }
        protected override String getSubTitle()
        {
            return datum;
        }
        protected override String getImage()
        {
            return foto;
        }

        /// <summary>
        /// Returns false and changes nothing unless source is a jsonVerordnungListItem.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonVerordnungListItem)
            {
                jsonVerordnungListItem jsonItem = source as jsonVerordnungListItem;
                bez = jsonItem.bez;
                // text is copied for list and detail loads alike.
                text = jsonItem.text;
                datum = jsonItem.datum;
                datei = jsonItem.datei;
                dateibez = jsonItem.dateibez;
                dateisize = jsonItem.dateisize;
                dateiExtension = jsonItem.dateiextension;

                // Reset before rebuilding so that a reload without children does not keep the
                // previous ones.
                Typolist = null;
                if (jsonItem.typolist != null && jsonItem.typolist.Count > 0)
                {
                    Typolist = new List<typoItem>();
                    foreach (jsonTypoListItem aTypo in jsonItem.typolist)
                    {
                        typoItem aItem = new typoItem();

                        // The child receives this item's Gnr and the caller's jsonIsList flag.
                        aItem.loadFromJson(Gnr, jsonIsList, aTypo);
                        
                        Typolist.Add(aItem);
                    }
                }


                // foto is set from the source whichever value jsonIsList has.
                if (jsonIsList)
                {
                    foto = jsonItem.foto;
                }
                else
                {
                    foto = jsonItem.foto;
                }
                

                return true;
            }
            return false;
        }

    }
}
