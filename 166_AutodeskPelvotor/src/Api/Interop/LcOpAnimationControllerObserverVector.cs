/*
 * Wraps a native vector of animation controller observers and chooses how its native memory is
 * released from the handle's ownership kind and the queue flag. Wrappers come from
 * InternalFactory, which takes a prepared init record, or from InternalCreator, which takes a raw
 * pointer, an ownership kind and a parent handle. InternalCleanup always zeroes the stored handle
 * at its end, so a repeated cleanup skips the native release.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpAnimationControllerObserverVector : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup must never be requested for an externally owned handle. Reaching
			// this point with eEXTERNAL is treated as an internal error and throws before anything
			// is released.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership((NativeHandle)(object)this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpAnimationControllerObserverVector should be supressed for eEXTERNAL");
			}
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			if (handle != null)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership((NativeHandle)(object)this);
				// Wrapper-owned and ref-counted handles are released through the native calls
				// below. Weak references drop only their weak-reference handle, and any other
				// ownership, such as eEXTERNAL on a non-queued call, leaves native memory
				// untouched. Example: eREF_COUNTED with queue false calls uai(ptr, 1u) and then
				// zeroes the handle.
				if (ownership != NativeHandleOwnership.eWRAPPER && ownership != NativeHandleOwnership.eREF_COUNTED)
				{
					if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
					{
						if (queue)
						{
							LcUWeakReferenceHandle* weakRefHandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef((NativeHandle)(object)this);
							if (weakRefHandle != null)
							{
								// The stored weak reference is cleared before it is passed to ssz,
								// so no later path sees the same weak-reference handle again.
								NativeHandleImpl.SetWeakRef((NativeHandle)(object)this, 0L);
								NativeFunctions.ssz(weakRefHandle);
							}
						}
						else
						{
							NativeHandleImpl.CleanupAnyWeakRef((NativeHandle)(object)this);
						}
					}
				}
				else if (queue)
				{
					void* thisPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
					GC.KeepAlive((object)this);
					NativeFunctions.uaj((ix*)thisPtr);
				}
				else
				{
					ix* thisPtr = (ix*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
					GC.KeepAlive((object)this);
					if (thisPtr != null)
					{
						NativeFunctions.uai(thisPtr, 1u);
					}
				}
			}
			IntPtr intPtr = (IntPtr)0;
			// Runs for every ownership kind and also for a null handle, so the wrapper never keeps
			// a pointer once cleanup has run.
			NativeHandleImpl.SetHandle((NativeHandle)(object)this, intPtr);
			GC.KeepAlive((object)this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationControllerObserverVector(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpAnimationControllerObserverVector lcOpAnimationControllerObserverVector = new LcOpAnimationControllerObserverVector(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationControllerObserverVector);
			return (NativeHandle)(object)lcOpAnimationControllerObserverVector;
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
		public unsafe static LcOpAnimationControllerObserverVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			ix* ptr = (ix*)(void*)handleIn;
			// A null native pointer produces no wrapper at all, and the caller gets null.
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = default(NativeHandleInit);
			init.NativePtr = ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcOpAnimationControllerObserverVector lcOpAnimationControllerObserverVector = new LcOpAnimationControllerObserverVector(ref init);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationControllerObserverVector);
			return lcOpAnimationControllerObserverVector;
		}

		internal unsafe ix* GetNativePtr()
		{
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			return (ix*)handle;
		}
	}
}
