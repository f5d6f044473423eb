using static NativeFunctions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// A handle abstraction for the LcURegistryHandle.
    /// </summary>
    public class LcURegistry : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A finalizer-queue cleanup of an eEXTERNAL handle means an external owner's object
            // would be released. That is treated as an internal error.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcURegistry should be supressed for eEXTERNAL");
            }

            // It is much more efficient to do the null-test against the native handle rather than the reference returned by GetNativePtr.
            global::LcURegistry* local_this = (global::LcURegistry*) NativeHandleImpl.GetHandle(this).ToPointer();
            // Pins the wrapper across the pointer read so finalization cannot clear the handle
            // before the null test.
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
                        global::LcURegistry* local_thisCopy = (global::LcURegistry*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        // On the finalizer thread, releasing one reference starts non-blocking
                        // deferred destruction.
                        ApiImpl.ApiDecRef(local_thisCopy);
                    } else {
                        // we are in the main thread , so do not call the dtor for the object because as soon as we return
                        // the automatic variable destructor will call AutoVariableBase::Finalize which will call AutoVariableBase::DoFinWork
                        // which will block until the destructor queue is processed.  Just Free the instance memory. 
                        // Do not initiate the deferred destruction process because it might destruct the handle we are trying to free.
                      // This is the only one we are going to free because after this we will zero the member variable in the wrapper that contains the pointer.

                        global::LcURegistry* local_thisCopy = (global::LcURegistry*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        // On the calling thread the memory is freed directly, because deferred
                        // destruction might block or destroy this same handle.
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
                            // The weak ref stored on the wrapper is zeroed first, then removed
                            // from the manager, so no dangling entry is left behind.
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

            // The handle is zeroed even when nothing was freed, so repeated cleanup or later use
            // sees null rather than a stale pointer.
            NativeHandleImpl.SetHandle(this, (IntPtr) 0);
            GC.KeepAlive(this); // do not let this go until after the native obj is deleted or this might be collected and the native memory freed out from under the native "this".
            return ;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcURegistry(ref NativeHandleInit init) : base(ref init)
        { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcURegistry ptr = new LcURegistry(ref reserved);
            // The result is discarded on purpose. The call validates ownership and may throw
            // before the wrapper escapes.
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
        public static unsafe LcURegistry InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                global::LcURegistry* pHandle = (global::LcURegistry*) handleIn.ToPointer();
                // A null native handle maps to a null wrapper.
                if (pHandle == null)
                    return null;
                NativeHandleInit reserved;
                reserved.NativePtr = pHandle;
                reserved.Ownership = ownership;
                reserved.Source = parent;
                LcURegistry ptr = new LcURegistry(ref reserved);
                NativeHandleImpl.GetOwnership(ptr); // undocumented side effect: checks that ownership is REF_COUNTED or LAST_CHANCE, may throw ArgumentException
                return ptr;
            }
        }

        internal unsafe global::LcURegistry* GetNativePtr()
        {
            IntPtr local_ptr = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return (global::LcURegistry*) local_ptr.ToPointer();
        }

        /// <summary>
        /// Returns the root directory under which registry-derived resource files are read.
        /// </summary>
        public static unsafe string GetInstallRoot()
        {
            // Static, so it needs no wrapper instance or RuntimeChecks. A new managed string is
            // built from the returned native characters.
            return new string(NativeFunctions.LcURegistry_ApiWrapperHandle_GetInstallRoot());
        }
        /// <summary>
        /// Returns the root directory under which registry-derived user resource files are read.
        /// </summary>
        public static unsafe string GetUserRoot()
        {
            // Same as GetInstallRoot, but for the per-user root.
            return new string(NativeFunctions.LcURegistry_ApiWrapperHandle_GetUserRoot());
        }
    }; // class LcURegistry
}; // namespace Autodesk.Pelvotor.Api.Interop
