/*
 * One sqlite-net row per setting: Setting picks the kind, Key and Value hold free strings, and Gnr
 * is indexed.
 */
using SQLite;

namespace zentero.data.sql
{
    public class pushSettings
    {
        /// <summary>
        /// sqlite-net stores enum properties as their integer value by default, so these numbers
        /// must not change once rows exist.
        /// </summary>
        public enum PushSettingType
        {
            LastAskedVereine =  1,
            GSVereinFilterSetting = 2, //Einstellungen welches Event nach Nutzerverein angezeigt wird
        }



        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int Gnr { get; set; }
        public PushSettingType Setting { get; set; }
        public string Value { get; set; }
        public string Key { get; set; }
    }
}
