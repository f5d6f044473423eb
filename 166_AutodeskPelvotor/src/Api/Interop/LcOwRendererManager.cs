/*
 * Wraps a native renderer manager and forwards four static calls about hardware acceleration:
 * getting and setting the preferred setting, whether it is active, and whether it is available.
 * The instance side only manages lifetime. InternalCleanup uses ownership and the queue flag to
 * choose between destroying the native manager, releasing a user reference, dropping a weak
 * reference, or doing nothing, and then zeroes the handle. InternalCreator and InternalFactory
 * build wrappers from native pointers through the protected constructor. The static calls need no
 * instance and keep no managed state.
 */
using static NativeFunctions;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    ///<summary>
    ///<para>(LcOwRendererManager)</para>
    ///</summary>

    public partial class LcOwRendererManager : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // The throw for a queued eEXTERNAL cleanup happens before any native call or handle
            // change.
            if ((queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))))
            {
                throw new InvalidOperationException("Internal error: !Api::Interop::LcOwRendererManager should be supressed for eEXTERNAL");
            }
            global::LcOwRendererManager* thisPtr = (global::LcOwRendererManager*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if ((null != thisPtr))
            {
                switch (NativeHandleImpl.GetOwnership(this))
                {
                    case NativeHandleOwnership.eWRAPPER:
                    case NativeHandleOwnership.eREF_COUNTED:
                        // Queued cleanup of a wrapper-owned manager destroys it; otherwise one
                        // user reference is dropped.
                        if (queue && (NativeHandleOwnership.eREF_COUNTED != NativeHandleImpl.GetOwnership(this)))
                        {
                            // Example: queue true with eWRAPPER reaches this destroy; queue true
                            // with eREF_COUNTED, and queue false with either kind, fall to the
                            // release branch.
                            void* referenced = (void*)(NativeHandleImpl.GetHandle(this));
                            GC.KeepAlive(this);
                            Destroy_Api_Interop_LcOwRendererManager_Native((global::LcOwRendererManager*)referenced);
                        }
                        else
                        {
                            var pRefCounted = (global::LcOwRendererManager*)(NativeHandleImpl.GetHandle(this));
                            GC.KeepAlive(this);
                            if (pRefCounted != null)
                            {
                                Release_Api_Interop_LcOwRendererManager_Native(pRefCounted, RefCountReasons.eUSER);
                            }
                        }
                        break;
                    case NativeHandleOwnership.eEXTERNAL:
                        //Object is not owned so there is nothing to do.
                        break;
                    case NativeHandleOwnership.eWEAK_REFERENCE:
                        if (queue)
                        {
                            // The weak reference slot is cleared before the native weak handle is
                            // destroyed, so the wrapper never holds a freed weak handle; a zero
                            // slot is skipped.
                            LcUWeakReferenceHandle* weakRef_ = (LcUWeakReferenceHandle*)(NativeHandleImpl.GetWeakRef(this));
                            if (weakRef_ != null)
                            {
                                NativeHandleImpl.SetWeakRef(this, ((long)(System.IntPtr.Zero)));
                                DestroyWeakReferenceHandleNative(weakRef_);
                            }
                        }
                        else
                        {
                            // Direct cleanup leaves weak reference teardown to NativeHandleImpl.
                            NativeHandleImpl.CleanupAnyWeakRef(this);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The handle is zeroed after every branch, so repeated cleanup sees null and does no
            // native work.
            var newHandle_ = IntPtr.Zero;
            NativeHandleImpl.SetHandle(this, newHandle_);
            GC.KeepAlive(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOwRendererManager(ref NativeHandleInit init) : base(ref init) {}

        // Create a managed instance of the correct type, given the unmanaged pointer.
        // This is a hook used by the implementation of the NativeObjectFactory.
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var native = new LcOwRendererManager(ref reserved);
            NativeHandleImpl.GetOwnership(native); 
            return native;
        }

        public override bool IsReadOnly
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false;}
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOwRendererManager InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null native pointer returns null rather than an empty wrapper.
            var in__ = (global::LcOwRendererManager*)handleIn.ToPointer();
            if (null == in__)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)(in__);
            init.Ownership = ownership;
            init.Source = parent;
            var ret = new LcOwRendererManager(ref init);
            NativeHandleImpl.GetOwnership(ret); 
            return ret;
        }

        internal unsafe global::LcOwRendererManager* GetNativePtr()
        {
            global::LcOwRendererManager* ret = (global::LcOwRendererManager*)(NativeHandleImpl.GetHandle(this));
            // KeepAlive keeps the wrapper reachable until the pointer has been read.
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// The U1 attribute marshals the native result as a one-byte bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetPreferHardwareAcceleration()
        {
            bool ret = Api_Interop_LcOwRendererManager_GetPreferHardwareAcceleration();
            return ret;
        }
        public static void SetPreferHardwareAcceleration([MarshalAs(UnmanagedType.U1)]bool value)
        {
            // The value is passed to native code with no managed cache, so
            // GetPreferHardwareAcceleration asks native code again on every call.
            Api_Interop_LcOwRendererManager_SetPreferHardwareAcceleration(value);
            GC.KeepAlive(value);
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsHardwareAccelerationActive()
        {
            bool ret = Api_Interop_LcOwRendererManager_IsHardwareAccelerationActive();
            return ret;
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsHardwareAccelerationAvailable()
        {
            // Each of these queries forwards one native call and returns its result unchanged.
            bool ret = Api_Interop_LcOwRendererManager_IsHardwareAccelerationAvailable();
            return ret;
        }
    }
}
