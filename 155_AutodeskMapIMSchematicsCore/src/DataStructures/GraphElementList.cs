/*
 * Keyed collection of graph elements, backed by a dictionary from lookup key to element, with the
 * payload as the default key. Remove and Contains for an element first try its payload as the key.
 * If that fails, they scan for an equal element, so entries stored under other keys are still
 * found.
 */
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Schematics.Core.DataStructures
{

    public class GraphElementList<T, P> :IEnumerable<T>
        where T : GraphElement<P>
    {

        Dictionary<object, T> data = new Dictionary<object, T>();


        
        /// <summary>
        /// Throws KeyNotFoundException when the key is absent; the Graph indexer checks Contains
        /// before calling this.
        /// </summary>
        public T this[object lookupKey]
        {
            get
            {
                return this.data[lookupKey]; 
            }
        }

        
        public int Count
        {
            get { return this.data.Count; }
        }

        public void Add(T element)
        {
            Add(element.Payload, element);
        }


        
        /// <summary>
        /// A null key throws ArgumentNullException and a duplicate key throws ArgumentException,
        /// both from the dictionary.
        /// </summary>
        public void Add(object lookupKey, T element)
        {
            this.data.Add(lookupKey,element);
        }

        
        public void Remove(T element)
        {
            if (this.data.ContainsKey(element.Payload))
            {
                Remove(element.Payload);
            }
            else
            {
                object key = null;
                // The loop runs to the end, so the key of the last equal element is the one
                // removed; removal waits until after the loop because the dictionary cannot change
                // while it is being enumerated.
                foreach (KeyValuePair<object, T> kvp in this.data)
                {
                    if (kvp.Value.Equals(element))
                    {
                        key = kvp.Key;
                    }
                }

                if (key != null)
                {
                    Remove(key);
                }
            }
        }


        
        public void Remove(object lookupKey)
        {
            this.data.Remove(lookupKey);
        }


        
        public bool Contains(T element)
        {
            if (Contains(element.Payload))
                return true;

            foreach (KeyValuePair<object, T> kvp in this.data)
            {
                if (kvp.Value.Equals(element))
                    return true;
            }

            return false;
        }


        
        public bool Contains(object lookupKey)
        {
            return this.data.ContainsKey(lookupKey);
        }

        
        public void Clear()
        {
            this.data.Clear();
        }


        /// <summary>
        /// Yields in dictionary order; changing the list during enumeration makes the dictionary
        /// throw InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (var d in data.Values)
            {
                yield return d;
            }
        }

      


        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

}
