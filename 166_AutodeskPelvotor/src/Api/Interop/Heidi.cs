/*
 * Wraps three native object types (a SQLite statement, a change query and a vector type) in
 * managed NativeHandle subclasses that forward calls to native interop functions. Wrappers are
 * built by InternalCreator from a raw pointer, an ownership kind and a parent, or by
 * InternalFactory from a prepared NativeHandleInit. Each instance method runs RuntimeChecks, reads
 * the stored pointer with GetNativePtr, makes one native call and then calls GC.KeepAlive, so the
 * wrapper cannot be collected while the native call is still using its pointer. InternalCleanup
 * chooses how to release the native object from its ownership kind and the queue flag, then clears
 * the stored handle. LcLVec also exposes static getters and setters for three values that do not
 * belong to any instance.
 */
#pragma warning disable
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcUSQLiteStatement : NativeHandle
	{
		/// <summary>
		/// Returns a copy of a blob column as a new managed array. The size is read first and sets
		/// the array length, so a zero-size blob gives an empty array.
		/// </summary>
		public unsafe byte[] ColumnBlob(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			byte [] result;
			int blobSize;
			global::LcUSQLiteStatement* statement = GetNativePtr();
			blobSize = LcUSQL.columnBlobSize(statement, index);
			byte *cptr = LcUSQL.columnBlob(statement, index);
			result = new byte[blobSize];
			// The pointer is dereferenced only when there are bytes to copy, so an empty blob
			// never touches whatever pointer columnBlob returned.
			if(blobSize > 0)
				Marshal.Copy(new IntPtr(cptr), result, 0, blobSize);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Copies part of a string column into a caller buffer and returns how many chars were
		/// written. The request is clamped twice, first to the room left in the buffer and then to
		/// the chars left in the string. For example, with "hello", dataOffset 1, a buffer of
		/// length 4, bufferOffset 2 and length 10, the first clamp gives 2 and the second keeps 2,
		/// so "el" lands in buffer[2..3] and 2 is returned. A null buffer returns 0 and does not
		/// report the column length.
		/// </summary>
		public long GetChars(int index, long dataOffset, char [] buffer, int bufferOffset, int length)
		{
			if(null == buffer)
				return 0;

			long retValueLen;
			long bufferLen;
			long copyLen;

			string retValue = null;

			// ColumnString fills retValue through its out parameter. The clamps below measure
			// against retValue's length.
			ColumnString(index, out retValue);

			copyLen = retValue.Length;		// Length gives the number of UTF-16 code units in the string.
			// retValueLen starts as the requested count and is narrowed by the two clamps.
			// bufferLen holds the write offset into the buffer.
			retValueLen = length;
			bufferLen = bufferOffset;

			// This keeps the write inside the buffer. With a buffer of 4 and offset 2, at most 2
			// chars fit.
			if(bufferLen + retValueLen > buffer.GetLongLength(0))
				retValueLen = buffer.GetLongLength(0) - bufferLen;

			// This keeps the read inside the string. With a 5-char string and dataOffset 4, at
			// most 1 char remains.
			if(retValueLen + dataOffset > copyLen)
				retValueLen = copyLen - dataOffset;

			// If dataOffset is at or past the end of the string, or the buffer has no room, the
			// count is zero or negative, so nothing is copied and 0 is returned instead of a
			// negative number.
			if(retValueLen > 0)
				retValue.CopyTo((int)dataOffset, buffer, bufferOffset, (int)retValueLen);
			else
				retValueLen = 0;

			GC.KeepAlive(this);
			return retValueLen;
		}

		#region Overriding InternalCleanup

		/// <summary>
		/// Releases or detaches the native statement according to its ownership. Wrapper and
		/// ref-counted handles are unreferenced when queue is true and deleted directly otherwise.
		/// Weak-reference handles drop their weak reference, and any other ownership releases
		/// nothing. Every path that does not throw ends by clearing the stored handle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup of an eEXTERNAL handle counts as an internal error. The throw happens
			// before anything is released, so the handle is left set.
			if(queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
				throw new InvalidOperationException("Internal error: !Api::Interop::LcUSQLiteStatement should be supressed for eEXTERNAL");

			// When the handle is already zero, for example after an earlier cleanup, all release
			// work is skipped and only the handle is cleared again.
			if (null != GetNativePtr())
			{
				NativeHandleOwnership ownershipType = NativeHandleImpl.GetOwnership(this);
				if (ownershipType == NativeHandleOwnership.eWRAPPER ||
					ownershipType == NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
						LcUSQL.statementUnref(GetNativePtr());
					else
					{
						// The pointer is read again and checked before statementDelete, so a null
						// pointer is never passed to delete.
						global::LcUSQLiteStatement* handle = GetNativePtr();
						if (null != handle)
							LcUSQL.statementDelete(handle, 1u);
					}
				}
				else if (ownershipType == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if(queue)
					{
						// The stored weak reference is set to 0 before it is released, so the
						// wrapper never keeps a pointer to a weak reference that has already been
						// released.
						IntPtr ptr = (IntPtr)NativeHandleImpl.GetWeakRef(this);
						LcUWeakReferenceHandle* weakref = (LcUWeakReferenceHandle*)ptr.ToPointer();
						if(null != weakref)
						{
							NativeHandleImpl.SetWeakRef(this, 0);
							LcUWeakReference.Release(weakref);
						}
					}
					else
						NativeHandleImpl.CleanupAnyWeakRef(this);
				}
			}
				
			// After this, GetNativePtr returns null. A second cleanup then skips every release
			// call, and only calls made after this point would see the null pointer.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		#endregion

		#region Overriding returning weak references

		/// <summary>
		/// Casts the statement pointer to a weak-reference target and returns what GetBorrowed
		/// gives back for it, with no ownership change made here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void* InternalWR()
		{
			LcUWeakReferenceHandle * wr = (LcUWeakReferenceHandle *)LcUWeakReference.GetBorrowed(((LcUWeakReferenceTarget *)GetNativePtr()));
			GC.KeepAlive(this);
			return wr;
		}

		#endregion

		#region Protected constructor

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUSQLiteStatement(ref NativeHandleInit init) : base(ref init)
		{
		}
		#endregion

		#region Creators

		/// <summary>
		/// Builds a wrapper from an init structure that is already filled in. The GetOwnership call
		/// is made only for its side effects, and its result is discarded.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcUSQLiteStatement createdObject = new LcUSQLiteStatement(ref reserved);
			NativeHandleImpl.GetOwnership(createdObject);
			return createdObject;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Always false, for every statement wrapper.
		/// </summary>
		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get{return false;}
		}

		/// <summary>
		/// A null native pointer produces null instead of a wrapper. Otherwise the pointer,
		/// ownership and parent are packed into NativeHandleInit, with the parent stored as Source,
		/// before construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static LcUSQLiteStatement InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
		{
			LcUSQLiteStatement result;
			unsafe
			{
				global::LcUSQLiteStatement* init = (global::LcUSQLiteStatement*)handleIn.ToPointer();
				if(null == init)
					return null;
				var handleInit = new NativeHandleInit();
				handleInit.NativePtr = init;
				handleInit.Ownership = ownership;
				handleInit.Source = parent ;
				result = new LcUSQLiteStatement(ref handleInit);
			}
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		#endregion

		#region Converting between managed wrapper "handle" and internal non-Api type

		/// <summary>
		/// Reinterprets the handle stored by NativeHandleImpl as a typed native pointer. It is null
		/// once InternalCleanup has cleared the handle.
		/// </summary>
		internal unsafe global::LcUSQLiteStatement* GetNativePtr()
		{
			unsafe
			{
				global::LcUSQLiteStatement* resultRef;
				resultRef = ((global::LcUSQLiteStatement *)NativeHandleImpl.GetHandle(this).ToPointer());
				GC.KeepAlive(this);
				return resultRef;
			}
		}
		#endregion

		/// <summary>
		/// The native status is converted by a numeric cast, so LcUSQLiteStatus must keep the same
		/// numeric values as the native Status enum.
		/// </summary>
		public unsafe LcUSQLiteStatus Reset()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.statementReset(statement);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		/// <summary>
		/// Returns the native step status unchanged apart from the enum cast. The caller reads that
		/// status to tell a row from completion or an error.
		/// </summary>
		public unsafe LcUSQLiteStatus Step()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.statementStep(statement);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		/// <summary>
		/// The column accessors below pass the index straight to native code. No range check
		/// against this count is done on the managed side.
		/// </summary>
		public unsafe int ColumnCount()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			int result = LcUSQL.columnCount(statement);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe LcUSQLiteDataType ColumnType(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.DataType result = LcUSQL.columnType(statement, index);
			GC.KeepAlive(this);
			return (LcUSQLiteDataType)result;
		}

		public unsafe double ColumnDouble(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			double result = LcUSQL.columnDouble(statement, index);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe long ColumnInt64(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			long result = LcUSQL.columnInt64(statement, index);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe int ColumnInt32(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			int result = LcUSQL.columnInt32(statement, index);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Returns the length as the native columnStringLength reports it. That may differ from the
		/// UTF-16 Length that GetChars uses for clamping.
		/// </summary>
		public unsafe int ColumnStringLength(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			int result = LcUSQL.columnStringLength(statement, index);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe int ColumnBlobSize(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			int result = LcUSQL.columnBlobSize(statement, index);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Like the column accessors, the Bind methods below pass the index unchanged to native
		/// code and return its status cast to LcUSQLiteStatus.
		/// </summary>
		public unsafe int BindParameterCount()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			int result = LcUSQL.bindParameterCount(statement);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe LcUSQLiteStatus BindDouble(int index, double value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.bindDouble(statement, index, value);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		public unsafe LcUSQLiteStatus BindInt(int index, int value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.bindInt(statement, index, value);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		public unsafe LcUSQLiteStatus BindInt64(int index, long value)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.bindInt64(statement, index, value);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		public unsafe LcUSQLiteStatus BindNull(int index)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.bindNull(statement, index);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		/// <summary>
		/// Calls statementRelease and returns its status. Unlike InternalCleanup, it leaves the
		/// stored handle and the ownership state untouched.
		/// </summary>
		public unsafe LcUSQLiteStatus Release()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteStatement* statement = GetNativePtr();
			global::LcUSQLite.Status result = LcUSQL.statementRelease(statement);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}
	}
}
namespace Autodesk.Pelvotor.Api.Interop
{
	public partial class LcUSQLiteChangeQuery : NativeHandle
	{
		#region Overriding InternalCleanup

		/// <summary>
		/// Follows the same ownership rules as the statement wrapper, using the change-query unref
		/// and delete functions. The weak-reference path is the same, and the handle is cleared at
		/// the end.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			// Queued cleanup of an eEXTERNAL change query throws before any release, leaving the
			// handle set.
			if(queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
				throw new InvalidOperationException("Internal error: !Api::Interop::LcUSQLiteChangeQuery should be supressed for eEXTERNAL");

			if (null != GetNativePtr())
			{
				NativeHandleOwnership ownershipType = NativeHandleImpl.GetOwnership(this);
				if (ownershipType == NativeHandleOwnership.eWRAPPER ||
					ownershipType == NativeHandleOwnership.eREF_COUNTED)
				{
					if (queue)
						LcUUSQLiteReplicatorInterop.changeQueryUnref(GetNativePtr());
					else
					{
						// The pointer is read again and null-checked before changeQueryDelete is
						// called.
						global::LcUSQLiteChangeQuery* handle = GetNativePtr();
						if (null != handle)
							LcUUSQLiteReplicatorInterop.changeQueryDelete(handle, 1u);
					}
				}
				else if (ownershipType == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if(queue)
					{
						IntPtr ptr = (IntPtr)NativeHandleImpl.GetWeakRef(this);
						LcUWeakReferenceHandle* weakref = (LcUWeakReferenceHandle*)ptr.ToPointer();
						if(null != weakref)
						{
							NativeHandleImpl.SetWeakRef(this, 0);
							LcUWeakReference.Release(weakref);
						}
					}
					else
						NativeHandleImpl.CleanupAnyWeakRef(this);
				}
			}

			// Once the handle is cleared, a repeat cleanup finds a null pointer and does no native
			// release.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		#endregion

		#region Protected constructor

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcUSQLiteChangeQuery(ref NativeHandleInit init) : base(ref init)
		{
		}
		#endregion

		#region Creators

		/// <summary>
		/// The GetOwnership result is discarded, and the call is kept only for its side effects.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcUSQLiteChangeQuery createdObject = new LcUSQLiteChangeQuery(ref reserved);
			NativeHandleImpl.GetOwnership(createdObject);
			return createdObject;
		}

		#endregion

		#region Public properties

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get{return false;}
		}

		/// <summary>
		/// Returns null for a null pointer. Otherwise it records the ownership and parent in
		/// NativeHandleInit before building the wrapper.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static LcUSQLiteChangeQuery InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
		{
			LcUSQLiteChangeQuery result;
			unsafe
			{
				global::LcUSQLiteChangeQuery* init = (global::LcUSQLiteChangeQuery*)handleIn.ToPointer();
				if(null == init)
					return null;
				var handleInit = new NativeHandleInit();
				handleInit.NativePtr = init;
				handleInit.Ownership = ownership;
				handleInit.Source = parent ;
				result = new LcUSQLiteChangeQuery(ref handleInit);
			}
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		#endregion

		#region Converting between managed wrapper "handle" and internal non-Api type

		internal unsafe global::LcUSQLiteChangeQuery* GetNativePtr()
		{
			unsafe
			{
				global::LcUSQLiteChangeQuery* resultRef;
				resultRef = ((global::LcUSQLiteChangeQuery *)NativeHandleImpl.GetHandle(this).ToPointer());
				GC.KeepAlive(this);
				return resultRef;
			}
		}
		#endregion

		/// <summary>
		/// Advances the change query through the replicator interop and returns the status cast to
		/// LcUSQLiteStatus.
		/// </summary>
		public unsafe LcUSQLiteStatus Step()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteChangeQuery* query = GetNativePtr();
			global::LcUSQLite.Status result = LcUUSQLiteReplicatorInterop.changeQueryStep(query);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		public unsafe LcUSQLiteStatus Reset()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteChangeQuery* query = GetNativePtr();
			global::LcUSQLite.Status result = LcUUSQLiteReplicatorInterop.changeQueryReset(query);
			GC.KeepAlive(this);
			return (LcUSQLiteStatus)result;
		}

		/// <summary>
		/// Returns the row id that the native change query currently reports. Its meaning depends
		/// on the position Step last reached.
		/// </summary>
		public unsafe long GetRowId()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteChangeQuery* query = GetNativePtr();
			long result = LcUUSQLiteReplicatorInterop.changeQueryGetRowId(query);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// The native ChangeType is converted by a numeric cast, so DatabaseChangeTypes must keep
		/// the same numeric values.
		/// </summary>
		public unsafe Autodesk.Pelvotor.Api.Data.DatabaseChangeTypes GetChangeType()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcUSQLiteChangeQuery* query = GetNativePtr();
			global::LcUSQLiteChangeQuery.ChangeType result = LcUUSQLiteReplicatorInterop.changeQueryGetChangeType(query);
			GC.KeepAlive(this);
			return (Autodesk.Pelvotor.Api.Data.DatabaseChangeTypes)result;
		}
	}
}
namespace Autodesk.Pelvotor.Api.Interop
{
	/// <summary>
	/// A native vector wrapper with the same lifetime handling as the SQLite wrappers, plus static
	/// accessors for three values that take no instance.
	/// </summary>
	public class LcLVec : NativeHandle
	{
		#region Overriding InternalCleanup

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
		{
			if(queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
				throw new InvalidOperationException("Internal error: !Api::Interop::LcLVec should be supressed for eEXTERNAL");

			if (null != GetNativePtr())
			{
				NativeHandleOwnership ownershipType = NativeHandleImpl.GetOwnership(this);
				if (ownershipType == NativeHandleOwnership.eWRAPPER ||
					ownershipType == NativeHandleOwnership.eREF_COUNTED)
				{
					// The queued path calls lvecRelease. The direct path calls Delete with an
					// unsigned long flag and, unlike the other wrappers, does not read the pointer
					// again before deleting.
					if (queue)
						LcLVecInterop.lvecRelease(GetNativePtr());
					else
						LcLVecInterop.Delete(GetNativePtr(), 1ul);
				}
				else if (ownershipType == NativeHandleOwnership.eWEAK_REFERENCE)
				{
					if(queue)
					{
						// The weak reference is cleared before it is released, so the wrapper does
						// not hold it after release.
						IntPtr ptr = (IntPtr)NativeHandleImpl.GetWeakRef(this);
						LcUWeakReferenceHandle* weakref = (LcUWeakReferenceHandle*)ptr.ToPointer();
						if(null != weakref)
						{
							NativeHandleImpl.SetWeakRef(this, 0);
							LcUWeakReference.Release(weakref);
						}
					}
					else
						NativeHandleImpl.CleanupAnyWeakRef(this);
				}
			}

			// Clearing the handle makes a second cleanup skip every native release.
			NativeHandleImpl.SetHandle(this, IntPtr.Zero);
			GC.KeepAlive(this);
		}

		#endregion

		#region Protected constructor

		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected LcLVec(ref NativeHandleInit init) : base(ref init)
		{
		}
		#endregion

		#region Creators

		/// <summary>
		/// Builds an LcLVec from a filled init structure. The ownership lookup result is not used.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcLVec createdObject = new LcLVec(ref reserved);
			NativeHandleImpl.GetOwnership(createdObject);
			return createdObject;
		}

		#endregion

		#region Public properties

		public override bool IsReadOnly
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get{return false;}
		}

		/// <summary>
		/// A null pointer yields null. Otherwise the ownership and parent are recorded before
		/// construction.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static LcLVec InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent )
		{
			LcLVec result;
			unsafe
			{
				global::LcLVec* init = (global::LcLVec*)handleIn.ToPointer();
				if(null == init)
					return null;
				var handleInit = new NativeHandleInit();
				handleInit.NativePtr = init;
				handleInit.Ownership = ownership;
				handleInit.Source = parent ;
				result = new LcLVec(ref handleInit);
			}
			NativeHandleImpl.GetOwnership(result);
			return result;
		}

		#endregion

		#region Converting between managed wrapper "handle" and internal non-Api type

		/// <summary>
		/// Returns the stored handle as an LcLVec pointer. It is null after cleanup.
		/// </summary>
		internal unsafe global::LcLVec* GetNativePtr()
		{
			unsafe
			{
				global::LcLVec* resultRef;
				resultRef = ((global::LcLVec *)NativeHandleImpl.GetHandle(this).ToPointer());
				GC.KeepAlive(this);
				return resultRef;
			}
		}
		#endregion

		//<method name="GetResop" access="public" return="double" static="true">
		public static double GetResop()
		{
			// Static and not tied to any LcLVec instance, so no RuntimeChecks or wrapper KeepAlive
			// is needed. The value comes straight from native code.
			double val_out = LcLVecInterop.lvecGetResop();
			return (double) val_out;
		}//</method>

		//<method name="SetResop" access="public" return="void" static="true">
		public static void SetResop(double resop)
		{
			// Passes the value to native code with no range check on the managed side. Later calls
			// to GetResop read whatever native code stored.
			LcLVecInterop.lvecSetResop(resop);
			GC.KeepAlive(resop);
		}//</method>

		//<method name="GetResnor" access="public" return="double" static="true">
		public static double GetResnor()
		{
			double val_out = LcLVecInterop.lvecGetResnor();
			return (double) val_out;
		}//</method>

		//<method name="SetResnor" access="public" return="void" static="true">
		public static void SetResnor(double resnor)
		{
			// Passes the value through unchanged, as SetResop does. Changing it here is visible to
			// any later GetResnor call.
			LcLVecInterop.lvecSetResnor(resnor);
			GC.KeepAlive(resnor);
		}//</method>

		//<method name="GetResabs" access="public" return="double" static="true">
		public static double GetResabs()
		{
			double val_out = LcLVecInterop.lvecGetResabs();
			return (double) val_out;
		}//</method>

		//<method name="SetResabs" access="public" return="void" static="true">
		public static void SetResabs(double resabs)
		{
			// Passes the value through unchanged. No LcLVec instance is involved, so the change is
			// not scoped to one vector wrapper.
			LcLVecInterop.lvecSetResabs(resabs);
			GC.KeepAlive(resabs);
		}//</method>
	}
}
