using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
  /// <summary>
  /// This is an ILookup over an IDictionary. It is useful for the context that we want to map a key (ID)
  /// to an entity (StatusId==approved), or vice versa.
  /// </summary>
  /// <typeparam name="TKey">Key Type</typeparam>
  /// <typeparam name="TElement">Value Type</typeparam>
  /// <typeparam name="TEnumerableTypeForDictionary"></typeparam>
  internal class LookupForDictionary<TKey, TElement, TEnumerableTypeForDictionary> : ILookup<TKey, TElement>
    where TEnumerableTypeForDictionary : IEnumerable<TElement>
  {
    /// <summary>
    /// Construct a new lookup based on an existing one.
    /// </summary>
    /// <param name="dictionary">The starting data from which this one is derived.</param>
    public LookupForDictionary(IDictionary<TKey, TEnumerableTypeForDictionary> dictionary)
    {
      // The dictionary is kept by reference, not copied, so later changes to it show through this
      // lookup.
      if (dictionary == null)
      {
        throw new ArgumentNullException("dictionary");
      }

      m_keyToEnumerableOfElement = dictionary;
    }

    /// <summary>
    /// Tests if one key is in the lookup.
    /// </summary>
    /// <param name="key">Key to test.</param>
    /// <returns>True if it is in the dictionary.</returns>
    public bool Contains(TKey key)
    {
      // A key mapped to an empty sequence still counts as present and is included in Count.
      return m_keyToEnumerableOfElement.ContainsKey(key);
    }

    /// <summary>
    /// The number of key value pairs in the lookup.
    /// </summary>
    public int Count { get { return m_keyToEnumerableOfElement.Count; } }

    /// <summary>
    /// Access the lookup with a key to return its values.
    /// </summary>
    /// <param name="key">The key to search on.</param>
    /// <returns>The values for <paramref name="key"/> or an empty IEnumerable if the key doesn't exist.</returns>
    public IEnumerable<TElement> this[TKey key]
    {
      get
      {
        TEnumerableTypeForDictionary values;
        if (m_keyToEnumerableOfElement.TryGetValue(key, out values) == false)
        {
          // A missing key yields an empty sequence instead of throwing, matching ILookup
          // behaviour.
          return Enumerable.Empty<TElement>();
        }

        IEnumerable<TElement> returnValue = (IEnumerable<TElement>)values;
        return returnValue;
      }
    }

    /// <summary>
    /// Get the enumerator over the whole lookup.
    /// </summary>
    /// <returns>An enumerator over key and values pairs.</returns>
    public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
    {
      // Each enumeration wraps every pair in a new Grouping over the stored sequence.
      return m_keyToEnumerableOfElement.Select(kvp => new Grouping<TKey, TElement>(kvp.Key, kvp.Value)).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
    private readonly IDictionary<TKey, TEnumerableTypeForDictionary> m_keyToEnumerableOfElement;
  }
}
