/*
 * Lets an administrator choose, for one user group at a time, which menu items are enabled on each
 * node of the explorer trees. Assigning Document and then UserGroup sets up the left SqlTreeView
 * once and loads the group's rows from TB_GN_MENU_NODE_FILTER into an in-memory set of disabled
 * items. Selecting a node on the left fills the checkable right tree from tb_gn_menu_item, leaving
 * an item unchecked when a filter row exists for that node and menu item. Checking or unchecking
 * an item writes the change at once, deleting or inserting a filter row and updating the set to
 * match. Document must be assigned before UserGroup, because Init and every query read through it.
 */
namespace Autodesk.Map.IM.GroupAdmin
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal partial class DocMenuNodesControl : global::System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Owns designer components such as NotifyIcon1, so Dispose can release them together.
        /// </summary>
        private global::System.ComponentModel.IContainer components;

        public DocMenuNodesControl()
        {
            // Both menu items exist before InitializeComponent runs; Init later sets their text
            // and adds them to mContextMenu.
            mCheckAll = new global::System.Windows.Forms.ToolStripMenuItem();
            mUnCheckAll = new global::System.Windows.Forms.ToolStripMenuItem();
            InitializeComponent();
        }

        // UserControl overrides Dispose to clean up the component list.
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // `is object` is a null test, since components is only assigned once
            // InitializeComponent has run.
            if (disposing && components is object)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new global::System.ComponentModel.Container();
            var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DocMenuNodesControl));
            PanelMain = new global::System.Windows.Forms.Panel();
            Panel6 = new global::System.Windows.Forms.Panel();
            Panel4 = new global::System.Windows.Forms.Panel();
            SqlTreeView1 = new global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
            Panel8 = new global::System.Windows.Forms.Panel();
            LabelMenus = new global::System.Windows.Forms.Label();
            Panel3 = new global::System.Windows.Forms.Panel();
            TreeDefinition = new global::Autodesk.Map.IM.Forms.Desktop.Controls.TreeView();
            Panel9 = new global::System.Windows.Forms.Panel();
            LabelDef = new global::System.Windows.Forms.Label();
            ButtonInfo = new global::System.Windows.Forms.Button();
            Panel5 = new global::System.Windows.Forms.Panel();
            NotifyIcon1 = new global::System.Windows.Forms.NotifyIcon(components);
            PanelMain.SuspendLayout();
            Panel6.SuspendLayout();
            Panel4.SuspendLayout();
            Panel8.SuspendLayout();
            Panel3.SuspendLayout();
            Panel9.SuspendLayout();
            SuspendLayout();
            // 
            // PanelMain
            // 
            PanelMain.Controls.Add(Panel6);
            PanelMain.Controls.Add(Panel5);
            PanelMain.Name = "PanelMain";
            resources.ApplyResources(PanelMain, "PanelMain");
            // 
            // Panel6
            // 
            Panel6.Controls.Add(Panel4);
            Panel6.Controls.Add(Panel3);
            Panel6.Name = "Panel6";
            resources.ApplyResources(Panel6, "Panel6");
            // 
            // Panel4
            // 
            Panel4.Controls.Add(SqlTreeView1);
            Panel4.Controls.Add(Panel8);
            Panel4.Name = "Panel4";
            resources.ApplyResources(Panel4, "Panel4");
            // 
            // SqlTreeView1
            // 
            SqlTreeView1.Application = null;
            SqlTreeView1.CheckParentsChildren = true;
            SqlTreeView1.Connection = null;
            resources.ApplyResources(SqlTreeView1, "SqlTreeView1");
            SqlTreeView1.Document = null;
            SqlTreeView1.Name = "SqlTreeView1";
            SqlTreeView1.ReloadMetaTablesBeforeRefresh = false;
            SqlTreeView1.SelectedGroup = null;
            SqlTreeView1.SelectedTreeItem = null;
            SqlTreeView1.ShowDefaultContextMenu = true;
            SqlTreeView1.ShowDefaultSearchMenu = true;
            SqlTreeView1.ShowWhereClauses = false;
            SqlTreeView1.UserRelevant = false;
            // 
            // Panel8
            // 
            Panel8.Controls.Add(LabelMenus);
            Panel8.Name = "Panel8";
            resources.ApplyResources(Panel8, "Panel8");
            // 
            // LabelMenus
            // 
            resources.ApplyResources(LabelMenus, "LabelMenus");
            LabelMenus.Name = "LabelMenus";
            // 
            // Panel3
            // 
            Panel3.Controls.Add(TreeDefinition);
            Panel3.Controls.Add(Panel9);
            Panel3.Name = "Panel3";
            resources.ApplyResources(Panel3, "Panel3");
            TreeDefinition.CheckBoxes = true;
            resources.ApplyResources(TreeDefinition, "TreeDefinition");
            TreeDefinition.Name = "TreeDefinition";
            TreeDefinition.SelectedNode = null;
            // 
            // Panel9
            // 
            Panel9.Controls.Add(LabelDef);
            Panel9.Controls.Add(ButtonInfo);
            Panel9.Name = "Panel9";
            resources.ApplyResources(Panel9, "Panel9");
            // 
            // LabelDef
            // 
            resources.ApplyResources(LabelDef, "LabelDef");
            LabelDef.Name = "LabelDef";
            // 
            // ButtonInfo
            // 
            resources.ApplyResources(ButtonInfo, "ButtonInfo");
            ButtonInfo.Name = "ButtonInfo";
            // 
            // Panel5
            // 
            resources.ApplyResources(Panel5, "Panel5");
            Panel5.Name = "Panel5";
            // 
            // NotifyIcon1
            // 
            resources.ApplyResources(NotifyIcon1, "NotifyIcon1");
            // 
            // DocMenuNodesControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new global::System.Drawing.SizeF(96.0F, 96.0F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            Controls.Add(PanelMain);
            Name = "DocMenuNodesControl";
            PanelMain.ResumeLayout(false);
            Panel6.ResumeLayout(false);
            Panel4.ResumeLayout(false);
            Panel8.ResumeLayout(false);
            Panel8.PerformLayout();
            Panel3.ResumeLayout(false);
            Panel9.ResumeLayout(false);
            Panel9.PerformLayout();
            ResumeLayout(false);
        }

        internal virtual global::System.Windows.Forms.Panel PanelMain
        {
            get
            {
                return _PanelMain;
            }

            // Synchronized takes a lock on the control instance, so concurrent assignments of this
            // property run one at a time.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PanelMain = value;
            }
        }

        private global::System.Windows.Forms.Panel _PanelMain;
        internal virtual global::System.Windows.Forms.Panel Panel6
        {
            get
            {
                return _Panel6;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel6 = value;
            }
        }

        private global::System.Windows.Forms.Panel _Panel6;
        internal virtual global::System.Windows.Forms.Panel Panel4
        {
            get
            {
                return _Panel4;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel4 = value;
            }
        }

        private global::System.Windows.Forms.Panel _Panel4;
        internal virtual global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView SqlTreeView1
        {
            get
            {
                return _SqlTreeView1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // A new delegate is built on every assignment, but removing it still detaches the
                // earlier one, because delegates with the same target and method compare equal.
                // The handler therefore follows whichever tree view is assigned, and assigning
                // null just unhooks the old one.
                var eventHandler = new global::System.Windows.Forms.TreeViewEventHandler(SqlTreeView1_AfterSelect);
                if (_SqlTreeView1 is not null)
                {
                    _SqlTreeView1.AfterSelect -= eventHandler;
                }

                _SqlTreeView1 = value;
                if (_SqlTreeView1 is not null)
                {
                    _SqlTreeView1.AfterSelect += eventHandler;
                }
            }
        }

        private global::Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView _SqlTreeView1;
        internal virtual global::System.Windows.Forms.Label LabelMenus
        {
            get
            {
                return _LabelMenus;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelMenus = value;
            }
        }

        private global::System.Windows.Forms.Label _LabelMenus;
        internal virtual global::System.Windows.Forms.Panel Panel3
        {
            get
            {
                return _Panel3;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel3 = value;
            }
        }

        private global::System.Windows.Forms.Panel _Panel3;
        internal virtual global::Autodesk.Map.IM.Forms.Desktop.Controls.TreeView TreeDefinition
        {
            get
            {
                return _TreeDefinition;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _TreeDefinition = value;
            }
        }

        private global::Autodesk.Map.IM.Forms.Desktop.Controls.TreeView _TreeDefinition;
        internal virtual global::System.Windows.Forms.Label LabelDef
        {
            get
            {
                return _LabelDef;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _LabelDef = value;
            }
        }

        private global::System.Windows.Forms.Label _LabelDef;
        internal virtual global::System.Windows.Forms.Button ButtonInfo
        {
            get
            {
                return _ButtonInfo;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Same swap pattern as SqlTreeView1: Click is moved from the old button to the new
                // one, and null only detaches.
                var eventHandler = new global::System.EventHandler(ButtonInfo_Click);
                if (_ButtonInfo is not null)
                {
                    _ButtonInfo.Click -= eventHandler;
                }

                _ButtonInfo = value;
                if (_ButtonInfo is not null)
                {
                    _ButtonInfo.Click += eventHandler;
                }
            }
        }

        private global::System.Windows.Forms.Button _ButtonInfo;
        internal virtual global::System.Windows.Forms.Panel Panel5
        {
            get
            {
                return _Panel5;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel5 = value;
            }
        }

        private global::System.Windows.Forms.Panel _Panel5;
        internal virtual global::System.Windows.Forms.Panel Panel8
        {
            get
            {
                return _Panel8;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel8 = value;
            }
        }

        private global::System.Windows.Forms.Panel _Panel8;
        internal virtual global::System.Windows.Forms.Panel Panel9
        {
            get
            {
                return _Panel9;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel9 = value;
            }
        }

        private global::System.Windows.Forms.Panel _Panel9;
        internal virtual global::System.Windows.Forms.NotifyIcon NotifyIcon1
        {
            get
            {
                return _NotifyIcon1;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _NotifyIcon1 = value;
            }
        }

        private global::System.Windows.Forms.NotifyIcon _NotifyIcon1;
        /// <summary>
        /// Set by the host; every query, the record reader and writer, and Application go through
        /// it.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.Document mDocument;

        /// <summary>
        /// Hidden keeps the designer from writing this runtime-only value into InitializeComponent.
        /// </summary>
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public global::Autodesk.Map.IM.Forms.Document Document
        {
            get
            {
                return mDocument;
            }

            set
            {
                mDocument = value;
            }
        }

        /// <summary>
        /// Read through Document, so it throws a NullReferenceException while Document is unset.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return Document.ApplicationObject;
            }
        }

        // Class member definitions
        private global::Autodesk.Map.IM.Data.Sys.UserGroup mUserGroup = null;
        /// <summary>
        /// Makes Init run its one-time setup only on the first UserGroup assignment.
        /// </summary>
        private bool mIsInited = false;
        /// <summary>
        /// Used as a set: key and value are both "node&lt;-&gt;menu item", e.g.
        /// "Pipes|29&lt;-&gt;mnuDelete". An entry means the current group has a filter row for that
        /// item, so it is shown unchecked.
        /// </summary>
        private global::System.Collections.Hashtable mUncheckedList = new global::System.Collections.Hashtable();
        /// <summary>
        /// Receives the check and uncheck items in Init.
        /// </summary>
        private global::System.Windows.Forms.ContextMenuStrip mContextMenu = new global::System.Windows.Forms.ContextMenuStrip();

        private global::System.Windows.Forms.ToolStripMenuItem mCheckAll
        {
            get
            {
                return _mCheckAll;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _mCheckAll = value;
            }
        }

        private global::System.Windows.Forms.ToolStripMenuItem _mCheckAll;

        private global::System.Windows.Forms.ToolStripMenuItem mUnCheckAll
        {
            get
            {
                return _mUnCheckAll;
            }

            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _mUnCheckAll = value;
            }
        }

        private global::System.Windows.Forms.ToolStripMenuItem _mUnCheckAll;

        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public global::Autodesk.Map.IM.Data.Sys.UserGroup UserGroup
        {
            get
            {
                return mUserGroup;
            }

            // Every assignment reloads the filter set and the trees; Init does its setup only the
            // first time.
            set
            {
                mUserGroup = value;
                Init();
                RefreshData();
            }
        }

        private void Init()
        {
            if (!mIsInited)
            {
                // Subscribing inside the flag guard keeps AfterCheck from being attached twice,
                // which would write each change twice.
                TreeDefinition.Control.Desktop.AfterCheck += TreeDefinition_AfterCheck;
                mIsInited = true;
                // Settings for the left tree: its own context menu is off, and HideSelection is
                // false so the chosen node stays highlighted while focus is on the right tree.
                SqlTreeView1.ShowDefaultContextMenu = false;
                SqlTreeView1.Application = Application;
                SqlTreeView1.Document = Document;
                SqlTreeView1.HideSelection = false;
                // Copies the connection's tree explorer definitions, so the left tree shows the
                // same trees as the explorer.
                foreach (var l_Definition in Document.Connection.TreeExplorer.Definitions)
                    SqlTreeView1.Definitions.Add(l_Definition);
                SqlTreeView1.RefreshTree();
                // Stays hidden until DoRefreshData has a group to show.
                PanelMain.Visible = false;
                mUnCheckAll.Text = My.Resources.Resources.sUnCheckChildren;
                mCheckAll.Text = My.Resources.Resources.sCheckChildren;
                mContextMenu.Items.Add(mCheckAll);
                mContextMenu.Items.Add(mUnCheckAll);
            }
        }

        private void RefreshData()
        {
            // Basic runs the reload directly. Other products wrap it in a StatusForm with a
            // progress bar and no cancel button. DoJobInGuiThread keeps the job on the UI thread,
            // which it needs because DoRefreshData changes controls.
            if (global::Autodesk.Map.IM.Config.Product.Basic != global::Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                var status = new global::Autodesk.Map.IM.Forms.Desktop.StatusForm<global::Autodesk.Map.IM.Data.Util.ObjectContainer>(RefreshDataBackgroundJob);
                status.Type = global::Autodesk.Map.IM.Forms.Desktop.ProgressBarType.ProgressBar;
                status.CancelButtonEnabled = false;
                status.CancelButtonVisible = false;
                status.DoJobInGuiThread = true;
                status.ShowAndStartJobInGuiThread();
            }
            else
            {
                DoRefreshData();
            }
        }

        /// <summary>
        /// Matches the StatusForm job delegate. It sets the status text and ignores the parameters.
        /// </summary>
        private void RefreshDataBackgroundJob(global::Autodesk.Map.IM.Data.Util.IStatusDisplay status, params global::Autodesk.Map.IM.Data.Util.ObjectContainer[] parameters)
        {
            status.Status = My.Resources.Resources.Loading;
            DoRefreshData();
        }

        private void DoRefreshData()
        {
            PanelMain.Visible = true;

            // Gets the defines for the selected group
            mUncheckedList.Clear();
            // The set is cleared first so keys from the previously shown group do not carry over.
            string l_key;
            var l_RecordReader = new global::Autodesk.Map.IM.Data.Tools.RecordReader(Document.Connection);
            l_RecordReader.Open("select node_name, menu_item_name from TB_GN_MENU_NODE_FILTER where USERGROUP_ID='" + UserGroup.ID.ToString() + "'");
            while (l_RecordReader.Read())
            {
                // Built in the same "node<->menu item" form as in AfterCheck and LoadChilds, so
                // lookups match.
                l_key = l_RecordReader.StrValue("node_Name") + "<->" + l_RecordReader.StrValue("menu_item_name");
                if (!mUncheckedList.ContainsKey(l_key))
                    mUncheckedList.Add(l_key, l_key);
            }

            l_RecordReader.Close();

            // Empties the right tree before the left selection is reset.
            TreeDefinition.Nodes.Clear();
            // Moving the selection to the root, then to its first child, then back to the root
            // changes it each time, so AfterSelect runs against the new filter set. It ends on the
            // root, which fills the right tree only when the root's name is not "Root". This needs
            // the root to have at least one child.
            SqlTreeView1.SelectedNode = SqlTreeView1.RootNode;
            SqlTreeView1.SelectedNode = SqlTreeView1.RootNode.Nodes[0];
            SqlTreeView1.SelectedNode = SqlTreeView1.RootNode;
        }

        private void TreeDefinition_AfterCheck(object sender, global::System.Windows.Forms.TreeViewEventArgs e)
        {
            // Maps the Windows Forms node in the event to the library node that carries the
            // NODE_NAME and MENU_ITEM_NAME entries.
            var tn = TreeDefinition.Control.GetNode(e.Node);
            string key;
            var node_name = tn.Data["NODE_NAME"].ToString();
            var menuitem_name = tn.Data["MENU_ITEM_NAME"].ToString();
            key = node_name + "<->" + menuitem_name;
            // don't allow to change this node
            if (UserGroup.Name.ToUpper() != "ADMIN" || key != "Root|29<->Autodesk.Map.IM.Forms.Basis.BasisDocument/mnuProperies")
            {
                // Checked means enabled, which is stored as the absence of a filter row.
                if (e.Node.Checked)
                {
                    // Enable
                    var sqlStmt = "DELETE FROM TB_GN_MENU_NODE_FILTER WHERE USERGROUP_ID='" + UserGroup.ID.ToString() + "' and NODE_NAME='" + node_name.Replace("'", "''") + "' and MENU_ITEM_NAME='" + menuitem_name.Replace("'", "''") + "'";
                    // The names have single quotes doubled when the statement is built, so a name
                    // like a'b stays inside its SQL literal.
                    Document.ConnectionTools.Execute(sqlStmt);
                    // The check keeps Remove from being called for a key the set lacks.
                    if (mUncheckedList.ContainsKey(key))
                        mUncheckedList.Remove(key);
                }
                else
                {
                    // Disable
                    var l_RecordWriter = new global::Autodesk.Map.IM.Data.Tools.RecordWriter(Document.Connection, "TB_GN_MENU_NODE_FILTER");
                    // Unchecked means disabled: one filter row is inserted with a fresh GUID as
                    // its ID.
                    l_RecordWriter.Clear();
                    l_RecordWriter.Write("ID", System.Guid.NewGuid().ToString());
                    l_RecordWriter.Write("USERGROUP_ID", UserGroup.ID.ToString());
                    l_RecordWriter.Write("NODE_NAME", node_name);
                    l_RecordWriter.Write("MENU_ITEM_NAME", menuitem_name);
                    l_RecordWriter.Insert();
                    // Guards against adding a key twice, for example when the item already had a
                    // row.
                    if (!mUncheckedList.ContainsKey(key))
                        mUncheckedList.Add(key, key);
                }
            }
        }

        public void Save()
        {
        }

        /// <summary>
        /// Shows the title and the internal name (node name and menu item name, as stored in
        /// TB_GN_MENU_NODE_FILTER) of the entry selected in the right-hand tree.
        /// </summary>
        private void ButtonInfo_Click(object sender, global::System.EventArgs e)
        {
            var tn = TreeDefinition.SelectedNode;
            // With nothing selected, the button does nothing.
            if (tn is not null)
            {
                global::Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.InfoForCurrentItem + "\r\n\r\n" + My.Resources.Resources.Title + "\r\n  " + tn.Text + "\r\n\r\n" + My.Resources.Resources.InternalName + "\r\n  " + tn.Data["NODE_NAME"] + "\r\n  " + tn.Data["MENU_ITEM_NAME"], global::Microsoft.VisualBasic.MsgBoxStyle.Information, My.Resources.Resources.Information);
            }
        }

        private void SqlTreeView1_AfterSelect(object sender, global::System.Windows.Forms.TreeViewEventArgs e)
        {
            var selectedItem = SqlTreeView1.SelectedTreeItem;
            // Falls back to Caption when Name is null or empty, and to "" when both are missing.
            string id, name = selectedItem.Name ?? "";
            if (name == "")
                name = selectedItem.Caption ?? "";
            id = name;
            // Appends every node type ID, e.g. name "Pipes" with types 29 and 31 gives id
            // "Pipes|29|31". This id is the NODE_NAME stored for every item below.
            foreach (global::Autodesk.Map.IM.Data.Explorer.TreeNodeType nodeType in selectedItem.NodeTypes)
                id = id + "|" + nodeType.ID;
            TreeDefinition.Nodes.Clear();
            // Repaints so the emptied tree shows even when nothing is reloaded.
            TreeDefinition.Refresh();
            // The root node gets no menu items. For any other node, the items of each node type go
            // into the same top-level collection under the same id.
            if (name != "Root")
            {
                foreach (global::Autodesk.Map.IM.Data.Explorer.TreeNodeType nodeType in selectedItem.NodeTypes)
                    LoadChilds(TreeDefinition.Nodes, id, nodeType.Name);
                TreeDefinition.Refresh();
            }
        }

        private void LoadChilds(global::Autodesk.Map.IM.Forms.TreeNodes nodes, string nodeName, string typeName)
        {
            var l_RecordReader = new global::Autodesk.Map.IM.Data.Tools.RecordReader(Document.Connection);
            // The match ignores case because both sides are upper-cased, and quotes in the type
            // name are doubled for the literal.
            l_RecordReader.Open("select * from tb_gn_menu_item where upper(parent)='" + typeName.ToUpper().Replace("'", "''") + "'");
            while (l_RecordReader.Read())
            {
                string s = l_RecordReader.StrValue("name");
                // Keeps only the last segment of the item name, e.g. "Doc|Sub|mnuEdit" gives
                // "mnuEdit". This short name is what the filter table stores.
                string[] sa = s.Split('|');
                s = sa[sa.Length - 1];
                var tn = new global::Autodesk.Map.IM.Forms.TreeNode();
                tn.Text = l_RecordReader.StrValue("Caption");
                // Checked unless the group has a filter row for this node and item.
                tn.Checked = !mUncheckedList.ContainsKey(nodeName + "<->" + s);
                tn.PictureFile = "Attribute.ico";
                tn.Clickable = true;
                tn.Data.Add("NODE_NAME", nodeName);
                tn.Data.Add("MENU_ITEM_NAME", s);
                nodes.Add(tn);
                // Recursion uses the full, unsplit name as the parent, so submenu items nest under
                // their menu. The depth is limited only by the data.
                LoadChilds(tn.Nodes, nodeName, l_RecordReader.StrValue("Name"));
            }

            // Each level closes its own reader after its child levels have finished.
            l_RecordReader.Close();
        }
    }
}
