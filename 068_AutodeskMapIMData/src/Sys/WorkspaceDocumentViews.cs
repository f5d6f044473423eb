using System;
using System.Collections;

using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Defines a connection between a document view and a workspace.
    /// Obsolete as of Map3D2014.
    /// </summary>
    [Obsolete("Workspace document views are not supported in Map3D 2013 anymore. Use class WorkspaceDocumentList.", false)]
    public class WorkspaceDocumentViews : IList, ICollection, IEnumerable, IComparer
    {
        /// <summary>
        /// Name of the table
        /// </summary>
        public const string TABLE_NAME = "TB_WORKSPACE_DOCUMENT_VIEW";

        /// <summary>
        /// The optional fields below choose the load mode: workspace first, then documentView,
        /// otherwise the whole table.
        /// </summary>
        private readonly SysConnection connection;

        private readonly Workspace workspace;
        private readonly DocumentView documentView;

        /// <summary>
        /// Used only together with workspace; it narrows a workspace load to the views of one
        /// document.
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Must be an element of the list or null; the Active setter enforces this.
        /// </summary>
        private WorkspaceDocumentView activeWdv;
        private readonly DBTable table;

        /// <summary>
        /// Untyped list, so every read casts to WorkspaceDocumentView.
        /// </summary>
        private readonly ArrayList workspaceDocumentViews;

        /// <summary>
        /// Constructor for use when all workspaces for a document view should be searched.
        /// </summary>
        /// <param name="documentView">The document view to search in all workspaces.</param>
        internal WorkspaceDocumentViews(DocumentView documentView)
            : this(documentView.Connection, null, documentView, null)
        {
        }

        /// <summary>
        /// Constructor to use when all documents in a worspace should be loaded
        /// </summary>
        /// <param name="workspace">The <paramref name="Workspace"/>instance for this collection.</param>
        internal WorkspaceDocumentViews(Workspace workspace)
            : this(workspace.Connection, workspace, null, null)
        {
        }

        /// <summary>
        /// Constructor to use when one document view of the document should be loaded in the workspace
        /// </summary>
        /// <param name="workspace">The <paramref name="Workspace"/> instance for this collection.</param>
        /// <param name="document">The <paramref name="Document"/> instance for this collection.</param>
        public WorkspaceDocumentViews(Workspace workspace, Document document)
            : this(workspace.Connection, workspace, null, document)
        {
        }

        /// <summary>
        /// Constructor to load all workspace document views in the <paramref name="SysConnection"/>
        /// </summary>
        /// <param name="connection">The <paramref name="SysConnection"/>.</param>
        internal WorkspaceDocumentViews(SysConnection connection)
            : this(connection, null, null, null)
        {
            // EMPTY
        }

        /// <summary>
        /// Constructor for all use cases.
        /// </summary>
        /// <param name="connection">The <paramref name="SysConnection"/> instance.</param>
        /// <param name="workspace">Workspace to be loaded, when this parameter is set all document views of this workspace will be loaded for this collection.</param>
        /// <param name="documentView">DocumentView to be used, when this parameter is set in all workspaces this document view will be loaded for this collection.</param>
        /// <param name="document">If not null on load in an workspace only the defined document will be searched.</param>
        private WorkspaceDocumentViews(SysConnection connection, Workspace workspace, DocumentView documentView, Document document)
        {
            this.workspaceDocumentViews = new ArrayList();
            this.connection = connection;
            this.workspace = workspace;
            this.documentView = documentView;
            this.document = document;
            // Each instance opens its own table object on the shared connection.
            table = new DBTable(this.connection, TABLE_NAME);
        }

        /// <summary>
        /// Loads the list.
        /// Workspace is loaded empty!
        /// </summary>
        public void Load()
        {
            //Empty list
            workspaceDocumentViews.Clear();

            //F1179136 - Designer freezes when going from workspace overview to a dynamic workspace
            connection.DocumentViews.Removed -= DocumentViewRemoved;

            if (workspace != null)
            {
                // In both workspace branches the entries come from the connection's full list, not
                // from the table, and they are the same objects that list holds.
                if (document == null)
                {
                    //INFO: document is not set, so load all document views of the workspace
                    foreach (WorkspaceDocumentView wdv in connection.WorkspaceDocumentViews)
                    {
                        if (wdv.WorkspaceID == workspace.ID)
                        {
                            workspaceDocumentViews.Add(wdv);
                        }
                    }

                    //INFO: set active attribute because it is not set
                    if (this.Count > 0)
                    {
                        // After Sort runs below, this may no longer be the first element.
                        Active = this[0];
                    }
                }
                else
                {
                    //INFO: document is set, so load only document views of the workspace which are assigned to the document
                    foreach (WorkspaceDocumentView wdv in connection.WorkspaceDocumentViews)
                    {
                        if (wdv.WorkspaceID.Equals(workspace.ID))
                        {
                            // Reading DocumentView throws if any link of this workspace points to
                            // a missing document view.
                            if (wdv.DocumentView.DocumentID.Equals(document.ID))
                            {
                                workspaceDocumentViews.Add(wdv);

                                //INFO: set active attribute because it is not set
                                Active = wdv;
                            }
                        }
                    }
                }

                // Only workspace loads are sorted; the other two modes keep load order.
                Sort();
            }
            else if (documentView != null)
            {
                foreach (WorkspaceDocumentView wdv in connection.WorkspaceDocumentViews)
                {
                    if (wdv.DocumentViewID == documentView.ID)
                    {
                        workspaceDocumentViews.Add(wdv);
                    }
                }
            }
            else
            {
                //INFO: workspace == null && documentView == null -> so load all workspace document views

                System.Collections.Generic.List<string> keys = new System.Collections.Generic.List<string>();

                // This mode reads the raw table; it is the one the connection-wide list uses to
                // fill itself.
                foreach (Row row in table.GetRows())
                {
                    Data.Attribute attWorkspaceID = row.Attributes["WORKSPACE_ID"];
                    Data.Attribute attDocumentViewID = row.Attributes["DOCUMENT_VIEW_ID"];
                    if (attWorkspaceID != null && attDocumentViewID != null)
                    {
                        // The key is "workspace.view", so a pair that appears in several rows is
                        // loaded only once and the first row found wins.
                        string key = attWorkspaceID.ValueString + "." + attDocumentViewID.ValueString;

                        if (!keys.Contains(key))
                        {
                            keys.Add(key);
                            WorkspaceDocumentView newWdv = new(this.connection, row);
                            //F1114443
                            if (newWdv.Workspace != null)
                                workspaceDocumentViews.Add(newWdv);
                        }
                    }
                }
            }

            if (workspaceDocumentViews.Count > 0)
            {
                // Subscribed only when there is something that a removed document view could
                // affect.
                connection.DocumentViews.Removed += DocumentViewRemoved;
            }
        }

        /// <summary>
        /// Returns an enumerator that can iterate through the <see cref="Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews"/>.
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return workspaceDocumentViews.GetEnumerator();
        }


        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Removes an instance of <see cref="WorkspaceDocumentView"/> from the collection.
        /// </summary>
        /// <param name="index">the index position of the instance to remove.</param>
        public void RemoveAt(int index)
        {
            Remove((WorkspaceDocumentView)this[index]);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, value as WorkspaceDocumentView);
        }

        /// <summary>
        /// Inserts a WorkspaceDocumentView instance * into the collection.
        /// </summary>
        /// <param name="index">index position in the collection where to insert the new instance.</param>
        /// <param name="workspaceDocumentView">Instance of type <see cref="WorkspaceDocumentView"/> to add.</param>
        /// <returns>false if failed otherwise true.</returns>
        public bool Insert(int index, WorkspaceDocumentView workspaceDocumentView)
        {
            // F1042383
            if (workspace != null)
            {
                // Inserting through a workspace-bound list only adds to the connection's list,
                // which writes the row and fires events there; this list is not changed here.
                if (workspace.DocumentViews.Contains(workspaceDocumentView.DocumentViewID))
                {
                    // Neither name lookup is checked for null before use.
                    throw new DocumentAlreadyInWorkspaceException(connection.DocumentViews[workspaceDocumentView.DocumentViewID].Document.Name, connection.Workspaces[workspaceDocumentView.WorkspaceID].Name);
                }

                // Add returns the new count, or -1 on failure, so only -1 counts as failure.
                return connection.WorkspaceDocumentViews.Add(workspaceDocumentView) != -1;
            }

            WorkspaceDocumentViewCancelEventArgs wdve = new(workspaceDocumentView);


            // Any Adding handler can veto; if one does, AddingCanceled fires and nothing is
            // written.
            OnAdding(wdve);
            if (!wdve.Cancel)
            {
                Row row = workspaceDocumentView.Row;
                // row is passed by ref and used to reset the instance, so it takes on the values
                // as written.
                if (table.InsertRow(ref row))
                {
                    workspaceDocumentView.Reset(row);
                    // Appended at the end whatever index was passed and without sorting; the index
                    // argument is not used.
                    workspaceDocumentViews.Add(workspaceDocumentView);
                    OnAdded(new WorkspaceDocumentViewEventArgs(workspaceDocumentView));
                    return true;
                }
            }
            else
            {
                OnAddingCanceled(new WorkspaceDocumentViewEventArgs(workspaceDocumentView));
            }

            return false;
        }

        void IList.Remove(object value)
        {
            Remove(value as WorkspaceDocumentView);
        }

        /// <summary>
        /// Removes the specified document view.
        /// </summary>
        /// <param name="workspaceDocumentView">The document view to remove.</param>
        public void Remove(WorkspaceDocumentView workspaceDocumentView)
        {
            // A workspace-bound list removes through the connection's list and drops the item from
            // itself only through the Removed callback attached around the call.
            if (this.workspace != null)
            {
                connection.WorkspaceDocumentViews.Removed += WorkspaceDocumentViewsRemoved;
                connection.WorkspaceDocumentViews.Remove(workspaceDocumentView);
                // Detached straight away, so this list reacts only to its own removal and not to
                // later removals made elsewhere.
                connection.WorkspaceDocumentViews.Removed -= WorkspaceDocumentViewsRemoved;
            }
            else
            {
                WorkspaceDocumentViewCancelEventArgs wdve = new(workspaceDocumentView);
                OnRemoving(wdve);
                if (!wdve.Cancel)
                {
                    // Deletes by view id and workspace id together, so every row with that pair is
                    // deleted.
                    table.DeleteRow("DOCUMENT_VIEW_ID='" + workspaceDocumentView.DocumentViewID.ToString() + "' and WORKSPACE_ID='" + workspaceDocumentView.WorkspaceID + "'");
                    // Goes through Equals, so the first entry with the same document view id is
                    // removed.
                    workspaceDocumentViews.Remove(workspaceDocumentView);
                    OnRemoved(new WorkspaceDocumentViewEventArgs(workspaceDocumentView));
                }
                else
                {
                    OnRemovingCanceled(new WorkspaceDocumentViewEventArgs(workspaceDocumentView));
                }
            }
        }

        /// <summary>
        /// Removes the removed workspace document view from the list
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">Event arguments</param>
        private void WorkspaceDocumentViewsRemoved(object sender, WorkspaceDocumentViewEventArgs e)
        {
            // Also matched by document view id through Equals.
            workspaceDocumentViews.Remove(e.WorkspaceDocumentView);
        }

        /// <summary>
        /// Removes the specified document view.
        /// </summary>
        /// <param name="documentViewID">The ID of the document view to remove.</param>
        public void Remove(Guid documentViewID)
        {
            // Matches on the document view id but then looks the entry up again by its own ID
            // through the Guid indexer.
            foreach (WorkspaceDocumentView wdv in workspaceDocumentViews)
            {
                if (wdv.DocumentViewID == documentViewID)
                {
                    this.Remove(this[wdv.ID]);
                    return;
                }
            }

            // Unlike the other remove methods, a missing id here throws instead of doing nothing.
            throw new WorkspaceDocumentViewNotFoundException(documentViewID);
        }

        bool IList.Contains(object value)
        {
            return Contains(value as WorkspaceDocumentView);
        }

        /// <summary>
        /// Gets if the collection contains the specified document view.
        /// </summary>
        /// <param name="workspaceDocumentView">The document view to search for.</param>
        /// <returns>true if the document view object is found in the collection..</returns>
        public bool Contains(WorkspaceDocumentView workspaceDocumentView)
        {
            // Uses Equals, so any entry with the same document view id counts as contained.
            return workspaceDocumentViews.Contains(workspaceDocumentView);
        }

        /// <summary>
        /// Gets if the collection contains the specified document view.
        /// </summary>
        /// <param name="documentViewID">the ID of the document view to search for.</param>
        /// <returns>true if the document view object is found in the collection..</returns>
        public bool Contains(Guid documentViewID)
        {
            foreach (WorkspaceDocumentView wdv in workspaceDocumentViews)
            {
                if (wdv.DocumentViewID == documentViewID)
                {
                    return true;
                }
            }

            return false;
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as WorkspaceDocumentView);
        }

        /// <summary>
        /// Returns the index of the specified document view.
        /// </summary>
        /// <param name="workspaceDocumentView">The document view to get the index of.</param>
        /// <returns>-1 if the document view was not found in the collection.</returns>
        public int IndexOf(WorkspaceDocumentView workspaceDocumentView)
        {
            return workspaceDocumentViews.IndexOf(workspaceDocumentView);
        }

        /// <summary>
        /// Returns the index of the document view that corresponts to the specified workspace document ID.
        /// </summary>
        /// <param name="id">The workspace document ID to search for.</param>
        /// <returns>The index of the workspace document view that corresponts to a workspace document ID.</returns>
        public int IndexOf(Guid id)
        {
            for (int i = 0; i < workspaceDocumentViews.Count; i++)
            {
                WorkspaceDocumentView wdv = (WorkspaceDocumentView)this[i];
                // Compares the link's own ID, not DocumentViewID.
                if (wdv.ID == id)
                {
                    return i;
                }
            }

            return -1;
        }

        int IList.Add(object value)
        {
            // The object's string form must parse as a Guid, or the Guid constructor throws.
            return Add(new Guid(value.ToString()));
        }

        /// <summary>
        /// Adds a document to this workspace. The document is added at the end of the list of document views, the highes
        /// possible priority.
        /// </summary>
        /// <param name="documentViewID">The ID of the document view to add.</param>
        /// <returns>The index the new document view has got inside the workspace.</returns>
        public int Add(Guid documentViewID)
        {
            // Uses workspace.ID, so this overload needs a workspace-bound list.
            return Add(new WorkspaceDocumentView(connection, workspace.ID, documentViewID));
        }

        /// <summary>
        /// Adds a document to this workspace. The position of the document view is determined be its 
        /// <see cref="WorkspaceDocumentView.Priority"/>.
        /// </summary>
        /// <param name="wdv">the new <see cref="WorkspaceDocumentView"/></param>
        /// <returns>the index the new document view has got inside the workspace or <i>-1</i> if something was wrond.</returns>
        /// <remarks>If the <see cref="WorkspaceDocumentView.Priority"/> of the new <see cref="WorkspaceDocumentView"/> is lower as zero than zero will used. IsF it is higher as ninety-nine (99) than ninety-nine will used.</remarks>
        public int Add(WorkspaceDocumentView wdv)
        {
            //INFO: check if the workspace document view belongs to a workspace for extended operability with connection.Add
            if (this.workspace != null)
            {
                // A workspace-bound list forces its own workspace id onto the item, whatever it
                // had before.
                wdv.WorkspaceID = workspace.ID;
            }

            //INFO: check if the workspace to which the new workspace document view blongs really exists
            if (wdv.Workspace == null)
            {
                // Checked before Insert so a link to a missing workspace is never written.
                throw new WorkspaceNotFoundException(wdv.WorkspaceID.ToString());
            }

            //INFO: add the new workspace document view
            if (Insert(this.Count, wdv))
            {
                // A workspace-bound list writes through the connection's list, so the item is
                // appended here as well; the new item is then the last entry.
                if (this.workspace != null)
                {
                    workspaceDocumentViews.Add(wdv);
                }

                return this.Count - 1;
            }

            return -1;
        }

        /// <summary>
        /// Clears the workspace from the currently in memory saved document views.
        /// </summary>
        public void Clear()
        {
            // Counts down because each Remove shortens the list; counting up would skip every
            // other item.
            for (int i = Count - 1; i >= 0; i--)
            {
                Remove(this[i]);
            }
        }

        /// <summary>
        /// Gets if the collection is read-only or not.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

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

        /// <summary>
        /// Gets a workspacedocumentview by index in collection.
        /// </summary>
        public WorkspaceDocumentView this[int index]
        {
            get
            {
                // Out-of-range indexes give null instead of throwing; this[Guid] relies on that
                // when IndexOf returns -1.
                if (index >= Count || index < 0)
                {
                    return null;
                }

                return (WorkspaceDocumentView)workspaceDocumentViews[index];
            }
        }

        /// <summary>
        /// Gets a workspacedocumentview by id.
        /// </summary>
        public WorkspaceDocumentView this[Guid id]
        {
            get
            {
                return this[IndexOf(id)];
            }
        }

        /// <summary>
        /// Gets a workspacedocumentview by document.
        /// </summary>
        public WorkspaceDocumentView this[Document doc]
        {
            get
            {
                foreach (WorkspaceDocumentView wdv in workspaceDocumentViews)
                {
                    // DocumentView throws for a missing view instead of returning null, so the
                    // null test never skips one.
                    if (wdv.DocumentView != null && wdv.DocumentView.DocumentID == doc.ID)
                        return wdv;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns if the list has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the array into the specified array at the specified index.
        /// </summary>
        /// <param name="array">The target array.</param>
        /// <param name="index">The index of the target array to copy to.</param>
        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns if the list is syncronized.
        /// </summary>
        /// <value>
        /// Not implemented.
        /// </value>
        public bool IsSynchronized
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the number of entries in the collection.
        /// </summary>
        public int Count
        {
            get { return workspaceDocumentViews.Count; }
        }

        /// <summary>
        /// Gets the number of entries in the collection that have the include in generating graphic flag set to true.
        /// </summary>
        public int CountIncludeInGeneratingGraphic
        {
            get
            {
                int count = 0;
                // Reads DocumentView flags only; it does not touch the linked document view.
                for (int i = 0; i < workspaceDocumentViews.Count; i++)
                {
                    if (this[i].IncludeInGeneratingGraphic)
                        count++;
                }

                return count;
            }
        }

        /// <summary>
        /// Gets the number of entries in the collection that have the show in TB client flag set to true.
        /// </summary>
        public int CountShowInTBClient
        {
            get
            {
                int count = 0;
                for (int i = 0; i < workspaceDocumentViews.Count; i++)
                {
                    if (this[i].ShowInTBClient)
                        count++;
                }

                return count;
            }
        }

        /// <summary>
        /// Returns not the sync root of the array list.
        /// </summary>
        /// <value>
        /// Not implemented.
        /// </value>
        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }

        #region Events

        /// <summary>
        /// Raises an event before the insert of a <see cref="WorkspaceDocumentView"/> hase been done.
        /// </summary>
        public event WorkspaceDocumentViewCancelEventHandler Adding;

        /// <summary>
        /// Raises the event after the cancel of adding a new <see cref="WorkspaceDocumentView"/>
        /// </summary>
        public event WorkspaceDocumentViewEventHandler AddingCanceled;

        /// <summary>
        /// Raises the event after the insert of a <see cref="WorkspaceDocumentView"/> hase been done.
        /// </summary>
        public event WorkspaceDocumentViewEventHandler Added;

        /// <summary>
        /// Raises an event before the update of a <see cref="WorkspaceDocumentView"/> hase been done.
        /// </summary>
        public event WorkspaceDocumentViewCancelEventHandler Updating;

        /// <summary>
        /// Raises the event after the cancel of updating a <see cref="WorkspaceDocumentView"/>
        /// </summary>
        public event WorkspaceDocumentViewEventHandler UpdatingCanceled;

        /// <summary>
        /// Raises the event after the update of a <see cref="WorkspaceDocumentView"/> hase been done.
        /// </summary>
        public event WorkspaceDocumentViewEventHandler Updated;

        /// <summary>
        /// Raises an event before the delete of a <see cref="WorkspaceDocumentView"/> hase been done.
        /// </summary>
        public event WorkspaceDocumentViewCancelEventHandler Removing;

        /// <summary>
        /// Raises the event after the cancel of removing a <see cref="WorkspaceDocumentView"/>
        /// </summary>
        public event WorkspaceDocumentViewEventHandler RemovingCanceled;

        /// <summary>
        /// Raises the event after the delete of a <see cref="WorkspaceDocumentView"/> hase been done.
        /// </summary>
        public event WorkspaceDocumentViewEventHandler Removed;

        /// <summary>
        /// Fires the <see cref="Adding"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnAdding(WorkspaceDocumentViewCancelEventArgs e)
        {
            if (Adding is not null)
                Adding(this, e);
        }

        /// <summary>
        /// Fires the <see cref="Added"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnAdded(WorkspaceDocumentViewEventArgs e)
        {
            if (Added is not null)
                Added(this, e);
        }

        /// <summary>
        /// Fires the <see cref="AddingCanceled"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnAddingCanceled(WorkspaceDocumentViewEventArgs e)
        {
            if (AddingCanceled is not null)
                AddingCanceled(this, e);
        }

        /// <summary>
        /// Fires the <see cref="Updating"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnUpdating(WorkspaceDocumentViewCancelEventArgs e)
        {
            if (Updating is not null)
                Updating(this, e);
        }

        /// <summary>
        /// Fires the <see cref="Updated"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnUpdated(WorkspaceDocumentViewEventArgs e)
        {
            if (Updated is not null)
                Updated(this, e);
        }

        /// <summary>
        /// Fires the <see cref="UpdatingCanceled"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnUpdatingCanceled(WorkspaceDocumentViewEventArgs e)
        {
            if (UpdatingCanceled is not null)
                UpdatingCanceled(this, e);
        }

        /// <summary>
        /// Fires the <see cref="Removing"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnRemoving(WorkspaceDocumentViewCancelEventArgs e)
        {
            if (Removing is not null)
                Removing(this, e);
        }

        /// <summary>
        /// Fires the <see cref="Removed"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnRemoved(WorkspaceDocumentViewEventArgs e)
        {
            if (Removed is not null)
                Removed(this, e);
        }

        /// <summary>
        /// Fires the <see cref="RemovingCanceled"/> event
        /// </summary>
        /// <param name="e">Event arguments</param>
        protected virtual void OnRemovingCanceled(WorkspaceDocumentViewEventArgs e)
        {
            if (RemovingCanceled is not null)
                RemovingCanceled(this, e);
        }
        #endregion

        /// <summary>
        /// Removes the desired document view from the list.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void DocumentViewRemoved(object sender, DocumentViewEventArgs e)
        {
            foreach (WorkspaceDocumentView wd in workspaceDocumentViews)
            {
                // Only the first matching entry is removed for each event.
                if (wd.DocumentViewID == e.DocumentView.ID)
                {
                    Remove(wd);
                    break;
                }
            }

            // Unsubscribes once the list is empty, so an empty list no longer reacts to removals.
            if (workspaceDocumentViews.Count == 0)
            {
                connection.DocumentViews.Removed -= DocumentViewRemoved;
            }
        }

        /// <summary>
        /// Sort by priority
        /// </summary>
        public void Sort()
        {
            // Uses this class's Compare, which puts higher priority first.
            workspaceDocumentViews.Sort(this);
        }

        /// <summary>
        /// Returns the table object correspondeing to the WorkspaceDocumentViews.
        /// </summary>
        public DBTable Table
        {
            get { return table; }
        }

        /// <summary>
        /// Returns the connection object associated with the WorkspaceDocumentViews.
        /// </summary>
        public SysConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Gets and sets the current active workspace document view.
        /// </summary>
        public WorkspaceDocumentView Active
        {
            get
            {
                return activeWdv;
            }
            set
            {
                // Setting a value not in the list, null included, clears Active without raising
                // ActiveChanged.
                if (workspaceDocumentViews.Contains(value))
                {
                    activeWdv = value;
                    // ActiveChanged fires on every valid assignment, even when the same item is
                    // set again.
                    if (activeWdv != null)
                        OnActiveChanged(new WorkspaceDocumentViewEventArgs(activeWdv));
                }
                else
                {
                    activeWdv = null;
                }
            }
        }

        /// <summary>
        /// Fires the ActiveChanged event.
        /// </summary>
        /// <param name="e">Event argument for the ActiveChanged event.</param>
        protected virtual void OnActiveChanged(WorkspaceDocumentViewEventArgs e)
        {
            if (ActiveChanged is not null)
            {
                ActiveChanged(this, e);
            }
        }

        /// <summary>
        /// Active <see cref="WorkspaceDocumentView"/> changed
        /// </summary>
        public event WorkspaceDocumentViewEventHandler ActiveChanged;


        #region IComparer Members

        /// <summary>
        /// Compares to WorkspaceDocumentView
        /// </summary>
        /// <param name="x"><see cref="WorkspaceDocumentView"/> to compare</param>
        /// <param name="y"><see cref="WorkspaceDocumentView"/> to compare</param>
        /// <returns>The priority of <paramref name="y"/> minus the priority of <paramref name="x"/>
        /// (so that the workspace document view with greater priority will be sorted before)
        /// </returns>
        public int Compare(object x, object y)
        {
            if (x is null && y is null)
            {
                return 0;
            }

            // Nulls sort before every item.
            if (x is null)
            {
                return -1;
            }

            if (y is null)
            {
                return 1;
            }

            // Non-WorkspaceDocumentView arguments become null here and the priority read below
            // throws.
            WorkspaceDocumentView itemNew = x as WorkspaceDocumentView;
            WorkspaceDocumentView itemOld = y as WorkspaceDocumentView;

            //// F1063574-- return inverse value
            return itemOld.Priority - itemNew.Priority;
        }

        #endregion
    }
}
