using System;

using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Defines a connection between a document view and a workspace.
    /// Obsolete as of Map3D2014.
    /// </summary>
    [Obsolete("Workspace document views are not supported in Map3D 2013 anymore. Use class WorkspaceDocument.", false)]
    public class WorkspaceDocumentView : SysMetaTableRow
    {
        /// <summary>
        /// Constructor t
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="row">Row</param>
        public WorkspaceDocumentView(SysConnection connection, Data.Row row)
            : base(connection, row)
        {

        }

        /// <summary>
        /// Constructor to use when adding a document view (as part) to a workspace.
        /// <para/>Priority will be set to default 0 (lowest value).
        /// <remarks>As already stated this class is obsolete and no further internal usage can be recorded, so this constructor has become internal.</remarks>
        /// </summary>
        /// <param name="connection">The connection to th eworkspace document view.</param>
        /// <param name="workspaceID">The id of the workspace this instance belongs to.</param>
        /// <param name="documentViewID">The id of the document view of this instance.</param>
        internal WorkspaceDocumentView(SysConnection connection, Guid workspaceID, Guid documentViewID)
            : this(connection, workspaceID, documentViewID, 0)
        {
        }

        ///<summary>
        /// Constructor to use when adding a document view (as part) to a workspace.
        ///<remarks>As already stated this class is obsolete and no further internal usage can be recorded, so this constructor has become private.</remarks>
        /// </summary>
        /// <param name="connection">The <paramref name="SysConnection"/> instance to the sys database holding this instance.</param>
        /// <param name="workspaceID">The id of the workspace this instance belongs to.</param>
        /// <param name="documentViewID">The id of the document view of this instance.</param>
        /// <param name="priority">The priority of this instance.</param>
        private WorkspaceDocumentView(SysConnection connection, Guid workspaceID, Guid documentViewID, int priority)
            : base(connection, connection.WorkspaceDocumentViews.Table)
        {
            // The setters write straight into the row taken from the connection's workspace
            // document view table; nothing is stored until Update runs.
            WorkspaceID = workspaceID;
            DocumentViewID = documentViewID;
            // Goes through the clamping setter, so the value stored is always between 0 and 99.
            Priority = priority;
        }

        /// <summary>
        /// The id of the <see cref="DocumentView"/> associated with this workspace.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE_DOCUMENT_VIEW", "DOCUMENT_VIEW_ID")]
        public Guid DocumentViewID
        {
            get
            {
                // Column names here are literals, so they must match the strings in the validation
                // attributes and in WorkspaceDocumentViews.
                return myRow.Attributes.Get("DOCUMENT_VIEW_ID").ValueGuid;
            }

            set
            {
                myRow.Attributes.Get("DOCUMENT_VIEW_ID").Value = value;
            }
        }

        /// <summary>
        /// The id of the <see cref="Workspace"/> associated with the <see cref="DocumentView"/>(s) of this instance.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE_DOCUMENT_VIEW", "WORKSPACE_ID")]
        public Guid WorkspaceID
        {
            get
            {
                return myRow.Attributes.Get("WORKSPACE_ID").ValueGuid;
            }

            set
            {
                myRow.Attributes.Get("WORKSPACE_ID").Value = value;
            }
        }

        /// <summary>
        /// The priority of this instance.
        /// </summary>
        /// <value>[0...99] where 0 is the lowest priority.</value>
        /// <remarks>If the <see cref="Priority"/> of the new <see cref="WorkspaceDocumentView"/> is lower as zero than zero will used. IsF it is higher as ninety-nine (99) than ninety-nine will used.</remarks>
        [AttributeValidationRule("TB_WORKSPACE_DOCUMENT_VIEW", "PRIORITY")]
        public int Priority
        {
            get
            {
                return myRow.Attributes.Get("PRIORITY").ValueInt;
            }

            set
            {
                // Out-of-range values are clamped, not rejected: -5 is stored as 0 and 150 as 99.
                if (value < 0)
                {
                    myRow.Attributes.Get("PRIORITY").Value = 0;
                }
                else if (value > 99)
                {
                    myRow.Attributes.Get("PRIORITY").Value = 99;
                }
                else
                {
                    myRow.Attributes.Get("PRIORITY").Value = value;
                }
            }
        }

        /// <summary>
        /// Determines whether the document will be shown inside the Map3D application or not.
        /// <para/>Default is true.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE_DOCUMENT_VIEW", "SHOWINTBCLIENT")]
        public bool ShowInTBClient
        {
            get
            {
                return myRow.Attributes.Get("SHOWINTBCLIENT").ValueBool;
            }

            set
            {
                myRow.Attributes.Get("SHOWINTBCLIENT").Value = value;
            }
        }

        /// <summary>
        /// Determines whether this instance will be considered when the graphic is generated or not.
        /// <para/>Default is true.
        /// </summary>
        [AttributeValidationRule("TB_WORKSPACE_DOCUMENT_VIEW", "INCLUDEINGG")]
        public bool IncludeInGeneratingGraphic
        {
            get
            {
                return myRow.Attributes.Get("INCLUDEINGG").ValueBool;
            }

            set
            {
                myRow.Attributes.Get("INCLUDEINGG").Value = value;
            }
        }

        /// <summary>
        /// The <see cref="Workspace"/> belonging to this instance's <see cref="WorkspaceID"/>
        /// </summary>
        public Workspace Workspace
        {
            get
            {
                // May be null; WorkspaceDocumentViews.Load and Add both rely on that null to skip
                // or reject entries.
                return myConnection.Workspaces[WorkspaceID];
            }
        }

        /// <summary>
        /// The <see cref="DocumentView"/> belonging to this instance's <see cref="DocumentViewID"/>
        /// </summary>
        public DocumentView DocumentView
        {
            get
            {
                // Unlike Workspace, a missing document view is never returned as null; it throws.
                DocumentView retval = myConnection.DocumentViews[DocumentViewID];
                if (retval == null)
                    throw new DocumentViewNotFoundException(DocumentViewID.ToString());
                return retval;
            }
        }

        /// <summary>
        /// <para>Updates the document view with the current values if it belongs to a document view.</para>
        /// <para>Creates a new document view if the document view belongs to the whole document.</para>
        /// </summary>
        /// <remarks>Use this method if the document view was not yet saved to database.</remarks>
        public void UpdateDocumentView(bool makeNewDV)
        {
            // The non-short-circuit | means DocumentView is read, and may throw, even when
            // makeNewDV is true.
            if (DocumentView.Modified | makeNewDV)
            {
                // make a copy
                DocumentView dv = DocumentView.Duplicate(true);

                // The copy is registered before the original is reset, so its modified values are
                // kept on the duplicate.
                myConnection.DocumentViews.Add(dv);

                //reset workspace document view
                DocumentView.Reset();

                // The link is moved to the copy last, once the copy is in the list and the
                // original is back at its stored values.
                DocumentViewID = dv.ID;
            }
        }

        /// <summary>
        /// Makes a copy of this instance.
        /// </summary>
        public WorkspaceDocumentView Duplicate()
        {
            // Copies this row's values into a new row under a new Guid; the copy is returned but
            // not inserted into the table.
            Data.Row dest = myConnection.WorkspaceDocumentViews.Table.CreateRow(Guid.NewGuid(), myRow);
            return new WorkspaceDocumentView(myConnection, dest);
        }

        /// <summary>
        /// Updates the DataBase
        /// </summary>
        /// <param name="inheritNewDV">Not used anymore. Do not use anymore.</param>
        /// <returns>true if the update succeed otherwise false.</returns>
        public bool Update(bool inheritNewDV)
        {
            // Modified is checked twice: once before and once after the document view update,
            // which may clear it.
            if (!Modified)
                return true;

            if (DocumentView.Modified)
            {
                // A failed document view update stops the whole update before this row is written.
                if (!DocumentView.Update())
                    return false;
            }

            if (!Modified)
                return true;

            // myRow is passed by ref, so the table can replace it with the row as written.
            if (myConnection.WorkspaceDocumentViews.Table.UpdateRow(ref myRow))
            {
                //F1171305--
                // update position of workspace in list ...
                myConnection.WorkspaceDocumentViews.Sort();

                // Cleared only after the sort, so a failed write leaves the instance marked
                // modified.
                Modified = false;
                return true;
            }

            return false;
        }

        ///<summary>
        /// Resets the internal structures with the new values of the database
        ///</summary>
        ///<remarks>Adapted values see ["Reset method help"]../Documents/ResetMethodHelp.html.</remarks>
        ///<param name="row"></param>
        internal override void Reset(Data.Row row)
        {
            base.Reset(row);
            // Goes through the DocumentView getter, so a missing document view makes this throw
            // after the base reset has already run.
            DocumentView.Reset();
        }

        /// <summary>
        /// Method determines whether a specified object is the same as the current object or not.
        /// <param name="other">The object to compare with the current object.</param>
        /// </summary>
        /// <returns>true if the specified object is the same as the current object; otherwise, false.</returns>
        ///<remarks>It only returns true if the objects have the same object type and the same <see cref="WorkspaceDocumentView.DocumentViewID"/>.</remarks>
        public override bool Equals([CanBeNull] object other)
        {
            if (other == null)
            {
                return false;
            }

            // Identity is the document view id only; two links from different workspaces to the
            // same view compare equal.
            WorkspaceDocumentView test = other as WorkspaceDocumentView;
            if (test == null)
            {
                return false;
            }

            return this.DocumentViewID == test.DocumentViewID;
        }

        ///<summary>
        /// Method serves a hash function that is suitable for use in hashing algorithms and data structures such as a hash table.
        ///</summary>
        ///<returns>A hash code for the <see cref="WorkspaceDocumentView.DocumentViewID"/> of the current object.</returns>
        public override int GetHashCode()
        {
            // Uses the same key as Equals, which keeps equal instances in the same hash bucket.
            return DocumentViewID.GetHashCode();
        }

    }//EndClass WorkspaceDocumentView
}//EndNamespace Autodesk.Map.IM.Data.Sys
