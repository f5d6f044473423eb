/*
 * Wraps a native LcOpDiffDetail pointer in a managed NativeHandle. InternalCreator and
 * InternalFactory build the wrapper from a NativeHandleInit. The accessors read through the stored
 * handle. InternalCleanup releases or detaches the handle according to its ownership kind. The
 * handle kept by NativeHandleImpl is the only shared state, and every method reads it fresh, so
 * once cleanup sets it to zero no method keeps the old pointer. The public properties store
 * nothing and forward to their getters on every read.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpDiffDetail : Autodesk.Pelvotor.Api.NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override unsafe void InternalCleanup([In, MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup is refused for an externally owned handle. With queue false, an eEXTERNAL
      // handle matches none of the branches below and is only cleared at the end.
      if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
      {
        throw new InvalidOperationException("Internal error: !Api::Interop::LcOpDiffDetail should be supressed for eEXTERNAL");
      }

      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      // KeepAlive after each handle read stops the garbage collector from finalizing this wrapper,
      // and so running this cleanup, while the raw pointer is still in use.
      GC.KeepAlive(this);

      if (nativeView != null)
      {
        NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);

        // Wrapper-owned and reference-counted handles share one path. Queued cleanup passes the
        // pointer to NativeFunctions.trg. Immediate cleanup passes it to NativeFunctions.trf with
        // 1U, and only if the handle is still non-null at that moment.
        if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
        {
          if (queue)
          {
            void* nativePtr = (void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            NativeFunctions.trg((global::LcOpDiffDetail*)nativePtr);
          }
          else
          {
            global::LcOpDiffDetail* nativePtr = (global::LcOpDiffDetail*)(void*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (nativePtr != null)
            {
              NativeFunctions.trf((global::LcOpDiffDetail*)nativePtr, 1U);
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
              // The stored weak reference is zeroed before it is passed on, so a repeated cleanup
              // reads null and skips the call.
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
      // The handle is cleared for every ownership kind, including any that no branch above
      // handles.
      NativeHandleImpl.SetHandle(this, (IntPtr)0);
      GC.KeepAlive(this);
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpDiffDetail(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never), SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle x = new LcOpDiffDetail(ref reserved);
      NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(x);
      return x;
    }

    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // This wrapper never reports itself read-only.
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcOpDiffDetail InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpDiffDetail o;

      global::LcOpDiffDetail* nativePtr = (global::LcOpDiffDetail*)handleIn.ToPointer();

      // A null native pointer gives null instead of a wrapper around nothing, so callers must
      // check the result.
      if (nativePtr == null)
      {
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = nativePtr;
      init.Ownership = ownership;
      // The parent becomes the Source of the new wrapper.
      init.Source = parent;

      o = new Autodesk.Pelvotor.Api.Interop.LcOpDiffDetail(ref init);

      NativeHandleOwnership x = NativeHandleImpl.GetOwnership(o);

      return o;
    }

    /// <summary>
    /// Returns the current handle typed as the native struct; after cleanup this is null.
    /// </summary>
    internal unsafe global::LcOpDiffDetail* GetNativePtr()
    {
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (global::LcOpDiffDetail*)nativeView;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool HasMaxInfo(int max_info)
    {
      // The runtime checks run before the handle is dereferenced. max_info goes to the native
      // query unchanged, and its boolean result is returned as is.
      NativeHandleImpl.RuntimeChecks(this, true);
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      bool result_ = NativeFunctions.pfd((global::LcOpDiffDetail*)nativeView, max_info);
      GC.KeepAlive(max_info);
      GC.KeepAlive(this);
      return result_;
    }

    private unsafe ModelItem GetPath1()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* nativeView = (void*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      // The first eight bytes of the native object are read as a long and passed to
      // NativeFunctions.tdj. The pointer it returns is wrapped by ModelItem.InternalCustomCreator
      // with this object as parent.
      return ModelItem.InternalCustomCreator((IntPtr)(void*)NativeFunctions.tdj(*(long*)nativeView), this);
    }

    /// <summary>
    /// Each read goes back to the native object through GetPath1.
    /// </summary>
    public ModelItem Item1
    {
      get
      {
        return GetPath1();
      }
    }

    public ModelItem Item2
    {
      get
      {
        return GetPath2();
      }
    }

    public LcOpDiffInfoVector Infos
    {
      get
      {
        return GetInfos();
      }
    }

  }
}
