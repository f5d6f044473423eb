/*
 * Shows the explorer's node types as a checkbox tree and keeps the checks in step with the
 * node-type list of whichever category or statement is assigned. Assigning SelectedCategory or
 * SelectedStatement rebuilds the tree through UpdateNodeTypes, which starts from the parentless
 * node types and recursively adds their children under one header node. Checking a node also
 * checks its parent, unchecking clears its subtree, and each change is written into the category's
 * or statement's NodeTypes; the _init flag switches this off while the tree is rebuilt. Buttons,
 * context menus and the F2, F5 and Delete keys add, rename or remove node types, but never edit or
 * remove one flagged IsTopobaseNodeType.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interaction;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.Desktop.Controls;

#endregion

namespace Autodesk.Map.IM.Explorer.Administrator
{
    public class NodeTypesControl : UserControl
    {
        #region Fields

        /// <summary>
        /// When both the statement and the category are set, the category wins, because
        /// PrintNodeType and AfterCheck test it first.
        /// </summary>
        private Autodesk.Map.IM.Data.Explorer.TreeStatement _statement;
        private Autodesk.Map.IM.Data.Explorer.TreeCategory _category;
        /// <summary>
        /// True only while UpdateNodeTypes rebuilds the tree; AfterCheck returns at once while it
        /// is set, so the Checked values assigned during the rebuild neither cascade nor write back
        /// into the category or statement.
        /// </summary>
        private bool _init;
        private GroupBox gpbNodeTypes;
        private TreeView tvNodeTypes;
        private IContainer components = null;
        private ToolStripMenuItem miAddNewNodeType;
        private ContextMenuStrip cmDefault;
        private ContextMenuStrip cmNodeType;
        private ToolStripMenuItem miRemoveNodeType;
        private ImageList il16;
        private global::System.Windows.Forms.Button btnRemoveNodeType;
        private global::System.Windows.Forms.Button btnEditNodeType;
        private global::System.Windows.Forms.Button btnAddNodeType;

        #endregion

        #region Constructors

        public NodeTypesControl()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads MainForm.Explorer, so MainForm must be assigned before SelectedStatement or
        /// SelectedCategory is set.
        /// </summary>
        private void UpdateNodeTypes()
        {
            _init = true;
            this.tvNodeTypes.BeginUpdate();

            this.tvNodeTypes.Nodes.Clear();
            TreeNode parentNode = this.tvNodeTypes.Nodes.Add(Resources.NodeTypes);
            // The header has no TreeNodeType in Tag, so checking it never changes any data;
            // unchecking it by hand still clears and removes every node below it through
            // AfterCheck.
            parentNode.Checked = true;
            for (int i = 0; i < MainForm.Explorer.NodeTypes.Count; i++)
            {
                TreeNodeType nodeType = MainForm.Explorer.NodeTypes[i];
                // Only root types start a branch here; children come from the recursion in
                // PrintNodeType, so a type listed under several parents is added once under each
                // of them.
                if (nodeType.ParentNodeTypes.Count == 0)
                {
                    PrintNodeType(parentNode, nodeType);
                }
            }
            parentNode.Expand();

            this.tvNodeTypes.EndUpdate();
            _init = false;

            // Runs after the tree is cleared and refilled, so the buttons match the new selection,
            // which is usually none.
            SetButtonEnableState();
        }

        /// <summary>
        /// Adds a node for nodeType with the type in Tag and recurses into ChildNodeTypes. The
        /// check mark comes from a name match in AllNodeTypes of the category, or else of the
        /// statement; with neither set, every node stays unchecked.
        /// </summary>
        private void PrintNodeType(TreeNode parentNode, TreeNodeType nodeType)
        {
            TreeNode node = new TreeNode(nodeType.Name);
            node.Tag = nodeType;
            if (_category != null)
            {
                node.Checked = _category.AllNodeTypes.Contains(nodeType.Name);
            }
            else if (_statement != null)
            {
                node.Checked = _statement.AllNodeTypes.Contains(nodeType.Name);
            }

            parentNode.Nodes.Add(node);
            foreach (TreeNodeType childNodeType in nodeType.ChildNodeTypes)
            {
                PrintNodeType(node, childNodeType);
            }
        }

        /// <summary>
        /// Clears the whole subtree depth first. Each assignment raises AfterCheck for that node,
        /// so every descendant is also removed from the category or statement, not only the node
        /// the user clicked.
        /// </summary>
        private void UnCheckChildren(TreeNode node)
        {
            foreach (TreeNode n in node.Nodes)
            {
                n.Checked = false;
                UnCheckChildren(n);
            }
        }

        /// <summary>
        /// Check / uncheck the necessary nodes, if treemodel has changed.
        /// </summary>
        private void tvNodeTypes_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_init)
            {
                return;
            }

            // Setting Parent.Checked raises AfterCheck for the parent, which checks its own parent
            // in turn. Checking a leaf therefore checks and adds every ancestor up to the header.
            if (e.Node.Checked)
            {
                if (e.Node.Parent != null)
                {
                    e.Node.Parent.Checked = e.Node.Checked;
                }
            }
            else
            {
                UnCheckChildren(e.Node);
            }

            try
            {
                if (e.Node.Tag is TreeNodeType)
                {
                    TreeNodeType nodeType = e.Node.Tag as TreeNodeType;
                    if (_category != null)
                    {
                        if (e.Node.Checked)
                        {
                            // The membership test guards against adding a type twice. The test
                            // uses AllNodeTypes, but the add and the remove go through NodeTypes.
                            if (!_category.AllNodeTypes.Contains(nodeType))
                            {
                                _category.NodeTypes.Add(nodeType);
                            }
                        }
                        else
                        {
                            if (_category.AllNodeTypes.Contains(nodeType))
                            {
                                _category.NodeTypes.Remove(nodeType);
                            }
                        }
                    }
                    else if (_statement != null)
                    {
                        if (e.Node.Checked)
                        {
                            if (!_statement.AllNodeTypes.Contains(nodeType))
                            {
                                _statement.NodeTypes.Add(nodeType);
                            }

                        }
                        else
                        {
                            if (_statement.AllNodeTypes.Contains(nodeType))
                            {
                                _statement.NodeTypes.Remove(nodeType);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A right click selects the node under the pointer. A node-type node gets cmNodeType,
        /// empty space gets cmDefault, and the header node gets no menu at all.
        /// </summary>
        private void tvNodeTypes_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ContextMenuStrip menu = null;
                TreeNode node = this.tvNodeTypes.GetNodeAt(e.X, e.Y);
                if (node != null)
                {
                    this.tvNodeTypes.SelectedNode = node;
                    if (node.Tag is TreeNodeType)
                    {
                        menu = cmNodeType;
                    }
                }
                else
                {
                    menu = cmDefault;
                }

                if (menu != null)
                {
                    menu.Show(this.tvNodeTypes, new System.Drawing.Point(e.X, e.Y));
                }
            }
        }

        private void miAddNewNodeType_Click(object sender, EventArgs e)
        {
            AddNewNodeType();
        }

        private void btnAddNodeType_Click(object sender, EventArgs e)
        {
            AddNewNodeType();
        }

        private void btnEditNodeType_Click(object sender, EventArgs e)
        {
            EditNodeType();
        }

        private void miRemoveNodeType_Click(object sender, EventArgs e)
        {
            RemoveNodeType();
        }

        private void btnRemoveNodeType_Click(object sender, EventArgs e)
        {
            RemoveNodeType();
        }

        /// <summary>
        /// Asks for the new name in an input box shown with ShowAsynchronous. The input length is
        /// limited to the maximum length of the Name attribute, or 0 when the attribute reports
        /// none.
        /// </summary>
        private void AddNewNodeType()
        {
            InputBox inputBox = new InputBox();
            int maxLength = this.MainForm.Document.Connection.GetAttribute(typeof(TreeNodeType),
                ReflectionUtilities.GetPropertyName((TreeNodeType lengthTreeNodeStatement) => lengthTreeNodeStatement.Name)).GetMaxLength().GetValueOrDefault();
            // Runs when the input box is executed. An empty name is ignored without a message; any
            // other name must pass validation before it is stored.
            inputBox.Executed += (sender, e) =>
            {
                string nodeTypeName = e.Value;
                if (nodeTypeName.Length > 0)
                {
                    string errorMessage = GetTreeNodeTypeNameValidationErrorMessage(nodeTypeName);
                    if (!String.IsNullOrEmpty(errorMessage))
                    {
                        MessageBox.Show(errorMessage, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // The new node type is stored together with the full name of the assembly that
                    // contains MainForm.
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(MainForm));
                    try
                    {
                        // After a successful add the tree is rebuilt so the new root-level type
                        // shows up.
                        MainForm.Explorer.NodeTypes.Add(nodeTypeName, assembly.FullName);
                        UpdateNodeTypes();
                    }
                    catch (IMException ex)
                    {
                        // A unique-constraint violation means the name already exists and gets its
                        // own message; every other IMException shows its text.
                        if (ex is UniqueConstraintViolatedException)
                        {
                            MessageBox.Show(Resources.NodeTypeAlreadyExist, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }
            };
            inputBox.ShowAsynchronous(Resources.AddNewNodetype, Resources.NodetypeName, string.Empty, maxLength);
        }

        /// <summary>
        /// Returns null when the name is valid, otherwise a message. An empty or null name fails at
        /// once; a length error maps to ValLargerThanPrecision; any other failure takes the
        /// attribute's own message.
        /// </summary>
        private string GetTreeNodeTypeNameValidationErrorMessage(string treeNodeTypeName)
        {
            if (string.IsNullOrEmpty(treeNodeTypeName))
            {
                return Resources.NodeTypeCannotBeEmpty;
            }

            Autodesk.Map.IM.Data.Attribute nameAttribute = this.MainForm.Explorer.Connection.GetAttribute(typeof(TreeNodeType),
                ReflectionUtilities.GetPropertyName((TreeNodeType treeNodeType) => treeNodeType.Name));
            AttributeValidationResult validationResult = nameAttribute.IsValid(treeNodeTypeName);

            string errorMessage = null;

            if (validationResult == AttributeValidationResult.LengthError)
            {
                errorMessage = Resources.ValLargerThanPrecision;
            }
            else if (validationResult != AttributeValidationResult.Succeed)
            {
                errorMessage = nameAttribute.GetValidationErrorMessage(validationResult, true, true);
            }

            return errorMessage;
        }

        /// <summary>
        /// Only starts the in-place label edit; the new name is checked and saved in
        /// tvNodeTypes_AfterLabelEdit.
        /// </summary>
        private void EditNodeType()
        {
            if ((SelectedNodeType != null) && (SelectedNodeType.IsTopobaseNodeType == false))
            {
                this.tvNodeTypes.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the selected type and rebuilds the tree. A database
        /// error leaves the tree as it was.
        /// </summary>
        private void RemoveNodeType()
        {
            if ((this.SelectedNodeType != null) && (this.SelectedNodeType.IsTopobaseNodeType == false))
            {
                if (MessageBox.Show(string.Format(Resources.ReallyDeleteTheNodeType, this.SelectedNodeType.Name),
                    Resources.Question,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        this.MainForm.Explorer.NodeTypes.Remove(this.SelectedNodeType);
                        UpdateNodeTypes();
                    }
                    catch (DatabaseException ex)
                    {
                        MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        private void tvNodeTypes_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Label is null when the text did not change or the edit was cancelled, so nothing is
            // saved then.
            if (!e.CancelEdit && e.Label != null)
            {
                if (this.SelectedNodeType != null)
                {
                    if (this.SelectedNodeType.IsTopobaseNodeType)
                    {
                        // A guarded type can still reach an edit through the tree's own label
                        // editing, so the edit is rejected here as well.
                        e.CancelEdit = true;
                        return;
                    }
                    string errorMessage = GetTreeNodeTypeNameValidationErrorMessage(e.Label);
                    if (!String.IsNullOrEmpty(errorMessage))
                    {
                        MessageBox.Show(errorMessage, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Cancelling the edit restores the old label in the tree.
                        e.CancelEdit = true;
                        return;
                    }
                    try
                    {
                        this.SelectedNodeType.Name = e.Label;
                        this.SelectedNodeType.Update();
                    }
                    catch (IMException ex)
                    {
                        if (ex is UniqueConstraintViolatedException)
                        {
                            MessageBox.Show(Resources.NodeTypeAlreadyExist, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // On a failed save, Reset is called on the node type and the edit is
                        // cancelled, so the tree label shows the old name again.
                        this.SelectedNodeType.Reset();
                        e.CancelEdit = true;
                    }
                }
            }
        }

        /// <summary>
        /// F2 renames and Delete removes. F5 sorts the statements and rebuilds the tree; Shift+F5
        /// first reloads the explorer.
        /// </summary>
        private void tvNodeTypes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2)
            {
                EditNodeType();
            }
            else if (e.KeyCode == Keys.F5)
            {
                if (e.Shift)
                {
                    this.MainForm.Explorer.Load();
                }
                this.MainForm.Explorer.Statements.Sort();
                UpdateNodeTypes();
            }
            else if (e.KeyCode == Keys.Delete)
            {
                RemoveNodeType();
            }
        }

        private void tvNodeTypes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SetButtonEnableState();
        }

        /// <summary>
        /// Edit and Remove are enabled only while a node-type node that is not IsTopobaseNodeType
        /// is selected; the header node or no selection disables both.
        /// </summary>
        private void SetButtonEnableState()
        {
            if ((SelectedNodeType != null) && (SelectedNodeType.IsTopobaseNodeType == false))
            {
                this.btnEditNodeType.Enabled = this.btnRemoveNodeType.Enabled = true;
            }
            else
            {
                this.btnEditNodeType.Enabled = this.btnRemoveNodeType.Enabled = false;
            }
        }

        #endregion

        #region Properties

        #region Privates

        /// <summary>
        /// Null when nothing is selected or when the header node is selected, because its Tag holds
        /// no TreeNodeType.
        /// </summary>
        private TreeNodeType SelectedNodeType
        {
            get
            {
                if (this.tvNodeTypes.SelectedNode == null)
                {
                    return null;
                }

                return tvNodeTypes.SelectedNode.Tag as TreeNodeType;
            }
        }

        #endregion

        public MainForm MainForm { get; set; }

        /// <summary>
        /// Assigning null only clears the field and leaves the tree as it is; any other value
        /// rebuilds the tree.
        /// </summary>
        public TreeStatement SelectedStatement
        {
            get { return _statement; }
            set
            {
                _statement = value;
                if (_statement != null)
                {
                    UpdateNodeTypes();
                }
            }
        }

        /// <summary>
        /// Behaves like SelectedStatement. When both are set, the category drives the check marks
        /// and the writes.
        /// </summary>
        public TreeCategory SelectedCategory
        {
            get { return _category; }
            set
            {
                _category = value;
                if (_category != null)
                {
                    UpdateNodeTypes();
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Explorer.Administrator.NodeTypesControl));
            this.gpbNodeTypes = new System.Windows.Forms.GroupBox();
            this.btnRemoveNodeType = new global::System.Windows.Forms.Button();
            this.btnEditNodeType = new global::System.Windows.Forms.Button();
            this.btnAddNodeType = new global::System.Windows.Forms.Button();
            this.tvNodeTypes = new System.Windows.Forms.TreeView();
            this.il16 = new System.Windows.Forms.ImageList(this.components);
            this.cmDefault = new System.Windows.Forms.ContextMenuStrip();
            this.miAddNewNodeType = new System.Windows.Forms.ToolStripMenuItem();
            this.cmNodeType = new System.Windows.Forms.ContextMenuStrip();
            this.miRemoveNodeType = new System.Windows.Forms.ToolStripMenuItem();
            this.gpbNodeTypes.SuspendLayout();
            this.SuspendLayout();
            // 
            // gpbNodeTypes
            // 
            this.gpbNodeTypes.Controls.Add(this.btnRemoveNodeType);
            this.gpbNodeTypes.Controls.Add(this.btnEditNodeType);
            this.gpbNodeTypes.Controls.Add(this.btnAddNodeType);
            this.gpbNodeTypes.Controls.Add(this.tvNodeTypes);
            resources.ApplyResources(this.gpbNodeTypes, "gpbNodeTypes");
            this.gpbNodeTypes.Name = "gpbNodeTypes";
            this.gpbNodeTypes.TabStop = false;
            // 
            // btnRemoveNodeType
            // 
            resources.ApplyResources(this.btnRemoveNodeType, "btnRemoveNodeType");
            this.btnRemoveNodeType.Name = "btnRemoveNodeType";
            this.btnRemoveNodeType.Click += new System.EventHandler(this.btnRemoveNodeType_Click);
            // 
            // btnEditNodeType
            // 
            resources.ApplyResources(this.btnEditNodeType, "btnEditNodeType");
            this.btnEditNodeType.Name = "btnEditNodeType";
            this.btnEditNodeType.Click += new System.EventHandler(this.btnEditNodeType_Click);
            // 
            // btnAddNodeType
            // 
            resources.ApplyResources(this.btnAddNodeType, "btnAddNodeType");
            this.btnAddNodeType.Name = "btnAddNodeType";
            this.btnAddNodeType.Click += new System.EventHandler(this.btnAddNodeType_Click);
            // 
            // tvNodeTypes
            // 
            resources.ApplyResources(this.tvNodeTypes, "tvNodeTypes");
            this.tvNodeTypes.CheckBoxes = true;
            this.tvNodeTypes.HideSelection = false;
            this.tvNodeTypes.LabelEdit = true;
            this.tvNodeTypes.Name = "tvNodeTypes";
            this.tvNodeTypes.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvNodeTypes_AfterCheck);
            this.tvNodeTypes.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvNodeTypes_AfterLabelEdit);
            this.tvNodeTypes.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvNodeTypes_MouseUp);
            this.tvNodeTypes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvNodeTypes_AfterSelect);
            this.tvNodeTypes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvNodeTypes_KeyDown);
            // 
            // il16
            // 
            this.il16.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.il16, "il16");
            this.il16.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cmDefault
            // 
            this.cmDefault.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miAddNewNodeType});
            // 
            // miAddNewNodeType
            // 
            resources.ApplyResources(this.miAddNewNodeType, "miAddNewNodeType");
            this.miAddNewNodeType.Click += new System.EventHandler(this.miAddNewNodeType_Click);
            // 
            // cmNodeType
            // 
            this.cmNodeType.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miRemoveNodeType});
            // 
            // miRemoveNodeType
            // 
            resources.ApplyResources(this.miRemoveNodeType, "miRemoveNodeType");
            this.miRemoveNodeType.Click += new System.EventHandler(this.miRemoveNodeType_Click);
            // 
            // NodeTypesControl
            // 
            this.Controls.Add(this.gpbNodeTypes);
            this.Name = "NodeTypesControl";
            resources.ApplyResources(this, "$this");
            this.gpbNodeTypes.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }


}
