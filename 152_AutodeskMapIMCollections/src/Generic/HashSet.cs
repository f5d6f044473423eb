using JetBrains.Annotations;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
/// Hash set of items similar in all to HashSet<T> except :
///     - elements can be retrieved
///     - we expose FreeCount and Capacity properties
///         - Capacity = Count + FreeCount
///         - FreeCount is how much we can hash without resize internal hashing buckets
///     - we expose Comparer which is non null even if none is specified
///     - simple clone
/// </summary>
[System.Diagnostics.DebuggerDisplay("Count: {Count}")]
[System.Diagnostics.DebuggerTypeProxy(typeof(EnumeratorDebuggerView<>))]
public sealed class HashSet<T> : ITbSet<T>, ICollection<T>, ICloneable
{
    /// <summary>
    /// Each slot holds 0 when it has never been used, FREED when its item was removed, or the
    /// item's hash code with FLAG set when it is occupied.
    /// </summary>
    private int[] _buckets;
    /// <summary>
    /// Runs parallel to _buckets: an item lives at the same index as its hash code.
    /// </summary>
    private T[] _entries;
    /// <summary>
    /// The bucket array length minus one. The length is always a power of two, so masking with this
    /// gives the same result as a modulo.
    /// </summary>
    private int _bucketLengthBitmap;
    private int _count;
    /// <summary>
    /// Counts the slots still at 0 that may be used before Expand runs. Refilling a FREED slot does
    /// not decrease it.
    /// </summary>
    private int _unusedBucketCount; // never go below zero
    /// <summary>
    /// Every mutation increments this value. Enumerators compare it against their snapshot to
    /// detect changes.
    /// </summary>
    private int _version;

    private readonly IEqualityComparer<T> _comparer;

    // each item before being hashed is ORed with flag
    // max hash buckets length : GOOD enough, right ....
    private const int FLAG = unchecked((int)(0x80000000));
    /// <summary>
    /// Has the high bit clear, so it can never equal a hash with FLAG set. It is also nonzero, so
    /// probing walks past it instead of stopping.
    /// </summary>
    private const int FREED = 0x7FFFFFFF; // deleted item entry hash code (not a descendent of FLAG)

