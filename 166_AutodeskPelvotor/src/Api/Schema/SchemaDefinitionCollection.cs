/*
 * Wraps a native vector of schemas, reached through a NativeHandle, as a read-only list of
 * SchemaDefinition. Reads go through the bounds-checked indexer, Size and SwigIndexOf, which pass
 * the native pointers to the ApiBridge. Every add, insert, remove, clear and set member throws
 * NotSupportedException. The object-typed IList members cast their argument and return false or -1
 * when it is not a SchemaDefinition. InternalCleanup releases or detaches the native vector
 * according to the handle's ownership and then zeroes the handle. InternalFactory and
 * InternalCreator build wrappers from a NativeHandleInit that carries the pointer, the ownership
 * and the source.
 */
namespace Autodesk.Pelvotor.Api.Schema
{
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    public partial class SchemaDefinitionCollection : 
        NativeHandle,
        IList<SchemaDefinition>,
        IList
    {
        #region API Implementation
        /// <summary>
        /// Gets the contained <see cref="SchemaDefinition"/> at the given index, with bounds checking.
        /// </summary>
        /// <value>
        /// The <see cref="SchemaDefinition"/> at the index.
        /// </value>
        /// <param name="index"> The index to get the <see cref="SchemaDefinition"/> at. </param>
        /// <remarks>
        /// <para>
        /// Implements (partially) <see cref="System.Collections.Generic.IList{T}"/>.<see cref="System.Collections.Generic.IList{T}.this"/>
        /// </para>
        /// </remarks>
        public SchemaDefinition this[int index]
        {
            get
            { 
                // ValidateIndex runs before the native read, so an out-of-range index fails in
                // managed code and never reaches SwigGetItem.
                CollectionImpl<SchemaDefinition>.ValidateIndex(this, index);
                return SwigGetItem(index);
            }
        }

        /// <summary>
        /// The generic IList view reads through the public bounds-checked indexer, and its setter
        /// throws so the collection stays read-only.
        /// </summary>
        SchemaDefinition System.Collections.Generic.IList<SchemaDefinition>.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                throw new NotSupportedException ("Object is read-only");
            }
        }


        // **********************************************************************
        // complete list of IList methods
        // **********************************************************************

        int System.Collections.IList.Add (object value)
        {
            // Each mutating member of both IList interfaces throws NotSupportedException, so items
            // can be read through this wrapper but not added, inserted, removed or replaced.
            throw new NotSupportedException ("Object is read-only");
        }

        void System.Collections.Generic.ICollection<SchemaDefinition>.Add (SchemaDefinition item)
        {
            throw new NotSupportedException ("Object is read-only");
        }


        void System.Collections.IList.Clear ()
        {
            throw new NotSupportedException ("Object is read-only");
        }

        void System.Collections.Generic.ICollection<SchemaDefinition>.Clear ()
        {
            throw new NotSupportedException ("Object is read-only");
        }


        void System.Collections.IList.Remove (object value)
        {
            throw new NotSupportedException ("Object is read-only");
        }

        [return: MarshalAs(UnmanagedType.U1)]
        bool System.Collections.Generic.ICollection<SchemaDefinition>.Remove (SchemaDefinition item)
        {
            throw new NotSupportedException ("Object is read-only");
        }


        void System.Collections.IList.Insert (int index, object value)
        {
            throw new NotSupportedException ("Object is read-only");
        }

        void System.Collections.Generic.IList<SchemaDefinition>.Insert (int index, SchemaDefinition item)
        {
            throw new NotSupportedException ("Object is read-only");
        }


        void System.Collections.Generic.IList<SchemaDefinition>.RemoveAt (int index)
        {
            throw new NotSupportedException ("Object is read-only");
        }

        void System.Collections.IList.RemoveAt (int index)
        {
            throw new NotSupportedException ("Object is read-only");
        }

        // **********************************************************************
        // complete list of ICollection methods
        // **********************************************************************

        [return: MarshalAs(UnmanagedType.U1)]
        bool System.Collections.IList.Contains (object value)
        {
            // NB from this point on we cannot fail, which means no exceptions thrown from here
            // for async GC
            SchemaDefinition v = value as SchemaDefinition;
            // Any value that is not a SchemaDefinition, null included, gives false here, whereas
            // the typed Contains throws ArgumentNullException on null through SwigIndexOf.
            if (v != null)
            {
                // GC.KeepAlive keeps this wrapper reachable up to this point, so the garbage
                // collector cannot reclaim it before the lookup starts.
                GC.KeepAlive(this);
                return Contains(v);
            }
            return false;
        }

        /// <summary>
        /// Determines whether a given <see cref="T:Autodesk.Pelvotor.Api.SchemaDefinition"/> is in the collection.
        /// </summary>
        /// <param name="item">The SchemaDefinition to be found.</param>
        /// <returns>true if the SchemaDefinition was found; otherwise false.</returns>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Contains (SchemaDefinition item)
        {
            // An item counts as found when SwigIndexOf returns a non-negative index; a null or
            // disposed item throws there instead of giving false.
            return SwigIndexOf(item) >= 0;
        }
        void System.Collections.ICollection.CopyTo (Array array, int index)
        {
            // All three CopyTo overloads hand this collection to the shared CollectionImpl helpers
            // rather than copying here.
            CollectionImpl<SchemaDefinition>.CopyTo(this, array, index);
        }

        public void CopyTo(ICollection<SchemaDefinition> to)
        {
            CollectionImpl<SchemaDefinition>.CopyTo(this, to);
        }

        public void CopyTo(SchemaDefinition[] array, int arrayIndex)
        {
            CollectionImpl<SchemaDefinition>.CopyTo(this, array, arrayIndex);
        }

        public IEnumerator<SchemaDefinition> GetEnumerator ()
        {
            // NativeHandleImpl.RuntimeChecks runs on this handle before a ListEnumerator is
            // created, and the enumerator walks the collection through its list members.
            NativeHandleImpl.RuntimeChecks(this, true);
            return new ListEnumerator<SchemaDefinition>(this);
        }

        /// <summary>
        /// Gets the number of items that are contained.
        /// </summary>
        /// <value>
        /// The number of items in the collection.
        /// </value>
        public int Count
        {
            get
            { 
                // The count comes from the native vector through Size on every access; it is not
                // cached.
                return Size ();
            }
        }


        /// <summary>
        /// Gets the index of the first item that is equal to the argument.
        /// </summary>
        /// <param name="value">The item to find in the collection. Must be non-null.</param>
        /// <returns>The index of the found item, or <c>-1</c> if it was not found.</returns>
        int System.Collections.IList.IndexOf (object value)
        {
            // Values that are not a SchemaDefinition, null included, give -1 and never reach
            // SwigIndexOf, which would throw on null.
            SchemaDefinition v = value as SchemaDefinition;
            if (v != null)
            {
                GC.KeepAlive(this);
                return IndexOf(v);
            }
            return -1;
        }

        public int IndexOf (SchemaDefinition item)
        {
            return SwigIndexOf (item);
        }

        /// <summary>
        /// The generic ICollection view always reports read-only, unlike the public IsReadOnly,
        /// whose result depends on the handle's ownership.
        /// </summary>
        bool System.Collections.Generic.ICollection<SchemaDefinition>.IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// indicates if access to this collection is synchronised.
        /// </summary>
        bool System.Collections.ICollection.IsSynchronized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        bool System.Collections.IList.IsFixedSize
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get
            {
                // The sync object is created on first use. CompareExchange installs a new object
                // only while the field is still null, so threads that race on the first call all
                // get the same object, and the allocations that lose the race are dropped.
                if (m_syncRoot == null)
                {
                  System.Threading.Interlocked.CompareExchange(ref m_syncRoot, new object(), null);
                }
                GC.KeepAlive(this);
                return m_syncRoot;
            }
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            return this.GetEnumerator ();
        }

        /// <summary>
        /// The non-generic indexer returns the result of the bounds-checked public indexer, and its
        /// setter throws.
        /// </summary>
        object System.Collections.IList.this[int index]
        {
            get
            { 
                return this[index];
            }

            set
            {
                throw new NotSupportedException ("Object is read-only");
            }
        }


        /// <summary> Internal cleanup</summary>
        /// <param name="queue"> teh queue</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override unsafe void InternalCleanup ([MarshalAs(UnmanagedType.U1)]bool queue)
        {
            // A queued cleanup must never arrive for an eEXTERNAL handle, so it throws here. A
            // direct call for an eEXTERNAL handle skips every native release branch and only
            // zeroes the handle below.
            if ((queue) && (NativeHandleOwnership.eEXTERNAL == NativeHandleImpl.GetOwnership(this)))
            {
                throw new InvalidOperationException ("Internal error: !Api::Schema::SchemaDefinitionCollection should be supressed for eEXTERNAL");
            }

            LcUSchemaVector*  cptr  = (LcUSchemaVector*) NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            if (null != cptr)
            {
                NativeHandleOwnership ownership = NativeHandleImpl.GetOwnership(this);
                // Wrapper-owned and ref-counted vectors are released here. A queued cleanup calls
                // DestroyTransient. A direct cleanup re-reads the handle, checks it again for null
                // and then calls Destroy.
                if ((NativeHandleOwnership.eWRAPPER == ownership) || (NativeHandleOwnership.eREF_COUNTED == ownership))
                {
                    if (queue)
                    {
                        LcUSchemaVector*  cptr1 = (LcUSchemaVector*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        Autodesk.Pelvotor.Bridge.ApiBridge.csharp_Api_Schema_SchemaDefinitionCollection_DestroyTransient(cptr1);
                    }
                    else
                    {
                        cptr = (LcUSchemaVector*) NativeHandleImpl.GetHandle(this).ToPointer();
                        GC.KeepAlive(this);
                        if (null != cptr)
                        {
                            Autodesk.Pelvotor.Bridge.ApiBridge.csharp_Api_Schema_SchemaDefinitionCollection_Destroy(cptr, 1);
                        }
                    }
                }
                else if (NativeHandleOwnership.eWEAK_REFERENCE == ownership)
                {
                    if (queue)
                    {
                        // For a weak reference, the stored weak-reference handle is set to 0
                        // before RemoveReference is called, so a later cleanup finds nothing left
                        // to remove. A direct cleanup leaves this work to CleanupAnyWeakRef.
                        LcUWeakReferenceHandle* weakRef = (LcUWeakReferenceHandle*)NativeHandleImpl.GetWeakRef(this);
                        if (null != weakRef)
                        {
                            NativeHandleImpl.SetWeakRef(this, 0L);
                            Autodesk.Pelvotor.Bridge.ApiBridge.LcUWeakReferenceHandle_RemoveReference(weakRef);
                        }
                    }
                    else
                    {
                        NativeHandleImpl.CleanupAnyWeakRef(this);
                    }
                }
            }

            // The handle is zeroed on every path, so a repeated cleanup reads a null pointer and
            // skips all native calls, and GetNativePtr returns null from then on.
            IntPtr  h = (IntPtr) 0;
            NativeHandleImpl.SetHandle(this, h);
            GC.KeepAlive(this);
        }


        /// <summary>
        /// Instances are built only from a NativeHandleInit, which carries the native pointer, the
        /// ownership mode and the source, through InternalFactory, InternalCreator or derived
        /// classes.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected SchemaDefinitionCollection(ref NativeHandleInit init) : base(ref init) {}


        /// <summary>Used internally</summary>
        /// <param name="reserved"> an internal initialiser</param>
        /// <returns> the new collection </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // This factory takes the initialiser by reference and returns the new wrapper typed as
            // NativeHandle.
            SchemaDefinitionCollection  v = new SchemaDefinitionCollection(ref reserved);
            NativeHandleImpl.GetOwnership(v);
            return v;
        }

        /// <summary>Is it read only</summary>
        /// <value> true if it is read only false otherwise</value>
        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            { 
                // The public read-only flag comes from the handle's ownership through
                // InternalIsReadOnlyByOwnership, so two wrappers of this type can answer
                // differently.
                return InternalIsReadOnlyByOwnership();
            }
        }

        #endregion // API Implementation

        #region Internal Implementation
        // Dll internal optimisation for target class construction.
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe SchemaDefinitionCollection InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            SchemaDefinitionCollection  v;
            LcUSchemaVector*  cptr  = (LcUSchemaVector*) handleIn.ToPointer();
            // A null native pointer gives a null result instead of a wrapper around nothing, so
            // callers must handle null.
            if (null == cptr)
            {
                return null;
            }
            NativeHandleInit init;
            // The parent is stored as the init Source, next to the pointer and the ownership mode
            // that InternalCleanup later switches on.
            init.NativePtr = cptr;
            init.Ownership = ownership;
            init.Source = parent;
            v = new SchemaDefinitionCollection(ref init);
            NativeHandleImpl.GetOwnership(v);
            return v;
        }

        //---------------------------------------------------------------------

        internal unsafe LcUSchemaVector* GetNativePtr ()
        {
            // Returns the raw native pointer, which is null once InternalCleanup has zeroed the
            // handle. The caller must keep this wrapper alive for as long as it uses the pointer.
            LcUSchemaVector*  cptr  = (LcUSchemaVector*) NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return cptr;
        }

        //---------------------------------------------------------------------

        internal unsafe int SwigIndexOf (SchemaDefinition v)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            LcUSchemaVector*  cptr  = (LcUSchemaVector*) NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            // Null and disposed items are rejected with ArgumentNullException and
            // ArgumentException before any native pointer is read from them.
            if (null == v)
            {
                throw new ArgumentNullException ("v", "Argument 'v' is null");
            }
            if ((v != null) && (v.IsDisposed))
            {
                throw new ArgumentException ("Argument 'v' has been Disposed", "v");
            }
            LcUSchema*  cPtr = (LcUSchema*) NativeHandleImpl.GetHandle(v).ToPointer();
            // The native search returns the item's position, or a negative value when the item is
            // absent. Both wrappers are kept alive until after the call, so neither can be
            // collected while its pointer is in use.
            int result = Autodesk.Pelvotor.Bridge.ApiBridge.csharp_Api_Schema_SchemaDefinitionCollection_SwigIndexOf(cptr, cPtr);
            GC.KeepAlive(v);
            GC.KeepAlive(this);
            return result;
        }

        #endregion // Internal Implementation

    } // end SchemaDefinitionCollection class
} // end Autodesk.Pelvotor.Api.Schema namespace
