using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The wrapper of a native 2D drawing point (LcVwData2f) that LcVwGraphics takes, which no file
  /// holds: a handle over the native record, built the way the other wrappers are.
  /// </summary>
  public class LcVwData2f : NativeHandle
  {
    protected LcVwData2f(ref NativeHandleInit init) : base(ref init)
    {
    }

    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      return new LcVwData2f(ref reserved);
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }
  }

  /// <summary>
  /// The wrapper of a native 3D drawing point (LcVwData3f) that LcVwGraphics takes, which no file
  /// holds.
  /// </summary>
  public class LcVwData3f : NativeHandle
  {
    protected LcVwData3f(ref NativeHandleInit init) : base(ref init)
    {
    }

    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      return new LcVwData3f(ref reserved);
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return false; }
    }
  }
}
