using System.ComponentModel;
using System.Linq;
namespace Autodesk.DataManagement.Client.Framework.Internal
{
  /// <summary>
  /// This is a helper class for lazily insantiating an empty read-only lookup. 
  /// The IL generated when instantiating new gernic types with 5 parameters
  /// is a really heavy time cost.
  /// </summary>
  /// <typeparam name="TKey">Types of keys in lookup.</typeparam>
  /// <typeparam name="TElement">Element types.</typeparam>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  public static class Lookup<TKey, TElement>
  {
    /// <summary>
    /// Built once per closed generic type and shared by all callers; the key selector is never
    /// called because the source is empty.
    /// </summary>
    private static readonly ILookup<TKey, TElement> s_empty = Enumerable.Empty<TElement>().ToLookup(x => default(TKey));
    public static ILookup<TKey, TElement> Empty { get { return s_empty; } }
  }
}
