/*
 * Holds one rating: the target object number, an integer score, its date, text, device id, two
 * lock flags, and an answer with its author. loadJsonData copies all nine values from a
 * jsonRating. Title, subtitle and image are all null, and routeItem and routesListListItem average
 * the rating values of their lists.
 */
using zentero.data.json;
using System;

namespace zentero.data.sql
{
    public class ratingItem : itemBase
    {
        private int _objOnr;

        public int objOnr
        {
            get { return _objOnr; }
            set { SetProperty(ref _objOnr, value); }
        }

        /// <summary>
        /// Integer score; the route classes sum these as int before dividing.
        /// </summary>
        private int _rating;

        public int rating
        {
            get { return _rating; }
            set { SetProperty(ref _rating, value); }
        }

        private DateTime _datum;

        public DateTime datum
        {
            get { return _datum; }
            set { SetProperty(ref _datum, value); }
        }

        private string _ratingText;

        public string ratingText
        {
            get { return _ratingText; }
            set { SetProperty(ref _ratingText, value); }
        }

        private string _deviceId;

        public string deviceId
        {
            get { return _deviceId; }
            set { SetProperty(ref _deviceId, value); }
        }

        /// <summary>
        /// Computed on every read from datum with DateTime.ToLocalTime: a value of kind Local comes
        /// back unchanged, while Utc and Unspecified values are both treated as UTC and shifted by
        /// the device's offset.
        /// </summary>
        public DateTime localDate
        {
            get
            {
                return this.datum.ToLocalTime();
            }
        }

        private bool _gesperrt;

        public bool gesperrt
        {
            get { return _gesperrt; }
            set { SetProperty(ref _gesperrt, value); }
        }

        private bool _locked;

        public bool locked
        {
            get { return _locked; }
            set { SetProperty(ref _locked, value); }
        }

        private string _answerText;

        public string answerText
        {
            get { return _answerText; }
            set { SetProperty(ref _answerText, value); }
        }

        private string _answerUser;

        public string answerUser
        {
            get { return _answerUser; }
            set { SetProperty(ref _answerUser, value); }
        }



        protected override string getTitle()
        {
            return null;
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
        /// Fills the properties one by one through their setters; a source of any other type
        /// returns false and leaves everything as it was.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (source is jsonRating)
            {
                var jrl = source as jsonRating;

                this.objOnr = jrl.objOnr;
                this.rating = jrl.rating;
                this.datum = jrl.datum;
                this.ratingText = jrl.ratingText;
                this.deviceId = jrl.deviceId;
                this.gesperrt = jrl.gesperrt;
                this.locked = jrl.locked;
                this.answerText = jrl.answerText;
                this.answerUser = jrl.answerUser;

                return true;
            }

            return false;
        }


    }
}
