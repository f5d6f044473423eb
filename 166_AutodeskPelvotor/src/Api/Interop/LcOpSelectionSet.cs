/*
 * Wraps a native selection set as a subclass of the LcOpSavedItem wrapper, adding no behaviour of
 * its own. Because the constructor is protected, instances come from InternalFactory. IsReadOnly
 * always reports false, and GetNativePtr reinterprets the handle as a pointer to the global
 * LcOpSelectionSet type.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpSelectionSet : LcOpSavedItem
    {
        #region Constructor
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpSelectionSet(NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOpSelectionSet(reserved);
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
        unsafe internal new global::LcOpSelectionSet* GetNativePtr()
        {
            return (global::LcOpSelectionSet*)(void*)Handle;
        }

        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
