/*
 * A subclass of LcOpRenderHandler that only narrows the pointer type. It adds a factory and a
 * GetNativePtr that returns a LcOpRenderHandlerNotify pointer, and inherits everything else.
 * Neither class overrides InternalCleanup.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpRenderHandlerNotify: LcOpRenderHandler
    {
        #region Internal functions
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpRenderHandlerNotify(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // The init record is used exactly as passed, so the caller must already have set its
            // pointer, ownership and source fields.
            LcOpRenderHandlerNotify result = new LcOpRenderHandlerNotify(ref reserved);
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
        /// This returns the same stored handle as the base method, cast to the derived native type.
        /// There is no null check, so it returns null once the handle has been cleared.
        /// </summary>
        internal unsafe global::LcOpRenderHandlerNotify* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpRenderHandlerNotify*)(nativePtr);
        }
        #endregion
    }
}
#pragma warning restore 1591
