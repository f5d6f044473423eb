/*
 * Wraps a native LcUResource pointer in a managed NativeHandle and exposes static native calls
 * that set up and tear down the resource system and report its directories. Instance wrappers
 * follow the shared pattern: InternalFactory or InternalCreator builds them, and InternalCleanup
 * frees or releases the native side by ownership and then zeroes the handle. The static members
 * need no wrapper instance. Each directory getter copies a native UTF-16 string into a managed
 * string.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Diagnostics.Contracts;
using System.Dynamic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUResource : NativeHandle
    {
        
        /// <summary>
        /// Owned and reference-counted objects are deleted, eWEAK_REFERENCE releases only its
        /// weak-reference object, and other ownerships free nothing. The queue flag selects which
        /// path runs.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // A queued cleanup of an eEXTERNAL wrapper throws at once, so nothing is freed and the
            // handle stays set.
            if (queue && Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
            {
                throw new System.InvalidOperationException("Internal error: !" + "Api::Interop::LcUResource should be supressed for eEXTERNAL");
            }
            global::LcUResource* handle = (global::LcUResource*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            if (handle != null)
            {
                Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
                if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
                {
                    if (queue)
                    {
                        global::LcUResource.InternalDelete(handle);
                    }
                    else
                    {
                        global::LcUResource* pObj = (global::LcUResource*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        global::LcUResource.global__op_delete(pObj, 1);
                    }
                }
                else if (ownership == Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* pWeakRefObj = (LcUWeakReferenceHandle*)Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
                        if (pWeakRefObj != null)
                        {
                            // The stored weak reference is cleared before the object behind it is
                            // deleted.
                            Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, null);
                            LcUWeakReferenceHandle.InternalDelete(pWeakRefObj);
                        }
                    }
                    else
                    {
                        Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // A zero handle afterwards makes GetNativePtr return null for this wrapper.
            Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, System.IntPtr.Zero);
            GC.KeepAlive(this);
        }
        
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcUResource(ref Internal.ApiImplementation.NativeHandleInit init)
                    : base(ref init)
        {
        }
        
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcUResource res = new LcUResource(ref reserved);
            Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
        }
        
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcUResource InternalCreator(System.IntPtr handleIn, Internal.ApiImplementation.NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null pointer returns null. Otherwise pointer, ownership and parent (as Source) go
            // into the init record.
            global::LcUResource* _handle = (global::LcUResource*)handleIn.ToPointer();
            if (_handle == null)
            {
                return null;
            }
            Internal.ApiImplementation.NativeHandleInit init;
            init.NativePtr = _handle;
            init.Ownership = ownership;
            init.Source = parent;
            LcUResource res = new LcUResource(ref init);
            Internal.ApiImplementation.NativeHandleOwnership _tmp = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
        }
        
        internal unsafe global::LcUResource* GetNativePtr()
        {
            global::LcUResource* res = (global::LcUResource*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return res;
        }
        
        /// <summary>
        /// Forwards straight to the native side with no managed guard, so calling it twice, or
        /// calling Terminate first, behaves as the native code decides.
        /// </summary>
        public static void Initialise()
        {
            global::LcUResource.impl_Initialise();
        }
        
        public static void Terminate()
        {
            global::LcUResource.impl_Terminate();
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            // Reports the native initialised state; nothing is cached on the managed side.
            return global::LcUResource.impl_IsInitialised();
        }
        
        public static unsafe string GetInstallDir()
        {
            global::System.Char* res = global::LcUResource.impl_GetInstallDir();
            // The string(char*) constructor copies characters up to the first null terminator into
            // a new managed string. The native buffer is not released here, and a null pointer
            // gives an empty string.
            return new string(res);
        }
        
        public static unsafe string GetAppDir()
        {
            global::System.Char* res = global::LcUResource.impl_GetAppDir();
            return new string(res);
        }
        
        public static unsafe string GetDataSearchDir(LcUResourceSearchDir which)
        {
            // The managed enum is cast to the native SearchDir by numeric value, so each
            // LcUResourceSearchDir member must hold the same number as its native counterpart.
            global::System.Char* res = global::LcUResource.impl_GetDataSearchDir((global::LcUResource.SearchDir)which);
            GC.KeepAlive(which);
            // The result is copied into a managed string, so later native changes to the buffer do
            // not affect it.
            return new string(res);
        }
    }
}
