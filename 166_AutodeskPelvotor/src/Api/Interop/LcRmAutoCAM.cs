/*
 * Handles the lifetime of the LcRmAutoCAM wrapper: construction from a NativeHandleInit, two
 * factory entry points, and InternalCleanup, which releases the native object according to its
 * recorded ownership. Cleanup branches on ownership. Wrapper and ref-counted handles are either
 * passed to a native release call when queued or deleted directly, and weak-reference handles drop
 * their weak reference. The handle is cleared at the end of every call that does not throw.
 * InternalCreator wraps an existing native pointer with a given ownership and parent, and
 * GetNativePtr reads the stored handle back.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcRmAutoCAM : NativeHandle
	{
		#region Start of Methods
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)]bool queue)
		{
			// A queued cleanup of an eEXTERNAL handle is refused. This check runs before anything
			// is freed, so throwing leaves the handle untouched.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new System.InvalidOperationException("Internal error: !Api::Interop::LcRmAutoCAM should be supressed for eEXTERNAL");
			}			
			// KeepAlive right after reading the handle keeps this wrapper reachable between the
			// read and the release work.
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			global::LcUWeakReferenceHandle* refBase;
			// A handle already cleared by an earlier cleanup skips all release work, and only the
			// final reset runs. Ownerships other than the three tested below also release nothing
			// here.
			if (ptr != null)
			{
				NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
				if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
				{
					if (queue)
					{
						// When queue is true the native object goes to a native release call; when
						// it is false it is deleted immediately through Module1.delete.
						NativeFunctions.vvp((global::LcRmAutoCAM*)ptr);
					}
					else
					{
						global::Module1.delete(ptr, (ulong)0x1);
					}
				}
				else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
				{
					if (queue)
					{
						refBase = (global::LcUWeakReferenceHandle*)(IntPtr)NativeHandleImpl.GetWeakRef(this);
						if (refBase != null)
						{
							// The stored weak reference is cleared before the native release, so
							// the wrapper never keeps a reference that has already been released.
							NativeHandleImpl.SetWeakRef(this, (long)0);
							NativeFunctions.ssz(refBase);
						}
					}
					else
					{
						NativeHandleImpl.CleanupAnyWeakRef(this);
					}
				}
			}
			// The handle is reset on every path that does not throw, so later GetHandle calls see
			// zero.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		protected LcRmAutoCAM(ref NativeHandleInit init)
			: base(ref init)
		{
		}
		
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{ 
			var result = new LcRmAutoCAM(ref reserved);
			NativeHandleImpl.GetOwnership(result); // ensure creation
			return result;
		}
		#endregion

		#region Start of Properties
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
		#endregion End of Properties

		#region Start of Creator functions
		/// <summary>
		/// Creates a new instance that wraps an external a native interface.
		/// </summary>
		[EditorBrowsableAttribute(EditorBrowsableState.Never)]
		public static unsafe LcRmAutoCAM InternalCreator(
			[In] IntPtr handleIn,
			[In] Internal.ApiImplementation.NativeHandleOwnership ownership,
			[In] Autodesk.Pelvotor.Api.NativeHandle parent)
		{
			global::LcRmAutoCAM* native_handleIn = (global::LcRmAutoCAM*)handleIn.ToPointer();
			// A null native pointer yields a null result rather than a wrapper around nothing.
			if (native_handleIn == null)
			{
				return null;
			}
			NativeHandleInit init;
			init.NativePtr = (void*)native_handleIn;
			init.Ownership = ownership;
			init.Source = parent;
			var created = new LcRmAutoCAM(ref init);
			// The same ownership lookup as in InternalFactory, called on the new wrapper before it
			// is returned.
			NativeHandleImpl.GetOwnership(created);
			return created;
		}

		#endregion

		#region Start of Native Accessors
		/// <summary>
		/// Returns the native pointer.
		/// </summary>
		internal unsafe global::LcRmAutoCAM* GetNativePtr()
		{ 
			// The pointer is read from the stored handle. It is zero after InternalCleanup has
			// run.
			global::LcRmAutoCAM* nativeRet = (global::LcRmAutoCAM*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcRmAutoCAM*)nativeRet;
		}
		#endregion
	}
}
