/*
 * Holds a native option set reference pointer in a managed NativeHandle and ends its lifetime
 * according to its ownership kind. InternalCreator and InternalFactory build wrappers from the
 * pointer, ownership and parent. GetNativePtr reads the handle back as a NativeOptionSetRefPtr
 * pointer. InternalCleanup queues or performs deletion for wrapper-owned and ref-counted handles,
 * releases the weak reference for weak ones, and then zeroes the handle so that later cleanups do
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpOptionSetRefPtr : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpOptionSetRefPtr(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var handle = new LcOpOptionSetRefPtr(ref reserved);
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

  unsafe public partial class LcOpOptionSetRefPtr
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // Queued cleanup of an eEXTERNAL handle throws; a direct cleanup of one just zeroes the
      // handle.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpOptionSetRefPtr should be supressed for eEXTERNAL");
      }

      var current = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      if (current != null)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          var owned = GetNativePtr();
          if (queue)
          {
            // The queued path forwards the pointer to the native queue, while the immediate path
            // deletes it, but only when it is non-null.
            __Internal.QueueDeleteOptionSetRefPtr(owned);
          }
          else if (owned != null)
          {
            __Internal.DeleteOptionSetRefPtr(owned, 1u);
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            var weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The weak slot is cleared before release, so the same weak reference is not
              // released twice.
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

      // Reached on every path that does not throw, so a repeated cleanup reads null and skips all
      // release work.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static LcOpOptionSetRefPtr InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      var handle = handleIn;
      var nativePtr = (NativeOptionSetRefPtr*) handle.ToPointer();
      // A zero handle returns null instead of a wrapper.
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
      var result = new LcOpOptionSetRefPtr(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal NativeOptionSetRefPtr* GetNativePtr()
    {
      var pointer = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (NativeOptionSetRefPtr*) pointer;
    }
  }
}
