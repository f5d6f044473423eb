/*
 * Describes a factory that builds a native handle from init data passed by reference.
 */
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  public delegate Api.NativeHandle nwiFactoryDelegate(ref NativeHandleInit init);
}
