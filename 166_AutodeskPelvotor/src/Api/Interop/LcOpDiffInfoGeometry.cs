/*
 * Wraps a native diff-geometry object in a managed NativeHandle so callers can read two transforms
 * from it. Wrappers come from InternalFactory or InternalCreator, which store the native pointer,
 * its ownership kind and the parent; GetNativePtr reads that pointer back, and InternalCleanup
 * frees or detaches it by ownership kind and then zeroes the handle. Transform1 runs through
 * GetTransform1, which checks the handle and returns a Transform3D marked eEXTERNAL with this
 * object as its parent.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpDiffInfoGeometry : NativeHandle
  {
    /// <summary>
    /// Releases the native side according to ownership. With queue true the release is deferred
    /// through the queue call, and with queue false it happens at once. eWRAPPER and eREF_COUNTED
    /// handles delete the native object, eWEAK_REFERENCE handles only give up their weak reference,
    /// and any other ownership frees nothing. The handle is zeroed in every case, so a second call
    /// finds a null pointer and goes straight to the reset.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an eEXTERNAL handle counts as an internal error and throws before
      // anything is released or reset.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiffInfoGeometry should be supressed for eEXTERNAL");
      }
      if (this.GetNativePtr() != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            NativeMethods.QueueReleaseDiffInfoGeometry(this.GetNativePtr());
          }
          else
          {
            // The pointer is read again, and the immediate delete runs only while it is still
            // non-null.
            if (this.GetNativePtr() != null)
            {
              NativeMethods.Delete(this.GetNativePtr(), 272UL);
            }
          }
        }
        else
        {
          if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
          {
            if (queue)
            {
              // The stored weak reference is cleared before it is dropped, so the wrapper no
              // longer holds a reference that has just been given up.
              LcUWeakReferenceHandle* weakReference = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (weakReference != null)
              {
                NativeHandleImpl.SetWeakRef(this, 0L);
                NativeMethods.DropWeakReference(weakReference);
              }
            }
            else
            {
              // Without queueing, the shared helper handles the weak reference rather than
              // dropping it here.
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
        }
      }
      // Once zeroed, GetNativePtr returns null, and KeepAlive keeps the wrapper reachable until
      // cleanup has finished.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpDiffInfoGeometry(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Builds the wrapper from whatever the init struct holds; unlike InternalCreator it does not
    /// turn a null pointer into a null result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpDiffInfoGeometry lcOpDiffInfoGeometry = new LcOpDiffInfoGeometry(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpDiffInfoGeometry);
      return lcOpDiffInfoGeometry;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// A zero handleIn yields null rather than an empty wrapper; otherwise the pointer, the
    /// ownership kind and the parent (as Source) are stored in the new wrapper.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpDiffInfoGeometry InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcOpDiffInfoGeometry* ptr = (global::LcOpDiffInfoGeometry*)((void*)handleIn);
      LcOpDiffInfoGeometry result;
      if (ptr == null)
      {
        result = null;
      }
      else
      {
        NativeHandleInit init = new NativeHandleInit
        {
          NativePtr = (void*)ptr,
          Ownership = ownership,
          Source = parent
        };
        LcOpDiffInfoGeometry lcOpDiffInfoGeometry = new LcOpDiffInfoGeometry(ref init);
        NativeHandleImpl.GetOwnership(lcOpDiffInfoGeometry);
        result = lcOpDiffInfoGeometry;
      }
      return result;
    }

    /// <summary>
    /// KeepAlive holds the wrapper until the handle has been read, so a finalizer cannot reset it
    /// between the read and the return.
    /// </summary>
    internal unsafe global::LcOpDiffInfoGeometry* GetNativePtr()
    {
      void* @void = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpDiffInfoGeometry*)@void;
    }

    private unsafe Transform3D GetTransform1()
    {
      // RuntimeChecks runs before the handle is touched. The Transform3D is built from this
      // object's own handle address as eEXTERNAL with this object as parent, so it is not marked
      // as owning that memory.
      NativeHandleImpl.RuntimeChecks(this, true);
      return Transform3D.InternalCreator(new IntPtr((void*)NativeHandleImpl.GetHandle(this).ToPointer()), NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// Each read builds a new Transform3D wrapper; nothing is cached.
    /// </summary>
    public Transform3D Transform1
    {
      get
      {
        return this.GetTransform1();
      }
    }

    /// <summary>
    /// Reads through GetTransform2 on every access.
    /// </summary>
    public Transform3D Transform2
    {
      get
      {
        return this.GetTransform2();
      }
    }
  }
}
