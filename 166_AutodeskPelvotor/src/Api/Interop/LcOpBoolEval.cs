/*
 * Wraps a native LcOpBoolEval pointer in a managed NativeHandle and frees it according to how it
 * is owned. InternalCreator and InternalFactory build wrappers from an init record that carries
 * the pointer, an ownership kind and a parent. GetNativePtr reads the stored handle back as a
 * typed pointer. InternalCleanup either queues native deletion or deletes at once for
 * wrapper-owned and ref-counted handles, drops the weak reference for weak ones, and then zeroes
 * the stored handle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpBoolEval : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpBoolEval(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      var handle = new LcOpBoolEval(ref reserved);
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    public override bool IsReadOnly
    {
      // The getter's bool crosses interop as a single byte; it returns false in every case.
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }
  }

  unsafe public partial class LcOpBoolEval
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InternalCleanup(bool queue)
    {
      // A queued cleanup is refused for an eEXTERNAL handle. A direct cleanup of one passes
      // through, matches neither ownership branch, and only zeroes the handle.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpBoolEval should be supressed for eEXTERNAL");
      }

      var current = (void*) NativeHandleImpl.GetHandle(this);
      // Keeps the wrapper reachable until its handle has been read, so a finalizer cannot run
      // while the raw pointer is in use.
      GC.KeepAlive(this);
      if (current != null)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          var owned = GetNativePtr();
          if (queue)
          {
            // With queue set, deletion is handed to the native queue; otherwise the object is
            // deleted on this call.
            __Internal.QueueDeleteBoolEval(owned);
          }
          else
          {
            __Internal.Delete(owned, 1ul);
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            var weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The stored weak reference is cleared before it is released, so a repeated cleanup
              // reads null and does not release it twice.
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

      // Every path that does not throw reaches this line, so a second call reads a null handle and
      // skips all release work.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static LcOpBoolEval InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      var handle = handleIn;
      var nativePtr = (global::LcOpBoolEval*) handle.ToPointer();
      // A zero handle yields null rather than a wrapper around nothing.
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
      var result = new LcOpBoolEval(ref init);
      NativeHandleImpl.GetOwnership(result);
      return result;
    }

    internal global::LcOpBoolEval* GetNativePtr()
    {
      var pointer = (void*) NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpBoolEval*) pointer;
    }
  }
}
