/*
 * Adapts the hash-set container to the common container-manipulator interface, so callers can
 * create, copy, count, query, fill, empty and enumerate it without knowing its concrete type. One
 * stateless instance per element type is shared through Instance. Comparers passed to
 * CreateContainer go into the new set, and membership operations call the set's own methods. Bulk
 * Put and Remove loop over the values and return how many single calls reported a change.
 */
using System;
using System.Collections.Generic;
using System.Threading;


namespace Autodesk.Map.IM.Collections.Generic.ContainerManipulators;


public sealed class HashSetManipulator<T> : IContainerManipulator<HashSet<T>, T>
{

    private static HashSetManipulator<T> instance;
    public static HashSetManipulator<T> Instance
    {
        get
        {
            // Lazy creation without a lock: if two threads race, both may build an instance, but
            // CompareExchange stores only the first and every caller then returns that stored one.
            if (instance == null)
                Interlocked.CompareExchange(ref instance, new HashSetManipulator<T>(), null);
            return instance;
        }
    }

    
    private HashSetManipulator()
    { }


    public HashSet<T> CreateContainer(IEqualityComparer<T> comparer) =>
        new HashSet<T>(capacity: 1, comparer);


    public HashSet<T> CreateContainer(IEqualityComparer<T> comparer, T value)
    {
        var result = new HashSet<T>(capacity: 1, comparer);
        result.Add(value);
        return result;
    }


    public HashSet<T> CreateContainer(IEqualityComparer<T> comparer, IEnumerable<T> values)
    {
        var result = HashSet<T>.Items(comparer, values);
        return result;
    }


    public HashSet<T> CloneContainer(HashSet<T> container) =>
        container.Clone();


    public int Count(HashSet<T> container) =>
        container.Count;


    public bool Contains(HashSet<T> container, T value, IEqualityComparer<T> comparer) =>
        container.Contains(value);


    public bool Put(ref HashSet<T> container, T value, IEqualityComparer<T> comparer) =>
        container.Put(value);


    public int Put(ref HashSet<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        // Counts only the values for which Put returns true; if Put returns true for b but false
        // for an already present a, putting {a, b} yields 1.
        var countDelta = 0;
        foreach (var value in values)
            if (container.Put(value))
                ++countDelta;
        return countDelta;
    }


    public bool Remove(ref HashSet<T> container, T value, IEqualityComparer<T> comparer) =>
        container.Remove(value);


    public int Remove(ref HashSet<T> container, IEnumerable<T> values, IEqualityComparer<T> comparer)
    {
        // Same counting for removals: values for which Remove returns false add nothing to the
        // result.
        var countDelta = 0;
        foreach (var value in values)
            if (container.Remove(value))
                ++countDelta;
        return countDelta;
    }


    public ICollection<T> GetReadOnlyCollection(HashSet<T> container) =>
        new ReadOnlyCollection<T, HashSet<T>>(container);


    public IEnumerator<T> GetEnumerator(HashSet<T> container) =>
        container.GetEnumerator();
}
