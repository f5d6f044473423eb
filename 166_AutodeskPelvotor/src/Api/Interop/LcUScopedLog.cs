/*
 * Wraps a native scoped-log object and offers nothing beyond its life cycle: construction from a
 * NativeHandleInit, access to the raw pointer, and release. InternalCleanup chooses the release
 * path from the ownership recorded by NativeHandleImpl, then zeroes the stored handle so a second
 * cleanup does nothing. GC.KeepAlive follows each handle read so the wrapper stays reachable while
 * its raw pointer is in use.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public unsafe class LcUScopedLog : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUScopedLog should be supressed for eEXTERNAL");
            }

            global::LcUScopedLog* natPtr = (global::LcUScopedLog*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null != natPtr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        global::LcUScopedLog* thisPtr = (global::LcUScopedLog*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUScopedLog_freeWithDtor(thisPtr);
                    }
                    else
                    {
                        // Unlike the destructor path, this path re-reads the handle and checks it
                        // for null again. It then calls compFreeNoDtor with a fixed second
                        // argument of 1.
                        global::LcUScopedLog* thisPtr = (global::LcUScopedLog*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        if (null != thisPtr)
                        {
                            StaticsBlock.Api_Interop_LcUScopedLog_compFreeNoDtor(thisPtr, 1u);
                        }
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // The weak handle is detached from the wrapper before it is destroyed, so
                        // no later call can reach a destroyed weak handle through this wrapper.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (null != weakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, 0);
                            StaticsBlock.Api_Interop_LcUScopedLog_ssz_weakHandle_Api_Interop_LcUScopedLog_dtor_dtor(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            
            // The handle is zeroed even when the ownership kind freed nothing, so GetNativePtr
            // returns null from then on.
            IntPtr nullHandle = (IntPtr) 0;
            NativeHandleImpl.SetHandle(this, nullHandle);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUScopedLog(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUScopedLog wrapper = new LcUScopedLog(ref reserved);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LcUScopedLog InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUScopedLog* natPtrIn = (global::LcUScopedLog*) handleIn.ToPointer();
            if (null == natPtrIn)
            {
                return null;
            }
            
            NativeHandleInit init;
            init.NativePtr = natPtrIn;
            init.Ownership = ownership;
            init.Source = parent;
            LcUScopedLog wrapper = new LcUScopedLog(ref init);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        internal global::LcUScopedLog* GetNativePtr()
        {
            global::LcUScopedLog* retval = (global::LcUScopedLog*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return retval;
        }
    }
}
