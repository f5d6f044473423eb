/*
 * Builds an administration view with a left tree of workspace, document and setup nodes, and shows
 * the option page attached to the chosen node in a fill-docked panel. Login initializes the
 * MainControl and takes its Application; assigning that Application hooks the workspace events,
 * and Load then wires the caption and main toolbar and calls Init. Init runs only while the
 * connection is open, and then rebuilds the tree, menus and per-document toolbars and loads every
 * licensed admin page plug-in. Menu entries made for pages carry their tree node in Tag, so a menu
 * click and a tree click both end in NodeClicked. Workspace closing asks every loaded page whether
 * it may close, and the close that follows unloads them all.
 */
using System;

using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    internal class ApplicationAdministratorControl : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Each designer field is paired with a property whose setter is marked Synchronized, so
        /// assignments lock on the instance; InitializeComponent creates the controls through these
        /// properties.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("PanelTop")]
        private System.Windows.Forms.Panel _PanelTop;

        internal virtual System.Windows.Forms.Panel PanelTop
        {
            get
            {
                return _PanelTop;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PanelTop = value;
            }
        }

        /// <summary>
        /// Bottom status strip; its single label Panel1 is the only item InitializeComponent adds
        /// to it.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("StatusBar")]
        private System.Windows.Forms.StatusStrip _StatusBar;

        internal virtual System.Windows.Forms.StatusStrip StatusBar
        {
            get
            {
                return _StatusBar;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _StatusBar = value;
            }
        }

        /// <summary>
        /// Three-pixel splitter between ThemaPanel and PanelPlaceholder. A WinForms Splitter docks
        /// left by default, so dragging it resizes the tree panel against the page area.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("Splitter")]
        private System.Windows.Forms.Splitter _Splitter;

        internal virtual System.Windows.Forms.Splitter Splitter
        {
            get
            {
                return _Splitter;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Splitter = value;
            }
        }

        [System.Runtime.CompilerServices.AccessedThroughProperty("Panel1")]
        private System.Windows.Forms.ToolStripStatusLabel _Panel1;

        internal virtual System.Windows.Forms.ToolStripStatusLabel Panel1
        {
            get
            {
                return _Panel1;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        /// <summary>
        /// Left-docked, 200-pixel-wide host into which Load places ThemaTree.Desktop, filling it.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("ThemaPanel")]
        private System.Windows.Forms.Panel _ThemaPanel;

        internal virtual System.Windows.Forms.Panel ThemaPanel
        {
            get
            {
                return _ThemaPanel;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ThemaPanel = value;
            }
        }

        /// <summary>
        /// Fill-docked page area. NodeClicked clears it on every click and then adds either the
        /// clicked page's Desktop or mInfoLabel.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("PanelPlaceholder")]
        private System.Windows.Forms.Panel _PanelPlaceholder;

        internal virtual System.Windows.Forms.Panel PanelPlaceholder
        {
            get
            {
                return _PanelPlaceholder;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PanelPlaceholder = value;
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.Panel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.PanelTop = new System.Windows.Forms.Panel();
            this.ThemaPanel = new System.Windows.Forms.Panel();
            this.PanelPlaceholder = new System.Windows.Forms.Panel();
            this.Splitter = new System.Windows.Forms.Splitter();
            this.SuspendLayout();
            //
            //StatusBar
            //
            this.StatusBar.Location = new System.Drawing.Point(0, 335);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.Panel1 });
            this.StatusBar.Size = new System.Drawing.Size(505, 22);
            this.StatusBar.TabIndex = 4;
            //
            //Panel1
            //
            this.Panel1.AutoSize = true;
            this.Panel1.Name = "Panel1";
            this.Panel1.Width = 488;
            //
            //PanelTop
            //
            this.PanelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelTop.Location = new System.Drawing.Point(0, 0);
            this.PanelTop.Name = "PanelTop";
            this.PanelTop.Size = new System.Drawing.Size(505, 10);
            this.PanelTop.TabIndex = 3;
            //
            //ThemaPanel
            //
            this.ThemaPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.ThemaPanel.Location = new System.Drawing.Point(0, 10);
            this.ThemaPanel.Name = "ThemaPanel";
            this.ThemaPanel.Size = new System.Drawing.Size(200, 325);
            this.ThemaPanel.TabIndex = 2;
            //
            //PanelPlaceholder
            //
            this.PanelPlaceholder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelPlaceholder.Location = new System.Drawing.Point(203, 10);
            this.PanelPlaceholder.Name = "PanelPlaceholder";
            this.PanelPlaceholder.Size = new System.Drawing.Size(302, 325);
            this.PanelPlaceholder.TabIndex = 0;
            //
            //Splitter
            //
            this.Splitter.Location = new System.Drawing.Point(200, 10);
            this.Splitter.Name = "Splitter";
            this.Splitter.Size = new System.Drawing.Size(3, 325);
            this.Splitter.TabIndex = 1;
            this.Splitter.TabStop = false;
            //
            //ApplicationAdministratorControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.PanelPlaceholder);
            this.Controls.Add(this.Splitter);
            this.Controls.Add(this.ThemaPanel);
            this.Controls.Add(this.PanelTop);
            this.Controls.Add(this.StatusBar);
            this.Name = "ApplicationAdministratorControl";
            this.Size = new System.Drawing.Size(505, 357);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Backing field of ThemaTree; its setter moves the NodeClicked subscription to the new
        /// tree.
        /// </summary>
        [System.Runtime.CompilerServices.AccessedThroughProperty("ThemaTree")]
        private global::Autodesk.Map.IM.Forms.TreeView _ThemaTree;

        private global::Autodesk.Map.IM.Forms.Menu mMainMenu;
        /// <summary>
        /// Replaced by Init with a new item holding the WorkspaceAdmin menu items plus one entry
        /// per loaded workspace page; RefreshMenus then moves its dropdown items into the host
        /// form's MenuEnterprise menu.
        /// </summary>
        public global::Autodesk.Map.IM.Forms.MenuItem mnuWorkspace;
        public System.Windows.Forms.ToolStripSeparator mnuEnterpriseSeparator;
        /// <summary>
        /// Rebuilt by Init from the ToolsAdmin menu, with one entry for each setup page added by
        /// InitApplicationPlugIns; RefreshMenus copies its dropdown into the host form's MenuSetup.
        /// </summary>
        public global::Autodesk.Map.IM.Forms.MenuItem mnuSetup;
        /// <summary>
        /// Rebuilt by Init from the HelpAdmin menu; RemoveEventHandlers walks it along with the
        /// other menus.
        /// </summary>
        public global::Autodesk.Map.IM.Forms.MenuItem mnuHelp;
        public global::Autodesk.Map.IM.Forms.MenuItem mnuSeparator1;

        [System.Runtime.CompilerServices.AccessedThroughProperty("mnuQuit")]
        private global::Autodesk.Map.IM.Forms.MenuItem _mnuQuit;
        /// <summary>
        /// Maps each Document to the MenuItem holding its DocumentAdmin context menu and page
        /// entries. Init clears and refills it; Hashtable.Add throws on a duplicate key, so the
        /// same Document listed twice makes Init log and rethrow.
        /// </summary>
        public System.Collections.Hashtable mnuListDocument;
        /// <summary>
        /// Maps each Document to its ToolBarControl, filled beside mnuListDocument so
        /// SetCurrentDocumentMenu can look up both with the same key.
        /// </summary>
        public System.Collections.Hashtable toolbarListDocument;
        /// <summary>
        /// Root tree node for the workspace. RefreshWorkspaceNode sets its text, and the
        /// WorkspaceAdminPage plug-in, when loaded, becomes its Tag.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.TreeNode mWorkspaceNode;
        /// <summary>
        /// Root tree node under which InitApplicationPlugIns places every application page except
        /// WorkspaceAdminPage.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.TreeNode mSetupNode;
        /// <summary>
        /// Holds the application's MainAdmin toolbar, assigned in Load; Init puts its Desktop in
        /// PanelTop only when the toolbar has buttons.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.ToolBarControl mMainToolbarControl;

        [System.Runtime.CompilerServices.AccessedThroughProperty("mApplication")]
        private global::Autodesk.Map.IM.Forms.Application _mApplication;

        /// <summary>
        /// Shown in PanelPlaceholder for nodes whose Tag is not an option page.
        /// </summary>
        private System.Windows.Forms.Label mInfoLabel;

        [System.Runtime.CompilerServices.AccessedThroughProperty("mWorkspace")]
        private global::Autodesk.Map.IM.Data.Sys.Workspace _mWorkspace;
        /// <summary>
        /// Built in the constructor from the passed application; Login calls its Init and, on
        /// success, takes its Application.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.MainControl mMainClientCtrl;
        /// <summary>
        /// Host form whose toolbar placeholder and Enterprise, Setup and Document menus this
        /// control fills.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.Desktop.AdministratorForm mAdminForm;
        /// <summary>
        /// Every option page loaded by the Init plug-in passes; CanClosePlugins and UnloadPlugIns
        /// iterate it, and Init clears it before reloading.
        /// </summary>
        private System.Collections.ArrayList mOptionPlugIns;
        private bool mPluginsUnloaded;
        /// <summary>
        /// Pages that have already received OnActivatedFirstTime. Entries are only ever added, so
        /// each page object gets that call at most once for the life of this control.
        /// </summary>
        private System.Collections.ArrayList mFirstTimeList;
        /// <summary>
        /// One event-args object reused for every OnTreeNodeClicked call, with Node overwritten
        /// first.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.Events.TreeNodeEventArgs mTreeNodeEventArgs;
        /// <summary>
        /// Each plug-in collection that was initialized, so UnloadPlugIns can Reset them; cleared
        /// there.
        /// </summary>
        private System.Collections.ArrayList mPlugIns;

        /// <summary>
        /// The setter detaches ThemaTree_NodeClicked from the old tree before attaching it to the
        /// new one, so replacing the tree never leaves a click handler on a discarded tree or a
        /// doubled one on the new tree.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.TreeView ThemaTree
        {
            get
            {
                return _ThemaTree;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::Autodesk.Map.IM.Forms.Events.TreeNodeEventHandler handler = ThemaTree_NodeClicked;
                if (_ThemaTree != null)
                {
                    _ThemaTree.NodeClicked -= handler;
                }

                _ThemaTree = value;
                if (_ThemaTree != null)
                {
                    _ThemaTree.NodeClicked += handler;
                }
            }
        }

        /// <summary>
        /// Same rewiring pattern as ThemaTree: the Click handler follows whichever item is
        /// assigned.
        /// </summary>
        public virtual global::Autodesk.Map.IM.Forms.MenuItem mnuQuit
        {
            get
            {
                return _mnuQuit;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                global::Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler handler = mnuQuit_Click;
                if (_mnuQuit != null)
                {
                    _mnuQuit.Click -= handler;
                }

                _mnuQuit = value;
                if (_mnuQuit != null)
                {
                    _mnuQuit.Click += handler;
                }
            }
        }

        /// <summary>
        /// Assigning moves five workspace event handlers from the old Application to the new one.
        /// Assigning the same instance again detaches and reattaches them, so the handlers are
        /// never registered twice.
        /// </summary>
        private global::Autodesk.Map.IM.Forms.Application mApplication
        {
            get
            {
                return _mApplication;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler openedHandler = WorkspaceOpened;
                EventHandler refreshedHandler = mApplication_WorkspaceRefreshed;
                EventHandler closedHandler = WorkspaceClosed;
                Autodesk.Map.IM.Forms.Events.CancelEventHandler closingHandler = mApplication_WorkspaceClosing;
                EventHandler closeHandler = mApplication_WorkspaceClose;
                if (_mApplication != null)
                {
                    _mApplication.WorkspaceOpened -= openedHandler;
                    _mApplication.WorkspaceRefreshed -= refreshedHandler;
                    _mApplication.WorkspaceClosed -= closedHandler;
                    _mApplication.WorkspaceClosing -= closingHandler;
                    _mApplication.WorkspaceClose -= closeHandler;
                }

                _mApplication = value;
                if (_mApplication != null)
                {
                    _mApplication.WorkspaceOpened += openedHandler;
                    _mApplication.WorkspaceRefreshed += refreshedHandler;
                    _mApplication.WorkspaceClosed += closedHandler;
                    _mApplication.WorkspaceClosing += closingHandler;
                    _mApplication.WorkspaceClose += closeHandler;
                }
            }
        }

        /// <summary>
        /// Rewires the Updated handler so a workspace change refreshes the workspace node text;
        /// Init assigns it each time it rebuilds.
        /// </summary>
        private global::Autodesk.Map.IM.Data.Sys.Workspace mWorkspace
        {
            get
            {
                return _mWorkspace;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = mWorkspace_Updated;
                if (_mWorkspace != null)
                {
                    _mWorkspace.Updated -= handler;
                }

                _mWorkspace = value;
                if (_mWorkspace != null)
                {
                    _mWorkspace.Updated += handler;
                }
            }
        }

        /// <summary>
        /// Subscribes Load and HelpRequested first, then creates the helper objects; assigning
        /// ThemaTree and mnuQuit through their properties also hooks their handlers. Application
        /// stays null until Login succeeds, and InitializeComponent runs last to create the
        /// designer panels used by Load.
        /// </summary>
        public ApplicationAdministratorControl(global::Autodesk.Map.IM.Forms.Desktop.AdministratorForm adminForm, global::Autodesk.Map.IM.Forms.Application application) : base()
        {
            
            HelpRequested += AdministratorForm_HelpRequested;
            Load += AdministratorForm_Load;
            ThemaTree = new global::Autodesk.Map.IM.Forms.TreeView();
            mnuWorkspace = new global::Autodesk.Map.IM.Forms.MenuItem();
            mnuEnterpriseSeparator = new System.Windows.Forms.ToolStripSeparator();
            mnuSetup = new global::Autodesk.Map.IM.Forms.MenuItem();
            mnuHelp = new global::Autodesk.Map.IM.Forms.MenuItem();
            mnuSeparator1 = new global::Autodesk.Map.IM.Forms.MenuItem();
            mnuQuit = new global::Autodesk.Map.IM.Forms.MenuItem();
            mnuListDocument = new System.Collections.Hashtable();
            toolbarListDocument = new System.Collections.Hashtable();
            mMainToolbarControl = new global::Autodesk.Map.IM.Forms.ToolBarControl(false);
            mInfoLabel = new System.Windows.Forms.Label();
            mOptionPlugIns = new System.Collections.ArrayList();
            mPluginsUnloaded = false;
            mFirstTimeList = new System.Collections.ArrayList();
            mTreeNodeEventArgs = new global::Autodesk.Map.IM.Forms.Events.TreeNodeEventArgs();
            mPlugIns = new System.Collections.ArrayList();
            mMainClientCtrl = new global::Autodesk.Map.IM.Forms.MainControl(application, false);
            mAdminForm = adminForm;
            // This call is required by the Windows Form Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when MainControl.Init succeeds, and only then sets mApplication, which
        /// attaches the workspace handlers. Load dereferences Application, so it needs a successful
        /// Login beforehand.
        /// </summary>
        public bool Login()
        {
            bool result;
            if (mMainClientCtrl.Init())
            {
                mApplication = mMainClientCtrl.Application;
                result = true;
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Quits the main control first, then detaches the caption handler and every MenuItem_Click
        /// subscription made for page menu entries.
        /// </summary>
        public void Logout()
        {
            mMainClientCtrl.QuitIt(true, true);
            RemoveApplicationEventHandlers();
            RemoveEventHandlers();
        }

        /// <summary>
        /// Guarded because Application is null when Login never succeeded, and its Desktop may also
        /// be null.
        /// </summary>
        private void RemoveApplicationEventHandlers()
        {
            if (Application != null && Application.Desktop != null)
            {
                Application.Desktop.AdminCaptionChanged -= AdminCaptionChanged;
            }
        }

        /// <summary>
        /// Walks the per-document menus and the Setup, Workspace and Help menus so that items from
        /// a previous Init stop calling MenuItem_Click. Init calls this before replacing those
        /// menus.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (mnuListDocument != null && mnuListDocument.Count > 0)
            {
                foreach (var currentEntryObj in mnuListDocument)
                {
                    // Hashtable enumeration yields DictionaryEntry values; any other object falls
                    // back to a default entry whose null Value fails the MenuItem test and is
                    // skipped.
                    var entry = currentEntryObj is System.Collections.DictionaryEntry ? (System.Collections.DictionaryEntry)currentEntryObj : default;
                    if (entry.Value is global::Autodesk.Map.IM.Forms.MenuItem menuItem)
                    {
                        RecursivelyRemoveEventHandlers(menuItem);
                    }
                }
            }

            // Menus without sub-items are skipped, because only sub-items are ever subscribed to
            // MenuItem_Click.
            if (mnuSetup != null && mnuSetup.MenuItems != null && mnuSetup.MenuItems.Count > 0)
            {
                RecursivelyRemoveEventHandlers(mnuSetup);
            }

            if (mnuWorkspace != null && mnuWorkspace.MenuItems != null && mnuWorkspace.MenuItems.Count > 0)
            {
                RecursivelyRemoveEventHandlers(mnuWorkspace);
            }

            if (mnuHelp != null && mnuHelp.MenuItems != null && mnuHelp.MenuItems.Count > 0)
            {
                RecursivelyRemoveEventHandlers(mnuHelp);
            }
        }

        /// <summary>
        /// Depth first: all children are visited before the item's own Click handler is removed.
        /// The cast expects every child to be a MenuItem and throws otherwise.
        /// </summary>
        private void RecursivelyRemoveEventHandlers(global::Autodesk.Map.IM.Forms.MenuItem menuItem)
        {
            var enumerator = default(System.Collections.IEnumerator);
            if (menuItem != null && menuItem.MenuItems != null)
            {
                try
                {
                    enumerator = menuItem.MenuItems.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        var subItem = (MenuItem)enumerator.Current;
                        RecursivelyRemoveEventHandlers(subItem);
                    }
                }
                finally
                {
                    // Non-generic enumerators need not be disposable, so Dispose is called only
                    // when the interface is present.
                    if (enumerator is IDisposable)
                    {
                        (enumerator as IDisposable)?.Dispose();
                    }
                }

                menuItem.Click -= MenuItem_Click;
            }
        }

        /// <summary>
        /// Refreshes the workspace node text and moves the built menus into the host form. It then
        /// puts the host's main tool strip and PanelTop side by side in the toolbar placeholder,
        /// with PanelTop undocked at the tool strip's right edge. Example: three 25-pixel items
        /// give a 75-pixel tool strip, so PanelTop.Left is 75.
        /// </summary>
        public void Activate()
        {
            RefreshWorkspaceNode();
            RefreshMenus();
            mAdminForm.PanelToolbarPlaceholder.Controls.Clear();
            mAdminForm.PanelToolbarPlaceholder.Controls.Add(mAdminForm.MainToolStrip);
            mAdminForm.PanelToolbarPlaceholder.Controls.Add(PanelTop);
            AdjustToolBarWidth(mAdminForm.MainToolStrip);
            PanelTop.Dock = System.Windows.Forms.DockStyle.None;
            PanelTop.Top = 0;
            PanelTop.Height = 200;
            PanelTop.Left = mAdminForm.MainToolStrip.Width;
        }

        /// <summary>
        /// The width becomes the sum of the item widths, so two items 40 pixels wide give an 80
        /// pixel toolbar.
        /// </summary>
        private void AdjustToolBarWidth(System.Windows.Forms.ToolStrip toolBar)
        {
            int width = 0;
            foreach (System.Windows.Forms.ToolStripItem item in toolBar.Items)
            {
                width += item.Width;
            }

            // An empty toolbar ends up 0 pixels wide; only the items' Width values are summed,
            // with no padding or margins added.
            toolBar.Width = width;
        }

        /// <summary>
        /// A ToolStripItem can have only one owner, so adding it to the host's menu takes it out of
        /// its current dropdown. The items are copied to a list first so the source collection is
        /// not changed while it is being enumerated.
        /// </summary>
        private void RefreshMenus()
        {
            var menuItems = new System.Collections.Generic.List<System.Windows.Forms.ToolStripItem>();
            var enumerator = default(System.Collections.IEnumerator);
            try
            {
                enumerator = mnuWorkspace.Desktop.ToolStripMenuItem.DropDownItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var toolStripItem = (System.Windows.Forms.ToolStripItem)enumerator.Current;
                    menuItems.Add(toolStripItem);
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }

            // MenuEnterprise is not cleared first, so the workspace items are appended after
            // whatever it already holds.
            foreach (var currentItem in menuItems)
            {
                mAdminForm.MenuEnterprise.DropDownItems.Add(currentItem);
            }

            // The same list and enumerator variable are reused for the Setup menu.
            menuItems.Clear();
            try
            {
                enumerator = mnuSetup.Desktop.ToolStripMenuItem.DropDownItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var toolStripItem = (System.Windows.Forms.ToolStripItem)enumerator.Current;
                    menuItems.Add(toolStripItem);
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }

            // MenuSetup, unlike MenuEnterprise, is emptied before the setup items are moved in.
            mAdminForm.MenuSetup.DropDownItems.Clear();
            foreach (var currentItem1 in menuItems)
            {
                mAdminForm.MenuSetup.DropDownItems.Add(currentItem1);
            }
        }

        /// <summary>
        /// Null until Login succeeds.
        /// </summary>
        public global::Autodesk.Map.IM.Forms.Application Application
        {
            get
            {
                return mApplication;
            }
        }

        public void ShowHelp()
        {
            Application.ShowHelp("", "");
        }

        /// <summary>
        /// Marking the event handled stops WinForms from passing the help request on to parent
        /// controls, so only this control's help is shown.
        /// </summary>
        private void AdministratorForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            hlpevent.Handled = true;
            Application.ShowHelp("", "");
        }

        private void AdministratorForm_Load(object sender, EventArgs e)
        {
            // Application returns mApplication, so this assigns the current value again; the
            // setter detaches and reattaches the same five handlers.
            mApplication = this.Application;
            ThemaPanel.Controls.Add(ThemaTree.Desktop);
            ThemaTree.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
            Application.Desktop.AdminCaptionChanged += AdminCaptionChanged;
            Text = Application.Desktop.AdminCaption;
            // The MainAdmin toolbar must be set before Init, which reads its Buttons count to size
            // and place the toolbars.
            mMainToolbarControl.Toolbar = Application.ToolBars.Item(ApplicationToolbarType.MainAdmin);
            mMainToolbarControl.Refresh();
            // Init
            this.Init();
        }

        /// <summary>
        /// Keeps the control text in step with the desktop's admin caption after Load has set it
        /// once.
        /// </summary>
        private void AdminCaptionChanged(object sender, EventArgs e)
        {
            Text = Application.Desktop.AdminCaption;
        }

        /// <summary>
        /// Opening, refreshing and closing a workspace all rebuild through Init and then run
        /// Activate again.
        /// </summary>
        private void WorkspaceOpened(object sender, EventArgs e)
        {
            RefreshWorkspace();
        }

        private void mApplication_WorkspaceRefreshed(object sender, EventArgs e)
        {
            RefreshWorkspace();
        }

        private void RefreshWorkspace()
        {
            this.Init();
            Activate();
        }

        /// <summary>
        /// Init does nothing while the connection is closed, so this call may only rerun Activate
        /// on the existing state.
        /// </summary>
        private void WorkspaceClosed(object sender, EventArgs e)
        {
            this.Init();
            Activate();
        }

        private void mWorkspace_Updated(object sender, EventArgs e)
        {
            RefreshWorkspaceNode();
        }

        /// <summary>
        /// Does nothing before the first Init, which creates the node, or while there is no
        /// workspace. In enterprise mode the text is the Workspace resource, " - " and the name;
        /// otherwise it is the bare name.
        /// </summary>
        private void RefreshWorkspaceNode()
        {
            if (mWorkspaceNode != null && Application.Workspace != null)
            {
                if (Application.Connection.Identifier.EnterpriseMode)
                {
                    mWorkspaceNode.Text = My.Resources.Resources.Workspace + " - " + Application.Workspace.Name;
                }
                else
                {
                    mWorkspaceNode.Text = Application.Workspace.Name;
                }
            }
        }

        /// <summary>
        /// Rebuilds everything only while the connection is open; otherwise nothing changes. Old
        /// menu handlers are removed and Activate runs on the old state first. The tree, panels,
        /// tables and menus are then cleared and rebuilt, the plug-ins are loaded, and a starting
        /// node is selected and shown.
        /// </summary>
        private void Init()
        {
            if (Application.Connection.IsOpen)
            {
                RemoveEventHandlers();
                Activate();

                // Init workspaceNode
                try
                {
                    mWorkspace = Application.Workspace;
                    // Pages dropped here get no OnUnload call; unloading happens only in
                    // UnloadPlugIns.
                    mOptionPlugIns.Clear();
                    ThemaTree.Nodes.Clear();
                    PanelPlaceholder.Controls.Clear();
                    PanelTop.Controls.Clear();
                    // The main toolbar gets 30 pixels per button, so four buttons make it 120
                    // pixels wide.
                    if (mMainToolbarControl.Toolbar.Buttons.Count > 0)
                    {
                        PanelTop.Controls.Add(mMainToolbarControl.Desktop);
                        mMainToolbarControl.Desktop.Left = 0;
                        mMainToolbarControl.Desktop.Top = 0;
                        mMainToolbarControl.Desktop.Width = mMainToolbarControl.Toolbar.Buttons.Count * 30;
                        mMainToolbarControl.Desktop.Visible = true;
                    }

                    // A fresh root node is made on every rebuild; it enters the tree only when a
                    // workspace exists, though document nodes are attached to it regardless.
                    mWorkspaceNode = new TreeNode { Clickable = true, PictureFile = ImageResources.Desktop.IconNames.NIL_ICON.ToString() };
                    mMainMenu = new Menu();
                    mnuListDocument.Clear();
                    toolbarListDocument.Clear();
                    RefreshWorkspaceNode();
                    if (Application.Workspace != null)
                    {
                        ThemaTree.Nodes.Add(mWorkspaceNode);
                    }

                    // Init Menu
                    mnuWorkspace = new MenuItem();
                    // The workspace menu must exist before InitWorkspacePlugIns, which appends a
                    // separator and the page entries to it.
                    InitMenuItems(mnuWorkspace, Application.Menus.Item(ApplicationMenuType.WorkspaceAdmin).MenuItems);
                    if (Application.Workspace != null)
                    {
                        InitWorkspacePlugIns();
                    }

                    // Init Documents
                    Document firstDoc = null;
                    // Each document gets a menu item, a tree node under the workspace node and a
                    // toolbar; firstDoc is the document whose Add took the table's count to 1,
                    // that is, the first one.
                    foreach (Document docItem in Application.Documents)
                    {
                        var menuItem = new MenuItem();
                        mnuListDocument.Add(docItem, menuItem);
                        if (mnuListDocument.Count == 1)
                        {
                            firstDoc = docItem;
                        }

                        var docNode = new TreeNode
                        {
                            Text = My.Resources.Resources.Document + " - " + docItem.Name,
                            Tag = docItem,
                            Clickable = true,
                            PictureFile = Autodesk.Map.IM.ImageResources.Desktop.IconNames.NIL_ICON.ToString(),
                            Expanded = true
                        };
                        mWorkspaceNode.Nodes.Add(docNode);
                        // Guest connections get no document page plug-ins, but still get a menu
                        // item and a toolbar.
                        if (!docItem.Connection.IsGuestUser)
                        {
                            InitDocumentPlugIns(docItem, docNode, menuItem);
                        }

                        InitMenuItems(menuItem, docItem.ContextMenus.Item(DocumentContextMenuType.DocumentAdmin).MenuItems);
                        var documentToolBar = new ToolBarControl(false);
                        PanelTop.Controls.Add(documentToolBar.Desktop);
                        // Every document toolbar is placed at the same left edge, right after the
                        // main toolbar (120 for a four-button main toolbar, 0 with no buttons), so
                        // they overlap and SetCurrentDocumentMenu shows at most one.
                        int toolBarLeft = mMainToolbarControl.Toolbar.Buttons.Count > 0 ? mMainToolbarControl.Desktop.Width : 0;
                        documentToolBar.Desktop.Top = 0;
                        documentToolBar.Desktop.Left = toolBarLeft;
                        documentToolBar.Toolbar = docItem.ToolBars.Item(DocumentToolbarType.MainAdmin);
                        documentToolBar.Refresh();
                        documentToolBar.Desktop.Visible = true;
                        AdjustToolBarWidth(documentToolBar.Desktop);
                        toolbarListDocument.Add(docItem, documentToolBar);
                    }

                    // Init Setup
                    mnuSetup = new MenuItem();
                    InitMenuItems(mnuSetup, Application.Menus.Item(ApplicationMenuType.ToolsAdmin).MenuItems);

                    // Init Help
                    mnuHelp = new MenuItem();
                    InitMenuItems(mnuHelp, Application.Menus.Item(ApplicationMenuType.HelpAdmin).MenuItems);
                    mSetupNode = new TreeNode
                    {
                        Text = My.Resources.Resources.Setup,
                        PictureFile = ImageResources.Desktop.IconNames.NIL_ICON.ToString(),
                        Clickable = true
                    };
                    ThemaTree.Nodes.Add(mSetupNode);

                    // Workspace
                    mWorkspaceNode.Expanded = true;
                    // Runs after the setup node exists, because it adds pages under mSetupNode and
                    // may tag mWorkspaceNode with the workspace page.
                    InitApplicationPlugIns();

                    // Setup
                    mSetupNode.Expanded = true;

                    ThemaTree.Refresh();
                    // The Document menu is hidden first and shown again only when
                    // SetCurrentDocumentMenu finds firstDoc; with no documents, firstDoc stays
                    // null and the menu stays hidden.
                    mAdminForm.MenuDocument.Visible = false;
                    SetCurrentDocumentMenu(firstDoc);

                    System.Windows.Forms.TreeNode winNode;
                    // Outside enterprise mode with documents, the start node is the first child of
                    // the first root in the underlying tree; otherwise it is that root itself.
                    if (!Application.Connection.Identifier.EnterpriseMode && Application.Documents.Count > 0)
                    {
                        winNode = ThemaTree.Desktop.Nodes[0].Nodes[0];
                    }
                    else
                    {
                        winNode = ThemaTree.Desktop.Nodes[0];
                    }

                    // The Windows node is mapped back to its wrapper, and NodeClicked is called
                    // directly because setting the selection in code does not raise NodeClicked.
                    var node = ThemaTree.GetNode(winNode);
                    ThemaTree.SelectedNode = node;
                    ThemaTree.Desktop.SelectedNode = winNode;
                    NodeClicked(node);
                    ThemaTree.Desktop.ExpandAll();
                }
                catch (System.Exception ex)
                {
                    var t = ex;
                    // throw; rethrows the original exception with its stack trace intact after
                    // logging it.
                    log4net.LogManager.GetLogger(GetType()).Error("Exception in AdministratorForm.Init().", t);
                    throw;
                }
            }
        }

        /// <summary>
        /// Moves every item of the source collection into the target item; the cast throws if the
        /// collection holds anything other than a MenuItem.
        /// </summary>
        private void InitMenuItems(MenuItem menuItem, MenuItems menuItems)
        {
            var enumerator = default(System.Collections.IEnumerator);
            try
            {
                enumerator = menuItems.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var item = (MenuItem)enumerator.Current;
                    menuItem.MenuItems.Add(item);
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }
        }

        private void mnuQuit_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
        }

        /// <summary>
        /// When the clicked node shows a page owned by a document's admin plug-ins (compared by
        /// reference), that document's menu and toolbar become current and it becomes the active
        /// document. The loops do not stop at a match, so the last matching document wins. The node
        /// is then displayed through ThemaTree_NodeClicked2.
        /// </summary>
        private void ThemaTree_NodeClicked(object sender, Autodesk.Map.IM.Forms.Events.TreeNodeEventArgs e)
        {
            if (e.Node.Tag != null && e.Node.Tag is Autodesk.Map.IM.Forms.Interfaces.IOptionPage)
            {
                var optionPage = (Autodesk.Map.IM.Forms.Interfaces.IOptionPage)e.Node.Tag;
                foreach (Document docItem in Application.Documents)
                {
                    foreach (PlugIn plugIn in ((System.Collections.IEnumerable)docItem.AdminPagePlugIns))
                    {
                        if ((Autodesk.Map.IM.Forms.Interfaces.IOptionPage)plugIn.PlugInObject == optionPage)
                        {
                            SetCurrentDocumentMenu(docItem);
                            Application.Documents.Active = docItem;
                        }
                    }
                }
            }

            ThemaTree_NodeClicked2(System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(sender), e);
        }

        /// <summary>
        /// Shows the menu and toolbar of the given document and hides those of every other
        /// document. Each document in Application.Documents must have been registered by Init: a
        /// missing key gives null from the Hashtable indexer, and the following member access then
        /// throws. With null, no document matches and all are hidden.
        /// </summary>
        private void SetCurrentDocumentMenu(Document docItemCurrent)
        {
            foreach (Document docItem in Application.Documents)
            {
                var menuItem = (MenuItem)mnuListDocument[docItem];
                var toolBar = (ToolBarControl)toolbarListDocument[docItem];
                if (ReferenceEquals(docItemCurrent, docItem))
                {
                    mAdminForm.MenuDocument.Visible = true;
                    mAdminForm.MenuDocument.DropDownItems.Clear();
                    var menuItems = new System.Collections.Generic.List<MenuItem>();
                    foreach (MenuItem subItem in menuItem.MenuItems)
                    {
                        menuItems.Add(subItem);
                    }

                    foreach (var currentSubItem in menuItems)
                    {
                        // Each ToolStripItem can have one owner only, so adding it here takes it
                        // out of whatever strip held it before.
                        mAdminForm.MenuDocument.DropDownItems.Add(currentSubItem.Desktop.ToolStripItem);
                    }

                    // A guest document shows its entries in MenuDocument but hides its own menu
                    // item and toolbar; otherwise the toolbar is shown only if the toolbar reports
                    // IsAvailable.
                    if (docItem.Connection.IsGuestUser)
                    {
                        menuItem.Desktop.Visible = false;
                        toolBar.Desktop.Visible = false;
                    }
                    else
                    {
                        menuItem.Desktop.Visible = true;
                        toolBar.Desktop.Visible = toolBar.Toolbar.IsAvailable;
                    }
                }
                else
                {
                    menuItem.Desktop.Visible = false;
                    toolBar.Desktop.Visible = false;
                }
            }
        }

        /// <summary>
        /// Initializes the document's admin page plug-ins and records them for unloading. Every
        /// licensed and available page gets a tree node under the document node and a menu entry
        /// whose Tag leads back to that node, and a trailing separator is always appended, even
        /// when no page is added. Each page is cast to IPlugIn, so a page must implement both
        /// interfaces.
        /// </summary>
        private void InitDocumentPlugIns(Document docItem, TreeNode docNode, MenuItem menuItem)
        {
            var docPlugins = docItem.AdminPagePlugIns;
            docPlugins.Init();
            mPlugIns.Add(docPlugins);
            foreach (PlugIn plugIn in ((System.Collections.IEnumerable)docPlugins))
            {
                var optionPage = (Autodesk.Map.IM.Forms.Interfaces.IOptionPage)plugIn.PlugInObject;
                if (optionPage is not null)
                {
                    var plugInItem = (Autodesk.Map.IM.Forms.Interfaces.IPlugIn)optionPage;
                    if (plugInItem.LicenseAvailable() && plugInItem.IsPlugInAvailable)
                    {
                        var newNode = new TreeNode();
                        optionPage.Tree = ThemaTree;
                        optionPage.TreeNode = newNode;
                        // Text is read only after OnLoad, so a page can set it there; an empty
                        // Text becomes "???".
                        optionPage.OnLoad(optionPage, null);
                        if (Operators.CompareString(optionPage.Text, "", false) == 0)
                        {
                            optionPage.Text = "???";
                        }

                        docNode.Nodes.Add(newNode);
                        newNode.Text = optionPage.Text;
                        newNode.Tag = optionPage;
                        newNode.PictureFile = ImageResources.Desktop.IconNames.NIL_ICON.ToString();
                        newNode.Clickable = true;

                        optionPage.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
                        mOptionPlugIns.Add(optionPage);
                        // The document settings page gets no node of its own: its node is removed
                        // and the document node itself is tagged with the page, so clicking the
                        // document opens the settings. Its menu entry therefore points at the
                        // document node. The & evaluates both comparisons.
                        if (Operators.CompareString(plugIn.ClassNamespace, "Autodesk.Map.IM.Administrator.DocumentSettings", false) == 0 & Operators.CompareString(plugIn.ClassName, "DocumentSettingsAdminPageControl", false) == 0)
                        {
                            // Special handling for DocumentSettingsAdminPageControl
                            docNode.Nodes.Remove(newNode);
                            docNode.Tag = optionPage;
                            var subMenuItem = new MenuItem();
                            subMenuItem.Click += MenuItem_Click;
                            subMenuItem.Tag = (object)docNode;
                            menuItem.MenuItems.AddDynamic(subMenuItem, optionPage.MenuItemText);
                        }
                        else
                        {
                            var subMenuItem = new MenuItem();
                            subMenuItem.Click += MenuItem_Click;
                            subMenuItem.Tag = newNode;
                            menuItem.MenuItems.AddDynamic(subMenuItem, optionPage.MenuItemText);
                        }
                    }
                }
            }

            var dummyMenu = new MenuItem();
            menuItem.MenuItems.AddDynamic(dummyMenu, "-");
        }

        /// <summary>
        /// Every menu entry made by the Init*PlugIns methods stores its TreeNode in Tag, which this
        /// cast relies on.
        /// </summary>
        private void MenuItem_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
        {
            var node = (TreeNode)((MenuItem)sender).Tag;
            ActivateTreeNode(node);
        }

        /// <summary>
        /// Selects the node in both the wrapper tree and the Windows tree before showing its page.
        /// </summary>
        private void ActivateTreeNode(TreeNode node)
        {
            ThemaTree.SelectedNode = node;
            ThemaTree.Desktop.SelectedNode = node.WinNode;

            // not fired automatically, so do it manualy
            NodeClicked(node);
        }

        /// <summary>
        /// Same loading steps as for document pages, but nodes go under the workspace node and
        /// entries into the workspace menu. A separator is inserted just before the first page that
        /// passes the license and availability checks, so no separator appears when none passes.
        /// </summary>
        private void InitWorkspacePlugIns()
        {
            var workspacePlugins = Application.WorkspaceAdminPagePlugIns;
            mPlugIns.Add(workspacePlugins);
            workspacePlugins.Init();
            bool firstLoop = true;
            foreach (PlugIn plugIn in ((System.Collections.IEnumerable)workspacePlugins))
            {
                var optionPage = (Autodesk.Map.IM.Forms.Interfaces.IOptionPage)plugIn.PlugInObject;
                if (optionPage is not null)
                {
                    var plugInItem = (Autodesk.Map.IM.Forms.Interfaces.IPlugIn)optionPage;
                    if (plugInItem.LicenseAvailable() && plugInItem.IsPlugInAvailable)
                    {
                        if (firstLoop)
                        {
                            var dummyMenu = new MenuItem();
                            mnuWorkspace.MenuItems.AddDynamic(dummyMenu, "-");
                            firstLoop = false;
                        }

                        var newNode = new TreeNode();
                        optionPage.Tree = ThemaTree;
                        optionPage.TreeNode = newNode;
                        optionPage.OnLoad(optionPage, null);
                        if (Operators.CompareString(optionPage.Text, "", false) == 0)
                        {
                            optionPage.Text = "???";
                        }

                        mWorkspaceNode.Nodes.Add(newNode);
                        newNode.Text = optionPage.Text;
                        newNode.Tag = optionPage;
                        newNode.PictureFile = ImageResources.Desktop.IconNames.NIL_ICON.ToString();
                        newNode.Clickable = true;

                        optionPage.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
                        mOptionPlugIns.Add(optionPage);
                        var subMenuItem = new MenuItem();
                        subMenuItem.Click += MenuItem_Click;
                        subMenuItem.Tag = newNode;
                        mnuWorkspace.MenuItems.AddDynamic(subMenuItem, optionPage.MenuItemText);
                    }
                }
            }
        }

        /// <summary>
        /// The WorkspaceAdminPage plug-in is attached to the existing workspace node, with no node
        /// or menu entry of its own; every other licensed page gets a node under the setup node and
        /// an entry in the setup menu.
        /// </summary>
        private void InitApplicationPlugIns()
        {
            var applicationPlugIns = Application.ApplicationAdminPagePlugIns;
            mPlugIns.Add(applicationPlugIns);
            applicationPlugIns.Init();
            foreach (PlugIn plugIn in ((System.Collections.IEnumerable)applicationPlugIns))
            {
                var optionPage = (Autodesk.Map.IM.Forms.Interfaces.IOptionPage)plugIn.PlugInObject;
                if (optionPage is not null)
                {
                    var plugInItem = (Autodesk.Map.IM.Forms.Interfaces.IPlugIn)optionPage;
                    if (plugInItem.LicenseAvailable() && plugInItem.IsPlugInAvailable)
                    {
                        if (Operators.CompareString(plugIn.ClassNamespace, "Autodesk.Map.IM.Forms.Manager", false) == 0 & Operators.CompareString(plugIn.ClassName, "WorkspaceAdminPage", false) == 0)
                        {
                            optionPage.Tree = ThemaTree;
                            optionPage.TreeNode = mWorkspaceNode;
                            optionPage.OnLoad(optionPage, null);
                            mWorkspaceNode.Tag = optionPage;
                            mWorkspaceNode.Clickable = true;

                            optionPage.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
                            mOptionPlugIns.Add(optionPage);
                        }
                        else
                        {
                            var newNode = new TreeNode();
                            optionPage.Tree = ThemaTree;
                            optionPage.TreeNode = newNode;
                            optionPage.OnLoad(optionPage, null);
                            if (Operators.CompareString(optionPage.Text, "", false) == 0)
                            {
                                optionPage.Text = "???";
                            }

                            mSetupNode.Nodes.Add(newNode);
                            newNode.Text = optionPage.Text;
                            newNode.Tag = optionPage;
                            newNode.PictureFile = ImageResources.Desktop.IconNames.NIL_ICON.ToString();
                            newNode.Clickable = true;

                            optionPage.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
                            mOptionPlugIns.Add(optionPage);
                            var subMenuItem = new MenuItem();
                            subMenuItem.Click += MenuItem_Click;
                            subMenuItem.Tag = newNode;
                            mnuSetup.MenuItems.AddDynamic(subMenuItem, optionPage.MenuItemText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks every loaded page, even after one has refused. Cancel is reset to the running
        /// result before each call, so once a page cancels, each later page is called with Cancel
        /// already true. Example: pages A, B and C where only B cancels: C starts with Cancel true
        /// and the result is false. With no pages the result is true.
        /// </summary>
        public bool CanClosePlugins()
        {
            bool result;
            var e = new global::Autodesk.Map.IM.Forms.Events.CancelEventArgs();
            var cancel = false;
            foreach (Interfaces.IOptionPage optionPage in mOptionPlugIns)
            {
                e.Cancel = cancel;
                optionPage.OnClosing(this, e);
                if (e.Cancel)
                {
                    cancel = true;
                }
            }

            result = !cancel;
            return result;
        }

        /// <summary>
        /// Each page's OnUnload is called with Cancel set to the opposite of save, so save true
        /// passes Cancel false. Then every plug-in collection is Reset and both lists are emptied;
        /// mFirstTimeList is kept.
        /// </summary>
        public void UnloadPlugIns(bool save)
        {
            mPluginsUnloaded = true;
            var plugInEventArgs = new global::Autodesk.Map.IM.Forms.Events.CancelEventArgs();
            foreach (Interfaces.IOptionPage optionPage in mOptionPlugIns)
            {
                plugInEventArgs.Cancel = !save;
                optionPage.OnUnload(this, plugInEventArgs);
            }

            foreach (PlugIns pluginCol in mPlugIns)
            {
                pluginCol.Reset();
            }

            mOptionPlugIns.Clear();
            mPlugIns.Clear();
        }

        private void ThemaTree_NodeClicked2(object sender, Autodesk.Map.IM.Forms.Events.TreeNodeEventArgs e)
        {
            var node = e.Node;
            NodeClicked(node);
        }

        /// <summary>
        /// Clears the page area, then shows the node's page if its Tag is an option page, calling
        /// OnActivatedFirstTime once per page object. Any other node shows the info label, with its
        /// text chosen from the workspace or node text.
        /// </summary>
        private void NodeClicked(TreeNode node)
        {
            var node_ = node;
            PanelPlaceholder.Controls.Clear();
            if (node.Tag is Autodesk.Map.IM.Forms.Interfaces.IOptionPage)
            {
                var optionPage = (Autodesk.Map.IM.Forms.Interfaces.IOptionPage)node.Tag;
                if (!mFirstTimeList.Contains(optionPage))
                {
                    mFirstTimeList.Add(optionPage);
                    optionPage.OnActivatedFirstTime(optionPage, null);
                }

                if (PanelPlaceholder.Controls.Count == 0)
                {
                    PanelPlaceholder.Controls.Add(optionPage.Desktop);

                    optionPage.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
                }

                if (!(node_.Tag is Autodesk.Map.IM.Forms.Interfaces.IOptionPage))
                {
                    mTreeNodeEventArgs.Node = node_;
                    optionPage.OnTreeNodeClicked(this, mTreeNodeEventArgs);
                }
                else
                {
                    optionPage.OnReset(optionPage, null);
                }
            }
            else
            {
                PanelPlaceholder.Controls.Add(mInfoLabel);
                mInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
                // Outside enterprise mode the workspace root shows the TxtInfoLabel resource;
                // every other node, including the enterprise-mode workspace root, shows its own
                // text.
                if (!Application.Connection.EnterpriseMode && ReferenceEquals(node, mWorkspaceNode))
                {
                    mInfoLabel.Text = My.Resources.Resources.TxtInfoLabel;
                }
                else
                {
                    mInfoLabel.Text = node.Text;
                }

                mInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // A guest document shows the guest message in red and is made current here,
                // because InitDocumentPlugIns gave it no pages to select.
                if (node.Tag is Document)
                {
                    var document = (Document)node.Tag;
                    if (document.Connection.IsGuestUser)
                    {
                        mInfoLabel.Text = My.Resources.Resources.ThisIsAGuestDocument;
                        mInfoLabel.ForeColor = System.Drawing.Color.Red;
                        SetCurrentDocumentMenu(document);
                    }
                }
            }
        }

        /// <summary>
        /// Pages are only asked when nobody has cancelled yet and the connection is open; any
        /// refusing page cancels the workspace close.
        /// </summary>
        private void mApplication_WorkspaceClosing(object sender, global::Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
        {
            if (!e.Cancel && Application.Connection.IsOpen)
            {
                e.Cancel = !CanClosePlugins();
            }
        }

        /// <summary>
        /// Runs after closing was not cancelled, so pages are unloaded with save true.
        /// </summary>
        private void mApplication_WorkspaceClose(object sender, EventArgs e)
        {
            UnloadPlugIns(true);
        }

        /// <summary>
        /// Argument order differs from FindNode, which takes the name first. The bool result is
        /// dropped, so an unmatched name just leaves the current selection unchanged.
        /// </summary>
        public void ActivateAdminElement(string elementParent, string elementName)
        {
            FindNode(ThemaTree.Nodes, elementName, elementParent);
        }

        private bool FindNode(global::Autodesk.Map.IM.Forms.TreeNodes nodes, string elementName, string elementParent)
        {
            var enumerator = default(System.Collections.IEnumerator);
            // The name is trimmed and upper-cased, and so is the full type name of each node's
            // page, so case and surrounding spaces are ignored. For example, " a.b.Page " matches
            // a page of type A.B.Page. The nodes in the given collection and their children are
            // checked depth first, and the first match wins. A given parent limits the search to
            // the document of that name.
            elementName = elementName.Trim().ToUpper();
            var success = false;
            try
            {
                enumerator = nodes.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    var node = (TreeNode)enumerator.Current;
                    // Only nodes tagged with an option page can match, and the full type name of
                    // the page is compared, not the node text.
                    if (node.Tag is not null && node.Tag is Autodesk.Map.IM.Forms.Interfaces.IOptionPage && Operators.CompareString(node.Tag.GetType().FullName.ToUpper(), elementName, false) == 0)
                    {
                        ThemaTree.SelectedNode = node;
                        ThemaTree.Desktop.SelectedNode = node.Desktop;
                        NodeClicked(node);
                        success = true;
                        break;
                    }
                    else if (!(node.Tag is Document document && !string.IsNullOrEmpty(elementParent) && document.Name != elementParent) && FindNode(node.Nodes, elementName, elementParent))
                    {
                        success = true;
                        break;
                    }
                }
            }
            finally
            {
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }

            return success;
        }

        /// <summary>
        /// Pages are unloaded, with save true, only when all of them agree to close, but Init
        /// rebuilds either way and reloads the plug-ins while the connection is open.
        /// </summary>
        public void ClosePlugins()
        {
            if (CanClosePlugins())
            {
                UnloadPlugIns(true);
            }

            Init();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components is not null)
                    components.Dispose();
                // Also disposes the Application taken in Login, so the Application must not be
                // used after this control is disposed.
                if (mApplication is not null)
                {
                    mApplication.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
