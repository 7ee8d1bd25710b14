/*
 * Describes one route category as a data contract: a label, id, color, icon and an int ordering
 * key, plus the routes in that category as a nested list of jsonRoutesListListItem. Every setter
 * goes through the base class's SetProperty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace zentero.data.json
{
    [DataContract]
    public class jsonRoutesKatListItem : jsonDataItem
    {
        [DataMember]
        public string bez
        {
            set { SetProperty<string>(ref _bez, value); }
            get { return _bez; }
        }

        [DataMember]
        public string katid
        {
            set { SetProperty<string>(ref _katid, value); }
            get { return _katid; }
        }

        [DataMember]
        public string color
        {
            set { SetProperty<string>(ref _color, value); }
            get { return _color; }
        }

        [DataMember]
        public string icon
        {
            set { SetProperty<string>(ref _icon, value); }
            get { return _icon; }
        }

        [DataMember]
        public int themaReihung
        {
            set { SetProperty<int>(ref _themaReihung, value); }
            get { return _themaReihung; }
        }


        /// <summary>
        /// Each item's own themen list holds this type again, so categories and routes can nest
        /// inside each other as deep as the JSON goes. _routes has no initializer and is null until
        /// set.
        /// </summary>
        [DataMember]
        public List<jsonRoutesListListItem> routes
        {
            set { SetProperty<List<jsonRoutesListListItem>>(ref _routes, value); }
            get { return _routes; }
        }

        private string _bez = string.Empty;
        private string _color = string.Empty;
        private string _katid = string.Empty;
        private string _icon = string.Empty;

        private int _themaReihung = 0;

        private List<jsonRoutesListListItem> _routes;
    }
}
