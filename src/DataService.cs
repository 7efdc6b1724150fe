using System.Collections.Generic;
using Mono.Data.Sqlite;

namespace LanlaZa
{
    /// <summary>
    /// Runs SQL on the master song database, a SQLite file made from MasterDb.sql.
    /// </summary>
    class DataService
    {
        /// <summary>
        /// An empty dbPath opens the default database, the masterDbPath setting. Every row comes
        /// back with each column as a string, in column order; no row gives an empty list.
        /// </summary>
        public List<string[]> queryDb(string sql, string dbPath)
        {
            if (dbPath == "") dbPath = Properties.Settings.Default.masterDbPath;
            List<string[]> rows = new List<string[]>();

            using (SqliteConnection conn = new SqliteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                SqliteCommand command = new SqliteCommand(sql, conn);
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string[] row = new string[reader.FieldCount];
                        for (int idx = 0; idx < reader.FieldCount; idx++)
                        {
                            row[idx] = reader[idx].ToString();
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
