using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The generated members of TextExtents2D that no file holds: its factory and the origin of the
  /// text, read from its native extents.
  /// </summary>
  public partial class TextExtents2D
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var extents = new TextExtents2D(ref reserved);
      NativeHandleImpl.GetOwnership(extents);
      return extents;
    }

    private unsafe Point2D GetOrigin()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      Point2D result = Point2D.InternalCreator((IntPtr)NativeMethods.TextExtentsGetOrigin(GetNativePtr()), NativeHandleOwnership.eEXTERNAL, this);
      GC.KeepAlive(this);
      return result;
    }
  }
}
