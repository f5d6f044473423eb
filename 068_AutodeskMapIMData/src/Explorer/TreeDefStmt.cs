/*
 * Links tree definitions to statements. Each TreeDefStmt stores a definition ID and a statement
 * ID, and resolves the statement through the explorer's Statements. TreeDefStmts is the list of
 * these links, backed by a lazily created DBTable. Indexing it by a TreeDefinition gives a sorted
 * copy of that definition's links from the DEF_ID index. Both comparison routines put higher
 * statement Priority first and treat a link with a missing statement as equal to its neighbours.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// The non-unique DEF_ID index is what this[TreeDefinition] searches.
    /// </summary>
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_DEF_ID, typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field(ATTR_STMT_ID, typeof(long))]
    public class TreeDefStmt : MetaDataEntry, IComparable<TreeDefStmt>
    {
        private readonly TreeExplorer _explorer;
        internal const string ATTR_ID = "ID";
        internal const string ATTR_DEF_ID = "DEF_ID";
        internal const string ATTR_STMT_ID = "STMT_ID";

        internal TreeDefStmt([NotNull] TreeExplorer explorer)
        {
            if (explorer == null)
            {
                throw new System.ArgumentNullException("explorer");
            }
            _explorer = explorer;
        }

        /// <summary>
        /// Only DEF_ID and STMT_ID are set here; this constructor does not assign ID.
        /// </summary>
        public TreeDefStmt(TreeExplorer explorer, long defID, long stmtID)
        {
            _explorer = explorer;
            DefinitionID = defID;
            StatementID = stmtID;
        }

        #region Element properties
        public long ID => GetValueType(ATTR_ID, -1L);

        [AttributeValidationRule(TreeDefStmts.TABLE_NAME, ATTR_DEF_ID)]
        public long DefinitionID
        {
            get => this.GetValueType(ATTR_DEF_ID, -1L);
            set => this[ATTR_DEF_ID] = value;
        }

        [AttributeValidationRule(TreeDefStmts.TABLE_NAME, ATTR_STMT_ID)]
        public long StatementID
        {
            get => this.GetValueType(ATTR_STMT_ID, -1L);
            set => this[ATTR_STMT_ID] = value;
        }

        /// <summary>
        /// Resolved from StatementID on each read through the explorer's Statements.
        /// </summary>
        public TreeStatement Statement => _explorer.Statements[StatementID];
        #endregion

        #region methods
        public void Reset()
        {
            if (Collection is TreeDefStmts defStmts)
            {
                defStmts.ReloadValues(this);
            }
        }
        #endregion

        /// <summary>
        /// Higher Priority sorts first. With priorities 10 and 5, the entry holding 10 returns -1.
        /// If either statement cannot be resolved the result is 0, and a null other returns 1.
        /// </summary>
        public int CompareTo(TreeDefStmt other)
        {
            if (other == null)
            {
                return 1;
            }

            if (Statement != null && other.Statement != null)
            {
                if (Statement.Priority > other.Statement.Priority)
                {
                    return -1;
                }
                if (Statement.Priority < other.Statement.Priority)
                {
                    return 1;
                }
            }
            return 0;
        }
    }

    public class TreeDefStmts : MetaDataList<TreeDefStmt>
    {
        #region Constants
        internal const string TABLE_NAME = "TB_EXPLORER_DEF_STMT";
        #endregion

        #region Fields
        private readonly TreeExplorer _explorer;
        private readonly TBConnection _connection;
        private DBTable _table;
        #endregion

        #region Constructors
        /// <summary>
        /// Chains with a null definition, so the explorer null check also runs for this overload.
        /// </summary>
        internal TreeDefStmts(TreeExplorer explorer) : this(explorer, null) { }

        internal TreeDefStmts([NotNull] TreeExplorer explorer, TreeDefinition definition)
            : base(() => new TreeDefStmt(explorer))
        {
            if (explorer == null)
            {
                throw new System.ArgumentNullException("explorer");
            }
            _explorer = explorer;
            _connection = _explorer.Connection;
        }
        #endregion

        #region Overrides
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
        #endregion

        #region Methods
        /// <summary>
        /// Walks from the last index down to the first. This way removing an entry does not shift
        /// the indexes still to be visited. Removals go through the explorer's DefStmts list.
        /// </summary>
        public void Remove(TreeStatement statement)
        {
            for (var i = this.Count - 1; i >= 0; i--)
            {
                var stmt = this[i];
                if (stmt.StatementID.Equals(statement.ID))
                {
                    _explorer.DefStmts.Remove(stmt);
                }
            }
        }

        /// <summary>
        /// A linear scan by StatementID. Returns false for a null statement.
        /// </summary>
        public bool Contains(TreeStatement statement)
        {
            if (statement != null)
            {
                foreach (var stmt in this)
                {
                    if (stmt.StatementID.Equals(statement.ID))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the unique ID index, so this is a direct lookup rather than a scan.
        /// </summary>
        public bool Contains(long ID)
        {
            return this[ID] != null;
        }

        /// <summary>
        /// Builds the link from both IDs and adds it, then returns Count after the add. If the list
        /// held 3 links it returns 4. Returns -1 if either argument is null and adds nothing.
        /// </summary>
        public int Add(TreeDefinition treeDefinition, TreeStatement statement)
        {
            if (treeDefinition != null && statement != null)
            {
                var tds = new TreeDefStmt(_explorer, treeDefinition.ID, statement.ID);
                this.Add(tds);
                return this.Count;
            }
            return -1;
        }
        #endregion

        #region Indexers
        public TreeDefStmt this[int index]
        {
            get
            {
                TryGetItemByIndex(index, out TreeDefStmt item);
                return item;
            }
        }
        public TreeDefStmt this[long id]
        {
            get
            {
                TryGetWithIndex(TreeDefStmt.ATTR_ID, id, out TreeDefStmt item);
                return item;
            }
        }

        /// <summary>
        /// definition is used at once and must not be null. The index result is copied into a new
        /// list and sorted with CompareTo, so callers get the highest statement Priority first and
        /// the index itself is left untouched. The result is an empty list when the definition has
        /// no links.
        /// </summary>
        public ICollection<TreeDefStmt> this[TreeDefinition definition] {
            get {
                TryGetWithIndex(TreeDefStmt.ATTR_DEF_ID, definition.ID, out ICollection<TreeDefStmt> result);
                if (result != null) {
                    var list = result.ToList();
                    list.Sort();
                    return list;
                }
                return new List<TreeDefStmt>();
            }
        }
        #endregion

        /// <summary>
        /// Reorders the stored entries in place using the same priority rule as CompareTo.
        /// </summary>
        public void Sort() {
            SortEntries((x, y) => x.CompareTo(y));
        }

        /// <summary>
        /// Follows the same priority order as CompareTo, but when only one argument is null, the
        /// null one sorts first.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == null && y == null)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            var stmtX = x as TreeDefStmt;
            var stmtY = y as TreeDefStmt;
            if (stmtX.Statement != null && stmtY.Statement != null)
            {
                if (stmtX.Statement.Priority > stmtY.Statement.Priority)
                {
                    return -1;
                }
                if (stmtX.Statement.Priority < stmtY.Statement.Priority)
                {
                    return 1;
                }
            }
            return 0;
        }
    }
}
