using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site;
namespace Autodesk.Gis.UI.StyleEditor
{
    public class SymbolLibrarySelector : Form
    {
        /// <summary>
        /// Set only by OnOK, from the current folder path, a separating slash and the typed name
        /// with ".SymbolLibrary" appended.
        /// </summary>
        public string ResourceUrl { get; private set; }
        /// <summary>
        /// Called in the constructor to give the native list and tree windows the "EXPLORER" visual
        /// style.
        /// </summary>
        [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
        public extern static int SetWindowTheme(IntPtr hWnd, string pszSubAppName, string pszSubIdList);
        private IStyleEditorContext context;
        private FolderInfo current;
        /// <summary>
        /// Stays index-for-index with lvResourse.Items: symbol library infos first, then
        /// FolderInfos. The list's selection and double-click handlers use a ListView index to read
        /// from it.
        /// </summary>
        private ArrayList resourceList = new ArrayList();
        private List<FolderInfo> histroy = new List<FolderInfo>();
        /// <summary>
        /// Navigation stacks: the last entry of each is the most recent. Back holds folders left by
        /// navigation, and forward holds folders left by going back.
        /// </summary>
        private List<FolderInfo> back = new List<FolderInfo>();
        private List<FolderInfo> forward = new List<FolderInfo>();

        /// <summary>
        /// True while SetCurrentUrl changes the combo selection, so that
        /// comboUrl_SelectedIndexChanged does not call Goto a second time.
        /// </summary>
        private bool suspendRedirect;
        /// <summary>
        /// True during Redirect, so the AfterSelect raised when Redirect selects a tree node does
        /// not re-enter Goto and push history.
        /// </summary>
        private bool redirecting;

        /// <summary>
        /// Shared instance: only the context passed to the first GetDialog call is kept, and later
        /// contexts are ignored.
        /// </summary>
        private static SymbolLibrarySelector dialog;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label1;
        private TextBox txtResource;
        private TableLayoutPanel tableLayoutPanel4;
        private Button btnCancel;
        private Button btnOK;
        private SplitContainer splitContainer1;
        private TreeView tvSite;
        private ListView lvResourse;
        private ColumnHeader columnName;
        private ColumnHeader columnDate;
        private ColumnHeader columnType;
        private ImageList imageList1;
        private ComboBox comboUrl;
        private ImageList imageListRefresh;
        private ToolStrip toolStrip1;
        private ToolStripButton btnBack;
        private ToolStripButton btnForward;
        private ToolStrip toolStrip2;
        private ToolStripButton btnRefresh;

        /// <summary>
        /// Reading Handle creates the native windows, so the theme calls must come after
        /// InitializeComponent has built the controls.
        /// </summary>
        private SymbolLibrarySelector(IStyleEditorContext context)
        {
            InitializeComponent();

            SetWindowTheme(this.lvResourse.Handle, "EXPLORER", null);
            SetWindowTheme(this.tvSite.Handle, "EXPLORER", null);

            this.context = context;
        }


        /// <summary>
        /// Goto may push the previous folder onto back and enable btnBack, so clearing the stacks
        /// and disabling the buttons has to come after it.
        /// </summary>
        public void InitializeDialog()
        {
            this.SuspendLayout();
            InitializeSiteTree();
            Goto("Library://");
            this.ResumeLayout();
            btnBack.Enabled = false;
            btnForward.Enabled = false;
            back.Clear();
            forward.Clear();
        }

        public static SymbolLibrarySelector GetDialog(IStyleEditorContext context)
        {
            if (dialog == null)
            {
                dialog = new SymbolLibrarySelector(context);
            }
            return dialog;
        }

        private void InitializeSiteTree()
        {
            this.tvSite.Nodes.Clear();

            FolderInfo folder = this.context.UtilityContext.CreateFolderInfo("Library://");
            TreeNode node = new TreeNode(this.context.UtilityContext.GetRepositoryRoot());
            node.ImageIndex = 1;
            node.SelectedImageIndex = 1;
            node.Name = "Library://";
            this.tvSite.Nodes.Add(node);

            RefreshNode(node, 1);

            this.btnForward.Enabled = false;
            this.btnBack.Enabled = false;
        }

        /// <summary>
        /// Loads child folder nodes to the given depth: 1 loads the node's children with none of
        /// their own, and 2 also loads grandchildren. Node.Name holds the folder's FullName, which
        /// is used to look the folder up.
        /// </summary>
        private void RefreshNode(TreeNode node, int recursive)
        {
            if (recursive <= 0)
            {
                return;
            }

            if (node == null)
            {
                return;
            }

            // Clearing first means repeated expansion replaces the children instead of duplicating
            // them.
            node.Nodes.Clear();
            FolderInfo folder = this.context.UtilityContext.CreateFolderInfo(node.Name);
            FolderInfo[] folderList = folder.GetFolders();

            if (folderList.Length == 0)
            {
                return;
            }

            foreach (FolderInfo subFolder in folderList)
            {
                TreeNode subNode = new TreeNode(subFolder.Name);
                subNode.Name = subFolder.FullName;
                subNode.ImageIndex = 0;
                subNode.SelectedImageIndex = 0;
                node.Nodes.Add(subNode);

                RefreshNode(subNode, recursive - 1);
            }
        }

        /// <summary>
        /// If the target folder no longer exists, only the combo shows its path and both stacks
        /// stay unchanged. Redirect is called instead of Goto, so nothing is pushed onto back.
        /// </summary>
        private void Back()
        {
            if (back.Count == 0)
            {
                return;
            }
            FolderInfo tobe = this.context.UtilityContext.CreateFolderInfo(back.Last().FullName);
            if (!tobe.Exists)
            {
                SetCurrentUrl(back.Last().FullName);
                return;
            }
            forward.Add(current);
            Redirect(tobe);
            back.RemoveAt(back.Count - 1);
            btnForward.Enabled = true;
            this.btnBack.Enabled = back.Count == 0 ? false : true;
        }

        /// <summary>
        /// Mirror of Back: the current folder goes onto back, and the last forward entry is popped
        /// and shown.
        /// </summary>
        private void Forward()
        {
            if (forward.Count == 0)
            {
                return;
            }

            FolderInfo tobe = this.context.UtilityContext.CreateFolderInfo(forward.Last().FullName);
            if (!tobe.Exists)
            {
                SetCurrentUrl(forward.Last().FullName);
                return;
            }
            back.Add(current);
            forward.RemoveAt(forward.Count - 1);
            Redirect(tobe);
            this.btnForward.Enabled = forward.Count == 0 ? false : true;
            this.btnBack.Enabled = true;
        }

        /// <summary>
        /// Returns false and changes nothing for a null or missing folder. Otherwise it reloads the
        /// list and combo, then records the folder as current.
        /// </summary>
        private bool Redirect(FolderInfo folder)
        {
            if (folder == null)
            {
                return false;
            }

            if (!folder.Exists)
            {
                return false;
            }

            redirecting = true;

            Refresh(folder);
            SetCurrentUrl(folder.FullName);
            current = folder;

            this.txtResource.Text = string.Empty;

            // Searches only the loaded tree nodes, so a folder deeper than what has been loaded is
            // not found and the selection stays as it was.
            TreeNode node = FindNode(this.tvSite.Nodes[0], folder.FullName);
            if (node != null)
            {
                // Expanding raises AfterExpand, which rebuilds the parent's children with
                // RefreshNode. That detaches the node just found, so the search below fetches the
                // new instance.
                if (node.Parent != null)
                {
                    node.Parent.Expand();
                }

                node = FindNode(this.tvSite.Nodes[0], folder.FullName);

                // Selecting raises AfterSelect, which is ignored while redirecting is true.
                if (node != null && this.tvSite.SelectedNode != node)
                {
                    this.tvSite.SelectedNode = node;
                }
            }

            redirecting = false;
            return true;

        }

        private void SetCurrentUrl(string url)
        {
            this.suspendRedirect = true;

            if (!this.comboUrl.Items.Contains(url))
            {
                this.comboUrl.Items.Insert(0, url);
                this.comboUrl.SelectedIndex = 0;
            }
            else
            {
                this.comboUrl.SelectedIndex = this.comboUrl.Items.IndexOf(url);
            }

            this.suspendRedirect = false;
        }

        /// <summary>
        /// Depth-first search over loaded nodes, returning the first node whose Name equals the
        /// name exactly, including case and trailing slash. Returns null if none matches.
        /// </summary>
        private TreeNode FindNode(TreeNode node, string name)
        {
            if (node.Name == name)
            {
                return node;
            }

            foreach (TreeNode subNode in node.Nodes)
            {
                if (subNode.Name == name)
                {
                    return subNode;
                }
                TreeNode tmp = FindNode(subNode, name);
                if (tmp != null)
                {
                    return tmp;
                }
            }

            return null;
        }

        /// <summary>
        /// Only SymbolLibrary resources are listed, and every listed item is added to resourceList
        /// in the same order, which keeps the two indexes aligned.
        /// </summary>
        private void Refresh(FolderInfo folder)
        {
            if (folder == null)
            {
                return;
            }
            ResourceInfo[] resourceList = folder.GetResources();
            this.lvResourse.Items.Clear();
            this.resourceList.Clear();

            foreach (ResourceInfo info in resourceList)
            {
                ListViewItem item = null;

                if (info.ResourceType == ResourceType.SymbolLibrary)
                {
                    item = new ListViewItem(new string[] { info.ResourceName, info.CreationTime.ToString(), "SymbolLibrary" });
                    this.lvResourse.Items.Add(item);
                    this.resourceList.Add(info);
                }
            }

            FolderInfo[] folderList = folder.GetFolders();
            foreach (FolderInfo subFolder in folderList)
            {
                ListViewItem item = new ListViewItem(new string[] { subFolder.Name, subFolder.CreationTime.ToString(), "Folder" });
                item.ImageIndex = 0;
                this.lvResourse.Items.Add(item);
                this.resourceList.Add(subFolder);
            }
        }

        private bool Goto(string resourceId)
        {
            FolderInfo folder = this.context.UtilityContext.CreateFolderInfo(resourceId);

            if (!folder.Exists)
            {
                return false;
            }

            if (current != null)
            {
                if (back.Count == 0 || !back.Last().FullName.TrimEnd('/').Equals(current.FullName.TrimEnd('/'), StringComparison.OrdinalIgnoreCase))
                {
                    back.Add(current);
                    this.btnBack.Enabled = true;
                    this.btnForward.Enabled = false;
                    forward.Clear();
                }
            }

            return Redirect(folder);
        }

        /// <summary>
        /// Copies the name into txtResource only when a symbol library is selected. Selecting a
        /// folder leaves the text unchanged.
        /// </summary>
        private void lvResourse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvResourse.SelectedIndices.Count == 0)
            {
                return;
            }

