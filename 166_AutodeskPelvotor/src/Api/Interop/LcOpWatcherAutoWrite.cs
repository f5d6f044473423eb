/*
 * Wraps a native auto-write watcher object and controls how its pointer is released. Construction
 * through InternalFactory or InternalCreator records the pointer, ownership and parent in the base
 * class. InternalCleanup later reads that ownership to destroy the object now, queue its deletion,
 * release a weak reference, or free nothing for external ownership. It then clears the stored
 * handle in every case.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOpWatcherAutoWrite : NativeHandle
  {
    /// <summary>
    /// A true queue defers owned objects to QueueDelete and releases a weak reference directly. A
    /// false queue destroys owned objects at once and leaves weak references to CleanupAnyWeakRef.
    /// Requesting queued cleanup of an eEXTERNAL object throws InvalidOperationException.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup(
               [System.Runtime.InteropServices.MarshalAsAttribute(UnmanagedType.U1)] Boolean queue)
    {
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpWatcherAutoWrite should be supressed for eEXTERNAL");

      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      if (pInt != null)
      {
        NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
        if (own == NativeHandleOwnership.eWRAPPER  || own == NativeHandleOwnership.eREF_COUNTED )
        {
          if (queue)
          {
            void* thisPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
            GC.KeepAlive(this);
            global::LcOpWatcherAutoWrite.QueueDelete((global::LcOpWatcherAutoWrite*)thisPtr);
          }
          else
          {
            // The pointer is read again and null-checked before Destroy, so a handle that is
            // already cleared leads to no native call.
            global::LcOpWatcherAutoWrite* dtorThisCmpp = (global::LcOpWatcherAutoWrite*)(void*)(IntPtr)NativeHandleImpl.GetHandle( this);
            GC.KeepAlive(this);
            if (dtorThisCmpp != null)
            {
              global::LcOpWatcherAutoWrite.Destroy(dtorThisCmpp, 1);
            }
          }
        }
        else if (own == NativeHandleOwnership.eWEAK_REFERENCE)
        {
        if (queue)
        {
          LcUWeakReferenceHandle* refPtr =
         (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef( this);
          if (refPtr != null)
          {
            // Clearing the field first means a repeated cleanup sees null and skips the release.
            NativeHandleImpl.SetWeakRef(this, (LcUWeakReferenceHandle*)null);
            LcUWeakReferenceHandle.Release(refPtr);
          }
        }
        else
          NativeHandleImpl.CleanupAnyWeakRef(this);

        }
      }

      IntPtr hostNull = ((IntPtr)(void*)null);
      // Clears the handle for all ownership kinds, so an eEXTERNAL object is only detached and
      // later GetNativePtr calls return null.
      NativeHandleImpl.SetHandle( this, hostNull);
      GC.KeepAlive(this);
    }
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpWatcherAutoWrite(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var result = new LcOpWatcherAutoWrite(ref reserved);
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
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public static unsafe LcOpWatcherAutoWrite InternalCreator(
                            IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
            LcOpWatcherAutoWrite result;
      // A null native pointer gives null instead of a wrapper.
      var handle = (global::LcOpWatcherAutoWrite*)handleIn.ToPointer();
      if (handle == null)
      {
        return null;
      }
      else
      {
        NativeHandleInit init;
        init.NativePtr = (void*)handle;
        init.Ownership = ownership;
        init.Source = parent;
	    result = new LcOpWatcherAutoWrite(ref init);
        NativeHandleImpl.GetOwnership(result);
        return result;
      }
    }
    internal unsafe global::LcOpWatcherAutoWrite* GetNativePtr()
    {
      void* pInt = (void*)(IntPtr)NativeHandleImpl.GetHandle( this);
      GC.KeepAlive(this);
      return (global::LcOpWatcherAutoWrite*)pInt;
    }
  } //LcOpWatcherAutoWrite
} //Autodesk.Pelvotor.Api.Interop
