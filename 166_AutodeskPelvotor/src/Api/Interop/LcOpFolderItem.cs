/*
 * Wraps a native folder item as a subclass of the LcOpGroupItem wrapper. The public constructor
 * allocates 88 bytes through NativeFunctions.fay with default alignment and runs
 * NativeFunctions.dyp on them. It then hands the result to InternalInit with eWRAPPER ownership.
 * The protected constructor and InternalFactory wrap an object described by a NativeHandleInit
 * instead.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualC;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public class LcOpFolderItem : LcOpGroupItem
    {
        #region Constructor
        unsafe public LcOpFolderItem()
            : base(null)
        {
            bool constructing = true;

            try
            {
                global::LcOpFolderItem* memory = (global::LcOpFolderItem*)NativeFunctions.fay(88ul, LcUMemory.Alignment.eDEFAULT);
                bool initialised = false;
                global::LcOpFolderItem* _this;
                try
                {
                    // A null allocation skips dyp and leaves _this null, which is still passed to
                    // InternalInit.
                    _this = (memory != null) ? NativeFunctions.dyp(memory) : null;
                    initialised = true;
                }
                finally
                {
                    // This runs only when dyp throws. The memory and NativeFunctions.dyo are
                    // passed to Module1.___CxxCallUnwindDelDtor to release the allocation during
                    // unwinding.
                    if (!initialised)
                        Module1.___CxxCallUnwindDelDtor((delegate*<void*, void>)&NativeFunctions.dyo, (void*)memory);
                }

                InternalInit((IntPtr)_this, NativeHandleOwnership.eWRAPPER, null);
                constructing = false;
            }
            finally
            {
                // Any exception before constructing is cleared disposes the partly built wrapper
                // before the exception propagates.
                if (constructing)
                    Dispose(true);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpFolderItem(NativeHandleInit init)
            : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static new NativeHandle InternalFactory(NativeHandleInit reserved)
        {
            return new LcOpFolderItem(reserved);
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
        unsafe internal new global::LcOpFolderItem* GetNativePtr()
        {
            return (global::LcOpFolderItem*)(void*)Handle;
        }

        #endregion
    }
} // Autodesk.Pelvotor.Api.Interop
