/*
 * Pairs a key with its elements, in the shape that LINQ grouping results use. Enumeration hands
 * out the stored sequence as given, so a lazy sequence is read again on each pass.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// A key with its sequence of elements.
    /// </summary>
    internal sealed class Grouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly IEnumerable<TElement> m_elements;

        public Grouping(TKey key, IEnumerable<TElement> elements)
        {
            Key = key;
            // A null sequence becomes an empty group, so enumerating it never fails on null.
            m_elements = elements ?? Enumerable.Empty<TElement>();
        }

        public TKey Key { get; private set; }

        public IEnumerator<TElement> GetEnumerator()
        {
            return m_elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
