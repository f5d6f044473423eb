/*
 * Wraps a native LcOpViewAnimation as a subclass of LcOpAnimation. It is the base class of
 * LcOpCameraAnimation, LcOpSavedViewAnimation and LcOpSectionAnimation. It adds no operations:
 * InternalFactory builds it from a NativeHandleInit, IsReadOnly is constant false, and
 * GetNativePtr returns the stored handle typed as LcOpViewAnimation*.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpViewAnimation : Autodesk.Pelvotor.Api.Interop.LcOpAnimation
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpViewAnimation(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpViewAnimation(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOpViewAnimation* GetNativePtr()
		{
			// The handle is read without RuntimeChecks, and the wrapper is kept alive only until
			// the read completes.
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpViewAnimation*)nativeHandleImpl);
		}
	}
}
