namespace Tordadex
{
    /// <summary>
    /// 数値計算を行うサービスを提供する静的クラスです。
    /// </summary>
    public static class ExMath
    {
        //整数のべき乗

        /// <summary>
        /// x の y 乗を計算します。
        /// </summary>
        /// <param name="x">基数</param>
        /// <param name="y">指数</param>
        public static int Pow(int x, int y)
        {
            int work = 1;
            // A negative or zero y returns 1; overflow wraps without warning because the context
            // is unchecked.
            for (int i = 0; i < y; i++)
            {
                work *= x;
            }
            return work;
        }

        /// <summary>
        /// x の y 乗を計算します。
        /// </summary>
        /// <param name="x">基数</param>
        /// <param name="y">指数</param>
        public static ulong Pow(ulong x, ulong y)
        {
            ulong work = 1;
            // Overflow wraps modulo 2^64; cost grows linearly with y.
            for (ulong i = 0; i < y; i++)
            {
                work *= x;
            }
            return work;
        }
    }
}
