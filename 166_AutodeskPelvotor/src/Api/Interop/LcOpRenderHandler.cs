/*
 * Wraps a native render handler pointer and has no release logic of its own, so cleanup is
 * whatever NativeHandle provides. Instances come only from InternalFactory, which takes a prepared
 * init record; no InternalCreator is declared for wrapping a raw pointer. GetNativePtr returns the
 * stored handle as a LcOpRenderHandler pointer without running RuntimeChecks.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpRenderHandler: NativeHandle
    {
        #region Internal functions
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpRenderHandler(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpRenderHandler result = new LcOpRenderHandler(ref reserved);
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
        /// LcOpRenderHandlerNotify declares its own GetNativePtr, which hides this one whenever the
        /// reference is typed as the derived class.
        /// </summary>
        internal unsafe global::LcOpRenderHandler* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpRenderHandler*)(nativePtr);
        }
        #endregion
    }
}

#pragma warning restore 1591
