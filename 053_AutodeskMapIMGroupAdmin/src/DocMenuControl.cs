/*
 * Shows the menu items read from tb_gn_menu_item as a checkable tree and stores, per user group,
 * which items are unchecked. Assigning UserGroup rebuilds the tree, loads that group's stored
 * filter into mActualFilter and sets each node's check box from it. Checking or unchecking a node
 * copies the state down to its child nodes and saves the filter at once, and Save can also be
 * called from outside. Document must be assigned before UserGroup, because loading and saving use
 * Document.Connection. A right-click context menu checks or unchecks the children of the node
 * under the mouse.
 */
using Document = Autodesk.Map.IM.Forms.Document;
using TreeNode = System.Windows.Forms.TreeNode;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.GroupAdmin
{
    internal partial class DocMenuControl : System.Windows.Forms.UserControl
    {
        public DocMenuControl() : base()
        {
            // The menu items are created before InitializeComponent, and their property setters
            // attach the Click handlers. Their texts are set and they are added to the context
            // menu only in the Load handler.
            this.Load += new EventHandler(DocMenuControl_Load);
            mCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            mUnCheckAll = new System.Windows.Forms.ToolStripMenuItem();

            // Dieser Aufruf ist für den Designer erforderlich.
            InitializeComponent();
        }

        private void DocMenuControl_Load(object sender, System.EventArgs e)
        {
            mUnCheckAll.Text = My.Resources.Resources.UnCheckChildren;
            mCheckAll.Text = My.Resources.Resources.CheckChildren;
            mContextMenu.Items.Add(mCheckAll);
            mContextMenu.Items.Add(mUnCheckAll);
        }

        /// <summary>
        /// Hidden keeps the designer from writing this runtime value into InitializeComponent; the
        /// same holds for UserGroup.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Document Document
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
        /// Throws if Document has not been assigned yet.
        /// </summary>
        private Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return Document.ApplicationObject;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserGroup UserGroup
        {
            get
            {
                return mUserGroup;
            }
            set
            {
                mUserGroup = value;
                RefreshData();
            }
        }

        public void Save()
        {
            // Writes the current check states of the tree as the filter of the current group.
            SaveLastFilter();
        }

        private void RefreshData()
        {

            // AfterCheck is detached while nodes are built and their Checked values are set, so
            // the load does not cascade check states or trigger a Save for every node. It is
            // attached again once the job has finished.
            TreeMenus.AfterCheck -= new TreeViewEventHandler(TreeMenus_AfterCheck);
            // The load runs through an endless-bar status form in the GUI thread, since it touches
            // TreeView nodes (this version has no LocationServer product, whose direct load is dropped).
            StatusForm<ObjectContainer> status = new StatusForm<ObjectContainer>(new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(RefreshDataBackgroundJob))
            {
                Type = ProgressBarType.ContinuousProgressBar,
                CancelButtonEnabled = false,
                CancelButtonVisible = false,
                DoJobInGuiThread = true
            };
            // The job runs in the GUI thread (DoJobInGuiThread), because it creates and changes
            // TreeView nodes, which must happen on the thread that owns the control.
            status.ShowAndStartJobInGuiThread();
            TreeMenus.AfterCheck += new TreeViewEventHandler(TreeMenus_AfterCheck);

        }

        private void RefreshDataBackgroundJob(IStatusDisplay status, params ObjectContainer[] parameters)
        {
            status.Status = My.Resources.Resources.Loading;

            // Order matters: LoadTree builds the nodes first, then the group's filter is loaded
            // into mActualFilter, and only then does LoadFilter set every node's Checked. The
            // check states set inside LoadChilds are therefore overwritten here.
            LoadTree();
            mFilterUtil.LoadTreeMenuFilterDocument(Document.Connection, mActualFilter, mUserGroup.ID.ToString());
            LoadFilter(TreeMenus.Nodes);
        }

        private void SaveLastFilter()
        {
            // The filter is rebuilt from the tree on each save. With no group set it stays empty
            // and nothing is written.
            mActualFilter.Clear();
            if (mUserGroup != null)
            {
                SaveFilter(TreeMenus.Nodes);
                // The user's admin flag is passed along with the connection, the filter and the
                // group ID.
                mFilterUtil.SaveTreeMenuFilterDocument(Document.Connection, mActualFilter, mUserGroup.ID.ToString(),
                                                     Document.ApplicationObject.User.IsAdmin);
            }
        }

        private void LoadTree()
        {
            TreeMenus.ImageList = Autodesk.Map.IM.ImageResources.Tiff.TiffImageListProvider.GetImageList(false);
            TreeMenus.CheckBoxes = true;
            RecordReader rr = new RecordReader(Document.Connection);
            TreeMenus.Nodes.Clear();

            // Only top-level items are read here; LoadChilds fetches the levels below them.
            rr.Open("select * from tb_gn_menu_item where parent is null");
            TreeNode node;
            while (rr.Read())
            {
                string nam = rr.StrValue("Name").ToUpper();
                // The name is compared in upper case, so this entry is skipped whatever its
                // casing.
                if (nam == "AUTODESK.MAP.IM.FORMS.DOCUMENTCONTEXTMENUTYPE.DOCUMENTADMIN") // don't show HTML Settings for Documents - for Catalogs only
                {
                    continue;
                }
                string caption = rr.StrValue("Caption");
                string s;
                // InStr returns 0 when the text is not found, and positions are 1-based. Example:
                // "Foo+Bar.Baz" becomes "Foo (Baz)", "A.B.Menu" becomes "Menu", and "Foo+Bar"
                // becomes "Foo " with an empty suffix.
                if (Strings.InStr(caption, "+") > 0)
                {
                    if (Strings.InStr(caption, ".") > 0)
                    {
                        s = "(" + Strings.Mid(caption, Strings.InStrRev(caption, ".") + 1) + ")";
                    }
                    else
                    {
                        s = "";
                    }
                    caption = Strings.Left(caption, Strings.InStrRev(caption, "+") - 1) + " " + s;
                }
                else
                {
                    if (Strings.InStr(caption, ".") > 0)
                    {
                        caption = Strings.Mid(caption, Strings.InStrRev(caption, ".") + 1);
                    }
                }

                node = TreeMenus.Nodes.Add(caption);
                // The Tag keeps the full item name; it is the key used in mActualFilter and in the
                // Info dialog.
                node.Tag = rr.StrValue("Name");

                // The image is looked up with only the first letter of the display caption left
                // unchanged, e.g. "Foo (Baz)" is looked up as "Foo (baz)".
                caption = caption[0].ToString() + caption.Substring(1).ToLower();
                node.ImageIndex = ImageResources.Tiff.TiffImageListProvider.GetImageIndex(caption);
                // Lookups that return index 0 or 1 are replaced by the btn_empty image.
                if (node.ImageIndex == 0 | node.ImageIndex == 1) node.ImageIndex = ImageResources.Tiff.TiffImageListProvider.GetImageIndex(ImageResources.Tiff.TiffNames.btn_empty);
                node.SelectedImageIndex = node.ImageIndex;

                LoadChilds(node);
            }
            rr.Close();


            // Empty-Nodes entfernen
            ArrayList RemoveList = new ArrayList();
            // Top-level nodes without any children are removed. They are first collected into a
            // separate list because removing nodes from TreeMenus.Nodes during the foreach would
            // invalidate its enumerator.
            foreach (TreeNode item in TreeMenus.Nodes)
            {
                if (item.Nodes.Count == 0)
                {
                    RemoveList.Add(item);
                }
            }
            foreach (TreeNode item in RemoveList)
            {
                TreeMenus.Nodes.Remove(item);
            }
        }

        private void LoadChilds(TreeNode node)
        {
            RecordReader rr = new RecordReader(Document.Connection);
            TreeNode child;
            // One query runs per node, and the recursion follows the depth of the menu tree.
            // Single quotes in the parent name are doubled so the name stays a valid SQL string
            // literal.
            rr.Open("select * from tb_gn_menu_item where parent='" + Convert.ToString(node.Tag).Replace("'", "''") + "'");

            while (rr.Read())
            {
                string nam = rr.StrValue("Name");
                // Unlike the top-level check, this name is compared exactly as stored, case
                // included.
                if (nam == "AUTODESK.MAP.IM.FORMS.DOCUMENTCONTEXTMENUTYPE.DOCUMENT|Autodesk.Map.IM.Forms.NamedMenuItemType.ToolBarsAndFlyIns") continue;

                child = node.Nodes.Add(rr.StrValue("Caption"));
                child.Tag = rr.StrValue("Name");
                // A node is checked when its name is not in the filter; LoadFilter later sets this
                // again from the freshly loaded filter.
                child.Checked = !mActualFilter.ContainsKey(child.Tag);

                child.ImageIndex = ImageResources.Tiff.TiffImageListProvider.GetImageIndex(ImageResources.Tiff.TiffNames.btn_empty);
                child.SelectedImageIndex = child.ImageIndex;

                LoadChilds(child);
            }
            rr.Close();
        }

        /// <summary>
        /// Walks the whole tree depth-first and puts every unchecked node's Tag into mActualFilter
        /// as both key and value. The ContainsKey check skips names that are already present, since
        /// Hashtable.Add throws on a duplicate key.
        /// </summary>
        private void SaveFilter(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (!node.Checked && !mActualFilter.ContainsKey(node.Tag))
                {
                    this.mActualFilter.Add(node.Tag, node.Tag);
                }
                if (node.Nodes.Count > 0)
                {
                    SaveFilter(node.Nodes);
                }
            }
        }

        private void LoadFilter(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                // Sets every node, at every level and the top level included, to checked exactly
                // when its name is absent from the filter.
                node.Checked = !mActualFilter.ContainsKey(node.Tag);
                if (node.Nodes.Count > 0)
                {
                    LoadFilter(node.Nodes);
                }
            }
        }

        private void ButtonInfo_Click(object sender, System.EventArgs e)
        {
            TreeNode sel = this.TreeMenus.SelectedNode;
            if (sel != null)
            {
                // The Tag is passed to StrSplit with "|" and then with "/", giving the three name
                // parts shown in the dialog.
                string MenuItemName = Conversions.ToString(sel.Tag);
                string ClassName = "";
                string Filename = "";
                string AssemblyInfo = "";
                Autodesk.Map.IM.Forms.Tools.StrSplit(ref MenuItemName, ref ClassName, "|");
                Autodesk.Map.IM.Forms.Tools.StrSplit(ref ClassName, ref Filename, "/");
                foreach (PlugIn pi in Document.PlugIns)
                {
                    // The plugin is matched case-insensitively by namespace plus class name, and
                    // the first match wins. Without a match AssemblyInfo stays empty and the
                    // plugin block is left out of the message.
                    if (pi.ClassNamespace.ToUpper() + "." + pi.ClassName.ToUpper() == ClassName.ToUpper())
                    {
                        AssemblyInfo = My.Resources.Resources.Plugin + "\r\n" + "  " + My.Resources.Resources.P + pi.AssemblyName + "\r\n" + "  " + My.Resources.Resources.Company + pi.Company + "\r\n" + "  " + My.Resources.Resources.Author + pi.Author + "\r\n";
                        break;
                    }
                }
                Microsoft.VisualBasic.Interaction.MsgBox(My.Resources.Resources.InfoForCurrentItem + "\r\n" + "\r\n" +
                My.Resources.Resources.Title + "\r\n" +
                "  " + sel.Text + "\r\n" +
                "\r\n" +
                My.Resources.Resources.InternalName + "\r\n" +
                "  " + MenuItemName + "\r\n" +
                "  " + ClassName + "\r\n" +
                "  " + Filename + "\r\n" +
                "\r\n" +
                AssemblyInfo, MsgBoxStyle.Information, My.Resources.Resources.Information);
            }

        }

        private void TreeMenus_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right) // right mouse
            {
                // The node under the cursor is selected first, so CheckChilds acts on that node.
                // The menu appears only for nodes that have children.
                this.TreeMenus.SelectedNode = this.TreeMenus.GetNodeAt(e.X, e.Y);
                if ((this.TreeMenus.SelectedNode != null) && this.TreeMenus.SelectedNode.Nodes.Count > 0)
                {

                    mContextMenu.Show(this.TreeMenus, new System.Drawing.Point(e.X, e.Y));
                }
            }
        }

        #region Control

        private System.Windows.Forms.ToolStripMenuItem mCheckAll
        {
            get
            {
                return this._mCheckAll;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = new EventHandler(this.mCheckAll_Click);
                if (this._mCheckAll != null)
                {
                    this._mCheckAll.Click -= value_Click;
                }
                this._mCheckAll = value;
                if (this._mCheckAll != null)
                {
                    this._mCheckAll.Click += value_Click;
                }
            }
        }
        private System.Windows.Forms.ToolStripMenuItem _mCheckAll;

        private System.Windows.Forms.ToolStripMenuItem mUnCheckAll
        {
            get
            {
                return this._mUnCheckAll;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler value_Click = new EventHandler(this.mUnCheckAll_Click);
                if (this._mUnCheckAll != null)
                {
                    this._mUnCheckAll.Click -= value_Click;
                }
                this._mUnCheckAll = value;
                if (this._mUnCheckAll != null)
                {
                    this._mUnCheckAll.Click += value_Click;
                }
            }
        }
        private System.Windows.Forms.ToolStripMenuItem _mUnCheckAll;

        private Autodesk.Map.IM.Forms.Document mDocument;
        private Autodesk.Map.IM.Data.Sys.UserGroup mUserGroup = null;
        /// <summary>
        /// Holds the names (node Tags) of unchecked menu items, each stored as both key and value.
        /// </summary>
        private Hashtable mActualFilter = new Hashtable();
        private TreeMenuFilterUtil mFilterUtil = new TreeMenuFilterUtil();
        private System.Windows.Forms.ContextMenuStrip mContextMenu = new System.Windows.Forms.ContextMenuStrip();
        /// <summary>
        /// Set to true while no AfterCheck event is being handled; TreeMenus_AfterCheck uses it to
        /// tell the first event of a cascade from the nested ones.
        /// </summary>
        private bool mInitalClick = true;

        private void mCheckAll_Click(object sender, System.EventArgs e)
        {
            CheckChilds(true);
        }

        private void mUnCheckAll_Click(object sender, System.EventArgs e)
        {
            CheckChilds(false);
        }

        /// <summary>
        /// Only the direct children are set here. Each assignment raises AfterCheck, which passes
        /// the state on to deeper levels and saves.
        /// </summary>
        private void CheckChilds(bool checkState)
        {
            foreach (TreeNode node in TreeMenus.SelectedNode.Nodes)
            {
                node.Checked = checkState;
            }
        }

        private void TreeMenus_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // Setting the children's Checked below raises nested AfterCheck events. Only the
            // outermost event finds mInitalClick true, so it clears the flag, and the nested
            // events neither reset it nor save. Example: checking a node with two children that
            // each have one child raises five events in total but runs Save once, after the whole
            // subtree has been updated.
            bool doSave = false;
            if (mInitalClick)
            {
                mInitalClick = false;
                doSave = true;
            }
            foreach (TreeNode node in e.Node.Nodes)
            {
                node.Checked = e.Node.Checked;
            }
            if (doSave)
            {
                mInitalClick = true;
                Save();
            }

        }
        #endregion
    }
}
