using System;
using System.Diagnostics;

namespace LanlaZa
{
    /// <summary>
    /// Starts VLC headless to transcode a file to mp4; it returns true as soon as the process
    /// starts, without waiting for it to finish.
    /// </summary>
    class VlcTranscoder
    {
        public string vlcPath;
        public string outputPath;
  
        public Boolean transcode(string inFile)
        {
            // "-I dummy" runs VLC with no interface; the input path is quoted so that spaces
            // survive.
            string strIn =  @"-I dummy " + "\"" + inFile + "\"";
            string strOut = " --sout \"#transcode{$sizestr$deintstr,vcodec=h264,vb=$bitrate, acodec=mpga,ab=$arate,channels=2,samplerate=44100}:standard{mux=mp4,dst=\"" + outputPath + "\",access=file}\" vlc://quit";
            string arguments = strIn + strOut;

            Process p = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = this.vlcPath ?? Properties.Settings.Default.VlcPath;
            startInfo.Arguments = arguments;
            p.StartInfo = startInfo;
            p.Start();
            p.Dispose();
            return true;
        }
    }
}
