/*
 * Wraps a native LcLPrimitiveTypes object as a NativeHandle with the same ownership-driven
 * lifetime as the other interop wrappers. InternalFactory and InternalCreator construct it from a
 * pointer, an ownership kind and a parent, and GetNativePtr exposes that pointer for native calls.
 * InternalCleanup releases the object or its weak reference depending on ownership and on whether
 * cleanup is queued, then stores a zero pointer. Unlike the list wrappers, the direct delete path
 * goes through Module1.delete rather than a type-specific function.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcLPrimitiveTypes : NativeHandle
    {
        /// <summary>
        /// When queue is true the Smart_LcLPrimitiveTypes_del path is taken, otherwise
        /// Module1.delete. An eEXTERNAL handle cannot be queued; it raises
        /// InvalidOperationException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] Boolean queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    throw new System.InvalidOperationException("Internal error: !Api::Interop::LcLPrimitiveTypes should be supressed for eEXTERNAL");
                }
            }
            global::LcLPrimitiveTypes* handle = (global::LcLPrimitiveTypes*)NativeHandleImpl.GetHandle(this).ToPointer();
            // Ensures the wrapper outlives the read of its own native pointer.
            GC.KeepAlive(this);
            if (handle != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // eWRAPPER and eREF_COUNTED delete the object, eWEAK_REFERENCE drops only the weak
                // reference, and other ownerships skip native work.
                switch (ownership)
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        if (queue)
                            NativeFunctions.Smart_LcLPrimitiveTypes_del(handle);
                        else
                            Module1.delete(handle, 1);
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            LcUWeakReferenceHandle* weak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                            if (weak != null)
                            {
                                // Nulling the weak reference before deleting it keeps a repeat
                                // call from freeing it again.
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
            // With the pointer zeroed, a repeated call passes over the switch and GetNativePtr
            // returns null.
            IntPtr value = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, value);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcLPrimitiveTypes(ref NativeHandleInit init)
            : base(ref init) { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessageAttribute("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcLPrimitiveTypes instance = new LcLPrimitiveTypes(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        public override bool IsReadOnly
        { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }

        /// <summary>
        /// Null in gives null out. A non-null pointer is wrapped together with the ownership and
        /// parent it came with.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public unsafe static LcLPrimitiveTypes InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcLPrimitiveTypes* handle = (global::LcLPrimitiveTypes*)handleIn.ToPointer();
            if (handle == null)
            {
                return null;
            }
            NativeHandleInit reserved;
            reserved.NativePtr = (void*)handle;
            reserved.Ownership = ownership;
            reserved.Source = parent;
            LcLPrimitiveTypes instance = new LcLPrimitiveTypes(ref reserved);
            NativeHandleImpl.GetOwnership(instance);
            return instance;
        }

        /// <summary>
        /// Performs no checks and returns null after InternalCleanup.
        /// </summary>
        internal unsafe global::LcLPrimitiveTypes* GetNativePtr()
        {
            global::LcLPrimitiveTypes* result = (global::LcLPrimitiveTypes*)NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return result;
        }

    }

}
