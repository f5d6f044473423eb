using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The typed creator the lights element's Make* methods call.
  /// </summary>
  public partial class LcOpLightItem
  {
    /// <summary>
    /// Wraps a native light, or gives null for a null pointer.
    /// </summary>
    public static new unsafe LcOpLightItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOpLightItem)InternalFactory(ref init);
    }
  }

  /// <summary>
  /// The typed creator CreateTextureSpace calls.
  /// </summary>
  public partial class LcOpTextureSpace
  {
    /// <summary>
    /// Wraps a native texture space, or gives null for a null pointer.
    /// </summary>
    public static unsafe LcOpTextureSpace InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (handleIn == IntPtr.Zero)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = (void*)handleIn;
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOpTextureSpace)InternalFactory(ref init);
    }
  }
}
