/*
 * Holds a native find-condition-flags pointer inside a managed NativeHandle and frees it in the
 * way its ownership mode demands. Wrappers come from InternalFactory or InternalCreator, interop
 * code reads the raw pointer back through GetNativePtr, and InternalCleanup ends the pointer's
 * use. The ownership recorded at construction is the only thing cleanup consults. It picks between
 * deleting the native object, removing one reference, freeing a weak-reference handle, or doing
 * nothing.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public class LcOpFindConditionFlags : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // A queued cleanup request for an eEXTERNAL handle throws, because that path must never see
      // externally owned objects.
      if(queue && ((NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpFindConditionFlags should be supressed for eEXTERNAL");
      }
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      // GC.KeepAlive stops the wrapper from being finalized between reading the raw pointer and
      // the native calls that use it.
      System.GC.KeepAlive(this);
      if(((void*)IntPtr.Zero != thisPtr))
      {
        NativeHandleOwnership hownership;
        hownership = NativeHandleImpl.GetOwnership(this);
        // eWRAPPER and eREF_COUNTED handles go to the release branch. eWEAK_REFERENCE frees only
        // the weak reference, and every other mode skips native release entirely.
        if(((NativeHandleOwnership.eWRAPPER != hownership) && (NativeHandleOwnership.eREF_COUNTED != hownership)))
        {
          if(((NativeHandleOwnership.eWEAK_REFERENCE == hownership)))
          {
            if(queue)
            {
              LcUWeakReferenceHandle* weakRefVar = (((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this))));
              if(((LcUWeakReferenceHandle*)default(LcUWeakReferenceHandle*) != weakRefVar))
              {
                // Zeroing the weak-reference slot first means the wrapper is never left pointing
                // at freed memory.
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
          // With queue set, one reference is dropped; otherwise the native object is deleted
          // outright.
          if(queue)
          {
            void* theHandlevar = ((void*)NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            NativeModule.RemoveReference((global::LcOpFindConditionFlags*)theHandlevar);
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
      // With the handle reset to zero, later cleanups find a null pointer and do nothing.
      NativeHandleImpl.SetHandle(this, newHandle);
      System.GC.KeepAlive(this);
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpFindConditionFlags(ref NativeHandleInit init) : 
            base(ref init)
    {
    }
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpFindConditionFlags result;
      result = new LcOpFindConditionFlags(ref reserved);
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
    public unsafe static new LcOpFindConditionFlags InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpFindConditionFlags result;
      global::LcOpFindConditionFlags* handlevar = ((global::LcOpFindConditionFlags*)handleIn.ToPointer());
      // Given a null pointer, the method returns null instead of creating a wrapper.
      if(((global::LcOpFindConditionFlags*)default(global::LcOpFindConditionFlags*) == handlevar))
      {
        return null;
      }
      NativeHandleInit initvar;
      initvar = new NativeHandleInit();
      initvar.NativePtr = ((void*)handlevar);
      // The pointer is wrapped without copying, so ownership and parent decide who frees it.
      initvar.Ownership = ownership;
      initvar.Source = parent;
      result = new LcOpFindConditionFlags(ref initvar);
      NativeHandleOwnership hownership;
      hownership = NativeHandleImpl.GetOwnership( result);
      return result;
    }

    internal unsafe global::LcOpFindConditionFlags* GetNativePtr()
    {
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      System.GC.KeepAlive(this);
      // After cleanup this returns a null pointer, since InternalCleanup resets the handle.
      return ((global::LcOpFindConditionFlags*)thisPtr);
    }
  }
}
