/*
 * Wraps a sequence so that it is read from its source at most once and shared by any number of
 * enumerators, including ones on different threads. Each enumerator walks indexes from zero
 * through TryGet. TryGet serves an index from the cache when that element is already there.
 * Otherwise it advances the one shared source enumerator and appends the element it gets. Once the
 * source runs out, the source and its enumerator are released, and from then on only cached
 * elements are returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// Enumerates its source at most once: elements are kept as they are first read, and later
    /// enumerations read the kept ones before going on with the source.
    /// </summary>
    internal sealed class MemoizeEnumerable<T> : IEnumerable<T>
    {
        /// <summary>
        /// One lock for all enumerators, so the cache check and the source advance happen as one
        /// step.
        /// </summary>
        private readonly object m_lock = new object();
        private readonly List<T> m_cache = new List<T>();
        /// <summary>
        /// Cleared once the source is exhausted, so the wrapper no longer holds it.
        /// </summary>
        private IEnumerable<T> m_source;
        private IEnumerator<T> m_sourceEnumerator;
        private bool m_sourceDone;

        public MemoizeEnumerable(IEnumerable<T> source)
        {
            if (source == null)
            { throw new ArgumentNullException("source"); }

            m_source = source;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each enumerator keeps its own index and stops only when TryGet reports no element at
            // that index.
            for (int index = 0; ; index++)
            {
                T item;
                if (TryGet(index, out item) == false)
                { yield break; }

                yield return item;
            }
        }

        private bool TryGet(int index, out T item)
        {
            lock (m_lock)
            {
                // An enumerator at index i has already received i elements, all cached. So index
                // is never above m_cache.Count, and a miss always asks for the next new element.
                if (index < m_cache.Count)
                {
                    item = m_cache[index];
                    return true;
                }

                if (m_sourceDone == false)
                {
                    // Created on the first miss, so constructing the wrapper never touches the
                    // source.
                    if (m_sourceEnumerator == null)
                    { m_sourceEnumerator = m_source.GetEnumerator(); }

                    // For example, if A has read two elements into the cache, B gets those from
                    // the cache, and B's index 2 pulls the third from the source; A later reads it
                    // from the cache.
                    if (m_sourceEnumerator.MoveNext())
                    {
                        item = m_sourceEnumerator.Current;
                        m_cache.Add(item);
                        return true;
                    }

                    // Each enumerator ends after this point, and later calls skip the source
                    // entirely.
                    m_sourceDone = true;
                    m_sourceEnumerator.Dispose();
                    m_sourceEnumerator = null;
                    m_source = null;
                }

                item = default(T);
                return false;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
