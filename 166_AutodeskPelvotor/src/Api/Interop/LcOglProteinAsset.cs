/*
 * Wraps a native LcOglProteinAsset and reads its identifiers and its list of properties. The two
 * id getters build managed strings from native char pointers with new string(char*), unlike the
 * UTF-8 marshalling used by the JSON asset. GetNumProperties and GetProperty together let a caller
 * walk the properties. Each property comes back as an LcOglProteinProperty wrapper that does not
 * own its native object and records this asset as its parent. No cleanup override is defined, so
 * release is left to NativeHandle.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
	using System.Security.Permissions;
    #pragma warning disable 0108

	public class LcOglProteinAsset : NativeHandle {
        #region Interop Constructors

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOglProteinAsset(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init) {
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved) {
			LcOglProteinAsset r=(new LcOglProteinAsset(ref reserved));
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(r);
			return r;
		}
        public override bool IsReadOnly {
            get {
			    return false;
		    }
        }

		#endregion
        internal unsafe global::LcOglProteinAsset* GetNativePtr() {
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return ((global::LcOglProteinAsset*)(void *)((System.IntPtr)sfwhandle));
        }

      
        public unsafe string GetLibraryId() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// new string(char*) reads UTF-16 characters up to the first null terminator.
			string retval=(new string(NativeMethods.LcOglProteinAssetGetLibraryId((global::LcOglProteinAsset*)(void *)sfwhandle)));
			GC.KeepAlive(this);
			return retval;
        }

      
        public unsafe string GetDefinitionId() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			string retval=(new string(NativeMethods.LcOglProteinAssetGetDefinitionId((global::LcOglProteinAsset*)(void *)sfwhandle)));
			GC.KeepAlive(this);
			return retval;
        }

      
        /// <summary>
        /// The returned count is the one that callers use to bound the index given to GetProperty.
        /// </summary>
        public unsafe int GetNumProperties() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			int retval=NativeMethods.LcOglProteinAssetGetNumProperties((global::LcOglProteinAsset*)(void *)sfwhandle);
			GC.KeepAlive(this);
			return retval;
        }

      
        /// <summary>
        /// index is passed to native code unchanged, with no range check on this side.
        /// </summary>
        public unsafe LcOglProteinProperty GetProperty(int index) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this,true);
			IntPtr sfwhandle=Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			IntPtr retval=(new IntPtr((void *)NativeMethods.LcOglProteinAssetGetProperty((global::LcOglProteinAsset*)(void *)sfwhandle,index)));
			// KeepAlive is applied to index here, not to the wrapper.
			GC.KeepAlive(index);
			// eEXTERNAL ownership means the property wrapper never deletes the native property. A
			// null native result gives a null wrapper.
			return LcOglProteinProperty.InternalCreator(retval,Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL,this);
        }
    } // End of LcOglProteinAsset
}// End of namespace Autodesk.Pelvotor.Api.Interop
