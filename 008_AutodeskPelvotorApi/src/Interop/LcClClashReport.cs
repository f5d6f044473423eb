/*
 * Static gateway to the native clash report settings, where nearly every member forwards straight
 * to a NativeFunctions entry point. It covers lifecycle calls (Initialise, Terminate,
 * IsInitialised), count-plus-index access to report fields and status flags, and get/set pairs for
 * group mode, report driver, report formatter, filter mode and viewpoint highlighting. No state is
 * kept on the managed side, so every getter asks native code again. Instances are only handle
 * wrappers built by InternalCreator and InternalFactory.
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

    public partial class LcClClashReport : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcClClashReport(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcClClashReport report = new LcClClashReport(ref reserved);
            NativeHandleImpl.GetOwnership(report);
            return report;
        }

        public static void Initialise()
        {
            LcClClashReport_Initialise();
        }

        public static void Terminate()
        {
            LcClClashReport_Terminate();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return LcClClashReport_IsInitialised();
        }

        public static int NumReportFields()
        {
            return LcClClashReport_NumReportFields();
        }

        public static unsafe LcClReportField GetReportField(int index)
        {
            // Nothing here compares index with NumReportFields; the value goes to native code as
            // is.
            global::LcClReportField* fieldPtr = LcClClashReport_GetReportField(index);
            GC.KeepAlive(index);
            // The result is marked eEXTERNAL with no parent, unlike the Managed, parent-linked
            // wrappers LcOpClashElement creates; a null native pointer yields null through
            // LcClReportField.InternalCreator.
            return LcClReportField.InternalCreator((IntPtr) fieldPtr, NativeHandleOwnership.eEXTERNAL, null);
        }

        public static int NumStatusFlags()
        {
            return LcClClashReport_NumStatusFlags();
        }

        public static unsafe LcClStatusFlag GetStatusFlag(int index)
        {
            global::LcClStatusFlag* flagPtr = LcClClashReport_GetStatusFlag(index);
            GC.KeepAlive(index);
            // Same pattern as GetReportField: a null pointer gives null, and the wrapper is
            // eEXTERNAL with no parent.
            return LcClStatusFlag.InternalCreator((IntPtr) flagPtr, NativeHandleOwnership.eEXTERNAL, null);
        }

        public static int NumGroupModes()
        {
            return LcClClashReport_NumGroupModes();
        }

        public static int GetCurrentGroupMode()
        {
            return LcClClashReport_GetCurrentGroupMode();
        }

        public static void SetCurrentGroupMode(int index)
        {
            // Only the index is sent; the managed side does not check it against NumGroupModes.
            LcClClashReport_SetCurrentGroupMode(index);
            GC.KeepAlive(index);
        }

        public static int NumReportDrivers()
        {
            return LcClClashReport_NumReportDrivers();
        }

        public static int GetCurrentReportDriver()
        {
            return LcClClashReport_GetCurrentReportDriver();
        }

        public static void SetCurrentReportDriver(int index)
        {
            // Like SetCurrentGroupMode, the index is forwarded without a managed range check, as
            // is the formatter index below.
            LcClClashReport_SetCurrentReportDriver(index);
            GC.KeepAlive(index);
        }

        public static int NumReportFormatters()
        {
            return LcClClashReport_NumReportFormatters();
        }

        public static int GetCurrentReportFormatter()
        {
            return LcClClashReport_GetCurrentReportFormatter();
        }

        public static void SetCurrentReportFormatter(int index)
        {
            LcClClashReport_SetCurrentReportFormatter(index);
            GC.KeepAlive(index);
        }

        /// <summary>
        /// U1 declares the result as a one-byte bool, matching a native one-byte boolean rather
        /// than the four-byte Win32 BOOL default.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FormatterIsViewpoints(int index)
        {
            // Takes a formatter index instead of using the current one, so
            // FormatterIsViewpoints(GetCurrentReportFormatter()) tests the selected formatter and
            // any other index tests another.
            bool isViewpoints = LcClClashReport_FormatterIsViewpoints(index);
            GC.KeepAlive(index);
            return isViewpoints;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetCurrentFilterMode()
        {
            return LcClClashReport_GetCurrentFilterMode();
        }

        public static void SetCurrentFilterMode([MarshalAs(UnmanagedType.U1)] bool filter)
        {
            LcClClashReport_SetCurrentFilterMode(filter);
            GC.KeepAlive(filter);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetViewpointsRespectHighlighting()
        {
            return LcClClashReport_GetViewpointsRespectHighlighting();
        }

        public static void SetViewpointsRespectHighlighting([MarshalAs(UnmanagedType.U1)] bool highlight)
        {
            LcClClashReport_SetViewpointsRespectHighlighting(highlight);
            GC.KeepAlive(highlight);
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
        public static unsafe LcClClashReport InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcClClashReport* reportPtr = (global::LcClClashReport*) handleIn.ToPointer();
            // A zero IntPtr maps to null rather than to a wrapper around a null pointer; for
            // example, InternalCreator(IntPtr.Zero, ...) returns null without calling
            // InternalFactory.
            if (reportPtr == null)
            {
                return null;
            }
            // The pointer, ownership mode and parent travel together in NativeHandleInit, which
            // the constructor receives by reference.
            NativeHandleInit reserved = new NativeHandleInit((void*) reportPtr, ownership, parent);
            return (LcClClashReport) InternalFactory(ref reserved);
        }

        internal unsafe global::LcClClashReport* GetNativePtr()
        {
            global::LcClClashReport* handle = (global::LcClClashReport*)((IntPtr)NativeHandleImpl.GetHandle(this));
            // Keeps the wrapper from being collected before the handle read above completes.
            GC.KeepAlive(this);
            return handle;
        }
    }
}
