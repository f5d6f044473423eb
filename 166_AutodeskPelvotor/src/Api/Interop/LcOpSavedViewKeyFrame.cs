/*
 * Wraps a native LcOpSavedViewKeyFrame as a subclass of LcOpKeyFrame. Its only members are a
 * constructor, a factory, a constant-false IsReadOnly and a typed pointer accessor. Instances are
 * what LcOpSavedViewAnimation.AddKeyFrameOwn accepts.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSavedViewKeyFrame : Autodesk.Pelvotor.Api.Interop.LcOpKeyFrame
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpSavedViewKeyFrame(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Forwards the init record unchanged to the protected constructor and returns the new
			// wrapper typed as NativeHandle.
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpSavedViewKeyFrame(ref reserved);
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

		/// <summary>
		/// No RuntimeChecks or disposal test is made here. The stored handle is returned typed as
		/// LcOpSavedViewKeyFrame*.
		/// </summary>
		internal unsafe global::LcOpSavedViewKeyFrame* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpSavedViewKeyFrame*)nativeHandleImpl);
		}
	}
}
