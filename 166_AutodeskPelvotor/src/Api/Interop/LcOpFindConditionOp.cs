/*
 * Manages a native find-condition-operator pointer through a managed NativeHandle, with cleanup
 * driven by the ownership mode chosen at creation. InternalFactory and InternalCreator produce
 * wrappers, GetNativePtr exposes the raw pointer, and InternalCleanup releases it. Depending on
 * ownership, cleanup deletes the native object, drops a reference, frees a weak reference, or
 * leaves an externally owned object in place. It then clears the stored handle.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  public class LcOpFindConditionOp : NativeHandle
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
    {
      // An externally owned handle must not be cleaned up through the queued path, and this check
      // throws if it is.
      if(queue && ((NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
      {
        throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpFindConditionOp should be supressed for eEXTERNAL");
      }
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      // KeepAlive keeps this wrapper alive until the raw pointer has been read, so finalization
      // cannot race the native calls.
      System.GC.KeepAlive(this);
      if(((void*)IntPtr.Zero != thisPtr))
      {
        NativeHandleOwnership hownership;
        hownership = NativeHandleImpl.GetOwnership(this);
        // Native release happens only for wrapper and ref-counted ownership. Weak references lose
        // only their weak-reference handle, and other modes are left alone.
        if(((NativeHandleOwnership.eWRAPPER != hownership) && (NativeHandleOwnership.eREF_COUNTED != hownership)))
        {
          if(((NativeHandleOwnership.eWEAK_REFERENCE == hownership)))
          {
            if(queue)
            {
              LcUWeakReferenceHandle* weakRefVar = (((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this))));
              if(((LcUWeakReferenceHandle*)default(LcUWeakReferenceHandle*) != weakRefVar))
              {
                // The weak-reference field is zeroed before the free, so no dangling
                // weak-reference pointer remains on the wrapper.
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
          // The queue flag chooses between removing one reference and deleting the object through
          // NativeModule.Delete.
          if(queue)
          {
            void* theHandlevar = ((void*)NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            NativeModule.RemoveReference((global::LcOpFindConditionOp*)theHandlevar);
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
      // The cleared handle turns a second cleanup into a no-op, since the null check above then
      // fails.
      NativeHandleImpl.SetHandle(this, newHandle);
      System.GC.KeepAlive(this);
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcOpFindConditionOp(ref NativeHandleInit init) : 
            base(ref init)
    {
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpFindConditionOp result;
      result = new LcOpFindConditionOp(ref reserved);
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
    public unsafe static new LcOpFindConditionOp InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      LcOpFindConditionOp result;
      global::LcOpFindConditionOp* handlevar = ((global::LcOpFindConditionOp*)handleIn.ToPointer());
      // A null incoming pointer returns null, so no wrapper exists for an absent native object.
      if(((global::LcOpFindConditionOp*)default(global::LcOpFindConditionOp*) == handlevar))
      {
        return null;
      }
      NativeHandleInit initvar;
      initvar = new NativeHandleInit();
      initvar.NativePtr = ((void*)handlevar);
      initvar.Ownership = ownership;
      // The given pointer is kept as is; ownership and the parent source determine its release.
      initvar.Source = parent;
      result = new LcOpFindConditionOp(ref initvar);
      NativeHandleOwnership hownership;
      hownership = NativeHandleImpl.GetOwnership( result);
      return result;
    }

    internal unsafe global::LcOpFindConditionOp* GetNativePtr()
    {
      void* thisPtr = ((void*)NativeHandleImpl.GetHandle(this));
      System.GC.KeepAlive(this);
      // Returns null once cleanup has reset the handle.
      return ((global::LcOpFindConditionOp*)thisPtr);
    }
  }
}
