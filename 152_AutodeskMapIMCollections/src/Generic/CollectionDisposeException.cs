using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Collections.Generic
{
  /// <summary>
  /// Exception class used to inform about multiple exceptions
  /// which have happened during the deletion of objects.
  /// </summary>
  [Serializable]
  public class CollectionDisposeException : IndustryModelException
  {
    /// <summary>
    /// Caps how many exceptions ExceptionMessages prints, so a large failing collection keeps the
    /// text readable.
    /// </summary>
    private const int MaxExceptionStackTraces = 3;

    /// <summary>
    /// Never null: the setter swaps a null for an empty list.
    /// </summary>
    private ICollection<System.Exception> caughtExceptions = new List<System.Exception>();

    /// <summary>
    /// Equivalent to base class equivalents which have no parameters.
    /// </summary>
    public CollectionDisposeException()
    {
    }

    /// <summary>
    /// Constructor which takes a collection of exceptions and
    /// allows introspection for each exception.
    /// To do so, use the property <see cref="CaughtExceptions"/>.
    /// </summary>
    /// <param name="caughtExceptions">The exceptions caught while disposing the elements.</param>
    public CollectionDisposeException([NotNull] ICollection<System.Exception> caughtExceptions)
    {
      // A null argument leaves the list empty instead of throwing.
      if (caughtExceptions == null) return;

      // The exceptions are copied, so later changes to the caller's collection do not show here.
      foreach (System.Exception exception in caughtExceptions)
        this.caughtExceptions.Add(exception);
    }

    /// <summary>
    /// This property allows iterating the exceptions which happened
    /// during deletion of elements, to allow users decide what to do with them.
    /// </summary>
    [NotNull]
    public ICollection<System.Exception> CaughtExceptions
    {
      get { return caughtExceptions; }
      // Null is replaced by an empty list so readers can enumerate without a null check.
      set { caughtExceptions = value ?? new List<System.Exception>(); }
    }

    /// <summary>
    /// (Read-only) property which shows the exception messages in string notation
    /// to allow display in debugger watch.
    /// </summary>
    [IndustryModelExceptionExtraInfo]
    public string ExceptionMessages
    {
      get
      {
        StringBuilder sb = new StringBuilder("Exceptions caught during IDisposableCollection.Dispose():\n\n");
        int exceptionsShown = 0;
        foreach (System.Exception exception in CaughtExceptions)
        {
          // Pre-increment means at most MaxExceptionStackTraces entries print, e.g. 3 of 10; the
          // rest are silently left out.
          if (++exceptionsShown > MaxExceptionStackTraces) break;
          // A null message is shown as a fixed placeholder so the line is never blank.
          sb.AppendFormat("Exception Message: {0} ", exception.Message ?? "NO EXCEPTION MESSAGE").AppendLine();
          sb.AppendFormat("Stacktrace:\n{0}", exception.StackTrace).Append("\n\n");
        }
        return sb.ToString();
      }
    }
  }
}
