/*
 * Wraps a native LcOpCameraAnimation as a subclass of LcOpViewAnimation and lets callers append
 * key frames to it. InternalFactory builds instances from a NativeHandleInit, and GetNativePtr
 * returns the stored pointer typed for this class. AddKeyFrameOwn looks up a key frame's native
 * pointer and passes it, together with this object's pointer, to the shared Module1.ucf routine,
 * viewing both through their base native types.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpCameraAnimation : Autodesk.Pelvotor.Api.Interop.LcOpViewAnimation
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpCameraAnimation(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpCameraAnimation(ref reserved);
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

		internal unsafe global::LcOpCameraAnimation* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpCameraAnimation*)nativeHandleImpl);
		}

		public unsafe void AddKeyFrameOwn(
			Autodesk.Pelvotor.Api.Interop.LcOpCameraKeyFrame frame)
		{
			// Mutating calls pass false to RuntimeChecks, and this happens before the handle is
			// read.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// A disposed frame is rejected with ArgumentException before any native call. A null
			// frame is allowed and reaches Module1.ucf as a null key-frame pointer.
			if ((object)(frame) != null && frame.IsDisposed)
			{
				throw new System.ArgumentException(
					"Argument 'frame' has been Disposed",
				   "frame");
			}
			global::LcOpCameraKeyFrame* framePtr = null;
			if (((Autodesk.Pelvotor.Api.NativeHandle)frame) != null)
			{
				void* frameHandle = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(frame);
				framePtr = (global::LcOpCameraKeyFrame*)frameHandle;
			}
			// Both pointers are cast to their base native types because Module1.ucf takes
			// LcOpAnimation* and LcOpKeyFrame*. The section and saved-view animations use the same
			// call.
			global::Module1.ucf(((global::LcOpAnimation*)nativeHandleImpl), ((global::LcOpKeyFrame*)framePtr));
			// Keeping frame and this reachable until the native call returns stops the collector
			// from treating either wrapper as dead while its pointer is in use.
			System.GC.KeepAlive(frame);
			System.GC.KeepAlive(this);
		}
	}
}
