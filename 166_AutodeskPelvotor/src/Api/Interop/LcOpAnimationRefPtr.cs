/*
 * Holds a native pointer of type iq inside a NativeHandle and decides how that pointer is released
 * when the wrapper is cleaned up. InternalFactory and InternalCreator both build the wrapper from
 * a NativeHandleInit that carries the pointer, its ownership kind and a parent handle.
 * InternalCleanup chooses a native release path from the ownership kind and from whether the
 * cleanup is queued. At the end it zeroes the stored handle, so later reads through GetNativePtr
 * see null.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpAnimationRefPtr : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup(
			[System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup is refused for eEXTERNAL ownership and throws before the handle is
			// read or cleared. An unqueued cleanup of an eEXTERNAL handle matches none of the
			// branches below and only zeroes the handle.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpAnimationRefPtr should be supressed for eEXTERNAL");
			}
			// If the handle is already null, every native call is skipped and control goes
			// straight to zeroing, so a repeated cleanup releases nothing a second time.
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			if (null != nativeHandleImpl)
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				// Wrapper-owned and reference-counted handles share one release path. A queued
				// cleanup passes the pointer to NativeFunctions.ubx, and an unqueued one passes it
				// to NativeFunctions.ubw with the constant 1u.
				if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
					{
						void* thisPtr = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						System.GC.KeepAlive(this);
						NativeFunctions.ubx((iq*)thisPtr);
					}
					else
					{
						iq* thisPtr = (iq*)(void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						System.GC.KeepAlive(this);
						if (null != thisPtr)
						{
							NativeFunctions.ubw(thisPtr, 1u);
						}
					}
				}
				else if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						// The stored weak reference is cleared before it is handed to
						// NativeFunctions.ssz, so the wrapper no longer holds that pointer once
						// the native call has it. A null weak reference makes this branch do
						// nothing.
						LcUWeakReferenceHandle* weakReference = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
						if (null != weakReference)
						{
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
							NativeFunctions.ssz(weakReference);
						}
					}
					else
					{
						// An unqueued cleanup leaves the weak reference to CleanupAnyWeakRef
						// instead of calling the native function itself.
						Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// Zeroing runs for every ownership kind and also for a null handle.
			System.IntPtr @zero = (System.IntPtr)0L;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, @zero);
			System.GC.KeepAlive(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationRefPtr(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpAnimationRefPtr(ref reserved);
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

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpAnimationRefPtr InternalCreator(
			System.IntPtr handleIn,
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
			Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			Autodesk.Pelvotor.Api.Interop.LcOpAnimationRefPtr result;
			iq* ptr = (iq*)handleIn.ToPointer();
			// A null pointer produces null instead of a wrapper. Otherwise parent is recorded as
			// the Source of the new handle.
			if (null == ptr)
			{
				return null;
			}
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
			init.NativePtr = (void*)ptr;
			init.Ownership = ownership;
			init.Source = parent;
			result = new Autodesk.Pelvotor.Api.Interop.LcOpAnimationRefPtr(ref init);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
			return result;
		}

		/// <summary>
		/// Returns the stored handle typed as iq* with no runtime or disposal check, which gives
		/// null once InternalCleanup has run.
		/// </summary>
		internal unsafe iq* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return (iq*)nativeHandleImpl;
		}
	}
}
