/*
 * Wraps a pointer to a native LcLFrustum3f object in a managed NativeHandle so it can be passed
 * around and released from .NET. InternalCreator and InternalFactory build instances from a
 * NativeHandleInit that carries the pointer, the ownership kind and the parent. GetNativePtr hands
 * the stored pointer back to interop calls. InternalCleanup frees or detaches the native side
 * according to that ownership. The pointer, ownership and weak reference live in the base handle
 * and are read and written only through NativeHandleImpl, and once cleanup has run the stored
 * pointer is zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcLFrustum3f : NativeHandle
    {
        /// <summary>
        /// Releases the native side. When queue is set, the Smart_ deletion functions are used,
        /// otherwise the direct delete entry points. With queue set, an eEXTERNAL handle makes the
        /// method throw InvalidOperationException before anything is freed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] Boolean queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new System.InvalidOperationException("Internal error: !Api::Interop::LcLFrustum3f should be supressed for eEXTERNAL");
                }
            }
            global::LcLFrustum3f* handle = (global::LcLFrustum3f*)NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps this wrapper reachable until the raw pointer has been read, so it is not
            // collected while that pointer is taken out.
            GC.KeepAlive(this);
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // eWRAPPER and eREF_COUNTED free the native object, eWEAK_REFERENCE releases only
                // the weak-reference record, and any other ownership frees nothing.
                switch (ownership)
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        if (queue)
                            NativeFunctions.Smart_LcLFrustum3f_del(handle);
                        else
                        {
                            // The non-queued delete receives the same pointer that was read from
                            // the handle.
                            global::LcLFrustum3f* base0 = handle;
                            NativeFunctions.LcLFrustum3f_delete((global::LcLFrustum3f*)base0, 1);
                        }
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            LcUWeakReferenceHandle* weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                            if (weak != null)
                            {
                                // The stored weak reference is zeroed before it is deleted, so a
                                // later cleanup reads null and does not delete it a second time.
                                NativeHandleImpl.SetWeakRef(this, (IntPtr)(long)0);
                                NativeFunctions.Smart_LcUWeakReferenceHandle_del(weak);
                            }
                        }
                        else
                        {
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                }
            }
            // Zeroing the handle makes a repeated call see a null pointer and skip the switch, and
            // makes GetNativePtr return null from then on.
            IntPtr value = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, value);
            GC.KeepAlive(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcLFrustum3f(ref NativeHandleInit init)
            : base(ref init) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcLFrustum3f instance = new LcLFrustum3f(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        public override bool IsReadOnly
        { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        /// <summary>
        /// Returns null for a null pointer instead of wrapping it; otherwise the given ownership
        /// and parent are stored with the pointer in the new wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcLFrustum3f InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcLFrustum3f* handle = (global::LcLFrustum3f*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit reserved;
            reserved.NativePtr = (void*)handle;
            reserved.Ownership = ownership;
            reserved.Source = parent;
            LcLFrustum3f instance = new LcLFrustum3f(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Returns the stored pointer without any disposal check, so callers get null after
        /// InternalCleanup.
        /// </summary>
        internal unsafe global::LcLFrustum3f* GetNativePtr()
        {
            global::LcLFrustum3f* result = (global::LcLFrustum3f*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

    }

}
