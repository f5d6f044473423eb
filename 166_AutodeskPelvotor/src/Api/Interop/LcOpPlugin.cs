/*
 * Exposes a native LcOpPlugin pointer as a NativeHandle and forwards BeginActive and EndActive to
 * the NativeFunctions exports uzv and uzu. Both calls pass false to RuntimeChecks, the flag used
 * by the state-changing calls in these files.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpPlugin : global::Autodesk.Pelvotor.Api.NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpPlugin(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {

    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static unsafe NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
            LcOpPlugin result = new LcOpPlugin(ref reserved);
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
      return result;
      
    }
    
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    
    internal unsafe global::LcOpPlugin* GetNativePtr()
    {
      // Returns whatever handle the base holds, typed for native calls, with no null check.
      void* result = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpPlugin*)result;
    }
    
    /// <summary>
    /// Nothing here counts or enforces pairing with EndActive. Each call goes straight to uzv, so
    /// keeping the two balanced is up to the caller.
    /// </summary>
    public unsafe void BeginActive()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      NativeFunctions.uzv((global::LcOpPlugin*)tmpthis);
      GC.KeepAlive(this);
    }
    
    public unsafe void EndActive()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // Same sequence as BeginActive, calling uzu.
      NativeFunctions.uzu((global::LcOpPlugin*)tmpthis);
      GC.KeepAlive(this);
    }
  }
}
