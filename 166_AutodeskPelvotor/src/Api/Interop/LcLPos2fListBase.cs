/*
 * Wraps a native LcLPos2fListBase list object as a NativeHandle, and Point2DList derives from it.
 * Instances are created from a pointer, an ownership kind and a parent, either through
 * InternalFactory with a prepared NativeHandleInit or through InternalCreator with the raw values.
 * GetNativePtr returns the pointer for native calls. InternalCleanup chooses between freeing the
 * list, dropping only a weak reference, or doing nothing, and in every case leaves the stored
 * pointer at zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcLPos2fListBase : NativeHandle
    {
        /// <summary>
        /// The queue flag picks Smart_LcLPos2fListBase_del over LcLPos2fListBase_delete. A queued
        /// cleanup of an eEXTERNAL handle is refused with an InvalidOperationException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] Boolean queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new System.InvalidOperationException("Internal error: !Api::Interop::LcLPos2fListBase should be supressed for eEXTERNAL");
                }
            }
            global::LcLPos2fListBase* handle = (global::LcLPos2fListBase*)NativeHandleImpl.GetHandle(this).ToPointer();
            // Holds this object alive past the handle read, so the pointer is taken while the
            // wrapper still exists.
            GC.KeepAlive(this);
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Only eWRAPPER and eREF_COUNTED lead to the list itself being deleted; other
                // ownerships leave it in place.
                switch (ownership)
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        if (queue)
                            NativeFunctions.Smart_LcLPos2fListBase_del(handle);
                        else
                            NativeFunctions.LcLPos2fListBase_delete(handle, 1);
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            LcUWeakReferenceHandle* weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                            if (weak != null)
                            {
                                // Clearing the weak reference first means a second queued cleanup
                                // finds null and skips the deletion.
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
            // After this, GetNativePtr yields null and any later cleanup skips every native call.
            IntPtr value = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, value);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcLPos2fListBase(ref NativeHandleInit init)
            : base(ref init) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcLPos2fListBase instance = new LcLPos2fListBase(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Always false here; Point2DList overrides this with a check based on its ownership.
        /// </summary>
        public override bool IsReadOnly
        { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        /// <summary>
        /// A null input pointer yields null rather than an empty wrapper. Otherwise the new
        /// instance records parent as its Source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcLPos2fListBase InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcLPos2fListBase* handle = (global::LcLPos2fListBase*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit reserved;
            reserved.NativePtr = (void*)handle;
            reserved.Ownership = ownership;
            reserved.Source = parent;
            LcLPos2fListBase instance = new LcLPos2fListBase(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Returns the raw pointer typed as the base list. Point2DList hides this with a version
        /// typed as LcLPos2fList.
        /// </summary>
        internal unsafe global::LcLPos2fListBase* GetNativePtr()
        {
            global::LcLPos2fListBase* result = (global::LcLPos2fListBase*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

    }

}
