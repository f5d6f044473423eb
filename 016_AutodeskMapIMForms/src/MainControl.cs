/*
 * Hosts the main desktop layout: a top menu, a fly-in host, a document tab area on the left and a
 * dock-in dialog panel on the right, split by a splitter, inside a MainDialog window that is
 * attached later through SetForm. Init logs in through the Application, hands this control to the
 * desktop and marks it loaded, while Application events switch ribbon mode and reset the tab look.
 * The dialog panel opens when the first dock-in item arrives and closes when the last one goes,
 * and the panel and window widths are kept in disk settings by SaveSize, which mSaveSizeFlag
 * blocks during those layout changes. QuitIt closes the workspace and documents, unloads the
 * application and raises Quitted, and theme support subscribes to a theme reactor only when
 * requested.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms
{
    internal partial class MainControl : UserControl, IThemeChange
    {
        private IContainer components;
        internal System.Windows.Forms.Panel PanelOutter;
        internal System.Windows.Forms.Panel pnl_Dialog;
        internal DockInContainer ctl_dockContainer;
        internal System.Windows.Forms.Splitter ctl_VSplitter;
        internal ToolStripStatusLabel ctl_Panel1;
        internal System.Windows.Forms.Panel pnl_Left;
        internal System.Windows.Forms.Panel pnl_Document;
        internal AcMapThemedTabControl tab_Document;
        internal System.Windows.Forms.Label LabelTabCaption;
        internal AcMapThemedStatusBar ctl_StatusBar;
        internal FlyInContainer ApplicationFlyInHost;
        internal ToolStripMenuItem MenuToolStripMenuItem;
        internal MenuStrip TopMenu;

        private MainDialog mMainDialog;
        private Autodesk.Map.IM.Settings.Disk mDiskSettings;
        private Application _mApplication;
        private bool mIsThemeSupportable;
        /// <summary>
        /// Boxed header height and width offset scaled for high DPI, converted with
        /// Conversions.ToInteger where they are applied to tab_Document.ItemSize.
        /// </summary>
        private object mTabHeaderHeight;
        private object mTabHeaderWidthOffset;

        private delegate void SetToForegroundCallback();

        /// <summary>
        /// Events are wired before the mApplication setter and InitializeComponent run; theme
        /// registration and the first RefreshForTheme happen only after the child controls exist,
        /// because RefreshForTheme touches them.
        /// </summary>
        public MainControl(Application application, bool themeSupporable = false)
        {
            this.Load += new EventHandler(MainControl_Load);
            this.HelpRequested += new HelpEventHandler(MainControl_HelpRequested);
            this.SizeChanged += new EventHandler(MainControl_SizeChanged);

            mDiskSettings = new Autodesk.Map.IM.Settings.Disk();
            mIsLoaded = false;
            mIsThemeSupportable = false;
            mTabHeaderHeight = ControlHiPPIHelper.ReCalcValueUnderHiPPI(21);
            mTabHeaderWidthOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);

            // Goes through the private property setter, so the InitComplete and workspace handlers
            // get attached to this application here.
            mApplication = application;
            InitializeComponent();

            mIsThemeSupportable = themeSupporable;
            if (mIsThemeSupportable)
            {
                ((IThemeChange)this).Register();
                this.RefreshForTheme();
            }
        }

        /// <summary>
        /// Unregistering is tied to mIsThemeSupportable so only a control that registered in the
        /// constructor removes itself from the theme reactor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                mMainDialog = null;
                // Setting the property to null also detaches the four application event handlers
                // through its setter.
                mApplication = null;
                if (mIsThemeSupportable)
                    ((IThemeChange)this).Unregister();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is resolved in reverse order of Controls.Add, so the fly-in host takes the top
        /// and the status bar its edge first, then pnl_Left docks left, the splitter (left-docked
        /// by default) sits beside it and pnl_Dialog fills the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelOutter = new System.Windows.Forms.Panel();
            this.pnl_Dialog = new System.Windows.Forms.Panel();
            this.ctl_dockContainer = new DockInContainer();
            this.ctl_VSplitter = new System.Windows.Forms.Splitter();
            this.pnl_Left = new System.Windows.Forms.Panel();
            this.pnl_Document = new System.Windows.Forms.Panel();
            this.LabelTabCaption = new System.Windows.Forms.Label();
            this.tab_Document = new AcMapThemedTabControl();
            this.ctl_StatusBar = new AcMapThemedStatusBar();
            this.ctl_Panel1 = new ToolStripStatusLabel();
            this.ApplicationFlyInHost = new FlyInContainer();
            this.TopMenu = new MenuStrip();
            this.MenuToolStripMenuItem = new ToolStripMenuItem();
            this.PanelOutter.SuspendLayout();
            this.pnl_Dialog.SuspendLayout();
            this.pnl_Left.SuspendLayout();
            this.pnl_Document.SuspendLayout();
            this.TopMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // PanelOutter
            //
            this.PanelOutter.Controls.Add(this.pnl_Dialog);
            this.PanelOutter.Controls.Add(this.ctl_VSplitter);
            this.PanelOutter.Controls.Add(this.pnl_Left);
            this.PanelOutter.Controls.Add(this.ctl_StatusBar);
            this.PanelOutter.Controls.Add(this.ApplicationFlyInHost);
            this.PanelOutter.Dock = DockStyle.Fill;
            this.PanelOutter.Location = new Point(0, 21);
            this.PanelOutter.Name = "PanelOutter";
            this.PanelOutter.Size = new Size(400, 307);
            this.PanelOutter.TabIndex = 0;
            //
            // pnl_Dialog
            //
            this.pnl_Dialog.BorderStyle = BorderStyle.Fixed3D;
            this.pnl_Dialog.Controls.Add(this.ctl_dockContainer);
            this.pnl_Dialog.Dock = DockStyle.Fill;
            this.pnl_Dialog.Location = new Point(112, 47);
            this.pnl_Dialog.Name = "pnl_Dialog";
            this.pnl_Dialog.Size = new Size(288, 244);
            this.pnl_Dialog.TabIndex = 17;
            //
            // ctl_dockContainer
            //
            this.ctl_dockContainer.Alignment = TabAlignment.Bottom;
            this.ctl_dockContainer.AllowDockOut = true;
            this.ctl_dockContainer.AutoPageOrder = false;
            this.ctl_dockContainer.Dock = DockStyle.Fill;
            this.ctl_dockContainer.Location = new Point(0, 0);
            this.ctl_dockContainer.Name = "ctl_dockContainer";
            this.ctl_dockContainer.ShowTabs = true;
            this.ctl_dockContainer.Size = new Size(284, 240);
            this.ctl_dockContainer.TabIndex = 0;
            this.ctl_dockContainer.AllDockinItemsRemoved += new EventHandler(this.ctl_dockContainer_AllDockInItemsRemoved);
            this.ctl_dockContainer.FirstDockinItemAdded += new EventHandler(this.ctl_dockContainer_FirstDockInItemAdded);
            //
            // ctl_VSplitter
            //
            this.ctl_VSplitter.Location = new Point(104, 47);
            this.ctl_VSplitter.Name = "ctl_VSplitter";
            this.ctl_VSplitter.Size = new Size(8, 244);
            this.ctl_VSplitter.TabIndex = 16;
            this.ctl_VSplitter.TabStop = false;
            //
            // pnl_Left
            //
            this.pnl_Left.Controls.Add(this.pnl_Document);
            this.pnl_Left.Dock = DockStyle.Left;
            this.pnl_Left.Location = new Point(0, 47);
            this.pnl_Left.Name = "pnl_Left";
            this.pnl_Left.Size = new Size(104, 244);
            this.pnl_Left.TabIndex = 15;
            //
            // pnl_Document
            //
            this.pnl_Document.BackColor = Color.White;
            this.pnl_Document.BorderStyle = BorderStyle.Fixed3D;
            this.pnl_Document.Controls.Add(this.LabelTabCaption);
            this.pnl_Document.Controls.Add(this.tab_Document);
            this.pnl_Document.Dock = DockStyle.Fill;
            this.pnl_Document.Location = new Point(0, 0);
            this.pnl_Document.Name = "pnl_Document";
            this.pnl_Document.Size = new Size(104, 244);
            this.pnl_Document.TabIndex = 2;
            this.pnl_Document.SizeChanged += new EventHandler(this.pnl_Document_SizeChanged);
            //
            // LabelTabCaption
            //
            this.LabelTabCaption.BackColor = SystemColors.Control;
            this.LabelTabCaption.Location = new Point(0, 0);
            this.LabelTabCaption.Name = "LabelTabCaption";
            this.LabelTabCaption.Size = new Size(64, 16);
            this.LabelTabCaption.TabIndex = 1;
            this.LabelTabCaption.Text = "...";
            //
            // tab_Document
            //
            this.tab_Document.Dock = DockStyle.Fill;
            this.tab_Document.Location = new Point(0, 0);
            this.tab_Document.Multiline = true;
            this.tab_Document.Name = "tab_Document";
            this.tab_Document.Padding = new Point(0, 0);
            this.tab_Document.SelectedIndex = 0;
            this.tab_Document.Size = new Size(100, 240);
            this.tab_Document.SizeMode = TabSizeMode.Fixed;
            this.tab_Document.TabIndex = 0;
            this.tab_Document.ControlAdded += new ControlEventHandler(this.tab_Document_ControlAdded);
            this.tab_Document.SelectedIndexChanged += new EventHandler(this.tab_Document_SelectedIndexChanged);
            //
            // ctl_StatusBar
            //
            this.ctl_StatusBar.AutoSize = false;
            this.ctl_StatusBar.Location = new Point(0, 291);
            this.ctl_StatusBar.Name = "ctl_StatusBar";
            this.ctl_StatusBar.Items.AddRange(new ToolStripItem[] { this.ctl_Panel1 });
            this.ctl_StatusBar.Size = new Size(400, 16);
            this.ctl_StatusBar.TabIndex = 14;
            //
            // ctl_Panel1
            //
            this.ctl_Panel1.AutoSize = true;
            this.ctl_Panel1.BorderStyle = Border3DStyle.Flat;
            this.ctl_Panel1.Name = "ctl_Panel1";
            this.ctl_Panel1.Width = 10;
            //
            // ApplicationFlyInHost
            //
            this.ApplicationFlyInHost.AutoHeight = true;
            this.ApplicationFlyInHost.Dock = DockStyle.Top;
            this.ApplicationFlyInHost.Location = new Point(0, 0);
            this.ApplicationFlyInHost.Name = "ApplicationFlyInHost";
            this.ApplicationFlyInHost.Size = new Size(400, 47);
            this.ApplicationFlyInHost.TabIndex = 1;
            //
            // TopMenu
            //
            this.TopMenu.Items.AddRange(new ToolStripItem[] { this.MenuToolStripMenuItem });
            this.TopMenu.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.TopMenu.Location = new Point(0, 0);
            this.TopMenu.Name = "TopMenu";
            this.TopMenu.Size = new Size(400, 21);
            this.TopMenu.TabIndex = 18;
            //
            // MenuToolStripMenuItem
            //
            this.MenuToolStripMenuItem.Name = "MenuToolStripMenuItem";
            this.MenuToolStripMenuItem.Size = new Size(45, 17);
            this.MenuToolStripMenuItem.Text = "Menu";
            //
            // MainControl
            //
            this.Controls.Add(this.PanelOutter);
            this.Controls.Add(this.TopMenu);
            this.Name = "MainControl";
            this.Size = new Size(400, 328);
            this.PanelOutter.ResumeLayout(false);
            this.pnl_Dialog.ResumeLayout(false);
            this.pnl_Left.ResumeLayout(false);
            this.pnl_Document.ResumeLayout(false);
            this.TopMenu.ResumeLayout(false);
            this.TopMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        [DllImport("user32", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern int SetForegroundWindow(IntPtr hwnd);

        /// <summary>
        /// Fires, when the user clicked the quit button (X) of the application.
        /// </summary>
        public event EventHandler Quitted;
        /// <summary>
        /// Displays or hides the window's Control-menu box.
        /// </summary>
        public bool ControlBox
        {
            set
            {
                if (mMainDialog != null)
                    mMainDialog.ControlBox = value;
            }
        }

        /// <summary>
        /// Gets the "Main Dialog" in which all other dialogs or control belong to it.
        /// </summary>
        public MainDialog MainDialog
        {
            get { return mMainDialog; }
        }
        /// <summary>
        /// Gets or sets the desktop's caption.
        /// </summary>
        public string Caption
        {
            get
            {
                if (mMainDialog != null)
                    return mMainDialog.Text;

                return "";
            }
            set
            {
                if (mMainDialog != null)
                    mMainDialog.Text = value;
            }
        }

        /// <summary>
        /// Can be called from any thread: off the UI thread it re-enters itself through Invoke, so
        /// the Win32 SetForegroundWindow call always runs on the thread that owns the dialog
        /// handle.
        /// </summary>
        internal void SetToForeground()
        {
            if (InvokeRequired)
            {
                SetToForegroundCallback func = SetToForeground;
                Invoke(func);
            }
            else
            {
                if (mMainDialog != null)
                {
                    // Reading Handle of a disposed form would fail, so a closed dialog is skipped
                    // silently.
                    if (!mMainDialog.IsDisposed)
                        SetForegroundWindow(this.mMainDialog.Handle);
                }
            }
        }

        /// <summary>
        /// Sets whether the desktop dialog is always drawn over other windows.
        /// </summary>
        public bool TopMost
        {
            set
            {
                if (mMainDialog != null)
                    mMainDialog.TopMost = value;
            }
        }

        /// <summary>
        /// Gets the main menu of the desktop.
        /// </summary>
        internal MenuStrip Menu
        {
            get
            {
                return this.TopMenu;
            }
        }

        /// <summary>
        /// Sets the dialog-window that hosts this control.
        /// </summary>
        internal void SetForm(MainDialog value)
        {
            mMainDialog = value;
        }
        /// <summary>
        /// Initializes the desktop-dialog.
        /// </summary>
        /// <param name="isAcadEmbedded">Must be true if called as embedded in AutoCAD.</param>
        /// <returns>True, if the initialization was successfully; otherwise false.</returns>
        [Obsolete("Use Init() without any parameters.", true)]
        public bool Init(bool isAcadEmbedded)
        {
            return this.Init();
        }


        /// <summary>
        /// Becomes true only after a successful login in Init and false again at the end of a
        /// successful QuitIt; QuitIt returns at once while it is false.
        /// </summary>
        bool mIsLoaded = false;

        /// <summary>
        /// Initializes the desktop-dialog.
        /// </summary>
        /// <returns>True, if the initialization was successfully; otherwise false.</returns>
        public bool Init()
        {
            bool initialized = true;
            if (!mIsLoaded)
            {
                Autodesk.Map.IM.Forms.Desktop.StyleInfo.InitWpfStyle();

                mIsLoaded = false;
                this.ApplicationFlyInHost.Visible = true;
                // The menu is cleared before Desktop.Init receives this control, so the desktop
                // builds TopMenu from an empty item list.
                this.TopMenu.Items.Clear();
                this.PanelOutter.Visible = true;
                this.Menu.Visible = true;

                if (!mApplication.Login())
                {
                    this.PanelOutter.Visible = true;
                    this.Visible = false;
                    initialized = false;
                }
                else
                {
                    if (!mApplication.IsInBackgroundMode)//make sure not activate mainDesktop Dialog in backgroundMode
                        mApplication.Activate();

                    // Only reached after a successful login, so the desktop setup always sees a
                    // logged-in application.
                    Application.Desktop.Init(this);

                    this.Visible = true;
                    mIsLoaded = true;
                    // Raised after mIsLoaded is set; the InitComplete event it may fire reaches
                    // mApplication_InitComplete, which refreshes ribbon mode.
                    mApplication.OnInitComplete();
                }
            }
            return initialized;
        }




        /// <summary>
        /// Gets the Topobase-Application object of this desktop.
        /// </summary>
        public Application Application
        {
            get
            {
                return mApplication;
            }
        }

        /// <summary>
        /// Moves the event subscriptions from the old application to the new one, so handlers never
        /// stay attached to a replaced application and are not added twice for the same one.
        /// </summary>
        private Application mApplication
        {
            get { return _mApplication; }
            set
            {
                if (_mApplication != null)
                {
                    _mApplication.InitComplete -= new EventHandler(this.mApplication_InitComplete);
                    _mApplication.WorkspaceClosed -= new EventHandler(this.mApplication_WorkspaceClosed);
                    _mApplication.WorkspaceOpened -= new EventHandler(this.mApplication_WorkspaceOpened);
                    _mApplication.WorkspaceRefreshed -= new EventHandler(this.mApplication_WorkspaceRefreshed);
                }
                _mApplication = value;
                if (_mApplication != null)
                {
                    _mApplication.InitComplete += new EventHandler(this.mApplication_InitComplete);
                    _mApplication.WorkspaceClosed += new EventHandler(this.mApplication_WorkspaceClosed);
                    _mApplication.WorkspaceOpened += new EventHandler(this.mApplication_WorkspaceOpened);
                    _mApplication.WorkspaceRefreshed += new EventHandler(this.mApplication_WorkspaceRefreshed);
                }
            }
        }

        /// <summary>
        /// Starts in the collapsed layout: no dialog panel and no splitter, with the document area
        /// filling the whole width.
        /// </summary>
        private void MainControl_Load(object sender, EventArgs e)
        {
            this.ctl_VSplitter.Visible = false;
            this.pnl_Dialog.Visible = false;
            this.pnl_Left.Dock = DockStyle.Fill;
            InitTabControl();
        }

        bool mSaveSizeFlag = false;

        /// <summary>
        /// Switching the dock to Left and showing panels resizes pnl_Document, whose SizeChanged
        /// calls SaveSize; the flag is cleared during the switch so those transient sizes are not
        /// stored, and set again at the end.
        /// </summary>
        internal void ShowDialogPanel()
        {
            this.mSaveSizeFlag = false;
            if (!this.ctl_dockContainer.Visible)
            {
                this.ctl_dockContainer.Visible = true;
                this.pnl_Left.Dock = DockStyle.Left;
                this.ctl_VSplitter.Visible = true;
                this.pnl_Dialog.Visible = true;
                if (mMainDialog != null)
                {
                    this.mMainDialog.Show();
                    mMainDialog.Activate();
                }

                // Missing or non-numeric stored text gives 0 through Conversion.Val and then falls
                // back to 1000. Example: DocWidth 600 and DiaWidth 400 make the window 1000 wide,
                // the dock container 400 and pnl_Left the control width minus 400.
                int diaWidth = (int)Math.Round(Conversion.Val(mDiskSettings.ReadString("Topobase", "DiaWidth", (Autodesk.Map.IM.Settings.Dependency)2) ?? string.Empty));
                int docWidth = (int)Math.Round(Conversion.Val(mDiskSettings.ReadString("Topobase", "DocWidth", (Autodesk.Map.IM.Settings.Dependency)2) ?? string.Empty));
                if (diaWidth == 0)
                    diaWidth = 1000;
                if (docWidth == 0)
                    docWidth = 1000;
                if (mMainDialog != null)
                {
                    this.mMainDialog.Width = (docWidth + diaWidth);
                    ctl_dockContainer.Width = diaWidth;
                    pnl_Left.Width = (this.Width - diaWidth);
                }
                else
                {
                    // Without a host window only an oversized left panel is corrected, cutting it
                    // to half the outer panel, e.g. 400 becomes 200.
                    if (pnl_Left.Width > PanelOutter.Size.Width)
                    {
                        pnl_Left.Width = Convert.ToInt32(Math.Round(PanelOutter.Size.Width / 2.0));
                    }
                }
            }
            this.mSaveSizeFlag = true;
        }

        /// <summary>
        /// Raises ControlRemoved for a control without removing it from any collection, so only
        /// subscribers of that event react.
        /// </summary>
        internal void ControlRemove(System.Windows.Forms.Control Ctrl)
        {
            ControlEventArgs e = new ControlEventArgs(Ctrl);
            this.OnControlRemoved(e);
        }

        internal void ActivateForm()
        {
            if (mMainDialog != null)
            {
                mMainDialog.Activate();
            }
        }

        internal void CloseForm()
        {
            if (mMainDialog != null)
            {
                mMainDialog.Close();
            }
        }

        private void ctl_dockContainer_AllDockInItemsRemoved(object sender, EventArgs e)
        {
            HideDialogPanel();
        }

        private void ctl_dockContainer_FirstDockInItemAdded(object sender, EventArgs e)
        {
            ShowDialogPanel();
        }

        /// <summary>
        /// Closes the panel only while it is visible and no dock-in items remain. The dialog width
        /// is stored first and the window is restored to Normal so its width can be set back to the
        /// stored DocWidth.
        /// </summary>
        internal void HideDialogPanel()
        {
            this.mSaveSizeFlag = false;
            if (this.pnl_Dialog.Visible & (this.ctl_dockContainer.DockIns.Count == 0))
            {
                if ((mMainDialog != null) && (mMainDialog.WindowState != FormWindowState.Normal))
                {
                    mMainDialog.WindowState = FormWindowState.Normal;
                }
                mDiskSettings.Write("Topobase", "DiaWidth", (Autodesk.Map.IM.Settings.Dependency)2, this.ctl_dockContainer.Width);
                if (mMainDialog != null)
                {
                    try
                    {
                        // A non-numeric stored DocWidth throws InvalidCastException, which is
                        // swallowed so the panel still collapses with the window width unchanged.
                        this.mMainDialog.Width = Conversions.ToInteger(this.mDiskSettings.ReadString("Topobase", "DocWidth", (Autodesk.Map.IM.Settings.Dependency)2));
                    }
                    catch (InvalidCastException)
                    {
                    }
                }
                this.pnl_Left.Dock = DockStyle.Fill;
                this.ctl_VSplitter.Visible = false;
                this.pnl_Dialog.Visible = false;
            }
            this.mSaveSizeFlag = true;
        }

        /// <summary>
        /// Save current main window's size and padding widths of the docked window to the settings.
        /// </summary>
        internal void SaveSize()
        {
            if ((this.mSaveSizeFlag && (this.mMainDialog != null)) && (this.mMainDialog.WindowState == FormWindowState.Normal))
            {
                this.mDiskSettings.Write("Topobase", "MainWindowHeight", (Autodesk.Map.IM.Settings.Dependency)2, this.mMainDialog.Height);

                if (this.ctl_dockContainer.Visible)
                {
                    this.mDiskSettings.Write("Topobase", "DocWidth", (Autodesk.Map.IM.Settings.Dependency)2, this.mMainDialog.Width - this.ctl_dockContainer.Width);
                    this.mDiskSettings.Write("Topobase", "DiaWidth", (Autodesk.Map.IM.Settings.Dependency)2, this.ctl_dockContainer.Width);
                }
                else
                    this.mDiskSettings.Write("Topobase", "DocWidth", (Autodesk.Map.IM.Settings.Dependency)2, this.mMainDialog.Width);
            }
        }

        /// <summary>
        /// Returns true without doing anything when not loaded and false when the workspace refuses
        /// to close. Once it closes the result is true even if a later step throws, because the
        /// outer catch only shows the message; in that case Quitted is not raised and mIsLoaded
        /// stays true.
        /// </summary>
        internal bool QuitIt(bool force, bool ignoreErrors)
        {
            bool Return;

            if (!mIsLoaded)
                return true;

            if (Application.CloseWorkspace(force, ignoreErrors))
            {
                Return = true;

                try
                {
                    if (this.ctl_dockContainer != null)
                    {
                        // The dock container is disposed first, so the following HideDialogPanel
                        // and any later use work on a disposed container.
                        this.ctl_dockContainer.Dispose();
                    }
                    if (this.pnl_Dialog.Visible)
                    {
                        HideDialogPanel();
                    }
                    // Restored to Normal so the last window state is not minimized or maximized
                    // when the application unloads.
                    if ((mMainDialog != null) && (mMainDialog.WindowState != FormWindowState.Normal))
                    {
                        mMainDialog.WindowState = FormWindowState.Normal;
                    }
                    mApplication.Documents.CloseAll(ignoreErrors);
                    try
                    {
                        mApplication.OnUnload();
                    }
                    catch (System.Exception)
                    {
                        // With ignoreErrors an unload failure is dropped and PostUnload still
                        // runs; otherwise the exception reaches the outer catch and becomes a
                        // message box.
                        if (!ignoreErrors)
                        {
                            throw;
                        }
                    }
                    try
                    {
                        mApplication.PostUnload();
                    }
                    catch (System.Exception)
                    {
                        if (!ignoreErrors)
                        {
                            throw;
                        }
                    }
                    // Copying the delegate to a local before the null check means a handler
                    // removed in between cannot cause a null call; subscribers get null as
                    // EventArgs.
                    EventHandler quittedEvent = this.Quitted;
                    if (quittedEvent != null)
                    {
                        quittedEvent(this, null);
                    }
                    this.mIsLoaded = false;
                }
                catch (System.Exception exception)
                {
                    Application.MessageBox(exception.Message);
                }
            }
            else
                Return = false;

            return Return;
        }

        /// <summary>
        /// Returns the first address the host name resolves to, or an empty string when the lookup
        /// throws.
        /// </summary>
        private string GetIPAddress()
        {
            string Return;
            string strIPAddress = "";
            try
            {
                strIPAddress = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0].ToString();
            }
            catch (System.Exception)
            {
            }
            Return = strIPAddress;
            return Return;
        }

        /// <summary>
        /// Sets tab item size to fit the longest item.
        /// </summary>
        private void SetTabSize()
        {
            if (tab_Document.TabCount > 1)
            {
                // determine the longest string among the tab collections
                string longestText = string.Empty;
                int loopUBound = tab_Document.TabCount - 1;
                for (int i = 0; i <= loopUBound; i++)
                {
                    if (tab_Document.TabPages[i].Text.Length > longestText.Length)
                        longestText = tab_Document.TabPages[i].Text;
                }

                // calculate the longest string size
                SizeF size;
                using (Graphics graphics = tab_Document.CreateGraphics())
                {
                    // The Graphics object from CreateGraphics is disposed by the using block right
                    // after measuring.
                    size = graphics.MeasureString(longestText, tab_Document.Font);
                }

                // set tab size
                tab_Document.ItemSize = new Size(Conversions.ToInteger(Operators.AddObject(size.Width, mTabHeaderWidthOffset)), Conversions.ToInteger(mTabHeaderHeight));
            }
            else
                tab_Document.ItemSize = new Size(1, 1);
        }

        private void tab_Document_ControlAdded(object sender, ControlEventArgs e)
        {
            SetTabSize();
        }

        /// <summary>
        /// Makes the first document whose tab page is the selected tab the active one; the document
        /// menu is refreshed even when no document matches.
        /// </summary>
        private void tab_Document_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mApplication != null)
            {
                foreach (Document document in mApplication.Documents)
                {
                    if (document.Desktop.DocumentTabPage == tab_Document.SelectedTab)
                    {
                        mApplication.Documents.Active = document;
                        break;
                    }
                }
                Application.Desktop.RefreshDocumentMenu();
            }
        }

        /// <summary>
        /// Hide TabControl's TabHeader if containing only one document.
        /// </summary>
        internal void InitTabControl()
        {
            if (this.Application.Workspace != null && this.Application.Workspace.Documents.Count > 1)
            {
                pnl_Document.BorderStyle = BorderStyle.FixedSingle;
                tab_Document.Appearance = TabAppearance.Normal;
                LabelTabCaption.Visible = false;
                tab_Document.ItemSize = new Size(0, Conversions.ToInteger(mTabHeaderHeight));
            }
            else
                InitTabAppearanceDefault();
        }

        /// <summary>
        /// Button appearance plus a 1x1 item size and a 1-pixel caption label hide the tab headers
        /// when a single document, or no workspace, is shown.
        /// </summary>
        private void InitTabAppearanceDefault()
        {
            pnl_Document.BorderStyle = BorderStyle.None;
            tab_Document.Appearance = TabAppearance.Buttons;
            LabelTabCaption.Visible = true;
            LabelTabCaption.Text = "";
            LabelTabCaption.Height = 1;
            tab_Document.ItemSize = new Size(1, 1);
        }

        private void MainControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled keeps it from bubbling up to parent controls, so only the
            // application's help opens.
            hlpevent.Handled = true;
            Application.ShowHelp("", "");
        }

        /// <summary>
        /// Sets the content of the central status bar.
        /// </summary>
        internal string StatusLine
        {
            set
            {
                // Writes to the first status item, ctl_Panel1, the only item added in
                // InitializeComponent.
                ctl_StatusBar.Items[0].Text = value;
            }
        }

        /// <summary>
        /// A size change of the document panel (the splitter moved, the window resized) is kept in
        /// the settings; ShowDialogPanel and HideDialogPanel clear mSaveSizeFlag while they lay out.
        /// </summary>
        private void pnl_Document_SizeChanged(object sender, EventArgs e)
        {
            this.SaveSize();
        }

        private void MainControl_SizeChanged(object sender, EventArgs e)
        {
            // Lets the fly-in host recompute its height after the control is resized.
            this.ApplicationFlyInHost.RefreshAutoHeight();
        }

        private void mApplication_InitComplete(object sender, EventArgs e)
        {
            this.RefreshRibbonMode();
        }

        /// <summary>
        /// Once the workspace closes the tab headers go back to the hidden single-document look.
        /// </summary>
        private void mApplication_WorkspaceClosed(object sender, EventArgs e)
        {
            this.InitTabAppearanceDefault();
        }

        private void mApplication_WorkspaceOpened(object sender, EventArgs e)
        {
            this.RefreshRibbonMode();
        }

        private void mApplication_WorkspaceRefreshed(object sender, EventArgs e)
        {
            this.RefreshRibbonMode();
        }

        /// <summary>
        /// Does nothing while ProductInfo.CurrentlyRunning is Product.Engage. For any other value
        /// the outer panel is shown, and ribbon mode is switched on only for Product.Map9.
        /// </summary>
        internal void RefreshRibbonMode()
        {
            if (Product.Engage != ProductInfo.CurrentlyRunning)
            {
                if (Product.Map9 == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
                {
                    this.Application.Desktop.ActivateRibbonMode();
                }

                this.PanelOutter.Visible = true;
            }
        }

        /// <summary>
        /// Locking disables only the top menu and the fly-in host; the document and dialog panels
        /// stay usable.
        /// </summary>
        internal bool Locked
        {
            set
            {
                if (value)
                {
                    this.TopMenu.Enabled = false;
                    this.ApplicationFlyInHost.Enabled = false;
                }
                else
                {
                    this.TopMenu.Enabled = true;
                    this.ApplicationFlyInHost.Enabled = true;
                }
            }
        }

        #region AcMapThemeSupport
        /// <summary>
        /// Pulls colors from the current theme each time it runs, so it serves both the first paint
        /// in the constructor and later theme changes.
        /// </summary>
        private void RefreshForTheme()
        {
            AcMapThemeHelper.RefreshForTheme(this.pnl_Document);
            tab_Document.SetThemedColor();
            this.ctl_StatusBar.BackColor = AcMapCurrentTheme.PaletteTabBackgroundColor;
            this.ctl_StatusBar.ForeColor = AcMapCurrentTheme.ControlTextColor;
            this.LabelTabCaption.BackColor = AcMapCurrentTheme.ComboBoxSeparatorColor;
            this.LabelTabCaption.ForeColor = AcMapCurrentTheme.ControlTextColor;
        }

        void IThemeChange.Register()
        {
            // After registration the reactor can call OnThemeChanged on this control; Dispose
            // unregisters it so a disposed control gets no more calls.
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.AddSubscriber(this);
        }

        void IThemeChange.Unregister()
        {
            AcMapThemeSingleton<AcMapThemeReactor>.Instance.RemoveSubscriber(this);
        }

        void IThemeChange.OnThemeChanged()
        {
            // Reapplies the current theme colors to the document panel, tabs, status bar and
            // caption label.
            this.RefreshForTheme();
        }
        #endregion
    }
}
