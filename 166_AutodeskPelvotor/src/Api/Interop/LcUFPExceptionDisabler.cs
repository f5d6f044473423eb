/*
 * Wraps a native LcUFPExceptionDisabler pointer in a NativeHandle and adds two static calls,
 * ControlFP and GetState, that go straight to native functions without any instance. Wrappers come
 * from InternalCreator, which takes a raw pointer, or from InternalFactory, which takes a prepared
 * init record. The pointer and its ownership mode live in NativeHandleImpl, where GetNativePtr
 * reads them and InternalCleanup finally zeroes them. The cleanup path differs from a plain
 * delete: owned handles are released through NativeFunctions.iyw when queued, or through
 * NativeFunctions.iyx otherwise.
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
    
    public class LcUFPExceptionDisabler : NativeHandle
    {
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            {
                // Queued cleanup of an eEXTERNAL handle throws at once and leaves the handle
                // unchanged. Direct cleanup of the same handle reaches the no-op case.
                if (queue
                     && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcUFPExceptionDisabler should be supressed for eEXTERNAL");
                }
            }
            unsafe
            {
                System.IntPtr @null = System.IntPtr.Zero;
                // Once the handle has been zeroed, this test fails and no release call runs a
                // second time.
                if (GetNativePtr() != null)
                {
                    {
                        switch (NativeHandleImpl.GetOwnership(this))
                        {
                            // Handles the wrapper does not own are left alone, and this includes
                            // any ownership value not named in the switch.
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
                                    // The weak reference is detached from the wrapper before
                                    // NativeFunctions.hii receives it, so it is handed over at
                                    // most once even if cleanup repeats.
                                    LcUWeakReferenceHandle* real_ptr_ = ((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this)));
                                    if ((real_ptr_ != null))
                                    {
                                        NativeHandleImpl.SetWeakRef(this, null);
                                        NativeFunctions.hii(real_ptr_);
                                    }
                                }
                                else
                                {
                                    // The non-queued path leaves weak-reference release to
                                    // NativeHandleImpl.CleanupAnyWeakRef.
                                    NativeHandleImpl.CleanupAnyWeakRef(this);
                                }
                                break;
                            }
                            case NativeHandleOwnership.eOWNED:
                            case NativeHandleOwnership.eQUEUE:
                            {
                                // For owned and queued handles, the queued path passes the pointer
                                // to NativeFunctions.iyw.
                                if (queue)
                                {
                                    NativeFunctions.iyw(GetNativePtr());
                                }
                                else
                                {
                                    // The direct path fetches the pointer again and checks it for
                                    // null before passing it to NativeFunctions.iyx together with
                                    // the constant 1u.
                                    global::LcUFPExceptionDisabler* ptr_ = GetNativePtr();
                                    if ((ptr_ != null))
                                    {
                                        NativeFunctions.iyx(ptr_, 1u);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                // Zeroes the stored handle after any release, so GetNativePtr returns null from
                // then on.
                NativeHandleImpl.SetHandle(this, @null);
            }
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUFPExceptionDisabler(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUFPExceptionDisabler return_value = new LcUFPExceptionDisabler(ref reserved);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Always reports false for this type.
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
        public unsafe static new LcUFPExceptionDisabler InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcUFPExceptionDisabler return_value;
            global::LcUFPExceptionDisabler* real_ptr_ = ((global::LcUFPExceptionDisabler*)(handleIn.ToPointer()));
            // A zero handle yields null instead of a wrapper.
            if ((real_ptr_ == null))
            {
                return null;
            }
            // The record takes the pointer, the ownership mode that InternalCleanup later switches
            // on, and parent as its Source.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init_;
            init_.NativePtr = ((void*)(real_ptr_));
            init_.Ownership = ownership;
            init_.Source = parent;
            return_value = new LcUFPExceptionDisabler(ref init_);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Reads the pointer through NativeHandleImpl each time, so it reflects the zeroing done by
        /// cleanup.
        /// </summary>
        internal unsafe global::LcUFPExceptionDisabler* GetNativePtr()
        {
            return ((global::LcUFPExceptionDisabler*)(void*)NativeHandleImpl.GetHandle(this));
        }
        
        /// <summary>
        /// Static pass-through that sends both arguments to NativeFunctions.jba unchanged and
        /// returns its int as is. No instance or handle is involved.
        /// </summary>
        public static int ControlFP(int new_state, int mask)
        {
            return NativeFunctions.jba(new_state, mask);
        }
        
        /// <summary>
        /// Returns NativeFunctions.jaz's int unchanged and, like ControlFP, needs no instance.
        /// </summary>
        public static int GetState()
        {
            return NativeFunctions.jaz();
        }
    }
}
