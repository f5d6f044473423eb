/*
 * Presents a native LcTlFieldOwnPtrVec of fields as an IList<TimelinerDataSourceField>. The public
 * list members validate indexes through CollectionImpl and then call the internal Swig* methods,
 * and each of those runs NativeHandleImpl.RuntimeChecks and passes the vector pointer to one
 * Module1 function. The class keeps no fields of its own: Count, indexing and IndexOf ask the
 * native vector on every call, and each item read wraps its native pointer anew as an
 * External-owned field parented to this collection. CopyTo, Remove, AddRange and CopyFrom are
 * delegated to CollectionImpl, and enumeration goes through ListEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Xml.Schema;
using System.Xml.Serialization;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Timeliner
{
    public class TimelinerDataSourceFieldCollection : Autodesk.Pelvotor.Api.NativeHandle, System.Collections.IEnumerable, IList<TimelinerDataSourceField>
    {
        /// <summary>
        /// Adds an item to the ICollection.
        /// </summary>
        /// <param name="item">The object to add to the ICollection.</param>
        public virtual void Add(TimelinerDataSourceField item)
        {
            // Add has no index to check, so SwigAdd's own null and disposal checks are the only
            // validation.
            SwigAdd(item);
        }

        /// <summary>
        /// Removes all items from the ICollection.
        /// </summary>
        public virtual void Clear()
        {
            SwigClear();
        }

        /// <summary>
        /// Determines whether the ICollection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the ICollection.</param><returns>true if item is found in the ICollection; otherwise, false.</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool Contains(TimelinerDataSourceField item)
        {
            // Any result of 0 or more from SwigIndexOf counts as found. SwigIndexOf throws on a
            // null or disposed item, so Contains throws in those cases rather than returning
            // false.
            return ((SwigIndexOf(item) >= 0) ? (byte)1 : (byte)0) != 0;
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="to">To.</param>
        public void CopyTo(ICollection<TimelinerDataSourceField> to)
        {
            // Both CopyTo overloads leave copying and bounds handling to CollectionImpl.
            CollectionImpl<TimelinerDataSourceField>.CopyTo(this, to);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">Array.</param>
        /// <param name="arrayIndex">Array index.</param>
        public virtual void CopyTo(TimelinerDataSourceField[] array, int arrayIndex)
        {
            CollectionImpl<TimelinerDataSourceField>.CopyTo(this, array, arrayIndex);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual System.Collections.IEnumerator InternalGetEnumerator()
        {
            // The generic and non-generic enumerator paths run the same read-mode check, then each
            // returns a new ListEnumerator over this list.
            NativeHandleImpl.RuntimeChecks(this, true);
            return new ListEnumerator<TimelinerDataSourceField>(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return InternalGetEnumerator();
        }


        /// <summary>
        /// Allows to iterate on the objects without changing the underlying native structure.
        /// </summary>
        public virtual IEnumerator<TimelinerDataSourceField> GetEnumerator()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            return new ListEnumerator<TimelinerDataSourceField>(this);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from it.
        /// </summary>
        /// <param name="item">The object to remove from the ICollection.</param><returns>true if item was successfully removed from the ICollection; otherwise, false. This method also returns false if item is not found in the original ICollection.</returns>
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual bool Remove(TimelinerDataSourceField item)
        {
            // Removal is left to CollectionImpl, which decides how the item is found and what
            // false means.
            return CollectionImpl<TimelinerDataSourceField>.Remove(this, item);
        }

        public virtual int Count
        {
            get
            {
                // Count is recomputed on each read through Size, so a loop that tests Count on
                // every pass makes one native call per test.
                return Size();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        bool System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.Timeliner.TimelinerDataSourceField>.IsReadOnly
        {
            [EditorBrowsable(EditorBrowsableState.Never)]
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                // Forwards to the ownership-based IsReadOnly override, so the interface view and
                // the class view always agree.
                return IsReadOnly;
            }
        }

        public virtual int IndexOf(TimelinerDataSourceField item)
        {
            return SwigIndexOf(item);
        }

        public virtual void Insert(int index, TimelinerDataSourceField item)
        {
            // Insert uses ValidateInsertIndex, which is a different check from the ValidateIndex
            // used for reads, writes and RemoveAt. The item is checked for null or disposal later,
            // inside SwigInsertAt.
            CollectionImpl<TimelinerDataSourceField>.ValidateInsertIndex(this, index);
            SwigInsertAt(index, item);
        }

        public virtual void RemoveAt(int index)
        {
            CollectionImpl<TimelinerDataSourceField>.ValidateIndex(this, index);
            SwigRemoveAt(index);
        }

        public virtual TimelinerDataSourceField this[int index]
        {
            get
            {
                // Both accessors validate the index before the native call. The getter builds a
                // fresh wrapper each time, so two reads of one slot give different objects that
                // Equals compares by native pointer.
                CollectionImpl<TimelinerDataSourceField>.ValidateIndex(this, index);
                return SwigGetItem(index);
            }
            set
            {
                CollectionImpl<TimelinerDataSourceField>.ValidateIndex(this, index);
                SwigSetItem(index, value);
            }
        }

        public void AddRange(IEnumerable<TimelinerDataSourceField> from)
        {
            // AddRange and CopyFrom take any sequence and leave all iteration and insertion to
            // CollectionImpl.
            CollectionImpl<TimelinerDataSourceField>.AddRange(this, from);
        }

        public void CopyFrom(IEnumerable<TimelinerDataSourceField> from)
        {
            CollectionImpl<TimelinerDataSourceField>.CopyFrom(this, from);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void* InternalWR()
        {
            global::LcTlFieldOwnPtrVec* ptr1 = this.GetNativePtr();
            // Returns Module1.xi's result for a pointer 12 bytes past the start of the vector, or
            // for 0 when this wrapper's pointer is null.
            return global::Module1.xi((global::LcUWeakReferenceTarget*)( ( ptr1 != null ? (nint)ptr1+12 : 0 )));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        protected TimelinerDataSourceFieldCollection(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId="0#")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Builds the wrapper from the init block and claims ownership with GetOwnership;
            // InternalCreator casts the result back to this type.
            TimelinerDataSourceFieldCollection native = new TimelinerDataSourceFieldCollection(ref reserved);
            NativeHandleImpl.GetOwnership(native);
            return native;
        }

        public override bool IsReadOnly
        {
            [return:MarshalAs(UnmanagedType.U1)]
            get
            {
                // Read-only status follows ownership, so AvailableFields and similar
                // External-owned collections may report read-only while the mutators still exist.
                return InternalIsReadOnlyByOwnership();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe TimelinerDataSourceFieldCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null handle gives null instead of an empty collection, so callers such as
            // AvailableFields can return null.
            global::LcTlFieldOwnPtrVec* ptr1 = (global::LcTlFieldOwnPtrVec*)handleIn.ToPointer();
            if (ptr1 == null)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit((void*)ptr1, ownership, parent);
            return (TimelinerDataSourceFieldCollection)TimelinerDataSourceFieldCollection.InternalFactory(ref init);
        }

        internal unsafe global::LcTlFieldOwnPtrVec* GetNativePtr()
        {
            return (global::LcTlFieldOwnPtrVec*)NativeHandleImpl.GetHandle(this).ToPointer();
        }

        internal unsafe int Size()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // The size comes from Module1.abi each time, with a read-mode check first.
            return global::Module1.abi(this.GetNativePtr());
        }

        internal unsafe TimelinerDataSourceField SwigGetItem(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            // Does no bounds check of its own, because the public indexer validates before
            // calling. A null item pointer from Module1.abj comes back as null.
            return TimelinerDataSourceField.InternalCreator(((IntPtr)global::Module1.abj(this.GetNativePtr(), i)), NativeHandleOwnership.External, (NativeHandle)this);
        }

        internal unsafe void SwigSetItem(int i, TimelinerDataSourceField v)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::LcTlFieldOwnPtrVec* input0 = this.GetNativePtr();
            // The vector pointer is read before the item is checked. A null or disposed item
            // throws before Module1.abk sees the index.
            if ((NativeHandle)null == (NativeHandle)v)
            {
                throw new System.ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
            }
            global::LcTlField* h5 = ((global::LcTlField*)NativeHandleImpl.GetHandle(v).ToPointer());
            global::Module1.abk(input0, i, h5);
            // Keeps the collection reachable until the native call returns, since only its raw
            // pointer is used after GetNativePtr.
            System.GC.KeepAlive(this);
        }

        internal unsafe void SwigAdd(TimelinerDataSourceField v)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::LcTlFieldOwnPtrVec* input0 = this.GetNativePtr();
            // Same null and disposal checks as SwigSetItem, applied before the item pointer goes
            // to Module1.abl.
            if ((NativeHandle)null == (NativeHandle)v)
            {
                throw new System.ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
            }
            global::LcTlField* h5 = ((global::LcTlField*)NativeHandleImpl.GetHandle(v).ToPointer());
            global::Module1.abl(input0, h5);
            System.GC.KeepAlive(this);
        }

        internal unsafe void SwigRemoveAt(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            // Does no bounds check here, because RemoveAt validates the index first.
            global::Module1.abm(this.GetNativePtr(), i);
            System.GC.KeepAlive(this);
        }

        internal unsafe void SwigInsertAt(int i, TimelinerDataSourceField v)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            global::LcTlFieldOwnPtrVec* input0 = this.GetNativePtr();
            // The item is validated here and not in Insert, so an out-of-range index is reported
            // before a null item.
            if ((NativeHandle)null == (NativeHandle)v)
            {
                throw new System.ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
            }
            global::LcTlField* h5 = ((global::LcTlField*)NativeHandleImpl.GetHandle(v).ToPointer());
            global::Module1.abn(input0, i, h5);
            System.GC.KeepAlive(this);
        }

        internal unsafe int SwigIndexOf(TimelinerDataSourceField v)
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:true);
            global::LcTlFieldOwnPtrVec* input0 = this.GetNativePtr();
            if ((NativeHandle)null == (NativeHandle)v)
            {
                throw new System.ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
            }
            global::LcTlField* h5 = ((global::LcTlField*)NativeHandleImpl.GetHandle(v).ToPointer());
            // Module1.abo's result is returned as is. IndexOf passes it through, and Contains
            // treats any negative value as not found.
            return global::Module1.abo(input0, h5);
        }

        internal unsafe void SwigClear()
        {
            NativeHandleImpl.RuntimeChecks(this, trueIfEnterWFunc:false);
            // Module1.abp runs with a write-mode check, which is the same check the other mutators
            // use.
            global::Module1.abp(this.GetNativePtr());
            System.GC.KeepAlive(this);
        }

    }
}
