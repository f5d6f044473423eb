/*
 * Wraps a native hx vector handle in a NativeHandle subclass so managed code can hold it, pass it
 * on and release it. Instances come from InternalFactory or InternalCreator, and both feed a
 * NativeHandleInit to the protected constructor. GetNativePtr hands the raw pointer back to other
 * interop code. InternalCleanup lets go of the native side, choosing the native call by the
 * handle's ownership kind and by whether cleanup runs queued.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcUNameRefPtrVector : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup of an eEXTERNAL handle is treated as an internal error, so it throws
			// here before any native call is made and before the handle is zeroed.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcUNameRefPtrVector should be supressed for eEXTERNAL");
			}
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			// KeepAlive keeps this wrapper reachable until its handle has been read, so
			// finalization cannot start in the middle of the read.
			GC.KeepAlive(this);
			// A zero handle skips the switch but is still reset below, so a second cleanup call
			// only re-zeroes the handle.
			if (ptr != null)
			{
				switch (NativeHandleImpl.GetOwnership(this))
				{
				// Ref-counted and wrapper ownership share one path: direct cleanup passes the
				// pointer to vpj with 1u, and queued cleanup hands it to vpk. Other kinds, such as
				// eEXTERNAL on the direct path, fall through the switch with no native call.
				case NativeHandleOwnership.eREF_COUNTED:
				case NativeHandleOwnership.eWRAPPER:
				{
					if (!queue)
					{
						hx* vectorPtr = (hx*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						if (vectorPtr != null)
						{
							NativeFunctions.vpj(vectorPtr, 1u);
						}
					}
					else
					{
						void* queuedPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeFunctions.vpk((hx*)queuedPtr);
					}
					break;
				}
				case NativeHandleOwnership.eWEAK_REFERENCE:
				{
					if (queue)
					{
						// The stored weak reference is cleared to 0 before it is passed to ssz, so
						// a later cleanup finds nothing left to hand over.
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (weakRef != null)
						{
							NativeHandleImpl.SetWeakRef(this, 0L);
							NativeFunctions.ssz(weakRef);
						}
					}
					else
					{
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
					break;
				}
				}
			}
			// The handle is zeroed on every path that does not throw, so GetNativePtr returns null
			// from then on.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUNameRefPtrVector(ref NativeHandleInit init)
			: base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcUNameRefPtrVector lcUNameRefPtrVector = new LcUNameRefPtrVector(ref reserved);
			NativeHandleImpl.GetOwnership(lcUNameRefPtrVector);
			return lcUNameRefPtrVector;
		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static LcUNameRefPtrVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null native pointer yields null rather than an empty wrapper, so callers must
			// check the result.
			hx* ptr = (hx*)(void*)handleIn;
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit nativeHandleInit = default(NativeHandleInit);
			nativeHandleInit.NativePtr = ptr;
			nativeHandleInit.Ownership = ownership;
			nativeHandleInit.Source = parent;
			NativeHandleInit init = nativeHandleInit;
			LcUNameRefPtrVector lcUNameRefPtrVector = new LcUNameRefPtrVector(ref init);
			NativeHandleImpl.GetOwnership(lcUNameRefPtrVector);
			return lcUNameRefPtrVector;
		}
		/// <summary>
		/// Reads the handle without RuntimeChecks, so it returns null after cleanup instead of
		/// throwing.
		/// </summary>
		internal unsafe hx* GetNativePtr()
		{
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (hx*)ptr;
		}
	}
}
