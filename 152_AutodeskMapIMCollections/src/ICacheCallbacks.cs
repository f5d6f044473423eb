using System.Collections;

namespace Autodesk.Map.IM.Collections
{
    /// <summary>
    /// Extends IComparer, so one implementation acts as a comparer as well as supplying the create,
    /// cleanup, capacity and dispose hooks.
    /// </summary>
    public interface ICacheCallbacks : IComparer
    {
        /// <summary>
        /// Creates the value for the cache.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        object CreateValue(object key);

        /// <summary>
        /// Cleanups the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void Cleanup(object key, object value);

        /// <summary>
        /// Determines whether cache has a capacity to hold more entries.
        /// </summary>
        bool HasCapacity(Cache cache, object key);

        /// <summary>
        /// Disposes the cache.
        /// </summary>
        /// <param name="disposing">True, if disposing.</param>
        void DisposeCache(Cache cache, bool disposing);
    }
}
