/*
 * Wraps a native LcOpAnimationObserver pointer in a managed handle. Here the wrapper is built only
 * through InternalFactory, from an init record that is already filled in. GetNativePtr returns the
 * stored pointer for native calls, and the wrapper always reports itself writable.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	unsafe public partial class LcOpAnimationObserver : global::Autodesk.Pelvotor.Api.NativeHandle
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationObserver(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// No null check is made on the record's pointer before construction.
			global::Autodesk.Pelvotor.Api.Interop.LcOpAnimationObserver result = new global::Autodesk.Pelvotor.Api.Interop.LcOpAnimationObserver(ref reserved);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>
		/// Always false, so the observer wrapper counts as writable.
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
		internal unsafe global::LcOpAnimationObserver* GetNativePtr()
		{
			global::System.IntPtr nativePointer = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			// Keeps the wrapper reachable until its handle has been read and cast.
			global::System.GC.KeepAlive(this);
			return (global::LcOpAnimationObserver*)(void*) nativePointer;
		}
	}
}
