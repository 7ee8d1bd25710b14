/*
 * Holds one search hit with name, KachelId, TypoOnr, coordinates, link, text, photo and map icon,
 * filled from a json.jsonSuche. The title is Bez, the image is Foto and the subtitle is the
 * SubTitle auto-property. For any other source type loadJsonData returns false without changes.
 */
using SQLite;
namespace zentero.data.sql
{
    public class sucheItem : itemBase
    {
        private string _bez;
        private int _KachelId;
        private int _TypoOnr;
        private double _lat;
        private double _lng;
        private string _Foto;
        private string _link;
        private string _text;
        private string _MapIcon;
        private string _MapIconDesc;
        public string Bez  { get {return _bez; } set { SetProperty(ref _bez, value); } }
        public int KachelId { get {return _KachelId; } set { SetProperty(ref _KachelId, value); } }
        public int TypoOnr { get {return _TypoOnr; } set { SetProperty(ref _TypoOnr, value); } }
        /// <summary>
        /// Latitude and Longitude are backed by fields named _lat and _lng and are filled from
        /// js.lat and js.lng.
        /// </summary>
        public double Latitude { get { return _lat; } set { SetProperty(ref _lat, value); } }
        public double Longitude { get { return _lng; } set { SetProperty(ref _lng, value); } }
        public string Foto { get {return _Foto; } set { SetProperty(ref _Foto, value); } }
        public string Link { get { return _link; } set { SetProperty(ref _link, value); } }
        public string Text { get { return _text; } set { SetProperty(ref _text, value); } }
        public string MapIcon { get { return _MapIcon; } set { SetProperty(ref _MapIcon, value); } }
        public string MapIconDesc { get { return _MapIconDesc; } set { SetProperty(ref _MapIconDesc, value); } }
        /// <summary>
        /// SubTitle is a plain auto-property outside SetProperty, and loadJsonData leaves it
        /// untouched. getSubTitle therefore returns null until something assigns it.
        /// </summary>
        public string SubTitle { get; set; }

        protected override string getTitle()
        {
            return Bez;
        }
        protected override string getSubTitle()
        {
            return SubTitle;
        }
        protected override string getImage()
        {
            return Foto;
        }

        protected override bool loadJsonData(bool jsonIsList, json.jsonDataItem source)
        {
            if (source is json.jsonSuche)
            {
                json.jsonSuche js = source as json.jsonSuche;
                // Besides its own fields, this loader also writes the inherited onr from js.onr.
                this.onr = js.onr;
                this.Bez = js.bez;
                this.Latitude = js.lat;
                this.Longitude = js.lng;
                this.KachelId = js.kachelId;
                this.TypoOnr = js.typoOnr;
                this.Link = js.link;
                this.Text = js.text;
                this.Foto = js.foto;
                this.MapIcon = js.mapicon;
                this.MapIconDesc = js.mapicondesc;
                return true;
            }
            return false;
        }
    }
}
