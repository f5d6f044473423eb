/*
 * Keeps an in-memory list of DocumentViewExplorerGroup entries and fills it from one of three
 * sources, chosen by the constructor used: the connection-wide collection filtered by a document
 * view, the same collection filtered by a tree group, or, when neither is given, the rows of
 * TB_DOCUMENT_VIEW_EXPL_GROUP itself. Load rebuilds the list and then sorts it, with the class
 * acting as its own comparer to order entries by explorer group name. Instances bound to a view or
 * a group forward Insert and Remove to the connection's DocumentViewExplorerGroups collection.
 * Only the instance with neither binding writes to its table and raises the Adding, Added,
 * Removing and Removed events itself. The IList members mostly delegate to typed overloads, and
 * the indexers return null instead of throwing for positions out of range.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Exception;

#pragma warning disable CS0618

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// The Obsolete attribute has its error flag set, so any code that names this type fails to
    /// compile; the class serves as a list, an enumerable and its own IComparer for Sort.
    /// </summary>
    [Obsolete("Use Autodesk.Map.IM.Data.Explorer.TreeGroupViewList", true)]
    public class DocumentViewExplorerGroups : IEnumerable, IList, IComparer
    {
        #region Fields
        /// <summary>
        /// Name of the table behind the instance that has neither a document view nor a tree group;
        /// the private constructor passes it to DBTable.
        /// </summary>
        public const string TABLE_NAME = "TB_DOCUMENT_VIEW_EXPL_GROUP";

        /// <summary>
        /// Associated connection.
        /// </summary>
        private SysConnection _connection;
        /// <summary>
        /// _dv and _tg select the mode. Each non-private constructor sets at most one of them, so
        /// Load, Insert and Remove can check them in different orders and still reach the same
        /// branch.
        /// </summary>
        private DocumentView _dv;
        private TreeGroup _tg;
        /// <summary>
        /// Every instance gets a table handle, but it is read or written only when both _dv and _tg
        /// are null.
        /// </summary>
        private DBTable _table;

        /// <summary>
        /// Associated DocumentViewExplorerGroup.
        /// </summary>
        private ArrayList _dvEGs;

        /// <summary>
        /// Read only when _dv is set. True makes Load merge the selected user's entries with public
        /// ones; false loads public entries only.
        /// </summary>
        private Boolean _userRelevant;

        /// <summary>
        /// Initializes a new instance of DocumentViewExplorerGroups.
        /// </summary>
        internal DocumentViewExplorerGroups(TreeGroup eg)
            : this(eg.Connection.TBSysConnection, null, eg, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViewExplorerGroups.
        /// </summary>
        internal DocumentViewExplorerGroups(DocumentView dv, Boolean userRelevant)
            : this(dv.Connection, dv, null, userRelevant)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViewExplorerGroups.
        /// </summary>
        internal DocumentViewExplorerGroups(SysConnection connection)
            : this(connection, null, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViewExplorerGroups.
        /// </summary>
        private DocumentViewExplorerGroups(SysConnection connection, DocumentView dv, TreeGroup tg, Boolean userRelevant)
        {
            // The list starts empty, and nothing is read until Load is called.
            _dvEGs = new ArrayList();
            _connection = connection;
            _dv = dv;
            _tg = tg;
            _userRelevant = userRelevant;

            // This is built even for view- or group-bound instances, so each instance owns a
            // separate DBTable over the same table name.
            _table = new DBTable(connection, TABLE_NAME);
        }

        #endregion
        #region Methods
        public void Load()
        {
            // Cleared first, so a repeated Load rebuilds the list instead of appending to it.
            _dvEGs.Clear();

            if (_dv != null)
            {
                // Prüfung ob es eine User relevante Klasse ist, es uns also interessiert ob sie öffentlich oder vom aktuellen User die user relevante Liste laden wollen.
                if (_userRelevant)
                {
                    // Hier zwei mal durchlaufen. Erst die privaten aufsammeln, dann die öffentlichen.
                    // Weicht ein User von einer öffentlichen Einstellung ab wird daraus eine private mit der private Einstellung.
                    for (int i = 1; i <= 2; i++)
                    {
                        // Both passes read the connection-wide collection, not the table, so this
                        // list reflects whatever that collection currently holds.
                        for (int j = 0; j < _connection.DocumentViewExplorerGroups.Count; j++)
                        {
                            DocumentViewExplorerGroup dveg = _connection.DocumentViewExplorerGroups[j];

                            // Nur für das aktuelle DocumentView MIT ODER OHNE UserID !?
                            if (dveg.DocumentViewID.Equals(_dv.ID))
                            {
                                // Wenn i=1 dann sammele private ein.
                                if (i == 1 && dveg.UserID.Equals(Connection.SelectedUser.ID))
                                {
                                    // Pass 1 takes every entry for this view whose UserID equals
                                    // the ID of the connection's selected user.
                                    _dvEGs.Add(dveg);
                                }
                                // Hier nur die öffentlichen Daten einsammeln die nicht schon als private enthalten sind.
                                else if (i == 2 && !dveg.IsPrivate && !(Contains(dveg.ExplorerGroupID)))
                                {
                                    // Contains(long) matches on ExplorerGroupID, so a public entry
                                    // is skipped when pass 1 already added an entry for the same
                                    // group. For example, a private row and a public row for group
                                    // 5 give one entry (the private one), while a public row for
                                    // group 7 alone is added here. Pass 2 never adds other users'
                                    // private rows.
                                    _dvEGs.Add(dveg);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without user relevance, only public entries (IsPrivate false) for this view
                    // are kept, whoever the selected user is.
                    for (int j = 0; j < _connection.DocumentViewExplorerGroups.Count; j++)
                    {
                        DocumentViewExplorerGroup dveg = _connection.DocumentViewExplorerGroups[j];

                        // Einsammeln der öffentlichen Daten auf die die Bedingungen passen.
                        if (dveg.IsPrivate == false)
                            if (dveg.DocumentViewID.Equals(_dv.ID))
                                _dvEGs.Add(dveg);
                    }
                }
            }
            else if (_tg != null)
            {
                for (int j = 0; j < _connection.DocumentViewExplorerGroups.Count; j++)
                {
                    DocumentViewExplorerGroup dveg = _connection.DocumentViewExplorerGroups[j];
                    // Group-bound mode keeps every entry for the tree group, public and private
                    // alike, across all document views.
                    if (dveg.ExplorerGroupID == _tg.ID)
                    {
                        _dvEGs.Add(dveg);
                    }
                }
            }
            else
            {
                // Table-backed mode wraps each row in a new DocumentViewExplorerGroup, so each
                // Load produces fresh objects.
                foreach (Row row in _table.GetRows())
                {
                    DocumentViewExplorerGroup dveg = new DocumentViewExplorerGroup(_connection, row);
                    _dvEGs.Add(dveg);
                }
            }
            // Sorting runs in all three modes; Compare defines the order and when two entries
            // count as equal.
            Sort();
        }

        public void Sort()
        {
            // ArrayList.Sort is not stable, so entries that Compare treats as equal may change
            // their relative order from one load to the next.
            _dvEGs.Sort(this);
        }
        #endregion
        #region IEnumerable Member

        public IEnumerator GetEnumerator()
        {
            // Enumerates the backing ArrayList directly, so adding or removing entries during
            // enumeration makes the enumerator throw.
            return _dvEGs.GetEnumerator();
        }

        #endregion
        #region IList Member

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        public void RemoveAt(int index)
        {
            // Resolves the position to an entry and then removes that entry; an index out of range
            // yields null from the indexer.
            Remove(this[index]);
        }

        void IList.Insert(int index, Object value)
        {
            // A value that is not a DocumentViewExplorerGroup becomes null through the as cast,
            // and the bool result is dropped because IList.Insert returns void.
            Insert(index, value as DocumentViewExplorerGroup);
        }

        /// <summary>
        /// Placement does not depend on index. Bound instances hand the entry to the connection's
        /// collection, and the table-backed branch appends it.
        /// </summary>
        public bool Insert(int index, DocumentViewExplorerGroup dveg)
        {
            if (_tg != null)
            {
                // Stamps the tree group's ID on the entry before forwarding, and counts any result
                // other than -1 from the connection collection's Add as success. This instance's
                // own list is not changed here; it picks up the entry on the next Load.
                dveg.ExplorerGroupID = _tg.ID;
                return _connection.DocumentViewExplorerGroups.Add(dveg) != -1;
            }
            else if (_dv != null)
            {
                // Same forwarding for view-bound instances, but DocumentViewID is stamped instead.
                dveg.DocumentViewID = _dv.ID;
                return this._connection.DocumentViewExplorerGroups.Add(dveg) != -1;
            }
            else
            {
                // raise DocumentViewExplorerGroupCanelEvent
                DocumentViewExplorerGroupCancelEventArgs e = new DocumentViewExplorerGroupCancelEventArgs(dveg);
                // A handler of Adding can set Cancel to veto the insert; AddingCanceled is then
                // raised and false is returned.
                OnAdding(e);
                if (!e.Cancel)
                {
                    Row row = dveg.Row;
                    // InsertRow takes the row by ref. The row it hands back goes to Reset so the
                    // entry reflects what the table stored, and only then is the entry listed and
                    // Added raised.
                    if (_table.InsertRow(ref row))
                    {
                        dveg.Reset(row);
                        _dvEGs.Add(dveg);
                        // raise DocumentViewExplorerGroupEvent
                        this.OnAdded(new DocumentViewExplorerGroupEventArgs(dveg));
                        return true;
                    }
                }
                else
                {
                    // raise DocumentViewExplorerGroupEvent
                    this.OnAddingCanceled(new DocumentViewExplorerGroupEventArgs(dveg));
                }
                // Reached both on a veto and when InsertRow returns false; only the veto raises
                // AddingCanceled.
                return false;
            }
        }

        void IList.Remove(Object value)
        {
            Remove(value as DocumentViewExplorerGroup);
        }

        public void Remove(DocumentViewExplorerGroup dveg)
        {
            if (_dv != null)
            {
                // View-bound removal only forwards to the connection's collection, so this list
                // keeps the entry until the next Load, unlike the group-bound branch below.
                _connection.DocumentViewExplorerGroups.Remove(dveg);
            }
            else if (_tg != null)
            {
                // Group-bound removal forwards and also drops the entry from this list.
                this._connection.DocumentViewExplorerGroups.Remove(dveg);
                this._dvEGs.Remove(dveg);
            }
            else
            {
                // Raise CancelEvent
                DocumentViewExplorerGroupCancelEventArgs args = new DocumentViewExplorerGroupCancelEventArgs(dveg);
                // A Removing handler can veto. Otherwise the row is deleted by matching its ID
                // column against the entry's Guid text.
                this.OnRemoving(args);
                if (!args.Cancel)
                {
                    // The entry leaves the list and Removed is raised after DeleteRow, whatever
                    // that call returns.
                    _table.DeleteRow("ID='" + dveg.ID.ToString() + "'");
                    _dvEGs.Remove(dveg);
                    // raise Event
                    DocumentViewExplorerGroupEventArgs events = new DocumentViewExplorerGroupEventArgs(dveg);
                    this.OnRemoved(events);
                }
                else
                {
                    // raise Event
                    DocumentViewExplorerGroupEventArgs events = new DocumentViewExplorerGroupEventArgs(dveg);
                    this.OnRemovingCanceled(events);
                }
            }
        }

        /// <summary>
        /// Removes only the first entry whose ExplorerGroupID matches, finding it again through its
        /// Guid. The return right after Remove stops the foreach over a list that Remove may have
        /// just shrunk.
        /// </summary>
        public void Remove(long explorerGroupID)
        {
            foreach (DocumentViewExplorerGroup dveg in this._dvEGs)
            {
                if (dveg.ExplorerGroupID == explorerGroupID)
                {
                    Remove(this[dveg.ID]);
                    return;
                }
            }
            // Reached only when no listed entry has that explorer group ID.
            throw new IMException(IMExceptionType.ExplorerGroupNotFound, explorerGroupID.ToString());
        }

        bool IList.Contains(Object value)
        {
            return Contains(value as DocumentViewExplorerGroup);
        }

        /// <summary>
        /// Compares IDs rather than references, so a separate object for the same row counts as
        /// contained; a null argument throws when dveg.ID is read.
        /// </summary>
        public bool Contains(DocumentViewExplorerGroup dveg)
        {
            foreach (DocumentViewExplorerGroup _dveg in this._dvEGs)
            {
                if (dveg.ID.Equals(_dveg.ID))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Load's second pass uses this to skip public entries whose group is already covered.
        /// </summary>
        public bool Contains(long explorerGroupID)
        {
            foreach (DocumentViewExplorerGroup dveg in this._dvEGs)
            {
                if (dveg.ExplorerGroupID == explorerGroupID) return true;
            }
            return false;
        }

        int IList.IndexOf(Object value)
        {
            return IndexOf(value as DocumentViewExplorerGroup);
        }

        public int IndexOf(DocumentViewExplorerGroup dveg)
        {
            // ArrayList.IndexOf matches with Equals, unlike Contains(DocumentViewExplorerGroup),
            // which compares IDs.
            return _dvEGs.IndexOf(dveg);
        }

        public int IndexOf(Guid id)
        {
            for (int i = 0; i < _dvEGs.Count; i++)
            {
                DocumentViewExplorerGroup dveg = this[i];
                if (dveg.ID == id) return i;
            }
            return -1;
        }

        public int IndexOf(TreeGroup explorerGroup)
        {
            // Searches by the tree group's ID as an explorer group ID; a null group gives -1.
            if (explorerGroup != null)
                return IndexOf(explorerGroup.ID);
            return -1;
        }

        public int IndexOf(long explorerID)
        {
            for (int i = 0; i < _dvEGs.Count; i++)
            {
                DocumentViewExplorerGroup dveg = this[i];
                if (dveg.ExplorerGroupID == explorerID) return i;
            }
            return -1;
        }

        /// <summary>
        /// Needed to tell entries apart in group-bound instances, where one explorer group can
        /// appear for several document views. Returns the first entry matching both IDs.
        /// </summary>
        public int IndexOf(long explorerID, Guid documentViewID)
        {
            for (int i = 0; i < this._dvEGs.Count; i++)
            {
                DocumentViewExplorerGroup dveg = this[i];
                if (dveg.ExplorerGroupID == explorerID)
                {
                    if (dveg.DocumentViewID.Equals(documentViewID))
                        return i;
                }
            }
            return -1;
        }

        int IList.Add(Object value)
        {
            return Add(value as DocumentViewExplorerGroup);
        }

        public DocumentViewExplorerGroup Add(long explorerGroupID, System.Guid userID)
        {
            // Both Add overloads read _dv.ID, so they work only on view-bound instances. The new
            // entry goes through Insert, and null comes back if that fails.
            DocumentViewExplorerGroup dveg = new DocumentViewExplorerGroup(_connection, _dv.ID, explorerGroupID, userID);
            return Insert(Count, dveg) ? dveg : null;
        }

        public DocumentViewExplorerGroup Add(long explorerGroupID, System.Guid userID, bool selected)
        {
            DocumentViewExplorerGroup dveg = new DocumentViewExplorerGroup(_connection, _dv.ID, explorerGroupID, userID, selected);
            return Insert(Count, dveg) ? dveg : null;
        }

        public int Add(DocumentViewExplorerGroup dveg)
        {
            // On success returns Count after the insert (3 entries plus one appended gives 4);
            // returns -1 when Insert is vetoed or fails.
            if (!Insert(Count, dveg)) return -1;
            return Count;
        }

        public void Clear()
        {
            // Walks backwards so that removals which shrink the list, in the group-bound and
            // table-backed modes, do not shift the entries still to be visited.
            for (int i = Count - 1; i >= 0; i--)
            {
                Remove(this[i]);
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        Object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // Replacing an entry by position is not supported.
                throw new NotSupportedException();
            }
        }

        public DocumentViewExplorerGroup this[int index]
        {
            get
            {
                // Out-of-range positions give null. The Guid, long and TreeGroup indexers rely on
                // this by passing IndexOf's -1 straight through.
                if (index >= Count || index < 0) return null;
                return (DocumentViewExplorerGroup)_dvEGs[index];
            }
        }

        public DocumentViewExplorerGroup this[Guid id]
        {
            get { return this[IndexOf(id)]; }
        }

        public DocumentViewExplorerGroup this[long explorerID]
        {
            get { return this[IndexOf(explorerID)]; }
        }

        public DocumentViewExplorerGroup this[TreeGroup explorerGroup]
        {
            get { return this[IndexOf(explorerGroup)]; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public void CopyTo(Array array, int index)
        {
            // CopyTo, IsSynchronized and SyncRoot all throw NotSupportedException.
            throw new NotSupportedException();
        }

        public bool IsSynchronized
        {
            get { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return _dvEGs.Count; }
        }

        public Object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }
        #endregion

        #region Events

        public event DocumentViewExplorerGroupCancelEventHandler Adding;
        public event DocumentViewExplorerGroupEventHandler AddingCanceled;
        public event DocumentViewExplorerGroupEventHandler Added;
        /// <summary>
        /// The raisers for Updating, UpdatingCanceled and Updated are internal rather than
        /// protected, and no method in this class calls them.
        /// </summary>
        public event DocumentViewExplorerGroupCancelEventHandler Updating;
        public event DocumentViewExplorerGroupEventHandler UpdatingCanceled;
        public event DocumentViewExplorerGroupEventHandler Updated;
        public event DocumentViewExplorerGroupCancelEventHandler Removing;
        public event DocumentViewExplorerGroupEventHandler RemovingCanceled;
        public event DocumentViewExplorerGroupEventHandler Removed;

        /// <summary>
        /// Each raiser checks for subscribers first and passes this collection as the sender.
        /// </summary>
        protected virtual void OnAdding(DocumentViewExplorerGroupCancelEventArgs e)
        {
            if (Adding != null)
                Adding(this, e);
        }
        protected virtual void OnAdded(DocumentViewExplorerGroupEventArgs e)
        {
            if (Added != null)
                Added(this, e);
        }
        protected virtual void OnAddingCanceled(DocumentViewExplorerGroupEventArgs e)
        {
            if (AddingCanceled != null)
                AddingCanceled(this, e);
        }
        internal virtual void OnUpdating(DocumentViewExplorerGroupCancelEventArgs e)
        {
            if (Updating != null)
                Updating(this, e);
        }
        internal virtual void OnUpdated(DocumentViewExplorerGroupEventArgs e)
        {
            if (Updated != null)
                Updated(this, e);
        }
        internal virtual void OnUpdatingCanceled(DocumentViewExplorerGroupEventArgs e)
        {
            if (UpdatingCanceled != null)
                UpdatingCanceled(this, e);
        }
        protected virtual void OnRemoving(DocumentViewExplorerGroupCancelEventArgs e)
        {
            if (Removing != null)
                Removing(this, e);
        }
        protected virtual void OnRemoved(DocumentViewExplorerGroupEventArgs e)
        {
            if (Removed != null)
                Removed(this, e);
        }
        protected virtual void OnRemovingCanceled(DocumentViewExplorerGroupEventArgs e)
        {
            if (RemovingCanceled != null)
                RemovingCanceled(this, e);
        }

        #endregion

        public DBTable Table { get { return _table; } }

        public SysConnection Connection
        {
            get
            {
                return _connection;
            }
        }

        #region IComparer Member

        /// <summary>
        /// Sorts nulls first, then orders by explorer group name using ordinal comparison, so "Z"
        /// sorts before "a". Both entries need a DocumentView whose document has an open TB
        /// connection, plus an ExplorerGroup. Otherwise, or if DocumentNotFoundException is thrown
        /// during the check, the pair compares as equal and returns 0.
        /// </summary>
        public Int32 Compare(Object x, Object y)
        {
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            DocumentViewExplorerGroup dvegx = x as DocumentViewExplorerGroup;
            DocumentViewExplorerGroup dvegy = y as DocumentViewExplorerGroup;
            try
            {
                if ((dvegx.DocumentView != null) && dvegx.DocumentView.Document.TBConnectionIsOpen
                    && (dvegy.DocumentView != null) && dvegy.DocumentView.Document.TBConnectionIsOpen
                    && (dvegy.ExplorerGroup != null) && (dvegx.ExplorerGroup != null))
                {
                    return String.Compare(dvegx.ExplorerGroup.Name, dvegy.ExplorerGroup.Name, StringComparison.Ordinal);
                }
            }
            catch (DocumentNotFoundException) { }

            return 0;
        }

        #endregion
    }
}
