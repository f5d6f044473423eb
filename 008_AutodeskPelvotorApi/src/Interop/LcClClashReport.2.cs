/*
 * Exposes the native clash report module through static methods, each forwarding straight to one
 * Module1 function with no managed state kept between calls. The pattern is count then index:
 * NumReportFields, NumStatusFlags, NumGroupModes, NumReportDrivers and NumReportFormatters size
 * each list, and the index given to the matching getter or setter is expected to stay below that
 * count. No index is checked on the managed side. Report fields and status flags come back as
 * wrappers with external ownership and no parent; the instance members only wrap a native pointer.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClClashReport : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClClashReport(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClClashReport(ref reserved);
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
        public static unsafe LcClClashReport InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, Autodesk.Pelvotor.Api.NativeHandle parent)
        {
            // A zero handle yields null instead of a wrapper, so callers must test the result. A
            // non-null pointer is packed with the ownership mode and parent into a
            // NativeHandleInit and sent through InternalFactory, which returns the base type and
            // is cast back here.
            var ptr = (global::LcClClashReport *)handleIn.ToPointer();
            if (ptr == null)
            {
                return null;
            }

            var init = new NativeHandleInit(ptr, ownership, parent);

            return (LcClClashReport)InternalFactory(ref init);
        }

        internal unsafe global::LcClClashReport * GetNativePtr()
        {
            return (global::LcClClashReport *)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        public static void Initialise()
        {
            // Initialise, Terminate and IsInitialised each forward a single call and return what
            // Module1 returns; no managed flag records the state, so IsInitialised reflects only
            // the native side.
            global::Module1.bdn();
        }

        public static void Terminate()
        {
            global::Module1.bdm();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            return global::Module1.bdl();
        }

        public static int NumReportFields()
        {
            return global::Module1.bdk();
        }

        /// <summary>
        /// The index should be in the range from 0 to NumReportFields() minus 1. A null native
        /// result becomes null. The returned field stays with the report module; the wrapper has no
        /// parent and does not own it.
        /// </summary>
        public static unsafe LcClReportField GetReportField(int index)
        {
            var __result0 = global::Module1.bdj(index);
            GC.KeepAlive(index);
            return LcClReportField.InternalCreator(new IntPtr(__result0), NativeHandleOwnership.eEXTERNAL, null);
        }

        public static int NumStatusFlags()
        {
            return global::Module1.bdi();
        }

        /// <summary>
        /// Same rules as GetReportField: the index runs from 0 to NumStatusFlags() minus 1, and the
        /// flag stays with the report module.
        /// </summary>
        public static unsafe LcClStatusFlag GetStatusFlag(int index)
        {
            var __result0 = global::Module1.bdh(index);
            GC.KeepAlive(index);
            return LcClStatusFlag.InternalCreator(new IntPtr(__result0), NativeHandleOwnership.eEXTERNAL, null);
        }

        public static int NumGroupModes()
        {
            return global::Module1.bdf();
        }

        /// <summary>
        /// The current group mode, report driver and formatter each pass a plain int across in both
        /// directions; the setters name their argument index and do not bound it against the
        /// matching count before forwarding it.
        /// </summary>
        public static int GetCurrentGroupMode()
        {
            return global::Module1.bdd();
        }

        public static void SetCurrentGroupMode(int index)
        {
            global::Module1.bdc(index);
            GC.KeepAlive(index);
        }

        public static int NumReportDrivers()
        {
            return global::Module1.bdb();
        }

        public static int GetCurrentReportDriver()
        {
            return global::Module1.bcy();
        }

        public static void SetCurrentReportDriver(int index)
        {
            global::Module1.bcx(index);
            GC.KeepAlive(index);
        }

        public static int NumReportFormatters()
        {
            return global::Module1.bcw();
        }

        public static int GetCurrentReportFormatter()
        {
            return global::Module1.bcu();
        }

        public static void SetCurrentReportFormatter(int index)
        {
            global::Module1.bct(index);
            GC.KeepAlive(index);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FormatterIsViewpoints(int index)
        {
            // Takes any index and returns the native answer for that entry; nothing here ties the
            // index to the formatter count or to the current formatter, so the caller chooses
            // which entry to ask about.
            var __result0 = global::Module1.bcr(index);
            GC.KeepAlive(index);
            return __result0;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetCurrentFilterMode()
        {
            // Filter mode and viewpoint highlighting are native booleans; getters and setters
            // marshal them as one-byte values (UnmanagedType.U1) in both directions.
            return global::Module1.bcq();
        }

        public static void SetCurrentFilterMode([MarshalAs(UnmanagedType.U1)] bool filter)
        {
            global::Module1.bcp(filter);
            GC.KeepAlive(filter);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool GetViewpointsRespectHighlighting()
        {
            return global::Module1.bco();
        }

        public static void SetViewpointsRespectHighlighting([MarshalAs(UnmanagedType.U1)] bool highlight)
        {
            global::Module1.bcn(highlight);
            GC.KeepAlive(highlight);
        }
    }
}
#pragma warning restore 1591
