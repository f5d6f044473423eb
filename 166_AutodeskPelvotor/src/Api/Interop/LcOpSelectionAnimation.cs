/*
 * Wraps a native LcOpSelectionAnimation pointer as a managed subclass of LcOpAnimation.
 * InternalFactory builds it from an init record that is already filled in, and GetNativePtr reads
 * the pointer back for native calls. Apart from these, the class declares only a writable
 * IsReadOnly.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	unsafe public partial class LcOpSelectionAnimation : global::Autodesk.Pelvotor.Api.Interop.LcOpAnimation
	{
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSelectionAnimation(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			// Wraps whatever pointer the record holds, with no null check.
			global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionAnimation result = new global::Autodesk.Pelvotor.Api.Interop.LcOpSelectionAnimation(ref reserved);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>
		/// Always reports the wrapper as writable.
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
		internal unsafe global::LcOpSelectionAnimation* GetNativePtr()
		{
			global::System.IntPtr nativePointer = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			// The wrapper must stay reachable until its handle has been read.
			global::System.GC.KeepAlive(this);
			return (global::LcOpSelectionAnimation*)(void*) nativePointer;
		}
	}
}
