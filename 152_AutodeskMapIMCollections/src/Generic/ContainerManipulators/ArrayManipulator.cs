/*
 * Stores a multi-map key's values as a plain array that each Put or Remove replaces through the
 * ref parameter, so the caller's field always holds the current array. Single-value operations
 * scan linearly with the given comparer, while the bulk ones go through HashSet<T> set operations
 * and swap in a new array only when the count changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators;

/// <summary>
/// Keeps the values of a multi-map key in an array, each value once.
/// </summary>
public sealed class ArrayManipulator<T> : IContainerManipulator<T[], T>
{
    private static ArrayManipulator<T> instance;

    public static ArrayManipulator<T> Instance
    {
        get
        {
            if (instance == null)
                Interlocked.CompareExchange(ref instance, new ArrayManipulator<T>(), null);
            return instance;
        }
    }

    private ArrayManipulator()
    { }

    public T[] CreateContainer(IEqualityComparer<T> comparer) =>
        new T[0];

    public T[] CreateContainer(IEqualityComparer<T> comparer, T value) =>
        new[] { value };

    public T[] CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values) =>
        HashSet<T>.Items(comparer, values).ToArray();

    /// <summary>
    /// Array.Clone is shallow, so the values themselves are shared with the original array.
    /// </summary>
    public T[] CloneContainer(T[] container) =>
        (T[])container.Clone();

    public int Count(T[] container) =>
        container.Length;

    public bool Contains(T[] container, T value, IEqualityComparer<T> comparer)
    {
        foreach (var item in container)
            if (comparer.Equals(value, item))
                return true;
        return false;
    }

    /// <summary>
    /// On a duplicate the array is left unchanged. Otherwise it grows by one and the value goes
    /// last: [a, b] plus c gives [a, b, c].
    /// </summary>
    public bool Put(ref T[] container, T value, IEqualityComparer<T> comparer)
    {
        if (Contains(container, value, comparer))
            return false;
        Array.Resize(ref container, container.Length + 1);
        container[container.Length - 1] = value;
        return true;
    }

    public int Put(ref T[] container, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        var result = HashSet<T>.Union(comparer, container, values);
        // The gain is the union's size minus the old length, e.g. 3 values merged into a 5-value
        // union returns 2. At zero the old array is kept rather than rebuilt.
        var countDelta = result.Count - container.Length;
        if (countDelta > 0)
            container = result.ToArray();
        return countDelta;
    }

    public bool Remove(ref T[] container, T value, IEqualityComparer<T> comparer)
    {
        // Only the first match is removed. For [a, b, c] minus b (i = 1), the first copy takes a
        // and the second moves c to index 1, giving [a, c].
        for (var i = 0; i < container.Length; ++i)
            if (comparer.Equals(value, container[i]))
            {
                var result = new T[container.Length - 1];
                Array.Copy(container, 0, result, 0, i);
                Array.Copy(container, i + 1, result, i, container.Length - i - 1);
                container = result;
                return true;
            }
        return false;
    }

    public int Remove(ref T[] container, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        var result = HashSet<T>.Difference(comparer, container, values);
        // The loss is the old length minus the remaining count. The array is replaced only when
        // something was removed.
        var countDelta = container.Length - result.Count;
        if (countDelta > 0)
            container = result.ToArray();
        return countDelta;
    }

    public ICollection<T> GetReadOnlyCollection(T[] container) =>
        new ReadOnlyCollection<T, T[]>(container);

    /// <summary>
    /// The cast picks the generic enumerator instead of the non-generic one that
    /// Array.GetEnumerator returns.
    /// </summary>
    public IEnumerator<T> GetEnumerator(T[] container) =>
        ((IEnumerable<T>)container).GetEnumerator();
}
