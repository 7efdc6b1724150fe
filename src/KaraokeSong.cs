/*
 * Parses a karaoke file name of the form disk-track-artist-title into its fields and builds the
 * song's full path under the library root from the name's first four characters. The constructor
 * taking a name runs parseFilename; toMRL separately percent-encodes any string it is given.
 */
using System;

namespace LanlaZa
{
    public class KaraokeSong
    {
        /// <summary>
        /// "None" is the sentinel that makes parseFilename return at once, leaving every parsed
        /// field unset.
        /// </summary>
        public string filename = "None";
        public string origFilename = "None";
        public string disk;
        public string track;
        public string artist;
        public string title;
        public string path;
        public string libraryPath = "c:\\Karaoke\\library\\mp4\\";
        public string songFullPath;

        public KaraokeSong()
        {

        }

        public KaraokeSong( string filename )
        {
            this.origFilename = filename;
            this.filename = filename;
            parseFilename( this.filename );
        }

        public void parseFilename( string filename )
        {
            if ( filename == "None" )
                return;

            // Needs at least four '-' parts or indexing throws; at most four are split off, so a
            // title holding '-' keeps the rest.
            string[] parts = filename.Split( new[] { '-' }, 4 );

            this.disk = parts[ 0 ].Trim();
            this.track = parts[ 1 ].Trim();
            this.artist = parts[ 2 ].Trim();
            this.title = parts[ 3 ].Trim();

            // Only the name used for the path gets '&' replaced by '~'; the parsed fields and
            // origFilename keep the raw name.
            this.filename = filename.Replace( "&", "~" );

            // For example, "AB12-03-Artist-Title" gives libraryPath + "AB\12\".
            this.path = this.libraryPath + 
                this.filename.Substring( 0, 2 ) + "\\" + 
                this.filename.Substring( 2, 2 ) + "\\";

            this.songFullPath = path + this.filename;

        }

        public string toMRL( string mrl )
        {
            // '%' is escaped first so the later escapes are not escaped again, and '\' becomes '/'
            // before '/' is encoded, so "C:\a b" turns into "C%3A%2Fa%20b".
            mrl = mrl.Replace( "%", "%25" );
            mrl = mrl.Replace( "#", "%23" );
            mrl = mrl.Replace( "+", "%2B" );
            mrl = mrl.Replace( " ", "%20" );
            mrl = mrl.Replace( ":", "%3A" );
            mrl = mrl.Replace( "\\", "/" );
            mrl = mrl.Replace( "/", "%2F" );

            return ( mrl );
        }
    }
}
