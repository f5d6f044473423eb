/*
 * Forwards calls from managed code to a native view object: zoom to a box, get and set redlines,
 * cameras and clip-plane sets, configure single clip planes, gizmos, purpose and look direction,
 * bracket interactive mode, and request renders. Every method follows one sequence: run
 * NativeHandleImpl.RuntimeChecks on this wrapper, read its native pointer through
 * NativeHandleImpl.GetHandle, reject any wrapper argument that is already disposed, turn each
 * wrapper argument into its native pointer or null, call one NativeFunctions entry point, and
 * return its result. GC.KeepAlive calls after the pointer reads and after the native call keep the
 * managed wrappers reachable while their raw pointers are in use. Many operations come as a plain
 * method plus an Impl method, and each of the two calls its own distinct NativeFunctions entry
 * point. Instances come from the protected constructor, which InternalFactory calls.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>A wrapper around the native class LcVwView.</summary>
    /// <exclude/>
    public class LcVwView : NativeHandle
    {
        /// <summary>Initializes a new instance of the <see cref="LcVwView"/> class.</summary>
        /// <param name="init">Handle initializer.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected LcVwView(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>Internal factory function used to create instances of this class via reflection</summary>
        /// <param name="reserved">Do not use.</param>
        /// <returns>New instance of the class.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // The initializer struct is passed by reference through the protected constructor to
            // NativeHandle, so this public static method is the way outside code reaches that
            // protected constructor.
            LcVwView result = new LcVwView(ref reserved);
            // The new wrapper goes through NativeHandleImpl.GetOwnership before it is returned, so
            // no caller ever receives an instance that has skipped that step.
            NativeHandleImpl.GetOwnership(result);
            // Typed as the NativeHandle base to match the factory signature; callers that need
            // LcVwView members cast it back.
            return result;
        }

        /// <summary>
        /// Returns ReadOnly state
        /// </summary>
        public override bool IsReadOnly
        {
            // U1 marshals this bool as a single byte at the native boundary, the same one-byte
            // form used by every bool return and bool parameter in this class.
            [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // The result is a constant, so a view wrapped here reports false whatever state
                // its native object is in.
                return false;
            }
        }

        /// <summary>
        /// Converts the .NET handle into a native pointer.
        /// </summary>
        internal unsafe global::LcVwView* GetNativePtr()
        {
            // The cast only reinterprets the handle as a typed pointer to the native view; unlike
            // the public wrappers below, no RuntimeChecks call comes before this read.
            global::LcVwView* result = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            // KeepAlive keeps this wrapper reachable up to this point while GetHandle reads from
            // it; once the method returns, the caller must hold its own reference for as long as
            // it uses the pointer.
            GC.KeepAlive(this);
            return result;
        }
        /// <summary>Native C# wrapper for method LcVwView.ZoomBox</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool ZoomBoxImpl(BoundingBox3D box)
        {
            // RuntimeChecks runs before any handle is read; every wrapper method below starts with
            // this same call and the same false argument.
            NativeHandleImpl.RuntimeChecks(this, false);
            // The pointer is read directly here rather than through GetNativePtr; the KeepAlive
            // that follows plays the same part for the handle read.
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Only a disposed box is rejected; a null box passes this check. Example: box == null
            // skips this branch and the next one, so boxPtr stays null and native code receives a
            // null LcLBox3f pointer.
            if (box != null && box.IsDisposed)
            {
                // Throws before the native call, so the handle of a disposed argument is never
                // read or sent to native code.
                throw new System.ArgumentException("Argument 'box' has been Disposed", "box");
            }

            // Starts as null so that a null argument is forwarded as a null pointer instead of
            // failing in managed code.
            LcLBox3f* boxPtr = null;
            if (box != null)
            {
                boxPtr = (LcLBox3f*)(NativeHandleImpl.GetHandle(box));
            }

            // The bool comes straight from the native entry point; this wrapper does not read or
            // interpret it.
            bool ret = NativeFunctions.wfh(thisPtr, boxPtr);
            // Only box's raw pointer went to native code, so the managed wrapper is kept reachable
            // until the call has finished with it.
            GC.KeepAlive(box);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetRedlines</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetRedlinesImpl(LcOpRedlineList redlines)
        {
            // Same sequence as ZoomBoxImpl: checks, this pointer, disposed-argument rejection,
            // null-or-pointer conversion, native call, KeepAlive.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // A disposed list throws; a null list is allowed through and reaches native code as a
            // null LcOpRedlineList pointer.
            if (redlines != null && redlines.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'redlines' has been Disposed", "redlines");
            }

            global::LcOpRedlineList* redlinesPtr = null;
            if (redlines != null)
            {
                redlinesPtr = (global::LcOpRedlineList*)(NativeHandleImpl.GetHandle(redlines));
            }

            // The list pointer is handed to the native side as is; whether native code copies the
            // list or keeps the pointer is not visible here.
            bool ret = NativeFunctions.wff(thisPtr, redlinesPtr);
            // Keeps the redline list wrapper reachable until the native call has returned, because
            // native code received only its raw pointer.
            GC.KeepAlive(redlines);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.GetRedlines</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool GetRedlinesImpl(LcOpRedlineList redlines)
        {
            // Same shape as SetRedlinesImpl, but it ends in a different NativeFunctions entry
            // point.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // The caller supplies the list wrapper here as well; disposed lists throw and null
            // lists go through as null.
            if (redlines != null && redlines.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'redlines' has been Disposed", "redlines");
            }

            global::LcOpRedlineList* redlinesPtr = null;
            if (redlines != null)
            {
                redlinesPtr = (global::LcOpRedlineList*)(NativeHandleImpl.GetHandle(redlines));
            }

            // The result comes back unchanged; a false return is not turned into an exception.
            bool ret = NativeFunctions.wfd(thisPtr, redlinesPtr);
            GC.KeepAlive(redlines);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetCurrentCamera</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetCurrentCameraImpl(LcNvViewPoint viewpoint, int camera_change)
        {
            // Checks and the this-pointer read come first, before the viewpoint argument is
            // examined.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // A disposed viewpoint throws ArgumentException naming "viewpoint"; a null viewpoint
            // is forwarded as a null pointer.
            if (viewpoint != null && viewpoint.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'viewpoint' has been Disposed", "viewpoint");
            }

            global::LcNvViewPoint* viewpointPtr = null;
            if (viewpoint != null)
            {
                viewpointPtr = (global::LcNvViewPoint*)(NativeHandleImpl.GetHandle(viewpoint));
            }

            // camera_change is an int passed straight through; managed code applies no range check
            // or mapping, so any value, negative ones included, reaches native code unchanged.
            bool ret = NativeFunctions.wfb(thisPtr, viewpointPtr, camera_change);
            GC.KeepAlive(viewpoint);
            GC.KeepAlive(camera_change);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.GetCurrentCamera</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool GetCurrentCameraImpl(LcNvViewPoint viewpoint)
        {
            // Same sequence as SetCurrentCameraImpl without the int argument, ending in its own
            // entry point.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if (viewpoint != null && viewpoint.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'viewpoint' has been Disposed", "viewpoint");
            }

            global::LcNvViewPoint* viewpointPtr = null;
            if (viewpoint != null)
            {
                viewpointPtr = (global::LcNvViewPoint*)(NativeHandleImpl.GetHandle(viewpoint));
            }

            // The caller's viewpoint pointer, or null, is the only argument besides this view.
            bool ret = NativeFunctions.wez(thisPtr, viewpointPtr);
            // Keeps the viewpoint wrapper reachable until the native call that received its raw
            // pointer has returned.
            GC.KeepAlive(viewpoint);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlaneSet</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlaneSetImpl(ClipPlaneSet clip_planes)
        {
            // Checks and the this-pointer read come before the clip_planes argument is examined.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if (clip_planes != null && clip_planes.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'clip_planes' has been Disposed", "clip_planes");
            }

            // The managed argument is a ClipPlaneSet, but its handle is cast to LcOaClipPlaneSet,
            // the native type the entry point takes.
            LcOaClipPlaneSet* clipPlanesPtr = null;
            if (clip_planes != null)
            {
                clipPlanesPtr = (LcOaClipPlaneSet*)(NativeHandleImpl.GetHandle(clip_planes));
            }

            // A null clip_planes reaches this call as a null LcOaClipPlaneSet pointer; only
            // disposed wrappers are stopped earlier.
            bool ret = NativeFunctions.wex(thisPtr, clipPlanesPtr);
            GC.KeepAlive(clip_planes);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.GetClipPlaneSet</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool GetClipPlaneSetImpl(ClipPlaneSet clip_planes)
        {
            // Mirrors SetClipPlaneSetImpl step for step but ends in a separate entry point.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if (clip_planes != null && clip_planes.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'clip_planes' has been Disposed", "clip_planes");
            }

            LcOaClipPlaneSet* clipPlanesPtr = null;
            if (clip_planes != null)
            {
                clipPlanesPtr = (LcOaClipPlaneSet*)(NativeHandleImpl.GetHandle(clip_planes));
            }

            // The caller's set is passed by pointer, so the wrapper must stay undisposed and
            // reachable across the call, which the KeepAlive below ensures for the reachability
            // part.
            bool ret = NativeFunctions.wev(thisPtr, clipPlanesPtr);
            GC.KeepAlive(clip_planes);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetGizmo</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetGizmo(int gizmo)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Calls the entry point for the plain form; SetGizmoImpl below calls a different one,
            // so switching a caller between the two changes which native function runs.
            bool ret = NativeFunctions.wet(thisPtr, gizmo);
            GC.KeepAlive(gizmo);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetGizmo</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetGizmoImpl(int gizmo)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // This Impl form goes to its own entry point; gizmo is forwarded as a raw int with no
            // validation in managed code.
            bool ret = NativeFunctions.wes(thisPtr, gizmo);
            GC.KeepAlive(gizmo);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetActiveClipPlane</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetActiveClipPlane(int plane_index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // plane_index is not checked against any range here; a negative or too-large index is
            // forwarded as is, and the outcome is whatever the native call returns.
            bool ret = NativeFunctions.wep(thisPtr, plane_index);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetActiveClipPlane</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetActiveClipPlaneImpl(int plane_index)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl counterpart of SetActiveClipPlane, with the same unchecked index and a distinct
            // entry point.
            bool ret = NativeFunctions.weo(thisPtr, plane_index);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlaneTransform</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlaneTransformImpl(int plane_index, LcOpTransform3fR transformr)
        {
            // Checks and the this-pointer read happen before transformr is validated, so a
            // disposed transform still fails only after RuntimeChecks has run.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // A disposed transform throws; a null transform is allowed and sent as a null
            // LcOpTransform3fR pointer.
            if (transformr != null && transformr.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'transformr' has been Disposed", "transformr");
            }

            global::LcOpTransform3fR* transformrPtr = null;
            if (transformr != null)
            {
                transformrPtr = (global::LcOpTransform3fR*)(NativeHandleImpl.GetHandle(transformr));
            }

            // Arguments go to native code in the order this pointer, plane_index, transform
            // pointer; the index is not range-checked here.
            bool ret = NativeFunctions.wej(thisPtr, plane_index, transformrPtr);
            GC.KeepAlive(plane_index);
            // Keeps the transform wrapper reachable until the native call has returned, since only
            // its raw pointer went across.
            GC.KeepAlive(transformr);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.GetClipPlaneTransform</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool GetClipPlaneTransformImpl(int plane_index, LcOpTransform3fR transformr)
        {
            // Same shape as SetClipPlaneTransformImpl, ending in a different entry point.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if (transformr != null && transformr.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'transformr' has been Disposed", "transformr");
            }

            global::LcOpTransform3fR* transformrPtr = null;
            if (transformr != null)
            {
                transformrPtr = (global::LcOpTransform3fR*)(NativeHandleImpl.GetHandle(transformr));
            }

            // The caller's transform wrapper, or null, is passed by pointer together with the
            // unchecked plane_index.
            bool ret = NativeFunctions.wei(thisPtr, plane_index, transformrPtr);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(transformr);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlanePosition</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlanePosition(int plane_index, double x, double y, double z, double nx, double ny, double nz)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // The six doubles are forwarded in the order x, y, z, nx, ny, nz with no normalisation
            // or validation; for example plane_index 0 with 1.0, 2.0, 3.0, 0.0, 0.0, 1.0 reaches
            // native code exactly as given.
            bool ret = NativeFunctions.weh(thisPtr, plane_index, x, y, z, nx, ny, nz);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(x);
            GC.KeepAlive(y);
            GC.KeepAlive(z);
            GC.KeepAlive(nx);
            GC.KeepAlive(ny);
            GC.KeepAlive(nz);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlanePosition</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlanePositionImpl(int plane_index, double x, double y, double z, double nx, double ny, double nz)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl form with the same argument order as SetClipPlanePosition but a distinct native
            // entry point.
            bool ret = NativeFunctions.weg(thisPtr, plane_index, x, y, z, nx, ny, nz);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(x);
            GC.KeepAlive(y);
            GC.KeepAlive(z);
            GC.KeepAlive(nx);
            GC.KeepAlive(ny);
            GC.KeepAlive(nz);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlaneEnabled</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlaneEnabled(int plane_index, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable)
        {
            // Same start as the other wrappers; this method takes no wrapper arguments, so there
            // is no disposed-argument check.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // enable crosses the boundary as a one-byte value because of the U1 attribute on the
            // parameter.
            bool ret = NativeFunctions.wef(thisPtr, plane_index, enable);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(enable);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlaneEnabled</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlaneEnabledImpl(int plane_index, [MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl counterpart, sending the same index and flag to a different entry point.
            bool ret = NativeFunctions.wee(thisPtr, plane_index, enable);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(enable);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlaneSetEnabled</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlaneSetEnabled([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable)
        {
            // No wrapper arguments, so only RuntimeChecks and the this-pointer read come before
            // the native call.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // The flag applies to the view's whole clip-plane set rather than to one index; no
            // plane_index is passed.
            bool ret = NativeFunctions.wed(thisPtr, enable);
            GC.KeepAlive(enable);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetClipPlaneSetEnabled</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetClipPlaneSetEnabledImpl([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool enable)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl form, calling its own entry point with the same single flag.
            bool ret = NativeFunctions.wec(thisPtr, enable);
            GC.KeepAlive(enable);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.ActiveClipPlaneTryShowGizmo</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool ActiveClipPlaneTryShowGizmo([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool force_recalculation)
        {
            // No wrapper arguments here either, so the method goes from the checks straight to the
            // native call.
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // force_recalculation is passed through as a one-byte bool; the returned bool comes
            // from native code unchanged.
            bool ret = NativeFunctions.web(thisPtr, force_recalculation);
            GC.KeepAlive(force_recalculation);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.ActiveClipPlaneTryShowGizmo</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool ActiveClipPlaneTryShowGizmoImpl([MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool force_recalculation)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl counterpart of ActiveClipPlaneTryShowGizmo with a distinct entry point.
            bool ret = NativeFunctions.wea(thisPtr, force_recalculation);
            GC.KeepAlive(force_recalculation);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetPurpose</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetPurpose(int purpose)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // purpose is forwarded as a raw int; managed code does not check it against any set of
            // values.
            bool ret = NativeFunctions.wdz(thisPtr, purpose);
            GC.KeepAlive(purpose);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.SetPurpose</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool SetPurposeImpl(int purpose)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl form of SetPurpose, calling a different entry point with the same unchecked
            // int.
            bool ret = NativeFunctions.wdy(thisPtr, purpose);
            GC.KeepAlive(purpose);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.LookFromDirection</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool LookFromDirection(int direction)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // direction is an int passed straight through, with no validation in managed code.
            bool ret = NativeFunctions.wdv(thisPtr, direction);
            GC.KeepAlive(direction);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.LookFromDirection</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool LookFromDirectionImpl(int direction)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl counterpart of LookFromDirection, going to its own native entry point.
            bool ret = NativeFunctions.wdu(thisPtr, direction);
            GC.KeepAlive(direction);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.InitializeClipPlane</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool InitializeClipPlane(int plane_index, int direction)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Both ints are forwarded in the order plane_index, direction, with neither
            // range-checked here.
            bool ret = NativeFunctions.wdt(thisPtr, plane_index, direction);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(direction);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.InitializeClipPlane</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool InitializeClipPlaneImpl(int plane_index, int direction)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl form, with the same argument order and a distinct entry point.
            bool ret = NativeFunctions.wds(thisPtr, plane_index, direction);
            GC.KeepAlive(plane_index);
            GC.KeepAlive(direction);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.InitializeClipBox</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool InitializeClipBox()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Takes no arguments besides this view, so the native call follows the checks and
            // pointer read directly.
            bool ret = NativeFunctions.wdr(thisPtr);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.InitializeClipBox</summary>
        /// <exclude/>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool InitializeClipBoxImpl()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Impl counterpart of InitializeClipBox with a different native entry point.
            bool ret = NativeFunctions.wdq(thisPtr);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.StartInteractive</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool StartInteractive()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Managed code records no interactive state; nothing here blocks calling this twice or
            // pairs it with EndInteractive.
            bool ret = NativeFunctions.wdk(thisPtr);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.EndInteractive</summary>
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public unsafe bool EndInteractive()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Forwarded whether or not StartInteractive ran before; only the native side can tell
            // the difference, through the returned bool.
            bool ret = NativeFunctions.wdj(thisPtr);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>Native C# wrapper for method LcVwView.RequestRender</summary>
        public unsafe void RequestRender()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // The native call returns nothing, so unlike the other wrappers this method has no
            // success value to hand back.
            NativeFunctions.wdi(thisPtr);
            GC.KeepAlive(this);
        }

        /// <summary>Native C# wrapper for method LcVwView.RequestOverlayRender</summary>
        public unsafe void RequestOverlayRender()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            global::LcVwView* thisPtr = (global::LcVwView*)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            // Same sequence as RequestRender with a separate entry point, and likewise no result
            // to report.
            NativeFunctions.wdh(thisPtr);
            GC.KeepAlive(this);
        }
    }
}
