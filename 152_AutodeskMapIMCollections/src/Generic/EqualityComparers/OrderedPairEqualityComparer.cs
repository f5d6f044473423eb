namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// <see cref="Autodesk.Map.IM.Collections.Generic.OrderedPair{T}"/> の同等性を判定する比較子です。値によって同等性を判定します。
    /// </summary>
    /// <typeparam name="T">組の要素の型です。</typeparam>
    public sealed class OrderedPairEqualityComparer<T> : IEqualityComparer<OrderedPair<T>>
    {
        private readonly IEqualityComparer<T> _comparer;

        /// <summary>
        /// <see cref="Autodesk.Map.IM.Collections.Generic.OrderedPair{T}"/> の同等性を判定する比較子のインスタンスを初期化します。
        /// </summary>
        /// <param name="comparer">要素の比較子です。</param>
        public OrderedPairEqualityComparer(IEqualityComparer<T> comparer)
        {
            // Checked only in debug builds. In other builds a null comparer fails on first use.
            Debug.Assert(comparer != null);
            _comparer = comparer;
        }

        /// <summary>
        /// 指定の <see cref="Autodesk.Map.IM.Collections.Generic.OrderedPair{T}"/> が同じかどうかを判定します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>同じであれば <see langword="true"/> です。</returns>
        public bool Equals(OrderedPair<T> x, OrderedPair<T> y)
        {
            return _comparer.Equals(x.First, y.First) && _comparer.Equals(x.Second, y.Second);
        }

        /// <summary>
        /// 指定の <see cref="Autodesk.Map.IM.Collections.Generic.OrderedPair{T}"/> に対するハッシュコードを返します。
        /// </summary>
        /// <param name="obj">対象の組です。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(OrderedPair<T> obj)
        {
            int hash1 = _comparer.GetHashCode(obj.First);
            int hash2 = _comparer.GetHashCode(obj.Second);
            // Swapping the halves of the first hash makes order matter: hashes (1, 2) give
            // 0x00010002, while (2, 1) give 0x00020001.
            uint swapped1 = unchecked((uint)hash1);
            swapped1 = (swapped1 >> 16) | (swapped1 << 16);
            return unchecked((int)swapped1) ^ hash2;
        }
    }
}
