using System.Runtime.CompilerServices;

namespace Tordadex.IO
{
    #region 列挙体

    /// <summary>
    /// BinaryConverterにおける、バイトオーダーを示します。
    /// </summary>
    public enum BinaryConverterByteOrder
    {
        /// <summary>
        /// ビッグエンディアン
        /// </summary>
        BigEndian,

        /// <summary>
        /// リトルエンディアン
        /// </summary>
        LittleEndian
    }

    #endregion
}
