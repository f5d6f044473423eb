/*
 * Exposes a native state watcher to managed callers, with every method following one pattern. Each
 * runs the handle's runtime checks, reads the native pointer and rejects any argument wrapper that
 * has already been disposed. It then unwraps the arguments to native pointers, with a null
 * argument becoming a null pointer, and calls the native function of the same name. Finally it
 * keeps the wrapper and its arguments reachable until that call returns. The wrapper keeps no
 * state of its own and checks no order between BeginWatch, the Add calls, BeginWrite, EndWrite and
 * EndWatch.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpStateWatcher : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    protected LcOpStateWatcher(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var result = new LcOpStateWatcher(ref reserved);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }
    public override Boolean IsReadOnly
    {
      [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
    internal unsafe global::LcOpStateWatcher* GetNativePtr()
    {
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      return (global::LcOpStateWatcher*)pInt;
    }

    /// <summary>
    /// The parts value is cast straight to Int32, so whatever value or combination the caller
    /// passes reaches the native call unchanged.
    /// </summary>
    public unsafe void BeginWatch(LcOpState state, LcOpStatePart parts)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      // A disposed state is rejected with ArgumentException, while a null state is allowed and
      // becomes a null native pointer.
      if (!object.ReferenceEquals(state,null) && state.IsDisposed)
        throw new ArgumentException("Argument 'state' has been Disposed", "state");
      global::LcOpState* cmpp_2 = null;
      if (state != null)
      {
        cmpp_2 = (global::LcOpState*)(void*)(IntPtr)NativeHandleImpl.GetHandle( state);
      }
      global::LcOpStateWatcher.BeginWatch((global::LcOpStateWatcher*)pInt, cmpp_2,(Int32)parts);
      // Keeps state alive until the native call has finished, because only its raw pointer was
      // handed over.
      GC.KeepAlive(state);
      GC.KeepAlive(parts);
      GC.KeepAlive(this);
    }
    
    
    /// <summary>
    /// Unlike the LcOpStatePart overload below, this one takes an element class wrapper and passes
    /// its native pointer, or null when el_data is null.
    /// </summary>
    public unsafe void AddPreWriteWatch(LcOpElementClass el_data)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      if (!object.ReferenceEquals(el_data,null) && el_data.IsDisposed)
        throw new ArgumentException("Argument 'el_data' has been Disposed", "el_data");
      global::LcOpElementClass* nativeElementClass = null;
      if (el_data != null)
      {
        nativeElementClass = (global::LcOpElementClass*)(void*)(IntPtr)NativeHandleImpl.GetHandle( el_data);
      }
      global::LcOpStateWatcher.AddPreWriteWatch((global::LcOpStateWatcher*)pInt, nativeElementClass);
      GC.KeepAlive(el_data);
      GC.KeepAlive(this);
    }
    
    
    public unsafe void AddPreWriteWatch(LcOpStatePart parts)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      global::LcOpStateWatcher.AddPreWriteWatch((global::LcOpStateWatcher*)pInt,(Int32)parts);
      GC.KeepAlive(parts);
      GC.KeepAlive(this);
    }
    
    
    /// <summary>
    /// The event_ argument must not be disposed, and a null event_ reaches the native side as a
    /// null pointer.
    /// </summary>
    public unsafe void AddWatch(LcOpStateEvent event_)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      if (!object.ReferenceEquals(event_,null) && event_.IsDisposed)
        throw new ArgumentException("Argument 'event_' has been Disposed", "event_");
      global::LcOpStateEvent* nativeEvent = null;
      if (event_ != null)
      {
        nativeEvent = (global::LcOpStateEvent*)(void*)(IntPtr)NativeHandleImpl.GetHandle( event_);
      }
      global::LcOpStateWatcher.AddWatch((global::LcOpStateWatcher*)pInt, nativeEvent);
      GC.KeepAlive(event_);
      GC.KeepAlive(this);
    }
    
    
    public unsafe void AddWatch(LcOpElementClass el_data)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      if (!object.ReferenceEquals(el_data,null) && el_data.IsDisposed)
        throw new ArgumentException("Argument 'el_data' has been Disposed", "el_data");
      global::LcOpElementClass* nativeElementClass = null;
      if (el_data != null)
      {
        nativeElementClass = (global::LcOpElementClass*)(void*)(IntPtr)NativeHandleImpl.GetHandle( el_data);
      }
      global::LcOpStateWatcher.AddWatch((global::LcOpStateWatcher*)pInt, nativeElementClass);
      GC.KeepAlive(el_data);
      GC.KeepAlive(this);
    }
    
    
    /// <summary>
    /// Passes a default DetailType and a null extra pointer, so callers can choose only the part.
    /// The Boolean returned is the native result, unchanged.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)]
    public unsafe Boolean BeginWrite(LcOpStatePart part)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      Boolean result = global::LcOpStateWatcher.BeginWrite((global::LcOpStateWatcher*)pInt, default(global::LcOpStateWatcher.DetailType),(Int32)part, (void*) null);
      GC.KeepAlive(part);
      GC.KeepAlive(this);
      return result;
    }
    
    
    /// <summary>
    /// Same as EndWrite(true): update is true and the third native argument is false.
    /// </summary>
    public unsafe void EndWrite()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      global::LcOpStateWatcher.EndWrite((global::LcOpStateWatcher*)pInt, true,false);
      GC.KeepAlive(this);
    }
    
    
    /// <summary>
    /// Differs from the parameterless overload only in letting the caller choose update, and the
    /// trailing native argument stays false.
    /// </summary>
    public unsafe void EndWrite([System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] Boolean update)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      global::LcOpStateWatcher.EndWrite((global::LcOpStateWatcher*)pInt, update, false);
      GC.KeepAlive(update);
      GC.KeepAlive(this);
    }
    
    
    
    /// <summary>
    /// Takes no arguments, so only the watcher's own handle is checked before the native EndWatch
    /// call.
    /// </summary>
    public unsafe void EndWatch()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      global::LcOpStateWatcher.EndWatch((global::LcOpStateWatcher*)pInt);
      GC.KeepAlive(this);
    }
    
  } //LcOpStateWatcher
} //Autodesk.Pelvotor.Api.Interop
