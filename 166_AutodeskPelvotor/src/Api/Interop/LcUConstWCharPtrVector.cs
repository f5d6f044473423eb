/*
 * Wraps a native LcUConstWCharPtrVector pointer in a managed NativeHandle so managed code can hold
 * it and pass it to native calls. A wrapper is built by InternalFactory from a prepared
 * NativeHandleInit, or by InternalCreator from a raw pointer, an ownership mode and a parent
 * handle. InternalCleanup uses the stored ownership to decide whether to delete the native object,
 * release only its weak reference, or free nothing. Unless its opening check throws, it ends by
 * zeroing the stored handle.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Diagnostics.Contracts;
using System.Dynamic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUConstWCharPtrVector : NativeHandle
    {
        
        /// <summary>
        /// Wrapper-owned and reference-counted objects are deleted, and weak-reference wrappers
        /// release only their weak-reference object. Any other ownership frees nothing. The queue
        /// flag chooses between the InternalDelete path and the direct global__op_delete or
        /// CleanupAnyWeakRef path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // An eEXTERNAL wrapper on the queued path is an internal error, so this throws before
            // anything is read or freed and the handle stays set.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException("Internal error: !" + "Api::Interop::LcUConstWCharPtrVector should be supressed for eEXTERNAL");
            }
            global::LcUConstWCharPtrVector* handle = (global::LcUConstWCharPtrVector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps the wrapper reachable until the raw pointer has been read from it, so the
            // wrapper cannot be collected while that pointer is in use.
            GC.KeepAlive(this);
            // A handle that is already zero, for example after an earlier cleanup, skips all
            // freeing and goes straight to zeroing.
            if (handle != null)
            {
                Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                {
                    if (queue)
                    {
                        global::LcUConstWCharPtrVector.InternalDelete(handle);
                    }
                    else
                    {
                        global::LcUConstWCharPtrVector* pObj = (global::LcUConstWCharPtrVector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        if (pObj != null)
                        {
                            global::LcUConstWCharPtrVector.global__op_delete(pObj, 1);
                        }
                    }
                }
                else if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* pWeakRefObj = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (pWeakRefObj != null)
                        {
                            // The stored weak reference is cleared before the weak-reference
                            // object is deleted, so the wrapper never holds a pointer to the freed
                            // object.
                            Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, System.IntPtr.Zero);
                            LcUWeakReferenceHandle.InternalDelete(pWeakRefObj);
                        }
                    }
                    else
                    {
                        Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // Zeroing the handle last, whichever branch ran, makes later GetNativePtr calls on
            // this wrapper return null.
            Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            GC.KeepAlive(this);
        }
        
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcUConstWCharPtrVector(ref Internal.ApiImplementation.NativeHandleInit init)
                    : base(ref init)
        {
        }
        
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUConstWCharPtrVector res = new LcUConstWCharPtrVector(ref reserved);
            Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
        }
        
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// A null pointer yields null rather than an empty wrapper. Otherwise the pointer,
        /// ownership and parent (kept as Source) are packed into a NativeHandleInit for the
        /// constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcUConstWCharPtrVector InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUConstWCharPtrVector* _handle = (global::LcUConstWCharPtrVector*)handleIn.ToPointer();
            if (_handle == null)
            {
                return null;
            }
            Internal.ApiImplementation.NativeHandleInit init;
            init.NativePtr = _handle;
            init.Ownership = ownership;
            init.Source = parent;
            LcUConstWCharPtrVector res = new LcUConstWCharPtrVector(ref init);
            Internal.ApiImplementation.NativeHandleOwnership _tmp = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
        }
        
        internal unsafe global::LcUConstWCharPtrVector* GetNativePtr()
        {
            global::LcUConstWCharPtrVector* res = (global::LcUConstWCharPtrVector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return res;
        }
    }
}
