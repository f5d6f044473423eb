/*
 * Wraps a native LcUSysRegistry pointer in a NativeHandle and adds three static queries that call
 * native functions directly and convert their results into managed values. Instances come from
 * InternalCreator or InternalFactory. Their pointer and ownership mode are kept in
 * NativeHandleImpl, where GetNativePtr reads them and InternalCleanup releases and zeroes them.
 * The static queries use no instance state: HasInstallRights turns a native int into a bool, and
 * GetInstallRoot and GetUserRoot copy native character data into new managed strings.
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
    
    public class LcUSysRegistry : NativeHandle
    {
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            {
                // Queued cleanup of an eEXTERNAL handle is treated as an internal error and throws
                // with the handle still set.
                if (queue
                     && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
                {
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcUSysRegistry should be supressed for eEXTERNAL");
                }
            }
            unsafe
            {
                System.IntPtr @null = System.IntPtr.Zero;
                // Once the handle is zero, the switch is skipped, so cleanup can run more than
                // once without a second release.
                if (GetNativePtr() != null)
                {
                    {
                        switch (NativeHandleImpl.GetOwnership(this))
                        {
                            // Pointers the wrapper does not own, or whose ownership value is not
                            // listed, get no native call.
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
                                    // The weak reference is cleared on the wrapper before
                                    // NativeFunctions.hii gets it, which stops a repeat cleanup
                                    // from passing it again.
                                    LcUWeakReferenceHandle* real_ptr_ = ((LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this)));
                                    if ((real_ptr_ != null))
                                    {
                                        NativeHandleImpl.SetWeakRef(this, null);
                                        NativeFunctions.hii(real_ptr_);
                                    }
                                }
                                else
                                {
                                    // On the direct path, NativeHandleImpl.CleanupAnyWeakRef deals
                                    // with the weak reference.
                                    NativeHandleImpl.CleanupAnyWeakRef(this);
                                }
                                break;
                            }
                            case NativeHandleOwnership.eOWNED:
                            case NativeHandleOwnership.eQUEUE:
                            {
                                // For owned and queued handles, the queued path uses
                                // NativeFunctions.iyi, and the direct path passes the pointer to
                                // Module1.delete.
                                if (queue)
                                {
                                    NativeFunctions.iyi(GetNativePtr());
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
                // Stores a zero handle after any release, so later GetNativePtr calls return null.
                NativeHandleImpl.SetHandle(this, @null);
            }
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUSysRegistry(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init)
            : base(ref init)
        {
        }
        
        [ComponentModel.EditorBrowsable(ComponentModel.EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUSysRegistry return_value = new LcUSysRegistry(ref reserved);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Always false for this type.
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
        public unsafe static new LcUSysRegistry InternalCreator(System.IntPtr handleIn, Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcUSysRegistry return_value;
            global::LcUSysRegistry* real_ptr_ = ((global::LcUSysRegistry*)(handleIn.ToPointer()));
            // A zero handle returns null rather than a wrapper.
            if ((real_ptr_ == null))
            {
                return null;
            }
            // The ownership mode set here decides InternalCleanup's branch later, and parent is
            // kept as Source.
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init_;
            init_.NativePtr = ((void*)(real_ptr_));
            init_.Ownership = ownership;
            init_.Source = parent;
            return_value = new LcUSysRegistry(ref init_);
            NativeHandleImpl.GetOwnership(return_value);
            return return_value;
        }
        
        /// <summary>
        /// Reads the handle from NativeHandleImpl each time and returns null after cleanup.
        /// </summary>
        internal unsafe global::LcUSysRegistry* GetNativePtr()
        {
            return ((global::LcUSysRegistry*)(void*)NativeHandleImpl.GetHandle(this));
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasInstallRights()
        {
            // Any nonzero native result, for example 1 or -1, becomes true; only 0 gives false.
            int return_value = NativeFunctions.jgh();
            return (0 != return_value);
        }
        
        public unsafe static string GetInstallRoot()
        {
            // The string constructor copies characters from the native pointer up to the first
            // terminating null into a new managed string. A null pointer gives an empty string
            // rather than null.
            return new System.String(NativeFunctions.jgg());
        }
        
        public unsafe static string GetUserRoot()
        {
            // Same conversion as GetInstallRoot but from NativeFunctions.jgf. The returned string
            // is a copy and holds no reference to the native buffer.
            return new System.String(NativeFunctions.jgf());
        }
    }
}
