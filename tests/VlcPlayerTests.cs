/*
 * Drives VlcPlayer and VlcTranscoder against a running VLC. Each test writes its own tone file
 * under a temporary folder and, through withPlayer, gets a player on a free port whose VLC is
 * found by that port in its command line and killed afterwards. Status changes only when
 * sendCommnd is called, so the waits poll with an empty command and then read player.status. One
 * test feeds text to updateStatus directly and needs no VLC.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace LanlaZa.Tests
{
    // Runs against Debian's VLC, started by VlcPlayer through vlc-launcher.sh.
    public class VlcPlayerTests
    {
        static readonly string dir = Path.Combine(Path.GetTempPath(), "lanlaza-tests") + "/";

        public VlcPlayerTests()
        {
            Directory.CreateDirectory(dir);
            Properties.Settings.Default["VlcPath"] = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "vlc-launcher.sh");
        }

        // Writes a ten-second tone as WAV data; VLC plays it whatever the file is named.
        static string tone(string path)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // Mono 16-bit samples at 8000 a second: 80000 samples make ten seconds and 160000
                // data bytes.
                int rate = 8000, samples = rate * 10;
                w.Write(Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size counts all that follows it: 4 bytes of WAVE, 24 of the fmt chunk,
                // 8 of the data header and the data, so 160036 here.
                w.Write(36 + samples * 2);
                w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write(Encoding.ASCII.GetBytes("data"));
                w.Write(samples * 2);
                for (int i = 0; i < samples; i++) w.Write((short)(8000 * Math.Sin(i / 5.0)));
            }
            return path;
        }

        static string freePort()
        {
            // Port 0 lets the system choose an unused port; the listener stops at once so VLC can
            // bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port.ToString();
        }

        static void waitFor(Func<bool> done)
        {
            // Up to 50 tries 200 ms apart, about ten seconds; the closing assert calls done once
            // more so a timeout fails the test.
            for (int i = 0; i < 50 && !done(); i++) Thread.Sleep(200);
            Assert.True(done());
        }

        // The VLC process whose command line holds marker, or null.
        static Process vlcProcess(string marker)
        {
            foreach (string procDir in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(procDir), out pid)) continue;
                try
                {
                    // Arguments in cmdline are separated by NUL bytes; turning them into spaces
                    // lets a marker such as --http-port=8088 match as one string.
                    string cmdline = File.ReadAllText(procDir + "/cmdline").Replace('\0', ' ');
                    if (cmdline.Contains("vlc") && cmdline.Contains(marker)) return Process.GetProcessById(pid);
                }
                catch (Exception) { }
            }
            return null;
        }

        // Starts a player on localhost, waits until its VLC answers, runs the test, then ends that VLC.
        static void withPlayer(string playerType, Action<VlcPlayer> test)
        {
            VlcPlayer player = new VlcPlayer("localhost", freePort(), playerType);
            try
            {
                // Until VLC's HTTP interface answers, sendCommnd returns text holding "Exception";
                // the test starts only once a reply comes without it.
                waitFor(() => !player.sendCommnd("").Contains("Exception"));
                test(player);
            }
            finally
            {
                // The finally block ends this VLC even when the test fails, found by the port it
                // was started with.
                Process vlc = vlcProcess("--http-port=" + player.port);
                vlc.Kill();
                vlc.WaitForExit();
            }
        }

        static void waitForPlaying(VlcPlayer player, string filename)
        {
            waitFor(() =>
            {
                player.sendCommnd("");
                // At least one second of elapsed time shows playback is moving, not just that the
                // file was opened.
                return player.status.state == "playing" && player.status.filename == filename && player.status.time >= 1;
            });
        }

        [Fact]
        public void StatusCarriesStateTimeLengthAndFilename()
        {
            withPlayer("karaoke", player =>
            {
                player.playFile(tone(dir + "status tone.wav"));
                waitForPlaying(player, "status tone.wav");

                Assert.Equal(10, player.status.length);
                Assert.Equal(player.status.time / player.status.length * 100.0, player.status.percentElapsed);
                // With length 10 and at least one second played, at most nine seconds remain,
                // shown as -0:0 and one digit.
                Assert.Matches(@"^-0:0\d$", player.timeLeft());
            });
        }

        [Fact]
        public void StatusRulesWithoutVlc()
        {
            VlcPlayer player = new VlcPlayer();
            // 30 of 120 seconds gives 25 percent; a reported volume of 400 is kept as 320.
            player.updateStatus("{\"state\":\"playing\",\"time\":30,\"length\":120,\"volume\":400}");
            Assert.Equal(25.0, player.status.percentElapsed);
            Assert.Equal(320, player.status.volume);

            // Text that is not status JSON, such as an exception message, leaves the earlier
            // status in place, so time stays 30.
            player.updateStatus("System.Net.WebException: refused");
            Assert.Equal(30, player.status.time);

            player.updateStatus("{\"state\":\"stopped\",\"time\":30,\"length\":120}");
            // Percent elapsed is 0 when stopped, and 0 rather than a division by zero when length
            // is 0.
            Assert.Equal(0.0, player.status.percentElapsed);
            player.updateStatus("{\"state\":\"playing\",\"time\":0,\"length\":0}");
            Assert.Equal(0.0, player.status.percentElapsed);

            player.status.length = 200;
            player.status.time = 75;
            // 200 minus 75 leaves 125 seconds, shown as two minutes and 05.
            Assert.Equal("-2:05", player.timeLeft());

            VlcPlayer nobodyListens = new VlcPlayer("127.0.0.1", freePort(), "karaoke");
            nobodyListens.status.state = "paused";
            // With nothing on the port the command returns its exception text and the stored state
            // stays paused.
            Assert.Contains("Exception", nobodyListens.sendCommnd(VlcPlayer.PLAY));
            Assert.Equal("paused", nobodyListens.status.state);
        }

        [Fact]
        public void KaraokeTrackWaitsPausedThenPlays()
        {
            string name = "SC8101-01-Art&Co-Title.mp4";
            Directory.CreateDirectory(dir + "lib/SC/81");
            tone(dir + "lib/SC/81/" + name);
            KaraokeSong song = new KaraokeSong(name);
            song.libraryPath = dir + "lib/";
            song.parseFilename(song.origFilename);

            withPlayer("karaoke", player =>
            {
                // Volume is set to 100 first, so reading 256 later shows that playKaraoke set it.
                player.sendCommnd("volume&val=100");
                player.playKaraoke(song);
                waitFor(() =>
                {
                    player.sendCommnd("");
                    return player.status.state == "paused";
                });
                Assert.Equal(name, player.status.filename);
                Assert.Equal(256, player.status.volume);

                player.sendCommnd(VlcPlayer.PLAY);
                waitForPlaying(player, name);
            });
        }

        [Fact]
        public void PlayFileTakesFirstMp3FromZip()
        {
            string zipDir = dir + "zipped/";
            Directory.CreateDirectory(zipDir);
            tone(zipDir + "zipped song.mp3");
            // ZipFile.CreateFromDirectory throws when the archive already exists, so a zip left by
            // an earlier run is removed first.
            File.Delete(dir + "songs.zip");
            ZipFile.CreateFromDirectory(zipDir, dir + "songs.zip");

            withPlayer("karaoke", player =>
            {
                player.playFile(tone(dir + "plain tone.wav"));
                waitForPlaying(player, "plain tone.wav");
                player.playFile(dir + "songs.zip");
                waitForPlaying(player, "zipped song.mp3");
            });
        }

        [Fact]
        public void BumperPlaysPlaylistWhenCreated()
        {
            // A '%' in the playlist's path has to survive both escapes.
            File.WriteAllText(dir + "bumper 100%.m3u", tone(dir + "bumper one.wav") + "\n");
            // The setting is written before the bumper player is created, since that creation
            // starts this playlist.
            Properties.Settings.Default["bumperPlaylistPath"] = dir + "bumper 100%.m3u";

            withPlayer("karaoke", running =>
            {
                // Not "localhost", so this player uses the VLC that is already running.
                VlcPlayer bumper = new VlcPlayer("127.0.0.1", running.port, "bumper");
                waitForPlaying(bumper, "bumper one.wav");
                bumper.playBumper(tone(dir + "bumper two.wav"));
                waitForPlaying(bumper, "bumper two.wav");
            });
        }

        [Fact]
        public void FadeUpRaisesVolumeTo320()
        {
            withPlayer("karaoke", player =>
            {
                player.playFile(tone(dir + "fade tone.wav"));
                waitForPlaying(player, "fade tone.wav");

                double last = 0;
                int steps = 0;
                // fadeUpVol returns true while it still raises the volume; the loop is capped at
                // 60 steps so a fade that never ends fails the test.
                while (player.fadeUpVol() && steps++ < 60)
                {
                    player.sendCommnd("");
                    Assert.True(player.status.volume >= last);
                    last = player.status.volume;
                }
                Assert.True(steps > 10);
                Assert.Equal(320, player.status.volume);
                Assert.False(player.fadeUpVol());
            });
        }

        [Fact]
        public void TranscodeWritesMp4AtOutputPath()
        {
            VlcTranscoder transcoder = new VlcTranscoder();
            transcoder.outputPath = Path.GetTempPath() + "lanlaza-transcoded-" + freePort() + ".mp4";
            Assert.True(transcoder.transcode(tone(dir + "transcode tone.wav")));

            // The file can appear before VLC finishes writing, so the wait also needs no VLC whose
            // command line names the output path.
            waitFor(() => File.Exists(transcoder.outputPath) && vlcProcess(transcoder.outputPath) == null);
            byte[] head = new byte[8];
            using (FileStream output = File.OpenRead(transcoder.outputPath)) output.Read(head, 0, 8);
            // An MP4 file opens with a box whose type, in bytes 4 to 7, is ftyp.
            Assert.Equal("ftyp", Encoding.ASCII.GetString(head, 4, 4));
            File.Delete(transcoder.outputPath);
        }
    }
}
