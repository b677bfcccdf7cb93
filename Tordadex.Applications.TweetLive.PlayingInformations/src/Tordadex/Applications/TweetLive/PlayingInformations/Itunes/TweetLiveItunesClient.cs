/*
 * Turns the state of a running iTunes instance, reached through COM, into PlayState snapshots,
 * either on request through GetCurrentPlayState or pushed to UpdateState subscribers when the
 * player's play, stop or track-changed callbacks fire. Each snapshot reads the current track and
 * picks Playing, Pause or NotPlaying from the player state. When the track has artwork, the first
 * image is written to a file in the temporary directory, loaded and scaled to 400 by 400 pixels.
 * The quit-prompt callback and Dispose both hand off to releaseITCom.
 */
using System;
using System.IO;
using System.Drawing;

using iTunesLib;

namespace Tordadex.Applications.TweetLive.PlayingInformations.Itunes
{
    /// <summary>
    /// iTunes のライブラリからプレイ状況を取得する機能を提供します。
    /// </summary>
    public partial class TweetLiveItunesClient : IPlayStateClient
    {
        /// <summary>
        /// Becomes true in Dispose; GetCurrentPlayState does not consult it.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// COM handle to the running iTunes application; it is null from the constructor onward
        /// until assigned, and every player query in GetCurrentPlayState goes through it.
        /// </summary>
        private iTunesApp itunes;

        /// <summary>
        /// Folder that receives the artwork files; it is kept without a trailing backslash when
        /// assigned through TemporaryDirectory.
        /// </summary>
        private string temporaryDirectory;

        /// <summary>
        /// Per-instance lock object that lets only one thread at a time run the track and artwork
        /// section of GetCurrentPlayState.
        /// </summary>
        private object locker;

        private PlayState previousPlayState;

        /// <summary>
        /// クライアントの名称を表す値を取得します。
        /// </summary>
        public string Name { get { return "iTunes"; } }

        /// <summary>
        /// 現在のインスタンスが破棄されたかどうかを表す値を取得します。
        /// </summary>
        public bool IsDisposed { get { return isDisposed; } }

        /// <summary>
        /// このクライアントで使用する一時ディレクトリを表す値を取得または設定します。
        /// </summary>
        public string TemporaryDirectory
        {
            get
            {
                return temporaryDirectory;
            }
            set
            {
                string trimmed = value;
                // Drops a single trailing backslash, so C:\cache\ is stored as C:\cache.
                if (trimmed[trimmed.Length - 1] == '\\')
                {
                    trimmed = trimmed.Substring(0, trimmed.Length - 1);
                }
                // The existence check runs on the value as passed. A missing folder throws before
                // the assignment, so the previous directory stays in use.
                if (!Directory.Exists(value))
                {
                    throw new DirectoryNotFoundException("TweetLiveItunesClientの一時使用ディレクトリとして指定されたディレクトリが見つかりません。\n" + trimmed);
                }
                temporaryDirectory = trimmed;
            }
        }

        /// <summary>
        /// プレイ状況の情報が更新されたときに発生するイベントです。
        /// </summary>
        public event PlayStateClientEventHandler UpdateState;

        /// <summary>
        /// The initializer for <see cref="TweetLiveItunesClient">class TweetLiveItunesClient</see>
        /// </summary>
        public TweetLiveItunesClient()
        {
            isDisposed = false;
            itunes = null;
            // Default artwork folder under the user's local application data. It is created here
            // if absent, so the save step can write into it without checking.
            temporaryDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "a32kita", "TweetLive", "it_aw_cache");
            if (!Directory.Exists(temporaryDirectory))
            {
                Directory.CreateDirectory(temporaryDirectory);
            }
            locker = new object();
            previousPlayState = null;

            // An empty handler is attached so executeUpdateEvent can invoke UpdateState without a
            // null check, even when nothing has subscribed.
            UpdateState = delegate { return; };
        }

        private void Itunes_OnAboutToPromptUserToQuitEvent()
        {
            releaseITCom();
        }

        /// <summary>
        /// The play, stop and track-changed callbacks all ignore their track argument and rebuild
        /// the whole state through GetCurrentPlayState.
        /// </summary>
        private void Itunes_OnPlayerPlayingTrackChangedEvent(object iTrack)
        {
            executeUpdateEvent();
        }

        private void Itunes_OnPlayerStopEvent(object iTrack)
        {
            executeUpdateEvent();
        }

        private void Itunes_OnPlayerPlayEvent(object iTrack)
        {
            executeUpdateEvent();
        }

        /// <summary>
        /// Builds the snapshot synchronously on the calling thread. This class keeps no reference
        /// to it, so disposing the PlayState and its artwork is left to the receivers.
        /// </summary>
        private void executeUpdateEvent()
        {
            UpdateState(this, new PlayStateClientEventArgs(GetCurrentPlayState()));
        }

