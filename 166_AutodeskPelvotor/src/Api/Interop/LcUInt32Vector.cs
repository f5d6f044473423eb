/*
 * Wraps a native LcUInt32Vector in a managed NativeHandle and forwards vector operations to it:
 * lookup, indexed read, copy, resize, reserve, append, swap and compare. InternalFactory and
 * InternalCreator build wrappers, and InternalCleanup releases the native side according to the
 * stored ownership before zeroing the handle. Each operation first runs
 * NativeHandleImpl.RuntimeChecks on this wrapper, then reads the raw pointer and calls the
 * matching impl_ function. GC.KeepAlive keeps every wrapper involved reachable until the native
 * call returns. Operations that take another vector check it for null and disposal before reading
 * its pointer.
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
    public partial class LcUInt32Vector : NativeHandle
    {
        
        /// <summary>
        /// Deletes wrapper-owned or reference-counted native vectors, releases only the weak
        /// reference for eWEAK_REFERENCE, and frees nothing for other ownerships. The queue flag
        /// selects InternalDelete or the direct delete path.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an eEXTERNAL wrapper throws before anything is freed, leaving
            // the handle set.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException("Internal error: !" + "Api::Interop::LcUInt32Vector should be supressed for eEXTERNAL");
            }
            global::LcUInt32Vector* handle = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // An already-zero handle skips all freeing and just rewrites zero below.
            if (handle != null)
            {
                Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                {
                    if (queue)
                    {
                        global::LcUInt32Vector.InternalDelete(handle);
                    }
                    else
                    {
                        global::LcUInt32Vector* pObj = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        if (pObj != null)
                        {
                            global::LcUInt32Vector.global__op_delete(pObj, 1);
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
                            // Clearing the stored weak reference before deleting it means the
                            // wrapper never keeps a pointer to the freed weak-reference object.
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
            // After this, GetNativePtr returns null for this wrapper.
            Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            GC.KeepAlive(this);
        }
        
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcUInt32Vector(ref Internal.ApiImplementation.NativeHandleInit init)
                    : base(ref init)
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUInt32Vector res = new LcUInt32Vector(ref reserved);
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
        /// Returns null for a null pointer. Otherwise it stores the pointer, ownership and parent
        /// (as Source) in a NativeHandleInit and constructs the wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcUInt32Vector InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUInt32Vector* _handle = (global::LcUInt32Vector*)handleIn.ToPointer();
            if (_handle == null)
            {
                return null;
            }
            Internal.ApiImplementation.NativeHandleInit init;
            init.NativePtr = _handle;
            init.Ownership = ownership;
            init.Source = parent;
            LcUInt32Vector res = new LcUInt32Vector(ref init);
            Internal.ApiImplementation.NativeHandleOwnership _tmp = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
        }
        
        internal unsafe global::LcUInt32Vector* GetNativePtr()
        {
            global::LcUInt32Vector* res = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return res;
        }
        
        public unsafe int Find(int to_find)
        {
            // Passes true, as ItemAt and Compare do. The operations that change the vector
            // (SetFrom, SetSize, Reserve, PushBack, Swap) pass false.
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // The result comes straight from impl_Find; this method adds no not-found value or
            // range handling of its own.
            int res = global::LcUInt32Vector.impl_Find(_this, to_find);
            GC.KeepAlive(to_find);
            GC.KeepAlive(this);
            return res;
        }
        
        public unsafe int ItemAt(int index)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // The index is passed through without a managed bounds test, so impl_ItemAt alone
            // decides what an out-of-range index does.
            int res = global::LcUInt32Vector.impl_ItemAt(_this, index);
            GC.KeepAlive(index);
            GC.KeepAlive(this);
            return res;
        }
        
        public unsafe void SetFrom(LcUInt32Vector x)
        {
            // The checks on this wrapper run before x is examined, so a failure there wins over a
            // null or disposed argument.
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // A null or disposed x throws an argument exception before any native call, so this
            // vector is left unchanged.
            if ((null == ((NativeHandle)x)))
            {
                throw new System.ArgumentNullException("x", "Argument 'x' is null");
            }
            if (((object)x != null) && x.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'x' has been Disposed", "x");
            }
            global::LcUInt32Vector* _x = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(x).ToPointer();
            // Copies the contents of x into this vector through the native call. Both wrappers are
            // then kept alive until it has returned.
            global::LcUInt32Vector.impl_SetFrom(_this, _x);
            GC.KeepAlive(x);
            GC.KeepAlive(this);
        }
        
        public unsafe void SetSize(int size)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // The size is handed over unchanged; what a negative or very large value does is up to
            // impl_SetSize.
            global::LcUInt32Vector.impl_SetSize(_this, size);
            GC.KeepAlive(size);
            GC.KeepAlive(this);
        }
        
        public unsafe void Reserve(int n)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // Passes n to the native vector unchanged; nothing here checks it.
            global::LcUInt32Vector.impl_Reserve(_this, n);
            GC.KeepAlive(n);
            GC.KeepAlive(this);
        }
        
        public unsafe void PushBack(int x)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // Appends x at the native side; no managed count is kept, so size queries must go to
            // the native vector.
            global::LcUInt32Vector.impl_PushBack(_this, x);
            GC.KeepAlive(x);
            GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Exchanges contents with x at the native level, so both wrappers stay valid but each now
        /// refers to the other's former data.
        /// </summary>
        public unsafe void Swap(LcUInt32Vector x)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // Like SetFrom, both argument checks run before any native state is touched.
            if ((null == ((NativeHandle)x)))
            {
                throw new System.ArgumentNullException("x", "Argument 'x' is null");
            }
            if (((object)x != null) && x.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'x' has been Disposed", "x");
            }
            global::LcUInt32Vector* _x = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(x).ToPointer();
            global::LcUInt32Vector.impl_Swap(_this, _x);
            GC.KeepAlive(x);
            GC.KeepAlive(this);
        }
        
        public unsafe int Compare(LcUInt32Vector to)
        {
            // Compare only reads both vectors, so it uses the same check flag as Find and ItemAt.
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUInt32Vector* _this = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            if ((null == ((NativeHandle)to)))
            {
                throw new System.ArgumentNullException("to", "Argument 'to' is null");
            }
            if (((object)to != null) && to.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'to' has been Disposed", "to");
            }
            global::LcUInt32Vector* _to = (global::LcUInt32Vector*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(to).ToPointer();
            // The int comes straight from impl_Compare; its sign convention is defined natively,
            // not here.
            int res = global::LcUInt32Vector.impl_Compare(_this, _to);
            GC.KeepAlive(to);
            GC.KeepAlive(this);
            return res;
        }
    }
}
