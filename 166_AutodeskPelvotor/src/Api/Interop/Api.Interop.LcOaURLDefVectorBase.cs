/*
 * Wraps a native vector object in a NativeHandle so managed code can read its element count and
 * release it according to its ownership mode. Wrappers come from InternalFactory or
 * InternalCreator, which only build the managed side, and InternalCleanup later releases or
 * detaches the native side and ends by zeroing the stored handle. Size reads the native memory
 * directly instead of calling a native function. Defining CODE_ANALYSIS keeps the SuppressMessage
 * attributes below in the compiled metadata.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public class LcOaURLDefVectorBase:NativeHandle
  {
    /// <summary>
    /// Releases the native side by ownership mode, and queue picks which set of release calls runs;
    /// the flag is marshaled as a one-byte bool.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup of an eEXTERNAL handle throws before anything is released, so the handle
      // is left set in that case.
      if(queue &&
         NativeHandleOwnership.eEXTERNAL ==
             NativeHandleImpl.GetOwnership(this))
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOaURLDefVectorBase should be supressed for eEXTERNAL");

      // A zero handle skips all release work, so a second cleanup only clears an already-zero
      // handle.
      if (((IntPtr)NativeHandleImpl.GetHandle(this)) != IntPtr.Zero)
      {
        var ownership = NativeHandleImpl.GetOwnership(this);
        // Only these four modes release anything; any other mode, such as eEXTERNAL on the
        // non-queued path, falls through to just clearing the handle.
        if (ownership == NativeHandleOwnership.eMANAGED ||
            ownership == NativeHandleOwnership.eGUARD ||
            ownership == NativeHandleOwnership.eEXTERNAL_VALID_UNTIL_NEXT_QUERY ||
            ownership == NativeHandleOwnership.eWEAK_REFERENCE)
        {
            if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
            {
                if (queue)
                {
                    LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                    if (weakRef != null)
                    {
                        // The weak reference is detached from the wrapper before hii gets it, so
                        // no later call can find and pass the same pointer again.
                        NativeHandleImpl.SetWeakRef(this, 0);
                        NativeFunctions.hii(weakRef);
                    }
                }
                else
                {
                    // The non-queued weak-reference path leaves the work to
                    // NativeHandleImpl.CleanupAnyWeakRef.
                    NativeHandleImpl.CleanupAnyWeakRef(this);
                } // end if (queue).
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE).
            else
            {
                if (queue)
                {
                    // The queued path passes the pointer to hlz, while the non-queued path below
                    // passes it to hma with 1.
                    NativeFunctions.hlz(((an*)((IntPtr)NativeHandleImpl.GetHandle(this))));
                } // end if (queue).
                else
                {
                    an* handle = ((an*)((IntPtr)NativeHandleImpl.GetHandle(this)));
                    if (handle != null)
                    {
                        NativeFunctions.hma(handle, 1);
                    }
                } // end if (queue) else.
            } // end if (ownership == NativeHandleOwnership.eWEAK_REFERENCE) else.
        }
      } // end if (this->GetHandle() != NULL).
      // Runs for every mode and both queue values, so GetNativePtr returns null afterwards.
      IntPtr  nullHandle = ((IntPtr)0);
      NativeHandleImpl.SetHandle(this, nullHandle);
    } // end LcOaURLDefVectorBase::InternalCleanup.

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOaURLDefVectorBase(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The value GetOwnership returns is discarded, and the wrapper is returned as built from
      // init.
      LcOaURLDefVectorBase res = new LcOaURLDefVectorBase(ref reserved);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Always reports the wrapper as writable.
        return false;
      }
    }

    /// <summary>
    /// Returns null for a zero pointer instead of wrapping it; otherwise the wrapper records the
    /// pointer, the given ownership and the parent as Source.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOaURLDefVectorBase InternalCreator(IntPtr handleIn,
                                           NativeHandleOwnership ownership,
                                           NativeHandle parent)
    {
      LcOaURLDefVectorBase res;
      an* handle = (an*)handleIn;
      if (handle == null) return null;
      NativeHandleInit init;
      init.NativePtr = handle;
      init.Ownership = ownership;
      init.Source = parent;
      res = new LcOaURLDefVectorBase(ref init);
      NativeHandleImpl.GetOwnership(res);
      return res;
    }

    internal unsafe an* GetNativePtr()
    {
      return (an*)((IntPtr)NativeHandleImpl.GetHandle(this));
    }

    public unsafe int Size()
    {
      // NativeHandleImpl.RuntimeChecks runs before any native memory is read.
      NativeHandleImpl.RuntimeChecks(this, false);
      var handle = (an*)((IntPtr)NativeHandleImpl.GetHandle(this));
      // Subtracts the 32-bit value at offset 0 from the one at offset 4 and shifts right by 2 to
      // divide by 4; for example, values 0x1000 and 0x1010 give 16 >> 2 = 4.
      return (((*(Int32*)((IntPtr)handle + 4))-(*(Int32*)(IntPtr)handle)) >> 2);
    }
  }
}
