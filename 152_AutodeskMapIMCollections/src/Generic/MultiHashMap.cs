using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Represents a collection of keys and values.
    /// Each key can be associated with multiple values.
    /// </summary>
    /// <typeparam name="TKey">The type of the keys in the dictionary.</typeparam>
    /// <typeparam name="TValue">The type of the values associated with keys.</typeparam>
    /// <typeparam name="TContainer">The type of the container storing values associated with a key.</typeparam>
    [DebuggerDisplay("KeysCount: {KeysCount}, ValuesCount: {ValuesCount}")]
    [DebuggerTypeProxy(typeof(MultiHashMapDebugView<,,>))]
    public sealed partial class MultiHashMap<TKey, TValue, TContainer> : ITbDictionary<TKey, ICollection<TValue>>, ICloneable
    {
        #region Members

        /// <summary>
        /// Bucket array: 0 marks a never-used slot and FREED marks a slot whose key was removed. A
        /// live slot holds the key's hash with FLAG set, so it is always negative and can equal
        /// neither marker. The length is always a power of two.
        /// </summary>
        private int[] _buckets;
        /// <summary>
        /// Parallel to _buckets: entry i holds the key and container for bucket i, and it only has
        /// meaning while bucket i is live.
        /// </summary>
        private Entry[] _entries;
        /// <summary>
        /// Bucket length minus one. With a power-of-two length, "hash &amp; _bucketLengthBitmap"
        /// does the work of a modulo.
        /// </summary>
        private int _bucketLengthBitmap;
        private int _count;
        private int _valuesCount;
        /// <summary>
        /// Number of never-used slots that may still be taken before a rehash. Removals don't give
        /// slots back, and reusing a FREED slot doesn't spend one, so only Rehash or Clear
        /// refreshes it.
        /// </summary>
        private int _unusedBucketCount;
        /// <summary>
        /// Enumerators snapshot this and only test it for equality, so any starting value works.
        /// Every change to keys or values must increment it.
        /// </summary>
        private int _version;

        private readonly IContainerManipulator<TContainer, TValue> _manipulator;
        private readonly IEqualityComparer<TKey> _keysComparer;
        private readonly IEqualityComparer<TValue> _valuesComparer;

        private KeysCollection _keys;
        private ValuesCollection _values;

        /// <summary>
        /// Set on every stored hash so a live bucket is negative and distinct from 0 (empty). The
        /// enumerators also use it as their "not started" index.
        /// </summary>
        private const int FLAG = unchecked((int)0x80000000); // sign
        /// <summary>
        /// Tombstone: it is positive, so it fails the FLAG test, and nonzero, so lookups keep
        /// probing past it.
        /// </summary>
        private const int FREED = 0x7fffffff; // all the bits are on, but the sign => max value

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiHashMap{TKey, TValue, TContainer}"/> class
        /// with default initial capacity, default key's comparer and default value's comparer.
        /// </summary>
        /// <param name="manipulator"></param>
        public MultiHashMap(IContainerManipulator<TContainer, TValue> manipulator)
            : this(10, null, manipulator, null)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MultiHashMap{TKey, TValue, TContainer}"/> class
        /// with specified initial capacity, default key's comparer and default value's comparer.
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="manipulator"></param>
        public MultiHashMap(int capacity, IContainerManipulator<TContainer, TValue> manipulator)
            : this(capacity, null, manipulator, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiHashMap{TKey, TValue, TContainer}"/> class
        /// with specified keys comparer, default initial capacity and default value's comparer.
        /// </summary>
        /// <param name="keysComparer"></param>
        /// <param name="manipulator"></param>
        public MultiHashMap(IEqualityComparer<TKey> keysComparer, IContainerManipulator<TContainer, TValue> manipulator)
            : this(10, keysComparer, manipulator, null)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MultiHashMap{TKey, TValue, TContainer}"/> class
        /// with specified initial capacity and keys comparer and default value's comparer.
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="keysComparer"></param>
        /// <param name="manipulator"></param>
        public MultiHashMap(int capacity, IEqualityComparer<TKey> keysComparer, IContainerManipulator<TContainer, TValue> manipulator)
            : this(capacity, keysComparer, manipulator, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiHashMap{TKey, TValue, TContainer}"/> class
        /// with specified keys comparer and values comparer, default initial capacity.
        /// </summary>
        /// <param name="keysComparer"></param>
        /// <param name="manipulator"></param>
        /// <param name="valuesComparer"></param>
        public MultiHashMap(IEqualityComparer<TKey> keysComparer, IContainerManipulator<TContainer, TValue> manipulator, IEqualityComparer<TValue> valuesComparer)
            : this(10, keysComparer, manipulator, valuesComparer)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MultiHashMap{TKey, TValue, TContainer}"/> class
        /// with specified initial capacity, keys comparer and values comparer.
        /// </summary>
        /// <param name="capacity"></param>
        /// <param name="keysComparer"></param>
        /// <param name="manipulator"></param>
        /// <param name="valuesComparer"></param>
        public MultiHashMap(int capacity, IEqualityComparer<TKey> keysComparer, IContainerManipulator<TContainer, TValue> manipulator,
                            IEqualityComparer<TValue> valuesComparer)
        {
            // Only the manipulator is required; null comparers fall back to the defaults below.
            if (manipulator == null)
                throw new ArgumentNullException();

            _manipulator = manipulator;
            _keysComparer = keysComparer ?? Collections.Generic.EqualityComparers.DefaultEqualityComparer<TKey>.Instance;
            _valuesComparer = valuesComparer ?? Collections.Generic.EqualityComparers.DefaultEqualityComparer<TValue>.Instance;
            int bl = CalculateBucketSize(capacity);
            _buckets = new int[bl];
            _entries = new Entry[bl];
            _bucketLengthBitmap = bl - 1;
            // Load budget of about two thirds of the slots. For capacity 10 the table has 16
            // buckets and mask 15, so 15 - 15/3 = 10 keys fit before the next rehash.
            _unusedBucketCount = _bucketLengthBitmap - _bucketLengthBitmap / 3;
            _version = FLAG;
        }


        /// <summary>
        /// Clone constructor
        /// </summary>
        /// <param name="mapToClone"></param>
        public MultiHashMap(MultiHashMap<TKey, TValue, TContainer> mapToClone)
        {
            _bucketLengthBitmap = mapToClone._bucketLengthBitmap;
            // The bucket array is copied whole, tombstones included, so _unusedBucketCount stays
            // consistent with the copied layout.
            _buckets = (int[])mapToClone._buckets.Clone();
            _keysComparer = mapToClone._keysComparer;
            _valuesComparer = mapToClone._valuesComparer;
            _count = mapToClone._count;
            _valuesCount = mapToClone._valuesCount;
            _manipulator = mapToClone._manipulator;
            _unusedBucketCount = mapToClone._unusedBucketCount;
            // The clone starts its own version count; enumerators of the source map are not tied
            // to it.
            _version = FLAG;
            // Only live slots get an entry. Keys are assigned as they are; containers go through
            // the manipulator's CloneContainer.
            var bl = mapToClone._entries.Length;
            _entries = new Entry[bl];
            for (var i = 0; i < bl; i++)
            {
                // Tests the sign bit, i.e. a live bucket; both FREED and 0 fail it.
                if ((_buckets[i] & -0x80000000) != 0)
                {
                    _entries[i].Key = mapToClone._entries[i].Key;
                    _entries[i].Container = _manipulator.CloneContainer(mapToClone._entries[i].Container);
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Indicates the number of elements (key/list of values pairs) that can be held by this dictionary.
        /// </summary>
        public int Capacity
        {
            // Removing a key lowers this by one until the next rehash, because its slot becomes a
            // tombstone rather than an unused slot.
            get
            {
                // this will indicate how many key/list of values pairs can be added without increasing the buckets size.
                // this number is precalculated so that not too many rehashes will occur after a few add operations.
                return _count + _unusedBucketCount;
            }
        }

        /// <summary>
        /// Indicates how many more keys can be added without re-hashing.
        /// </summary>
        public int FreeCount
        {
            get { return _unusedBucketCount; }
        }

        /// <summary>
        /// Indicates how many keys this dictionary contains.
        /// </summary>
        public int KeysCount
        {
            get { return _count; }
        }

        /// <summary>
        /// The comparer used for keys comparisons.
        /// </summary>
        public IEqualityComparer<TKey> KeysComparer
        {
            get { return _keysComparer; }
        }


        /// <summary>
        /// Indicates how many values this dictionary contains.
        /// This number is the sum of all the sizes of the lists (containers) associated with the keys.
        /// </summary>
        public int ValuesCount
        {
            get { return _valuesCount; }
        }

        /// <summary>
        /// The comparer used for lists of values comparisons.
        /// </summary>
        public IEqualityComparer<TValue> ValuesComparer
        {
            get { return _valuesComparer; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ensures the capacity of this dictionary is at least the specified value.
        /// </summary>
        /// <param name="minCapacity"></param>
        public void EnsureCapacity(int minCapacity)
        {
            // Only ever grows the table; call Rehash directly to shrink it.
            if (minCapacity > Capacity)
                Rehash(minCapacity);
        }



        /// <summary>
        /// Adds a key to this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <exception cref="ArgumentException">The dictionary already contains the key.</exception>
        public void Add(TKey key)
        {
            if (!Put(key))
                throw new ArgumentException();
        }

        /// <summary>
        /// Adds a key to this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <returns><c>true</c> if the key was added, <c>false</c> if it was already exist.</returns>
        public bool Put(TKey key)
        {
            int i;
            if (TryCreateEntry(key, out i))
            {
                // A new key gets an empty container, so ValuesCount is unchanged.
                _entries[i].Container = _manipulator.CreateContainer(_valuesComparer);
                return true;
            }

            // Existing key: its container is kept as it is.
            return false;
        }


        /// <summary>
        /// Adds a new key and an associated value to this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException">The dictionary already contains the key.</exception>
        public void Add(TKey key, TValue value)
        {
            if (!Put(key, value))
                throw new ArgumentException();
        }

        /// <summary>
        /// Adds a new key and an associated value to this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns><c>true</c> if the key was added, <c>false</c> if it was already exist.</returns>
        public bool Put(TKey key, TValue value)
        {
            int i;
            if (TryCreateEntry(key, out i))
            {
                _entries[i].Container = _manipulator.CreateContainer(_valuesComparer, value);
                _valuesCount++;

                return true;
            }

            // Existing key: the value is not added; PutValue appends to an existing key.
            return false;
        }


        /// <summary>
        /// Adds a value to a key.
        /// If the key doesn't exist - creates it.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException">The the value already exist in the same key.</exception>
        public void AddValue(TKey key, TValue value)
        {
            if (!PutValue(key, value))
                throw new ArgumentException();
        }

        /// <summary>
        /// Adds a value to a key.
        /// If the key doesn't exist - creates it.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns><c>true</c> if the value was added, <c>false</c>if it the value is already associated with the specified key.</returns>
        public bool PutValue(TKey key, TValue value)
        {
            int i;
            // TryCreateEntry already bumped _version for a new key, so only the existing-key
            // branch increments it here.
            if (TryCreateEntry(key, out i))
            {
                _entries[i].Container = _manipulator.CreateContainer(_valuesComparer, value);
                _valuesCount++;
                return true;
            }
            else
            {
                // The manipulator decides whether the value is a duplicate under _valuesComparer.
                // A false result leaves the counts and version unchanged.
                if (_manipulator.Put(ref _entries[i].Container, value, _valuesComparer))
                {
                    _valuesCount++;
                    _version++;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Adds a multiple keys, each with a list of associated values, to this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        /// <returns><c>true</c> if the key was added, <c>false</c> if it was already exist.</returns>
        public bool Put(TKey key, ICollection<TValue> values)
        {
            int i;
            if (TryCreateEntry(key, out i))
            {
                _entries[i].Container = _manipulator.CreateContainer(_valuesComparer, values);
                // ValuesCount grows by values.Count as passed in.
                _valuesCount += values.Count;
                return true;
            }

            return false;
        }


        /// <summary>
        /// Adds multiple values to a key.
        /// If the key doesn't exist - creates it.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        /// <returns>Amount of added values.</returns>
        public int PutValues(TKey key, ICollection<TValue> values)
        {
            int i;
            if (TryCreateEntry(key, out i))
            {
                _entries[i].Container = _manipulator.CreateContainer(_valuesComparer, values);
                var count = values.Count;
                _valuesCount += count;
                return count;
            }
            else
            {
                var count = _manipulator.Put(ref _entries[i].Container, values, _valuesComparer);
                _valuesCount += count;
                // Bumped even when no value was added, which still invalidates enumerators.
                _version++;
                return count;
            }
        }



        /// <summary>
        /// Removes a key and all it's associated values.
        /// </summary>
        /// <param name="key"></param>
        /// <exception cref="ArgumentException">The key isn't associated with any value.</exception>
        public void Delete(TKey key)
        {
            if (!Remove(key))
                throw new ArgumentException();
        }


        /// <summary>
        /// Removes a value from the values associated with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <exception cref="ArgumentException">The value is not associated with the specified key.</exception>
        public void DeleteValue(TKey key, TValue value)
        {
            if (!RemoveValue(key, value))
                throw new ArgumentException();
        }


        /// <summary>
        /// Removes a value from the values associated with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns><c>true</c> if the value is found and removed, <c>false</c> if it was already exist.</returns>
        public bool RemoveValue(TKey key, TValue value)
        {
            var index = FindIndex(key);
            // Removing the last value keeps the key with an empty container; Remove drops the key
            // itself.
            if (index != -1 && _manipulator.Remove(ref _entries[index].Container, value, _valuesComparer))
            {
                _valuesCount--;
                _version++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Removes multiple values from a key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        /// <returns>Amount of removed values</returns>
        public int RemoveValues(TKey key, ICollection<TValue> values)
        {
            var index = FindIndex(key);
            if (index != -1)
            {
                var count = _manipulator.Remove(ref _entries[index].Container, values, _valuesComparer);
                // When nothing was removed, _version is left alone and enumerators stay valid.
                if (count > 0)
                {
                    _valuesCount -= count;
                    _version++;

                    return count;
                }
            }

            return 0;
        }



        /// <summary>
        /// Removes a key from the dictionary and returns it's associated list of values.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        public bool GetAndRemove(TKey key, out ICollection<TValue> values)
        {
            TContainer container;
            if (TryRemoveEntry(key, out container))
            {
                values = _manipulator.GetReadOnlyCollection(container);
                return true;
            }

            // A missing key yields an empty array rather than null, unlike TryGetValue.
            values = new TValue[0];
            return false;
        }



        /// <summary>
        /// Determines whether this dictionary contains a mapping from the specified key to the specified value.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns><c>true</c> if the value is associated with the key, <c>false</c> otherwise.</returns>
        public bool ContainsValue(TKey key, TValue value)
        {
            var index = FindIndex(key);
            return index >= 0 && _manipulator.Contains(_entries[index].Container, value, _valuesComparer);
        }


        /// <summary>
        /// Returns the number of values associated with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public int ValueCountOf(TKey key)
        {
            var index = FindIndex(key);
            if (index >= 0)
                return _manipulator.Count(_entries[index].Container);
            // -1 tells a missing key apart from a key with an empty container, which gives 0.
            return -1;
        }


        /// <summary>
        /// Calculates a new bucket size according to the specified minimum capacity 
        /// and re-hashes the dictionary with that new size.
        /// 
        /// The capacity of the dictionary after the Rehashing be at least the <paramref name="minCapacity"/>.
        /// 
        /// Invalidates the enumerator(s).
        /// </summary>
        /// <param name="minCapacity">The minimum capacity to calculate a new bucket size.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>
        /// The specified minimum capacity is less than the current keys count.
        /// </para>
        /// </exception>
        public void Rehash(int minCapacity)
        {
            // Shrinking is allowed, but never below the current key count.
            if (minCapacity < _count)
                throw new ArgumentOutOfRangeException();

            var oldBuckets = _buckets;
            var oldEntries = _entries;

            var bl = CalculateBucketSize(minCapacity);
            _buckets = new int[bl];
            _entries = new Entry[bl];
            _bucketLengthBitmap = bl - 1;

            // Only live buckets are carried over and tombstones are dropped, so the new table has
            // none.
            for (int isrc = oldBuckets.Length, i = 0; i < isrc; i++)
            {
                // The stored hash is reused, so the keys comparer is never called during a rehash.
                var nativeHash = oldBuckets[i];
                if (nativeHash < 0)
                {
                    var key = oldEntries[i].Key;
                    var container = oldEntries[i].Container;
                    var ibucket = GetBucketIndex(nativeHash);
                    var iprobe = 1;
                    while (true)
                    {
                        // Keys are already unique, so the first empty slot is taken without any
                        // equality test.
                        if (_buckets[ibucket] == 0)
                        {
                            _buckets[ibucket] = nativeHash;
                            _entries[ibucket].Key = key;
                            _entries[ibucket].Container = container;
                            break;
                        }

                        // Triangular probing: offsets 1, 3, 6, 10... from the home slot. With a
                        // power-of-two length this reaches every slot; from slot 5 in 16 buckets
                        // it visits 6, 8, 11, 15, 4.
                        ibucket = (ibucket + iprobe++) & _bucketLengthBitmap;
                    }
                }
            }

            // Tombstones are gone, so the free budget is recomputed as the load limit minus the
            // live keys.
            _unusedBucketCount = _bucketLengthBitmap - _bucketLengthBitmap / 3 - _count;
            _version++;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the smallest power of two above 1.5 * minCapacity: 10 -&gt; 15 -&gt; 16, and 20
        /// -&gt; 30 -&gt; 32. Zero or negative gives 1, a table with no free budget, so the first
        /// insert expands it.
        /// </summary>
        private static int CalculateBucketSize(int minCapacity)
        {
            int capCoef = minCapacity + (minCapacity >> 1);
            int result = 1;
            while (result <= capCoef)
            {
                result <<= 1;
            }
            return result;
        }

        private int FindIndex(TKey key)
        {
            // The same FLAG-ed hash is stored in the bucket, so comparing ints first avoids most
            // calls to the keys comparer.
            var hash = GetHashCode(key) | FLAG;
            int ibucket = GetBucketIndex(hash);
            int iprobe = 1;
            while (true)
            {
                int nativeHash = _buckets[ibucket];
                if (nativeHash == hash && _keysComparer.Equals(key, _entries[ibucket].Key))
                    return ibucket;

                // An empty slot ends the chain, but FREED slots don't, so keys placed past a
                // removed one are still found. The load budget always leaves at least one
                // never-used slot, so the loop terminates.
                if (nativeHash == 0)
                    return -1;

                ibucket = (ibucket + iprobe++) & _bucketLengthBitmap;
            }
        }

        private bool TryCreateEntry(TKey key, out int entryIndex)
        {
            // Expands before probing so the slot found below belongs to the current arrays.
            if (_unusedBucketCount == 0)
                Expand();

            var hash = GetHashCode(key) | FLAG;
            int ibucket = GetBucketIndex(hash);
            // First tombstone seen on the way. It is reused for a new key only after the probe
            // reaches an empty slot, which proves the key is absent.
            int ifreecell = -1;
            int iprobe = 1;
            while (true)
            {
                int nativeHash = _buckets[ibucket];
                if (nativeHash == 0)
                {
                    if (ifreecell == -1)
                    {
                        entryIndex = ibucket;
                        // Only taking a never-used slot spends the budget; reusing a tombstone
                        // doesn't.
                        _unusedBucketCount--;
                    }
                    else
                    {
                        entryIndex = ifreecell;
                    }

                    _buckets[entryIndex] = hash;
                    _entries[entryIndex].Key = key;
                    _count++;
                    _version++;
                    return true;
                }

                if (nativeHash == hash)
                {
                    if (_keysComparer.Equals(key, _entries[ibucket].Key))
                    {
                        entryIndex = ibucket;
                        return false;
                    }
                }
                else if (nativeHash == FREED && ifreecell == -1)
                {
                    ifreecell = ibucket;
                }

                ibucket = (ibucket + iprobe++) & _bucketLengthBitmap;
            }
        }

        private bool TryRemoveEntry(TKey key, out TContainer container)
        {
            var index = FindIndex(key);
            if (index < 0)
            {
                container = default(TContainer);
                return false;
            }

            // Uses a tombstone instead of 0 so probe chains running through this slot stay
            // unbroken.
            _buckets[index] = FREED;
            // Key and container are cleared so the table stops referencing them;
            // _unusedBucketCount is not restored.
            _entries[index].Key = default(TKey);

            // Read before the slot is cleared; its size is then subtracted from ValuesCount.
            container = _entries[index].Container;
            _entries[index].Container = default(TContainer);
            _count--;
            _valuesCount -= _manipulator.Count(container);
            _version++;
            return true;
        }



        private int GetHashCode(TKey key)
        {
            return _keysComparer.GetHashCode(key);
        }

        // this function spreads the calculated hash code and then uses binary AND operator with the bucket size - 1
        // to find the right position for the current bucket. it's not simply "hash % bucketSize" due to better performance
        private int GetBucketIndex(int hash)
        {
            // Mixes high bits into the low ones the mask keeps, so hashes that differ only in
            // their upper bits still spread over the buckets.
            var hcUint = (uint)hash;
            hcUint ^= (hcUint << 10) | (hcUint >> 23);
            hcUint ^= (hcUint << 25) | (hcUint >> 8);
            hcUint ^= hcUint >> 6;
            // The mask is non-negative, so the result lies in 0 .. bucket length - 1.
            return (int)((long)hcUint & _bucketLengthBitmap);
        }



        private void Expand()
        {
            // An empty map grows to capacity 10; otherwise the capacity doubles the key count,
            // e.g. 10 keys -> Rehash(20) -> 32 buckets.
            Rehash(_count == 0 ? 10 : _count << 1);
        }

        #endregion
    }
}
