/*
 * Keeps a reduced configuration record as a SQLite-mapped itemBase, with ten stored properties set
 * through SetProperty. They cover title, start image, colours, date, counts and a '#'-joined photo
 * string. loadJsonData fills only HeaderTitle, and only from a jsonGmdKonfig.GemCard source;
 * everything else keeps its default unless assigned elsewhere. StartseitenBilderList and
 * GetBackgroundColor derive values from the stored strings and are excluded from the table.
 */
using zentero.data.json;
using SQLite;
using System;
using System.Collections.Generic;

namespace zentero.data.sql
{
    public class gemeindeKonfigGemCard : itemBase
    {
        private string _HeaderTitle;
        private string _StartImage;
        private string _BackgroundColor1;
        private string _MenuTextColor;
        private DateTime _LastModifyDate;
        private int _NrOfHighlightEntries;
        private int _StartseitenInterval;
        private string _StartseitenBilder;
        private string _LightTextColor;
        private string _DarkTextColor;

        /// <summary>
        /// [MaxLength] tells sqlite-net the declared column length; loadJsonData stores headertitle
        /// without shortening it.
        /// </summary>
        [MaxLength(56)]
        public string HeaderTitle
        {
            get { return _HeaderTitle; }
            set { SetProperty(ref _HeaderTitle, value); }
        }
        [MaxLength(1024)]
        public string StartImage
        {
            get { return _StartImage; }
            set { SetProperty(ref _StartImage, value); }
        }
        public string BackgroundColor
        {
            get { return _BackgroundColor1; }
            set { SetProperty(ref _BackgroundColor1, value); }
        }
        public string MenuTextColor
        {
            get { return _MenuTextColor; }
            set { SetProperty(ref _MenuTextColor, value); }
        }

        public DateTime LastModifyDate
        {
            get { return _LastModifyDate; }
            set { SetProperty(ref _LastModifyDate, value); }
        }

        public int NrOfHighlightEntries
        {
            get { return _NrOfHighlightEntries; }
            set { SetProperty(ref _NrOfHighlightEntries, value); }
        }
        public int StartseitenInterval
        {
            get { return _StartseitenInterval; }
            set { SetProperty(ref _StartseitenInterval, value); }
        }
        /// <summary>
        /// Photo names joined by '#'. Nothing in this class writes it apart from the setter.
        /// </summary>
        public string StartseitenBilder
        {
            get { return _StartseitenBilder; }
            set { SetProperty(ref _StartseitenBilder, value); }
        }
        public string LightTextColor
        {
            get { return _LightTextColor; }
            set { SetProperty(ref _LightTextColor, value); }
        }
        public string DarkTextColor
        {
            get { return _DarkTextColor; }
            set { SetProperty(ref _DarkTextColor, value); }
        }
        /// <summary>
        /// The list is built once on the first read and then reused, so changes to
        /// StartseitenBilder afterwards do not show up in it.
        /// </summary>
        private List<fotoinfoItem> _StartseitenBilderList;
        [Ignore]
        public List<fotoinfoItem> StartseitenBilderList
        {
            get
            {
                // Splits on '#' into one fotoinfoItem per piece, so a.jpg#b.jpg yields two items;
                // null or empty yields an empty list instead of null.
                if (_StartseitenBilderList == null)
                {
                    if (StartseitenBilder != null && !string.IsNullOrEmpty(StartseitenBilder))
                    {
                        _StartseitenBilderList = new List<fotoinfoItem>();
                        foreach (string f in StartseitenBilder.Split('#'))
                        {
                            _StartseitenBilderList.Add(new fotoinfoItem() { foto = f });
                        }
                    }
                    else
                        _StartseitenBilderList = new List<fotoinfoItem>();
                }

                return _StartseitenBilderList;
            }
        }
        /// <summary>
        /// Supplies HeaderTitle to itemBase as the title; subtitle and image are always null.
        /// </summary>
        protected override string getTitle()
        {
            return HeaderTitle;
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
        /// Any Transparent result from getColor is turned into Gray.
        /// </summary>
        [Ignore]
        public Xamarin.Forms.Color GetBackgroundColor
        {
            get { Xamarin.Forms.Color c = getColor(BackgroundColor); if (c == Xamarin.Forms.Color.Transparent) { return Xamarin.Forms.Color.Gray; } return c; }
        }
        /// <summary>
        /// For a jsonGmdKonfig.GemCard source, copies headertitle and returns true; other sources
        /// return false and leave the record as it was.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonGmdKonfig.GemCard)
            {
                jsonGmdKonfig.GemCard jk = source as jsonGmdKonfig.GemCard;
                HeaderTitle = jk.headertitle;
                return true;
            }
            return false;
        }
    }

}
