/*
 * Wraps a native string object and exposes static calls that set up and tear down native string
 * support. The instance side only manages the handle: it is built from a NativeHandleInit, read
 * through NativeHandleImpl, and released by InternalCleanup according to the recorded ownership,
 * after which the handle is zeroed. The static members hold no managed state and forward straight
 * to native code.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public unsafe class LcUString : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUString should be supressed for eEXTERNAL");
            }

            global::LcUString* natPtr = (global::LcUString*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            if (null != natPtr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                {
                    if (queue)
                    {
                        global::LcUString* thisPtr = (global::LcUString*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        StaticsBlock.Api_Interop_LcUString_freeWithDtor(thisPtr);
                    }
                    else
                    {
                        // The no-destructor path reads the handle again and checks it for null
                        // before calling compFreeNoDtor with a fixed second argument of 1. The
                        // destructor path above has no such check.
                        global::LcUString* thisPtr = (global::LcUString*) NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        if (null != thisPtr)
                        {
                            StaticsBlock.Api_Interop_LcUString_compFreeNoDtor(thisPtr, 1u);
                        }
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // Clearing the wrapper's weak handle before destroying it leaves a
                        // repeated cleanup with null, so the destroy runs at most once per weak
                        // handle.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (null != weakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, 0);
                            StaticsBlock.Api_Interop_LcUString_ssz_weakHandle_Api_Interop_LcUString_dtor_dtor(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            
            // Zeroing happens on every non-throwing path, so a second InternalCleanup sees a null
            // handle and skips all freeing.
            IntPtr nullHandle = (IntPtr) 0;
            NativeHandleImpl.SetHandle(this, nullHandle);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUString(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUString wrapper = new LcUString(ref reserved);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static LcUString InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcUString* natPtrIn = (global::LcUString*) handleIn.ToPointer();
            if (null == natPtrIn)
            {
                return null;
            }
            
            NativeHandleInit init;
            init.NativePtr = natPtrIn;
            init.Ownership = ownership;
            init.Source = parent;
            LcUString wrapper = new LcUString(ref init);
            NativeHandleImpl.GetOwnership(wrapper);
            return wrapper;
        }

        internal global::LcUString* GetNativePtr()
        {
            global::LcUString* retval = (global::LcUString*) NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return retval;
        }

        /// <summary>
        /// The three static calls act on no instance, so they work whether or not any LcUString
        /// wrapper exists.
        /// </summary>
        public static void Initialise()
        {
            StaticsBlock.Api_Interop_LcUString_initialise();
        }

        public static void Terminate()
        {
            StaticsBlock.Api_Interop_LcUString_terminate();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            // Reports the native flag directly; no initialisation state is cached on the managed
            // side.
            return StaticsBlock.Api_Interop_LcUString_isInitialised();
        }
    }
}
