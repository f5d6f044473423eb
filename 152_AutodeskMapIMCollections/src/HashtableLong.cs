using System;
using System.Collections;

namespace Autodesk.Map.IM.Collections
{
	/// <summary>
	/// Summary description for HashtableLong.
	/// Hash table optimized for long keys. It uses simple custom hashing function and
	/// open addressing with double hashing. The hash-map is also able to rehash itself.
	/// </summary>
	public class HashtableLong : IDictionary, ICloneable
	{
		#region fields
		/// <summary>
		/// Array representing buckets of hash-map 
		/// </summary>
		private long[] _buckets;
		/// <summary>
		/// Array containg values associated with the keys.
		/// </summary>
		private object[] _values; 
		/// <summary>
		/// Length of the buckets array minus one. It is used as mask for
		/// hashcode to get proper spreading of items among the buckets.
		/// </summary>
		private int _bucketLengthBitmap;
		/// <summary> 
		/// The count of items in the hash-map. 
		/// </summary>
		private int _count;
		/// <summary> 
		/// The count of unused buckets. Note that there are also buckets freed earlier.
		/// </summary>
		private int _unusedBucketCount;
		/// <summary> 
		/// Version of the hashtable. It is incremented whenever somebody modifies
		/// the hashtable.
		/// </summary>
		private int _version;
		
		/// <summary>
		/// The two smallest long values serve as bucket markers. This is why every key at or below
		/// LONG_FREED is rejected; usable keys run from long.MinValue + 2 to long.MaxValue.
		/// </summary>
		private const long LONG_EMPTY = -9223372036854775808L; // There is an unused bucket.
		/// <summary>
		/// A freed bucket must stay distinct from an empty one. Lookups stop at the first empty
		/// bucket but must probe past freed ones, because a key inserted while this bucket was
		/// occupied may sit further along the probe chain.
		/// </summary>
		private const long LONG_FREED = -9223372036854775807L; // There is a freed bucket.
		/// <summary>
		/// One bucket in this many is kept empty.
		/// </summary>
		private const int GrowthRatio = 3;
		/// <summary>
		/// instance of ICollection to store ketys
		/// </summary>
		private ICollection _keysCollection;
		/// <summary>
		/// instance of ICollection to store values
		/// </summary>
		private ICollection _valuesCollection;
		#endregion
	
		#region constructors
		/// <summary> 
		/// Creates new empty hash-map with bucket size 10.
		/// </summary>
		public HashtableLong() : this(10)
		{
		}
		/// <summary> 
		/// Creates new empty hash-map with specified minimum bucket size (always rounded up to power of 2).
		/// </summary>
		/// <param name="capacity">Minimum capacity.</param>
		public HashtableLong(int capacity)
		{
			// A capacity of 0 yields a single bucket with no usable budget, so the first insert
			// into such a table rehashes.
			int newBucketLength = CalculateBucketSize(capacity);
			_buckets = new long[newBucketLength];
			for (int index = 0; index < newBucketLength; index++)
			{
				_buckets[index] = LONG_EMPTY;
			}
			_values = new object[newBucketLength];
			_bucketLengthBitmap = newBucketLength - 1;
			// This budget is always below the bucket count, so at least one bucket stays
			// LONG_EMPTY and every probe loop terminates. Example: capacity 10 is padded to 15,
			// giving 16 buckets, a mask of 15 and a budget of 15 - 15 / 3 = 10, so at least 6
			// buckets stay empty.
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / GrowthRatio);
			// The version is only compared for equality, never ordered.
			_version = int.MinValue; 
		}
		#endregion
        #region properties
		/// <summary>
		/// Gets the value indicating capacity, i.e. 
		/// the maximum count of items collection can hold without need to rehash.
		/// </summary>
		/// <value>Capacity of the collection.</value>
		public int Capacity
		{
			// Freed buckets are not counted here. After removals, more items can fit before the
			// next rehash than this value shows.
			get { return _count + _unusedBucketCount; }
		}

