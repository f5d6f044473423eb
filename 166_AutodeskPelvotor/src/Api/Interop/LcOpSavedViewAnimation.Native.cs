using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The creator that no file holds for LcOpSavedViewAnimation: wraps a native pointer with the given ownership and
  /// parent, as the animation engine and controllers hand them out; a null pointer gives null.
  /// </summary>
  public partial class LcOpSavedViewAnimation
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe new LcOpSavedViewAnimation InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit reserved;
      reserved.NativePtr = (void*)handleIn;
      reserved.Ownership = ownership;
      reserved.Source = parent;
      return new LcOpSavedViewAnimation(ref reserved);
    }
  }
}
