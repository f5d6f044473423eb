/*
 * Represents one row of TB_EXPLORER_STMT as a metadata entry whose columns are declared by Field
 * attributes and accessed through base-class getters and the indexer, keyed by the ATTR constants.
 * Each instance subscribes to the explorer's StmtTypes add and remove events, so its cached
 * node-type collections follow link changes. It navigates to its category, to parent and child
 * statements through statement-to-statement links, and to linked node types with or without their
 * ancestors. Before a delete, OnDeleting removes statement-to-statement and DefStmts entries that
 * reference this statement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DataValidation;

namespace Autodesk.Map.IM.Data.Explorer
{
    /// <summary>
    /// ID is read-only with a unique index. NAME has a non-unique index normalized to invariant
    /// uppercase, so the name index does not distinguish case.
    /// </summary>
    [Data.MetaData.Field("ID", typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Data.MetaData.Field("ACTIVE", typeof(bool))]
    [Data.MetaData.Field("CATEGORY_ID", typeof(long))]
    [Data.MetaData.Field("DESIGNER", typeof(string))]
    [Data.MetaData.Field("DESKTOP_ICON", typeof(string))]
    [Data.MetaData.Field("DRAW_ALL_RECORDS", typeof(bool))]
    [Data.MetaData.Field("EXPANDED", typeof(bool))]
    [Data.MetaData.Field("ITEM_NAME", typeof(string))]
    [Data.MetaData.Field("NAME", typeof(string), HasIndex = true, IndexIsUnique = false, IndexNormalizer = typeof(Data.InvariantCultureUppercaseNormalizer))]
    [Data.MetaData.Field("PRIORITY", typeof(int))]
    [Data.MetaData.Field("SEARCH_ATTR_NAME", typeof(string))]
    [Data.MetaData.Field("SELECT_STMT", typeof(string))]
    [Data.MetaData.Field("WEB_ICON", typeof(string))]
    public class TreeStatement : Data.MetaData.MetaDataEntry, IComparable<TreeStatement>
    {
        internal const string ATTR_ID = "ID";
        internal const string ATTR_ACTIVE = "ACTIVE";
        internal const string ATTR_CATEGORY_ID = "CATEGORY_ID";
        internal const string ATTR_DESIGNER = "DESIGNER";
        internal const string ATTR_DESKTOP_ICON = "DESKTOP_ICON";
        internal const string ATTR_DRAW_ALL_RECORDS = "DRAW_ALL_RECORDS";
        internal const string ATTR_EXPANDED = "EXPANDED";
        internal const string ATTR_ITEM_NAME = "ITEM_NAME";
        internal const string ATTR_NAME = "NAME";
        internal const string ATTR_PRIORITY = "PRIORITY";
        internal const string ATTR_SEARCH_ATTR_NAME = "SEARCH_ATTR_NAME";
        internal const string ATTR_SELECT_STMT = "SELECT_STMT";
        internal const string ATTR_WEB_ICON = "WEB_ICON";

        private TreeExplorer _explorer;
        private TreeNodeTypes _nodeTypes;
        private TreeNodeTypes _allNodeTypes;
        /// <summary>
        /// Base query that GetDefaultSelectStatement passes through the connection's SQL builder as
        /// a pseudo-column query.
        /// </summary>
        private const string defaultSelectStatement = "SELECT 0, '@'";

        /// <summary>
        /// Used when loading existing rows. It only wires the link-change handlers; the values come
        /// from the loader.
        /// </summary>
        internal TreeStatement(TreeExplorer explorer)
        {
            _explorer = explorer;
            _explorer.StmtTypes.AfterAdd += StmtTypeChanged;
            _explorer.StmtTypes.AfterRemove += StmtTypeChanged;
        }

        /// <summary>
        /// Constructor chain: designer only, then generated name, then default select, then id -1,
        /// then generated ID.
        /// </summary>
        public TreeStatement(TreeExplorer explorer, string designer)
            : this(explorer, GetNewName(explorer), designer)
        { ; }

        public TreeStatement(TreeExplorer explorer, string name, string designer)
            : this(explorer, name, designer, GetDefaultSelectStatement(explorer.Connection))
        { ; }

        public TreeStatement(TreeExplorer explorer, string name, string designer, string selectStatement)
            : this(explorer, -1, name, designer, selectStatement)
        { ; }

        public TreeStatement(TreeExplorer explorer, long id, string name, string designer, string selectStatement)
        {
            _explorer = explorer;
            // -1 asks the connection for the next ID of TB_EXPLORER_STMT, with the
            // greater-than-10000 option.
            if (id == -1)
                id = Convert.ToInt64(_explorer.Connection.GetNextID("TB_EXPLORER_STMT", TreeStatement.ATTR_ID, Provider.Connection.UseIDGreaterThan10000.True));
            if (_explorer.Statements.Contains(id))
                throw new Exception.IMException(Exception.IMExceptionType.ExplorerStatementIDAlreadyExists, id.ToString());
            // ID is declared read-only, so it is written through SetReadOnlyValue rather than the
            // indexer used by the other properties.
            SetReadOnlyValue(ATTR_ID, id);
            Name = name;
            SelectStatement = selectStatement;
            Designer = designer;
            // The handlers are attached after the values are set, which matches the internal
            // constructor.
            _explorer.StmtTypes.AfterAdd += StmtTypeChanged;
            _explorer.StmtTypes.AfterRemove += StmtTypeChanged;
        }

        #region Attributes

        public long ID
        {
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// Gets or sets the name of the tree node
        /// </summary>
        [AttributeValidationRule("TB_EXPLORER_STMT", "NAME")]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "SELECT_STMT")]
        public string SelectStatement
        {
            get { return GetObject<string>(ATTR_SELECT_STMT); }
            set { this[ATTR_SELECT_STMT] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "CATEGORY_ID")]
        public long CategoryID
        {
            get { return GetValueType<long>(ATTR_CATEGORY_ID, -1); }
            set { this[ATTR_CATEGORY_ID] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "DESKTOP_ICON")]
        public string DesktopIcon
        {
            get { return GetObject<string>(ATTR_DESKTOP_ICON); }
            set { this[ATTR_DESKTOP_ICON] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "WEB_ICON")]
        public string WebIcon
        {
            get { return GetObject<string>(ATTR_WEB_ICON); }
            set { this[ATTR_WEB_ICON] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "DESIGNER")]
        public string Designer
        {
            get { return GetObject<string>(ATTR_DESIGNER); }
            set { this[ATTR_DESIGNER] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "EXPANDED")]
        public bool Expanded
        {
            get { return GetValueType<bool>(ATTR_EXPANDED, false); }
            set { this[ATTR_EXPANDED] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "DRAW_ALL_RECORDS")]
        public bool DrawAllRecords
        {
            get { return GetValueType<bool>(ATTR_DRAW_ALL_RECORDS, false); }
            set { this[ATTR_DRAW_ALL_RECORDS] = value; }
        }

        /// <summary>
        /// Gets or sets whether this node is always used.
        /// If true, this node is always used. This allows to remove nodes at the desktop.
        /// If false, this node is invisible at the desktop.
        /// </summary>
        [AttributeValidationRule("TB_EXPLORER_STMT", "ACTIVE")]
        public bool Active
        {
            get { return GetValueType<bool>(ATTR_ACTIVE, false); }
            set { this[ATTR_ACTIVE] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "PRIORITY")]
        public int Priority
        {
            get { return GetValueType<int>(ATTR_PRIORITY, 0); }
            set { this[ATTR_PRIORITY] = value; }
        }

        [AttributeValidationRule("TB_EXPLORER_STMT", "ITEM_NAME")]
        public string ItemName
        {
            get { return GetObject<string>(ATTR_ITEM_NAME); }
            set { this[ATTR_ITEM_NAME] = value; }
        }
        #endregion

        #region Pseudocolumn management

        /// <summary>
        /// returns the category to which this StatementType belongs
        /// </summary>
        public TreeCategory Category
        {
            // Resolved on each access from explorer.Categories by CategoryID.
            get { return _explorer.Categories[this.CategoryID]; }
        }

        public ICollection<TreeStmtStmt> ChildStatements
        {
            get { return _explorer.StmtStmts.GetChildrenStatements(this); }
        }

        public ICollection<TreeStmtStmt> ParentStatements
        {
            get { return _explorer.StmtStmts.GetParentStatements(this); }
        }

        public bool IsParentOf(TreeStatement child)
        {
            // Climbs the child's parent links. A link whose parent is this statement returns true,
            // and a link whose parent is the child itself is skipped. Otherwise the search
            // continues from that parent and its answer is returned.
            foreach (TreeStmtStmt link in child.ParentStatements)
            {
                if (link.ParentStatement.ID == ID)
                    return true;
                if (link.ParentStatement.ID != child.ID)
                    return IsParentOf(link.ParentStatement);
            }
            return false;
        }

        public bool IsChildOf(TreeStatement parent)
        {
            // The same walk downward through parent's child links, looking for this statement's
            // ID.
            foreach (TreeStmtStmt link in parent.ChildStatements)
            {
                if (link.ChildStatement.ID == ID)
                    return true;
                if (link.ChildStatement.ID != parent.ID)
                    return IsChildOf(link.ChildStatement);
            }
            return false;
        }

        public TreeNodeTypes NodeTypes
        {
            get
            {
                // Lazily built in statement mode; StmtTypeChanged reloads the same instance, so
                // held references stay current.
                if (_nodeTypes == null)
                {
                    _nodeTypes = new TreeNodeTypes(_explorer, this);
                    _nodeTypes.LoadNodeTypes();
                }
                return _nodeTypes;
            }
        }

        public TreeNodeTypes AllNodeTypes
        {
            get
            {
                if (_allNodeTypes == null)
                {
                    // Union of each directly linked node type and its whole ancestor chain.
                    // AddSimple skips an ID or name already present, so a shared ancestor appears
                    // once.
                    _allNodeTypes = new TreeNodeTypes(_explorer);
                    foreach (TreeNodeType child in NodeTypes)
                    {
                        _allNodeTypes.AddSimple(child);
                        _allNodeTypes.AddRangeSimple(child.ParentNodeTypes);
                    }
                }
                return _allNodeTypes;
            }
        }

        public TreeExplorer Explorer
        {
            get { return _explorer; }
        }

        public TBConnection Connection
        {
            get { return _explorer.Connection; }
        }

        #endregion

        #region Static helping methods

        private static string GetNewName(TreeExplorer explorer)
        {
            // Tries the standard resource name first, then numbered variants 2 through 999 through
            // the format resource. Returns an empty string when all are taken.
            string name = Properties.Resources.TreeStatementStandardName;
            if (!explorer.Statements.Contains(name))
                return name;
            for (int i = 2; i < 1000; i++)
            {
                name = String.Format(CultureInfo.CurrentCulture, Properties.Resources.TreeStatementStandardNameAdditional, i);
                if (!explorer.Statements.Contains(name))
                    return name;
            }
            return String.Empty;
        }

        private static string GetDefaultSelectStatement([NotNull] TBConnection connection)
        {
            // Fails fast on null, before the DAL factory is called.
            if (connection == null)
                throw new ArgumentNullException("connection");

            var sqlBuilder = DAL.Factory.GetInstance(connection).CreateSqlBuilder(connection);
            return sqlBuilder.BuildPseudoColumnQuery(defaultSelectStatement);
        }

        #endregion

        /// <summary>
        /// Deletes data that references this statement
        /// </summary>
        protected internal override void OnDeleting()
        {
            // Backwards loops, because each Remove shrinks the list. Links where this statement is
            // either the parent or the child are dropped.
            for (int i = _explorer.StmtStmts.Count - 1; i >= 0; i--)
            {
                TreeStmtStmt link = _explorer.StmtStmts[i];
                if ((link.ParentID == ID) || (link.ChildID == ID))
                    _explorer.StmtStmts.Remove(link);
            }
            for (int i = _explorer.DefStmts.Count - 1; i >= 0; i--)
            {
                TreeDefStmt link = _explorer.DefStmts[i];
                if (link.StatementID == ID)
                    _explorer.DefStmts.Remove(link);
            }
        }
        /// <summary>
        /// invalidates the nodeTypes cache when the links changed
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void StmtTypeChanged(object sender, Data.MetaData.MetaDataList<TreeStmtType>.MetaTableEventArgs e)
        {
            // Fires for a link change on any statement. The union is discarded so that it is
            // rebuilt on its next access, while the direct list is reloaded in place.
            if (_allNodeTypes != null)
                _allNodeTypes = null;
            if (_nodeTypes != null)
                _nodeTypes.LoadNodeTypes();
        }

        /// <summary>
        /// Takes a "ready and dirty" object and makes it look like it
        /// has just been loaded. Basically meaning the Modified flag are all set to
        /// false. Also, all new attributes (new since it was loaded) are removed.
        /// Any changes in the underlying database will be reflected in the
        /// attributes as this method will reload the row from the database.
        /// (This method is intended to be used when the object changes in the database
        /// meaning you have to clean up when running Update()).
        /// </summary>
        public void Reset()
        {
            // Delegates the reload to the owning TreeStatements; a statement not held in such a
            // collection is left unchanged.
            TreeStatements ts = this.Collection as TreeStatements;
            if (ts != null)
                ts.ReloadValues(this);
        }

        public int CompareTo(TreeStatement other)
        {
            // A null other makes this statement sort after it.
            if (other == null)
                return 1;

            // Ordinal comparison, so case matters: "B" sorts before "a".
            return string.Compare(Name, other.Name, StringComparison.Ordinal);
        }
    }
}
