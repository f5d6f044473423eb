/*
 * Wraps a native LcClashReportResultSelector pointer whose only operation is Clear, forwarded to
 * Module1.bdp with this instance's pointer. Wrappers are made through InternalCreator, which
 * yields null for a null pointer, and InternalFactory, which hands each new wrapper to
 * NativeHandleImpl.GetOwnership.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClashReportResultSelector : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClashReportResultSelector(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClashReportResultSelector(ref reserved);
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
        public static unsafe LcClashReportResultSelector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            // A zero handle returns null; otherwise the pointer, ownership and parent go into a
            // NativeHandleInit for InternalFactory.
            var ptr = (global::LcClashReportResultSelector *)handleIn.ToPointer();
            if (ptr == null)
            {
                return null;
            }

            var init = new NativeHandleInit(ptr, ownership, parent);

            return (LcClashReportResultSelector)InternalFactory(ref init);
        }

        internal unsafe global::LcClashReportResultSelector * GetNativePtr()
        {
            return (global::LcClashReportResultSelector *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        public unsafe void Clear()
        {
            // Runs RuntimeChecks with false before the pointer is read, then calls the native
            // clear; the KeepAlive afterward holds the wrapper reachable until that call has
            // returned.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::Module1.bdp(GetNativePtr());
            GC.KeepAlive(this);
            GC.KeepAlive(this);
        }
    }
}
#pragma warning restore 1591
