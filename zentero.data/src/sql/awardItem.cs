/*
 * Represents an award loaded from a jsonAwardItem. loadJsonData checks the source type and copies
 * the name, texts, points, route number and photo. The photo serves as the image and bez as the
 * title, and there is no subtitle. All setters go through base.SetProperty.
 */
namespace zentero.data.sql
{
    using zentero.data.json;

    public class awardItem : itemBase
    {
        private string _bez;
        private string _foto;
        private string _info;
        private int _punkte;
        private bool _reached;
        private string _routesbez;
        private int _routesonr;
        private string _text;

        /// <summary>
        /// The image comes straight from foto, so it is null whenever the JSON item had no photo.
        /// </summary>
        protected override string getImage() => 
            this.foto;

        protected override string getSubTitle() => 
            null;

        protected override string getTitle() => 
            this.bez;

        /// <summary>
        /// Returns false for a source of any other type and leaves the current values unchanged.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonAwardItem))
            {
                return false;
            }
            jsonAwardItem item = source as jsonAwardItem;
            this.bez = item.bez;
            this.text = item.text;
            this.info = item.info;
            this.punkte = item.punkte;
            this.routesonr = item.routesonr;
            // Both branches assign item.foto, so foto ends up the same whether jsonIsList is true
            // or false.
            if (jsonIsList)
            {
                this.foto = item.foto;
            }
            else
            {
                this.foto = item.foto;
            }
            return true;
        }

        public string bez
        {
            get => 
                this._bez;
            set => 
                base.SetProperty<string>(ref this._bez, value, null, null);
        }

        public string foto
        {
            get => 
                this._foto;
            set => 
                base.SetProperty<string>(ref this._foto, value, null, null);
        }

        public string info
        {
            get => 
                this._info;
            set => 
                base.SetProperty<string>(ref this._info, value, null, null);
        }

        public int punkte
        {
            get => 
                this._punkte;
            set => 
                base.SetProperty<int>(ref this._punkte, value, null, null);
        }

        public bool reached
        {
            get => 
                this._reached;
            set => 
                base.SetProperty<bool>(ref this._reached, value, null, null);
        }

        public string routesbez
        {
            get => 
                this._routesbez;
            set => 
                base.SetProperty<string>(ref this._routesbez, value, null, null);
        }

        public int routesonr
        {
            get => 
                this._routesonr;
            set => 
                base.SetProperty<int>(ref this._routesonr, value, null, null);
        }

        public string text
        {
            get => 
                this._text;
            set => 
                base.SetProperty<string>(ref this._text, value, null, null);
        }
    }
}
