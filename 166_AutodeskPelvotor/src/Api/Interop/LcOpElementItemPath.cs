/*
 * Wraps a native element item path. Static Initialise, Terminate and IsInitialised forward to
 * native functions. The instance methods read the first 8 bytes of the native object: zero means
 * no element, and a nonzero value is read as ASCII text to give the element string.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpElementItemPath : NativeHandle
    {
        #region Constructor
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpElementItemPath(NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOpElementItemPath(reserved);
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
        unsafe internal new global::LcOpElementItemPath* GetNativePtr()
        {
            return (global::LcOpElementItemPath*)(void*)Handle;
        }


        public static void Initialise()
        {
            NativeFunctions.fvz();
        }

        public static void Terminate()
        {
            NativeFunctions.fwa();
        }
        
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInitialised()
        {
            // Any nonzero native result counts as initialised.
            return (NativeFunctions.fwb() != 0) ? true : false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool HasElement()
        {
            RuntimeChecks(true);
            // RuntimeChecks(true) runs first. Then the first 8 bytes at Handle are read as a long,
            // and any nonzero value means an element is present.
            return (*(long*)(void*)Handle != 0L) ? true : false;
        }

        unsafe public string GetElement()
        {
            RuntimeChecks(true);

            // Reads the same 8-byte value that HasElement tests and passes it to MarshalFromAscii
            // as the address of the text.
            return NativeHandleImpl.MarshalFromAscii(*(long*)(void*)Handle);
        }
        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
