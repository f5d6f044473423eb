/*
 * Managed handle for a native clash GUI proxy object, limited to construction and pointer access.
 * InternalFactory creates the wrapper and hands it to NativeHandleImpl.GetOwnership, and
 * GetNativePtr reads the stored handle back as a typed pointer. The CODE_ANALYSIS define keeps the
 * conditional SuppressMessage attributes in the build.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcClClashGUIProxy : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcClClashGUIProxy(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcClClashGUIProxy proxy = new LcClClashGUIProxy(ref reserved);
            NativeHandleImpl.GetOwnership(proxy);
            return proxy;
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reported as writable unconditionally, whatever the ownership.
                return false;
            }
        }

        internal unsafe global::LcClClashGUIProxy* GetNativePtr()
        {
            global::LcClClashGUIProxy* handle = (global::LcClClashGUIProxy*) ((IntPtr) NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return handle;
        }
    }
}
