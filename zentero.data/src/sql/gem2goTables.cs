/*
 * Pairs a table name with a version number; assigning TableType sets TableName to that type's
 * Name, and TableType itself is not stored.
 */
using System;
using SQLite;
namespace zentero.data.sql
{
    class zenteroTables
    {
        private Type _TableType;
        [PrimaryKey]
        public string TableName { get; set; }
        public int TableVersion { get; set; }
        [Ignore]
        public System.Type TableType { get => _TableType; set { _TableType = value; TableName = value.Name; } }
    }
}
