using Internal = Autodesk.Pelvotor.Internal;
using NativeHandleImpl = Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleImpl;

namespace Autodesk.Pelvotor.Api
{
    #region Classes
    /// <summary>
    /// This is a view over the children of one GroupItem and holds no list of its own. Count,
    /// lookups and edits all go straight to m_group, so changes made through the group show up here
    /// at once.
    /// </summary>
    public class SavedItemCollection : System.Collections.Generic.IList<Autodesk.Pelvotor.Api.SavedItem>, System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.SavedItem>, System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.SavedItem>, System.Collections.IEnumerable
    {
        /// <summary>
        /// This field is set only by the internal constructor and is never reassigned in this
        /// class.
        /// </summary>
        private Autodesk.Pelvotor.Api.GroupItem m_group;
        ///<summary>
        ///Return whether the specified <see cref="Autodesk.Pelvotor.Api.SavedItem"/> can be added to the collection
        ///</summary>
        ///<param name="item">The <see cref="Autodesk.Pelvotor.Api.SavedItem"/> object to test</param>
        ///<returns>'true' if the specified <see cref="Autodesk.Pelvotor.Api.SavedItem"/> object can be added to the collection, 'false' otherwise</returns>
        public bool CanAdd(Autodesk.Pelvotor.Api.SavedItem item)
        {
            {
                // The group's CanAddType decides by the item's saved-item type. A group that
                // refuses a type makes CanAdd return false, where CheckCanAdd throws for that same
                // item.
                var __group = m_group;
                // CanAdd does no null check, so a null item fails here when GetSavedItemType is
                // called, before any test runs.
                int savedItemType = item.GetSavedItemType();
                if (!__group.CanAddType(savedItemType))
                {
                    // Each GC.KeepAlive(this) keeps this wrapper reachable until the call into the
                    // group has returned, and it comes just before each return for that reason.
                    global::System.GC.KeepAlive(this);
                    return false;
                }
            }
            {
                // Besides the type check, the item must also pass the ownership-transfer test
                // before it counts as addable. This is the only test CanAdd makes that CheckCanAdd
                // does not, so Add, Insert and the indexer setter do not run it.
                bool retVal = NativeHandleImpl.CanSafeTransferOwnershipFrom(item);
                if (!retVal)
                {
                    global::System.GC.KeepAlive(this);
                    return false;
                }
                return retVal;
            }
        }

