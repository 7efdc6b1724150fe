/*
 * Controls a VLC instance through its HTTP interface. sendCommnd requests status.json with Basic
 * authentication and passes each successful reply to updateStatus, which refreshes the Status
 * struct with elapsed percent, current filename and a capped volume. The play methods send in_play
 * commands, and playKaraoke then polls until the new track plays before pausing it. A localhost
 * player may launch VLC itself, and a bumper player loads the configured playlist when
 * constructed. fadeUpVol raises the volume by a fixed ratio per call and returns false once it
 * reaches 320.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.IO.Compression;
using System.Windows.Forms;

namespace LanlaZa
{
    class VlcPlayer
    {
        /// <summary>
        /// time, volume, length, state and information are filled by name from VLC's status JSON,
        /// and updateStatus derives percentElapsed and filename from them.
        /// </summary>
        public struct Status
        {
            public double time;
            public double volume;
            public double length;
            public string state;
            public double percentElapsed;
            public object information { get; set; }
            public string filename;
        }

        public string playerType;
        public Status status;
        public const string PAUSE = "pl_pause";
        public const string PLAY = "pl_play";
        public string host;
        public string port;
        public string baseUrl = "http://";
        public string tempPath = Path.GetTempPath();
        public Boolean fadeUp = false;
        /// <summary>
        /// Each fadeUpVol call multiplies fadeVol by 1 + e × fadeFactor, about 1.204 with the
        /// default factor, so from 1.0 it goes to about 1.204 and then 1.449.
        /// </summary>
        public double fadeFactor = .075;//initial incremental factor
        public double fadeVol = 1.0; //actually used value
        private Exception error;

        public VlcPlayer()
        {
            this.playerType = "karaoke";
            this.baseUrl = this.baseUrl + ":" + this.port;
            status.percentElapsed = 0.0;
        }


        public VlcPlayer(string host, string port, string playerType)
        {
            this.host = host;
            this.port = port;
            this.playerType = playerType;

            this.baseUrl = "http://" + host + ":" + port;
            status.percentElapsed = 0.0;

            if (this.host == "localhost") this.launchVlc();
            //if bumper, loads bumper play list here.
            if (this.playerType == "bumper")
            {
                    string bumperPlaylistPath = Properties.Settings.Default.bumperPlaylistPath;
                    if (bumperPlaylistPath != "")
                    {
                        // Escaped once for VLC's file URI here and once more for the query in
                        // sendCommnd, so a '%' or '#' in the path reaches VLC intact.
                        bumperPlaylistPath = this.toMRL(bumperPlaylistPath);
                        this.sendCommnd("in_play&input=file:///" + bumperPlaylistPath);
                    }
            }
        }

        /// <summary>
        /// Does anything only when the localPlayerMode setting is on. When more than one VLC
        /// process is found, each is asked to close its main window. A hidden VLC is then started
        /// with its HTTP interface on this player's port, and disposing the Process object releases
        /// only the handle, leaving VLC running.
        /// </summary>
        public void launchVlc()
        {
            bool localPlayerMode = Properties.Settings.Default.localPlayerMode;

            if (localPlayerMode)
            {
                Process[] pname = Process.GetProcessesByName("vlc");
                if (pname.Length > 1) for (int idx = 0, n = pname.Length; idx < n; idx++)
                    {
                        pname[idx].CloseMainWindow();
                    }

                Process p = new Process();
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.FileName = Properties.Settings.Default.VlcPath;
                startInfo.Arguments = "--http-port=" + this.port;
                p.StartInfo = startInfo;
                p.Start();
                p.Dispose();
            }
        }

        /// <summary>
        /// An empty cmd only polls the status, and any other cmd becomes the command query
        /// parameter, with in_play commands escaped by toMRL first. On success the reply also
        /// refreshes status. On failure the exception is kept in error and its text is returned in
        /// place of JSON.
        /// </summary>
        public string sendCommnd(string cmd)
        {
            WebRequest request;

            if (cmd != "")
            {
                if (cmd.Contains("in_play"))
                {
                    cmd = toMRL(cmd);
                }
                string strParm = this.baseUrl + "/requests/status.json?command=" + cmd;
                request = WebRequest.Create(strParm);
            }
            else
            {
                string strParm = this.baseUrl + "/requests/status.json";
                request = WebRequest.Create(strParm);
            }

            // VLC's HTTP interface takes Basic authentication with an empty user name, so the
            // credential string begins with ':' before Base64 encoding.
            string authInfo = ":VLC_HTTP_PASSWORD";

            authInfo = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(authInfo));

            request.Headers["Authorization"] = "Basic " + authInfo;

            string strOutput;

            try
            {
                WebResponse response = request.GetResponse();

                Stream dataStream = response.GetResponseStream();

                StreamReader reader = new StreamReader(dataStream);
                // Read the content.
                string responseFromServer = reader.ReadToEnd();
                reader.Close();
                // Close the response.
                response.Close();

                updateStatus(responseFromServer);
                strOutput = responseFromServer;
            }
            catch (Exception e)
            {
                Console.WriteLine("An error occurred: '{0}'", e);
                this.error = e;
                strOutput = error.ToString();
                
            }

            return strOutput;
        }

        /// <summary>
        /// '%' is escaped first so the '%' of later escapes is not escaped again. Backslashes
        /// become '/' before '/' is escaped, so both separators end as %2F. Example: C:\a b becomes
        /// C%3A%2Fa%20b.
        /// </summary>
        public string toMRL(string mrl)
        {
            mrl = mrl.Replace("%", "%25");
            mrl = mrl.Replace("#", "%23");
            mrl = mrl.Replace("+", "%2B");
            mrl = mrl.Replace(" ", "%20");
            mrl = mrl.Replace(":", "%3A");
            mrl = mrl.Replace(@"\", "/");
            mrl = mrl.Replace("/", "%2F");
            mrl = mrl.Replace("~", "%26");
            return mrl;
        }

        /// <summary>
        /// A reply containing "Exception" leaves status unchanged. Otherwise the whole struct is
        /// replaced by the deserialized reply, so any field missing from the JSON resets to its
        /// default before the derived fields are computed.
        /// </summary>
        public string updateStatus(string responseFromServer)
        {
            if (responseFromServer.Contains("Exception")) return "";
            this.status = Newtonsoft.Json.JsonConvert.DeserializeObject<Status>(responseFromServer);

            if(this.status.percentElapsed == Double.NaN)
            {
                this.status.percentElapsed = 0.0;
            }

            if (this.status.information != null) //could be empty
            {
                //get filename
                int intIdx = this.status.information.ToString().IndexOf("filename");
                // intIdx points at the key, and 12 skips the eight letters of filename plus the
                // quote, colon, space and quote that follow. So "filename": "song.mp3" yields the
                // text up to the next quote, song.mp3.
                string strFilename = this.status.information.ToString().Substring(intIdx + 12);
                int intIdxEnd = strFilename.IndexOf("\"");
                strFilename= strFilename.Substring(0, intIdxEnd);
                this.status.filename = strFilename;
            }
            else
            {
                this.status.filename = "";
            }

            // Example: time 30 of length 120 gives 25, while a stopped player or a zero length
            // gives 0.
            if (this.status.state != "stopped" && this.status.length > 0.0)
            {
                this.status.percentElapsed = (this.status.time / this.status.length) * 100.0;
            }
            else
                this.status.percentElapsed = 0.0;

            // Volume is capped at 320, the same ceiling where fadeUpVol stops.
            if (this.status.volume > 320) this.status.volume = 320;

            return "";
        }
        public void playKaraoke(KaraokeSong song)
        {
            this.sendCommnd("volume&val=256");

            this.sendCommnd("in_play&input=file:///" + song.songFullPath);
            // VLC starts the track on a thread of its own, and a pause that comes before the track
            // plays starts it instead, so the pause waits (two seconds at most) for the track.
            for (int tries = 0; tries < 40 && !(this.status.state == "playing" && this.status.filename == song.origFilename); tries++)
            {
                System.Threading.Thread.Sleep(50);
                this.sendCommnd("");
            }
            this.sendCommnd(PAUSE);
        }

        /// <summary>
        /// A .zip is extracted to a zip folder under the temp path and its first .mp3 is played in
        /// its place. The folder is emptied first so files from an earlier extraction are not
        /// picked.
        /// </summary>
        public void playFile(string filename)
        {
            string fileExtension = Path.GetExtension(filename);

            if (fileExtension == ".zip")
            {

                string unzipPath = this.tempPath + "zip";
                if (Directory.Exists(unzipPath)) Directory.Delete(unzipPath, true);
                ZipFile.ExtractToDirectory(filename, unzipPath);
                string[] mp3Files = Directory.GetFiles(unzipPath, "*.mp3");

                filename = mp3Files[0];
            }

            this.sendCommnd("in_play&input=file:///" + filename);
        }

        public void playBumper(string songPath)
        {
            this.sendCommnd("in_play&input=file:///" + songPath);
        }

        /// <summary>
        /// Formats the remaining seconds as a negative m:ss string. Length 125 and time 30 leave
        /// 95, giving "-1:35", and 65 gives "-1:05" because single-digit seconds get a leading
        /// zero.
        /// </summary>
        public string timeLeft()
        {
            int time = Convert.ToInt16(this.status.length - this.status.time);

            int minutes = time / 60;
            string seconds = (time % 60).ToString();
            if (seconds.Length == 1) seconds = "0" + seconds;
            return "-" + minutes + ":" + seconds;

        }

        /// <summary>
        /// Returns true while the fade continues and false once volume reaches 320, when it also
        /// clears fadeUp and resets fadeVol to 1.0 for the next fade. The check reads
        /// status.volume, which the reply to each volume command replaces with the value VLC
        /// reports.
        /// </summary>
        public bool fadeUpVol()
        {
            
            if(this.status.volume >= 320)
            {
                fadeUp = false;
                this.status.volume = 320;
                fadeVol = 1.0;
                return false;
            }

            fadeVol = fadeVol + Math.E * fadeVol * fadeFactor;
                
            this.status.volume = fadeVol;
            this.sendCommnd("volume&val=" + this.status.volume);
            
            return true;
        }
    }
}
