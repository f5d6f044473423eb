/*
 * Wraps a native LcOpBoolRefCountedBase pointer in a managed NativeHandle and ends its lifetime
 * according to its ownership kind. InternalCreator and InternalFactory make wrappers from an init
 * record holding pointer, ownership and parent, and GetNativePtr returns the stored handle as a
 * typed pointer. InternalCleanup queues or performs a native release for wrapper-owned and
 * ref-counted handles, releases the weak reference for weak ones, and finally zeroes the handle.
 * Unlike a plain delete, the direct path calls ReleaseBoolRefCountedBase.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpBoolRefCountedBase : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpBoolRefCountedBase(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var handle = new LcOpBoolRefCountedBase(ref reserved);
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
  }

  unsafe public partial class LcOpBoolRefCountedBase
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // Queued cleanup of an eEXTERNAL handle throws. A direct cleanup of one only clears the
      // handle, because no release branch below matches eEXTERNAL.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpBoolRefCountedBase should be supressed for eEXTERNAL");
      }

      var current = (void*) NativeHandleImpl.GetHandle(this);
      // Holds the wrapper alive past the handle read so finalization cannot race the pointer.
      GC.KeepAlive(this);
      if (current != null)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          var owned = GetNativePtr();
          if (queue)
          {
            __Internal.QueueDeleteBoolRefCountedBase(owned);
          }
          else
          {
            // The immediate path releases the object through the native ref-counted call instead
            // of deleting it.
            __Internal.ReleaseBoolRefCountedBase(owned);
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            var weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The weak reference slot is set to zero before release, so a later queued cleanup
              // finds null and skips it.
              NativeHandleImpl.SetWeakRef(this, 0L);
              __Internal.ReleaseWeakReference(weakRef);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }

      // Clearing the handle on every non-throwing path makes repeat cleanups do nothing.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static LcOpBoolRefCountedBase InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      var handle = handleIn;
      var nativePtr = (global::LcOpBoolRefCountedBase*) handle.ToPointer();
      // A zero handle returns null; otherwise the pointer, ownership and parent become the new
      // wrapper's init record.
      if (nativePtr == null)
      {
        return null;
      }

      var init = new NativeHandleInit
      {
        NativePtr = nativePtr, 
        Ownership = ownership, 
        Source = parent
      };
      var result = new LcOpBoolRefCountedBase(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal global::LcOpBoolRefCountedBase* GetNativePtr()
    {
      var pointer = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpBoolRefCountedBase*) pointer;
    }
  }
}
