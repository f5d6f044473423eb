using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// A dictionary with the insert and remove operations that the maps and trees of this library share.
    /// </summary>
    /// <typeparam name="TKey">Type of the keys.</typeparam>
    /// <typeparam name="TValue">Type of the values.</typeparam>
    public interface ITbDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        /// <summary>
        /// Inserts the value for the key if the key is not there yet.
        /// </summary>
        /// <returns>False if the key already exists, otherwise true.</returns>
        bool Put(TKey key, TValue value);

        /// <summary>
        /// Deletes the entry with the key.
        /// </summary>
        /// <exception cref="System.ArgumentException">The key does not exist.</exception>
        void Delete(TKey key);

        /// <summary>
        /// Gets the value of the key and removes the entry.
        /// </summary>
        /// <returns>True if the key was found, otherwise false.</returns>
        bool GetAndRemove(TKey key, out TValue value);
    }
}
