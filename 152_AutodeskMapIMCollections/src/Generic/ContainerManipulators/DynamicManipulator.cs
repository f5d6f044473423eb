/*
 * Each operation first checks which of the three forms the object is in and acts on it. Put turns
 * a single value into a set when a second, distinct value arrives, and Remove turns a set that
 * falls below two back into a value or null. The bulk Put and Remove call the single-value
 * versions in a loop and count how many succeed. The comparer argument is used only to compare a
 * lone value and to build the set; once a set exists, lookups use the set's own comparer.
 */
using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators
{
    /// <summary>
    /// Keeps a container as small as its content: <c>null</c> when empty, the value itself when it
    /// holds one, a <see cref="HashSet{T}"/> built with the given comparer from two values on.
    /// Callers must store the container back after each Put or Remove.
    /// </summary>
    public sealed class DynamicManipulator<T> : IContainerManipulator<object, T>
    {
        private static DynamicManipulator<T> instance;

        public static DynamicManipulator<T> Instance
        {
            get
            {
                if (instance == null)
                    System.Threading.Interlocked.CompareExchange(ref instance, new DynamicManipulator<T>(), null);
                return instance;
            }
        }

        private DynamicManipulator()
        {
        }

        public object CreateContainer(IEqualityComparer<T> comparer) => null;

        public object CreateContainer(IEqualityComparer<T> comparer, T value) => value;

        public object CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values)
        {
            object container = null;
            Put(ref container, values, comparer);
            return container;
        }

        /// <summary>
        /// Only the set form is cloned; null and a lone value are returned as they are.
        /// </summary>
        public object CloneContainer(object container) => container is HashSet<T> set ? set.Clone() : container;

        /// <summary>
        /// A lone value counts 1, e.g. "a" gives 1, null gives 0 and a set of three gives 3.
        /// </summary>
        public int Count(object container) => container == null ? 0 : container is HashSet<T> set ? set.Count : 1;

        public bool Contains(object container, T value, IEqualityComparer<T> comparer) =>
            container is HashSet<T> set ? set.Contains(value) : container != null && Comparer(comparer).Equals((T)container, value);

        public bool Put(ref object container, T value, IEqualityComparer<T> comparer)
        {
            if (container == null)
            {
                container = value;
                return true;
            }
            if (container is HashSet<T> set)
                return set.Put(value);
            if (Comparer(comparer).Equals((T)container, value))
                return false;
            // Promotion example: the container holds "a" and Put "b" builds {a, b} and returns
            // true. Put "a" on the lone "a" would have returned false above.
            set = new HashSet<T>(2, comparer);
            set.Put((T)container);
            set.Put(value);
            container = set;
            return true;
        }

        public int Put(ref object container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            var added = 0;
            foreach (var value in values)
                if (Put(ref container, value, comparer))
                    ++added;
            return added;
        }

        public bool Remove(ref object container, T value, IEqualityComparer<T> comparer)
        {
            if (container is HashSet<T> set)
            {
                if (!set.Remove(value))
                    return false;
                // Shrinks back to the plain value or to null, so Count and the stored form agree.
                if (set.Count < 2)
                {
                    container = null;
                    // The loop runs at most once. A set left with one item leaves that item in the
                    // container, e.g. {a, b} minus a leaves b; an empty set leaves null.
                    foreach (var rest in set)
                        container = rest;
                }
                return true;
            }
            // In the lone-value form, only an equal value clears the container to null.
            if (container == null || !Comparer(comparer).Equals((T)container, value))
                return false;
            container = null;
            return true;
        }

        public int Remove(ref object container, IEnumerable<T> values, IEqualityComparer<T> comparer)
        {
            var removed = 0;
            foreach (var value in values)
                if (Remove(ref container, value, comparer))
                    ++removed;
            return removed;
        }

        public ICollection<T> GetReadOnlyCollection(object container) =>
            container is HashSet<T> set ? new ReadOnlyCollection<T, HashSet<T>>(set) : container == null ? new T[0] : new[] { (T)container };

        public IEnumerator<T> GetEnumerator(object container) => GetReadOnlyCollection(container).GetEnumerator();

        /// <summary>
        /// Falls back to EqualityComparer&lt;T&gt;.Default, so a null comparer still compares lone
        /// values.
        /// </summary>
        private static IEqualityComparer<T> Comparer(IEqualityComparer<T> comparer) => comparer ?? EqualityComparer<T>.Default;
    }
}
