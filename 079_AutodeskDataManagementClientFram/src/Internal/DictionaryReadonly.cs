/*
 * Exposes a dictionary for reading only. The interface adds nothing to IReadOnlyDictionary, and
 * the class forwards every read (indexer, Keys, Values, Count, lookups, enumeration) to the
 * wrapped dictionary. The wrapped dictionary is held by reference, not copied, so later changes
 * made through it show through the wrapper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// A dictionary that can be read but not changed.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public interface IDictionaryReadonly<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
    {
    }

    /// <summary>
    /// Wraps a dictionary so that neither it nor its contents can be changed through the wrapper.
    /// </summary>
    internal sealed class DictionaryReadonly<TKey, TValue> : IDictionaryReadonly<TKey, TValue>
    {
        /// <summary>
        /// The only state; every member reads through it.
        /// </summary>
        private readonly IDictionary<TKey, TValue> m_dictionary;

        public DictionaryReadonly(IDictionary<TKey, TValue> dictionary)
        {
            // Null is rejected here, so no member needs its own null check.
            if (dictionary == null)
            { throw new ArgumentNullException("dictionary"); }

            m_dictionary = dictionary;
        }

        /// <summary>
        /// A missing key behaves as the wrapped dictionary's indexer does; use TryGetValue to avoid
        /// that.
        /// </summary>
        public TValue this[TKey key] { get { return m_dictionary[key]; } }

        public IEnumerable<TKey> Keys { get { return m_dictionary.Keys; } }

        public IEnumerable<TValue> Values { get { return m_dictionary.Values; } }

        public int Count { get { return m_dictionary.Count; } }

        public bool ContainsKey(TKey key)
        {
            return m_dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return m_dictionary.TryGetValue(key, out value);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return m_dictionary.GetEnumerator();
        }

        /// <summary>
        /// The non-generic enumerator reuses the generic one, so both walk the same entries.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