    /// <summary>
    /// Initializes a new instance of the HashSet<T> class.
    /// </summary>
    public HashSet() : this(10, (IEqualityComparer<T>)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the HashSet<T> class.
    /// </summary>
    /// <param name="capacity">Initial capacity of this collection</param>
    public HashSet(int capacity) : this(capacity, (IEqualityComparer<T>)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the HashSet<T> class.
    /// </summary>
    /// <param name="comparer">the comparer to use or NULL for default comparer</param>
    public HashSet([CanBeNull] IEqualityComparer<T> comparer) : this(10, comparer)
    {
    }

    /// <summary>
    /// Initializes a new instance of the HashSet<T> class.
    /// </summary>
    /// <param name="capacity">Initial capacity of this collection</param>
    /// <param name="comparer">the comparer to use or NULL for default comparer</param>
    public HashSet(int capacity, [CanBeNull] IEqualityComparer<T> comparer)
    {
        // Resolved here once, so FindIndex and TryCreateEntry never test the comparer for null.
        _comparer = comparer ?? EqualityComparers.DefaultEqualityComparer<T>.Instance;

        int bucketSize = CalculateBucketSize(capacity);
        _buckets = new int[bucketSize];
        _entries = new T[bucketSize];
        _bucketLengthBitmap = bucketSize - 1;
        // Allows about two thirds of the slots to fill. With 16 buckets the mask is 15, giving 15
        // - 5 = 10 inserts before a rehash.
        _unusedBucketCount = _bucketLengthBitmap - _bucketLengthBitmap / 3;
        // we init version to FLAG so that in debug mode we can be sure that
        // we cannot mix up our enumeration with an enumeration of a cloned copy
        // of our collection
        _version = FLAG;
    }

    /// <summary>
    /// Initializes a new instance of the HashSet<T> class.
    /// </summary>
    /// <param name="setToClone">
    /// The set to clone. Must not be NULL.
    /// </param>
    ///
    /// <exception cref="ArgumentNullException">
    /// If <paramref name="setToClone"/> is NULL.
    /// </exception>
    public HashSet([NotNull] HashSet<T> setToClone)
    {
        if (setToClone == null)
        {
            throw new ArgumentNullException(nameof(setToClone));
        }

        _bucketLengthBitmap = setToClone._bucketLengthBitmap;
        // Clones both arrays, so each set mutates its own storage. The items themselves are
        // shared, not copied.
        _buckets = (int[])setToClone._buckets.Clone();
        _comparer = setToClone._comparer;
        _count = setToClone._count;
        _entries = (T[])setToClone._entries.Clone();
        _unusedBucketCount = setToClone._unusedBucketCount;
        // we init version to FLAG so that in debug mode we can be sure that
        // we cannot mix up our enumeration with an enumeration of a cloned copy
        // of our collection
        _version = FLAG;
    }

    /// <summary>
    /// Capacity of this collection : not relevant, but kept for compatibility
    /// </summary>
    public int Capacity
    {
        // Only slots never used are counted as free. After removals, Capacity is therefore smaller
        // than the two-thirds load bound.
        get { return _count + _unusedBucketCount; }
    }

    /// <summary>
    /// Number of items we can add to this collection before doing a rehash
    /// </summary>
    public int FreeCount
    {
        get { return _unusedBucketCount; }
    }

    /// <summary>
    /// Comparer used in this collection : cannot be NULL
    /// </summary>
    [NotNull]
    public IEqualityComparer<T> Comparer
    {
        get { return _comparer; }
    }

    /// <summary>
    /// Resizes buckets if fill rate above 66% for preserving performance
    /// </summary>
    /// <param name="minCapacity">
    /// Resize buckets to at least this capacity : if only resize buckets make the last 2 free buckets occupy more than 33% of our buckets.
    /// </param>
    public void EnsureCapacity(int minCapacity)
    {
        // Uses Capacity, which is count plus free slots. A set that has many FREED slots may still
        // rehash here even when it is nearly empty.
        if (minCapacity > Capacity)
        {
            Rehash(minCapacity);
        }
    }

    /// <summary>
    /// Rehash buckets : nothing is lost
    /// </summary>
    /// <param name="minCapacity"></param>
    public void Rehash(int minCapacity)
    {
        // Rejects a target below the current count, because the new table could not hold every
        // item.
        if (minCapacity < _count)
        {
            throw new ArgumentOutOfRangeException();
        }

        int[] buckets = _buckets;
        T[] entries = _entries;

        // Allocates fresh arrays instead of reusing the old ones. This discards every FREED
        // marker, so probe chains get shorter again.
        int bucketSize = CalculateBucketSize(minCapacity);
        _buckets = new int[bucketSize];
        _entries = new T[bucketSize];
        _bucketLengthBitmap = bucketSize - 1;

        int bucketLength = buckets.Length;
        for (int i = 0; i < bucketLength; i++)
        {
            // Slots that are 0 or FREED have the high bit clear, so this test skips them both.
            int hashCode = buckets[i];

            // we look for all items we have (with flag bit)
            if ((hashCode & FLAG) != 0)
            {
                T entry = entries[i];

                // we have an item, we must insert it in our set
                int newBucketIndex = GetBucketIndex(hashCode);
                int attempts = 1;
                while (true)
                {
                    if (_buckets[newBucketIndex] == 0)
                    {
                        _buckets[newBucketIndex] = hashCode;
                        _entries[newBucketIndex] = entry;
                        break;
                    }
                    // Triangular probing: the offsets grow as 1, 2, 3 and so on. On a power-of-two
                    // table this sequence reaches every slot, so the loop finds an empty slot as
                    // long as the table is not full.
                    newBucketIndex = (newBucketIndex + attempts++) & _bucketLengthBitmap;
                }
            }
        }

        // free count is not our capacity minus count since we may have removed some items !!!
        // but of course capacity minus count is a good measure of at least how many items we can insert without doing this again.
        // However our check on whether we can add before doing a rehash is incremental : when adding we check if we have free count > 0 
        _unusedBucketCount = _bucketLengthBitmap - _bucketLengthBitmap / 3 - _count;
        // Bumping the version invalidates running enumerators, because the positions of the items
        // have moved.
        ++_version;
    }

    private static int CalculateBucketSize(int minCapacity)
    {
        // Adds 50% headroom, then rounds up to the next power of two strictly greater than that.
        // For example, 10 becomes 15 and gives 16 buckets. A capacity of 0 gives 1 bucket.
        int capacity = minCapacity + (minCapacity >> 1);

        int bucketSize;
        for (bucketSize = 1; bucketSize <= capacity; bucketSize <<= 1)
        {
        }

        return bucketSize;
    }

    /// <summary>
    /// Search an item in our internal buckets
    /// </summary>
    /// <returns>
    /// bucket index of this item, or -1 if not found
    /// </returns>
    private int FindIndex(T item)
    {
        // Setting FLAG keeps the stored hash nonzero and distinct from FREED, so a real hash
        // cannot be mistaken for either marker.
        int hash = GetHashCode(item) | FLAG;
        int bucketIndex = GetBucketIndex(hash);

        // stop when the item is found and return its index, or return -1 when we meet an empty HashCode
        int attempt = 1;
        while (true)
        {
            int bucket = _buckets[bucketIndex];
            // Compares the stored hash first so that Equals is only called on likely matches.
            if (bucket == hash && _comparer.Equals(item, _entries[bucketIndex]))
            {
                return bucketIndex;
            }
            // Only a never-used slot ends the search. A FREED slot must not stop it, because later
            // items in the same probe chain could sit beyond it.
            if (bucket == 0)
            {
                return -1;
            }
            bucketIndex = (bucketIndex + attempt++) & _bucketLengthBitmap;
        }
    }

    /// <summary>
    ///     Puts data into a new entry and returns true. If that data already exists, sets entryIndex to the
    ///     existing entry and returns false.
    /// </summary>
    private bool TryCreateEntry(T item, out int entryIndex)
    {
        // Expands before probing, which guarantees that at least one zero slot exists and so the
        // loop below always terminates.
        if (_unusedBucketCount == 0)
        {
            Expand();
        }

        int hash = GetHashCode(item) | FLAG;

        // our goal is to fill first free place or fill replace deleted entry or exit the loop
        // with entryIndex at a place where bucket is 0.

        int bucketIndex = GetBucketIndex(hash);

        int freedIndex = -1; // location for best "replace FREED" index
        int attempts = 1;
        while (true)
        {
            int bucket = _buckets[bucketIndex];
            // The item is known to be absent only after reaching a 0 slot. Only then is it safe to
            // reuse the first FREED slot seen along the way.
            if (bucket == 0)
            {
                if (freedIndex == -1)
                {
                    entryIndex = bucketIndex;
                    // Only consuming a never-used slot reduces the free budget. Reusing a FREED
                    // slot leaves it unchanged.
                    _unusedBucketCount--;
                }
                else
                {
                    entryIndex = freedIndex;
                    // do not acccount empty items if we can use FREED bucket
                }
                _buckets[entryIndex] = hash;
                _entries[entryIndex] = item;
                _count++;
                ++_version;
                return true;
            }
            if (bucket == hash)
            {
                if (_comparer.Equals(item, _entries[bucketIndex]))
                {
                    entryIndex = bucketIndex;
                    return false;
                }
            }
            else if (bucket == FREED && freedIndex == -1)
            {
                freedIndex = bucketIndex;
            }

            bucketIndex = (bucketIndex + attempts++) & _bucketLengthBitmap;
        }
    }

    private bool TryRemoveEntry(T item)
    {
        int entryIndex = FindIndex(item);
        if (entryIndex < 0)
        {
            return false;
        }
        // Marks the slot FREED instead of 0, so that probe chains running through this slot stay
        // intact.
        _buckets[entryIndex] = FREED;
        _entries[entryIndex] = default(T); // release for GC
        _count--;
        ++_version;
        return true;
    }

    private int GetHashCode(T key)
    {
        return _comparer.GetHashCode(key);
    }

    /// <returns>
    /// the index of the first entry which contains an item with this hash
    /// if there is none, the index of the first available bucket
    /// </returns>
    private int GetBucketIndex(int hash)
    {
        unchecked // enable we may have arithmetic overflows now
        {
            // this is mixing the int value to give pretty random values for the last digits
            // and hence have a very evenly distributed hash system over all our buckets
            uint shifted = (uint)hash;
            // Mixes high bits into the low bits, since only the low bits survive the mask. This
            // way, hashes that differ only in their high bits still spread across buckets.
            shifted = shifted ^ (shifted << 10 | shifted >> 23);  // 32 - 10 = 22 + 1 = 23, we rotate shift make sure every digit (younger than last 10) contributes to the xor
            shifted = shifted ^ (shifted << 25 | shifted >> 8);  // 32 - 25 = 7 + 1 = 8
            shifted = shifted ^ (shifted >> 6);
            return (int)(shifted & _bucketLengthBitmap);
        }
    }

    /// <summary>
    /// Double the set capacity : in fact we always keep the size of our backing hash array to a power of 2
    /// so that we only use & to idx our hash table
    /// </summary>
    private void Expand()
    {
        // Doubles the count, so the table grows geometrically. An empty set with no free slots
        // starts over at 10.
        Rehash(_count == 0 ? 10 : _count << 1); // we multiply capacity by 2 when insertion count == capacity so keep the same policy
    }

    /// <summary>
    /// Perform same function as Add() but does not raise up an exception. Returns true if added, false if item
    /// was not added, because it has already been added.
    /// </summary>
    /// <param name="item">Object to add to set</param>
    /// <returns>A boolean indicating whether the value was successfully added to the set or not.</returns>
    public bool Put(T item)
    {
        int entryIndex;
        return TryCreateEntry(item, out entryIndex);
    }

    /// <summary>
    /// Remove this item from our set, throw if not found
    /// </summary>
    public void Delete(T item)
    {
        if (!TryRemoveEntry(item))
        {
            throw new ArgumentException();
        }
    }

    /// <returns>
    /// TRUE if item found and itemInSet set to the item instance considered equal by the set
    /// FALSE otherwise
    /// </returns>
    /// <remarks>
    /// this WILL NOT BE USED AS EXTENSION as v1.1 of .net Compact Framework does NOT SUPPORT extension methods.
    /// </remarks>
    public bool TryGetItem(T item, out T itemInSet)
    {
        int index = FindIndex(item);
        if (index == -1)
        {
            itemInSet = default(T);
            return false;
        }
        // Returns the instance stored in the set, which can differ from an argument that is only
        // equal to it under the comparer.
        itemInSet = _entries[index];
        return true;
    }

    /// <summary>
    /// Add this item to our set : throw when the item is already in the set
    /// </summary>
    public void Add(T item)
    {
        if (!Put(item))
        {
            throw new ArgumentException();
        }
    }

    /// <summary>
    /// Clear all items from our set : our data structure remains the same
    /// </summary>
    public void Clear()
    {
        int length = _buckets.Length;
        // Keeps the current array size. Resetting every slot to 0 also removes all FREED markers.
        Array.Clear(_buckets, 0, length);
        Array.Clear(_entries, 0, length);
        _count = 0;
        _unusedBucketCount = _bucketLengthBitmap - _bucketLengthBitmap / 3;

        // version can only increase
        ++_version;
    }

    public bool Contains(T item)
    {
        return FindIndex(item) >= 0;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        int bucketLength = _buckets.Length;
        for (int i = 0; i < bucketLength; i++)
        {
            if ((_buckets[i] & FLAG) != 0)
            {
                // The caller must ensure the array has room for Count items from arrayIndex
                // onward. Items are copied in bucket order, not insertion order.
                array[arrayIndex++] = _entries[i];
            }
        }
    }

    public int Count
    {
        get { return _count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Remove item and returns true if the set contained it
    /// </summary>
    public bool Remove(T item)
    {
        int index = FindIndex(item);
        if (index >= 0)
        {
            // Repeats the logic of TryRemoveEntry inline. It leaves FREED so probe chains are
            // preserved and clears the entry so the item can be collected.
            _buckets[index] = FREED;
            _entries[index] = default(T);
            _count--;
            ++_version;
            return true;
        }
        return false;
    }

    public Enumerator GetEnumerator()
    {
        return new Enumerator(this);
    }

    System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
    {
        return GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Clone this set : nothing else is copied
    /// </summary>
    public HashSet<T> Clone()
    {
        return new HashSet<T>(this);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// &lt;T&gt;HashSet creation and initialization shortcut
    /// </summary>
    [NotNull]
    public static HashSet<T> Items([CanBeNull] IEqualityComparer<T> comparer, [CanBeNull] IEnumerable<T> enumerable)
    {
        HashSet<T> set = new HashSet<T>(comparer);
        if (enumerable != null)
        {
            foreach (T t in enumerable)
            {
                set.Put(t);
            }
        }
        return set;
    }

    public static HashSet<T> Union(IEqualityComparer<T> comparer, IEnumerable<T> first, IEnumerable<T> second)
    {
        HashSet<T> set = Items(comparer, first);
        foreach (T t in second)
        {
            set.Put(t);
        }
        return set;
    }

    /// <summary>
    /// Argument order does not matter
    /// </summary>
    public static HashSet<T> Intersection(IEqualityComparer<T> comparer, IEnumerable<T> first, IEnumerable<T> second)
    {
        HashSet<T> set = Items(comparer, first);
        return Intersection(comparer, (ITbSet<T>)set, second);
    }

    /// <summary>
    /// Argument order does not matter
    /// </summary>
    public static HashSet<T> Intersection(IEqualityComparer<T> comparer, ITbSet<T> first, IEnumerable<T> second)
    {
        // The result contains the instances from second, even when first holds other instances
        // that are equal to them.
        HashSet<T> commonItems = new HashSet<T>(comparer);
        foreach (T secondItem in second)
        {
            if (first.Contains(secondItem))
            {
                commonItems.Put(secondItem);
            }
        }
        return commonItems;
    }

    /// <summary>
    /// Argument order does not matter
    /// </summary>
    public static HashSet<T> Intersection(IEqualityComparer<T> comparer, IEnumerable<T> first, ITbSet<T> second)
    {
        return Intersection(comparer, second, first);
    }

    /// <summary>
    /// Argument order does not matter : the smaller set is enumerated
    /// </summary>
    public static HashSet<T> Intersection(IEqualityComparer<T> comparer, ITbSet<T> first, ITbSet<T> second)
    {
        HashSet<T> commonItems = new HashSet<T>(comparer);

        // Enumerate small set
        if (first.Count >= second.Count)
        {
            foreach (T secondItem in second)
            {
                if (first.Contains(secondItem))
                {
                    commonItems.Put(secondItem);
                }
            }
        }
        else
        {
            foreach (T firstItem in first)
            {
                if (second.Contains(firstItem))
                {
                    commonItems.Put(firstItem);
                }
            }
        }
        return commonItems;
    }

    /// <summary>
    /// first minus second, argument order does matter
    /// </summary>
    public static HashSet<T> Difference(IEqualityComparer<T> comparer, IEnumerable<T> first, IEnumerable<T> second)
    {
        HashSet<T> set = Items(comparer, first);
        int count = set.Count; ;
        foreach (T t in second)
        {
            set.Remove(t);
        }
        //  We may have removed many items from our set : so we rehashed to optimize further search
        if ((set.Count == 0) || ((count / set.Count) > 1))
        {
            set.Rehash(set.Count); // Rehash so we have buckets for a null sized array !
        }
        return set;
    }

    /// <summary>
    /// first minus second, argument order does matter
    /// </summary>
    public static HashSet<T> Difference(IEqualityComparer<T> comparer, IEnumerable<T> first, ITbSet<T> second)
    {
        // Builds the result directly, so items that are excluded are never inserted and no rehash
        // is needed afterward.
        HashSet<T> set = new HashSet<T>(comparer);
        foreach (T t in first)
        {
            if (!second.Contains(t))
            {
                set.Put(t);
            }
        }
        return set;
    }

    /// <summary>
    /// Enumerator dedicated to HashSet
    /// </summary>
    public sealed class Enumerator : System.Collections.Generic.IEnumerator<T>
    {
        private HashSet<T> _set;
        private int _version;
        private int _index;
        private T _current;

        internal Enumerator(HashSet<T> set)
        {
            _set = set;
            Reset();
        }

        public T Current
        {
            get
            {
                if (_index < 0)
                {
                    throw new System.InvalidOperationException(); // our code is messed up !!
                }

                return _current;
            }
        }

        public void Dispose()
        {
            _set = null;
            _index = -1;
            _current = default(T);
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // Throws when the set changed after Reset, including changes made by Rehash or Clear.
            if (_version != _set._version)
            {
                throw new System.InvalidOperationException();
            }

            // special case for first enum
            if (_index == FLAG)
            {
                // Walks the buckets from last to first. Each call skips slots that are empty or
                // FREED.
                _index = _set._buckets.Length;
            }
            do
            {
                _index--;
                if (_index < 0)
                {
                    return false;
                }
            } while ((_set._buckets[_index] & FLAG) == 0);
            _current = _set._entries[_index];
            return true;
        }

        public void Reset()
        {
            // Records the version at this point, so mutations made after Reset are detected by
            // MoveNext.
            _index = FLAG; // special FLAG for first enum
            _version = _set._version;
            _current = default(T);
        }
    }
}