		/// <summary>
		/// Gets the number of buckets that have never been used since the last rehash.
		/// </summary>
		/// <value>Count of unused buckets.</value>
		public int FreeCount
		{
			// Reusing a freed bucket does not draw from this count, and Remove never adds to it.
			// Only Rehash and Clear restore it.
			get { return _unusedBucketCount; } 
		}

		#endregion
        #region methods
		/// <summary>
		/// Gets or sets specified item associated with specified key.
		/// </summary>
		/// <param name="key">Key of the item to get or set.</param>
		/// <exception cref="ArgumentException">Occurs when key is invalid. Invalid are all values less than LONG_FREED (i.e. from -9223372036854775807 to -9223372036854775808).</exception>
		public object this[long key]
		{
			get 
			{
				// Keys at or below LONG_FREED could not be told apart from the bucket markers.
				if (key <= LONG_FREED)
					throw new ArgumentException();
				
				// Finding index
				int hashCode = ((int) (key >> 32) ^ ((int) key));
				// The high and low 32 bits are folded together so keys that differ only in the
				// upper half still spread. The shifts then mix high bits into the low bits that
				// the mask keeps. The result may be negative, but masking with the non-negative
				// bitmap always gives an index from 0 to length - 1.
				hashCode ^= (hashCode >> 10); hashCode += ~(hashCode << 3); hashCode ^= (hashCode >> 18); // One variant of Double Hashing
				// Each probe step grows by one, so offsets from the home bucket are 1, 3, 6, 10,
				// and so on. With a power-of-two table this visits every bucket. Example with 16
				// buckets and home 5: 5, 6, 8, 11, 15, 4.
				int index = hashCode & _bucketLengthBitmap;
				
				// Search
				for (int i = 1; true; i++)
				{
					// Item with the key has been found.
					long currentKey = _buckets[index];
					if (currentKey == key)
					{
						return _values[index];
					}
					// Item has not been found.
					else if (currentKey == LONG_EMPTY)
					{
						// An empty bucket ends the chain. The getter therefore returns null both
						// for a missing key and for a key stored with a null value.
						return null;
					}
					// Some item was here formerly, but it is marked as freed, so it can be beyond
					// at the right place.
					index = (index + i) & _bucketLengthBitmap;
				}
			}
			set
			{
				if (key <= LONG_FREED)
					throw new ArgumentException();

				// We need to perform Expand so that hashtable cannot be full (there is always at least one free bucket
				// in hash-map).
				if (_unusedBucketCount == 0)
				{
					// Expanding happens before probing so the search always has an empty bucket to
					// stop at. It happens even when the key already exists, so a plain overwrite
					// can replace the bucket arrays.
					Expand();
				}
				
				// Finding index
				int hashCode = ((int) (key >> 32) ^ ((int) key));
				hashCode ^= (hashCode >> 10); hashCode += ~(hashCode << 3); hashCode ^= (hashCode >> 18); // One variant of Double Hashing
				int index = hashCode & _bucketLengthBitmap;
				
				// Search
				int freeIndex = -1; // Index of the first freed bucket, -1 if none.
				// The loop continues past the first freed bucket until it reaches an empty one.
				// This way an existing entry further along the chain is overwritten rather than
				// duplicated.
				for (int i = 1; true; i++)
				{
					long currentKey = _buckets[index];
					if (currentKey == LONG_EMPTY)
					{
						if (freeIndex != -1) // Use freed bucket if available
						{
							// Reusing a freed bucket leaves _unusedBucketCount alone, because that
							// bucket was already taken from the budget when it was first filled.
							_buckets[freeIndex] = key;
							_values[freeIndex] = value;
							_count++;
							_version++;
						}
						else
						{
							_buckets[index] = key;
							_values[index] = value;
							_count++;
							// Only a never-used bucket consumes the budget that keeps empty
							// buckets in reserve.
							_unusedBucketCount--;
							_version++;
						}
						break;
					}
					// Remember the first freed bucket found along the way.
					else if (currentKey == LONG_FREED && freeIndex == -1)
					{
						freeIndex = index;
					}
					else if (currentKey == key)
					{
						_values[index] = value;
						// Overwriting still bumps the version, so live enumerators throw on their
						// next MoveNext.
						_version++;
						break;
					}
					// Some item was here formerly, but it is marked as freed, so it can be beyond
					// at the right place.
					index = (index + i) & _bucketLengthBitmap;
				}
			}
		}
		
