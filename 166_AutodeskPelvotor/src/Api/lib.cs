#define CODE_ANALYSIS

using System;

using System.Diagnostics.CodeAnalysis;
using System.Windows.Interop;
using System.Windows;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public class Point3DList : Autodesk.Pelvotor.Api.Interop.LcLPos3fListBase
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue)
            {
                // Externally owned handles are not expected to reach the queued cleanup path;
                // reaching it means the wrapper was not suppressed, so this throws instead of
                // releasing memory the wrapper does not own.
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    // This should never happen. Probably suppressed in the manual code
                    throw new InvalidOperationException("Internal error: !Api::Point3DList should be supressed for eEXTERNAL");
                }
                // GC.KeepAlive after reading the handle keeps this wrapper reachable until the raw
                // pointer has been taken, so a finalizer cannot clear the handle in between.
                LcLPos3fList* lcptr = (LcLPos3fList*)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);

                // A zero handle means nothing native is left to release; only the handle reset
                // below runs.
                if (lcptr != null)
                {
                    // Ownership decides how the native list is released: wrapper-owned and
                    // ref-counted lists share one release call, weak references drop only the weak
                    // handle, and every other ownership goes through the default release.
                    NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
                    switch (own)
                    {
                        case NativeHandleOwnership.eWRAPPER:
                        case NativeHandleOwnership.eREF_COUNTED:
                            {
                                LcLPos3fList* native_ptr_3_in = (LcLPos3fList*)NativeHandleImpl.GetHandle(this);
                                GC.KeepAlive(this);
                                // Wrapper-owned and ref-counted handles are both released through
                                // the same native call.
                                NativeFunctions.snq(native_ptr_3_in);
                                break;
                            }
                        case NativeHandleOwnership.eWEAK_REFERENCE:
                            {
                                // For a weak reference only the weak handle is released; the list
                                // it points to is not.
                                LcUWeakReferenceHandle* lcweak = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                                if (lcweak != null)
                                {
                                    // The stored weak reference is cleared before it is released,
                                    // so a second cleanup finds null and does not release it
                                    // twice.
                                    NativeHandleImpl.SetWeakRef(this, (IntPtr)0);
                                    NativeFunctions.ssz(lcweak);
                                }
                                break;
                            }
                        default:
                            {
                                LcLPos3fList* thisPtr = (LcLPos3fList*)NativeHandleImpl.GetHandle(this);
                                GC.KeepAlive(this);
                                // Any ownership not matched above, including values added later,
                                // falls through to this release call.
                                NativeFunctions.snp(thisPtr, 1);
                            }
                            break;
                    }
                }
            }
            else
            {
                // When cleanup is not queued, only a weak reference is dropped; the native list is
                // left alone and the handle is still reset below.
                NativeHandleImpl.CleanupAnyWeakRef(this);
            }

            // The handle is always set to zero at the end, on both paths, so later calls see a
            // released wrapper rather than a dangling pointer.
            IntPtr nil = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, nil);
            GC.KeepAlive(this);

        }

        /// <summary>
        /// Protected so that instances come from InternalFactory or InternalCreator, which both
        /// resolve ownership right after construction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected Point3DList(ref NativeHandleInit init) : base(ref init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            Point3DList ret = new Point3DList(ref reserved);
            // Ownership is read once here so that it is resolved as soon as the wrapper exists
            // rather than on first use.
            NativeHandleImpl.GetOwnership(ret); // process wrapper ownership now
            return ret;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.InternalIsReadOnlyByOwnership(); }
        }

        #region Internal Use Only - Use with caution

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe new Point3DList InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // The handle is taken as given; a zero handle returns null rather than a wrapper, so
            // callers must check the result.
            LcLPos3fList* nativeptr = (LcLPos3fList*)handleIn.ToPointer();
            if (nativeptr == null)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)nativeptr;
            init.Ownership = ownership;
            init.Source = parent;
            Point3DList ret = new Point3DList(ref init);
            // As in InternalFactory, ownership is resolved before the wrapper is handed back.
            NativeHandleImpl.GetOwnership(ret); // process wrapper ownership now
            return ret;
        }

        /// <summary>
        /// The pointer stays valid only while this wrapper is alive and not cleaned up; callers
        /// must keep the wrapper reachable while they use it.
        /// </summary>
        internal unsafe LcLPos3fList* GetNativePtr()
        {
            LcLPos3fList* nativeptr = (LcLPos3fList*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return nativeptr;
        }

        /// <summary>
        /// Adds the specified point.
        /// </summary>
        /// <param name="point">The point.</param>
        public unsafe void Add(Autodesk.Pelvotor.Api.Point3D point)
        {
            // Runs the wrapper's checks before the handle is read, so a released list is caught
            // here before any native call.
            NativeHandleImpl.RuntimeChecks(this, false);
            hz* nativeThis = (hz*)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);

            // A disposed point is rejected, but a null point is allowed and passed on as a null
            // native pointer.
            if (point != null && point.IsDisposed) throw new ArgumentException("Argument 'point' has been Disposed", "point");
            LcLPos3f* native_ptr_in = null;
            if (point != (NativeHandle)null)
            {
                native_ptr_in = (LcLPos3f*)NativeHandleImpl.GetHandle(point);
            }
            // The native list receives only the point's pointer.
            Module1.naj(nativeThis,native_ptr_in);

            // Keeps the point alive until the native call has returned, so its native memory
            // cannot be finalized mid-call.
            GC.KeepAlive(point);
            
            GC.KeepAlive(this); // once again in case of exception

        }


        #endregion
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcNvTool : NativeHandle
    {
        /// <summary>
        /// Follows the same ownership rules as Point3DList cleanup: external handles throw, the
        /// handle is always set to zero at the end, and only queued cleanup releases native memory.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue)
            {
                if (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
                {
                    // This should never happen. Probably suppressed in the manual code
                    throw new InvalidOperationException("Internal error: !Api::Interop::LcNvTool should be supressed for eEXTERNAL");
                }
                global::LcNvTool *lcptr = (global::LcNvTool *)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this);

                if (lcptr != null)
                {
                    NativeHandleOwnership own = NativeHandleImpl.GetOwnership(this);
                    switch (own)
                    {
                        case NativeHandleOwnership.eWRAPPER:
                        case NativeHandleOwnership.eREF_COUNTED:
                            {
                                global::LcNvTool *native_ptr_3_in = (global::LcNvTool *)NativeHandleImpl.GetHandle(this);
                                GC.KeepAlive(this);
                                NativeFunctions.swc(native_ptr_3_in);
                                break;
                            }
                        case NativeHandleOwnership.eWEAK_REFERENCE:
                            {
                                // Only the weak handle is released for weak-reference ownership;
                                // the tool itself is left alone.
                                LcUWeakReferenceHandle * lcweak = (LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef(this);
                                if (lcweak != null)
                                {
                                    NativeHandleImpl.SetWeakRef(this, (IntPtr)0);
                                    NativeFunctions.ssz(lcweak);
                                }
                                break;
                            }
                        default:
                            {
                                global::LcNvTool *thisPtr = (global::LcNvTool *)NativeHandleImpl.GetHandle(this);
                                GC.KeepAlive(this);
                                // Any ownership not matched above is released through delete.
                                Module1.delete(thisPtr,1);
                            }
                            break;
                    }
                }
            }
            else
            {
                NativeHandleImpl.CleanupAnyWeakRef(this);
            }

            IntPtr nil = (IntPtr)0;
            NativeHandleImpl.SetHandle(this, nil);
            GC.KeepAlive(this);

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcNvTool(ref NativeHandleInit init) : base(ref init)
        {

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcNvTool ret = new LcNvTool(ref reserved);
            NativeHandleImpl.GetOwnership(ret); // process wrapper ownership now
            return ret;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        #region Internal Use Only - Use with caution

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe new LcNvTool InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcNvTool *nativeptr = (global::LcNvTool *)handleIn.ToPointer();
            if (nativeptr == null)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)nativeptr;
            init.Ownership = ownership;
            init.Source = parent;
            LcNvTool ret = new LcNvTool(ref init);
            NativeHandleImpl.GetOwnership(ret); // process wrapper ownership now
            return ret;
        }

        internal unsafe global::LcNvTool *GetNativePtr()
        {
            global::LcNvTool *nativeptr = (global::LcNvTool *)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return nativeptr;
        }


        /// <summary>
        /// Determines whether [is custom tool plugin tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is custom tool plugin tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCustomToolPluginTool(Tool tool)
        {
            // Only the single CustomToolPlugin value counts; no range is checked.
            bool ret_mrsh = (tool == Tool.CustomToolPlugin);
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is ActiveX tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is ActiveX tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsActiveXTool(Tool tool)
        {
            bool ret_mrsh;
            switch (tool)
            {
                // Exactly these four values match; a new ActiveX value added to Tool must be added
                // here too.
                case Tool.ActiveXTool0:
                case Tool.ActiveXTool1:
                case Tool.ActiveXTool2:
                case Tool.ActiveXTool3:
                    {
                        ret_mrsh = true;
                        break;
                    }
                default:
                    {
                        ret_mrsh = false;
                        break;
                    }
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is redline tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is redline tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsRedlineTool(Tool tool)
        {
            bool ret_mrsh;
            switch (tool)
            {
                // The redline group is the eleven values RedlineTool0 to RedlineTool10 listed by
                // name, not a range, so any new redline value must be added here.
                case Tool.RedlineTool0:
                case Tool.RedlineTool1:
                case Tool.RedlineTool2:
                case Tool.RedlineTool3:
                case Tool.RedlineTool4:
                case Tool.RedlineTool5:
                case Tool.RedlineTool6:
                case Tool.RedlineTool7:
                case Tool.RedlineTool8:
                case Tool.RedlineTool9:
                case Tool.RedlineTool10:
                    {
                        ret_mrsh = true;
                        break;
                    }
                default:
                    {
                        ret_mrsh = false;
                        break;
                    }
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is measure tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is measure tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsMeasureTool(Tool tool)
        {
            bool ret_mrsh;
            switch (tool)
            {
                // Only MeasureTool0 to MeasureTool6 count as measure tools.
                case Tool.MeasureTool0:
                case Tool.MeasureTool1:
                case Tool.MeasureTool2:
                case Tool.MeasureTool3:
                case Tool.MeasureTool4:
                case Tool.MeasureTool5:
                case Tool.MeasureTool6:
                    {
                        ret_mrsh = true;
                        break;
                    }
                default:
                    {
                        ret_mrsh = false;
                        break;
                    }
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is steering wheel tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is steering wheel tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsSteeringWheelTool(Tool tool)
        {
            bool ret_mrsh;
            switch (tool)
            {
                // Only SteeringWheel0 to SteeringWheel6 are steering wheel tools.
                case Tool.SteeringWheel0:
                case Tool.SteeringWheel1:
                case Tool.SteeringWheel2:
                case Tool.SteeringWheel3:
                case Tool.SteeringWheel4:
                case Tool.SteeringWheel5:
                case Tool.SteeringWheel6:
                    {
                        ret_mrsh = true;
                        break;
                    }
                default:
                    {
                        ret_mrsh = false;
                        break;
                    }
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is autocam tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is autocam tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAutocamTool(Tool tool)
        {
            bool ret_mrsh;
            switch (tool)
            {
                // These navigation tools are listed one by one; a tool that is not named here
                // returns false even if it also moves the camera.
                case Tool.Orbit:
                case Tool.Pan:
                case Tool.Zoom:
                case Tool.ZoomBox:
                case Tool.ZoomIn:
                case Tool.ZoomOut:
                case Tool.Walk:
                case Tool.Look:
                case Tool.FlyTo:
                case Tool.FirstPerson:
                    {
                        ret_mrsh = true;
                        break;
                    }
                default:
                    {
                        ret_mrsh = false;
                        break;
                    }
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is navigator tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is navigator tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsNavigatorTool(Tool tool)
        {
            bool ret_mrsh;
            switch (tool)
            {
                // Only Navigator0 to Navigator12 count as navigator tools.
                case Tool.Navigator0:
                case Tool.Navigator1:
                case Tool.Navigator2:
                case Tool.Navigator3:
                case Tool.Navigator4:
                case Tool.Navigator5:
                case Tool.Navigator6:
                case Tool.Navigator7:
                case Tool.Navigator8:
                case Tool.Navigator9:
                case Tool.Navigator10:
                case Tool.Navigator11:
                case Tool.Navigator12:
                    {
                        ret_mrsh = true;
                        break;
                    }
                default:
                    {
                        ret_mrsh = false;
                        break;
                    }
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is view point tool] [the specified tool].
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns>
        /// 	<c>true</c> if [is view point tool] [the specified tool]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsViewPointTool(Tool tool)
        {
            bool ret_mrsh;
            // Unlike the checks above, this tests a range of enum values, so it depends on the
            // order of Tool: every value from SteeringWheel0 up to, but not including, Navigator13
            // counts, along with Cursor. Inserting a new value inside that span makes it a
            // viewpoint tool, and reordering the enum changes the result.
            if ((tool == Tool.Cursor) || ((tool >= Tool.SteeringWheel0) && (tool < Tool.Navigator13)))
            {
                ret_mrsh = true;
            }
            else
            {
                ret_mrsh = false;
            }
            GC.KeepAlive(tool);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool perspective only] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool perspective only] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolPerspectiveOnly(Tool p)
        {
            // The tool value is cast straight to the native enum, so the managed and native Tool
            // values must keep the same numbers for each entry.
            bool ret_mrsh = NativeFunctions.swb((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool fixed focal point] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool fixed focal point] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolFixedFocalPoint(Tool p)
        {
            bool ret_mrsh = NativeFunctions.swa((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool world up based] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool world up based] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolWorldUpBased(Tool p)
        {
            bool ret_mrsh = NativeFunctions.svz((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool model centered] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool model centered] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolModelCentered(Tool p)
        {
            bool ret_mrsh = NativeFunctions.svy((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool rotate about focal point] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool rotate about focal point] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolRotateAboutFocalPoint(Tool p)
        {
            bool ret_mrsh = NativeFunctions.svx((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool rotate about camera] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool rotate about camera] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolRotateAboutCamera(Tool p)
        {
            bool ret_mrsh = NativeFunctions.svw((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool collision detection allowed] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool collision detection allowed] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolCollisionDetectionAllowed(Tool p)
        {
            bool ret_mrsh = NativeFunctions.svv((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// Determines whether [is tool gravity allowed] [the specified p].
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>
        /// 	<c>true</c> if [is tool gravity allowed] [the specified p]; otherwise, <c>false</c>.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsToolGravityAllowed(Tool p)
        {
            bool ret_mrsh = NativeFunctions.svu((global::LcNvTool.Tool)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// To the tool.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns></returns>
        public static Tool ToTool(LcNvToolDriverParadigm p)
        {
            // Converts between paradigm and tool purely by casting the numbers through the native
            // conversion; both managed enums must keep matching the native ones.
            Tool ret_mrsh = (Tool)NativeFunctions.svt((global::LcNvTool.DriverParadigm)p);
            GC.KeepAlive(p);
            return ret_mrsh;
        }

        /// <summary>
        /// To the driver paradigm.
        /// </summary>
        /// <param name="tool">The tool.</param>
        /// <returns></returns>
        public static LcNvToolDriverParadigm ToDriverParadigm(Tool tool)
        {
            // The result is cast back without checks, so a native value with no managed name comes
            // back as an unnamed LcNvToolDriverParadigm value.
            LcNvToolDriverParadigm ret_mrsh = (LcNvToolDriverParadigm)NativeFunctions.svs((global::LcNvTool.Tool)tool);
            GC.KeepAlive(tool);
            return ret_mrsh;
        }
        #endregion
    }

} // namespace
