/*
 * Wraps a native vector of animation observers, using the same creation and release scheme as the
 * controller-observer vector. InternalFactory or InternalCreator build the wrapper, and
 * InternalCleanup picks the release path from the ownership kind and the queue flag. Its release
 * entries are uaz for a queued cleanup and uay(ptr, 1u) otherwise.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpAnimationObserverVector : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle throws before anything is touched.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership((NativeHandle)(object)this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpAnimationObserverVector should be supressed for eEXTERNAL");
			}
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			if (handle != null)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership((NativeHandle)(object)this);
				// Only eWRAPPER and eREF_COUNTED handles free the vector itself. eWEAK_REFERENCE
				// releases just its weak-reference handle, and any other ownership leaves native
				// memory alone. Example: eWRAPPER with queue true passes the pointer to uaz.
				if (ownership != NativeHandleOwnership.eWRAPPER && ownership != NativeHandleOwnership.eREF_COUNTED)
				{
					if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
					{
						if (queue)
						{
							LcUWeakReferenceHandle* weakRefHandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef((NativeHandle)(object)this);
							if (weakRefHandle != null)
							{
								// Clearing the stored weak reference first keeps a later cleanup
								// from releasing it a second time.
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
					NativeFunctions.uaz((iw*)thisPtr);
				}
				else
				{
					iw* thisPtr = (iw*)(void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
					GC.KeepAlive((object)this);
					// The handle is read again here, and a null pointer skips the uay call.
					if (thisPtr != null)
					{
						NativeFunctions.uay(thisPtr, 1u);
					}
				}
			}
			IntPtr intPtr = (IntPtr)0;
			// Always reached, so after cleanup the wrapper holds a zero handle whatever its
			// ownership was.
			NativeHandleImpl.SetHandle((NativeHandle)(object)this, intPtr);
			GC.KeepAlive((object)this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationObserverVector(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpAnimationObserverVector lcOpAnimationObserverVector = new LcOpAnimationObserverVector(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationObserverVector);
			return (NativeHandle)(object)lcOpAnimationObserverVector;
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
		public unsafe static LcOpAnimationObserverVector InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null pointer yields null instead of a wrapper.
			iw* ptr = (iw*)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = default(NativeHandleInit);
			init.NativePtr = ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcOpAnimationObserverVector lcOpAnimationObserverVector = new LcOpAnimationObserverVector(ref init);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationObserverVector);
			return lcOpAnimationObserverVector;
		}

		internal unsafe iw* GetNativePtr()
		{
			// Keeps the wrapper alive until the pointer has been read. The caller receives the raw
			// pointer with no change of ownership.
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			return (iw*)handle;
		}
	}
}
