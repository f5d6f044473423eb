using System;
using JetBrains.Annotations;

using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Metadata class holding information about the documents of a workspace.
    /// </summary>
    [Field(WorkspaceDocument.ATTR_ID, typeof(Guid), IndexIsUnique = true, IsReadOnly = true)]
    [Field(WorkspaceDocument.ATTR_WORKSPACE_ID, typeof(Guid), HasIndex = true, IndexIsUnique = false)]
    [Field(WorkspaceDocument.ATTR_DOCUMENT_ID, typeof(Guid))]
    [Field(WorkspaceDocument.ATTR_PRIORITY, typeof(Int32))]
    public class WorkspaceDocument : MetaDataEntry
    {
        /// <summary>
        /// Column names double as the attribute keys used by the getters and setters below and as
        /// the field names declared on the class, so renaming one here renames the stored column.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_WORKSPACE_ID = "WORKSPACE_ID";
        public const string ATTR_DOCUMENT_ID = "DOCUMENT_ID";
        public const string ATTR_PRIORITY = "PRIORITY";

        /// <summary>
        /// Kept only to resolve DocumentId into a Document; the stored values never go through it.
        /// </summary>
        private readonly SysConnection sysConnection;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceDocument"/> class.
        /// </summary>
        /// <param name="sysConnection">The system connection.</param>
        public WorkspaceDocument([NotNull] SysConnection sysConnection)
        {
            // Checked here because the delegating constructors all funnel into this one, so a null
            // connection is caught before any value is set.
            if (sysConnection == null)
                throw new ArgumentNullException("sysConnection");

            this.sysConnection = sysConnection;
        }

        /// <summary>
        /// Constructor with all values.
        /// </summary>
        /// <param name="sysConnection">Sys connection</param>
        /// <param name="id">Workspace document ID</param>
        /// <param name="workspaceId">workspace ID</param>
        /// <param name="documentId">document ID</param>
        /// <param name="priority">priority</param>
        [DelegationMethod]
        public WorkspaceDocument([NotNull] SysConnection sysConnection, Guid id, Guid workspaceId, Guid documentId, int priority) : this(sysConnection)
        {
            // id cannot be changed
            SetReadOnlyValue(ATTR_ID, id);

            // These go through the ordinary setters, unlike ID, which is set read-only just above
            // and cannot be changed afterwards.
            WorkspaceId = workspaceId;
            DocumentId = documentId;
            Priority = priority;
        }

        /// <summary>
        /// Constructor to use when adding a document view (as part) to a workspace.
        /// <para/>Priority will be set to default 0 (lowest value).
        /// </summary>
        /// <param name="sysConnection">The special <paramref name="SysConnection"/> object.</param>
        /// <param name="workspaceId">The id of the workspace this instance belongs to.</param>
        /// <param name="documentId">The id of the document view of this instance.</param>
        [DelegationMethod]
        public WorkspaceDocument([NotNull] SysConnection sysConnection, Guid workspaceId, Guid documentId)
            : this(sysConnection, workspaceId, documentId, 0)
        {
        }

        /// <summary>
        /// Constructor to use when adding a document view (as part) to a workspace.
        /// </summary>
        /// <param name="sysConnection">The special <paramref name="SysConnection"/> object</param>
        /// <param name="workspaceId">The id of the workspace this instance belongs to</param>
        /// <param name="documentId">The id of the document view of this instance</param>
        /// <param name="priority">The priority</param>
        [DelegationMethod]
        public WorkspaceDocument([NotNull] SysConnection sysConnection, Guid workspaceId, Guid documentId, int priority)
            : this(sysConnection)
        {
            // No ID is set here, so ID reads Guid.Empty until a value for it is supplied
            // elsewhere.
            WorkspaceId = workspaceId;
            DocumentId = documentId;
            Priority = priority;
        }

        /// <summary>
        /// Returns Guid.Empty while no ID has been set, for instance for an entry built with the
        /// constructors that take no id.
        /// </summary>
        public Guid ID
        {
            get { return GetValueType(ATTR_ID, Guid.Empty); }
        }

        ///<summary>
        /// Gets/Sets the workspace that owns this document.
        ///</summary>
        [AttributeValidationRule(WorkspaceDocumentList.TABLE_NAME, ATTR_WORKSPACE_ID)]
        public Guid WorkspaceId
        {
            // Guid.Empty stands for "not set"; the getters below use the same default.
            get { return GetValueType(ATTR_WORKSPACE_ID, Guid.Empty); }
            set { this[ATTR_WORKSPACE_ID] = value; }
        }

        /// <summary>
        /// Gets/Sets the document for this workspace
        /// </summary>
        [AttributeValidationRule(WorkspaceDocumentList.TABLE_NAME, ATTR_DOCUMENT_ID)]
        public Guid DocumentId
        {
            get { return GetValueType(ATTR_DOCUMENT_ID, Guid.Empty); }
            set { this[ATTR_DOCUMENT_ID] = value; }
        }

        /// <summary>
        /// Gets/Sets the priority of the document when loading drawings. Documents with higher priority are drawn first
        /// so their data will be the topmost in the workspace.
        /// </summary>
        [AttributeValidationRule(WorkspaceDocumentList.TABLE_NAME, ATTR_PRIORITY)]
        public int Priority
        {
            // Defaults to 0 when unset, which matches the priority the three-argument constructor
            // passes.
            get { return GetValueType(ATTR_PRIORITY, 0); }
            set { this[ATTR_PRIORITY] = value; } 
        }

        /// <summary>
        /// The <see cref="Document"/> of the <see cref="DocumentId"/>
        /// </summary>
        [CanBeNull]
        public Document Document
        {
            // Looked up on every read and not cached; null when the connection holds no document
            // with this id.
            get { return sysConnection.Documents[DocumentId]; }
        }
    }
}
