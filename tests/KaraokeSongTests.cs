/*
 * Checks how KaraokeSong splits a disk-track-artist-title file name into fields and derives its
 * stored name and library folder.
 */
using Xunit;

namespace LanlaZa.Tests
{
    public class KaraokeSongTests
    {
        [Fact]
        public void FileNameGivesPartsAndLibraryPath()
        {
            KaraokeSong song = new KaraokeSong("SC8101-01-Art&Co-Title.mp4");

            // Only the first three dashes split the name, so the title keeps its extension; the
            // stored name swaps '&' for '~', and disk SC8101 gives folders SC then 81.
            Assert.Equal(new[] { "SC8101", "01", "Art&Co", "Title.mp4" }, new[] { song.disk, song.track, song.artist, song.title });
            Assert.Equal("SC8101-01-Art&Co-Title.mp4", song.origFilename);
            Assert.Equal("SC8101-01-Art~Co-Title.mp4", song.filename);
            Assert.Equal(song.libraryPath + "SC\\81\\", song.path);
            Assert.Equal(song.path + "SC8101-01-Art~Co-Title.mp4", song.songFullPath);
        }

        [Fact]
        public void TitleHoldingDashKeepsTheRest()
        {
            Assert.Equal("Title - Live.mp4", new KaraokeSong("SC8101-02-Artist-Title - Live.mp4").title);
        }
    }
}
