/*
 * Builds and runs the Windows Forms interface of one data dialog. The layout is a generic
 * container panel that holds a master area (fly-ins, a tab control whose last page holds the grid,
 * a status strip, a toolbar and an OK/Cancel bar) and, when detail dialogs exist, a splitter and a
 * detail tab strip. InitDialog builds the control tree once, Init2 adds the toolbar and context
 * menu, and Show/WindowInit either create a top-level Form or hand the container to a dock-in
 * host. The docked flag lives on the Dialog and changes through IsDocked, while mClosingIsRunning
 * stops Close from overwriting it. The Dialog's Mode decides which bars and buttons
 * RefreshStatusDisplayButtons shows, and the OK and Cancel handlers dispatch on that same Mode.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.ExceptionDialog;
using static Autodesk.Map.IM.Forms.Commands;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.GridControl;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Tiff;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
	public class DialogDesktop : Autodesk.Map.IM.Forms.Desktop.IDockable, IDisposable
	{
		/// <summary>
		/// Bottom strip that holds the status text box, the reference-record combo and the
		/// filter-mode panel. InitDialog sets its height to the rounded font height.
		/// </summary>
		internal System.Windows.Forms.Panel ctl_MainInfoPanel;

		/// <summary>
		/// Root panel of the whole dialog UI. It is what gets placed into Window or handed to a
		/// dock-in host, and its Tag carries the Dialog until Dispose clears it.
		/// </summary>
		internal System.Windows.Forms.Panel ctl_GenericContainer;

		/// <summary>
		/// Top-level form, created only by WindowInit. Detail dialogs receive their master's form
		/// in WindowInit.
		/// </summary>
		[AccessedThroughProperty("Window")]
		private System.Windows.Forms.Form _Window;

		/// <summary>
		/// Filled and added to the master container only when Dialog.Menu has at least one item.
		/// </summary>
		[AccessedThroughProperty("ctl_MainMenu")]
		private MenuControl _ctl_MainMenu;

		/// <summary>
		/// Entry in the application's Windows menu. It is created on the first Show of a visible
		/// cycle and removed again on close, and clicking it calls Show.
		/// </summary>
		[AccessedThroughProperty("WindowListMenuItem")]
		private System.Windows.Forms.ToolStripMenuItem _WindowListMenuItem;

		[AccessedThroughProperty("MDITabCloseButton")]
		private System.Windows.Forms.Button _MDITabCloseButton;

		[AccessedThroughProperty("MDITabFlyoutButton")]
		private System.Windows.Forms.Button _MDITabFlyoutButton;

		/// <summary>
		/// Fill-docked panel inside the generic container. It holds every master control and
		/// carries the context menu strip built by InitContextMenu.
		/// </summary>
		internal System.Windows.Forms.Panel ctl_MasterContainer;

		/// <summary>
		/// Added to the layout only by InitDetails, and only when detail dialogs exist.
		/// </summary>
		internal System.Windows.Forms.Splitter ctl_MasterDetailSplitter;

		internal System.Windows.Forms.Panel ctl_DetailContainer;

		/// <summary>
		/// True from the end of Show until Close, Hide or the window's Closing handler. While
		/// false, the next Show creates a Windows-menu entry and raises Dialog.OnOpened.
		/// </summary>
		internal bool IsVisible;

		internal System.Windows.Forms.ToolTip ToolTips;

		/// <summary>
		/// Wraps the grid that RefreshLayout places on the last tab page.
		/// </summary>
		internal DialogGrid GridView;

		/// <summary>
		/// Dialog model this desktop renders. The public constructor sets it, and the parameterless
		/// one leaves it null until DetailInit.
		/// </summary>
		private Dialog mDialog;

		private string vmst_Name;

		[AccessedThroughProperty("MainToolbar")]
		private ToolBarControl _MainToolbar;

		private CTLRefCombo cbb_RefRecord;

		private ComboBox cbb_FilterMode;

		private System.Windows.Forms.Panel Panel_FilterMode;

		private System.Windows.Forms.Panel ctl_MainButtons;

		private ListingView ctl_ListView;

		[AccessedThroughProperty("ctl_MainInfo")]
		private System.Windows.Forms.TextBox _ctl_MainInfo;

		private int vmbo_ActualTabIndex;

		[AccessedThroughProperty("ctl_MainTabParent")]
		private System.Windows.Forms.Panel _ctl_MainTabParent;

		[AccessedThroughProperty("ctl_MainTab")]
		private Autodesk.Map.IM.Forms.Desktop.TabCtrl _ctl_MainTab;

		private System.Windows.Forms.Panel ctl_MainFlyInContainer;

		[AccessedThroughProperty("ctl_MainOKButton")]
		private System.Windows.Forms.Button _ctl_MainOKButton;

		[AccessedThroughProperty("ctl_MainOKAndCloseButton")]
		private System.Windows.Forms.Button _ctl_MainOKAndCloseButton;

		[AccessedThroughProperty("ctl_MainCancelButton")]
		private System.Windows.Forms.Button _ctl_MainCancelButton;

		[AccessedThroughProperty("ToolBar_FlyIn")]
		private ToolBarButton _ToolBar_FlyIn;

		/// <summary>
		/// Caption strip with the title label and the close and fly-out buttons. It is visible only
		/// while docked in a host that allows docking out.
		/// </summary>
		private System.Windows.Forms.Panel mTabHead;

		[AccessedThroughProperty("mDockOutMarker")]
		private Autodesk.Map.IM.Forms.Desktop.DockOutMarker _mDockOutMarker;

		[AccessedThroughProperty("mDetailTabControl")]
		private System.Windows.Forms.TabControl _mDetailTabControl;

		private System.Windows.Forms.Label mHeadLabel;

		/// <summary>
		/// True only while Close is undocking. During that time the IsDocked setter and
		/// OnDockIn/OnDockOut leave the Dialog's stored docked flag unchanged.
		/// </summary>
		private bool mClosingIsRunning;

		[AccessedThroughProperty("mDockInContainer")]
		private Autodesk.Map.IM.Forms.Desktop.DockInContainer _mDockInContainer;

		/// <summary>
		/// Backing delegate for the Activated event. It is updated lock-free by the event
		/// accessors.
		/// </summary>
		private System.EventHandler ActivatedEvent;

		/// <summary>
		/// Current caption mode, where true means column names are shown. ShowColumnNames compares
		/// against it to skip work when the mode is unchanged.
		/// </summary>
		private bool mShowColumnNames;

		private bool disposedValue;

		internal virtual System.Windows.Forms.Form Window
		{
			get
			{
				return _Window;
			}
			// Synchronized locks on this instance for the duration of the setter. Every property
			// setter here that is marked this way does the same.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Window = value;
			}
		}

		internal virtual MenuControl ctl_MainMenu
		{
			get
			{
				return _ctl_MainMenu;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ctl_MainMenu = value;
			}
		}

		internal virtual System.Windows.Forms.ToolStripMenuItem WindowListMenuItem
		{
			get
			{
				return _WindowListMenuItem;
			}
			// Event-wiring setters like this one unhook the handler from the old control before
			// storing the new one and hooking it there. Replacing a control therefore never leaves
			// a stale or doubled subscription, and assigning null only unhooks.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = WindowListMenuItem_Click;
				System.Windows.Forms.ToolStripMenuItem windowListMenuItem = _WindowListMenuItem;
				if (windowListMenuItem != null)
				{
					windowListMenuItem.Click -= handler;
				}
				_WindowListMenuItem = value;
				windowListMenuItem = _WindowListMenuItem;
				if (windowListMenuItem != null)
				{
					windowListMenuItem.Click += handler;
				}
			}
		}

		internal virtual System.Windows.Forms.Button MDITabCloseButton
		{
			get
			{
				return _MDITabCloseButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = MDITabCloseButton_Click;
				System.Windows.Forms.Button mDITabCloseButton = _MDITabCloseButton;
				if (mDITabCloseButton != null)
				{
					mDITabCloseButton.Click -= handler;
				}
				_MDITabCloseButton = value;
				mDITabCloseButton = _MDITabCloseButton;
				if (mDITabCloseButton != null)
				{
					mDITabCloseButton.Click += handler;
				}
			}
		}

		internal virtual System.Windows.Forms.Button MDITabFlyoutButton
		{
			get
			{
				return _MDITabFlyoutButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = MDITabFlyoutButton_Click;
				System.Windows.Forms.Button mDITabFlyoutButton = _MDITabFlyoutButton;
				if (mDITabFlyoutButton != null)
				{
					mDITabFlyoutButton.Click -= handler;
				}
				_MDITabFlyoutButton = value;
				mDITabFlyoutButton = _MDITabFlyoutButton;
				if (mDITabFlyoutButton != null)
				{
					mDITabFlyoutButton.Click += handler;
				}
			}
		}

		private ToolBarControl MainToolbar
		{
			get
			{
				return _MainToolbar;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_MainToolbar = value;
			}
		}

		private System.Windows.Forms.TextBox ctl_MainInfo
		{
			get
			{
				return _ctl_MainInfo;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Four handlers are moved together: mouse enter refreshes the tooltip, and the
				// three key handlers make the status box act read-only and carry the admin
				// shortcuts.
				EventHandler mouseEnterHandler = ctl_MainInfo_MouseEnter;
				KeyEventHandler keyUpHandler = ctl_MainInfo_KeyUp;
				KeyPressEventHandler keyPressHandler = ctl_MainInfo_KeyPress;
				KeyEventHandler keyDownHandler = ctl_MainInfo_KeyDown;
				System.Windows.Forms.TextBox textBox = _ctl_MainInfo;
				if (textBox != null)
				{
					textBox.MouseEnter -= mouseEnterHandler;
					textBox.KeyUp -= keyUpHandler;
					textBox.KeyPress -= keyPressHandler;
					textBox.KeyDown -= keyDownHandler;
				}
				_ctl_MainInfo = value;
				textBox = _ctl_MainInfo;
				if (textBox != null)
				{
					textBox.MouseEnter += mouseEnterHandler;
					textBox.KeyUp += keyUpHandler;
					textBox.KeyPress += keyPressHandler;
					textBox.KeyDown += keyDownHandler;
				}
			}
		}

		private System.Windows.Forms.Panel ctl_MainTabParent
		{
			get
			{
				return _ctl_MainTabParent;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_ctl_MainTabParent = value;
			}
		}

		internal virtual Autodesk.Map.IM.Forms.Desktop.TabCtrl ctl_MainTab
		{
			get
			{
				return _ctl_MainTab;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Tab changes keep Dialog.TabPages in sync and rebuild the page's controls.
				// KeyDown forwards the F7, F8 and F9 record shortcuts.
				EventHandler selectedIndexChangedHandler = ctl_MainTab_SelectedIndexChanged;
				KeyEventHandler keyDownHandler = ctl_MainTab_KeyDown;
				Autodesk.Map.IM.Forms.Desktop.TabCtrl mainTab = _ctl_MainTab;
				if (mainTab != null)
				{
					mainTab.SelectedIndexChanged -= selectedIndexChangedHandler;
					mainTab.KeyDown -= keyDownHandler;
				}
				_ctl_MainTab = value;
				mainTab = _ctl_MainTab;
				if (mainTab != null)
				{
					mainTab.SelectedIndexChanged += selectedIndexChangedHandler;
					mainTab.KeyDown += keyDownHandler;
				}
			}
		}

		private System.Windows.Forms.Button ctl_MainOKButton
		{
			get
			{
				return _ctl_MainOKButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler clickHandler = ctl_MainOKButton_Click;
				KeyEventHandler keyDownHandler = ctl_MainOKButton_KeyDown;
				System.Windows.Forms.Button mainOKButton = _ctl_MainOKButton;
				if (mainOKButton != null)
				{
					mainOKButton.Click -= clickHandler;
					mainOKButton.KeyDown -= keyDownHandler;
				}
				_ctl_MainOKButton = value;
				mainOKButton = _ctl_MainOKButton;
				if (mainOKButton != null)
				{
					mainOKButton.Click += clickHandler;
					mainOKButton.KeyDown += keyDownHandler;
				}
			}
		}

		private System.Windows.Forms.Button ctl_MainOKAndCloseButton
		{
			get
			{
				return _ctl_MainOKAndCloseButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ctl_MainOKAndCloseButton_Click;
				System.Windows.Forms.Button mainOKAndCloseButton = _ctl_MainOKAndCloseButton;
				if (mainOKAndCloseButton != null)
				{
					mainOKAndCloseButton.Click -= handler;
				}
				_ctl_MainOKAndCloseButton = value;
				mainOKAndCloseButton = _ctl_MainOKAndCloseButton;
				if (mainOKAndCloseButton != null)
				{
					mainOKAndCloseButton.Click += handler;
				}
			}
		}

		private System.Windows.Forms.Button ctl_MainCancelButton
		{
			get
			{
				return _ctl_MainCancelButton;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ctl_MainCancelButton_Click;
				System.Windows.Forms.Button mainCancelButton = _ctl_MainCancelButton;
				if (mainCancelButton != null)
				{
					mainCancelButton.Click -= handler;
				}
				_ctl_MainCancelButton = value;
				mainCancelButton = _ctl_MainCancelButton;
				if (mainCancelButton != null)
				{
					mainCancelButton.Click += handler;
				}
			}
		}

		private ToolBarButton ToolBar_FlyIn
		{
			get
			{
				return _ToolBar_FlyIn;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = ToolBar_FlyIn_Click;
				ToolBarButton toolBar_FlyIn = _ToolBar_FlyIn;
				if (toolBar_FlyIn != null)
				{
					toolBar_FlyIn.Click -= handler;
				}
				_ToolBar_FlyIn = value;
				toolBar_FlyIn = _ToolBar_FlyIn;
				if (toolBar_FlyIn != null)
				{
					toolBar_FlyIn.Click += handler;
				}
			}
		}

		private Autodesk.Map.IM.Forms.Desktop.DockOutMarker mDockOutMarker
		{
			get
			{
				return _mDockOutMarker;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = mDockOutMarker_DockOut;
				Autodesk.Map.IM.Forms.Desktop.DockOutMarker dockOutMarker = _mDockOutMarker;
				if (dockOutMarker != null)
				{
					dockOutMarker.DockOut -= handler;
				}
				_mDockOutMarker = value;
				dockOutMarker = _mDockOutMarker;
				if (dockOutMarker != null)
				{
					dockOutMarker.DockOut += handler;
				}
			}
		}

		private System.Windows.Forms.TabControl mDetailTabControl
		{
			get
			{
				return _mDetailTabControl;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler handler = mDetailTabControl_SelectedIndexChanged;
				System.Windows.Forms.TabControl mDetailTabControl = _mDetailTabControl;
				if (mDetailTabControl != null)
				{
					mDetailTabControl.SelectedIndexChanged -= handler;
				}
				_mDetailTabControl = value;
				mDetailTabControl = _mDetailTabControl;
				if (mDetailTabControl != null)
				{
					mDetailTabControl.SelectedIndexChanged += handler;
				}
			}
		}

		/// <summary>
		/// The getter reads the Dialog's flag. The setter acts only when the value changes: it
		/// moves the container in or out of the dock host and sets the fly-in button icon to the
		/// opposite action.
		/// </summary>
		public bool IsDocked
		{
			get
			{
				return Dialog.IsDocked;
			}
			set
			{
				if (Dialog.IsDocked != value)
				{
					if (value)
					{
						DockInContainer.DockIns.DockIn(this);
						ToolBar_FlyIn.Desktop.ImageIndex = TiffImageListProvider.GetImageIndex("DockOutForms");
					}
					else
					{
						DockInContainer.DockIns.DockOut(this);
						ToolBar_FlyIn.Desktop.ImageIndex = TiffImageListProvider.GetImageIndex("DockInForms");
					}
					// During Close the stored Dialog flag keeps the state it had before closing
					// began.
					if (!mClosingIsRunning)
					{
						Dialog.IsDocked = value;
					}
				}
			}
		}

		private Autodesk.Map.IM.Forms.Desktop.DockInContainer mDockInContainer
		{
			get
			{
				return _mDockInContainer;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mDockInContainer = value;
			}
		}

		/// <summary>
		/// Falls back to the application's default dialog dock container whenever none is set or
		/// the set one has been disposed.
		/// </summary>
		public Autodesk.Map.IM.Forms.Desktop.DockInContainer DockInContainer
		{
			get
			{
				if (mDockInContainer == null || mDockInContainer.IsDisposed)
				{
					mDockInContainer = Application.Desktop.DialogDockInContainer;
				}
				return mDockInContainer;
			}
			set
			{
				mDockInContainer = value;
			}
		}

		/// <summary>
		/// The setter ignores its value. The dock host always receives the generic container.
		/// </summary>
		public System.Windows.Forms.Control DockInControl
		{
			get
			{
				return ctl_GenericContainer;
			}
			set
			{
			}
		}

		/// <summary>
		/// Creates the form in dock-in style when none exists. In that style WindowInit does not
		/// move the generic container into the form.
		/// </summary>
		public System.Windows.Forms.Form DockInForm
		{
			get
			{
				if (Window == null)
				{
					WindowInit(true);
				}
				return Window;
			}
		}

		/// <summary>
		/// Ignored while Close is undocking. Otherwise it records the docked state and shows the
		/// caption strip and fly-in button only if the host allows docking out.
		/// </summary>
		public void OnDockIn()
		{
			if (!mClosingIsRunning)
			{
				Dialog.IsDocked = true;
				mTabHead.Visible = DockInContainer.AllowDockOut;
				if (ToolBar_FlyIn.Desktop != null)
				{
					ToolBar_FlyIn.Desktop.Visible = mDockInContainer.AllowDockOut;
				}
			}
		}

		/// <summary>
		/// Hides the caption strip, since the form's own title bar applies once undocked. It keeps
		/// the fly-in button visible so the user can dock back in.
		/// </summary>
		public void OnDockOut()
		{
			if (!mClosingIsRunning)
			{
				Dialog.IsDocked = false;
				mTabHead.Visible = false;
				ToolBar_FlyIn.Desktop.Visible = true;
			}
		}

		/// <summary>
		/// Closing the dialog's tab in the dock host closes the whole Dialog, not just this view.
		/// </summary>
		public void OnDockInClosed()
		{
			Dialog.Close();
		}

		/// <summary>
		/// Lock-free subscription. Combine or Remove is applied to a snapshot and CompareExchange
		/// swaps it in, and the loop retries when another thread changed the delegate in between.
		/// </summary>
		public event System.EventHandler Activated
		{
			add
			{
				EventHandler eventHandler = ActivatedEvent;
				EventHandler comparand;
				EventHandler combined;
				do
				{
					comparand = eventHandler;
					combined = (EventHandler)Delegate.Combine(comparand, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(ref ActivatedEvent, combined, comparand);
				}
				while ((object)eventHandler != comparand);
			}
			remove
			{
				EventHandler eventHandler = ActivatedEvent;
				EventHandler comparand;
				EventHandler remaining;
				do
				{
					comparand = eventHandler;
					remaining = (EventHandler)Delegate.Remove(comparand, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(ref ActivatedEvent, remaining, comparand);
				}
				while ((object)eventHandler != comparand);
			}
		}

		/// <summary>
		/// Raised with null EventArgs, whether the source is the form's Activated event or the dock
		/// host through OnDockInActivated.
		/// </summary>
		public void Window_Activated(object sender, System.EventArgs e)
		{
			ActivatedEvent?.Invoke(this, null);
		}

		public void OnDockInActivated()
		{
			ActivatedEvent?.Invoke(this, null);
		}

		/// <summary>
		/// Releasing any key turns column-name captions off again, so Ctrl+N shows names only while
		/// it is held.
		/// </summary>
		private void ctl_MainInfo_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			e.Handled = true;
			ShowColumnNames(false);
		}

		/// <summary>
		/// Swallows typed characters so the status text cannot be edited.
		/// </summary>
		private void ctl_MainInfo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Admin users get Ctrl shortcuts: D, C and U open configuration dialogs filtered by this
		/// dialog's Id, R opens relations touching its table, F opens the designer and N shows
		/// column names. Every key is then passed to KeyDown.
		/// </summary>
		private void ctl_MainInfo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (Dialog.ApplicationObject.User.IsAdmin && e.Control)
			{
				switch (e.KeyCode)
				{
				case System.Windows.Forms.Keys.D:
					Dialog.Document.OpenDialog("TB_GN_DIALOG", "ID=" + Conversions.ToString(Dialog.Id));
					break;
				case System.Windows.Forms.Keys.C:
					Dialog.Document.OpenDialog("TB_GN_CONTROL", "DIALOG_ID=" + Conversions.ToString(Dialog.Id));
					break;
				case System.Windows.Forms.Keys.U:
					Dialog.Document.OpenDialog("TB_GN_DIALOG_USER", "DIALOG_ID=" + Conversions.ToString(Dialog.Id));
					break;
				case System.Windows.Forms.Keys.R:
					// The table name is upper-cased and any single quote is doubled so it fits
					// inside the quoted literal of the filter. For example O'X becomes O''X.
					string tableName = Dialog.TableName.ToUpper().Replace("'", "''");
					Dialog.Document.OpenDialog("TB_RELATIONS", "upper(PARENT_TABLE_NAME)='" + tableName + "' or upper(CHILD_TABLE_NAME)='" + tableName + "'");
					break;
				case System.Windows.Forms.Keys.F:
					Dialog.Desktop.OpenDesigner();
					break;
				case System.Windows.Forms.Keys.N:
					ShowColumnNames(true);
					break;
				}
			}
			KeyDown(RuntimeHelpers.GetObjectValue(sender), e);
			e.Handled = true;
		}

		/// <summary>
		/// Returns at once when the mode is unchanged. In name mode, database-bound controls show
		/// "ColumnName ColumnDesc" (for example "CITY Town name") and other controls show an empty
		/// caption. Turning the mode off restores Caption for every control.
		/// </summary>
		private void ShowColumnNames(bool state)
		{
			if (mShowColumnNames == state)
			{
				return;
			}
			mShowColumnNames = state;
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control item in Dialog.Controls)
			{
				if (item is Autodesk.Map.IM.Forms.DialogControls.ControlBaseDb)
				{
					Autodesk.Map.IM.Forms.DialogControls.ControlBaseDb controlBaseDb = (Autodesk.Map.IM.Forms.DialogControls.ControlBaseDb)(object)item;
					if (state)
					{
						item.CaptionControl.Text = item.ColumnName + " " + controlBaseDb.ColumnDesc;
					}
					else
					{
						item.CaptionControl.Text = item.Caption;
					}
				}
				else if (state)
				{
					item.CaptionControl.Text = "";
				}
				else
				{
					item.CaptionControl.Text = item.Caption;
				}
			}
		}

		/// <summary>
		/// Makes the detail dialog at the clicked tab index the active one and repaints its tab
		/// control.
		/// </summary>
		private void mDetailTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Dialog.DetailDialogs.Active = Dialog.DetailDialogs.Item(mDetailTabControl.SelectedIndex);
			if (Dialog.DetailDialogs.Active != null)
			{
				Dialog.DetailDialogs.Active.Desktop.ctl_MainTab.Refresh();
			}
		}

		/// <summary>
		/// Zero-based index into the detail tab strip. It needs detail dialogs, since InitDetails
		/// creates that strip only when they exist.
		/// </summary>
		internal int SelectedDetailTab
		{
			get
			{
				return mDetailTabControl.SelectedIndex;
			}
			set
			{
				// Writes only on change, so the SelectedIndexChanged handler is not re-run for the
				// same tab.
				if (mDetailTabControl.SelectedIndex != value)
				{
					mDetailTabControl.SelectedIndex = value;
				}
			}
		}

		/// <summary>
		/// Reads false when there is no form yet, and setting is skipped then.
		/// </summary>
		public bool TopMost
		{
			get
			{
				bool result;
				if (MainWindow == null)
				{
					result = false;
				}
				else
				{
					result = MainWindow.TopMost;
				}
				return result;
			}
			set
			{
				if (MainWindow != null)
				{
					MainWindow.TopMost = value;
				}
			}
		}

		/// <summary>
		/// A detail dialog answers with its parent's form and a master with its own. The result is
		/// null until WindowInit has run.
		/// </summary>
		public System.Windows.Forms.Form MainWindow
		{
			get
			{
				System.Windows.Forms.Form result;
				if (Dialog.ParentDialog == null)
				{
					result = Window;
				}
				else
				{
					result = Dialog.ParentDialog.Desktop.Window;
				}
				return result;
			}
		}

		/// <summary>
		/// Returns false when there is no form, so callers run the work directly instead of
		/// marshalling.
		/// </summary>
		public bool InvokeRequired
		{
			get
			{
				bool result;
				if (MainWindow == null)
				{
					result = false;
				}
				else
				{
					result = MainWindow.InvokeRequired;
				}
				return result;
			}
		}

		/// <summary>
		/// These Invoke, BeginInvoke and EndInvoke wrappers marshal onto MainWindow's UI thread and
		/// need MainWindow to be non-null.
		/// </summary>
		public object Invoke(Delegate method)
		{
			return MainWindow.Invoke(method);
		}

		public object Invoke(Delegate method, params object[] args)
		{
			return MainWindow.Invoke(method, args);
		}

		public IAsyncResult BeginInvoke(Delegate method)
		{
			return MainWindow.BeginInvoke(method);
		}

		public IAsyncResult BeginInvoke(Delegate method, params object[] args)
		{
			return MainWindow.BeginInvoke(method, args);
		}

		public object EndInvoke(IAsyncResult asyncResult)
		{
			return MainWindow.EndInvoke(asyncResult);
		}

		private void ctl_MainTab_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			KeyDown(RuntimeHelpers.GetObjectValue(sender), e);
		}

		/// <summary>
		/// F7 copies the current record, F8 pastes and F9 copies, adds a new record and pastes.
		/// Other keys do nothing here.
		/// </summary>
		private void KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode != System.Windows.Forms.Keys.F7)
			{
				if (e.KeyCode != System.Windows.Forms.Keys.F8)
				{
					if (e.KeyCode == System.Windows.Forms.Keys.F9)
					{
						Dialog.Record.CopyAddNewPaste();
					}
				}
				else
				{
					Dialog.Record.Paste();
				}
			}
			else
			{
				Dialog.Record.Copy();
			}
		}

		/// <summary>
		/// Creating ToolBar_FlyIn through its property wires its Click handler. All other controls
		/// are built later by Init or DetailInit.
		/// </summary>
		public DialogDesktop(Dialog dialog)
		{
			Activated += DialogDesktop_Activated;
			ToolBar_FlyIn = new ToolBarButton();
			mTabHead = new System.Windows.Forms.Panel();
			mClosingIsRunning = false;
			mShowColumnNames = false;
			disposedValue = false;
			mDialog = dialog;
		}

		/// <summary>
		/// Leaves mDialog null. DetailInit must supply the dialog before anything reads Dialog.
		/// </summary>
		internal DialogDesktop()
		{
			Activated += DialogDesktop_Activated;
			ToolBar_FlyIn = new ToolBarButton();
			mTabHead = new System.Windows.Forms.Panel();
			mClosingIsRunning = false;
			mShowColumnNames = false;
			disposedValue = false;
		}

		private void DialogDesktop_Activated(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Takes a one-based page number, so ActivateTab(1) selects index 0. It assigns only on
		/// change, which avoids rebuilding the page again.
		/// </summary>
		public void ActivateTab(int index)
		{
			index--;
			if (ctl_MainTab.SelectedIndex != index)
			{
				ctl_MainTab.SelectedIndex = index;
			}
		}

		public Dialog Dialog
		{
			get
			{
				return mDialog;
			}
		}

		public Application Application
		{
			get
			{
				return mDialog.ApplicationObject;
			}
		}

		internal void Init()
		{
			InitDialog();
		}

		/// <summary>
		/// Binds a detail dialog to this desktop and builds its controls through the same path as
		/// Init.
		/// </summary>
		internal void DetailInit(Dialog dialog)
		{
			mDialog = dialog;
			InitDialog();
		}

		internal void RefreshStatusDisplay()
		{
			ctl_MainInfo.Text = Dialog.State;
		}

		/// <summary>
		/// OK-and-close is hidden first and only Edit shows it again. NoRecord and View show the
		/// toolbar. Edit and AddNew show the reference-record combo with update or insert labels.
		/// Filter shows the filter-mode panel reset to simple. GlobalUpdate and ReferenceRecord
		/// only relabel the button bar.
		/// </summary>
		internal void RefreshStatusDisplayButtons()
		{
			ctl_MainOKAndCloseButton.Visible = false;
			switch (Dialog.Mode)
			{
			case DialogMode.NoRecord:
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = false;
				MainToolbar.Visible = true;
				ctl_MainButtons.Visible = false;
				GridView.Grid.EditMode = false;
				break;
			case DialogMode.View:
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = false;
				MainToolbar.Visible = true;
				ctl_MainButtons.Visible = false;
				GridView.Grid.EditMode = false;
				break;
			case DialogMode.Edit:
				cbb_RefRecord.Visible = true;
				Panel_FilterMode.Visible = false;
				cbb_RefRecord.ActivateIt();
				MainToolbar.Visible = false;
				ctl_MainButtons.Visible = true;
				ctl_MainOKButton.Text = Forms.My.Resources.Resources.msgUpdateF5;
				ctl_MainOKAndCloseButton.Text = Forms.My.Resources.Resources.UpdateAndClose;
				ctl_MainCancelButton.Text = Forms.My.Resources.Resources.sCancel;
				ctl_MainOKAndCloseButton.Visible = true;
				GridView.Grid.EditMode = true;
				break;
			// AddNew leaves the grid's EditMode as it was.
			case DialogMode.AddNew:
				cbb_RefRecord.Visible = true;
				Panel_FilterMode.Visible = false;
				cbb_RefRecord.ActivateIt();
				MainToolbar.Visible = false;
				ctl_MainOKButton.Text = Forms.My.Resources.Resources.msgInsertF5;
				ctl_MainCancelButton.Text = Forms.My.Resources.Resources.sCancel;
				ctl_MainButtons.Visible = true;
				break;
			case DialogMode.Filter:
				cbb_FilterMode.Items.SelectedIndex = 0;
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = true;
				MainToolbar.Visible = false;
				// A dedicated filter dialog uses OK/Close labels, while filtering inside a normal
				// dialog uses Filter/Cancel.
				if (Dialog.IsFilterDialog)
				{
					ctl_MainOKButton.Text = Forms.My.Resources.Resources.sOK;
					ctl_MainCancelButton.Text = Forms.My.Resources.Resources.sClose;
				}
				else
				{
					ctl_MainOKButton.Text = Forms.My.Resources.Resources.sFilter;
					ctl_MainCancelButton.Text = Forms.My.Resources.Resources.sCancel;
				}
				ctl_MainButtons.Visible = true;
				GridView.Grid.EditMode = true;
				break;
			case DialogMode.GlobalUpdate:
				MainToolbar.Visible = false;
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = false;
				ctl_MainOKButton.Text = Forms.My.Resources.Resources.sGlobalUpdate;
				ctl_MainCancelButton.Text = Forms.My.Resources.Resources.sCancel;
				ctl_MainButtons.Visible = true;
				GridView.Grid.EditMode = true;
				break;
			case DialogMode.ReferenceRecord:
				cbb_FilterMode.Items.SelectedIndex = 0;
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = false;
				MainToolbar.Visible = false;
				ctl_MainOKButton.Text = Forms.My.Resources.Resources.sSave;
				ctl_MainCancelButton.Text = Forms.My.Resources.Resources.sCancel;
				ctl_MainButtons.Visible = true;
				GridView.Grid.EditMode = true;
				break;
			}
		}

		/// <summary>
		/// Adds the dock-in/out button only for a master dialog (empty MasterFieldName) and only
		/// when the running product is not DISTRIBUTE. It needs MainToolbar, which InitDialog
		/// creates.
		/// </summary>
		private void InitToolbar()
		{
			if (Operators.CompareString(Dialog.MasterFieldName, "", TextCompare: false) == 0 && Config.Product.DISTRIBUTE != Config.ProductInfo.CurrentlyRunning)
			{
				Dialog.ToolBar.Buttons.AddDynamic(ToolBar_FlyIn, "DockInForms", Forms.My.Resources.Resources.DockOutAndDockIn);
			}
			MainToolbar.Toolbar = Dialog.ToolBar;
			MainToolbar.Refresh();
		}

		/// <summary>
		/// Uses the document's filter table entry for this toolbar id, or an empty filter when
		/// there is none. Items are reset before the filter is applied, and the resulting strip is
		/// attached to the master container.
		/// </summary>
		private void InitContextMenu()
		{
			System.Collections.Hashtable menuFilter;
			if (mDialog.Document.DialogToolBarFilters.ContainsKey(mDialog.ToolBarId))
			{
				menuFilter = (System.Collections.Hashtable)mDialog.Document.DialogToolBarFilters[mDialog.ToolBarId];
			}
			else
			{
				menuFilter = new System.Collections.Hashtable();
			}
			Dialog.ContextMenu.MenuItems.Reset();
			Dialog.ContextMenu.MenuItems.SetFilter(menuFilter);
			ctl_MasterContainer.ContextMenuStrip = Dialog.ContextMenu.CreateContextMenuStrip();
		}

		/// <summary>
		/// Builds the full control tree in a fixed order. Any exception stops construction at the
		/// failing step and is shown in a message box rather than rethrown.
		/// </summary>
		private void InitDialog()
		{
			ProjectData.ClearProjectError();
			try
			{
				// Registers this desktop on the Dialog before any control is built.
				Dialog.SetDesktop = this;
				ToolTips = new System.Windows.Forms.ToolTip();
				ctl_MainMenu = new MenuControl();
				ctl_GenericContainer = new System.Windows.Forms.Panel();
				ctl_GenericContainer.Tag = Dialog;
				ctl_MasterContainer = new System.Windows.Forms.Panel();
				ctl_MasterDetailSplitter = new System.Windows.Forms.Splitter();
				ctl_DetailContainer = new System.Windows.Forms.Panel();
				ctl_MainTab = new Autodesk.Map.IM.Forms.Desktop.TabCtrl();
				ctl_MainTabParent = new System.Windows.Forms.Panel();
				ctl_MainFlyInContainer = new System.Windows.Forms.Panel();
				ctl_MainInfo = new System.Windows.Forms.TextBox();
				ctl_MainInfoPanel = new System.Windows.Forms.Panel();
				MainToolbar = new ToolBarControl(AlignDock: false);
				ctl_MainButtons = new System.Windows.Forms.Panel();
				cbb_RefRecord = new CTLRefCombo();
				Panel_FilterMode = new System.Windows.Forms.Panel();
				cbb_FilterMode = new ComboBox();
				// The combo's outer control goes into the panel. The panel's size is set below in
				// DPI-scaled pixels.
				Panel_FilterMode.Controls.Add(cbb_FilterMode.Desktop);
				cbb_FilterMode.Size = new System.Drawing.Size(ControlHiPPIHelper.ReCalcValueUnderHiPPI(152), cbb_FilterMode.Size.Height);
				cbb_FilterMode.Location = new System.Drawing.Point(-2, -2);
				cbb_FilterMode.Desktop.BackColor = System.Drawing.Color.PowderBlue;
				// Item keys "0", "1" and "2" are converted back to FilterMode in
				// MainOKButtonClicked, so they must stay in this order.
				cbb_FilterMode.Items.Add(Conversions.ToString(0), Forms.My.Resources.Resources.sSimpleFilter);
				cbb_FilterMode.Items.Add(Conversions.ToString(1), Forms.My.Resources.Resources.sAdditiveFilter);
				cbb_FilterMode.Items.Add(Conversions.ToString(2), Forms.My.Resources.Resources.sOrFilter);
				Panel_FilterMode.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
				Panel_FilterMode.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(150);
				cbb_RefRecord.Init(Dialog);
				ctl_GenericContainer.Dock = System.Windows.Forms.DockStyle.Fill;
				ctl_MasterContainer.Dock = System.Windows.Forms.DockStyle.Fill;
				ctl_MainButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
				ctl_MainButtons.Visible = false;
				ctl_MainButtons.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(25);
				ctl_MainOKButton = new System.Windows.Forms.Button();
				ctl_MainOKAndCloseButton = new System.Windows.Forms.Button();
				ctl_MainCancelButton = new System.Windows.Forms.Button();
				ctl_MainOKButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(170);
				ctl_MainOKAndCloseButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(170);
				ctl_MainCancelButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(170);
				ctl_MainOKButton.Dock = System.Windows.Forms.DockStyle.Left;
				ctl_MainOKAndCloseButton.Dock = System.Windows.Forms.DockStyle.Left;
				ctl_MainCancelButton.Dock = System.Windows.Forms.DockStyle.Left;
				// Docking lays out the last-added control first, so left to right the buttons read
				// OK, OK-and-close, Cancel.
				ctl_MainButtons.Controls.Add(ctl_MainCancelButton);
				ctl_MainButtons.Controls.Add(ctl_MainOKAndCloseButton);
				ctl_MainButtons.Controls.Add(ctl_MainOKButton);
				ctl_MainFlyInContainer.Dock = System.Windows.Forms.DockStyle.Top;
				ctl_MainFlyInContainer.Visible = false;
				MainToolbar.Desktop.Dock = System.Windows.Forms.DockStyle.Bottom;
				ctl_MainInfoPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
				ctl_MainTabParent.Dock = System.Windows.Forms.DockStyle.Fill;
				ctl_MainTabParent.Controls.Add(ctl_MainTab);
				ctl_MainTab.Multiline = true;
				ctl_MainTab.Dock = System.Windows.Forms.DockStyle.Fill;
				ctl_MainInfo.Dock = System.Windows.Forms.DockStyle.Fill;
				ctl_MainInfoPanel.Controls.Add(cbb_RefRecord);
				ctl_MainInfoPanel.Controls.Add(Panel_FilterMode);
				// Rounds the font height to whole pixels. The checked cast throws instead of
				// wrapping on overflow.
				ctl_MainInfoPanel.Height = checked((int)Math.Round(ctl_MainInfoPanel.Font.GetHeight()));
				ctl_MainInfoPanel.BackColor = System.Drawing.Color.White;
				ctl_MainInfo.Left = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
				ctl_MainInfo.Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);
				ctl_MainInfo.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(500);
				ctl_MainInfo.Text = " ...";
				ctl_MainInfo.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
				ctl_MainInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
				ctl_MainInfo.BackColor = System.Drawing.Color.White;
				ctl_MainInfo.ForeColor = System.Drawing.Color.Blue;
				ctl_MainInfoPanel.Controls.Add(ctl_MainInfo);
				cbb_RefRecord.Dock = System.Windows.Forms.DockStyle.Right;
				Panel_FilterMode.Dock = System.Windows.Forms.DockStyle.Right;
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = false;
				cbb_RefRecord.ctl_Panel.Height = ctl_MainInfoPanel.Height;
				// Order matters here. The Fill-docked tab parent is brought to front last so it is
				// laid out after the top and bottom bars and takes only the space they leave.
				ctl_MasterContainer.Controls.Add(ctl_MainFlyInContainer);
				ctl_MainFlyInContainer.BringToFront();
				ctl_MasterContainer.Controls.Add(ctl_MainTabParent);
				ctl_MainTabParent.BringToFront();
				ctl_MasterContainer.Controls.Add(ctl_MainInfoPanel);
				ctl_MasterContainer.Controls.Add(MainToolbar.Desktop);
				ctl_MasterContainer.Controls.Add(ctl_MainButtons);
				// The caption strip starts hidden, and OnDockIn shows it when the dock host allows
				// it.
				mTabHead.Visible = false;
				ctl_GenericContainer.Controls.Add(mTabHead);
				mTabHead.BringToFront();
				ctl_GenericContainer.Controls.Add(ctl_MasterContainer);
				ctl_MasterContainer.BringToFront();
				// The grid must exist before RefreshLayout, which puts it on the last tab page.
				GridView = new DialogGrid(Dialog);
				GridView.Grid = new Grid();
				GridView.Grid.DontFillControls = true;
				GridView.Grid.Dock = System.Windows.Forms.DockStyle.Fill;
				RefreshLayout();
				ctl_MainTab.Visible = true;
				// Resizing the master area repaints the toolbar and tabs through Redraw.
				ctl_MasterContainer.Resize += new System.EventHandler(Redraw);
				// InitTabPage builds the controls that the dock-out marker needs. LoadUserSettings
				// runs last because it selects a tab and sizes the detail container built by
				// InitDetails.
				InitFlyIns();
				InitTabPage();
				InitMainMenu();
				InitDetails();
				LoadUserSettings();
			}
			catch (System.Exception ex)
			{
				ProjectData.SetProjectError(ex);
				Microsoft.VisualBasic.Interaction.MsgBox(Information.Err().Description, MsgBoxStyle.Exclamation, "Error in Desktop.Dialog.InitDialog");
				ProjectData.ClearProjectError();
			}
		}

		/// <summary>
		/// Only plug-ins of type DialogFlyIn are used, in either of the two fly-in classes, and
		/// only when licensed. Each is docked to the top and brought to front, which stacks them
		/// top-down in plug-in order.
		/// </summary>
		private void InitFlyIns()
		{
			int flyInsHeight = 0;
			foreach (PlugIn plugIn in Dialog.PlugIns)
			{
				if (plugIn.PlugInType != Autodesk.Map.IM.TbpReader.PlugInType.DialogFlyIn)
				{
					continue;
				}
				if (plugIn.PlugInObject is Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn)
				{
					Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn dialogFlyIn = (Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn)plugIn.PlugInObject;
					if (dialogFlyIn.LicenseAvailable())
					{
						ctl_MainFlyInContainer.Controls.Add(dialogFlyIn.Desktop);
						dialogFlyIn.Dock = System.Windows.Forms.DockStyle.Top;
						dialogFlyIn.Desktop.BringToFront();
						flyInsHeight = checked(flyInsHeight + dialogFlyIn.Height);
					}
				}
				if (plugIn.PlugInObject is Autodesk.Map.IM.Forms.Desktop.DialogFlyIn)
				{
					Autodesk.Map.IM.Forms.Desktop.DialogFlyIn dialogFlyIn2 = (Autodesk.Map.IM.Forms.Desktop.DialogFlyIn)plugIn.PlugInObject;
					if (dialogFlyIn2.LicenseAvailable())
					{
						ctl_MainFlyInContainer.Controls.Add(dialogFlyIn2);
						dialogFlyIn2.Dock = System.Windows.Forms.DockStyle.Top;
						dialogFlyIn2.BringToFront();
						flyInsHeight = checked(flyInsHeight + dialogFlyIn2.Height);
					}
				}
			}
			// The container height is the sum of the fly-in heights, for example 40 + 25 = 65.
			// With no licensed fly-ins it stays hidden.
			if (flyInsHeight > 0)
			{
				ctl_MainFlyInContainer.Visible = true;
				ctl_MainFlyInContainer.Height = flyInsHeight;
			}
		}

		/// <summary>
		/// Recomputes the summed height the same way as InitFlyIns but adds no controls. When the
		/// total is 0, visibility and height keep their previous values.
		/// </summary>
		public void RefreshFlyIns()
		{
			int flyInsHeight = 0;
			foreach (PlugIn plugIn in Dialog.PlugIns)
			{
				if (plugIn.PlugInType != Autodesk.Map.IM.TbpReader.PlugInType.DialogFlyIn)
				{
					continue;
				}
				if (plugIn.PlugInObject is Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn)
				{
					Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn dialogFlyIn = (Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn)plugIn.PlugInObject;
					if (dialogFlyIn.LicenseAvailable())
					{
						flyInsHeight = checked(flyInsHeight + dialogFlyIn.Height);
					}
				}
				if (plugIn.PlugInObject is Autodesk.Map.IM.Forms.Desktop.DialogFlyIn)
				{
					Autodesk.Map.IM.Forms.Desktop.DialogFlyIn dialogFlyIn2 = (Autodesk.Map.IM.Forms.Desktop.DialogFlyIn)plugIn.PlugInObject;
					if (dialogFlyIn2.LicenseAvailable())
					{
						flyInsHeight = checked(flyInsHeight + dialogFlyIn2.Height);
					}
				}
			}
			if (flyInsHeight > 0)
			{
				ctl_MainFlyInContainer.Visible = true;
				ctl_MainFlyInContainer.Height = flyInsHeight;
			}
		}

		/// <summary>
		/// A separate second step after Init or DetailInit, which adds the toolbar buttons and the
		/// context menu.
		/// </summary>
		internal void Init2()
		{
			InitToolbar();
			InitContextMenu();
		}

		private void InitMainMenu()
		{
			// Adds a top-docked menu bar only when the Dialog's menu has items.
			if (Dialog.Menu.MenuItems.Count != 0)
			{
				ctl_MainMenu.Menu = Dialog.Menu;
				ctl_MasterContainer.Controls.Add(ctl_MainMenu.Desktop);
				ctl_MainMenu.Desktop.Dock = System.Windows.Forms.DockStyle.Top;
				ctl_MainMenu.Desktop.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
			}
		}

		/// <summary>
		/// Does nothing without detail dialogs. Otherwise it puts each detail dialog's generic
		/// container into its own tab page, which relies on those detail desktops having already
		/// built their containers.
		/// </summary>
		private void InitDetails()
		{
			if (mDialog.DetailDialogs.Count == 0)
			{
				return;
			}
			ctl_MasterDetailSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			ctl_MasterDetailSplitter.BackColor = System.Drawing.Color.Gray;
			ctl_MasterDetailSplitter.Height = 4;
			// The splitter is added before the detail container, so the container is docked lowest
			// and the splitter sits just above it.
			ctl_GenericContainer.Controls.Add(ctl_MasterDetailSplitter);
			ctl_DetailContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
			ctl_DetailContainer.Height = 300;
			ctl_GenericContainer.Controls.Add(ctl_DetailContainer);
			mDetailTabControl = new System.Windows.Forms.TabControl();
			ctl_DetailContainer.Controls.Add(mDetailTabControl);
			mDetailTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			mDetailTabControl.Multiline = true;
			mDetailTabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
			foreach (Dialog dialogDetail in mDialog.DetailDialogs)
			{
				System.Windows.Forms.TabPage tabPage = new System.Windows.Forms.TabPage();
				tabPage.Text = dialogDetail.Caption;
				tabPage.Controls.Add(dialogDetail.Desktop.ctl_GenericContainer);
				mDetailTabControl.TabPages.Add(tabPage);
			}
		}

		/// <summary>
		/// Builds the caption strip with the dialog and document names and right-docked fly-out and
		/// close buttons. The marker watches the label and raises DockOut, which undocks the
		/// dialog.
		/// </summary>
		private void InitTabPage()
		{
			mHeadLabel = new System.Windows.Forms.Label();
			mTabHead.Controls.Add(mHeadLabel);
			mTabHead.Height = ControlHiPPIHelper.ReCalcValueUnderHiPPI(20);
			mHeadLabel.Text = mDialog.Caption + " - " + Dialog.Document.Name;
			mHeadLabel.Font = new System.Drawing.Font("Arial", 8f, System.Drawing.FontStyle.Bold);
			mHeadLabel.Left = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			mHeadLabel.Top = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
			mHeadLabel.AutoSize = true;
			MDITabCloseButton = new System.Windows.Forms.Button();
			MDITabCloseButton.Dock = System.Windows.Forms.DockStyle.Right;
			MDITabCloseButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
			MDITabCloseButton.Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgTabPageClose;
			MDITabCloseButton.BackColor = System.Drawing.SystemColors.Control;
			MDITabCloseButton.Text = "";
			MDITabFlyoutButton = new System.Windows.Forms.Button();
			MDITabFlyoutButton.Dock = System.Windows.Forms.DockStyle.Right;
			MDITabFlyoutButton.Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.ImgTabPageFlyout;
			MDITabFlyoutButton.Width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(22);
			MDITabFlyoutButton.BackColor = System.Drawing.SystemColors.Control;
			MDITabFlyoutButton.Text = "";
			mTabHead.Controls.Add(MDITabFlyoutButton);
			mTabHead.Controls.Add(MDITabCloseButton);
			mTabHead.Dock = System.Windows.Forms.DockStyle.Top;
			mTabHead.BackColor = System.Drawing.SystemColors.ActiveCaption;
			mHeadLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			mDockOutMarker = new Autodesk.Map.IM.Forms.Desktop.DockOutMarker(mHeadLabel, ctl_GenericContainer);
		}

		private void LoadUserSettings()
		{
			// Stored page numbers are one-based, so a stored 3 selects index 2.
			ctl_MainTab.SelectedIndex = checked(Dialog.TabPages.SelectedIndex - 1);
			if (mDialog.DetailDialogs.Count > 0)
			{
				// Val parses the stored height leniently. Values under 10 become 100, so an empty
				// or "5" setting gives a 100-pixel detail area.
				int detailHeight = checked((int)Math.Round(Conversion.Val(mDialog.DetailHeight)));
				if (detailHeight < 10)
				{
					detailHeight = 100;
				}
				ctl_DetailContainer.Height = detailHeight;
			}
			ctl_MainTab.Dock = System.Windows.Forms.DockStyle.Fill;
			// Hidden tab pages mean a single-line strip with no headers.
			if (!Dialog.TabPages.Visible)
			{
				ctl_MainTab.Multiline = false;
				ctl_MainTab.ShowHead = false;
			}
			else
			{
				ctl_MainTab.Multiline = true;
				ctl_MainTab.ShowHead = true;
			}
			ctl_MainTab.Refresh();
		}

		/// <summary>
		/// The inverse of LoadUserSettings: index 2 is stored as page 3, and the detail height is
		/// written back.
		/// </summary>
		private void SaveTabSettings()
		{
			Dialog.DetailHeight = ctl_DetailContainer.Height;
			Dialog.TabPages.SelectedIndex = checked(ctl_MainTab.SelectedIndex + 1);
		}

		/// <summary>
		/// Toggling visibility twice forces the toolbar to re-layout and leaves it in its original
		/// state.
		/// </summary>
		private void Redraw(object sender, System.EventArgs e)
		{
			MainToolbar.Visible = !MainToolbar.Visible;
			MainToolbar.Desktop.Refresh();
			MainToolbar.Visible = !MainToolbar.Visible;
			ctl_MainTab.Refresh();
		}

		private void MDITabFlyoutButton_Click(object sender, System.EventArgs e)
		{
			IsDocked = false;
		}

		private void MDITabCloseButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Returns when a live form exists. Otherwise it copies the Dialog's stored bounds and name
		/// onto a new form. The container moves into the form only when it is not in dock-in style
		/// and not docked.
		/// </summary>
		private void WindowInit(bool dockInStyle)
		{
			if (!(Window == null || Window.IsDisposed))
			{
				return;
			}
			Window = new System.Windows.Forms.Form();
			Window.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			Window.Width = Dialog.Width;
			Window.Height = Dialog.Height;
			Window.Left = Dialog.Left;
			Window.Top = Dialog.Top;
			SetIcon();
			Window.Name = Dialog.Name;
			if (!dockInStyle && !IsDocked)
			{
				Window.Controls.Add(ctl_GenericContainer);
				ctl_GenericContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			}
			Window.Text = mDialog.Caption + " - " + mDialog.Dialogs.Document.Name;
			Window.TopMost = Application.Desktop.AlwaysOnTop;
			Window.Closing += Window_Closing;
			Window.HelpRequested += Window_HelpRequested;
			Window.Activated += Window_Activated;
			RefreshRegisterControls();
			// Detail dialogs share this form.
			foreach (Dialog dialogDetail in Dialog.DetailDialogs)
			{
				dialogDetail.Desktop.Window = Window;
			}
		}

		internal void Show()
		{
			// Detail dialogs are shown only inside their master, never on their own.
			if (Dialog.ParentDialog != null)
			{
				return;
			}
			if (!IsVisible)
			{
				WindowListMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				WindowListMenuItem.Text = mDialog.Caption;
				Application.Desktop.Menu_Windows.DropDownItems.Add(WindowListMenuItem);
				Application.Desktop.MenuWindowsSeparator.Visible = true;
			}
			WindowInit(dockInStyle: false);
			// When docked, the container goes into the dock host and becomes its selected entry.
			// The main application form is activated only when that host is the default one.
			if (IsDocked)
			{
				IsDocked = IsDocked;
				DockInContainer.DockIns.DockIn(this);
				DockInContainer.DockIns.Selected = this;
				if (DockInContainer == Application.Desktop.DialogDockInContainer)
				{
					Application.Desktop.MainControl.ActivateForm();
				}
			}
			else
			{
				Window.Show();
				Window.Activate();
			}
			// OnOpened fires once per visible cycle, because IsVisible stays true until a close or
			// hide.
			if (!IsVisible)
			{
				Dialog.OnOpened();
				IsVisible = true;
			}
			if (!IsDocked)
			{
				Window.Focus();
			}
			ctl_MainTab.Refresh();
			RefreshDetails();
		}

		/// <summary>
		/// Repaints the main tab control of every detail dialog.
		/// </summary>
		private void RefreshDetails()
		{
			foreach (Dialog dialogDetail in mDialog.DetailDialogs)
			{
				dialogDetail.Desktop.ctl_MainTab.Refresh();
			}
		}

		/// <summary>
		/// Uses the feature class type name as the icon name when this dialog's name is a feature
		/// class and such an icon exists. Otherwise it uses the generic Dialog icon.
		/// </summary>
		private void SetIcon()
		{
			string iconName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Dialog.ToString();
			if (Dialog.Connection.FeatureClasses.Contains(Dialog.Name))
			{
				iconName = Dialog.Connection.FeatureClasses[Dialog.Name].Type.ToString();
				if (!Autodesk.Map.IM.ImageResources.Desktop.Icons.IconExists(iconName))
				{
					iconName = Autodesk.Map.IM.ImageResources.Desktop.IconNames.Dialog.ToString();
				}
			}
			System.Drawing.Icon icon = null;
			icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetIcon(iconName);
			Window.Icon = icon;
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The window is set back to Normal before its bounds are read, so a maximized or
			// minimized window saves its restore bounds.
			Window.WindowState = System.Windows.Forms.FormWindowState.Normal;
			Dialog.Left = Window.Left;
			Dialog.Top = Window.Top;
			Dialog.Height = Window.Height;
			Dialog.Width = Window.Width;
			Dialog.OnClosing();
			if (GridView != null)
			{
				GridView.RemoveEventHandlers();
			}
			if (ctl_MasterContainer != null)
			{
				ctl_MasterContainer.Resize -= Redraw;
			}
			// Unhooks the form events. WindowInit hooks them again on the next new form.
			Window.Closing -= Window_Closing;
			Window.HelpRequested -= Window_HelpRequested;
			Window.Activated -= Window_Activated;
			Window.Controls.Remove(ctl_GenericContainer);
			Application.Desktop.MainControl.ControlRemove(ctl_GenericContainer);
			IsVisible = false;
			// An unfinished edit drops back to View.
			if (Dialog.Mode == DialogMode.Edit)
			{
				Dialog.Mode = DialogMode.View;
			}
			Dialog.SetToUnvisibleState();
			Application.Desktop.Menu_Windows.DropDownItems.Remove(WindowListMenuItem);
			// After the entry is removed, the separator is hidden when the last remaining
			// Windows-menu item is "-", meaning no dialog entries are left below it.
			if (Operators.CompareString(Application.Desktop.Menu_Windows.DropDownItems[checked(Application.Desktop.Menu_Windows.DropDownItems.Count - 1)].Text, "-", TextCompare: false) == 0)
			{
				Application.Desktop.MenuWindowsSeparator.Visible = false;
			}
			WindowListMenuItem = null;
		}

		/// <summary>
		/// Acts only when the info box's form is the active form. It rebuilds the tooltip each
		/// time, for example "Table: T" then a new line with "Filter: ID=1 order by NAME", adding
		/// order by only when OrderBy is non-empty.
		/// </summary>
		private void ctl_MainInfo_MouseEnter(object sender, System.EventArgs e)
		{
			if (!(System.Windows.Forms.Form.ActiveForm != null & System.Windows.Forms.Form.ActiveForm == ctl_MainInfo.FindForm()))
			{
				return;
			}
			if (ToolTips != null)
			{
				ToolTips.RemoveAll();
				ToolTips.Dispose();
			}
			ToolTips = new System.Windows.Forms.ToolTip();
			ToolTips.RemoveAll();
			if (Dialog != null && Dialog.Record != null && Dialog.Record.Filter != null && Dialog.Record.OrderBy != null)
			{
				string toolTip = "Table: " + Dialog.TableName + "\r\nFilter: " + Dialog.Record.Filter;
				if (Operators.CompareString(Dialog.Record.OrderBy, "", TextCompare: false) > 0)
				{
					toolTip = toolTip + " order by " + Dialog.Record.OrderBy;
				}
				ToolTips.SetToolTip(ctl_MainInfo, toolTip);
			}
		}

		/// <summary>
		/// Does nothing while not visible. Otherwise it selects the dock host entry or activates
		/// the form.
		/// </summary>
		internal void Activate()
		{
			if (IsVisible)
			{
				if (IsDocked)
				{
					DockInContainer.DockIns.Selected = this;
				}
				else
				{
					Window.Activate();
				}
			}
		}

		private void CloseDetailDialogs()
		{
			foreach (Dialog dialogDetail in Dialog.DetailDialogs)
			{
				dialogDetail.Desktop.Close();
			}
		}

		/// <summary>
		/// IsVisible is captured first because undocking may change it. Details are closed and tab
		/// settings saved even when hidden. Window.Close then runs Window_Closing for the remaining
		/// bookkeeping.
		/// </summary>
		internal void Close()
		{
			bool isVisible = IsVisible;
			if (IsDocked)
			{
				mClosingIsRunning = true;
				DockInContainer.DockIns.DockOut(this, isVisible);
				mClosingIsRunning = false;
			}
			CloseDetailDialogs();
			SaveTabSettings();
			if (isVisible)
			{
				Application.Desktop.Menu_Windows.DropDownItems.Remove(WindowListMenuItem);
				Window.Close();
				IsVisible = false;
				Dialog.SetToUnvisibleState();
			}
		}

		/// <summary>
		/// Shuts the grid down and destroys detail desktops recursively before this one closes and
		/// empties its root container.
		/// </summary>
		internal void Destroy()
		{
			GridView.Grid.Done();
			foreach (Dialog dialogDetail in mDialog.DetailDialogs)
			{
				dialogDetail.Desktop.Destroy();
			}
			Close();
			ctl_GenericContainer.Controls.Clear();
		}

		/// <summary>
		/// A dedicated filter dialog just closes and reports its data source as changed. In
		/// reference-record mode the row added for editing is removed before the pending update is
		/// cancelled.
		/// </summary>
		private void ctl_MainCancelButton_Click(object sender, System.EventArgs e)
		{
			if (Dialog.IsFilterDialog)
			{
				Dialog.CloseFilterDialog(FilterSimpleDataSourceChanged: true);
				return;
			}
			if (Dialog.Mode == DialogMode.ReferenceRecord)
			{
				Dialog.ReferenceRecords.RemoveLastAddedRow();
			}
			cbb_RefRecord.Visible = false;
			Panel_FilterMode.Visible = false;
			Dialog.Record.CancelUpdate();
		}

		/// <summary>
		/// The exception first gets a chance to handle itself. Unhandled database errors go to the
		/// application's error message and anything else to the exception dialog. Without an active
		/// application the exception dialog is used directly.
		/// </summary>
		private void HandleDialogException(System.Exception ex)
		{
			Application application = Autodesk.Map.IM.Forms.Application.Active;
			if (application != null)
			{
				if (!ex.HandleException(application, null))
				{
					if (ex is Autodesk.Map.IM.Exception.DbException.DatabaseException)
					{
						application.ShowErrorMessage(ex, null, ex.Message);
					}
					else
					{
						Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(Window, ex, true, false);
					}
				}
			}
			else
			{
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(Window, ex, true, false);
			}
		}

		/// <summary>
		/// Write-disallowed errors get a plain message box and all other errors go to
		/// HandleDialogException. OK-and-close differs from OK only by closeWindow.
		/// </summary>
		private void ctl_MainOKAndCloseButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				MainOKButtonClicked(closeWindow: true);
			}
			catch (Autodesk.Map.IM.Data.Reference.WriteDisallowedException ex)
			{
				ProjectData.SetProjectError(ex);
				Application.MessageBox(Forms.My.Resources.Resources.WriteDisallowed);
				ProjectData.ClearProjectError();
			}
			catch (System.Exception exception)
			{
				ProjectData.SetProjectError(exception);
				HandleDialogException(exception);
				ProjectData.ClearProjectError();
			}
		}

		private void ctl_MainOKButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				MainOKButtonClicked(closeWindow: false);
			}
			catch (Autodesk.Map.IM.Data.Reference.WriteDisallowedException ex)
			{
				ProjectData.SetProjectError(ex);
				Application.MessageBox(Forms.My.Resources.Resources.WriteDisallowed);
				ProjectData.ClearProjectError();
			}
			catch (System.Exception exception)
			{
				ProjectData.SetProjectError(exception);
				HandleDialogException(exception);
				ProjectData.ClearProjectError();
			}
		}

		private void MainOKButtonClicked(bool closeWindow)
		{
			// The operation id stays Guid.Empty unless debug logging is on. The finally block logs
			// the end either way, and DebugFormat writes nothing when debug is off.
			global::System.Guid empty = global::System.Guid.Empty;
			log4net.ILog logger = log4net.LogManager.GetLogger(Logging.PerformanceStrings.PerformanceLoggerName);
			try
			{
				if (logger.IsDebugEnabled)
				{
					empty = global::System.Guid.NewGuid();
					logger.DebugFormat(Logging.PerformanceStrings.BeginOperation, empty, "Forms Button " + Dialog.Mode);
					if (Logging.PerformanceStrings.LogStackTrace)
					{
						logger.DebugFormat(Logging.PerformanceStrings.StackTraceOutput, new global::System.Diagnostics.StackTrace());
					}
				}
				cbb_RefRecord.Visible = false;
				Panel_FilterMode.Visible = false;
				switch (Dialog.Mode)
				{
				// Closes only when Update reports success and closing was requested.
				case DialogMode.Edit:
					if (Dialog.Record.Update() && closeWindow)
					{
						Dialog.Close();
					}
					break;
				case DialogMode.AddNew:
					Dialog.Record.Update();
					// RefreshGrid reloads only when the grid page is selected.
					RefreshGrid();
					break;
				case DialogMode.Filter:
					if (Dialog.IsFilterDialog)
					{
						Dialog.CloseFilterDialog(FilterSimpleDataSourceChanged: false);
					}
					else
					{
						// The selected combo key ("0", "1" or "2") is converted to FilterMode.
						Dialog.ExecuteFilter((FilterMode)Conversions.ToInteger(cbb_FilterMode.SelectedKey), FilterExecutionSource.FilterDialog);
					}
					break;
				case DialogMode.GlobalUpdate:
					// Needs two Yes answers, both showing the record count, before the update
					// runs.
					if (Microsoft.VisualBasic.Interaction.MsgBox(string.Format(Forms.My.Resources.Resources.qChangeRecords1, Conversions.ToString(Dialog.Record.Count)), MsgBoxStyle.YesNo, Forms.My.Resources.Resources.sGlobalUpdate) == MsgBoxResult.Yes && Microsoft.VisualBasic.Interaction.MsgBox(string.Format(Forms.My.Resources.Resources.qUpdateRecords1, Conversions.ToString(Dialog.Record.Count)) + "\r\n" + Forms.My.Resources.Resources.msgNotUndoChanges, MsgBoxStyle.YesNo, Forms.My.Resources.Resources.sGlobalUpdate) == MsgBoxResult.Yes)
					{
						Dialog.ExecuteGlobalUpdate();
					}
					break;
				case DialogMode.ReferenceRecord:
					// On success it returns to View and reloads the record.
					if (Dialog.ReferenceRecords.UpdateRow())
					{
						Dialog.Mode = DialogMode.View;
						Dialog.Record.Refresh();
					}
					break;
				}
			}
			finally
			{
				logger.DebugFormat(Logging.PerformanceStrings.EndOperation, empty);
			}
			// Runs only when the mode step threw nothing. It raises the document's other visible
			// dialog windows, then gives focus back to this dialog's window or its parent's.
			foreach (Dialog item in Dialog.Document.Dialogs)
			{
				if (item.Desktop != null && item.Desktop != this && item.Desktop.Window != null && item.Desktop.Window.Visible)
				{
					item.Desktop.Window.BringToFront();
				}
			}
			if (Dialog.ParentDialog == null)
			{
				Window.Focus();
			}
			else
			{
				Dialog.ParentDialog.Desktop.Window.Focus();
			}
		}

		/// <summary>
		/// F5 saves the record, but only in Edit mode.
		/// </summary>
		private void ctl_MainOKButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.F5 & Dialog.Mode == DialogMode.Edit)
			{
				Dialog.Record.Update();
			}
		}

		private void ctl_MainTab_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Stores the one-based page. With no selection, index -1 is stored as 0 and the
			// rebuild is skipped.
			mDialog.TabPages.SelectedIndex = checked(ctl_MainTab.SelectedIndex + 1);
			if (ctl_MainTab.SelectedIndex > -1)
			{
				RefreshRegisterControls();
				RefreshGrid();
			}
		}

		/// <summary>
		/// Tab pages are one-based in Dialog.TabPages and zero-based in ctl_MainTab, so selectedTabId is the
		/// Dialog page number: with the second page selected, selectedTabId is 2. The last page holds the
		/// grid, so it returns before building form controls there; with 3 pages, page 3 is
		/// skipped.
		/// </summary>
		internal void RefreshRegisterControls()
		{
			int selectedTabId = checked(ctl_MainTab.SelectedIndex + 1);
			// Also returns when no tab is selected.
			if (selectedTabId >= mDialog.TabPages.Count || ctl_MainTab.SelectedTab == null)
			{
				return;
			}
			System.Drawing.Point autoScrollPosition = new System.Drawing.Point
			{
				X = 0,
				Y = 0
			};
			// The scroll position is reset to the origin before and after each placement, so
			// restored locations are relative to the unscrolled page.
			ctl_MainTab.SelectedTab.AutoScrollPosition = autoScrollPosition;
			// Hidden while rebuilding, so the page is not repainted for each control added.
			ctl_MainTab.Visible = false;
			System.Windows.Forms.Control.ControlCollection controls = ctl_MainTab.SelectedTab.Controls;
			controls.Clear();
			foreach (Autodesk.Map.IM.Forms.DialogControls.Control control in Dialog.Controls)
			{
				// TabId 0 puts a control on every form page.
				if (control.TabId != selectedTabId && control.TabId != 0)
				{
					continue;
				}
				ctl_MainTab.SelectedTab.AutoScrollPosition = autoScrollPosition;
				control.Container.Dock = System.Windows.Forms.DockStyle.None;
				controls.Add(control.Container);
				control.ContainerVisible = control.IsVisible;
				control.RestoreLocation();
				control.Container.BringToFront();
				ctl_MainTab.SelectedTab.AutoScrollPosition = autoScrollPosition;
				if (!control.SupportsCaption)
				{
					continue;
				}
				System.Windows.Forms.LinkLabel captionControl = control.CaptionControl;
				controls.Add(captionControl);
				// The caption sits 5 px below the control's top and ends 3 px left of it. A
				// control at Left 120 with a 60-px caption puts the caption at Left 57.
				captionControl.Top = checked(control.Top + 5);
				captionControl.Left = checked(control.Left - captionControl.Width - 3);
				captionControl.Visible = control.IsVisible;
				captionControl.BringToFront();
			}
			ctl_MainTab.Visible = true;
			ctl_MainTab.SelectedTab.AutoScrollPosition = autoScrollPosition;
		}

		/// <summary>
		/// Page numbers are one-based, so the grid page is selected when SelectedIndex equals
		/// Count.
		/// </summary>
		internal void RefreshGrid()
		{
			if (Dialog.TabPages.SelectedIndex == Dialog.TabPages.Count)
			{
				GridView.Init();
				GridView.RefreshAll();
			}
		}

		private void ToolBar_FlyIn_Click(object sender, System.EventArgs e)
		{
			IsDocked = !IsDocked;
		}

		/// <summary>
		/// Same header rule as LoadUserSettings: hidden pages give a single-line strip without
		/// headers.
		/// </summary>
		internal void SetTabPageVisibility()
		{
			ctl_MainTab.Dock = System.Windows.Forms.DockStyle.Fill;
			if (!Dialog.TabPages.Visible)
			{
				ctl_MainTab.Multiline = false;
				ctl_MainTab.ShowHead = false;
			}
			else
			{
				ctl_MainTab.Multiline = true;
				ctl_MainTab.ShowHead = true;
			}
			ctl_MainTab.Refresh();
		}

		/// <summary>
		/// In grid mode it keeps the last non-hidden control before the current one in grid order.
		/// Otherwise it takes the first visible control whose NextControl names the current one,
		/// walking the tab chain backwards.
		/// </summary>
		internal void ActivatePreviousControl(Autodesk.Map.IM.Forms.DialogControls.Control actualCtrl)
		{
			string controlName = actualCtrl.Name;
			Autodesk.Map.IM.Forms.DialogControls.Control control = null;
			if (Dialog.GridMode)
			{
				foreach (Autodesk.Map.IM.Forms.DialogControls.Control gridControl in Dialog.Controls.GetGridOrderList().Values)
				{
					if (gridControl == actualCtrl)
					{
						break;
					}
					if (!gridControl.HideAtGrid)
					{
						control = gridControl;
					}
				}
			}
			else
			{
				foreach (Autodesk.Map.IM.Forms.DialogControls.Control item in Dialog.Controls)
				{
					if (Operators.CompareString(item.NextControl, controlName, TextCompare: false) == 0 && item.IsVisible)
					{
						control = item;
						break;
					}
				}
			}
			if (control != null)
			{
				if (Dialog.GridMode)
				{
					GridView.Grid.ShowColumn(control.Name);
					control.TBOnControlActivate();
				}
				else
				{
					// TabId is one-based and 0 means every page, so no switch is needed then.
					// Errors from the tab switch are swallowed so activation still happens.
					if (control.TabId > 0 && ctl_MainTab.SelectedIndex != checked(control.TabId - 1))
					{
						try
						{
							ctl_MainTab.SelectedIndex = checked(control.TabId - 1);
						}
						catch (System.Exception e)
						{
							ProjectData.SetProjectError(e);
							ProjectData.ClearProjectError();
						}
					}
					control.TBOnControlActivate();
				}
			}
		}

		/// <summary>
		/// In grid mode it walks the grid order and stops at the first non-hidden control after the
		/// current one. If none follows, control and nextControlName are left at the last entry.
		/// Otherwise it follows the NextControl name.
		/// </summary>
		internal void ActivateNextControl(Autodesk.Map.IM.Forms.DialogControls.Control actualCtrl)
		{
			Autodesk.Map.IM.Forms.DialogControls.Control control = null;
			string nextControlName;
			if (Dialog.GridMode)
			{
				bool pastCurrent = false;
				nextControlName = actualCtrl.NextControl;
				foreach (Autodesk.Map.IM.Forms.DialogControls.Control gridControl in Dialog.Controls.GetGridOrderList().Values)
				{
					control = gridControl;
					nextControlName = control.Name;
					if (pastCurrent & !control.HideAtGrid)
					{
						break;
					}
					if (control == actualCtrl)
					{
						pastCurrent = true;
					}
				}
			}
			else
			{
				nextControlName = actualCtrl.NextControl;
				control = Dialog.Controls.Item(nextControlName);
			}
			if (control != null)
			{
				if (Dialog.GridMode)
				{
					GridView.Grid.ShowColumn(nextControlName);
					control.TBOnControlActivate();
				}
				else
				{
					if (control.TabId > 0 && ctl_MainTab.SelectedIndex != checked(control.TabId - 1))
					{
						try
						{
							ctl_MainTab.SelectedIndex = checked(control.TabId - 1);
						}
						catch (System.Exception e)
						{
							ProjectData.SetProjectError(e);
							ProjectData.ClearProjectError();
						}
					}
					control.TBOnControlActivate();
				}
			}
		}

		private void WindowListMenuItem_Click(object sender, System.EventArgs e)
		{
			Show();
		}

		/// <summary>
		/// Rebuilds one page per Dialog tab page and hides pages suspended for the current user.
		/// The grid goes on the last page, so at least one page is required. GridMode is read first
		/// and written back at the end.
		/// </summary>
		internal void RefreshLayout()
		{
			bool gridMode = Dialog.GridMode;
			ctl_MainTab.Visible = false;
			ctl_MainTab.TabPages.Clear();
			Autodesk.Map.IM.Forms.Desktop.TabCtrlPage tabCtrlPage = null;
			foreach (DialogTabPage tabPage in mDialog.TabPages)
			{
				Autodesk.Map.IM.Forms.Desktop.TabCtrlPage newPage = ctl_MainTab.TabPages.Add();
				tabCtrlPage = newPage;
				newPage.Text = tabPage.Text;
				newPage.AutoScroll = true;
				newPage.Enabled = true;
				if (tabPage.IsSuspendedForCurrentUser)
				{
					newPage.Visible = false;
				}
			}
			tabCtrlPage.Controls.Add(GridView.Grid);
			ctl_MainTab.Visible = true;
			GridView.RefreshLayout();
			RefreshRegisterControls();
			Dialog.GridMode = gridMode;
			ctl_MainTab.Refresh();
		}

		/// <summary>
		/// Hides the form and undocks when docked. It does nothing while not visible.
		/// </summary>
		internal void Hide()
		{
			if (IsVisible)
			{
				Window.Hide();
				if (IsDocked)
				{
					DockInContainer.DockIns.DockOut(this);
				}
				IsVisible = false;
			}
		}

		/// <summary>
		/// Help file and context come from the dialog unless the active control sets its own
		/// non-empty values.
		/// </summary>
		private void Window_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			hlpevent.Handled = true;
			string helpFilename = Dialog.HelpFilename;
			string helpContext = Dialog.HelpContext;
			Autodesk.Map.IM.Forms.DialogControls.Control activeControl = Dialog.Controls.ActiveControl;
			if (activeControl != null)
			{
				if (Operators.CompareString(activeControl.HelpFilename, "", TextCompare: false) > 0)
				{
					helpFilename = activeControl.HelpFilename;
				}
				if (Operators.CompareString(activeControl.HelpContext, "", TextCompare: false) > 0)
				{
					helpContext = activeControl.HelpContext;
				}
			}
			Application.ShowHelp(helpFilename, helpContext);
		}

		/// <summary>
		/// When exceptions are to be shown, it builds one carrying the source and the dialog's
		/// internal name as HelpLink. It then closes without asking for confirmation.
		/// </summary>
		public void CloseWithoutQuestion(string errorMessage, string errorSource)
		{
			if (Application.Desktop.ShowExceptions)
			{
				System.Exception ex = new System.Exception(errorMessage);
				ex.Source = errorSource;
				ex.HelpLink = Dialog.InternalName;
				Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(Window, ex, true, false);
			}
			Dialog.Close(noQuestion: true);
		}

		private void mDockOutMarker_DockOut(object sender, System.EventArgs e)
		{
			IsDocked = false;
		}

		public void OpenDesigner()
		{
			Application.Commands.Run("OpenFormDesigner", Dialog);
		}

		/// <summary>
		/// Opens the master container's context menu at the cursor, in toolbar coordinates.
		/// </summary>
		public void ShowContextMenu()
		{
			System.Drawing.Point location = MainToolbar.Desktop.PointToClient(System.Windows.Forms.Cursor.Position);
			ctl_MasterContainer.ContextMenuStrip.Show(MainToolbar.Desktop, location);
		}

		/// <summary>
		/// Disposes each control InitDialog built, plus the conditionally created ones behind null
		/// checks. The Tag is cleared so the container no longer references the Dialog.
		/// disposedValue makes later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue && disposing)
			{
				ToolTips.Dispose();
				ctl_MainMenu.Dispose();
				ctl_GenericContainer.Tag = null;
				ctl_GenericContainer.Dispose();
				ctl_MasterContainer.Dispose();
				ctl_MasterDetailSplitter.Dispose();
				ctl_DetailContainer.Dispose();
				ctl_MainTab.Dispose();
				ctl_MainTabParent.Dispose();
				ctl_MainFlyInContainer.Dispose();
				ctl_MainInfo.Dispose();
				ctl_MainInfoPanel.Dispose();
				MainToolbar.Dispose();
				ctl_MainButtons.Dispose();
				cbb_RefRecord.Dispose();
				Panel_FilterMode.Dispose();
				cbb_FilterMode.Dispose();
				ctl_MainOKButton.Dispose();
				ctl_MainOKAndCloseButton.Dispose();
				ctl_MainCancelButton.Dispose();
				GridView.Grid.Dispose();
				if (ToolBar_FlyIn != null && ToolBar_FlyIn.Desktop != null)
				{
					ToolBar_FlyIn.Desktop.Dispose();
				}
				if (mTabHead != null)
				{
					mTabHead.Dispose();
				}
				if (mDetailTabControl != null)
				{
					mDetailTabControl.Dispose();
				}
				if (MDITabCloseButton != null)
				{
					MDITabCloseButton.Dispose();
				}
				if (MDITabFlyoutButton != null)
				{
					MDITabFlyoutButton.Dispose();
				}
				if (WindowListMenuItem != null)
				{
					WindowListMenuItem.Dispose();
				}
				if (mHeadLabel != null)
				{
					mHeadLabel.Dispose();
				}
				Tools.DisposeChildControls(Window);
				if (Window != null && !Window.IsDisposed)
				{
					Window.Dispose();
				}
			}
			disposedValue = true;
		}

		public System.Windows.Forms.Panel MasterContainer
		{
			get
			{
				return ctl_MasterContainer;
			}
		}

		public System.Windows.Forms.Panel DetailContainer
		{
			get
			{
				return ctl_DetailContainer;
			}
		}

		public System.Windows.Forms.Panel GenericContainer
		{
			get
			{
				return ctl_GenericContainer;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
