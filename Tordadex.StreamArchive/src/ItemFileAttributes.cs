/*
 * Bit flags stored in a ushort and combined with bitwise OR; value 1 is unused, so ReadOnly starts
 * at 2, and 16384 is the highest defined bit.
 */
using System;

namespace Tordadex.StreamArchive
{
    [Flags()]
    public enum ItemFileAttributes : ushort
    {
        /// <summary>
        /// 属性なし
        /// </summary>
        NoAttribute = 0,
        /// <summary>
        /// 読み取り専用
        /// </summary>
        ReadOnly = 2,
        /// <summary>
        /// 隠し
        /// </summary>
        Hide = 4,
        /// <summary>
        /// システム
        /// </summary>
        System = 8,
        /// <summary>
        /// 解凍不要のため、ストリームあるデータのほうが都合がいい場合に使われます。
        /// </summary>
        CannotExtract = 16,
        RunElevate = 32,
        /// <summary>
        /// The reserved and extension members only fix bit positions 64 through 16384; this enum
        /// gives them no meaning.
        /// </summary>
        ReservedFlag1 = 64,
        ReservedFlag2 = 128,
        ReservedFlag3 = 256,
        ExtensionFlag1 = 512,
        ExtensionFlag2 = 1024,
        ExtensionFlag3 = 2048,
        ExtensionFlag4 = 4096,
        ExtensionFlag5 = 8192,
        ExtensionFlag6 = 16384,
    }
}
