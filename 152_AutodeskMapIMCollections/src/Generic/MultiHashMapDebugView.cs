using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.Map.IM.Collections.Generic
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class MultiHashMapDebugView<TKey, TValue, TContainer>
  {
    /// <summary>
    /// Held by reference; each property enumerates the map again on every read.
    /// </summary>
    private readonly MultiHashMap<TKey, TValue, TContainer> multiHashMap;

    /// <summary>
    /// Debugger view constructor.
    /// </summary>
    /// <param name="multiHashMap"></param>
    public MultiHashMapDebugView(MultiHashMap<TKey, TValue, TContainer> multiHashMap)
    {
      this.multiHashMap = multiHashMap;
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<KeyValuePair<TKey, ICollection<TValue>>> KeyValues
    {
      get
      {
        // Each entry pairs a key with its whole value collection, listed as a snapshot.
        return (from x in multiHashMap
               select x).ToList();
      }
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<TKey> Keys
    {
      get
      {
        // Materialised with ToList so the debugger shows the keys as a fixed list.
        return (from x in multiHashMap
               select x.Key).ToList();
      }
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<ICollection<TValue>> Values
    {
      get
      {
        // Each element is a per-key collection, not a flattened list of values.
        return (from x in multiHashMap
               select x.Value).ToList();
      }
    }
  }
}
