/*
 * Two sqlite-net row types: pushmsg records a received message with its time, and pushMsgRead
 * records when a message was read and for which Onr. Both use an auto-increment integer key and an
 * index on Gnr.
 */
using SQLite;
using System;

namespace zentero.data.sql
{
    /// <summary>
    /// Liste der bereits erhaltenen Messages
    /// </summary>
    public class pushmsg
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int Gnr { get; set; }

        /// <summary>
        /// No unique constraint here, so the mapping itself allows two rows with the same MsgId.
        /// </summary>
        public Guid MsgId { get; set; }
        public DateTime LastReceived { get; set; }
        public int PushId { get; set; }
    }

    public class pushMsgRead
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int Gnr { get; set; }
        public int Onr { get; set; }
        public Guid MsgId { get; set; }
        public DateTime ReadDate { get; set; }
        public int PushId { get; set; }
    }

}
