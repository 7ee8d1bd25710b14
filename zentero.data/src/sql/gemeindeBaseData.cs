/*
 * Holds four bindable values: the numbers Gnr and Blnr and the strings Gemeindename and
 * Bundesland. Each is written through the inherited SetProperty rather than assigned directly.
 */
using zentero.data.sql;
using SQLite;

namespace zentero.data.sql
{
    /// <summary>
    /// Preserve with AllMembers keeps every member from being removed by the linker, so
    /// reflection-based code such as SQLite mapping can still find them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class gemeindeBaseData : BindableBase
    {
        #region Properties

        private int _Gnr;
        public int Gnr
        {
            get { return _Gnr; }
            set { SetProperty(ref _Gnr, value); }
        }

        private int _Blnr;
        public int Blnr
        {
            get { return _Blnr; }
            set { SetProperty(ref _Blnr, value); }
        }

        private string _Gemeindename;
        public string Gemeindename
        {
            get { return _Gemeindename; }
            set { SetProperty(ref _Gemeindename, value); }
        }

        private string _Bundesland;
        public string Bundesland
        {
            get { return _Bundesland; }
            set { SetProperty(ref _Bundesland, value); }
        }

        #endregion
    }
}