            SymbolLibraryInfo library = resourceList[lvResourse.SelectedIndices[0]] as SymbolLibraryInfo;

            if (library != null)
            {
                this.txtResource.Text = library.Name;
            }
        }

        /// <summary>
        /// Double-clicking a folder opens it. Double-clicking a library fills in its name and
        /// accepts through OnOK.
        /// </summary>
        private void lvResourse_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = this.lvResourse.HitTest(e.X, e.Y);

            if (info.Item != null)
            {
                int index = this.lvResourse.Items.IndexOf(info.Item);
                if (index >= 0)
                {
                    if (resourceList[index] is FolderInfo)
                    {
                        FolderInfo fl = resourceList[index] as FolderInfo;
                        Goto(fl.FullName);
                    }
                    else if (resourceList[index] is SymbolLibraryInfo)
                    {
                        SymbolLibraryInfo library = resourceList[index] as SymbolLibraryInfo;
                        this.txtResource.Text = library.Name;
                        OnOK();
                    }
                }
            }
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            Back();
        }

        private void btnForward_Click(object sender, EventArgs e)
        {
            Forward();
        }

        /// <summary>
        /// The combo is a DropDownList, so Text is the selected path.
        /// </summary>
        private void comboUrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (suspendRedirect)
            {
                return;
            }

            Goto(comboUrl.Text);
        }

        /// <summary>
        /// Enter navigates again to the selected path.
        /// </summary>
        private void comboUrl_KeyDown(object sender, KeyEventArgs e)
        {
            if (suspendRedirect)
            {
                return;
            }

            if (e.KeyCode == Keys.Enter)
            {
                Goto(comboUrl.Text);
            }
        }

        /// <summary>
        /// Reloads only the list; the tree keeps its loaded nodes.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            Refresh(this.current);
        }

        private void tvSite_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (tvSite.SelectedNode != null && !redirecting)
            {
                Goto(tvSite.SelectedNode.Name);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            OnOK();
        }

        /// <summary>
        /// Loading two levels lets each newly shown child get its own expand glyph when it has
        /// subfolders.
        /// </summary>
        private void tvSite_AfterExpand(object sender, TreeViewEventArgs e)
        {
            RefreshNode(e.Node, 2);
        }

        private void OnOK()
        {
            if (string.IsNullOrEmpty(this.txtResource.Text))
            {
                return;
            }

            this.ResourceUrl = this.current.FullName;
            if (!this.ResourceUrl.EndsWith("/", StringComparison.Ordinal))
            {
                this.ResourceUrl += "/";
            }

            this.ResourceUrl += this.txtResource.Text + ".SymbolLibrary";

            this.DialogResult = DialogResult.OK;
            this.Hide();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// In imageList1, index 0 is the folder icon and index 1 the site icon, matching the
        /// ImageIndex values set in code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolLibrarySelector));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.comboUrl = new ComboBox();
            this.toolStrip1 = new ToolStrip();
            this.btnBack = new ToolStripButton();
            this.btnForward = new ToolStripButton();
            this.toolStrip2 = new ToolStrip();
            this.btnRefresh = new ToolStripButton();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.label1 = new Label();
            this.txtResource = new TextBox();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.splitContainer1 = new SplitContainer();
            this.tvSite = new TreeView();
            this.imageList1 = new ImageList(this.components);
            this.lvResourse = new ListView();
            this.columnName = new ColumnHeader();
            this.columnDate = new ColumnHeader();
            this.columnType = new ColumnHeader();
            this.imageListRefresh = new ImageList(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((ISupportInitialize)this.splitContainer1).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.comboUrl, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.toolStrip1, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.toolStrip2, 3, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // comboUrl
            // 
            resources.ApplyResources(this.comboUrl, "comboUrl");
            this.comboUrl.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboUrl.FormattingEnabled = true;
            this.comboUrl.Name = "comboUrl";
            this.comboUrl.SelectedIndexChanged += new EventHandler(this.comboUrl_SelectedIndexChanged);
            this.comboUrl.KeyDown += new KeyEventHandler(this.comboUrl_KeyDown);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = Color.Transparent;
            this.toolStrip1.CanOverflow = false;
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.btnBack, this.btnForward });
            this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Name = "toolStrip1";
            // 
            // btnBack
            // 
            this.btnBack.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnBack, "btnBack");
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new EventHandler(this.btnBack_Click);
            // 
            // btnForward
            // 
            this.btnForward.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.Name = "btnForward";
            this.btnForward.Click += new EventHandler(this.btnForward_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = Color.Transparent;
            this.toolStrip2.CanOverflow = false;
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new ToolStripItem[] { this.btnRefresh });
            this.toolStrip2.Name = "toolStrip2";
            // 
            // btnRefresh
            // 
            this.btnRefresh.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.txtResource, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 1, 1);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtResource
            // 
            resources.ApplyResources(this.txtResource, "txtResource");
            this.txtResource.Name = "txtResource";
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.btnCancel, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnOK, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.tvSite);
            this.splitContainer1.Panel2.Controls.Add(this.lvResourse);
            // 
            // tvSite
            // 
            resources.ApplyResources(this.tvSite, "tvSite");
            this.tvSite.HideSelection = false;
            this.tvSite.ImageList = this.imageList1;
            this.tvSite.Name = "tvSite";
            this.tvSite.ShowLines = false;
            this.tvSite.AfterExpand += new TreeViewEventHandler(this.tvSite_AfterExpand);
            this.tvSite.AfterSelect += new TreeViewEventHandler(this.tvSite_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.png");
            this.imageList1.Images.SetKeyName(1, "site.png");
            // 
            // lvResourse
            // 
            this.lvResourse.Columns.AddRange(new ColumnHeader[] { this.columnName, this.columnDate, this.columnType });
            resources.ApplyResources(this.lvResourse, "lvResourse");
            this.lvResourse.MultiSelect = false;
            this.lvResourse.Name = "lvResourse";
            this.lvResourse.SmallImageList = this.imageList1;
            this.lvResourse.UseCompatibleStateImageBehavior = false;
            this.lvResourse.View = View.Details;
            this.lvResourse.SelectedIndexChanged += new EventHandler(this.lvResourse_SelectedIndexChanged);
            this.lvResourse.MouseDoubleClick += new MouseEventHandler(this.lvResourse_MouseDoubleClick);
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // columnDate
            // 
            resources.ApplyResources(this.columnDate, "columnDate");
            // 
            // columnType
            // 
            resources.ApplyResources(this.columnType, "columnType");
            // 
            // imageListRefresh
            // 
            this.imageListRefresh.ImageStream = (ImageListStreamer)resources.GetObject("imageListRefresh.ImageStream");
            this.imageListRefresh.TransparentColor = Color.Transparent;
            this.imageListRefresh.Images.SetKeyName(0, "Delete.gif");
            this.imageListRefresh.Images.SetKeyName(1, "Delete.gif");
            this.imageListRefresh.Images.SetKeyName(2, "Delete.gif");
            this.imageListRefresh.Images.SetKeyName(3, "Delete.gif");
            // 
            // SymbolLibrarySelector
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolLibrarySelector";
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.splitContainer1).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
