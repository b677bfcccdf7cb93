/*
 * Tests TweetLiveItunesClient by writing key=value track lines to a temp file, putting that file's
 * path in the ITUNES_STANDIN environment variable, and checking the PlayState the client reports.
 * Each client test writes the file first, then constructs the client, calls Initialize, and then
 * reads GetCurrentPlayState or waits for UpdateState. The last test checks how MediaInformation
 * instances compare and that disposing a PlayState also disposes its artwork.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using Tordadex.Applications.TweetLive.PlayingInformations;
using Tordadex.Applications.TweetLive.PlayingInformations.Itunes;
using Xunit;

namespace Tordadex.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Every test uses this one path through SetTrack, and the stopped-player test deletes it.
        /// </summary>
        public static string TrackFile = Path.Combine(Path.GetTempPath(), "tdx-itunes-standin.txt");

        public static void SetTrack(string text)
        {
            // The variable is set before the file is written, so a client created afterwards finds
            // the file with its content already in place.
            Environment.SetEnvironmentVariable("ITUNES_STANDIN", TrackFile);
            File.WriteAllText(TrackFile, text);
        }

        public static string ArtworkFile()
        {
            var path = Path.Combine(Path.GetTempPath(), "tdx-artwork.png");
            // The saved image is 50x30, and each call overwrites the same PNG.
            using (var bmp = new Bitmap(50, 30))
                bmp.Save(path, ImageFormat.Png);
            return path;
        }

        [Fact]
        public void PlayingTrackGivesItsInformationAndArtwork()
        {
            SetTrack("state=playing\nname=Song\nartist=Singer\nalbum=Record\ngenre=Pop\nartwork=" + ArtworkFile() + "\n");
            using (var client = new TweetLiveItunesClient())
            {
                client.Initialize();
                using (var state = client.GetCurrentPlayState())
                {
                    Assert.Equal(MediaPlayingState.Playing, state.MediaPlayingState);
                    Assert.Same(client, state.Source);
                    var info = state.MediaInformation;
                    // The input has no album-artist key, so AlbumArtist is expected to repeat the
                    // artist. Url is expected to be null because no line sets it.
                    Assert.Equal(new[] { "Song", "Singer", "Singer", "Record", "Pop", null }, new[] { info.Title, info.Artist, info.AlbumArtist, info.AlbumTitle, info.Genre, info.Url });
                    // The 50x30 source image is expected to come back at 400x400.
                    Assert.Equal(new Size(400, 400), info.AlbumArtwork.Size);
                }
            }
        }

        [Fact]
        public void StoppedPlayerGivesPauseAndMissingTrackNotPlaying()
        {
            SetTrack("state=stopped\nname=Song\nalbum=Record\n");
            var client = new TweetLiveItunesClient();
            client.Initialize();
            var stopped = client.GetCurrentPlayState();
            // A stopped player maps to Pause, not NotPlaying. Its track fields are still reported,
            // but it has no artwork.
            Assert.Equal(MediaPlayingState.Pause, stopped.MediaPlayingState);
            Assert.Equal("Song", stopped.MediaInformation.Title);
            Assert.Null(stopped.MediaInformation.AlbumArtwork);

            // When the file is missing, the client is expected to report NotPlaying with no
            // MediaInformation.
            File.Delete(TrackFile);
            var none = client.GetCurrentPlayState();
            Assert.Equal(MediaPlayingState.NotPlaying, none.MediaPlayingState);
            Assert.Null(none.MediaInformation);
            client.Dispose();
            Assert.True(client.IsDisposed);
        }

        [Fact]
        public void ChangingTheTrackRaisesUpdateState()
        {
            SetTrack("state=playing\nname=First\n");
            var client = new TweetLiveItunesClient();
            client.Initialize();
            var updated = new ManualResetEvent(false);
            PlayState received = null;
            // The handler is attached after Initialize. The change made on the next line must be
            // noticed without another GetCurrentPlayState call.
            client.UpdateState += (sender, e) => { received = e.PlayState; updated.Set(); };
            SetTrack("state=playing\nname=Second\nartist=Other\n");
            // The test waits up to 5000 ms for the event, then fails.
            Assert.True(updated.WaitOne(5000));
            Assert.Equal("Second", received.MediaInformation.Title);
            Assert.Equal("Other", received.MediaInformation.Artist);
            client.Dispose();
        }

        [Fact]
        public void MediaInformationEqualityAndDisposal()
        {
            var a = new MediaInformation("AA", "Album", null, "Artist", "Title", "Pop", null);
            var artwork = new Bitmap(4, 4);
            var b = new MediaInformation("AA", "Album", artwork, "Artist", "Title", "Rock", null);
            // The two values differ only in artwork and genre (Pop vs Rock), so InformationEquals
            // is expected to ignore both fields.
            Assert.True(a.InformationEquals(b));
            Assert.False(a.InformationEquals(new MediaInformation("AA", "Album", null, "Artist", "Other", "Pop", null)));
            // A different Url alone is enough to make the values unequal.
            Assert.False(a.InformationEquals(new MediaInformation("AA", "Album", null, "Artist", "Title", "Pop", "http://x.example/")));
            new PlayState(DateTime.Now, null, MediaPlayingState.Playing, b).Dispose();
            // Disposing the PlayState disposed b's bitmap, so reading Width on the disposed GDI+
            // image throws.
            Assert.Throws<ArgumentException>(() => artwork.Width);
            // A PlayState with null information must dispose without throwing.
            new PlayState(DateTime.Now, null, MediaPlayingState.NotPlaying, null).Dispose();
        }
    }
}
