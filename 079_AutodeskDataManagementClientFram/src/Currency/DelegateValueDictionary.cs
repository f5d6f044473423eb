using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Currency
{
    /// <summary>
    /// Overrides Dictionary to return value from delegate callback when get is called.
    /// </summary>
    /// <typeparam name="KeyType"></typeparam>
    /// <typeparam name="ValueType"></typeparam>
    public class DelegateValueDictionary<KeyType, ValueType> : IDictionary<KeyType, ValueType>
    {
        /// <summary>
        /// Adds an element with the provided key andd value
        /// value obtained via this key will result in a call to
        /// the callBack function.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="callBack"></param>
        public void Add(KeyType key, Func<KeyType, ValueType> callBack)
        {
            // The indexer form replaces any existing entry instead of throwing on a duplicate key.
            m_data[key] = callBack;
        }

        //***************************************************************
        #region Overrides
        /// <summary>
        /// Adds an element with the provided key and a fixed value.
        /// </summary>
        /// <exception cref="ArgumentNullException"> key is null.</exception>
        /// <exception cref="ArgumentException">An element with the same key already exists in the <see cref="T:System.Collections.Generic.Dictionary`2"></see></exception>
        public void Add(KeyType key, ValueType value)
        {
            // The fixed value is captured in a lambda that ignores its argument, so every read
            // returns this same value.
            m_data.Add(key, T => value);
        }
        /// <summary>
        /// Gets the value from the callback stored for the key, or stores a fixed value for the key.
        /// </summary>
        /// <exception cref="ArgumentNullException"> key is null.</exception>
        /// <exception cref="KeyNotFoundException">The property is retrieved and key does not exist in the collection.</exception>
        /// <exception cref="NotSupportedException">The property is set and the <see cref="T:System.Collections.Generic.IDictionary`2"></see> is read-only.</exception>
        public ValueType this[KeyType key]
        {
            get
            {
                // The callback runs on every read; values are not cached, so a callback may return
                // different results on each access.
                return m_data[key](key);
            }
            set
            {
                // Setting a value discards any callback that was stored for the key.
                m_data[key] = T => value;
            }
        }

        //---------------------------------------------------------------------
        public bool ContainsKey(KeyType key)
        {
            return m_data.ContainsKey(key);
        }

        public bool Remove(KeyType key)
        {
            return m_data.Remove(key);
        }

        public bool TryGetValue(KeyType key, out ValueType value)
        {
            value = default(ValueType);
            Func<KeyType, ValueType> temp = null;
            bool tryResult = m_data.TryGetValue(key, out temp);

            if (tryResult)
                value = temp(key);

            return tryResult;
        }

        //---------------------------------------------------------------------
        public ICollection<KeyType> Keys
        {
            get { return m_data.Keys; }
        }

        //---------------------------------------------------------------------
        public ICollection<ValueType> Values
        {
            get 
            {
                // A fresh snapshot: every callback is invoked now, and later changes do not appear
                // in it.
                ICollection<ValueType> values = new List<ValueType>();
                foreach (var pair in m_data)
                    values.Add(pair.Value(pair.Key));
                return values;
            }
        }

        //---------------------------------------------------------------------
        public void Add(KeyValuePair<KeyType, ValueType> item)
        {
            // Unlike the standard dictionary contract, a duplicate key is overwritten rather than
            // rejected.
            m_data[item.Key] = T => item.Value;
        }

        public void Clear()
        {
            m_data.Clear();
        }

        public bool Contains(KeyValuePair<KeyType, ValueType> item)
        {
            // Only the key is checked; the value in the item is ignored.
            return m_data.ContainsKey(item.Key);
        }

        public void CopyTo(KeyValuePair<KeyType, ValueType>[] array, int arrayIndex)
        {
            // No bounds check; too small an array throws IndexOutOfRangeException partway, leaving
            // earlier slots written.
            foreach (var pair in this)
                array[arrayIndex++] = pair;
        }

        public int Count
        {
            get { return m_data.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(KeyValuePair<KeyType, ValueType> item)
        {
            // Removes by key regardless of whether the stored value matches.
            return m_data.Remove(item.Key);
        }

        public System.Collections.Generic.IEnumerator<KeyValuePair<KeyType, ValueType>> GetEnumerator()
        {
            return getEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return getEnumerator();
        }

        private System.Collections.Generic.IEnumerator<KeyValuePair<KeyType, ValueType>> getEnumerator()
        {
            // Enumeration calls each key's callback lazily as items are reached.
            return m_data.Select(item => new KeyValuePair<KeyType, ValueType>(item.Key, item.Value(item.Key))).GetEnumerator();
        }

        #endregion Overrides
        //***************************************************************
        #region Fields

        private readonly Dictionary<KeyType, Func<KeyType, ValueType>> m_data = new Dictionary<KeyType, Func<KeyType, ValueType>>();

        #endregion Fields
    }

}
