/*
 * Builds a web tree of database rows from explorer tree definitions, below a root node for the
 * current map document. The public RefreshTree runs each active top-level statement, and the
 * private RefreshTree turns each result row into a node tagged with a TreeItem, then runs the
 * row's child statements with the row key as the parent key. PrintCategoryNodes puts category
 * nodes above a statement's rows and caches some of them in _parentCategories for the rest of one
 * refresh. Expanded and checked states are keyed by TreeItem hash codes; they are saved before the
 * tree is cleared and put back after it is rebuilt. When a group is selected, its stored items
 * decide which rows appear or are checked, and UpdateCheckStates writes the current check marks
 * back into the group definitions. Document must be set before refreshing; Connection and Explorer
 * read through it.
 */
namespace Autodesk.Map.IM.Forms.SqlTreeView
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Explorer;
    using Autodesk.Map.IM.Data.Explorer.Events;
    using Autodesk.Map.IM.Data.Provider;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Forms.Events;
    using log4net;

    /// <summary>
    /// Provides the SqlTreeViewWeb control. This is the TreeView for the WebFramework.
    /// </summary>
    [ToolboxItem(true)]
    [System.Drawing.ToolboxBitmap(typeof(SqlTreeViewWeb), "SQLTreeView.bmp")]
    public class SqlTreeViewWeb : TreeView
    {
         // Define the static logger for this class.
        private static readonly ILog _logger =  LogManager.GetLogger(typeof(SqlTreeViewWeb));

        /// <summary>
        /// Tree definitions used when no group is selected; LazyLoad also searches them by
        /// DefinitionID. The foreach loops cast every entry to TreeDefinition, so any other object
        /// in the list throws InvalidCastException during a refresh.
        /// </summary>
        private readonly ArrayList _definitions = new ArrayList();
        /// <summary>
        /// Item hash to expanded flag, filled by SaveExpandedStates before a rebuild. It is read by
        /// LoadExpandedStates, and by the lazy-load check so that nodes that were open get their
        /// children loaded at once.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, bool> _expandedStates = new System.Collections.Generic.Dictionary<int, bool>();
        /// <summary>
        /// Item hash to checked flag, saved and restored only while CheckBoxes is on.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, bool> _checkedStates = new System.Collections.Generic.Dictionary<int, bool>();
        /// <summary>
        /// Category ID to the category node built during the current refresh, so later statements
        /// under the same parent category attach to that node instead of a copy. The public
        /// RefreshTree clears it.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<long, TreeNode> _parentCategories = new System.Collections.Generic.Dictionary<long, TreeNode>();

        /// <summary>
        /// When set, the tree is built from this group's definitions instead of _definitions, and
        /// the group's stored items filter or check the rows.
        /// </summary>
        private Autodesk.Map.IM.Data.Explorer.TreeGroup _selectedGroup;

        private Document _document;
        private TreeNode _root;
        /// <summary>
        /// Node from the rebuilt tree whose item hash equals _selectedNodeHash; RefreshTree selects
        /// it again at the end.
        /// </summary>
        private TreeNode _newSelectedNode;
        /// <summary>
        /// Hash of the node selected before the last refresh, or -1 if none was selected or it had
        /// no TreeItem tag.
        /// </summary>
        private int _selectedNodeHash;
        /// <summary>
        /// Filled by SelectTreeItem with a resolved connection object, the raw TreeItem, or the
        /// node text for an untagged node.
        /// </summary>
        private object _selectedTBItem = null;
        /// <summary>
        /// Copied onto the root node at each refresh; changing it has no effect until the next
        /// RefreshTree.
        /// </summary>
        private bool _rooclickable = false;
        /// <summary>
        /// Clickability for row nodes that are not feature classes; feature-class rows are always
        /// clickable.
        /// </summary>
        private bool _nodeClickable = true;

        /// <summary>
        /// When false, row nodes get no document menu, and OnContextMenuCreation gives them an
        /// empty Menu for handlers to fill. The root always gets the document menu.
        /// </summary>
        private bool _showDefaultContextMenu = true;
        /// <summary>
        /// With no setter, this stays true, so a {0} placeholder becomes the bound parameter :id
        /// instead of inlined text.
        /// </summary>
        private bool _useParameterBinding = true;

        /// <summary>
        /// When true, rows whose children are not loaded yet get a placeholder child, and LazyLoad
        /// fills it in later.
        /// </summary>
        private bool lazyLoadMode = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlTreeViewWeb"/> class.
        /// </summary>
        public SqlTreeViewWeb()
        {
            // InitializeComponent is empty, so this call does nothing.
            InitializeComponent();
            // Both base events go to handlers with the same names, so _selectedTBItem follows both
            // user clicks and SelectedNode being set in code.
            base.NodeClicked += this.NodeClicked; 
            base.SelectedNodeSet += this.SelectedNodeSet;
            this.IsMinWebCode = true;
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        /// <param name="disposing">True to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dropping these references lets the document, group and built nodes be collected.
                // The finally block makes sure base.Dispose runs even if clearing throws.
                if (disposing)
                {
                    _definitions.Clear();
                    _expandedStates.Clear();
                    _checkedStates.Clear();
                    _parentCategories.Clear();
                    _selectedGroup = null;
                    _document = null;
                    _root = null;
                    _newSelectedNode = null;
                    _selectedTBItem = null;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Empty; called only from the constructor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Raised when a context menu is about to be generated. Use it to customize menus.
        /// </summary>
        public event System.EventHandler<ContextMenuCreationEventArgs> ContextMenuCreation;

        /// <summary>
        /// Raises the ContextMenuCreation event.
        /// </summary>
        /// <param name="node">The node the context menu belongs to.</param>
        /// <param name="contextMenu">The context menu that will be shown.</param>
        protected virtual void OnContextMenuCreation(TreeNode node, ref Menu contextMenu)
        {
            // A null node is refused. A null menu is replaced by an empty one, so handlers always
            // get a menu, and the caller gets that same instance back through ref.
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (contextMenu == null)
            {
                contextMenu = new Menu();
            }

            // Handlers receive the same Menu instance that the caller then assigns to the node, so
            // they change it in place. Subscribers are invoked only when at least one is attached.
            if (this.ContextMenuCreation != null)
            {
                this.ContextMenuCreation(this, new ContextMenuCreationEventArgs(node, contextMenu));
            }
        }

        /// <summary>
        /// Refreshes the query tree control.
        /// </summary>
        public void RefreshTree()
        {
            // The selected hash is taken before Nodes.Clear, so the matching node can be found and
            // selected again as rows are rebuilt.
            _selectedNodeHash = GetNodeHashCode(SelectedNode);
            _newSelectedNode = null;
            // Category nodes from the previous tree are detached by the clear below, so reusing
            // them would attach rows to nodes no longer shown.
            _parentCategories.Clear();

            if (this.Document != null)
            {
                // On the first load there is no old tree whose states could be saved or restored.
                bool isInitialTreeLoad = _root == null;
                if (!isInitialTreeLoad)
                {
                    // SaveExpandedStates visits only expanded branches, so children of collapsed
                    // nodes are not recorded and come back collapsed.
                    _expandedStates.Clear();
                    this.SaveExpandedStates(_root);
                    if (CheckBoxes)
                    {
                        _checkedStates.Clear();
                        this.SaveCheckStatesInTBInMem(_root);
                    }
                }

                // All old nodes are dropped here; everything below is rebuilt from the database.
                this.Nodes.Clear();

                _root = new TreeNode();
                _root.Text = this.Document.Name;
                _root.PictureFile = "Document.gif";
                _root.Clickable = _rooclickable;
                _root.Checked = true;

                // The root item has key 0. Categories placed directly under the root take this key
                // as theirs (see PrintCategoryNodes).
                Autodesk.Map.IM.Data.Explorer.TreeItem rootItem = new Autodesk.Map.IM.Data.Explorer.TreeItem(Explorer, 0);
                rootItem.Name = "Document";
                rootItem.Caption = this.Document.Name;
                rootItem.NodeTypesAsString = "Autodesk.Map.IM.Forms.DocumentContextMenuType.Document";
                _root.Tag = rootItem;

                
                // The root menu always comes from the document, whatever ShowDefaultContextMenu
                // says, and is then passed through the ContextMenuCreation event.
                Menu menu = this.Document.GetMenu(rootItem.Name, rootItem.NodeTypesAsStringArray);
                this.OnContextMenuCreation(_root, ref menu);
                _root.ContextMenu = menu;


                this.Nodes.Add(_root);

                try
                {
                    // With a closed connection, the tree shows only the document root.
                    if (Explorer.Connection.IsOpen)
                    {
                        // Group mode: each group definition runs its definition's active
                        // statements. The groupDef is passed along so rows get its ID and are
                        // filtered by its items.
                        if (SelectedGroup != null)
                        {
                            foreach (Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef in SelectedGroup.GroupDefs)
                            {
                                if (groupDef.Definition != null)
                                {
                                    // loop over all statements
                                    foreach (Autodesk.Map.IM.Data.Explorer.TreeDefStmt defStmt in groupDef.Definition.Statements)
                                    {
                                        if (defStmt.Statement != null)
                                        {
                                            if (defStmt.Statement.Active)
                                            {
                                                // Top-level statements get a null parent key, so any
                                                // {0} in their SQL is left as written.
                                                this.RefreshTree(_root, null, defStmt.Statement, groupDef.Definition, groupDef);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Definition mode: groupDef is null, so no row is filtered, and items
                            // get DefinitionID instead of GroupDefID.
                            foreach (Autodesk.Map.IM.Data.Explorer.TreeDefinition treeDef in _definitions)
                            {

                                foreach (Autodesk.Map.IM.Data.Explorer.TreeDefStmt defStmt in treeDef.Statements)
                                {
                                    if (defStmt.Statement != null)
                                    {
                                        if (defStmt.Statement.Active)
                                        {
                                            this.RefreshTree(_root, null, defStmt.Statement, treeDef, null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Autodesk.Map.IM.Exception.IndustryModelException ex)
                {
                    // Model errors are only shown; other errors are also logged. In both cases the
                    // rows built before the failure stay, and the state restore below still runs.
                    Application.MessageBox(ex.Message, ex.Source);
                }
                catch (Exception ex)
                {
                   _logger.Warn(ex.Message, ex);
                    Application.MessageBox(ex.Message, ex.Source);
                }

                // Saved states are put back by matching item hashes. Nodes with no saved entry are
                // collapsed, and unchecked when checkboxes are on.
                if (!isInitialTreeLoad)
                {
                    this.LoadExpandedStates(_root);
                    if (CheckBoxes)
                    {
                        this.LoadCheckedStates(_root);
                    }
                }

                // Set after LoadExpandedStates, which would collapse the root if it had no saved
                // expanded entry.
                _root.Expanded = true;
            }
            else
            {
                // Without a document the tree is emptied; _root keeps its old value.
                this.Nodes.Clear();
            }

            // If no rebuilt node matched the old selection, the selection is left as the clear
            // left it.
            if (_newSelectedNode != null)
            {
                this.SelectedNode = _newSelectedNode;
            }

            this.Refresh();
        }

        /// <summary>
        /// Runs one statement under parentNode and adds one node per row. Column 0 is the key (rows
        /// with a null key are skipped), column 1 the caption, column 2 overrides the item name,
        /// column 3 the icon, column 4 adds a registered node type, and columns 5 and up are kept
        /// in item.Values. Children of a parent row can reference those values as {5}, {6}, and so
        /// on. Each kept row then runs the active child statements with its key, recursively.
        /// </summary>
        private void RefreshTree(TreeNode parentNode, object parentKey, Autodesk.Map.IM.Data.Explorer.TreeStatement statement, Autodesk.Map.IM.Data.Explorer.TreeDefinition definition, Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef)
        {
            bool expandParentNode = false;
            string sqlStatement = statement.SelectStatement;
            // {0} is replaced only when there is a parent key. Example: parentKey 42 with "where
            // parent_id = {0}" becomes "where parent_id = :id" with id bound to 42, or "where
            // parent_id = 42" without binding.
            if (parentKey != null)
            {
                if (statement.SelectStatement.IndexOf("{0}", StringComparison.Ordinal) >= 0)
                {
                    if (_useParameterBinding)
                    {
                        sqlStatement = statement.SelectStatement.Replace("{0}", ":id");
                    }
                    else
                    {
                        sqlStatement = statement.SelectStatement.Replace("{0}", parentKey.ToString());
                    }
                }
            }

            if (parentNode != null)
            {
                Autodesk.Map.IM.Data.Explorer.TreeItem parentItem = this.GetTreeItem(parentNode);
                if (parentItem != null)
                {
                    // The parent row's extra values fill numbered placeholders: Values[0] fills
                    // {5}, Values[1] fills {6}. Example: Values ["O'Brien", null] turns {5} into
                    // O''Brien and {6} into NULL. No quotes are added, so the SQL must supply them
                    // around string placeholders.
                    if (parentItem.Values.Count > 0)
                    {
                        for (int i = 0; i < parentItem.Values.Count; ++i)
                        {
                            if (parentItem.Values[i] != null)
                            {
                                sqlStatement = sqlStatement.Replace("{" + (i + 5) + "}", ToSqlText(parentItem.Values[i]));
                            }
                            else
                            {
                                sqlStatement = sqlStatement.Replace("{" + (i + 5) + "}", "NULL");
                            }
                        }
                    }
                }
            }

            using (Command command = new Command(sqlStatement, Explorer.Connection))
            {
                if (_useParameterBinding)
                {
                    // These are the same two tests as above, so the :id parameter is added exactly
                    // when the SQL was rewritten to contain it.
                    if (parentKey != null)
                    {
                        if (statement.SelectStatement.IndexOf("{0}", StringComparison.Ordinal) >= 0)
                        {
                            // Only double and float keys get a floating type. Every other key
                            // type, strings and decimals included, is declared Int64.
                            DbDataType dbType;
                            if (parentKey is double)
                            {
                                dbType = DbDataType.Double;
                            }
                            else if (parentKey is float)
                            {
                                dbType = DbDataType.Single;
                            }
                            else
                            {
                                dbType = DbDataType.Int64;
                            }

                            command.Parameters.Add(new DataParameter("id", dbType, parentKey, System.Data.ParameterDirection.Input));
                        }
                    }
                }

                if (statement.Category != null)
                {
                    // PrintCategoryNodes moves parentNode, through ref, to the innermost category
                    // node, so rows land under it. A false result means the group filter dropped a
                    // category, so the query is not run; returning inside using still disposes the
                    // command.
                    if (!PrintCategoryNodes(ref parentNode, statement.Category, ref expandParentNode, definition, groupDef))
                    {
                        return;
                    }
                }

                using (DataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            Autodesk.Map.IM.Data.Explorer.TreeItem item = new Autodesk.Map.IM.Data.Explorer.TreeItem(Explorer, reader[0]);

                            // "@" is the caption when column 1 is null.
                            item.Caption = "@";
                            if (!reader.IsDBNull(1))
                            {
                                item.Caption = reader[1].ToString();
                            }

                            item.Name = statement.ItemName;
                            if (reader.FieldCount > 2)
                            {
                                if (!reader.IsDBNull(2))
                                {
                                    item.Name = reader[2].ToString();
                                }
                            }

                            // The icon comes from statement.WebIcon unless column 3 has a value.
                            string iconStr = statement.WebIcon;
                            if (reader.FieldCount > 3)
                            {
                                if (!reader.IsDBNull(3))
                                {
                                    iconStr = reader[3].ToString();
                                }
                            }

                            if (iconStr != null)
                            {
                                // Examples: "pipe.ico" becomes "pipe", then "pipe.gif"; "valve"
                                // becomes "valve.gif"; "map.PNG" stays as it is; "a.svg" becomes
                                // "a.svg.gif".
                                if (iconStr.ToUpper(CultureInfo.InvariantCulture).EndsWith(".ICO", StringComparison.InvariantCulture))
                                {
                                    iconStr = iconStr.Substring(0, iconStr.Length - 4);
                                }

                                if (!iconStr.Contains("."))
                                {
                                    iconStr += ".gif";
                                }
                                else if (!iconStr.EndsWith(".gif", StringComparison.InvariantCultureIgnoreCase) && !iconStr.EndsWith(".png", StringComparison.InvariantCultureIgnoreCase) && !iconStr.EndsWith(".bmp", StringComparison.InvariantCultureIgnoreCase) && !iconStr.EndsWith(".jpg", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    iconStr += ".gif";
                                }
                            }

                            // Every row gets the statement's node types. Column 4 can add one
                            // registered type together with its parent types. An unknown name
                            // throws, which ends the whole build and leaves the tree partly built;
                            // the public RefreshTree catches it, LazyLoad does not.
                            item.NodeTypes.AddRangeSimple(statement.AllNodeTypes);
                            if (reader.FieldCount > 4)
                            {
                                if (!reader.IsDBNull(4))
                                {
                                    string customNodeType = reader[4].ToString();
                                    if (Explorer.NodeTypes.Contains(customNodeType))
                                    {
                                        Autodesk.Map.IM.Data.Explorer.TreeNodeType treeNodeType = Explorer.NodeTypes[customNodeType];
                                        item.NodeTypes.AddSimple(treeNodeType);
                                        item.NodeTypes.AddRangeSimple(treeNodeType.ParentNodeTypes);
                                    }
                                    else
                                    {
                                        throw new IMException(IMExceptionType.ExplorerNotRegisteredNodeType, new string[] { statement.ID.ToString(CultureInfo.CurrentCulture), customNodeType });
                                    }
                                }
                            }

                            for (int i = 5; i < reader.FieldCount; ++i)
                            {
                                item.Values.Add(reader[i]);
                            }

                            TreeNode node = new TreeNode();
                            node.Text = item.Caption;

                            // Feature-class rows are always clickable; other rows follow
                            // NodeClickable.
                            if (item.IsFeatureClass)
                            {
                                node.Clickable = true;
                            }
                            else
                            {
                                node.Clickable = _nodeClickable;
                            }

                            // A group definition takes priority; an item gets either GroupDefID or
                            // DefinitionID, never both.
                            if (groupDef != null)
                            {
                                item.GroupDefID = groupDef.ID;
                            }
                            else if (definition != null)
                            {
                                item.DefinitionID = definition.ID;
                            }

                            item.StatementID = statement.ID;

                            node.Tag = item;

                            Menu contextMenu = null;

                            // contextMenu stays null when default menus are off, and
                            // OnContextMenuCreation then turns it into an empty Menu. The event is
                            // raised before the group filter below, so handlers can see nodes that
                            // are never added.
                            if (ShowDefaultContextMenu)
                            {
                                if (item.Name != null)
                                {
                                    contextMenu = this.Document.GetMenu(item.Name, item.NodeTypesAsStringArray);
                                }
                                else
                                {
                                    contextMenu = this.Document.GetMenu(item.Caption, item.NodeTypesAsStringArray);
                                }
                            }
                            this.OnContextMenuCreation(node, ref contextMenu);
                            node.ContextMenu = contextMenu;
                            // A picture is assigned only when the control has an Application.
                            if (base.Application != null)
                            {
                                if (iconStr != null)
                                {
                                    node.PictureFile = iconStr;
                                }
                            }


                            // This hash identifies the item for group membership, saved expanded
                            // and checked states, and reselection after a refresh.
                            int itemHash = item.GetHashCode();
                            if (groupDef != null)
                            {
                                // Filtering applies only to group definitions whose statement does
                                // not draw all records. Example, without checkboxes: a row in the
                                // parent group's items but not in this group's items is dropped;
                                // with checkboxes it is shown unchecked. A row missing from the
                                // parent group's items is always dropped.
                                if (!statement.DrawAllRecords)
                                {
                                    bool status = groupDef.Items.Contains(itemHash);
                                    bool parentStatus = true;
                                    if (groupDef.ParentGroupDef != null)
                                    {
                                        parentStatus = groupDef.ParentItems.Contains(itemHash);
                                    }
                                    if (parentStatus == false)
                                    {
                                        // continue skips both adding the node and running its
                                        // child statements, so a filtered row hides its whole
                                        // subtree.
                                        continue;
                                    }

                                    if (CheckBoxes)
                                    {
                                        node.Checked = status;
                                    }
                                    else
                                    {
                                        if (status == false)
                                        {
                                            continue;
                                        }
                                    }
                                }
                            }
                           
                            // parentNode may be a category node set by PrintCategoryNodes rather
                            // than the node passed in.
                            parentNode.Nodes.Add(node);

                            if (_selectedNodeHash == GetNodeHashCode(node))
                            {
                                _newSelectedNode = node;
                            }

                            // Loading is deferred only when the statement is not auto-expanded,
                            // has child statements, lazy mode is on, and the item was not saved as
                            // expanded. A node that was open last time loads its children now, so
                            // LoadExpandedStates can open it again.
                            if (!statement.Expanded)
                            {
                                //lazy load
                                if (statement.ChildStatements.Count > 0 && lazyLoadMode)
                                {
                                    if (!_expandedStates.ContainsKey(itemHash) || !_expandedStates[itemHash])
                                    {
                                        // The untagged placeholder child makes the node show as
                                        // expandable. LazyLoad removes it when it sees
                                        // HasDummyChildren.
                                        node.Nodes.Add(new TreeNode());
                                        ((Autodesk.Map.IM.Data.Explorer.TreeItem)node.Tag).HasDummyChildren = true;
                                        node.ForceHadChildren = true;
                                        node.IsLoaded = false;
                                       
                                        continue;
                                    }
                                }
                            }
                            
                            
                            // Eager path: one query per active child statement per row, with this
                            // row's key as the parent key.
                            foreach (Autodesk.Map.IM.Data.Explorer.TreeStmtStmt childStatement in statement.ChildStatements)
                            {
                                if (childStatement.ChildStatement.Active)
                                {
                                    this.RefreshTree(node, item.Key, childStatement.ChildStatement, definition, groupDef);
                                }
                            }

                            // Expanded after the children are built. On a later refresh,
                            // LoadExpandedStates can still collapse it if the saved state says so.
                            if (statement.Expanded)
                            {
                                node.Expanded = true;
                            }
                        }
                    }
                }
            }
            // expandParentNode is set by PrintCategoryNodes to the innermost category's Expanded
            // flag, and parentNode is then that category node. With no category it stays false.
            if (expandParentNode && !parentNode.Expanded)
            {
                parentNode.Expanded = true;
            }
        }

        /// <summary>
        /// Strings get single quotes doubled, for example it's becomes it''s. Other values are
        /// plain ToString output, so numbers are formatted with the current culture.
        /// </summary>
        private static string ToSqlText(object value)
        {
            string text = value.ToString();
            if (value is string)
            {
                return text.Replace("'", "''");
            }

            return text;
        }

        /// <summary>
        /// Builds the category chain from the outermost uncached ancestor down to this category.
        /// Each new node is added under the previous one, and ref parentNode moves along, so the
        /// caller ends at the innermost category node. Returns false when the group filter rejects
        /// a category node, and that branch then shows no rows.
        /// </summary>
        private bool PrintCategoryNodes(ref TreeNode parentNode, Autodesk.Map.IM.Data.Explorer.TreeCategory category, ref bool expandParentNode, Autodesk.Map.IM.Data.Explorer.TreeDefinition definition, Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef)
        {
            if (category.ParentCategory != null)
            {
                // A cached ancestor is reused and becomes the parent; the levels above it are not
                // rebuilt. The cache is checked only for the parent category, never for the
                // category being printed.
                if (_parentCategories.ContainsKey(category.ParentCategory.ID))
                {
                    parentNode = _parentCategories[category.ParentCategory.ID];
                }
                else
                {
                    if (!PrintCategoryNodes(ref parentNode, category.ParentCategory, ref expandParentNode, definition, groupDef))
                    {
                        return false;
                    }
                }
            }

            // The key is category.ID only when the parent node has no TreeItem. Otherwise the
            // parent's key is used: 0 under the root, the row key under a row, and the enclosing
            // category's key inside a category.
            object catKey = category.ID;
            Autodesk.Map.IM.Data.Explorer.TreeItem parentItem = parentNode.Tag as Autodesk.Map.IM.Data.Explorer.TreeItem;
            if (parentItem != null)
            {
                catKey = parentItem.Key;
            }

            Autodesk.Map.IM.Data.Explorer.TreeItem newParentItem = new Autodesk.Map.IM.Data.Explorer.TreeItem(Explorer, catKey);
            newParentItem.Name = newParentItem.Caption = category.Name;

            TreeNode newParentNode = new TreeNode();
            newParentNode.Text = newParentItem.Caption;
            newParentNode.Clickable = false;

            if (groupDef != null)
            {
                newParentItem.GroupDefID = groupDef.ID;
            }
            else if (definition != null)
            {
                newParentItem.DefinitionID = definition.ID;
            }

            newParentItem.CategoryID = category.ID;
            newParentItem.NodeTypes.AddRangeSimple(category.AllNodeTypes);
            newParentNode.Tag = newParentItem;

            // Only categories with more than one child category are cached. Example: category C
            // with children A and B; printing A builds C and caches it, and printing B then reuses
            // C.
            if (category.ChildCategories.Count > 1)
            {
                _parentCategories.Add(category.ID, newParentNode);
            }

            // The same membership rules as for rows. Returning false before the add leaves the
            // node out of the tree.
            if (groupDef != null)
            {
                int itemHash = newParentItem.GetHashCode();
                bool status = groupDef.Items.Contains(itemHash);
                bool parentStatus = true;
                if (groupDef.ParentGroupDef != null)
                {
                    parentStatus = groupDef.ParentItems.Contains(itemHash);
                }
                if (parentStatus == false)
                {
                    return false;
                }

                if (CheckBoxes)
                {
                    newParentNode.Checked = status;
                }
                else
                {
                    if (status == false)
                    {
                        return false;
                    }
                }
            }

            // Unlike row icons, category icons are used as given, without extension normalization.
            if (base.Application != null)
            {
                if (category.WebIcon != null)
                {
                    newParentNode.PictureFile = category.WebIcon;
                }
            }

            parentNode.Nodes.Add(newParentNode);

            // At this point expandParentNode still holds the enclosing category's Expanded flag,
            // so an expanded outer category is opened once it has content. The top category's
            // parent is left to the caller.
            if (category.ParentCategory != null)
            {
                if (expandParentNode)
                {
                    if (!parentNode.Expanded)
                    {
                        parentNode.Expanded = true;
                    }
                }
            }

            // Hands this category's Expanded flag to the next level, or to the caller's final
            // check.
            expandParentNode = category.Expanded;
            parentNode = newParentNode;

            return true;
        }

        private void NodeClicked(object sender, TreeNodeEventArgs e)
        {
            this.SelectTreeItem(e.Node);
        }

        private void SelectedNodeSet(object sender, System.EventArgs e)
        {
            this.SelectTreeItem(this.SelectedNode);
        }

        /// <summary>
        /// Only updates for the selected group rebuild the tree; updates for other groups, or when
        /// no group is selected, are ignored.
        /// </summary>
        private void GroupItemsUpdated(object sender, GroupEventArgs e)
        {
            if (SelectedGroup != null)
            {
                if (e.Group.ID == SelectedGroup.ID)
                {
                    RefreshTree();
                }
            }
        }

        /// <summary>
        /// Updates the tables TB_EXPLORER_ITEM according to the current check-states in the TreeView
        /// </summary>
        /// <param name="userRelevant">"true" if the current user is taken into account, else the information is generally valid for all users.</param>
        public void UpdateCheckStates(bool userRelevant)
        {
            // The wait cursor is set only when not running as the web product.
            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            }

            // SelectedGroup must be set, or this throws NullReferenceException. Items are cleared
            // first, so after the walk below a group definition holds exactly the checked nodes of
            // its own items.
            foreach (Autodesk.Map.IM.Data.Explorer.TreeGroupDef def in SelectedGroup.GroupDefs)
            {
                def.Items.Clear();

                if (!userRelevant)
                {
                    def.SetItemsNull();
                }
            }

            // Walks the whole tree from each top node, so collapsed branches that are already
            // loaded count too.
            foreach (TreeNode node in this.Nodes)
            {
                this.SaveCheckStatesInTB(node, userRelevant);
            }

            foreach (Autodesk.Map.IM.Data.Explorer.TreeGroupDef parentDef in SelectedGroup.GroupDefs)
            {
                // For each child group definition, deletes its TB_EXPLORER_ITEM rows whose
                // statement, category, key and name do not appear for the parent definition. A
                // null statement or category matches a null. This uses the Oracle MINUS operator.
                // After this, a child group never keeps items its parent lacks, and its items are
                // reloaded from the table.
                foreach (Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef in parentDef.ChildGroupDefs)
                {
                    groupDef.SetParentItemsNull();

                    string deleteStr = "delete from TB_EXPLORER_ITEM where id in (select id from TB_EXPLORER_ITEM a, "
                        + "(select stmt_id, category_id, key, name from TB_EXPLORER_ITEM where group_def_id=" + groupDef.ID.ToString()
                        + " minus select stmt_id, category_id, key, name from TB_EXPLORER_ITEM where group_def_id=" + parentDef.ID.ToString()
                        + ") b where (a.stmt_id=b.stmt_id or (a.stmt_id is null and b.stmt_id is null)) and (a.category_id=b.category_id or (a.category_id is null and b.category_id is null)) and a.key=b.key and a.name=b.name and a.group_def_id=" + groupDef.ID.ToString() + ")";

                    using (Command deleteCommand = new Command(deleteStr, _document.Connection))
                    {
                        deleteCommand.ExecuteNonQuery();
                    }

                    groupDef.Items.LoadItems();
                }
            }

            // Tells the explorer that the selected group's items changed.
            Explorer.Groups.OnItemsUpdated(new GroupEventArgs(SelectedGroup));

            if (Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.Web)
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
        
        /// <summary>
        /// Calculates a unique Id for the node.
        /// </summary>
        /// <param name="node">The TreeNode to calculate the Node ID from.</param>
        /// <returns>The Node ID.</returns>
        public int GetNodeHashCode(TreeNode node)
        {
            // Null nodes and nodes without a TreeItem tag, such as lazy-load placeholders, all
            // give -1, so they share one entry in the state dictionaries.
            int id = -1;

            if (node == null)
            {
                return id;
            }

            if (node.Tag != null)
            {
                if (node.Tag is Autodesk.Map.IM.Data.Explorer.TreeItem)
                {
                    Autodesk.Map.IM.Data.Explorer.TreeItem item = node.Tag as Autodesk.Map.IM.Data.Explorer.TreeItem;
                    id = item.GetHashCode();
                }
            }

            return id;
        }

        /// <summary>
        /// Gets the TreeItem out of the node. Return null if no TreeItem could be found in the node.
        /// </summary>
        /// <param name="node">The TreeNode to get the Tag from.</param>
        /// <returns>The TreeItem.</returns>
        public Autodesk.Map.IM.Data.Explorer.TreeItem GetTreeItem(TreeNode node)
        {
            // Null for a null node or a tag that is not a TreeItem.
            if (node == null)
            {
                return null;
            }

            if (node.Tag != null)
            {
                return node.Tag as Autodesk.Map.IM.Data.Explorer.TreeItem;
            }

            return null;
        }

        /// <summary>
        /// Open the generic dialog based on the selecte item.
        /// </summary>
        public void OpenGenericDialog()
        {
            // Opens a dialog only when the selected item's name is an existing table and the
            // document has a dialog with that name. Errors are logged and shown instead of thrown.
            if (this.Document != null)
            {
                try
                {
                    if (this.SelectedNode != null)
                    {
                        if (this.SelectedTreeItem != null)
                        {
                            if (this.SelectedTreeItem.Name != null)
                            {
                                string tableName = this.SelectedTreeItem.Name;
                                DBTable table = new DBTable(this.Connection, tableName);
                                if (table.Exists())
                                {
                                    Dialog dlgTable = this.Document.Dialogs.Item(this.SelectedTreeItem.Name);

                                    if (dlgTable != null)
                                    {
                                        dlgTable.Show();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                   _logger.Warn(e.Message, e);
                    Application.MessageBox(e.Message, e.Source);
                }
            }
        }

        /// <summary>
        /// Lazy loads tree node.
        /// </summary>
        public void LazyLoad(TreeNode node)
        {
            // Does anything only for nodes marked with a placeholder child. It removes the
            // placeholder, expands the node, and runs the item's active child statements with its
            // key, just as an eager refresh would. It has no exception handling and restores no
            // saved states. The category cache from the last full refresh is not cleared.
            if (node == null)
            {
                return;
            }

            Autodesk.Map.IM.Data.Explorer.TreeItem item = GetTreeItem(node);
            if (item != null)
            {
                if (item.HasDummyChildren)
                {
                    node.Nodes.Clear();
                    item.HasDummyChildren = false;
                    node.Expanded = true;

                    Autodesk.Map.IM.Data.Explorer.TreeStatement statement = item.Statement;
                    Autodesk.Map.IM.Data.Explorer.TreeDefinition definition = null;
                    // Items built under a group definition carry no DefinitionID, so definition
                    // stays null; item.GroupDef carries the group instead.
                    foreach (Autodesk.Map.IM.Data.Explorer.TreeDefinition d in _definitions)
                    {
                        if (d.ID == item.DefinitionID)
                        {
                            definition = d;
                            break;
                        }
                    }

                    foreach (Autodesk.Map.IM.Data.Explorer.TreeStmtStmt childStatement in statement.ChildStatements)
                    {
                        if (childStatement.ChildStatement.Active)
                        {
                            this.RefreshTree(node, item.Key, childStatement.ChildStatement, definition, item.GroupDef);
                        }
                    }
                    // Marks the node as loaded, so it no longer needs a forced expand indicator.
                    node.IsLoaded = true;
                    node.ForceHadChildren = false;
                }
            }
        }

        /// <summary>
        /// This method is called in a select node event.
        /// It stores information about the selected node.
        /// </summary>
        /// <param name="node">The TreeNode definition.</param>
        private void SelectTreeItem(TreeNode node)
        {
            // The TreeItem itself is the default. For a named item, the first matching node type,
            // in the order tested, replaces it with the connection's object of that name. Example:
            // a Domain item named X becomes Connection.Domains["X"]. An untagged node stores its
            // text instead.
            Autodesk.Map.IM.Data.Explorer.TreeItem item = GetTreeItem(node);
            _selectedTBItem = item;
            if (item != null)
            {
                if (this.Connection != null)
                {
                    if (item.Name != null)
                    {
                        if (item.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.AllFeatureTypes") || item.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.AllFeatureTypesWithGeometry"))
                        {
                            _selectedTBItem = Connection.FeatureClasses[item.Name];
                            return;
                        }
                        else if (item.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.Domain"))
                        {
                            _selectedTBItem = Connection.Domains[item.Name];
                            return;
                        }
                        else if (item.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.Topic"))
                        {
                            _selectedTBItem = Connection.Topics[item.Name];
                            return;
                        }
                        else if (item.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.Topology"))
                        {
                            _selectedTBItem = Connection.Topologies[item.Name];
                            return;
                        }
                        else if (item.NodeTypes.Contains("Autodesk.Map.IM.Forms.DocumentContextMenuType.LabelDefinition"))
                        {
                            _selectedTBItem = Connection.LabelDefs[item.Name];
                            return;
                        }
                    }
                }
            }
            else
            {
                _selectedTBItem = node.Text;
            }
        }

        /// <summary>
        /// Recursive subrotine, that stores the expanded states of all subnodes including itself.
        /// </summary>
        /// <param name="node">The TreeNode</param>
        private void SaveExpandedStates(TreeNode node)
        {
            // Empty-text nodes, such as lazy-load placeholders, are skipped. An existing entry
            // with a different value is replaced, so the last node visited with a given hash wins.
            if (node.Text.Length == 0)
            {
                return;
            }

            int itemHash = GetNodeHashCode(node);
            if (!_expandedStates.ContainsKey(itemHash))
            {
                _expandedStates.Add(itemHash, node.Expanded);
            }
            else if (_expandedStates[itemHash] != node.Expanded)
            {
                _expandedStates.Remove(itemHash);
                _expandedStates.Add(itemHash, node.Expanded);
            }

            // Only expanded branches are walked, so states under collapsed nodes are not saved.
            if (node.Expanded)
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    this.SaveExpandedStates(childNode);
                }
            }
        }

        /// <summary>
        /// Recursive subrotine, that loads the expanded states of all subnodes including itself.
        /// </summary>
        /// <param name="node">The TreeNode</param>
        private void LoadExpandedStates(TreeNode node)
        {
            // Recurses only into nodes it expands. Children of a collapsed node keep the expansion
            // they got during the build, for example from statement.Expanded.
            int itemHash = GetNodeHashCode(node);
            if (_expandedStates.ContainsKey(itemHash) && (_expandedStates[itemHash] == true))
            {
                node.Expanded = true;

                foreach (TreeNode childNode in node.Nodes)
                {
                    this.LoadExpandedStates(childNode);
                }
            }
            else
            {
                node.Expanded = false;
            }
        }

        /// <summary>
        /// Recursive subrotine, that stores the checked states of all subnodes including itself.
        /// </summary>
        /// <param name="node">The TreeNode definition.</param>
        private void SaveCheckStatesInTBInMem(TreeNode node)
        {
            // Unlike expanded states, the first node seen with a hash keeps its value, and all
            // branches are walked whether expanded or not.
            if (node.Text.Length == 0)
            {
                return;
            }

            int itemHash = GetNodeHashCode(node);
            if (!_checkedStates.ContainsKey(itemHash))
            {
                _checkedStates.Add(itemHash, node.Checked);
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                this.SaveCheckStatesInTBInMem(childNode);
            }
        }

        /// <summary>
        /// Recursive subrotine, that loads the checked states of all subnodes including itself.
        /// </summary>
        /// <param name="node">The TreeNode</param>
        private void LoadCheckedStates(TreeNode node)
        {
            // Any node without a saved entry is unchecked, including rows that are new since the
            // last refresh.
            int itemHash = GetNodeHashCode(node);
            if (_checkedStates.ContainsKey(itemHash))
            {
                node.Checked = _checkedStates[itemHash];
            }
            else
            {
                node.Checked = false;
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                this.LoadCheckedStates(childNode);
            }
        }

        /// <summary>
        /// Copies the node's checked value to every descendant, depth first.
        /// </summary>
        private void CheckChildren(System.Windows.Forms.TreeNode node)
        {
            foreach (System.Windows.Forms.TreeNode child in node.Nodes)
            {
                child.Checked = node.Checked;
                this.CheckChildren(child);
            }
        }

        /// <summary>
        /// Copies the node's value to each ancestor up to the top. Example: unchecking a leaf
        /// unchecks its parent, grandparent and the root.
        /// </summary>
        private void CheckParents(System.Windows.Forms.TreeNode node)
        {
            if (node.Parent != null)
            {
                node.Parent.Checked = node.Checked;
                this.CheckParents(node.Parent);
            }
        }

        /// <summary>
        /// Recursive subrotine, that stores the checked states of all subnodes including itself.
        /// He also stores the states in the table TB_EXPLORER_ITEM.
        /// </summary>
        /// <param name="node">The TreeNode definition.</param>
        /// <param name="userRelevant">"true" if the current user is taken into account, else the information is generally valid for all users.</param>
        private void SaveCheckStatesInTB(TreeNode node, bool userRelevant)
        {
            // An untagged node stops the walk, so placeholders and their subtrees are skipped.
            // Application.UserId must parse as a Guid when userRelevant is true. A statement that
            // draws all records returns before its children are visited, so nothing under it is
            // saved. Nodes without a group definition are passed through to their children.
            if (node == null)
            {
                return;
            }

            if (node.Tag != null)
            {
                Autodesk.Map.IM.Data.Explorer.TreeItem item = GetTreeItem(node);
                if (item != null)
                {
                    if (userRelevant)
                    {
                        item.UserID = new System.Guid(Application.UserId);
                    }

                    Autodesk.Map.IM.Data.Explorer.TreeGroupDef groupDef = Explorer.GroupDefs[item.GroupDefID];
                    if (groupDef != null)
                    {
                        if (item.Statement != null)
                        {
                            if (item.Statement.DrawAllRecords)
                            {
                                return;
                            }
                        }

                        int itemHash = item.GetHashCode();
                        if (node.Checked)
                        {
                            // Checked items are added once, keyed by hash; unchecked ones are
                            // removed if present.
                            if (!groupDef.Items.Contains(itemHash))
                            {
                                groupDef.Items.Add(item);
                            }
                        }
                        else
                        {
                            if (groupDef.Items.Contains(itemHash))
                            {
                                groupDef.Items.Remove(itemHash);
                            }
                        }

                        foreach (TreeNode childNode in node.Nodes)
                        {
                            this.SaveCheckStatesInTB(childNode, userRelevant);
                        }
                    }
                    else
                    {
                        foreach (TreeNode childNode in node.Nodes)
                        {
                            this.SaveCheckStatesInTB(childNode, userRelevant);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a map document.
        /// </summary>
        public Document Document
        {
            get
            {
                return _document;
            }

            set
            {
                // Moves the group-update subscription from the old connection's explorer to the
                // new one. Setting the document does not rebuild the tree; call RefreshTree for
                // that.
                if (_document != null)
                {
                    _document.Connection.TreeExplorer.Groups.ItemsUpdated -= this.GroupItemsUpdated;
                }

                _document = value;

                if (_document != null)
                {
                    _document.Connection.TreeExplorer.Groups.ItemsUpdated += this.GroupItemsUpdated;
                }
            }
        }

        /// <summary>
        /// Gets the tree explorer.
        /// </summary>
        public Autodesk.Map.IM.Data.Explorer.TreeExplorer Explorer
        {
            // Null without a document. RefreshTree uses it only after checking Document.
            get
            {
                if (this.Document != null)
                {
                    return this.Document.Connection.TreeExplorer;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value determining if checkboxes are shown.
        /// </summary>
        public bool CheckBoxes
        {
            // Reads and writes the base setting. RefreshTree reads it to decide whether filtered
            // group rows are shown unchecked or hidden, and whether check states are saved.
            get
            {
                return base.CheckBoxes;
            }

            set
            {
                base.CheckBoxes = value;
            }
        }

        /// <summary>
        /// Gets the definitions.
        /// </summary>
        public ArrayList Definitions
        {
            // The live list is returned, so callers add definitions here and then call
            // RefreshTree.
            get
            {
                return _definitions;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected group.
        /// </summary>
        public Autodesk.Map.IM.Data.Explorer.TreeGroup SelectedGroup
        {
            // Setting it does not refresh. GroupItemsUpdated compares groups by ID.
            get
            {
                return _selectedGroup;
            }

            set
            {
                _selectedGroup = value;
            }
        }

        /// <summary>
        /// Gets or sets if the root node is clickable.
        /// </summary>
        public bool RootClickable
        {
            get
            {
                return _rooclickable;
            }

            set
            {
                _rooclickable = value;
            }
        }

        /// <summary>
        /// Gets or sets if nodes are clickable.
        /// </summary>
        public bool NodeClickable
        {
            get
            {
                return _nodeClickable;
            }

            set
            {
                _nodeClickable = value;
            }
        }

        /// <summary>
        /// Gets the connection used.
        /// </summary>
        public Autodesk.Map.IM.Data.TBConnection Connection
        {
            get
            {
                if (this.Document != null)
                {
                    return this.Document.Connection;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the currently selected tree item.
        /// </summary>
        public Autodesk.Map.IM.Data.Explorer.TreeItem SelectedTreeItem
        {
            // Always the raw TreeItem of the selected node, unlike SelectedTBItem, which may hold
            // the resolved object.
            get
            {
                if (this.SelectedNode != null)
                {
                    if (this.SelectedNode.Tag != null)
                    {
                        return this.SelectedNode.Tag as Autodesk.Map.IM.Data.Explorer.TreeItem;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the currently selected Table Builder item.
        /// </summary>
        public object SelectedTBItem
        {
            // Set by the click and selection handlers through SelectTreeItem.
            get
            {
                return _selectedTBItem;
            }
        }

        /// <summary>
        /// Gets or sets a value determining if menus shown should be generated be the Explorer in drawingenvironment.
        /// </summary>
        public bool ShowDefaultContextMenu
        {
            // Read for each row during a refresh; the root menu ignores it.
            get
            {
                return _showDefaultContextMenu;
            }

            set
            {
                _showDefaultContextMenu = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining if child nodes are loaded only when their parent is expanded.
        /// </summary>
        public bool LazyLoadMode
        {
            // Read during a refresh; changing it does not rebuild nodes already built.
            get
            {
                return lazyLoadMode;
            }

            set
            {
                lazyLoadMode = value;
            }
        }
    }
}
