/*
 * Wraps a native 96-byte object in a managed NativeHandle. The public constructor allocates and
 * initialises the native memory itself. The protected constructor and InternalFactory wrap memory
 * described by a NativeHandleInit instead. GetNativePtr gives callers the raw object by
 * reinterpreting the handle as the typed native pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOmViewerOpenGLInfo : NativeHandle
    {
        #region Constructor
        unsafe public LcOmViewerOpenGLInfo()
            : base(null)
        {
            bool constructing = true;

            try
            {
                // The 96 bytes match the Size declared on the global LcOmViewerOpenGLInfo struct
                // layout.
                global::LcOmViewerOpenGLInfo* memory = (global::LcOmViewerOpenGLInfo*)Module1.@new(96ul);
                bool initialised = false;
                global::LcOmViewerOpenGLInfo* _this;
                try
                {
                    // If the allocation returned null, NativeFunctions.dww is skipped and the null
                    // pointer is still passed on to InternalInit.
                    _this = (memory != null) ? NativeFunctions.dww(memory) : null;
                    initialised = true;
                }
                finally
                {
                    // This runs only when NativeFunctions.dww throws, so the raw allocation is
                    // freed rather than lost. On success the memory goes to InternalInit with
                    // eWRAPPER ownership.
                    if (!initialised)
                        Module1.delete((void*)memory);
                }

                InternalInit((IntPtr)_this, NativeHandleOwnership.eWRAPPER, null);
                constructing = false;
            }
            finally
            {
                // Any exception before InternalInit completes leaves constructing true, so
                // Dispose(true) runs on the half-built wrapper before the exception propagates.
                if (constructing)
                    Dispose(true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOmViewerOpenGLInfo(NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOmViewerOpenGLInfo(reserved);
        }


        #endregion

        #region Properties

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        #endregion

        #region Native Functions
        unsafe internal new global::LcOmViewerOpenGLInfo* GetNativePtr()
        {
            return (global::LcOmViewerOpenGLInfo*)(void*)Handle;
        }

        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
