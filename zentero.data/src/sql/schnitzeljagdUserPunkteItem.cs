/*
 * Holds one stored progress row for one point of a route. It records the point's value, the points
 * the user has earned, its position and distances, its place in the route order, its quiz state,
 * and the nickname and e-mail it was created for. It is never filled from JSON, since loadJsonData
 * always returns false, and its title, subtitle and image are always null. Rows are created and
 * updated by schnitzeljagdItem.loadJsonData through SqlDatabase.
 */
using zentero.data.json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace zentero.data.sql
{
    /// <summary>
    /// All properties read their private field and store through itemBase.SetProperty.
    /// </summary>
    public class schnitzeljagdUserPunkteItem : itemBase
    {
        #region variables
        private int _punkte;
        /// <summary>
        /// Starts at 0 on new rows; schnitzeljagdItem.loadJsonData raises a non-zero value to match
        /// punkte when the point's value changes.
        /// </summary>
        private int _userpunkte;
        private int _poiOnr;
        private double _Latitude;
        private double _Longitude;
        private int _sicherheitsstufe;
        private int _maxDistance;
        private bool _sent;
        /// <summary>
        /// Set false for every row of a route before a reload, then true again for each point still
        /// present in the JSON.
        /// </summary>
        private bool _aktiv;
        private string _instanceId;
        private int _beaconDistance;
        /// <summary>
        /// 1-based position written on each load; on the next load, the first row in this order
        /// whose point is still present decides the start point.
        /// </summary>
        private int _reihung;
        private bool _isQuiz;
        /// <summary>
        /// Written only when isQuiz is true.
        /// </summary>
        private int _quizOnr;
        private bool _quizSolved;
        private string _nickname;
        private string _email;
        #endregion

        #region propeties
        public int punkte
        {
            get => _punkte;
            set => SetProperty(ref _punkte, value);
        }
        public int userpunkte
        {
            get => _userpunkte;
            set => SetProperty(ref _userpunkte, value);
        }
        public int poiOnr
        {
            get => _poiOnr;
            set => SetProperty(ref _poiOnr, value);
        }
        public double Latitude
        {
            get => _Latitude;
            set => SetProperty(ref _Latitude, value);
        }
        public double Longitude
        {
            get => _Longitude;
            set => SetProperty(ref _Longitude, value);
        }
        public int sicherheitsstufe
        {
            get => _sicherheitsstufe;
            set => SetProperty(ref _sicherheitsstufe, value);
        }
        public int maxDistance
        {
            get => _maxDistance;
            set => SetProperty(ref _maxDistance, value);
        }
        public bool sent
        {
            get => _sent;
            set => SetProperty(ref _sent, value);
        }
        public bool aktiv
        {
            get => _aktiv;
            set => SetProperty(ref _aktiv, value);
        }
        public string instanceId
        {
            get => _instanceId;
            set => SetProperty(ref _instanceId, value);
        }
        public int beaconDistance
        {
            get => _beaconDistance;
            set => SetProperty(ref _beaconDistance, value);
        }
        public int reihung
        {
            get => _reihung;
            set => SetProperty(ref _reihung, value);
        }
        public bool isQuiz
        {
            get => _isQuiz;
            set => SetProperty(ref _isQuiz, value);
        }
        public int quizOnr
        {
            get => _quizOnr;
            set => SetProperty(ref _quizOnr, value);
        }
        public bool quizSolved
        {
            get => _quizSolved;
            set => SetProperty(ref _quizSolved, value);
        }
        public string nickname
        {
            get => _nickname;
            set => SetProperty(ref _nickname, value);
        }
        public string email
        {
            get => _email;
            set => SetProperty(ref _email, value);
        }
        #endregion

        #region override abstract members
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
        /// Always false, so this row type is never loaded from a JSON item.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            return false;
        }
        #endregion
    }
}
