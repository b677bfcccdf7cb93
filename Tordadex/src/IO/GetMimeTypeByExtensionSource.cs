using System.Web;

namespace Tordadex.IO
{
    #region 列挙体

    /// <summary>
    /// MIMEタイプの取得元を示します。
    /// </summary>
    public enum GetMimeTypeByExtensionSource
    {
        /// <summary>システムのレジストリリストから取得されました。</summary>
        SystemRegistry,
        /// <summary>既定のMIMEテーブルから取得されました。</summary>
        DefaultValue,
        /// <summary>ライブラリで定義された既定値から取得されました。</summary>
        LibraryValue,
        /// <summary>MIMEタイプは不明です。</summary>
        Unknown
    }

    #endregion
}
