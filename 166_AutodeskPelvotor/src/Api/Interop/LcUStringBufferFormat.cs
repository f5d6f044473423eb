/*
 * Wraps a native string-buffer-format object, and this file holds only the handle life cycle.
 * InternalCreator and InternalFactory build the wrapper from a NativeHandleInit, and GetNativePtr
 * hands the raw pointer to other code in the assembly. InternalCleanup releases the native object
 * according to the ownership kept by NativeHandleImpl, then zeroes the handle. GC.KeepAlive after
 * each handle read keeps the wrapper reachable while the raw pointer is used.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public unsafe class LcUStringBufferFormat : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUStringBufferFormat should be supressed for eEXTERNAL");
            }

            global::LcUStringBufferFormat* natPtr = (global::LcUStringBufferFormat*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null != natPtr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        global::LcUStringBufferFormat* thisPtr = (global::LcUStringBufferFormat*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUStringBufferFormat_freeWithDtor(thisPtr);
                    }
                    else
                    {
                        // The no-destructor path calls freeNoDtor directly, without a second null
                        // check.
                        global::LcUStringBufferFormat* thisPtr = (global::LcUStringBufferFormat*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUStringBufferFormat_freeNoDtor(thisPtr);
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // The stored weak handle is set to zero before it is destroyed, so a later
                        // cleanup finds null and skips the destroy.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (null != weakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, 0);
                            StaticsBlock.Api_Interop_LcUStringBufferFormat_ssz_weakHandle_Api_Interop_LcUStringBufferFormat_dtor_dtor(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            
            // Because the handle is zeroed unconditionally, calling cleanup twice frees the native
            // object at most once.
            IntPtr nullHandle = (IntPtr) 0;
            NativeHandleImpl.SetHandle(this, nullHandle);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUStringBufferFormat(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUStringBufferFormat wrapper = new LcUStringBufferFormat(ref reserved);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LcUStringBufferFormat InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUStringBufferFormat* natPtrIn = (global::LcUStringBufferFormat*) handleIn.ToPointer();
            if (null == natPtrIn)
            {
                return null;
            }
            
            NativeHandleInit init;
            init.NativePtr = natPtrIn;
            init.Ownership = ownership;
            init.Source = parent;
            LcUStringBufferFormat wrapper = new LcUStringBufferFormat(ref init);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        internal global::LcUStringBufferFormat* GetNativePtr()
        {
            global::LcUStringBufferFormat* retval = (global::LcUStringBufferFormat*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return retval;
        }
    }
}
