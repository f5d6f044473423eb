using System;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// This class encapsulates a single row in the TB_DOCUMENT table in the Autodesk MAP
    /// Feature Database.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class provides the impementation to store information in the database about a
    /// Document in a Autodesk MAP Feature Database.
    /// </para>
    /// <para>
    /// A document in the sense of AutoCAD Geospatial/MAP is visual property container which
    /// combines connection information (MapFeature Database connection) with information to
    /// draw the so called Document. The following information are stored as visual properties
    /// in a document:
    ///   - Connection information to the MapFeature Database
    ///   - The list of Layers associated with the document.
    ///   - Definition of visualisation e.g. Line color, thickness, fonts, used bitmaps etc.
    ///
    /// The Document object provides a number of convenience methods which retrieve/check
    /// things in the associated MapFeature Database.
    /// </para>
    /// </remarks>
    public class Document : SysMetaTableRow
    {
        /// <summary>
        /// Default Image.
        /// </summary>
        public const string DefaultPicture = "Document.png";

        /// <summary>
        /// Document connection list.
        /// </summary>
        private DocumentConnectionList documentConnectionList;

        /// <summary>
        /// Connection for TBStore access.
        /// </summary>
        private TBConnection _tbConnection;

        /// <summary>
        /// Name old value.
        /// </summary>
        private string oldDocumentName;

        /// <summary>
        /// Set if the TBconnection was created internally.
        /// </summary>
        private bool internalTbConnection;

        /// <summary>
        /// MapFeature Database datasource for this document.
        /// </summary>
        private ConnectionIdentifier connectionIdentifier;

        /// <summary>
        /// Key of the database type.
        /// </summary>
        internal static readonly string DatabaseType = "DatabaseType";

        /// <summary>
        /// Initializes a new instance of the <see cref="Document"/> class.
        /// </summary>
        /// <param name="connection">
        /// Connection to MapFeature Database table containing document information
        /// </param>
        /// <param name="row">A data row from this database table</param>
        public Document(SysConnection connection, Row row)
            : base(connection, row)
        {
            // The null check is needed because a Documents collection can build rows while the
            // connection's own Documents collection is not yet assigned; without it, loading would
            // throw.
            if (connection.Documents != null) {
                connection.Documents.Removed += DocumentRemoved;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Document"/> class.
        /// </summary> 
        /// <param name="connection">
        /// Connection to MapFeature Database table containing document information
        /// </param>
        /// <param name="name">A descriptive name for this document</param>
        /// <param name="connectionIdentifier">MapFeature Database datasource definition</param>
        public Document(SysConnection connection, string name, ConnectionIdentifier connectionIdentifier)
            : base(connection, connection.Documents.Table)
        {
            // ConnectionIdentifier is set before Name because the setter stores the identifier in
            // the connection list and writes the Oracle username and encrypted password into the
            // row.
            ConnectionIdentifier = connectionIdentifier;
            Name = name;

            // Unlike the row constructor, this one assumes Connection.Documents is non-null, as
            // the base call already read its Table.
            Connection.Documents.Removed += DocumentRemoved;
        }

        /// <summary>
        /// A descriptive name for this document. Must be unique in terms of this
        /// MapFeature Database.
        /// </summary>
        [AttributeValidationRule(Documents.TABLE_NAME, "NAME")]
        public string Name
        {
            get
            {
                return myRow.Attributes.Get("NAME").ValueString;
            }

            set
            {
                // The previous name is kept only when the value really changes, so assigning the
                // same name twice leaves the name from before the first change for the Updating
                // and Updated events.
                if (string.Equals(Name, value, StringComparison.Ordinal) == false)
                {
                    oldDocumentName = Name;
                }

                myRow.Attributes.Get("NAME").Value = value;

                // The stored name is copied into the TB store only if a connection is already
                // open; this setter never opens one, so the name alone does not trigger a
                // connection.
                if (_tbConnection != null && _tbConnection.IsOpen)
                {
                    // The entry is read through the TBConnection property, which reopens the
                    // connection if needed; the check above ensures it is already open here.
                    Info info = TBConnection.Infos[1035L];
                    if (info != null)
                    {
                        info.ValueChar = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all Document Views.
        /// </summary>
        /// <remarks>
        /// Document views are not supported in Autodesk MAP 3D 2013 anymore. 
        /// This property will return a new unloaded instance of DocumentViews.
        /// </remarks>
        [Obsolete("Document views are not supported in Map3D 2013 anymore. This property will return a new unloaded instance of DocumentViews", false)]
        public DocumentViews DocumentViews
        {
            get { return new DocumentViews(this); }
        }

        /// <summary>
        /// Connection for TBStore access.
        /// </summary>
        public TBConnection TBConnection
        {
            get
            {
                // Cache if opened by internal or external call
                // for use in Dispose
                if (_tbConnection == null || _tbConnection.IsDisposed)
                {
                    // The flag marks the connection as owned by this document, so Update,
                    // SetTBConnection and document removal close and dispose it.
                    internalTbConnection = true; // use internal connection

                    _tbConnection = new TBConnection(ConnectionIdentifier, myConnection);
                    _tbConnection.Open();
                }
                else if (_tbConnection.IsOpen == false)
                {
                    // A connection supplied from outside is reopened but keeps its ownership flag,
                    // so it is not disposed here.
                    _tbConnection.Open();
                }

                return _tbConnection;
            }

            set
            {
                SetTBConnection(value);
            }
        }

        /// <summary>
        /// Simple tb connection getter which does not opens the connection scince
        /// this is done by the document.
        /// </summary>
        public TBConnection SimpleTBConnection
        {
            get
            {
                if (_tbConnection == null || _tbConnection.IsDisposed)
                {
                    // Unlike TBConnection, this getter never opens the connection; opening is left
                    // to the caller.
                    _tbConnection = new TBConnection(ConnectionIdentifier, myConnection);
                    internalTbConnection = true; 
                }

                return _tbConnection;
            }
        }

        /// <summary>
        /// MapFeature Database datasource definition. This property allows the exchange of
        /// the datasource used to generate visual information into the Document. This
        /// exchange is only performed when the <see cref="Update"/> method is called.
        /// </summary>
        [NotNull]
        public ConnectionIdentifier ConnectionIdentifier
        {
            get
            {
                // The identifier is read back from the stored connection settings, so a value
                // assigned to the setter shows up here at once, even before Update.
                ConnectionIdentifier storedIdentifier = DocumentConnectionList.ConnectionIdentifier;
                IDocument documentDAL = Factory.GetInstance(storedIdentifier).CreateDocument(this);
                return documentDAL.GetConnectionIdentifier(Connection, storedIdentifier);
            }

            set
            {
                // The pending value is kept so that Modified reports a change and Update passes it
                // on to the TB store.
                connectionIdentifier = value;

                IDocument documentDAL = Factory.GetInstance(value).CreateDocument(this);
                DocumentConnectionList.ConnectionIdentifier = documentDAL.SetConnectionIdentifier(Connection, value);

                // additionally store username and password
                var connectionInfo = connectionIdentifier as ConnectionIdentifier.Oracle;
                if (connectionInfo != null)
                {
                    myRow.Attributes.Get("USERNAME").Value = connectionInfo.UserName;
                    // The password is always written encrypted; it is never stored in clear text
                    // in the row.
                    myRow.Attributes.Get("PASSWORD").Value = Cryptography.Encrypt(connectionInfo.Password);
                }
            }
        }

        /// <summary>
        /// Returns whether or not that this document is modified
        /// </summary>
        public override bool Modified
        {
            get
            {
                // A pending identifier counts as a change even when no row attribute differs, so
                // Update does not return early.
                return base.Modified || connectionIdentifier != null;
            }

            set
            {
                base.Modified = value;
            }
        }

        internal DocumentConnectionList DocumentConnectionList
        {
            get
            {
                // Created lazily, because the constructors set ConnectionIdentifier, which in turn
                // reads this list.
                if (documentConnectionList == null)
                {
                    documentConnectionList = new DocumentConnectionList(this);
                }
                return documentConnectionList;
            }
        }

        /// <summary>
        /// Returns if the TBConnection is open or not
        /// </summary>
        public bool TBConnectionIsOpen
        {
            get { return _tbConnection != null && !_tbConnection.IsDisposed && _tbConnection.IsOpen; }
        }

        /// <summary>
        /// Updates the Document. Changes of the values the visualization of the
        /// Document need to be confirmed by this method.
        /// </summary>
        /// <exception cref="AttributeValidationException">
        /// Thrown when trying to update the database with invalid attributes
        /// </exception>
        /// <exception cref="ObjectValidationException">
        /// Thrown when trying to update the database with an invalid object
        /// </exception>
        public override bool Update()
        {
            // With nothing changed, Update returns false, and no events fire and no connection is
            // touched.
            if (!Modified)
            {
                return false;
            }

            Documents documents = Connection == null ? null : Connection.Documents;
            if (documents != null)
            {
                // execute a cancel-able event before the document is updated
                DocumentCancelEventArgs cancelOnUpdating = new DocumentCancelEventArgs(this);
                // A handler can cancel the update; on cancel only UpdatingCanceled is raised and
                // the row and TB store stay unchanged.
                documents.OnUpdating(cancelOnUpdating);
                if (cancelOnUpdating.Cancel)
                {
                    documents.OnUpdatingCanceled(new DocumentEventArgs(this, oldDocumentName));
                    return false;
                }
            }

            // The row is written first; if that fails, the method returns before the TB store or
            // the Updated event are touched, and Modified stays set.
            if (myConnection.Documents.Table.UpdateRow(ref myRow) == false)
            {
                return false;
            }

            // The name entry and connection settings in the TB store are written only through a
            // connection that is already open.
            if (_tbConnection != null && _tbConnection.IsOpen)
            {
                Info name = _tbConnection.Infos[1035L];
                if (name != null)
                {
                    name.Update();
                }

                // Update of TBConnection, store connection
                if (connectionIdentifier != null)
                {
                    IDocument documentDAL = GetIDocument();
                    documentDAL.Update(connectionIdentifier);
                }
            }

            if (documents != null)
            {
                documents.OnUpdated(new DocumentEventArgs(this, oldDocumentName));
            }

            // not modified anymore
            Modified = false;
            // The pending identifier is cleared only after it has been stored, so a later Update
            // does not store it again.
            connectionIdentifier = null;

            // Callee did not create a TBConnection / SimpleTBConnection, it has to be closed internally!
            if (internalTbConnection && _tbConnection != null && !_tbConnection.IsDisposed)
            {
                if (_tbConnection.IsOpen)
                {
                    _tbConnection.Close();
                }

                _tbConnection.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Retrieves the name of this Document
        /// </summary>
        /// <returns>Name if this document</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Sets a new tb connection
        /// </summary>
        /// <param name="tbConnection">New TBConnection to set</param>
        public void SetTBConnection(TBConnection tbConnection)
        {
            // First check to close old connection:
            if (internalTbConnection && _tbConnection != null && !_tbConnection.IsDisposed) 
            {
                if (_tbConnection.IsOpen)
                {
                    _tbConnection.Close();
                }

                _tbConnection.Dispose(); // Dispose previous tb connection
            }

            _tbConnection = tbConnection;
            // We have a new connection here!
            internalTbConnection = false; 
        }

        /// <summary>
        /// Drops the tbstore
        /// </summary>
        /// <param name="connection">The connection to use</param>
        public void Drop([NotNull] Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            IDocument documentDAL = GetIDocument();
            documentDAL.Drop(connection);
        }

        private void DocumentRemoved(object sender, DocumentEventArgs e)
        {
            // Every document listens to the same Removed event, so each one acts only when it is
            // the document being removed.
            if (e.Document.Equals(this))
            {
                // Delete all connections
                foreach (DocumentConnection documentConnection in e.Document.DocumentConnectionList)
                {
                    DocumentConnectionList.Delete(documentConnection);
                }

                if (Connection.Documents != null)
                {
                    // The handler is detached so that the removed document stops receiving events
                    // and can be collected.
                    Connection.Documents.Removed -= DocumentRemoved;
                }

                // Callee did not create a TBConnection / SimpleTBConnection, it has to be closed internally!
                if (internalTbConnection && _tbConnection != null && !_tbConnection.IsDisposed) 
                {
                    if (_tbConnection.IsOpen)
                    {
                        _tbConnection.Close();
                    }

                    _tbConnection.Dispose();
                }
                _tbConnection = null;
            }
        }

        /// <summary>
        /// Returns an instance of IDocument.
        /// </summary>
        /// <returns>Instance of IDocument.</returns>
        private IDocument GetIDocument()
        {
            ConnectionIdentifier connectionIdentifier;
            // When a TB connection exists, its identifier wins over the stored settings, because
            // it points at the store actually in use.
            if (_tbConnection == null)
            {
                connectionIdentifier = DocumentConnectionList.ConnectionIdentifier;
            }
            else
            {
                connectionIdentifier = _tbConnection.Identifier;
            }
            // The IDocument implementation depends on the identifier's provider type, as chosen by
            // Factory.GetInstance.
            return Factory.GetInstance(connectionIdentifier).CreateDocument(this);
        }
    }
}
