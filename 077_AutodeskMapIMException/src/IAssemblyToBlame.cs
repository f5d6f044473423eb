/*
 * Contract exposing a read-only Assembly property on an object.
 */
using System.Reflection;

namespace Autodesk.Map.IM.Exception
{
  public interface IAssemblyToBlame
  {
    Assembly AssemblyToBlame { get; }
  }
}
