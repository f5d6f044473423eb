/*
 * Maps keys to values. Each key is held strongly, but each value is held only through a
 * System.WeakReference, so an entry lapses once the garbage collector reclaims its value. Storage
 * uses open addressing over two parallel arrays of power-of-two length. _buckets holds each slot's
 * state: 0 for never used, FREED for a removed slot, or the key's hash with the high bit set.
 * _entries holds the key and weak reference at the same index. Lookups, copies and the nested key,
 * value and pair enumerators free any slot whose value they find collected. FREED slots are
 * discarded only by Rehash or Clear, and _version lets the enumerators detect changes made between
 * their calls.
 */
namespace Autodesk.Map.IM.Collections.Generic
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Autodesk.Map.IM.Exception;

    /// <summary>
    /// そのオブジェクトが参照される限り存在し続けるようにする Dictionary です。
    /// </summary>
    /// <typeparam name="TKey">キーの型です。</typeparam>
    /// <typeparam name="TValue">値の型です。</typeparam>
    [DebuggerDisplay("Count: {Count}")]
    [DebuggerTypeProxy(typeof(KeyValuePairEnumarableDebugView<,>))]
    public sealed class WeakReferenceHashMap<TKey, TValue> : ITbDictionary<TKey, TValue>, IDictionary<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// Slot payload, stored at the same index as its bucket. The key is a strong reference, so
        /// a key object stays reachable while its slot is occupied; the value is reachable only
        /// through Reference.
        /// </summary>
        private struct Entry
        {
            public TKey Key;
            public System.WeakReference Reference;
            /// <summary>
            /// Drops both references so that a freed slot keeps neither the key nor the weak
            /// reference alive. Every path that marks a bucket FREED calls it.
            /// </summary>
            public void Clear()
            {
                Key = default(TKey);
                Reference = null;
            }
        }

        /// <summary>
        /// High bit OR-ed into every stored hash, so an occupied bucket is always negative and can
        /// never be mistaken for an empty (0) or freed bucket.
        /// </summary>
        private const int FLAG = unchecked((int)0x80000000);
        /// <summary>
        /// Marks a removed slot. It is nonzero with the high bit clear, so probing passes over it
        /// without taking it as the end of a chain or as a match.
        /// </summary>
        private const int FREED = unchecked((int)0x7fffffff);

        /// <summary>
        /// Per-slot state: 0 means never used, FREED means removed, and any other value is hash |
        /// FLAG of the key stored in _entries at the same index.
        /// </summary>
        private int[] _buckets;
        private Entry[] _entries;
        /// <summary>
        /// Bucket count minus one. Because the count is a power of two, ANDing any value with this
        /// mask maps it into range.
        /// </summary>
        private int _bucketLengthBitmap;
        /// <summary>
        /// Number of occupied slots. It includes slots whose value has been collected but not yet
        /// noticed, so it can exceed the number of values still alive.
        /// </summary>
        private int _count;
        /// <summary>
        /// Number of never-used buckets that may still be filled before Expand runs. Reusing a
        /// FREED slot does not consume it, and freeing a slot does not give it back, so removals
        /// lower Capacity until the next Rehash or Clear. Because it starts at mask - mask / 3, at
        /// least one bucket always stays 0, which every probe loop needs in order to end.
        /// </summary>
        private int _unusedBucketCount;
        /// <summary>
        /// Incremented by changes made through the map's API; each enumerator snapshots it and
        /// throws on a mismatch. Freeing collected slots during lookups, copies and enumeration
        /// does not increment it.
        /// </summary>
        private int _version;
        private readonly IEqualityComparer<TKey> _comparer;
        /// <summary>
        /// Key and value views, created on first use and then reused.
        /// </summary>
        private KeysCollection _keys;
        private ValuesCollection _values;

        /// <summary>
        /// <see cref="WeakReferenceHashMap{TKey, TValue}"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        public WeakReferenceHashMap()
            : this(10, null)
        {
        }

        /// <summary>
        /// 初期キャパシティを指定して <see cref="WeakReferenceHashMap{TKey, TValue}"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="capacity">初期キャパシティです。</param>
        public WeakReferenceHashMap(int capacity)
            : this(capacity, null)
        {
        }

        /// <summary>
        /// IEqualityComparer を指定して <see cref="WeakReferenceHashMap{TKey, TValue}"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="comparer">キーの比較子です。</param>
        public WeakReferenceHashMap(IEqualityComparer<TKey> comparer)
            : this(10, comparer)
        {
        }

        /// <summary>
        /// 初期キャパシティと IEqualityComparer を指定して <see cref="WeakReferenceHashMap{TKey, TValue}"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="capacity">初期キャパシティです。</param>
        /// <param name="comparer">キーの比較子です。</param>
        public WeakReferenceHashMap(int capacity, IEqualityComparer<TKey> comparer)
        {
            _comparer = comparer ?? EqualityComparers.DefaultEqualityComparer<TKey>.Instance;
            // Example with the default capacity 10: CalculateBucketSize gives 16 buckets, the mask
            // is 15, and 15 - 15 / 3 = 10 never-used buckets may be filled before the first
            // Expand.
            int newSize = CalculateBucketSize(capacity);
            _buckets = new int[newSize];
            _entries = new Entry[newSize];
            _bucketLengthBitmap = newSize - 1;
            _unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3);
            _version = FLAG;
        }

        /// <summary>
        /// 使われていない要素も含めた容量を取得します。
        /// </summary>
        public int Capacity
        {
            // Occupied slots plus the never-used buckets still allowed; FREED slots count in
            // neither. Right after a Rehash this equals mask - mask / 3.
            get { return _count + _unusedBucketCount; }
        }

        /// <summary>
        /// 使われていない要素数を取得します。
        /// </summary>
        public int FreeCount
        {
            get { return _unusedBucketCount; }
        }

        /// <summary>
        /// キーの同等性を判定するのに使われる IEqualityComparer を取得します。
        /// </summary>
        public IEqualityComparer<TKey> Comparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// 死んでいる値を削除して解放します。
        /// </summary>
        public void CleanUpDeadReferences()
        {
            {
                // First pass: every occupied slot whose value has been collected becomes FREED and
                // leaves _count. _unusedBucketCount is not given back, so these slots still take
                // up room until a rehash.
                int bucketCount = _buckets.Length;
                for (int i = 0; i < bucketCount; i++)
                {
                    if ((_buckets[i] & unchecked((int)0x80000000)) != 0 && !_entries[i].Reference.IsAlive)
                    {
                        _buckets[i] = FREED;
                        _entries[i].Clear();
                        _count--;
                    }
                }
            }
            {
                // Second pass: the table shrinks when its arrays are larger than a table sized for
                // four times the remaining count. Example: with 3 survivors in 64 buckets, 12
                // needs 32 buckets and 64 > 32, so Expand rebuilds at 16 buckets via Rehash(10)
                // and drops the FREED slots. Rehash increments _version itself, hence the early
                // return.
                int required = _count << 2;
                int newSize = CalculateBucketSize(required);
                if (_buckets.Length > newSize)
                {
                    Expand();
                    return;
                }
            }
            // No shrink took place, but the slots freed above still count as a change for
            // enumerators.
            _version++;
        }

        /// <summary>
        /// 要素を追加するために内部的な状態を最適化します。
        /// </summary>
        /// <param name="minCapacity">必要な最小容量です。</param>
        public void EnsureCapacity(int minCapacity)
        {
            // Capacity excludes FREED slots, so this can rehash even when _buckets.Length would
            // already be large enough; the rebuild drops those slots.
            if (minCapacity > Capacity)
            {
                Rehash(minCapacity);
            }
        }

        /// <summary>
        /// <paramref name="key"/> に対応する値として <paramref name="value"/> を登録します。キーが見つからなければ新規に登録して <see langword="true"/> を返し、既に存在すれば <see langword="false"/> を返します。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <param name="value">値です。</param>
        /// <returns>登録した場合は <see langword="true"/> です。</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> が <see langword="null"/> です。</exception>
        public bool Put(TKey key, TValue value)
        {
            // A null value is refused. FindIndex treats a null Target as a collected value, so a
            // stored null could never be read back.
            if (value == null) { throw new ArgumentNullException("value"); }
            int entryIndex;
            // True means either a new slot or an existing slot whose old value was collected. In
            // both cases the weak reference must be attached at once, because other code calls
            // Reference.IsAlive on occupied slots without a null check. False means the key is
            // live, and its value is left unchanged.
            if (TryCreateEntry(key, out entryIndex))
            {
                // Only the value is wrapped weakly; the key already sits in the entry as a strong
                // reference.
                _entries[entryIndex].Reference = new System.WeakReference(value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定したキーとそれに対応した値を削除します。見つからなければ例外をスローします。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <exception cref="System.ArgumentException">キーが見つからない場合はスローされます。</exception>
        public void Delete(TKey key)
        {
            TValue value;
            // This also throws when the key is present but its value has been collected, because
            // FindIndex then frees the slot and reports a miss.
            if (!TryRemoveEntry(key, out value))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// 指定したキーとそれに対応した値を削除して、その値を取得します。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <param name="value">削除された値です。</param>
        /// <returns>削除した場合は <see langword="true"/> です。</returns>
        public bool GetAndRemove(TKey key, out TValue value)
        {
            return TryRemoveEntry(key, out value);
        }

        /// <summary>
        /// 内部のバケットを再構成してサイズ変更を行います。
        /// </summary>
        /// <param name="minCapacity">必要な最小容量です。</param>
        public void Rehash(int minCapacity)
        {
            // Sizes below the current count are refused. Collected entries are discovered only in
            // the loop below, so the final _count can end up lower than it is here.
            if (minCapacity < _count) { throw new ArgumentOutOfRangeException(); }
            int[] buckets = _buckets;
            Entry[] entries = _entries;
            // Example: minCapacity 40 needs more than 60 buckets, which gives 64 buckets with mask
            // 63.
            int newSize = CalculateBucketSize(minCapacity);
            _buckets = new int[newSize];
            _entries = new Entry[newSize];
            _bucketLengthBitmap = newSize - 1;
            // Only live entries are copied across. FREED and empty slots are skipped, so the new
            // arrays start with no removed slots.
            for (int oldBucketCount = buckets.Length, i = 0; i < oldBucketCount; i++)
            {
                int value = buckets[i];
                if ((value & unchecked((int)0x80000000)) != 0)
                {
                    System.WeakReference reference = entries[i].Reference;
                    if (reference.IsAlive)
                    {
                        TKey key = entries[i].Key;
                        // The stored hash already carries FLAG, so the entry is placed without
                        // calling the comparer. GetBucketIndex on that same value gives the start
                        // slot that FindIndex will later use.
                        int bucketIndex = GetBucketIndex(value);
                        // Probe offsets grow by one each step (1, 3, 6, 10 ...), the same sequence
                        // FindIndex and TryCreateEntry use; with a power-of-two size this sequence
                        // reaches every bucket. Only 0 is tested because the fresh array holds no
                        // FREED slots.
                        for (int probe = 1; ; bucketIndex = (bucketIndex + probe++) & _bucketLengthBitmap)
                        {
                            if (_buckets[bucketIndex] == 0)
                            {
                                _buckets[bucketIndex] = value;
                                _entries[bucketIndex].Key = key;
                                _entries[bucketIndex].Reference = reference;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A collected value is dropped instead of copied, so the count can fall
                        // here; Expand checks the count again after each rehash for this reason.
                        _count--;
                    }
                }
            }
            // Resets the fill limit to mask - mask / 3 and subtracts the entries just placed.
            // Example: 20 survivors in 64 buckets leave 63 - 21 - 20 = 22 never-used buckets.
            _unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3) - _count;
            _version++;
        }

        /// <summary>
        /// Returns the smallest power of two strictly greater than minCapacity * 1.5, rounded down.
        /// Examples: 10 gives 15 and then 16; 40 gives 60 and then 64; 0 gives 0 and then 1.
        /// </summary>
        private static int CalculateBucketSize(int minCapacity)
        {
            int required = minCapacity + (minCapacity >> 1);
            int bucketSize;
            for (bucketSize = 1; bucketSize <= required; bucketSize <<= 1)
            {
            }
            return bucketSize;
        }

        /// <summary>
        /// Returns the slot index for key, or -1 when the key is absent or its value has been
        /// collected. value receives the live value, or null on a miss.
        /// </summary>
        private int FindIndex(TKey key, out TValue value)
        {
            // Forcing the high bit makes the probe value equal only to occupied buckets, never to
            // 0 or FREED.
            int hash = GetHashCode(key) | unchecked((int)0x80000000);
            int bucketIndex = GetBucketIndex(hash);
            for (int probe = 1; ; bucketIndex = (bucketIndex + probe++) & _bucketLengthBitmap)
            {
                int bucketHash = _buckets[bucketIndex];
                // The integer hash test screens out most slots before the comparer is called.
                // FREED slots fail this test and are passed over, so a key stored beyond a removed
                // slot is still found.
                if (bucketHash == hash && _comparer.Equals(key, _entries[bucketIndex].Key))
                {
                    // Target is read once into a local, which gives a strong reference, so the
                    // value cannot be collected between the null test and the return.
                    value = (TValue)_entries[bucketIndex].Reference.Target;
                    if (value != null)
                    {
                        return bucketIndex;
                    }
                    // The key matched but its value is gone. The slot is freed here and the lookup
                    // reports a miss, without incrementing _version.
                    _buckets[bucketIndex] = FREED;
                    _entries[bucketIndex].Clear();
                    _count--;
                    return -1;
                }
                // An empty bucket ends the chain, because inserts never step past one; reaching it
                // proves the key is absent.
                if (bucketHash == 0)
                {
                    value = default(TValue);
                    return -1;
                }
            }
        }

        /// <summary>
        /// Finds or reserves the slot for key and returns one of three results. True gives a new
        /// slot, fresh or reused from a FREED one, with the key written and Reference still null.
        /// True also gives the existing slot when its value has been collected. False gives the
        /// existing slot when its value is alive.
        /// </summary>
        private bool TryCreateEntry(TKey key, out int entryIndex)
        {
            // Growing first guarantees that a never-used bucket remains, both to end the probe and
            // to take a new entry.
            if (_unusedBucketCount == 0)
            {
                Expand();
            }
            int hash = GetHashCode(key) | unchecked((int)0x80000000);
            int bucketIndex = GetBucketIndex(hash);
            // The first FREED slot seen is remembered but not used at once, because the key may
            // still sit further along the chain; only reaching 0 proves it absent.
            int firstFreedBucketIndex = -1;
            for (int probe = 1; ; bucketIndex = (bucketIndex + probe++) & _bucketLengthBitmap)
            {
                int bucketHash = _buckets[bucketIndex];
                if (bucketHash == 0)
                {
                    // A new entry goes into the earliest FREED slot when there is one, which does
                    // not consume _unusedBucketCount; otherwise it takes this empty bucket and
                    // uses one up.
                    if (firstFreedBucketIndex == -1)
                    {
                        entryIndex = bucketIndex;
                        _unusedBucketCount--;
                    }
                    else
                    {
                        entryIndex = firstFreedBucketIndex;
                    }
                    _buckets[entryIndex] = hash;
                    _entries[entryIndex].Key = key;
                    _count++;
                    _version++;
                    return true;
                }
                if (bucketHash == hash)
                {
                    if (_comparer.Equals(key, _entries[bucketIndex].Key))
                    {
                        entryIndex = bucketIndex;
                        // For an existing key, neither the count nor _version changes. A collected
                        // value lets the caller store the new value in the same slot, while a live
                        // value signals a duplicate. The stored key object is kept rather than
                        // replaced by key.
                        return !_entries[bucketIndex].Reference.IsAlive;
                    }
                }
                else if (bucketHash == FREED && firstFreedBucketIndex == -1)
                {
                    firstFreedBucketIndex = bucketIndex;
                }
            }
        }

        private bool TryRemoveEntry(TKey key, out TValue value)
        {
            int entryIndex = FindIndex(key, out value);
            if (entryIndex < 0)
            {
                return false;
            }
            // Removal leaves FREED rather than 0, so that probe chains passing through this slot
            // stay unbroken.
            _buckets[entryIndex] = FREED;
            _entries[entryIndex].Clear();
            _count--;
            _version++;
            return true;
        }

        private int GetHashCode(TKey key)
        {
            return _comparer.GetHashCode(key);
        }

        /// <summary>
        /// Mixes the bits of the stored hash with shifts and XORs before masking, so the high half
        /// of the hash also affects which bucket is chosen, not only the low bits that the mask
        /// keeps.
        /// </summary>
        private int GetBucketIndex(int hash)
        {
            uint value = unchecked((uint)hash);
            value ^= (value << 10) | (value >> 23);
            value ^= (value << 25) | (value >> 8);
            value ^= value >> 6;
            return (int)(value & _bucketLengthBitmap);
        }

        /// <summary>
        /// Rebuilds at twice the current count, or at 10 for five or fewer entries. It repeats
        /// while the rebuilt Capacity exceeds four times the count, which happens when Rehash
        /// discarded many collected values. Example: with _count 20 and 17 values collected,
        /// Rehash(40) leaves 3 entries and Capacity 42 &gt; 12, so the next pass takes Rehash(10)
        /// and 16 buckets. With nothing collected, Rehash(40) gives Capacity 42 &lt;= 80 and the
        /// loop ends.
        /// </summary>
        private void Expand()
        {
            for (int required; ; )
            {
                if (_count <= 5)
                {
                    Rehash(10);
                    return;
                }
                Rehash(_count << 1);
                required = _count << 2;
                if (Capacity <= required)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 指定のキーと値を要素として追加します。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <param name="value">値です。</param>
        /// <exception cref="System.ArgumentException">指定のキーは既に存在しています。</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> が <c>null</c> 参照です。</exception>
        public void Add(TKey key, TValue value)
        {
            // Unlike Put, a live existing key is an error. A key whose value was collected is
            // accepted and receives the new value.
            if (value == null) { throw new ArgumentNullException("value"); }
            int entryIndex;
            if (!TryCreateEntry(key, out entryIndex))
            {
                throw new ArgumentException();
            }
            _entries[entryIndex].Reference = new System.WeakReference(value);
        }

        /// <summary>
        /// 指定のキーを含んでいるかどうかを判定します。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <returns>含んでいれば <see langword="true"/> です。</returns>
        public bool ContainsKey(TKey key)
        {
            TValue value;
            // A key whose value was collected counts as absent, and the lookup frees its slot.
            return FindIndex(key, out value) > -1;
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.ICollection{T}"/> に含まれるキーの一覧を取得します。
        /// </summary>
        public KeysCollection Keys
        {
            get
            {
                if (_keys == null)
                {
                    _keys = new KeysCollection(this);
                }
                return _keys;
            }
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            get { return Keys; }
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.ICollection{T}"/> から要素を削除します。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <returns>削除した場合は <see langword="true"/> です。</returns>
        public bool Remove(TKey key)
        {
            TValue value;
            return TryRemoveEntry(key, out value);
        }

        /// <summary>
        /// 指定のキーと関連付けられた値の取得を試みます。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <param name="value">取得した値です。</param>
        /// <returns>取得できた場合は <see langword="true"/> です。</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            // On failure value is null, including when the key was found but its value had been
            // collected.
            int entryIndex = FindIndex(key, out value);
            if (entryIndex == -1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.ICollection{T}"/> に含まれる値の一覧を取得します。
        /// </summary>
        public ValuesCollection Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new ValuesCollection(this);
                }
                return _values;
            }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { return Values; }
        }

        /// <summary>
        /// 指定のキーと関連付けられている値を取得または設定します。
        /// </summary>
        /// <param name="key">キーです。</param>
        /// <returns>キーに対応する値です。</returns>
        /// <exception cref="KeyNotFoundException">指定のキーが見つかりません。</exception>
        public TValue this[TKey key]
        {
            // A collected value throws the same KeyNotFoundException as a missing key.
            [BlameCallerForException(typeof(KeyNotFoundException))]
            get
            {
                TValue value;
                int index = FindIndex(key, out value);
                if (index == -1)
                {
                    throw new KeyNotFoundException();
                }
                return value;
            }
            set
            {
                // Unlike Put, the setter always stores value, so a live existing key is
                // overwritten.
                if (value == null) { throw new ArgumentNullException("value"); }
                int index;
                // TryCreateEntry increments _version only for a new slot, so overwriting a live
                // entry increments it here. Reviving a slot whose value was collected increments
                // neither.
                if (!TryCreateEntry(key, out index))
                {
                    _version++;
                }
                _entries[index].Reference = new System.WeakReference(value);
            }
        }

        /// <summary>
        /// 指定のキーと値の組を要素として追加します。
        /// </summary>
        /// <param name="item">追加する組です。</param>
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.ICollection{T}"/> の要素をすべて削除します。
        /// </summary>
        public void Clear()
        {
            // The current array size is kept. Zeroing every bucket removes the FREED slots as
            // well, so the full fill limit comes back.
            int bucketCount = _buckets.Length;
            Array.Clear(_buckets, 0, bucketCount);
            Array.Clear(_entries, 0, bucketCount);
            _count = 0;
            _unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3);
            _version++;
        }

        /// <summary>
        /// 指定のキーと値の組が含まれているかどうかを判定します。
        /// </summary>
        /// <param name="item">判定する組です。</param>
        /// <returns>含まれていれば <see langword="true"/> です。</returns>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            int entryIndex = FindIndex(item.Key, out value);
            if (entryIndex >= 0)
            {
                // Values are compared with their own Equals, not with the key comparer. A found
                // value is never null, so a pair whose value is null never matches.
                return item.Value != null ? item.Value.Equals(value) : null == value;
            }
            return false;
        }

        /// <summary>
        /// 生きている要素を配列にコピーします。配列のインデックスは <paramref name="arrayIndex"/> から開始します。
        /// </summary>
        /// <param name="array">コピー先の配列です。</param>
        /// <param name="arrayIndex">コピーを開始するインデックスです。</param>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            // Copies live pairs in ascending slot order and frees collected slots on the way,
            // without incrementing _version. Only live pairs are written, and there may be fewer
            // of them than Count.
            int bucketCount = _buckets.Length;
            for (int i = 0; i < bucketCount; i++)
            {
                if ((_buckets[i] & unchecked((int)0x80000000)) != 0)
                {
                    TValue item = (TValue)_entries[i].Reference.Target;
                    if (item != null)
                    {
                        array[arrayIndex++] = new KeyValuePair<TKey, TValue>(_entries[i].Key, item);
                    }
                    else
                    {
                        _buckets[i] = FREED;
                        _entries[i].Clear();
                        _count--;
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="System.Collections.Generic.ICollection{T}"/> に含まれる要素の数を取得します。
        /// </summary>
        public int Count
        {
            // This includes entries whose values were collected but not yet reached by a lookup,
            // scan or CleanUpDeadReferences, so enumeration may yield fewer items than this count.
            get { return _count; }
        }

        /// <summary>
        /// 読み取り専用かどうかを取得します。常に <see langword="false"/> です。
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// 指定のキーと値の組が含まれていれば削除します。
        /// </summary>
        /// <param name="item">削除する組です。</param>
        /// <returns>削除した場合は <see langword="true"/> です。</returns>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            TValue value;
            int entryIndex = FindIndex(item.Key, out value);
            if (entryIndex >= 0)
            {
                // Removes the entry only when the stored value Equals item.Value; a null
                // item.Value never matches a found entry.
                if ((item.Value == null ? null == value : item.Value.Equals(value)))
                {
                    _buckets[entryIndex] = FREED;
                    _entries[entryIndex].Clear();
                    _count--;
                    _version++;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 指定した コレクション に対して反復処理をする列挙子を返します。
        /// </summary>
        /// <returns>列挙子です。</returns>
        public Enumerator GetEnumerator()
        {
            // Returns the concrete Enumerator, which foreach binds to directly; both interface
            // versions below return the same type.
            return new Enumerator(this);
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// ハッシュマップのキーを表現するコレクションです。
        /// </summary>
        public sealed class KeysCollection : ICollection<TKey>, ICollection
        {
            /// <summary>
            /// Live view: every member reads or changes the map's arrays directly, so it always
            /// reflects the map's current contents.
            /// </summary>
            private readonly WeakReferenceHashMap<TKey, TValue> _map;

            internal KeysCollection(WeakReferenceHashMap<TKey, TValue> map)
            {
                _map = map;
            }

            /// <summary>
            /// 操作は未実装です。サポートされていません。
            /// </summary>
            /// <param name="key">キーです。</param>
            /// <exception cref="System.NotSupportedException">このメソッドは未実装です。</exception>
            public void Add(TKey key)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// マップをクリアします。
            /// </summary>
            public void Clear()
            {
                // Clearing the keys clears the whole map, values included.
                _map.Clear();
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> に含まれているかどうかを判定します。
            /// </summary>
            /// <param name="key">キーです。</param>
            /// <returns>含まれていれば <see langword="true"/> です。</returns>
            public bool Contains(TKey key)
            {
                return _map.ContainsKey(key);
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> の要素を <see cref="System.Array"/> にコピーします。<see cref="System.Array"/> のインデックスは <paramref name="arrayIndex"/> から開始します。
            /// </summary>
            /// <param name="array">コピー先の配列です。</param>
            /// <param name="arrayIndex">コピーを開始するインデックスです。</param>
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                // Copies the keys of slots whose value is still alive, in ascending slot order,
                // and frees collected slots as it passes them, without incrementing _version.
                int[] buckets = _map._buckets;
                Entry[] entries = _map._entries;
                for (int bucketsCount = buckets.Length, i = 0; i < bucketsCount; i++)
                {
                    if ((buckets[i] & unchecked((int)0x80000000)) != 0)
                    {
                        if (entries[i].Reference.IsAlive)
                        {
                            array[arrayIndex++] = entries[i].Key;
                        }
                        else
                        {
                            buckets[i] = FREED;
                            entries[i].Clear();
                            _map._count--;
                        }
                    }
                }
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> に含まれる要素の数を取得します。
            /// </summary>
            public int Count
            {
                get { return _map._count; }
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> が読み取り専用かどうかを判定します。読み取り専用なら <see langword="true"/> を、そうでなければ <see langword="false"/> を返します。
            /// </summary>
            public bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> から要素を削除します。
            /// </summary>
            /// <param name="key">キーです。</param>
            /// <returns>削除した場合は <see langword="true"/> です。</returns>
            public bool Remove(TKey key)
            {
                return _map.Remove(key);
            }

            /// <summary>
            /// 指定した コレクション に対して反復処理をする列挙子を返します。
            /// </summary>
            /// <returns>列挙子です。</returns>
            public IEnumerator<TKey> GetEnumerator()
            {
                return new Enumerator(this);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return new Enumerator(this);
            }

            /// <summary>
            /// Same walk as the typed CopyTo, writing through Array.SetValue so that an untyped
            /// destination array works.
            /// </summary>
            void ICollection.CopyTo(Array array, int arrayIndex)
            {
                int[] buckets = _map._buckets;
                Entry[] entries = _map._entries;
                for (int bucketsCount = buckets.Length, i = 0; i < bucketsCount; i++)
                {
                    if ((buckets[i] & unchecked((int)0x80000000)) != 0)
                    {
                        if (entries[i].Reference.IsAlive)
                        {
                            array.SetValue(entries[i].Key, arrayIndex++);
                        }
                        else
                        {
                            buckets[i] = FREED;
                            entries[i].Clear();
                            _map._count--;
                        }
                    }
                }
            }

            int ICollection.Count
            {
                get { return Count; }
            }

            bool ICollection.IsSynchronized
            {
                get { return false; }
            }

            object ICollection.SyncRoot
            {
                // Returns the map itself, the same object the values view returns.
                get { return _map; }
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> のキーの列挙子です。
            /// </summary>
            private sealed class Enumerator : IEnumerator<TKey>
            {
                private WeakReferenceHashMap<TKey, TValue> _map;
                private int _version;
                /// <summary>
                /// Holds int.MinValue before the first MoveNext, then the slot index as it walks
                /// downward, and -1 once finished or disposed. Any negative value makes Current
                /// throw.
                /// </summary>
                private int _index;
                private TKey _current;

                public Enumerator(KeysCollection keys)
                {
                    _map = keys._map;
                    Reset();
                }

                public TKey Current
                {
                    get
                    {
                        if (_index < 0) { throw new InvalidOperationException(); }
                        return _current;
                    }
                }

                public void Dispose()
                {
                    _map = null;
                    _index = -1;
                    _current = default(TKey);
                }

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    // Any change counted in _version since construction or Reset invalidates this
                    // enumerator; freeing collected slots does not.
                    if (_version != _map._version) { throw new InvalidOperationException(); }
                    // The first call starts past the last bucket, so slots are visited from the
                    // highest index down.
                    if (_index == unchecked((int)0x80000000)) { _index = _map._buckets.Length; }
                    while (true)
                    {
                        if (--_index < 0) { return false; }
                        if ((_map._buckets[_index] & unchecked((int)0x80000000)) != 0)
                        {
                            // Only IsAlive is checked here, and no strong reference to the value
                            // is kept, so the value may still be collected after its key is
                            // returned.
                            if (_map._entries[_index].Reference.IsAlive)
                            {
                                break;
                            }
                            // A collected slot is freed in passing without touching _version, so
                            // this enumerator stays valid.
                            _map._buckets[_index] = FREED;
                            _map._entries[_index].Clear();
                            _map._count--;
                        }
                    }
                    _current = _map._entries[_index].Key;
                    return true;
                }

                public void Reset()
                {
                    _index = unchecked((int)0x80000000);
                    // Reset takes the map's current version, so an enumerator can be used again
                    // after the map has changed.
                    _version = _map._version;
                    _current = default(TKey);
                }
            }
        }

        /// <summary>
        /// マップの値を表現するコレクションです。
        /// </summary>
        public sealed class ValuesCollection : ICollection<TValue>, ICollection
        {
            /// <summary>
            /// View over the map's values. Adding, clearing and removing through it throw
            /// NotSupportedException, but its scans still free collected slots in the map.
            /// </summary>
            private readonly WeakReferenceHashMap<TKey, TValue> _map;

            internal ValuesCollection(WeakReferenceHashMap<TKey, TValue> map)
            {
                _map = map;
            }

            /// <summary>
            /// この操作は未実装です。サポートされていません。
            /// </summary>
            /// <param name="value">値です。</param>
            /// <exception cref="NotSupportedException">このメソッドは未実装です。</exception>
            public void Add(TValue value)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// この操作は未実装です。サポートされていません。
            /// </summary>
            /// <exception cref="NotSupportedException">このメソッドは未実装です。</exception>
            public void Clear()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// 値がコレクションに含まれているかを判定します。
            /// </summary>
            /// <param name="value">値です。</param>
            /// <returns>含まれていれば <see langword="true"/> です。</returns>
            public bool Contains(TValue value)
            {
                // Linear scan over every bucket, comparing with each stored value's own Equals.
                // Collected slots met before a match are freed, and the scan stops at the first
                // match.
                int[] buckets = _map._buckets;
                Entry[] entries = _map._entries;
                for (int bucketsCount = buckets.Length, i = 0; i < bucketsCount; i++)
                {
                    if ((buckets[i] & unchecked((int)0x80000000)) != 0)
                    {
                        TValue item = (TValue)_map._entries[i].Reference.Target;
                        if (item != null)
                        {
                            if (item.Equals(value))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            buckets[i] = FREED;
                            entries[i].Clear();
                            _map._count--;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// <see cref="System.Collections.Generic.ICollection{T}"/> の要素を <see cref="System.Array"/> にコピーします。<see cref="System.Array"/> のインデックスは <paramref name="arrayIndex"/> から開始します。
            /// </summary>
            /// <param name="array">コピー先の配列です。</param>
            /// <param name="arrayIndex">コピーを開始するインデックスです。</param>
            public void CopyTo(TValue[] array, int arrayIndex)
            {
                // Target is read once per slot, so each copied value is a strong reference taken
                // at that moment. Collected slots are freed along the way, without incrementing
                // _version.
                int[] buckets = _map._buckets;
                Entry[] entries = _map._entries;
                for (int bucketsCount = buckets.Length, i = 0; i < bucketsCount; i++)
                {
                    if ((buckets[i] & unchecked((int)0x80000000)) != 0)
                    {
                        TValue item = (TValue)_map._entries[i].Reference.Target;
                        if (item != null)
                        {
                            array[arrayIndex++] = item;
                        }
                        else
                        {
                            buckets[i] = FREED;
                            entries[i].Clear();
                            _map._count--;
                        }
                    }
                }
            }

            /// <summary>
            /// コレクション内の要素数を取得します。
            /// </summary>
            public int Count
            {
                get { return _map._count; }
            }

            /// <summary>
            /// 読み取り専用ビューかどうかを取得します。
            /// </summary>
            public bool IsReadOnly
            {
                get { return true; }
            }

            /// <summary>
            /// この操作は未実装です。サポートされていません。
            /// </summary>
            /// <param name="value">値です。</param>
            /// <exception cref="NotSupportedException">このメソッドは未実装です。</exception>
            public bool Remove(TValue value)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// 指定した コレクション に対して反復処理をする列挙子を返します。
            /// </summary>
            /// <returns>列挙子です。</returns>
            public IEnumerator<TValue> GetEnumerator()
            {
                return new Enumerator(this);
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Same walk as the typed CopyTo, writing through Array.SetValue so that an untyped
            /// destination array works.
            /// </summary>
            void ICollection.CopyTo(Array array, int arrayIndex)
            {
                int[] buckets = _map._buckets;
                Entry[] entries = _map._entries;
                for (int bucketsCount = buckets.Length, i = 0; i < bucketsCount; i++)
                {
                    if ((buckets[i] & unchecked((int)0x80000000)) != 0)
                    {
                        TValue item = (TValue)_map._entries[i].Reference.Target;
                        if (item != null)
                        {
                            array.SetValue(item, arrayIndex++);
                        }
                        else
                        {
                            buckets[i] = FREED;
                            entries[i].Clear();
                            _map._count--;
                        }
                    }
                }
            }

            int ICollection.Count
            {
                get { return Count; }
            }

            bool ICollection.IsSynchronized
            {
                get { return false; }
            }

            object ICollection.SyncRoot
            {
                get { return _map; }
            }

            private sealed class Enumerator : IEnumerator<TValue>
            {
                private WeakReferenceHashMap<TKey, TValue> _map;
                private int _version;
                private int _index;
                /// <summary>
                /// Holds a strong reference, so the current value cannot be collected while it is
                /// current.
                /// </summary>
                private TValue _current;

                public Enumerator(ValuesCollection values)
                {
                    _map = values._map;
                    Reset();
                }

                public TValue Current
                {
                    get
                    {
                        if (_index < 0) { throw new InvalidOperationException(); }
                        return _current;
                    }
                }

                public void Dispose()
                {
                    _map = null;
                    _index = -1;
                    _current = default(TValue);
                }

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    // Follows the same version rule and downward walk as the key enumerator.
                    if (_version != _map._version) { throw new InvalidOperationException(); }
                    if (_index == unchecked((int)0x80000000)) { _index = _map._buckets.Length; }
                    while (true)
                    {
                        if (--_index < 0) { break; }
                        if ((_map._buckets[_index] & unchecked((int)0x80000000)) != 0)
                        {
                            // Target is read into _current once and then tested, so a returned
                            // value is already held strongly.
                            _current = (TValue)_map._entries[_index].Reference.Target;
                            if (_current != null)
                            {
                                return true;
                            }
                            _map._buckets[_index] = FREED;
                            _map._entries[_index].Clear();
                            _map._count--;
                        }
                    }
                    return false;
                }

                public void Reset()
                {
                    _index = unchecked((int)0x80000000);
                    _version = _map._version;
                    _current = default(TValue);
                }
            }
        }

        /// <summary>
        /// <see cref="WeakReferenceHashMap{TKey, TValue}"/> を反復処理する列挙子です。
        /// </summary>
        public sealed class Enumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            private WeakReferenceHashMap<TKey, TValue> _map;
            private int _version;
            private int _index;
            /// <summary>
            /// The pair keeps the value strongly reachable until the next MoveNext, Reset or
            /// Dispose.
            /// </summary>
            private KeyValuePair<TKey, TValue> _current;

            internal Enumerator(WeakReferenceHashMap<TKey, TValue> map)
            {
                _map = map;
                Reset();
            }

            public KeyValuePair<TKey, TValue> Current
            {
                get
                {
                    if (_index < 0) { throw new InvalidOperationException(); }
                    return _current;
                }
            }

            public void Dispose()
            {
                _map = null;
                _index = -1;
                _current = default(KeyValuePair<TKey, TValue>);
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                // Follows the same version rule and downward walk as the key and value
                // enumerators.
                if (_version != _map._version) { throw new InvalidOperationException(); }
                if (_index == unchecked((int)0x80000000)) { _index = _map._buckets.Length; }
                while (true)
                {
                    if (--_index < 0) { break; }
                    if ((_map._buckets[_index] & unchecked((int)0x80000000)) != 0)
                    {
                        TValue value = (TValue)_map._entries[_index].Reference.Target;
                        if (value != null)
                        {
                            _current = new KeyValuePair<TKey, TValue>(_map._entries[_index].Key, value);
                            return true;
                        }
                        // A collected slot is freed in passing; _version is left unchanged, so the
                        // enumeration continues.
                        _map._buckets[_index] = FREED;
                        _map._entries[_index].Clear();
                        _map._count--;
                    }
                }
                return false;
            }

            public void Reset()
            {
                _index = unchecked((int)0x80000000);
                _version = _map._version;
                _current = default(KeyValuePair<TKey, TValue>);
            }
        }
    }
}
