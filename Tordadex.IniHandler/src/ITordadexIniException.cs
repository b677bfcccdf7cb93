namespace Tordadex.IniHandler
{
    /// <summary>
    /// IniHandlerの例外であることを示すマーカーインターフェイスです。
    /// </summary>
    public interface ITordadexIniException
    {
    }
}
