using System.Drawing;

namespace Tordadex.Applications.TweetLive.AccountSystem
{
    /// <summary>
    /// アカウントを作成できるサービスのクライアントを表します。
    /// </summary>
    public interface ITweetLiveClient
    {
        /// <summary>
        /// サービスの名前を取得します。
        /// </summary>
        string ServiceName { get; }

        /// <summary>
        /// サービスのアドレスを取得します。
        /// </summary>
        string ServiceUrl { get; }

        /// <summary>
        /// サービスのアイコンを取得します。アイコンがない場合は null です。
        /// </summary>
        Image GetServiceIcon();

        /// <summary>
        /// サービスにサインインしてアカウントを作成します。中断された場合は null を返します。
        /// </summary>
        ITweetLiveAccount CreateAccount();
    }

    /// <summary>
    /// サービスのアカウントを表します。
    /// </summary>
    public interface ITweetLiveAccount
    {
        /// <summary>
        /// アカウントの名前を取得します。
        /// </summary>
        string Name { get; }
    }
}
