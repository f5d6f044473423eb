/*
 * Holds a list of DocumentViewViewport link records in one of three modes, picked by the
 * constructor: tied to one document view, tied to one viewport, or connection-wide. In
 * connection-wide mode the records come straight from TB_DOCUMENT_VIEW_VIEWPORT. In the two tied
 * modes, Load filters the connection's own DocumentViewViewports collection, and Insert (plus
 * Remove in document view mode) hands records to that collection. The table branches write through
 * the DBTable and raise the cancellable Adding/Removing events and their follow-ups. The list
 * stays empty until Load is called, and Load ends by sorting with this class's own Compare, so
 * positions follow viewport name order.
 */
using System;
using System.Text;
using System.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;

#nullable enable

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Obsolete with error set to true, so any code that refers to this type fails to compile and
    /// is pointed to the named replacement.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Doc.ViewportViewList", true)]
    public class DocumentViewViewports : IEnumerable, IList, IComparer
    {
        #region Constructors

        /// <summary>
        /// Viewport mode: Load keeps every link whose ViewportID matches this viewport, private
        /// ones included.
        /// </summary>
        internal DocumentViewViewports(Viewport vp)
            : this(vp.Connection, null, vp, false)
        {
        }

        /// <summary>
        /// Document view mode; userRelevant chooses between the two-pass per-user load and the
        /// public-only load.
        /// </summary>
        internal DocumentViewViewports(DocumentView dv, bool userRelevant)
            : this(dv.Connection, dv, null, userRelevant)
        {
        }

        /// <summary>
        /// Connection-wide mode: with neither a view nor a viewport set, Load reads rows from the
        /// table and Insert and Remove write to it.
        /// </summary>
        internal DocumentViewViewports(SysConnection connection)
            : this(connection, null, null, false)
        {
        }

        /// <summary>
        /// The public constructors set at most one of dv and vp, and which one is set decides every
        /// branch in Load, Insert and Remove. The DBTable is created in every mode.
        /// </summary>
        private DocumentViewViewports(SysConnection connection, DocumentView? dv, Viewport? vp, bool userRelevant)
        {
            _dvVPs = new ArrayList();
            _connection = connection;
            _dv = dv;
            _vp = vp;
            _userRelevant = userRelevant;
            _table = new DBTable(_connection, TABLE_NAME);
        }

        #endregion

        #region Management Methods

        public void Load()
        {
            // Cleared first so that calling Load again rebuilds the list instead of appending
            // duplicates.
            _dvVPs.Clear();

            if (_dv != null)
            {
                // Two passes over the same collection: pass 1 takes this view's links owned by the
                // selected user, private or not, and pass 2 adds public links only for viewports
                // not yet present. Example: the user owns a link to viewport A, and public links
                // point to A and B; pass 1 adds the user's A, and pass 2 skips the public A
                // because Contains(ViewportID) finds it, then adds B.
                if (_userRelevant)
                {
                    //first: user-specific, second: private
                    for (int relevance = 1; relevance <= 2; relevance++)
                    {
                        for (int i = 0; i < _connection.DocumentViewViewports.Count; i++)
                        {
                            DocumentViewViewport dvvp = _connection.DocumentViewViewports[i];

                            if (dvvp.DocumentViewID.Equals(_dv.ID))
                            {
                                // && binds tighter than ||, so this reads as (pass 1 and owned by
                                // the selected user) or (pass 2, public, and viewport not yet
                                // listed). It assumes a user is selected.
                                if (relevance == 1 && dvvp.UserID.Equals(Connection.SelectedUser!.ID) ||
                                    relevance == 2 && !dvvp.IsPrivate && !Contains(dvvp.ViewportID))
                                {
                                    _dvVPs.Add(dvvp);
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _connection.DocumentViewViewports.Count; i++)
                    {
                        DocumentViewViewport dvvp = _connection.DocumentViewViewports[i];

                        // Without user relevance only non-private links of this view are kept; no
                        // owner check is made.
                        if (!dvvp.IsPrivate &&
                            dvvp.DocumentViewID.Equals(_dv.ID))
                        {
                            _dvVPs.Add(dvvp);
                        }
                    }
                }
            }
            else if (_vp != null)
            {
                for (int i = 0; i < _connection.DocumentViewViewports.Count; i++)
                {
                    DocumentViewViewport dvvp = _connection.DocumentViewViewports[i];

                    // No privacy or user filter in viewport mode.
                    if (dvvp.ViewportID.Equals(_vp.ID))
                    {
                        _dvVPs.Add(dvvp);
                    }
                }
            }
            else
            {
                // Admins pass an empty filter and get every row; other users get rows with a null
                // USER_ID or their own ID, with the ID written into the filter text.
                foreach (Row row in _table.GetRows(true,
                                                (_connection.SelectedUser!.IsAdmin) ? string.Empty :
                                                    new StringBuilder("USER_ID IS NULL OR USER_ID='").Append(_connection.SelectedUser.ID).Append("'").ToString(),
                                                (System.Collections.Generic.ICollection<DataParameter>)null))
                {
                    DocumentViewViewport dvvp = new DocumentViewViewport(_connection, row);
                    _dvVPs.Add(dvvp);
                }
            }

            // Runs in every mode, so an index reflects name order and not the order of the source
            // collection or table.
            Sort();
        }

        #endregion

        #region IEnumerable Members

        public void Sort()
        {
            // The collection passes itself as the IComparer, so ordering is defined by Compare
            // below.
            _dvVPs.Sort(this);
        }

        public IEnumerator GetEnumerator()
        {
            return _dvVPs.GetEnumerator();
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Resolves the position through the indexer, which yields null rather than throwing when
        /// the index is out of range, and then removes by record.
        /// </summary>
        public void RemoveAt(int index)
        {
            Remove(this[index]);
        }

        #endregion

        #region IList Members

        void IList.Insert(int index, object? value)
        {
            // The bool result of the typed Insert is discarded here.
            Insert(index, (value as DocumentViewViewport)!);
        }

        /// <summary>
        /// The index is ignored in every branch. In viewport and document view mode the record is
        /// stamped with the owning ID and added to the connection's collection, with success
        /// meaning that Add did not return -1; the local list is not touched there. Table mode runs
        /// Adding, the insert and Added. A cancel raises AddingCanceled and returns false, and a
        /// failed InsertRow returns false with no event.
        /// </summary>
        public bool Insert(int index, DocumentViewViewport? dvvp)
        {
            if (_vp != null)
            {
                dvvp!.ViewportID = _vp.ID;

                return (_connection.DocumentViewViewports.Add(dvvp) != -1);
            }
            else if (_dv != null)
            {
                dvvp!.DocumentViewID = _dv.ID;

                return (_connection.DocumentViewViewports.Add(dvvp) != -1);
            }
            else
            {
                DocumentViewViewportCancelEventArgs e = new DocumentViewViewportCancelEventArgs(dvvp!);

                OnAdding(e);

                if (!e.Cancel)
                {
                    Row row = dvvp!.Row!;

                    // InsertRow takes the row by ref and may hand back a different row; Reset
                    // rebinds the record to the row that was actually stored.
                    if (_table.InsertRow(ref row))
                    {
                        dvvp.Reset(row);

                        // Appended at the end without re-sorting, so name order holds again only
                        // after Sort or Load.
                        _dvVPs.Add(dvvp);

                        OnAdded(new DocumentViewViewportEventArgs(dvvp));

                        return true;
                    }
                }
                else
                {
                    OnAddingCanceled(new DocumentViewViewportEventArgs(dvvp!));
                }
            }

            return false;
        }

        void IList.Remove(object? value)
        {
            Remove(value as DocumentViewViewport);
        }

        /// <summary>
        /// Document view mode hands removal to the connection's collection. Viewport and table mode
        /// both go through Removing, delete the table row and then drop the item from the local
        /// list.
        /// </summary>
        public void Remove(DocumentViewViewport? dvvp)
        {
            if (_dv != null)
            {
                _connection.DocumentViewViewports.Remove(dvvp);
            }
            else
            {
                DocumentViewViewportCancelEventArgs e = new DocumentViewViewportCancelEventArgs(dvvp!);

                OnRemoving(e);

                if (!e.Cancel)
                {
                    // Deletes by matching the record's ID in a text filter.
                    _table.DeleteRow("ID='" + dvvp!.ID.ToString() + "'");

                    _dvVPs.Remove(dvvp);

                    OnRemoved(new DocumentViewViewportEventArgs(dvvp));
                }
                else
                {
                    OnRemovingCanceled(new DocumentViewViewportEventArgs(dvvp!));
                }
            }
        }

        /// <summary>
        /// Finds the first link to the given viewport and removes it; throws
        /// ViewportNotFoundException if no loaded link matches.
        /// </summary>
        public void Remove(Guid viewportID)
        {
            foreach (DocumentViewViewport dvvp in _dvVPs)
            {
                if (dvvp.ViewportID.Equals(viewportID))
                {
                    // Returns straight after removing, because carrying on with the enumeration of
                    // an ArrayList that has just been modified would throw
                    // InvalidOperationException.
                    Remove(this[dvvp.ID!]);

                    return;
                }
            }

            throw new ViewportNotFoundException(viewportID.ToString());
        }

        bool IList.Contains(object? value)
        {
            return Contains(value as DocumentViewViewport);
        }

        /// <summary>
        /// Matches by ID, so a different instance with the same ID still counts as contained.
        /// </summary>
        public bool Contains(DocumentViewViewport? dvvp)
        {
            foreach (DocumentViewViewport dvvp2 in _dvVPs)
            {
                if (dvvp!.ID!.Equals(dvvp2.ID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Matches on ViewportID; Load's second pass relies on this to skip viewports the user
        /// already has.
        /// </summary>
        public bool Contains(Guid viewportID)
        {
            foreach (DocumentViewViewport dvvp in _dvVPs)
            {
                if (dvvp.ViewportID.Equals(viewportID))
                {
                    return true;
                }
            }

            return false;
        }

        int IList.IndexOf(object? value)
        {
            return IndexOf(value as DocumentViewViewport);
        }

        /// <summary>
        /// Uses ArrayList.IndexOf, which goes by the element's Equals and not by ID as Contains
        /// does.
        /// </summary>
        public int IndexOf(DocumentViewViewport? dvvp)
        {
            return _dvVPs.IndexOf(dvvp);
        }

        /// <summary>
        /// Linear scan by record ID; -1 when absent, which the indexers turn into null.
        /// </summary>
        public int IndexOf(Guid id)
        {
            for (int i = 0; i < _dvVPs.Count; i++)
            {
                DocumentViewViewport dvvp = this[i]!;

                if (dvvp.ID.Equals(id))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Entries with no Viewport are skipped, and a null argument yields -1.
        /// </summary>
        public int IndexOf(Viewport viewport)
        {
            for (int i = 0; i < _dvVPs.Count; i++)
            {
                DocumentViewViewport dvvp = this[i]!;

                if (dvvp.Viewport != null && viewport != null)
                {
                    if (dvvp.Viewport.ID.Equals(viewport.ID))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        int IList.Add(object? value)
        {
            return Add(value as DocumentViewViewport);
        }

        /// <summary>
        /// Only valid in document view mode: with no view set, _dv!.ID throws. Returns null when
        /// Insert fails or is cancelled.
        /// </summary>
        public DocumentViewViewport? Add(Guid viewportID, Guid userID)
        {
            DocumentViewViewport dvvp = new DocumentViewViewport(_connection, _dv!.ID, viewportID, userID);

            if (!Insert(Count, dvvp)) return null;

            return dvvp;
        }

        /// <summary>
        /// Unlike the overload above, returns null instead of throwing when no document view is
        /// set.
        /// </summary>
        public DocumentViewViewport? Add(Guid viewportID, Guid userID, bool selected)
        {
            if (_dv != null)
            {
                DocumentViewViewport dvvp = new DocumentViewViewport(_connection, _dv.ID, viewportID, userID, selected);

                if (!Insert(Count, dvvp)) return null;

                return dvvp;
            }

            return null;
        }

        /// <summary>
        /// Returns -1 on failure; otherwise it returns Count read after the insert.
        /// </summary>
        public int Add(DocumentViewViewport? dvvp)
        {
            if (!Insert(Count, dvvp)) return -1;

            return Count;
        }

        public void Clear()
        {
            // Walks from the end so that, when an item leaves the local list, the positions still
            // to be visited do not shift.
            for (int i = Count - 1; i >= 0; i--)
            {
                Remove(this[i]);
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        object? IList.this[int index]
        {
            get { return this[index]; }
            // Assignment by position is not supported; only reads are.
            set { throw new NotSupportedException(); }
        }

        public DocumentViewViewport? this[int index]
        {
            get
            {
                // An out-of-range index, including -1, gives null instead of throwing; the Guid
                // and Viewport indexers depend on this.
                if (index >= Count || index < 0) return null;

                return (DocumentViewViewport)_dvVPs[index]!;
            }
        }

        public DocumentViewViewport? this[Guid id]
        {
            get { return this[IndexOf(id)]; }
        }

        public DocumentViewViewport? this[Viewport? viewport]
        {
            // A null viewport makes IndexOf return -1, so the result is null.
            get { return this[IndexOf(viewport!)]; }
        }

        #endregion

        #region IList Member

        public bool IsFixedSize
        {
            get { return false; }
        }

        #endregion

        #region ICollection Management Members

        public void CopyTo(Array array, int index)
        {
            // Copying, synchronization and SyncRoot are not supported and throw.
            throw new NotSupportedException();
        }

        public bool IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        public int Count
        {
            // Counts only what the last Load gathered plus any rows added in table mode since
            // then.
            get { return _dvVPs.Count; }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region DocumentViewViewports Events & Event methods

        /// <summary>
        /// Событие, вызываемое перед добавлением DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportCancelEventHandler? Adding = null;

        /// <summary>
        /// Событие, вызываемое после отмены добавлением DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportEventHandler? AddingCanceled = null;

        /// <summary>
        /// Событие, вызываемое после добавления DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportEventHandler? Added = null;


        /// <summary>
        /// Событие, вызываемое перед обновлением DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportCancelEventHandler? Updating = null;

        /// <summary>
        /// Событие, вызываемое после отмены обновлением DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportEventHandler? UpdatingCanceled = null;

        /// <summary>
        /// Событие, вызываемое после обновления DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportEventHandler? Updated = null;


        /// <summary>
        /// Событие, вызываемое перед удалением DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportCancelEventHandler? Removing = null;

        /// <summary>
        /// Событие, вызываемое после отмены удалением DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportEventHandler? RemovingCanceled = null;

        /// <summary>
        /// Событие, вызываемое после удаления DocumentViewViewport
        /// </summary>
        public event DocumentViewViewportEventHandler? Removed = null;

        /// <summary>
        /// Событие, вызываемое перед добавлением DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnAdding(DocumentViewViewportCancelEventArgs e)
        {
            // Handlers run synchronously before the insert; setting e.Cancel on the shared args
            // vetoes it.
            if (Adding != null)
            {
                Adding(this, e);
            }
        }

        /// <summary>
        /// Событие, вызываемое после добавления DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnAdded(DocumentViewViewportEventArgs e)
        {
            if (Added != null)
            {
                Added(this, e);
            }
        }

        /// <summary>
        /// Событие, вызываемое после отмены добавлением DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnAddingCanceled(DocumentViewViewportEventArgs e)
        {
            if (AddingCanceled != null)
            {
                AddingCanceled(this, e);
            }
        }


        /// <summary>
        /// Событие, вызываемое перед обновлением DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        internal virtual void OnUpdating(DocumentViewViewportCancelEventArgs e)
        {
            // Nothing in this class raises the update events; the raisers are internal so other
            // code in the assembly can fire them.
            if (Updating != null)
            {
                Updating(this, e);
            }
        }

        /// <summary>
        /// Событие, вызываемое после обновления DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        internal virtual void OnUpdated(DocumentViewViewportEventArgs e)
        {
            if (Updated != null)
            {
                Updated(this, e);
            }
        }

        /// <summary>
        /// Событие, вызываемое после отмены обновлением DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        internal virtual void OnUpdatingCanceled(DocumentViewViewportEventArgs e)
        {
            if (UpdatingCanceled != null)
            {
                UpdatingCanceled(this, e);
            }
        }


        /// <summary>
        /// Событие, вызываемое перед удалением DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnRemoving(DocumentViewViewportCancelEventArgs e)
        {
            // Runs before the row is deleted; a handler that sets e.Cancel prevents both the
            // delete and the local removal.
            if (Removing != null)
            {
                Removing(this, e);
            }
        }

        /// <summary>
        /// Событие, вызываемое после удаления DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnRemoved(DocumentViewViewportEventArgs e)
        {
            if (Removed != null)
            {
                Removed(this, e);
            }
        }

        /// <summary>
        /// Событие, вызываемое после отмены удалением DocumentViewViewport
        /// </summary>
        /// <param name="e">Параметры события</param>
        protected virtual void OnRemovingCanceled(DocumentViewViewportEventArgs e)
        {
            if (RemovingCanceled != null)
            {
                RemovingCanceled(this, e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Имя таблицы. Целевая таблица отношений множества видовых окон с видовыми окнами.
        /// </summary>
        public const string TABLE_NAME = "TB_DOCUMENT_VIEW_VIEWPORT";

        /// <summary>
        /// Exposes the same DBTable that Load and the table-mode Insert and Remove use.
        /// </summary>
        public DBTable Table
        {
            get { return _table; }
        }

        public SysConnection Connection
        {
            get { return _connection; }
        }

        #endregion

        #region IComparer Members

        /// <summary>
        /// Nulls sort before everything else. Two entries that both have a Viewport compare by name
        /// with an ordinal, case-sensitive comparison, so "B" sorts before "a". If either entry has
        /// no Viewport the result is 0, so those entries have no fixed place under ArrayList's
        /// unstable sort.
        /// </summary>
        public int Compare(object? x, object? y)
        {
            if (x == null && y == null)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            DocumentViewViewport xvvp = (x as DocumentViewViewport)!;
            DocumentViewViewport yvvp = (y as DocumentViewViewport)!;

            if (yvvp.Viewport != null && xvvp.Viewport != null)
            {
                return String.Compare(xvvp.Viewport.Name, yvvp.Viewport.Name, StringComparison.Ordinal);
            }

            return 0;
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Shared with the loaded records and used for the user checks in Load.
        /// </summary>
        private SysConnection _connection;
        /// <summary>
        /// When set, the collection is in document view mode, which takes priority over _vp in Load
        /// and Remove.
        /// </summary>
        private DocumentView? _dv;
        private Viewport? _vp;

        private DBTable _table;

        /// <summary>
        /// The loaded and sorted records; every index-based member works on this list.
        /// </summary>
        private ArrayList _dvVPs;

        /// <summary>
        /// Read only in document view mode, where it selects the two-pass per-user load.
        /// </summary>
        private bool _userRelevant;

        #endregion
    }
}
