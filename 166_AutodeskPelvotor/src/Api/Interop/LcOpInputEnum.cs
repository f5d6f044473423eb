/*
 * Wraps a native LcOpInputEnum pointer in a managed NativeHandle and decides how that pointer is
 * released. Wrappers come from two places: InternalCreator turns a raw pointer, an ownership kind
 * and a parent into an instance, and InternalFactory takes an init record that is already filled
 * in. InternalCleanup reads the stored ownership kind to choose between queued release, immediate
 * deletion and weak-reference cleanup, and then clears the stored handle. GetNativePtr hands the
 * typed pointer to other interop code.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpInputEnum: NativeHandle
    {
        #region Internal functions
        /// <summary>
        /// When queue is true, release is deferred through the native queue functions; when it is
        /// false, the object is released on the spot. Asking to queue an eEXTERNAL handle throws
        /// InvalidOperationException before anything is read or released.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // This check is NOT suppressed for Release|Any CPU. It must not be.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOpInputEnum should be supressed for eEXTERNAL");

            unsafe
            {
                // GC.KeepAlive keeps this wrapper reachable until the pointer has been read, so
                // collection cannot run cleanup part way through. Each GetHandle call below is
                // paired with it in the same way.
                void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                // A null handle means there is nothing to release, for example on a second cleanup
                // after the handle was cleared. In that case the switch is skipped, but the handle
                // is still zeroed at the end.
                if(nativePtr != null)
                {
                    Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);

                    // Only eWRAPPER, eREF_COUNTED and eWEAK_REFERENCE lead to a native call.
                    // eEXTERNAL and any other kind fall out of the switch with nothing released.
                    switch(ownership)
                    {
                    case Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
                    case Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
                        if(queue)
                        {
                            void* handle = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                            NativeMethods.LcOpInputEnumQueueRelease((global::LcOpInputEnum*)handle);
                        }
                        else
                        {
                            void* handle = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                            // The unqueued path for owned handles calls Delete with the flag 1
                            // rather than decrementing a reference count.
                            NativeMethods.Delete(handle, 1);
                        }
                        break;

                    case Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
                        if(queue)
                        {
                            LcUWeakReferenceHandle*  handle = (LcUWeakReferenceHandle*)(Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                            if(handle != null)
                            {
                                // The stored weak reference is cleared before the queued release,
                                // so a later cleanup finds null and does not queue it a second
                                // time.
                                Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0);
                                {
                                    NativeMethods.LcUWeakReferenceHandleQueueRelease(handle);
                                }
                            }
                        }
                        else
                        {
                            Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                    }
                }

                // This runs for every ownership kind, including when nothing was released.
                // Afterwards the wrapper holds a zero handle, and GetNativePtr yields null.
                Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new IntPtr(0)); GC.KeepAlive(this);
            }
        }
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpInputEnum(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpInputEnum result = new LcOpInputEnum(ref reserved);
            Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);

            return result;
        }
        #endregion

        #region Public partial classes

        #region Public properties
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion
        #endregion

        #region Internal methods

        /// <summary>
        /// A null handleIn returns null instead of an empty wrapper. Otherwise the pointer,
        /// ownership kind and parent are packed into the init record that the constructor receives.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpInputEnum InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpInputEnum result;
            global::LcOpInputEnum* pTempHandle = (global::LcOpInputEnum*)handleIn.ToPointer();
            if (null == pTempHandle)
            {
                return null;
            }
            else
            {
                Internal.ApiImplementation.NativeHandleInit init; init.NativePtr = pTempHandle; init.Ownership = ownership; init.Source = parent;
                result = new LcOpInputEnum(ref init);
                Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
            }

            return result;
        }

        /// <summary>
        /// Unlike the public methods in this namespace, this runs no RuntimeChecks and no null
        /// check, so it returns null once cleanup has cleared the handle.
        /// </summary>
        internal unsafe global::LcOpInputEnum* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpInputEnum*)(nativePtr);
        }
        #endregion
    }
}

#pragma warning restore 1591
