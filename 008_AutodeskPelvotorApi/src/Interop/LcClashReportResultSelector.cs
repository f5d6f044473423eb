/*
 * Managed handle for a native clash report result selector, exposing a single operation, Clear.
 * Clear validates the wrapper with NativeHandleImpl.RuntimeChecks, obtains the native pointer
 * through GetNativePtr and calls the native clear function. Construction follows the shared
 * InternalCreator-to-InternalFactory path, which returns null for a zero pointer and registers
 * ownership for a real one.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using static global::NativeFunctions;

    public partial class LcClashReportResultSelector : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcClashReportResultSelector(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcClashReportResultSelector selector = new LcClashReportResultSelector(ref reserved);
            NativeHandleImpl.GetOwnership(selector);
            return selector;
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcClashReportResultSelector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcClashReportResultSelector* selectorPtr = (global::LcClashReportResultSelector*) handleIn.ToPointer();
            // Null input short-circuits to null, so no wrapper is built and no ownership is
            // registered.
            if (selectorPtr == null)
            {
                return null;
            }
            NativeHandleInit reserved = new NativeHandleInit((void*) selectorPtr, ownership, parent);
            return (LcClashReportResultSelector) InternalFactory(ref reserved);
        }

        internal unsafe global::LcClashReportResultSelector* GetNativePtr()
        {
            global::LcClashReportResultSelector* handle = (global::LcClashReportResultSelector*)((IntPtr)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return handle;
        }

        public unsafe void Clear()
        {
            // Passes false to RuntimeChecks, as the mutating calls in LcOpClashElement do.
            NativeHandleImpl.RuntimeChecks(this, false);
            LcClashReportResultSelector_Clear(GetNativePtr());
            // Holds the wrapper until the native call returns, so the pointer passed in stays
            // backed by a live wrapper.
            GC.KeepAlive(this);
        }
    }
}
