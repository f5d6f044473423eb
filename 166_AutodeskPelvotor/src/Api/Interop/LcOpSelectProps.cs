/*
 * Wraps a native selection-settings object and gives static get and set access to the pick
 * resolution. InternalCreator builds a wrapper around a non-null pointer with its ownership and
 * parent. InternalCleanup frees, queues or releases that pointer by ownership mode and then zeroes
 * the handle. The pick-resolution calls are static and work without any instance.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.InteropHelpers;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// This class wraps a native Api::Interop::LcOpSelectProps.
	/// </summary>
	public class LcOpSelectProps : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle throws before the handle is read.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException(@"Internal error: !Api::Interop::LcOpSelectProps should be supressed for eEXTERNAL");
			}
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (handle != IntPtr.Zero)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				if (ownership != NativeHandleOwnership.eWRAPPER && ownership != NativeHandleOwnership.eREF_COUNTED)
				{
					if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
					{
						if (queue)
						{
							LcUWeakReferenceHandle* weak_ref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
							if (weak_ref != (void*)0)
							{
								// The weak reference is cleared before QueueRelease, so a second
								// cleanup does not release it again.
								NativeHandleImpl.SetWeakRef(this, IntPtr.Zero);
								NativeModule.QueueRelease(weak_ref);
							}
						}
						else
						{
							NativeHandleImpl.CleanupAnyWeakRef(this);
						}
					}
				}
				else if (queue)
				{
					global::LcOpSelectProps* thisPtr = (global::LcOpSelectProps*)NativeHandleImpl.GetHandle(this).ToPointer();
					GC.KeepAlive(this);
					NativeModule.QueueDelete(thisPtr);
				}
				else
				{
					void* thisPtr = NativeHandleImpl.GetHandle(this).ToPointer();
					GC.KeepAlive(this);
					NativeModule.Delete(thisPtr, 1ul);
				}
			}
			// Every path that does not throw zeroes the handle, so the wrapper never points at
			// freed memory.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpSelectProps(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var rc = new LcOpSelectProps(ref reserved);
			NativeHandleImpl.GetOwnership(rc);
			return rc;
		}

		/// <summary>
		/// Does this symbol refer to a global singleton object that is owned by C++
		/// and must never be modified.
		/// </summary>
		/// Remarks:
		/// <para>
		/// True if this object is an None globally defined singleton created in
		/// native code, false otherwise. 
		/// </para>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe LcOpSelectProps InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null pointer returns null instead of an empty wrapper.
			global::LcOpSelectProps* ptr_raw = (global::LcOpSelectProps*)handleIn.ToPointer();
			if (ptr_raw == null) 
			{
				return null;
			}
			NativeHandleInit nh_init = new NativeHandleInit{NativePtr=(void*)ptr_raw,Ownership=ownership,Source=parent};
			var ndr_rc = new LcOpSelectProps(ref nh_init);
			NativeHandleImpl.GetOwnership(ndr_rc);
			return ndr_rc;
		}

		internal unsafe global::LcOpSelectProps* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpSelectProps*)handle.ToPointer();
		}
		public static SelectionBehavior GetPickResolution()
		{
			// The native behaviour value becomes a SelectionBehavior by numeric cast, so both
			// enums must keep matching underlying values.
			var rc = NativeModule.GetPickResolution();
			return (SelectionBehavior)rc;
		}
		public static void SetPickResolution(SelectionBehavior t)
		{
			// The same numeric cast runs the other way. Enum casts do no range check, so an
			// undefined SelectionBehavior value reaches the native side unchanged.
			NativeModule.SetPickResolution((global::LcOpSelectProps.BehaviourType)t);
			GC.KeepAlive(t);
		}
	}
}
