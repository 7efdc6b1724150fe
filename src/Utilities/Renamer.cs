/*
 * Maps a disk-track-... file name to a name built from the matching MasterDb row. rename splits on
 * '-', queries by the first two parts, and joins the first match's first four columns with '-'. It
 * returns an empty string when nothing matches, and the constructor stores the result in
 * outFilename.
 */
using System;
using System.Collections.Generic;

namespace LanlaZa.Utilities
{
    class Renamer
    {
        public string origFilename;
        public string outFilename;
        DataService ds = new DataService();

        public Renamer() { }
        public Renamer(string origFilename)
        {
            this.origFilename = origFilename;
            this.outFilename = this.rename(this.origFilename);
        }

        public string rename(string origFilename)
        {
            string strOutFile;
            string[] parsedHist = origFilename.Split('-');
            // Doubling single quotes keeps each value inside its quoted SQL literal.
            string histDisk = parsedHist[0].Replace("'", "''");
            string histTrack = parsedHist[1].Replace("'", "''");

            string sql = "select * from MasterDb where disk ='" + histDisk + "' and track = '" + histTrack + "'";
            List<string[]> searchResults = ds.queryDb(sql, "");

            if(searchResults.Count == 0)
            {
                return "";
            }
            strOutFile = searchResults[0][0] + "-" + searchResults[0][1] + "-" + searchResults[0][2] + "-" + searchResults[0][3];


            return strOutFile;
        }
    }
}
