/*
 * Base wrapper for native plugin enumerations, from which LcOpElementList derives. It holds only a
 * handle. InternalFactory wraps a NativeHandleInit and IsReadOnly reports false. GetNativePtr
 * casts the handle to the global LcOpPluginEnum pointer, an 8-byte layout.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpPluginEnum : NativeHandle
    {
        #region Constructor
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpPluginEnum(NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOpPluginEnum(reserved);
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
        unsafe internal global::LcOpPluginEnum* GetNativePtr()
        {
            // The cast is a plain reinterpretation of Handle, with no null or disposal check.
            return (global::LcOpPluginEnum*)(void*)Handle;
        }

        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
