/*
 * Wraps one native report field and exposes its enabled state as a get and set pair. Wrappers
 * usually come from LcClClashReport.GetReportField, which creates them with external ownership and
 * no parent. InternalCreator returns null for a null pointer, and InternalFactory registers each
 * new wrapper with NativeHandleImpl.GetOwnership.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClReportField : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClReportField(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClReportField(ref reserved);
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
        public static unsafe LcClReportField InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            var ptr = (global::LcClReportField *)handleIn.ToPointer();
            // A null pointer short-circuits to null, so GetReportField returns null when the
            // native lookup finds nothing.
            if (ptr == null)
            {
                return null;
            }

            var init = new NativeHandleInit(ptr, ownership, parent);

            return (LcClReportField)InternalFactory(ref init);
        }

        internal unsafe global::LcClReportField * GetNativePtr()
        {
            return (global::LcClReportField *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetEnabled()
        {
            // Runs NativeHandleImpl.RuntimeChecks on this wrapper before its pointer is taken; the
            // getter and setter both pass false as the second argument.
            NativeHandleImpl.RuntimeChecks(this, false);
            var __result0 = global::Module1.bcj(GetNativePtr());
            // Keeps this wrapper reachable until the native call returns, so the collector cannot
            // reclaim it while its pointer is in use.
            GC.KeepAlive(this);
            return __result0;
        }

        public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The bool crosses as a one-byte value, matching the U1 marshalling declared on the
            // parameter.
            global::Module1.bci(GetNativePtr(), enabled);
            GC.KeepAlive(enabled);
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }
    }
}
#pragma warning restore 1591