		/// <summary>
		/// Ensures that hashtable will have certain capacity (i.e. it will 
		/// be able to hold at least specified count of items without need to rehash).
		/// </summary>
		/// <param name="minCapacity">The required minimum.</param>
		public void EnsureCapacity(int minCapacity)
		{
			// A request already covered does nothing. Otherwise the table is rebuilt and freed
			// buckets are dropped.
			if (minCapacity > Capacity)
				Rehash(minCapacity);
		}

		/// <summary>
		/// Checks whether the hashtable contains object with specified key.
		/// </summary>
		/// <param name="key">The key to check.</param>
		/// <returns>Whether the hashtable containes the key.</returns>
		/// <exception cref="ArgumentException">Occurs when key is invalid. Invalid are all values less than LONG_FREED (i.e. from -9223372036854775807 to -9223372036854775808).</exception>
		public bool Contains(long key)
		{
			if (key <= LONG_FREED)
				throw new ArgumentException();
				
			// Finding index
			int hashCode = ((int) (key >> 32) ^ ((int) key));
			hashCode ^= (hashCode >> 10); hashCode += ~(hashCode << 3); hashCode ^= (hashCode >> 18); // One variant of Double Hashing
			int index = hashCode & _bucketLengthBitmap;
				
			// Search
			for (int i = 1; true; i++)
			{
				// Item with the key has been found.
				long currentKey = _buckets[index];
				if (currentKey == key)
					return true;
				// Item has not been found.
				else if (currentKey == LONG_EMPTY)
					return false;
				// Some item was here formerly, but it is marked as freed, so it can be beyond
				// at the right place.
				index = (index + i) & _bucketLengthBitmap;
			}
		}

		/// <summary> 
		/// Removes object with specified key from the collection.
		/// </summary>
		/// <param name="key">Collection key.</param>
		public void Remove(long key)
		{
			// Both an invalid key and a key that is not stored throw ArgumentException.
			if (key <= LONG_FREED)
				throw new ArgumentException();
				
			// Finding index
			int hashCode = ((int) (key >> 32) ^ ((int) key));
			hashCode ^= (hashCode >> 10); hashCode += ~(hashCode << 3); hashCode ^= (hashCode >> 18); // One variant of Double Hashing
			int index = hashCode & _bucketLengthBitmap;
				
			// Search
			for (int i = 1; true; i++)
			{
				// Item with the key has been found.
				long currentKey = _buckets[index];
				
				if (currentKey == key)
				{
					// The bucket becomes LONG_FREED, not LONG_EMPTY, so lookups for keys that
					// probed past it keep going. The unused-bucket budget is not restored.
					_buckets[index] = LONG_FREED;
					// Drops the table's reference to the removed value.
					_values[index] = null;
					_count--;
					_version++;
					break;
				}
				// Item has not been found.
				else if (currentKey == LONG_EMPTY)
					throw new ArgumentException();
				// Some item was here formerly, but it is marked as freed, so it can be beyond
				// at the right place.
				index = (index + i) & _bucketLengthBitmap;
			}
		}
		
		/// <summary> 
		/// Same as Put, but throws when the key already exists.
		/// </summary>
		public void Add(long key, object value)
		{
			// Put returns false for an existing key. Add turns that into ArgumentException and
			// leaves the stored value unchanged.
			if (!Put(key, value))
				throw new ArgumentException();
		}
		
