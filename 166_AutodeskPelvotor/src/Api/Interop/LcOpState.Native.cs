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
  }
}
