using System;
using System.Collections;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Collection of open documents on the <see cref="Application.Workspace"/> of the application
    /// </summary>
    public abstract class Documents : IEnumerable
    {

        /// <summary>
        /// Gets the parent <see cref="Application"/> of this <see cref="Documents"/> collection
        /// </summary>
        public abstract Application Application { get; }

        #region IEnumerable Members

        /// <summary>
        /// Gets an enumerator to enumerate the documents of this collection
        /// </summary>
        /// <returns>An enumerator to the collection of documents</returns>
        public abstract IEnumerator GetEnumerator();

        #endregion

        /// <summary>
        /// Gets the document with the specified name from this collection (case-insensitive)
        /// </summary>
        public abstract Document this[string name] { get; }

        /// <summary>
        /// Gets the document if the table is a regname table of the document
        /// </summary>
        /// <param name="tablename">Regname table to search for</param>
        /// <returns>Document if it contains a regname table which is named tablename</returns>
        public abstract Document GetItemByTableName(string tablename);

        /// <summary>
        /// Gets the document by its connection username
        /// </summary>
        /// <param name="username">username of the workspace to select</param>
        /// <returns>Document if it contains a regname table which is named tablename</returns>
        public abstract Document GetItemByUsername(string username);

        /// <summary>
        /// Gets the document by its connection
        /// </summary>
        /// <param name="connection">the connection to find the document in</param>
        /// <returns>Document if it exists at the specified connection</returns>
        public abstract Document GetItemByConnection(
            Data.Provider.Connection connection);

        #region Public methods

        /// <summary>
        /// In DocumentsImplementation this overload passes a null status display, and documentViews
        /// has no effect. Opening ends in Open(name, display, silent) with silent false. That
        /// method trims and uppercases the name and returns an already initialized document
        /// unchanged. It returns null when Init fails, so callers must handle a null result.
        /// </summary>
        [Obsolete(
    "Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        /// <summary>
        /// Opens the document in this collection
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="documentViews">The workspace views to use</param>
        /// <returns>The created document or the currently open document if it's already open.</returns>
        /// <remarks>The document will become the new active document</remarks>
        public abstract Document Open(string name,
            Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews);
        /// <summary>
        /// Opens the document in this collection
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="documentViews">The workspace views to use</param>
        /// <param name="display">The <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/> 
        /// to use with progress information while loading</param>
        /// <returns>The created document or the currently open document if it's already open.</returns>
        /// <remarks>The document will become the new active document
        /// </remarks>
        [Obsolete(
            "Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        public abstract Document Open(string name,
            Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews,
            Autodesk.Map.IM.Data.Util.IStatusDisplay display);

        /// <summary>
        /// Opens the document in this collection
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="display">The <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/> 
        /// to use with progress information while loading</param>
        /// <returns>The created document or the currently open document if it's already open.</returns>
        /// <remarks>The document will become the new active document
        /// </remarks>
        public abstract Document Open(string name, Autodesk.Map.IM.Data.Util.IStatusDisplay? display = null);

        /// <summary>
        /// In DocumentsImplementation documentViews is not used and the call is handed to
        /// Open(name, display, silent). There silent suppresses Show for a document that Init
        /// succeeds on: a new one, or one already in the collection but not yet initialized, such
        /// as one added by OpenSimple.
        /// </summary>
        [Obsolete(
            "Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        /// <summary>
        /// Opens the document in this collection using the specified silent mode
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="documentViews">The workspace views to use</param>
        /// <param name="display">The <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/> 
        /// to use with progress information while loading</param>
        /// <param name="silent">If the document becomes the active document: silent mode means
        /// that the forms generated by the document will not be show</param>
        /// <returns>The created document or the currently open document if it's already open.</returns>
        /// <remarks></remarks>
        public abstract Document Open(string name,
            Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews, Autodesk.Map.IM.Data.Util.IStatusDisplay display, bool silent);
        /// <summary>
        /// Opens the document in this collection using the specified silent mode
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="display">The <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/> 
        /// to use with progress information while loading</param>
        /// <param name="silent">If the document becomes the active document: silent mode means
        /// that the forms generated by the document will not be show</param>
        /// <returns>The created document or the currently open document if it's already open.</returns>
        /// <remarks></remarks>
        public abstract Document Open(string name,
            Autodesk.Map.IM.Data.Util.IStatusDisplay display, bool silent);

        /// <summary>
        /// In DocumentsImplementation documentViews is ignored. OpenSimple returns the listed
        /// document if there is one. Otherwise it adds a document for the first matching entry in
        /// Application.Connection.Documents and calls InitSimple, or returns null when nothing
        /// matches. Nothing is shown, the document is not made active, and no workspace refresh is
        /// raised. A later Open of the same name runs Init on it if IsInitialized is false.
        /// </summary>
        [Obsolete(
            "Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        /// <summary>
        /// Opens the document in this collection only as a simple document (no data loaded)
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="documentViews">The document views (WorkspaceDocumentViews) to open</param>
        /// <returns>The opened document or the currently open document if it's already open.</returns>
        /// <remarks>Simple documents are opened in silent mode and not as active document</remarks>
        public abstract Document OpenSimple(string name,
            Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews);

        /// <summary>
        /// Opens the document in this collection only as a simple document (no data loaded)
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <returns>The opened document or the currently open document if it's already open.</returns>
        /// <remarks>Simple documents are opened in silent mode and not as active document</remarks>
        public abstract Document OpenSimple(string name);

        #endregion
        #region Document refreshment

        /// <summary>
        /// Gets or sets the active (current) document
        /// </summary>
        public abstract Document Active { get; set; }

        /// <summary>
        /// Refreshes the active document tab pages on the <see cref="Desktop.MainForm"/>
        /// and the Web browser if applicable
        /// </summary>
        public abstract void Refresh();

        #endregion

        #region Document collection methods

        /// <summary>
        /// Searches the collection to if a document with the given name already exists
        /// </summary>
        /// <param name="name">The name of the document to check</param>
        /// <returns>True if document with the give name is open, otherwise false</returns>
        /// <remarks>Name comparisons are case-insensitive</remarks>
        public abstract bool Contains(string name);

        /// <summary>
        /// Closes all currently open documents and disposes them with the same result as calling
        /// the <see cref="Autodesk.Map.IM.Forms.Document.Close"/> and then
        /// the <see cref="Autodesk.Map.IM.Forms.Document.Dispose"/> method on all the opened documents
        /// </summary>
        /// <remarks></remarks>
        public abstract void CloseAll();
        /// <summary>
        /// Closes all currently open documents and disposes them with the same result as calling
        /// the <see cref="Autodesk.Map.IM.Forms.Document.Close"/> and then
        /// the <see cref="Autodesk.Map.IM.Forms.Document.Dispose"/> method on all the opened documents
        /// </summary>
        /// <param name="ignoreErrors">True to ignore any errors, otherwise false.
        /// <remarks>When false, the document close will fail if a form returns 0 for the PreClose method.</remarks>
        /// </param>
        public abstract void CloseAll(bool ignoreErrors);
        /// <summary>
        /// Closes all currently open agent dialogs and disposes them with the same result as calling
        /// the <see cref="Autodesk.Map.IM.Forms.Document.Dialogs.CloseAll()"/> 
        /// method on all the opened documents
        /// </summary>
        /// <param name="ignoreErrors">True to ignore any errors, otherwise false.
        /// <remarks>When false, closing of any forms will fail if a form returns 0 for the PreClose method.</remarks>
        /// </param>
        public abstract void CloseAllDialogs(bool ignoreErrors = false);
        /// <summary>
        /// Gets the number of currently open documents
        /// </summary>
        public abstract int Count { get; }
        /// <summary>
        /// Removes a document from the collection without calling this objects Close and Dispose method
        /// </summary>
        /// <param name="item"><see cref="Document"/>to remove</param>
        public abstract void Remove(Document item);

        #endregion

        #region Private methods

        /// <summary>
        /// Checks in a document of the workspace
        /// </summary>
        /// <param name="documentName">Name of the document to check in</param>
        /// <param name="display">The status display to use while loading</param>
        /// <returns>Document if it was created</returns>
        public abstract Document CheckIn(string documentName,
            Autodesk.Map.IM.Data.Util.IStatusDisplay display);

        /// <summary>
        /// Checks in a document of the workspace
        /// </summary>
        /// <param name="documentName">Name of the document to check in</param>
        /// <returns>Document if it was created</returns>
        public abstract Document CheckIn(string documentName);

        /// <summary>
        /// Checks out a document of the workspace
        /// </summary>
        /// <param name="name">Name of the document to check out</param>
        public abstract void CheckOut(string name);

        /// <summary>
        /// Closes a document in this collection
        /// </summary>
        /// <param name="name">The Name of the active document</param>
        /// <remarks>The document will be closed and be removed from the collection</remarks>
        public abstract void Close(string name);

        #endregion
    }
}
