/*
 * A user control that shows, for one user group, every document toolbar bar except the main admin
 * bar as a checkable tree of its items, and records the unchecked ones as filter entries. Document
 * must be assigned before UserGroup, because setting UserGroup runs Init and then RefreshData,
 * which loads the group's filters into mActualFilters through DocumentToolbarFilterUtil and
 * rebuilds the tree from the database. Tree_AfterCheck keeps mActualFilters in step with every
 * check change. A user's check change cascades to all descendants and then writes the whole filter
 * set back through Save.
 */
using Button = System.Windows.Forms.Button;
using Document = Autodesk.Map.IM.Forms.Document;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.ImageResources.Tiff;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.GroupAdmin
{
    [DesignerGenerated()]
    internal class DocToolBarControl : UserControl
    {

        // Das обозначение переопределяет метод Dispose, чтобы очистить список компонентов.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The tree's image list is obtained from TiffImageListProvider in Init rather than
                // created among this control's components, so it is detached here before the base
                // disposal.
                TreeShow.ImageList = null;
                if (components is object)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        // Является обязательной для конструктора форм", поэтому не удаляйте ее.
        private System.ComponentModel.IContainer components;

        // Примечание: следующая процедура является обязательной для конструктора Windows,
        // Не изменяйте ее с помощью конструктора Windows.
        // Для программного изменения нужно, чтобы изменения были внесены в конструкторе Windows.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DocToolBarControl));
            LabelCurrentUserGroup = new Label();
            PanelMain = new Panel();
            TreeShow = new TreeView();
            PanelButtons = new Panel();
            Panel1 = new Panel();
            ButtonInfo = new Button();
            PanelMain.SuspendLayout();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // LabelCurrentUserGroup
            // 
            resources.ApplyResources(LabelCurrentUserGroup, "LabelCurrentUserGroup");
            LabelCurrentUserGroup.Name = "LabelCurrentUserGroup";
            // 
            // PanelMain
            // 
            PanelMain.Controls.Add(TreeShow);
            PanelMain.Controls.Add(PanelButtons);
            PanelMain.Controls.Add(Panel1);
            resources.ApplyResources(PanelMain, "PanelMain");
            PanelMain.Name = "PanelMain";
            // 
            // TreeShow
            // 
            resources.ApplyResources(TreeShow, "TreeShow");
            TreeShow.ItemHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(18);
            TreeShow.Name = "TreeShow";
            // 
            // PanelButtons
            // 
            resources.ApplyResources(PanelButtons, "PanelButtons");
            PanelButtons.Name = "PanelButtons";
            // 
            // Panel1
            // 
            Panel1.Controls.Add(ButtonInfo);
            Panel1.Controls.Add(LabelCurrentUserGroup);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            // 
            // ButtonInfo
            // 
            resources.ApplyResources(ButtonInfo, "ButtonInfo");
            ButtonInfo.Name = "ButtonInfo";
            // 
            // DocToolBarControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleDimensions = new SizeF(96.0f, 96.0f);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(PanelMain);
            Name = "DocToolBarControl";
            PanelMain.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            Panel1.PerformLayout();
            ResumeLayout(false);
        }

        internal virtual Label LabelCurrentUserGroup { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Panel PanelMain { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        private TreeView _TreeShow;

        internal virtual TreeView TreeShow
        {
            get
            {
                return _TreeShow;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Assigning a tree moves the AfterCheck and MouseUp handlers from the old instance
                // to the new one, so the assignment in InitializeComponent is what wires them;
                // TreeMenus_AfterCheck is attached separately by RefreshData.
                TreeViewEventHandler AfterCheckEventHandler = Tree_AfterCheck;
                MouseEventHandler MouseUpEventHandler = Tree_MouseUp;
                if (_TreeShow is not null)
                {
                    _TreeShow.AfterCheck -= AfterCheckEventHandler;
                    _TreeShow.MouseUp -= MouseUpEventHandler;
                }

                _TreeShow = value;
                if (_TreeShow is not null)
                {
                    _TreeShow.AfterCheck += AfterCheckEventHandler;
                    _TreeShow.MouseUp += MouseUpEventHandler;
                }
            }
        }

        internal virtual Panel PanelButtons { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Panel Panel1 { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        private Button _ButtonInfo;

        internal virtual Button ButtonInfo
        {
            get
            {
                return _ButtonInfo;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The Click handler follows whichever button is assigned, in the same way as for
                // TreeShow.
                EventHandler ClickEventHandler = ButtonInfo_Click;
                if (_ButtonInfo is not null)
                {
                    _ButtonInfo.Click -= ClickEventHandler;
                }
                _ButtonInfo = value;
                if (_ButtonInfo is not null)
                {
                    _ButtonInfo.Click += ClickEventHandler;
                }
            }
        }


        /// <summary>
        /// The menu items are created before InitializeComponent, and assigning them through their
        /// properties hooks their Click handlers. mInitalClick starts true so the first user check
        /// is treated as an outermost one.
        /// </summary>
        public DocToolBarControl()
        {
            mUserGroup = null;
            mIsInited = false;
            mFilterUtil = new DocumentToolbarFilterUtil();
            mActualFilters = new Hashtable();
            mContextMenu = new ContextMenuStrip();
            mCheckAll = new ToolStripMenuItem();
            mUnCheckAll = new ToolStripMenuItem();
            mInitalClick = true;
            InitializeComponent();
        }

        private Document mDocument;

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
        /// Only valid once Document has been assigned.
        /// </summary>
        private Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return Document.ApplicationObject;
            }
        }

        private UserGroup mUserGroup;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UserGroup UserGroup
        {
            get
            {
                return mUserGroup;
            }
            set
            {
                // Order matters: Init must give the tree its image list and check boxes before
                // RefreshData fills it. Each assignment, even of the same group, reloads the
                // filters and rebuilds the tree.
                mUserGroup = value;
                Init();
                RefreshData();
            }
        }

        private bool mIsInited;
        /// <summary>
        /// Guarded by mIsInited so the menu items are added to the context menu only once, however
        /// often UserGroup is assigned; mIsInited also enables Save.
        /// </summary>
        private void Init()
        {
            if (!mIsInited)
            {
                mIsInited = true;
                {
                    var withBlock = mUnCheckAll;
                    withBlock.Text = GroupAdmin.My.Resources.Resources.sUnCheckChildren;
                }

                {
                    var withBlock = mCheckAll;
                    withBlock.Text = GroupAdmin.My.Resources.Resources.sCheckChildren;
                }

                mContextMenu.Items.Add(mCheckAll);
                mContextMenu.Items.Add(mUnCheckAll);
                TreeShow.ImageList = TiffImageListProvider.GetImageList(false);
                TreeShow.CheckBoxes = true;
            }
        }

        private DocumentToolbarFilterUtil mFilterUtil;
        /// <summary>
        /// Keyed by bar id as a long; each value is a Hashtable whose keys and values are both the
        /// names of that bar's unchecked items, with ROOT standing for the bar node itself.
        /// </summary>
        private Hashtable mActualFilters;
        private void RefreshData()
        {
            // While the tree is rebuilt, setting each node's Checked must not cascade to children
            // or call Save, so the cascading handler is detached here and reattached below; the
            // removal also keeps it from being attached twice on repeated reloads.
            TreeShow.AfterCheck -= TreeMenus_AfterCheck;
            // The load runs behind an endless-bar status form without a cancel button, but the job
            // still runs on the GUI thread (this version has no MapCentral product, whose direct load is dropped).
            var statusForm = new StatusForm<ObjectContainer>(new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<ObjectContainer>(RefreshDataBackgroundJob))
            {
                Type = ProgressBarType.ContinuousProgressBar,
                CancelButtonEnabled = false,
                CancelButtonVisible = false,
                DoJobInGuiThread = true
            };
            statusForm.ShowAndStartJobInGuiThread();

            TreeShow.AfterCheck += TreeMenus_AfterCheck;
        }

        private void RefreshDataBackgroundJob(IStatusDisplay status, params ObjectContainer[] parameters)
        {
            status.Status = GroupAdmin.My.Resources.Resources.Loading;
            // Filters must be loaded before LoadTree, which reads them to set each node's check
            // state.
            mFilterUtil.LoadFilter(Document.Connection, mActualFilters, UserGroup.ID.ToString());
            LoadTree();
        }

        public void Save()
        {
            // Nothing is written before a user group has been assigned. SaveFilter replaces all
            // stored rows for the group, so every call writes the complete current state.
            if (mIsInited)
            {
                mFilterUtil.SaveFilter(Document.Connection, mActualFilters, UserGroup.ID.ToString());
            }
        }

        private void LoadTree()
        {
            var reader = new Data.Tools.RecordReader(Document.Connection);
            TreeShow.Nodes.Clear();

            reader.Open("select * from tb_gn_DOCUMENT_bar order by name");
            while (reader.Read())
            {
                // NAME is upper-cased before the ordinal comparison, so the main admin bar is
                // skipped whatever its stored case.
                string barType = reader.StrValue("NAME").ToUpper();
                if (string.CompareOrdinal(barType, "AUTODESK.MAP.IM.FORMS.DOCUMENTTOOLBARTYPE.MAINADMIN") != 0)
                {
                    long id = reader.LngValue("id");
                    string caption = reader.StrValue("caption");
                    TreeNode node = TreeShow.Nodes.Add(caption);
                    // The tag holds the bar id zero-padded to ten digits, then '#', then the item
                    // name; id 42 gives "0000000042#ROOT". It is set before Checked because
                    // changing Checked raises Tree_AfterCheck, which parses the tag by position.
                    node.Tag = Strings.Format(id, "0000000000") + "#ROOT";
                    node.ImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.folder_create);
                    node.SelectedImageIndex = node.ImageIndex;
                    Hashtable filter;
                    if (mActualFilters.ContainsKey(id))
                    {
                        filter = (Hashtable)mActualFilters[id];
                    }
                    else
                    {
                        filter = new Hashtable();
                    }

                    // A bar is checked unless ROOT is among its filtered names; a bar without an
                    // entry in mActualFilters gets an empty table, so it and all its items start
                    // checked.
                    node.Checked = !filter.ContainsKey("ROOT");
                    LoadChilds(node, filter);
                }
            }

            reader.Close();
        }

        private void LoadChilds(TreeNode node, Hashtable filter)
        {
            var reader = new Data.Tools.RecordReader(Document.Connection);
            // The first ten characters are the bar id and the text from position 12 on is this
            // node's item name: "0000000042#File" gives id "0000000042" and parentName "File".
            string id = Strings.Left(Conversions.ToString(node.Tag), 10);
            string parentName = Strings.Mid(Conversions.ToString(node.Tag), 12);
            // Under a bar node the children are the items with no parent; deeper down they are the
            // items whose parent_name equals this node's name. Single quotes in the name are
            // doubled so it stays one SQL string literal.
            if ((string.Compare(parentName, "", false) == 0) | (string.Compare(parentName, "ROOT", false) == 0))
            {
                parentName = " is null";
            }
            else
            {
                parentName = " = '" + parentName.Replace("'", "''") + "'";
            }

            reader.Open("select * from tb_gn_DOCUMENT_bar_item where parent_name " + parentName + " and bar_id=" + id + " order by caption");
            TreeNode childNode;
            string name;
            while (reader.Read())
            {
                name = reader.StrValue("Name");
                childNode = node.Nodes.Add(reader.StrValue("Caption"));
                // Children reuse the bar's ten-digit id with their own name, so every node of one
                // bar reads and writes the same filter table.
                childNode.Tag = id + "#" + name;
                childNode.Checked = !filter.ContainsKey(name);
                childNode.ImageIndex = TiffImageListProvider.GetImageIndex(reader.StrValue("picturefile"));
                // Image indices 0 and 1 are replaced by the folder image.
                if ((childNode.ImageIndex == 0) | (childNode.ImageIndex == 1))
                {
                    childNode.ImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.folder_create);
                }

                childNode.SelectedImageIndex = childNode.ImageIndex;
                // Recursion follows the parent_name chain in the table; each level opens its own
                // reader while the caller's reader is still open.
                LoadChilds(childNode, filter);
            }

            reader.Close();
        }

        private void ButtonInfo_Click(object sender, EventArgs e)
        {
            if (TreeShow.SelectedNode is not null)
            {
                string name = Conversions.ToString(TreeShow.SelectedNode.Tag);
                string value = "";
                string internalName = "";
                string assemblyInformation = "";
                // The tag is split at '#' and the remainder at '/'; value is then matched
                // case-insensitively against each plug-in's namespace and class name, and the
                // first match adds assembly, company and author lines to the message.
                Autodesk.Map.IM.Forms.Tools.StrSplit(ref name, ref value, "#");
                Autodesk.Map.IM.Forms.Tools.StrSplit(ref value, ref internalName, "/");
                foreach (PlugIn plugIn in Document.PlugIns)
                {
                    if ((string.Compare(((plugIn.ClassNamespace.ToUpper() + ".") + plugIn.ClassName.ToUpper()), value.ToUpper(), false) == 0))
                    {
                        assemblyInformation = GroupAdmin.My.Resources.Resources.Plugin + "\r\n" + "  " + GroupAdmin.My.Resources.Resources.P + plugIn.AssemblyName + "\r\n" + "  " + GroupAdmin.My.Resources.Resources.Company + plugIn.Company + "\r\n" + "  " + GroupAdmin.My.Resources.Resources.Author + plugIn.Author + "\r\n";
                        break;
                    }
                }

                Microsoft.VisualBasic.Interaction.MsgBox(GroupAdmin.My.Resources.Resources.InfoForCurrentItem + "\r\n\r\n" + GroupAdmin.My.Resources.Resources.Title + "\r\n" + "  " + TreeShow.SelectedNode.Text + "\r\n\r\n" + Autodesk.Map.IM.GroupAdmin.My.Resources.Resources.InternalName + "\r\n" + "  " + value + "/" + "\r\n" + "  " + internalName + "\r\n" + "\r\n" + assemblyInformation, MsgBoxStyle.Information, GroupAdmin.My.Resources.Resources.Information);
            }
        }

        private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Val on the first ten characters turns "0000000042" into 42, matching the long keys
            // LoadFilter puts into mActualFilters.
            long id = (long)Math.Round(Conversion.Val(Strings.Left(Conversions.ToString(e.Node.Tag), 10)));
            string name = Strings.Mid(Conversions.ToString(e.Node.Tag), 12);
            Hashtable filter;
            if (mActualFilters.ContainsKey(id))
            {
                filter = (Hashtable)mActualFilters[id];
            }
            else
            {
                // A bar without an entry gets one here, so later saves include it.
                filter = new Hashtable();
                mActualFilters.Add(id, filter);
            }

            // The filter records unchecked names only: checking removes the name and unchecking
            // adds it, and each step is skipped when nothing would change, so a repeated event
            // leaves the table as it is.
            if (e.Node.Checked)
            {
                if (filter.ContainsKey(name))
                {
                    filter.Remove(name);
                }
            }
            else
            {
                // unchecked
                if (!filter.ContainsKey(name))
                {
                    filter.Add(name, name);
                }
            }
        }

        private void Tree_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right click first selects the node under the pointer, because CheckChilds
                // works on SelectedNode; the menu appears only for nodes that have children.
                TreeShow.SelectedNode = TreeShow.GetNodeAt(e.X, e.Y);
                if (TreeShow.SelectedNode is not null)
                {
                    if (TreeShow.SelectedNode.Nodes.Count > 0)
                    {
                        mContextMenu.Show(TreeShow, new Point(e.X, e.Y));
                    }
                }
            }
        }

        private void CheckChilds(bool checkState)
        {
            // Only direct children are set here; each change raises TreeMenus_AfterCheck, which
            // cascades further down and, being an outermost event, calls Save once per changed
            // child.
            foreach (TreeNode checkNode in TreeShow.SelectedNode.Nodes)
                checkNode.Checked = checkState;
        }

        /// <summary>
        /// True while no cascade is running; TreeMenus_AfterCheck clears it for the duration of one
        /// cascade.
        /// </summary>
        private bool mInitalClick;
        private ToolStripMenuItem _mCheckAll;

        private ToolStripMenuItem mCheckAll
        {
            get
            {
                return _mCheckAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler ClickEventHandler = mCheckAll_Click;
                if (_mCheckAll is not null)
                {
                    _mCheckAll.Click -= ClickEventHandler;
                }
                _mCheckAll = value;
                if (_mCheckAll is not null)
                {
                    _mCheckAll.Click += ClickEventHandler;
                }
            }
        }

        private void mUnCheckAll_Click(object sender, EventArgs e)
        {
            CheckChilds(false);
        }

        private void mCheckAll_Click(object sender, EventArgs e)
        {
            CheckChilds(true);
        }

        private ToolStripMenuItem _mUnCheckAll;

        private ToolStripMenuItem mUnCheckAll
        {
            get
            {
                return _mUnCheckAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler ClickEventHandler = mUnCheckAll_Click;
                if (_mUnCheckAll is not null)
                {
                    _mUnCheckAll.Click -= ClickEventHandler;
                }
                _mUnCheckAll = value;
                if (_mUnCheckAll is not null)
                {
                    _mUnCheckAll.Click += ClickEventHandler;
                }
            }
        }

        private ContextMenuStrip mContextMenu;
        private void TreeMenus_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting the children's Checked raises this handler again for each descendant. Only
            // the call that found mInitalClick true saves, after the whole subtree has been
            // updated, so one user click gives one Save.
            var InitalClick = false;
            if (mInitalClick)
            {
                mInitalClick = false;
                InitalClick = true;
            }

            foreach (TreeNode checkNode in e.Node.Nodes)
                checkNode.Checked = e.Node.Checked;
            if (InitalClick)
            {
                mInitalClick = true;
                Save();
            }
        }
    }
}
