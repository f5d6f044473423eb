using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Collections.Generic
{
    public sealed partial class MultiHashMap<TKey, TValue, TContainer>
    {
        #region IDictionary<TKey,ICollection<TValue>> interface

        /// <summary>
        /// Adds a new key and a list of values associated with the key to this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        /// <exception cref="ArgumentException">The dictionary already contains the key.</exception>
        public void Add(TKey key, ICollection<TValue> values)
        {
            if (!Put(key, values))
                throw new ArgumentException();
        }


        /// <summary>
        /// Determines whether the dictionary contains the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns><c>true</c> if the key is found, <c>false</c>otherwise.</returns>
        public bool ContainsKey(TKey key)
        {
            // FindIndex returns -1 for a missing key and a slot index otherwise.
            return FindIndex(key) > -1;
        }


        /// <summary>
        /// Returns a read-only collection of the keys contained in this dictionary.
        /// <remarks>
        /// Note that since the collection is read-only, use <see cref="Add(TKey)"/>, 
        /// <see cref="Remove(TKey)"/> and <see cref="Clear"/> for modifying the dictionary.
        /// </remarks>
        /// </summary>
        public KeysCollection Keys
        {
            get
            {
                // Created once and cached; since it is a live view, one instance serves all
                // callers.
                if (_keys == null)
                    _keys = new KeysCollection(this);
                return _keys;
            }
        }

        ICollection<TKey> IDictionary<TKey, ICollection<TValue>>.Keys
        {
            get { return Keys; }
        }


        /// <summary>
        /// Removes a key from this dictionary.
        /// </summary>
        /// <param name="key"></param>
        /// <returns><c>true</c> if the key is found and removed, <c>false</c> if it is now found.</returns>
        public bool Remove(TKey key)
        {
            TContainer outValue;
            return TryRemoveEntry(key, out outValue);
        }


        /// <summary>
        /// Gets the list of values associated with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="values"></param>
        /// <returns><c>true</c> if the key is found, <c>false</c> if it was now found.</returns>
        public bool TryGetValue(TKey key, out ICollection<TValue> values)
        {
            int index = FindIndex(key);
            if (index == -1)
            {
                // A missing key gives null, unlike GetAndRemove, which gives an empty array.
                values = null;
                return false;
            }
            else
            {
                values = _manipulator.GetReadOnlyCollection(_entries[index].Container);
                return true;
            }
        }


        /// <summary>
        /// Returns a read-only collection of lists of values contained in this dictionary.
        /// <remarks>
        /// Note that since the collection is read-only, use <see cref="Add(TKey,System.Collections.Generic.ICollection{TValue})"/>, 
        /// <see cref="Remove(TKey)"/> and <see cref="Clear"/> for modifying the dictionary.
        /// </remarks>
        /// </summary>
        public ValuesCollection Values
        {
            get
            {
                if (_values == null)
                    _values = new ValuesCollection(this);
                return _values;
            }
        }

        ICollection<ICollection<TValue>> IDictionary<TKey, ICollection<TValue>>.Values
        {
            get { return Values; }
        }

        /// <summary>
        /// Gets or sets the list of values associated with the specified key.
        /// </summary>
        /// <param name="key"></param>
        /// <exception cref="KeyNotFoundException">
        /// <para>
        /// The property is retrieved and the key doesn't exists in the dictionary,
        /// or the property is set and the key is read-only.
        /// </para>
        /// </exception>
        public ICollection<TValue> this[TKey key]
        {
            [BlameCallerForException(typeof(KeyNotFoundException))]
            get
            {
                var index = FindIndex(key);

                if (index == -1)
                    throw new KeyNotFoundException();

                return _manipulator.GetReadOnlyCollection(_entries[index].Container);
            }

            set
            {
                int i;
                // A new key is created here; an existing one first gives back its old values'
                // count.
                if (!TryCreateEntry(key, out i))
                {
                    _valuesCount -= _manipulator.Count(_entries[i].Container);
                }

                // The old container is replaced, not merged into, whatever it held.
                var newCont = _manipulator.CreateContainer(_valuesComparer, value);
                _entries[i].Container = newCont;
                _valuesCount += _manipulator.Count(newCont);
                // Bumped even for a new key, whose creation already bumped it once.
                _version++;
            }
        }
        #endregion

        #region ICollection<KeyValuePair<TKey,ICollection<TValue>>> interface

        /// <summary>
        /// Adds a key and its list of values to this dictionary.
        /// </summary>
        /// <param name="item"></param>
        public void Add(KeyValuePair<TKey, ICollection<TValue>> item)
        {
            Add(item.Key, item.Value);
        }


        /// <summary>
        /// Removes all keys and values the dictionary contains.
        /// </summary>
        public void Clear()
        {
            // Zeroing both arrays marks every slot never-used and drops tombstones, so the full
            // free budget comes back.
            int Length = _buckets.Length;
            Array.Clear(_buckets, 0, Length);
            Array.Clear(_entries, 0, Length);
            _count = 0;
            _valuesCount = 0;
            _unusedBucketCount = _bucketLengthBitmap - _bucketLengthBitmap / 3;
            _version++;
        }


        /// <summary>
        /// Determines whether the dictionary contains the key with exactly the specified values.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(KeyValuePair<TKey, ICollection<TValue>> item)
        {
            // Matches only with the same key, the same number of values and an empty difference
            // set; otherwise returns false.
            var index = FindIndex(item.Key);
            if (index >= 0)
            {
                var container = _entries[index].Container;

                if (item.Value.Count == _manipulator.Count(container))
                {
                    var items = _manipulator.GetReadOnlyCollection(_entries[index].Container);
                    var diffSet = HashSet<TValue>.Difference(_valuesComparer, items, item.Value);
                    return diffSet.Count == 0;
                }
            }

            return false;
        }



        /// <summary>
        /// Copies the key-values pairs to an array, starting at the specified index.
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(KeyValuePair<TKey, ICollection<TValue>>[] array, int arrayIndex)
        {
            // Each pair gets a new List copy, and the array needs Count free slots from
            // arrayIndex.
            for (int isrc = _buckets.Length, i = 0; i < isrc; i++)
            {
                if ((_buckets[i] & FLAG) != 0)
                {
                    array[arrayIndex++] = new KeyValuePair<TKey, ICollection<TValue>>(_entries[i].Key, new List<TValue>(_manipulator.GetReadOnlyCollection(_entries[i].Container)));
                }
            }
        }


        /// <summary>
        /// Returns an indication of how many keys this dictionary contains.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Returns false.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }


        /// <summary>
        /// Specified key is removed only if the its value's count is equal to the value's count of the dictionary.
        /// Otherwise the method will fail.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(KeyValuePair<TKey, ICollection<TValue>> item)
        {
            // Uses the same match as Contains; on a match the key is removed the same way
            // TryRemoveEntry does it.
            var index = FindIndex(item.Key);
            if (index >= 0)
            {
                var container = _entries[index].Container;
                if (item.Value.Count == _manipulator.Count(container))
                {
                    var items = _manipulator.GetReadOnlyCollection(_entries[index].Container);
                    var diffSet = HashSet<TValue>.Difference(_valuesComparer, items, item.Value);
                    if (diffSet.Count == 0)
                    {
                        // The tombstone keeps probe chains intact; the free budget is not
                        // restored.
                        _buckets[index] = FREED;
                        _entries[index].Key = default(TKey);
                        _entries[index].Container = default(TContainer);
                        _count--;
                        _valuesCount -= items.Count;
                        _version++;

                        return true;
                    }
                }

            }

            return false;
        }

        #endregion

        #region IEnumerable interface

        /// <summary>
        /// Returns an enumerator that iterates through this <see cref="MultiHashMap{TKey,TValue,TContainer}"/>.
        /// </summary>
        /// <returns>An <see cref="Enumerator"/> that iterates through this dictionary.</returns>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }


        IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>.GetEnumerator()
        {
            return GetEnumerator();
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICloneable interface

        /// <summary>
        /// Creates a shallow copy of this instance.
        /// </summary>
        /// <returns>A shallow copy.</returns>
        public MultiHashMap<TKey, TValue, TContainer> Clone()
        {
            // Goes through the clone constructor, which runs CloneContainer on every container.
            return new MultiHashMap<TKey, TValue, TContainer>(this);
        }


        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion
    }
}
