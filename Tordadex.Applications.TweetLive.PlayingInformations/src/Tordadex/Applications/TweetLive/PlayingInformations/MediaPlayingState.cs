namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// 取得できるメディアの再生状態を表す値を定義します。
    /// </summary>
    public enum MediaPlayingState
    {
        /// <summary>
        /// 不明。
        /// </summary>
        Unknown = 2,

        /// <summary>
        /// 停止中。
        /// </summary>
        NotPlaying = 4,

        /// <summary>
        /// 再生中。
        /// </summary>
        Playing = 8,

        /// <summary>
        /// 一時停止中。
        /// </summary>
        Pause = 16
    }
}
