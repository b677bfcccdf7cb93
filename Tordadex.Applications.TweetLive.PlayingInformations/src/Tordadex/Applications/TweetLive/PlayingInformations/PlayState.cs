using System;

using Tordadex.Applications.TweetLive.PlayingInformations.Itunes;

namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// プレイの状況を表すクラスです。
    /// </summary>
    public class PlayState : IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never changed, so a PlayState is a snapshot of the
        /// moment it was taken.
        /// </summary>
        private DateTime acquisitionDateTime;

        /// <summary>
        /// The client that produced this snapshot; disposing the PlayState never disposes it.
        /// </summary>
        private IPlayStateClient source;

        private MediaPlayingState mediaPlayingState;

        /// <summary>
        /// May be null, for instance when no track is current; Dispose checks for that.
        /// </summary>
        private MediaInformation mediaInformation;

        /// <summary>
        /// この情報を取得した日時を表す <see cref="DateTime">DateTime オブジェクト</see>を取得します。
        /// </summary>
        public DateTime AcquisitionDateTime { get { return acquisitionDateTime; } }

        /// <summary>
        /// この情報の取得に用いたクライアントのインスタンスを取得します。
        /// </summary>
        public IPlayStateClient Source { get { return source; } }

        /// <summary>
        /// この情報のメディアの再生状態を表す値を取得します。
        /// </summary>
        public MediaPlayingState MediaPlayingState { get { return mediaPlayingState; } }

        /// <summary>
        /// この情報に付随する、再生メディアの情報を取得します。
        /// </summary>
        public MediaInformation MediaInformation { get { return mediaInformation; } }

        /// <summary>
        /// <see cref="PlayState"/> オブジェクトの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="acquisitionDateTime">この情報を取得した日時を表す <see cref="DateTime">DateTime オブジェクト</see>。</param>
        /// <param name="source">この情報の取得に用いたクライアントのインスタンス。</param>
        /// <param name="mediaPlayingState">メディアの再生状態。</param>
        /// <param name="mediaInformation">メディアの情報。</param>
        public PlayState(DateTime acquisitionDateTime, IPlayStateClient source, MediaPlayingState mediaPlayingState, MediaInformation mediaInformation)
        {
            // Arguments are stored as given, with no null checks, so callers decide whether state
            // and information are consistent.
            this.acquisitionDateTime = acquisitionDateTime;
            this.source = source;
            this.mediaPlayingState = mediaPlayingState;
            this.mediaInformation = mediaInformation;
        }

        /// <summary>
        /// 現在の <see cref="PlayState"/> クラスのデータ メンバ (アンマネージ リソース) を破棄します。
        /// </summary>
        public void Dispose()
        {
            // Only the media information owns an unmanaged resource (its artwork image); the
            // source client is not disposed here because other snapshots share it.
            if (mediaInformation != null)
            {
                mediaInformation.Dispose();
            }
        }
    }
}
