/*
 * Wraps a native LcOpSecurityTemporalUI object in a managed NativeHandle, so managed code can read
 * its leading flag and free the native side according to how the wrapper owns it. Instances come
 * from InternalCreator, which builds the init block from a raw pointer, or from InternalFactory,
 * which takes a block that is already filled in. Both go through the protected constructor. Every
 * read fetches the handle from NativeHandleImpl. InternalCleanup is the only member here that
 * changes that handle, and it zeroes the handle after the release.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Security.Permissions;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpSecurityTemporalUI : NativeHandle
    {
        /// <summary>
        /// Frees the native object by ownership kind. Ref-counted and wrapper handles are released
        /// when the cleanup is queued and deleted when it is not. Weak references give up their
        /// weak-reference handle. Any other kind is left untouched. The handle is zeroed on every
        /// path, so a second call sees a null pointer and skips straight to zeroing again.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(Boolean queue)
        {
            // A queued cleanup of an externally owned handle throws before any native memory is
            // touched. An unqueued cleanup of eEXTERNAL matches no case in the switch and only
            // clears the handle.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException ("Internal error: !Api::Interop::LcOpSecurityTemporalUI should be supressed for eEXTERNAL");
            }
             global::LcOpSecurityTemporalUI* nativePtr = (global::LcOpSecurityTemporalUI*)NativeHandleImpl.GetHandle(this).ToPointer();
             // Keeps this wrapper reachable until the raw pointer has been read, so the garbage
             // collector cannot collect it between reading the handle and using the pointer.
             System.GC.KeepAlive(this);
            if (null != nativePtr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                switch (ownership)
                {
                case NativeHandleOwnership.eREF_COUNTED:
                case NativeHandleOwnership.eWRAPPER:
                    if (queue)
                    {
                        global::LcOpSecurityTemporalUI* ptr = (global::LcOpSecurityTemporalUI*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        NativeMethods.ReleaseTemporalUI(ptr);
                    }
                    else
                    {
                        // The unqueued path reads the handle again and deletes the native object
                        // directly, but only while that pointer is still non-null.
                        nativePtr = (global::LcOpSecurityTemporalUI*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        if (null != nativePtr)
                        {
                            NativeMethods.DeleteTemporalUI(nativePtr, 1u);
                        }
                    }
                    break;
                case NativeHandleOwnership.eWEAK_REFERENCE:
                    if (queue)
                    {
                        LcUWeakReferenceHandle* nativeRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (null != nativeRef)
                        {
                            // The stored weak reference is cleared before it is released, so the
                            // wrapper never keeps a weak-reference handle that has already been
                            // freed.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            NativeMethods.ReleaseWeakReference(nativeRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                    break;
                }
            }
            // Once the handle is zero, GetNativePtr returns null and any later cleanup skips the
            // ownership switch.
            NativeHandleImpl.SetHandle(this, new IntPtr(0));
             System.GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpSecurityTemporalUI(ref NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Wraps an init block the caller has already filled and returns the result typed as the
        /// NativeHandle base.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpSecurityTemporalUI hObj = new LcOpSecurityTemporalUI (ref reserved);
            NativeHandleImpl.GetOwnership(hObj);
            return hObj;
        }

        /// <summary>
        /// Always reports the wrapper as writable, whatever its ownership kind.
        /// </summary>
        public override Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Turns a raw pointer into a wrapper. A zero pointer returns null rather than a wrapper
        /// around nothing. Otherwise the pointer, the ownership kind and the parent (stored as
        /// Source) are packed into a NativeHandleInit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpSecurityTemporalUI InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpSecurityTemporalUI* nativePtr = (global::LcOpSecurityTemporalUI*)handleIn.ToPointer();
            if (null == nativePtr)
            {
                return null;
            }
            else
            {
                NativeHandleInit reserved;
                reserved.NativePtr = nativePtr;
                reserved.Ownership = ownership;
                reserved.Source = parent;
                LcOpSecurityTemporalUI newObj = new LcOpSecurityTemporalUI (ref reserved);
                NativeHandleImpl.GetOwnership(newObj);
                return newObj;
            }
        }

        /// <summary>
        /// Returns the raw pointer without running RuntimeChecks, so the result is null after
        /// InternalCleanup.
        /// </summary>
        internal unsafe global::LcOpSecurityTemporalUI* GetNativePtr()
        {
             global::LcOpSecurityTemporalUI* ptr = (global::LcOpSecurityTemporalUI*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Reads the single byte at the native address and treats any nonzero value as true: 0x00
        /// gives false, while 0x01 and 0x02 both give true.
        /// </summary>
        public unsafe Boolean GetDisplay()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
             void* ptr = (void*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            Boolean vretval = (0 != (*(byte*)ptr));
             System.GC.KeepAlive(this);
            return vretval;
        }
    }
}
