/*
 * Wraps a native LcUFPExceptionModifier pointer in a NativeHandle and exposes only lifetime
 * handling. InternalCreator and InternalFactory produce wrappers whose pointer and ownership mode
 * are kept in NativeHandleImpl. GetNativePtr reads that pointer back. InternalCleanup releases it
 * according to ownership and the queue flag, then stores a zero handle so that repeated cleanup
 * does nothing. Owned handles go to NativeFunctions.iyy when queued and to NativeFunctions.iyz
 * otherwise.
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
    
    public class LcUFPExceptionModifier : NativeHandle
    {
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            {
                // A queued request on an eEXTERNAL handle throws before the pointer is touched, so
                // the handle is not zeroed on that path.
                if (queue
                     && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcUFPExceptionModifier should be supressed for eEXTERNAL");
                }
            }
            unsafe
            {
                System.IntPtr @null = System.IntPtr.Zero;
                // The release switch is skipped for a null pointer, which is the state every
                // cleanup leaves behind.
                if (GetNativePtr() != null)
                {
                    {
                        switch (NativeHandleImpl.GetOwnership(this))
                        {
                            // No native call is made for external, unowned or unrecognised
                            // ownership; the handle is only zeroed below.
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
                                    // If a weak reference is present, it is removed from the
                                    // wrapper first and only then given to NativeFunctions.hii, so
                                    // a second queued cleanup finds nothing to pass on.
                                    LcUWeakReferenceHandle* real_ptr_ = ((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this)));
                                    if ((real_ptr_ != null))
                                    {
                                        NativeHandleImpl.SetWeakRef(this, null);
                                        NativeFunctions.hii(real_ptr_);
                                    }
                                }
                                else
                                {
                                    // Non-queued weak-reference cleanup goes to
                                    // NativeHandleImpl.CleanupAnyWeakRef.
                                    NativeHandleImpl.CleanupAnyWeakRef(this);
                                }
                                break;
                            }
                            case NativeHandleOwnership.eOWNED:
                            case NativeHandleOwnership.eQUEUE:
                            {
                                // Owned and queued handles both land here, and the queue flag
                                // picks the native call used to release them.
                                if (queue)
                                {
                                    NativeFunctions.iyy(GetNativePtr());
                                }
                                else
                                {
                                    // The direct path fetches the pointer again and checks it
                                    // before NativeFunctions.iyz receives it with the constant 1u.
                                    global::LcUFPExceptionModifier* ptr_ = GetNativePtr();
                                    if ((ptr_ != null))
                                    {
                                        NativeFunctions.iyz(ptr_, 1u);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                // Clears the stored handle on every path that did not throw at entry.
                NativeHandleImpl.SetHandle(this, @null);
            }
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUFPExceptionModifier(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUFPExceptionModifier return_value = new LcUFPExceptionModifier(ref reserved);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Fixed at false for this type.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        public unsafe static new LcUFPExceptionModifier InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcUFPExceptionModifier return_value;
            global::LcUFPExceptionModifier* real_ptr_ = ((global::LcUFPExceptionModifier*)(handleIn.ToPointer()));
            // A zero handle returns null, so callers must test the result before use.
            if ((real_ptr_ == null))
            {
                return null;
            }
            // The ownership mode stored here is what InternalCleanup switches on later, and parent
            // becomes the record's Source.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init_;
            init_.NativePtr = ((void*)(real_ptr_));
            init_.Ownership = ownership;
            init_.Source = parent;
            return_value = new LcUFPExceptionModifier(ref init_);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Reads the current handle from NativeHandleImpl, so it returns null once cleanup has run.
        /// </summary>
        internal unsafe global::LcUFPExceptionModifier* GetNativePtr()
        {
            return ((global::LcUFPExceptionModifier*)(void*)NativeHandleImpl.GetHandle(this));
        }
    }
}
