/*
 * Wraps a native notify object as a subclass of LcOpSimulationSourceNotify. It adds only the
 * standard members: construction from the shared init record, a factory, a read-only flag fixed at
 * false, and an accessor for the typed native pointer. It has no cleanup override of its own, so
 * the native object is released the way its base classes release it.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSwigSimulationSourceNotify : Autodesk.Pelvotor.Api.Interop.LcOpSimulationSourceNotify
	{
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		protected LcOpSwigSimulationSourceNotify( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			// Builds the wrapper from the init record passed by reference, so the pointer,
			// ownership and source all come from the caller.
			LcOpSwigSimulationSourceNotify result = new LcOpSwigSimulationSourceNotify( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		internal unsafe global::LcOpSwigSimulationSourceNotify* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (global::LcOpSwigSimulationSourceNotify*)nativeHandle;
		}
	}
}
