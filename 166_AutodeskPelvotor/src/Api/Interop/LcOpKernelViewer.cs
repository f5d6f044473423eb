/*
 * Drives a native kernel viewer from managed code. It pushes a Viewpoint into the viewer and runs
 * box picks that take an optional ModelItemCollection. Both methods run RuntimeChecks on the
 * viewer, validate their wrapper arguments, unwrap each one to its native pointer and keep every
 * wrapper alive until the native call returns. Ownership and release come from the LcOaViewer
 * base.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpKernelViewer: LcOaViewer
    {
        #region Internal functions
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpKernelViewer(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpKernelViewer result = new LcOpKernelViewer(ref reserved);
            Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);

            return result;
        }
        #endregion

        #region Public partial classes

        #region Public properties
        public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get { return false; } }
        #endregion
        #endregion

        #region Internal methods
        /// <summary>
        /// This runs no RuntimeChecks and simply returns the stored handle cast to the viewer's
        /// native type.
        /// </summary>
        internal unsafe global::LcOpKernelViewer* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpKernelViewer*)(nativePtr);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// anon_view is required. A null value throws ArgumentNullException and a disposed
        /// Viewpoint throws ArgumentException, both before any native call is made. Its handle is
        /// then reinterpreted as an LcOpAnonView pointer.
        /// </summary>
        public unsafe void UpdateFromAnonView(Viewpoint anon_view, [MarshalAs(UnmanagedType.U1)] bool is_navigating)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            if (null == anon_view) { throw new ArgumentNullException("anon_view", "Argument 'anon_view' is null"); };
            if (anon_view != null && anon_view.IsDisposed) { throw new ArgumentException("Argument 'anon_view' has been Disposed", "anon_view"); };
            LcOpAnonView* p_anon_view = (LcOpAnonView*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(anon_view).ToPointer());
            // Calling GC.KeepAlive on anon_view after the call stops the Viewpoint from being
            // collected while native code is still using its pointer.
            NativeMethods.LcOpKernelViewerUpdateFromAnonView((global::LcOpKernelViewer*)nativePtr, p_anon_view, is_navigating); GC.KeepAlive(anon_view); GC.KeepAlive(is_navigating); GC.KeepAlive(this);
        }
        /// <summary>
        /// selection is optional: null sends a null pointer to native code, while a disposed
        /// collection throws ArgumentException. The box is forwarded exactly as given, and nothing
        /// here rejects a width or height of zero or less.
        /// </summary>
        public unsafe void PickBoxIntersectingWC(int x, int y, int width, int height, [MarshalAs(UnmanagedType.U1)] bool contained_only, [MarshalAs(UnmanagedType.U1)] bool as_rendered, ModelItemCollection selection)
        {
            // This method passes true to RuntimeChecks, whereas UpdateFromAnonView passes false.
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            if (selection != null && selection.IsDisposed) { throw new ArgumentException("Argument 'selection' has been Disposed", "selection"); };
            LcOpSelection* p_selection = null;
            if (selection != null) { p_selection = (LcOpSelection*)(Internal.ApiImplementation.NativeHandleImpl.GetHandle(selection).ToPointer()); }
            NativeMethods.LcOpKernelViewerPickBoxIntersectingWC((global::LcOpKernelViewer*)nativePtr, x, y, width, height, contained_only, as_rendered, p_selection); GC.KeepAlive(x); GC.KeepAlive(y); GC.KeepAlive(width); GC.KeepAlive(height); GC.KeepAlive(contained_only); GC.KeepAlive(as_rendered); GC.KeepAlive(selection); GC.KeepAlive(this);
        }
        #endregion
    }
}

#pragma warning restore 1591
