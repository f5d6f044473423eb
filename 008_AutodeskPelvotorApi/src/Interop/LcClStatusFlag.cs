/*
 * Wraps a native status flag, reading a boolean with GetEnabled and writing one with SetEnabled,
 * each through a single Module1 entry point. Both calls run RuntimeChecks with false, take the
 * pointer from GetNativePtr and keep the wrapper reachable until the native call returns.
 * InternalCreator turns a null pointer into null and otherwise builds the wrapper through
 * InternalFactory, which registers ownership with NativeHandleImpl.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public class LcClStatusFlag : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcClStatusFlag(ref NativeHandleInit init) : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClStatusFlag cl = new LcClStatusFlag(ref reserved);
      NativeHandleImpl.GetOwnership(cl);
      return cl;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcClStatusFlag InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcClStatusFlag* ptr = (global::LcClStatusFlag*)handleIn.ToPointer();
      if (ptr == null)
      {
        return null;
      }
      NativeHandleInit h = new NativeHandleInit((void*)ptr, ownership, parent);
      return (LcClStatusFlag)InternalFactory(ref h);
    }

    internal unsafe global::LcClStatusFlag* GetNativePtr()
    {
      // The wrapper stays reachable until the handle is read, since the raw pointer does not keep
      // it alive.
      void* ptr = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive((object)this);
      return (global::LcClStatusFlag*)ptr;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool GetEnabled()
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      bool isEnabled = Module1.bri(GetNativePtr());
      GC.KeepAlive((object)this);
      return isEnabled;
    }

    public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
    {
      NativeHandleImpl.RuntimeChecks((NativeHandle)this, false);
      // The value is passed straight through with no comparison to the current state, so setting
      // the same value still makes the native call.
      Module1.brh(GetNativePtr(), enabled);
      GC.KeepAlive((object)enabled);
      GC.KeepAlive((object)this);
    }
  }
}
