/*
 * Presents a native vector of data-source fields as an IList<TimelinerDataSourceField>. Public
 * list members check indexes through CollectionImpl and then call the internal Swig methods. Those
 * methods run NativeHandleImpl.RuntimeChecks, reject null or disposed items, pass raw pointers to
 * Module1 and keep the wrappers alive until the native call returns. Nothing is cached on the
 * managed side: Count, indexing and searching each query the native vector. Each element read
 * produces a wrapper whose parent is this collection.
 */
#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
	public class TimelinerDataSourceFieldCollection : NativeHandle, IList<TimelinerDataSourceField>, IEnumerable
	{
		public virtual void Add(TimelinerDataSourceField item)
		{
			SwigAdd(item);
		}
		public virtual void Clear()
		{
			SwigClear();
		}
		/// <summary>
		/// Goes through SwigIndexOf, so a null or disposed item throws instead of returning false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Contains(TimelinerDataSourceField item)
		{
			return SwigIndexOf(item) >= 0;
		}
		/// <summary>
		/// Copies into any ICollection through CollectionImpl, unlike the array overload below,
		/// which takes a start index.
		/// </summary>
		public void CopyTo(ICollection<TimelinerDataSourceField> to)
		{
			CollectionImpl<TimelinerDataSourceField>.CopyTo(this, to);
		}
		public virtual void CopyTo(TimelinerDataSourceField[] array, int arrayIndex)
		{
			CollectionImpl<TimelinerDataSourceField>.CopyTo(this, array, arrayIndex);
		}
		/// <summary>
		/// Both enumerator members run the same read check and return a ListEnumerator over this
		/// collection; the non-generic interface method forwards here.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IEnumerator InternalGetEnumerator()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			return new ListEnumerator<TimelinerDataSourceField>(this);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return InternalGetEnumerator();
		}
		public virtual IEnumerator<TimelinerDataSourceField> GetEnumerator()
		{
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			return new ListEnumerator<TimelinerDataSourceField>(this);
		}
		/// <summary>
		/// Both the search and the removal are left to CollectionImpl.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool Remove(TimelinerDataSourceField item)
		{
			return CollectionImpl<TimelinerDataSourceField>.Remove(this, item);
		}



		/// <summary>
		/// Not cached: each read makes a native call through Size, so a loop that tests Count
		/// queries the vector on every pass.
		/// </summary>
		public virtual int Count {
			get {
				return Size();
			}
		}


		/// <summary>
		/// Explicit implementation that forwards to the ownership-based IsReadOnly, so code that
		/// sees this object only as an ICollection gets the same answer.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		bool ICollection<TimelinerDataSourceField>.IsReadOnly {
			[EditorBrowsable(EditorBrowsableState.Never)]
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				return IsReadOnly;
			}
		}


		/// <summary>
		/// Returns the native vector's result unchanged; a null or disposed item throws rather than
		/// yielding -1.
		/// </summary>
		public virtual int IndexOf(TimelinerDataSourceField item)
		{
			return SwigIndexOf(item);
		}
		/// <summary>
		/// Uses the insert variant of the index check, which is separate from the check RemoveAt
		/// and the indexer use, before the native insert.
		/// </summary>
		public virtual void Insert(int index, TimelinerDataSourceField item)
		{
			CollectionImpl<TimelinerDataSourceField>.ValidateInsertIndex(this, index);
			SwigInsertAt(index, item);
		}
		public virtual void RemoveAt(int index)
		{
			CollectionImpl<TimelinerDataSourceField>.ValidateIndex(this, index);
			SwigRemoveAt(index);
		}



		/// <summary>
		/// Both accessors check the index first. The getter returns a wrapper built with Reference
		/// ownership, and the setter passes the item's native pointer to the vector.
		/// </summary>
		public virtual TimelinerDataSourceField this[int index] {
			get {
				CollectionImpl<TimelinerDataSourceField>.ValidateIndex(this, index);
				return SwigGetItem(index);
			}
			set {
				CollectionImpl<TimelinerDataSourceField>.ValidateIndex(this, index);
				SwigSetItem(index, value);
			}
		}
		/// <summary>
		/// Both bulk operations are carried out by CollectionImpl with this list as the target.
		/// </summary>
		public void AddRange(IEnumerable<TimelinerDataSourceField> from)
		{
			CollectionImpl<TimelinerDataSourceField>.AddRange(this, from);
		}
		public void CopyFrom(IEnumerable<TimelinerDataSourceField> from)
		{
			CollectionImpl<TimelinerDataSourceField>.CopyFrom(this, from);
		}



		[EditorBrowsable(EditorBrowsableState.Never)]
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
		protected TimelinerDataSourceFieldCollection(ref
			Autodesk.Pelvotor.Internal.ApiImplementation.
		NativeHandleInit init)
			: base(ref init)
		{
		}



		/// <summary>
		/// Runs the protected constructor and then NativeHandleImpl.GetOwnership, so ownership is
		/// set up before the wrapper is returned.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")] [EditorBrowsable(EditorBrowsableState.Never)]
		public static NativeHandle InternalFactory(ref 
			Autodesk.Pelvotor.Internal.ApiImplementation.
		NativeHandleInit reserved) {
			TimelinerDataSourceFieldCollection wrapper = new TimelinerDataSourceFieldCollection(ref reserved);
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.
			GetOwnership(wrapper);
			return wrapper;
		}

		public override bool IsReadOnly { [return: MarshalAs(UnmanagedType.U1)] get {
			return InternalIsReadOnlyByOwnership(); }}



		/// <summary>
		/// A null pointer returns null. Otherwise the handle, ownership and parent are packed into
		/// a NativeHandleInit and passed through InternalFactory.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static unsafe TimelinerDataSourceFieldCollection InternalCreator(IntPtr handleIn, 
			Autodesk.Pelvotor.Internal.ApiImplementation.
			NativeHandleOwnership ownership, NativeHandle parent) {
			var handle = (LcTlFieldOwnPtrVec*)handleIn.ToPointer();
			if(handle == null) {
				return null;
			}

			{
				var init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit( handle, ownership, parent);
				return (TimelinerDataSourceFieldCollection)InternalFactory(ref init);

			}
		}

		internal unsafe LcTlFieldOwnPtrVec* GetNativePtr()
		{
			var h =
				(LcTlFieldOwnPtrVec*)(void*)(IntPtr)
				Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(this);
			GC.KeepAlive(this);
			return h;
		}

		/// <summary>
		/// Read-checked native query of the element count; Count is its only caller in this class.
		/// </summary>
		internal unsafe int Size() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			var result = global::Module1.xy(
			GetNativePtr());

			GC.KeepAlive(this);
			return result;
		}
		/// <summary>
		/// The native element pointer goes through TimelinerDataSourceField.InternalCreator with
		/// Reference ownership and this collection as parent, so a null element comes back as null.
		/// </summary>
		internal unsafe TimelinerDataSourceField SwigGetItem(int i) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			var result = global::Module1.xz(
			GetNativePtr(), 
			i
			);

			GC.KeepAlive(i);
			return TimelinerDataSourceField.InternalCreator((IntPtr)(void*)result
			,
			Autodesk.Pelvotor.Internal.ApiImplementation.
			NativeHandleOwnership.Reference
			, this);
		}
		/// <summary>
		/// A mutating path, so RuntimeChecks gets false. The item is checked for null and for
		/// disposal before its pointer is resolved and passed along with the index.
		/// </summary>
		internal unsafe void SwigSetItem(int i, TimelinerDataSourceField v) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			var h = GetNativePtr();
			if ((NativeHandle)null == v)
				throw new ArgumentNullException("v", "Argument 'v' is null");
			if((object)v != null && v.IsDisposed)
				throw new ArgumentException("Argument 'v' has been Disposed", "v");
			var v_ = (
			LcTlField*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(
			v
			)
			;
			global::Module1.ya(h, i, v_);


			GC.KeepAlive(i);


			GC.KeepAlive(v);


			GC.KeepAlive(this);
		}

		/// <summary>
		/// Applies the same argument checks as SwigSetItem, then passes the item's pointer to the
		/// native call.
		/// </summary>
		internal unsafe void SwigAdd(TimelinerDataSourceField v) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			var h = GetNativePtr();
			if ((NativeHandle)null == v)
				throw new ArgumentNullException("v", "Argument 'v' is null");
			if((object)v != null && v.IsDisposed)
				throw new ArgumentException("Argument 'v' has been Disposed", "v");
			var v_ = (
			LcTlField*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(
			v
			)
			;
			global::Module1.yb(h, v_);


			GC.KeepAlive(v);


			GC.KeepAlive(this);

		}

		/// <summary>
		/// Has no argument to validate; RemoveAt has already checked the index.
		/// </summary>
		internal unsafe void SwigRemoveAt(int i) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			global::Module1.yc(
			GetNativePtr(), 
			i
			);

			GC.KeepAlive(i);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The item is checked for null and for disposal before its pointer and the index go to the
		/// native call; Insert has already checked the index.
		/// </summary>
		internal unsafe void SwigInsertAt(int i, TimelinerDataSourceField v) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			var h = GetNativePtr();
			if ((NativeHandle)null == v)
				throw new ArgumentNullException("v", "Argument 'v' is null");
			if((object)v != null && v.IsDisposed)
				throw new ArgumentException("Argument 'v' has been Disposed", "v");
			var v_ = (
			LcTlField*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(
			v
			)
			;
			global::Module1.yd(h, i, v_);


			GC.KeepAlive(i);


			GC.KeepAlive(v);


			GC.KeepAlive(this);

		}

		/// <summary>
		/// Runs the read check, then returns the native result unchanged after the same null and
		/// disposed checks the mutating paths use.
		/// </summary>
		internal unsafe int SwigIndexOf(TimelinerDataSourceField v) {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, true);
			var h = GetNativePtr();
			if ((NativeHandle)null == v)
				throw new ArgumentNullException("v", "Argument 'v' is null");
			if((object)v != null && v.IsDisposed)
				throw new ArgumentException("Argument 'v' has been Disposed", "v");
			var v_ = (
			LcTlField*)(void*)(IntPtr)
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.GetHandle(
			v
			)
			;
			int result = global::Module1.ye(h, v_);


			GC.KeepAlive(v);


			GC.KeepAlive(this);

			return result;

		}

		/// <summary>
		/// A mutating path that takes no arguments; only Clear calls it.
		/// </summary>
		internal unsafe void SwigClear() {
			Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl.RuntimeChecks(this, false);
			global::Module1.yf(
			GetNativePtr()
			);

			GC.KeepAlive(this);
		}
	}
}
