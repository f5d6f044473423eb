/*
 * Wraps a native LcOpAnimSet pointer in a managed handle that derives from LcOpAnimBase. A wrapper
 * is made in one of two ways: InternalFactory takes an init record that is already filled in, and
 * InternalCreator builds that record from a raw pointer, an ownership kind and a parent handle.
 * GetNativePtr later reads the stored pointer back for native calls. This class declares no
 * cleanup of its own.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
	unsafe public partial class LcOpAnimSet : global::Autodesk.Pelvotor.Api.Interop.LcOpAnimBase
	{
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected LcOpAnimSet(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static global::Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSet result = new global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSet(ref reserved);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>
		/// Always reports the wrapper as writable; the getter's bool is marshalled as a one-byte U1
		/// value.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSet InternalCreator(global::System.IntPtr handleIn, global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership, global::Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init__;
			global::LcOpAnimSet* nativeValue = (global::LcOpAnimSet*) (void*) handleIn;
			if (nativeValue == null)
							{
								return null;
							}
			init__.NativePtr = (void*)nativeValue;
			init__.Ownership = ownership;
			init__.Source = parent;
			global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSet result = new global::Autodesk.Pelvotor.Api.Interop.LcOpAnimSet(ref init__);
			global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership((global::Autodesk.Pelvotor.Api.NativeHandle) result);
			return result;
		}

		/// <summary>Accesses the underlying pointer.</summary>
		internal unsafe global::LcOpAnimSet* GetNativePtr()
		{
			global::System.IntPtr nativePointer = (global::System.IntPtr) (global::Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle((global::Autodesk.Pelvotor.Api.NativeHandle) this));
			// Keeps this wrapper reachable until the handle has been read, so it cannot be
			// collected between the read and the cast.
			global::System.GC.KeepAlive(this);
			return (global::LcOpAnimSet*)(void*) nativePointer;
		}
	}
}
