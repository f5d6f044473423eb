using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Map.IM.Collections.Generic
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ReadOnlyCollectionDebuggerView<TKey, TValue> where TValue : ICollection<TKey>
  {
    private readonly ReadOnlyCollection<TKey, TValue> readOnlyCollection;

    /// <summary>
    /// Debugger view constructor.
    /// </summary>
    /// <param name="readOnlyCollection"></param>
    public ReadOnlyCollectionDebuggerView(ReadOnlyCollection<TKey, TValue> readOnlyCollection)
    {
      this.readOnlyCollection = readOnlyCollection;
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<TKey> Values
    {
      get
      {
        // Pre-sized from Count so the list does not grow while copying.
        var result = new List<TKey>(readOnlyCollection.Count);
        // Enumeration yields TKey items, which is why the list is typed by TKey.
        foreach (TKey t in readOnlyCollection)
        {
          result.Add(t);
        }
        return result;
      }
    }
  }
}
