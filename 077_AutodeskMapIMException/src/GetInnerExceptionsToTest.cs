/*
 * Delegate that maps a non-null exception to an array of exceptions.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Exception
{
  public delegate System.Exception[] GetInnerExceptionsToTest([NotNull] System.Exception ex);
}
