/*
 * Wraps a native list of grid systems as both IList and IList<GridSystem>, keeping the native
 * pointer in the NativeHandle base. Public list members validate indices through
 * CollectionImpl<GridSystem> and then hand off to the internal Swig* helpers. Those helpers run
 * NativeHandleImpl.RuntimeChecks, read the handle, reject null or disposed GridSystem arguments,
 * and hold both wrappers with GC.KeepAlive. Lookups such as Contains and IndexOf reach native code
 * through VoidPtrVectorIndexOf, which compares the item's native handle. Instances come from
 * InternalCreator or InternalFactory, and InternalCleanup releases the native list according to
 * its ownership kind before zeroing the handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    public partial class GridSystemCollection : NativeHandle, IList, IList<GridSystem>
    {
        /// <summary>
        /// Lock object handed out by ICollection.SyncRoot; it stays null until the first request
        /// creates it.
        /// </summary>
        private object m_syncRoot;
        /// <summary>
        /// The cast throws InvalidCastException for a value that is not a GridSystem. The returned
        /// index comes from a separate IndexOf lookup after the add, not from the add itself, so it
        /// is wherever IndexOf finds the item.
        /// </summary>
        int IList.Add(object value)
        {
            var system = (GridSystem)value;
            Add(system);
            return IndexOf(system);
        }

        public void Add(GridSystem item)
        {
            SwigAdd(item);
        }

        public void Clear()
        {
            SwigClear();
        }

        /// <summary>
        /// Null or non-GridSystem values are ignored without throwing, as the IList contract for
        /// Remove allows.
        /// </summary>
        void IList.Remove(object value)
        {
            var system = value as GridSystem;
            if (null != system)
            {
                Remove(system);
            }
        }

        public bool Remove(GridSystem item)
        {
            return CollectionImpl<GridSystem>.Remove(this, item);
        }

        void IList.Insert(int index, object value)
        {
            var system = (GridSystem)value;
            Insert(index, system);
        }

        /// <summary>
        /// The index is checked as an insertion position before SwigInsertAt runs, so the range
        /// check happens before any handle is read.
        /// </summary>
        public void Insert(int index, GridSystem item)
        {
            CollectionImpl<GridSystem>.ValidateInsertIndex(this, index);
            SwigInsertAt(index, item);
        }

        public void RemoveAt(int index)
        {
            CollectionImpl<GridSystem>.ValidateIndex(this, index);
            SwigRemoveAt(index);
        }

        /// <summary>
        /// Both accessors validate the index against the current collection first. On set,
        /// SwigSetItem rejects a null or disposed value.
        /// </summary>
        public GridSystem this[int index]
        {
            get
            {
                CollectionImpl<GridSystem>.ValidateIndex(this, index);
                return SwigGetItem(index);
            }
            set
            {
                CollectionImpl<GridSystem>.ValidateIndex(this, index);
                SwigSetItem(index, value);
            }
        }

        public void AddRange(IEnumerable<GridSystem> from)
        {
            CollectionImpl<GridSystem>.AddRange(this, from);
        }

        public void CopyFrom(IEnumerable<GridSystem> from)
        {
            CollectionImpl<GridSystem>.CopyFrom(this, from);
        }

        /// <summary>
        /// Null or non-GridSystem values return false without reaching native code. GC.KeepAlive
        /// keeps this wrapper reachable until the lookup starts.
        /// </summary>
        bool IList.Contains(object value)
        {
            var system = value as GridSystem;
            if (null != system)
            {
                GC.KeepAlive(this);
                return Contains(system);
            }
            return false;
        }

        /// <summary>
        /// SwigIndexOf yields a negative value for an item that is not present, so any result of
        /// zero or more means found. A null item throws ArgumentNullException from SwigIndexOf
        /// rather than returning false.
        /// </summary>
        public bool Contains(GridSystem item)
        {
            return 0 <= SwigIndexOf(item);
        }

        void ICollection.CopyTo(Array array, int index)
        {
            CollectionImpl<GridSystem>.CopyTo(this, array, index);
        }

        public void CopyTo(ICollection<GridSystem> to)
        {
            CollectionImpl<GridSystem>.CopyTo(this, to);
        }

        public void CopyTo(GridSystem[] array, int arrayIndex)
        {
            CollectionImpl<GridSystem>.CopyTo(this, array, arrayIndex);
        }

        /// <summary>
        /// RuntimeChecks is passed true here, as in the other read paths, while the mutating
        /// helpers pass false. The ListEnumerator walks the list through this object.
        /// </summary>
        public IEnumerator<GridSystem> GetEnumerator()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            return new ListEnumerator<GridSystem>(this);
        }

        public int Count
        {
            get { return Size(); }
        }

        /// <summary>
        /// Returns -1 for null or non-GridSystem values, the IList convention for "not found".
        /// </summary>
        int IList.IndexOf(object value)
        {
            var system = value as GridSystem;
            if (null != system)
            {
                GC.KeepAlive(this);
                return IndexOf(system);
            }
            return -1;
        }

        public int IndexOf(GridSystem item)
        {
            return SwigIndexOf(item);
        }

        /// <summary>
        /// Forwards to the ownership-based IsReadOnly override further down.
        /// </summary>
        bool ICollection<GridSystem>.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        /// <summary>
        /// Reports false because the collection does no locking of its own; callers that need
        /// synchronization must lock SyncRoot.
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Reports false because the list exposes Add, Insert and Remove.
        /// </summary>
        bool IList.IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Interlocked.CompareExchange stores the new object only if the field is still null, so
        /// concurrent first callers all receive the same instance. A thread that loses the race has
        /// its object discarded.
        /// </summary>
        object ICollection.SyncRoot
        {
            get
            {
                if (m_syncRoot == null)
                {
                    Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
                }
                GC.KeepAlive(this);
                return m_syncRoot;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Reuses the typed indexer. On set, the cast throws InvalidCastException for other types,
        /// while null passes the cast and is then rejected by SwigSetItem's null check.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                this[index] = (GridSystem)value;
            }
        }

        /// <summary>
        /// Release depends on ownership. eWRAPPER and eREF_COUNTED handles are queued for release
        /// when queue is true, or otherwise passed to ReleaseGridSystemList with 1U.
        /// eWEAK_REFERENCE drops only its weak reference, and any other kind frees nothing. A
        /// queued cleanup of an eEXTERNAL handle is treated as an internal error.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalCleanup([MarshalAs(UnmanagedType.U1)] bool queue)
        {
            if (queue && NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this))
            {
                throw new InvalidOperationException("Internal error: !Api::GridSystemCollection should be supressed for eEXTERNAL");
            }
            unsafe
            {
                LcOpGridSystemList* list = (LcOpGridSystemList*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                GC.KeepAlive(this); 
                if (null != list)
                {
                    NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                    if (NativeHandleOwnership.eWRAPPER == ownership || NativeHandleOwnership.eREF_COUNTED == ownership)
                    {
                        if (queue)
                        {
                            LcOpGridSystemList* handle = (LcOpGridSystemList*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this); 
                            NativeMethods.QueueGridSystemListRelease(handle);
                        }
                        else
                        {
                            LcOpGridSystemList* handle = (LcOpGridSystemList*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
                            GC.KeepAlive(this); 
                            if (null != handle)
                            {
                                NativeMethods.ReleaseGridSystemList(handle, 1U);
                            }
                        }
                    }
                    else
                    {
                        if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                        {
                            if (queue)
                            {
                                LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                                if (null != weakRef)
                                {
                                    // The weak reference is cleared on the wrapper before its
                                    // release is queued, so a later cleanup finds null and does
                                    // not queue it a second time.
                                    NativeHandleImpl.SetWeakRef(this, 0L);
                                    NativeMethods.QueueWeakReferenceRelease(weakRef);
                                }
                            }
                            else
                            {
                                NativeHandleImpl.CleanupAnyWeakRef(this);
                            }
                        }
                    }
                }
                // Runs whatever the ownership, and also when the list pointer was already null, so
                // every cleanup ends with a zeroed handle.
                IntPtr cleared;
                cleared = (IntPtr)0;
                NativeHandleImpl.SetHandle(this, cleared);
                GC.KeepAlive(this);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected GridSystemCollection(ref NativeHandleInit init) : base(ref init) { }
        /// <summary>
        /// Wraps an already-filled NativeHandleInit for the NativeHandle machinery. Unlike
        /// InternalCreator, it does not check the pointer for null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            GridSystemCollection collection = new GridSystemCollection(ref reserved);
            NativeHandleImpl.GetOwnership(collection);
            return collection;
        }

        /// <summary>
        /// Read-only status comes from the handle's ownership kind through the base-class helper,
        /// not from the contents of the list.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return InternalIsReadOnlyByOwnership(); }
        }


        /// <summary>
        /// A null native pointer gives null instead of an empty wrapper, which is how
        /// GridsData.GetSystems can return null. The parent is stored as the init Source.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static GridSystemCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            unsafe
            {
                LcOpGridSystemList* list = (LcOpGridSystemList*)handleIn.ToPointer();
    
                if (null == list)
                {
                    return null;
                }
    
                NativeHandleInit init;
                init.NativePtr = list;
                init.Ownership = ownership;
                init.Source = parent;
                GridSystemCollection collection = new GridSystemCollection(ref init);
                NativeHandleImpl.GetOwnership(collection);
                return collection;
            }
        }

        /// <summary>
        /// Returns the raw pointer without RuntimeChecks; it is null once InternalCleanup has
        /// zeroed the handle.
        /// </summary>
        internal unsafe LcOpGridSystemList* GetNativePtr()
        {
            LcOpGridSystemList* pointer = (LcOpGridSystemList*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return pointer;
        }

        /// <summary>
        /// Runs runtime checks first, then the null and disposed checks on v, then
        /// VoidPtrVectorIndexOf with the list viewed as a void-pointer vector and v's native
        /// handle. Both wrappers are kept alive until the native call returns, so neither can be
        /// finalized during it.
        /// </summary>
        internal unsafe int SwigIndexOf(GridSystem v)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            void* list = (void*)(IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this);
            if (null == v)
            {
                throw new ArgumentNullException("v", "Argument 'v' is null");
            }
            if (null != v && v.IsDisposed)
            {
                throw new ArgumentException("Argument 'v' has been Disposed", "v");
            }
            LcOpGridSystem* system = (LcOpGridSystem*)(void*)(IntPtr)NativeHandleImpl.GetHandle(v);
            int result = NativeMethods.VoidPtrVectorIndexOf((LcUVoidPtrVector*)list, system);
            GC.KeepAlive(v);
            GC.KeepAlive(this);
            return result;
        }

        internal unsafe void SwigClear()
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            IntPtr handle = (IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this); 
            GC.KeepAlive(this);
        }

        internal unsafe void SwigRemoveAt(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            IntPtr handle = (IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this); 
            GC.KeepAlive(i);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Like the other mutating helpers, it calls RuntimeChecks with false. It then throws
        /// ArgumentNullException for a null system and ArgumentException for a disposed one.
        /// </summary>
        internal unsafe void SwigSetItem(int i, GridSystem system)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            IntPtr handle = (IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this); 
            if (null == system)
            {
                throw new ArgumentNullException("system", "Argument 'system' is null");
            }
            if (null != system && system.IsDisposed)
            {
                throw new ArgumentException("Argument 'system' has been Disposed", "system");
            }
            IntPtr systemHandle = (IntPtr)NativeHandleImpl.GetHandle(system);
            GC.KeepAlive(i);
            GC.KeepAlive(system);
            GC.KeepAlive(this);
        }

        internal unsafe void SwigAdd(GridSystem system)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            IntPtr handle = (IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this); 
            if (null == system)
            {
                throw new ArgumentNullException("system", "Argument 'system' is null");
            }
            if (null != system && system.IsDisposed)
            {
                throw new ArgumentException("Argument 'system' has been Disposed", "system");
            }
            IntPtr systemHandle = (IntPtr)NativeHandleImpl.GetHandle(system);
            GC.KeepAlive(system);
            GC.KeepAlive(this);
        }

        internal unsafe void SwigInsertAt(int i, GridSystem system)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            IntPtr handle = (IntPtr)NativeHandleImpl.GetHandle(this); GC.KeepAlive(this); 
            if (null == system)
            {
                throw new ArgumentNullException("system", "Argument 'system' is null");
            }
            if (null != system && system.IsDisposed)
            {
                throw new ArgumentException("Argument 'system' has been Disposed", "system");
            }
            IntPtr systemHandle = (IntPtr)NativeHandleImpl.GetHandle(system);
            GC.KeepAlive(i);
            GC.KeepAlive(system);
            GC.KeepAlive(this);
        }

    }
}
