/*
 * Holds one start-top entry keyed by Onr and indexed by Gnr, with Text and BackgroundImage
 * declared at sqlite-net MaxLength 56 and 1024. The setters of Gnr, Text and BackgroundImage go
 * through SetProperty.
 */
using SQLite;

namespace zentero.data.sql
{
    public class gemeindeStartTopItem : BindableBase
    {
        private int _Gnr;
        private int _Onr;
        private string _Text;
        private string _BackgroundImage;
        [Indexed]
        public int Gnr { get {return _Gnr; } set { SetProperty(ref _Gnr, value); } }
        [PrimaryKey]
        public int Onr { get => _Onr; set => _Onr = value; }
        [MaxLength(56)]
        public string Text { get { return _Text; } set { SetProperty(ref _Text, value); } }
        [MaxLength(1024)]
        public string BackgroundImage { get { return _BackgroundImage; } set { SetProperty(ref _BackgroundImage, value); } }
    }

}
