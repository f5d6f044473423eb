/*
 * Delegate signatures for handlers that get a non-null exception, optionally a typed context, and
 * a non-null result object; they return nothing, so any outcome has to go through the result.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Exception
{
  public delegate void CanHandleException                       ([NotNull] System.Exception        ex, [NotNull] CanHandleExceptionResult result);
  public delegate void CanHandleException<T>                    ([NotNull] System.Exception        ex, T context, [NotNull] CanHandleExceptionResult result);
}
