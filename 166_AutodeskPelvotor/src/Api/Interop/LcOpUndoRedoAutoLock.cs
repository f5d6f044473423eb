/*
 * Holds a native LcOpUndoRedoAutoLock pointer and controls when it is released. Apart from
 * creation, typed pointer access and cleanup, the class exposes no operations, so the wrapper's
 * lifetime is its whole interface. InternalCleanup follows the same ownership rules as
 * LcOpMaterialOverride: an owned handle is queued for release or has its count decremented at
 * once, a weak reference is released, an external handle is left alone, and the handle is zeroed
 * afterwards.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpUndoRedoAutoLock: NativeHandle
    {
        #region Internal functions
        /// <summary>
        /// Passing queue as true defers release through LcOpUndoRedoAutoLockQueueRelease, and false
        /// decrements immediately. Queuing an eEXTERNAL wrapper throws, because this method never
        /// releases that kind.
        /// </summary>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // This check is NOT suppressed for Release|Any CPU. It must not be.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOpUndoRedoAutoLock should be supressed for eEXTERNAL");

            unsafe
            {
                // GC.KeepAlive after GetHandle keeps the wrapper reachable until the pointer has
                // been read, so collection cannot start cleanup halfway through this method.
                void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                // A null handle skips every release step, but the handle is still zeroed below.
                // This makes a repeated cleanup do nothing.
                if(nativePtr != null)
                {
                    Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);

                    // Only eWRAPPER, eREF_COUNTED and eWEAK_REFERENCE lead to a native call.
                    // eEXTERNAL and any other kind fall through unchanged.
                    switch(ownership)
                    {
                    case Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER:
                    case Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED:
                        if(queue)
                        {
                            void* handle = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                            NativeMethods.LcOpUndoRedoAutoLockQueueRelease((global::LcOpUndoRedoAutoLock*)handle);
                        }
                        else
                        {
                            // The unqueued path re-reads the handle and checks it for null before
                            // calling LcOpUndoRedoAutoLockDecRefCount with 1.
                            global::LcOpUndoRedoAutoLock* handle = (global::LcOpUndoRedoAutoLock*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
                            if(handle != null)
                            {
                                NativeMethods.LcOpUndoRedoAutoLockDecRefCount(handle, 1);
                            }
                        }
                        break;

                    case Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE:
                        if(queue)
                        {
                            LcUWeakReferenceHandle*  handle = (LcUWeakReferenceHandle*)(Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this));
                            if(handle != null)
                            {
                                // The stored weak reference is cleared before the queued release,
                                // so a second cleanup finds null and does not queue it again.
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

                // This runs for every ownership kind, whether or not anything was released, so
                // afterwards GetNativePtr returns null.
                Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, new IntPtr(0)); GC.KeepAlive(this);
            }
        }
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpUndoRedoAutoLock(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpUndoRedoAutoLock result = new LcOpUndoRedoAutoLock(ref reserved);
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
        /// A null handleIn returns null rather than a wrapper around nothing. Otherwise the
        /// pointer, ownership kind and parent are passed to the constructor through the init
        /// record.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpUndoRedoAutoLock InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOpUndoRedoAutoLock result;
            global::LcOpUndoRedoAutoLock* pTempHandle = (global::LcOpUndoRedoAutoLock*)handleIn.ToPointer();
            if (null == pTempHandle)
            {
                return null;
            }
            else
            {
                Internal.ApiImplementation.NativeHandleInit init; init.NativePtr = pTempHandle; init.Ownership = ownership; init.Source = parent;
                result = new LcOpUndoRedoAutoLock(ref init);
                Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
            }

            return result;
        }

        /// <summary>
        /// This runs no RuntimeChecks and no null check; it returns the stored handle cast to the
        /// native lock type.
        /// </summary>
        internal unsafe global::LcOpUndoRedoAutoLock* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpUndoRedoAutoLock*)(nativePtr);
        }
        #endregion
    }
}

#pragma warning restore 1591
