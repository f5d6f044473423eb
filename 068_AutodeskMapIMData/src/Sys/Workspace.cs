using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception.SecurityException;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// A Representation of a Workspace. A Workspace contains a number of Documents and a list of viewport lists.
    /// These lists can be set to one of them, making it the active list.
    /// </summary>
    public class Workspace : SysMetaTableRow
    {
        //############################################################################
        #region Fields
        //############################################################################

        /// <summary>
        /// Default picture for use on a webpage.
        /// </summary>
        public const String DefaultPicture = "Workspace.png";

        #endregion

        //############################################################################
        #region Constructors
        //############################################################################

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">The Sys Connection of the workspace</param>
        /// <param name="row">The row containing all data of this workspace</param>
        public Workspace(SysConnection connection, Row row)
            : base(connection, row)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">The Sys Connection of the workspace</param>
        /// <param name="name">The name of the workspace</param>
        /// <param name="description">The description of the workspace</param>
        /// <param name="userID">The user the workspace should belong to</param>
        public Workspace(SysConnection connection, String name, String description, Guid userID)
            : base(connection, connection.Workspaces.Table)
        {
            Name = name;
            UserID = userID;
            Description = description;
        }
        #endregion

        //############################################################################
        #region Properties
        //############################################################################

        /// <summary>
        /// The name of the workspace.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "NAME")]
        public String Name
        {
            get
            {
                return myRow.Attributes.Get("NAME").ValueString;
            }

            set
            {
                myRow.Attributes.Get("NAME").Value = value;
            }
        }

        /// <summary>
        /// The name of the WEB layout used in web application.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "WEBLAYOUT")]
        public String WebLayout
        {
            get
            {
                return myRow.Attributes.Get("WEBLAYOUT").ValueString;
            }

            set
            {
                myRow.Attributes.Get("WEBLAYOUT").Value = value;
            }
        }

        /// <summary>
        /// The name of the Drawing Template used for viewing and editing
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "DRAWINGTEMPLATE")]
        public String DrawingTemplate
        {
            get
            {
                return myRow.Attributes.Get("DRAWINGTEMPLATE").ValueString;
            }

            set
            {
                myRow.Attributes.Get("DRAWINGTEMPLATE").Value = value;
            }
        }

        /// <summary>
        /// The file name of the Symbol Library
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "WebSymbolLibrary")]
        public String WebSymbolLibrary
        {
            get
            {
                return myRow.Attributes.Get("WebSymbolLibrary").ValueString;
            }

            set
            {
                myRow.Attributes.Get("WebSymbolLibrary").Value = value;
            }
        }

        /// <summary>
        /// The name of the Symbol in the Symbol Library
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "WebSymbolName")]
        public String WebSymbolName
        {
            get
            {
                return myRow.Attributes.Get("WebSymbolName").ValueString;
            }

            set
            {
                myRow.Attributes.Get("WebSymbolName").Value = value;
            }
        }

        /// <summary>
        /// The last used WEB viewer mode
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "WebViewerMode")]
        public Int32 WebViewerMode
        {
            get
            {
                return myRow.Attributes.Get("WebViewerMode").ValueInt;
            }

            set
            {
                myRow.Attributes.Get("WebViewerMode").Value = value;
            }
        }

        /// <summary>
        /// A description of the workspace.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "DESCRIPTION")]
        public String Description
        {
            get
            {
                return myRow.Attributes.Get("DESCRIPTION").ValueString;
            }

            set
            {
                myRow.Attributes.Get("DESCRIPTION").Value = value;
            }
        }

        /// <summary>
        /// The User_ID of a user this Workspace is limited to. In case of a Guid.Empty the workspace belongs to all users.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE", "USER_ID")]
        public Guid UserID
        {
            get
            {
                if (myRow.Attributes.IsDBNull("USER_ID"))
                {
                    return Guid.Empty;
                }

                return myRow.Attributes.Get("USER_ID").ValueGuid;
            }

            set
            {
                myRow.Attributes.Get("USER_ID").Value = value;
            }
        }

        /// <summary>
        /// Name of the last editset file open
        /// </summary>
        [CanBeNull, AttributeValidationRule("TB_WORKSPACE", "EDITSETFILENAME")]
        public String EditSetFileName
        {
            get
            {
                return myRow.Attributes.Get("EDITSETFILENAME").ValueString;
            }

            set
            {
                myRow.Attributes.Get("EDITSETFILENAME").Value = value;
            }
        }

        /// <summary>
        /// The Drawing template stored in the editset
        /// </summary>
        [CanBeNull, AttributeValidationRule("TB_WORKSPACE", "EDITSETDRAWINGTEMPLATE")]
        public Byte[] EditSetDrawingTemplate
        {
            get
            {
                return myRow.Attributes.Get("EDITSETDRAWINGTEMPLATE").ValueByteArray;
            }

            set
            {
                myRow.Attributes.Get("EDITSETDRAWINGTEMPLATE").Value = value;
            }
        }

        /// <summary>
        /// Gets a new, unloaded instance of the document views for the current workspace.
        /// </summary>
        [Obsolete("Document views are not supported in Map3D 2013 anymore. This property will return a new unloaded instance of WorkspaceDocumentViews. Use property WorkspaceDocumentList instead.", false)]
        public WorkspaceDocumentViews DocumentViews
        {
            get
            {
                return new WorkspaceDocumentViews(this);
            }
        }

        public ICollection<WorkspaceDocument> WorkspaceDocuments
        {
            // Looked up again on every access from the connection's list by this workspace's ID.
            get { return Connection.WorkspaceDocumentList[ID]; }
        }

        public Documents Documents
        {
            get
            {
                // Each access creates and loads a new Documents list from the database; store it
                // in a local to avoid repeated loads.
                Documents docs = new Documents(this);
                docs.Load(null);
                return docs;
            }
        }

        /// <summary>
        /// Property retrieving true if Workspace is owned by a particular user and false if it is
        /// a public Workspace.
        /// </summary>
        public Boolean IsPrivate
        {
            get
            {
                return !UserID.Equals(Guid.Empty);
            }
        }

        /// <summary>
        /// Retrieves if any modification occured
        /// </summary>
        public override Boolean Modified
        {
            get
            {
                // Modified documents count as a change to the workspace even when none of its own
                // attributes changed.
                foreach (WorkspaceDocument wsDoc in WorkspaceDocuments)
                {
                    if (wsDoc.IsModified)
                    {
                        return true;
                    }
                }

                foreach (Attribute attr in myRow.Attributes)
                {
                    if (attr.Modified)
                    {
                        return true;
                    }
                }

                return false;
            }

            // Resets only the workspace's own attributes; document flags are cleared when Update
            // saves each document.
            set
            {
                foreach (Attribute attr in myRow.Attributes)
                {
                    attr.Modified = value;
                }
            }
        }

        public Boolean AllDocumentsCrsNull
        {
            get
            {
                Documents docs = this.Documents;

                // An empty workspace returns false, not true, so "no documents" is not reported as
                // "all without a coordinate system".
                if (docs.Count == 0)
                {
                    return false;
                }

                foreach (Document doc in docs)
                {
                    if (doc.TBConnection.DefaultCoordinateSystem != null)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Returns true for zero or one document; the first document's coordinate system, even
        /// null, is the value the others must equal.
        /// </summary>
        public Boolean AllDocumentsCrsEqual
        {
            get
            {
                ICsDescription firstCoordinateSystem = null;
                Boolean isFirst = false;

                foreach (Document doc in this.Documents)
                {
                    if (!isFirst)
                    {
                        firstCoordinateSystem = doc.TBConnection.DefaultCoordinateSystem;
                        isFirst = true;
                    }
                    else if (!EqualityComparers.EquatableEqualityComparer<ICsDescription>.Instance.Equals(firstCoordinateSystem,
                                                                         doc.TBConnection.DefaultCoordinateSystem))
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        #endregion

        //############################################################################
        #region Methods
        //############################################################################

        /// <summary>
        /// Raised when the document is updated successfully.
        /// </summary>
        public event EventHandler Updated;

        /// <summary>
        /// Raises the updated event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        protected virtual void OnUpdated(EventArgs e)
        {
            if (Updated != null) Updated(this, e);
        }

        /// <summary>
        /// Update the current workspace and all attached views
        /// </summary>
        /// <returns>true if update is done, false otherwise</returns>
        public override Boolean Update()
        {
            // An unmodified workspace reports success without touching the database or the
            // privilege check.
            if (!Modified)
            {
                return true;
            }
            else if (!IsPrivate && !myConnection.SelectedUser.IsAdmin)
            {
                throw new NotPrivilegedUserException(Name);
            }

            foreach (WorkspaceDocument wsDoc in WorkspaceDocuments)
            {
                if (wsDoc.IsModified)
                {
                    // Documents are saved before the workspace row, so a failed row update leaves
                    // them already saved.
                    wsDoc.Update();
                }
            }

            if (myConnection.Workspaces.Table.UpdateRow(ref myRow))
            {
                // Flags are cleared and Updated raised only after the row update succeeds.
                Modified = false;

                OnUpdated(EventArgs.Empty);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Update the current workspace and all attached views
        /// </summary>
        /// <returns>true if update is done, false otherwise</returns>
        [Obsolete("Document views are not supported in Map3D 2013 anymore.", false)]
        public Boolean Update(Boolean inheritNewDV)
        {
            return Update();
        }

        /// <summary>
        /// Duplicates the current workspace by creating a copy of it in the
        /// TB_WORKSPACE table.
        /// </summary>
        /// <param name="newWorkspaceName">
        /// The name of the duplicated workspace.
        /// Duplicate the workspace, but not the document views!
        /// </param>
        /// <returns>The duplicated workspace object.</returns>
        public Workspace Duplicate(String newWorkspaceName)
        {
            // The name must be unique among workspaces; a taken name throws before anything is
            // written.
            if (myConnection.Workspaces.Contains(newWorkspaceName))
            {
                throw new WorkspaceNameAlreadyExistsException(newWorkspaceName);
            }
            // The new row copies this workspace's values under a new ID.
            Row newRow = myConnection.Workspaces.Table.CreateRow(
                Guid.NewGuid(),
                myRow
                );
            Workspace duplicate = new Workspace(myConnection, newRow);
            duplicate.Name = newWorkspaceName;
            // A non-admin copying a public workspace gets a private copy owned by them; admins
            // keep the original owner, and copies of private workspaces keep that owner.
            if (!myConnection.SelectedUser.IsAdmin && !IsPrivate)
            {
                duplicate.UserID = myConnection.SelectedUser.ID;
            }
            myConnection.Workspaces.Add(duplicate);

            // Reset runs after the copy is added, discarding any unsaved changes on this
            // workspace; those changes live on only in the copy.
            Reset();

            return duplicate;
        }

        /// <summary>
        /// Duplicates the current workspace by creating a copy of it in the
        /// TB_WORKSPACE table.
        /// </summary>
        /// <param name="newWorkspaceName">The name of the duplicated workspace.</param>
        /// <param name="makeNewDV">True, if the new workspace should have new document views as well.</param>
        /// <returns>The duplicated workspace object.</returns>
        [Obsolete("Document views are not supported in Map3D 2013 anymore. Use overloaded method without makeNewDV parameter.", false)]
        public Workspace Duplicate(String newWorkspaceName, Boolean makeNewDV)
        {
            return Duplicate(newWorkspaceName);
        }

        /// <summary>
        /// Creates workspace document view copies of the workspace document view of the
        /// current workspace and stores them as sibblings of the current workspace. 
        /// </summary>
        /// <param name="makeNewDV">
        /// if true, new document views are created, otherwise
        /// reference to already existing views are used.
        /// </param>
        [Obsolete("Workspace document views are not supported in Map3D 2013 anymore. Use WorkspaceDocument.", false)]
        public ArrayList UpdateWorkspaceDocumentView(Boolean makeNewDV)
        {
            ArrayList newCopyWDV = new ArrayList();

            foreach (WorkspaceDocumentView workspaceDocumentView in DocumentViews)
            {
                // Modified views, or all views when makeNewDV is true, are written back before
                // duplication and then reset; the others are only duplicated.
                if (workspaceDocumentView.Modified | makeNewDV)
                {
                    workspaceDocumentView.UpdateDocumentView(makeNewDV);

                    WorkspaceDocumentView newWorkspaceDocumentView =
                        workspaceDocumentView.Duplicate();

                    workspaceDocumentView.Reset();

                    newCopyWDV.Add(newWorkspaceDocumentView);
                }
                else
                {
                    WorkspaceDocumentView newWorkspaceDocumentView =
                        workspaceDocumentView.Duplicate();

                    newCopyWDV.Add(newWorkspaceDocumentView);
                }
            }
            return newCopyWDV;
        }

        /// <summary>
        /// Deletes all user specific definitions of the current workspace.
        /// </summary>
        public void ResetToDefault()
        {
            // Unsaved changes on the workspace are discarded first.
            Reset();
            foreach (Document doc in Documents)
            {
                foreach (TreeGroupView tgrView in doc.TBConnection.TreeExplorer.GroupViewList.GetPrivateExplorerGroups())
                {
                    // GetPrivateExplorerGroups is checked again per item, so only groups flagged
                    // private are removed.
                    if (tgrView.IsPrivate)
                    {
                        tgrView.Remove();
                    }
                }

                ViewportViewList dvwvpList = doc.TBConnection.Viewports.ViewportViews;

                // Iterates over a copy because entries are removed from the list inside the loop.
                foreach (ViewportView dvvp in dvwvpList.ToList())
                {
                    // Private viewport views are removed; public views remain.
                    if (dvvp.IsPrivate)
                    {
                        dvwvpList.Remove(dvvp);
                    }
                }
            }
        }

        /// <summary>
        /// Has no effect; kept for compatibility.
        /// </summary>
        [Obsolete("Document views are not supported in Map3D 2013 anymore.", false)]
        public void Repair()
        {
        }

        public IDictionary<ICsDescription, ICollection<Document>> GetDocumentCoordinateSystems()
        {
            // Groups documents by default coordinate system using equality rather than reference,
            // so equal descriptions share one entry; documents without one are grouped under a
            // null key.
            MultiHashMap<ICsDescription, Document, List<Document>> csToLayerMap = new MultiHashMap<ICsDescription, Document, List<Document>>(EqualityComparers.EquatableEqualityComparer<ICsDescription>.Instance, ContainerManipulators.CollectingListManipulator<Document>.Instance);

            foreach (Document doc in Documents)
            {
                csToLayerMap.PutValue(doc.TBConnection.DefaultCoordinateSystem, doc);
            }

            return csToLayerMap;
        }

        #endregion
        //############################################################################

        #region IMapViewerDataObject Members


        public override String ToString()
        {
            return Name;
        }

        #endregion
    }
}
