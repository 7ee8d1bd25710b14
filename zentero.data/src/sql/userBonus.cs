/*
 * SQLite row holding a decimal point total for one BenutzerOnr. It is keyed by an auto-incremented
 * id and indexed by Gnr.
 */
using SQLite;
using Newtonsoft.Json;
using zentero.data.json;

namespace zentero.data.sql
{
    public class userBonus
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }
        [Indexed]
        public int Gnr { get; set; }
        public int BenutzerOnr { get; set; }
        public decimal Punkte { get; set; }
    }
}
