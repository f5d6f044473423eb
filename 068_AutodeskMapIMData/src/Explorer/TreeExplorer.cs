/*
 * Builds an explorer tree of ExplorerNode objects by running each active tree statement's SQL and
 * turning every result row into a TreeItem node, then recursing into the statement's child
 * statements with the row's key as the parent key. The public LoadExplorerItems overloads start
 * from either a list of definitions or a tree group; both create a fresh root through
 * CreateRootNode, which clears the shared category cache and the recursion error flag, so each
 * load starts from a clean state. Statements that belong to a category are placed under category
 * nodes built by PrintCategoryNodes, which also can veto a statement for a group definition.
 * SaveCheckStates walks a finished tree and mirrors each node's checked state into the item list
 * of the node's group definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Explorer
{
#pragma warning disable CA1724
    public class TreeExplorer : MetaTable
#pragma warning restore CA1724
    {
        #region Fields

        private TreeDefinitions _definitions;
        private TreeDefStmts _defStmts;
        private TreeStmtStmts _stmtStmts;
        private TreeStatements _statements;
        private TreeCategories _categories;
        private TreeStmtTypes _stmtTypes;
        private TreeCatTypes _catTypes;
        private TreeNodeTypes _nodeTypes;
        private TreeGroups _groups;
        private TreeGroupDefs _groupDefs;
        private TreeItems _items;
        private User? _selectedUser;
        private TreeGroupViewList _groupViewList;

        /// <summary>
        /// Maps a category ID to its ExplorerNode for the current load, so later statements under
        /// the same parent category reuse that node instead of rebuilding the chain; only
        /// categories that have child categories are stored.
        /// </summary>
        private readonly Hashtable parentCategories = new();
        /// <summary>
        /// Largest statement nesting depth allowed: depth starts at 0 for top-level statements, so
        /// the error fires on the call whose count reaches 101.
        /// </summary>
        private const int RecursiveCount = 100;
        /// <summary>
        /// Once set, every further LoadExplorerItems call returns at once, so one cyclic statement
        /// aborts the rest of the load. CreateRootNode resets it at the start of every load.
        /// </summary>
        private bool recursiveError;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeExplorer"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="selectedUser"></param>
        public TreeExplorer(TBConnection connection, User? selectedUser) : base(connection)
        {
            // Every tree collection is given this explorer as its owner, while the group view list
            // is built from the connection alone.
            _selectedUser = selectedUser;
            _groups = new TreeGroups(this);
            _groupDefs = new TreeGroupDefs(this);
            _stmtTypes = new TreeStmtTypes(this);
            _statements = new TreeStatements(this);
            _defStmts = new TreeDefStmts(this);
            _definitions = new TreeDefinitions(this);
            _stmtStmts = new TreeStmtStmts(this);
            _categories = new TreeCategories(this);
            _stmtTypes = new TreeStmtTypes(this);
            _catTypes = new TreeCatTypes(this);
            _nodeTypes = new TreeNodeTypes(this);
            _items = new TreeItems(this);
            _groupViewList = new TreeGroupViewList(connection);
        }

        #endregion Constructor

        #region Overrides

        /// <summary>
        /// Only the node types are loaded here; the allMetaDataLoading flag is not consulted.
        /// </summary>
        internal override void LoadSimple(bool allMetaDataLoading)
        {
            _nodeTypes.LoadNodeTypes();
        }

        internal override void ClearSimple()
        {
            _statements.Reset();
            _defStmts.Reset();
            _definitions.Reset();
            _stmtStmts.Reset();
            _categories.Reset();
            _stmtTypes.Reset();
            _catTypes.Reset();
            _nodeTypes.Reset();
            _groups.Reset();
            _groupDefs.Reset();
            _groupViewList.Reset();
        }
        #endregion Overrides

        #region Properties
        public User? SelectedUser => _selectedUser;

        public TBConnection Connection => TBConnection;

        public TreeGroups Groups => _groups;

        public TreeGroupDefs GroupDefs => _groupDefs;

        public TreeDefinitions Definitions => _definitions;

        public TreeDefStmts DefStmts => _defStmts;

        public TreeStmtStmts StmtStmts => _stmtStmts;

        public TreeStatements Statements => _statements;

        public TreeCategories Categories => _categories;

        public TreeStmtTypes StmtTypes => _stmtTypes;

        public TreeCatTypes CatTypes => _catTypes;

        public TreeNodeTypes NodeTypes => _nodeTypes;

        public TreeItems Items => _items;

        public TreeGroupViewList GroupViewList => _groupViewList;

        #endregion Properties

        /// <summary>
        /// Recurses through the node and its descendants, adding checked items to and removing
        /// unchecked items from the item list of the group definition named by each item's
        /// GroupDefID; items are matched by their hash code. Every visited item is stamped with
        /// userId.
        /// </summary>
        public void SaveCheckStates(TreeGroup treeGroup, ExplorerNode node, Guid userId)
        {
            if (node == null)
            {
                return;
            }
            TreeItem item = node.Item;
            if (item != null)
            {
                item.UserID = userId;
                TreeGroupDef def = GroupDefs[item.GroupDefID];
                if (def != null)
                {
                    // A statement that draws all records stores no per-item selection, so this
                    // node and its whole subtree are left as they are.
                    if (item.Statement != null && item.Statement.DrawAllRecords)
                    {
                        return;
                    }
                    // The item list is searched by hash, so Contains and Remove both take the
                    // hash, while Add takes the item itself.
                    int hash = item.GetHashCode();
                    if (node.Checked)
                    {
                        if (!def.Items.Contains(hash))
                        {
                            def.Items.Add(item);
                        }
                    }
                    else if (def.Items.Contains(hash))
                    {
                        def.Items.Remove(hash);
                    }
                    foreach (ExplorerNode childNode in node.Nodes)
                    {
                        SaveCheckStates(treeGroup, childNode, userId);
                    }
                }
                else
                {
                    // Items with no matching group definition still pass the walk on to their
                    // children, which may belong to one.
                    foreach (ExplorerNode childNode in node.Nodes)
                    {
                        SaveCheckStates(treeGroup, childNode, userId);
                    }
                }
            }
        }

        /// <summary>
        /// Top-level statements get no parent key and depth 0; because groupDef is null, every
        /// loaded item records the definition's ID instead of a group definition ID.
        /// </summary>
        public ExplorerNode LoadExplorerItems(
            IList<TreeDefinition> definitions,
            bool loadAll,
            StringBuilder errors)
        {
            ExplorerNode root = CreateRootNode();
            foreach (TreeDefinition def in definitions)
            {
                foreach (TreeDefStmt defStmt in def.Statements)
                {
                    if (defStmt.Statement != null && defStmt.Statement.Active)
                    {
                        LoadExplorerItems(
                            root,
                            null,
                            defStmt.Statement,
                            def,
                            null,
                            0,
                            loadAll,
                            errors);
                    }
                }
            }
            return root;
        }

        public ExplorerNode LoadExplorerItems(
            TreeGroup treeGroup, 
            bool loadAll, 
            StringBuilder errors)
        {
            if (treeGroup == null)
            {
                throw new ArgumentNullException(nameof(treeGroup));
            }
            ExplorerNode root = CreateRootNode();
            foreach (TreeGroupDef groupDef in treeGroup.GroupDefs)
            {
                // Null entries are skipped without an error message, while a group definition with
                // no resolved definition has its ID written to errors.
                if (groupDef == null)
                {
                    continue;
                }
                if (groupDef.Definition == null)
                {
                    errors.AppendLine(groupDef.ID.ToString());
                    continue;
                }
                foreach (TreeDefStmt defStmt in groupDef.Definition.Statements)
                {
                    if (defStmt.Statement != null && defStmt.Statement.Active)
                    {
                        LoadExplorerItems(
                            root,
                            null,
                            defStmt.Statement,
                            groupDef.Definition,
                            groupDef,
                            0,
                            loadAll,
                            errors);
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Loads one statement's rows as children of parentNode and recurses into its child
        /// statements. Result columns are read by position: 0 is the key and is required, 1 is the
        /// caption, 2 is the name, 3 is the icon, 4 is a node type name, and columns from 5 on are
        /// kept raw in the item's Values for child statements to use.
        /// </summary>
        public void LoadExplorerItems(
            ExplorerNode parentNode,
            object? parentKey,
            TreeStatement statement,
            TreeDefinition? definition,
            TreeGroupDef? groupDef,
            int count,
            bool loadAll,
            StringBuilder errors)
        {
            // Once the limit is exceeded the message is written once and the flag stops every
            // remaining call, including sibling branches, until the next root is created.
            if (count > RecursiveCount && !recursiveError)
            {
                errors.AppendLine(
                    String.Format(
                        Resources.ErrorRecursiveStatement,
                        statement.Name));
                recursiveError = true;
                return;
            }
            if (recursiveError)
            {
                return;
            }

            bool expandParentNode = false;
            string sqlStatement = statement.SelectStatement;
            List<DataParameter> valueParameters = new();
            // The parent key is bound as the :id parameter only when the SQL has a {0}
            // placeholder; at the top level, where parentKey is null, the text is left unchanged.
            if (parentKey != null &&
                statement.SelectStatement.IndexOf(
                    "{0}",
                    StringComparison.Ordinal) >= 0)
            {
                sqlStatement = statement.SelectStatement.Replace("{0}", ":id");
            }

            if (parentNode != null)
            {
                TreeItem? parent = parentNode.Item;
                if (parent != null)
                {
                    if (parent.Values.Count > 0)
                    {
                        for (int i = 0; i < parent.Values.Count; i++)
                        {
                            if (parent.Values[i] != null)
                            {
                                // Parent value i fills placeholder {i+5} because Values starts at
                                // result column 5; for example a parent row with 7 columns gives
                                // Values[0] and Values[1], which become :v5 and :v6 for {5} and
                                // {6}.
                                string placeholder = "{" + (i + 5).ToString() + "}";
                                if (sqlStatement.IndexOf(placeholder, StringComparison.Ordinal) >= 0)
                                {
                                    string paramName = "v" + (i + 5).ToString();
                                    sqlStatement = sqlStatement.Replace(placeholder, ":" + paramName);
                                    object value = parent.Values[i]!;
                                    // Doubles and floats are bound as Double and everything else
                                    // as String, the same rule used for the :id parameter below.
                                    DbDataType valueType =
                                        value is double || value is float
                                            ? DbDataType.Double
                                            : DbDataType.String;
                                    valueParameters.Add(
                                        new DataParameter(paramName, valueType, value, ParameterDirection.Input));
                                }
                            }
                            else
                            {
                                // A null parent value is inlined as the literal NULL rather than
                                // bound as a parameter.
                                sqlStatement = sqlStatement.Replace(
                                    "{" + (i + 5).ToString() + "}", "NULL");
                            }
                        }
                    }
                }
            }

            if (statement.Category != null)
            {
                // May move parentNode down to the innermost category node and set
                // expandParentNode; a false result means the category was excluded for this group
                // definition, so the statement produces nothing.
                if (!PrintCategoryNodes(
                    ref parentNode,
                    statement.Category,
                    ref expandParentNode,
                    definition,
                    groupDef))
                {
                    return;
                }
            }

            using (Command cmd = new(sqlStatement, Connection))
            {
                // Repeats the test above so the :id parameter is added exactly when {0} was
                // replaced by :id.
                if (parentKey != null &&
                    statement.SelectStatement.IndexOf(
                        "{0}",
                        StringComparison.Ordinal) >= 0)
                {
                    DbDataType type;
                    if (parentKey is double ||
                        parentKey is float)
                    {
                        type = DbDataType.Double;
                    }
                    else
                    {
                        type = DbDataType.String;
                    }
                    cmd.Parameters.Add(
                        new DataParameter("id", type, parentKey, ParameterDirection.Input));
                }
                foreach (DataParameter valueParameter in valueParameters)
                {
                    cmd.Parameters.Add(valueParameter);
                }

                // Rows are copied out first so the reader is closed before child statements run
                // their own commands during the recursion below.
                List<object?[]> children = new();
                using (DataReader reader = cmd.ExecuteReader())
                {
                    int fieldCount = reader.FieldCount;
                    // The key and caption columns are both required; with fewer columns nothing is
                    // loaded, but category nodes already added above stay in the tree.
                    if (fieldCount < 2)
                    {
                        errors.AppendLine(
                            String.Format(
                                Resources.NotEnoughFieldsSelected, statement));
                        return;
                    }
                    while (reader.Read())
                    {
                        // Rows with a null key are dropped, since the key becomes the TreeItem key
                        // and the parent key of child statements.
                        if (!reader.IsDBNull(0))
                        {
                            object?[] child = new object[fieldCount];
                            child[0] = reader.GetValue(0);
                            if (!reader.IsDBNull(1))
                            {
                                // Columns 1 to 4 are turned into strings, while columns 5 and
                                // later keep their database type so they can be bound with the
                                // matching parameter type.
                                child[1] = reader.GetValue(1).ToString();
                            }
                            if (fieldCount > 2 && !reader.IsDBNull(2))
                            {
                                child[2] = reader.GetValue(2).ToString();
                            }
                            if (fieldCount > 3 && !reader.IsDBNull(3))
                            {
                                child[3] = reader.GetValue(3).ToString();
                            }
                            if (fieldCount > 4 && !reader.IsDBNull(4))
                            {
                                child[4] = reader.GetValue(4).ToString();
                            }
                            for (int i = 5; i < fieldCount; i++)
                            {
                                child[i] = reader.GetValue(i);
                            }
                            children.Add(child);
                        }
                    }
                }
                foreach (object?[] child in children)
                {
                    // A row with a null caption shows "@".
                    TreeItem treeItem = new(this, child[0]!)
                    {
                        Caption = "@"
                    };
                    if (child[1] != null)
                    {
                        treeItem.Caption = (string)child[1]!;
                    }
                    treeItem.Name = statement.ItemName;
                    if (child.Length > 2 && child[2] != null)
                    {
                        treeItem.Name = (string)child[2]!;
                    }
                    string icon = statement.DesktopIcon;
                    if (child.Length > 3 && child[3] != null)
                    {
                        icon = (string)child[3]!;
                    }
                    // An icon name without an extension gets ".ico", so "folder" becomes
                    // "folder.ico"; a null icon stays null.
                    if (icon != null && !icon.Contains("."))
                    {
                        icon += ".ico";
                    }
                    treeItem.Icon = icon;
                    treeItem.NodeTypes.AddRangeSimple(
                        statement.AllNodeTypes);
                    // A row-level node type adds to the statement's node types together with that
                    // type's parents; an unregistered name aborts the load with an IMException.
                    if (child.Length > 4 && child[4] != null)
                    {
                        string nodeType = (string)child[4]!;
                        if (NodeTypes.Contains(nodeType))
                        {
                            TreeNodeType nt = NodeTypes[nodeType];
                            treeItem.NodeTypes.AddSimple(nt);
                            treeItem.NodeTypes.AddRangeSimple(
                                nt.ParentNodeTypes);
                        }
                        else
                        {
                            throw new IMException(
                                IMExceptionType.ExplorerNotRegisteredNodeType,
                                [statement.ID.ToString(), nodeType]);
                        }
                    }
                    for (int i = 5; i < child.Length; i++)
                    {
                        treeItem.Values.Add(child[i]);
                    }

                    // A group definition ID takes precedence, so DefinitionID is set only when no
                    // group definition is given.
                    if (groupDef != null)
                    {
                        treeItem.GroupDefID = groupDef.ID;
                    }
                    else if (definition != null)
                    {
                        treeItem.DefinitionID = definition.ID;
                    }
                    treeItem.StatementID = statement.ID;
                    ExplorerNode childNode = new(treeItem);
                    // With no parent node the item is still built and its child statements still
                    // run, but the node is not attached anywhere.
                    if (parentNode != null)
                    {
                        parentNode.Nodes.Add(childNode);
                    }

                    // In lazy mode a statement with child statements only marks the node as having
                    // dummy children, so the children can be loaded later; DrawAllRecords or
                    // Expanded forces loading now.
                    if (!loadAll && 
                        !statement.DrawAllRecords && 
                        !statement.Expanded && 
                        statement.ChildStatements.Count > 0)
                    {
                        childNode.Item.HasDummyChildren = true;
                    }
                    else
                    {
                        foreach (TreeStmtStmt stSt in statement.ChildStatements)
                        {
                            // A full load also follows inactive child statements, while a normal
                            // load skips them.
                            if (loadAll || stSt.ChildStatement.Active)
                            {
                                LoadExplorerItems(
                                    childNode,
                                    treeItem.Key,
                                    stSt.ChildStatement,
                                    definition,
                                    groupDef,
                                    count + 1,
                                    loadAll,
                                    errors
                                );
                            }
                        }
                    }
                }
            }

            // Only set when a newly created category node asked to be expanded; parentNode then
            // refers to that category node, so the category is expanded, not the caller's node.
            if (!expandParentNode || parentNode == null)
            {
                return;
            }
            parentNode.Expand = true;
        }

        #region Private Methods

        /// <summary>
        /// Must run before each load, since the category cache and the recursion flag are shared
        /// across all recursive calls.
        /// </summary>
        private ExplorerNode CreateRootNode()
        {
            parentCategories.Clear();
            recursiveError = false;
            // The root item uses key 0 and the connection's document name as caption.
            TreeItem root = new(this, 0)
            {
                Name = "Root",
                Caption = Connection.DocumentName,
                NodeTypesAsString = "Autodesk.Map.IM.Forms.DocumentContextMenuType.Document" 
            };
            ExplorerNode result = new(root);
            return result;
        }

        /// <summary>
        /// Moves parentNode down to the node for category, creating the parent category chain
        /// first. An existing child node with the same CategoryID is reused, and a new node is
        /// added otherwise. Returns false when the category is excluded for the group definition.
        /// </summary>
        private bool PrintCategoryNodes(
            ref ExplorerNode parentNode,
            TreeCategory category,
            ref bool expandParentNode,
            TreeDefinition? definition,
            TreeGroupDef? groupDef)
        {
            if (category.ParentCategory != null)
            {
                // A cached parent category node is used as the starting point directly; otherwise
                // the parent chain is built by recursion, which also moves parentNode down.
                if (parentCategories.ContainsKey(category.ParentCategory.ID))
                {
                    parentNode = (ExplorerNode)parentCategories[category.ParentCategory.ID]!;
                }
                else
                {
                    if (!PrintCategoryNodes(
                        ref parentNode, category.ParentCategory,
                        ref expandParentNode,
                        definition,
                        groupDef))
                    {
                        return false;
                    }
                }
            }

            object nodeKey = category.ID;
            // A new category node takes the key of the item above it, so category.ID is used as
            // key only when the parent node has no item.
            TreeItem? parent = parentNode.Item;
            if (parent != null)
            {
                nodeKey = parent.Key;
            }

            foreach (ExplorerNode child in parentNode.Nodes)
            {
                TreeItem childItem = child.Item;
                // Reuse leaves expandParentNode untouched, so only a newly created category node
                // can request expansion.
                if (childItem.CategoryID == category.ID)
                {
                    parentNode = child;
                    return true;
                }
            }

            TreeItem treeItem = new(this, nodeKey)
            {
                Name = category.Name,
                Caption = category.Name
            };
            ExplorerNode node = new(treeItem);
            if (groupDef != null)
            {
                treeItem.GroupDefID = groupDef.ID;
            }
            else if (definition != null)
            {
                treeItem.DefinitionID = definition.ID;
            }
            treeItem.CategoryID = category.ID;
            treeItem.NodeTypes.AddRangeSimple(category.AllNodeTypes);
            // Only categories with child categories are cached, since only they can be the parent
            // looked up above.
            if (category.ChildCategories.Count > 0)
            {
                parentCategories.Add(category.ID, node);
            }
            if (groupDef != null)
            {
                // We test if the group def has this category in an itemslist.
                // some categories have statements that are excluded selections,
                // this means that if the statement has one of these categories, 
                // it will not be shown. Also for child nodes this is invalid.
                int hash = treeItem.GetHashCode();
                bool hasIt = groupDef.Items.Contains(hash);
                bool parentHas = true;
                if (groupDef.ParentGroupDef != null)
                {
                    // Without a parent group definition the category always passes; with one, it
                    // must appear in the parent's items by hash, otherwise the node is not added
                    // and the statement is skipped.
                    parentHas = groupDef.ParentItems.Contains(hash);
                }
                if (!parentHas)
                {
                    return false;
                }
            }

            treeItem.Icon = category.DesktopIcon;
            parentNode.Nodes.Add(node);
            // The flag reflects the last category created in the chain, which is the one
            // parentNode points to on return.
            expandParentNode = category.Expanded;
            parentNode = node;
            return true;
        }

        #endregion Private Methods
    }
}
