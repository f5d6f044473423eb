using System;
using System.Collections;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    public class DocumentsImplementation : Documents
    {
        #region Private variables

        // Parent application
        private Application mApplication;
        // Collection holding the document items of this collection
        private ArrayList mItemList;
        // Active document
        private Document mActiveDocument;

        #endregion

        /// <summary>
        /// Gets the parent application of this collection
        /// </summary>
        public override Application Application
        {
            get { return mApplication; }
        }

        #region IEnumerable Members

        /// <summary>
        /// Gets the enumerator of the inner ArrayList holding the documents
        /// </summary>
        /// <returns>Enumerator of inner Arraylist holding the documents</returns>
        /// <remarks></remarks>
        public override System.Collections.IEnumerator GetEnumerator()
        {
            // Enumerates the live list, so closing or removing documents inside a foreach over
            // this collection throws.
            return mItemList.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets the document with the specified name from this collection (case-insensitive)
        /// </summary>
        public override Document this[string name]
        {
            get
            {
                // name must not be null; Open and OpenSimple turn null into "" first. Only the
                // search name is trimmed, and the first case-insensitive match wins.
                name = name.Trim();
                foreach (Document document in mItemList)
                {
                    if (string.Equals(name, document.Name, StringComparison.OrdinalIgnoreCase))
                        return document;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the document if the table is a regname table of the document
        /// </summary>
        /// <param name="tablename">Regname table to search for</param>
        /// <returns>Document if it contains a regname table which is named tablename</returns>
        public override Document GetItemByTableName(string tablename)
        {
            foreach (Document item in mItemList)
            {
                // List order decides which document wins when several contain the table.
                if (item.ConnectionTools.ObjectExists(tablename))
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Gets the document if the table is a regname table of the document
        /// </summary>
        /// <param name="connection">the connection to search for</param>
        /// <returns>Document if if it already exists</returns>
        public override Document GetItemByConnection(Autodesk.Map.IM.Data.Provider.Connection connection)
        {
            foreach (Document item in mItemList)
            {
                // A binary comparison, so connection strings must match exactly, including case.
                if (Operators.CompareString(item.Connection.ConnectionString, connection.ConnectionString, false) == 0)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// Gets the document by its connection username
        /// </summary>
        /// <param name="username">username of the workspace to select</param>
        /// <returns>Document if it contains a regname table which is named tablename</returns>
        public override Document GetItemByUsername(string username)
        {
            username = username.ToUpper();
            foreach (Document doc in mItemList)
            {
                // Oracle documents match only on an exact user name and never fall through to the
                // connection string checks below. Other documents match an exact
                // ShortConnectionString in this pass and a substring only in the second pass.
                // Exact matches therefore win over partial ones: with "GIS", an entry "GIS" is
                // found before "GIS_TEST".
                if (doc.Connection.Identifier.DatabaseType == "Oracle")
                {
                    if (((Autodesk.Map.IM.Data.Provider.ConnectionIdentifier.Oracle)doc.Connection.Identifier).UserName.ToUpper() != username)
                    {
                        continue;
                    }
                    else
                    {
                        return doc;
                    }
                }

                if (doc.Connection.Identifier.ShortConnectionString.ToUpper() == username)
                    return doc;
            }
            foreach (Document doc in mItemList)
            {
                if (doc.Connection.Identifier.DatabaseType != "Oracle" && doc.Connection.Identifier.ShortConnectionString.ToUpper().Contains(username))
                    return doc;
            }

            return null;
        }

        /// <summary>
        /// Open a map document.
        /// </summary>
        /// <param name="name">The name of the document as stored in the DOCUMENT table</param>
        /// <param name="display">The <see cref="Autodesk.Map.IM.Data.Util.IStatusDisplay"/> 
        /// to use with progress information while loading</param>
        /// <returns>The created document or the currently open document if it's already open.</returns>
        /// <remarks>The document will become the new active document</remarks>
        public override Document Open(string name, Autodesk.Map.IM.Data.Util.IStatusDisplay? display = null)
        {
            var document = this.Open(name, display, false);
            return document;
        }

        [ObsoleteAttribute("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        public override Document Open(string name, Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews)
        {
            var document = this.Open(name, documentViews, null);
            return document;
        }

        [ObsoleteAttribute("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        public override Document Open(string name, Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews, Autodesk.Map.IM.Data.Util.IStatusDisplay display)
        {
            var document = this.Open(name, documentViews, display, false);
            return document;
        }

        [ObsoleteAttribute("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        public override Document Open(string name, Autodesk.Map.IM.Data.Sys.WorkspaceDocumentViews documentViews, Autodesk.Map.IM.Data.Util.IStatusDisplay display, bool silent)
        {
            var document = this.Open(name, display, silent);
            return document;
        }

        public override Document Open(string name, Data.Util.IStatusDisplay display, bool silent)
        {
            // Null becomes an empty name. Any other name is trimmed and uppercased before lookup,
            // Init and the LastDocument setting.
            if (object.ReferenceEquals(null, name))
            {
                name = "";
            }
            else
            {
                name = name.Trim().ToUpper();
            }

            // Check to see if the document that we would like to open already is in our
            // collection
            Document documentInCollection = this[name];

            // A listed document that is not initialized was added by OpenSimple and still needs
            // Init. An initialized one is returned as is, with no Show, no settings write and no
            // refresh event.
            if (documentInCollection != null)
            {
                Autodesk.Map.IM.Forms.Document currentDocument = documentInCollection;
                if (!documentInCollection.IsInitialized)
                {
                    if (documentInCollection.Init(name, display))
                    {
                        // LastDocument is written per user, only after a successful Init, and with
                        // the uppercased name.
                        Application.Settings.Write("Forms", "LastDocument", Autodesk.Map.IM.Settings.Dependency.CurrentUser, name);
                        if (!silent)
                            documentInCollection.Show();
                        currentDocument = documentInCollection;
                    }
                    else
                    {
                        // On failure the document leaves the collection and null is returned, so
                        // callers must check the result.
                        mItemList.Remove(documentInCollection);
                        currentDocument = null;
                    }
                    Application.OnWorkspaceRefreshed();
                }
                return currentDocument;
            }
            else
            {
                Document result = null;
                // The document is added before Init and removed again if Init fails. A failed open
                // therefore leaves the collection unchanged and returns null.
                Autodesk.Map.IM.Forms.Document doc = new DocumentImplementation(this);
                mItemList.Add(doc);

                if (doc.Init(name, display))
                {
                    Application.Settings.Write("Forms", "LastDocument", Autodesk.Map.IM.Settings.Dependency.CurrentUser, name);
                    if (!silent)
                        doc.Show();
                    result = doc;
                }
                else
                {
                    mItemList.Remove(doc);
                }
                Application.OnWorkspaceRefreshed();

                return result;
            }
        }

        #region Document refreshment

        public override Document Active
        {
            get
            {
                // With no active document set, the first listed document becomes active without
                // OnActivated being raised. The result stays null while the collection is empty.
                if (mActiveDocument == null)
                {
                    foreach (Document document in mItemList)
                    {
                        mActiveDocument = document;
                        break;
                    }
                }

                return mActiveDocument;
            }
            set
            {
                // Assigning the current document again raises no events.
                if (!object.ReferenceEquals(mActiveDocument, value))
                {
                    // Call corresponding events
                    Document oldDoc = mActiveDocument;
                    // The field is set before the tab switch and the events, so handlers reading
                    // Active see the new document. The old document is deactivated before the new
                    // one is activated.
                    mActiveDocument = value;
                    // The single & evaluates Application.ShowUI even when the product check
                    // already decides the result. In UI mode the tab is switched; otherwise
                    // Refresh updates the web client.
                    if (!(Config.Product.ProductBIMDesigner == Config.ProductInfo.CurrentlyRunning) & Application.ShowUI)
                    {
                        Application.Desktop.MainControl.tab_Document.SelectedTab = mActiveDocument.Desktop.DocumentTabPage;
                    }
                    else
                    {
                        Refresh();
                    }
                    if (oldDoc != null)
                        oldDoc.OnDeActivated();
                    // value must not be null, because it is dereferenced here.
                    mActiveDocument.OnActivated();
                }
            }
        }

        public override void Refresh()
        {
            // Only in always visible mode and if we are not embedded and if the web client is visible
            if (Count != 0 && (Config.Product.ProductBIMDesigner == Config.ProductInfo.CurrentlyRunning) && !Application.Web.ExternalMode && Application.Web.IsVisible)
            {
                // The base URL is empty when Fusion is not defined on the page. The window name
                // carries the session id, so each refresh reuses the same browser window.
                var script = "var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n";
                script += " void(window.open(baseURL+'" + Forms.My.Resources.Resources.ExecutePageURL + "?Target=Document&TBSID=" + Application.SessionId + "','Document" + Application.SessionId + "'));";
                Application.Web.AddJavaScriptCode(script, true, true);
            }
        }

        #endregion

        #region Document collection methods

        /// <summary>
        /// Searches the collection to if a document with the given name already exists
        /// </summary>
        /// <param name="name">The name of the document to check</param>
        /// <returns>True if document with the give name is open, otherwise false</returns>
        /// <remarks>Name comparisons are case-insensitive</remarks>
        public override bool Contains(string name)
        {
            // Uses the indexer, so names are trimmed and compared case-insensitively.
            var result = (this[name] != null);
            return result;
        }

        /// <summary>
        /// Closes all currently open documents and disposes them with the same result as calling
        /// </summary>
        public override void CloseAll()
        {
            CloseAll(false);
        }

        /// <summary>
        /// Closes all currently open documents and disposes them with the same result as calling
        /// </summary>
        public override void CloseAll(bool ignoreErrors)
        {
            // Iterates a copy, because changing the live ArrayList during its enumeration throws.
            // Clear then drops any entries still left.
            ArrayList items = new ArrayList(mItemList);
            foreach (Document doc in items)
            {
                doc.Close(ignoreErrors);
                doc.Dispose();
            }
            mItemList.Clear();
        }

        /// <summary>
        /// Closes all currently open agent dialogs and disposes them with the same result as calling
        /// </summary>
        /// <param name="ignoreErrors">True to ignore any errors, otherwise false.
        /// <remarks>When false, closing of any forms will fail if a form returns 0 for the PreClose method.</remarks>
        /// </param>
        public override void CloseAllDialogs(bool ignoreErrors = false)
        {
            // Iterates a copy for the same reason as CloseAll. Dialogs are closed but not
            // disposed.
            ArrayList items = new ArrayList(mItemList);
            foreach (Document doc in items)
            {
                doc.CloseForms(ignoreErrors);
                doc.Dialogs.CloseAllWithoutDispose();
            }
        }

        /// <summary>
        /// Gets the number of currently open documents
        /// </summary>
        public override int Count
        {
            get
            {
                var result = mItemList.Count;
                return result;
            }
        }

        /// <summary>
        /// Constructor of DocumentsImplementation
        /// </summary>
        /// <param name="application">Parent application of this collection</param>
        /// <remarks>Should be called by <see cref="Application.OpenWorkspace"/> method only</remarks>
        internal DocumentsImplementation(Application application)
            : base()
        {
            mItemList = new ArrayList();
            mApplication = application;
        }

        /// <summary>
        /// Closes a document in this collection and calls the Close method for the appropriate document
        /// </summary>
        /// <param name="name">The Name of the active document</param>
        /// <remarks>The document will be closed and be removed from the collection</remarks>
        public override void Close(string name)
        {
            // name must be open: a null lookup result fails at Close. The document leaves the
            // collection before Close(true) runs, and Close(true) ignores errors.
            Document doc = this[name];
            Remove(doc);
            doc.Close(true);
            Application.OnWorkspaceRefreshed();
        }

        /// <summary>
        /// Gets the system document with the specified name
        /// </summary>
        /// <param name="name">Name of the document to search for</param>
        /// <returns>The system document if it was found</returns>
        private Data.Sys.Document? GetSysDocumentByName(string name)
        {
            foreach (Data.Sys.Document doc in Application.Connection.Documents)
            {
                // Entries without a ConnectionIdentifier are skipped. The names are uppercased but
                // not trimmed, unlike in OpenSimple.
                if (doc.ConnectionIdentifier != null &&
                    Operators.CompareString(doc.Name.ToUpper(), name.ToUpper(), false) == 0)
                    return doc;
            }
            return null;
        }

        public override Autodesk.Map.IM.Forms.Document CheckIn(string name, Autodesk.Map.IM.Data.Util.IStatusDisplay display)
        {
            Document? createdDocument = null;

            // Only import the document if its not already imported.
            if (!Application.Workspace.Documents.Contains(name))
            {
                // Insert new record in WORKSPACE_DOCUMENT table
                Data.Sys.Document? sysDocument = null;
                sysDocument = GetSysDocumentByName(name);
                if (sysDocument != null)
                {
                    // The WORKSPACE_DOCUMENT record is added before Open runs.
                    Data.Sys.WorkspaceDocument document = new Data.Sys.WorkspaceDocument(Application.Connection, Application.Workspace.ID, sysDocument.ID);
                    Application.Connection.WorkspaceDocumentList.Add(document);

                    createdDocument = this.Open(name, display, false);
                }
            }
            return createdDocument;
        }

        public override Autodesk.Map.IM.Forms.Document CheckIn(string name)
        {
            // Passes no status display.
            var createdDocument = this.CheckIn(name, null);
            return createdDocument;
        }

        /// <summary>
        /// Check out a document of the workspace
        /// </summary>
        /// <param name="name">Name of the document to check out</param>
        public override void CheckOut(string name)
        {
            // An unknown name does nothing. Only the first matching workspace record is removed,
            // and an open document is not closed.
            var sysDocument = this.GetSysDocumentByName(name);
            if (sysDocument == null)
                return;
            Data.Sys.WorkspaceDocument? documentToCheckOut = null;
            foreach (Data.Sys.WorkspaceDocument document in Application.Workspace.WorkspaceDocuments)
            {
                if (document.DocumentId.Equals(sysDocument.ID))
                {
                    documentToCheckOut = document;
                    break;
                }
            }

            // Delete the document from WORKSPACE_DOCUMENT table
            if (documentToCheckOut != null)
                Application.Connection.WorkspaceDocumentList.Remove(documentToCheckOut);
        }

        /// <summary>
        /// Removes a document from the collection without calling this objects Close and Dispose method
        /// </summary>
        /// <param name="item"><see cref="Document"/>to remove</param>
        public override void Remove(Document item)
        {
            // Removing the only remaining document deactivates the active one. If the removed item
            // is active and others remain, the field is cleared without OnDeActivated, and the
            // next Active read picks the first remaining document.
            if (mItemList.Count == 1)
            {
                if (mActiveDocument != null)
                    mActiveDocument.OnDeActivated();
                mActiveDocument = null;
            }
            if (object.ReferenceEquals(mActiveDocument, item))
                mActiveDocument = null;
            mItemList.Remove(item);
        }

        ///<summary>
        /// Opens a simple version of the document.
        /// Simple means opened in silent mode and without data loaded.
        ///</summary>
        [ObsoleteAttribute("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter")]
        public override Document OpenSimple(string name, Data.Sys.WorkspaceDocumentViews documentViews)
        {
            var document = OpenSimple(name);
            return document;
        }

        ///<summary>
        /// Opens a simple version of the document.
        /// Simple means opened in silent mode and without data loaded.
        ///</summary>
        public override Document OpenSimple(string name)
        {
            // Trim and capitalize name
            name = name ?? "";
            name = name.Trim().ToUpper();

            // Check to see if the document that we would like to open already is in our
            // collection
            Document result = this[name];
            if (result == null)
            {
                // Check to see if the document that we would like to open is contained
                // in the model (Documents sys table)
                foreach (Data.Sys.Document document in Application.Connection.Documents)
                {
                    // The first system document whose trimmed, uppercased name matches is used.
                    // The document is not shown, not activated and raises no refresh.
                    if (Operators.CompareString(document.Name.ToUpper().Trim(), name, false) == 0)
                    {
                        Autodesk.Map.IM.Forms.Document doc =
                            new DocumentImplementation(this);
                        mItemList.Add(doc);
                        doc.InitSimple(name);
                        result = doc;
                        break;
                    }
                }
            }

            return result;
        }

        #endregion
    }
}
