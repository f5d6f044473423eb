/*
 * Wraps a native LcOpDiffInfoVector, addressed through its __Internal layout, as a managed
 * NativeHandle. A NativeHandleInit carrying the pointer, ownership and parent feeds the protected
 * constructor through InternalCreator or InternalFactory. GetNativePtr exposes the current handle
 * inside the assembly. InternalCleanup frees or detaches the handle according to ownership and
 * finally sets it to zero, which is what later readers of GetNativePtr observe.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpDiffInfoVector : Autodesk.Pelvotor.Api.NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([In, MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup must not reach an externally owned handle and throws if it does. Immediate
      // cleanup of such a handle only clears it.
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiffInfoVector should be supressed for eEXTERNAL");
      }

      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      // KeepAlive prevents finalization of this wrapper while the raw handle obtained above is
      // still being examined.
      GC.KeepAlive(this);

      if (nativeView != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);

        // Wrapper-owned and reference-counted handles go to NativeFunctions.tri when queued.
        // Otherwise they go to NativeFunctions.trh with 1U if the handle is non-null.
        if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
        {
          if (queue)
          {
            void* nativePtr = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeFunctions.tri((LcOpDiffInfoVector.__Internal*)nativePtr);
          }
          else
          {
            LcOpDiffInfoVector.__Internal* nativePtr = (LcOpDiffInfoVector.__Internal*)(void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (nativePtr != null)
            {
              NativeFunctions.trh((LcOpDiffInfoVector.__Internal*)nativePtr, 1U);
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
              // The weak reference is zeroed before it is handed to NativeFunctions.ssz, so a
              // repeated cleanup finds nothing to pass.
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
      // Clears the handle whatever the ownership, so the wrapper never keeps a released address.
      NativeHandleImpl.SetHandle(this, (IntPtr)0);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDiffInfoVector(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle x = new LcOpDiffInfoVector(ref reserved);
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
    public static unsafe LcOpDiffInfoVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpDiffInfoVector o;

      LcOpDiffInfoVector.__Internal* nativePtr = (LcOpDiffInfoVector.__Internal*)handleIn.ToPointer();

      // A null handle produces null rather than a wrapper.
      if (nativePtr == null)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = nativePtr;
      init.Ownership = ownership;
      init.Source = parent;

      o = new Autodesk.Pelvotor.Api.Interop.LcOpDiffInfoVector(ref init);

      NativeHandleOwnership x = NativeHandleImpl.GetOwnership(o);

      return o;
    }

    /// <summary>
    /// Returns the handle typed as the vector layout; this is null after cleanup.
    /// </summary>
    internal unsafe LcOpDiffInfoVector.__Internal* GetNativePtr()
    {
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcOpDiffInfoVector.__Internal*)nativeView;
    }

  }
}
