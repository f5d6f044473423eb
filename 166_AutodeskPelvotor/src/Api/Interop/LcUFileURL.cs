using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// A handle abstraction for the LcUFileURLHandle.
    /// </summary>
    public class LcUFileURL : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // eEXTERNAL handles belong to their outside owner and must never go through
            // finalizer-queue cleanup.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUFileURL should be supressed for eEXTERNAL");
            }

            // It is much more efficient to do the null-test against the native handle rather than the reference returned by GetNativePtr.
            global::LcUFileURL* local_this = (global::LcUFileURL*) NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps the wrapper alive until the raw handle has been read and tested.
            GC.KeepAlive(this);
            if (local_this != null)
            {
                NativeHandleOwnership local_ownership = NativeHandleImpl.GetOwnership(this);
                if (local_ownership == NativeHandleOwnership.eWRAPPER || local_ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    if (queue) {
                        // we are in the garbage collection thread so it is safe to destruct the object that we just abandoned.
                      // The dtor will call AutoVariableBase::Finalize which will call AutoVariableBase::DoFinWork
                        // which will kick off the deferred destruction process and return immediately without waiting for completion.
                        global::LcUFileURL* local_thisCopy = (global::LcUFileURL*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        // Releasing the reference on the finalizer thread leaves destruction to
                        // the native deferred process.
                        ApiImpl.ApiDecRef(local_thisCopy);
                    }
                    else
                    {
                        // leak rather than crash if we are in the main thread
                        NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                    }
                }
                else if (local_ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        global::LcUWeakReferenceHandle* local_ptr = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (local_ptr != null)
                        {
                            // The weak ref is cleared on the wrapper before it is removed from the
                            // manager.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            global::WeakRefManager.RemoveWeakRef(local_ptr);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // The handle is zeroed on every path, even the non-queue owned branch that frees
            // nothing, so the wrapper cannot reach that native object again.
            NativeHandleImpl.SetHandle(this, (IntPtr) 0);
            GC.KeepAlive(this); // do not let this go until after the native obj is deleted or this might be collected and the native memory freed out from under the native "this".
            return ;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUFileURL(ref NativeHandleInit init) : base(ref init)
        { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUFileURL ptr = new LcUFileURL(ref reserved);
            // Called for the ownership check alone. An invalid ownership throws before the wrapper
            // is returned.
            NativeHandleImpl.GetOwnership(ptr); // undocumented side effect: checks that ownership is REF_COUNTED or LAST_CHANCE, may throw ArgumentException
            return ptr;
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
        public static unsafe LcUFileURL InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                global::LcUFileURL* pHandle = (global::LcUFileURL*) handleIn.ToPointer();
                // A null handle gives a null wrapper, never a wrapper around zero.
                if (pHandle == null)
                    return null;
                NativeHandleInit reserved;
                reserved.NativePtr = pHandle;
                reserved.Ownership = ownership;
                reserved.Source = parent;
                LcUFileURL ptr = new LcUFileURL(ref reserved);
                NativeHandleImpl.GetOwnership(ptr); // undocumented side effect: checks that ownership is REF_COUNTED or LAST_CHANCE, may throw ArgumentException
                return ptr;
            }
        }

        internal unsafe global::LcUFileURL* GetNativePtr()
        {
            IntPtr local_ptr = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcUFileURL*) local_ptr.ToPointer();
        }
    }; // class LcUFileURL
}; // namespace Autodesk.Pelvotor.Api.Interop
