/*
 * Wraps a native kernel tool object and forwards two setters and one static lookup to native
 * methods. Release and ownership handling come from the LcOpKernel base; this class adds typed
 * pointer access and the calls. Each setter runs RuntimeChecks, reads the handle, calls native
 * code and keeps the wrapper alive until the call has returned.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpKernelTool: LcOpKernel
    {
        #region Internal functions
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpKernelTool(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpKernelTool result = new LcOpKernelTool(ref reserved);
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
        internal unsafe global::LcOpKernelTool* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpKernelTool*)(nativePtr);
        }
        #endregion
        #region Public methods
        /// <summary>
        /// The managed Tool value is cast straight to the native Tool enum, so both enums must keep
        /// the same numeric values. The two trailing zeros are passed as fixed arguments.
        /// </summary>
        public unsafe void SetTool(Tool tool)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            NativeMethods.LcOpKernelToolSetTool((global::LcOpKernelTool*)nativePtr, (global::LcNvTool.Tool)tool, 0, 0); GC.KeepAlive(tool); GC.KeepAlive(this);
        }
        /// <summary>
        /// This follows the same steps as SetTool but has a single fixed trailing zero.
        /// LcOpKernelToolGizmoType is cast directly, so its values must match the native GizmoType.
        /// </summary>
        public unsafe void SetGizmoType(LcOpKernelToolGizmoType gizmo_type)
        {
            Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            NativeMethods.LcOpKernelToolSetGizmoType((global::LcOpKernelTool*)nativePtr, (global::LcOpKernelTool.GizmoType)gizmo_type, 0); GC.KeepAlive(gizmo_type); GC.KeepAlive(this);
        }
        #endregion
        #region Static methods
        /// <summary>
        /// This is static and needs no wrapper instance. The native element class it returns is
        /// wrapped as eEXTERNAL with no parent.
        /// </summary>
        public static unsafe LcOpElementClass GetToolElementClass()
        {
            return LcOpElementClass.InternalCreator(new IntPtr((void*)(NativeMethods.LcOpKernelToolGetToolElementClass())), Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, null);
        }
        #endregion
    }
}

#pragma warning restore 1591
