using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// Collection of parent-child statement links stored in TB_EXPLORER_STMT_STMT.
    /// </summary>
    public class TreeStmtStmts : MetaDataList<TreeStmtStmt>
    {
        internal const string TABLE_NAME = "TB_EXPLORER_STMT_STMT";

        private readonly TreeExplorer _explorer;
        private readonly TBConnection _connection;
        private DBTable _table;


        public TreeStmtStmts([NotNull] TreeExplorer explorer)
            : base(() => new TreeStmtStmt(explorer))
        {
            if (explorer == null)
            {
                throw new ArgumentNullException(nameof(explorer));
            }
            _explorer = explorer;
            _connection = _explorer.Connection;
        }


        /// <summary>
        /// Looks up by parent ID, so duplicate links to the same child are all returned; never
        /// returns null.
        /// </summary>
        public ICollection<TreeStmtStmt> GetChildrenStatements(TreeStatement parentStatement)
        {
            ICollection<TreeStmtStmt> stmtStmts;
            TryGetWithIndex("PARENT_STMT_ID", parentStatement.ID, out stmtStmts);
            return stmtStmts ?? new List<TreeStmtStmt>();
        }


        /// <summary>
        /// Every link pointing at the child, one per parent; empty rather than null when none
        /// exist.
        /// </summary>
        public ICollection<TreeStmtStmt> GetParentStatements(TreeStatement childStatement)
        {
            ICollection<TreeStmtStmt> stmtStmts;
            TryGetWithIndex("CHILD_STMT_ID", childStatement.ID, out stmtStmts);
            return stmtStmts ?? new List<TreeStmtStmt>();
        }


        /// <summary>
        /// Sorts by TreeStmtStmt.CompareTo: children with higher priority first, then by name.
        /// </summary>
        public void Sort()
        {
            SortEntries((x, y) => x.CompareTo(y));
        }


        [NotNull]
        protected override Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DBTable(_connection, TABLE_NAME);
                }
                return _table;
            }
        }


        /// <summary>
        /// Remove a statement from this instance. 
        /// </summary>
        /// <param name="statement">The TreeStatement to remove.</param>
        new public void Remove(TreeStatement statement)
        {
            // Removing in reversed order does not require ReadOnly mode
            for (int i = Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps the indices of entries not yet visited valid after a
                // removal.
                TreeStmtStmt stmtStmt = this[i];
                // Matches on the child side only, so links where the statement is the parent stay
                // in place.
                if (stmtStmt.ChildID.Equals(statement.ID))
                {
                    _explorer.StmtStmts.Remove(stmtStmt);
                }
            }
        }


        /// <summary>
        /// Check whether the instance contains a particular TreeStatement. 
        /// </summary>
        /// <param name="statement">A TreeStatement.</param>
        public bool Contains(TreeStatement statement)
        {
            // A null statement gives false instead of throwing.
            if (statement != null)
            {
                foreach (TreeStmtStmt stmtStmt in this)
                {
                    if (stmtStmt.ChildID.Equals(statement.ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Check whether the instance contains a TreeStatement with a certain ID.
        /// </summary>
        public bool Contains(long ID)
        {
            // Looks up the link ID, not a statement ID.
            return (this[ID] != null);
        }


        /// <summary>
        /// Returns the new Count, not the index or ID of the new link.
        /// </summary>
        public int Add(TreeStatement parentStatement, TreeStatement childStatement)
        {
            TreeStmtStmt stmtStmt = new TreeStmtStmt(_explorer, parentStatement.ID, childStatement.ID);
            Add(stmtStmt);
            return Count;
        }


        /// <summary>
        /// Access the TreeStmtStmts directly with their index.
        /// </summary>
        new public TreeStmtStmt this[int index]
        {
            get
            { 
                TreeStmtStmt link;
                // Null for an index out of range.
                TryGetItemByIndex(index, out link);
                return link;
            }
        }


        /// <summary>
        /// Access the TreeStmtStmts through their ID (long).
        /// </summary>
        public TreeStmtStmt this[long id]
        {
            get
            { 
                TreeStmtStmt link;
                // Null when no link has this ID.
                TryGetWithIndex("ID", id, out link);
                return link;
            }
        }


        /// <summary>
        /// Compare method passed to Sort function using results of Sort.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Integer less than, equal to, or greater than zero, depending on whether x is less than, equal to, or greater than y.</returns>
        public int Compare(object? x, object? y)
        {
            // Null object is lesser
            if (x == null && y == null) return 0;
            if (x == null) return -1;
            if (y == null) return 1;

            // Both arguments must be TreeStmtStmt; any other type throws an invalid cast.
            TreeStatement? stmtX = ((TreeStmtStmt)x).ChildStatement;
            TreeStatement? stmtY = ((TreeStmtStmt)y).ChildStatement;

            // First compare on priority
            if (stmtX.Priority > stmtY.Priority)
            {
                return -1;
            }
            else if (stmtX.Priority < stmtY.Priority)
            {
                return 1;
            }
            else
            {
                // Else on name
                return string.Compare(stmtX.Name, stmtY.Name, StringComparison.Ordinal);
            }
        }
    }
}
