/*
 * Declares one call for handing a native handle to a manager.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  public interface IObjectManager
  {
    void AddObject(Api.NativeHandle @object);
  }
}
