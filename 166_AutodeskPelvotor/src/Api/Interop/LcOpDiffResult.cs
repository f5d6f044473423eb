/*
 * Exposes a native diff result to managed code as a NativeHandle whose item sets are read as
 * ModelItemCollection objects. Construction goes through InternalFactory or InternalCreator, which
 * record the native pointer, its ownership kind and the parent. InternalCleanup later releases or
 * detaches that pointer according to the ownership and clears the handle. Matched, Unmatched,
 * Differences and UnmatchedComplete are read through getter methods on every access, and Matched
 * builds a non-owning collection from this result's handle.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpDiffResult : NativeHandle
  {
    /// <summary>
    /// Follows the ownership rules of the geometry wrapper. Queue true defers the release, queue
    /// false releases now. The owning kinds (eWRAPPER, eREF_COUNTED) release the result,
    /// eWEAK_REFERENCE only drops its weak link, and every other kind leaves native memory alone
    /// before the handle is cleared.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // eEXTERNAL handles must not reach queued cleanup; that case throws before any release.
      if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiffResult should be supressed for eEXTERNAL");
      }
      if (this.GetNativePtr() != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
        if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
        {
          if (queue)
          {
            NativeMethods.QueueReleaseDiffResult(this.GetNativePtr());
          }
          else
          {
            // The pointer is fetched once more and checked, so the immediate release only runs on
            // a live pointer.
            global::LcOpDiffResult* nativePtr = this.GetNativePtr();
            if (nativePtr != null)
            {
              NativeMethods.ReleaseDiffResult(nativePtr, 1U);
            }
          }
        }
        else
        {
          if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
          {
            if (queue)
            {
              LcUWeakReferenceHandle* weakReference = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
              if (weakReference != null)
              {
                // The weak-reference slot is zeroed first, so the wrapper stops pointing at the
                // reference that is dropped next.
                NativeHandleImpl.SetWeakRef(this, 0L);
                NativeMethods.DropWeakReference(weakReference);
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
        }
      }
      // After this reset GetNativePtr yields null, so the guard at the top makes any repeated
      // cleanup skip every native call.
      NativeHandleImpl.SetHandle(this, IntPtr.Zero);
      GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpDiffResult(ref NativeHandleInit init) : base(ref init)
    {
    }

    /// <summary>
    /// Creates the wrapper straight from the init struct, with no null check on the pointer it
    /// carries.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpDiffResult lcOpDiffResult = new LcOpDiffResult(ref reserved);
      NativeHandleImpl.GetOwnership(lcOpDiffResult);
      return lcOpDiffResult;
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
    /// A zero handleIn returns null. A non-zero one with eEXTERNAL ownership gives a wrapper whose
    /// cleanup frees nothing and whose queued cleanup throws.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpDiffResult InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcOpDiffResult* ptr = (global::LcOpDiffResult*)((void*)handleIn);
      LcOpDiffResult result;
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
        LcOpDiffResult lcOpDiffResult = new LcOpDiffResult(ref init);
        NativeHandleImpl.GetOwnership(lcOpDiffResult);
        result = lcOpDiffResult;
      }
      return result;
    }

    /// <summary>
    /// The wrapper is kept alive until the handle has been read, so the returned pointer comes from
    /// a handle that was not reset mid-read.
    /// </summary>
    internal unsafe global::LcOpDiffResult* GetNativePtr()
    {
      void* @void = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpDiffResult*)@void;
    }

    private ModelItemCollection GetMatched()
    {
      // The collection wraps this result's own handle as eEXTERNAL with this result as parent, so
      // it is marked as not owning the native memory.
      NativeHandleImpl.RuntimeChecks(this, true);
      return ModelItemCollection.InternalCreator(NativeHandleImpl.GetHandle(this), NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// A new collection wrapper is built on each read.
    /// </summary>
    public ModelItemCollection Matched
    {
      get
      {
        return this.GetMatched();
      }
    }

    public ModelItemCollection Unmatched
    {
      get
      {
        return this.GetUnmatched();
      }
    }

    /// <summary>
    /// Differences is read through GetDiffs, not a method named after the property.
    /// </summary>
    public ModelItemCollection Differences
    {
      get
      {
        return this.GetDiffs();
      }
    }

    public ModelItemCollection UnmatchedComplete
    {
      get
      {
        return this.GetUnmatchedComplete();
      }
    }
  }
}
