/*
 * Wraps a native LcLMatrix3f pointer in a managed NativeHandle, and the ownership mode recorded by
 * NativeHandleImpl governs how long that native object lives. InternalCreator builds a wrapper
 * from a raw pointer, and InternalFactory builds one from an init record that is already filled.
 * GetNativePtr reads the pointer back from NativeHandleImpl, which holds the state every member
 * shares. InternalCleanup uses its queue flag and the ownership mode to choose how to release the
 * pointer, then zeroes the stored handle so that a later cleanup finds nothing to do.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security;
    using ComponentModel = System.ComponentModel;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    
    public class LcLMatrix3f : NativeHandle
    {
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            {
                // With the queue flag set, an eEXTERNAL handle is an error, and it throws before
                // anything is released or reset, so the stored pointer stays as it was. Without
                // the flag, an eEXTERNAL handle reaches the no-op case below.
                if (queue
                     && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcLMatrix3f should be supressed for eEXTERNAL");
                }
            }
            unsafe
            {
                System.IntPtr @null = System.IntPtr.Zero;
                // A null pointer skips the whole release switch, so running cleanup again after
                // the handle has been zeroed below does nothing.
                if (GetNativePtr() != null)
                {
                    {
                        switch (NativeHandleImpl.GetOwnership(this))
                        {
                            // External handles, unowned handles and any unlisted ownership value
                            // leave the native object untouched; only the weak-reference and owned
                            // cases below release anything.
                            case NativeHandleOwnership.eEXTERNAL:
                            case NativeHandleOwnership.eNONE:
                            default:
                            {
                                // No-op
                                break;
                            }
                            case NativeHandleOwnership.eWEAK_REFERENCE:
                            {
                                if (queue)
                                {
                                    // On the queued path the weak reference is read directly. If
                                    // one is present, it is cleared on the wrapper before being
                                    // passed to NativeFunctions.hii, so a later cleanup reads null
                                    // and cannot pass the same weak reference twice.
                                    LcUWeakReferenceHandle* real_ptr_ = ((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this)));
                                    if ((real_ptr_ != null))
                                    {
                                        NativeHandleImpl.SetWeakRef(this, null);
                                        NativeFunctions.hii(real_ptr_);
                                    }
                                }
                                else
                                {
                                    // Without the queue flag, NativeHandleImpl.CleanupAnyWeakRef
                                    // handles the weak reference instead.
                                    NativeHandleImpl.CleanupAnyWeakRef(this);
                                }
                                break;
                            }
                            // Owned and queued handles share this branch, and the queue flag
                            // decides whether the pointer goes to NativeFunctions.hfu or to
                            // Module1.delete.
                            case NativeHandleOwnership.eOWNED:
                            case NativeHandleOwnership.eQUEUE:
                            {
                                if (queue)
                                {
                                    NativeFunctions.hfu(GetNativePtr());
                                }
                                else
                                {
                                    Module1.delete((void*)GetNativePtr());
                                }
                                break;
                            }
                        }
                    }
                }
                // Runs on every path that did not throw at entry, so afterwards GetNativePtr
                // returns null whatever the ownership mode was.
                NativeHandleImpl.SetHandle(this, @null);
            }
        }
        
        /// <summary>
        /// Both creation paths use this constructor, and all of its state comes from the init
        /// record passed on to the base NativeHandle.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcLMatrix3f(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }
        
        /// <summary>
        /// The caller fills the init record, and its pointer, ownership and source are used as
        /// given, with no null check here.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcLMatrix3f return_value = new LcLMatrix3f(ref reserved);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Fixed at false for this type, whatever the ownership mode.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// The ownership mode passed here decides what InternalCleanup later does with the pointer,
        /// and parent is stored as the init record's Source.
        /// </summary>
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public unsafe static new LcLMatrix3f InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcLMatrix3f return_value;
            global::LcLMatrix3f* real_ptr_ = ((global::LcLMatrix3f*)(handleIn.ToPointer()));
            // A zero handle produces no wrapper, so callers get null rather than an object holding
            // a null pointer.
            if ((real_ptr_ == null))
            {
                return null;
            }
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init_;
            init_.NativePtr = ((void*)(real_ptr_));
            init_.Ownership = ownership;
            init_.Source = parent;
            return_value = new LcLMatrix3f(ref init_);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Reads the handle from NativeHandleImpl on each call, so after InternalCleanup it returns
        /// null and callers must check before using it.
        /// </summary>
        internal unsafe global::LcLMatrix3f* GetNativePtr()
        {
            return ((global::LcLMatrix3f*)(void*)NativeHandleImpl.GetHandle(this));
        }
    }
}
