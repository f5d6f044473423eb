/*
 * Wraps a native selection key frame, a kind of LcOpKeyFrame, and forwards transform queries and
 * edits to native functions. Each method runs RuntimeChecks on the wrapper, reads its native
 * pointer and validates the arguments. It then turns each argument wrapper into its native
 * pointer, makes the call, and keeps every wrapper reachable until the call returns. GetTransform
 * accepts a null argument, while the setters reject null and disposed arguments. The one-argument
 * SetRotation and SetScale call native overloads that take no center or orientation.
 */
using static global::NativeMethods;
namespace Autodesk.Pelvotor.Api.Interop
{
	unsafe public partial class LcOpSelectionKeyFrame : global::Autodesk.Pelvotor.Api.Interop.LcOpKeyFrame
	{
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpSelectionKeyFrame(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Builds directly from the supplied record, with no null check on its pointer.
			global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrame result = new global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionKeyFrame(ref reserved);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>
		/// Always reports the key frame wrapper as writable.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		/// <summary>Accesses the underlying pointer.</summary>
		internal unsafe global::LcOpSelectionKeyFrame* GetNativePtr()
		{
			global::System.IntPtr nativePointer = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			// Keeps the wrapper reachable until the handle has been read.
			global::System.GC.KeepAlive(this);
			return (global::LcOpSelectionKeyFrame*)(void*) nativePointer;
		}

		/// <summary>
		/// transform may be null, in which case the native call receives a null pointer; a disposed
		/// transform throws ArgumentException. The method returns nothing, so any result reaches
		/// the caller through the object that transform refers to.
		/// </summary>
		public unsafe void GetTransform(global::Autodesk.Pelvotor.Api.Transform3D transform)
		{
			// This is the only method in this class that passes true to RuntimeChecks; every
			// setter passes false.
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((global::Autodesk.Pelvotor.Api.NativeHandle) this, true);
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* pThis = (void*) wrapped__;
			// The handle is already copied into pThis, so the wrapper only has to stay reachable
			// up to this point; it is kept alive again after the call.
			global::System.GC.KeepAlive(this);
			// Runtime checks for arguments
			if ((object) transform != null && transform.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'transform' has been Disposed", "transform");
			}
			// Normalize input arguments
			global::LcLTransform3f* transform__ = (global::LcLTransform3f*) 0;
			// When no transform is given, transform__ stays a null pointer instead of causing an
			// exception.
			if (((global::Autodesk.Pelvotor.Api.NativeHandle) transform) != ((global::Autodesk.Pelvotor.Api.NativeHandle) null))
			{
				global::System.IntPtr transformHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) transform));
				transform__ = (global::LcLTransform3f*) (void*) transformHandle;
			}

