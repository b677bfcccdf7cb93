using System.Runtime.InteropServices;

using iTunesLib;

namespace Tordadex.Applications.TweetLive.PlayingInformations.Itunes
{
    public partial class TweetLiveItunesClient
    {
        /// <summary>
        /// iTunes に接続し、プレイ状況のイベントの受信を開始します。
        /// </summary>
        public void Initialize()
        {
            itunes = new iTunesApp();
            // These four handlers must match the four that releaseITCom removes.
            itunes.OnPlayerPlayEvent += Itunes_OnPlayerPlayEvent;
            itunes.OnPlayerStopEvent += Itunes_OnPlayerStopEvent;
            itunes.OnPlayerPlayingTrackChangedEvent += Itunes_OnPlayerPlayingTrackChangedEvent;
            itunes.OnAboutToPromptUserToQuitEvent += Itunes_OnAboutToPromptUserToQuitEvent;
        }

        /// <summary>
        /// イベントの受信を止め、iTunes の COM オブジェクトを解放します。
        /// </summary>
        private void releaseITCom()
        {
            // Returning early makes a second release, such as Dispose after the quit event, do
            // nothing.
            if (itunes == null)
            {
                return;
            }
            itunes.OnPlayerPlayEvent -= Itunes_OnPlayerPlayEvent;
            itunes.OnPlayerStopEvent -= Itunes_OnPlayerStopEvent;
            itunes.OnPlayerPlayingTrackChangedEvent -= Itunes_OnPlayerPlayingTrackChangedEvent;
            itunes.OnAboutToPromptUserToQuitEvent -= Itunes_OnAboutToPromptUserToQuitEvent;
            if (Marshal.IsComObject(itunes))
            {
                // Dropping the wrapper's reference lets iTunes exit instead of staying alive for
                // this process.
                Marshal.ReleaseComObject(itunes);
            }
            // After this, GetCurrentPlayState throws as it does before Initialize, until
            // Initialize runs again.
            itunes = null;
        }
    }
}
