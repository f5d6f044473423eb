using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
/// A map (dictionary) which allows non-null keys.
/// </summary>
/// <remarks>
/// <para>
/// This implementation is similar to <see cref="Dictionary{TKey,TValue}"/>, and it fast.
/// But it's memory-efficient thanks to that:
/// <list type="nuBulletedList">
/// <item> all data is stored in one single arrays; </item>
/// <item> 1/3 mandatory free space since 0.75 load factor is used for faster performance; </item>
/// <item> hash code of each element is stored in the buckets array; </item>
/// <item>
/// even delegates in enumerators are removed, so average iteration performance should be close to the optimal.
/// </item>
/// </list>
/// </para>
/// <para>
/// Also, for small maps, where C# uses primes to store buckets (including 31 and 11), IMLib2 map will demonstrate
/// much better performance since primes are not used.
/// </para>
/// <para>
/// In case you need to allow duplicated keys, use <see cref="HashMultiMap{TKey,TValue}"/> instead.
/// </para>
/// <para>Please, note: this class is not thread safe.</para>
/// </remarks>
/// <param name="TKey">
/// The type of keys in the map. Also see <see cref="Comparer"/> description.
/// </param>
/// <param name="TValue">
/// The type of values in the map.
/// </param>
[System.Diagnostics.DebuggerDisplay("Count: {Count}")]
[System.Diagnostics.DebuggerTypeProxy(typeof(KeyValuePairEnumarableDebugView<,>))]
public sealed partial class HashMap<TKey, TValue>:
   ITbDictionary<TKey, TValue>, ICloneable
{
   // Default layout.
   //
   // Buckets => [0, 0, 0, 0, 0, 0, 0]
   // Entries => [e, e, e, e, e, e, e]
   //
   //   where e is an instance of Entry.
   //
   // After all corresponding array elements being set, this is what arrays will look like:
   //
   // Buckets =>
   // [
   //   0: -2078252275,
   //   1: |-2147483648|,
   //   2: 0,
   //   3: -2147483646,
   //   4: |-2147483648|,
   //   5: 0,
   //   6: 0
   // ]
   //
   // Entries =>
   // [
   //   0: Entry
   //   {
   //     Key: 1,
   //     Value: One
   //   },
   //   1: Entry
   //   {
   //     Key: 4,
   //     Value: Four
   //   },
   //   2: ...
   // ]
   //
   // Variant where element is removed from the map:
   // [2147483647 == FREED is the special flag "free" meaning the slot is free]
   //
   // Buckets =>
   // [
   //   0: -2078252275,
   //   1: 2147483647,
   //   2: 0,
   //   3: -1900496945,
   //   4: |-2147483648|,
   //   5: 0,
   //   6: 0
   // ]
   //
   // Entries =>
   // [
   //   0: Entry
   //   {
   //     Key: 1,
   //     Value: One
   //   },
   //   1: Entry
   //   {
   //     Key: 4,
   //     Value: Four
   //   },
   //   2: ...

   /// <summary />
   private int[] _buckets;
   /// <summary />
   private Entry[] _entries;
   /// <summary />
   private int _bucketLengthBitmap;
   /// <summary />
   private int _count;
   /// <summary />
   private int _unusedBucketCount;
   /// <summary />
   private int _version;
   /// <summary />
   private readonly IEqualityComparer<TKey> _comparer;

   /// <summary />
   private KeysCollection _keys;
   /// <summary />
   private ValuesCollection _values;

   /// <summary>
   /// The flag used to indicate that the element in the buckets array is NOT unused.
   /// </summary>
   private const int FLAG = unchecked((int) 0x80000000);
   /// <summary>
   /// The special flag used to indicate that the element in the buckets array is now available for re-use.
   /// </summary>
   private const int FREED = unchecked((int) 0x7FFFFFFF);

   /// <summary />
   public HashMap(): this(10, (IEqualityComparer<TKey>) null) {}
   /// <summary />
   public HashMap(int capacity): this(capacity, (IEqualityComparer<TKey>) null) {}
   /// <summary />
   public HashMap([CanBeNull] IEqualityComparer<TKey> comparer):
      this(10, comparer) {}

   /// <summary>
   /// Initializes a new instance of the <see cref="HashMap{TKey,TValue}"/> class.
   /// </summary>
   /// <param name="capacity">
   /// The initial map capacity.
   /// </param>
   /// <param name="comparer">
   /// The comparer to use for comparing keys.
   /// If <code>null</code>, <see cref="EqualityComparer{TKey}.Default"/> will be used.
   /// </param>
   /// <seealso cref="EnsureCapacity"/>
   public HashMap(int capacity, [CanBeNull] IEqualityComparer<TKey> comparer)
   {
      _comparer = (comparer ?? EqualityComparers.DefaultEqualityComparer<TKey>.Instance);
      int calculatedBucketSize = CalculateBucketSize(capacity);
      _buckets = new int[calculatedBucketSize];
      _entries = new Entry[calculatedBucketSize];
      _bucketLengthBitmap = (calculatedBucketSize - 1);
      // With the default capacity of 10, this gives 16 slots, mask 15, and 15 - 15/3 = 10 inserts
      // before the first expansion. A zero or negative capacity gives one slot and no budget, so
      // the first insert expands to the size for 10.
      _unusedBucketCount = (_bucketLengthBitmap - (_bucketLengthBitmap/3));
      // Enumerators only check this for equality with their own snapshot, so the starting value
      // carries no meaning of its own.
      _version = FLAG;
   }

   /// <summary>
   /// Initializes a new instance of the <see cref="HashMap{TKey,TValue}"/> class.
   /// </summary>
   /// <param name="mapToClone">
   /// The instance to clone. Cannot be <code>null</code>.
   /// </param>
   public HashMap([NotNull] HashMap<TKey, TValue> mapToClone)
   {
      if (mapToClone == null) { throw new ArgumentNullException(nameof(mapToClone)); }

      _bucketLengthBitmap = mapToClone._bucketLengthBitmap;
      // Array.Clone is shallow. The clone gets its own bucket and entry arrays, but reference-type
      // keys and values are shared with the source. _keys and _values stay null, so the clone
      // builds its own views.
      _buckets = ((int[]) mapToClone._buckets.Clone());
      _comparer = (mapToClone._comparer);
      _count = (mapToClone._count);
      _entries = ((Entry[]) mapToClone._entries.Clone());
      _unusedBucketCount = (mapToClone._unusedBucketCount);
      _version = FLAG;
   }

   // Properties

   /// <summary>
   /// Gets the number of entries which may be copied in the map without forcing the map to expand internally.
   /// </summary>
   /// <remarks>
   /// Calling this property doesn't prevent collection from expanding when you add more elements.
   /// </remarks>
   /// <seealso cref="EnsureCapacity"/>
   /// <seealso cref="Rehash"/>
   /// <seealso cref="CalculateBucketSize"/>
   public int Capacity => _count + _unusedBucketCount;

   /// <summary>
   /// Returns <see cref="Capacity"/> minus <see cref="Count"/>.
   /// </summary>
   public int FreeCount => _unusedBucketCount;

   /// <summary>
   /// Gets the equality comparer used to compare keys.
   /// </summary>
   [NotNull]
   public IEqualityComparer<TKey> Comparer => _comparer;

   // Methods

   /// <summary>
   /// Ensures that the map has enough capacity to add more elements.
   /// </summary>
   /// <remarks>
   /// This method may be useful in case of a large map having multiple additions and removals in the middle of work;
   /// to avoid resizing using <see cref="Rehash"/> each time.
   /// </remarks>
   /// <param name="minCapacity">
   /// The minimal capacity to ensure the map is ready to handle.
   /// </param>
   public void EnsureCapacity(int minCapacity)
   {
      // Capacity counts live entries plus the never-used budget. FREED slots left by removals
      // therefore lower it, and can trigger a Rehash here that also drops them.
      if (minCapacity > Capacity) { Rehash(minCapacity); }
   }

   /// <summary>
   /// Places a new value into the map or replaces existing.
   /// </summary>
   /// <param name="key">
   /// The key.
   /// </param>
   /// <param name="value">
   /// The value.
   /// </param>
   /// <returns>
   /// <code>true</code> if value was added without replacing any existing values.
   /// </returns>
   /// <seealso cref="Set"/>
   /// <seealso cref="Add"/>
   public bool Put(TKey key, TValue value)
   {
      int index;
      if (TryCreateEntry(key, out index))
      {
         // TryCreateEntry stores only the key; the value is written here.
         _entries[index].Value = value;
         return true;
      }
      return false;
   }

   /// <summary>
   /// Removes a key-value pair from the map.
   /// </summary>
   /// <remarks>
   /// This method is a bit faster than other similar methods, because it doesn't return any values.
   /// </remarks>
   /// <param name="key">
   /// The key to lookup for and remove from the map.
   /// </param>
   /// <seealso cref="ITbDictionary{TK,TV}.Remove(TK)"/>
   /// <seealso cref="ITbDictionary{TK,TV}.GetAndRemove"/>
   /// <exception cref="ArgumentException">
   /// Is thrown if the key is not present in the map.
   /// </exception>
   public void Delete(TKey key)
   {
      TValue v;
      if (!TryRemoveEntry(key, out v))
      {
         // Unlike Remove, a missing key is an error here.
         throw new ArgumentException();
      }
   }

   /// <summary />
   public bool GetAndRemove(TKey key, out TValue value) { return TryRemoveEntry(key, out value); }

   /// <summary>
   /// Rehashes the entire map basing on the provided minimal capacity.
   /// </summary>
   /// <param name="minCapacity">
   /// The minimal capacity which is allowed for the map after process is complete.
   /// </param>
   /// <seealso cref="CalculateBucketSize"/>
   public void Rehash(int minCapacity)
   {
      // A smaller table could not hold every live entry.
      if (minCapacity < _count) { throw new ArgumentOutOfRangeException(); }
      int[] oldBuckets = _buckets;
      Entry[] oldEntries = _entries;
      int newBucketSize = CalculateBucketSize(minCapacity);
      _buckets = (new int[newBucketSize]);
      _entries = (new Entry[newBucketSize]);
      _bucketLengthBitmap = (newBucketSize - 1);
      // Prevents multiple invocations of array properties
      // in each iteration step of the loop [see how much CPU is spent on
      // execution of RuntimeHelpers.get_Length() and other array stuff].
      int oldLength = oldBuckets.Length;
      // Loop unrolling is useless because data is not stored
      // in the array sequentially if any collisions occur.
      for (int oldIndex = 0; oldIndex < oldLength; oldIndex++)
      {
         // Never attempt to get oldEntries[oldIndex], because corresponding element in oldBuckets may be unused.
         int bucket = oldBuckets[oldIndex];
         if ((bucket & FLAG) != 0)
         {
            TKey key = oldEntries[oldIndex].Key;
            TValue value = oldEntries[oldIndex].Value;
            // The stored bucket value is the flagged hash used on insert, so the new index comes
            // straight from it and the comparer is not called again.
            int newIndex = GetBucketIndex(bucket);
            int j = 1;
            while (true)
            {
               // The new arrays hold no FREED slots and the keys are already distinct, so the
               // first zero bucket is the right place and no key comparison is needed.
               if (_buckets[newIndex] == 0)
               {
                  _buckets[newIndex] = bucket;
                  _entries[newIndex].Key = key;
                  _entries[newIndex].Value = value;
                  break;
               }
               newIndex = ((newIndex + j++) & _bucketLengthBitmap);
            }
         }
      }
      // Removed slots are not copied, so the budget is recomputed from the live count alone. For
      // example, 10 entries and Rehash(20) give 32 slots, mask 31, and 31 - 10 - 10 = 11 free.
      // Rehash(10) with 10 entries gives 16 slots and 15 - 5 - 10 = 0, so the next insert expands
      // again.
      _unusedBucketCount = (_bucketLengthBitmap - (_bucketLengthBitmap/3) - _count);
      // Enumerators opened before this call throw afterwards, even when the table size did not
      // change.
      _version++;
   }

   /// <summary>
   /// Calculates the buckets array size taking into account some 1/3 mandatory free space.
   /// </summary>
   /// <param name="minCapacity">
   /// The minimal number of elements to host.
   /// </param>
   /// <returns>
   /// The calculated size in form of <c>2^N</c>.
   /// </returns>
   /// <seealso cref="Rehash"/>
   /// <seealso cref="EnsureCapacity"/>
   private static int CalculateBucketSize(int minCapacity)
   {
      // Use 0.75 load factor.
      int n = (minCapacity + (minCapacity >> 1));
      // n is 1.5 × minCapacity, and p is the smallest power of two greater than n, so the mask p -
      // 1 can stand in for a modulo. Examples: 10 gives n 15 and 16 slots; 11 gives n 16 and 32
      // slots; zero or a negative value gives 1 slot.
      int p = 1;
      // Linear scan
      for (; p <= n; p <<= 1) { }
      return p;
   }

   /// <summary>
   /// Finds the index of an entry in the <see cref="_entries"/> of <see cref="_buckets"/> array.
   /// </summary>
   /// <param name="key">
   /// The key value to lookup for.
   /// </param>
   /// <returns>
   /// If found, returns value in range <c>0..size of the buckets array</c>. Otherwise <c>-1</c>.
   /// </returns>
   private int FindIndex([NotNull] TKey key)
   {
      // Setting the sign bit makes every stored hash negative, so it can never equal 0 (a
      // never-used slot) or FREED (a removed slot). Keys whose hashes differ only in that bit
      // share a stored value, and the comparer tells them apart.
      int hash = (GetHashCode(key) | FLAG);
      int index = GetBucketIndex(hash);
      int iteration = 1;
      while (true)
      {
         int b = _buckets[index];
         if ((b == hash) && _comparer.Equals(key, _entries[index].Key)) { return index; }
         // Only a never-used slot ends the search. FREED slots are stepped over because a key
         // placed after a collision may lie beyond them. The loop always ends, because at least
         // one zero bucket always exists.
         if (b == 0) { return (-1); }
         // This is triangular probing: the step grows by one each time, and with a power-of-two
         // table it visits every slot before repeating. With 8 slots and a start of 5, the order
         // is 5, 6, 0, 3, 7, 4, 2, 1.
         index = ((index + iteration++) & _bucketLengthBitmap);
      }
   }

   /// <summary>
   /// Tries to create the new entry in the map (bucket arrays, increase <see cref="Count"/>, etc.).
   /// </summary>
   /// <param name="key">
   /// The key.
   /// </param>
   /// <param name="entryIndex">
   /// If the operation was successful, this value contains the index of the newly added entry.
   /// Otherwise, this value will contain index of the found entry with the same key.
   /// </param>
   /// <returns>
   /// <code>true</code> if the entry was added successfully.
   /// </returns>
   private bool TryCreateEntry([NotNull] TKey key, out int entryIndex)
   {
      // Expansion must happen before the hash is turned into an index, because Rehash changes the
      // mask. _unusedBucketCount counts only the never-used slots that may still be taken. Zero
      // buckets always number _bucketLengthBitmap/3 + 1 + _unusedBucketCount, so a zero bucket
      // still exists after this insert and every probe loop ends. The expansion happens even when
      // the key turns out to be present already.
      if (_unusedBucketCount == 0) { Expand(); }

      int hash = (GetHashCode(key) | FLAG);
      int index = GetBucketIndex(hash);
      int freeSlot = -1;
      int iteration = 1;
      while (true)
      {
         int current = _buckets[index];
         // A zero bucket proves the key is absent, so only now is a remembered FREED slot reused.
         // Taking it any earlier could leave a second copy of the key further along the chain.
         if (current == 0)
         {
            if (freeSlot == -1)
            {
               entryIndex = index;
               // Only a never-used slot lowers the budget. Reusing a FREED slot leaves the number
               // of zero buckets unchanged.
               _unusedBucketCount--;
            }
            else
            {
               entryIndex = freeSlot;
            }
            _buckets[entryIndex] = hash;
            _entries[entryIndex].Key = key;
            _count++;
            // Adding a key changes the version, so live enumerators throw on their next MoveNext.
            // A found key returns without this; the indexer bumps the version itself when it
            // overwrites.
            _version++;
            return true;
         }

         if (current == hash)
         {
            if (_comparer.Equals(key, _entries[index].Key))
            {
               // Old entry wins.
               entryIndex = index;
               return false;
            }
         }
         else if ((current == FREED) && (freeSlot == -1)) { freeSlot = index; }

         index = ((index + iteration++) & _bucketLengthBitmap);
      }
   }

   /// <summary>
   /// Tries to remove an entry from the map (bucket arrays, decrease <see cref="Count"/>, etc.).
   /// </summary>
   /// <param name="key">
   /// The key.
   /// </param>
   /// <param name="value">
   /// If successful, contains the value of removed entry;
   /// otherwise <code>default(TValue)</code>.
   /// </param>
   /// <returns>
   /// <code>true</code> if removed successfully.
   /// </returns>
   private bool TryRemoveEntry([NotNull] TKey key, [CanBeNull] out TValue value)
   {
      // Removal leaves a FREED marker instead of a zero bucket, so lookups for keys stored further
      // along the same probe chain still step past it. _unusedBucketCount is not raised. The slot
      // is reused only by a later insert whose chain passes it, or it is dropped by the next
      // Rehash.
      int i = FindIndex(key);
      if (i < 0)
      {
         value = default(TValue);
         return (false);
      }

      // Prepare entry instance for removal.
      //
      // After this step we have:
      // [flag] bucket = 2147483647; FREED
      // [flag] entry = { null, null }
      _buckets[i] = FREED;
      _entries[i].Key = default(TKey);

      // Let the caller receive removed value.
      value = _entries[i].Value;
      _entries[i].Value = default(TValue);

      _count--;
      _version++;
      return (true);
   }

   /// <summary>
   /// Gets the specified key hash code.
   /// </summary>
   /// <param name="key">
   /// The key.
   /// </param>
   private int GetHashCode([NotNull] TKey key) { return _comparer.GetHashCode(key); }
   /// <summary />
   private int GetBucketIndex(int hash)
   {
      uint uHash = ((uint) hash);

      // The table index keeps only the low bits, so the hash is mixed first to let its high bits
      // affect them. Without the mixing, hashes differing only in high bits would all land in one
      // bucket. The result depends only on the stored hash, which lets Rehash place entries again
      // without calling the comparer.
      uHash ^= (uHash << 10) | (uHash >> 23);
      uHash ^= (uHash << 25) | (uHash >> 8);
      uHash ^= (uHash >> 6);
      return ((int) (uHash & _bucketLengthBitmap));
   }

   /// <summary>
   /// Expands the map twice (or till there is NO free space available).
   /// </summary>
   private void Expand() { Rehash(_count == 0? 10 : (_count << 1)); }

   /// <summary>
   /// Adds the specified key and value to the map.
   /// </summary>
   /// <param name="key">The key of the element to add.</param>
   /// <param name="value">The value of the element to add. The value can be null for reference types.</param>
   /// <exception cref="T:System.ArgumentException">
   /// An element with the same key already exists in the HashMap
   /// </exception>
   /// <exception cref="T:System.ArgumentNullException">key is null.</exception>
   /// <exception cref="T:System.NotSupportedException">
   /// The HashMap is read-only.-or- The HashMap has a fixed size.
   /// </exception>
   public void Add([NotNull] TKey key, [CanBeNull] TValue value)
   {
      int index;
      if (!TryCreateEntry(key, out index))
      {
         // On a duplicate the existing entry is left as it was, and the value is not written.
         throw new ArgumentException();
      }
      _entries[index].Value = value;
   }

   /// <summary>
   /// Determines whether the map contains an element with the specified key.
   /// </summary>
   /// <param name="key">The key to locate in the Map.</param>
   /// <returns>
   /// true if the Map contains an element with the key; otherwise, false.
   /// </returns>
   /// <exception cref="T:System.ArgumentNullException">key is null.</exception>
   public bool ContainsKey([NotNull] TKey key) { return FindIndex(key) > -1; }
   /// <summary>
   /// Gets a collection containing the keys in this map.
   /// </summary>
   [NotNull]
   public KeysCollection Keys
   {
      get
      {
         // The view is created once and cached. It reads the map live, so later changes show
         // through it.
         if (_keys == null) { _keys = new KeysCollection(this); }
         return _keys;
      }
   }
   [NotNull]
   ICollection<TKey> IDictionary<TKey, TValue>.Keys => Keys;
   /// <summary>
   /// Removes the element with the specified key from the map.
   /// </summary>
   /// <param name="key">The key of the element to remove.</param>
   /// <returns>
   /// true if the element is successfully found and removed; otherwise, false.  This method returns false if key is not found in the HashMap.
   /// </returns>
   /// <exception cref="T:System.ArgumentNullException">key is null.</exception>
   /// <exception cref="T:System.NotSupportedException">
   /// The HashMap is read-only.-or- The HashMap has a fixed size.
   /// </exception>
   public bool Remove([NotNull] TKey key)
   {
      TValue value;
      return TryRemoveEntry(key, out value);
   }

   /// <summary>
   /// Gets the value associated with the specified key.
   /// </summary>
   /// <param name="key">The key of the value to get.</param>
   /// <param name="value">
   /// When this method returns, contains the value associated with the specified key, if the key is found;
   /// otherwise, the default value for the type of the value parameter.
   /// This parameter is passed uninitialized.
   /// </param>
   /// <returns>
   /// true if the Map contains an element with the specified key; otherwise, false.
   /// </returns>
   /// <exception cref="T:System.ArgumentNullException">key is null.</exception>
   public bool TryGetValue([NotNull] TKey key, [CanBeNull] out TValue value)
   {
      int index = FindIndex(key);
      if (index == (-1))
      {
         value = default(TValue);
         return (false);
      }
      value = _entries[index].Value;
      return (true);
   }
   /// <summary>
   /// Gets a collection containing the values in him Map.
   /// </summary>
   [NotNull]
   public ValuesCollection Values
   {
      get
      {
         // This is the same lazy, live view as Keys, but it rejects changes.
         if (_values == null) { _values = new ValuesCollection(this); }
         return _values;
      }
   }
   [NotNull]
   ICollection<TValue> IDictionary<TKey, TValue>.Values => Values;

   /// <summary>
   /// Gets or sets the element with the specified key.  
   /// </summary>
   /// <returns>
   /// The element with the specified key.
   /// If the specified key is not found on <c>get</c>, <see cref="KeyNotFoundException"/> exception will be thrown.
   /// </returns>
   /// <param name="key">The key of the element to get or set.</param>
   /// <exception cref="T:System.ArgumentNullException">key is null.</exception>
   /// <exception cref="T:System.NotSupportedException">
   /// The property is set and the HashMap is read-only.
   /// -OR-
   /// The property is set and the HashMap has a fixed size.
   /// </exception>
   [CanBeNull]
   public TValue this[[NotNull] TKey key]
   {
      [BlameCallerForException(typeof(KeyNotFoundException))]
      get
      {
         int index = FindIndex(key);
         if (index == (-1)) { throw new KeyNotFoundException(); }
         return (_entries[index].Value);
      }
      set
      {
         int index;
         if (!TryCreateEntry(key, out index))
         {
            // A new key already bumped the version inside TryCreateEntry. Bumping it here for an
            // overwrite makes enumerators fail after a replacement too.
            _version++;
         }
         _entries[index].Value = value;
      }
   }
   /// <summary>
   /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1"/>.
   /// </summary>
   /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1"/>.</param>
   /// <exception cref="T:System.NotSupportedException">
   /// The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
   /// </exception>
   public void Add(KeyValuePair<TKey, TValue> item)
   {
      Add(item.Key, item.Value);
   }

   /// <summary>
   /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1"/>.
   /// </summary>
   /// <exception cref="T:System.NotSupportedException">
   /// The <see cref="T:System.Collections.Generic.ICollection`1"/> is read-only.
   /// </exception>
   public void Clear()
   {
      int sz = _buckets.Length;
      // The array size is kept; Clear never shrinks the table.
      Array.Clear(_buckets, 0, sz);

      // It's not the best idea to just leave entries as they are,
      // because leaked object references may appear in case user code keeps
      // references to keys or values.
      Array.Clear(_entries, 0, sz);

      _count = 0;
      // No FREED slots remain, so the budget returns to its full value for this size, as after
      // construction.
      _unusedBucketCount = (_bucketLengthBitmap - (_bucketLengthBitmap/3));
      _version++;
   }

   /// <summary>
   /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1"/> contains a specific value.
   /// </summary>
   /// <param name="item">
   /// The object to locate in the HashMap.
   /// </param>
   /// <returns>
   /// true if <paramref name="item"/> is found in the <see cref="T:System.Collections.Generic.ICollection`1"/>; otherwise, false.
   /// </returns>
   /// <exception cref="T:System.ArgumentNullException">item is null.</exception>
   public bool Contains(KeyValuePair<TKey, TValue> item)
   {
      int index = FindIndex(item.Key);
      if (index >= 0 )
      {
         // The value is compared with its own Equals, not with the key comparer. A null item value
         // matches only a null stored value.
         return (item.Value == null? _entries[index].Value == null : item.Value.Equals(_entries[index].Value));
      }
      return (false);
   }

   /// <summary>
   /// Copies the elements of the <see cref="T:System.Collections.Generic.ICollection`1"/> to an <see cref="T:System.Array"/>, starting at a particular <see cref="T:System.Array"/> index.
   /// </summary>
   /// <param name="array">
   /// The one-dimensional <see cref="T:System.Array"/> that is the destination of the elements copied from
   /// <see cref="T:System.Collections.Generic.ICollection`1"/>. The <see cref="T:System.Array"/> must have zero-based indexing.
   /// </param>
   /// <param name="arrayIndex">
   /// The zero-based index in <paramref name="array"/> at which copying begins.
   /// </param>
   /// <exception cref="T:System.ArgumentNullException">array is null.</exception>
   /// <exception cref="T:System.ArgumentOutOfRangeException">arrayIndex is less than 0.</exception>
   /// <exception cref="T:System.ArgumentException">
   /// array is multidimensional.
   /// -or-
   /// The number of elements in the source <see cref="T:System.Collections.Generic.ICollection`1"/> is greater than the available space from
   /// <paramref name="arrayIndex"/> to the end of the destination Array.
   /// -or-
   /// Type TValue cannot be cast automatically to the type of the destination array.
   /// </exception>
   public void CopyTo([NotNull] KeyValuePair<TKey, TValue>[] array, int arrayIndex)
   {
      if (array == null) { throw new ArgumentNullException(nameof(array)); }
      int sz = _buckets.Length;
      for (int i = 0; i < sz; i++)
      {
         // FREED and never-used slots both lack the sign bit, so this test picks live entries
         // only. Entries are copied in ascending slot order, while the enumerators walk the slots
         // from the end down.
         if ((_buckets[i] & FLAG) != 0)
         {
            array[arrayIndex++] = new KeyValuePair<TKey, TValue>(_entries[i].Key, _entries[i].Value);
         }
      }
   }
   /// <summary>
   /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1"/>.
   /// </summary>
   public int Count => _count;
   /// <summary>
   /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1"/>
   /// is read-only.
   /// </summary>
   public bool IsReadOnly => false;
   /// <summary>
   /// Removes the specified key-value pair from the Map.
   /// </summary>
   /// <param name="item">
   /// The key-value pair to remove from the Map.
   /// </param>
   /// <returns>
   /// true if <paramref name="item"/> was found in the Map and removed; otherwise, false.
   /// </returns>
   public bool Remove(KeyValuePair<TKey, TValue> item)
   {
      int index = FindIndex(item.Key);
      if (index >= 0 )
      {
         // This uses the same value rule as Contains, so a key match with a different value
         // removes nothing.
         if (item.Value == null? _entries[index].Value == null : item.Value.Equals(_entries[index].Value))
         {
            // These steps mirror TryRemoveEntry (FREED marker, cleared entry, count and version
            // update) and must stay in step with it.
            _buckets[index] = FREED;

            _entries[index].Key = default(TKey);
            _entries[index].Value = default(TValue);

            _count--;
            _version++;
            return (true);
         }
      }
      return (false);
   }

   /// <summary>
   /// Returns an enumerator that iterates through the Map.
   /// </summary>
   /// <remarks>This implementation does NOT have access to <see cref="System.Collections.IDictionary"/>.</remarks>
   /// <returns>
   /// A <see cref="Enumerator"/> for the Map.
   /// </returns>
   [NotNull]
   public Enumerator GetEnumerator() { return new Enumerator(this); }
   [NotNull]
   IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() { return GetEnumerator(); }
   [NotNull]
   IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

   /// <summary />
   [NotNull]
   public HashMap<TKey, TValue> Clone() { return new HashMap<TKey, TValue>(this); }
   /// <summary />
   [NotNull]
   object ICloneable.Clone() { return Clone(); }

   /// <summary>
   /// Creates the map on top of an existing enumerable.
   /// </summary>
   /// <typeparam name="TItem">
   /// The type of items in the enumerable.
   /// </typeparam>
   /// <param name="enumerable">
   /// The source collection to create the map with. Cannot be <code>null</code>.
   /// </param>
   /// <param name="getKey">
   /// Conversion method to get the key from the item. Cannot be <code>null</code>.
   /// </param>
   /// <param name="getValue">
   /// Conversion method to get the value from the item. Cannot be <code>null</code>.
   /// </param>
   /// <exception cref="ArgumentNullException">
   /// Some arguments are <code>null</code>.
   /// </exception>
   /// <remarks>
   /// <para>
   /// Each invocation of this method creates new instance which stores key-value pairs retrieved from
   /// the source (moreover the conversions are applied).
   /// Useful for small collections with slow access to the items. E.g. entities which require
   /// index I/O may benefit from it. However, keep calm and have small collections.
   /// </para>
   /// <para>
   /// Note: this method assumes NOT NULL keys either if you map <code>null</code> to a key, or the source collection
   /// itself contains nulls. Either situation will cause <see cref="ArgumentNullException"/>.
   /// To have a map with nulls, filter it out manually, or use <see cref="HashMultiMap{TKey,TValue}"/> which allows
   /// duplicated relations. Preferably, also filter out duplicated keys before processing the conversion.
   /// </para>
   /// </remarks>
   /// <seealso cref="Generic.HashMap{TKey,TValue}.Create{TItem}(IEnumerable{TItem},Converter{TItem,TKey},Converter{TItem,TValue})"/>
   /// <seealso cref="Generic.HashMap{TKey,TValue}.Create{TItem}(System.Collections.Generic.EqualityComparer{TKey},IEnumerable{TItem},Converter{TItem,TKey},Converter{TItem,TValue})"/>
   /// <seealso cref="HashMultiMap{TKey,TValue}"/>
   [DelegationMethod]
   public static HashMap<TKey, TValue> Create<TItem>(
      IEnumerable<TItem> enumerable,
      Converter<TItem, TKey> getKey,
      Converter<TItem, TValue> getValue)
   { return Create(default(EqualityComparer<TKey>), enumerable, getKey, getValue); }
   /// <summary>
   /// Creates the map on top of an existing enumerable using a specific comparers.
   /// </summary>
   /// <typeparam name="TItem">
   /// The type of items in the enumerable.
   /// </typeparam>
   /// <param name="comparer">
   /// The comparer to use for keys. Can be <code>null</code> which means default.
   /// </param>
   /// <param name="enumerable">
   /// The source collection to create the map with. Cannot be <code>null</code>.
   /// </param>
   /// <param name="getKey">
   /// Conversion method to get the key from the item. Cannot be <code>null</code>.
   /// </param>
   /// <param name="getValue">
   /// Conversion method to get the value from the item. Cannot be <code>null</code>.
   /// </param>
   /// <exception cref="ArgumentNullException">
   /// Some arguments are <code>null</code>.
   /// </exception>
   /// <remarks>
   /// <para>
   /// Each invocation of this method creates new instance which stores key-value pairs retrieved from
   /// the source (moreover the conversions are applied).
   /// Useful for small collections with slow access to the items. E.g. entities which require
   /// index I/O may benefit from it. However, keep calm and have small collections.
   /// </para>
   /// <para>
   /// Note: this method assumes NOT NULL keys either if you map <code>null</code> to a key, or the source collection
   /// itself contains nulls. Either situation will cause <see cref="ArgumentNullException"/>.
   /// To have a map with nulls, filter it out manually, or use <see cref="HashMultiMap{TKey,TValue}"/> which allows
   /// duplicated relations. Preferably, also filter out duplicated keys before processing the conversion.
   /// </para>
   /// </remarks>
   /// <seealso cref="Generic.HashMap{TKey,TValue}.Create{TItem}(IEnumerable{TItem},Converter{TItem,TKey},Converter{TItem,TValue})"/>
   /// <seealso cref="Generic.HashMap{TKey,TValue}.Create{TItem}(IEnumerable{TItem},Converter{TItem,TKey},Converter{TItem,TValue})"/>
   /// <seealso cref="HashMultiMap{TKey,TValue}"/>
   [DelegationMethod]
   public static HashMap<TKey, TValue> Create<TItem>(
      EqualityComparer<TKey> comparer,
      IEnumerable<TItem> enumerable,
      Converter<TItem, TKey> getKey,
      Converter<TItem, TValue> getValue)
   {
      if (enumerable == null) { throw new ArgumentNullException(nameof(enumerable)); }
      if (getKey == null) { throw new ArgumentNullException(nameof(getKey)); }
      if (getValue == null) { throw new ArgumentNullException(nameof(getValue)); }

      // A null comparer, which the overload above passes as default(EqualityComparer<TKey>), makes
      // the constructor fall back to the default comparer.
      HashMap<TKey, TValue> map = new HashMap<TKey, TValue>(comparer);
      foreach (TItem item in enumerable)
      {
         TKey replaceKey = getKey(item);
         TValue replaceValue = getValue(item);
         map.Put(replaceKey, replaceValue);
      }
      return map;
   }

   /// <summary>
   /// Holds data of a <see cref="HashMap{TK,TV}"/> entry.
   /// </summary>
   /// <remarks>
   /// Is a structure.
   /// </remarks>
   private struct Entry
   {
      /// <summary>
      /// Key holder.
      /// </summary>
      public TKey Key;
      /// <summary>
      /// Value holder.
      /// </summary>
      public TValue Value;
   }

   /// <summary>
   /// Holds a list of keys stored in the map.
   /// </summary>
   public sealed class KeysCollection: ICollection<TKey>, ICollection
   {
      /// <summary>
      /// The underlying map.
      /// </summary>
      readonly HashMap<TKey, TValue> _map;
      /// <summary />
      internal KeysCollection(HashMap<TKey, TValue> map) { _map = map; }
      /// <summary />
      public void Add(TKey key) { _map.Add(key, default(TValue)); }
      /// <summary />
      public void Clear() { _map.Clear(); }
      /// <summary />
      public bool Contains(TKey key) { return _map.ContainsKey(key); }
      /// <summary />
      public void CopyTo(TKey[] array, int arrayIndex)
      {
         int[] buckets = _map._buckets;
         Entry[] entries = _map._entries;
         int sz = buckets.Length;
         for (int i = 0; i < sz; i++)
         {
            // This uses the same live-slot test and ascending slot order as HashMap.CopyTo.
            if ((buckets[i]& HashMap<TKey, TValue>.FLAG) != 0)
            {
               array[arrayIndex++] = entries[i].Key;
            }
         }
      }
      /// <summary />
      public int Count => _map._count;
      /// <summary />
      public bool IsReadOnly => false;
      /// <summary />
      public bool Remove(TKey key) { return _map.Remove(key); }

      /// <summary>
      /// Returns an enumerator that iterates through the collection.
      /// </summary>
      /// <returns>
      /// A <see cref="Enumerator"/> that can be used to iterate through the collection.
      /// </returns>
      public IEnumerator<TKey> GetEnumerator() { return new Enumerator(this); }
      /// <inheritdoc cref="GetEnumerator()"/>
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

      /// <summary />
      void ICollection.CopyTo(Array array, int arrayIndex)
      {
         int[] buckets = _map._buckets;
         Entry[] entries = _map._entries;
         int sz = buckets.Length;
         for (int i = 0; i < sz; i++)
         {
            if ((buckets[i] & HashMap<TKey, TValue>.FLAG) != 0)
            {
               array.SetValue(entries[i].Key, arrayIndex++);
            }
         }
      }
      int ICollection.Count => Count;
      bool ICollection.IsSynchronized => false;
      /// <summary>
      /// The lock object is the map itself, so the key and value views share it with the map.
      /// </summary>
      object ICollection.SyncRoot => _map;

      /// <summary>
      /// Enumerates over keys from a HashMap.
      /// </summary>
      private sealed class Enumerator: IEnumerator<TKey>
      {
         /// <summary />
         private HashMap<TKey, TValue> _map;
         /// <summary />
         private int _version;
         /// <summary />
         private int _index;
         /// <summary />
         private TKey _current;
         /// <summary />
         public Enumerator(KeysCollection keys)
         {
            _map = keys._map;
            Reset();
         }
         /// <summary />
         public TKey Current
         {
            get
            {
               if (_index < 0) { throw new InvalidOperationException(); }
               return (_current);
            }
         }
         /// <summary />
         public void Dispose()
         {
            _map = null;
            _index = -1;
            _current = default(TKey);
         }
         /// <summary />
         object IEnumerator.Current => Current;
         /// <summary />
         public bool MoveNext()
         {
            if (_version != _map._version) { throw new InvalidOperationException(); }
            // The marker and the walk order are the same as in the pair enumerator.
            if (_index == FLAG) { _index = (_map._buckets.Length); }
            do
            {
               _index--;
               if (_index < 0) { return (false); }
            } while ((_map._buckets[_index] & FLAG) == 0);
            _current = _map._entries[_index].Key;
            return (true);
         }
         /// <summary />
         public void Reset()
         {
            _index = FLAG;
            _version = _map._version;
            _current = default(TKey);
         }
      }
   }
   /// <summary>
   /// Holds a list of values stored in the map.
   /// </summary>
   public sealed partial class ValuesCollection: ICollection<TValue>, ICollection
   {
      /// <summary>
      /// The underlying map.
      /// </summary>
      readonly HashMap<TKey, TValue> _map;
      /// <summary />
      internal ValuesCollection(HashMap<TKey, TValue> map) { _map = map; }
      /// <summary />
      public void Add(TValue value) { throw new NotSupportedException(); }
      /// <summary />
      public void Clear() { throw new NotSupportedException(); }
      /// <summary />
      public void CopyTo(TValue[] array, int arrayIndex)
      {
         int[] buckets = _map._buckets;
         Entry[] entries = _map._entries;
         int sz = buckets.Length;
         for (int i = 0; i < sz; i++)
         {
            // This uses the same live-slot test and ascending slot order as HashMap.CopyTo.
            if ((buckets[i]& HashMap<TKey, TValue>.FLAG) != 0)
            {
               array[arrayIndex++] = entries[i].Value;
            }
         }
      }
      /// <summary />
      public int Count => _map._count;
      /// <summary />
      public bool IsReadOnly => true;
      /// <summary />
      public bool Remove(TValue value) { throw new NotSupportedException(); }
      /// <summary />
      public bool Contains(TValue value)
      {
         foreach (TValue v in this)
         {
            // Same value rule as HashMap.Contains: a null value matches only a null stored value.
            if (value == null ? v == null : value.Equals(v)) { return true; }
         }
         return false;
      }

      /// <summary />
      public IEnumerator<TValue> GetEnumerator() { return new Enumerator(this); }
      /// <inheritdoc cref="GetEnumerator()"/>
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

      /// <summary />
      void ICollection.CopyTo(Array array, int arrayIndex)
      {
         int[] buckets = _map._buckets;
         Entry[] entries = _map._entries;
         int sz = buckets.Length;
         for (int i = 0; i < sz; i++)
         {
            if ((buckets[i] & HashMap<TKey, TValue>.FLAG) != 0)
            {
               array.SetValue(entries[i].Value, arrayIndex++);
            }
         }
      }
      int ICollection.Count => Count;
      bool ICollection.IsSynchronized => false;
      object ICollection.SyncRoot => _map;

      /// <summary>
      /// Enumerates over values from a HashMap.
      /// </summary>
      private sealed class Enumerator: IEnumerator<TValue>
      {
         /// <summary />
         private HashMap<TKey, TValue> _map;
         /// <summary />
         private int _version;
         /// <summary />
         private int _index;
         /// <summary />
         private TValue _current;
         /// <summary />
         public Enumerator(ValuesCollection values)
         {
            _map = values._map;
            Reset();
         }
         /// <summary />
         public TValue Current
         {
            get
            {
               if (_index < 0) { throw new InvalidOperationException(); }
               return (_current);
            }
         }
         /// <summary />
         public void Dispose()
         {
            _map = null;
            _index = -1;
            _current = default(TValue);
         }
         /// <summary />
         object IEnumerator.Current => Current;
         /// <summary />
         public bool MoveNext()
         {
            if (_version != _map._version) { throw new InvalidOperationException(); }
            // The marker and the walk order are the same as in the pair enumerator.
            if (_index == FLAG) { _index = (_map._buckets.Length); }
            do
            {
               _index--;
               if (_index < 0) { return (false); }
            } while ((_map._buckets[_index] & FLAG) == 0);
            _current = _map._entries[_index].Value;
            return (true);
         }
         /// <summary />
         public void Reset()
         {
            _index = FLAG;
            _version = _map._version;
            _current = default(TValue);
         }
      }
   }
   /// <summary>
   /// Enumerates key-value pairs from a <see cref="HashMap{TK,TV}"/>.
   /// </summary>
   /// <remarks>
   /// This implementation does NOT have access to <see cref="IDictionaryEnumerator"/>.
   /// </remarks>
   public sealed class Enumerator: IEnumerator<KeyValuePair<TKey, TValue>>
   {
      /// <summary />
      private HashMap<TKey, TValue> _map;
      /// <summary />
      private int _version;
      /// <summary />
      private int _index;
      /// <summary />
      private KeyValuePair<TKey, TValue> _current;
      /// <summary />
      internal Enumerator(HashMap<TKey, TValue> map)
      {
         _map = map;
         Reset();
      }
      /// <summary />
      public KeyValuePair<TKey, TValue> Current
      {
         get
         {
            if (_index < 0) { throw new InvalidOperationException(); }
            return (_current);
         }
      }
      /// <summary />
      public void Dispose()
      {
         _map = null;
         _index = -1;
         _current = default(KeyValuePair<TKey, TValue>);
      }
      /// <summary />
      object IEnumerator.Current => Current;
      /// <summary />
      public bool MoveNext()
      {
         // This is checked on every call, so an add, removal, indexer overwrite, Clear or Rehash
         // after the snapshot makes the next MoveNext throw.
         if (_version != _map._version) { throw new InvalidOperationException(); }
         // FLAG (int.MinValue) in _index marks "not started". The first MoveNext replaces it with
         // the array length, and the walk runs from the last slot down to 0. Any negative index,
         // including this marker and -1 after the end, makes Current throw.
         if (_index == FLAG) { _index = (_map._buckets.Length); }
         do
         {
            _index--;
            // Once the start has been passed, _index stays negative, so further calls keep
            // returning false.
            if (_index < 0) { return (false); }
         } while ((_map._buckets[_index] & FLAG) == 0);
         _current = new KeyValuePair<TKey, TValue>(_map._entries[_index].Key, _map._entries[_index].Value);
         return (true);
      }
      /// <summary />
      public void Reset()
      {
         // Reset takes a fresh version snapshot, so an enumerator that is reset after a change can
         // walk the map again.
         _index = FLAG;
         _version = _map._version;
         _current = default(KeyValuePair<TKey, TValue>);
      }
   }
}
