/*
 * Wraps a native LcLPos3fListBase list object in a NativeHandle, so managed code can hold it and
 * release it by ownership. The two static builders package a pointer, ownership and parent into
 * NativeHandleInit and run the protected constructor. GetNativePtr gives interop calls the pointer
 * back. InternalCleanup either deletes the list, removes just a weak reference, or leaves the
 * native object alone. Pointer, ownership and weak reference are kept by the base class and
 * accessed through NativeHandleImpl, and after cleanup the stored pointer is zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcLPos3fListBase : NativeHandle
    {
        /// <summary>
        /// Queued cleanup uses Smart_LcLPos3fListBase_del, while direct cleanup calls
        /// LcLPos3fListBase_delete. Queuing an eEXTERNAL handle throws before the pointer is even
        /// read.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] Boolean queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new System.InvalidOperationException("Internal error: !Api::Interop::LcLPos3fListBase should be supressed for eEXTERNAL");
                }
            }
            global::LcLPos3fListBase* handle = (global::LcLPos3fListBase*)NativeHandleImpl.GetHandle(this).ToPointer();
            // Prevents collection of this wrapper before the pointer has been read.
            GC.KeepAlive(this);
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Two ownerships delete the list and one releases a weak reference. Anything else
                // falls through with no native call.
                switch (ownership)
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        if (queue)
                            NativeFunctions.Smart_LcLPos3fListBase_del(handle);
                        else
                            NativeFunctions.LcLPos3fListBase_delete(handle, 1);
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            LcUWeakReferenceHandle* weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                            if (weak != null)
                            {
                                // The stored weak reference is set to zero before the native
                                // delete, so it cannot be deleted twice through this wrapper.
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
            // Zeroing the stored pointer turns later cleanups into no-ops for the native object
            // and makes GetNativePtr return null.
            IntPtr value = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, value);
            GC.KeepAlive(this);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcLPos3fListBase(ref NativeHandleInit init)
            : base(ref init) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcLPos3fListBase instance = new LcLPos3fListBase(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        public override bool IsReadOnly
        { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        /// <summary>
        /// Returns null when handleIn is null. Otherwise it builds the init block with the given
        /// ownership and parent and constructs the wrapper.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcLPos3fListBase InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcLPos3fListBase* handle = (global::LcLPos3fListBase*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit reserved;
            reserved.NativePtr = (void*)handle;
            reserved.Ownership = ownership;
            reserved.Source = parent;
            LcLPos3fListBase instance = new LcLPos3fListBase(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Gives no disposal check; callers must expect null once cleanup has zeroed the handle.
        /// </summary>
        internal unsafe global::LcLPos3fListBase* GetNativePtr()
        {
            global::LcLPos3fListBase* result = (global::LcLPos3fListBase*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

    }

}
