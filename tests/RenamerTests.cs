/*
 * Checks that Renamer rebuilds a file name by looking up its disk and track in the master song
 * database. Each test gets a fresh database file holding three known rows, so no result depends on
 * an earlier run.
 */
using System;
using System.IO;
using LanlaZa.Utilities;
using Mono.Data.Sqlite;
using Xunit;

namespace LanlaZa.Tests
{
    public class RenamerTests
    {
        // Makes the default master database from the shipped schema, holding three songs.
        public RenamerTests()
        {
            string dbPath = Properties.Settings.Default.masterDbPath;
            // xUnit builds a new instance for each test, so this runs before every test; deleting
            // first lets the schema script run on an empty file.
            File.Delete(dbPath);
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MasterDb.sql")), conn).ExecuteNonQuery();
                foreach (string row in new[] { "SC8101|01|Artist One|Title One", "SC8101|02|Artist Two|Title Two", "O'K01|03|Artist Three|Title Three" })
                {
                    string[] cols = row.Split('|');
                    // Parameters keep the apostrophe in O'K01 from ending a quoted SQL string.
                    SqliteCommand insert = new SqliteCommand("insert into MasterDb (disk, track, artist, title) values (@disk, @track, @artist, @title)", conn);
                    insert.Parameters.AddWithValue("@disk", cols[0]);
                    insert.Parameters.AddWithValue("@track", cols[1]);
                    insert.Parameters.AddWithValue("@artist", cols[2]);
                    insert.Parameters.AddWithValue("@title", cols[3]);
                    insert.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void RenamesFromMasterDb()
        {
            // A match yields disk-track-artist-title from the row, without the old extension;
            // SC8101 has no track 09, which gives an empty name.
            Assert.Equal("SC8101-02-Artist Two-Title Two", new Renamer("SC8101-02-old name.mp4").outFilename);
            Assert.Equal("", new Renamer("SC8101-09-old name.mp4").outFilename);
        }

        [Fact]
        public void QuoteInDiskStillFindsRow()
        {
            // The disk in the looked-up name holds an apostrophe, and the row is still found.
            Assert.Equal("O'K01-03-Artist Three-Title Three", new Renamer("O'K01-03-x").outFilename);
        }
    }
}
