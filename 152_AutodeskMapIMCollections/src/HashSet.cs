namespace Autodesk.Map.IM.Collections
{
	using System;
	using System.Collections;

	/// <summary>
	/// Simple hash set - collection of objects with no duplicates.
	/// </summary>
	public class HashSet : ICollection, ICloneable, IEqualityComparer
	{
		/// <summary>
		/// _value holding FREED means there is no current element. A stored null is reported as
		/// null, so FREED rather than null marks the "no current" state.
		/// </summary>
		private class Enumerator : IEnumerator
		{
			private HashSet _hashSet;
			private int _version;
			private int _index;
			private object _value;

			public Enumerator(HashSet hashSet)
			{
				_hashSet = hashSet;
				Reset();
			}

			public void Reset()
			{
				_version = _hashSet._version;
				_index = _hashSet._buckets.Length;
				_value = FREED;
			}

			public object Current
			{
				get
				{
					if (_value == FREED)
						throw new InvalidOperationException();

					return _value;
				}
			}

			public bool MoveNext()
			{
				if (_version != _hashSet._version)
					throw new InvalidOperationException();

				while (_index > 0)
				{
					--_index;
					object value = _hashSet._buckets[_index];

					if (value != null && FREED != value)
					{
						_value = NULL == value ? null : value;
						return true;
					}
				}

				_value = FREED;
				return false;
			}
		}

		/// <summary>
		/// A null bucket means empty, so a null element is stored as the NULL marker and turned
		/// back into null on the way out. Both markers are compared by reference.
		/// </summary>
		static readonly object NULL = new object();
		static readonly object FREED = new object();

		private object[] _buckets;
		private int _bucketLengthBitmap;
		private int _count; // number of entries
		private int _unusedBucketCount; // number of free buckets
		private int _version; // version
		private IEqualityComparer _comparer;

		/// <summary>
		/// Initializes a hash set with the specified initial capacity.
		/// </summary>
		public HashSet() : this(10, null)
		{ 
		}

		/// <summary>
		/// Initializes a hash set with the specified initial capacity.
		/// </summary>
		/// <param name="capacity">Maximum number of elements that the hash set can hold without need of rehashing</param>
		public HashSet(int capacity) : this(capacity, null)
		{
		}

		/// <summary>
		/// Initializes a hash set with the specified comparer.
		/// </summary>
		/// <param name="comparer">Comparer used to test and calculate hash code of an object</param>
		public HashSet(IEqualityComparer comparer) : this(10, comparer)
		{
		}

		/// <summary>
		/// Initializes a hash set with the specified initial capacity and comparer.
		/// </summary>
		/// <param name="capacity">Maximum number of elements that the hash set can hold without need of rehashing</param>
		/// <param name="comparer">Comparer used to test and calculate hash code of an object</param>
		public HashSet(int capacity, IEqualityComparer comparer)
		{
			// With no comparer given, the set compares through its own Equals and GetHashCode
			// below.
			_comparer = comparer != null ? comparer : (IEqualityComparer)this;
			int bucketsSize = CalculateBucketSize(capacity);
			_buckets = new object[bucketsSize];
			_bucketLengthBitmap = bucketsSize - 1;
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3);
			// Any change increments this, which invalidates open enumerators.
			_version = int.MinValue;
		}

		/// <summary>
		/// Maximum number of elements hash set can hold without need of rehashing.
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
		/// Ensures that hash set can hold up to 'minCapacity' number of elements
		/// without further expanding of the bucket table.
		/// </summary>
		public void EnsureCapacity(int minCapacity)
		{
			if (minCapacity > this.Capacity)
				Rehash(minCapacity);
		}

		/// <summary>
		/// Adds a range of new elements to the hash set.
		/// </summary>
		/// <param name="elements">Collection of elements to add</param>
		/// <exception cref="System.ArgumentException">Thrown when one of the elements already exist in the hash set</exception>
		public void AddRange(IEnumerable elements)
		{
			// An element that is already present throws, and elements added before it stay in the
			// set.
			foreach (object element in elements)
			{
				if (!Put(element))
					throw new ArgumentException();
			}
		}

		/// <summary>
		/// Adds a range of new elements to the hash set.
		/// If some of the elements are already presented in the hash set they are not added. This is useful if you want to
		/// keep old elements if already exist.
		/// </summary>
		/// <param name="elements">Collection of elements to add</param>
		/// <returns>Returns the number of elements actually added to the hash set</returns>
		public int PutRange(System.Collections.IEnumerable elements)
		{
			int count = 0;
			foreach (object element in elements)
			{
				if (Put(element))
					count++;
			}
			return count;
		}

		/// <summary>
		/// Removes a range of elements from the hash set.
		/// </summary>
		/// <param name="elements">Collection of elements to remove</param>
		public void RemoveRange(IEnumerable elements)
		{
			foreach (object element in elements)
				Remove(element);
		}

		/// <summary>
		/// Adds an element to the hash set.
		/// </summary>
		/// <param name="element">Element to be added</param>
		/// <exception cref="System.ArgumentException">Thrown when element already exists in the hash set</exception>
		public void Add(object element)
		{
			if (!Put(element))
				throw new System.ArgumentException();
		}

		/// <summary>
		/// Adds an element to the hash set.
		/// If the element is already presented in the hash set it is not added. This is useful if you want to
		/// keep an old element if already exists.
		/// </summary>
		/// <param name="element">Element to be added</param>
		/// <returns>
		/// True if the element was actually added to the hash set, otherwise false if
		/// the element already exists in the hash set.
		/// </returns>
		public bool Put(object element)
		{
			// Expands first so that a new element's probe always ends at an empty bucket.
			if (_unusedBucketCount == 0)
				Expand();

			int hashCode = _comparer.GetHashCode(element);

			// rehash hash code
			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);

			// calulate bucket position in the open hash
			hashCode &= _bucketLengthBitmap;

			int freeEntryIndex = -1;
			int offset = 1;

			while (true)
			{
				object bucketElement = _buckets[hashCode];

				// Reaching an empty bucket proves the element is absent. It goes into the first
				// FREED bucket seen, if any; reusing that bucket leaves _unusedBucketCount
				// unchanged.
				if (bucketElement == null)
				{
					if (freeEntryIndex != -1)
					{
						_buckets[freeEntryIndex] = element == null ? NULL : element;
						_count++;
						_version++;
					}
					else
					{
						_buckets[hashCode] = element == null ? NULL : element;
						_count++;
						_unusedBucketCount--;
						_version++;
					}
					return true;
				}
				else if (bucketElement == FREED)
				{
					if (freeEntryIndex == -1)
						freeEntryIndex = hashCode;
				}
				else if (_comparer.Equals(element, NULL == bucketElement ? null : bucketElement))
				{
					return false; // already exists
				}

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}
		}

		/// <summary>
		/// Gets the element in the hash set that equals to the specified element.
		/// </summary>
		/// <param name="element">Element to search</param>
		/// <returns>The element from the hash set that equals to specified element, otherwise null</returns>
		public object Get(object element)
		{
			// Returns the stored instance, which may be a different object from the argument when
			// the comparer treats them as equal. A stored null and a missing element both return
			// null.
			int hashCode = _comparer.GetHashCode(element);

			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);

			// calulate bucket position in the open hash
			hashCode &= _bucketLengthBitmap;

			int offset = 1;

			while(true)
			{
				object bucketElement = _buckets[hashCode];
				if (bucketElement == null)
					break;

				if (bucketElement != FREED)
				{
					if (bucketElement == NULL)
						bucketElement = null;

					if (_comparer.Equals(bucketElement, element))
						return bucketElement;
				}

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}

			return null;
		}

		/// <summary>
		/// Checks whether the given element is contained by the hash set.
		/// </summary>
		/// <param name="element">Element to be checked</param>
		/// <returns>True if the element is contained by the hash set, otherwise false</returns>
		public bool Contains(object element)
		{
			int hashCode = _comparer.GetHashCode(element);

			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);

			// calulate bucket position in the open hash
			hashCode &= _bucketLengthBitmap;

			int offset = 1;
			while(true)
			{
				object bucketElement = _buckets[hashCode];
				if (bucketElement == null)
					break;

				if (bucketElement != FREED)
					if (_comparer.Equals(element, NULL == bucketElement ? null : bucketElement))
						return true;

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}
			return false; 
		}

		/// <summary>
		/// Removes an elements that equals to the specifed element from the hash set.
		/// </summary>
		/// <param name="element">Element to be removed</param>
		public void Remove(object element)
		{
			int hashCode = _comparer.GetHashCode(element);

			hashCode ^= (hashCode >> 10);
			hashCode += ~(hashCode << 3);
			hashCode ^= (hashCode >> 18);

			hashCode &= _bucketLengthBitmap;

			int offset = 1;
			while (true)
			{
				object bucketElement = _buckets[hashCode];

				if (bucketElement == null)
					throw new ArgumentException();
				else if (bucketElement != FREED)
					if (_comparer.Equals(element, NULL == bucketElement ? null : bucketElement))
					{
						// The bucket becomes FREED, not empty, so later elements in the same probe
						// chain stay reachable. Removing an element that is absent throws.
						_buckets[hashCode] = FREED;
						_count--;
						_version++;
						return;
					}

				hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
			}
		}

		/// <summary>
		/// Removes all elements from the hash set.
		/// </summary>
		public void Clear()
		{
			// Nulling the buckets makes them all empty, and it also drops the FREED markers.
			System.Array.Clear(_buckets, 0, _buckets.Length);
			_count = 0;
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3);
			_version++;
		}

		/// <summary>
		/// Reorganizes all the elements in the hash set.
		/// </summary>
		/// <param name="minCapacity">Minimum capacity. Must be larger than the current number of elements.</param>
		public void Rehash(int minCapacity)
		{
			if (minCapacity < _count)
				throw new ArgumentOutOfRangeException();

			object[] oldBuckets = _buckets;
			int bucketsSize = CalculateBucketSize(minCapacity);
			_buckets = new object[bucketsSize];
			_bucketLengthBitmap = bucketsSize - 1;

			for (int oldIndex = 0, oldLen = oldBuckets.Length; oldIndex < oldLen; ++oldIndex)
			{
				object value = oldBuckets[oldIndex];
				if (value != null && value != FREED)
				{
					// rehash hash code
					int hashCode = _comparer.GetHashCode(NULL == value ? null : value);

					hashCode ^= (hashCode >> 10);
					hashCode += ~(hashCode << 3);
					hashCode ^= (hashCode >> 18);
					hashCode &= _bucketLengthBitmap;

					// find empty space to put the element to
					int offset = 1;
					while (true)
					{
						if (_buckets[hashCode] == null)
						{
							_buckets[hashCode] = value;
							break;
						}

						hashCode = ((hashCode + (offset++)) & _bucketLengthBitmap);
					}
				}
			}

			// Dropping the FREED buckets is what lets this count return to 2/3 of the buckets
			// minus the live elements.
			_unusedBucketCount = _bucketLengthBitmap - (_bucketLengthBitmap / 3) - _count;
			_version++;
		}

		/// <summary>
		/// Creates new hash set containing only new element of the specified collection.
		/// </summary>
		/// <param name="collection">collection to compare elements with.</param>
		/// <returns>
		/// New hash set containing only elements from the specified collection that are not contained by this hash set.
		/// </returns>
		public HashSet NewElements(IEnumerable collection)
		{
			// The result uses the default comparer, not this set's comparer. An item that occurs
			// twice in the collection is kept once.
			HashSet newElement = new Collections.HashSet();
			foreach (object item in collection)
			{
				if (!Contains(item))
					newElement.Put(item);
			}
			return newElement;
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
			Rehash(_count == 0 ? 10 : _count << 1); // Number of entries * 2
		}

		/// <summary>
		/// Specifies whether hash set is synchronized.
		/// </summary>
		public bool IsSynchronized
		{
			get 
			{ 
				return false;
			}
		}

		/// <summary>
		/// Number of elements stored in the hash set.
		/// </summary>
		public int Count
		{
			get 
			{
				return _count;
			}
		}

		/// <summary>
		/// Copies elements from hash set to an array.
		/// </summary>
		/// <param name="array">Array to copy elements into</param>
		/// <param name="index">Starting index to copy elements to</param>
		public void CopyTo(System.Array array, int index)
		{
			// Elements are copied in bucket order, which is not the order of insertion.
			for (int bucket = 0, buckets = _buckets.Length; bucket < buckets; bucket++)
			{
				object value = _buckets[bucket];
				if (value != null && FREED != value)
					array.SetValue(NULL == value ? null : value, index++);
			}
		}

		/// <summary>
		/// Object used to provide synchronized access to the elements in the hash set.
		/// </summary>
		public object SyncRoot
		{
			get
			{ 
				return this;
			}
		}

		/// <summary>
		/// Gets enumerator that iterates through all the elements stored in the hash set.
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return new Enumerator(this);
		}

		/// <summary>
		/// Creates a shallow copy of the hash set.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			// The comparer and the elements are shared with the original; only the bucket array is
			// copied.
			HashSet clone = new HashSet(0);
			clone._buckets = (object[]) _buckets.Clone();
			clone._bucketLengthBitmap = _bucketLengthBitmap;
			clone._unusedBucketCount = _unusedBucketCount;
			clone._count = _count;
			clone._version = _version;
			clone._comparer = _comparer;
			return clone;
		}

		/// <summary>
		/// Default implementation of getting the hash code of an object
		/// </summary>
		/// <param name="obj">object to calculate hash code for</param>
		/// <returns></returns>
		public int GetHashCode(object obj)
		{
			// Null hashes to 0, so a null element has a fixed place like any other.
			if(obj == null)
				return 0;

			return obj.GetHashCode();
		}

		/// <summary>
		/// Default implementation of comparing two objects.
		/// </summary>
		/// <param name="x">first object</param>
		/// <param name="y">second object</param>
		/// <returns>True if he first object equals to the second object, false otherwise</returns>
		public new bool Equals(object x, object y)
		{
			if (x == null)
			{
				if(y == null)
					return true;

				// With x null, y decides through its own Equals, so an element that claims to
				// equal null counts as equal to it.
				return y.Equals(null);
			}

			return x.Equals(y);
		}
	}
}
