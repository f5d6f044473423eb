using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Generic form: the comparer works over the key type T, the same type CreateValue takes, and
    /// cached values are of type U.
    /// </summary>
    public interface ICacheCallbacks<T, U> : IComparer<T>
    {
        /// <summary>
        /// Creates the value for the cache.
        /// </summary>
        /// <param name="key">The key.</param>
        U CreateValue(T key);

        /// <summary>
        /// Cleanups the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void Cleanup(T key, U value);

        /// <summary>
        /// Determines whether cache has a capacity to hold more entries.
        /// </summary>
        bool HasCapacity(Cache<T, U> cache, T key);

        /// <summary>
        /// Disposes the cache.
        /// </summary>
        /// <param name="disposing">True, if disposing.</param>
        void DisposeCache(Cache<T, U> cache, bool disposing);
    }
}
