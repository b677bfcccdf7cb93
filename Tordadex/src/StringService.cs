/*
 * Classifies characters as half-width or full-width by their Shift_JIS byte count: one byte is
 * half-width and anything else is full-width. The string checks compare a string's total byte
 * count with its character count. The extension classes forward to the static ones so DebugConsole
 * can call these checks on strings and chars directly.
 */
using System.Text;

namespace Tordadex
{
    /// <summary>
    /// 文字列の操作に関する汎用サービスを提供します。
    /// </summary>
    public static class StringService
    {
        //Shift-JIS
        internal static Encoding sjisEnc;

        static StringService()
        {
            // If the runtime cannot supply Shift_JIS, GetEncoding throws here and every member of
            // this class fails with TypeInitializationException.
            sjisEnc = Encoding.GetEncoding("Shift_JIS");
        }

        /// <summary>
        /// 指定した文字列が全角文字のみで表現されているか否かを取得します。
        /// </summary>
        /// <param name="str">検査する文字列</param>
        public static bool IsFullWidth(string str)
        {
            // Example: "ＡＢ" is 2 characters and 4 bytes, so the result is true. "Aあ" is 3 bytes
            // for 2 characters, so both width checks return false. An empty string is 0 bytes, so
            // both return true.
            if (sjisEnc.GetByteCount(str) == str.Length * 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定した文字列が半角文字のみで表現されているか否かを取得します。
        /// </summary>
        /// <param name="str">検査する文字列</param>
        public static bool IsHalfWidth(string str)
        {
            if (sjisEnc.GetByteCount(str) == str.Length)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定した文字列の文字数(全角：2文字，半角：1文字でカウント)を返します。
        /// </summary>
        /// <param name="str">検査する文字列</param>
        public static int GetByteCharCount(string str)
        {
            // DebugConsole's alignment helpers use this count as the message's column width.
            return sjisEnc.GetByteCount(str);
        }
    }

    /// <summary>
    /// 文字列の操作に関する拡張メソッドを提供します。
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 指定した文字列が全角文字のみで表現されているか否かを取得します。
        /// </summary>
        /// <param name="str">検査する文字列</param>
        public static bool IsFullWidth(this string str)
        {
            return StringService.IsFullWidth(str);
        }

        /// <summary>
        /// 指定した文字列が半角文字のみで表現されているか否かを取得します。
        /// </summary>
        /// <param name="str">検査する文字列</param>
        public static bool IsHalfWidth(this string str)
        {
            return StringService.IsHalfWidth(str);
        }

        /// <summary>
        /// 指定した文字列の文字数(全角：2文字，半角：1文字でカウント)を返します。
        /// </summary>
        /// <param name="str">検査する文字列</param>
        public static int GetByteCharCount(this string str)
        {
            return StringService.GetByteCharCount(str);
        }
    }

    /// <summary>
    /// 文字の操作に関する汎用サービスを提供します。
    /// </summary>
    public static class CharService
    {
        /// <summary>
        /// 指定した文字が半角文字で表現されているか否かを取得します。
        /// </summary>
        /// <param name="c">検査する文字</param>
        public static bool IsHalfWidth(char c)
        {
            // Exactly one encoded byte means half-width.
            if (StringService.sjisEnc.GetByteCount(new char[] { c }) == 1)
            {
                return true;
            }
            return false;            
        }
    }

    /// <summary>
    /// 文字の操作に関する拡張メソッドを提供します。
    /// </summary>
    public static class CharExtension
    {
        /// <summary>
        /// 指定した文字が全角文字で表現されているか否かを取得します。
        /// </summary>
        /// <param name="chr">検査する文字</param>
        public static bool IsFullWidth(this char chr)
        {
            // Defined as the opposite of IsHalfWidth, so any char that does not encode to exactly
            // one byte counts as full-width.
            return !CharService.IsHalfWidth(chr);
        }

        /// <summary>
        /// 指定した文字が半角文字で表現されているか否かを取得します。
        /// </summary>
        /// <param name="chr">検査する文字</param>
        public static bool IsHalfWidth(this char chr)
        {
            return CharService.IsHalfWidth(chr);
        }
    }
}
