/*
 * Tests the singer rotation: adding, moving, renaming and finishing singers, with numbers redone
 * after each change. Duplicate names pop a Windows Forms message box, so those calls go through
 * boxShown, which closes the box on a timer.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace LanlaZa.Tests
{
    public class SingerQueueTests
    {
        // Runs call while a timer closes the message box it shows; returns whether a box was shown.
        static bool boxShown(Func<bool> call, out bool result)
        {
            bool shown = false;
            // A Windows Forms timer ticks only while messages are pumped, as a modal box does; if
            // call shows no box, no tick runs and shown stays false.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += (s, e) =>
            {
                if (Application.OpenForms.Count == 0) return;
                shown = true;
                Application.OpenForms[0].Close();
            };
            timer.Start();
            result = call();
            timer.Stop();
            return shown;
        }

        static SingerQueue threeSingers()
        {
            // Each queue comes from a new ViewModel, so tests share no singers; numbers follow the
            // order of adding.
            SingerQueue queue = new ViewModel().singerQueue;
            queue.addSinger("Ann", "SC8101-01-A-One.mp4");
            queue.addSinger("Bob", "SC8101-02-B-Two.mp4");
            queue.addSinger("Cid", "SC8101-03-C-Three.mp4");
            return queue;
        }

        static string order(SingerQueue queue)
        {
            return string.Join(",", queue.singers.ConvertAll(s => s.number + s.name));
        }

        [Fact]
        public void RotationAddsMovesAndProcessesSingers()
        {
            SingerQueue queue = threeSingers();
            Assert.Equal("1Ann,2Bob,3Cid", order(queue));

            // moveSinger returns the singer's new index, or -1 when the move is impossible, as the
            // first singer going up or the last going to the bottom.
            Assert.Equal(-1, queue.moveSinger(queue.singers[0], "up"));
            Assert.Equal(-1, queue.moveSinger(queue.singers[2], "bottom"));
            Assert.Equal(1, queue.moveSinger(queue.singers[0], "down"));
            Assert.Equal("1Bob,2Ann,3Cid", order(queue));
            // Cid moving from index 2 to the top pushes Bob and Ann down one place each.
            Assert.Equal(0, queue.moveSinger(queue.singers[2], "top"));
            Assert.Equal("1Cid,2Bob,3Ann", order(queue));
            Assert.Equal(2, queue.moveSinger(queue.singers[0], "bottom"));
            Assert.Equal(0, queue.moveSinger(queue.singers[1], "up"));
            Assert.Equal("1Ann,2Bob,3Cid", order(queue));

            // Finishing the current singer sends Ann to the end with her song cleared to None.
            queue.processCurrentSinger("1");
            Assert.Equal("1Bob,2Cid,3Ann", order(queue));
            Assert.Equal("None", queue.singers[2].filename);

            Singer singer = new Singer(1, "Dee", "SC8101-04-D-Four.mp4");
            Assert.Equal("SC8101", singer.song.disk);
            Assert.Equal("SC8101-04-D-Four.mp4", singer.filename);
        }

        [Fact]
        public void DuplicateNamesShowBoxAndChangeNothing()
        {
            SingerQueue queue = threeSingers();
            bool result;

            // A name already in the queue is refused: a box shows, false comes back and the count
            // stays 3.
            Assert.True(boxShown(() => queue.addSinger("Bob", "None"), out result));
            Assert.False(result);
            Assert.Equal(3, queue.singers.Count);

            Assert.True(boxShown(() => queue.updateSingerName(0, "Bob"), out result));
            Assert.False(result);
            Assert.Equal("Ann", queue.singers[0].name);

            // Renaming a singer to their own name passes without a box.
            Assert.False(boxShown(() => queue.updateSingerName(0, "Ann"), out result));
            Assert.True(result);
            Assert.True(queue.updateSingerName(0, "Ada"));
            Assert.Equal("Ada", queue.singers[0].name);
        }
    }
}
