namespace Autodesk.Map.IM.Collections
{
	using System;
	using System.Collections;

	/// <summary>
	/// Simple hash map that maps key of type int32 to object.
	/// </summary>
	public class HashMapInt32 : IDictionary, ICloneable
	{
		/// <summary>
		/// Walks the bucket array from the last index down to 0 and skips EMPTY and FREED buckets.
		/// _key holding CONST_FREED means there is no current entry, either before the first
		/// MoveNext or after the end.
		/// </summary>
		private class Enumerator : IDictionaryEnumerator
		{
			private HashMapInt32 _hashMap;
			private int _version;
			private int _index;
			private int _key;
			private object _value;

			public Enumerator(HashMapInt32 hashMap)
			{
				_hashMap = hashMap;
				Reset();
			}

			public void Reset()
			{
				// Records the map's version so that MoveNext throws if the map is changed while
				// enumerating.
				_version = _hashMap._version;
				// Starts one past the last bucket because MoveNext decrements before reading.
				_index = _hashMap._buckets.Length;
				_key = CONST_FREED;
				_value = null;
			}

			public DictionaryEntry Entry
			{
				get
				{
					if (_key == CONST_FREED)
						throw new InvalidOperationException();

					return new DictionaryEntry(_key, _value);
				}
			}

			public object Current
			{
				get
				{
					return Entry;
				}
			}

			public object Key
			{
				get
				{
					if (_key == CONST_FREED)
						throw new InvalidOperationException();

					return _key;
				}
			}

			public object Value
			{
				get
				{
					if (_key == CONST_FREED)
						throw new InvalidOperationException();

					return _value;
				}
			}

			public bool MoveNext()
			{
				// Any put, remove, clear or rehash increments _version, so enumeration fails after
				// any change to the map.
				if (_version != _hashMap._version)
					throw new InvalidOperationException();

				while (_index > 0)
				{
					--_index;
					int key = _hashMap._buckets[_index];

					if (key != CONST_EMPTY && key != CONST_FREED)
					{
						_key = key;
						_value = _hashMap._values[_index];
						return true;
					}
				}

				_key = CONST_FREED;
				_value = null;
				return false;
			}
		}

		private class ValuesCollection : ICollection
		{
			private class Enumerator : IEnumerator
			{
				private IDictionaryEnumerator _enum;

				public Enumerator(ValuesCollection values)
				{
					_enum = values._hashMap.GetEnumerator();
				}

				public void Reset()
				{
					_enum.Reset();
				}

				public object Current
				{
					get
					{
						return _enum.Value;
					}
				}

				public bool MoveNext()
				{
					return _enum.MoveNext();
				}
			}

			private HashMapInt32 _hashMap;

			public ValuesCollection(HashMapInt32 hashMap)
			{
				_hashMap = hashMap;
			}

			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}

			public int Count
			{
				get
				{
					return _hashMap.Count;
				}
			}

			public void CopyTo(System.Array array, int index)
			{
				IDictionaryEnumerator enumerator = _hashMap.GetEnumerator();

				while (enumerator.MoveNext())
					array.SetValue(enumerator.Value, index++);
			}

			public object SyncRoot
			{
				get
				{
					return _hashMap;
				}
			}

