/*
 * Wraps a native LcClClashGUIProxy pointer as a managed NativeHandle, with nothing beyond
 * construction and pointer access. InternalFactory builds the wrapper from a NativeHandleInit and
 * passes it to NativeHandleImpl.GetOwnership before returning it. GetNativePtr turns the stored
 * handle back into a typed native pointer.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop
{
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;


    public class LcClClashGUIProxy : Autodesk.Pelvotor.Api.NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcClClashGUIProxy(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcClClashGUIProxy(ref reserved);
            Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(h);
            return h;
        }


        public override bool IsReadOnly {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                // Fixed at false, so this wrapper never reports itself as read-only.
                return false;
            }
        }


        internal unsafe global::LcClClashGUIProxy * GetNativePtr()
        {
            // Reads the raw handle held by NativeHandleImpl and casts it to the native type; the
            // pointer is only meaningful while this wrapper is alive.
            return (global::LcClClashGUIProxy *)NativeHandleImpl.GetHandle(this).ToPointer();
        }
    }
}
#pragma warning restore 1591
