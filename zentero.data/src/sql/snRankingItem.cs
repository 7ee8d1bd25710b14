/*
 * Holds one ranking row filled from a json.jsonSnRanking: position, nickname, email, time text and
 * an owner flag. The title is nickname and the subtitle is the time string unchanged; there is no
 * image.
 */
using Newtonsoft.Json;
using SQLite;

namespace zentero.data.sql
{
    public partial class snRankingItem : itemBase
    {
        private int _ranking;
        private string _nickname;
        private string _email;
        private string _time;
        private bool _isOwner;
        private Xamarin.Forms.Color _ownerTextColor;
        /// <summary>
        /// Ranking is an int copied as-is from js.ranking; nothing here enforces order or
        /// uniqueness among rows.
        /// </summary>
        public int Ranking { get { return _ranking; } set { SetProperty(ref _ranking, value); } }
        public string nickname { get { return _nickname; } set { SetProperty(ref _nickname, value); } }
        public string email { get { return _email; } set { SetProperty(ref _email, value); } }
        public string time { get { return _time; } set { SetProperty(ref _time, value); } }
        public bool IsOwner {  get { return _isOwner; } set { SetProperty(ref _isOwner, value); } }

        protected override string getTitle()
        {
            return nickname;
        }
        protected override string getSubTitle()
        {
            return time;
        }
        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// Unlike the other properties, OwnerTextColor does not go through SetProperty, and
        /// loadJsonData never sets it. Its value therefore comes only from direct assignment and is
        /// independent of IsOwner.
        /// </summary>
        public Xamarin.Forms.Color OwnerTextColor { get => _ownerTextColor; set => _ownerTextColor = value; }

        /// <summary>
        /// Copies five members from a json.jsonSnRanking and returns true; any other source,
        /// including null, returns false with nothing changed.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is json.jsonSnRanking)
            {
                json.jsonSnRanking js = source as json.jsonSnRanking;
                this.Ranking = js.ranking;
                this.nickname = js.nickname;
                this.email = js.email;
                this.time = js.time;
                this.IsOwner = js.isowner;
                return true;
            }
            return false;
        }
    }

}
