using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The creators that no file holds for the option sets: wrap a native option set with the given
  /// ownership and parent, as sub-options, copies and option values hand them out; a null pointer
  /// gives null.
  /// </summary>
  public partial class LcUOptionSet
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcUOptionSet InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit reserved;
      reserved.NativePtr = (void*)handleIn;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      return new LcUOptionSet(ref reserved);
    }
  }

  public partial class LcUExOptionSet
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe new LcUExOptionSet InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit reserved;
      reserved.NativePtr = (void*)handleIn;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      return new LcUExOptionSet(ref reserved);
    }
  }
}
