/*
 * Wraps a native component object in a managed handle and calls into it. InternalCreator or
 * InternalFactory build the wrapper from a NativeHandleInit. Each instance call reads the raw
 * pointer back from NativeHandleImpl, and InternalCleanup releases or detaches the native side
 * according to the ownership recorded for the handle. The stored handle is the only state and is
 * kept by NativeHandleImpl, not in fields here. Cleanup zeroes it, so later reads give a null
 * pointer, and every read is followed by GC.KeepAlive so the wrapper stays reachable while the raw
 * pointer is in use.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public unsafe class LcUComponent : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an externally owned object throws here, before anything is freed
            // or the handle is zeroed.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUComponent should be supressed for eEXTERNAL");
            }

            global::LcUComponent* natPtr = (global::LcUComponent*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null != natPtr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        global::LcUComponent* thisPtr = (global::LcUComponent*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUComponent_freeWithDtor(thisPtr);
                    }
                    else
                    {
                        global::LcUComponent* thisPtr = (global::LcUComponent*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUComponent_freeNoDtor(thisPtr);
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // The stored weak handle is cleared before it is destroyed, so the wrapper
                        // never keeps a pointer to a destroyed weak handle and a repeated cleanup
                        // finds null.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (null != weakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, null);
                            StaticsBlock.Api_Interop_LcUComponent_ssz_weakHandle_Api_Interop_LcUComponent_dtor_dtor(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            
            // Zeroing runs on every path that does not throw, including ownership kinds that freed
            // nothing.
            IntPtr nullHandle = (IntPtr) 0;
            NativeHandleImpl.SetHandle(this, nullHandle);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUComponent(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUComponent wrapper = new LcUComponent(ref reserved);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LcUComponent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUComponent* natPtrIn = (global::LcUComponent*) handleIn.ToPointer();
            if (null == natPtrIn)
            {
                return null;
            }
            
            NativeHandleInit init;
            init.NativePtr = natPtrIn;
            init.Ownership = ownership;
            init.Source = parent;
            LcUComponent wrapper = new LcUComponent(ref init);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        internal global::LcUComponent* GetNativePtr()
        {
            global::LcUComponent* retval = (global::LcUComponent*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Terminate()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcUComponent* thisptr = (global::LcUComponent*) NativeHandleImpl.GetHandle(this);
            // KeepAlive after the pointer read and again after the native call keeps the wrapper
            // reachable until the native call has returned.
            GC.KeepAlive(this);
            bool retval = StaticsBlock.Api_Interop_LcUComponent_terminate(thisptr);
            GC.KeepAlive(this);
            return retval;
        }

        public string GetName()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUComponent* thisptr = (global::LcUComponent*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // Takes the first 64-bit value stored in the native object and hands it to
            // MarshalFromAscii to build the managed string. The RuntimeChecks before it pass true,
            // whereas Terminate passes false.
            string retval = NativeHandleImpl.MarshalFromAscii(*(long*) thisptr);
            GC.KeepAlive(this);
            return retval;
        }
    }
}
