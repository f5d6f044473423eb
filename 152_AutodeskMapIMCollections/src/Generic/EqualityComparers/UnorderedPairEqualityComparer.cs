/*
 * Compares pairs without regard to order: two pairs match when their elements match in either
 * order under the element comparer supplied at construction, and the hash is built so that
 * swapping First and Second leaves it unchanged.
 */
namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    /// <summary>
    /// <see cref="Autodesk.Map.IM.Collections.Generic.UnorderedPair{T}"/> の同等性を判定する比較子です。値によって同等性を判定します。順序に関わらず組が同じであれば同等と判定します。
    /// </summary>
    /// <typeparam name="T">組の要素の型です。</typeparam>
    public sealed class UnorderedPairEqualityComparer<T> : IEqualityComparer<UnorderedPair<T>>
    {
        private readonly IEqualityComparer<T> _comparer;

        /// <summary>
        /// <see cref="Autodesk.Map.IM.Collections.Generic.UnorderedPair{T}"/> の同等性を判定する比較子のインスタンスを初期化します。
        /// </summary>
        /// <param name="comparer">要素の比較子です。</param>
        public UnorderedPairEqualityComparer(IEqualityComparer<T> comparer)
        {
            // This check runs only in debug builds; otherwise a null comparer fails with a
            // NullReferenceException at the first Equals or GetHashCode call.
            Debug.Assert(comparer != null);
            _comparer = comparer;
        }

        /// <summary>
        /// 指定の <see cref="Autodesk.Map.IM.Collections.Generic.UnorderedPair{T}"/> が同じかどうかを判定します。
        /// </summary>
        /// <param name="x">比較する一方です。</param>
        /// <param name="y">比較するもう一方です。</param>
        /// <returns>同じであれば <see langword="true"/> です。</returns>
        public bool Equals(UnorderedPair<T> x, UnorderedPair<T> y)
        {
            // Example: for (a, b) and (b, a), a does not match b, so the crossed test runs,
            // compares a with a and b with b, and returns true.
            return _comparer.Equals(x.First, y.First) ? _comparer.Equals(x.Second, y.Second) : _comparer.Equals(x.First, y.Second) && _comparer.Equals(x.Second, y.First);
        }

        /// <summary>
        /// 指定の <see cref="Autodesk.Map.IM.Collections.Generic.UnorderedPair{T}"/> に対するハッシュコードを返します。
        /// </summary>
        /// <param name="obj">対象の組です。</param>
        /// <returns>ハッシュコードです。</returns>
        public int GetHashCode(UnorderedPair<T> obj)
        {
            int hash1 = _comparer.GetHashCode(obj.First);
            int hash2 = _comparer.GetHashCode(obj.Second);
            // The smaller hash is always the one rotated by 16 bits before the XOR, so the result
            // does not depend on element order. Example: hashes 3 and 5 give 0x00030000 ^ 5 =
            // 0x00030005 whichever element comes first.
            if (hash1 <= hash2)
            {
                uint swapped1 = unchecked((uint)hash1);
                swapped1 = (swapped1 >> 16) | (swapped1 << 16);
                return unchecked((int)swapped1) ^ hash2;
            }
            uint swapped2 = unchecked((uint)hash2);
            swapped2 = (swapped2 >> 16) | (swapped2 << 16);
            return hash1 ^ unchecked((int)swapped2);
        }
    }
}
