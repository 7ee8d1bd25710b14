/*
 * Maps a jsonBarrierefreiheit source onto three bindable string properties: name, photo and text.
 * They serve as title and image, with no subtitle. loadJsonData returns false and copies nothing
 * when it is given any other source type.
 */
namespace zentero.data.sql
{
    using zentero.data.json;

    public class barrierefreiheitItem : itemBase
    {
        private string _Bezeichnung;
        private string _Foto;
        private string _Text;

        protected override string getImage() => 
            this.Foto;

        protected override string getSubTitle() => 
            null;

        protected override string getTitle() => 
            this.Bezeichnung;

        /// <summary>
        /// The fields are copied one to one. Any null JSON value simply becomes a null property.
        /// </summary>
        protected override bool loadJsonData(bool jsonIsList, jsonDataItem source)
        {
            if (!(source is jsonBarrierefreiheit))
            {
                return false;
            }
            jsonBarrierefreiheit item = source as jsonBarrierefreiheit;
            this.Bezeichnung = item.bez;
            this.Foto = item.foto;
            this.Text = item.text;
            return true;
        }

        public string Bezeichnung
        {
            get => 
                this._Bezeichnung;
            set => 
                base.SetProperty<string>(ref this._Bezeichnung, value, null, null);
        }

        public string Foto
        {
            get => 
                this._Foto;
            set => 
                base.SetProperty<string>(ref this._Foto, value, null, null);
        }

        public string Text
        {
            get => 
                this._Text;
            set => 
                base.SetProperty<string>(ref this._Text, value, null, null);
        }
    }
}
