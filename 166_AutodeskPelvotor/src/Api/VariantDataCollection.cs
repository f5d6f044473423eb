/*
 * Presents a native vector of LcUData pointers as a read-only .NET list of VariantData, usable
 * through both IList<VariantData> and the non-generic IList. Indexed reads pass through
 * CollectionImpl.ValidateIndex before SwigGetItem, and Count calls Size. Contains and IndexOf both
 * rely on SwigIndexOf, which validates the wrapper and its argument before calling the native
 * search. All mutating members throw NotSupportedException. InternalCreator and InternalFactory
 * wrap native pointers, and InternalCleanup frees the handle by ownership kind before zeroing it.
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

    public partial class VariantDataCollection : NativeHandle, System.Collections.Generic.IList<VariantData>, System.Collections.IList
    {
        /// <summary>
        /// SwigGetItem runs only after CollectionImpl.ValidateIndex has checked the index.
        /// </summary>
        public VariantData this[int index]
        {
            get
            {
                CollectionImpl<VariantData>.ValidateIndex(this, index);
                return this.SwigGetItem(index);
            }
        }

        /// <summary>
        /// The generic indexer forwards reads to the public one and refuses writes.
        /// </summary>
        VariantData System.Collections.Generic.IList<VariantData>.this[int index]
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
        /// Add, Clear, Remove, Insert and RemoveAt on both interfaces throw NotSupportedException
        /// rather than doing nothing, so a change attempt through either interface fails loudly.
        /// </summary>
        int System.Collections.IList.Add(object value)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.ICollection<VariantData>.Add(VariantData item)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.Clear()
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.ICollection<VariantData>.Clear()
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.Remove(object value)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool System.Collections.Generic.ICollection<VariantData>.Remove(VariantData item)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.IList<VariantData>.Insert(int index, VariantData item)
        {
            throw new System.NotSupportedException("Object is read-only");
        }

        void System.Collections.Generic.IList<VariantData>.RemoveAt(int index)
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
            // A null argument or any non-VariantData object becomes null here and returns false.
            // This keeps it away from SwigIndexOf, which throws ArgumentNullException for null.
            var cast_value = value as VariantData;
            if ((NativeHandle)cast_value != (NativeHandle)null)
            {
                GC.KeepAlive(this);
                return this.Contains(cast_value);
            }

            return false;
        }

        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool Contains(VariantData item)
        {
            // A native index of -1 maps to byte 0 and returns false; any index of 0 or more, such
            // as 2, maps to byte 1 and returns true.
            return ((this.SwigIndexOf(item) < 0) ? (byte)0 : (byte)1) != 0;
        }

        /// <summary>
        /// Each CopyTo overload hands this collection to a CollectionImpl helper and does no
        /// copying itself.
        /// </summary>
        void System.Collections.ICollection.CopyTo(System.Array array, int index)
        {
            CollectionImpl<VariantData>.CopyTo(this, array, index);
        }

        public void CopyTo(System.Collections.Generic.ICollection<VariantData> to)
        {
            CollectionImpl<VariantData>.CopyTo(this, to);
        }

        public void CopyTo(VariantData[] array, int arrayIndex)
        {
            CollectionImpl<VariantData>.CopyTo(this, array, arrayIndex);
        }

        public System.Collections.Generic.IEnumerator<VariantData> GetEnumerator()
        {
            // Checks run when enumeration begins; the ListEnumerator is given the list itself.
            NativeHandleImpl.RuntimeChecks(this, true);
            return new ListEnumerator<VariantData>(this);
        }

        public int Count
        {
            get
            {
                // Size is called again on each read; this property stores nothing.
                return this.Size();
            }
        }

        int System.Collections.IList.IndexOf(object value)
        {
            // Same filtering as Contains(object): null or foreign-typed values return -1 without a
            // native call.
            var cast_value = value as VariantData;
            if ((NativeHandle)cast_value != (NativeHandle)null)
            {
                GC.KeepAlive(this);
                return this.IndexOf(cast_value);
            }

            return -1;
        }

        public int IndexOf(VariantData item)
        {
            return this.SwigIndexOf(item);
        }

        /// <summary>
        /// Always true for this interface, unlike the ownership-based public IsReadOnly below.
        /// </summary>
        bool System.Collections.Generic.ICollection<VariantData>.IsReadOnly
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
                // Lazily creates the lock object. CompareExchange stores a new object only while
                // the field is still null, so racing threads end up returning the same instance.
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
        /// Frees the native handle in the way its ownership requires, with queue selecting between
        /// two release paths, and always finishes by zeroing the handle unless the first check
        /// throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            // Queued cleanup is rejected for eEXTERNAL ownership. When not queued, such a handle
            // matches no branch and is simply cleared.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))) {
                throw new System.InvalidOperationException(
                    "Internal error: !Api::VariantDataCollection should be supressed for eEXTERNAL");
            }

            void * handle = (void *)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            // With a null handle, no ownership branch runs and only the reset remains, so
            // repeating the call after a reset makes no native call.
            if (null != handle) {
                var ownership = NativeHandleImpl.GetOwnership(this);
                // Wrapper-owned and reference-counted handles go to vpn when queued, or to vpm
                // with a count of 1 after a fresh read and null check of the handle.
                if ((NativeHandleOwnership.eWRAPPER == ownership)
                    || (NativeHandleOwnership.eREF_COUNTED == ownership)) {
                    if (queue) {
                        void * queued_handle = (void *)NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        NativeFunctions.vpn((LcUDataVector *)queued_handle);
                    } else {
                        var handle_next = (LcUDataVector *)(void *)NativeHandleImpl.GetHandle(this);
                        GC.KeepAlive(this);
                        if (null != handle_next) {
                            NativeFunctions.vpm(handle_next, (uint)1);
                        }
                    }
                } else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership) {
                    if (queue) {
                        var weak_handle = (LcUWeakReferenceHandle *)NativeHandleImpl.GetWeakRef(this);
                        if (null != weak_handle) {
                            // Clearing the stored weak reference before ssz gets it means the
                            // wrapper keeps no copy of the pointer once it has been passed on.
                            NativeHandleImpl.SetWeakRef(this, 0);
                            NativeFunctions.ssz(weak_handle);
                        }
                    } else {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // Every non-throwing path ends here with the handle set to zero.
            var intPtrInvalid = (System.IntPtr)(0);
            NativeHandleImpl.SetHandle(this, intPtrInvalid);
            GC.KeepAlive(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected VariantDataCollection(ref NativeHandleInit init)
            : base(ref init)
        {
        }

        /// <summary>
        /// Wraps whatever pointer the init record holds, with no null check, and returns it as the
        /// base NativeHandle type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var Impl = new Api.VariantDataCollection(ref reserved);
            NativeHandleImpl.GetOwnership(Impl);
            return Impl;
        }

        /// <summary>
        /// InternalIsReadOnlyByOwnership decides the result, so it can be false even though the
        /// ICollection&lt;VariantData&gt; view always says true.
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
        public static unsafe VariantDataCollection InternalCreator(System.IntPtr handleIn,
            NativeHandleOwnership ownership, NativeHandle parent)
        {
            var nativePtr = (LcUDataVector *)handleIn.ToPointer();
            // A null pointer returns null instead of an empty wrapper. Otherwise the given
            // ownership and parent are stored in the init record as Ownership and Source.
            if (nativePtr == null) {
                return null;
            }

            NativeHandleInit init;
            init.NativePtr = nativePtr;
            init.Ownership = ownership;
            init.Source = parent;
            Api.VariantDataCollection Impl = new Api.VariantDataCollection(ref init);
            NativeHandleImpl.GetOwnership(Impl);
            return Impl;
        }

        /// <summary>
        /// After InternalCleanup this yields the zero handle it stored.
        /// </summary>
        internal unsafe LcUDataVector * GetNativePtr()
        {
            var handle = (void *)(NativeHandleImpl.GetHandle(this));
            GC.KeepAlive(this);
            return (LcUDataVector *)handle;
        }

        /// <summary>
        /// Used by both Contains and IndexOf, which receive its result unchanged. The wrapper is
        /// checked first, then a null argument (ArgumentNullException) or a disposed argument
        /// (ArgumentException) is rejected before rmk is called with both native handles.
        /// </summary>
        internal unsafe int SwigIndexOf(VariantData v)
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
            LcUData * cast_v = (LcUData *)(void *)(NativeHandleImpl.GetHandle(v));
            var result = NativeFunctions.rmk((LcUDataVector *)this_h, cast_v);
            // Keeping both wrappers alive until after rmk returns prevents either from being
            // finalized while its handle is still in use.
            GC.KeepAlive(v);
            GC.KeepAlive(this);
            return result;
        }
    }
}
