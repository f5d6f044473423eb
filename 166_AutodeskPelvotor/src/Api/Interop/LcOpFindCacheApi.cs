/*
 * Wraps a native find-cache object pointer in a managed NativeHandle and releases it according to
 * the ownership mode fixed when the wrapper is built. InternalFactory and InternalCreator build
 * wrappers from a pointer. GetNativePtr hands the raw pointer back to interop code, and
 * InternalCleanup releases it. The ownership passed to the creators decides whether cleanup
 * deletes the native object, drops a reference, frees only a weak reference or leaves it alone.
 * GetElementClass returns an externally owned element-class wrapper obtained from NativeModule.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public class LcOpFindCacheApi : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // Queued cleanup of an externally owned handle is rejected with an exception, because
      // eEXTERNAL handles must not reach the queued release path.
      if(queue && ((NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpFindCacheApi should be supressed for eEXTERNAL");
      }
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      // KeepAlive after reading the raw handle keeps this wrapper reachable, so its finalizer
      // cannot release the native object while the pointer is still in use.
      System.GC.KeepAlive(this);
      if(((void*)IntPtr.Zero != thisPtr))
      {
        NativeHandleOwnership hownership;
        hownership = NativeHandleImpl.GetOwnership(this);
        // Only wrapper and ref-counted handles release the native object. Weak references release
        // just their weak-reference handle, and any other mode, such as eEXTERNAL, leaves the
        // native object untouched.
        if(((NativeHandleOwnership.eWRAPPER != hownership) && (NativeHandleOwnership.eREF_COUNTED != hownership)))
        {
          if(((NativeHandleOwnership.eWEAK_REFERENCE == hownership)))
          {
            if(queue)
            {
              LcUWeakReferenceHandle* weakRefVar = (((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this))));
              if(((LcUWeakReferenceHandle*)default(LcUWeakReferenceHandle*) != weakRefVar))
              {
                // The stored weak reference is cleared before it is freed, so the wrapper never
                // keeps a pointer to a freed weak-reference handle.
                NativeHandleImpl.SetWeakRef(this, 0);
                NativeModule.FreeWeakReference(weakRefVar);
              }
            }
            else
            {
              NativeHandleImpl.CleanupAnyWeakRef(this);
            }
          }
        }
        else
        {
          // Queued cleanup drops one reference, while direct cleanup deletes the native object
          // through NativeModule.Delete.
          if(queue)
          {
            void* theHandlevar = ((void*)NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            NativeModule.RemoveReference((global::LcOpFindCacheApi*)theHandlevar);
          }
          else
          {
            void* theHandlevar = ((void*)NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            NativeModule.Delete(theHandlevar, 1ul);
          }
        }
      }
      IntPtr newHandle;
      newHandle = ((System.IntPtr)(((IntPtr)default(IntPtr))));
      // Resetting the handle to zero makes a repeated cleanup see a null pointer and skip every
      // release step.
      NativeHandleImpl.SetHandle(this, newHandle);
      System.GC.KeepAlive(this);
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpFindCacheApi(ref NativeHandleInit init) : 
            base(ref init)
    {
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpFindCacheApi result;
      result = new LcOpFindCacheApi(ref reserved);
      NativeHandleOwnership hownership;
      hownership = NativeHandleImpl.GetOwnership( result);
      return result;
    }
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return false;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static new LcOpFindCacheApi InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpFindCacheApi result;
      global::LcOpFindCacheApi* handlevar = ((global::LcOpFindCacheApi*)handleIn.ToPointer());
      // A null pointer yields null rather than an empty wrapper, so callers must check the result.
      if(((global::LcOpFindCacheApi*)default(global::LcOpFindCacheApi*) == handlevar))
      {
        return null;
      }
      NativeHandleInit initvar;
      initvar = new NativeHandleInit();
      initvar.NativePtr = ((void*)handlevar);
      // Ownership and parent are stored as given and the pointer is not copied, so the wrapper
      // shares the native object with whoever supplied it.
      initvar.Ownership = ownership;
      initvar.Source = parent;
      result = new LcOpFindCacheApi(ref initvar);
      NativeHandleOwnership hownership;
      hownership = NativeHandleImpl.GetOwnership( result);
      return result;
    }

    internal unsafe global::LcOpFindCacheApi* GetNativePtr()
    {
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      System.GC.KeepAlive(this);
      return ((global::LcOpFindCacheApi*)thisPtr);
    }

    public unsafe static LcOpElementClass GetElementClass()
    {
      // The element class is wrapped as eEXTERNAL with no parent, so cleanup of the returned
      // wrapper does not delete the native object.
      return LcOpElementClass.InternalCreator((System.IntPtr)(void*)NativeModule.GetFindCacheElementClass(), NativeHandleOwnership.eEXTERNAL, null);
    }
  }
}