        /// <summary>
        /// 現在のプレイ状況を <see cref="PlayState"/> オブジェクトとして取得します。
        /// </summary>
        /// <returns>プレイ状況を表す <see cref="PlayState">PlayState オブジェクト</see>。</returns>
        public PlayState GetCurrentPlayState()
        {
            // Unknown is only a starting value; both branches below overwrite it, so it is never
            // returned.
            MediaPlayingState mediaPlayingState = MediaPlayingState.Unknown;
            MediaInformation mediaInformation = null;
            // itunes is assigned by Initialize; before it, this line throws NullReferenceException.
            IITTrack track = itunes.CurrentTrack;


            // With no current track, no media information is built and the result carries null.
            if (track == null)
            {
                mediaPlayingState = MediaPlayingState.NotPlaying;
            }
            else
            {
                lock (locker)
                {
                    mediaPlayingState = MediaPlayingState.Playing;
                    // A track with a stopped player is paused.
                    if (itunes.PlayerState == ITPlayerState.ITPlayerStateStopped)
                    {
                        mediaPlayingState = MediaPlayingState.Pause;
                    }

                    Image artworkImage = null;
                    IITArtworkCollection artworkCollection = track.Artwork;
                    if ((artworkCollection != null)
                        && (artworkCollection.Count >= 1))
                    {
                        IITArtwork artwork = null;
                        // Only the first artwork entry is used; the loop exits after one item.
                        foreach (IITArtwork item in artworkCollection)
                        {
                            artwork = item;
                            break;
                        }

                        Action save
                            = delegate
                            {
                                // Picks one of ten file slots from the tick count. For example, a
                                // TickCount of 123457 gives 7, which D2 formats as artwork_07.
                                // Math.Abs keeps the slot non-negative after the tick count wraps
                                // to negative values.
                                int fileNumber = Math.Abs(Environment.TickCount) % 10;
                                string filePath = Path.Combine(temporaryDirectory, string.Format("artwork_{0:D2}", fileNumber));
                                // Only BMP, JPEG and PNG are saved. Any other format leaves
                                // artworkImage null, so the track gets no artwork.
                                if (artwork.Format == ITArtworkFormat.ITArtworkFormatBMP)
                                {
                                    filePath += ".bmp";
                                    artwork.SaveArtworkToFile(filePath);
                                    // Image.FromFile keeps the file open until the image is
                                    // disposed.
                                    artworkImage = Image.FromFile(filePath);
                                }
                                else if (artwork.Format == ITArtworkFormat.ITArtworkFormatJPEG)
                                {
                                    filePath += ".jpg";
                                    artwork.SaveArtworkToFile(filePath);
                                    artworkImage = Image.FromFile(filePath);
                                }
                                else if (artwork.Format == ITArtworkFormat.ITArtworkFormatPNG)
                                {
                                    filePath += ".png";
                                    artwork.SaveArtworkToFile(filePath);
                                    artworkImage = Image.FromFile(filePath);
                                }
                            };

                        // Up to three attempts are made. Each one re-runs save, which recomputes
                        // the slot from TickCount and so may pick a different file. After a third
                        // failure the track has no artwork.
                        try
                        {
                            save();
                        }
                        catch
                        {
                            try
                            {
                                save();
                            }
                            catch
                            {
                                try
                                {
                                    save();
                                }
                                catch
                                {
                                    artworkImage = null;
                                }
                            }
                        }

                        if (artworkImage != null)
                        {
                            // Scales to a fixed 400 by 400 whatever the source proportions; a 600
                            // by 300 image is stretched to a square.
                            Image resizedImage = new Bitmap(artworkImage, new Size(400, 400));
                            // Disposing the loaded image releases the file opened by
                            // Image.FromFile, so that slot can be written again; only the resized
                            // copy is passed on.
                            artworkImage.Dispose();
                            artworkImage = null;
                            GC.Collect();

                            artworkImage = resizedImage;
                        }
                    }

                    // The track artist is passed both as album artist and as artist, and the url
                    // is null. InformationEquals between two such objects therefore comes down to
                    // title, artist and album. The artwork is disposed through
                    // MediaInformation.Dispose.
                    mediaInformation
                        = new MediaInformation(
                            track.Artist,
                            track.Album,
                            artworkImage,
                            track.Artist,
                            track.Name,
                            track.Genre,
                            null
                        );
                }
            }

            // Read again after the lock so the final state follows the player: Stopped becomes
            // NotPlaying with no track and Pause with one, and fast-forward or rewind keep the
            // earlier value.
            if (itunes.PlayerState == ITPlayerState.ITPlayerStateStopped)
            {
                mediaPlayingState = track == null ? MediaPlayingState.NotPlaying : MediaPlayingState.Pause;
            }
            else if (itunes.PlayerState == ITPlayerState.ITPlayerStatePlaying)
            {
                mediaPlayingState = MediaPlayingState.Playing;
            }


            // DateTime.Now is local time taken after all COM reads, so it marks when the query
            // finished.
            return new PlayState(DateTime.Now, this, mediaPlayingState, mediaInformation);
        }

        /// <summary>
        /// クライアントアドオンの画像アイコンを取得します。
        /// </summary>
        /// <returns>クライアントアドオンの画像アイコンを表す <see cref="Image">Image オブジェクト</see>。</returns>
        public Image GetClientIcon()
        {
            return null;
        }

        /// <summary>
        /// 使用中のリソースを破棄します。
        /// </summary>
        public void Dispose()
        {
            // IsDisposed is set only after releaseITCom returns, so an exception there leaves it
            // false.
            releaseITCom();
            isDisposed = true;
        }
    }
}
