/*
 * A dialog that hosts option-page plug-ins, with a tree of pages on the left and the selected
 * page's control in a placeholder panel. Init loads the plug-in collection and adds a tree node
 * for each licensed, available option page. It shows the first such page. Clicking a node shows
 * that node's page, runs its first-activation step once, and either forwards the click to the page
 * or resets it. OK, Cancel and the Closed event each lead to a single UnloadPlugIns pass, which
 * tells each page whether to save. It then disposes the pages, resets the collection and calls the
 * overridable CloseTransaction.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;
using CancelEventArgs = Autodesk.Map.IM.Forms.Events.CancelEventArgs;

namespace Autodesk.Map.IM.Forms
{
    internal class OptionsDialog : ApplicationForm
    {
        private global::Autodesk.Map.IM.Forms.Panel _Panel1;

        private global::Autodesk.Map.IM.Forms.Panel _Panel2;

        private global::Autodesk.Map.IM.Forms.Button _ButtonCancel;

        private global::Autodesk.Map.IM.Forms.Button _ButtonOK;

        private global::Autodesk.Map.IM.Forms.TreeView _ThemaTree;

        private global::Autodesk.Map.IM.Forms.Button _ButtonHelp;

        private global::Autodesk.Map.IM.Forms.Button _Button1;

        private MigrationControl _PanelPlaceholder;

        /// <summary>
        /// Option pages accepted in Init, in tree order; UnloadPlugIns walks this list.
        /// </summary>
        private ArrayList mOptionPlugIns;

        /// <summary>
        /// Set at the start of UnloadPlugIns, so OK or Cancel followed by the Closed event unloads
        /// only once.
        /// </summary>
        private bool mPluginsUnloaded;

        /// <summary>
        /// Pages whose OnActivatedFirstTime has already run.
        /// </summary>
        private ArrayList mFirstTimeList;

        private PlugIns mThePlugIns;

        /// <summary>
        /// One instance, reused for every forwarded node click.
        /// </summary>
        private TreeNodeEventArgs mTreeNodeEventArgs;

        /// <summary>
        /// Set by the desktop tree's before-collapse and before-expand events. The next node click
        /// then skips the automatic expand/collapse and clears the flag.
        /// </summary>
        private bool mCollapseExpandFlag;

        /// <summary>
        /// Page currently in the placeholder; the Help button uses its help settings.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.Interfaces.IOptionPage mCurrentPage;

        /// <summary>
        /// Set when any page reports ShowReopenHint during unload.
        /// </summary>
        private bool mShowReopenHint;

        /// <summary>
        /// Declared obsolete as an error, so code that calls it does not compile; it forwards to
        /// Application.Active.
        /// </summary>
        [Obsolete("Use Constructor New(application)! This Constructor is only for Designtime behavior.", true)]
        public OptionsDialog()
            : this(Application.Active)
        {
        }

        /// <summary>
        /// InitializeComponent runs last, and its property assignments attach the button and tree
        /// handlers. The constructor does not call Init.
        /// </summary>
        public OptionsDialog(Application application)
            : base(application)
        {
            Closed += new EventHandler(this.OptionsDialogWeb_Closed);
            Load += new EventHandler(OptionsDialog_Load);
            Closing += OptionsDialog_Closing;

            this.mOptionPlugIns = new ArrayList();
            this.mPluginsUnloaded = false;
            this.mFirstTimeList = new ArrayList();
            this.mTreeNodeEventArgs = new TreeNodeEventArgs();
            this.mCollapseExpandFlag = false;
            this.mCurrentPage = null;
            this.mShowReopenHint = false;
            InitializeComponent();
        }

        internal virtual global::Autodesk.Map.IM.Forms.Panel Panel1
        {
            get
            {
                return this._Panel1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._Panel1 = value;
            }
        }

        internal virtual global::Autodesk.Map.IM.Forms.Panel Panel2
        {
            get
            {
                return this._Panel2;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._Panel2 = value;
            }
        }

        internal virtual global::Autodesk.Map.IM.Forms.Button ButtonCancel
        {
            get
            {
                return this._ButtonCancel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Same handler-moving pattern as the other wrapped controls: the old control is
                // unsubscribed, then the new one is subscribed.
                EventHandler handler = new EventHandler(ButtonCancel_Click);
                global::Autodesk.Map.IM.Forms.Button btnCancel = this._ButtonCancel;
                if (btnCancel != null)
                {
                    btnCancel.Click -= handler;
                }
                this._ButtonCancel = value;
                btnCancel = this._ButtonCancel;
                if (btnCancel != null)
                {
                    btnCancel.Click += handler;
                }
            }
        }

        internal virtual global::Autodesk.Map.IM.Forms.Button ButtonOK
        {
            get
            {
                return this._ButtonOK;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.ButtonOK_Click);
                global::Autodesk.Map.IM.Forms.Button buttonOK = this._ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click -= handler;
                }
                this._ButtonOK = value;
                buttonOK = this._ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click += handler;
                }
            }
        }

        internal virtual global::Autodesk.Map.IM.Forms.TreeView ThemaTree
        {
            get
            {
                return this._ThemaTree;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                TreeNodeEventHandler handler = new TreeNodeEventHandler(this.ThemaTree_NodeClicked);
                global::Autodesk.Map.IM.Forms.TreeView themaTree = this._ThemaTree;
                if (themaTree != null)
                {
                    themaTree.NodeClicked -= handler;
                }
                this._ThemaTree = value;
                themaTree = this._ThemaTree;
                if (themaTree != null)
                {
                    themaTree.NodeClicked += handler;
                }
            }
        }

        internal virtual global::Autodesk.Map.IM.Forms.Button ButtonHelp
        {
            get
            {
                return this._ButtonHelp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(this.ButtonHelp_Click);
                global::Autodesk.Map.IM.Forms.Button buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click -= handler;
                }
                this._ButtonHelp = value;
                buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click += handler;
                }
            }
        }

        internal virtual global::Autodesk.Map.IM.Forms.Button Button1
        {
            get
            {
                return this._Button1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._Button1 = value;
            }
        }

        internal virtual MigrationControl PanelPlaceholder
        {
            get
            {
                return this._PanelPlaceholder;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                this._PanelPlaceholder = value;
            }
        }

        /// <summary>
        /// Creates the tree, the placeholder and the button panel, and applies their resources.
        /// Setting ThemaTree, ButtonOK, ButtonCancel and ButtonHelp through their properties
        /// subscribes NodeClicked and the Click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.OptionsDialog));
            this.Panel1 = new global::Autodesk.Map.IM.Forms.Panel();
            this.Panel2 = new global::Autodesk.Map.IM.Forms.Panel();
            this.ButtonCancel = new global::Autodesk.Map.IM.Forms.Button();
            this.ButtonOK = new global::Autodesk.Map.IM.Forms.Button();
            this.ButtonHelp = new global::Autodesk.Map.IM.Forms.Button();
            this.ThemaTree = new global::Autodesk.Map.IM.Forms.TreeView();
            this.PanelPlaceholder = new global::Autodesk.Map.IM.Forms.MigrationControl();
            this.Button1 = new global::Autodesk.Map.IM.Forms.Button();
            this.Panel1.Controls.Add(this.Panel2);
            resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel2.Controls.Add(this.ButtonCancel);
            this.Panel2.Controls.Add(this.ButtonOK);
            this.Panel2.Controls.Add(this.ButtonHelp);
            resources.ApplyResources(this.Panel2, "Panel2");
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.TabIndex = 4;
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.TabIndex = 3;
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.TabIndex = 5;
            resources.ApplyResources(this.ThemaTree, "ThemaTree");
            this.ThemaTree.MenuFilter = ((global::System.Collections.Hashtable)(resources.GetObject("ThemaTree.MenuFilter")));
            this.ThemaTree.TabIndex = 1;
            resources.ApplyResources(this.PanelPlaceholder, "PanelPlaceholder");
            this.PanelPlaceholder.TabIndex = 2;
            this.PanelPlaceholder.TabStop = false;
            resources.ApplyResources(this.Button1, "Button1");
            this.ClientSize = new global::System.Drawing.Size(728, 600);
            this.AutoSize = false;
            this.ContainerName = "zzOptionsDialog";
            this.Controls.Add(this.PanelPlaceholder);
            this.Controls.Add(this.ThemaTree);
            this.Controls.Add(this.Panel1);
            resources.ApplyResources(this, "$this");
        }

        /// <summary>
        /// The next NodeClicked comes from the user expanding or collapsing, so it must not
        /// re-collapse the other nodes.
        /// </summary>
        private void ThemaTree_Desktop_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            this.mCollapseExpandFlag = true;
        }

        private void ThemaTree_Desktop_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            this.mCollapseExpandFlag = true;
        }

        /// <summary>
        /// Must run before the dialog closes, because UnloadPlugIns calls Reset on the collection
        /// stored here. Each accepted page gets the tree and its node before OnLoad, so the page
        /// can add child nodes under it. Only top-level nodes are page nodes.
        /// </summary>
        protected void Init(PlugIns thePlugIns)
        {
            TreeNode nextTreeNode;

            // Desktop only: the buttons dock at the bottom, the tree at the left, and the
            // placeholder fills the rest. The close box is removed, so closing goes through the
            // buttons.
            if (this.IsDesktop)
            {
                ThemaTree.Desktop.BeforeCollapse += ThemaTree_Desktop_BeforeCollapse;
                ThemaTree.Desktop.BeforeExpand += ThemaTree_Desktop_BeforeExpand;
                Panel1.Desktop.Dock = DockStyle.Bottom;
                Panel2.Desktop.Dock = DockStyle.Right;
                PanelPlaceholder.Desktop.Dock = DockStyle.Fill;
                ThemaTree.Desktop.Dock = DockStyle.Left;
                this.Desktop.ControlBox = false;
                this.Desktop.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.Desktop.AutoScaleDimensions = new global::System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
                this.Desktop.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;


                // Maybe, there are some contained Controls which should be adjusted for HiPPI.
                this.Desktop.PerformLayout();
            }
            ;

            this.mThePlugIns = thePlugIns;

            thePlugIns.Init();

            foreach (PlugIn pl in thePlugIns)
            {
                // The cast needs each plug-in object to be null or an option page; a null object
                // is skipped.
                var opij = (Interfaces.IOptionPage)pl.PlugInObject;
                if (opij != null)
                {
                    var piij = (Interfaces.IPlugIn)opij;
                    if (piij.LicenseAvailable() && piij.IsPlugInAvailable)
                    {
                        nextTreeNode = new TreeNode();

                        opij.Tree = this.ThemaTree;
                        opij.TreeNode = nextTreeNode;
                        opij.OnLoad(opij, null);
                        // Gives the node a visible label when the page supplies no text.
                        if (string.IsNullOrEmpty(opij.Text))
                        {
                            opij.Text = "???";
                        }

                        ThemaTree.Nodes.Add(nextTreeNode);

                        nextTreeNode.Text = opij.Text;
                        nextTreeNode.Tag = opij;
                        nextTreeNode.PictureFile = Autodesk.Map.IM.ImageResources.Desktop.IconNames.SettingsIcon.ToString();
                        nextTreeNode.Clickable = true;

                        // Only the first accepted page is placed in the placeholder and becomes
                        // current.
                        if ((PanelPlaceholder.Desktop.Controls.Count == 0))
                        {
                            PanelPlaceholder.Desktop.Controls.Add(opij.Desktop);
                            this.mCurrentPage = opij;
                        }

                        // Pages fill the placeholder except when running as the LightUI product.
                        if (Autodesk.Map.IM.Config.Product.LightUI != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                        {
                            opij.Desktop.Dock = DockStyle.Fill;
                        }
                        ;

                        this.mOptionPlugIns.Add(opij);
                    }
                }
            }

            ThemaTree.Refresh();
        }

        /// <summary>
        /// Runs once per dialog. For each page it sets Cancel to the opposite of save, calls
        /// OnUnload, collects the reopen hint and disposes the page if possible. It then resets the
        /// plug-in collection and ends the transaction with the same save flag.
        /// </summary>
        private void UnloadPlugIns(bool save)
        {
            this.mPluginsUnloaded = true;
            CancelEventArgs cea = new CancelEventArgs();

            foreach (Interfaces.IOptionPage op in this.mOptionPlugIns)
            {
                // Set on every pass because the event args object is shared, so a page changing
                // Cancel cannot affect the next page.
                cea.Cancel = !save;
                op.OnUnload(this, cea);
                if ((op.ShowReopenHint))
                {
                    this.mShowReopenHint = true;
                }
                ;
                if (op is IDisposable)
                {
                    ((IDisposable)op).Dispose();
                }
            }

            mThePlugIns.Reset();

            CloseTransaction(save);

            // The hint appears only after saving; the non-short-circuit & still needs both flags
            // true.
            if ((this.mShowReopenHint & save))
            {
                this.Application.MessageBox(Autodesk.Map.IM.Forms.My.Resources.Resources.PleaseReopenWorkspace);
                this.mShowReopenHint = false;
            }
        }

        /// <summary>
        /// Does nothing here; a subclass can override it to commit or roll back when the dialog
        /// closes.
        /// </summary>
        internal virtual void CloseTransaction(bool commit)
        {
            // Do nothing!
        }

        /// <summary>
        /// Unloads with saving; the Closed event raised by Close then finds the flag set and skips
        /// a second unload.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (!this.mPluginsUnloaded)
            {
                this.UnloadPlugIns(true);
            }
            Close();
            Dispose();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            if (!this.mPluginsUnloaded)
            {
                this.UnloadPlugIns(false);
            }
            Close();
            Dispose();
        }

        /// <summary>
        /// Closing by any path other than OK or Cancel unloads without saving.
        /// </summary>
        private void OptionsDialogWeb_Closed(object sender, EventArgs e)
        {
            if (!this.mPluginsUnloaded)
            {
                this.UnloadPlugIns(false);
            }
        }

        /// <summary>
        /// Walks up from the clicked node to the first ancestor tagged with an option page, and
        /// ignores the click if none exists. For example, clicking child C under page node P
        /// selects P. C's tag is not a page, so C is forwarded to OnTreeNodeClicked; clicking P
        /// itself calls OnReset.
        /// </summary>
        private void ThemaTree_NodeClicked(object sender, TreeNodeEventArgs e)
        {
            TreeNode cur = e.Node;
            while (!(cur.Tag is global::Autodesk.Map.IM.Forms.Interfaces.IOptionPage))
            {
                if (cur.ParentNode == null)
                {
                    return;
                }
                cur = cur.ParentNode;
            }

            global::Autodesk.Map.IM.Forms.Interfaces.IOptionPage op = (global::Autodesk.Map.IM.Forms.Interfaces.IOptionPage)cur.Tag;
            // The placeholder is emptied, and the selected page's control is added below when the
            // placeholder is empty.
            PanelPlaceholder.Desktop.Controls.Clear();

            // OnActivatedFirstTime runs once per page, no matter how often it is clicked.
            if ((!this.mFirstTimeList.Contains(op)))
            {
                this.mFirstTimeList.Add(op);
                op.OnActivatedFirstTime(op, null);
            }

            if ((PanelPlaceholder.Desktop.Controls.Count == 0))
            {
                PanelPlaceholder.Desktop.Controls.Add(op.Desktop);
                this.mCurrentPage = op;

                if (Autodesk.Map.IM.Config.Product.LightUI != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    op.Desktop.Dock = DockStyle.Fill;
                }
                ;
            }

            // Outside LightUI, a plain click expands the selected page's top-level node and
            // collapses every other top-level node. A click caused by expanding or collapsing
            // skips this step and only resets the flag.
            if (Autodesk.Map.IM.Config.Product.LightUI != Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
            {
                if ((!this.mCollapseExpandFlag))
                {
                    foreach (TreeNode nextNode in ThemaTree.Nodes)
                    {
                        if ((cur == nextNode))
                        {
                            nextNode.Desktop.ExpandAll();
                        }
                        else
                        {
                            nextNode.Desktop.Collapse();
                        }
                        ;
                    }
                }
                ;

                this.mCollapseExpandFlag = false;
            }

            if (!(e.Node.Tag is global::Autodesk.Map.IM.Forms.Interfaces.IOptionPage))
            {
                this.mTreeNodeEventArgs.Node = e.Node;
                op.OnTreeNodeClicked(this, this.mTreeNodeEventArgs);
            }
            else
            {
                op.OnReset(op, null);
            }
        }

        /// <summary>
        /// Uses the current page's help file, context and URL, or the application's general help
        /// when no page is shown.
        /// </summary>
        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            if ((this.mCurrentPage == null))
            {
                this.Application.ShowHelp();
            }
            else
            {
                this.Application.ShowHelp(this.mCurrentPage.HelpFilename, this.mCurrentPage.HelpContext, this.mCurrentPage.HelpUrl);
            }
        }

        private void OptionsDialog_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Removes the desktop tree handlers that Init subscribed.
        /// </summary>
        private void OptionsDialog_Closing(object sender, EventArgs e)
        {
            if (this.IsDesktop && (ThemaTree != null) && (ThemaTree.Desktop != null))
            {
                ThemaTree.Desktop.BeforeCollapse -= ThemaTree_Desktop_BeforeCollapse;
                ThemaTree.Desktop.BeforeExpand -= ThemaTree_Desktop_BeforeExpand;
            }
            ;
        }
    }
}
