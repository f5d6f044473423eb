/*
 * Maps each key to a list of values, keeping the keys sorted by the dictionary's default comparer.
 * Add creates a key's list on its first value. Remove(key, value) drops the key once its list is
 * empty, so an existing key never has an empty list. Lookups with a null key return false or an
 * empty list, but Add and Remove throw.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Takeoff.Utilities.Common
{
    public class MultiMap<TKey, TValue>
    {
        /// <summary>
        /// Each key's list is created by Add and removed when it empties.
        /// </summary>
        private SortedDictionary<TKey, FastList<TValue>> mMap;
        
        public MultiMap()
        {
            mMap = new SortedDictionary<TKey, FastList<TValue>>();
        }

        /// <summary>
        /// Duplicate values are appended again; the map does not filter them.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (key != null)
            {
                if (!mMap.ContainsKey(key))
                {
                    mMap.Add(key, new FastList<TValue>());
                    mMap[key].Add(value);
                }
                else
                {
                    mMap[key].Add(value);
                }
            }
        }

        public void Remove(TKey key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (mMap.ContainsKey(key))
            {
                mMap.Remove(key);
            }
        }

        /// <summary>
        /// Removes the value from the key's list, then removes the key itself when no values are
        /// left. An unknown key does nothing.
        /// </summary>
        public void Remove(TKey key, TValue value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            if (mMap.ContainsKey(key))
            {
                FastList<TValue> valueList = mMap[key];

                if (valueList != null)
                {
                    valueList.Remove(value);

                    if (valueList.Count == 0)
                    {
                        mMap.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// A null key returns false instead of throwing.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            if (key != null && mMap.ContainsKey(key))
            {
                return true;
            }

            return false;
        }

        public bool ContainsValue(TKey key, TValue value)
        {
            return ContainsKey(key) && mMap[key].Contains(value);
        }

        public void Clear()
        {
            mMap.Clear();
        }

        public ICollection<TKey> Keys
        {
            get {return mMap.Keys;}
        }

        /// <summary>
        /// An unknown or null key gives a new empty read-only list rather than null.
        /// </summary>
        public IList<TValue> ValueCollection(TKey key)
        {
            if (key != null && mMap.ContainsKey(key))
            {
                return mMap[key].ToIList();
            }

            return new List<TValue>().AsReadOnly();
        }

        /// <summary>
        /// Builds a new read-only list on each call, with the values grouped by key in sorted key
        /// order. Later changes to the map do not alter a list already returned.
        /// </summary>
        public IList<TValue> Values
        {
            get
            {
                List<TValue> copyOfValues = new List<TValue>();

                foreach (KeyValuePair<TKey, FastList<TValue>> pair in mMap)
                {
                    foreach (TValue val in pair.Value)
                    {
                        copyOfValues.Add(val);
                    }
                }

                return copyOfValues.AsReadOnly();
            }
        }
    }
}
