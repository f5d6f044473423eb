using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Enums;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Provides extension methods for IEnumerable[T].
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Extension method that converts any IEnumerable into a memoized IEnumerable instance.
        /// </summary>
        [DelegationMethod]
        public static MemoizedEnumerable<T> Memoize<T>([NotNull] this IEnumerable<T> enumerable)
        {
            // Each call creates a new MemoizedEnumerable over the same source.
            return new MemoizedEnumerable<T>(enumerable);
        }

        /// <summary>
        /// Splits or breaks up a single collection instance in multiple, smaller <see cref="List{T}"/> instances and
        /// yields them as <see cref="IEnumerable{T}"/>.
        /// </summary>
        [DelegationMethod]
        public static IEnumerable<List<T>> Partitiate<T>([NotNull] this IEnumerable<T> enumerable, int listSize)
        {
            // listSize is forwarded unchecked, so PartitiatedEnumerable decides what zero or
            // negative sizes do.
            return new PartitiatedEnumerable<List<T>, T>(enumerable, listSize);
        }
    }
}
