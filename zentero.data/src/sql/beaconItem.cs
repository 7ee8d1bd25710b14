/*
 * Holds a beacon entry loaded from jsonBeacon and builds the navigation URL for it. loadJsonData
 * copies the name, the identifiers, the link data and the coordinates. getObjektlinkUrl first asks
 * the base buildObjektlinkUrl for a link made from ObjektLink and Objekttyp. When that link is
 * empty, it falls back to a beacon detail view query made from InstanceId, KachelId, onr and Gnr.
 * Only the name is shown as the title.
 */
namespace zentero.data.sql
{
    using zentero.data.json;
    using System;

    public class beaconItem : itemBase
    {
        private string _Bezeichnung;
        private int _Distance;
        private string _ExternalLink;
        private string _InstanceId;
        private int _KachelId;
        /// <summary>
        /// The coordinates are held twice. Latitude and Longitude are doubles, while Lat and Lng
        /// are strings, and each pair is copied from its own JSON field rather than being derived
        /// from the other.
        /// </summary>
        private double _Latitude;
        private string _Lng;
        private string _Lat;
        private double _Longitude;
        private int _ObjektLink;
        private string _Objekttyp;
        private int _TypId;

        /// <summary>
        /// Produces one of three URL shapes. There are two fallback detail view queries, which
        /// differ in whether they include menukachelid, and there is the base object link with the
        /// beacon parameters appended.
        /// </summary>
        public override string getObjektlinkUrl()
        {
            string str = this.buildObjektlinkUrl(this.ObjektLink, this.Objekttyp);
            // The fallback is taken only when the base returns null or an empty string.
            if (string.IsNullOrEmpty(str))
            {
                // The menukachelid parameter is added only when ExternalLink is empty. For
                // example, with InstanceId "a1" and KachelId 7 the URL starts with
                // "detailview?category=beacon&instanceid=a1&menukachelid=7&onr=". When
                // ExternalLink is set, the URL skips the tile id and goes straight to onr.
                str = !string.IsNullOrEmpty(this.ExternalLink) ? ("detailview?category=beacon&instanceid=" + this.InstanceId + "&onr=" + this.onr + "&gnr=" + this.Gnr.ToString()) : ("detailview?category=beacon&instanceid=" + this.InstanceId + "&menukachelid=" + this.KachelId.ToString() + "&onr=" + this.onr + "&gnr=" + this.Gnr.ToString());
            }
            else
            {
                // The base link gets instanceid and gnr appended. Then every '#' is stripped from
                // the whole string, including any that came from the base link.
                str = ((str + "&instanceid=" + this.InstanceId) + "&gnr=" + this.Gnr.ToString()).Replace("#", "");
            }
            return str;
        }

        protected override string getImage() => 
            null;

        protected override string getSubTitle() => 
            null;

        protected override string getTitle() => 
            this.Bezeichnung;

        /// <summary>
        /// Returns false when the source is not a jsonBeacon. Otherwise it copies all twelve fields
        /// and returns true.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonBeacon))
            {
                return false;
            }
            jsonBeacon beacon = source as jsonBeacon;
            this.Bezeichnung = beacon.bez;
            this.InstanceId = beacon.instanceId;
            this.ExternalLink = beacon.externallink;
            this.ObjektLink = beacon.objektlink;
            this.Objekttyp = beacon.objekttyp;
            this.Lat = beacon.lat;
            this.Lng = beacon.lng;
            this.Latitude = beacon.latitude;
            this.Longitude = beacon.longitude;
            this.Distance = beacon.distance;
            this.TypId = beacon.typid;
            this.KachelId = beacon.kachelid;
            return true;
        }

        public string Bezeichnung
        {
            get => 
                this._Bezeichnung;
            set => 
                base.SetProperty<string>(ref this._Bezeichnung, value, null, null);
        }

        public int Distance
        {
            get => 
                this._Distance;
            set => 
                base.SetProperty<int>(ref this._Distance, value, null, null);
        }

        public string ExternalLink
        {
            get => 
                this._ExternalLink;
            set => 
                base.SetProperty<string>(ref this._ExternalLink, value, null, null);
        }

        public string InstanceId
        {
            get => 
                this._InstanceId;
            set => 
                base.SetProperty<string>(ref this._InstanceId, value, null, null);
        }

        public int KachelId
        {
            get => 
                this._KachelId;
            set => 
                base.SetProperty<int>(ref this._KachelId, value, null, null);
        }

        public double Latitude
        {
            get => 
                this._Latitude;
            set => 
                base.SetProperty<double>(ref this._Latitude, value, null, null);
        }

        public string Lng
        {
            get => 
                this._Lng;
            set => 
                base.SetProperty<string>(ref this._Lng, value, null, null);
        }

        public string Lat
        {
            get => 
                this._Lat;
            set => 
                base.SetProperty<string>(ref this._Lat, value, null, null);
        }

        public double Longitude
        {
            get => 
                this._Longitude;
            set => 
                base.SetProperty<double>(ref this._Longitude, value, null, null);
        }

        public int ObjektLink
        {
            get => 
                this._ObjektLink;
            set => 
                base.SetProperty<int>(ref this._ObjektLink, value, null, null);
        }

        public string Objekttyp
        {
            get => 
                this._Objekttyp;
            set => 
                base.SetProperty<string>(ref this._Objekttyp, value, null, null);
        }

        public int TypId
        {
            get => 
                this._TypId;
            set => 
                base.SetProperty<int>(ref this._TypId, value, null, null);
        }
    }
}
