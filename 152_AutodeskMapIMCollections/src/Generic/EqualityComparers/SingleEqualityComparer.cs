namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System.Collections.Generic;

    /// <summary>
    /// 値による比較を用いて <see cref="System.Single"/> 型の値の同等性を判定します。
    /// </summary>
    public sealed class SingleEqualityComparer : IEqualityComparer<float>
    {
        private static SingleEqualityComparer instance;

        /// <summary>
        /// 同等性の判定に使用する既定の比較子です。
        /// </summary>
        public static SingleEqualityComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref instance, new SingleEqualityComparer(), null);
                }
                return instance;
            }
        }

        private SingleEqualityComparer()
        {
        }

        /// <summary>
        /// 指定の同等の対象が同じかどうかを判定します。値が等しければ <see langword="true"/> を、そうでなければ <see langword="false"/> を返します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>値が等しければ <see langword="true"/> です。</returns>
        public bool Equals(float x, float y)
        {
            // NaN never equals itself under ==, so all NaNs are treated as equal here. Otherwise a
            // NaN key could never be found again.
            return float.IsNaN(x) ? float.IsNaN(y) : x == y;
        }

        /// <summary>
        /// 指定のオブジェクトに対するハッシュコードを返します。
        /// </summary>
        /// <param name="value">対象の値です。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(float value)
        {
            // Every NaN gets one fixed hash, matching Equals, which treats all NaNs as equal.
            return float.IsNaN(value) ? -638718637 : value.GetHashCode();
        }
    }
}
