using System;
using System.Diagnostics;
using System.Threading;

namespace LanlaZa.Example
{
    /// <summary>
    /// Usage: LanlaZa.Example.exe LIBRARY SINGER SONG [SINGER SONG ...]
    /// Fills a ViewModel, plays the current singer's song in a local VLC, then moves that singer to
    /// the end of the rotation.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            ViewModel model = new ViewModel();
            for (int idx = 1; idx + 1 < args.Length; idx += 2)
            {
                KaraokeSong song = new KaraokeSong(args[idx + 1]);
                song.libraryPath = args[0];
                song.parseFilename(song.origFilename);
                model.songs.Add(song);
                model.singerQueue.addSinger(args[idx], song.origFilename);
            }

            VlcPlayer player = new VlcPlayer("localhost", "8088", "karaoke");
            for (int tries = 0; tries < 50 && player.sendCommnd("").Contains("Exception"); tries++) Thread.Sleep(200);

            Singer current = model.singerQueue.singers[0];
            player.playKaraoke(model.songs.Find(s => s.origFilename == current.filename));
            player.sendCommnd(VlcPlayer.PLAY);
            Thread.Sleep(2000);
            player.sendCommnd("");
            Console.WriteLine("Singer " + current.number + ", " + current.name + ": " + player.status.state + " " + player.status.filename + " " + player.timeLeft());

            model.singerQueue.processCurrentSinger("1");
            foreach (Singer singer in model.singerQueue.singers)
            {
                Console.WriteLine(singer.number + ". " + singer.name + " - " + singer.filename);
            }

            // Ends the VLC that the player started, found by its port.
            Process.Start("pkill", "-f -- --http-port=" + player.port).WaitForExit();
        }
    }
}
