/*
 * Wraps a native scene plugin object without adding behaviour. Because the constructor is
 * protected, instances come only from InternalFactory or from derived types. IsReadOnly always
 * reports false, and GetNativePtr reinterprets the stored handle as a pointer to the global
 * LcOpScenePlugin type.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpScenePlugin : NativeHandle
    {
        #region Constructor
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpScenePlugin(NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOpScenePlugin(reserved);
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
        /// <summary>
        /// The new modifier hides the base member, so callers get the typed pointer.
        /// </summary>
        unsafe internal new global::LcOpScenePlugin* GetNativePtr()
        {
            return (global::LcOpScenePlugin*)(void*)Handle;
        }

        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
