using static NativeFunctions;
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>
    /// An object-wrapper to encapsulate native Api implementation of Pelvotor::Api::HyperlinkCollection.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class HyperlinkCollection : NativeHandle, System.Collections.Generic.IList<Hyperlink>, System.Collections.IList
    {

        /// <summary>
        /// Created lazily on the first SyncRoot request.
        /// </summary>
        private Object m_syncRoot;

        /// <summary>
        /// IList linkage support method. 
        /// Add an instance of the Hyperlink to this collection.
        /// </summary> 
        int System.Collections.IList.Add(Object value)
        {
            // A value that is not a Hyperlink throws InvalidCastException here, unlike Remove and
            // Contains which ignore it.
            Hyperlink item = (Hyperlink)value;
            Add(item);
            // The returned position is found by search after adding, so with an equal link already
            // present it is the earlier match, not the new last slot.
            int pos = IndexOf(item);
            return pos;
        }

        /// <summary>
        /// Add an instance of the Hyperlink to this collection.
        /// </summary> 
        /// <param name="item">The Hyperlink to add to the collection.</param>
        public void Add(Hyperlink item)
        {
            SwigAdd(item);
        }

        /// <summary>
        /// Unsets all items in the array.
        /// </summary>
        public void Clear()
        {
            SwigClear();
        }

        /// <summary>
        /// IList linkage support method. 
        /// Remove a contained instance of the Hyperlink from the collection.
        /// </summary> 
        void System.Collections.IList.Remove(Object value)
        {
            // Non-Hyperlink values are ignored silently, as IList.Remove allows.
            Hyperlink item = value as Hyperlink;

            if (item != null)
            {
                Remove(item);
            }
        }

        /// <summary>
        /// Remove a contained instance of the Hyperlink from the collection.
        /// </summary> 
        /// <param name="item">The specified item that will be removed.</param>
        /// <returns>True if item was contained in the collection prior to the method call.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Remove(Hyperlink item)
        {
            // Returns false when the item is not contained.
            return CollectionImpl<Hyperlink>.Remove(this, item);
        }


        /// <summary>
        /// IList linkage support method. Implements Insert method.
        /// Allows insert at a given position.
        /// </summary> 
        void System.Collections.IList.Insert(int index, Object value)
        {
            Hyperlink item = (Hyperlink)value;
            Insert(index, item);
        }

        /// <summary>
        /// Allows insert at a given position.
        /// </summary> 
        /// <param name="index">The insert position.</param>
        /// <param name="item">The Hyperlink object to insert in the collection.</param>
        public void Insert(int index, Hyperlink item)
        {
            // Index is checked before the native insert, since the native call computes an address
            // from it without a bounds check.
            CollectionImpl<Hyperlink>.ValidateInsertIndex(this, index);
            SwigInsertAt(index, item);
        }

        /// <summary>
        /// Removes the item at the position by index.
        /// </summary> 
        public void RemoveAt(int index)
        {
            // Rejects out-of-range indexes before they reach the native removal.
            CollectionImpl<Hyperlink>.ValidateIndex(this, index);
            SwigRemoveAt(index);
        }

        /// <summary>
        /// PROPERTY: Returns or sets the item at the position indicated by the index. 
        /// Accessor and mutator to obtain and set the corresponding Hyperlink property.
        /// </summary> 
        public Hyperlink this[int index]
        {
            get
            {
                // Both read and write are bounds-checked because the native element address is
                // computed from the index directly.
                CollectionImpl<Hyperlink>.ValidateIndex(this, index);
                return SwigGetItem(index);
            }
            set
            {
                CollectionImpl<Hyperlink>.ValidateIndex(this, index);
                SwigSetItem(index, value);
            }
        }

        /// <summary>
        /// AddRange a subset (or all) of items from one collection to this collection.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<Hyperlink> from)
        {
            CollectionImpl<Hyperlink>.AddRange(this, from);
        }


        /// <summary>
        /// CopyFrom a subset (or all) of items from one collection to this collection.
        /// The copy will replace existing items.
        /// </summary>
        public void CopyFrom(System.Collections.Generic.IEnumerable<Hyperlink> from)
        {
            CollectionImpl<Hyperlink>.CopyFrom(this, from);
        }


        /// <summary>
        /// IList linkage - Contains method.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        bool System.Collections.IList.Contains(Object value)
        {
            // Non-Hyperlink and null values are reported as not contained instead of throwing.
            Hyperlink item = value as Hyperlink;
            if (item == null)
            {
                return false;
            }
            System.GC.KeepAlive(this);
            return Contains(item);
        }

        /// <summary>
        /// Contains method. 
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Contains(Hyperlink item)
        {
            // Found means a non-negative index; a null item throws in SwigIndexOf rather than
            // returning false.
            return (SwigIndexOf(item) >= 0);
        }

        #region Copying support

        /// <summary>
        /// CopyTo method that receives   the input collection to be copied and the array to receive it.
        /// </summary>
        /// <param name="array">Array to receive the collection.</param>
        /// <param name="index">Suggested starting position in the array.</param>
        void System.Collections.ICollection.CopyTo(System.Array array, Int32 index)
        {
            CollectionImpl<Hyperlink>.CopyTo(this, array, index);
        }

        /// <summary>
        /// CopyTo method that receives   the input collection to be copied and the array to receive it.
        /// </summary>
        /// <param name="to">The collection will receive the <c>this</c> collection. </param>
        public void CopyTo(System.Collections.Generic.ICollection<Hyperlink> to)
        {
            CollectionImpl<Hyperlink>.CopyTo(this, to);
        }


        /// <summary>
        /// CopyTo method that receives   the input collection to be copied and the array to receive it.
        /// </summary>
        /// <param name="array">Array to receive the collection.</param>
        /// <param name="arrayIndex">Suggested starting position in the array.</param>
        public void CopyTo(Hyperlink[] array, int arrayIndex)
        {
            CollectionImpl<Hyperlink>.CopyTo(this, array, arrayIndex);
        }


        #endregion

        /// <summary>
        /// Gets an Enumerator (iterator) for the collection.
        /// Supports foreach consumption.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerator<Hyperlink> GetEnumerator()
        {
            // Fails early if the collection is disposed, before an enumerator is handed out.
            NativeHandleImpl.RuntimeChecks(this, true);

            return new ListEnumerator<Hyperlink>(this);
        }



        #region IList Members

        /// <summary>
        /// PROPERTY: Gets the number of items in the collection.
        /// IList, ICollection support.
       /// </summary>
        public int Count
        {
            get
            {
                return Size();
            }
        }
       

        /// <summary>
        /// IList linkage - IndexOf method.
        /// </summary>

        int System.Collections.IList.IndexOf(Object value)
        {
            Hyperlink item = value as Hyperlink;
            if (item != null)
            {
                System.GC.KeepAlive(this);
                return IndexOf(item);
            }
            // Non-Hyperlink values report -1, the IList convention for not found.
            return -1;
        }


        /// <summary>
        /// IndexOf method.
        /// </summary>
        /// <param name="item">The item for which we seek the index.</param>
        /// <returns></returns>
        public int IndexOf(Hyperlink item)
        {
            return SwigIndexOf(item);
        }
        #endregion


        #region ICollection Members

        bool System.Collections.Generic.ICollection<Hyperlink>.IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.IsReadOnly;
            }
        }
        
        /// <summary>
        /// PROPERTY: IList, ICollection support.
        /// </summary>
        bool System.Collections.ICollection.IsSynchronized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // No locking is done; callers sharing the list across threads must lock SyncRoot
                // themselves.
                return false;
            }
        }
        
        /// <summary>
        /// PROPERTY: IList, ICollection support.
        /// </summary>
        bool System.Collections.IList.IsFixedSize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// PROPERTY: IList, ICollection support.
        /// </summary>
        Object System.Collections.ICollection.SyncRoot
        {
            get
            {
                // CompareExchange installs an object only if none exists yet, so racing callers
                // all get the same lock object.
                if (m_syncRoot == null)
                {
                    System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
                }
                System.GC.KeepAlive(this);

                return m_syncRoot;
            }
        }
        #endregion

  
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region IList Members
        
        /// <summary>
        /// PROPERTY: IList support. Implements accessor and mutator.
        /// </summary>
        Object System.Collections.IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set 
            {
                // Setting a non-Hyperlink value throws InvalidCastException.
                this[index] = (Hyperlink)value;
            }
        }
        #endregion

