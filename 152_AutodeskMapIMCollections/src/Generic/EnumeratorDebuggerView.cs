using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Autodesk.Map.IM.Collections.Generic
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class EnumeratorDebuggerView<TValue>
  {
    /// <summary>
    /// Despite its name this holds a sequence, enumerated afresh on each read.
    /// </summary>
    private readonly IEnumerable<TValue> enumerator;

    /// <summary>
    /// Debugger view constructor.
    /// </summary>
    /// <param name="enumerator"></param>
    public EnumeratorDebuggerView(IEnumerable<TValue> enumerator)
    {
      this.enumerator = enumerator;
    }

    /// <summary>
    /// This is an extra property which makes debugging convenient.
    /// </summary>
    public IEnumerable<TValue> Values
    {
      get
      {
        // Materialised with ToList so the debugger shows a fixed snapshot; a one-shot sequence is
        // consumed by this.
        return enumerator.ToList();
      }
    }
  }
}
