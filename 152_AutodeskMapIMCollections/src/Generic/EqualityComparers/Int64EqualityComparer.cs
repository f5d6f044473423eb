namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System.Collections.Generic;

    /// <summary>
    /// 値による比較を用いて <see cref="System.Int64"/> 型の値の同等性を判定します。
    /// </summary>
    public sealed class Int64EqualityComparer : IEqualityComparer<long>
    {
        private static Int64EqualityComparer instance;

        /// <summary>
        /// 同等性の判定に使用する既定の比較子です。
        /// </summary>
        public static Int64EqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    // Racing threads may each build an instance. Only the first one stored is kept
                    // and returned.
                    System.Threading.Interlocked.CompareExchange(ref instance, new Int64EqualityComparer(), null);
                }
                return instance;
            }
        }

        private Int64EqualityComparer()
        {
        }

        /// <summary>
        /// 指定の同等の対象が同じかどうかを判定します。値が等しければ <see langword="true"/> を、そうでなければ <see langword="false"/> を返します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>値が等しければ <see langword="true"/> です。</returns>
        public bool Equals(long x, long y)
        {
            return x == y;
        }

        /// <summary>
        /// 指定のオブジェクトに対するハッシュコードを返します。
        /// </summary>
        /// <param name="value">対象の値です。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(long value)
        {
            // The low 32 bits are XORed with the high 32 bits. 5 gives 5, but 0x100000001 gives 0,
            // and -1 gives 0 like 0 does.
            return (int)value ^ (int)(value >> 32);
        }
    }
}
