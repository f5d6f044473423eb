/*
 * Wraps a native performance-settings object and also gives static access to load options through
 * NativeModule. On the instance side, InternalCreator wraps a non-null pointer together with its
 * ownership and parent. InternalCleanup then deletes or releases that pointer according to the
 * ownership mode and zeroes the handle. The static getters and the setter need no instance and
 * never touch a handle.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.InteropHelpers;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// This class wraps a native Api::Interop::LcOpPerformanceProps.
	/// </summary>
	public class LcOpPerformanceProps : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle throws before any state changes.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException(@"Internal error: !Api::Interop::LcOpPerformanceProps should be supressed for eEXTERNAL");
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
								// Clearing the stored weak reference first means a repeat cleanup
								// sees zero and skips QueueRelease.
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
					global::LcOpPerformanceProps* thisPtr = (global::LcOpPerformanceProps*)NativeHandleImpl.GetHandle(this).ToPointer();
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
			// The handle is zeroed on every path that does not throw, so the wrapper keeps no
			// pointer to memory that has been freed or queued.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpPerformanceProps(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var rc = new LcOpPerformanceProps(ref reserved);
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
		public static unsafe LcOpPerformanceProps InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null pointer returns null, so callers must check the result before using it.
			global::LcOpPerformanceProps* ptr_raw = (global::LcOpPerformanceProps*)handleIn.ToPointer();
			if (ptr_raw == null) 
			{
				return null;
			}
			NativeHandleInit nh_init = new NativeHandleInit{NativePtr=(void*)ptr_raw,Ownership=ownership,Source=parent};
			var ndr_rc = new LcOpPerformanceProps(ref nh_init);
			NativeHandleImpl.GetOwnership(ndr_rc);
			return ndr_rc;
		}

		internal unsafe global::LcOpPerformanceProps* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpPerformanceProps*)handle.ToPointer();
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool GetCloseFileAfterLoad()
		{
			var rc = NativeModule.GetCloseFileAfterLoad();
			return rc;
		}

		/// <summary>
		/// Takes effect through NativeModule alone, and no wrapper instance is needed or changed.
		/// </summary>
		public static void SetCloseFileAfterLoad([MarshalAs(UnmanagedType.U1)] bool close)
		{
			NativeModule.SetCloseFileAfterLoad(close);
			GC.KeepAlive(close);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool GetOptimiseOnLoad()
		{
			// Read-only from here, because this class has no matching setter.
			var rc = NativeModule.GetOptimiseOnLoad();
			return rc;
		}
	}
}
