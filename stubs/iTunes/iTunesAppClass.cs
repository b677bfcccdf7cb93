// Stand-in for the iTunes application, which can't run here (no COM, no iTunes).
// It plays the player from a key=value text file named by the environment variable ITUNES_STANDIN:
//   state=playing|stopped, name, artist, album, genre, artwork=<path of a .png, .jpg or .bmp file>
// No file or no name: no current track. The file is polled; a changed name raises
// OnPlayerPlayingTrackChangedEvent and a changed state OnPlayerPlayEvent or OnPlayerStopEvent.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace iTunesLib
{
    /// <summary>
    /// Fakes the iTunes player from a text file that is reread on every access: CurrentTrack and
    /// PlayerState each call ReadPlayer afresh, and Value counts a missing or empty entry as null.
    /// The constructor records the current name and state, so only later changes raise events. A
    /// timer then polls every 200 ms, and PollOnce compares each read against the recorded values;
    /// when both differ in one tick, the track-changed event comes before the play or stop event.
    /// OnAboutToPromptUserToQuitEvent is never raised here, unlike in iTunes, which raises it when
    /// quitting.
    /// </summary>
    public class iTunesAppClass : iTunesApp
    {
        private Timer watcher;
        private readonly object polling = new object();
        private string lastName;
        private string lastState;

        public event _IiTunesEvents_OnPlayerPlayEventEventHandler OnPlayerPlayEvent;
        public event _IiTunesEvents_OnPlayerStopEventEventHandler OnPlayerStopEvent;
        public event _IiTunesEvents_OnPlayerPlayingTrackChangedEventEventHandler OnPlayerPlayingTrackChangedEvent;
        public event _IiTunesEvents_OnAboutToPromptUserToQuitEventEventHandler OnAboutToPromptUserToQuitEvent;

        public iTunesAppClass()
        {
            var values = ReadPlayer();
            lastName = Value(values, "name");
            lastState = Value(values, "state");
            watcher = new Timer(state => Poll(), null, 200, 200);
        }

        public IITTrack CurrentTrack
        {
            get
            {
                var values = ReadPlayer();
                return Value(values, "name") == null ? null : new StandInTrack(values);
            }
        }

        public ITPlayerState PlayerState
        {
            get
            {
                return Value(ReadPlayer(), "state") == "playing" ? ITPlayerState.ITPlayerStatePlaying : ITPlayerState.ITPlayerStateStopped;
            }
        }

        private static Dictionary<string, string> ReadPlayer()
        {
            var values = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("ITUNES_STANDIN");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                {
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }
            return values;
        }

        private static string Value(Dictionary<string, string> values, string key)
        {
            string value;
            return values.TryGetValue(key, out value) && value != "" ? value : null;
        }

        private void Poll()
        {
            // A tick that comes while the last one is still raising its events is skipped.
            if (!Monitor.TryEnter(polling))
            {
                return;
            }
            try
            {
                PollOnce();
            }
            finally
            {
                Monitor.Exit(polling);
            }
        }

        private void PollOnce()
        {
            Dictionary<string, string> values;
            try
            {
                values = ReadPlayer();
            }
            catch (IOException)
            {
                return; // being written; read again on the next tick
            }
            string name = Value(values, "name");
            string state = Value(values, "state");
            object track = name == null ? null : new StandInTrack(values);
            if (name != lastName)
            {
                lastName = name;
                OnPlayerPlayingTrackChangedEvent?.Invoke(track);
            }
            if (state != lastState)
            {
                lastState = state;
                if (state == "playing")
                    OnPlayerPlayEvent?.Invoke(track);
                else
                    OnPlayerStopEvent?.Invoke(track);
            }
        }

        private class StandInTrack : IITTrack
        {
            public StandInTrack(Dictionary<string, string> values)
            {
                Name = Value(values, "name");
                Artist = Value(values, "artist");
                Album = Value(values, "album");
                Genre = Value(values, "genre");
                string artwork = Value(values, "artwork");
                Artwork = new StandInArtworkCollection(artwork == null ? new IITArtwork[0] : new IITArtwork[] { new StandInArtwork(artwork) });
            }

            public string Name { get; set; }
            public string Album { get; set; }
            public string Artist { get; set; }
            public string Genre { get; set; }
            public IITArtworkCollection Artwork { get; private set; }
        }

        private class StandInArtworkCollection : IITArtworkCollection
        {
            private IITArtwork[] artworks;

            public StandInArtworkCollection(IITArtwork[] artworks)
            {
                this.artworks = artworks;
            }

            public int Count { get { return artworks.Length; } }

            public IEnumerator GetEnumerator()
            {
                return artworks.GetEnumerator();
            }
        }

        private class StandInArtwork : IITArtwork
        {
            private string path;

            public StandInArtwork(string path)
            {
                this.path = path;
            }

            public ITArtworkFormat Format
            {
                get
                {
                    switch (Path.GetExtension(path).ToLowerInvariant())
                    {
                        case ".png": return ITArtworkFormat.ITArtworkFormatPNG;
                        case ".jpg":
                        case ".jpeg": return ITArtworkFormat.ITArtworkFormatJPEG;
                        case ".bmp": return ITArtworkFormat.ITArtworkFormatBMP;
                        default: return ITArtworkFormat.ITArtworkFormatUnknown;
                    }
                }
            }

            public void SaveArtworkToFile(string filePath)
            {
                File.Copy(path, filePath, true);
            }
        }
    }
}
