/*
 * Wraps a native LcOpCameraKeyFrame and exposes its focal distance through three native calls.
 * GetFocalDistance reads it through NativeFunctions.ubq, SetFocalDistance writes it through
 * NativeFunctions.ubp, and HasFocalDistance returns the boolean from NativeFunctions.ubo. The two
 * reading methods call RuntimeChecks with true and the writer calls it with false, each before the
 * handle is fetched. Every method keeps the wrapper reachable until its native call has returned.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpCameraKeyFrame : Autodesk.Pelvotor.Api.Interop.LcOpKeyFrame
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpCameraKeyFrame(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpCameraKeyFrame(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
			return result;
		}

		/// <summary>
		/// Constant false, so this wrapper never reports itself as read-only.
		/// </summary>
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
		/// Returns the raw stored handle typed as LcOpCameraKeyFrame*, without the RuntimeChecks
		/// call that the focal-distance methods make.
		/// </summary>
		internal unsafe global::LcOpCameraKeyFrame* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return ((global::LcOpCameraKeyFrame*)nativeHandleImpl);
		}

		public unsafe double GetFocalDistance()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// The value comes straight from the native object and is not cached or converted on
			// the managed side.
			double result = NativeFunctions.ubq(((global::LcOpCameraKeyFrame*)nativeHandleImpl));
			System.GC.KeepAlive(this);
			return result;
		}

		public unsafe void SetFocalDistance(
			double dist)
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			// dist is passed through unchanged. No range or NaN test is made here, so any double
			// reaches the native setter.
			NativeFunctions.ubp(((global::LcOpCameraKeyFrame*)nativeHandleImpl), dist);
			System.GC.KeepAlive(dist);
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The result is marshalled as a one-byte boolean (UnmanagedType.U1) for interop callers.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(
			System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool HasFocalDistance()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			bool result = NativeFunctions.ubo(((global::LcOpCameraKeyFrame*)nativeHandleImpl));
			if (result)
			{
				System.GC.KeepAlive(this);
			}
			else
			{
				System.GC.KeepAlive(this);
			}
			return result;
		}
	}
}
