/*
 * Holds a native pointer of type ir inside a NativeHandle and controls how that pointer is
 * released on cleanup. A wrapper comes either from InternalFactory, given a ready
 * NativeHandleInit, or from InternalCreator, which fills one from a raw pointer, an ownership kind
 * and a parent. InternalCleanup branches on ownership and on whether it runs queued, calling a
 * matching native release function. It then resets the stored handle to zero, after which
 * GetNativePtr yields null.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpViewAnimationRefPtr : NativeHandle
	{
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup(
			[System.Runtime.InteropServices.MarshalAs(
				System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup throws for eEXTERNAL ownership before anything is read or reset.
			// The unqueued case falls through to the zeroing at the end without a native call.
			if (queue && Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eEXTERNAL == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcOpViewAnimationRefPtr should be supressed for eEXTERNAL");
			}
			// A null handle bypasses every release branch, so calling cleanup again after the
			// handle was zeroed makes no native call.
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			if (null != nativeHandleImpl)
			{
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(this);
				// eWRAPPER and eREF_COUNTED are released the same way. A queued cleanup calls
				// NativeFunctions.ubv with the pointer, and an unqueued one calls
				// NativeFunctions.ubu with the pointer and 1u after re-checking it for null.
				if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWRAPPER || ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
					{
						void* thisPtr = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						System.GC.KeepAlive(this);
						NativeFunctions.ubv((ir*)thisPtr);
					}
					else
					{
						ir* thisPtr = (ir*)(void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
						System.GC.KeepAlive(this);
						if (null != thisPtr)
						{
							NativeFunctions.ubu(thisPtr, 1u);
						}
					}
				}
				else if (ownership == Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						// Reading the weak reference, clearing the stored copy to 0, and only then
						// calling NativeFunctions.ssz means the wrapper never keeps a
						// weak-reference pointer that was already passed on. A null weak reference
						// is skipped.
						LcUWeakReferenceHandle* weakReference = (LcUWeakReferenceHandle*)Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetWeakRef(this);
						if (null != weakReference)
						{
							Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetWeakRef(this, 0L);
							NativeFunctions.ssz(weakReference);
						}
					}
					else
					{
						// The unqueued path delegates all weak-reference handling to
						// CleanupAnyWeakRef.
						Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// The handle is reset for every ownership kind, including eEXTERNAL and a handle that
			// was already null.
			System.IntPtr @zero = (System.IntPtr)0L;
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.SetHandle(this, @zero);
			System.GC.KeepAlive(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpViewAnimationRefPtr(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init) : base(ref init)
		{
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static Autodesk.Pelvotor.Api.NativeHandle InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
		{
			Autodesk.Pelvotor.Api.NativeHandle result = new Autodesk.Pelvotor.Api.Interop.LcOpViewAnimationRefPtr(ref reserved);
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
		public static unsafe Autodesk.Pelvotor.Api.Interop.LcOpViewAnimationRefPtr InternalCreator(
			System.IntPtr handleIn,
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership,
			Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			Autodesk.Pelvotor.Api.Interop.LcOpViewAnimationRefPtr result;
			ir* ptr = (ir*)handleIn.ToPointer();
			// A null pointer produces null rather than a wrapper around nothing.
			if (null == ptr)
			{
				return null;
			}
			// The init record carries the pointer, the ownership kind that InternalCleanup later
			// branches on, and the parent as Source.
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init;
			init.NativePtr = (void*)ptr;
			init.Ownership = ownership;
			init.Source = parent;
			result = new Autodesk.Pelvotor.Api.Interop.LcOpViewAnimationRefPtr(ref init);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleOwnership ownership2 = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetOwnership(result);
			return result;
		}

		/// <summary>
		/// Returns the stored handle typed as ir*. This is null after InternalCleanup, and no
		/// runtime check is made.
		/// </summary>
		internal unsafe ir* GetNativePtr()
		{
			void* nativeHandleImpl = (void*)(System.IntPtr) Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			System.GC.KeepAlive(this);
			return (ir*)nativeHandleImpl;
		}
	}
}
