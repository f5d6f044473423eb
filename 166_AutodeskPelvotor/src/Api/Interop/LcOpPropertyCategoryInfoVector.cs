/*
 * Wraps a native LcOpPropertyCategoryInfoVector, typed through its __Internal layout, as a managed
 * NativeHandle. InternalCreator builds a NativeHandleInit from a raw pointer, an ownership kind
 * and a parent, then calls the protected constructor. InternalFactory calls that constructor with
 * an init already built. GetNativePtr returns the current handle to interop code in the same
 * assembly. InternalCleanup decides from the ownership kind whether the native object is released
 * or only detached, and always finishes by zeroing the stored handle.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpPropertyCategoryInfoVector : Autodesk.Pelvotor.Api.NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([In, MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup of an eEXTERNAL handle throws. Immediate cleanup of one matches no branch
      // below and only clears the handle.
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpPropertyCategoryInfoVector should be supressed for eEXTERNAL");
      }

      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      // KeepAlive holds the wrapper reachable so that finalization cannot run this cleanup
      // concurrently with the pointer use.
      GC.KeepAlive(this);

      if (nativeView != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);

        // Wrapper-owned and reference-counted handles are passed to NativeFunctions.trm when
        // queued. Otherwise they are passed to NativeFunctions.trl with 1U, provided the re-read
        // handle is not null.
        if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
        {
          if (queue)
          {
            void* nativePtr = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeFunctions.trm((LcOpPropertyCategoryInfoVector.__Internal*)nativePtr);
          }
          else
          {
            LcOpPropertyCategoryInfoVector.__Internal* nativePtr = (LcOpPropertyCategoryInfoVector.__Internal*)(void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (nativePtr != null)
            {
              NativeFunctions.trl((LcOpPropertyCategoryInfoVector.__Internal*)nativePtr, 1U);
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
              // The weak reference is cleared on the wrapper before it is passed on, so a second
              // cleanup does nothing for it.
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
      // Every path ends with a zero handle, including ownership kinds not listed above.
      NativeHandleImpl.SetHandle(this, (IntPtr)0);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpPropertyCategoryInfoVector(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle x = new LcOpPropertyCategoryInfoVector(ref reserved);
      NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(x);
      return x;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // Instances never report read-only.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpPropertyCategoryInfoVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpPropertyCategoryInfoVector o;

      LcOpPropertyCategoryInfoVector.__Internal* nativePtr = (LcOpPropertyCategoryInfoVector.__Internal*)handleIn.ToPointer();

      // A null pointer gives null, so callers receive no wrapper around an absent vector.
      if (nativePtr == null)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = nativePtr;
      init.Ownership = ownership;
      init.Source = parent;

      o = new Autodesk.Pelvotor.Api.Interop.LcOpPropertyCategoryInfoVector(ref init);

      NativeHandleOwnership x = NativeHandleImpl.GetOwnership(o);

      return o;
    }

    /// <summary>
    /// Returns the handle typed as the vector layout; this is null once cleanup has run.
    /// </summary>
    internal unsafe LcOpPropertyCategoryInfoVector.__Internal* GetNativePtr()
    {
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (LcOpPropertyCategoryInfoVector.__Internal*)nativeView;
    }

  }
}
