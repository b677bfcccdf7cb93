/*
 * Converts any System.Array into a string array by calling ToString on each element. An
 * extension-method form forwards to the static one.
 */
using System;

namespace Tordadex
{
    /// <summary>
    /// 配列の操作に関する汎用サービスを提供します。
    /// </summary>
    public static class ArrayServices
    {
        /// <summary>
        /// System.Arrayを配列の各Valueの文字列表現を保有したSystem.String型の配列に変換します。
        /// </summary>
        /// <param name="source">変換元となるSystem.Array配列</param>
        /// <returns>変換後配列</returns>
        public static string[] ToStringArray(Array source)
        {
            string[] ret = new string[source.Length];

            for (int i = 0; i < source.Length; i++)
            {
                // GetValue(int) takes a single index, so source must be one-dimensional. A null
                // element makes the ToString call throw NullReferenceException.
                ret[i] = source.GetValue(i).ToString();
            }

            return ret;
        }
    }

    /// <summary>
    /// 配列の操作に関する拡張メソッドを提供します。
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// System.Arrayを配列の各Valueの文字列表現を保有したSystem.String型の配列に変換します。
        /// </summary>
        /// <param name="source">変換元となるSystem.Array配列</param>
        /// <returns>変換後配列</returns>
        public static string[] ToStringArray(this Array source)
        {
            // Lets callers write array.ToStringArray() with the same behaviour as the static call.
            return ArrayServices.ToStringArray(source);
        }

    }
}
