/*
 * Wraps a native LcOpSecurityUIMenuItem object as a NativeHandle that reads a text pointer and
 * frees the native memory by ownership kind. Instances are built by InternalCreator from a raw
 * pointer, or by InternalFactory from a filled init block, both through the protected constructor.
 * GetText follows a character pointer stored at the start of the native object and copies the text
 * into a managed string. InternalCleanup runs the release, delete or weak-reference path, then
 * zeroes the handle that every other member reads.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Security.Permissions;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpSecurityUIMenuItem : NativeHandle
    {
        /// <summary>
        /// Depending on ownership and on whether it is queued, this releases, deletes or drops the
        /// weak reference to the native object. It then clears the handle so a repeated call frees
        /// nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(Boolean queue)
        {
            // Queuing an eEXTERNAL handle for cleanup throws at once, before the native pointer is
            // read.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException ("Internal error: !Api::Interop::LcOpSecurityUIMenuItem should be supressed for eEXTERNAL");
            }
             global::LcOpSecurityUIMenuItem* nativePtr = (global::LcOpSecurityUIMenuItem*)NativeHandleImpl.GetHandle(this).ToPointer();
             // Keeps this wrapper alive until the handle value has been taken, so the collector
             // cannot reclaim it mid-read.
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
                        global::LcOpSecurityUIMenuItem* ptr = (global::LcOpSecurityUIMenuItem*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // Queued ref-counted and wrapper handles are handed to the release call
                        // rather than deleted here.
                        NativeMethods.ReleaseUIMenuItem(ptr);
                    }
                    else
                    {
                        // Without queuing, the handle is read again and the object is deleted only
                        // while that pointer is non-null.
                        nativePtr = (global::LcOpSecurityUIMenuItem*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        if (null != nativePtr)
                        {
                            NativeMethods.DeleteUIMenuItem(nativePtr, 1u);
                        }
                    }
                    break;
                case NativeHandleOwnership.eWEAK_REFERENCE:
                    if (queue)
                    {
                        LcUWeakReferenceHandle* nativeRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (null != nativeRef)
                        {
                            // Clearing the weak-reference slot first keeps the wrapper from
                            // holding a weak handle after it is freed.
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
            // After this reset, GetNativePtr returns null and further cleanup calls skip the
            // switch.
            NativeHandleImpl.SetHandle(this, new IntPtr(0));
             System.GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpSecurityUIMenuItem(ref NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Builds the wrapper from an init block the caller prepared and returns it as
        /// NativeHandle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpSecurityUIMenuItem hObj = new LcOpSecurityUIMenuItem (ref reserved);
            NativeHandleImpl.GetOwnership(hObj);
            return hObj;
        }

        public override Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A zero pointer yields null. Otherwise the pointer, the ownership kind and the parent (as
        /// Source) go into a NativeHandleInit, which is used to construct the wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpSecurityUIMenuItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpSecurityUIMenuItem* nativePtr = (global::LcOpSecurityUIMenuItem*)handleIn.ToPointer();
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
                LcOpSecurityUIMenuItem newObj = new LcOpSecurityUIMenuItem (ref reserved);
                NativeHandleImpl.GetOwnership(newObj);
                return newObj;
            }
        }

        /// <summary>
        /// Returns the raw pointer with no RuntimeChecks, null after cleanup.
        /// </summary>
        internal unsafe global::LcOpSecurityUIMenuItem* GetNativePtr()
        {
             global::LcOpSecurityUIMenuItem* ptr = (global::LcOpSecurityUIMenuItem*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Unlike the other getters in this set, this one passes true to RuntimeChecks. It then
        /// takes the char pointer stored at the object's address and copies characters up to the
        /// first null into a new managed string. That string stays valid after the native object is
        /// freed, and a null text pointer gives an empty string.
        /// </summary>
        public unsafe String GetText()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
             void* ptr = (void*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            String vretval = new string(*(char**)ptr);
             System.GC.KeepAlive(this);
            return vretval;
        }
    }
}