		/// <summary> 
		/// Adds object with specified key. 
		/// </summary>
		/// <param name="key">Key of the object to add.</param>
		/// <param name="value">Object to add.</param>
		/// <returns>False when there already is object with given key in the hashtable; otherwise true.</returns>
		/// <exception cref="ArgumentException">Occurs when key is invalid. Invalid are all values less than LONG_FREED (i.e. from -9223372036854775807 to -9223372036854775808).</exception>
		public bool Put(long key, object value)
		{
			if (key <= LONG_FREED)
				throw new ArgumentException();

			// We need to perform Expand so that hashtable cannot be full (there is always at least one free bucket
			// in hash-map).
			if (_unusedBucketCount == 0)
			{
				Expand();
			}
			
			// Finding index
			int hashCode = ((int) (key >> 32) ^ ((int) key));
			hashCode ^= (hashCode >> 10); hashCode += ~(hashCode << 3); hashCode ^= (hashCode >> 18);// One variant of Double Hashing
			int index = hashCode & _bucketLengthBitmap;
				
			// Search
			int freeIndex = -1; // Index of the first freed bucket, -1 if none.
			// This is the same probe as the indexer setter, except that finding the key returns
			// false and leaves its value untouched.
			for (int i = 1; true; i++)
			{
				long currentKey = _buckets[index];
				if (currentKey == LONG_EMPTY)
				{
					// Item with the key has not been found.
					if (freeIndex != -1) // Use freed bucket if available
					{
						_buckets[freeIndex] = key;
						_values[freeIndex] = value;
						_count++;
						_version++;
					}
					else
					{
						_buckets[index] = key;
						_values[index] = value;
						_count++;
						_unusedBucketCount--;
						_version++;

					}
					return true;
				}
				
				// Remember the first freed bucket found along the way.
				else if (currentKey == LONG_FREED && freeIndex == -1)
				{
					freeIndex = index;
				}
				else if (currentKey == key)
				{
					return false;
				}
				index = (index + i) & _bucketLengthBitmap;
			}
		}

		/// <summary>
		/// Rehashes this instance with minumum capacity.
		/// Note that the size of the collection will always be adjusted to power of 2 (for faster index calculation by masking),
		/// so capacity will be set to the closest power of 2 higher than minCapacity.
		/// </summary>
		/// <param name="minCapacity">The required minimum.</param>
		/// <exception cref="ArgumentOutOfRangeException">Occurs when minCapacity is less than count of stored objects.</exception>
		public void Rehash(int minCapacity)
		{
			// A minimum equal to the count is allowed. Anything below it throws before any state
			// changes.
			if (minCapacity < _count)
				throw new ArgumentOutOfRangeException();
				
			// Store original buckets and values and create new ones.
			long[] oldBuckets = _buckets;
			object[] oldValues = _values;
			
			// The new length depends only on minCapacity, so a smaller minimum than the current
			// capacity shrinks the table.
			int newBucketLength = CalculateBucketSize(minCapacity);
			_buckets = new long[newBucketLength];
			for (int index = 0; index < newBucketLength; index++)
			{
				_buckets[index] = LONG_EMPTY;
			}
			_values = new object[newBucketLength];
			_bucketLengthBitmap = newBucketLength - 1;
			
			for (int oldIndex = 0, oldBucketsLength = oldBuckets.Length; oldIndex < oldBucketsLength; oldIndex++)
			{
				long key = oldBuckets[oldIndex];
				// Freed markers are dropped here, so a rehash also compacts the table after many
				// removals.
				if (!(key == LONG_EMPTY || key == LONG_FREED)) // Rehash only used buckets.
				{
					int hashCode = ((int) (key >> 32) ^ ((int) key));
					hashCode ^= (hashCode >> 10); hashCode += ~(hashCode << 3); hashCode ^= (hashCode >> 18); // One variant of Double Hashing
					int index = hashCode & _bucketLengthBitmap;
						
					// Search
					for (int i = 1; true; i++)
					{
						// Find empty bucket.
						if (_buckets[index] == LONG_EMPTY)
						{
							// The new table has no freed buckets and no duplicate keys, so the
							// first empty bucket in the probe sequence is the right place.
							_buckets[index] = key;
							_values[index] = oldValues[oldIndex];
							break;
						}
						index = (index + i) & _bucketLengthBitmap;
					}
				}
			}
			// Every live item now sits in a fresh bucket, so the budget is the full allowance
			// minus the count. Example: 10 items rehashed into 32 buckets give 31 - 31 / 3 = 21,
			// less 10, leaving 11.
			_unusedBucketCount = (_bucketLengthBitmap - (_bucketLengthBitmap / GrowthRatio)) - _count;
			// Existing enumerators must throw from now on, since their index refers to the old
			// bucket array.
			_version++;
		}
		
