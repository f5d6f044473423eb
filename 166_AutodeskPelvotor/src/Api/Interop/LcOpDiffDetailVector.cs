/*
 * Wraps a native LcOpDiffDetailVector, typed through its __Internal layout, in a managed
 * NativeHandle. InternalCreator and InternalFactory build the wrapper from a NativeHandleInit,
 * which carries the pointer, the ownership kind and the parent. GetNativePtr hands the current
 * handle to other interop code in this assembly. InternalCleanup releases or detaches the handle
 * by ownership and then sets it to zero, so later callers of GetNativePtr receive null rather than
 * a stale address.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpDiffDetailVector : Autodesk.Pelvotor.Api.NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([In, MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup of an eEXTERNAL handle throws. Immediate cleanup of one skips every branch
      // below and only clears the handle.
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiffDetailVector should be supressed for eEXTERNAL");
      }

      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      // Keeping the wrapper reachable here stops finalization from racing with the use of the raw
      // pointer.
      GC.KeepAlive(this);

      if (nativeView != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);

        // For wrapper-owned and reference-counted handles, queued cleanup goes to
        // NativeFunctions.trd. Immediate cleanup goes to NativeFunctions.trc with 1U, after
        // re-reading the handle and checking it for null.
        if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
        {
          if (queue)
          {
            void* nativePtr = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeFunctions.trd((LcOpDiffDetailVector.__Internal*)nativePtr);
          }
          else
          {
            LcOpDiffDetailVector.__Internal* nativePtr = (LcOpDiffDetailVector.__Internal*)(void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (nativePtr != null)
            {
              NativeFunctions.trc((LcOpDiffDetailVector.__Internal*)nativePtr, 1U);
            }
          }
        }
        else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
          if (queue)
          {
            void* weakRef = (void*)NativeHandleImpl.GetWeakRef(this);
            if (weakRef != null)
            {
              // The stored weak reference is zeroed first, so running cleanup twice does not pass
              // the same reference on again.
              NativeHandleImpl.SetWeakRef(this, 0L);
              NativeFunctions.ssz((LcUWeakReferenceHandle*)weakRef);
            }
          }
          else
          {
            NativeHandleImpl.CleanupAnyWeakRef(this);
          }
        }
      }
      // Runs for every ownership kind and leaves the wrapper with a zero handle.
      NativeHandleImpl.SetHandle(this, (IntPtr)0);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDiffDetailVector(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle x = new LcOpDiffDetailVector(ref reserved);
      NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(x);
      return x;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // The vector wrapper never reports itself read-only.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpDiffDetailVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpDiffDetailVector o;

      LcOpDiffDetailVector.__Internal* nativePtr = (LcOpDiffDetailVector.__Internal*)handleIn.ToPointer();

      // A null pointer gives a null wrapper, not an empty one.
      if (nativePtr == null)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = nativePtr;
      init.Ownership = ownership;
      init.Source = parent;

      o = new Autodesk.Pelvotor.Api.Interop.LcOpDiffDetailVector(ref init);

      NativeHandleOwnership x = NativeHandleImpl.GetOwnership(o);

      return o;
    }

    /// <summary>
    /// Returns the handle cast to the vector layout. This is null once cleanup has run or when no
    /// pointer was set.
    /// </summary>
    internal unsafe LcOpDiffDetailVector.__Internal* GetNativePtr()
    {
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcOpDiffDetailVector.__Internal*)nativeView;
    }

  }
}
