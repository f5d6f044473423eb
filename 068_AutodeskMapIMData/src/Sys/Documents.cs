using System;
using System.Collections;

using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Encapsulates a collection of documents stored/retrieved by a workspace.
    /// </summary>
    public class Documents : IList, IComparer
    {
        public const string TABLE_NAME = "TB_DOCUMENT";

        private SysConnection _connection;
        private Workspace _workspace;

        private DBTable _table;
        private ArrayList _documents;

        internal Documents(Workspace workspace)
            : this(workspace.Connection, workspace)
        {
        }

        /// <summary>
        /// Creates a cache with document information.
        /// </summary>
        /// <param name="connection">
        /// Connection to obtain document information
        /// </param>
        public Documents(SysConnection connection)
            : this(connection, null)
        {
        }

        /// <summary>
        /// Every instance creates its own table wrapper on the TB_DOCUMENT table, whether or not a
        /// workspace is set.
        /// </summary>
        private Documents(SysConnection connection, Workspace workspace)
        {
            _documents = new ArrayList();
            _connection = connection;
            _workspace = workspace;
            _table = new DBTable((Connection)_connection, TABLE_NAME);
        }

        /// <summary>
        /// Loads all documents from the MapFeature Database.
        /// </summary>
        /// <param name="tbConnections">
        /// This is a hashtable of tbids and their pre defind tbconnections
        /// </param>
        public void Load(Hashtable tbConnections)
        {
            // Load replaces the whole list; documents from an earlier load are dropped without
            // events.
            _documents.Clear();
            if (_workspace != null)
            {
                // Bound to a workspace, the list holds only that workspace's documents that
                // resolve to a Document; entries with no document are skipped.
                foreach (WorkspaceDocument d in _workspace.WorkspaceDocuments)
                {
                    if (d.Document != null)
                    {
                        _documents.Add(d.Document);
                    }
                }
            }
            else
            {
                // Without a workspace, every row is loaded in NAME order, and Sort keeps that
                // order.
                foreach (Row row in _table.GetRows(null, "NAME"))
                {
                    var document = new Document(_connection, row);
                    // A connection supplied for the document's ID is given to it, so the document
                    // does not open its own and never disposes that one.
                    if (tbConnections != null && tbConnections.ContainsKey(document.ID))
                    {
                        document.SetTBConnection(tbConnections[document.ID] as TBConnection);
                    }
                    _documents.Add(document);
                }
            }

            Sort();
        }

        /// <summary>
        /// Sorts the collection. Currently the order is left unchanged.
        /// </summary>
        public void Sort()
        {
        }

        /// <summary>
        /// Access to the underlying table.
        /// </summary>
        /// <value>Table holding document data.</value>
        public DBTable Table
        {
            get { return _table; }
        }

        /// <summary>
        /// Gets an enumerator for this instance.
        /// </summary>
        /// <returns>Enumerator for this instance.</returns>
        public IEnumerator GetEnumerator()
        {
            return _documents.GetEnumerator();
        }

        # region IList interface implementation

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Removes the document at the given index.
        /// </summary>
        /// <param name="index">Index of instance to remove.</param>
        public void RemoveAt(int index)
        {
            // An out-of-range index yields null from the indexer, which is then passed to Remove.
            Remove(this[index]);
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, value as Document);
        }

        /// <summary>
        /// Inserts the given instance to this collection at a given
        /// position.
        /// </summary>
        /// <param name="index">
        /// Position to insert
        /// </param>
        /// <param name="document">
        /// Instance to insert
        /// </param>
        /// <returns><c>true</c> if the instance was inserted.</returns>
        public bool Insert(int index, Document document)
        {
            // A workspace-bound list is read-only; adding and removing are refused with an
            // exception.
            if (_workspace != null)
            {
                throw new InvalidOperationException("Function not allowed.");
            }

            // Execute a cancel-able event before the insert.
            DocumentCancelEventArgs CancelAddEventArgs = new DocumentCancelEventArgs(document);
            OnAdding(CancelAddEventArgs);
            if (!CancelAddEventArgs.Cancel)
            {
                // Names are checked through the connection's own Documents list,
                // case-insensitively. A duplicate name gives false with no event, and
                // AddingCanceled is not raised.
                if (!_connection.Documents.Contains(document.Name))
                {
                    Row row = document.Row;
                    // Only after the row is stored does the document reload it with Reset and join
                    // the list; a failed insert gives false with no event.
                    if (_table.InsertRow(ref row))
                    {
                        document.Reset(row);
                        _documents.Insert(index, document);
                        Sort();

                        // Execute an event after the document is added.
                        OnAdded(new DocumentEventArgs(document));

                        return true;
                    }
                }
            }
            else
            {
                OnAddingCanceled(new DocumentEventArgs(document));
            }

            return false;
        }

        void IList.Remove(object value)
        {
            Remove(value as Document);
        }

        /// <summary>
        /// Removes the given document from the MapFeature Database.
        /// </summary>
        /// <param name="document">
        /// Document to remove.
        /// </param>
        public void Remove(Document document)
        {
            if (_workspace != null)
            {
                throw new InvalidOperationException("Function not allowed.");
            }

            // Execute a cancel-able event before the document is removed.
            DocumentCancelEventArgs CancelRemoveEventArgs = new DocumentCancelEventArgs(document);
            OnRemoving(CancelRemoveEventArgs);
            if (!CancelRemoveEventArgs.Cancel)
            {                
                // The database row is deleted first; if no row is deleted, the exception is thrown
                // before the list or the Removed event change.
                if (_table.DeleteRow("ID='" + document.ID.ToString() + "'"))
                {
                    _documents.Remove(document);
                }
                else
                {
                    throw new DocumentNotFoundException(document.Name);
                }

                // Execute an event after the document is removed.
                OnRemoved(new DocumentEventArgs(document));
                return;
            }

            OnRemovingCanceled(new DocumentEventArgs(document));
        }

        /// <summary>
        /// Removes the document with the given name from this collection.
        /// </summary>
        /// <param name="documentName">
        /// Name of the document to remove.
        /// </param>
        public void Remove(string documentName)
        {
            if (Contains(documentName))
            {
                // The name lookup is case-insensitive, so any casing of an existing name removes
                // that document.
                Remove(this[documentName]);
            }
            else
            {
                throw new DocumentNotFoundException(documentName);
            }
        }

        bool IList.Contains(object value)
        {
            return Contains(value as Document);
        }

        /// <summary>
        /// Checks if the given document is contained in this instance.
        /// </summary>
        /// <param name="document">The document to query</param>
        /// <returns><c>true</c> if document is contained in the collection.</returns>
        public bool Contains(Document document)
        {
            return _documents.Contains(document);
        }

        /// <summary>
        /// Checks if a document with the given name is contained in
        /// this instance.
        /// </summary>
        /// <param name="documentName">The document to query</param>
        /// <returns><c>true</c> if document is contained in the collection.</returns>
        public bool Contains(string documentName)
        {
            // An unknown name gives a null document, and the list never contains null, so the
            // result is false.
            return Contains(this[documentName]);
        }

        /// <summary>
        /// Checks if a document with the given connection identifier is contained in
        /// this instance.
        /// </summary>
        /// <param name="connectionIdentifier">The document to query</param>
        /// <returns><c>true</c> if document is contained in the collection.</returns>
        public bool Contains(ConnectionIdentifier connectionIdentifier)
        {
            foreach (var d in _documents)
            {
                // The identifier getter loads the stored settings of each document on every call,
                // so this scan touches every document.
                if (((Document) d).ConnectionIdentifier != null && ((Document) d).ConnectionIdentifier.Equals(connectionIdentifier))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if a document with the given id is contained in
        /// this instance.
        /// </summary>
        /// <param name="id">The document to query</param>
        /// <returns><c>true</c> if document is contained in the collection.</returns>
        public bool Contains(Guid id)
        {
            return Contains(this[id]);
        }

        int IList.IndexOf(object value)
        {
            return IndexOf(value as Document);
        }

        /// <summary>
        /// Determines the index of the given document in this
        /// collection.
        /// </summary>
        /// <param name="document">The document to query</param>
        /// <returns>Index or -1 if not found.</returns>
        public int IndexOf(Document document)
        {
            return _documents.IndexOf(document);
        }

        /// <summary>
        /// Determines the index of a document with the given name in
        /// this collection.
        /// </summary>
        /// <param name="documentName">Name of the document to query.</param>
        /// <returns>Index or -1 if not found.</returns>
        public int IndexOf(string documentName)
        {
            // Both names are upper-cased and compared ordinally, so "Map" and "MAP" match; a null
            // documentName throws.
            string s1 = documentName.ToUpper();
            for (int i = 0; i < _documents.Count; i++)
            {
                Document d = this[i];
                string s2 = d.Name.ToUpper();

                if (string.Compare(s1, s2, StringComparison.Ordinal) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Determines the index of a document with the given connection identifier in
        /// this collection.
        /// </summary>
        /// <param name="connectionIdentifier">Connection identifier of the document to query.</param>
        /// <returns>Index or -1 if not found.</returns>
        public int IndexOfConnectionIdentifier(ConnectionIdentifier connectionIdentifier)
        {
            if (connectionIdentifier == null)
            {
                throw new ArgumentNullException("connectionIdentifier");
            }

            for (int i = 0; i < _documents.Count; i++)
            {
                Document d = this[i];
                // A document whose identifier is null throws here, as there is no null check like
                // the one in Contains.
                if (d.ConnectionIdentifier.Equals(connectionIdentifier))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Determines the index of a document with the given id in
        /// this collection.
        /// </summary>
        /// <param name="id">Id of the document to query.</param>
        /// <returns>Index or -1 if not found.</returns>
        public int IndexOf(Guid id)
        {
            for (int i = 0; i < _documents.Count; i++)
            {
                Document d = this[i];
                if (d.ID == id)
                {
                    return i;
                }
            }
            return -1;
        }

        int IList.Add(object value)
        {
            return Add(value as Document);
        }

        /// <summary>
        /// Adds a new document to this collection.
        /// </summary>
        /// <param name="name">
        /// Name of the new document to add.
        /// </param>
        /// <param name="connectionIdentifier">
        /// Connection Identifier of the new document to add.
        /// </param>
        /// <returns>New document or null if failed.</returns>
        public Document Add(string name, ConnectionIdentifier connectionIdentifier)
        {
            Document doc = new Document(_connection, name, connectionIdentifier);
            if (Add(doc) != -1)
            {
                return doc;
            }
            return null;
        }
        
        /// <summary>
        /// Adds the given document to this collection.
        /// </summary>
        /// <param name="document">
        /// Document to add.
        /// </param>
        /// <returns>Number of documents after adding; <c>-1</c> if failed.</returns>
        public int Add(Document document)
        {
            // Add always appends at the end, so its result is the new Count, one more than the new
            // document's index.
            if (!Insert(Count, document))
            {
                return -1;
            }
            return Count;
        }

        /// <summary>
        /// Removes all documents of this collection, including their
        /// database rows.
        /// </summary>
        public void Clear()
        {
            // Removing from the end keeps the remaining indexes valid. Each Remove can be
            // canceled, so Count can stay above zero after Clear.
            for (int i = Count - 1; i >= 0; i--)
            {
                Remove(this[i]);
            }
        }

        /// <summary>
        /// Gets the <see cref="Document"/> with the specified connection identifier.
        /// </summary>
        /// <param name="connectionIdentifier">The connection identifier.</param>
        public Document GetDocumentByConnectionIdentifier(ConnectionIdentifier connectionIdentifier)
        {
            foreach (var d in _documents)
            {
                if (((Document) d).ConnectionIdentifier.Equals(connectionIdentifier))
                {
                    return (Document) d;
                }
            }
            return null;
        }

        /// <summary>
        /// Determines if this is a read only collection.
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
        /// Gets the document at the given index.
        /// </summary>
        /// <param name="index">The index.</param>
        public Document this[int index]
        {
            get
            {
                // Out-of-range indexes return null rather than throwing; the name and ID indexers
                // rely on this when IndexOf gives -1.
                if (index >= Count || index < 0)
                {
                    return null;
                }
                return (Document)_documents[index];
            }
        }

        /// <summary>
        /// Returns the document for the given id.
        /// </summary>
        /// <param name="id">The id of the document</param>
        /// <value>Document instance.</value>
        public Document this[Guid id]
        {
            get
            {
                return this[IndexOf(id)];
            }
        }

        /// <summary>
        /// Returns the document for the given name.
        /// </summary>
        /// <param name="documentName">Name of the document</param>
        /// <value>Document instance.</value>
        public Document this[string documentName]
        {
            get
            {
                return this[IndexOf(documentName)];
            }
        }

        /// <summary>
        /// Determines if the insert operation is allowed
        /// to this collection.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Copy Operation to an array is not defined!
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <exception cref="NotSupportedException">Thrown when executing the property</exception>
        public bool IsSynchronized
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Determines the number of elements contained in
        /// this collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _documents.Count;
            }
        }

        /// <summary>
        /// This operation is not supported.
        /// </summary>
        /// <exception cref="NotSupportedException">Thrown when executing the property</exception>
        public Object SyncRoot
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #endregion IList interface implementation

        /// <summary>
        /// Event that is raised before a document is added.
        /// </summary>
        public event DocumentCancelEventHandler Adding;
        /// <summary>
        /// Event that is raised if a document is adding canceled.
        /// </summary>
        public event DocumentEventHandler AddingCanceled;
        /// <summary>
        /// Event that is raised after a document is added.
        /// </summary>
        public event DocumentEventHandler Added;
        /// <summary>
        /// Event that is raised before a document is updated.
        /// </summary>
        public event DocumentCancelEventHandler Updating;
        /// <summary>
        /// Event that is raised if a document is updating canceled.
        /// </summary>
        public event DocumentEventHandler UpdatingCanceled;
        /// <summary>
        /// Event that is raised after a document is updated.
        /// </summary>
        public event DocumentEventHandler Updated;
        /// <summary>
        /// Event that is raised before a document is removed.
        /// </summary>
        public event DocumentCancelEventHandler Removing;
        /// <summary>
        /// Event that is raised if a document is removing canceled.
        /// </summary>
        public event DocumentEventHandler RemovingCanceled;
        /// <summary>
        /// Event that is raised after a document is removed.
        /// </summary>
        public event DocumentEventHandler Removed;

        /// <summary>
        /// Raises the event when an add operation is executed.
        /// </summary>
        /// <param name="e">Information about event.</param>
        protected virtual void OnAdding(DocumentCancelEventArgs e)
        {
            if (Adding != null)
            {
                Adding(this, e);
            }
        }

        /// <summary>
        /// Raises the event when an add operation is completed.
        /// </summary>
        /// <param name="e">Information about event.</param>
        protected virtual void OnAdded(DocumentEventArgs e)
        {
            if (Added != null)
            {
                Added(this, e);
            }
        }

        /// <summary>
        /// Raises the event when an add operation is canceled.
        /// </summary>
        /// <param name="e">Information about event.</param>
        protected virtual void OnAddingCanceled(DocumentEventArgs e)
        {
            if (AddingCanceled != null)
            {
                AddingCanceled(this, e);
            }
        }

        /// <summary>
        /// Raises the event when an update operation is executed.
        /// </summary>
        /// <param name="e">Information about event.</param>
        protected internal virtual void OnUpdating(DocumentCancelEventArgs e)
        {
            if (Updating != null)
            {
                Updating(this, e);
            }
        }

        /// <summary>
        /// Raises the event when an update operation is completed.
        /// </summary>
        /// <param name="e">Information about event.</param>
        protected internal virtual void OnUpdated(DocumentEventArgs e)
        {
            if (Updated != null)
            {
                Updated(this, e);
            }
        }

        /// <summary>
        /// Raises the event when an update operation is canceled.
        /// </summary>
        /// <param name="e">Information about event.</param>
        protected internal virtual void OnUpdatingCanceled(DocumentEventArgs e)
        {
            if (UpdatingCanceled != null)
            {
                UpdatingCanceled(this, e);
            }
        }

        /// <summary>
        /// Raises the event when a remove operation is executed.
        /// </summary>
        /// <param name="e">Describes what happens with the document.</param>
        protected virtual void OnRemoving(DocumentCancelEventArgs e)
        {
            if (Removing != null)
            {
                Removing(this, e);
            }
        }

        /// <summary>
        /// Raises the event when a remove operation is completed.
        /// </summary>
        /// <param name="e">Describes what happens with the document.</param>
        protected virtual void OnRemoved(DocumentEventArgs e)
        {
            if (Removed != null)
            {
                Removed(this, e);
            }
        }

        /// <summary>
        /// Raises the event when a remove operation is canceled.
        /// </summary>
        /// <param name="e">Describes what happens with the document.</param>
        protected virtual void OnRemovingCanceled(DocumentEventArgs e)
        {
            if (RemovingCanceled != null)
            {
                RemovingCanceled(this, e);
            }
        }

        #region IComparer interface implementation
        
        /// <summary>
        /// Compares two documents.
        /// </summary>
        /// <param name="x">First document.</param>
        /// <param name="y">Second document</param>
        /// <returns>-1 if document x lesser to document y.</returns>
        public int Compare(Object x, Object y)
        {
            // Null sorts before any document. Names are compared ordinally, so this order is
            // case-sensitive, unlike the lookups by name.
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }

            Document docX = x as Document;
            Document docY = y as Document;

            return string.Compare(docX.Name, docY.Name, StringComparison.Ordinal);
        }

        #endregion IComparer interface implementation
    }
}
