/*
 * Shows the tree definitions held by a TreeExplorer as a WinForms tree: one root node, a node per
 * definition, and under each definition its statements with their child statements nested below.
 * Setting Explorer subscribes the control to add, remove and update events of four metadata lists,
 * and each of those events rebuilds the whole tree through RefreshTree. RefreshTree then
 * re-selects the definition that was selected before. Selection changes are passed on through the
 * control's own BeforeSelect and AfterSelect events, and the inRefresh flag keeps AfterSelect
 * quiet while the tree is being rebuilt. Users can rename nodes, create and delete definitions,
 * unlink statements and link statements by drag and drop; Explorer must be set before any of these
 * run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class TreeDefinitionsControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Source of all lists shown in the tree; only assign through the Explorer property so
        /// event subscriptions stay paired.
        /// </summary>
        private TreeExplorer explorer;
        /// <summary>
        /// Tag of the node the user last selected: a TreeDefinition, a TreeStatement, or null for
        /// the root. RefreshTree overwrites it with the definition that owns the selected node.
        /// </summary>
        private object selectedObject;
        /// <summary>
        /// True only while RefreshTree runs, so the AfterSelect handler neither raises AfterSelect
        /// nor overwrites selectedObject when nodes are cleared and re-selected.
        /// </summary>
        private bool inRefresh;
        /// <summary>
        /// Only DefinitionChanged reads this flag. When it is true, definition add and remove
        /// events do not rebuild the tree; statement and link events still do. Nothing in this
        /// class sets it.
        /// </summary>
        internal bool NotRefresh;
        /// <summary>
        /// Set in the BeforeSelect handler when the definition being left is modified and the
        /// change was not cancelled; the AfterSelect handler then rebuilds the tree.
        /// </summary>
        private bool doRefreshInAfterSelect;
        private System.Windows.Forms.ToolStripMenuItem miDeleteDefinition;
        private System.Windows.Forms.ContextMenuStrip cmDefinition;
        /// <summary>
        /// Holds one root node whose children are definition nodes. Each node's Tag carries its
        /// TreeDefinition or TreeStatement, and the handlers below dispatch on that Tag.
        /// </summary>
        private System.Windows.Forms.TreeView tvDefinitions;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Menu shown on right-click over a statement node; its single item unlinks the statement
        /// from its parent.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmStatement;
        private System.Windows.Forms.ToolStripMenuItem miDeleteStatement;
        /// <summary>
        /// Menu shown on right-click over the root node or empty space; its single item creates a
        /// new definition.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cmDefault;
        private System.Windows.Forms.ToolStripMenuItem miCreateDefinition;

        /// <summary>
        /// The image list is assigned after InitializeComponent because the TreeView must already
        /// exist; the Picture indexes used when nodes are built pick images from this list.
        /// </summary>
        public TreeDefinitionsControl()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Define the pictures
            //
            this.tvDefinitions.ImageList = TiffImageListProvider.GetImageList(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Detaches all nine handlers attached in the Explorer setter, so the lists stop
            // calling back into a disposed control.
            if (disposing)
            {
                if (this.explorer != null)
                {
                    ((MetaDataList<TreeDefinition>)this.explorer.Definitions).AfterAdd -= new EventHandler<MetaDataList<TreeDefinition>.MetaTableEventArgs>(this.DefinitionChanged);
                    ((MetaDataList<TreeDefinition>)this.explorer.Definitions).AfterRemove -= new EventHandler<MetaDataList<TreeDefinition>.MetaTableEventArgs>(this.DefinitionChanged);

                    ((MetaDataList<TreeDefStmt>)this.explorer.DefStmts).AfterAdd -= new EventHandler<MetaDataList<TreeDefStmt>.MetaTableEventArgs>(this.DefStmtChanged);
                    ((MetaDataList<TreeDefStmt>)this.explorer.DefStmts).AfterRemove -= new EventHandler<MetaDataList<TreeDefStmt>.MetaTableEventArgs>(this.DefStmtChanged);

                    ((MetaDataList<TreeStmtStmt>)this.explorer.StmtStmts).AfterAdd -= new EventHandler<MetaDataList<TreeStmtStmt>.MetaTableEventArgs>(this.StmtStmtChanged);
                    ((MetaDataList<TreeStmtStmt>)this.explorer.StmtStmts).AfterRemove -= new EventHandler<MetaDataList<TreeStmtStmt>.MetaTableEventArgs>(this.StmtStmtChanged);

                    ((MetaDataList<TreeStatement>)this.explorer.Statements).AfterAdd -= new EventHandler<MetaDataList<TreeStatement>.MetaTableEventArgs>(this.StatementChanged);
                    ((MetaDataList<TreeStatement>)this.explorer.Statements).AfterUpdate -= new EventHandler<MetaDataList<TreeStatement>.MetaTableEventArgs>(this.StatementChanged);
                    ((MetaDataList<TreeStatement>)this.explorer.Statements).AfterRemove -= new EventHandler<MetaDataList<TreeStatement>.MetaTableEventArgs>(this.StatementChanged);
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Events BeforeSelect + AfterSelect
        /// <summary>
        /// Raised before the tree changes its selection. A handler can set Cancel to keep the
        /// current node selected, for example while edits are unsaved.
        /// </summary>
        public event BeforeSelectEventHandler BeforeSelect;

        /// <summary>
        /// The CancelEventArgs passed here is created by the tree's BeforeSelect handler, which
        /// copies its Cancel value back to the TreeView.
        /// </summary>
        protected virtual void OnBeforeSelect(CancelEventArgs e)
        {
            if (this.BeforeSelect != null)
            {
                this.BeforeSelect(this, e);
            }
        }

        /// <summary>
        /// Raised with the Tag of the newly selected node, which is null for the root. It is also
        /// raised again after a successful rename so that listeners see the new name.
        /// </summary>
        public event AfterSelectEventHandler AfterSelect;

        protected virtual void OnAfterSelect(AfterSelectEventArgs e)
        {
            if (this.AfterSelect != null)
            {
                this.AfterSelect(this, e);
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Owner of the Definitions, DefStmts, StmtStmts and Statements lists that the tree shows
        /// and listens to.
        /// </summary>
        public TreeExplorer Explorer
        {
            get
            { 
                return explorer; 
            }

            set
            {
                // Handlers are taken off the old explorer first, so swapping explorers never
                // leaves the control reacting to two sets of lists. Removing a newly built
                // delegate works because delegates compare equal by target and method.
                if (this.explorer != null)
                {
                    ((MetaDataList<TreeDefinition>)this.explorer.Definitions).AfterAdd -= new EventHandler<MetaDataList<TreeDefinition>.MetaTableEventArgs>(this.DefinitionChanged);
                    ((MetaDataList<TreeDefinition>)this.explorer.Definitions).AfterRemove -= new EventHandler<MetaDataList<TreeDefinition>.MetaTableEventArgs>(this.DefinitionChanged);

                    ((MetaDataList<TreeDefStmt>)this.explorer.DefStmts).AfterAdd -= new EventHandler<MetaDataList<TreeDefStmt>.MetaTableEventArgs>(this.DefStmtChanged);
                    ((MetaDataList<TreeDefStmt>)this.explorer.DefStmts).AfterRemove -= new EventHandler<MetaDataList<TreeDefStmt>.MetaTableEventArgs>(this.DefStmtChanged);

                    ((MetaDataList<TreeStmtStmt>)this.explorer.StmtStmts).AfterAdd -= new EventHandler<MetaDataList<TreeStmtStmt>.MetaTableEventArgs>(this.StmtStmtChanged);
                    ((MetaDataList<TreeStmtStmt>)this.explorer.StmtStmts).AfterRemove -= new EventHandler<MetaDataList<TreeStmtStmt>.MetaTableEventArgs>(this.StmtStmtChanged);

                    ((MetaDataList<TreeStatement>)this.explorer.Statements).AfterAdd -= new EventHandler<MetaDataList<TreeStatement>.MetaTableEventArgs>(this.StatementChanged);
                    ((MetaDataList<TreeStatement>)this.explorer.Statements).AfterUpdate -= new EventHandler<MetaDataList<TreeStatement>.MetaTableEventArgs>(this.StatementChanged);
                    ((MetaDataList<TreeStatement>)this.explorer.Statements).AfterRemove -= new EventHandler<MetaDataList<TreeStatement>.MetaTableEventArgs>(this.StatementChanged);
                }

                explorer = value;

                // Definitions and link lists trigger rebuilds on add and remove; statements also
                // trigger a rebuild on update so that renamed statements show their new names.
                if (explorer != null)
                {
                    ((MetaDataList<TreeDefinition>)explorer.Definitions).AfterAdd += DefinitionChanged;
                    ((MetaDataList<TreeDefinition>)explorer.Definitions).AfterRemove += DefinitionChanged;

                    ((MetaDataList<TreeDefStmt>)explorer.DefStmts).AfterAdd += DefStmtChanged;
                    ((MetaDataList<TreeDefStmt>)explorer.DefStmts).AfterRemove += DefStmtChanged;

                    ((MetaDataList<TreeStmtStmt>)explorer.StmtStmts).AfterAdd += StmtStmtChanged;
                    ((MetaDataList<TreeStmtStmt>)explorer.StmtStmts).AfterRemove += StmtStmtChanged;

                    ((MetaDataList<TreeStatement>)explorer.Statements).AfterAdd += StatementChanged;
                    ((MetaDataList<TreeStatement>)explorer.Statements).AfterUpdate += StatementChanged;
                    ((MetaDataList<TreeStatement>)explorer.Statements).AfterRemove += StatementChanged;
                }
            }
        }

        /// <summary>
        /// Setting this selects the matching node in the tree. Only TreeDefinition values can be
        /// matched (see SelectInTree), so assigning a statement or null leaves the tree's selection
        /// unchanged.
        /// </summary>
        public object SelectedObject
        {
            get
            { 
                return selectedObject; 
            }
            
            // Selecting a node from code still fires the TreeView's BeforeSelect and AfterSelect,
            // so outside a refresh the AfterSelect handler raises AfterSelect and stores the
            // node's Tag again.
            set
            {
                selectedObject = value;
                SelectInTree();
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds every node from the explorer's lists and restores the selection to the same
        /// definition by ID. If no node could be selected, it falls back to the first definition.
        /// </summary>
        public void RefreshTree()
        {
            inRefresh = true;

            // Captured before the nodes are cleared. If a statement under "DefA" was selected,
            // selectedObject becomes DefA, so after the rebuild the definition node is selected,
            // not the statement.
            selectedObject = GetDefinition(tvDefinitions.SelectedNode);

            // Fill treeview with definitions & statements
            this.tvDefinitions.BeginUpdate();
            // Clearing and re-adding nodes can change the TreeView's selection; inRefresh keeps
            // those changes from reaching AfterSelect listeners.
            this.tvDefinitions.Nodes.Clear();

            TreeNode rootNode = new TreeNode(Resources.Definitions);
            rootNode.ImageIndex = rootNode.SelectedImageIndex = Picture.Root;
            tvDefinitions.Nodes.Add(rootNode);

            // Definitions appear in list order; F5 sorts the list before rebuilding.
            foreach (TreeDefinition sqlDef in explorer.Definitions)
            {
                TreeNode defNode = new TreeNode(sqlDef.Name);
                defNode.Tag = sqlDef;
                defNode.ImageIndex = defNode.SelectedImageIndex = Picture.Definition;
                rootNode.Nodes.Add(defNode);

                // Each definition-statement link contributes one statement subtree under the
                // definition node.
                foreach (TreeDefStmt defstmt in sqlDef.Statements)
                {
                    PrintStatements(defNode, defstmt.Statement);
                }
            }

            rootNode.Expand();
            this.tvDefinitions.EndUpdate();
            // Fill end

            if (!SelectInTree() && tvDefinitions.SelectedNode == null && explorer.Definitions.Count > 0)
            {
                this.SelectedObject = explorer.Definitions[0];
            }

            inRefresh = false;
        }

        /// <summary>
        /// Returns the definition held by the node or by its nearest parent that holds one, or null.
        /// </summary>
        public TreeDefinition GetDefinition(TreeNode node)
        {
            // Walks up through the parents. From a statement nested two levels under DefA it
            // returns DefA; from the root, whose Tag is null and which has no parent, it returns
            // null.
            if (node != null)
            {
                if((node.Tag!=null)  && (node.Tag is TreeDefinition))
                {
                    return node.Tag as TreeDefinition;
                }
                else
                {
                    return GetDefinition(node.Parent);
                }
            }

            return null;
        }

        /// <summary>
        /// Checks whether a trimmed name matches the text of a definition node, that is, a direct
        /// child of the root. The comparison is ordinal and case-sensitive. A match equal to the
        /// selected node's own text is skipped so a node does not conflict with itself. Example:
        /// "Roads " becomes "Roads"; if another definition node reads "Roads" and the selected node
        /// does not, the result is true.
        /// </summary>
        public bool IsDefinitionNameConflict(string nodeName)
        {
            bool hasConflict = false;
            // With no nodes at all, for example before the first refresh, there is nothing to
            // conflict with.
            if (tvDefinitions.Nodes.Count == 0)
            {
                return false;
            }
            
            string spaceTrimText = nodeName.Trim();
            foreach (TreeNode node in tvDefinitions.Nodes[0].Nodes)
            {
                if (spaceTrimText == node.Text)
                {
                    if (spaceTrimText == tvDefinitions.SelectedNode.Text)
                    {
                        continue;
                    }

                    hasConflict = true;
                    break;
                }
            }

            return hasConflict;
        }

        /// <summary>
        /// Starts the depth-first search at the top-level nodes and returns whether a node was
        /// selected.
        /// </summary>
        private bool SelectInTree()
        {
            return SelectInTree(tvDefinitions.Nodes);
        }

        private bool SelectInTree(TreeNodeCollection nodes)
        {
            // Without a remembered object there is nothing to search for, so the result is false.
            if (selectedObject != null)
            {
                foreach (TreeNode node in nodes)
                {
                    // Only definition nodes can match. The match is by ID, so a reloaded object
                    // with the same ID still finds its node even though it is a different
                    // instance.
                    if ((node.Tag != null)
                        && (node.Tag is TreeDefinition)
                        && (selectedObject is TreeDefinition)
                        && ((node.Tag as TreeDefinition).ID == (selectedObject as TreeDefinition).ID))
                    {
                        tvDefinitions.SelectedNode = node;
                        return true;
                    }

                    // Descends into every subtree, statement subtrees included, and stops at the
                    // first match.
                    if (SelectInTree(node.Nodes))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a node for the statement under parentNode, then recurses through its child links so
        /// that the whole statement hierarchy appears nested.
        /// </summary>
        private void PrintStatements(TreeNode parentNode, TreeStatement statement)
        {
            // A null statement adds no node and ends this branch.
            if (statement == null)
            {
                return;
            }

            TreeNode node = new TreeNode(statement.Name);
            node.Tag = statement;
            node.ImageIndex = node.SelectedImageIndex = Picture.Statement;
            parentNode.Nodes.Add(node);

            foreach (TreeStmtStmt stmt in statement.ChildStatements)
            {
                // A link from a statement to itself is skipped so the recursion does not call
                // itself on the same statement.
                if (!stmt.ChildStatement.Equals(statement))
                {
                    PrintStatements(node, stmt.ChildStatement);
                }
            }
        }

        /// <summary>
        /// Deletes the selected definition after confirmation and then selects the definition that
        /// moves into its position. Example with three definitions: deleting index 1 selects the
        /// former index 2; deleting index 2 leaves a count of 2, which is not greater than 2, so
        /// the selection becomes null.
        /// </summary>
        internal void DeleteDefinition()
        {
            TreeNode selectedNode = tvDefinitions.SelectedNode;

            if (selectedNode != null && selectedNode.Tag is TreeDefinition)
            {
                TreeDefinition sqlDef = selectedNode.Tag as TreeDefinition;

                if (System.Windows.Forms.MessageBox.Show(String.Format(Autodesk.Map.IM.Explorer.Properties.Resources.ReallyDeleteTheDefinition, sqlDef.Name),
                    Autodesk.Map.IM.Explorer.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        // Read before removal, because afterwards the index is used to find the
                        // definition that took this one's place.
                        int oldIndex = explorer.Definitions.IndexOf(sqlDef);
                        sqlDef.Reset();

                        // Removed from GroupDefs before Definitions. Removing from Definitions
                        // raises AfterRemove, which rebuilds the tree unless NotRefresh is set.
                        explorer.GroupDefs.Remove(sqlDef);

                        explorer.Definitions.Remove(sqlDef);

                        if (explorer.Definitions.Count > oldIndex)
                            this.SelectedObject = this.explorer.Definitions[oldIndex];
                        else
                            this.SelectedObject = null;
                        // Rebuilds explicitly so that the tree reflects the new SelectedObject
                        // even when NotRefresh suppressed the event-driven rebuild.
                        this.RefreshTree();
                    }
                    catch (IMException ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Unlinks the selected statement from whatever its parent node represents: under a
        /// statement the link goes through StmtStmts, under a definition through DefStmts. The
        /// statement itself is not deleted by this method.
        /// </summary>
        private void DeleteStatement()
        {
            TreeNode selectedNode = tvDefinitions.SelectedNode;

            if (selectedNode.Tag is TreeStatement && selectedNode.Parent != null)
            {
                try
                {
                    TreeStatement stmt = selectedNode.Tag as TreeStatement;

                    // The parent node's Tag decides which link list is affected.
                    if (tvDefinitions.SelectedNode.Parent.Tag is TreeStatement)
                    {
                        TreeStatement parentStatement = tvDefinitions.SelectedNode.Parent.Tag as TreeStatement;

                        if (System.Windows.Forms.MessageBox.Show(String.Format(Autodesk.Map.IM.Explorer.Properties.Resources.ReallyRemoveTheStatementFromParentStatement, stmt.Name, parentStatement.Name),
                            Autodesk.Map.IM.Explorer.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            explorer.StmtStmts.Remove(stmt);
                        }
                    }
                    else
                    {
                        TreeDefinition def = tvDefinitions.SelectedNode.Parent.Tag as TreeDefinition;

                        if (def != null && System.Windows.Forms.MessageBox.Show(String.Format(Autodesk.Map.IM.Explorer.Properties.Resources.ReallyRemoveTheStatementFromDefinition, stmt.Name, def.Name),
                            Autodesk.Map.IM.Explorer.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            explorer.DefStmts.Remove(stmt);
                        }
                    }

                    // Runs even when the user answered No, so the tree is rebuilt either way.
                    this.RefreshTree();
                }
                catch (IMException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
       
        /// <summary>
        /// Returns true when childStmt is already an ancestor of parentStmt, in which case linking
        /// childStmt under parentStmt would close a cycle. It walks upward through the parent links
        /// recursively. Example with A above B above C: dropping A onto C checks C's parent link
        /// (B, not A), then recurses on B, whose parent link is A, so the result is true.
        /// </summary>
        private bool CheckStatementRecursive(TreeStatement parentStmt, TreeStatement childStmt)
        {   
            foreach (TreeStmtStmt stmt in parentStmt.ParentStatements)
            {
                // A link whose parent is the statement itself is a self-link; following it would
                // recurse forever.
                if (stmt.ParentID == parentStmt.ID)
                {
                    continue;
                }

                if (stmt.ParentID == childStmt.ID)
                {
                    return true;
                }

                if (CheckStatementRecursive(stmt.ParentStatement, childStmt))
                {
                    return true;
                }
            }
            
            return false;
        }

        #region Events
        /// <summary>
        /// The event is raised before selectedObject is updated, so handlers reading SelectedObject
        /// during AfterSelect still see the object that was selected before.
        /// </summary>
        private void tvSQLs_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!inRefresh)
            {
                OnAfterSelect(new AfterSelectEventArgs(e.Node.Tag));
                selectedObject = e.Node.Tag;
                // Rebuilds when the definition just left was modified, as decided in the
                // BeforeSelect handler.
                if (doRefreshInAfterSelect)
                {
                    this.RefreshTree();
                }
            }
        }

        /// <summary>
        /// Decides whether the coming AfterSelect must rebuild the tree and lets AfterSelect's
        /// counterpart, the BeforeSelect event, veto the change.
        /// </summary>
        private void tvSQLs_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Only updated when a definition is currently selected; otherwise the flag keeps its
            // previous value.
            if (this.SelectedObject != null && this.SelectedObject is TreeDefinition)
            {
                doRefreshInAfterSelect = (this.SelectedObject as TreeDefinition).IsModified;
            }

            CancelEventArgs cargs = new CancelEventArgs();
            this.OnBeforeSelect(cargs);
            e.Cancel = cargs.Cancel;
            // A cancelled selection never triggers the rebuild.
            if (doRefreshInAfterSelect)
            {
                doRefreshInAfterSelect = !e.Cancel;
            }
        }

        private void miRemoveStatement_Click(object sender, System.EventArgs e)
        {
            this.DeleteStatement();
        }

        private void miRemoveDefinition_Click(object sender, System.EventArgs e)
        {
            this.DeleteDefinition();
        }

        /// <summary>
        /// On right-click, the node under the cursor is selected first, which raises the selection
        /// events, and the menu is chosen by that node's Tag. The root node and empty space both
        /// fall back to cmDefault.
        /// </summary>
        private void tvSQLs_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip contextMenu = null;

                TreeNode selectedNode = tvDefinitions.GetNodeAt(e.X, e.Y);

                if (selectedNode != null)
                {
                    this.tvDefinitions.SelectedNode = selectedNode;

                    if (selectedNode.Tag is TreeStatement)
                    {
                        contextMenu = this.cmStatement;
                    }
                    else if (selectedNode.Tag is TreeDefinition)
                    {
                        contextMenu = this.cmDefinition;
                    }
                }

                if (contextMenu == null)
                {
                    contextMenu = this.cmDefault;
                }

                contextMenu.Show(this.tvDefinitions, new System.Drawing.Point(e.X, e.Y));
            }
        }

        private void miCreateDefinition_Click(object sender, EventArgs e)
        {
            // GetNewName supplies the name. Adding to Definitions raises AfterAdd, so the tree is
            // rebuilt before the new definition is selected.
            TreeDefinition def = new TreeDefinition(this.explorer, TreeDefinition.GetNewName(this.explorer));
            this.explorer.Definitions.Add(def);
            this.SelectedObject = def;
        }

        /// <summary>
        /// Validates and saves a renamed statement or definition. The TreeView passes a null Label
        /// when the text was not changed. Setting CancelEdit puts the old text back on the node.
        /// Renaming the root does nothing here, because its SelectedObject is null.
        /// </summary>
        private void tvSQLs_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (!e.CancelEdit && e.Label != null)
            {
                if (this.SelectedObject is TreeStatement)
                {
                    TreeStatement stmt = this.SelectedObject as TreeStatement;

                    // Kept so that a failed Update can put the in-memory name back.
                    string oldValue = stmt.Name;
                    
                    // The property name "Name", taken from the lambda, selects the attribute
                    // metadata that supplies the length and other validation rules.
                    Autodesk.Map.IM.Data.Attribute atr = AttributeCache.GetAttribute(stmt.Connection, typeof(TreeStatement), ReflectionUtilities.GetPropertyName<TreeStatement, string>(treeStatement => treeStatement.Name));
                    
                    AttributeValidationResult result = atr.IsValid(e.Label);
                    
                    // A length error gets its own message; every other failure uses the message
                    // built by the attribute.
                    if (result == AttributeValidationResult.LengthError)
                    {
                        MessageBox.Show(Autodesk.Map.IM.Explorer.Properties.Resources.ValLargerThanPrecision, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        return;
                    }
                    else if (result != AttributeValidationResult.Succeed)
                    {
                        MessageBox.Show(atr.GetValidationErrorMessage(result, true, true), Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        return;
                    }
                    
                    try
                    {
                        stmt.Name = e.Label;
                        // Update raises the Statements list's AfterUpdate, which rebuilds the
                        // tree.
                        stmt.Update();
                        this.OnAfterSelect(new AfterSelectEventArgs(stmt));
                    }
                    catch (IMException ex)
                    {
                        if (ex is Autodesk.Map.IM.Exception.DbException.UniqueConstraintViolatedException)
                        {
                            System.Windows.Forms.MessageBox.Show(Autodesk.Map.IM.Explorer.Properties.Resources.StatementNameAlreadyExist, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK);
                        }

                        // The label edit is not cancelled here; only the object's name is
                        // restored.
                        stmt.Name = oldValue;
                    }
                }
                else if (this.SelectedObject is TreeDefinition)
                {
                    TreeDefinition def = this.SelectedObject as TreeDefinition;

                    string oldValue = def.Name;

                    // When the definition's collection is not a TreeDefinitions, the duplicate
                    // check below is skipped and only the database's unique constraint can reject
                    // a repeated name.
                    TreeDefinitions defs = def.Collection as TreeDefinitions;

                    Autodesk.Map.IM.Data.Attribute atr = AttributeCache.GetAttribute(def.Connection, typeof(TreeDefinition), ReflectionUtilities.GetPropertyName<TreeDefinition, string>(treeDefinition => treeDefinition.Name));

                    AttributeValidationResult result = atr.IsValid(e.Label);
                    
                    if (result == AttributeValidationResult.LengthError)
                    {
                        MessageBox.Show(Autodesk.Map.IM.Explorer.Properties.Resources.ValLargerThanPrecision, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        return;
                    }
                    else if (result != AttributeValidationResult.Succeed)
                    {
                        MessageBox.Show(atr.GetValidationErrorMessage(result, true, true), Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.CancelEdit = true;
                        return;
                    }
                    
                    // Duplicate names are caught before any update, so no database round trip is
                    // needed for the common case.
                    if (defs != null && defs.Contains(e.Label))
                    {
                        MessageBox.Show(string.Format(Autodesk.Map.IM.Explorer.Properties.Resources.DefinitionNameAlreadyExist, e.Label), Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        e.CancelEdit = true;

                        return;
                    }

                    try
                    {
                        def.Name = e.Label;
                        def.Update();
                        // Raised again so that listeners showing the selected definition pick up
                        // its new name.
                        this.OnAfterSelect(new AfterSelectEventArgs(def));
                    }
                    catch (IMException ex)
                    {
                        if (ex is Autodesk.Map.IM.Exception.DbException.UniqueConstraintViolatedException)
                        {
                            MessageBox.Show(string.Format(Autodesk.Map.IM.Explorer.Properties.Resources.DefinitionNameAlreadyExist, def.Name), Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK);
                        }

                        def.Name = oldValue;
                    }
                }
            }
        }

        /// <summary>
        /// F2 starts editing the label of the selected node, F5 re-sorts the definitions and
        /// rebuilds the tree, Shift+F5 reloads the explorer first, and Delete routes to the delete
        /// method that matches the node's Tag.
        /// </summary>
        private void tvSQLs_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F2:
                    if (this.tvDefinitions.SelectedNode != null)
                    {
                        this.tvDefinitions.SelectedNode.BeginEdit();
                    }
                    break;

                case Keys.F5:
                    if (e.Shift)
                    {
                        // Load runs before Sort, so the sort applies to the freshly loaded
                        // definitions.
                        this.explorer.Load();
                    }

                    this.explorer.Definitions.Sort();

                    this.RefreshTree();
                    break;

                case Keys.Delete:
                    if (this.tvDefinitions.SelectedNode != null)
                    {
                        if (this.tvDefinitions.SelectedNode.Tag is TreeStatement)
                        {
                            this.DeleteStatement();
                        }
                        else if (this.tvDefinitions.SelectedNode.Tag is TreeDefinition)
                        {
                            this.DeleteDefinition();
                        }
                    }

                    break;
            }
        }
        #endregion

        #region Drag & Drop
        /// <summary>
        /// Only statement nodes can be dragged. The data object carries the TreeStatement itself,
        /// which DragDrop reads back by its type.
        /// </summary>
        private void tvSQLs_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {
            if (this.tvDefinitions.SelectedNode != null && this.tvDefinitions.SelectedNode.Tag is TreeStatement)
            {
                object dragObject = this.tvDefinitions.SelectedNode.Tag;

                this.DoDragDrop(dragObject, DragDropEffects.Move);
            }
        }

        private void tvSQLs_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Starts with no effect; DragOver decides the effect for each node the cursor passes
            // over.
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Links the dropped statement under the selected node, which DragOver has just set to the
        /// node under the cursor. A statement that is already a child of the target is ignored
        /// without a message. An ancestor is refused with an IMException, which is then shown as an
        /// error box.
        /// </summary>
        private void tvSQLs_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(typeof(TreeStatement)))
                {
                    TreeStatement draggedStatement = e.Data.GetData(typeof(TreeStatement)) as TreeStatement;

                    if (draggedStatement != null && this.tvDefinitions.SelectedNode != null)
                    {
                        if (tvDefinitions.SelectedNode.Tag is TreeStatement)
                        {
                            TreeStatement stmt = tvDefinitions.SelectedNode.Tag as TreeStatement;

                            // Skips the drop when the target already has a link to the dragged
                            // statement, so a duplicate link is never added.
                            if (stmt != null && !stmt.ChildStatements.Any(child => child.ChildID == draggedStatement.ID))
                            {
                                if (CheckStatementRecursive(stmt, draggedStatement))
                                {
                                    throw new IMException(IMExceptionType.ExplorerNewChildStatementAlreadyParent);
                                }

                                // A result of -1 means nothing was added and skips the rebuild. A
                                // successful add also raises AfterAdd, which rebuilds through
                                // StmtStmtChanged.
                                if (stmt.Explorer.StmtStmts.Add(stmt, draggedStatement) != -1)
                                {
                                    this.RefreshTree();
                                }
                            }
                        }
                        else if (tvDefinitions.SelectedNode.Tag is TreeDefinition)
                        {
                            TreeDefinition def = tvDefinitions.SelectedNode.Tag as TreeDefinition;

                            // Same duplicate guard for a definition: the drop is skipped when the
                            // definition already holds the statement.
                            if (!def.Statements.Any(defstmt => defstmt.StatementID == draggedStatement.ID))
                            {
                                if (explorer.DefStmts.Add(def, draggedStatement) != -1)
                                {
                                    this.RefreshTree();
                                }
                            }
                        }
                    }
                }
            }
            catch (IMException ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The drag coordinates are in screen space and are converted to client space for
        /// hit-testing. The hovered node is selected so DragDrop can use SelectedNode; this
        /// selection fires the selection events during the drag. Move is allowed only over
        /// statement and definition nodes.
        /// </summary>
        private void tvSQLs_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            TreeNode nodeInDrag = this.tvDefinitions.GetNodeAt(this.tvDefinitions.PointToClient(new Point(e.X, e.Y)));

            if (nodeInDrag != null && e.Data.GetDataPresent(typeof(TreeStatement)))
            {
                if (nodeInDrag.Tag is TreeStatement || nodeInDrag.Tag is TreeDefinition)
                {
                    this.tvDefinitions.SelectedNode = nodeInDrag;
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion

        #region Observer Events
        /// <summary>
        /// Unlike the other observers, this one honours NotRefresh. It calls SelectInTree again
        /// after the rebuild so that selectedObject's node is selected.
        /// </summary>
        private void DefinitionChanged(object sender, MetaDataList<TreeDefinition>.MetaTableEventArgs e)
        {
            if (!this.NotRefresh)
            {
                this.RefreshTree();
                this.SelectInTree();
            }
        }

        /// <summary>
        /// Any link added or removed between statements changes the nesting shown, so the whole
        /// tree is rebuilt.
        /// </summary>
        private void StmtStmtChanged(object sender, MetaDataList<TreeStmtStmt>.MetaTableEventArgs e)
        {
            this.RefreshTree();
        }

        private void DefStmtChanged(object sender, MetaDataList<TreeDefStmt>.MetaTableEventArgs e)
        {
            this.RefreshTree();
        }

        /// <summary>
        /// Also runs on AfterUpdate, so a statement rename is reflected everywhere that statement
        /// appears in the tree.
        /// </summary>
        private void StatementChanged(object sender, MetaDataList<TreeStatement>.MetaTableEventArgs e)
        {
            this.RefreshTree();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeDefinitionsControl));
            this.tvDefinitions = new System.Windows.Forms.TreeView();
            this.cmStatement = new System.Windows.Forms.ContextMenuStrip();
            this.miDeleteStatement = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDefault = new System.Windows.Forms.ContextMenuStrip();
            this.miCreateDefinition = new System.Windows.Forms.ToolStripMenuItem();
            this.cmDefinition = new System.Windows.Forms.ContextMenuStrip();
            this.miDeleteDefinition = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // tvDefinitions
            // 
            this.tvDefinitions.AllowDrop = true;
            resources.ApplyResources(this.tvDefinitions, "tvDefinitions");
            this.tvDefinitions.HideSelection = false;
            this.tvDefinitions.LabelEdit = true;
            this.tvDefinitions.Name = "tvDefinitions";
            this.tvDefinitions.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvSQLs_AfterLabelEdit);
            this.tvDefinitions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvSQLs_MouseUp);
            this.tvDefinitions.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvSQLs_DragDrop);
            this.tvDefinitions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSQLs_AfterSelect);
            this.tvDefinitions.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvSQLs_DragEnter);
            this.tvDefinitions.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvSQLs_BeforeSelect);
            this.tvDefinitions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvSQLs_KeyDown);
            this.tvDefinitions.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvSQLs_ItemDrag);
            this.tvDefinitions.DragOver += new System.Windows.Forms.DragEventHandler(this.tvSQLs_DragOver);
            // 
            // cmStatement
            // 
            this.cmStatement.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDeleteStatement});
            // 
            // miDeleteStatement
            // 
            resources.ApplyResources(this.miDeleteStatement, "miDeleteStatement");
            this.miDeleteStatement.Click += new System.EventHandler(this.miRemoveStatement_Click);
            // 
            // cmDefault
            // 
            this.cmDefault.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miCreateDefinition});
            // 
            // miCreateDefinition
            // 
            resources.ApplyResources(this.miCreateDefinition, "miCreateDefinition");
            this.miCreateDefinition.Click += new System.EventHandler(this.miCreateDefinition_Click);
            // 
            // cmDefinition
            // 
            this.cmDefinition.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDeleteDefinition});
            // 
            // miDeleteDefinition
            // 
            resources.ApplyResources(this.miDeleteDefinition, "miDeleteDefinition");
            this.miDeleteDefinition.Click += new System.EventHandler(this.miRemoveDefinition_Click);
            // 
            // TreeDefinitionsControl
            // 
            this.Controls.Add(this.tvDefinitions);
            this.Name = "TreeDefinitionsControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion
    }
}
