namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 参照比較を用いて参照の同等性を判定します。
    /// </summary>
    /// <typeparam name="T">比較する参照の型です。</typeparam>
    public sealed class ReferenceEqualityComparer<T> : IEqualityComparer<T> where T : class
    {
        private static ReferenceEqualityComparer<T> instance;

        /// <summary>
        /// 同等性の判定に使用する既定の比較子です。
        /// </summary>
        public static ReferenceEqualityComparer<T> Instance
        {
            get
            {
                if (instance == null)
                {
                    // Racing threads may each build an instance. Only the first one stored is
                    // kept, and the field read below returns it.
                    System.Threading.Interlocked.CompareExchange(ref instance, new ReferenceEqualityComparer<T>(), null);
                }
                return instance;
            }
        }

        private ReferenceEqualityComparer()
        {
        }

        /// <summary>
        /// 指定の同等の対象が同じかどうかを判定します。参照が等しければ <see langword="true"/> を、そうでなければ <see langword="false"/> を返します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>参照が等しければ <see langword="true"/> です。</returns>
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        /// <summary>
        /// 指定のオブジェクトに対するハッシュコードを返します。
        /// </summary>
        /// <param name="obj">対象のオブジェクトです。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(T obj)
        {
            // An identity hash that ignores any overridden GetHashCode, matching ReferenceEquals
            // in Equals.
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
