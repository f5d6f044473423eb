/*
 * Shares one lazily created comparer. Its Equals defers to EqualityComparer<T>.Default, which uses
 * IEquatable<T>.Equals when T implements it and object.Equals otherwise.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic.EqualityComparers
{
    /// <summary>
    /// Judges equality of <see cref="IEquatable{T}"/> values through their typed Equals where they have one.
    /// </summary>
    public sealed class EquatableEqualityComparer<T> : IEqualityComparer<T>
    {
        private static EquatableEqualityComparer<T> instance;

        public static EquatableEqualityComparer<T> Instance
        {
            get
            {
                // CompareExchange keeps only the first instance built by racing threads.
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new EquatableEqualityComparer<T>(), null);
                return instance;
            }
        }

        private EquatableEqualityComparer()
        {
        }

        public bool Equals(T x, T y) => EqualityComparer<T>.Default.Equals(x, y);

        /// <summary>
        /// Null hashes to 0, in line with Equals treating two nulls as equal.
        /// </summary>
        public int GetHashCode(T value) => value == null ? 0 : value.GetHashCode();
    }
}
