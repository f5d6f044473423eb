/*
 * Wraps a native LcOpSectionAnimation as a subclass of LcOpViewAnimation, with one operation for
 * appending section key frames. InternalFactory creates the wrapper from a NativeHandleInit, and
 * GetNativePtr returns the stored pointer typed as LcOpSectionAnimation*. AddKeyFrameOwn first
 * calls RuntimeChecks with false and rejects a disposed frame. It then passes both native
 * pointers, widened to their base types, to the shared Module1.ucf routine.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSectionAnimation : Autodesk.Pelvotor.Api.Interop.LcOpViewAnimation
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSectionAnimation(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpSectionAnimation(ref reserved);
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

		internal unsafe global::LcOpSectionAnimation* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpSectionAnimation*)nativeHandleImpl);
		}

		public unsafe void AddKeyFrameOwn(
			Autodesk.Pelvotor.Api.Interop.LcOpSectionKeyFrame frame)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// The disposal test comes before the frame's pointer is read. A null frame skips both
			// the test and the lookup and is passed on as a null pointer.
			if ((object)(frame) != null && frame.IsDisposed)
			{
				throw new System.ArgumentException(
					"Argument 'frame' has been Disposed",
				   "frame");
			}
			global::LcOpSectionKeyFrame* framePtr = null;
			if (((Autodesk.Pelvotor.Api.NativeHandle)frame) != null)
			{
				void* frameHandle = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(frame);
				framePtr = (global::LcOpSectionKeyFrame*)frameHandle;
			}
			// Module1.ucf takes the base LcOpAnimation* and LcOpKeyFrame* types, so the
			// section-specific pointers are cast down to them here.
			global::Module1.ucf(((global::LcOpAnimation*)nativeHandleImpl), ((global::LcOpKeyFrame*)framePtr));
			// frame and this are both kept reachable until after the native call, so neither
			// wrapper can be collected while its pointer is in use.
			System.GC.KeepAlive(frame);
			System.GC.KeepAlive(this);
		}
	}
}
