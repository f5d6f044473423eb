/*
 * Wraps one native status flag and exposes its enabled state through GetEnabled and SetEnabled.
 * Wrappers usually come from LcClClashReport.GetStatusFlag with external ownership and no parent.
 * InternalCreator maps a null pointer to null, and InternalFactory hands every new wrapper to
 * NativeHandleImpl.GetOwnership.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClStatusFlag : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClStatusFlag(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClStatusFlag(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(h);
            return h;
        }


        public override bool IsReadOnly {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return false;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcClStatusFlag InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            var ptr = (global::LcClStatusFlag *)handleIn.ToPointer();
            // When the native lookup gives a null pointer, no wrapper is built and null is
            // returned to the caller.
            if (ptr == null)
            {
                return null;
            }

            var init = new NativeHandleInit(ptr, ownership, parent);

            return (LcClStatusFlag)InternalFactory(ref init);
        }

        internal unsafe global::LcClStatusFlag * GetNativePtr()
        {
            return (global::LcClStatusFlag *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetEnabled()
        {
            // RuntimeChecks on this wrapper runs before GetNativePtr reads the handle; both
            // accessors pass false.
            NativeHandleImpl.RuntimeChecks(this, false);
            var __result0 = global::Module1.bcg(GetNativePtr());
            // Holds the wrapper reachable until Module1.bcg has returned, so its native pointer
            // stays in use for the whole call.
            GC.KeepAlive(this);
            return __result0;
        }

        public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The enabled value is marshalled as a single byte, as the U1 attribute on the
            // parameter declares.
            global::Module1.bcf(GetNativePtr(), enabled);
            GC.KeepAlive(enabled);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }
    }
}
#pragma warning restore 1591
