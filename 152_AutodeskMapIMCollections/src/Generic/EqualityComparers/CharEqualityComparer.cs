namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System.Collections.Generic;

    /// <summary>
    /// 値による比較を用いて <see cref="System.Char"/> 型の値の同等性を判定します。
    /// </summary>
    public sealed class CharEqualityComparer : IEqualityComparer<char>
    {
        private static CharEqualityComparer instance;

        /// <summary>
        /// 同等性の判定に使用する既定の比較子です。
        /// </summary>
        public static CharEqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    // Racing threads may each build an instance. Only the first one stored is kept
                    // and returned.
                    System.Threading.Interlocked.CompareExchange(ref instance, new CharEqualityComparer(), null);
                }
                return instance;
            }
        }

        private CharEqualityComparer()
        {
        }

        /// <summary>
        /// 指定の同等の対象が同じかどうかを判定します。値が等しければ <see langword="true"/> を、そうでなければ <see langword="false"/> を返します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>値が等しければ <see langword="true"/> です。</returns>
        public bool Equals(char x, char y)
        {
            return x == y;
        }

        /// <summary>
        /// 指定のオブジェクトに対するハッシュコードを返します。
        /// </summary>
        /// <param name="value">対象の値です。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(char value)
        {
            // The UTF-16 code unit, 0 to 65535, is the hash, so distinct chars never collide.
            return value;
        }
    }
}
