using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using log4net;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding
{
    /// <summary>
    /// Value Cache for objects (e.g. Domains, Tables or domain entries for combo boxes)
    /// <para>for internal use only</para>
    /// </summary>
    public class ValueCache<T>
    {
        /// <summary>
        /// Static field in a generic class, so each closed type such as ValueCache&lt;IList&gt;
        /// gets its own logger instance.
        /// </summary>
        private static ILog Log = LogManager.GetLogger(typeof(ValueCache<T>));
        private readonly Dictionary<string, T> valueCache;

        public ValueCache()
        {
            // Fifty is only an initial capacity; the dictionary grows past it as needed.
            valueCache = new Dictionary<string, T>(50);
        }

        public T this[string key]
        {
            get
            {
                // Throws KeyNotFoundException for a missing key, so callers check Contains first.
                return valueCache[key];
            }
        }

        /// <summary>
        /// Clear the Cache
        /// </summary>
        public void Clear()
        {
            valueCache.Clear();
        }

        /// <summary>
        /// Returns true if the key exists, false otherwise
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains(string key)
        {
            return valueCache.ContainsKey(key);
        }

        /// <summary>
        /// Add a new entry or change the value for an existing entry
        /// </summary>
        /// <param name="key">Key to identify the cache entry</param>
        /// <param name="t">Data that should be cached</param>
        public void Add(string key, T t)
        {
            Log.DebugFormat("Add new values for the key {0}", key);
            // The indexer assignment overwrites an existing key instead of throwing, which is what
            // lets Add also replace an entry.
            valueCache[key] = t;
        }

        /// <summary>
        /// Remove a existing entry from the cache 
        /// </summary>
        /// <param name="key">Key to identify the cache entry</param>
        public void Remove(string key)
        {
            // Removing a key that is not present does nothing and writes no log entry.
            if (Contains(key))
            {
                Log.DebugFormat("Remove values for the key {0}", key);
                valueCache.Remove(key);
            }
        }
    }

    /// <summary>
    /// a Table Cache
    /// <para>for internal use only</para>
    /// </summary>
    public class TableCache : ValueCache<IList>
    {
    }

    /// <summary>
    /// a Key Value Pair Cache
    /// <para>for internal use only</para>
    /// </summary>
    public class KeyValueCache : ValueCache<List<KeyValuePair<object, string>>>
    {
    }
}
