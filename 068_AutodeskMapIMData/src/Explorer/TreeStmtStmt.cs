/*
 * Represents one parent-child link between two tree statements, stored as ID, PARENT_STMT_ID and
 * CHILD_STMT_ID, with both statement columns indexed non-uniquely so a statement can have many
 * children and many parents. The linked statements are not held directly but looked up by ID in
 * the explorer's Statements list on each access. CompareTo orders links by the child statement's
 * priority, higher first, then by child name, which TreeStmtStmts.Sort uses. Reset asks the owning
 * TreeStmtStmts to reload this entry.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Data.Explorer
{
    [Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field("PARENT_STMT_ID", typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field("CHILD_STMT_ID", typeof(long), HasIndex = true, IndexIsUnique = false)]
    public class TreeStmtStmt : MetaDataEntry, IComparable<TreeStmtStmt>
    {
        private readonly TreeExplorer _explorer;

        internal const string ATTR_ID = "ID";
        internal const string ATTR_PARENT_STMT_ID = "PARENT_STMT_ID";
        internal const string ATTR_CHILD_STMT_ID = "CHILD_STMT_ID";

        /// <summary>
        /// Used by the TreeStmtStmts entry factory; a null explorer is rejected because the
        /// statement lookups dereference it.
        /// </summary>
        internal TreeStmtStmt([NotNull] TreeExplorer explorer)
        {
            if (explorer == null)
            {
                throw new ArgumentNullException(nameof(explorer));
            }
            _explorer = explorer;
        }


        /// <summary>
        /// Sets both link ends from statement IDs; ID is not set here, so it reads the -1 fallback
        /// until a value is held.
        /// </summary>
        public TreeStmtStmt(TreeExplorer explorer, long parentID, long childID)
        {
            _explorer = explorer;
            ParentID = parentID;
            ChildID = childID;
        }

        #region Attributes

        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }


        [AttributeValidationRule(TreeStmtStmts.TABLE_NAME, ATTR_PARENT_STMT_ID)]
        public long ParentID
        {
            get { return GetValueType(ATTR_PARENT_STMT_ID, -1L); }
            set { this[ATTR_PARENT_STMT_ID] = value; }
        }


        [AttributeValidationRule(TreeStmtStmts.TABLE_NAME, ATTR_CHILD_STMT_ID)]
        public long ChildID
        {
            get { return GetValueType(ATTR_CHILD_STMT_ID, -1L); }
            set { this[ATTR_CHILD_STMT_ID] = value; }
        }

        #endregion


        public TreeStatement ParentStatement
        {
            // Resolved through the explorer on every access, so it follows later changes to
            // ParentID or to the statement list.
            get { return _explorer.Statements[ParentID]; }
        }


        public TreeStatement ChildStatement
        {
            get { return _explorer.Statements[ChildID]; }
        }


        public void Reset()
        {
            // Only an entry owned by a TreeStmtStmts is reloaded; otherwise the call does nothing.
            TreeStmtStmts treeStmtStmts = Collection as TreeStmtStmts;
            if (treeStmtStmts != null)
            {
                treeStmtStmts.ReloadValues(this);
            }
        }


        /// <summary>
        /// A null other returns 1, so non-null links sort after null. With child priorities 5 and 2
        /// this link returns -1 and sorts first; with equal priorities, child names "A" and "B"
        /// compare ordinally and give a negative result.
        /// </summary>
        public int CompareTo(TreeStmtStmt? other)
        {
            if (other == null)
            {
                return 1;
            }
            else
            {
                // First compare on priority
                TreeStatement? childX = ChildStatement;
                TreeStatement? childY = other.ChildStatement;
                if (childX.Priority > childY.Priority)
                {
                    return -1;
                }
                else if (childX.Priority < childY.Priority)
                {
                    return 1;
                }
                else
                {
                    // Else on name
                    return string.Compare(childX.Name, childY.Name, StringComparison.Ordinal);
                }
            }
        }
    }
}
