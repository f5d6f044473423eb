using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpState
  {
    /// <summary>
    /// Wraps a native document state, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpState InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = handleIn.ToPointer();
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOpState)InternalFactory(ref init);
    }
  
    /// <summary>
    /// Writes the cache file of the state's model to the path; false where none could be written.
    /// </summary>
    public unsafe bool CreateCache(string fileName)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool created;
      fixed (char* path = fileName)
      {
        created = NativeMethods.StateCreateCache(GetNativePtr(), path);
      }
      GC.KeepAlive(this);
      return created;
    }
  }
}
