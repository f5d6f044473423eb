/*
 * Wraps a native LcOpRmUtils object in a managed NativeHandle whose pointer, ownership mode and
 * weak reference live in NativeHandleImpl. Wrappers come from InternalFactory, which receives a
 * prepared init record, or InternalCreator, which builds one from a raw pointer, an ownership
 * value and a parent handle. GetNativePtr lets other code in this assembly read the stored
 * pointer. InternalCleanup tears the native side down according to ownership and the queue flag,
 * then zeroes the stored handle so the wrapper no longer points at native memory.
 */
using System;

namespace Autodesk.Pelvotor.Api.Interop
{

    /// <summary>
    /// Provides a number of helpful utility methods for use in run-time projects that interact with the API.
    /// </summary>
    public class LcOpRmUtils : NativeHandle
    {
        /// <internal/>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup is refused for eEXTERNAL ownership and throws
            // InvalidOperationException before anything is released or the handle is cleared.
            if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL ==
                      Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            { throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpRmUtils should be supressed for eEXTERNAL"); }
            // A zero handle skips all native work and goes straight to clearing, so running
            // cleanup a second time only rewrites the zero.
            if (null != (void*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)))
            {
                // Ownership values with no case here, such as eEXTERNAL on the non-queued path,
                // leave the native object alone and only clear the handle below.
                switch (Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
                {
                    case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
                    case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
                    {
                        // Wrapper and ref-counted ownership share one path: a queued cleanup calls
                        // Release on the native object, and a non-queued one frees its memory with
                        // delete, passing the native struct's size.
                        if (queue)
                        {
                            void* handle = ((global::LcOpRmUtils*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
                            // KeepAlive keeps this wrapper reachable until the pointer has been
                            // read, so it cannot be collected and finalized while its handle is
                            // still being used.
                            GC.KeepAlive(this);
                            ((global::LcOpRmUtils*)handle)->Release();
                        }
                        else
                        {
                            {
                                void* handle = ((global::LcOpRmUtils*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this)));
                                GC.KeepAlive(this);
                                delete(handle, unchecked((uint)sizeof(global::LcOpRmUtils)));

                            }
                        }
                        break;
                    }
                    case Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
                    {
                        // For a weak reference, a queued cleanup disposes the stored
                        // weak-reference handle itself, and a non-queued one hands the job to
                        // CleanupAnyWeakRef.
                        if (queue)
                        {
                            global::LcUWeakReferenceHandle* weak_ref = (global::LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                            if (null != weak_ref)
                            {
                                // The stored weak reference is set to zero before it is disposed,
                                // so a repeated cleanup finds null and does not dispose it twice.
                                Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
                                Autodesk.Pelvotor.Api.NativeHandle.sscDisposeOrFinalizeWeakReferenceHandle(weak_ref);
                            }
                        }
                        else
                        {
                            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                    }
                }

            }
            // Every path that returns normally ends here, after any native release, so the handle
            // is cleared only once the native object has been dealt with.
            System.IntPtr p = (System.IntPtr)0;
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, p);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Standard constructor taking initialisation information.
        /// </summary>
        /// <param name="init">Initialisation information
        /// supplied by native handle factory.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected LcOpRmUtils(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) :
            base(ref init)
        {
        }

        /// <summary>
        /// Static factory method for LcOpRmUtils instances.
        /// </summary>
        /// <remarks>
        /// Do not call directly - used internally by
        /// Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.Factory.
        /// </remarks>
        /// <param name="reserved">Initialisation information
        /// supplied by the framework.</param>
        /// <returns>New instance of LcOpRmUtils.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(
            ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            var ret = new LcOpRmUtils(ref reserved);
            Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
            return ret;
        }
        #region Method overrides

#pragma warning disable CS1591
        /// <summary>
        /// This wrapper always reports itself as writable.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return false; }
        }
#pragma warning restore CS1591
        #endregion // Method overrides

        #region Internal

        /// <summary>
        /// Builds a wrapper around a native pointer that already exists, recording the given
        /// ownership and keeping the parent as the init Source.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe LcOpRmUtils InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpRmUtils ret;
            global::LcOpRmUtils* p = (global::LcOpRmUtils*)handleIn.ToPointer();
            // A zero handle returns null rather than a wrapper, so callers must check the result.
            if (null == p)
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
            init.NativePtr = (void*)p;
            init.Ownership = ownership;
            init.Source = parent;
            ret = new LcOpRmUtils(ref init);
            Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        // Used internally in some implementations.
        internal unsafe global::LcOpRmUtils* GetNativePtr()
        {
            // The pointer is read without any check, so it may be null once InternalCleanup has
            // cleared the handle.
            var ret = (global::LcOpRmUtils*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return ret;
        }

        #endregion // Internal
    }
}
