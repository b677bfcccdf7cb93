using System;
using System.Drawing;

namespace Tordadex.Applications.TweetLive.PlayingInformations
{
    /// <summary>
    /// プレイ状態の監視を行う機能を定義します。
    /// </summary>
    public interface IPlayStateClient : IDisposable
    {
        /// <summary>
        /// クライアントの名称を表す値を取得します。
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 現在のインスタンスが破棄されたかどうかを表す値を取得します。
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// プレイ状況の情報が更新されたときに発生するイベントです。
        /// </summary>
        event PlayStateClientEventHandler UpdateState;

        /// <summary>
        /// クライアントを初期化します。
        /// </summary>
        void Initialize();

        /// <summary>
        /// 現在のプレイ状況を <see cref="PlayState"/> オブジェクトとして取得します。
        /// </summary>
        /// <returns>プレイ状況を表す <see cref="PlayState">PlayState オブジェクト</see>。</returns>
        PlayState GetCurrentPlayState();

        /// <summary>
        /// クライアントアドオンの画像アイコンを取得します。
        /// </summary>
        /// <returns>クライアントアドオンの画像アイコンを表す <see cref="Image">Image オブジェクト</see>。</returns>
        Image GetClientIcon();
    }
}
