/*
 * Wraps a native LcOglJsonProteinAsset and exposes two string queries, each reading UTF-8 text
 * from the native object. The class defines no cleanup override, so releasing the native pointer
 * is left to NativeHandle. Both queries follow the same order: a runtime check, a read of the
 * handle, a KeepAlive, the native call, and a second KeepAlive before the marshalled string is
 * returned.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
    #pragma warning disable 0108

	public class LcOglJsonProteinAsset : NativeHandle {
        #region Interop Constructors

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOglJsonProteinAsset(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			LcOglJsonProteinAsset r=(new LcOglJsonProteinAsset(ref reserved));
			// The ownership lookup result is discarded, and the wrapper is returned as a
			// NativeHandle.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(r);
			return r;
		}
        public override bool IsReadOnly {
            get {
			    return false;
		    }
        }

		#endregion
        internal unsafe global::LcOglJsonProteinAsset* GetNativePtr() {
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The result is null if the stored handle has been reset to zero.
			return ((global::LcOglJsonProteinAsset*)(void *)((System.IntPtr)sfwhandle));
        }

      
        public unsafe string GetJsonData() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The UTF-8 result from native code is converted by MarshalFromUtf8.
			string retval=(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromUtf8(NativeMethods.LcOglJsonProteinAssetGetJsonData((global::LcOglJsonProteinAsset*)(void *)sfwhandle)));
			GC.KeepAlive(this);
			return retval;
        }

      
        public unsafe string GetSimpleMaterial() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			string retval=(Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.MarshalFromUtf8(NativeMethods.LcOglJsonProteinAssetGetSimpleMaterial((global::LcOglJsonProteinAsset*)(void *)sfwhandle)));
			// KeepAlive after marshalling keeps the native object alive until its string data has
			// been read.
			GC.KeepAlive(this);
			return retval;
        }
    } // End of LcOglJsonProteinAsset
}// End of namespace Autodesk.Pelvotor.Api.Interop
