/*
 * Wraps a native find object so managed code can run searches on it and later free it according to
 * how the pointer is owned. InternalCreator and InternalFactory build the wrapper from a
 * NativeHandleInit that carries the pointer, its ownership mode and a parent. Each search method
 * reads the current handle, calls the matching NativeModule function and casts the native result
 * to LcOpFindResult. Any search position lives in the native object, since the wrapper keeps no
 * fields of its own.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.InteropHelpers;
using Autodesk.Pelvotor.Internal.ApiImplementation;


namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// This class wraps a native Api::Interop::LcOpFind.
	/// </summary>
	public partial class LcOpFind : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle is an internal error, so this throws before
			// the handle is read or changed.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException(@"Internal error: !Api::Interop::LcOpFind should be supressed for eEXTERNAL");
			}
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			// KeepAlive keeps the wrapper reachable until the handle has been read, so a finalizer
			// cannot clear it in between.
			GC.KeepAlive(this);
			if (handle != IntPtr.Zero)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				if (ownership == NativeHandleOwnership.eWRAPPER || ownership == NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
					{
						global::LcOpFind* thisPtr = (global::LcOpFind*)NativeHandleImpl.GetHandle(this).ToPointer();
						GC.KeepAlive(this);
						NativeModule.QueueDelete(thisPtr);
					}
					else
					{
						global::LcOpFind* thisPtr = (global::LcOpFind*)NativeHandleImpl.GetHandle(this).ToPointer();
						GC.KeepAlive(this);
						// Destroy runs only on a non-null pointer.
						if (thisPtr != null)
						{
							NativeModule.Destroy(thisPtr, 1u);
						}
					}
				}
				else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if (queue)
					{
						LcUWeakReferenceHandle* weak_ref = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
						if (weak_ref != (void*)0)
						{
							// The stored weak reference is cleared before it is queued, so a
							// repeat cleanup finds zero and does not queue it twice.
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
			// Every path that does not throw zeroes the handle, including a handle that was
			// already zero, so later calls see an empty wrapper.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcOpFind(ref NativeHandleInit init) : base(ref init) {}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		new public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			var rc = new LcOpFind(ref reserved);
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
		public static unsafe LcOpFind InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null pointer returns null instead of a wrapper; for example, IntPtr.Zero gives
			// null whatever the ownership.
			global::LcOpFind* ptr_raw = (global::LcOpFind*)handleIn.ToPointer();
			if (ptr_raw == null) 
			{
				return null;
			}
			NativeHandleInit nh_init = new NativeHandleInit{NativePtr=(void*)ptr_raw,Ownership=ownership,Source=parent};
			var ndr_rc = new LcOpFind(ref nh_init);
			NativeHandleImpl.GetOwnership(ndr_rc);
			return ndr_rc;
		}
		internal unsafe global::LcOpFind* GetNativePtr()
		{
			IntPtr handle = NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcOpFind*)handle.ToPointer();
		}

		/// <summary>
		/// Progress bar visibility
		/// </summary>
		public bool DisplayProgress
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return this.IsDisplayProgress(); }

			[param: MarshalAs(UnmanagedType.U1)]
			set { this.SetDisplayProgress(value); }
		}
		/// <summary>
		/// Fills ret with the matches. A disposed ret throws ArgumentException, and a null ret
		/// sends a null selection pointer to the native call. KeepAlive(ret) keeps ret's handle
		/// valid until the native call returns.
		/// </summary>
		public unsafe LcOpFindResult FindAll(ModelItemCollection ret)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcOpFind* p_this = ((global::LcOpFind*)(NativeHandleImpl.GetHandle(this).ToPointer()));
			GC.KeepAlive(this);
			if ((object)ret != null && ret.IsDisposed)
			{
				throw new ArgumentException("Argument 'ret' has been Disposed", "ret");
			}
			global::LcOpSelection* retPtr = (global::LcOpSelection*)(0L);
			if ((NativeHandle)ret != null)
			{
				retPtr = ((global::LcOpSelection*)(NativeHandleImpl.GetHandle(ret).ToPointer()));
			}
			global::LcOpFind.Result rc = NativeModule.FindAll(p_this, retPtr);
			GC.KeepAlive(ret);
			GC.KeepAlive(this);
			return (LcOpFindResult)rc;
		}
		public unsafe LcOpFindResult FindFirst()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcOpFind* p_this = ((global::LcOpFind*)(NativeHandleImpl.GetHandle(this).ToPointer()));
			GC.KeepAlive(this);
			// A plain enum cast turns the native Result into LcOpFindResult, so both enums must
			// keep the same underlying values.
			global::LcOpFind.Result rc = NativeModule.FindFirst(p_this);
			GC.KeepAlive(this);
			return (LcOpFindResult)rc;
		}

		public unsafe LcOpFindResult FindNext()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcOpFind* p_this = ((global::LcOpFind*)(NativeHandleImpl.GetHandle(this).ToPointer()));
			GC.KeepAlive(this);
			global::LcOpFind.Result rc = NativeModule.FindNext(p_this);
			GC.KeepAlive(this);
			return (LcOpFindResult)rc;
		}
		public unsafe LcOpFindResult FindNextNotContained()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcOpFind* p_this = ((global::LcOpFind*)(NativeHandleImpl.GetHandle(this).ToPointer()));
			GC.KeepAlive(this);
			global::LcOpFind.Result rc = NativeModule.FindNextNotContained(p_this);
			GC.KeepAlive(this);
			return (LcOpFindResult)rc;
		}
		/// <summary>
		/// Reset acts on the same native object as the Find methods, because the wrapper stores no
		/// search state of its own.
		/// </summary>
		public unsafe void Reset()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcOpFind* p_this = ((global::LcOpFind*)(NativeHandleImpl.GetHandle(this).ToPointer()));
			GC.KeepAlive(this);
			NativeModule.Reset(p_this);
			GC.KeepAlive(this);
		}
	}
}
