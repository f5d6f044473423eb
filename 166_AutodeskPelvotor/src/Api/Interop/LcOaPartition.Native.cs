using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The creator of the partition wrapper and the transform of a model file relative to the
  /// document's own partition, members no file holds.
  /// </summary>
  public partial class LcOaPartition
  {
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcOaPartition InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (IntPtr.Zero == handleIn)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = handleIn.ToPointer();
      init.Ownership = ownership;
      init.Source = parent;
      return (LcOaPartition)InternalFactory(ref init);
    }

    public unsafe Transform3D GetFileTransform(LcOaPartition relativeTo)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var transform = NativeMethods.PartitionGetFileTransform(GetNativePtr(), null == relativeTo ? null : relativeTo.GetNativePtr());
      GC.KeepAlive(relativeTo); GC.KeepAlive(this);
      return Transform3D.InternalCreator((IntPtr)transform, NativeHandleOwnership.eWRAPPER, null);
    }
  }
}
