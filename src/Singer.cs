/*
 * Represents one queued singer with a name, a 1-based queue number and a chosen song. The
 * three-argument constructor builds a KaraokeSong only when the filename is not "None", and then
 * stores that song's origFilename instead of the argument.
 */
namespace LanlaZa
{
    public class Singer
    {
        public string name;
        public int number;
        public string filename = "None"; //KaraokeSong
        public KaraokeSong song = new KaraokeSong();

        public Singer()
        {
            filename = "None";
        }

        public Singer(int number, string name, string filename)
        {
            this.number = number;
            this.name = name;
            if (filename != "None")
            {
                song = new KaraokeSong(filename);
                this.filename = song.origFilename;
            }
        }
    }
}
