using System;

namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// プレイ状況に関するイベントに情報を追加する、イベント引数を表します。
    /// </summary>
    public class PlayStateClientEventArgs : EventArgs
    {
        /// <summary>
        /// Null when the parameterless constructor is used, so handlers must check before reading
        /// it.
        /// </summary>
        private PlayState playState;

        /// <summary>
        /// プレイ状況の情報を取得します。
        /// </summary>
        public PlayState PlayState { get { return playState; } }

        /// <summary>
        /// <see cref="PlayStateClientEventArgs"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public PlayStateClientEventArgs()
        {
            playState = null;
        }

        /// <summary>
        /// <see cref="PlayStateClientEventArgs"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="playState">プレイ状況の情報。</param>
        public PlayStateClientEventArgs(PlayState playState)
            : this()
        {
            // The arguments hold a reference to the snapshot; they do not take ownership or
            // dispose it.
            this.playState = playState;
        }
    }
}
