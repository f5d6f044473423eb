/*
 * Wraps a native LcOpSecurityTemporalUIColor object as a NativeHandle that exposes one 32-bit
 * value and controls how the native memory is freed. InternalCreator and InternalFactory both
 * build instances through the protected constructor, the first starting from a raw pointer. The
 * element-colors wrapper's GetFont is one producer of these objects, and it marks them eEXTERNAL.
 * That ownership kind decides which path InternalCleanup may take. GetRed and GetNativePtr read
 * the stored handle, which InternalCleanup resets to zero once it finishes.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Security.Permissions;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpSecurityTemporalUIColor : NativeHandle
    {
        /// <summary>
        /// The queued flag picks between handing the object to its release call and deleting it on
        /// the spot. A null handle skips the release entirely, but the handle is still zeroed at
        /// the end.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(Boolean queue)
        {
            // Wrappers returned by LcOpSecurityTemporalUIElementColors.GetFont carry eEXTERNAL, so
            // queuing one of them for cleanup throws here instead of freeing memory this wrapper
            // does not own.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException ("Internal error: !Api::Interop::LcOpSecurityTemporalUIColor should be supressed for eEXTERNAL");
            }
             global::LcOpSecurityTemporalUIColor* nativePtr = (global::LcOpSecurityTemporalUIColor*)NativeHandleImpl.GetHandle(this).ToPointer();
             // Holding the wrapper alive past the pointer read stops the collector from reclaiming
             // it while the raw address is still in use.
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
                        global::LcOpSecurityTemporalUIColor* ptr = (global::LcOpSecurityTemporalUIColor*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        // Ref-counted and wrapper handles in the queued path go back through the
                        // release call.
                        NativeMethods.ReleaseTemporalUIColor(ptr);
                    }
                    else
                    {
                        // The unqueued path re-reads the handle and deletes only a non-null
                        // pointer.
                        nativePtr = (global::LcOpSecurityTemporalUIColor*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        if (null != nativePtr)
                        {
                            NativeMethods.DeleteTemporalUIColor(nativePtr, 1u);
                        }
                    }
                    break;
                case NativeHandleOwnership.eWEAK_REFERENCE:
                    if (queue)
                    {
                        LcUWeakReferenceHandle* nativeRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (null != nativeRef)
                        {
                            // Zeroing the weak-reference slot before releasing it means no later
                            // read can reach the freed weak handle.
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
            // Clearing the handle makes GetNativePtr return null from now on and makes a repeated
            // cleanup a no-op apart from this reset.
            NativeHandleImpl.SetHandle(this, new IntPtr(0));
             System.GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpSecurityTemporalUIColor(ref NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Takes an init block that is already populated and returns the new wrapper as a
        /// NativeHandle.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpSecurityTemporalUIColor hObj = new LcOpSecurityTemporalUIColor (ref reserved);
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
        /// Returns null for a zero pointer. For any other pointer it records the pointer, the
        /// ownership kind and the parent as Source, then constructs the wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpSecurityTemporalUIColor InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpSecurityTemporalUIColor* nativePtr = (global::LcOpSecurityTemporalUIColor*)handleIn.ToPointer();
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
                LcOpSecurityTemporalUIColor newObj = new LcOpSecurityTemporalUIColor (ref reserved);
                NativeHandleImpl.GetOwnership(newObj);
                return newObj;
            }
        }

        /// <summary>
        /// Hands out the raw native pointer with no RuntimeChecks, so it is null after cleanup.
        /// </summary>
        internal unsafe global::LcOpSecurityTemporalUIColor* GetNativePtr()
        {
             global::LcOpSecurityTemporalUIColor* ptr = (global::LcOpSecurityTemporalUIColor*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Reads the first four bytes at the native address as a signed Int32 and converts them to
        /// UInt32. In C#'s default unchecked context, 255 stays 255 and -1 becomes 4294967295.
        /// </summary>
        public unsafe UInt32 GetRed()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
             void* ptr = (void*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            UInt32 vretval = (UInt32)(*(Int32*)ptr);
             System.GC.KeepAlive(this);
            return vretval;
        }
    }
}
