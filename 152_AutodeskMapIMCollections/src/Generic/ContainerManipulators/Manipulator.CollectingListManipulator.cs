using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators
{
    /// <summary>
    /// Container manipulator for dynamic arrays
    /// Underlying container: List&lt;T&gt;.
    /// Object count: Dynamic.
    /// Methods: Create, Clone, Count, Contains, Put.
    /// </summary>
    public sealed class CollectingListManipulator<T> : IContainerManipulator<List<T>, T>
    {
        /// <summary>
        /// CollectingListManipulator&lt;T&gt; singleton accessor.
        /// </summary>
        private static CollectingListManipulator<T> instance = null;
        /// <summary>
        /// Same lazy singleton pattern: only the first instance stored by CompareExchange is ever
        /// returned.
        /// </summary>
        public static CollectingListManipulator<T> Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new CollectingListManipulator<T>(), null);
                return instance;
            }
        }

        /// <summary>
        /// Prevents a default instance of the CollectingListManipulator&lt;T&gt; class from being created.
        /// </summary>
        private CollectingListManipulator()
            : base()
        {
        }

        /// <summary>
        /// Creates the container.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <returns>New empty list.</returns>
        public List<T> CreateContainer(IEqualityComparer<T> comparer)
        {
            // Capacity 1 keeps a container that may hold a single item small; the list reallocates
            // once more are added. The comparer is unused.
            return new List<T>(1);
        }

        /// <summary>
        /// Creates the container with the specified value.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="value">The value.</param>
        /// <returns>New container.</returns>
        public List<T> CreateContainer(IEqualityComparer<T> comparer, T value)
        {
            List<T> list = new List<T>(1);
            list.Add(value);
            return list;
        }

        /// <summary>
        /// Creates the container with the specified values.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="values">The values.</param>
        /// <returns>
        /// New container.
        /// </returns>
        public List<T> CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values)
        {
            // Keeps input order and duplicates. The comparer is ignored here, as in the array
            // manipulator.
            return new List<T>(values);
        }

        /// <summary>
        /// Clones the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>Cloned container.</returns>
        public List<T> CloneContainer(List<T> container)
        {
            // Shallow copy: a new list holding the same element references.
            return new List<T>(container);
        }

        /// <summary>
        /// Returns the number of items stored in the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Number of items stored in the container.
        /// </returns>
        [DebuggerStepThrough()]
        public int Count(List<T> container)
        {
            return container.Count;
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
        public bool Contains(List<T> container, T value, IEqualityComparer<T> comparer)
        {
            // Linear scan; only the given comparer decides equality.
            int count = container.Count;
            for (int i = 0; i < count; i++)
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
        public bool Put(ref List<T> container, T value, IEqualityComparer<T> comparer)
        {
            // Adds in place without a duplicate check. The result is always true, and the caller's
            // reference never changes.
            container.Add(value);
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
        public int Put(ref List<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            // Counts every enumerated value, duplicates included. Passing the container itself as
            // values makes the list enumerator throw InvalidOperationException once the first Add
            // changes the list.
            int count = 0;
            foreach (T value in values)
            {
                container.Add(value);
                count++;
            }
            return count;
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
        public bool Remove(ref List<T> container, T value, IEqualityComparer<T> comparer)
        {
            // Removal is not supported; both Remove overloads throw NotSupportedException.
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
        public int Remove(ref List<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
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
        public ICollection<T> GetReadOnlyCollection(List<T> container)
        {
            // Put changes this list in place, so the container handed to the wrapper stays the one
            // that later puts modify.
            return new ReadOnlyCollection<T, List<T>>(container);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Container enumerator.
        /// </returns>
        public IEnumerator<T> GetEnumerator(List<T> container)
        {
            // The list enumerator throws InvalidOperationException on the next MoveNext after the
            // list is changed.
            return container.GetEnumerator();
        }
    }
}
