using System;

namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// <see cref="PlayStateClientEventHandler">PlayStateClient</see> イベントを処理するメソッドを表します。
    /// </summary>
    /// <param name="sender">イベントのソースを表す <see cref="Object"/>。</param>
    /// <param name="e">イベント データを格納しているイベント引数。</param>
    public delegate void PlayStateClientEventHandler(object sender, PlayStateClientEventArgs e);
}
