/*
 * Wraps a reference-counted native material override and ties its release to a managed
 * NativeHandle. InternalCreator or InternalFactory builds the wrapper, and GetItem and HasColor
 * read from the native object. InternalCleanup gives the reference back, either queued or by an
 * immediate decrement, and then clears the handle. The class is partial, so further members can
 * sit in other declarations of it.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcOpMaterialOverride: NativeHandle
    {
        #region Internal functions
        /// <summary>
        /// When queue is true, release is deferred through LcOpMaterialOverrideQueueRelease; when
        /// it is false, the count is decremented at once. Queuing an eEXTERNAL wrapper throws
        /// InvalidOperationException, because this method never releases that kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // This check is NOT suppressed for Release|Any CPU. It must not be.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOpMaterialOverride should be supressed for eEXTERNAL");

            unsafe
            {
                // GC.KeepAlive after each GetHandle keeps the wrapper reachable until the raw
                // pointer has been read, so collection cannot start cleanup in the middle.
                void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                // With a null handle the switch is skipped, but the handle is still zeroed below,
                // so running cleanup twice releases nothing the second time.
                if(nativePtr != null)
                {
                    Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);

                    // Only eWRAPPER, eREF_COUNTED and eWEAK_REFERENCE reach a native call. Any
                    // other kind, eEXTERNAL included, leaves the native object alone.
                    switch(ownership)
                    {
                    case Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
                    case Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
                        if(queue)
                        {
                            void* handle = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                            NativeMethods.LcOpMaterialOverrideQueueRelease((global::LcOpMaterialOverride*)handle);
                        }
                        else
                        {
                            // The unqueued path re-reads the handle and checks it for null before
                            // calling LcOpMaterialOverrideDecRefCount with 1, rather than deleting
                            // the object outright.
                            global::LcOpMaterialOverride* handle = (global::LcOpMaterialOverride*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                            if(handle != null)
                            {
                                NativeMethods.LcOpMaterialOverrideDecRefCount(handle, 1);
                            }
                        }
                        break;

                    case Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
                        if(queue)
                        {
                            LcUWeakReferenceHandle*  handle = (LcUWeakReferenceHandle*)(Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                            if(handle != null)
                            {
                                // The weak reference is cleared before it is queued for release,
                                // so a repeated cleanup sees null and skips it.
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

                // This runs for every ownership kind, so after cleanup GetNativePtr returns null.
                Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new IntPtr(0)); GC.KeepAlive(this);
            }
        }
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpMaterialOverride(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpMaterialOverride result = new LcOpMaterialOverride(ref reserved);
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
        /// A null handleIn returns null and no wrapper is built. Otherwise the pointer, ownership
        /// kind and parent go into the init record for the constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpMaterialOverride InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpMaterialOverride result;
            global::LcOpMaterialOverride* pTempHandle = (global::LcOpMaterialOverride*)handleIn.ToPointer();
            if (null == pTempHandle)
            {
                return null;
            }
            else
            {
                Internal.ApiImplementation.NativeHandleInit init; init.NativePtr = pTempHandle; init.Ownership = ownership; init.Source = parent;
                result = new LcOpMaterialOverride(ref init);
                Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
            }

            return result;
        }

        internal unsafe global::LcOpMaterialOverride* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpMaterialOverride*)(nativePtr);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// This runs RuntimeChecks with false, where HasColor passes true.
        /// </summary>
        public unsafe ModelItem GetItem()
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            // Passes the handle pointer as a 64-bit value; the wrapper is passed as owner of the
            // returned item.
            ModelItem result = ModelItem.InternalCustomCreator(new IntPtr((void*)NativeMethods.LcOpMaterialOverrideGetItem((long)nativePtr)), this); GC.KeepAlive(this);
            return result;
        }
        /// <summary>
        /// This returns the native answer unchanged; the U1 attribute marshals it as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool HasColor()
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            bool result = NativeMethods.LcOpMaterialOverrideHasColor((global::LcOpMaterialOverride*)nativePtr); GC.KeepAlive(this);
            return result;
        }
        #endregion
    }
}

#pragma warning restore 1591
