namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System.Collections.Generic;

    /// <summary>
    /// 値による比較を用いて <see cref="System.Int32"/> 型の値の同等性を判定します。
    /// </summary>
    public sealed class Int32EqualityComparer : IEqualityComparer<int>
    {
        private static Int32EqualityComparer instance;

        /// <summary>
        /// 同等性の判定に使用する既定の比較子です。
        /// </summary>
        public static Int32EqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    // Racing threads may each build an instance. Only the first one stored is kept
                    // and returned.
                    System.Threading.Interlocked.CompareExchange(ref instance, new Int32EqualityComparer(), null);
                }
                return instance;
            }
        }

        private Int32EqualityComparer()
        {
        }

        /// <summary>
        /// 指定の同等の対象が同じかどうかを判定します。値が等しければ <see langword="true"/> を、そうでなければ <see langword="false"/> を返します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>値が等しければ <see langword="true"/> です。</returns>
        public bool Equals(int x, int y)
        {
            return x == y;
        }

        /// <summary>
        /// 指定のオブジェクトに対するハッシュコードを返します。
        /// </summary>
        /// <param name="value">対象の値です。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(int value)
        {
            // The value is its own hash, so distinct ints never collide.
            return value;
        }
    }
}