		/// <summary> 
		/// Calculates the size of buckets array from capacity to have number of empty buckets greater than 1/3 of capacity 
		/// and size of buckets array as number of power of 2.
		/// </summary>
		/// <param name="minCapacity">Minimum capacity.</param>
		private static int CalculateBucketSize(int minCapacity)
		{
			// Padding by half keeps roughly a third of the buckets free. The loop stops at the
			// first power of two strictly above the padded value: 0 gives 1, 10 gives 16 (from
			// 15), and 16 gives 32 (from 24).
			int newCapacity = minCapacity + (minCapacity >> 1);
			int newBucketsLength;
			for (newBucketsLength = 1; newBucketsLength <= newCapacity; newBucketsLength <<= 1)
			{
				// Nothing, just multiply by 2 until is newBucketLength less than or equal to minCapacity
			}
			return newBucketsLength;
		}
		
		/// <summary> 
		/// Expands the size of buckets. Size of buckets array will be same as power of 2 greater or equal to 
		/// 2 * count of items in the hash-map.
		/// </summary>
		private void Expand()
		{
			// An empty table with no budget left, as after new HashtableLong(0), is rebuilt with
			// room for 10. Otherwise the table gets room for twice the count: 10 items call
			// Rehash(20), which yields 32 buckets.
			Rehash(_count == 0 ? 10 : _count << 1);
		}

		bool IDictionary.Contains(object key)
		{
			// The cast unboxes, so the key must be a boxed long. A boxed int throws
			// InvalidCastException, and null throws NullReferenceException.
			return Contains((long)key);
		}

		void IDictionary.Remove(object key)
		{
			Remove((long)key);
		}

