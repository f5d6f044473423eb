/*
 * Wraps one native report field whose only exposed state is an enabled flag.
 * LcClClashReport.GetReportField creates these wrappers through InternalCreator with eEXTERNAL
 * ownership and no parent. GetEnabled and SetEnabled each run NativeHandleImpl.RuntimeChecks,
 * resolve the native pointer with GetNativePtr and forward to NativeFunctions.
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

    public partial class LcClReportField : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcClReportField(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcClReportField field = new LcClReportField(ref reserved);
            NativeHandleImpl.GetOwnership(field);
            return field;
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
        public static unsafe LcClReportField InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcClReportField* fieldPtr = (global::LcClReportField*) handleIn.ToPointer();
            // A null pointer yields null, which is how GetReportField can return null.
            if (fieldPtr == null)
            {
                return null;
            }
            NativeHandleInit reserved = new NativeHandleInit((void*) fieldPtr, ownership, parent);
            return (LcClReportField) InternalFactory(ref reserved);
        }

        internal unsafe global::LcClReportField* GetNativePtr()
        {
            global::LcClReportField* handle = (global::LcClReportField*)((IntPtr)NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return handle;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetEnabled()
        {
            // Both the getter and the setter pass false as the second RuntimeChecks argument,
            // unlike LcOpClashElement, whose query methods pass true.
            NativeHandleImpl.RuntimeChecks(this, false);
            bool isEnabled = LcClReportField_GetEnabled(GetNativePtr());
            // Keeps the wrapper from being collected until the native call has returned.
            GC.KeepAlive(this);
            return isEnabled;
        }

        public unsafe void SetEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            // The new value is sent as a one-byte bool, matching the U1 marshalling on
            // GetEnabled's result.
            LcClReportField_SetEnabled(GetNativePtr(), enabled);
            GC.KeepAlive(enabled);
            GC.KeepAlive(this);
        }
    }
}
