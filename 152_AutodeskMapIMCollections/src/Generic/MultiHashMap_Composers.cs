using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic
{
    // Composers
    public sealed partial class MultiHashMap<TKey, TValue, TContainer>
    {
        /// <summary>
        /// Represents a collection of keys.
        /// </summary>
        public sealed class KeysCollection : ICollection<TKey>
        {
            /// <summary>
            /// A view over the map holding no copy of its own, so it reflects later changes.
            /// </summary>
            private readonly MultiHashMap<TKey, TValue, TContainer> _map;

            internal KeysCollection(MultiHashMap<TKey, TValue, TContainer> map)
            {
                _map = map;
            }



            /// <summary>
            /// Adds a key to the collection without an associated value.
            /// </summary>
            /// <param name="key"></param>
            /// <exception cref="ArgumentException">The collection already contains the key.</exception>
            public void Add(TKey key)
            {
                // Adds the key with an empty container.
                _map.Add(key);
            }

            /// <summary>
            /// Removes all the content from this dictionary.
            /// </summary>
            public void Clear()
            {
                _map.Clear();
            }

            /// <summary>
            /// Determines whether a specified key is in the collection.
            /// </summary>
            /// <param name="key"></param>
            /// <returns><c>true</c> if the key exists in the collection, <c>false</c> otherwise.</returns>
            public bool Contains(TKey key)
            {
                return _map.ContainsKey(key);
            }


            /// <summary>
            /// Copies the key values to a one-dimensional Array instance at the specified index.
            /// </summary>
            /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the collection. 
            /// The Array must have zero-based indexing.</param>
            /// <param name="arrayIndex">The zero-based index in the array at which copying begins.</param>
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                // There is no bounds check here, so the array needs Count free slots from
                // arrayIndex. Keys come out in ascending bucket order, the reverse of the
                // enumerator's order.
                var buckets = _map._buckets;
                var entries = _map._entries;
                for (int isrc = buckets.Length, i = 0; i < isrc; i++)
                {
                    if ((buckets[i] & MultiHashMap<TKey, TValue, TContainer>.FLAG) != 0)
                    {
                        array[arrayIndex++] = entries[i].Key;
                    }
                }
            }


            /// <summary>
            /// Returns the amount of keys in the collection.
            /// </summary>
            public int Count
            {
                get { return _map._count; }
            }

            /// <summary>
            /// Returns false.
            /// </summary>
            public bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// Removes a key from the collection.
            /// </summary>
            /// <param name="key"></param>
            /// <returns><c>true</c> if the key was found in the collection and removed, <c>false</c> otherwise.</returns>
            public bool Remove(TKey key)
            {
                return _map.Remove(key);
            }


            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>An IEnumerator of TValue which can be used to iterate through the collection.</returns>
            public IEnumerator<TKey> GetEnumerator()
            {
                return new Enumerator(this);
            }


            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Represents an enumerator over the keys this collection contains.
            /// </summary>
            private sealed class Enumerator : IEnumerator<TKey>
            {
                #region Consts
                /// <summary>
                /// _index is FLAG before the first MoveNext, counts down through the buckets, and
                /// is -1 once finished or disposed. Current throws whenever it is negative.
                /// </summary>
                private MultiHashMap<TKey, TValue, TContainer> _map;
                private int _version;
                private int _index;
                private TKey _current;
                #endregion

                #region Constructors

                public Enumerator(KeysCollection keys)
                {
                    _map = keys._map;
                    Reset();
                }

                #endregion

                #region IEnumerator<TKey> Members

                public TKey Current
                {
                    get
                    {
                        // A negative index covers both "not started" (FLAG) and "finished" (-1).
                        if (_index < 0)
                            throw new InvalidOperationException();
                        return _current;
                    }
                }

                #endregion

                #region IDisposable Members

                public void Dispose()
                {
                    // After Dispose the enumerator cannot be moved or reset again, since _map is
                    // gone.
                    _map = null;
                    _index = -1;
                    _current = default(TKey);
                }

                #endregion

                #region IEnumerator Members

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    // Any change to keys or values since the last Reset fails the enumeration.
                    if (_version != _map._version)
                        throw new InvalidOperationException();

                    // On the first call, starts just past the last bucket and walks downwards.
                    if (_index == FLAG)
                        _index = _map._buckets.Length;

                    while (true)
                    {
                        _index--;
                        if (_index < 0)
                            return false;

                        if ((_map._buckets[_index] & FLAG) != 0)
                        {
                            _current = _map._entries[_index].Key;
                            return true;
                        }
                    }
                }

                public void Reset()
                {
                    // Takes a fresh version snapshot, so an enumerator invalidated by a change can
                    // be restarted.
                    _index = FLAG;
                    _version = _map._version;
                    _current = default(TKey);
                }

                #endregion
            }
        }



        /// <summary>
        /// Represents a collection of values.
        /// </summary>
        public sealed class ValuesCollection : ICollection<ICollection<TValue>>
        {
            /// <summary>
            /// A view over the map holding no copy of its own, so it reflects later changes.
            /// </summary>
            private readonly MultiHashMap<TKey, TValue, TContainer> _map;

            internal ValuesCollection(MultiHashMap<TKey, TValue, TContainer> map)
            {
                _map = map;
            }




            /// <summary>
            /// Throws <see cref="NotSupportedException"/>.
            /// </summary>
            /// <param name="value"></param>
            /// <exception cref="NotSupportedException">
            /// <para>
            /// Always thrown because this method is not supported.
            /// </para>
            /// </exception>
            public void Add(ICollection<TValue> value)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Throws <see cref="NotSupportedException"/>.
            /// </summary>
            /// <exception cref="NotSupportedException">
            /// <para>
            /// Always thrown because this method is not supported.
            /// </para>
            /// </exception>
            public void Clear()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Throws <see cref="NotSupportedException"/>.
            /// </summary>
            /// <param name="value"></param>
            /// <exception cref="NotSupportedException">
            /// <para>
            /// Always thrown because this method is not supported.
            /// </para>
            /// </exception>
            public bool Contains(ICollection<TValue> value)
            {
                throw new NotSupportedException();
            }


            /// <summary>
            /// Copies the values stored in the collection to an Array, starting at a particular Array index.
            /// </summary>
            /// <param name="array">The one-dimensional Array that is the destination of the elements copied from the collection.
            /// The Array must have zero-based indexing.  </param>
            /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
            public void CopyTo(ICollection<TValue>[] array, int arrayIndex)
            {
                var buckets = _map._buckets;
                var entries = _map._entries;
                var manipulator = _map._manipulator;
                for (int isrc = buckets.Length, i = 0; i < isrc; i++)
                {
                    if ((buckets[i] & MultiHashMap<TKey, TValue, TContainer>.FLAG) != 0)
                    {
                        // Each value list is copied into a new List, which later changes to the
                        // map do not reach.
                        array[arrayIndex++] = new List<TValue>(manipulator.GetReadOnlyCollection(entries[i].Container));
                    }
                }
            }


            /// <summary>
            /// Returns the amount of values the collection contains.
            /// </summary>
            public int Count
            {
                // This is the number of keys, one value list per key, not ValuesCount.
                get { return _map._count; }
            }


            /// <summary>
            /// Returns true.
            /// </summary>
            public bool IsReadOnly
            {
                get { return true; }
            }


            /// <summary>
            /// Throws <see cref="NotSupportedException"/>.
            /// </summary>
            /// <param name="value"></param>
            /// <returns></returns>
            /// <exception cref="NotSupportedException">
            /// <para>
            /// Always thrown because this method is not supported.
            /// </para>
            /// </exception>
            public bool Remove(ICollection<TValue> value)
            {
                throw new NotSupportedException();
            }


            /// <summary>
            /// Returns an enumerator that iterates through the collection.
            /// </summary>
            /// <returns>An IEnumerator of ICollection of TValue which can be used to iterate through the collection.</returns>
            /// <exception cref="InvalidOperationException"/>
            public IEnumerator<ICollection<TValue>> GetEnumerator()
            {
                return new Enumerator(this);
            }


            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Represents an enumerator over the lists of values this collection contains.
            /// </summary>
            private sealed class Enumerator : IEnumerator<ICollection<TValue>>
            {
                #region Consts
                private MultiHashMap<TKey, TValue, TContainer> _map;
                private int _version;
                private int _index;
                private ICollection<TValue> _current;
                #endregion

                #region Constructors

                public Enumerator(ValuesCollection values)
                {
                    _map = values._map;
                    Reset();
                }

                #endregion

                #region IEnumerator<TKey> Members

                public ICollection<TValue> Current
                {
                    get
                    {
                        if (_index < 0)
                            throw new InvalidOperationException();
                        return _current;
                    }
                }

                #endregion

                #region IDisposable Members

                public void Dispose()
                {
                    _map = null;
                    _index = -1;
                    _current = null;
                }

                #endregion

                #region IEnumerator Members

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    // Any change to keys or values since the last Reset fails the enumeration.
                    if (_version != _map._version)
                        throw new InvalidOperationException();

                    // Same scheme as the key enumerator: FLAG before start, descending index, -1
                    // when done.
                    if (_index == FLAG)
                        _index = _map._buckets.Length;

                    while (true)
                    {
                        _index--;
                        if (_index < 0)
                            return false;

                        if ((_map._buckets[_index] & FLAG) != 0)
                        {
                            _current = _map._manipulator.GetReadOnlyCollection(_map._entries[_index].Container);
                            return true;
                        }
                    }
                }

                public void Reset()
                {
                    _index = FLAG;
                    _version = _map._version;
                    _current = null;
                }

                #endregion
            }
        }


        /// <summary>
        /// Stored inline in _entries, so fields are updated in place through the array element.
        /// </summary>
        struct Entry
        {
            /// <summary>
            /// Key
            /// </summary>
            public TKey Key;

            /// <summary>
            /// List of Values associated with the key
            /// </summary>
            public TContainer Container;
        }

        /// <summary>
        /// Enumerates the contents of a Dictionary.
        /// </summary>
        /// <seealso cref="IEnumerator{T}"/>
        public sealed class Enumerator : IEnumerator<KeyValuePair<TKey, ICollection<TValue>>>
        {
            #region Consts
            /// <summary>
            /// Same scheme as the key and value enumerators: FLAG before start, a descending bucket
            /// index, and -1 when done or disposed.
            /// </summary>
            private MultiHashMap<TKey, TValue, TContainer> _map;
            private int _version;
            private int _index;
            private KeyValuePair<TKey, ICollection<TValue>> _current;
            #endregion

            #region Constructors

            internal Enumerator(MultiHashMap<TKey, TValue, TContainer> map)
            {
                _map = map;
                Reset();
            }

            #endregion

            #region IEnumerator<TKey> Members

            /// <summary>
            /// Returns the current key-values pair.
            /// </summary>
            public KeyValuePair<TKey, ICollection<TValue>> Current
            {
                get
                {
                    if (_index < 0)
                        throw new InvalidOperationException();
                    return _current;
                }
            }

            #endregion

            #region IDisposable Members

            /// <summary>
            /// Clears all fields and resets the iteration counter.
            /// </summary>
            public void Dispose()
            {
                _map = null;
                _index = -1;
                _current = default(KeyValuePair<TKey, ICollection<TValue>>);
            }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Advances the enumerator to the next key-values pair.
            /// </summary>
            /// <returns><c>true</c> if the enumerator has advanced to the next key-values pair, <c>false</c> otherwise</returns>
            public bool MoveNext()
            {
                if (_version != _map._version)
                    throw new InvalidOperationException();

                if (_index == FLAG)
                    _index = _map._buckets.Length;

                while (true)
                {
                    _index--;
                    if (_index < 0)
                        return false;

                    if ((_map._buckets[_index] & FLAG) != 0)
                    {
                        // Pairs the key with its container's read-only collection.
                        _current = new KeyValuePair<TKey, ICollection<TValue>>(_map._entries[_index].Key, _map._manipulator.GetReadOnlyCollection(_map._entries[_index].Container));
                        return true;
                    }
                }
            }

            /// <summary>
            /// Sets the index to it's default value.
            /// </summary>
            public void Reset()
            {
                _index = FLAG;
                _version = _map._version;
                _current = new KeyValuePair<TKey, ICollection<TValue>>();
            }

            #endregion
        }
    }
}
