/*
 * Wraps a native element list as a specialisation of the LcOpPluginEnum wrapper, adding no
 * behaviour of its own. InternalFactory builds it from a NativeHandleInit, and IsReadOnly always
 * reports false. GetNativePtr reinterprets the handle as a pointer to the global LcOpElementList
 * type.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpElementList : LcOpPluginEnum
    {
        #region Constructor
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpElementList(NativeHandleInit init)
            : base(init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOpElementList(reserved);
        }


        #endregion

        #region Properties

        /// <summary>
        /// The bool return is marshalled as a single byte.
        /// </summary>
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
        unsafe internal new global::LcOpElementList* GetNativePtr()
        {
            return (global::LcOpElementList*)(void*)Handle;
        }

        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
