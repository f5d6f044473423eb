/*
 * Base wrapper for a native vector of document pointers. It builds handles from native pointers,
 * tears them down by ownership kind, and forwards PushBack, Find and Reserve. Each of those three
 * runs runtime checks, reads this handle's native pointer, and passes it as an LcUVoidPtrVector*
 * to a native routine typed on that vector. A disposed document argument is rejected before it is
 * converted to a native pointer, and a null document becomes a null pointer. InternalCleanup
 * follows the same ownership switch as LcOwDocumentPtrVec but calls the base type's destroy and
 * release entry points.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    ///<summary>
    ///<para>(LcOwDocumentPtrVecBase) </para>
    ///<para>Usually LcOwDocumentPtrVecBase is wrapped in its subclass LcOwDocumentPtrVec instead; however, in certain circumstances an LcOwDocumentPtrVecBase may appear whose type is unknown.</para>
    ///</summary>

    public partial class LcOwDocumentPtrVecBase : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // A queued eEXTERNAL cleanup throws before the handle is read or changed.
            if ((queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOwDocumentPtrVecBase should be supressed for eEXTERNAL");
            }
            global::LcOwDocumentPtrVecBase* thisPtr = (global::LcOwDocumentPtrVecBase*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if ((null != thisPtr))
            {
                switch (NativeHandleImpl.GetOwnership(this))
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        // With queue set, both eWRAPPER and eREF_COUNTED vectors are destroyed at
                        // once; without it, one eUSER reference is released. For example, an
                        // eREF_COUNTED vector cleaned up with queue false takes the Release
                        // branch.
                        if (queue)
                        {
                            void* referenced = (void*)(NativeHandleImpl.GetHandle(this));
                            GC.KeepAlive(this);
                            Destroy_Api_Interop_LcOwDocumentPtrVecBase_Native((global::LcOwDocumentPtrVecBase*)referenced);
                        }
                        else
                        {
                            var pRefCounted = (global::LcOwDocumentPtrVecBase*)(NativeHandleImpl.GetHandle(this));
                            GC.KeepAlive(this);
                            if (pRefCounted != null)
                            {
                                Release_Api_Interop_LcOwDocumentPtrVecBase_Native(pRefCounted, RefCountReasons.eUSER);
                            }
                        }
                        break;
                    case NativeHandleOwnership.eEXTERNAL:
                        //Object is not owned so there is nothing to do.
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            // The weak reference slot is zeroed before the native weak handle is
                            // destroyed, so no stored value points at a freed handle.
                            LcUWeakReferenceHandle* weakRef_ = (LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this));
                            if (weakRef_ != null)
                            {
                                NativeHandleImpl.SetWeakRef(this, ((long)(System.IntPtr.Zero)));
                                DestroyWeakReferenceHandleNative(weakRef_);
                            }
                        }
                        else
                        {
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The handle is zeroed whatever the ownership, so a second cleanup finds a null
            // pointer and skips the switch.
            var newHandle_ = IntPtr.Zero;
            NativeHandleImpl.SetHandle(this, newHandle_);
            GC.KeepAlive(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOwDocumentPtrVecBase(ref NativeHandleInit init) : base(ref init) {}

        // Create a managed instance of the correct type, given the unmanaged pointer.
        // This is a hook used by the implementation of the NativeObjectFactory.
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var native = new LcOwDocumentPtrVecBase(ref reserved);
            NativeHandleImpl.GetOwnership(native); 
            return native;
        }

        public override bool IsReadOnly
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false;}
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOwDocumentPtrVecBase InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // Returning null for a null pointer means callers never receive a wrapper whose handle
            // is empty.
            var in__ = (global::LcOwDocumentPtrVecBase*)handleIn.ToPointer();
            if (null == in__)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)(in__);
            init.Ownership = ownership;
            init.Source = parent;
            var ret = new LcOwDocumentPtrVecBase(ref init);
            NativeHandleImpl.GetOwnership(ret); 
            return ret;
        }

        internal unsafe global::LcOwDocumentPtrVecBase* GetNativePtr()
        {
            global::LcOwDocumentPtrVecBase* ret = (global::LcOwDocumentPtrVecBase*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return ret;
        }

        public unsafe void PushBack(LcOwDocument x)
        {
            // This passes false to the check, as Reserve does; Find passes true.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOwDocumentPtrVecBase* thisNative = (global::LcOwDocumentPtrVecBase*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // A disposed document is rejected before its handle is read; a null document is
            // allowed and reaches native code as a null pointer.
            if (((null != x) && x.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'x' has been Disposed", "x");
            }
            global::LcOwDocument* aArgument_x = null;
            if ((null != x))
            {
                aArgument_x = (global::LcOwDocument*)(NativeHandleImpl.GetHandle(x));
            }
            // The vector pointer is cast to LcUVoidPtrVector*, the type the native routine takes,
            // and x is kept alive with this until the call returns.
            LcOwDocumentPtrVecBase_PushBack_LcOwDocumentRef((LcUVoidPtrVector*)(thisNative), aArgument_x);
            GC.KeepAlive(x);
            GC.KeepAlive(this);
        }
        public unsafe int Find(LcOwDocument to_find)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcOwDocumentPtrVecBase* thisNative = (global::LcOwDocumentPtrVecBase*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if (((null != to_find) && to_find.IsDisposed))
            {
                throw new System.ArgumentException("Argument 'to_find' has been Disposed", "to_find");
            }
            global::LcOwDocument* aArgument_to_find = null;
            if ((null != to_find))
            {
                aArgument_to_find = (global::LcOwDocument*)(NativeHandleImpl.GetHandle(to_find));
            }
            // The native int is returned unchanged; no managed translation is applied to a
            // not-found result.
            int ret = Find_LcOwDocumentRef((LcUVoidPtrVector*)(thisNative), aArgument_to_find);
            GC.KeepAlive(to_find);
            GC.KeepAlive(this);
            return ret;
        }
        public unsafe void Reserve(int n)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcOwDocumentPtrVecBase* thisNative = (global::LcOwDocumentPtrVecBase*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // n is passed unchanged, and zero or negative values are not checked on the managed
            // side.
            Reserve_Int((LcUVoidPtrVector*)(thisNative), n);
            GC.KeepAlive(n);
            GC.KeepAlive(this);
        }
    }
}