// @cond INTERNAL
        /// <summary>
        /// Do not use.
        /// The intended use of this method has been (re)moved.
        /// It is maintained for backward compatibility.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool queue)
        {
            // An externally owned collection must never be freed by us, so a queued cleanup for it
            // signals broken ownership state.
            if (queue && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException("Internal error: !Api::HyperlinkCollection should be supressed for eEXTERNAL");
            }

            // Get the right pointer based on ownership
            void* nativePtr = (void*) NativeHandleImpl.GetHandle(this);
            System.GC.KeepAlive(this);
            if (nativePtr != null)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                if (ownership == NativeHandleOwnership.eWRAPPER ||
                    ownership == NativeHandleOwnership.eREF_COUNTED)
                {
                    // Queued cleanup destroys the list outright; direct cleanup only drops the
                    // reference this wrapper holds.
                    if (queue)
                    {
                        void* ptrToDelete = (LcOaURLDefList*)NativeHandleImpl.GetHandle(this);
                        System.GC.KeepAlive(this);
                        HyperlinkCollection_RAW_Destroy((LcOaURLDefList*)ptrToDelete);
                    }
                    else
                    {
                        LcOaURLDefList* thisPtr = (LcOaURLDefList*)((void*)NativeHandleImpl.GetHandle(this));
                        System.GC.KeepAlive(this);
                        if (thisPtr != null)
                        {
                            HyperlinkCollection_UNREF((LcOaURLDefList*)thisPtr, 1u);
                        }
                    }
                }
                else if (ownership == NativeHandleOwnership.eWEAK_REFERENCE)
                {
                    if (queue)
                    {
                        LcUWeakReferenceHandle* ptr = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (ptr != null)
                        {
                            // Clearing the slot before destroying prevents a second cleanup from
                            // destroying the same handle.
                            NativeHandleImpl.SetWeakRef(this, (IntPtr)0);
                            WeakReferenceHandle_Destroy((LcUWeakReferenceHandle*)ptr);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }
            // Cleared on every path so the collection reads as disposed and repeated cleanup is
            // harmless.
            NativeHandleImpl.SetHandle(this, (IntPtr)0);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Copy CTOR.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected HyperlinkCollection(ref NativeHandleInit init)
            : base(ref init)
        {
        }
// @endcond
      
// @cond INTERNAL
        /// <summary>
        /// Factory method used internally by Pelvotor to create type safe generics.
        /// It is the type-safe version of <see cref="NativeHandle.InternalFactory(ref NativeHandleInit)"/>
        /// </summary>
        /// <remarks>
        /// Not supported for external projects.
        /// </remarks>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            HyperlinkCollection rc = new HyperlinkCollection(ref reserved);
            NativeHandleOwnership check = NativeHandleImpl.GetOwnership(rc);
            return rc;
        }
// @endcond

       
        /// <summary>
        /// Accessor for checking read-only status.
        /// </summary>
        public override bool IsReadOnly
        {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get
            {
                // Read-only status follows ownership, unlike Hyperlink which is always read-only.
                return InternalIsReadOnlyByOwnership();
            }
        }

// @cond INTERNAL
        /// <summary>
        /// The creator function to be used to obtain unique wrapper objects for handle values.
        /// </summary>
        /// <param name="handleIn">The native handle to be wrapped.</param>
        /// <param name="ownership">The ownership model.</param>
        /// <param name="parent">Indicates the source parent if one exists.</param>
        /// <returns>A unique and correctly-typed wrapper object for <c>this</c> native handle.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe HyperlinkCollection InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            LcOaURLDefList* inPtr = (LcOaURLDefList*)handleIn.ToPointer();

            // A null native pointer yields a null wrapper.
            if (inPtr == null)
            {
                return null;
            }

            NativeHandleInit reserved;
            reserved.NativePtr = inPtr;
            reserved.Ownership = ownership;
            reserved.Source = parent;

            HyperlinkCollection rc = new HyperlinkCollection(ref reserved);
            NativeHandleImpl.GetOwnership(rc);
            return (HyperlinkCollection)rc;
        }
// @endcond

        /// <summary>
        /// Internal Use Only. 
        /// </summary>
        internal unsafe LcOaURLDefList* GetNativePtr()
        {
            void* rc = ((LcOaURLDefList*) NativeHandleImpl.GetHandle(this));
            System.GC.KeepAlive(this);
            return (LcOaURLDefList*)rc;
        }
        

        /// <summary>
        /// Definition of what the indexer property set will do.
        /// </summary>
        internal unsafe void SwigSetItem(int i, Hyperlink v)
        {
            // False here is the mutating-call form of the check, used by all methods that change
            // the list; reads pass true.
            NativeHandleImpl.RuntimeChecks(this, false);

            LcOaURLDefList *nativeRef = (LcOaURLDefList*) NativeHandleImpl.GetHandle(this); //no exception will be thrown
            System.GC.KeepAlive(this);

            // Null and disposed links are rejected because their native handle cannot be stored in
            // the list.
            if (null == v)
            {
                throw new ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new ArgumentException("Argument 'v' has been Disposed", "v");
            }
            LcOaURLDef *vPtr = (LcOaURLDef*) NativeHandleImpl.GetHandle(v);

            // The element address is the list's data pointer plus 8 bytes per index, e.g. index 3
            // is data + 24; the indexer has already bounds-checked i.
            HyperlinkCollection_at((oa*)nativeRef, i * 8L + *(long*)nativeRef, vPtr);
            System.GC.KeepAlive(i);
            System.GC.KeepAlive(v);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Add
        /// </summary>
        internal unsafe void SwigAdd(Hyperlink v)
        {
            NativeHandleImpl.RuntimeChecks(this, false);

            LcOaURLDefList* nativeRef =
                (LcOaURLDefList*)NativeHandleImpl.GetHandle(this); //no exception will be thrown
            System.GC.KeepAlive(this);

            if (null == v)
            {
                throw new ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new ArgumentException("Argument 'v' has been Disposed", "v");
            }
            LcOaURLDef* inValue = (LcOaURLDef*) NativeHandleImpl.GetHandle(v);

            // Appends at the end; unlike insert and set, no index is involved.
            HyperlinkCollection_append((oa*)nativeRef, inValue);

            System.GC.KeepAlive(v);
            System.GC.KeepAlive(this);
        }


        /// <summary>
        /// RemoveAt
        /// </summary>
        internal unsafe void SwigRemoveAt(int i)
        {
            NativeHandleImpl.RuntimeChecks(this, false);

            LcOaURLDefList* nativeRef =
                (LcOaURLDefList*)NativeHandleImpl.GetHandle(this); //no exception will be thrown
            System.GC.KeepAlive(this);

            // The index is trusted here; RemoveAt validates it first.
            HyperlinkCollection_removeAt(nativeRef, i);
            System.GC.KeepAlive(i);
            System.GC.KeepAlive(this);
        }


        /// <summary>
        /// Definition of what the insert operation will do.
        /// </summary>
        internal unsafe void SwigInsertAt(int i, Hyperlink v)
        {
            NativeHandleImpl.RuntimeChecks(this, false);
            
            LcOaURLDefList *nativeRef = (LcOaURLDefList*) NativeHandleImpl.GetHandle(this); //no exception will be thrown
            System.GC.KeepAlive(this);

            if (null == v)
            {
                throw new ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new ArgumentException("Argument 'v' has been Disposed", "v");
            }
            LcOaURLDef *vPtr = (LcOaURLDef*) NativeHandleImpl.GetHandle(v);

            // Same address rule as set: data pointer plus 8 bytes per index; Insert validates the
            // index first.
            HyperlinkCollection_insertAt((oa*)nativeRef, i * 8L + *(long*)nativeRef, vPtr);
            System.GC.KeepAlive(i);
            System.GC.KeepAlive(v);
            System.GC.KeepAlive(this);
        }



        /// <summary>
        /// Definition of IndexOf operation.
        /// </summary>
        internal unsafe int SwigIndexOf(Hyperlink v)
        {
            // A read-only check, so IndexOf and Contains work on read-only collections.
            NativeHandleImpl.RuntimeChecks(this, true);

            LcOaURLDefList *nativeRef = (LcOaURLDefList*) NativeHandleImpl.GetHandle(this); //no exception will be thrown
            System.GC.KeepAlive(this);

            // A null item throws instead of returning -1, which also makes Contains(null) throw.
            if (null == v)
            {
                throw new ArgumentNullException("v", "Argument 'v' is null");
            }
            if (v != null && v.IsDisposed)
            {
                throw new ArgumentException("Argument 'v' has been Disposed", "v");
            }
            LcOaURLDef *vPtr = (LcOaURLDef*) NativeHandleImpl.GetHandle(v);

            int rc = HyperlinkCollection_indexOf((oa*)nativeRef, vPtr);
            System.GC.KeepAlive(v);
            System.GC.KeepAlive(this);
            return  rc;
        }

        /// <summary>
        /// SwigClear
        /// </summary>
        internal unsafe void SwigClear()
        {
            NativeHandleImpl.RuntimeChecks(this, false);

            LcOaURLDefList* nativeRef =
                (LcOaURLDefList*)NativeHandleImpl.GetHandle(this); //no exception will be thrown
            System.GC.KeepAlive(this);

            HyperlinkCollection_clear((oa*)nativeRef);
            System.GC.KeepAlive(this);
        }
    }

}
