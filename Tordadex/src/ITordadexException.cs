namespace Tordadex
{
    /// <summary>
    /// Tordadexライブラリの例外であることを示すマーカーインターフェイスです。
    /// </summary>
    public interface ITordadexException
    {
    }

    /// <summary>
    /// 致命的な例外であることを示すマーカーインターフェイスです。
    /// </summary>
    public interface ITordadexCriticalException
    {
    }

    /// <summary>
    /// 入出力に関する例外であることを示すマーカーインターフェイスです。
    /// </summary>
    public interface ITordadexIOException
    {
    }
}
