using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.Map.IM.Collections.Generic
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class KeyValuePairEnumarableDebugView<TKey, TValue>
  {
    /// <summary>
    /// Held by reference; each property enumerates it again on every read.
    /// </summary>
    private IEnumerable<KeyValuePair<TKey, TValue>> enumerable;

    /// <summary>
    /// Debugger view constructor.
    /// </summary>
    /// <param name="enumerable"></param>
    public KeyValuePairEnumarableDebugView(IEnumerable<KeyValuePair<TKey, TValue>> enumerable)
    {
      this.enumerable = enumerable;
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<TKey> Keys
    {
      get
      {
        // Materialised with ToList so the debugger shows a fixed snapshot instead of a lazy query.
        return (from x in enumerable
                select x.Key).ToList();
      }
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<TValue> Values
    {
      get
      {
        // Materialised with ToList so the debugger shows a fixed snapshot.
        return (from x in enumerable
                select x.Value).ToList();
      }
    }
  }
}
