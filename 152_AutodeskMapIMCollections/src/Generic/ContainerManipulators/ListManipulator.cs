/*
 * Adapts List to the container-manipulator interface while treating it as a set. Single Put skips
 * any value the comparer matches against an existing item, and Contains and single Remove scan
 * linearly with the given comparer. Bulk Put and Remove build a combined result through HashSet
 * helpers and rebuild the list from it only when the count changed, returning that change. As with
 * the hash-set version, one stateless instance per element type is shared through Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;


namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators;


public sealed class ListManipulator<T> : IContainerManipulator<List<T>, T>
{

    private static ListManipulator<T> instance;
    public static ListManipulator<T> Instance
    {
        get
        {
            if (instance == null)
                Interlocked.CompareExchange(ref instance, new ListManipulator<T>(), null);
            return instance;
        }
    }

    
    private ListManipulator()
    { }


    public List<T> CreateContainer(IEqualityComparer<T> comparer) =>
        new List<T>(capacity: 1);


    public List<T> CreateContainer(IEqualityComparer<T> comparer, T value)
    {
        var result = new List<T>(capacity: 1);
        result.Add(value);
        return result;
    }


    public List<T> CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values)
    {
        // The values pass through HashSet.Items with the comparer before being copied into the new
        // list.
        var result = HashSet<T>.Items(comparer, values);
        return new List<T>(result);
    }


    public List<T> CloneContainer(List<T> container) =>
        new List<T>(container);


    public int Count(List<T> container) =>
        container.Count;


    public bool Contains(List<T> container, T value, IEqualityComparer<T> comparer)
    {
        var n = container.Count;
        for (var i = 0; i < n; ++i)
            if (comparer.Equals(value, container[i]))
                return true;
        return false;
    }


    public bool Put(ref List<T> container, T value, IEqualityComparer<T> comparer)
    {
        // Linear scan: a match returns false and leaves the list unchanged, so items added through
        // this method never duplicate one the comparer calls equal.
        var n = container.Count;
        for (var i = 0; i < n; ++i)
            if (comparer.Equals(value, container[i]))
                return false;
        container.Add(value);
        return true;
    }


    public int Put(ref List<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        var result = HashSet<T>.Union(comparer, container, values);
        // The delta is the union's size minus the old size: a list [a, b] and a three-item union
        // give 1. When the delta is not positive the list is left untouched, keeping its order.
        var countDelta = result.Count - container.Count;
        if (countDelta > 0)
        {
            container.Clear();
            container.AddRange(result);
        }
        return countDelta;
    }


    public bool Remove(ref List<T> container, T value, IEqualityComparer<T> comparer)
    {
        var n = container.Count;
        for (var i = 0; i < n; ++i)
            if (comparer.Equals(value, container[i]))
            {
                // Only the first match is removed; when items arrive through Put, there is no
                // second one.
                container.RemoveAt(i);
                return true;
            }
        return false;
    }


    public int Remove(ref List<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        var result = HashSet<T>.Difference(comparer, container, values);
        // The removed count is the old size minus the difference's size: [a, b, c] with a two-item
        // difference gives 1 and the list is rebuilt; otherwise 0 is returned and the list stays
        // as it was.
        var countDelta = container.Count - result.Count;
        if (countDelta > 0)
        {
            container.Clear();
            container.AddRange(result);
            return countDelta;
        }
        return 0;
    }


    public ICollection<T> GetReadOnlyCollection(List<T> container) =>
        new ReadOnlyCollection<T, List<T>>(container);


    public IEnumerator<T> GetEnumerator(List<T> container) =>
        container.GetEnumerator();
}