			// must keep alive value objects passed as arguments
			LcOpSelectionKeyFrame_getTransform((global::LcOpSelectionKeyFrame*)pThis, (LcLTransform3f*) transform__);
			// Keeps transform reachable until the native call has returned, so its native data
			// cannot be released while the call still uses the pointer.
			global::System.GC.KeepAlive(transform);
			global::System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Both rotation and center are required. Rotation is checked for null and then for
		/// disposal, followed by center, and any failure throws before the native call is made.
		/// </summary>
		public unsafe void SetRotation(global::Autodesk.Pelvotor.Api.Rotation3D rotation, global::Autodesk.Pelvotor.Api.Vector3D center)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((global::Autodesk.Pelvotor.Api.NativeHandle) this, false);
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* pThis = (void*) wrapped__;
			global::System.GC.KeepAlive(this);
			// Runtime checks for arguments
			if ((global::Autodesk.Pelvotor.Api.NativeHandle) null == rotation)
			{
				// A missing argument throws ArgumentNullException, while a disposed one throws
				// ArgumentException.
				throw new global::System.ArgumentNullException("rotation", "Argument 'rotation' is null");
			}
			// The cast to object makes this a plain reference test, so IsDisposed is read only on
			// a real instance.
			if ((object) rotation != null && rotation.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'rotation' has been Disposed", "rotation");
			}
			// center is checked only after rotation has passed both of its checks, so a call with
			// both arguments null reports rotation.
			if ((global::Autodesk.Pelvotor.Api.NativeHandle) null == center)
			{
				throw new global::System.ArgumentNullException("center", "Argument 'center' is null");
			}
			if ((object) center != null && center.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'center' has been Disposed", "center");
			}
			// Normalize input arguments
			global::System.IntPtr rotationHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) rotation));
			LcLRotation3f* rotation__ = (LcLRotation3f*) (void*) rotationHandle;
			global::System.IntPtr centerHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) center));
			LcLVec3f* center__ = (LcLVec3f*) (void*) centerHandle;
			// must keep alive value objects passed as arguments
			LcOpSelectionKeyFrame_setRotation((global::LcOpSelectionKeyFrame*)pThis, rotation__, center__);
			// Both argument wrappers and the frame stay reachable through the native call, so none
			// of their pointers can go stale while it runs.
			global::System.GC.KeepAlive(rotation);
			global::System.GC.KeepAlive(center);
			global::System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Overload without center: only rotation is validated, and the native setRotation that
		/// takes no center is called.
		/// </summary>
		public unsafe void SetRotation(global::Autodesk.Pelvotor.Api.Rotation3D rotation)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((global::Autodesk.Pelvotor.Api.NativeHandle) this, false);
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* pThis = (void*) wrapped__;
			global::System.GC.KeepAlive(this);
			// Runtime checks for arguments
			if ((global::Autodesk.Pelvotor.Api.NativeHandle) null == rotation)
			{
				// The null check comes before the disposal check, so a null rotation gets
				// ArgumentNullException, not ArgumentException.
				throw new global::System.ArgumentNullException("rotation", "Argument 'rotation' is null");
			}
			if ((object) rotation != null && rotation.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'rotation' has been Disposed", "rotation");
			}
			// Normalize input arguments
			global::System.IntPtr rotationHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) rotation));
			LcLRotation3f* rotation__ = (LcLRotation3f*) (void*) rotationHandle;
			// must keep alive value objects passed as arguments
			LcOpSelectionKeyFrame_setRotation((global::LcOpSelectionKeyFrame*)pThis, rotation__);
			// rotation is kept reachable past the native call that used its pointer.
			global::System.GC.KeepAlive(rotation);
			global::System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Works like the two-argument SetRotation: scale and then scale_orientation are each
		/// checked for null and disposal, in that order, and both native pointers are passed.
		/// </summary>
		public unsafe void SetScale(global::Autodesk.Pelvotor.Api.Vector3D scale, global::Autodesk.Pelvotor.Api.Rotation3D scale_orientation)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((global::Autodesk.Pelvotor.Api.NativeHandle) this, false);
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* pThis = (void*) wrapped__;
			global::System.GC.KeepAlive(this);
			// Runtime checks for arguments
			if ((global::Autodesk.Pelvotor.Api.NativeHandle) null == scale)
			{
				throw new global::System.ArgumentNullException("scale", "Argument 'scale' is null");
			}
			// A disposed scale is rejected before scale_orientation is looked at.
			if ((object) scale != null && scale.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'scale' has been Disposed", "scale");
			}
			// scale_orientation is required in this overload; to leave it out, use the
			// one-argument SetScale.
			if ((global::Autodesk.Pelvotor.Api.NativeHandle) null == scale_orientation)
			{
				throw new global::System.ArgumentNullException("scale_orientation", "Argument 'scale_orientation' is null");
			}
			if ((object) scale_orientation != null && scale_orientation.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'scale_orientation' has been Disposed", "scale_orientation");
			}
			// Normalize input arguments
			global::System.IntPtr scaleHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) scale));
			LcLVec3f* scale__ = (LcLVec3f*) (void*) scaleHandle;
			global::System.IntPtr scaleOrientationHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) scale_orientation));
			// scale is passed as a native vector pointer and scale_orientation as a native
			// rotation pointer.
			LcLRotation3f* scale_orientation__ = (LcLRotation3f*) (void*) scaleOrientationHandle;
			// must keep alive value objects passed as arguments
			LcOpSelectionKeyFrame_setScale((global::LcOpSelectionKeyFrame*)pThis, scale__, scale_orientation__);
			// Both argument wrappers must outlive the native call that received their pointers.
			global::System.GC.KeepAlive(scale);
			global::System.GC.KeepAlive(scale_orientation);
			global::System.GC.KeepAlive(this);
		}

		/// <summary>
		/// Overload without scale_orientation: only scale is validated and passed to the native
		/// setScale.
		/// </summary>
		public unsafe void SetScale(global::Autodesk.Pelvotor.Api.Vector3D scale)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks((global::Autodesk.Pelvotor.Api.NativeHandle) this, false);
			global::System.IntPtr wrapped__ = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			void* pThis = (void*) wrapped__;
			global::System.GC.KeepAlive(this);
			// Runtime checks for arguments
			if ((global::Autodesk.Pelvotor.Api.NativeHandle) null == scale)
			{
				throw new global::System.ArgumentNullException("scale", "Argument 'scale' is null");
			}
			// A scale that is not null but disposed fails with ArgumentException.
			if ((object) scale != null && scale.IsDisposed) {
				throw new global::System.ArgumentException("Argument 'scale' has been Disposed", "scale");
			}
			// Normalize input arguments
			global::System.IntPtr scaleHandle = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) scale));
			LcLVec3f* scale__ = (LcLVec3f*) (void*) scaleHandle;
			// must keep alive value objects passed as arguments
			LcOpSelectionKeyFrame_setScale((global::LcOpSelectionKeyFrame*)pThis, scale__);
			// Keeps scale and the frame alive until the native setScale has returned.
			global::System.GC.KeepAlive(scale);
			global::System.GC.KeepAlive(this);
		}
	}
}
