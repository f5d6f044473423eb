using System;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Wraps a native handler that saves models to a 3D view file format; the native object and its
    /// release are handled by the base wrapper.
    /// </summary>
    public class LcVwFileProtocol : LcUFileProtocol
    {
        /// <summary>
        /// Standard constructor taking initialisation information.
        /// </summary>
        /// <param name="init">Initialisation information
        /// supplied by native handle factory.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcVwFileProtocol(ref Internal.ApiImplementation.NativeHandleInit init) :
            base(ref init)
        {
        }

        /// <summary>
        /// Static factory method for LcVwFileProtocol instances.
        /// </summary>
        /// <remarks>
        /// Do not call directly - used internally by
        /// Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.Factory.
        /// </remarks>
        /// <param name="reserved">Initialisation information
        /// supplied by the framework.</param>
        /// <returns>New instance of LcVwFileProtocol.</returns>
#pragma warning disable CA1045 // Do not pass types by reference
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(
            ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            var ret = new LcVwFileProtocol(ref reserved);
            // The result is discarded; the call is made only for its effect, if any, on the new
            // wrapper's ownership state.
            Internal.ApiImplementation.NativeHandleImpl.GetOwnership(ret);
            return ret;
        }
#pragma warning restore CA1045 // Do not pass types by reference

        #region Method overrides

#pragma warning disable CS1591
        public override bool IsReadOnly
        {
            // Marshalled as a one-byte value so native callers see a single-byte boolean.
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Always writable; this wrapper never reports itself read-only.
                return false;
            }
        }
#pragma warning restore CS1591

        #endregion // Method overrides

        #region Internal

        // Used internally in some implementations.
        internal unsafe global::LcVwFileProtocol* GetNativePtr()
        {
            var ret = (global::LcVwFileProtocol*)((System.IntPtr)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this));
            // Keeps the wrapper reachable until the handle is read, so a finalizer cannot release
            // the native object while the pointer is being taken.
            GC.KeepAlive(this);
            return ret;
        }
        #endregion // Internal
    }
}
