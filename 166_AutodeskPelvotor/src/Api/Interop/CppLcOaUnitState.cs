/*
 * Wraps two native objects, a unit state and a partition, in managed handle classes that are built
 * from a NativeHandleInit through InternalCreator or InternalFactory, each reading the ownership
 * once after construction. Each public method runs RuntimeChecks, reads the raw pointer back
 * through NativeHandleImpl, calls the native member, and uses GC.KeepAlive so the wrapper stays
 * reachable until the native call returns. InternalCleanup releases or deletes the native unit
 * state, or drops its weak reference, depending on the recorded ownership, and ends by clearing
 * the stored handle.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// Managed wrapper over a native unit-state pointer; it is writable, since IsReadOnly returns
	/// false whatever the ownership.
	/// </summary>
	public class LcOaUnitState : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOaUnitState(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup is rejected for eEXTERNAL ownership. For that ownership the
			// branches below free nothing, so a direct cleanup only clears the handle.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcOaUnitState should be supressed for eEXTERNAL");
			}

			global::LcOaUnitState* thisObj = (global::LcOaUnitState*)NativeHandleImpl.GetHandle(this).ToPointer();
			// KeepAlive after each handle read keeps this wrapper reachable until the pointer has
			// been taken, so its finalizer cannot run in between.
			GC.KeepAlive(this);

			if (thisObj != null)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				// For owned or ref-counted state, a queued cleanup goes through the native
				// Release, while a direct cleanup frees the memory with NativeOperators.Delete.
				if ((ownership == NativeHandleOwnership.eWRAPPER) || (ownership == NativeHandleOwnership.eREF_COUNTED))
				{
					if (queue)
					{
						thisObj = (global::LcOaUnitState*)NativeHandleImpl.GetHandle(this).ToPointer();
						GC.KeepAlive(this);
						global::LcOaUnitState.Release(thisObj);
					}
					else
					{
						void* handleObj = NativeHandleImpl.GetHandle(this).ToPointer();
						GC.KeepAlive(this);
						NativeOperators.Delete(handleObj, 8);
					}
				}
				else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					// For a weak reference, a queued cleanup releases only the weak handle, not
					// the target object; a direct cleanup leaves this to CleanupAnyWeakRef.
					if (queue)
					{
						LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (null != weakRef)
						{
							// The stored weak reference is cleared before it is released, so
							// nothing read from this wrapper afterwards points at a released
							// handle.
							NativeHandleImpl.SetWeakRef(this, null);
							LcUWeakReferenceHandle.Release(weakRef);
						}
					}
					else
					{
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}

			// With the handle cleared, any later GetHandle read on this wrapper gives a null
			// pointer.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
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
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOaUnitState wrapper = new LcOaUnitState(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper); //sync ownership, may force the transfer
			return wrapper;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOaUnitState InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcOaUnitState* handleObj = (global::LcOaUnitState*)handleIn.ToPointer();
			// A null native pointer yields a null wrapper instead of an empty one, so callers must
			// test the result for null.
			if (handleObj == null)
				return null;

			NativeHandleInit init;
			init.NativePtr = handleObj;
			init.Ownership = ownership;
			init.Source = parent;
			LcOaUnitState wrapperObj = new LcOaUnitState(ref init);
			NativeHandleImpl.GetOwnership(wrapperObj); //sync ownership, may force the transfer
			return wrapperObj;
		}

		internal unsafe global::LcOaUnitState* GetNativePtr()
		{
			global::LcOaUnitState* retVal = (global::LcOaUnitState*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			return retVal;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool UpdateHasChanged(LcOaPartition file_part)
		{
			// Passes false to RuntimeChecks, where the partition methods below pass true.
			NativeHandleImpl.RuntimeChecks(this, false);

			global::LcOaUnitState* thisObj = (global::LcOaUnitState*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			// A null partition is accepted and reaches the native call as a null pointer; only a
			// disposed partition is rejected.
			if ((object)file_part != null && file_part.IsDisposed)
			{
				throw new ArgumentException("Argument 'file_part' has been Disposed", "file_part");
			}
			global::LcOaPartition* cpp_file_part = null; if ((NativeHandle)file_part != (NativeHandle)null) { cpp_file_part = (global::LcOaPartition*)NativeHandleImpl.GetHandle(file_part).ToPointer(); }
			bool retVal = thisObj->UpdateHasChanged(cpp_file_part);
			// Keeps the partition wrapper alive until the native call that uses its pointer has
			// returned.
			GC.KeepAlive(file_part);

			GC.KeepAlive(this);
			return retVal;
		}
	}

	public partial class LcOaPartition : LcOaGroup
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected LcOaPartition(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcOaPartition wrapper = new LcOaPartition(ref reserved);
			NativeHandleImpl.GetOwnership(wrapper);
			return wrapper;
		}

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		internal unsafe global::LcOaPartition* GetNativePtr()
		{
			global::LcOaPartition* retVal = (global::LcOaPartition*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);
			return retVal;
		}

		public unsafe PublishProperties GetPublishAttribute()
		{
			NativeHandleImpl.RuntimeChecks(this, true);

			global::LcOaPartition* thisObj = (global::LcOaPartition*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			// The publish object is wrapped as eEXTERNAL with this partition as its source.
			return PublishProperties.InternalCreator((IntPtr)(void*)thisObj->GetPublishAttribute(), NativeHandleOwnership.eEXTERNAL, this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsTransformReflected()
		{
			NativeHandleImpl.RuntimeChecks(this, true);

			global::LcOaPartition* thisObj = (global::LcOaPartition*)NativeHandleImpl.GetHandle(this).ToPointer();
			GC.KeepAlive(this);

			bool retVal = thisObj->IsTransformReflected();
			GC.KeepAlive(this);
			return retVal;
		}
	}
}
