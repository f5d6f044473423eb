using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricNA.Utils
{
    public class ValueCache<T>
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own logger field.
        /// </summary>
        private static log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ValueCache<T>));

        /// <summary>
        /// 50 is only the initial capacity, not a limit. Keys are compared case-sensitively, and a
        /// null key throws.
        /// </summary>
        private readonly Dictionary<string, T> valueCache = new Dictionary<string, T>(50);

        public ValueCache()
        {

        }

        public T this[string key]
        {
            get
            {
                // Throws KeyNotFoundException for a missing key; check Contains first.
                return valueCache[key];
            }
        }

        /// <summary>
        /// Clears the dictionary
        /// </summary>
        public void Clear()
        {
            valueCache.Clear();
        }

        /// <summary>
        /// Checks if the dictionary contains the specified key
        /// </summary>
        /// <param name="key"></param>
        /// <returns>True if it contains, False otherwise</returns>
        public bool Contains(string key)
        {
            return valueCache.ContainsKey(key);
        }

        /// <summary>
        /// Adds a new key to the dictionary
        /// </summary>
        /// <param name="key"></param>
        /// <param name="t"></param>
        public void Add(string key, T t)
        {
            Log.DebugFormat("Add new values for the key {0}", key);
            // Indexer assignment replaces an existing value instead of throwing as Dictionary.Add
            // would.
            valueCache[key] = t;
        }

        /// <summary>
        /// Removes the key from the dictionary
        /// </summary>
        /// <param name="key"></param>
        public void Remove(string key)
        {
            // The check only gates the log message, since removing a missing key is a no-op.
            if (this.Contains(key))
            {
                Log.DebugFormat("Remove values for the key {0}", key);
                valueCache.Remove(key);
            }
        }
    }

    public class TableCache : ValueCache<IList>
    {
        public TableCache() : base()
        {

        }
    }
}
