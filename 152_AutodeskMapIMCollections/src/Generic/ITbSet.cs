using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// A set with the insert, delete and lookup operations that the sets of this library share.
    /// </summary>
    /// <typeparam name="T">Type of the items.</typeparam>
    public interface ITbSet<T> : ICollection<T>
    {
        /// <summary>
        /// Inserts the item if the set does not already contain it.
        /// </summary>
        /// <returns>True if the item was inserted, false if the set already contained it.</returns>
        bool Put(T item);

        /// <summary>
        /// Deletes the item from the set.
        /// </summary>
        /// <exception cref="System.ArgumentException">The item was not in the set.</exception>
        void Delete(T item);

        /// <summary>
        /// Gets the item of the set that equals the specified item.
        /// </summary>
        /// <returns>True if the set contains such an item.</returns>
        bool TryGetItem(T item, out T itemInSet);
    }
}
