/*
 * Describes one entry read from a jsonPcardPraemieListItem, titled by Bezeichnung and subtitled by
 * Betrag behind a euro sign. Color is not part of the JSON mapping: the constructor sets it to
 * white and only direct assignment changes it.
 */
using Xamarin.Forms;

namespace zentero.data.sql
{
    public class praemienItem : itemBase
    {
        //-------------------------------------------------------------------------
        private string _Bezeichnung;
        private Xamarin.Forms.Color _Color;
        public string Bezeichnung { get { return _Bezeichnung; } set { SetProperty(ref _Bezeichnung, value); } }
        //-------------------------------------------------------------------------
        private string _Text;
        public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
        //-------------------------------------------------------------------------
        private float _Betrag;
        public float Betrag { get { return _Betrag; } set { SetProperty(ref _Betrag, value); } }
        //-------------------------------------------------------------------------
        private bool _SofortBuchen;
        public bool SofortBuchen { get { return _SofortBuchen; } set { SetProperty(ref _SofortBuchen, value); } }
        //-------------------------------------------------------------------------
        protected override string getTitle()
        {
            return this.Bezeichnung;
        }

        protected override string getSubTitle()
        {
            // float.ToString uses the current culture and general format, so 12.5 shows as "€
            // 12.5" or "€ 12,5", and 12 as "€ 12" with no decimals.
            return "€ " + this.Betrag.ToString();
        }

        protected override string getImage()
        {
            return null;
        }

        /// <summary>
        /// The property is named after its own type, so Color.White in the constructor still
        /// resolves to the static Xamarin.Forms.Color member.
        /// </summary>
        public Xamarin.Forms.Color Color { get { return this._Color; } set { SetProperty(ref _Color, value); } }
        //-------------------------------------------------------------------------
        protected override bool loadJsonData(bool jsonIsList,zentero.data.json.jsonDataItem source)
        {
            if (source is zentero.data.json.jsonPcardPraemieListItem)
            {
                zentero.data.json.jsonPcardPraemieListItem item = source as zentero.data.json.jsonPcardPraemieListItem;
                Bezeichnung = item.bez;
                Text = item.text;
                Betrag = item.betrag;
                SofortBuchen = item.sofortBuchen;
                return true;
            }
            return false;
        }

        public praemienItem() : base()
        {
            // Writes the field directly, bypassing SetProperty during construction.
            this._Color = Color.White;
        }
    }
}