			public IEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}
		}

		private class KeysCollection : ICollection
		{
			private class Enumerator : IEnumerator
			{
				private IDictionaryEnumerator _enum;

				public Enumerator(KeysCollection keys)
				{
					_enum = keys._hashMap.GetEnumerator();
				}

				public void Reset()
				{
					_enum.Reset();
				}

				public object Current
				{
					get
					{
						return _enum.Key;
					}
				}

				public bool MoveNext()
				{
					return _enum.MoveNext();
				}
			}

			private HashMapInt32 _hashMap;

			public KeysCollection(HashMapInt32 hashMap)
			{
				_hashMap = hashMap;
			}

			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}

			public int Count
			{
				get
				{
					return _hashMap.Count;
				}
			}

			public void CopyTo(System.Array array, int index)
			{
				IDictionaryEnumerator enumerator = _hashMap.GetEnumerator();

				while (enumerator.MoveNext())
					array.SetValue(enumerator.Key, index++);
			}

			public object SyncRoot
			{
				get
				{
					return _hashMap;
				}
			}

			public IEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}
		}

		/// <summary>
		/// Keys are stored directly in the buckets; CONST_EMPTY and CONST_FREED are reserved
		/// markers, which is why keys at or below CONST_FREED are rejected. _values[i] belongs to
		/// _buckets[i].
		/// </summary>
		private int[] _buckets;
		private object[] _values;
		/// <summary>
		/// The bucket count minus one, used as a mask. This only works because the bucket count is
		/// always a power of 2.
		/// </summary>
		private int _bucketLengthBitmap;
		private int _count; // number of entries
		/// <summary>
		/// The number of EMPTY buckets that may still be filled before Expand. It starts at about
		/// 2/3 of the buckets, so at least a third always stay EMPTY and every probe loop finds one
		/// and stops.
		/// </summary>
		private int _unusedBucketCount; // number of free buckets
		private int _version; // version

		
		/// <summary>
		/// An empty bucket
		/// </summary>
		const int CONST_EMPTY = int.MinValue;

		/// <summary>
		/// A freed bucket
		/// </summary>
		const int CONST_FREED = int.MinValue + 1;
		
		/// <summary>
		/// Initializes a hash map with the specified initial capacity.
		/// </summary>
		public HashMapInt32() : this(10)
		{
		}

		/// <summary>
		/// Initializes a hash map with the specified initial capacity.
		/// </summary>
		/// <param name="capacity">Maximum number of elements that the hash map can hold without need of rehashing</param>
		public HashMapInt32(int capacity)
		{
			int bucketsSize = CalculateBucketSize(capacity);

			_buckets = new int[bucketsSize];
			for (int index = 0; index < bucketsSize; index++)
				_buckets[index] = CONST_EMPTY;

			_values = new object[bucketsSize];
			_bucketLengthBitmap = bucketsSize - 1;
			// For the default capacity 10: 16 buckets and a mask of 15, so 15 - 5 = 10 usable
			// buckets.
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3);
			_version = CONST_EMPTY;
		}

		/// <summary>
		/// Maximum number of elements hash map can hold without need of rehashing.
		/// </summary>
		public int Capacity
		{
			get
			{
				return _count + _unusedBucketCount;
			}
		}

		/// <summary>
		/// Number of unused buckets.
		/// </summary>
		public int FreeCount
		{
			get
			{
				return _unusedBucketCount;
			}
		}

		/// <summary>
		/// Indexer property.
		/// Returns element pertaining to specified key.
		/// </summary>
		/// <param name="key">Key of an element</param>
		/// <returns>Element</returns>
		public object this[int key]
		{
			get
			{
				// Keys int.MinValue and int.MinValue + 1 would be taken for an empty or freed
				// bucket.
				if (key <= CONST_FREED)
					throw new ArgumentException();

				// calculate integer key hash code
				int hashCode = key;
				// Mixes the key bits so that keys differing only in high bits still spread over
				// the low bits the mask keeps.
				hashCode ^= (hashCode >> 10);
				hashCode += ~(hashCode << 3);
				hashCode ^= (hashCode >> 18);

				// calulate bucket position in the open hash
				hashCode &= _bucketLengthBitmap;

				// search for a specified key in the open hashed buckets
				// using quadratic hash search
				int offset = 1;

				// Probes with steps 1, 2, 3, and so on, landing on triangular offsets. Over a
				// power-of-2 table these reach every bucket, so the loop ends at the key or at an
				// EMPTY bucket. FREED buckets are passed over, not taken as the end of the chain.
				while (true)
				{
					int bucketKey = _buckets[hashCode];
					if (bucketKey == key)
						return _values[hashCode];
					else if (bucketKey == CONST_EMPTY)
						return null;
					else
						hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
				}
			}
			set 
			{
				if (key <= CONST_FREED)
					throw new ArgumentException();

				// there must be at least one empty bucket in order
				// to put new element to the bucket
				// we keep the most of the buckets empty in order to
				// speed-up searching for free buckets during put operation
				if (_unusedBucketCount == 0)
					Expand();

				int hashCode = key;
				hashCode ^= (hashCode >> 10);
				hashCode += ~(hashCode << 3);
				hashCode ^= (hashCode >> 18);

				hashCode &= _bucketLengthBitmap;

				int freeEntryIndex = -1;
				int offset = 1;
				while (true)
				{
					int bucketKey = _buckets[hashCode];

					// Reaching EMPTY proves the key is absent. The key then goes into the first
					// FREED bucket seen, if any, so freed buckets get reused. Reusing a freed
					// bucket leaves _unusedBucketCount unchanged, because that bucket was already
					// counted as used.
					if (bucketKey == CONST_EMPTY)
					{
						if (freeEntryIndex != -1)
						{
							_buckets[freeEntryIndex] = key;
							_values[freeEntryIndex] = value;
							_count++;
							_version++;
						}
						else
						{
							_buckets[hashCode] = key;
							_values[hashCode] = value;
							_count++;
							_unusedBucketCount--;
							_version++;
						}
						return;
					}
					else if (bucketKey == CONST_FREED)
					{
						if (freeEntryIndex == -1)
							freeEntryIndex = hashCode;
					}
					else if (bucketKey == key)
					{
						_values[hashCode] = value;
						_version++;
						return;
					}

					hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
				}
			}
		}

		/// <summary>
		/// Ensures that hash map can hold up to 'minCapacity' number of elements
		/// without further expanding of the bucket table.
		/// </summary>
		public void EnsureCapacity(int minCapacity)
		{
			// Capacity counts live entries plus remaining EMPTY buckets. Freed buckets are not
			// counted, so rehashing also reclaims them.
			if (minCapacity > this.Capacity)
				Rehash(minCapacity);
		}

		/// <summary>
		/// Checks whether the given element is contained by the hash map.
		/// </summary>
		/// <param name="key">Key to be checked</param>
		/// <returns>True if the given key is present in the hash map, otherwise false</returns>
		public bool Contains(int key)
		{
			if (key <= CONST_FREED)
				throw new ArgumentException();

			int hashCode = key;
			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);
			
			hashCode &= _bucketLengthBitmap;

			int offset = 1;
			while (true)
			{
				int bucketKey = _buckets[hashCode];

				if (bucketKey == key)
					return true;
				else if (bucketKey == CONST_EMPTY)
					return false;

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}
		}

		/// <summary>
		/// Removes element of the specifed key from the hash map.
		/// </summary>
		/// <param name="key">Key of the element to be removed</param>
		public void Remove(int key)
		{
			if (key <= CONST_FREED)
				throw new ArgumentException();

			int hashCode = key;
			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);

			hashCode &= _bucketLengthBitmap;

			int offset = 1;

			while (true)
			{
				int bucketKey = _buckets[hashCode];

				if (bucketKey == key)
				{
					// Marks the bucket FREED, not EMPTY, so lookups for keys placed after it in
					// the same probe chain still continue past it. _unusedBucketCount is not
					// restored; freed buckets are reclaimed only by reuse or by Rehash.
					_buckets[hashCode] = CONST_FREED;
					_values[hashCode] = null;
					_count--;
					_version++;
					return;
				}
				else if (bucketKey == CONST_EMPTY)
					throw new ArgumentException();

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}
		}

		/// <summary>
		/// Adds new element and its associated key to the hash map.
		/// </summary>
		/// <param name="key">Key of the element to be added</param>
		/// <param name="value">Value of the element to be added</param>
		public void Add(int key, object value)
		{
			// Unlike the indexer setter, Add refuses to overwrite an existing key.
			if (!Put(key, value))
				throw new ArgumentException();
		}

		/// <summary>
		/// Adds new element and its associated key to the hash map.
		/// If the hash map already contains element of the given key the element will
		/// not be added. This is useful if you want to keep old element if already exist.
		/// </summary>
		/// <param name="key">Key of the element to be added</param>
		/// <param name="value">Value of the element to be added</param>
		/// <returns>
		/// True if the element of the given key is added, false if it already exists in the hash map.
		/// </returns>
		public bool Put(int key, object value)
		{
			if (key <= CONST_FREED)
				throw new ArgumentException();

			// there must be at least one empty bucket in order
			// to put new element to the bucket
			// we keep the most of the buckets empty in order to
			// speed-up searching for free buckets during put operation
			if (_unusedBucketCount == 0)
				Expand();

			int hashCode = key;
			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);

			hashCode &= _bucketLengthBitmap;

			int freeEntryIndex = -1;
			int offset = 1;

			while (true)
			{
				int bucketKey = _buckets[hashCode];

				if (bucketKey == CONST_EMPTY)
				{
					if (freeEntryIndex != -1)
					{
						_buckets[freeEntryIndex] = key;
						_values[freeEntryIndex] = value;
						_count++;
						_version++;
					}
					else
					{
						_buckets[hashCode] = key;
						_values[hashCode] = value;
						_count++;
						_unusedBucketCount--;
						_version++;
					}

					return true;
				}
				else if (bucketKey == CONST_FREED)
				{
					if (freeEntryIndex == -1)
						freeEntryIndex = hashCode;
				}
				else if (bucketKey == key)
				{
					return false; // already exists in the hash map
				}

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}
		}

		/// <summary>
		/// Reorganizes all the elements in the hash map.
		/// </summary>
		/// <param name="minCapacity">Minimum capacity. Must be larger than the current number of elements.</param>
		public void Rehash(int minCapacity)
		{
			// minCapacity equal to _count is accepted; the new table then has no spare buckets,
			// and the next put expands again.
			if (minCapacity < _count)
				throw new ArgumentOutOfRangeException();

			int[] oldBuckets = _buckets;
			object[] oldValues = _values;

			int bucketsSize = CalculateBucketSize(minCapacity);
			_buckets = new int[bucketsSize];
			for (int index = 0; index < bucketsSize; index++)
				_buckets[index] = CONST_EMPTY;

			_values = new object[bucketsSize];
			_bucketLengthBitmap = bucketsSize - 1;

			// Old FREED buckets are dropped, so the new table has no freed buckets. Plain
			// insertion is enough because the keys are known to be distinct.
			for (int oldIndex = 0, oldLen = oldBuckets.Length; oldIndex < oldLen; ++oldIndex)
			{
				int key = oldBuckets[oldIndex];
				if (key != CONST_EMPTY && key != CONST_FREED)
				{
					// re-calcualte the hash for the element
					int hashCode = key;
					hashCode ^= (hashCode >> 10);
					hashCode += ~(hashCode << 3);
					hashCode ^= (hashCode >> 18);
					hashCode &= _bucketLengthBitmap;

					// find empty space to put the element to
					int offset = 1;
					while (true)
					{
						if (_buckets[hashCode] == CONST_EMPTY)
						{
							_buckets[hashCode] = key;
							_values[hashCode] = oldValues[oldIndex];
							break;
						}

						hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
					}
				}
			}

			// Example: 10 entries and Rehash(20) give 32 buckets, so 31 - 10 - 10 = 11 buckets
			// remain free.
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3) - _count;
			_version++;
		}

		private static int CalculateBucketSize(int minCapacity)
		{
			// the size of the bucket must be a power of 2
			// we pick the power of 2 that is larger than the minimum calculated capacity
			int powerCapacity = minCapacity + (minCapacity >> 1); // multiply minimum capacity by 1.5 (assuming that we keep around 2/3 of buckets empty)
			int power2Capacity = 1;

			while (power2Capacity <= powerCapacity)
				power2Capacity <<= 1;

			return power2Capacity;
		}

		private void Expand()
		{
			// An empty map grows to room for 10 entries; otherwise room doubles relative to the
			// live entries, since FREED buckets are discarded.
			Rehash(_count == 0 ? 10 : _count << 1); // Number of entries * 2
		}

		bool IDictionary.Contains(object key)
		{
			// The cast throws for keys that are not boxed ints, including null.
			return this.Contains((int)key);
		}

		void IDictionary.Remove(object key)
		{
			this.Remove((int)key);
		}

		/// <summary>
		/// Removes all elements from the hash map.
		/// </summary>
		public void Clear()
		{
			// Keys must be reset to CONST_EMPTY explicitly, because a zeroed int array would read
			// as key 0 in every bucket.
			for (int index = 0, buckets = _buckets.Length; index < buckets; index++)
				_buckets[index] = CONST_EMPTY;
			
			System.Array.Clear(_values, 0, _values.Length);

			_count = 0;
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3);
			_version++;
		}

		/// <summary>
		/// Specifies whether the hash map is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Gets enumerator that iterates through all the elements and their keys stored in the hash map.
		/// </summary>
		/// <returns></returns>
		public IDictionaryEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

        object IDictionary.this[object key]
		{
			get
			{
				return this[(int)key];
			}
			set
			{
				this[(int)key] = value;
			}
		}

		private ICollection _valuesCollection;

		/// <summary>
		/// Gets collection of elements stored in the hash map.
		/// </summary>
		public ICollection Values
		{
			get 
			{ 
				if(_valuesCollection == null)
					_valuesCollection = new ValuesCollection(this);
				return _valuesCollection;
			}
		}

        void IDictionary.Add(object key, object value)
		{
			if (!Put((int)key, value))
				throw new ArgumentException();
		}

		private ICollection _keysCollection;

		/// <summary>
		/// Gets collection of keys stored in the hash map.
		/// </summary>
		public ICollection Keys
		{
			get
			{
				if (_keysCollection == null)
					_keysCollection = new KeysCollection(this);
				return _keysCollection;
			}
		}

		/// <summary>
		/// Specifies whether hash map has fixed size.
		/// </summary>
		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Specifies whether hash map is synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get 
			{ 
				return false;
			}
		}

		/// <summary>
		/// Number of elements stored in the hash map.
		/// </summary>
		public int Count
		{
			get 
			{ 
				return _count;
			}
		}

		/// <summary>
		/// Copies elements from hash map to an array.
		/// </summary>
		/// <param name="array">Array to copy elements into</param>
		/// <param name="index">Starting index to copy elements to</param>
		public void CopyTo(System.Array array, int index)
		{
			IDictionaryEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext())
				array.SetValue(enumerator.Entry, index++);
		}

		/// <summary>
		/// Object used to provide synchronized access to the elements in the hash map.
		/// </summary>
		public object SyncRoot
		{
			get 
			{ 
				return this;
			}
		}

        IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Creates a shallow copy of the hash map.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// Capacity 0 keeps the throwaway arrays minimal; they are replaced at once by copies
			// of this map's arrays. The stored values themselves are shared, not copied.
			HashMapInt32 clone = new HashMapInt32(0);
			clone._buckets = (int[])_buckets.Clone();
			clone._values = (object[])_values.Clone();
			clone._bucketLengthBitmap = _bucketLengthBitmap;
			clone._unusedBucketCount = _unusedBucketCount;
			clone._count = _count;
			clone._version = _version;
			// The clone gets its own Keys and Values views bound to the clone, not to this map.
			if (_keysCollection != null)
				_ = clone.Keys;
			if (_valuesCollection != null)
				_ = clone.Values;
			return clone;
		}
	}
}
