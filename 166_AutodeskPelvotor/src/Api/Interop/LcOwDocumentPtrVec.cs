/*
 * Derived wrapper for a native document pointer vector, adding its own cleanup and typed creation
 * on top of LcOwDocumentPtrVecBase. InternalCleanup uses the queue flag and the handle's ownership
 * to choose between destroying the native vector, releasing one user reference, dropping a weak
 * reference, or doing nothing, and then clears the handle. InternalFactory, InternalCreator and
 * GetNativePtr hide the base versions with new, so calls through this type build and return
 * LcOwDocumentPtrVec rather than the base type.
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
    ///<para>(LcOwDocumentPtrVec)</para>
    ///</summary>

    public partial class LcOwDocumentPtrVec : LcOwDocumentPtrVecBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // A queued cleanup of an eEXTERNAL vector is treated as an internal error; the throw
            // comes before any native call or handle change.
            if ((queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOwDocumentPtrVec should be supressed for eEXTERNAL");
            }
            global::LcOwDocumentPtrVec* thisPtr = (global::LcOwDocumentPtrVec*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // A handle already cleared to zero skips all native work, so a repeated cleanup only
            // stores zero again.
            if ((null != thisPtr))
            {
                switch (NativeHandleImpl.GetOwnership(this))
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        // With queue set, both owned kinds are destroyed outright; direct cleanup
                        // instead releases one eUSER reference.
                        if (queue)
                        {
                            void* referenced = (void*)(NativeHandleImpl.GetHandle(this));
                            GC.KeepAlive(this);
                            Destroy_Api_Interop_LcOwDocumentPtrVec_Native((global::LcOwDocumentPtrVec*)referenced);
                        }
                        else
                        {
                            var pRefCounted = (global::LcOwDocumentPtrVec*)(NativeHandleImpl.GetHandle(this));
                            GC.KeepAlive(this);
                            if (pRefCounted != null)
                            {
                                Release_Api_Interop_LcOwDocumentPtrVec_Native(pRefCounted, RefCountReasons.eUSER);
                            }
                        }
                        break;
                    case NativeHandleOwnership.eEXTERNAL:
                        //Object is not owned so there is nothing to do.
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            // The stored weak reference is zeroed before its native handle is
                            // destroyed, so the wrapper never keeps a pointer to a freed handle; a
                            // weak reference that is already zero is skipped.
                            LcUWeakReferenceHandle* weakRef_ = (LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this));
                            if (weakRef_ != null)
                            {
                                NativeHandleImpl.SetWeakRef(this, ((long)(System.IntPtr.Zero)));
                                DestroyWeakReferenceHandleNative(weakRef_);
                            }
                        }
                        else
                        {
                            // Direct cleanup leaves weak reference teardown to NativeHandleImpl.
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                    default:
                        break;
                }
            }
            // Clearing the handle after the switch makes later GetNativePtr calls return null
            // instead of the released pointer.
            var newHandle_ = IntPtr.Zero;
            NativeHandleImpl.SetHandle(this, newHandle_);
            GC.KeepAlive(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOwDocumentPtrVec(ref NativeHandleInit init) : base(ref init) {}

        // Create a managed instance of the correct type, given the unmanaged pointer.
        // This is a hook used by the implementation of the NativeObjectFactory.
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var native = new LcOwDocumentPtrVec(ref reserved);
            NativeHandleImpl.GetOwnership(native); 
            return native;
        }

        public override bool IsReadOnly
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false;}
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe new LcOwDocumentPtrVec InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null pointer returns null; otherwise ownership and parent go into the init record
            // unchanged.
            var in__ = (global::LcOwDocumentPtrVec*)handleIn.ToPointer();
            if (null == in__)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)(in__);
            init.Ownership = ownership;
            init.Source = parent;
            var ret = new LcOwDocumentPtrVec(ref init);
            NativeHandleImpl.GetOwnership(ret); 
            return ret;
        }

        internal unsafe new global::LcOwDocumentPtrVec* GetNativePtr()
        {
            global::LcOwDocumentPtrVec* ret = (global::LcOwDocumentPtrVec*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return ret;
        }
    }
}
