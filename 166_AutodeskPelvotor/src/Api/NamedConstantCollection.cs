/*
 * Presents a native vector of LcUName pointers as a read-only .NET list of NamedConstant, through
 * both the generic and the non-generic list interfaces. Element reads go through the public
 * indexer, which validates the index and then calls SwigGetItem. Count comes from Size, and
 * Contains and IndexOf both go through SwigIndexOf, which checks the wrapper and the argument
 * before calling the native search. Every member that would change the list throws
 * NotSupportedException. Wrappers are built by InternalCreator or InternalFactory from a
 * NativeHandleInit record, and InternalCleanup releases the handle according to its recorded
 * ownership and then zeroes it.
 */
namespace Autodesk.Pelvotor.Api
{
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Linq;
using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class NamedConstantCollection : NativeHandle, System.Collections.Generic.IList<NamedConstant>, System.Collections.IList
    {
        /// <summary>
        /// The index goes to CollectionImpl.ValidateIndex first, so SwigGetItem is reached only
        /// after that check has run.
        /// </summary>
        public NamedConstant this[int index]
        {
            get
            {
                CollectionImpl<NamedConstant>.ValidateIndex(this, index);
                return this.SwigGetItem(index);
            }
        }

        /// <summary>
        /// Reads through IList&lt;NamedConstant&gt; reuse the public indexer. Writes are refused,
        /// matching the other mutators below.
        /// </summary>
        NamedConstant System.Collections.Generic.IList<NamedConstant>.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new System.NotSupportedException("Object is read-only");
            }
        }

        /// <summary>
        /// Add, Clear, Remove, Insert and RemoveAt on both list interfaces throw
        /// NotSupportedException. A caller holding this object as IList or
        /// IList&lt;NamedConstant&gt; therefore gets an exception rather than a silent no-op.
        /// </summary>
        int System.Collections.IList.Add(object value)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.ICollection<NamedConstant>.Add(NamedConstant item)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.Clear()
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.ICollection<NamedConstant>.Clear()
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.Remove(object value)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool System.Collections.Generic.ICollection<NamedConstant>.Remove(NamedConstant item)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.IList<NamedConstant>.Insert(int index, NamedConstant item)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.IList<NamedConstant>.RemoveAt(int index)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool System.Collections.IList.Contains(object value)
        {
            // `as` gives null both for a null argument and for any object that is not a
            // NamedConstant. Both cases return false here and never reach SwigIndexOf, which
            // throws on null.
            var cast_value = value as NamedConstant;
            if ((NativeHandle)cast_value != (NativeHandle)null)
            {
                // KeepAlive keeps the wrapper reachable up to this point, so it cannot be
                // finalized before the native lookup starts.
                GC.KeepAlive(this);
                return this.Contains(cast_value);
            }

            return false;
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool Contains(NamedConstant item)
        {
            // Turns the native index into a bool. A result of -1 gives byte 0 and so false, while
            // 0 or 3 gives byte 1 and so true.
            return ((this.SwigIndexOf(item) < 0) ? (byte)0 : (byte)1) != 0;
        }

        /// <summary>
        /// All three CopyTo overloads pass this collection to the shared CollectionImpl helpers and
        /// hold no copying logic of their own.
        /// </summary>
        void System.Collections.ICollection.CopyTo(System.Array array, int index)
        {
            CollectionImpl<NamedConstant>.CopyTo(this, array, index);
        }

        public void CopyTo(System.Collections.Generic.ICollection<NamedConstant> to)
        {
            CollectionImpl<NamedConstant>.CopyTo(this, to);
        }

        public void CopyTo(NamedConstant[] array, int arrayIndex)
        {
            CollectionImpl<NamedConstant>.CopyTo(this, array, arrayIndex);
        }

        public System.Collections.Generic.IEnumerator<NamedConstant> GetEnumerator()
        {
            // Checks run once, when enumeration starts; the ListEnumerator then receives the list
            // itself.
            NativeHandleImpl.RuntimeChecks(this, true);
            return new ListEnumerator<NamedConstant>(this);
        }

        public int Count
        {
            get
            {
                // Size is called on every access; this property stores nothing.
                return this.Size();
            }
        }

        int System.Collections.IList.IndexOf(object value)
        {
            // Uses the same filtering as Contains(object): a null or foreign-typed value yields
            // -1, the IList "not found" value, without calling SwigIndexOf.
            var cast_value = value as NamedConstant;
            if ((NativeHandle)cast_value != (NativeHandle)null)
            {
                GC.KeepAlive(this);
                return this.IndexOf(cast_value);
            }

            return -1;
        }

        public int IndexOf(NamedConstant item)
        {
            return this.SwigIndexOf(item);
        }

        /// <summary>
        /// This interface view is fixed at true, matching the throwing mutators. The public
        /// IsReadOnly override further down depends on ownership instead.
        /// </summary>
        bool System.Collections.Generic.ICollection<NamedConstant>.IsReadOnly
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return true;
            }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        bool System.Collections.IList.IsFixedSize
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                // The null test skips allocation after first use. CompareExchange stores the new
                // object only if the field is still null, so when two threads race, both return
                // the same stored object and the losing one is dropped.
                if (this.m_syncRoot == null) {
                    System.Threading.Interlocked.CompareExchange(ref this.m_syncRoot, new object(), null);
                }

                GC.KeepAlive(this);
                return this.m_syncRoot;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new System.NotSupportedException("Object is read-only");
            }
        }

        /// <summary>
        /// Releases the native handle according to the ownership recorded for this wrapper. The
        /// queue flag selects between the two release paths of each ownership kind.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // Queued cleanup of an eEXTERNAL handle is rejected with InvalidOperationException.
            // With queue false, an eEXTERNAL handle matches no branch below and is only cleared.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))) {
                throw new System.InvalidOperationException(
                    "Internal error: !Api::NamedConstantCollection should be supressed for eEXTERNAL");
            }

            void * handle = (void *)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // A null handle skips every ownership branch. A repeated call after the reset at the
            // end therefore makes no native call, although the eEXTERNAL check above still
            // applies.
            if (null != handle) {
                var ownership = NativeHandleImpl.GetOwnership(this);
                // Wrapper-owned and reference-counted handles share one path: vqe when queuing,
                // otherwise vqd with a count of 1 after re-reading the handle and checking it for
                // null.
                if ((NativeHandleOwnership.eWRAPPER == ownership)
                    || (NativeHandleOwnership.eREF_COUNTED == ownership)) {
                    if (queue) {
                        void * queued_handle = (void *)NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        NativeFunctions.vqe((LcUNameVector *)queued_handle);
                    } else {
                        var handle_next = (LcUNameVector *)(void *)NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        if (null != handle_next) {
                            NativeFunctions.vqd(handle_next, (uint)1);
                        }
                    }
                } else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
                    if (queue) {
                        var weak_handle = (LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef(this);
                        if (null != weak_handle) {
                            // The stored weak reference is zeroed before ssz receives it, so the
                            // wrapper no longer holds that pointer once it has been passed on.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            NativeFunctions.ssz(weak_handle);
                        }
                    } else {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // Every path that does not throw reaches this point, so the wrapper always ends with a
            // zero handle whatever its ownership was.
            var intPtrInvalid = (System.IntPtr)(0);
            NativeHandleImpl.SetHandle(this, intPtrInvalid);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected NamedConstantCollection(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Builds a wrapper from a caller-supplied init record and returns it typed as the base
        /// NativeHandle. Unlike InternalCreator, it does no null check on the native pointer.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var Impl = new Api.NamedConstantCollection(ref reserved);
            NativeHandleImpl.GetOwnership(Impl);
            return Impl;
        }

        /// <summary>
        /// Depends on ownership through InternalIsReadOnlyByOwnership, so it can differ from
        /// ICollection&lt;NamedConstant&gt;.IsReadOnly, which is always true.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get
            {
                return this.InternalIsReadOnlyByOwnership();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe NamedConstantCollection InternalCreator(System.IntPtr handleIn,
            NativeHandleOwnership ownership, NativeHandle parent)
        {
            var nativePtr = (LcUNameVector *)handleIn.ToPointer();
            // A null native pointer yields a null wrapper rather than a wrapper around nothing.
            // Otherwise the ownership and parent are recorded in the init record as Ownership and
            // Source.
            if (nativePtr == null) {
                return null;
            }

            NativeHandleInit init;
            init.NativePtr = nativePtr;
            init.Ownership = ownership;
            init.Source = parent;
            Api.NamedConstantCollection Impl = new Api.NamedConstantCollection(ref init);
            NativeHandleImpl.GetOwnership(Impl);
            return Impl;
        }

        /// <summary>
        /// Once InternalCleanup has reset the handle, this returns the zero value stored there.
        /// </summary>
        internal unsafe LcUNameVector * GetNativePtr()
        {
            var handle = (void *)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return (LcUNameVector *)handle;
        }

        /// <summary>
        /// Shared by Contains and IndexOf, and its result is returned unchanged. The wrapper is
        /// checked first, then the argument is rejected if null (ArgumentNullException) or disposed
        /// (ArgumentException), and only then does rpv receive both native handles.
        /// </summary>
        internal unsafe int SwigIndexOf(NamedConstant v)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var this_h = (void *)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            if ((NativeHandle)null == (NativeHandle)v) {
                throw new System.ArgumentNullException("v", "Argument 'v' is null");
            }
            if ((null != (object)v) && (v.IsDisposed)) {
                throw new System.ArgumentException("Argument 'v' has been Disposed", "v");
            }
            LcUName * cast_v = (LcUName *)(void *)(NativeHandleImpl.GetHandle(v));
            var result = NativeFunctions.rpv((LcUNameVector *)this_h, cast_v);
            // Both wrappers are kept alive past the native call, so neither can be finalized while
            // its handle is in use.
            GC.KeepAlive(v);
            GC.KeepAlive(this);
            return result;
        }
    }
}
