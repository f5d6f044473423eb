using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Collections
{
    /// <summary>
    /// A hash table that keeps a list of values per key, in the order they were added.
    /// </summary>
    public class MultiHash
    {
        private readonly Dictionary<object, ArrayList> entries = new Dictionary<object, ArrayList>();

        /// <summary>Adds <paramref name="value"/> to the values of <paramref name="key"/>.</summary>
        public void Add(object key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            ArrayList values;
            if (!entries.TryGetValue(key, out values))
            {
                values = new ArrayList();
                entries.Add(key, values);
            }
            values.Add(value);
        }

        /// <summary>The number of keys.</summary>
        public int Count
        {
            get { return entries.Count; }
        }

        public ICollection Keys
        {
            get { return entries.Keys; }
        }

        /// <summary>The values of every key.</summary>
        public ICollection Values
        {
            get { return entries.Values.SelectMany(v => v.Cast<object>()).ToList(); }
        }

        /// <summary>The values of <paramref name="key"/>; an empty list for an unknown key.</summary>
        public ICollection this[object key]
        {
            get
            {
                ArrayList values;
                return entries.TryGetValue(key, out values) ? ArrayList.ReadOnly(values) : new ArrayList();
            }
        }

        public bool ContainsKey(object key)
        {
            return entries.ContainsKey(key);
        }

        public bool Remove(object key)
        {
            return entries.Remove(key);
        }
    }
}
