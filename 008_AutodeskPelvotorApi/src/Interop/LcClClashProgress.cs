/*
 * Wraps a native clash progress object as a NativeHandle so it can be handed to
 * LcClClashTestRunner.SetProgress. The constructor is protected and there is no InternalCreator,
 * so InternalFactory is the public way to build one, and it registers ownership with
 * NativeHandleImpl before returning. GetNativePtr exposes the raw pointer for interop calls, and
 * IsReadOnly is fixed at false.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcClClashProgress : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcClClashProgress(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClClashProgress cl = new LcClClashProgress(ref reserved);
      NativeHandleImpl.GetOwnership((NativeHandle)cl);
      return (NativeHandle)cl;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)] get
      {
        return false;
      }
    }

    internal unsafe global::LcClClashProgress* GetNativePtr()
    {
      // The wrapper is kept reachable until the handle has been read, because the raw pointer
      // returned here does not keep it alive.
      void* ptr = (void*)NativeHandleImpl.GetHandle((NativeHandle)this);
      GC.KeepAlive((object)this);
      return (global::LcClClashProgress*)ptr;
    }
  }
}