		/// <summary> 
		/// Removes all items from the collection.
		/// </summary>
		public void Clear()
		{
			for (int bucketIndex = 0, bucketLength = _buckets.Length; bucketIndex < bucketLength; bucketIndex++) // Iterate & set buckets
				_buckets[bucketIndex] = LONG_EMPTY;
			Array.Clear(_values, 0, _values.Length);
			_count = 0;
			// All buckets are empty again, not freed, so the full budget returns while the arrays
			// keep their size.
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / GrowthRatio);
			_version++;
		}
		
		/// <summary>
		/// Gets the value indicating whether this instance of the collection is read only.
		/// It is always read-write.
		/// </summary>
		/// <value>Whether this instance of the collection is read only (always false).</value>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary> 
		/// Gets the enumerator capable of iterating the hashtable.
		/// </summary>
		/// <returns>Enumerator.</returns>
		public IDictionaryEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		/// <summary> 
		/// Gets or sets specified item associated with specified key.
		/// </summary>
		/// <param name="key">Key of the item to get or set.</param>
		/// <exception cref="ArgumentException">Occurs when key is invalid. Invalid are all values less than LONG_FREED (i.e. from -9223372036854775807 to -9223372036854775808).</exception>
		object IDictionary.this[object key]
		{
			get
			{
				// The same unboxing rule applies here and in IDictionary.Add and
				// IDictionary.Remove.
				return this[(long)key];
			}
			set
			{
				this[(long)key] = value;
			}
		}

		/// <summary>
		/// Gets the values stored in the hashtable.
		/// </summary>
		/// <value>Values stored in the hashtable.</value>
		public ICollection Values
		{
			get
			{
				if (_valuesCollection == null)
				{
					_valuesCollection = new ValuesCollection(this);
				}
				return _valuesCollection;
			}
		}

		void IDictionary.Add(object key, object value)
		{
			if (!Put((long)key, value))
				throw new ArgumentException();
		}

		/// <summary>
		/// Gets the keys stored in the hashtable.
		/// </summary>
		/// <value>Keys stored in the hashtable.</value>
		public ICollection Keys
		{
			get
			{
				if (_keysCollection == null)
				{
					_keysCollection = new KeysCollection(this);
				}
				return _keysCollection;
			}
		}
		
		/// <summary>
		/// Gets the value indicating whether this instance of the collection has fixed size or 
		/// whether it can be resized.
		/// It can always be resized (and is).
		/// </summary>
		/// <value>Whether this instance has fixed size.</value>
		public bool IsFixedSize
		{
			get { return false; }
		}
		
		/// <summary>
		/// Gets the value indicating whether this instance is synchronized or not.
		/// </summary>
		/// <value>Whether this instance is synchronized or not.</value>
		public bool IsSynchronized
		{
			get { return false; }
		}
		
		/// <summary>
		/// Gets the count of items stored in the collection.
		/// </summary>
		/// <value>Count of items stored in the collection.</value>
		public int Count
		{
			get { return _count; }
		}
		
		/// <summary>
		/// Copies the contents of collection to array.
		/// </summary>
		/// <param name="array">Array to copy the content of collection to.</param>
		/// <param name="index">Index in array, where the collection content will start to be copied from.</param>
		public void CopyTo(Array array, int index)
		{
			IDictionaryEnumerator enumerator = GetEnumerator();
			while (enumerator.MoveNext()) // Iterate & copy
			{
				// Each element is a DictionaryEntry whose key is a boxed long. The order follows
				// the buckets from last to first.
				array.SetValue(enumerator.Entry, index++);
			}
		}
		
		/// <summary>
		/// Gets the object that can be used to synchronize access to the collection.
		/// </summary>
		/// <value>Object that can be used to synchronize access to the collection.</value>
		public object SyncRoot
		{
			get { return this; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary> 
		/// Clones the hashmap. Objects &amp; keys themselves are not cloned, only referenced.
		/// </summary>
		public object Clone()
		{
			// Capacity 0 builds the smallest arrays, which are replaced at once by copies of this
			// table's arrays. Stored values are shared by reference.
			HashtableLong hash = new HashtableLong(0);
			hash._buckets = (long[]) _buckets.Clone();
			hash._values = (object[]) _values.Clone();
			hash._bucketLengthBitmap = _bucketLengthBitmap;
			hash._unusedBucketCount = _unusedBucketCount;
			hash._count = _count;
			hash._version = _version;
			if (_keysCollection != null)
			{
				// Reading the property creates a view bound to the clone. Views are not copied
				// because each one holds a reference to its own table.
				ICollection dummy = hash.Keys;
			}
			if (_valuesCollection != null)
			{
				ICollection dummy = hash.Values;
			}
			return hash;
		}
		#endregion
		#region inner class: Enumerator for enumerator
		/// <summary> 
		/// Represents enumerator for the hashtable. It enumerates all pairs.
		/// </summary>
		private class Enumerator : IDictionaryEnumerator
		{
            #region fields
			/// <summary> 
			/// Hashtable to enumerate. 
			/// </summary>
			private HashtableLong _hashMap;
			/// <summary> 
			/// Version of the hashtable when the enumerator was constructed.
			/// </summary>
			private int _version;
			/// <summary> 
			/// Current index.
			/// </summary>
			private int _index;
			/// <summary>
			/// Current key.
			/// </summary>
			private long _key;
			/// <summary>
			/// Current value.
			/// </summary>
			private object _value;
			#endregion
            #region methods
			/// <summary> 
			/// Constructor for the enumerator.
			/// </summary>
			/// <param name="hashMap">Hashtable to enumerate.</param>
			public Enumerator(HashtableLong hashMap)
			{
				_hashMap = hashMap;
				Reset();
			}
			
			/// <summary>
			/// Resets the enumerator.
			/// </summary>
			public void Reset()
			{
				// Reset re-reads the version, so after a change a reset enumerator can be used
				// again.
				_version = _hashMap._version;
				// Enumeration runs from the last bucket down to the first, so the order is
				// reversed bucket order, not insertion order.
				_index = _hashMap._buckets.Length;
				// LONG_FREED marks that there is no current entry. No stored key can have that
				// value, so Entry, Key and Value throw before the first MoveNext and after the
				// end.
				_key = LONG_FREED;
				_value = null;
			}
			
			/// <summary> 
			/// Gets the current value of the enumerator.
			/// </summary>
			/// <value>Current key and value.</value>
			public DictionaryEntry Entry
			{
				get
				{
					if (_key == LONG_FREED)
						throw new InvalidOperationException();
					return new DictionaryEntry(_key, _value);
				}
			}
			
			/// <summary> 
			/// Gets the current value of the enumerator.
			/// </summary>
			/// <value>Current key and value.</value>
			public object Current
			{
				get { return Entry; }
			}
			
			/// <summary>
			/// Gets the current value of the enumerator. i.e. key of the pair.
			/// </summary>
			/// <value>Key of the current pair.</value>
			public object Key
			{
				get
				{
					if (_key == LONG_FREED)
						throw new InvalidOperationException();
					return _key; 
				}
			}
			
			/// <summary> 
			/// Gets the current value of the enumerator. i.e. value of the pair.
			/// </summary>
			/// <value>Value of the current pair.</value>
			public object Value
			{
				get
				{
					if (_key == LONG_FREED)
						throw new InvalidOperationException();
					return _value;
				}
			}
			
			/// <summary> 
			/// Advances enumerator to the next pair.
			/// </summary>
			/// <returns>Indication whether there are any more pairs.</returns>
			public bool MoveNext()
			{
				// Any change since construction or the last Reset throws. This also keeps a stale
				// index from being read against a replaced, resized bucket array.
				if (_version != _hashMap._version)
					throw new InvalidOperationException();
				while (_index > 0)
				{
					_index--;
					long currentKey = _hashMap._buckets[_index]; // Performance optimization - we don't want to call array accesor.
					if (!(currentKey == LONG_EMPTY ||
						currentKey == LONG_FREED))
					{
						_key = currentKey;
						_value = _hashMap._values[_index]; // Performance optimization - we don't want to call array accesor.
						return true;
					}
				}
				// Returns to the not-positioned state, so further reads of Entry, Key or Value
				// throw.
				_key = LONG_FREED;
				_value = null;
				return false;
			}
			#endregion
		}
        #endregion
		#region inner class: ValuesCollection stands for Collection of Values
		/// <summary> 
		/// Collection used for storing and representing all values stored in the hashtable.
		/// </summary>
		private class ValuesCollection : ICollection
		{
			/// <summary> 
			/// Hashtable representing collection of values.
			/// </summary>
			private HashtableLong _hashMap;
			
			/// <summary> 
			/// Constructor for the collection.
			/// </summary>
			/// <param name="hashMap">Hashtable representing collection of values.</param>
			public ValuesCollection(HashtableLong hashMap)
			{
				// The view reads the live table, so it reflects later inserts and removals.
				_hashMap = hashMap;
			}
			
			/// <summary> 
			/// States whether the collection is synchronized.
			/// </summary>
			/// <value>Whether the collection is synchronized.</value>
			/// <returns>False as this collection is not synchronized.</returns>
			public bool IsSynchronized
			{
				get { return false; }
			}
			
			/// <summary> 
			/// Counts the items stored in the collection.
			/// </summary>
			/// <value>Count of items stored in the collection.</value>
			public int Count
			{
				get { return _hashMap.Count; }
			}
			
			/// <summary>
			/// Copies contents to the array.
			/// </summary>
			/// <param name="array">Destination array.</param>
			/// <param name="index">Starting index in destination array to copy values to.</param>
			public void CopyTo(Array array, int index)
			{
				IDictionaryEnumerator enumerator = _hashMap.GetEnumerator();
				while (enumerator.MoveNext())
				{
					array.SetValue(enumerator.Value, index++);
				}
			}
			
			/// <summary>
			/// Root object that can be used for synchronization. 
			/// </summary>
			/// <value>Object that can be used for synchronization.</value>
			public object SyncRoot
			{
				get { return _hashMap; }
			}
			
			/// <summary> 
			/// Gets the enumerator capable of enumerating all values in the hashtable. 
			/// </summary>
			/// <value>Enumerator.</value>
			public IEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}
			
			/// <summary>
			/// Enumerator for the values.
			/// </summary>
			private class Enumerator : IEnumerator
			{
				/// <summary>
				/// Enumerator of the hashtable itself.
				/// </summary>
				private IDictionaryEnumerator _enum;
				
				/// <summary> 
				/// Constructor for the enumerator.
				/// </summary>
				/// <param name="values">Values collection to enumerate.</param>
				public Enumerator(ValuesCollection values)
				{
					_enum = values._hashMap.GetEnumerator();
				}
				
				/// <summary> 
				/// Resets the enumerator.
				/// </summary>
				public void Reset()
				{
					_enum.Reset();
				}
				
				/// <summary>
				/// Gets the object at the current position of the enumerator.
				/// </summary>
				/// <value>Object at the current position.</value>
				public object Current
				{
					// Throws InvalidOperationException when the inner enumerator is not positioned
					// on an entry.
					get { return _enum.Value; }
				}
				
				/// <summary> 
				/// Advances enumerator to the next object.
				/// </summary>
				/// <returns>Indication whether there are any more pairs.</returns>
				public bool MoveNext()
				{
					return _enum.MoveNext();
				}
			}
		}
        #endregion
		#region inner class: KeysCollection stands for Collection of Key
		/// <summary> 
		/// Represents collection of keys for the hashtable.
		/// </summary>
		private class KeysCollection : ICollection
		{
			/// <summary> 
			/// Hashtable representing collection of keys.
			/// </summary>
			private HashtableLong _hashMap;
			
			/// <summary> 
			/// Constructor for the collection.
			/// </summary>
			/// <param name="hashMap">Hashtable representing collection of keys.</param>
			public KeysCollection(HashtableLong hashMap)
			{
				_hashMap = hashMap;
			}
			
			/// <summary>
			/// States whether the collection is synchronized.
			/// </summary>
			/// <value>Whether the collection is synchronized.</value>
			/// <returns>False as this collection is not synchronized.</returns>
			public bool IsSynchronized
			{
				get { return false; }
			}
			
			/// <summary> 
			/// Counts the items stored in the collection.
			/// </summary>
			/// <value>Count of items stored in the collection.</value>
			public int Count
			{
				get { return _hashMap.Count; }
			}
			
			/// <summary> 
			/// Copies contents to the array.
			/// </summary>
			/// <param name="array">Destination array.</param>
			/// <param name="index">Starting index in destination array to copy keys to.</param>
			public void CopyTo(Array array, int index)
			{
				// Keys come back boxed from the table's enumerator and are unboxed here.
				foreach (long key in this)
				{
					array.SetValue(key, index++);
				}
			}
			
			/// <summary>
			/// Root object that can be used for synchronization. 
			/// </summary>
			/// <value>Object that can be used for synchronization.</value>
			public object SyncRoot
			{
				get { return _hashMap; }
			}
			
			/// <summary> 
			/// Gets the enumerator capable of enumerating all keys in the hashtable. 
			/// </summary>
			/// <value>Enumerator.</value>
			public IEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}
			
			/// <summary>
			/// Enumerator for the keys.
			/// </summary>
			private class Enumerator : IEnumerator
			{
				/// <summary>
				/// Enumerator of the hashtable itself.
				/// </summary>
				private IDictionaryEnumerator _enum;
				
				/// <summary> 
				/// Constructor for the enumerator.
				/// </summary>
				/// <param name="keys">Keys collection to enumerate.</param>
				public Enumerator(KeysCollection keys)
				{
					_enum = keys._hashMap.GetEnumerator();
				}
				
				/// <summary> 
				/// Resets the enumerator.
				/// </summary>
				public void Reset()
				{
					_enum.Reset();
				}
				
				/// <summary>
				/// Gets the object at the current position of the enumerator.
				/// </summary>
				/// <value>Object at the current position.</value>
				public object Current
				{
					get { return _enum.Key; }
				}
				
				/// <summary> 
				/// Advances enumerator to the next object.
				/// </summary>
				/// <returns>Indication whether there are any more pairs.</returns>
				public bool MoveNext()
				{
					return _enum.MoveNext();
				}
			}
		}
        #endregion
	}
}
