/*
 * Keeps an in-memory list of DocumentView objects. When built for a document, it holds the views
 * in the connection's DocumentViews collection whose DocumentID matches; otherwise it holds one
 * object per row of TB_DOCUMENT_VIEW. Load rebuilds the list, and nothing is read before it is
 * called. A document-bound instance forwards Insert and Remove to the connection's collection,
 * while an instance without a document works on the table directly and raises cancellable Adding
 * and Removing events with their follow-ups. Removal requires a document to keep at least one view
 * unless the document itself is being removed.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Data.Provider;

#pragma warning disable CS0618

namespace Autodesk.Map.IM.Data.Sys
{
    [Obsolete("Document views are not supported in Map3D 2013 anymore.", false)]
    public class DocumentViews : IEnumerable, IList
    {
        #region Fields
        /// <summary>
        /// Name of the table read and written when no document is set.
        /// </summary>
        public const string TABLE_NAME = "TB_DOCUMENT_VIEW";

        /// <summary>
        /// Associated connection.
        /// </summary>
        private SysConnection _connection;

        /// <summary>
        /// Associated Document.
        /// </summary>
        private Document _document;

        /// <summary>
        /// Associated tbDocumentViews table.
        /// </summary>
        private DBTable _table;

        /// <summary>
        /// Associated DocumentViews.
        /// </summary>
        private ArrayList _documentViews;
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes a new instance of DocumentViews.
        /// </summary>
        /// <param name="document">Associate document.</param>
        internal DocumentViews(Document document) : this(document.Connection, null, document, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViews.
        /// </summary>
        internal DocumentViews(DocumentView documentView) : this(documentView.Connection, null, null, documentView)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViews. This Constructor is neccesairy after a change to the selecteduser in a workspace.
        /// </summary>
        internal DocumentViews(Workspace workspace) : this(workspace.Connection, workspace, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViews.
        /// </summary>
        internal DocumentViews(SysConnection connection) : this(connection, null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of DocumentViews.
        /// </summary>
        /// <param name="connection">Associate connection.</param>
        private DocumentViews(SysConnection connection, Workspace workspace, Document document, DocumentView documentView)
        {
            // The list starts empty until Load is called.
            _documentViews = new ArrayList();
            _connection = connection;
            _document = document;

            // Each instance gets its own DBTable, used only when no document is set.
            _table = new DBTable(connection, TABLE_NAME);
        }

        public DBTable Table { get { return _table; } }
        #endregion
        public void Load()
        {
            // Cleared first, so Load can be called again to rebuild instead of appending.
            _documentViews.Clear();

            if (_document != null)
            {
                // Filters the connection-wide collection rather than querying the table, so the
                // result matches that collection's current contents.
                foreach (DocumentView documentView in _connection.DocumentViews)
                {
                    Guid tmpDocumentID = documentView.DocumentID;
                    if (tmpDocumentID.Equals(_document.ID))
                        _documentViews.Add(documentView);
                }
            }
            else
            {
                // One new DocumentView per row, with no sorting, so the order is whatever GetRows
                // returns.
                foreach (Row row in _table.GetRows())
                {
                    DocumentView documentView = new DocumentView(_connection, row);
                    _documentViews.Add(documentView);
                }
            }
        }
        #region IEnumerable Member

        public IEnumerator GetEnumerator()
        {
            return _documentViews.GetEnumerator();
        }

        #endregion
        #region IList Member

        void IList.RemoveAt(Int32 index)
        {
            RemoveAt(index);
        }

        public void RemoveAt(Int32 index)
        {
            Remove(this[index]);
        }

        void IList.Insert(Int32 index, Object value)
        {
            this.Insert(index, value as DocumentView);
        }

        /// <summary>
        /// Insert a new DocumentView.
        /// </summary>
        /// <param name="index">index of position</param>
        /// <param name="documentView">new documentView</param>
        /// <returns>true if succeded</returns>
        public Boolean Insert(Int32 index, DocumentView documentView)
        {
            if (_document != null)
            {
                // Document-bound insertion forwards to the connection's collection and leaves this
                // list unchanged until the next Load.
                return (_connection.DocumentViews.Add(documentView) != -1);
            }

            DocumentViewCancelEventArgs e = new DocumentViewCancelEventArgs(documentView);
            // Adding handlers run before the view is checked for a document ID.
            this.OnAdding(e);

            if (!e.Cancel)
            {
                if (documentView.DocumentID == Guid.Empty)
                {
                    // Thrown after Adding has already been raised, so a handler may have seen a
                    // view that is then rejected.
                    throw new DocumentViewHasNoDocumentIDException(documentView.ID);
                }
                else
                {
                    Row row = documentView.Row;
                    // After InsertRow, Reset refreshes the view from the stored row. Only this
                    // branch places the view at index, so index must lie between 0 and Count or
                    // ArrayList.Insert throws.
                    if (_table.InsertRow(ref row))
                    {
                        documentView.Reset(row);
			
                        _documentViews.Insert(index, documentView);
                        this.OnAdded(new DocumentViewEventArgs(documentView));
                        return true;
                    }
                }
            }
            else
            {
                this.OnAddingCanceled(new DocumentViewEventArgs(documentView));
            }
            // Reached on a veto or when InsertRow fails; only the veto raises AddingCanceled.
            return false;
        }

        void IList.Remove(Object value)
        {
            Remove(value as DocumentView);
        }

        /// <summary>
        /// Remove documentView.
        /// </summary>
        /// <param name="documentView">documentView to remove</param>
        public void Remove(DocumentView documentView)
        {
            // Public removal never counts as part of deleting a document, so the one-view rule
            // always applies to it.
            Remove(documentView, false);
        }

        /// <summary>
        /// Remove documentView.
        /// </summary>
        /// <param name="documentView">documentView to remove</param>
        internal void Remove(DocumentView documentView, bool removingDocument)
        {
            if (_document != null)
            {
                // A document must keep at least one view. With two views, the first removal goes
                // ahead, and removing the remaining one throws unless removingDocument is true.
                if (!removingDocument && _document.DocumentViews.Count == 1)
                {
                    throw new DocumentMustHaveOneDocumentViewException(
                       _document.Name,
                       documentView.ID
                    );
                }
                // Forwards with the same flag, so the connection's collection checks the rule
                // again and deletes the row; this list is not updated here.
                _connection.DocumentViews.Remove(documentView, removingDocument);
            }
            else
            {
                // Without a bound document, the rule is checked through the view's own Document
                // and that document's view count.
                if (!removingDocument && documentView.Document.DocumentViews.Count == 1)
                {
                    throw new DocumentMustHaveOneDocumentViewException(
                        documentView.Document.Name,
                        documentView.ID
                    );
                }
                DocumentViewCancelEventArgs e = new DocumentViewCancelEventArgs(documentView);
                this.OnRemoving(e);
                if (!e.Cancel)
                {				
                    // If DeleteRow reports no deletion, DocumentViewNotFoundException is thrown
                    // after Removing has run and without raising Removed.
                    if (_table.DeleteRow("ID='" + documentView.ID.ToString() + "'"))
                    {
                        _documentViews.Remove(documentView);
                    }
                    else
                    {
                        throw new DocumentViewNotFoundException(documentView.ID.ToString());
                    }
		    
                    this.OnRemoved(new DocumentViewEventArgs(documentView));
                }
                else
                {
                    this.OnRemovingCanceled(new DocumentViewEventArgs(documentView));
                }
            }
        }

        /// <summary>
        /// Remove documentView.
        /// </summary>
        /// <param name="id">id of documentView</param>
        public void Remove(Guid id)
        {
            // An unknown ID throws DocumentViewNotFoundException instead of passing null on to
            // Remove.
            if (this.Contains(id))
            {
                Remove(this[id]);
            }
            else
            {
                throw new DocumentViewNotFoundException(id.ToString());
            }
        }

        bool IList.Contains(Object value)
        {
            return Contains(value as DocumentView);
        }

        /// <summary>
        /// Check if documentViews contains documentView.
        /// </summary>
        /// <param name="documentView">documentView</param>
        /// <returns>true if contains documentView</returns>
        public Boolean Contains(DocumentView documentView)
        {
            return _documentViews.Contains(documentView);
        }

        /// <summary>
        /// Check if documentViews contains documentView.
        /// </summary>
        /// <param name="id">id of documentView</param>
        /// <returns>true if contains documentView</returns>
        public Boolean Contains(Guid id)
        {
            // this[id] yields null for an unknown ID, so the result is false unless the list
            // itself holds a null.
            return Contains(this[id]);
        }

        Int32 IList.IndexOf(Object value)
        {
            return IndexOf(value as DocumentView);
        }

        /// <summary>
        /// Check if documentViews contains documentView.
        /// </summary>
        /// <param name="documentView">documentView</param>
        /// <returns>index of documentView</returns>
        public Int32 IndexOf(DocumentView documentView)
        {
            // ArrayList.IndexOf matches with Equals, so the result depends on DocumentView's
            // equality.
            return _documentViews.IndexOf(documentView);
        }

        /// <summary>
        /// Get index of documentView with given id.
        /// </summary>
        /// <param name="id">id of documentView</param>
        /// <returns>-1 if does not exist, else index of documentView</returns>
        public Int32 IndexOf(Guid id)
        {
            for (Int32 i = 0; i < _documentViews.Count; i++)
            {
                DocumentView documentView = this[i];
                if (documentView.ID.Equals(id))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Get index of documentView with given documentID.
        /// </summary>
        /// <param name="id">id of document</param>
        /// <returns>-1 if does not exist, else index of documentView</returns>
        public Int32 IndexOfDocumentID(Guid id)
        {
            // Returns the first view for the document in list order, even when that document has
            // several views.
            for (Int32 i = 0; i < this._documentViews.Count; i++)
            {
                DocumentView docview = this[i];
                if (docview.DocumentID.Equals(id))
                    return i;
            }
            return -1;
        }

        Int32 IList.Add(Object value)
        {
            return Add(value as DocumentView);
        }

        /// <summary>
        /// Add a new documentView.
        /// </summary>
        /// <returns>new documentView</returns>
        public DocumentView Add()
        {
            // Only a document-bound instance can create a view, because the new view takes the
            // document's ID.
            if (_document == null)
                throw new InvalidOperationException();

            DocumentView documentView = new DocumentView(_connection, _document.ID);
            // Goes through Add and Insert, so in document-bound mode the view is created in the
            // connection's collection.
            if (Add(documentView) != -1)
                return documentView;

            return null;
        }

        /// <summary>
        /// Add a new documentView.
        /// </summary>
        /// <param name="documentView">documentView to add</param>
        /// <returns>index of new documentView</returns>
        public Int32 Add(DocumentView documentView)
        {
            // Returns Count after a successful insert (4 views plus one appended gives 5), or -1
            // on a veto or failure.
            if (!this.Insert(this.Count, documentView))
                return -1;
            return Count;
        }

        /// <summary>
        /// Delete all documentViews.
        /// </summary>
        public void Clear()
        {
            // Walks backwards so removals that shrink the list do not skip entries. The one-view
            // rule still applies, so removing a document's last view throws partway through.
            for (Int32 i = Count - 1; i >= 0; i--)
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
                throw new NotSupportedException();
            }
        }

        public DocumentView this[int index]
        {
            get
            {
	            // Out-of-range positions give null, which this[Guid] relies on when IndexOf
	            // returns -1.
	            if (index >= Count || index < 0) return null; 
                return (DocumentView)_documentViews[index];
            }}

        public DocumentView this[Guid id]
        {
            get{return this[IndexOf(id)];}
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotSupportedException();
        }

        public bool IsSynchronized
        {
            // IsSynchronized, SyncRoot and CopyTo are unsupported and throw NotSupportedException.
            get { throw new NotSupportedException(); }
        }

        public int Count
        {
            get { return _documentViews.Count; }
        }

        public object SyncRoot
        {
            get { throw new NotSupportedException(); }
        }
        #endregion

        #region Events

        public event DocumentViewCancelEventHandler Adding;
        public event DocumentViewEventHandler AddingCanceled;
        public event DocumentViewEventHandler Added;
        public event DocumentViewCancelEventHandler Updating;
        public event DocumentViewEventHandler UpdatingCanceled;
        public event DocumentViewEventHandler Updated;
        public event DocumentViewCancelEventHandler Removing;
        public event DocumentViewEventHandler RemovingCanceled;
        public event DocumentViewEventHandler Removed;

        protected virtual void OnAdding(DocumentViewCancelEventArgs e)
        {
            if (Adding != null)
                Adding(this, e);
        }
        protected virtual void OnAdded(DocumentViewEventArgs e)
        {
            if (Added != null)
                Added(this, e);
        }
        protected virtual void OnAddingCanceled(DocumentViewEventArgs e)
        {
            if (AddingCanceled != null)
                AddingCanceled(this, e);
        }
        protected virtual void OnUpdating(DocumentViewCancelEventArgs e)
        {
            if (Updating != null)
                Updating(this, e);
        }
        /// <summary>
        /// OnUpdated is public, unlike the other raisers, so code outside this class can raise
        /// Updated.
        /// </summary>
        public virtual void OnUpdated(DocumentViewEventArgs e)
        {
            if (Updated != null)
                Updated(this, e);
        }
        protected virtual void OnUpdatingCanceled(DocumentViewEventArgs e)
        {
            if (UpdatingCanceled != null)
                UpdatingCanceled(this, e);
        }
        protected virtual void OnRemoving(DocumentViewCancelEventArgs e)
        {
            if (Removing != null)
                Removing(this, e);
        }
        protected virtual void OnRemoved(DocumentViewEventArgs e)
        {
            if (Removed != null)
                Removed(this, e);
        }
        protected virtual void OnRemovingCanceled(DocumentViewEventArgs e)
        {
            if (RemovingCanceled != null)
                RemovingCanceled(this, e);
        }

        #endregion
    }
}
