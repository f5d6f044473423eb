/*
 * Wraps a native simulation source GUI notify object with the same basic members as the other
 * wrappers here: a constructor taking the shared init record, a factory that builds the wrapper
 * from it, a read-only flag that is always false, and an accessor for the typed native pointer. No
 * cleanup override is declared, so release follows what NativeHandle does.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpSimulationSourceGUINotify : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		protected LcOpSimulationSourceGUINotify( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			LcOpSimulationSourceGUINotify result = new LcOpSimulationSourceGUINotify( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		/// <summary>
		/// Reads the stored pointer and keeps the wrapper alive until the read is done; the result
		/// is null once the handle has been zeroed.
		/// </summary>
		internal unsafe global::LcOpSimulationSourceGUINotify* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (global::LcOpSimulationSourceGUINotify*)nativeHandle;
		}
	}
}
