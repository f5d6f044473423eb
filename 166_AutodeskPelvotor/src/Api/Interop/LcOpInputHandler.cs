/*
 * Gives a view typed as LcOpInputHandler over the LcOpInputEnum wrapper and inherits all of its
 * release logic, so cleanup still goes through the LcOpInputEnum queue-release and Delete calls.
 * Instances come from InternalFactory. Calling InternalCreator through this class reaches the
 * inherited static method, which builds a plain LcOpInputEnum rather than this type.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpInputHandler: LcOpInputEnum
    {
        #region Internal functions
        #endregion

        #region Constructors
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOpInputHandler(ref Internal.ApiImplementation.NativeHandleInit init) : base(ref init) { }
        #endregion
        
        #region Factories and Creators
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            LcOpInputHandler result = new LcOpInputHandler(ref reserved);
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
        /// This hides the base GetNativePtr. Which one runs, and which pointer type comes back,
        /// depends on the static type of the reference used for the call.
        /// </summary>
        internal unsafe global::LcOpInputHandler* GetNativePtr()
        {
            void* nativePtr = Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer(); GC.KeepAlive(this);
            return (global::LcOpInputHandler*)(nativePtr);
        }
        #endregion
    }
}

#pragma warning restore 1591
