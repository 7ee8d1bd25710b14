/*
 * SQLite row describing a login: session id, user name, last login time, user number and bonus
 * status. It has an auto-incremented id and an index on Gnr for lookups by Gnr.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using zentero.data.json;

namespace zentero.data.sql
{
    public class userLoging
    {
        [AutoIncrement, PrimaryKey]
        public int id { get; set; }
        [Indexed]
        public int Gnr { get; set; }
        public string SessionId { get; set; }
        public string UserName { get; set; }
        public DateTime LastLoggedIn { get; set; }
        public int BenutzerOnr { get; set; }
        public int BonusStatusTypId { get; set; }
        public bool IsValidToEditBonussystem { get; set; }
    }
}
