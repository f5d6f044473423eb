/*
 * Wraps a native LcOpSectionKeyFrame as a subclass of LcOpKeyFrame that adds no operations of its
 * own. It provides the factory, a constant-false IsReadOnly and a typed pointer accessor, and
 * LcOpSectionAnimation.AddKeyFrameOwn takes it as its frame argument.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSectionKeyFrame : Autodesk.Pelvotor.Api.Interop.LcOpKeyFrame
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpSectionKeyFrame(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// The init record is passed by reference straight to the protected constructor, and
			// the result is returned through the NativeHandle base type.
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpSectionKeyFrame(ref reserved);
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
		/// The raw stored handle is returned typed as LcOpSectionKeyFrame*, without a RuntimeChecks
		/// call.
		/// </summary>
		internal unsafe global::LcOpSectionKeyFrame* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpSectionKeyFrame*)nativeHandleImpl);
		}
	}
}
