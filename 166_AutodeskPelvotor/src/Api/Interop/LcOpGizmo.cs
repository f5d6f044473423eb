/*
 * Exposes a native gizmo through a managed wrapper: its transform, origin, snapping switch and
 * target handler are read or set by native calls on the pointer held for this wrapper. Each method
 * first runs NativeHandleImpl.RuntimeChecks, passing true in the getters and false in the setters,
 * then reads the native pointer and makes one native call. Arguments that are wrappers themselves
 * are checked for disposal and turned into their own native pointers before the call. Objects
 * handed back by the getters are wrapped as eEXTERNAL, with this gizmo given as their parent.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcOpGizmo : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		protected LcOpGizmo( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init ) : base( ref init )
		{
		}

		[System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1045:DoNotPassTypesByReference" )]  // init is passed as reference intentionally
		public static NativeHandle InternalFactory( ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved )
		{
			LcOpGizmo result = new LcOpGizmo( ref reserved );
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership( result );
			return result;
		}

		public override bool IsReadOnly
		{
			[return: System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )]
			get { return false; }
		}

		internal unsafe global::LcOpGizmo* GetNativePtr()
		{
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return (global::LcOpGizmo*)nativeHandle;
		}

		/// <summary>
		/// Wraps the pointer returned by the native editable-transform getter as eEXTERNAL, with
		/// this gizmo as parent, which ties the result to the gizmo it came from.
		/// </summary>
		public unsafe Autodesk.Pelvotor.Api.Transform3D GetTransform()
		{
			// The checks run before the handle is read. Getters here pass true and setters pass
			// false.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			return Transform3D.InternalCreator( new System.IntPtr( NativeMethods.__nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_getEditableTransform( (global::LcOpGizmo*)nativeHandle ) ), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this );
		}

		public unsafe void EnableSnapping( [System.Runtime.InteropServices.MarshalAs( System.Runtime.InteropServices.UnmanagedType.U1 )] bool enable )
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, false );
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			NativeMethods.__nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_enableSnapping( (global::LcOpGizmo*)nativeHandle, enable );
			// Both KeepAlive calls come after the native call, so the gizmo wrapper stays
			// reachable while native code is using its pointer.
			System.GC.KeepAlive( enable );
			System.GC.KeepAlive( this );
		}

		public unsafe void SetTargetHandler( Autodesk.Pelvotor.Api.Interop.LcOpTargetHandler handler )
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, false );
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			// A null handler is accepted and reaches native code as a null pointer. Only a
			// disposed, non-null handler is rejected, and that happens before its handle is read.
			if ( ( object ) handler != null && handler.IsDisposed )
			{
				throw new System.ArgumentException("Argument 'handler' has been Disposed", "handler" );
			}
			global::LcOpTargetHandler* handlerNativeHandle = null;
			// For a null handler the native pointer stays null; otherwise the handler's own stored
			// pointer is passed.
			if ( ( NativeHandle ) handler != ( NativeHandle ) null )
			{
				handlerNativeHandle = (global::LcOpTargetHandler*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( handler ).ToPointer();
			}
			NativeMethods.__nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_setTargetHandler( (global::LcOpGizmo*)nativeHandle, handlerNativeHandle );
			// Keeping the handler alive past the native call stops it from being collected while
			// native code is still taking its pointer.
			System.GC.KeepAlive( handler );
			System.GC.KeepAlive( this );
		}

		public unsafe Autodesk.Pelvotor.Api.Interop.LcOpTargetHandler GetTargetHandler()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, true );
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			// The handler pointer held by native code is wrapped as eEXTERNAL with this gizmo as
			// parent, the same way GetTransform wraps its result.
			return LcOpTargetHandler.InternalCreator( new System.IntPtr( NativeMethods.__nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_getTargetHandler( (global::LcOpGizmo*)nativeHandle ) ), Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL, this );
		}

		public unsafe void SetTransform( Autodesk.Pelvotor.Api.Transform3D transform )
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, false );
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			// Unlike the handler, a transform is required. A null one raises ArgumentNullException
			// and a disposed one raises ArgumentException, both before any native call.
			if ( (Autodesk.Pelvotor.Api.NativeHandle)null == (Autodesk.Pelvotor.Api.NativeHandle)transform )
			{
				throw new System.ArgumentNullException("transform", "Argument 'transform' is null" );
			}
			else if ( ( object ) transform != null && transform.IsDisposed )
			{
				throw new System.ArgumentException("Argument 'transform' has been Disposed", "transform" );
			}
			// The transform wrapper's stored pointer is cast to the native 3D transform type that
			// the setter expects.
			LcLTransform3f* transformNativeHandle = (LcLTransform3f*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( transform ).ToPointer();
			NativeMethods.__nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_setTransform( (global::LcOpGizmo*)nativeHandle, transformNativeHandle );
			// The transform is kept alive until the native setter has returned, so its pointer
			// stays backed by a live wrapper during the call.
			System.GC.KeepAlive( transform );
			System.GC.KeepAlive( this );
		}

		/// <summary>
		/// Follows the same order as SetTransform: runtime checks, null and disposed tests on the
		/// argument, the native call, then KeepAlive on the argument and the gizmo.
		/// </summary>
		public unsafe void SetOrigin( Autodesk.Pelvotor.Api.Point3D origin )
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks( this, false );
			void* nativeHandle = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( this ).ToPointer();
			System.GC.KeepAlive( this );
			if ( (Autodesk.Pelvotor.Api.NativeHandle)null == (Autodesk.Pelvotor.Api.NativeHandle)origin )
			{
				throw new System.ArgumentNullException("origin", "Argument 'origin' is null" );
			}
			else if ( ( object ) origin != null && origin.IsDisposed )
			{
				throw new System.ArgumentException("Argument 'origin' has been Disposed", "origin" );
			}
			// The origin reaches native code as the position type read from the point wrapper's
			// own handle.
			LcLPos3f* originNativeHandle = (LcLPos3f*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle( origin ).ToPointer();
			NativeMethods.__nF_Autodesk_Pelvotor_Api_Interop_LcOpGizmo_setOrigin( (global::LcOpGizmo*)nativeHandle, originNativeHandle );
			System.GC.KeepAlive( origin );
			System.GC.KeepAlive( this );
		}
	}
}
