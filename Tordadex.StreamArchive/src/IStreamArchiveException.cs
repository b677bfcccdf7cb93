namespace Tordadex.StreamArchive
{
    /// <summary>
    /// StreamArchiveの例外であることを示すマーカーインターフェイスです。
    /// </summary>
    public interface IStreamArchiveException
    {
    }
}
