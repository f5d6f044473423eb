using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators
{
    /// <summary>
    /// Container manipulator for BTree sets.
    /// Underlying array: BTree node - chunked BST.
    /// Object count: Dynamic.
    /// Methods: create, clone, count, contains, put.
    /// </summary>
    public sealed class BTreeSetManipulator<T> : IContainerManipulator<BTreeSet<T>, T>
    {
        /// <summary>
        /// Item comparer used for BTree sorting.
        /// </summary>
        private IComparer<T> comparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="BTreeSetManipulator&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public BTreeSetManipulator(IComparer<T> comparer)
        {
            // Ordering comes only from this comparer; every method ignores its IEqualityComparer
            // argument. Because it carries state, this manipulator is created per comparer instead
            // of being shared as a singleton.
            this.comparer = comparer;
        }

        /// <summary>
        /// Creates the container.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <returns>
        /// New empty container.
        /// </returns>
        public BTreeSet<T> CreateContainer(IEqualityComparer<T> comparer)
        {
            // Each new set gets the comparer captured at construction.
            return new BTreeSet<T>(this.comparer);
        }

        /// <summary>
        /// Creates the container with the specified value.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// New container.
        /// </returns>
        public BTreeSet<T> CreateContainer(IEqualityComparer<T> comparer, T value)
        {
            BTreeSet<T> tree = new BTreeSet<T>(this.comparer);
            tree.Add(value);
            return tree;
        }

        /// <summary>
        /// Creates the container with the specified values.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        /// <param name="values">The values.</param>
        /// <returns>
        /// New container.
        /// </returns>
        public BTreeSet<T> CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values)
        {
            // Built through BTreeSet<T>.Items with the stored comparer; the comparer argument
            // plays no part.
            BTreeSet<T> tree = BTreeSet<T>.Items(this.comparer, values);
            return tree;
        }

        /// <summary>
        /// Clones the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Cloned container.
        /// </returns>
        public BTreeSet<T> CloneContainer(BTreeSet<T> container)
        {
            return container.Clone();
        }

        /// <summary>
        /// Returns the number of items stored in the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Number of items stored in the container.
        /// </returns>
        [DebuggerStepThrough()]
        public int Count(BTreeSet<T> container)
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
        public bool Contains(BTreeSet<T> container, T value, IEqualityComparer<T> comparer)
        {
            // Lookup uses the set itself, not the comparer argument.
            return container.Contains(value);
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
        public bool Put(ref BTreeSet<T> container, T value, IEqualityComparer<T> comparer)
        {
            // The set's Put result is passed back unchanged as the count-changed flag.
            return container.Put(value);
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
        public int Put(ref BTreeSet<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            int count = 0;
            foreach (T value in values)
            {
                // Only puts that return true are counted, so the total can be less than the number
                // of values.
                if (container.Put(value))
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
        public bool Remove(ref BTreeSet<T> container, T value, IEqualityComparer<T> comparer)
        {
            return container.Remove(value);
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
        public int Remove(ref BTreeSet<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            int count = 0;
            foreach (T value in values)
            {
                // Same rule for removal: the total is the number of Remove calls that returned
                // true.
                if (container.Remove(value))
                    count++;
            }
            return count;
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
        public ICollection<T> GetReadOnlyCollection(BTreeSet<T> container)
        {
            // The wrapper is given the set itself. Put and Remove change it in place and never
            // replace the caller's reference.
            return new ReadOnlyCollection<T, BTreeSet<T>>(container);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>
        /// Container enumerator.
        /// </returns>
        public IEnumerator<T> GetEnumerator(BTreeSet<T> container)
        {
            return container.GetEnumerator();
        }
    }
}
