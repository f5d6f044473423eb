/*
 * Wraps native LcLPickTypes and LcLPickResultTypes pointers as NativeHandle subclasses so managed
 * code can hold them and release them according to who owns them. A wrapper comes from
 * InternalCreator, which turns a raw pointer, an ownership value and a parent into a
 * NativeHandleInit, or from InternalFactory, which takes a ready NativeHandleInit. InternalCleanup
 * reads the stored handle and ownership. It releases owned objects either through a queued routine
 * or at once through Module1.delete, releases only the weak-reference handle for weak references,
 * and then zeroes the stored handle. GetNativePtr hands the stored handle back as a typed pointer
 * for internal callers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop

{
    /// <summary>
    /// Provides a .NET representation of a C++ LcLPickTypes object.
    /// </summary>
    public class LcLPickTypes : NativeHandle
    {
        #region NativeHandle subclass implementation

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(
          [MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an eEXTERNAL handle throws before anything is released, so
            // externally owned wrappers must never reach the queued path.
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcLPickTypes should be supressed for eEXTERNAL");
                }
            }
            // Each handle read is followed by GC.KeepAlive so the wrapper stays reachable until
            // the read completes and cannot be finalized partway through the call.
            var rawObjPtr = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // A zero handle skips all release work but still reaches the reset below, so a second
            // cleanup call releases nothing again.
            if (rawObjPtr != IntPtr.Zero) {
                var own = NativeHandleImpl.GetOwnership(this);
                // Wrapper and ref-counted ownership are released the same way here; eEXTERNAL and
                // any value other than eWEAK_REFERENCE match no branch and release nothing.
                if (NativeHandleOwnership.eWRAPPER == own || NativeHandleOwnership.eREF_COUNTED == own)
                {
                if (queue)
                {
                    var queuedPtr = NativeHandleImpl.GetHandle(this);
                    GC.KeepAlive(this) ;
                    // The queued release goes through NativeFunctions.sor rather than delete, so the
                    // object is not deleted on this thread here.
                    NativeFunctions.sor((global::LcLPickTypes*)queuedPtr);
                }
                else 
                {
                    var value = NativeHandleImpl.GetHandle(this);
                    GC.KeepAlive(this);
                    // The non-queued path releases the native object immediately on the calling
                    // thread.
                    Module1.delete((void*)value, 1);
                }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == own) 
                {
                    // For a weak reference the native object itself is left alone and only the
                    // weak-reference handle is released.
                    if (queue) {
                        var pWeakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (pWeakRef != null) {
                            // The stored weak reference is cleared to 0 before ssz runs, so a
                            // repeated cleanup sees null and does not pass the same handle again.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            NativeFunctions.ssz(pWeakRef);
                        }
                    }
                    else {
                      // The non-queued path leaves the weak-reference release to
                      // CleanupAnyWeakRef.
                      NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // Every cleanup that does not throw ends here, so GetNativePtr returns null
            // afterwards.
            var nativePtr = default(IntPtr);
            NativeHandleImpl.SetHandle(this, nativePtr);
            GC.KeepAlive(this);
        }

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Internal use only, performance matters here.
        protected LcLPickTypes(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Internal use only, performance matters here.
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Unlike InternalCreator, this path has no null-pointer check and always returns a new
            // wrapper built from the caller's init.
            var newHandle = new LcLPickTypes(ref reserved);
            var ownership = NativeHandleImpl.GetOwnership(newHandle);
            return newHandle;
        }

        /// <summary>
        /// Gets a value that indicates whether this instance is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            // This wrapper never reports itself as read only.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcLPickTypes InternalCreator(IntPtr handleIn
          , NativeHandleOwnership ownership
          , NativeHandle parent)
        {
            // A null pointer yields null rather than an empty wrapper, so callers must check the
            // result.
            var gcHandle = (global::LcLPickTypes*)handleIn.ToPointer();
            if(gcHandle == null)
            {
                return null;
            }
            var init = new NativeHandleInit();
            init.NativePtr = gcHandle;
            init.Ownership = ownership;
            // The parent handle is stored as Source on the new wrapper.
            init.Source = parent;
            var retVal = new LcLPickTypes(ref init);
            var retOwnership = NativeHandleImpl.GetOwnership(retVal);
            return retVal;
        }

        #endregion

  
    #region Internal members
    /// <summary>
    /// Gives internal code the raw native pointer; it is null once InternalCleanup has run.
    /// </summary>
    internal unsafe global::LcLPickTypes* GetNativePtr()
    {
        var value = NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this) ;
        return (global::LcLPickTypes*)value;
    }
    #endregion

  }


    /// <summary>
    /// Provides a .NET representation of a C++ LcLPickResultTypes object.
    /// </summary>
    public class LcLPickResultTypes : NativeHandle
    {
        #region NativeHandle subclass implementation

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(
          [MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // Same guard as for pick types: queued cleanup of an eEXTERNAL handle throws.
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcLPickResultTypes should be supressed for eEXTERNAL");
                }
            }
            var rawObjPtr = NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // Apart from the queued routine, this cleanup follows the same ownership rules as
            // LcLPickTypes.InternalCleanup.
            if (rawObjPtr != IntPtr.Zero) {
                var own = NativeHandleImpl.GetOwnership(this);
                if (NativeHandleOwnership.eWRAPPER == own || NativeHandleOwnership.eREF_COUNTED == own)
                {
                if (queue)
                {
                    var queuedPtr = NativeHandleImpl.GetHandle(this);
                    GC.KeepAlive(this) ;
                    // The queued release uses NativeFunctions.soq, the routine for this type, not the one
                    // used for pick types.
                    NativeFunctions.soq((global::LcLPickResultTypes*)queuedPtr);
                }
                else 
                {
                    var value = NativeHandleImpl.GetHandle(this);
                    GC.KeepAlive(this);
                    // The immediate release goes through Module1.delete, as for pick types.
                    Module1.delete((void*)value, 1);
                }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == own) 
                {
                    // Queued weak-reference release clears the stored weak ref before ssz, so it
                    // is released once.
                    if (queue) {
                        var pWeakRef = (global::LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (pWeakRef != null) {
                            NativeHandleImpl.SetWeakRef(this, 0);
                            NativeFunctions.ssz(pWeakRef);
                        }
                    }
                    else {
                      // Non-queued weak-reference cleanup is left to CleanupAnyWeakRef.
                      NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // The handle is zeroed on every non-throwing path, so the wrapper no longer refers to
            // the native object.
            var nativePtr = default(IntPtr);
            NativeHandleImpl.SetHandle(this, nativePtr);
            GC.KeepAlive(this);
        }

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Internal use only, performance matters here.
        protected LcLPickResultTypes(ref NativeHandleInit init)
          : base(ref init)
        {
        }

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] // Internal use only, performance matters here.
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Builds the wrapper straight from the caller's init with no null check.
            var newHandle = new LcLPickResultTypes(ref reserved);
            var ownership = NativeHandleImpl.GetOwnership(newHandle);
            return newHandle;
        }

        /// <summary>
        /// Gets a value that indicates whether this instance is read only.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>HIDDEN</summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcLPickResultTypes InternalCreator(IntPtr handleIn
          , NativeHandleOwnership ownership
          , NativeHandle parent)
        {
            // A null pointer returns null instead of a wrapper.
            var gcHandle = (global::LcLPickResultTypes*)handleIn.ToPointer();
            if(gcHandle == null)
            {
                return null;
            }
            var init = new NativeHandleInit();
            init.NativePtr = gcHandle;
            init.Ownership = ownership;
            init.Source = parent;
            var retVal = new LcLPickResultTypes(ref init);
            var retOwnership = NativeHandleImpl.GetOwnership(retVal);
            return retVal;
        }

        #endregion

  
    #region Internal members
    /// <summary>
    /// Returns the stored handle typed as an LcLPickResultTypes pointer; it is null after cleanup.
    /// </summary>
    internal unsafe global::LcLPickResultTypes* GetNativePtr()
    {
        var value = NativeHandleImpl.GetHandle(this);
        GC.KeepAlive(this) ;
        return (global::LcLPickResultTypes*)value;
    }
    #endregion

  }

}
