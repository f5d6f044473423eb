using System;
using System.Collections;
using System.Collections.Generic;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// The list of <see cref="WorkspaceDocument"/>s.
    /// </summary>
    public class WorkspaceDocumentList : MetaDataList<WorkspaceDocument>
    {
        /// <summary>
        /// Name of the database table
        /// </summary>
        public const string TABLE_NAME = "TB_WORKSPACE_DOCUMENT";

        /// <summary>
        /// Captured for the lazy table and passed to each new WorkspaceDocument through the factory
        /// given to the base constructor.
        /// </summary>
        private readonly SysConnection connection;
        private DBTable table;

        /// <summary>
        /// Create instance
        /// </summary>
        /// <param name="connection">Connection</param>
        public WorkspaceDocumentList([NotNull] SysConnection connection) : base(() => new WorkspaceDocument(connection))
        {
            if (connection == null)
                throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        /// <summary>
        /// Database table
        /// </summary>
        protected override Data.Table Table
        {
            get
            {
                // The table is created on first use and reused afterwards.
                return table ?? (table = new DBTable(connection, TABLE_NAME));
            }
        }

        /// <summary>
        /// Load entries.
        /// </summary>
        /// <param name="entries">List of entries to load.</param>
        /// <param name="info">Meta data information.</param>
        /// <param name="primaryKeyIndex">Index for the primary key.</param>
        /// <param name="incremental">Is the operation incremental?</param>
        protected override void LoadEntries(List<WorkspaceDocument> entries, MetaDataInformation info, int primaryKeyIndex, bool incremental)
        {
            // Now sort the entries:
            // -> newly added entries are added at the front of the list. this causes wrong reading order when drawing a workspace
            entries.Sort((x, y) => y.Priority.CompareTo(x.Priority));
            // The sort has to run before the base load, so entries reach the list with the highest
            // priority first. For priorities 0, 5 and 2 the order becomes 5, 2, 0.
            base.LoadEntries(entries, info, primaryKeyIndex, incremental);
        }

        #region Index operators

        /// <summary>
        /// Gets a list of the documents of the specified workspace.
        /// </summary>
        /// <param name="workspaceId"></param>
        /// <returns></returns>
        public ICollection<WorkspaceDocument> this[Guid workspaceId]
        {
            // Goes through the non-unique WORKSPACE_ID index, so one workspace may own many
            // entries.
            get
            {
                ICollection<WorkspaceDocument> documents;
                if (TryGetWithIndex(WorkspaceDocument.ATTR_WORKSPACE_ID, workspaceId, out documents))
                    return documents;
                // An unknown workspace gives an empty array, never null, so callers can enumerate
                // without a null check.
                return new WorkspaceDocument[0];
            }
        }
        #endregion

        /// <summary>
        /// Removes the specified document.
        /// </summary>
        /// <param name="documentId"></param>
        public virtual void Remove(Guid documentId)
        {
            // Only the first entry with this document id is removed, even when several workspaces
            // list the same document.
            for (var index = 0; index < Count; index++)
            {
                var item = GetItemByIndex(index);
                if (item.DocumentId.Equals(documentId))
                {
                    // The loop stops right after removal, so the shift of later indexes cannot
                    // skip anything.
                    RemoveAt(index);
                    break;
                }
            }
        }
    }
}
