using System;
using System.Collections;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception.SecurityException;
using Autodesk.Map.IM.Collections;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// A collection of <see cref="Workspace"/> objects.
    /// </summary>
    public class Workspaces : IEnumerable, IList, ICollection, IComparer
    {
        /// <summary>
        /// Database table name.
        /// </summary>
        public const string TABLE_NAME = "TB_WORKSPACE";
        /// <summary>
        /// These three names back the link between a workspace and user groups; only TABLE_NAME_UGW
        /// is used in the shown code, and the Load filter spells the table names out again as
        /// literal text.
        /// </summary>
        private const string TABLE_NAME_UGW = "TB_USERGROUP_WORKSPACE";
        private const string TABLE_NAME_UG = "TB_USERGROUP";
        private const string TABLE_NAME_USER_USERGROUP = "TB_USER_USERGROUP";

        private readonly SysConnection _connection;
        private readonly DBTable _table;
        private readonly DBTable _table_UGW;

        /// <summary>
        /// In-memory cache of loaded Workspace objects, kept sorted by name through Sort after Load
        /// and Insert. It is not kept in step with the database except by the methods of this
        /// class.
        /// </summary>
        private readonly ArrayList _workspaces;

        /// <summary>
        /// Initializes a new instance of the <see cref="Workspaces"/> class.
        /// </summary>
        /// <param name="connection">SysConnection instance.</param>
        internal Workspaces([NotNull]SysConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            _workspaces = new ArrayList();
            _connection = connection;
            _table = new DBTable(_connection, TABLE_NAME);
            _table_UGW = new DBTable(_connection, TABLE_NAME_UGW);
        }

        /// <summary>
        /// Returns the <see cref="Table"/> instance of the table object.
        /// </summary>
        [NotNull]
        public DBTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// The link table rows, one per user group and workspace pair. Insert writes them and
        /// Remove deletes them by WORKSPACE_ID.
        /// </summary>
        [NotNull]
        public DBTable TableUGW
        { 
            get { return _table_UGW; } 
        }

        /// <summary>
        /// Loads all <see cref="Workspace"/> objects into memory.
        /// </summary>
        public void Load()
        {
            //
            // Clear the in-memory list of workspaces:
            //
            _workspaces.Clear();

            //
            // Return if no current user is selected:
            //
            if (_connection.SelectedUser == null)
                return;

                        
            // A non-admin sees only shared workspaces (USER_ID null) or their own. Every user,
            // admin included, is further limited to workspaces linked to one of their user groups.
            string filter = string.Empty;
            if (!_connection.SelectedUser.IsAdmin)
                filter += "(USER_ID IS NULL OR USER_ID=:selectedUserId)";

            // Joins the two conditions only when the first is present, so an admin's filter starts
            // directly with the group clause.
            if (filter.Length>0)
                filter +=" AND ";

            // The subquery names the user-group tables again alongside TB_USERGROUP_WORKSPACE.
            // Only the inner selection on TB_USER_USERGROUP decides which groups count.
            filter += "id in (select uw.workspace_id from TB_USERGROUP_WORKSPACE uw, TB_USERGROUP ug, TB_USER_USERGROUP uug where uw.usergroup_id = ug.id and ug.id in (select usergroup_id from TB_USER_USERGROUP where USER_ID=:selectedUserId))";

            //
            // Get all the workspaces from the database for the current user.
            //
            DataParameter[] parameters = new DataParameter[]{
				new DataParameter( "selectedUserId", DbDataType.String, _connection.SelectedUser.ID.ToString(), System.Data.ParameterDirection.Input )};

            // The database orders by NAME, but Sort runs afterwards with an ordinal,
            // case-sensitive comparison, so the final order can differ from the database
            // collation.
            foreach (Row row in _table.GetRows(filter, parameters, "NAME"))
            {
                Workspace workspace = new Workspace(_connection, row);
                _workspaces.Add(workspace);
            }
            // This puts the list into the same order that Insert keeps, so indexes stay
            // comparable.
            Sort();
        }

        /// <summary>
        /// Sort the workspaces by name in ascending order.
        /// </summary>
        public void Sort()
        {
            _workspaces.Sort(this);
        }

        /// <summary>
        /// Adds to memory only, with no database write, no events and no sort. The caller is
        /// responsible for order and persistence.
        /// </summary>
        internal void AddSimple([NotNull]Workspace workspace)
        {
            if(workspace==null)
                throw new ArgumentNullException("workspace");
            _workspaces.Add(workspace);
        }
        #region IEnumerable Members

        /// <summary>
        /// An enumerator for enumerating each <see cref="Workspace"/> in this collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _workspaces.GetEnumerator();
        }

        #endregion

        #region Implementation of IList

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Deletes a workspace at the specified index in the database and in memory.
        /// </summary>
        /// <param name="index">Zero-based index of the <see cref="Workspace" /> item in this collection.</param>
        public void RemoveAt(int index)
        {
            // An out-of-range index yields null from the indexer, and Remove(null) returns
            // quietly, so a bad index does nothing.
            Remove(this[index]);
        }

        void IList.Insert(int index, [NotNull]object value)
        {
            // A non-Workspace value becomes null, and Insert then throws ArgumentNullException.
            Insert(index, value as Workspace);
        }

        /// <summary>
        /// Inserts a workspace at the position (index) in the collection, together with a new row in the database and the relationships to the user groups of the current user.
        /// </summary>
        /// <param name="index">Zero-based index of the <see cref="Workspace"/> item in this collection.</param>
        /// <param name="workspace"><see cref="Workspace"/> object to insert into this collection.</param>
        /// <returns><b>true</b> if insert was successful; <b>false</b> if insert was unsuccessful.</returns>
        public bool Insert(int index, [NotNull]Workspace workspace)
        {
            if (workspace == null)
                throw new ArgumentNullException("workspace");
            //
            // Construct and raise the cancelable event:
            //
            var wsArgs = new WorkspaceCancelEventArgs(workspace);
            // Handlers may set Cancel. If they do, nothing is written and AddingCanceled is raised
            // instead.
            OnAdding(wsArgs);
            if (!wsArgs.Cancel)
            {
                //
                // Insert the metadata into the table:
                //
                Row row = workspace.Row;
                // The row is passed by ref, so the table may replace it, for example with
                // generated values. Reset below rebinds the workspace to whatever row comes back.
                if (_table.InsertRow(ref row))
                {
                    //
                    // Create a relationship between this workspace and every user group the current user is a member of:
                    //
                    if (_connection.SelectedUser != null)
                    {
                        // Links the workspace to every group of the current user; if the user has
                        // no groups, no link row is written. Without a link row, Load's group
                        // filter hides the workspace, even from its creator after a reload.
                        foreach (UserGroup userGroup in _connection.SelectedUser.UserGroups)
                        {
                            Row rowUGW = _table_UGW.CreateRow();
                            rowUGW.Attributes.Get("USERGROUP_ID").Value = userGroup.ID;
                            rowUGW.Attributes.Get("WORKSPACE_ID").Value = workspace.ID;
                            // The result of each link insert is ignored, so a failed link does not
                            // stop the workspace insert from reporting success.
                            _table_UGW.InsertRow(ref rowUGW);

                            
                        }
                    }

                    // This must run before the list insert, so the in-memory object carries the
                    // row as stored, including database-assigned values.
                    workspace.Reset(row);
                    _workspaces.Insert(index, workspace);
                    // Sorting right after inserting means the index argument only sets a temporary
                    // position; the item ends up at its place by name.
                    Sort();
                    OnAdded(new WorkspaceEventArgs(workspace));
                    // The user-group workspace cache is reloaded so it sees the link rows just
                    // written.
                    if (_connection.UserGroupWorkspaces != null)
                    {
                        _connection.UserGroupWorkspaces.Load();
                    }
                    return true;
                }
            
            }
            else
            {
                
                // A failed database insert raises no event; only cancellation does. Both cases
                // return false.
                OnAddingCanceled(new WorkspaceEventArgs(workspace));
            }
            return false;
        }



        void IList.Remove([NotNull]object value)
        {
            // A non-Workspace value becomes null, so Remove does nothing.
            Remove(value as Workspace);
        }

        /// <summary>
        /// Removes a workspace from this collection and deletes it from the database.
        /// </summary>
        /// <param name="workspace">The <see cref="Workspace"/> object to remove from this collection.</param>
        public void Remove([CanBeNull]Workspace workspace)
        {
            if (workspace == null)
                return;
            //
            // Check if workspace is private or user is administrator
            //
            if (!workspace.IsPrivate)
            {
                // A workspace that is not private can only be removed by a selected user who is an
                // admin. A private one can be removed by anyone, even with no selected user.
                if ((_connection.SelectedUser == null || !_connection.SelectedUser.IsAdmin))
                    throw new NotPrivilegedUserException();
            }

            //
            // Raise the cancelable event:
            //
            var wsCancelArgs = new WorkspaceCancelEventArgs(workspace);
            // If a handler cancels, nothing is deleted and RemovingCanceled is raised.
            OnRemoving(wsCancelArgs);
            if (!wsCancelArgs.Cancel)
            {
                // Delete the user-group link first:
                _table_UGW.DeleteRow("WORKSPACE_ID='" + workspace.ID.ToString() + "'");
                //
                // Delete the workspace from the table:
                //
                _table.DeleteRow("ID='" + workspace.ID.ToString() + "'");

                //
                // Delete from in-memory list:
                //
                _workspaces.Remove(workspace);

                //
                // Remove all the WSD relationships this ws has:
                //
                WorkspaceDocumentList wsdList = _connection.WorkspaceDocumentList;
                // Matches are collected first and removed afterwards, because removing from
                // wsdList while enumerating it would change the collection under the foreach.
                System.Collections.Generic.IList<WorkspaceDocument> removeList = new System.Collections.Generic.List<WorkspaceDocument>();
                foreach (WorkspaceDocument wsd in wsdList)
                {
                    if (wsd.WorkspaceId.Equals(workspace.ID))
                    {
                        removeList.Add(wsd);
                    }
                }
                foreach (WorkspaceDocument wsd in removeList)
                {
                    wsdList.Remove(wsd);
                }

                //
                // Reload the dependent lists:
                //

                if (_connection.UserGroupWorkspaces != null)
                    _connection.UserGroupWorkspaces.Load();
                // This is checked for null here, but the same list was used above without a check,
                // so a null list would already have thrown in the foreach.
                if (_connection.WorkspaceDocumentList != null)
                    _connection.WorkspaceDocumentList.Reset();
                OnRemoved(new WorkspaceEventArgs(workspace));

            }
            else
            {

                OnRemovingCanceled(new WorkspaceEventArgs(workspace));
            }
        }

        /// <summary>
        /// Remove a workspace with the specified name from this collection.
        /// </summary>
        /// <param name="workspaceName">The name of the workspace.</param>
        public void Remove([NotNull]string workspaceName)
        {
            // Name matching ignores case, so this removes the first workspace whose name matches
            // case-insensitively.
            if (Contains(workspaceName))
            {
                Remove(this[workspaceName]);
            }
        }

        bool IList.Contains([NotNull]object value)
        {
            return Contains(value as Workspace);
        }

        /// <summary>
        /// Determines whether the specified workspace is in this collection.
        /// </summary>
        /// <param name="workspace">The <see cref="Workspace"/> object to locate in this collection.</param>
        /// <returns>
        /// <b>true</b> if the workspace is found in this collection; otherwise <b>false</b>.
        /// </returns>
        public bool Contains([NotNull]Workspace workspace)
        {
            return _workspaces.Contains(workspace);
        }

        /// <summary>
        /// Determines whether workspace with the specified name is in this collection.
        /// </summary>
        /// <param name="workspaceName">The name of the workspace to locate in this collection.</param>
        /// <returns>
        /// <b>true</b> if a workspace with the supplied name is found in this collection; otherwise <b>false</b>.
        /// </returns>
        public bool Contains([NotNull]string workspaceName)
        {
            // This throws on null even though the string indexer alone would simply return null.
            if (workspaceName == null)
                throw new ArgumentNullException("workspaceName");
            Workspace ws = this[workspaceName];
            if (ws == null)
                return false;
            else
                return Contains(ws);
        }

        /// <summary>
        /// Returns false when no workspace has this ID.
        /// </summary>
        public bool Contains(Guid ID)
        {
            Workspace ws = this[ID];
            if (ws == null)
                return false;
            else
                return Contains(ws);
        }


        int IList.IndexOf([NotNull]object value)
        {
            return IndexOf(value as Workspace);
        }

        /// <summary>
        /// Determines the index of a specific workspace in the collection.
        /// </summary>
        /// <param name="workspace">The <see cref="Workspace"/> object to locate in this collection.</param>
        /// <returns>
        /// The index of the workspace, if found; otherwise, -1.
        /// </returns>
        public int IndexOf([NotNull] Workspace workspace)
        {
            return _workspaces.IndexOf(workspace);
        }

        /// <summary>
        /// Determines the index of the workspace with specified name in this collection.
        /// </summary>
        /// <param name="workspaceName">The name of the workspace to locate in this collection.</param>
        /// <returns>The zero-based index of the workspace, if found; otherwise, -1.</returns>
        public int IndexOf([NotNull]string workspaceName)
        {
            if (workspaceName == null)
                throw new ArgumentNullException("workspaceName");

            // Linear scan, case-insensitive. With names that differ only in case, the first in
            // list order wins.
            for (int i = 0; i < _workspaces.Count; i++)
            {
                Workspace workspace = this[i];
                if (workspace != null && String.Equals(workspaceName, workspace.Name, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Linear scan by ID; returns -1 if no workspace matches.
        /// </summary>
        public int IndexOf(Guid id)
        {
            for (int i = 0; i < _workspaces.Count; i++)
            {
                Workspace workspace = this[i];
                if (workspace != null && workspace.ID == id)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// A non-Workspace value becomes null, and Insert then throws.
        /// </summary>
        int IList.Add([NotNull]object value)
        {
            return Add(value as Workspace);
        }

        /// <summary>
        /// Adds a workspace with the given name and description to this collection.
        /// </summary>
        /// <param name="name">Workspace name.</param>
        /// <param name="description">Workspace description.</param>
        /// <param name="userID">User ID.</param>
        /// <returns>The workspace with the specified values.</returns>
        ///<exception cref="ArgumentNullException"><paramref name="name"/> is <b>null</b>.</exception>
        [CanBeNull]
        public Workspace Add([NotNull]string name, [CanBeNull]string description, Guid userID)
        {
            // The workspace object is built before the insert. If a handler cancels or the
            // database insert fails, it is discarded and null is returned.
            var ws = new Workspace(_connection, name, description, userID);
            return Add(ws) != -1 ? ws : null;
        }

        ///<summary>
        /// Adds a workspace to this collection.
        /// </summary>
        ///<param name="workspace">The workspace to add to this collection.</param>
        ///<returns> The number of workspaces after the insert; <b>-1</b> if the insert was unsuccessful.</returns>
        public int Add([NotNull]Workspace workspace)
        {
            // The result is the count after the insert, not the new item's index, because Sort may
            // have moved it. For example, 3 items become 4 and 4 is returned.
            return Insert(Count, workspace) ? Count : -1;
        }

        /// <summary>
        /// Removes all workspaces from this collection.
        /// <para>This removes all the workspaces and user-workspace relationships for the current workspace owner.</para>
        /// </summary>
        public void Clear()
        {
            // Walks from the end so each removal leaves the lower indexes in place. An exception
            // from Remove, such as a non-admin meeting a non-private workspace, stops the loop
            // partway through.
            for (int i = Count - 1; i >= 0; i--)
                Remove(this[i]);
        }

        /// <summary>
        /// Returns <b>false</b>.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The setter is not supported; elements change only through Insert and Remove.
        /// </summary>
        [CanBeNull]
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        ///<summary>
        /// Gets the <see cref="Workspace"/> at the specified index.
        ///</summary>
        ///<param name="index">The index.</param>
        ///<value>The workspace at the requested index or <b>null</b>.</value>
        [CanBeNull]
        public Workspace this[int index]
        {
            get
            {
                // An out-of-range index returns null instead of throwing. That includes -1, which
                // lets the ID and name indexers pass a failed lookup straight through.
                return index >= Count || index < 0 ? null : (Workspace)_workspaces[index];
            }
        }

        /// <summary>
        /// Retrieves the workspace with the specified workspace id.
        /// </summary>
        /// <param name="id">The id of the workspace to be retrieved.</param>
        /// <returns>The workspace with the specified id or <see langword="null" />.</returns>
        [CanBeNull]
        public Workspace this[Guid id]
        {
            get
            {
                return this[IndexOf(id)];
            }
        }

        /// <summary>
        /// Retrieves the workspace with the name given.
        /// </summary>
        /// <param name="workspaceName">The name of the workspace to retrieve.</param>
        /// <returns>The workspace with the given name or <see langword="null" />.</returns>
        [CanBeNull]
        public Workspace this[[NotNull]string workspaceName]
        {
            get
            {
                return this[IndexOf(workspaceName)];
            }
        }

        /// <summary>
        /// Returns <b>false</b>.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Not supported.
        /// <para>Copies the elements of this collection to an array, starting at a particular array index.</para>
        /// </summary>
        /// <param name="array">The array that is the destination of the elements copied from this collection.
        /// The array must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException(); 
        }

        /// <summary>
        /// Not supported.
        /// <para>Gets a value indicating whether this collection is synchronized.</para>
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                throw new NotSupportedException(); 
            }
        }

        /// <summary>
        /// Gets the number of workspaces in this collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _workspaces.Count;
            }
        }

        /// <summary>
        /// Not supported.
        /// <para>Gets an object that can be used to syncronize access to this collection.</para>
        /// </summary>
        public object SyncRoot
        {
            get
            {
                throw new NotSupportedException(); 
            }
        }

        #endregion

        #region Events

        ///<summary>
        /// Occurs before a new <see cref="Workspace"/> is added to this collection.
        ///</summary>
        public event WorkspaceCancelEventHandler Adding;

        ///<summary>
        /// Occurs when the add operation of a new <see cref="Workspace"/> is canceled.
        ///</summary>
        public event WorkspaceEventHandler AddingCanceled;

        ///<summary>
        /// Occurs after a new <see cref="Workspace"/> is added to this collection.
        ///</summary>
        public event WorkspaceEventHandler Added;

        ///<summary>
        /// Occurs before a <see cref="Workspace"/> in this collection is updated.
        ///</summary>
        public event WorkspaceCancelEventHandler Updating;

        /// <summary>
        /// Occurs when the update of a <see cref="Workspace"/> in this collection is canceled.
        /// </summary>
        public event WorkspaceEventHandler UpdatingCanceled;

        ///<summary>
        /// Occurs when a <see cref="Workspace"/> in this collection is updated.
        ///</summary>
        public event WorkspaceEventHandler Updated;

        ///<summary>
        /// Occurs before a <see cref="Workspace"/> is removed from this collection.
        ///</summary>
        public event WorkspaceCancelEventHandler Removing;

        ///<summary>
        /// Occurs when the removal of a <see cref="Workspace"/> is canceled.
        ///</summary>
        public event WorkspaceEventHandler RemovingCanceled;

        ///<summary>
        /// Occurs after a <see cref="Workspace"/> is removed from this collection.
        ///</summary>
        public event WorkspaceEventHandler Removed;

        ///<summary>
        /// Raised the <see cref="Adding"/> event.
        ///</summary>
        protected virtual void OnAdding([NotNull]WorkspaceCancelEventArgs e)
        {
            if (Adding != null)
                Adding(this, e);
        }

        ///<summary>
        /// Raised the <see cref="Added"/> event.
        ///</summary>
        protected virtual void OnAdded([NotNull]WorkspaceEventArgs e)
        {
            if (Added != null)
                Added(this, e);
        }

        ///<summary>
        /// Raised the <see cref="AddingCanceled"/> event.
        ///</summary>
        protected virtual void OnAddingCanceled([NotNull]WorkspaceEventArgs e)
        {
            if (AddingCanceled != null)
                AddingCanceled(this, e);
        }

        ///<summary>
        /// Raised the <see cref="Updating"/> event.
        ///</summary>
        protected virtual void OnUpdating([NotNull]WorkspaceCancelEventArgs e)
        {
            if (Updating != null)
                Updating(this, e);
        }

        ///<summary>
        /// Raised the <see cref="Updated"/> event.
        ///</summary>
        protected virtual void OnUpdated([NotNull]WorkspaceEventArgs e)
        {
            if (Updated != null)
                Updated(this, e);
        }

        ///<summary>
        /// Raised the <see cref="UpdatingCanceled"/> event.
        ///</summary>
        protected virtual void OnUpdatingCanceled([NotNull]WorkspaceEventArgs e)
        {
            if (UpdatingCanceled != null)
                UpdatingCanceled(this, e);
        }

        ///<summary>
        /// Raised the <see cref="Removing"/> event.
        ///</summary>
        protected virtual void OnRemoving([NotNull] WorkspaceCancelEventArgs e)
        {
            if (Removing != null)
                Removing(this, e);
        }

        ///<summary>
        /// Raised the <see cref="Removed"/> event.
        ///</summary>
        protected virtual void OnRemoved([NotNull] WorkspaceEventArgs e)
        {
            if (Removed != null)
                Removed(this, e);
        }

        ///<summary>
        /// Raised the <see cref="RemovingCanceled"/> event.
        ///</summary>
        protected virtual void OnRemovingCanceled([NotNull]WorkspaceEventArgs e)
        {
            if (RemovingCanceled != null)
                RemovingCanceled(this, e);
        }


        #endregion

        #region IComparer Members

        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">First object to compare.</param>
        /// <param name="y">Second object to compare.</param>
        /// <returns>Less than zero if workspace name x is less than the workspace's name y 
        /// <para>Zero if workspace name x is equal to workspace name y</para>
        /// <para>Greater than zero if x is greater than workspace name y</para>
        /// <para>
        /// - Both objects are compared by name.
        /// </para>
        ///  </returns>
        public int Compare([CanBeNull]object x, [CanBeNull]object y)
        {
            // Treats the same reference, or two nulls, as equal.
            if (x == y)
                return 0;

            var workspaceX = x as Workspace;
            var workspaceY = y as Workspace;

            if (workspaceX == null && workspaceY == null)
                return 0;

            // Null or non-Workspace items sort before any workspace.
            if (workspaceX == null)
                return -1;

            if (workspaceY == null)
                return 1;

            // Ordinal comparison is case-sensitive, for example "Zeta" sorts before "alpha", while
            // name lookup ignores case.
            return string.Compare(workspaceX.Name, workspaceY.Name, StringComparison.Ordinal);
        }
        #endregion
    }
}
