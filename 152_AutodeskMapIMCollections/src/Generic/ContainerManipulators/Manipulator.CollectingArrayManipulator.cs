using System.Collections.Generic;
using System.Diagnostics;

using Autodesk.Map.IM.Collections.Generic.Enums;

namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators
{
    /// <summary>
    /// Generic container manipulator for arrays.
    /// </summary>
    public sealed class CollectingArrayManipulator<T> : IContainerManipulator<T[], T>
    {
        /// <summary>
        /// CollectingArrayManipulator&lt;T&gt; singleton accessor.
        /// </summary>
        private static CollectingArrayManipulator<T> instance = null;
        /// <summary>
        /// Lazy singleton. Racing threads may each build an instance, but CompareExchange stores
        /// only the first, so every caller gets the same object.
        /// </summary>
        public static CollectingArrayManipulator<T> Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new CollectingArrayManipulator<T>(), null);
                return instance;
            }
        }

        /// <summary>
        /// Shared empty instance.
        /// </summary>
        private readonly T[] EMPTY = new T[0];

        /// <summary>
        /// Prevents a default instance of the <see cref="CollectingArrayManipulator&lt;T&gt;"/> class from being created.
        /// </summary>
        private CollectingArrayManipulator()
            : base()
        {
        }

        /// <summary>
        /// Creates the container.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <returns>New empty container.</returns>
        public T[] CreateContainer(IEqualityComparer<T> comparer)
        {
            // Every empty container is this one zero-length array. It has no slots to write, and
            // Put replaces the array instead of writing into it, so no caller can change it for
            // another.
            return EMPTY;
        }

        /// <summary>
        /// Creates the container with the specified value.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="value">The value.</param>
        /// <returns>New container.</returns>
        public T[] CreateContainer(IEqualityComparer<T> comparer, T value)
        {
            // The comparer is unused here; a one-element array is built directly.
            return new[] { value };
        }

        /// <summary>
        /// Creates the container with the specified values.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="values">The values.</param>
        /// <returns>
        /// New container.
        /// </returns>
        public T[] CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values)
        {
            // Like Put, this overload keeps every value, duplicates included, in input order.
            // The array is sized from the buffered Count of the input.
            List<T>    set  = new List<T>(values);
            T[]        dest = new T[set.Count];
            set.CopyTo(dest, 0);
            return dest;
        }

        /// <summary>
        /// Clones the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>Cloned container.</returns>
        public T[] CloneContainer(T[] container)
        {
            // Array.Clone is shallow: the new array holds the same element references.
            return (T[])container.Clone();
        }

        /// <summary>
        /// Returns the number of items stored in the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Number of items stored in the container.
        /// </returns>
        [DebuggerStepThrough()]
        public int Count(T[] container)
        {
            return container.Length;
        }

        /// <summary>
        /// Determines whether container holds specified item.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="value">The item to find in the container.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// True if container holds specified item otherwise false.
        /// </returns>
        public bool Contains(T[] container, T value, IEqualityComparer<T> comparer)
        {
            // Linear scan. Only the given comparer decides equality, with the searched value as
            // its first argument.
            for (int count = container.Length, i = 0; i < count; i++)
                if (comparer.Equals(value, container[i]))
                    return true;
            return false;
        }

        /// <summary>
        /// Puts the specified value into the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="value">The value to put into the container.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// Count(container) != Count(container with the specified value)
        /// </returns>
        public bool Put(ref T[] container, T value, IEqualityComparer<T> comparer)
        {
            // Appends without a duplicate check, so it always reports a change. Each call
            // allocates a new array of Length + 1, so n single puts copy O(n²) elements.
            int count = container.Length;
            T[] resized = new T[count + 1];
            for (int i = 0; i < count; i++)
                resized[i] = container[i];
            resized[count] = value;
            container = resized;
            return true;
        }

        /// <summary>
        /// Puts the specified values into the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="values">The values.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// Numbers of added items.
        /// </returns>
        public int Put(ref T[] container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            int count = container.Length;
            // An ICollection reports its size up front, which allows one exact allocation. Any
            // other sequence is buffered through a List, and the return is the growth in length.
            ICollection<T> collection = values as ICollection<T>;
            if (collection == null)
            {
                List<T> list = new List<T>(container.Length);
                list.AddRange(container);
                list.AddRange(values);
                container = list.ToArray();
                return container.Length - count;
            }
            T[] resized = new T[count + collection.Count];
            for (int i = 0; i < count; i++)
                resized[i] = container[i];
            // New values go after the old ones. For example, 3 existing plus 2 new gives a 5-slot
            // array with the new ones at 3 and 4. Duplicates are kept.
            collection.CopyTo(resized, count);
            container = resized;
            return collection.Count;
        }

        /// <summary>
        /// Removes the specified value from the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="value">The value.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// Count(container) != Count(container without the specified value)
        /// </returns>
        public bool Remove(ref T[] container, T value, IEqualityComparer<T> comparer)
        {
            // Removal is not supported for this container kind; both Remove overloads throw
            // NotSupportedException.
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Removes the specified values from the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="values">The values.</param>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// Numbers of removed items.
        /// </returns>
        public int Remove(ref T[] container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Returns the wrapper to the container that provides a read-only view of the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Returns a ReadOnlyCollection&lt;T&gt; for generic IList&lt;T&gt; containers;
        /// Returns a read-only view of container or, if provided argument is already readonly – container itself;
        /// </returns>
        /// <remarks>
        /// Provides a read-only view of a container.  Does not have to return a new object. Consider the following
        /// the container could be a read-write object accessible from a non-synchronized place of code, in that
        /// case return a wrapper that wraps the container preventing write operations.
        /// </remarks>
        public ICollection<T> GetReadOnlyCollection(T[] container)
        {
            // Put swaps in a new array, so a view taken here does not follow later puts. Fetch a
            // new view after changing the container.
            return new ReadOnlyCollection<T, T[]>(container);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Container enumerator.
        /// </returns>
        public IEnumerator<T> GetEnumerator(T[] container)
        {
            return new ArrayEnumerator<T>(container);
        }
    }
}
