/*
 * Wraps a native key-frame context whose only exposed state is a has-tool flag held in the first
 * byte of the native object. GetHasTool and SetHasTool read and write that byte directly through
 * the handle instead of calling a native function. InternalCleanup follows the same ownership
 * rules as the observer vector wrappers. For a non-queued release, though, it frees the memory
 * with Module1.delete rather than through NativeFunctions.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcOpAnimationKeyFrameContext : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle is an internal error and throws before any
			// release.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership((NativeHandle)(object)this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOpAnimationKeyFrameContext should be supressed for eEXTERNAL");
			}
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			if (handle != null)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership((NativeHandle)(object)this);
				// eWRAPPER and eREF_COUNTED handles are released, through uax when queued and
				// otherwise through Module1.delete with 152uL. Weak references release only their
				// weak-reference handle, and other ownerships release nothing.
				if (ownership != NativeHandleOwnership.eWRAPPER && ownership != NativeHandleOwnership.eREF_COUNTED)
				{
					if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
					{
						if (queue)
						{
							LcUWeakReferenceHandle* weakRefHandle = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef((NativeHandle)(object)this);
							if (weakRefHandle != null)
							{
								// The stored weak reference is cleared before ssz receives it, so
								// a later cleanup cannot pass it on a second time.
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
					NativeFunctions.uax((global::LcOpAnimationKeyFrameContext*)thisPtr);
				}
				else
				{
					void* thisPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
					GC.KeepAlive((object)this);
					Module1.delete(thisPtr, 152uL);
				}
			}
			IntPtr intPtr = (IntPtr)0;
			// Zeroing happens on every path, so a repeated cleanup skips the release.
			NativeHandleImpl.SetHandle((NativeHandle)(object)this, intPtr);
			GC.KeepAlive((object)this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpAnimationKeyFrameContext(ref NativeHandleInit init)
			: base(ref init)
		{
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOpAnimationKeyFrameContext lcOpAnimationKeyFrameContext = new LcOpAnimationKeyFrameContext(ref reserved);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationKeyFrameContext);
			return (NativeHandle)(object)lcOpAnimationKeyFrameContext;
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
		public unsafe static LcOpAnimationKeyFrameContext InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null pointer yields null rather than a wrapper. Otherwise the pointer, ownership
			// and parent go into the init record that the constructor consumes.
			global::LcOpAnimationKeyFrameContext* ptr = (global::LcOpAnimationKeyFrameContext*)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = default(NativeHandleInit);
			init.NativePtr = ptr;
			init.Ownership = ownership;
			init.Source = parent;
			LcOpAnimationKeyFrameContext lcOpAnimationKeyFrameContext = new LcOpAnimationKeyFrameContext(ref init);
			NativeHandleImpl.GetOwnership((NativeHandle)(object)lcOpAnimationKeyFrameContext);
			return lcOpAnimationKeyFrameContext;
		}

		internal unsafe global::LcOpAnimationKeyFrameContext* GetNativePtr()
		{
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			return (global::LcOpAnimationKeyFrameContext*)handle;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetHasTool()
		{
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: true);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			// Any nonzero first byte counts as true, so a stored value other than 0 or 1 still
			// reads as true.
			int result = ((*(byte*)handle != 0) ? 1 : 0);
			GC.KeepAlive((object)this);
			return (byte)result != 0;
		}

		public unsafe void SetHasTool([MarshalAs(UnmanagedType.U1)] bool value)
		{
			// check_read is false because this is a write, unlike the read-checked GetHasTool.
			NativeHandleImpl.RuntimeChecks((NativeHandle)this, check_read: false);
			void* handle = (void*)(IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this);
			GC.KeepAlive((object)this);
			*(bool*)handle = value;
			GC.KeepAlive((object)value);
			GC.KeepAlive((object)this);
		}
	}
}
