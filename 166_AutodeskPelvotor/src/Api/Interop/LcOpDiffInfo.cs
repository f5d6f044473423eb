/*
 * Wraps a native LcOpDiffInfo in a managed NativeHandle and exposes its fields as properties.
 * Construction goes through InternalCreator or InternalFactory with a NativeHandleInit. Each
 * property getter forwards to a private reader that fetches the handle anew. InternalCleanup picks
 * a release or weak-reference path from the ownership kind and then zeroes the handle. DiffType is
 * read straight from the first int of the native object, with no native call.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpDiffInfo : Autodesk.Pelvotor.Api.NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([In, MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // With queue true, an eEXTERNAL handle is an error. With queue false it reaches none of the
      // ownership branches and is simply cleared.
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiffInfo should be supressed for eEXTERNAL");
      }

      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      // KeepAlive keeps the wrapper alive past the handle read, so its finalizer cannot run
      // cleanup while the pointer is in use.
      GC.KeepAlive(this);

      if (nativeView != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);

        // Wrapper-owned and reference-counted handles go to NativeFunctions.trk when queued.
        // Otherwise they go to NativeFunctions.trj with 1U, guarded by a fresh null check.
        if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
        {
          if (queue)
          {
            void* nativePtr = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeFunctions.trk((global::LcOpDiffInfo*)nativePtr);
          }
          else
          {
            global::LcOpDiffInfo* nativePtr = (global::LcOpDiffInfo*)(void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (nativePtr != null)
            {
              NativeFunctions.trj((global::LcOpDiffInfo*)nativePtr, 1U);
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
              // The weak reference is detached from the wrapper before being passed on, so a later
              // cleanup sees null.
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
      // The handle is cleared for every ownership kind.
      NativeHandleImpl.SetHandle(this, (IntPtr)0);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDiffInfo(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle x = new LcOpDiffInfo(ref reserved);
      NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(x);
      return x;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // LcOpDiffInfo wrappers never report read-only.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpDiffInfo InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpDiffInfo o;

      global::LcOpDiffInfo* nativePtr = (global::LcOpDiffInfo*)handleIn.ToPointer();

      // A null native pointer yields null, so callers must check for it.
      if (nativePtr == null)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = nativePtr;
      init.Ownership = ownership;
      init.Source = parent;

      o = new Autodesk.Pelvotor.Api.Interop.LcOpDiffInfo(ref init);

      NativeHandleOwnership x = NativeHandleImpl.GetOwnership(o);

      return o;
    }

    /// <summary>
    /// Gives other interop code the current handle as the native struct pointer; null after
    /// cleanup.
    /// </summary>
    internal unsafe global::LcOpDiffInfo* GetNativePtr()
    {
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpDiffInfo*)nativeView;
    }

    private unsafe LcOpDiffInfoDiffType GetDiffType()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The first four bytes of the native object are cast straight to the enum. A value with no
      // matching member passes through unchecked, for example 7 becomes (LcOpDiffInfoDiffType)7.
      LcOpDiffInfoDiffType result_ = (LcOpDiffInfoDiffType)(*(int*)nativeView);
      GC.KeepAlive(this);
      return result_;
    }

    /// <summary>
    /// Read anew from native memory each time; no value is cached in the wrapper.
    /// </summary>
    public LcOpDiffInfoDiffType DiffType
    {
      get
      {
        return GetDiffType();
      }
    }

    public string Description
    {
      get
      {
        return GetDescription();
      }
    }

    public string Detail
    {
      get
      {
        return GetDetail();
      }
    }

    public LcOpDiffInfoGeometry Geometry
    {
      get
      {
        return GetGeometryDiff();
      }
    }

    public LcOpPropertyCategoryInfoVector PropertyCategories
    {
      get
      {
        return GetPropertyCategoryDiff();
      }
    }

  }
}
