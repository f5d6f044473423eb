/*
 * Wraps a native LcOpSecurityTemporalUIElementColors object as a NativeHandle and hands out a
 * color view of it through GetFont. InternalCreator builds wrappers from raw pointers and
 * InternalFactory builds them from ready init blocks, both through the protected constructor.
 * GetFont does not copy anything. It creates a second wrapper over the same address, marks it
 * eEXTERNAL and names this object as its parent. InternalCleanup frees the native object by
 * ownership kind and then zeroes the handle, so any later GetNativePtr returns null.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Security.Permissions;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpSecurityTemporalUIElementColors : NativeHandle
    {
        /// <summary>
        /// Chooses between release and delete for ref-counted and wrapper handles, and between
        /// dropping the weak reference and CleanupAnyWeakRef for weak handles, depending on whether
        /// the cleanup is queued. Other ownership kinds fall through without freeing anything.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup(Boolean queue)
        {
            // A queued cleanup of an eEXTERNAL handle is rejected with an exception before any
            // native call.
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException ("Internal error: !Api::Interop::LcOpSecurityTemporalUIElementColors should be supressed for eEXTERNAL");
            }
             global::LcOpSecurityTemporalUIElementColors* nativePtr = (global::LcOpSecurityTemporalUIElementColors*)NativeHandleImpl.GetHandle(this).ToPointer();
             // Keeps this wrapper reachable until after the handle is read, so it cannot be
             // collected while the raw pointer is in hand.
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
                        global::LcOpSecurityTemporalUIElementColors* ptr = (global::LcOpSecurityTemporalUIElementColors*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        NativeMethods.ReleaseTemporalUIElementColors(ptr);
                    }
                    else
                    {
                        // The unqueued branch reads the handle a second time and deletes the
                        // native object only when that pointer is non-null.
                        nativePtr = (global::LcOpSecurityTemporalUIElementColors*)NativeHandleImpl.GetHandle(this).ToPointer();
                        System.GC.KeepAlive(this);
                        if (null != nativePtr)
                        {
                            NativeMethods.DeleteTemporalUIElementColors(nativePtr, 1u);
                        }
                    }
                    break;
                case NativeHandleOwnership.eWEAK_REFERENCE:
                    if (queue)
                    {
                        LcUWeakReferenceHandle* nativeRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (null != nativeRef)
                        {
                            // The weak-reference slot is set to zero before the release call, so
                            // the wrapper never holds a freed weak handle.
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
            // The handle is zeroed on every path, so a second cleanup finds a null pointer and
            // frees nothing.
            NativeHandleImpl.SetHandle(this, new IntPtr(0));
             System.GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpSecurityTemporalUIElementColors(ref NativeHandleInit init) : base (ref init)
        {
        }

        /// <summary>
        /// Constructs a wrapper from an already filled init block and returns it as the
        /// NativeHandle base type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpSecurityTemporalUIElementColors hObj = new LcOpSecurityTemporalUIElementColors (ref reserved);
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
        /// Turns a zero pointer into null. Any other pointer is stored in a NativeHandleInit along
        /// with the ownership kind and the parent as Source, and the wrapper is built from that.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOpSecurityTemporalUIElementColors InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOpSecurityTemporalUIElementColors* nativePtr = (global::LcOpSecurityTemporalUIElementColors*)handleIn.ToPointer();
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
                LcOpSecurityTemporalUIElementColors newObj = new LcOpSecurityTemporalUIElementColors (ref reserved);
                NativeHandleImpl.GetOwnership(newObj);
                return newObj;
            }
        }

        /// <summary>
        /// Skips RuntimeChecks and returns the stored pointer as is, which is null once cleanup has
        /// run.
        /// </summary>
        internal unsafe global::LcOpSecurityTemporalUIElementColors* GetNativePtr()
        {
             global::LcOpSecurityTemporalUIElementColors* ptr = (global::LcOpSecurityTemporalUIElementColors*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            return ptr;
        }

        /// <summary>
        /// Returns a color wrapper over this object's own address at offset zero, so calling GetRed
        /// on the result reads the first four bytes of this native object. The result is eEXTERNAL
        /// with this object as its parent, so it must not be queued for cleanup. A zero handle
        /// reaching InternalCreator gives null.
        /// </summary>
        public unsafe LcOpSecurityTemporalUIColor GetFont()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
             void* ptr = (void*)NativeHandleImpl.GetHandle(this).ToPointer();
             System.GC.KeepAlive(this);
            return (LcOpSecurityTemporalUIColor.InternalCreator(new IntPtr(ptr), NativeHandleOwnership.eEXTERNAL, this));
        }
    }
}
