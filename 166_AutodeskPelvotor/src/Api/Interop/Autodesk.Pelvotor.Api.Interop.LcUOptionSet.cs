/*
 * Exposes a native option set to managed code. Each public method runs RuntimeChecks, reads its
 * own native handle, unwraps any LcUOptionSet or VariantData argument to its handle, and calls one
 * native entry point. It then casts the native result (merge status, data type or bool) to the
 * matching managed value. Disposed arguments are rejected with ArgumentException before the native
 * call, while a null option-set argument is passed on as a null pointer. Sub-option sets and
 * copies returned from native code are wrapped as eEXTERNAL, with this set as their source.
 */
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcUOptionSet : NativeHandle
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup of an eEXTERNAL handle counts as an internal error and throws before
			// any native call.
			if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
			{
				throw new InvalidOperationException("Internal error: !Api::Interop::LcUOptionSet should be supressed for eEXTERNAL");
			}
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (ptr != null)
			{
				// Ref-counted and wrapper handles go to vpi when cleanup is queued and to
				// Module1.uhd when it runs directly. eEXTERNAL handles get no native call here and
				// are only detached below.
				switch (NativeHandleImpl.GetOwnership(this))
				{
				case NativeHandleOwnership.eREF_COUNTED:
				case NativeHandleOwnership.eWRAPPER:
				{
					if (queue)
					{
						void* queuedPtr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						NativeFunctions.vpi((global::LcUOptionSet*)queuedPtr);
					}
					else
					{
						void* releasePtr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
						GC.KeepAlive(this);
						Module1.uhd((global::LcUOptionSet*)releasePtr);
					}
					break;
				}
				case NativeHandleOwnership.eWEAK_REFERENCE:
				{
					if (queue)
					{
						// The weak reference is set to 0 before ssz receives it, so a repeated
						// queued cleanup skips the call.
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
			// Zeroing the handle on every non-throwing path makes later GetNativePtr calls return
			// null.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[return: MarshalAs(UnmanagedType.U1)]
		protected unsafe override bool InternalRC()
		{
			NativeFunctions.vys(GetNativePtr());
			GC.KeepAlive(this);
			return true;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUOptionSet(ref NativeHandleInit init)
			: base(ref init)
		{
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcUOptionSet lcUOptionSet = new LcUOptionSet(ref reserved);
			NativeHandleImpl.GetOwnership(lcUOptionSet);
			return lcUOptionSet;
		}
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return false;
			}
		}
		internal unsafe global::LcUOptionSet* GetNativePtr()
		{
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return (global::LcUOptionSet*)ptr;
		}
		public unsafe void DoCustomOption()
		{
			// RuntimeChecks runs first in every public method, before the native handle is read.
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			NativeFunctions.rli((global::LcUOptionSet*)ptr);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Matches the flags overload except that it always passes 6u as the flag value, so the two
		/// behave alike only when flags converts to 6.
		/// </summary>
		public unsafe LcUOptionSetMergeStatus SetValue(int index, LcUOptionSet from, int from_index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// A disposed source is rejected. A null source is allowed and reaches vov as a null
			// pointer, with from_index still passed along.
			if (from != null && from.IsDisposed)
			{
				throw new ArgumentException("Argument 'from' has been Disposed", "from");
			}
			global::LcUOptionSet* fromPtr = null;
			if (from != null)
			{
				fromPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(from);
			}
			global::LcUOptionSet.MergeStatus result = NativeFunctions.vov((global::LcUOptionSet*)ptr, index, fromPtr, from_index, 6u);
			// The KeepAlive calls on from and this are the ones that keep both wrappers, and so
			// their native objects, reachable until vov has returned.
			GC.KeepAlive(index);
			GC.KeepAlive(from);
			GC.KeepAlive(from_index);
			GC.KeepAlive(this);
			// The native MergeStatus is cast straight to LcUOptionSetMergeStatus, so the two enums
			// must keep the same numeric values.
			return (LcUOptionSetMergeStatus)result;
		}
		public unsafe LcUOptionSetMergeStatus SetValue(int index, LcUOptionSet from, int from_index, LcUOptionSetMergeFlag flags)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (from != null && from.IsDisposed)
			{
				throw new ArgumentException("Argument 'from' has been Disposed", "from");
			}
			global::LcUOptionSet* fromPtr = null;
			if (from != null)
			{
				fromPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(from);
			}
			// (uint)flags passes the enum's numeric value to vov unchanged.
			global::LcUOptionSet.MergeStatus result = NativeFunctions.vov((global::LcUOptionSet*)ptr, index, fromPtr, from_index, (uint)flags);
			GC.KeepAlive(index);
			GC.KeepAlive(from);
			GC.KeepAlive(from_index);
			GC.KeepAlive(flags);
			GC.KeepAlive(this);
			return (LcUOptionSetMergeStatus)result;
		}
		/// <summary>
		/// Because it takes VariantData, this overload reaches a different vov that takes an
		/// LcUData pointer and a trailing 0L, and it returns that call's bool.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool SetValue(int index, VariantData data)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Unlike the option-set overloads, a null data argument is not accepted and throws
			// ArgumentNullException.
			if (null == data)
			{
				throw new ArgumentNullException("data", "Argument 'data' is null");
			}
			if (data != null && data.IsDisposed)
			{
				throw new ArgumentException("Argument 'data' has been Disposed", "data");
			}
			bool result = NativeFunctions.vov((global::LcUOptionSet*)ptr, index, (LcUData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(data), 0L);
			GC.KeepAlive(index);
			GC.KeepAlive(data);
			GC.KeepAlive(this);
			return result;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ArrayInsert(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Returns vpf's bool for the index as it is; the managed side does no range check on
			// index.
			bool result = NativeFunctions.vpf((global::LcUOptionSet*)ptr, index);
			GC.KeepAlive(index);
			GC.KeepAlive(this);
			return result;
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ArrayRemove(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Same shape as ArrayInsert, but the index goes to vpe.
			bool result = NativeFunctions.vpe((global::LcUOptionSet*)ptr, index);
			GC.KeepAlive(index);
			GC.KeepAlive(this);
			return result;
		}
		public unsafe VariantDataType GetType(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			LcUData.Type result = NativeFunctions.vpb((global::LcUOptionSet*)ptr, index);
			GC.KeepAlive(index);
			GC.KeepAlive(this);
			// The native LcUData.Type is cast directly to VariantDataType, so both enums must
			// share numeric values.
			return (VariantDataType)result;
		}
		public unsafe LcUOptionSet GetSubOptions(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			global::LcUOptionSet* subOptionsPtr = NativeFunctions.voy((global::LcUOptionSet*)ptr, index);
			GC.KeepAlive(index);
			// A null native result becomes null through InternalCreator. Otherwise the new wrapper
			// is eEXTERNAL with this set as Source, so its direct cleanup makes no native release
			// call.
			return InternalCreator((IntPtr)(void*)subOptionsPtr, NativeHandleOwnership.eEXTERNAL, this);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool GetDataValue(int index, VariantData data)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// A null data argument is allowed and reaches vox as a null pointer; the returned bool
			// comes straight from vox.
			if (data != null && data.IsDisposed)
			{
				throw new ArgumentException("Argument 'data' has been Disposed", "data");
			}
			LcUData* dataPtr = null;
			if (data != null)
			{
				dataPtr = (LcUData*)(void*)(IntPtr)NativeHandleImpl.GetHandle(data);
			}
			bool result = NativeFunctions.vox((global::LcUOptionSet*)ptr, index, dataPtr);
			GC.KeepAlive(index);
			GC.KeepAlive(data);
			GC.KeepAlive(this);
			return result;
		}
		/// <summary>
		/// Whole-set counterpart of SetValue: vow takes the source set without indices. This
		/// overload fixes the flags at 6u.
		/// </summary>
		public unsafe LcUOptionSetMergeStatus SetValues(LcUOptionSet from)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (from != null && from.IsDisposed)
			{
				throw new ArgumentException("Argument 'from' has been Disposed", "from");
			}
			global::LcUOptionSet* fromPtr = null;
			if (from != null)
			{
				fromPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(from);
			}
			// Null from reaches vow as a null pointer, and the native status is cast as in
			// SetValue.
			global::LcUOptionSet.MergeStatus result = NativeFunctions.vow((global::LcUOptionSet*)ptr, fromPtr, 6u);
			GC.KeepAlive(from);
			GC.KeepAlive(this);
			return (LcUOptionSetMergeStatus)result;
		}
		public unsafe LcUOptionSetMergeStatus SetValues(LcUOptionSet from, LcUOptionSetMergeFlag flags)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (from != null && from.IsDisposed)
			{
				throw new ArgumentException("Argument 'from' has been Disposed", "from");
			}
			global::LcUOptionSet* fromPtr = null;
			if (from != null)
			{
				fromPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(from);
			}
			global::LcUOptionSet.MergeStatus result = NativeFunctions.vow((global::LcUOptionSet*)ptr, fromPtr, (uint)flags);
			GC.KeepAlive(from);
			GC.KeepAlive(flags);
			GC.KeepAlive(this);
			return (LcUOptionSetMergeStatus)result;
		}
		/// <summary>
		/// Same argument handling as SetValues, but through vou. The flags-free overload again
		/// passes 6u.
		/// </summary>
		public unsafe LcUOptionSetMergeStatus Unite(LcUOptionSet from)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (from != null && from.IsDisposed)
			{
				throw new ArgumentException("Argument 'from' has been Disposed", "from");
			}
			global::LcUOptionSet* fromPtr = null;
			if (from != null)
			{
				fromPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(from);
			}
			global::LcUOptionSet.MergeStatus result = NativeFunctions.vou((global::LcUOptionSet*)ptr, fromPtr, 6u);
			GC.KeepAlive(from);
			GC.KeepAlive(this);
			return (LcUOptionSetMergeStatus)result;
		}
		public unsafe LcUOptionSetMergeStatus Unite(LcUOptionSet from, LcUOptionSetMergeFlag flags)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			if (from != null && from.IsDisposed)
			{
				throw new ArgumentException("Argument 'from' has been Disposed", "from");
			}
			global::LcUOptionSet* fromPtr = null;
			if (from != null)
			{
				fromPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(from);
			}
			global::LcUOptionSet.MergeStatus result = NativeFunctions.vou((global::LcUOptionSet*)ptr, fromPtr, (uint)flags);
			GC.KeepAlive(from);
			GC.KeepAlive(flags);
			GC.KeepAlive(this);
			return (LcUOptionSetMergeStatus)result;
		}
		public unsafe LcUExOptionSet Copy()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Copy without flags passes 0u to vot. The result is wrapped through
			// LcUExOptionSet.InternalCreator as eEXTERNAL, with this set as Source.
			return LcUExOptionSet.InternalCreator((IntPtr)(void*)NativeFunctions.vot((global::LcUOptionSet*)ptr, 0u), NativeHandleOwnership.eEXTERNAL, this);
		}
		public unsafe LcUExOptionSet Copy(LcUOptionSetCopyFlag flags)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// The flags value goes to vot as its numeric uint, and the copy is wrapped the same
			// way as in the flags-free overload.
			global::LcUExOptionSet* copyPtr = NativeFunctions.vot((global::LcUOptionSet*)ptr, (uint)flags);
			GC.KeepAlive(flags);
			return LcUExOptionSet.InternalCreator((IntPtr)(void*)copyPtr, NativeHandleOwnership.eEXTERNAL, this);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsEqualValues(LcUOptionSet p)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// A disposed p is rejected. A null p reaches vos as a null pointer, and the bool
			// result comes straight from vos.
			if (p != null && p.IsDisposed)
			{
				throw new ArgumentException("Argument 'p' has been Disposed", "p");
			}
			global::LcUOptionSet* otherPtr = null;
			if (p != null)
			{
				otherPtr = (global::LcUOptionSet*)(void*)(IntPtr)NativeHandleImpl.GetHandle(p);
			}
			bool result = NativeFunctions.vos((global::LcUOptionSet*)ptr, otherPtr);
			GC.KeepAlive(p);
			GC.KeepAlive(this);
			return result;
		}
		public unsafe void SetDefaultOnAll([MarshalAs(UnmanagedType.U1)] bool b)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// b is passed straight to voo, marshalled as a one-byte bool as the U1 attribute on
			// the parameter requires.
			NativeFunctions.voo((global::LcUOptionSet*)ptr, b);
			GC.KeepAlive(b);
			GC.KeepAlive(this);
		}
		public unsafe void ReapplyNameOverrides()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			void* ptr = (void*)(IntPtr)NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			// Takes no arguments and passes only the native pointer to von.
			NativeFunctions.von((global::LcUOptionSet*)ptr);
			GC.KeepAlive(this);
		}
	}
}
