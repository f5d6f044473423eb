/*
 * Gives access to a native LcOpState and the progress objects it starts. GetActiveInstance wraps
 * the pointer returned by vbf. BeginProgress wraps the LcOpProgress pointer from vbh as a Progress
 * with this state as parent, and EndProgress calls vbg. All returned wrappers are created with
 * eEXTERNAL ownership.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpState : global::Autodesk.Pelvotor.Api.NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpState(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
    {

    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
            LcOpState result = new LcOpState(ref reserved);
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
    
    internal unsafe global::LcOpState* GetNativePtr()
    {
      void* result = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpState*)result;
    }
    
    public unsafe global::Autodesk.Pelvotor.Api.Progress BeginProgress()
    {
      // Progress calls pass false here, like the other calls in these files that change native
      // state.
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The parameterless overload passes 0 as the ProgressEnd value and null for both remaining
      // arguments.
      global::Autodesk.Pelvotor.Api.Progress result = global::Autodesk.Pelvotor.Api.Progress.InternalCreator((IntPtr)(void*)NativeFunctions.vbh((global::LcOpState*)tmpthis, (global::LcOpState.ProgressEnd)0, null, null), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);
      return result;

    }
    
    public unsafe global::Autodesk.Pelvotor.Api.Progress BeginProgress(global::Autodesk.Pelvotor.Api.Interop.LcOpStateProgressEnd end)
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The managed LcOpStateProgressEnd is cast by its numeric value to the native
      // LcOpState.ProgressEnd, so the two enums must keep matching values.
      global::LcOpProgress* result = NativeFunctions.vbh((global::LcOpState*)tmpthis, (global::LcOpState.ProgressEnd)end, null, null);
      GC.KeepAlive(end);
      // A null pointer from vbh yields a null Progress.
      return global::Autodesk.Pelvotor.Api.Progress.InternalCreator((IntPtr)(void*)result, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this);

    }
    
    public unsafe void EndProgress()
    {
      global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
      void* tmpthis = (void*)global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // EndProgress takes no Progress argument; vbg receives only the state pointer.
      NativeFunctions.vbg((global::LcOpState*)tmpthis);
      GC.KeepAlive(this);
    }
    
    public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpState GetActiveInstance()
    {
      // The null parent means the wrapper records no Source. If vbf returns zero, InternalCreator
      // returns null.
      return InternalCreator((IntPtr)(void*)NativeFunctions.vbf(), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, (global::Autodesk.Pelvotor.Api.NativeHandle)null);
    }
  }
}
