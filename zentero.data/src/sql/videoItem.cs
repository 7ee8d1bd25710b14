/*
 * Holds one videoItem with a title, text, date text and a video URL, all filled from a
 * jsonVideoItem by loadJsonData. The overrides give bez as title and datum as subtitle, and no
 * image.
 */
using System;

using zentero.data.json;
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class videoItem : itemBase
    {
        public videoItem()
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

        /// <summary>
        /// Stored as delivered, with no check that it is a valid URL.
        /// </summary>
        private String _videourl;
        public String videourl
        {
            get { return _videourl; }
            set { SetProperty(ref _videourl, value); }
        }


        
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
            return null;
        }

        /// <summary>
        /// Returns false and leaves the fields untouched unless source is a jsonVideoItem.
        /// jsonIsList plays no part, so list and detail loads fill the same four fields.
        /// </summary>
        protected override Boolean loadJsonData(Boolean jsonIsList, jsonDataItem source)
        {
            if (source is jsonVideoItem)
            {
                jsonVideoItem jsonItem = source as jsonVideoItem;
                bez = jsonItem.bez;
                text = jsonItem.text;
                datum = jsonItem.datum;
                videourl = jsonItem.videourl;
				               

                return true;
            }
            return false;
        }

    }
}
