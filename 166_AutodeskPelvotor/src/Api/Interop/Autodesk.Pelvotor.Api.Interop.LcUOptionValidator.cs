/*
 * Wraps a native option validator in a NativeHandle subclass with no public operations of its own.
 * It can be created through InternalFactory, gives its raw pointer to other interop code through
 * GetNativePtr, and releases its native side in InternalCleanup. Cleanup picks the native call by
 * ownership kind and by whether it runs queued, and ends by zeroing the handle unless it throws
 * first.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcUOptionValidator : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup of an eEXTERNAL handle is an internal error and throws before
			// anything is released.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcUOptionValidator should be supressed for eEXTERNAL");
			}
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (ptr != null)
			{
				switch (NativeHandleImpl.GetOwnership(this))
				{
				case NativeHandleOwnership.eREF_COUNTED:
				case NativeHandleOwnership.eWRAPPER:
				{
					// Queued cleanup of ref-counted or wrapper handles goes to vnn and direct
					// cleanup to vnm. eEXTERNAL and other kinds make no native call.
					if (queue)
					{
						void* queuedPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeFunctions.vnn((global::LcUOptionValidator*)queuedPtr);
					}
					else
					{
						void* releasePtr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeFunctions.vnm((global::LcUOptionValidator*)releasePtr);
					}
					break;
				}
				case NativeHandleOwnership.eWEAK_REFERENCE:
				{
					if (queue)
					{
						// Clearing the weak reference to 0 before ssz means a repeated queued
						// cleanup finds nothing to hand over.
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
			// The handle is reset on every path that does not throw, so GetNativePtr then returns
			// null.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUOptionValidator(ref NativeHandleInit init)
			: base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcUOptionValidator lcUOptionValidator = new LcUOptionValidator(ref reserved);
			// The ownership of the new wrapper is read, but the wrapper is returned whatever the
			// value is.
			NativeHandleImpl.GetOwnership(lcUOptionValidator);
			return lcUOptionValidator;
		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Reads the handle without RuntimeChecks and returns null once cleanup has run.
		/// </summary>
		internal unsafe global::LcUOptionValidator* GetNativePtr()
		{
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcUOptionValidator*)ptr;
		}
	}
}
