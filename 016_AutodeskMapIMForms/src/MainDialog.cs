/*
 * The main desktop window. It builds a top panel holding a menu strip and a toolbar area, plus a
 * fill area that shows one MainControl at a time. The constructor creates the menu items and lays
 * out the controls, then Init sets up the form locator, the menus and the initial-form plug-ins.
 * Login builds and initializes a MainControl and, if that works, shows it through
 * ActiveMainControl; LogOut undoes the menu merge, closes the workspace and clears that control.
 * Closing first asks each plug-in to terminate and then asks the active control to quit, and
 * either one can cancel it.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.My.Resources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Util.Help;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms;
public class MainDialog : Form, IInitialForm
{
  #region Members

  private IContainer components;
  /// <summary>
  /// Guards against re-entry during a close: it is set while QuitIt runs, so a nested Closing
  /// raised during that call skips asking the control a second time.
  /// </summary>
  private bool mCloseRunning;
  private ToolStripMenuItem mMenuFile;
  private ToolStripMenuItem mMenuEnterprise;
  private ToolStripMenuItem mMenuHelp;
  /// <summary>
  /// Filled by Init and null until then, which is why frmMenu_Closing checks it before looping.
  /// </summary>
  private IList<AbstractInitialFormPlugIn> initialFormPlugIns;
  /// <summary>
  /// Created in Init with this form and released in Dispose.
  /// </summary>
  private Desktop.FormLocatorDisk formLocatorDisk;
  private MainControl mActiveMainControl;

  #endregion

  #region Constructor and Class Initialisation

  public MainDialog()
  {
    Load += new System.EventHandler(MainDialog_Load);
    Closing += new CancelEventHandler(frmMenu_Closing);
    HelpRequested += new HelpEventHandler(MainDialog_HelpRequested);

    mCloseRunning = false;
    mMenuFile = new ToolStripMenuItem();
    mMenuEnterprise = new ToolStripMenuItem();
    mMenuHelp = new ToolStripMenuItem();
    // These two go through property setters that attach their Click handlers. They must exist
    // before Init, because InitMenus and AddExitMenu set their text.
    mMenuHelpHelp = new ToolStripMenuItem();
    mMenuFileExit = new ToolStripMenuItem();

    // Must run before Init, because InitMenus and the ActiveMainControl setter use the panels and
    // strips created here.
    InitializeComponent();
    Icon = Icons.GetIcon(IconNames.IconMainWindow);
    Text = ProductInfo.CurrentProductName;

    this.Init();
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing)
    {
      // This stays null if Init never ran, so it is checked before Dispose is called.
      if (formLocatorDisk is not null)
        formLocatorDisk.Dispose();

      if (components is not null)
        components.Dispose();
    }
    base.Dispose(disposing);
  }

  #endregion

  #region UI Control Event Declarations

  internal virtual System.Windows.Forms.Panel PanelTop { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
  internal virtual System.Windows.Forms.Panel PanelApplicationPlaceholder { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
  internal virtual System.Windows.Forms.Panel PanelToolbarPlaceholder { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }
  internal virtual MenuStrip TopMenuStrip { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

  private ToolStrip _mMainToolStrip;

  internal virtual ToolStrip mMainToolStrip
  {
    get => _mMainToolStrip;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      // A new delegate built from the same method on the same instance compares equal, so -=
      // detaches the handler from the old strip. Reassigning therefore moves the subscription
      // instead of leaving it on both strips.
      ToolStripItemClickedEventHandler valueEventHandler = new ToolStripItemClickedEventHandler(MainToolStrip_Click);
      if (_mMainToolStrip is not null)
      {
        _mMainToolStrip.ItemClicked -= valueEventHandler;
      }

      _mMainToolStrip = value;
      if (_mMainToolStrip is not null)
      {
        _mMainToolStrip.ItemClicked += valueEventHandler;
      }
    }
  }

  /// <summary>
  /// The layout values come from the resource file; the code sets only the nesting. The toolbar and
  /// menu strip go inside PanelTop, and PanelTop and the application area go on the form.
  /// </summary>
  [DebuggerStepThrough()]
  private void InitializeComponent()
  {
    var resources = new ComponentResourceManager(typeof(MainDialog));
    PanelTop = new System.Windows.Forms.Panel();
    PanelToolbarPlaceholder = new System.Windows.Forms.Panel();
    mMainToolStrip = new System.Windows.Forms.ToolStrip();
    TopMenuStrip = new MenuStrip();
    PanelApplicationPlaceholder = new System.Windows.Forms.Panel();
    ((System.Windows.Forms.Control)PanelTop).SuspendLayout();
    ((System.Windows.Forms.Control)PanelToolbarPlaceholder).SuspendLayout();
    SuspendLayout();
    // 
    // PanelTop
    // 
    PanelTop.Controls.Add(PanelToolbarPlaceholder);
    PanelTop.Controls.Add(TopMenuStrip);
    resources.ApplyResources(PanelTop, "PanelTop");
    PanelTop.Name = "PanelTop";
    // 
    // PanelToolbarPlaceholder
    // 
    PanelToolbarPlaceholder.Controls.Add(MainToolStrip);
    resources.ApplyResources(PanelToolbarPlaceholder, "PanelToolbarPlaceholder");
    PanelToolbarPlaceholder.Name = "PanelToolbarPlaceholder";
    // 
    // mMainToolStrip
    // 
    resources.ApplyResources(mMainToolStrip, "MainToolStrip");
    mMainToolStrip.Name = "MainToolStrip";
    // 
    // TopMenuStrip
    // 
    resources.ApplyResources(TopMenuStrip, "TopMenuStrip");
    TopMenuStrip.Name = "TopMenuStrip";
    // 
    // PanelApplicationPlaceholder
    // 
    resources.ApplyResources(PanelApplicationPlaceholder, "PanelApplicationPlaceholder");
    PanelApplicationPlaceholder.Name = "PanelApplicationPlaceholder";
    // 
    // MainDialog
    // 
    resources.ApplyResources(this, "$this");
    Controls.Add(PanelApplicationPlaceholder);
    Controls.Add(PanelTop);
    Name = "MainDialog";
    ((System.Windows.Forms.Control)PanelTop).ResumeLayout(false);
    ((System.Windows.Forms.Control)PanelTop).PerformLayout();
    ((System.Windows.Forms.Control)PanelToolbarPlaceholder).ResumeLayout(false);
    ((System.Windows.Forms.Control)PanelToolbarPlaceholder).PerformLayout();
    ResumeLayout(false);

  }
  #endregion

  #region UI Event Handlers

  private ToolStripMenuItem _mMenuHelpHelp;

  private ToolStripMenuItem mMenuHelpHelp
  {
    get => _mMenuHelpHelp;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      // Same move-the-handler pattern as mMainToolStrip, for the Help entry's Click.
      EventHandler valueEventHandler = new EventHandler(mMenuHelpHelp_Click);
      if (_mMenuHelpHelp is not null)
      {
        _mMenuHelpHelp.Click -= valueEventHandler;
      }

      _mMenuHelpHelp = value;
      if (_mMenuHelpHelp is not null)
      {
        _mMenuHelpHelp.Click += valueEventHandler;
      }
    }
  }

  private ToolStripMenuItem _mMenuFileExit;

  private ToolStripMenuItem mMenuFileExit
  {
    get => _mMenuFileExit;
    [MethodImpl(MethodImplOptions.Synchronized)]
    set
    {
      // Same pattern; clicking Exit calls Close, which runs the usual Closing checks.
      EventHandler valueEventHandler = new EventHandler(MenuFileExit_Click);
      if (_mMenuFileExit is not null)
      {
        _mMenuFileExit.Click -= valueEventHandler;
      }

      _mMenuFileExit = value;
      if (_mMenuFileExit is not null)
      {
        _mMenuFileExit.Click += valueEventHandler;
      }
    }
  }
  #endregion

  #region Initialisation

  /// <summary>
  /// The menus and toolbars are set up before the plug-ins are initialized, so each plug-in
  /// receives a form whose menus already exist.
  /// </summary>
  private void Init()
  {
    formLocatorDisk = new Desktop.FormLocatorDisk(this);
    InitMenus();
    InitToolbars();

    initialFormPlugIns = AbstractInitialFormPlugIn.GetInitialPlugIns();
    if (initialFormPlugIns.Count > 0)
    {
      foreach (AbstractInitialFormPlugIn plugIn in initialFormPlugIns)
      {
        plugIn.Initialize(this);
      }
    }
  }

  /// <summary>
  ///   Initializes the Menubar.
  /// </summary>
  private void InitMenus()
  {
    // AllowMerge lets other strips merge into this menu; LogOut calls RevertMerge to undo any
    // merge.
    TopMenuStrip.AllowMerge = true;
    mMenuFile.Text = Resources.MenuItemFile;
    mMenuEnterprise.Text = Resources.MenuItemEnterprise;
    mMenuHelp.Text = Resources.MenuItemHelp;
    mMenuHelpHelp.Text = Resources.MenuHelpHelp;

    // Clearing first rebuilds the File, Enterprise and Help entries from scratch rather than
    // appending to existing ones.
    TopMenuStrip.Items.Clear();
    TopMenuStrip.Items.Add(mMenuFile);
    TopMenuStrip.Items.Add(mMenuEnterprise);
    TopMenuStrip.Items.Add(mMenuHelp);

    mMenuHelp.DropDownItems.Clear();
    mMenuHelp.DropDownItems.Add(mMenuHelpHelp);
  }

  /// <summary>
  ///   Initializes the Toolbars.
  /// </summary>
  private void InitToolbars()
  {
  }

  /// <summary>
  ///   Adds the menu item for leaving the application.
  /// </summary>
  private void AddExitMenu()
  {
    // Menustrip
    mMenuFile.DropDownItems.Add(new ToolStripSeparator());
    // Appends a separator and then the Exit item under File; RefreshMenuAndToolbar is its only
    // caller here.
    mMenuFileExit.Text = Resources.MenuFileExitStandaloneClient;

    // Add item to menu
    mMenuFile.DropDownItems.Add(mMenuFileExit);
  }

  #endregion

  #region Member access routines

  /// <summary>
  ///   Gets the Enterprise menu.
  /// </summary>
  /// <value>
  ///   The Enterprise menu.
  /// </value>
  public ToolStripMenuItem MenuEnterprise => mMenuEnterprise;

  /// <summary>
  ///   Gets the File menu.
  /// </summary>
  /// <value>
  ///   The File menu.
  /// </value>
  public ToolStripMenuItem MenuFile => mMenuFile;

  /// <summary>
  ///   Gets the main tool strip.
  /// </summary>
  /// <value>
  ///   The main tool strip.
  /// </value>
  public ToolStrip MainToolStrip => mMainToolStrip;

  /// <summary>
  ///   Gets the Help menu.
  /// </summary>
  /// <value>
  ///   The Help menu.
  /// </value>
  public ToolStripMenuItem MenuHelp => mMenuHelp;

  #endregion

  #region IInitialForm Members

  /// <summary>
  ///   Gets or sets the title.
  /// </summary>
  /// <value>
  ///   The title.
  /// </value>
  public string Title
  {
    // The title is the form caption, which the constructor sets to the product name.
    get => Text;
    set => Text = value;
  }

  public event IInitialForm.MainToolStripClickEventHandler MainToolStripClick;
  public event IInitialForm.LoadedEventHandler Loaded;

  /// <summary>
  ///   Logins the specified application.
  /// </summary>
  /// <param name="application"> The application. </param>
  /// <returns></returns>
  public bool Login(Application application)
  {
    MainControl main = new(application, false);
    main.Caption = string.Empty;
    main.SetForm(this);

    // The control becomes active only if its Init succeeds; otherwise it is dropped, the form
    // stays unchanged and false is returned.
    if (main.Init())
    {
      ActiveMainControl = main;
      // The Help menu is hidden while a control is active, and LogOut shows it again.
      mMenuHelp.Visible = false;
      return true;
    }

    return false;
  }

  /// <summary>
  ///   Logs the out.
  /// </summary>
  public void LogOut()
  {
    // Requires an active control, since ActiveMainControl is dereferenced without a null check.
    // The menu merge is undone first, and then the workspace is closed before logging out.
    System.Windows.Forms.ToolStripManager.RevertMerge(TopMenuStrip);
    ActiveMainControl.Application.CloseWorkspace();
    ActiveMainControl.Application.LogOut(true);
    // Setting null runs the setter, which empties the application area and leaves only the main
    // tool strip in the toolbar area.
    ActiveMainControl = null;
    mMenuHelp.Visible = true;
  }

  /// <summary>
  /// Refreshes the Menu and Toolbar.
  /// </summary>
  public void RefreshMenuAndToolbar()
  {
    AddExitMenu();
  }

  #endregion

  /// <summary>
  /// These explicit members forward to the Control marshaling calls, so callers on other threads
  /// can reach the UI thread through IInitialForm.
  /// </summary>
  bool IInitialForm.InvokeRequired => InvokeRequired;

  IAsyncResult IInitialForm.BeginInvoke(Delegate method) => BeginInvoke(method);

  object IInitialForm.Invoke(Delegate method) => Invoke(method);

  object IInitialForm.Invoke(Delegate method, params object[] args) => Invoke(method, args);

  #region Member Access

  /// <summary>
  ///   Sets the status line.
  /// </summary>
  /// <value>
  ///   The status line.
  /// </value>
  internal string StatusLine
  {
    set
    {
      // Without an active control the value is dropped.
      if (ActiveMainControl is not null)
      {
        ActiveMainControl.StatusLine = value;
      }
    }
  }

  /// <summary>
  ///   Gets or sets the active main control.
  /// </summary>
  /// <value>The active main control.</value>
  internal MainControl ActiveMainControl
  {
    get => mActiveMainControl;
    set
    {
      mActiveMainControl = value;

      // Both areas are cleared and MainToolStrip is added back. After any assignment, the toolbar
      // area holds only the main strip and the application area holds at most the new control.
      PanelApplicationPlaceholder.Controls.Clear();
      PanelToolbarPlaceholder.Controls.Clear();
      PanelToolbarPlaceholder.Controls.Add(MainToolStrip);

      if (mActiveMainControl is not null)
      {
        PanelApplicationPlaceholder.Controls.Add(mActiveMainControl);
        mActiveMainControl.Dock = DockStyle.Fill;
        // The control is docked and added before its desktop activates the menu and toolbar, so
        // that activation runs with the control already on screen.
        mActiveMainControl.Application.Desktop.ActivateMenuAndToolBar();
      }
    }
  }

  #endregion

  private void MainDialog_Load(object sender, System.EventArgs e)
  {
    // Forwards the form's Load event to IInitialForm subscribers with the original sender and
    // arguments.
    if (Loaded is not null)
      Loaded(sender, e);
  }

  private void frmMenu_Closing(object sender, CancelEventArgs e)
  {
    if (initialFormPlugIns is not null)
    {
      foreach (AbstractInitialFormPlugIn plugIn in initialFormPlugIns)
      {
        // The first plug-in that refuses cancels the close and returns at once, so later plug-ins
        // and the active control are not asked.
        if (!plugIn.Terminate())
        {
          e.Cancel = true;
          return;
        }
      }
    }
    if (ActiveMainControl is not null && !mCloseRunning)
    {
      mCloseRunning = true;
      // If QuitIt returns true the close goes ahead; if it returns false the close is cancelled.
      e.Cancel = !ActiveMainControl.QuitIt(false, false);
      mCloseRunning = false;
    }
  }

  private void MenuFileExit_Click(object sender, System.EventArgs e)
  {
    Close();
  }

  private void mMenuHelpHelp_Click(object sender, System.EventArgs e)
  {
    int handle = -1;
    Server.ShowHelp(ref handle, string.Empty, string.Empty);
  }

  private void MainToolStrip_Click(object sender, ToolStripItemClickedEventArgs e)
  {
    // Re-raises toolbar item clicks through the IInitialForm event, passing the strip as sender.
    if (MainToolStripClick is not null)
      MainToolStripClick(sender, e);
  }

  private void MainDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
  {
    // Marking the event handled stops it from passing to parent controls, so only desktop help is
    // shown.
    hlpevent.Handled = true;
    HelpUtility.ShowDesktopHelp();
  }

}