        /// <summary>
        /// Add a SavedItem to the collection
        /// </summary>
        /// <param name="item">SavedItem to add</param>
        /// <seealso cref="Clear"/>
        /// <seealso cref="Remove"/>
        public virtual void Add(Autodesk.Pelvotor.Api.SavedItem item)
        {
            // The item is validated in full before the group is touched, so a rejected item leaves
            // the collection as it was.
            CheckCanAdd(item, "item");
            m_group.AddChild(item);
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Remove all SavedItems from the collection
        /// </summary>
        /// <remarks>
        /// SavedItems will NOT be deleted
        /// </remarks>
        public virtual void Clear()
        {
            // The children are removed from the group only. Per the remarks, the items themselves
            // are not deleted.
            m_group.RemoveAllChildren();
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Test if an item is present in the collection
        /// </summary>
        /// <param name="item">The SavedItem to test</param>
        /// <returns>True if the SavedItem is in the collection</returns>
        public virtual bool Contains(Autodesk.Pelvotor.Api.SavedItem item)
        {
            // FindChild returns -1 when the item is absent. Contains and IndexOf both depend on
            // that sentinel.
            bool val = m_group.FindChild(item) >= 0;
            global::System.GC.KeepAlive(this);
            return val;
        }

        public void CopyTo(System.Collections.Generic.ICollection<Autodesk.Pelvotor.Api.SavedItem> to)
        {
            Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.CopyTo(this, to);
        }

        /// <summary>
        /// Copies the complete array of SavedItems to a compatible (one-dimensional)
        /// array, starting at the given index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional array that is the destination of the copied SavedItems.
        ///  The array must have zero-based indexing.</param>
        /// <param name="arrayIndex">Index in array at which copying begins</param>
        public virtual void CopyTo(Autodesk.Pelvotor.Api.SavedItem[] array, int arrayIndex)
        {
            Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.CopyTo(this, array, arrayIndex);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::System.Collections.IEnumerator InternalGetEnumerator()
        {
            return GetEnumerator();
        }

        global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
        {
            return this.InternalGetEnumerator();
        }

        public virtual System.Collections.Generic.IEnumerator<Autodesk.Pelvotor.Api.SavedItem> GetEnumerator()
        {
            // RuntimeChecks(true) runs once, when the enumerator is created, and not on each step
            // of the enumeration.
            m_group.RuntimeChecks(true);
            global::System.GC.KeepAlive(this);
            // The enumerator is given this collection, not the group, so it reads through the same
            // indexer and Count.
            return new Internal.ApiImplementation.ListEnumerator<Autodesk.Pelvotor.Api.SavedItem>(this);
        }

        /// <summary>
        /// Remove a SavedItem from the collection
        /// </summary>
        /// <remarks>
        /// The SavedItem will NOT be deleted
        /// </remarks>
        /// <param name="item">SavedItem to remove</param>
        /// <returns>True if the SavedItem was removed</returns>
        /// <seealso cref="Add"/>
        /// <seealso cref="Clear"/>
        public virtual bool Remove(Autodesk.Pelvotor.Api.SavedItem item)
        {
            return Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.Remove(this, item);
        }

        /// <summary>
        /// Number of SavedItems in the collection
        /// </summary>
        public virtual int Count
        {
            get
            {
                int val = m_group.GetNumChildren();
                global::System.GC.KeepAlive(this);
                return val;
            }
        }

        /// <summary>
        /// Whether the owning group is read-only
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                bool val = m_group.IsReadOnly;
                global::System.GC.KeepAlive(this);
                return val;
            }
        }

        /// <summary>
        /// Returns the position within the collection of the specified SavedItem
        /// </summary>
        /// <param name="item">SavedItem to locate</param>
        /// <returns>Zero-based index within the collection of the SavedItem, or -1 if the SavedItem is not found</returns>
        public virtual int IndexOf(Autodesk.Pelvotor.Api.SavedItem item)
        {
            int val = m_group.FindChild(item);
            global::System.GC.KeepAlive(this);
            return val;
        }

        /// <summary>
        /// Returns the position with in the collection of the first <see cref="Autodesk.Pelvotor.Api.SavedItem"/> with the specified <see cref="Autodesk.Pelvotor.Api.SavedItem.DisplayName"/>
        /// </summary>
        /// <param name="displayName">The <see cref="Autodesk.Pelvotor.Api.SavedItem.DisplayName"/> of the <see cref="Autodesk.Pelvotor.Api.SavedItem"/> to locate</param>
        /// <returns>Zero-based index within the collection of the SavedItem, or -1 if this SavedItem is not found</returns>
        public int IndexOfDisplayName(string displayName)
        {
            // This matches the first child with the given display name. When several children
            // share a name, only the lowest index is returned.
            int val = m_group.FindChildByName(displayName);
            global::System.GC.KeepAlive(this);
            return val;
        }

        /// <summary>
        /// Returns the position within the collection of the first <see cref="Autodesk.Pelvotor.Api.SavedItem"/> with the specified <see cref="Autodesk.Pelvotor.Api.SavedItem.InstanceGuid"/>
        /// </summary>
        /// <param name="value">The <see cref="Autodesk.Pelvotor.Api.SavedItem.InstanceGuid"/> of the <see cref="Autodesk.Pelvotor.Api.SavedItem"/> to locate</param>
        /// <returns>Zero-based index within the collection of the <see cref="Autodesk.Pelvotor.Api.SavedItem"/>, or -1 if this <see cref="Autodesk.Pelvotor.Api.SavedItem"/> is not found</returns>
        public int IndexOfGuid(System.Guid value)
        {
            int val = m_group.FindChildByGuid(value);
            global::System.GC.KeepAlive(this);
            return val;
        }

        /// <summary>
        /// Inserts a SavedItem into the collection at the given index
        /// </summary>
        /// <param name="index">Zero-based index at which to insert the <see cref="Autodesk.Pelvotor.Api.SavedItem"/> object</param>
        /// <param name="item"><see cref="Autodesk.Pelvotor.Api.SavedItem"/> to add into the collection</param>
        public virtual void Insert(int index, Autodesk.Pelvotor.Api.SavedItem item)
        {
            CheckCanAdd(item, "item");
            // The insert index is checked after the item check. The check is ValidateInsertIndex,
            // not ValidateIndex, because inserting differs from reading or replacing an existing
            // position.
            Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.ValidateInsertIndex(this, index);
            m_group.InsertChild(index, item);
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Remove a SavedItem from the collection
        /// </summary>
        /// <remarks>
        /// The SavedItem the index references will NOT be deleted
        /// </remarks>
        /// <param name="index">The zero-based index of the <see cref="Autodesk.Pelvotor.Api.SavedItem"/> to remove</param>
        public virtual void RemoveAt(int index)
        {
            // The index is validated before DeleteChild is called. Per the remarks, the child at
            // that index is not deleted, only removed.
            Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.ValidateIndex(this, index);
            m_group.DeleteChild(index);
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Retrieves or sets the SavedItem at the given index
        /// </summary>
        public virtual Autodesk.Pelvotor.Api.SavedItem this[int index]
        {
            get
            {
                Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.ValidateIndex(this, index);
                Autodesk.Pelvotor.Api.SavedItem val = m_group.GetChild(index);
                global::System.GC.KeepAlive(this);
                return val;
            }
            set
            {
                CheckCanAdd(value, "value");
                // The setter checks the new value before the index. Then ReplaceChild swaps the
                // child in place, so Count stays the same.
                Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.ValidateIndex(this, index);
                m_group.ReplaceChild(index, value);
                global::System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Items are added through the shared helper over this collection, so each one goes through
        /// the same checks as Add.
        /// </summary>
        public void AddRange(System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.SavedItem> from)
        {
            Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.AddRange(this, from);
        }

        public void CopyFrom(System.Collections.Generic.IEnumerable<Autodesk.Pelvotor.Api.SavedItem> from)
        {
            Internal.ApiImplementation.CollectionImpl<Autodesk.Pelvotor.Api.SavedItem>.CopyFrom(this, from);
        }

        /// <summary>
        /// Sort the child <see cref="Autodesk.Pelvotor.Api.SavedItem"/>s.
        /// The <see cref="Autodesk.Pelvotor.Api.SavedItem"/>s within any child <see cref="Autodesk.Pelvotor.Api.GroupItem"/>s are not sorted.
        /// </summary>
        public void Sort()
        {
            // Passing false sorts only the direct children. Nested GroupItems keep their own
            // order.
            m_group.Sort(false);
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Sort the descendant <see cref="Autodesk.Pelvotor.Api.SavedItem"/>s.
        /// The <see cref="Autodesk.Pelvotor.Api.SavedItem"/>s within any child <see cref="Autodesk.Pelvotor.Api.GroupItem"/>s are also sorted.
        /// </summary>
        public void SortDescendantsAndSelf()
        {
            // Passing true also sorts the children inside nested GroupItems.
            m_group.Sort(true);
            global::System.GC.KeepAlive(this);
        }

        /// <summary>
        /// The collection is created only from inside the assembly, bound to one group for its
        /// whole lifetime.
        /// </summary>
        internal SavedItemCollection(Autodesk.Pelvotor.Api.GroupItem group)
        {
            m_group = group;
        }

        internal virtual Autodesk.Pelvotor.Api.GroupItem Group
        {
            get
            {
                return m_group;
            }
        }

        /// <summary>
        /// This is the shared guard for Add, Insert and the indexer setter. It runs before any
        /// index is validated, so a bad item is reported ahead of a bad index. The checks come in
        /// order: null, then disposed, then unsupported type.
        /// </summary>
        private void CheckCanAdd(Autodesk.Pelvotor.Api.SavedItem item, string argName)
        {
            if (item == null)
            {
                throw new global::System.ArgumentNullException(argName);
            }

            // A disposed item is rejected before GetSavedItemType is called on it.
            if (item.IsDisposed)
            {
                throw new global::System.ArgumentException("Argument has been disposed", argName);
            }

            {
                var __group = m_group;
                int savedItemType = item.GetSavedItemType();
                if (!__group.CanAddType(savedItemType))
                {
                    throw new global::System.ArgumentException("Unsupported type of SavedItem", argName);
                }
            }

            global::System.GC.KeepAlive(this);
        }
    }
    #endregion
}
