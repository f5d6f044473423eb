/*
 * Contract exposing a read-only MethodBase property on an object.
 */
using System.Reflection;

namespace Autodesk.Map.IM.Exception
{
  public interface IMethodToBlame
  {
    MethodBase MethodToBlame { get; }
  }
}
