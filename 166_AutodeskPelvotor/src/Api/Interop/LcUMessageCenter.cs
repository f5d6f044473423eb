/*
 * Wraps a native LcUMessageCenter pointer in a managed NativeHandle so it can be held and passed
 * back to native code. InternalFactory or InternalCreator builds the wrapper with an ownership
 * mode. InternalCleanup then deletes the native object, releases only its weak reference, or
 * leaves it alone according to that mode, and finally zeroes the handle. GetNativePtr exposes the
 * current raw pointer within the assembly and returns null once cleanup has run.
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
    public partial class LcUMessageCenter : NativeHandle
    {
        
        /// <summary>
        /// Owned and reference-counted objects are deleted, eWEAK_REFERENCE releases only the weak
        /// reference, and any other ownership frees nothing. The queue flag picks the
        /// InternalDelete path or the direct one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an eEXTERNAL wrapper throws before any reads, so the handle
            // stays set.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException("Internal error: !" + "Api::Interop::LcUMessageCenter should be supressed for eEXTERNAL");
            }
            global::LcUMessageCenter* handle = (global::LcUMessageCenter*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // With an already-zero handle, nothing is freed and only the final zeroing runs.
            if (handle != null)
            {
                Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                {
                    if (queue)
                    {
                        global::LcUMessageCenter.InternalDelete(handle);
                    }
                    else
                    {
                        // The handle is read again as an untyped pointer for global__op_delete,
                        // and the wrapper is kept reachable until that read is done.
                        void* pObj = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        global::LcUMessageCenter.global__op_delete(pObj, 1);
                    }
                }
                else if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* pWeakRefObj = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (pWeakRefObj != null)
                        {
                            // The stored weak reference is cleared first, so the wrapper never
                            // points at the weak-reference object after its deletion.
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
            // Whichever branch ran, the wrapper ends with a zero handle.
            Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            GC.KeepAlive(this);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUMessageCenter(ref Internal.ApiImplementation.NativeHandleInit init)
                    : base(ref init)
        {
        }
        
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUMessageCenter res = new LcUMessageCenter(ref reserved);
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
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcUMessageCenter InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null pointer yields null rather than a wrapper.
            global::LcUMessageCenter* _handle = (global::LcUMessageCenter*)handleIn.ToPointer();
            if (_handle == null)
            {
                return null;
            }
            Internal.ApiImplementation.NativeHandleInit init;
            // The parent handle is stored as the Source of the new wrapper, alongside the pointer
            // and ownership.
            init.NativePtr = _handle;
            init.Ownership = ownership;
            init.Source = parent;
            LcUMessageCenter res = new LcUMessageCenter(ref init);
            Internal.ApiImplementation.NativeHandleOwnership _tmp = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
        }
        
        internal unsafe global::LcUMessageCenter* GetNativePtr()
        {
            global::LcUMessageCenter* res = (global::LcUMessageCenter*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return res;
        }
    }
}
