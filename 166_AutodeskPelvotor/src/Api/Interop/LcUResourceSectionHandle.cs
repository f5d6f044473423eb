using static NativeFunctions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// A handle abstraction for the LcUResourceSectionHandle.
    /// </summary>
    public class LcUResourceSectionHandle : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A finalizer-queue cleanup must never reach a handle the native side owns
            // (eEXTERNAL). Such wrappers are expected to be kept out of the queue, so getting here
            // is an internal error rather than a case to handle.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcUResourceSectionHandle should be supressed for eEXTERNAL");
            }

            // It is much more efficient to do the null-test against the native handle rather than the reference returned by GetNativePtr.
            global::LcUResourceSectionHandle* local_this = (global::LcUResourceSectionHandle*) NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps the wrapper reachable until the raw pointer has been read, so a collection
            // cannot finalize it and clear the handle between the read and the null test.
            GC.KeepAlive(this);
            if (local_this != null)
            {
                NativeHandleOwnership local_ownership = NativeHandleImpl.GetOwnership(this);
                // Only eWRAPPER and eREF_COUNTED handles own a reference to release.
                // eWEAK_REFERENCE only detaches its weak ref, and any other ownership frees
                // nothing here.
                if (local_ownership == NativeHandleOwnership.eWRAPPER || local_ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    if (queue) {
                        // we are in the garbage collection thread so it is safe to destruct the object that we just abandoned.
                      // The dtor will call AutoVariableBase::Finalize which will call AutoVariableBase::DoFinWork
                        // which will kick off the deferred destruction process and return immediately without waiting for completion.
                        global::LcUResourceSectionHandle* local_thisCopy = (global::LcUResourceSectionHandle*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        // Dropping one reference hands the actual destruction to the native side's
                        // deferred process, which is the safe path on the finalizer thread.
                        ApiImpl.ApiDecRef(local_thisCopy);
                    } else {
                        // we are in the main thread , so do not call the dtor for the object because as soon as we return
                        // the automatic variable destructor will call AutoVariableBase::Finalize which will call AutoVariableBase::DoFinWork
                        // which will block until the destructor queue is processed.  Just Free the instance memory. 
                        // Do not initiate the deferred destruction process because it might destruct the handle we are trying to free.
                      // This is the only one we are going to free because after this we will zero the member variable in the wrapper that contains the pointer.

                        global::LcUResourceSectionHandle* local_thisCopy = (global::LcUResourceSectionHandle*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        // On the calling thread the memory is freed directly, without the deferred
                        // destructor, because that destructor could block on its own queue.
                        SetToNullAndDelete(local_thisCopy);
                    }
                }
                else if (local_ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        global::LcUWeakReferenceHandle* local_ptr = (global::LcUWeakReferenceHandle*) NativeHandleImpl.GetWeakRef(this);
                        if (local_ptr != null)
                        {
                            // The stored weak ref is cleared before it is removed from the
                            // manager, so this wrapper never keeps a pointer to a removed entry.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            global::WeakRefManager.RemoveWeakRef(local_ptr);
                        }
                    }
                    else
                    {
                        // Outside the finalizer queue the shared helper does the weak-ref teardown
                        // instead of the manual clear-then-remove used above.
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // The handle is zeroed on every path, including an already-null handle and unowned
            // ownerships. Later calls then see a null pointer instead of freed memory, and a
            // second cleanup does nothing.
            NativeHandleImpl.SetHandle(this, (IntPtr) 0);
            GC.KeepAlive(this); // do not let this go until after the native obj is deleted or this might be collected and the native memory freed out from under the native "this".
            return ;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUResourceSectionHandle(ref NativeHandleInit init) : base(ref init)
        { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcUResourceSectionHandle ptr = new LcUResourceSectionHandle(ref reserved);
            // The call is made only for its check, and its result is discarded. A bad ownership
            // throws here, before the new wrapper is returned.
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
        public static unsafe LcUResourceSectionHandle InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                global::LcUResourceSectionHandle* pHandle = (global::LcUResourceSectionHandle*) handleIn.ToPointer();
                // A null native pointer gives a null wrapper and never a wrapper around zero, so
                // callers must null-check the result.
                if (pHandle == null)
                    return null;
                NativeHandleInit reserved;
                reserved.NativePtr = pHandle;
                reserved.Ownership = ownership;
                reserved.Source = parent;
                LcUResourceSectionHandle ptr = new LcUResourceSectionHandle(ref reserved);
                NativeHandleImpl.GetOwnership(ptr); // undocumented side effect: checks that ownership is REF_COUNTED or LAST_CHANCE, may throw ArgumentException
                return ptr;
            }
        }

        /// <summary>
        /// The pointer is null once cleanup has run. Callers keep the wrapper alive until the
        /// native call that uses the pointer has returned.
        /// </summary>
        internal unsafe global::LcUResourceSectionHandle* GetNativePtr()
        {
            IntPtr local_ptr = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcUResourceSectionHandle*) local_ptr.ToPointer();
        }

#region Source
        /// <summary>
        /// Is this reference valid.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid()
        {
            // RuntimeChecks runs before any native call. The boolean differs between read calls
            // (true) and Next, which changes state (false).
            NativeHandleImpl.RuntimeChecks(this, true);
            System.Boolean local_ret;
            local_ret = NativeFunctions.LcUResourceSection_ApiWrapperHandle_IsValid(GetNativePtr());
            GC.KeepAlive(this);
            return local_ret;
        }
        /// <summary>
        /// Returns the directory that is currently being searched through.
        /// </summary>
        public unsafe LcUResourceSearchDir GetCurrentSearchDir()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            global::LcUResource.SearchDir tmpRet;
            tmpRet = NativeFunctions.LcUResourceSection_ApiWrapperHandle_GetCurrentSearchDir(GetNativePtr());
            GC.KeepAlive(this);
            // A straight numeric cast. The managed enum must keep the same underlying values as
            // the native SearchDir.
            var __ret = (LcUResourceSearchDir) tmpRet;
            return __ret;
        }
        /// <summary>
        /// Changes the current section to the one specified in the hierarchy list
        /// </summary>
        public unsafe void Next()
        {
            // Next advances the native section in place. That is why it passes false to
            // RuntimeChecks, where the read calls pass true.
            NativeHandleImpl.RuntimeChecks(this, false);
            NativeFunctions.LcUResourceSection_ApiWrapperHandle_Next(GetNativePtr());
            GC.KeepAlive(this);
        }
#endregion
    }; // class LcUResourceSectionHandle
}; // namespace Autodesk.Pelvotor.Api.Interop
