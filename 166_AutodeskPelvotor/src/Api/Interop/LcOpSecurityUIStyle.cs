/*
 * Wraps a native LcOpSecurityUIStyle object as a NativeHandle that reads a font family string and
 * frees the native memory by ownership kind. InternalCreator turns a raw pointer into a wrapper,
 * and InternalFactory takes a filled init block, both through the protected constructor.
 * GetFontFamily reads a character pointer stored at the start of the object and copies the text it
 * points to. InternalCleanup runs the release, delete or weak-reference path and then zeroes the
 * shared handle, leaving GetNativePtr returning null.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Security.Permissions;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpSecurityUIStyle : NativeHandle
    {
        /// <summary>
        /// Frees the native object according to its ownership and the queued flag, then resets the
        /// handle, so a second call finds nothing left to free.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(Boolean queue)
        {
            // A queued cleanup of an externally owned handle throws instead of freeing memory.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException ("Internal error: !Api::Interop::LcOpSecurityUIStyle should be supressed for eEXTERNAL");
            }
             global::LcOpSecurityUIStyle* nativePtr = (global::LcOpSecurityUIStyle*)NativeHandleImpl.GetHandle(this).ToPointer();
             // Keeps the wrapper reachable until the raw pointer has been read from it, so it
             // cannot be collected in between.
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
                        global::LcOpSecurityUIStyle* ptr = (global::LcOpSecurityUIStyle*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        NativeMethods.ReleaseUIStyle(ptr);
                    }
                    else
                    {
                        // The unqueued path re-reads the handle and deletes the object directly if
                        // the pointer is still non-null.
                        nativePtr = (global::LcOpSecurityUIStyle*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        if (null != nativePtr)
                        {
                            NativeMethods.DeleteUIStyle(nativePtr, 1u);
                        }
                    }
                    break;
                case NativeHandleOwnership.eWEAK_REFERENCE:
                    if (queue)
                    {
                        LcUWeakReferenceHandle* nativeRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (null != nativeRef)
                        {
                            // The weak-reference slot is zeroed before the release, so the wrapper
                            // never points at a freed weak handle.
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
            // Zeroing the handle means GetNativePtr returns null afterwards and repeated cleanup
            // does nothing but this reset.
            NativeHandleImpl.SetHandle(this, new IntPtr(0));
             System.GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpSecurityUIStyle(ref NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Creates the wrapper from a ready init block and returns it typed as NativeHandle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpSecurityUIStyle hObj = new LcOpSecurityUIStyle (ref reserved);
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
        /// Returns null for a zero pointer. Otherwise it stores the pointer, the ownership kind and
        /// the parent as Source in a NativeHandleInit and constructs the wrapper from it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpSecurityUIStyle InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpSecurityUIStyle* nativePtr = (global::LcOpSecurityUIStyle*)handleIn.ToPointer();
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
                LcOpSecurityUIStyle newObj = new LcOpSecurityUIStyle (ref reserved);
                NativeHandleImpl.GetOwnership(newObj);
                return newObj;
            }
        }

        /// <summary>
        /// Returns the stored pointer without RuntimeChecks, which is null after cleanup.
        /// </summary>
        internal unsafe global::LcOpSecurityUIStyle* GetNativePtr()
        {
             global::LcOpSecurityUIStyle* ptr = (global::LcOpSecurityUIStyle*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Follows the char pointer stored at the object's address and copies characters up to the
        /// first null into a new managed string, which stays valid after the native object is
        /// freed. A null text pointer yields an empty string.
        /// </summary>
        public unsafe String GetFontFamily()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
             void* ptr = (void*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            String vretval = new string(*(char**)ptr);
             System.GC.KeepAlive(this);
            return vretval;
        }
    }
}
