/*
 * Wraps a native LcOpSavedViewAnimation, a subclass of LcOpViewAnimation, and offers two mutating
 * calls. SetAnimation takes a SavedViewpointAnimation and an LcOpState, converts each to its
 * native pointer (LcOpAnimView* and LcOpState*), and passes both with this object's pointer to
 * NativeFunctions.ubs. AddKeyFrameOwn passes a saved-view key frame to the Module1.ucf routine
 * that the other animation wrappers also use. Both methods call RuntimeChecks with false first,
 * reject disposed arguments, and accept null arguments as null pointers.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcOpSavedViewAnimation : Autodesk.Pelvotor.Api.Interop.LcOpViewAnimation
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSavedViewAnimation(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpSavedViewAnimation(ref reserved);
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

		internal unsafe global::LcOpSavedViewAnimation* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpSavedViewAnimation*)nativeHandleImpl);
		}

		public unsafe void SetAnimation(
			Autodesk.Pelvotor.Api.SavedViewpointAnimation anim,
			Autodesk.Pelvotor.Api.Interop.LcOpState state)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// Both arguments are checked for disposal before either pointer is read. A disposed
			// state therefore throws even when anim is valid, and no native call is made.
			if ((object)(anim) != null && anim.IsDisposed)
			{
				throw new System.ArgumentException(
					"Argument 'anim' has been Disposed",
				   "anim");
			}
			if ((object)(state) != null && state.IsDisposed)
			{
				throw new System.ArgumentException(
					"Argument 'state' has been Disposed",
				   "state");
			}
			// A null anim or state becomes a null pointer in the ubs call rather than an error,
			// and the native side receives it as it is.
			global::LcOpAnimView* animPtr = null;
			if (((Autodesk.Pelvotor.Api.NativeHandle)anim) != null)
			{
				void* animHandle = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(anim);
				animPtr = (global::LcOpAnimView*)animHandle;
			}
			global::LcOpState* statePtr = null;
			if (((Autodesk.Pelvotor.Api.NativeHandle)state) != null)
			{
				void* stateHandle = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(state);
				statePtr = (global::LcOpState*)stateHandle;
			}
			NativeFunctions.ubs(((global::LcOpSavedViewAnimation*)nativeHandleImpl), animPtr, statePtr);
			// anim, state and this stay reachable until ubs returns, so the collector cannot treat
			// any of the three wrappers as dead while ubs uses their pointers.
			System.GC.KeepAlive(anim);
			System.GC.KeepAlive(state);
			System.GC.KeepAlive(this);
		}

		public unsafe void AddKeyFrameOwn(
			Autodesk.Pelvotor.Api.Interop.LcOpSavedViewKeyFrame frame)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// A disposed frame throws ArgumentException before the native call. A null frame is
			// allowed.
			if ((object)(frame) != null && frame.IsDisposed)
			{
				throw new System.ArgumentException(
					"Argument 'frame' has been Disposed",
				   "frame");
			}
			global::LcOpSavedViewKeyFrame* framePtr = null;
			if (((Autodesk.Pelvotor.Api.NativeHandle)frame) != null)
			{
				void* frameHandle = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(frame);
				framePtr = (global::LcOpSavedViewKeyFrame*)frameHandle;
			}
			// The animation and the frame are widened to LcOpAnimation* and LcOpKeyFrame*, the
			// parameter types of Module1.ucf. A null frame goes through as a null pointer.
			global::Module1.ucf(((global::LcOpAnimation*)nativeHandleImpl), ((global::LcOpKeyFrame*)framePtr));
			System.GC.KeepAlive(frame);
			System.GC.KeepAlive(this);
		}
	}
}
