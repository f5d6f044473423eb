/*
 * Connects the Windows Forms desktop shell to an Application object. It builds the main menu
 * strip, wraps each available toolbar and each application fly-in plug-in into the main control's
 * fly-in host, and keeps a Document menu in step with the active document. Init must follow
 * construction with an application: it stores the main control, then builds menus, toolbars and
 * fly-ins in that order. Members that reach MainControl or Application need both set. A remote
 * communicator on a fixed channel answers a few commands itself and raises ReceivedRemoteData for
 * the rest.
 */
using System;
using System.IO;
using Autodesk.Map.IM.ImageResources.Desktop;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.Forms.Remote;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Desktop;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Dispose releases the application's toolbars, its menus and the main control, but not the
    /// remote communicator; Quit disposes that.
    /// </summary>
    public class ApplicationDesktop : IDisposable
    {
        #region Windows API functions 

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileStringA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		private static extern long WritePrivateProfileString([MarshalAs(UnmanagedType.VBByRefStr)] ref string AppName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string KeyName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string keydefault, [MarshalAs(UnmanagedType.VBByRefStr)] ref string Filename);
		[DllImport("kernel32", EntryPoint = "GetPrivateProfileStringA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		private static extern int GetPrivateProfileString([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpApplicationName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpKeyName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDefault, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpReturnedString, int nSize, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFileName);
		[DllImport("shell32.dll", EntryPoint = "ShellExecuteA", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		private static extern int ShellExecute(int hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);
		
		
		#endregion

		#region Declarations 
		
		/// <summary>
		/// Only the constructor taking an application sets this. Init, the settings properties and
		/// the menu and toolbar builders all read Application, so they need it.
		/// </summary>
		private Application _mApplication;
		private Application mApplication
		{
			get
			{
				return _mApplication;
			}
			// Synchronized makes the setter lock this instance while it runs; the same attribute
			// sits on each backing-property setter here.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_mApplication = value;
			}
		}
		
		private ToolStripMenuItem _Menu_Tools;
		private ToolStripMenuItem Menu_Tools
		{
			get
			{
				return _Menu_Tools;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_Menu_Tools = value;
			}
		}
		private ToolStripMenuItem _Menu_ActiveDocument;
		/// <summary>
		/// The setter moves the DropDownOpening handler from the old item to the new one. The
		/// constructors assign through the property rather than the field so that this hookup
		/// happens.
		/// </summary>
		private ToolStripMenuItem Menu_ActiveDocument
		{
			get
			{
				return _Menu_ActiveDocument;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (_Menu_ActiveDocument != null)
				{
					_Menu_ActiveDocument.DropDownOpening -= Menu_ActiveDocument_DropDownOpening;
				}
				_Menu_ActiveDocument = value;
				if (_Menu_ActiveDocument != null)
				{
					_Menu_ActiveDocument.DropDownOpening += Menu_ActiveDocument_DropDownOpening;
				}
			}
		}
		private ToolStripMenuItem _Menu_Windows;
		internal virtual ToolStripMenuItem Menu_Windows
		{
			get
			{
				return _Menu_Windows;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_Menu_Windows = value;
			}
		}
		private ToolStripMenuItem _Menu_Windows_Close;
		/// <summary>
		/// As with Menu_ActiveDocument, the setter moves the Click handler, so Close All reaches
		/// CloseAllDialogs only because the constructors assign through here.
		/// </summary>
		private ToolStripMenuItem Menu_Windows_Close
		{
			get
			{
				return _Menu_Windows_Close;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (_Menu_Windows_Close != null)
				{
					_Menu_Windows_Close.Click -= Menu_Windows_Close_Click;
				}
				_Menu_Windows_Close = value;
				if (_Menu_Windows_Close != null)
				{
					_Menu_Windows_Close.Click += Menu_Windows_Close_Click;
				}
			}
		}
		private ToolStripMenuItem _Menu_Windows_FlyIn;
		/// <summary>
		/// The setter moves the Click handler that calls DockInAllDialogs.
		/// </summary>
		private ToolStripMenuItem Menu_Windows_FlyIn
		{
			get
			{
				return _Menu_Windows_FlyIn;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (_Menu_Windows_FlyIn != null)
				{
					_Menu_Windows_FlyIn.Click -= Menu_Windows_FlyIn_Click;
				}
				_Menu_Windows_FlyIn = value;
				if (_Menu_Windows_FlyIn != null)
				{
					_Menu_Windows_FlyIn.Click += Menu_Windows_FlyIn_Click;
				}
			}
		}
		private ToolStripMenuItem _Menu_Windows_FlyOut;
		/// <summary>
		/// The setter moves the Click handler that calls DockOutAllDialogs.
		/// </summary>
		private ToolStripMenuItem Menu_Windows_FlyOut
		{
			get
			{
				return _Menu_Windows_FlyOut;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				if (_Menu_Windows_FlyOut != null)
				{
					_Menu_Windows_FlyOut.Click -= Menu_Windows_FlyOut_Click;
				}
				_Menu_Windows_FlyOut = value;
				if (_Menu_Windows_FlyOut != null)
				{
					_Menu_Windows_FlyOut.Click += Menu_Windows_FlyOut_Click;
				}
			}
		}
		private ToolBarButton _ToolBar_Admin;
		private ToolBarButton ToolBar_Admin
		{
			get
			{
				return _ToolBar_Admin;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_ToolBar_Admin = value;
			}
		}
		#region Events 
		
		internal delegate void ShowMessageEventHandler(string Message);
		private ShowMessageEventHandler ShowMessageEvent;
		
		internal event ShowMessageEventHandler ShowMessage
		{
			add
			{
				ShowMessageEvent = (ShowMessageEventHandler)System.Delegate.Combine(ShowMessageEvent, value);
			}
			remove
			{
				ShowMessageEvent = (ShowMessageEventHandler)System.Delegate.Remove(ShowMessageEvent, value);
			}
		}
		internal delegate void OnQuitEventHandler();
		private OnQuitEventHandler OnQuitEvent;
		
		internal event OnQuitEventHandler OnQuit
		{
			add
			{
				OnQuitEvent = (OnQuitEventHandler)System.Delegate.Combine(OnQuitEvent, value);
			}
			remove
			{
				OnQuitEvent = (OnQuitEventHandler)System.Delegate.Remove(OnQuitEvent, value);
			}
		}
		/// <summary>
		/// Raised by the AdminCaption setter, with null event arguments, only when the text
		/// actually changes.
		/// </summary>
		private EventHandler AdminCaptionChangedEvent;
		
		public event EventHandler AdminCaptionChanged
		{
			add
			{
				AdminCaptionChangedEvent = (EventHandler)System.Delegate.Combine(AdminCaptionChangedEvent, value);
			}
			remove
			{
				AdminCaptionChangedEvent = (EventHandler)System.Delegate.Remove(AdminCaptionChangedEvent, value);
			}
		}
		/// <summary>
		/// Raised by the Caption setter with null event arguments.
		/// </summary>
		private EventHandler CaptionChangedEvent;
		
		public event EventHandler CaptionChanged
		{
			add
			{
				CaptionChangedEvent = (EventHandler)System.Delegate.Combine(CaptionChangedEvent, value);
			}
			remove
			{
				CaptionChangedEvent = (EventHandler)System.Delegate.Remove(CaptionChangedEvent, value);
			}
		}
		/// <summary>
		/// Raised by mRemote_DataReceived for each command it does not handle itself.
		/// </summary>
		private RemoteEventHandler ReceivedRemoteDataEvent;
		
		public event RemoteEventHandler ReceivedRemoteData
		{
			add
			{
				ReceivedRemoteDataEvent = (RemoteEventHandler)System.Delegate.Combine(ReceivedRemoteDataEvent, value);
			}
			remove
			{
				ReceivedRemoteDataEvent = (RemoteEventHandler)System.Delegate.Remove(ReceivedRemoteDataEvent, value);
			}
		}
		#endregion
		internal bool LogActions = false;
		internal bool AlwaysOnTop = false;
		/// <summary>
		/// WindowList returns this table itself, so callers change this instance's list directly.
		/// </summary>
		Hashtable vmob_WindowList = new Hashtable();
		Hashtable vmob_MenuScriptList = new Hashtable();
		Hashtable vmob_ImageListFilenames = new Hashtable();
		internal InfoDialog InfoMessage = new InfoDialog();
		private MainControl mMainControl = null;
		
		private string mAdminCaption = "";
		
		private string mCaption = "";
		ToolStripMenuItem Menu_Project = new ToolStripMenuItem();

		ToolStripSeparator Menu_Project_Separator3 = new ToolStripSeparator();

        ToolStripMenuItem Menu_Help = new ToolStripMenuItem();

        ToolStripSeparator Menu_Windows_Separator1 = new ToolStripSeparator();
		
		/// <summary>
		/// ControlClipboard returns this list as is, so every caller shares and changes the same
		/// instance.
		/// </summary>
		private ArrayList mControlClipboard = new ArrayList();
		internal bool disposedValue = false;
		/// <summary>
		/// InitMenu fills all three. RefreshMenuFilter tests only this one for null, then uses all
		/// three.
		/// </summary>
		private Menu mApiMenuWorkspace = null;
		private Menu mApiMenuTools = null;
		private Menu mApiMenuHelp = null;
		#endregion

		#region Start and Dispose 

		/// <summary>
		/// Leaves mApplication null, so Init and any member reaching Application fail after this
		/// constructor alone. The mRemote setter hooks the new communicator to
		/// mRemote_DataReceived, just as the menu setters hook their handlers.
		/// </summary>
		internal ApplicationDesktop()
		{
			Menu_Project = new ToolStripMenuItem();
			Menu_Project_Separator3 = new ToolStripSeparator();
			Menu_Tools = new ToolStripMenuItem();
			Menu_ActiveDocument = new ToolStripMenuItem();
			Menu_Windows = new ToolStripMenuItem();
			Menu_Windows_Close = new ToolStripMenuItem();
			Menu_Windows_FlyIn = new ToolStripMenuItem();
			Menu_Windows_FlyOut = new ToolStripMenuItem();
			Menu_Windows_Separator1 = new ToolStripSeparator();
			Menu_Help = new ToolStripMenuItem();
			ToolBar_Admin = new ToolBarButton();
			InfoMessage = new InfoDialog();
			vmob_WindowList = new Hashtable();
			vmob_MenuScriptList = new Hashtable();
			vmob_ImageListFilenames = new Hashtable();
			mAdminCaption = "";
			mCaption = "";
			mControlClipboard = new ArrayList();
			disposedValue = false;
			
			this.mRemote = new Autodesk.Map.IM.Forms.Remote.Communicator("TopobaseRemoteChannel");
		}

		public void Dispose()
		{
			Dispose(true);
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
	        // disposedValue is set after any call, whatever the argument, so a second call
	        // releases nothing.
	        if (!this.disposedValue) 
	        {
		        if (disposing) 
		        {
			        // Each toolbar and menu of the application is disposed, then the main control
			        // if there is one.
			        foreach (Autodesk.Map.IM.Forms.ToolBar tb in this.Application.ToolBars)
			        {
				        tb.Dispose();
			        }
			        foreach (Autodesk.Map.IM.Forms.Menu m in this.Application.Menus)
			        {
				        m.Dispose();
			        }
			        if (this.MainControl != null)
			        {
				        this.MainControl.Dispose();
			        }
		        }
	        }
	        this.disposedValue = true;
        }

        public void Activate()
		{
			// Does nothing until Init has stored a main control.
			if (mMainControl != null)
			{
				mMainControl.SetToForeground();
			}

		}
		#endregion
		#region Public functions 
		public bool ShowDocument(string filename)
		{
			return StaticShowDocument(filename);
		}
		public static bool StaticShowDocument(string filename)
		{
			return Server.StaticShowDocument(filename);
		}

        public bool ShowDocument(string filename, int maxSizeMegaByte)
		{
			FileInfo oFile = new FileInfo(filename);
			// The limit is converted from megabytes to bytes in checked int arithmetic. A limit of
			// 5 gives 5,242,880, so a 6 MB file returns false without being opened. A limit of
			// 2048 or more overflows and throws OverflowException. FileInfo.Length throws
			// FileNotFoundException for a missing file.
			if (oFile.Length > checked(maxSizeMegaByte * 1024 * 1024))
			{
				return false;
			}
			else
			{
				return ShowDocument(filename);
			}

		}

		
		public static void ShowHelp(string helpContext)
		{
			int lastHelpProcessId = -1;
			// The public overloads start at -1 and drop whatever id Server.ShowHelp writes back.
			// Only the internal overload lets a caller keep that id between calls.
			ShowHelp(null, ref lastHelpProcessId, "", helpContext);
		}
		public static void ShowHelp(string filename, string helpContext)
		{
			int lastHelpProcessId = -1;
			ShowHelp(null, ref lastHelpProcessId, filename, helpContext);
		}
		internal static void ShowHelp(ApplicationImpl application, ref int lastHelpProcessId, string filename, string helpContext)
		{
			Server.ShowHelp(ref lastHelpProcessId, filename, helpContext);
		}
		#endregion

        
        /// <summary>
        /// Returns the main control's caption once one is attached, and the stored copy otherwise;
        /// the setter writes both.
        /// </summary>
        public string Caption
		{
			get
			{
				if (mMainControl != null)
				{
					return mMainControl.Caption;
				}
				else
				{
					return mCaption;
				}
			}
			set
			{
				if (mMainControl != null)
				{
					mMainControl.Caption = value;
				}
				// CompareString with false compares binary and treats null and "" as equal, so
				// setting null over "" raises nothing. The event is raised before mCaption takes
				// the new value.
				if (Operators.CompareString(mCaption, value, false) != 0)
				{
					if (CaptionChangedEvent != null)
						CaptionChangedEvent(this, null);
					mCaption = value;
				}
			}
		}
		
		public string AdminCaption
		{
			get
			{
				string tempAdminCaption = mAdminCaption;
				return tempAdminCaption;
			}
			set
			{
				// Here the new value is stored before the event is raised, so handlers read it
				// through the getter.
				if (Operators.CompareString(mAdminCaption, value, false) != 0)
				{
					mAdminCaption = value;
					if (AdminCaptionChangedEvent != null)
						AdminCaptionChangedEvent(this, null);
				}

			}
		}
		
		internal ConnectionTools ConnectionTools
		{
			get
			{
				ConnectionTools tempConnectionTools = Application.ConnectionTools;
				return tempConnectionTools;
			}
		}
		
		
		public void CloseAllDialogs()
		{
			foreach (Dialog d in this.Application.Dialogs)
			{
				d.Desktop.Close();
			}

		}
		/// <summary>
		/// Only visible dialogs are docked in, whereas DockOutAllDialogs hands every case to the
		/// container.
		/// </summary>
		internal void DockInAllDialogs()
		{
			foreach (Dialog d in this.Application.Dialogs)
			{
				if (d.Visible)
				{
					DialogDockInContainer.DockIns.DockIn(d.Desktop);
				}
			}
		}
		internal void DockOutAllDialogs()
		{
			DialogDockInContainer.DockIns.DockOutAll();
		}
		
		public Application Application
		{
			get
			{
				Application tempmApplication = mApplication;
				return tempmApplication;
			}
		}
		
        /// <summary>
        /// Reads mMainControl directly, so this throws NullReferenceException before Init.
        /// </summary>
        public Autodesk.Map.IM.Forms.Desktop.DockInContainer DialogDockInContainer
		{
			get
			{
				Autodesk.Map.IM.Forms.Desktop.DockInContainer tempDockInContainer = mMainControl.ctl_dockContainer;
				return tempDockInContainer;
			}
		}
		
		internal MainControl MainControl
		{
			get
			{
				MainControl tempmMainControl = mMainControl;
				return tempmMainControl;
			}
			set
			{
				mMainControl = value;
			}
		}
		
		/// <summary>
		/// Each read builds a new wrapper around the process's main window handle. Process reports
		/// IntPtr.Zero when the process has no main window.
		/// </summary>
		public IWin32Window MainWindowHandle
		{
			get
			{
				return new WindowWrapper(Process.GetCurrentProcess().MainWindowHandle);
			}
		}
		
		
		
		private class WindowWrapper : System.Windows.Forms.IWin32Window
		{
			private System.IntPtr myHandle;
			
			public WindowWrapper(System.IntPtr handle)
			{
				myHandle = handle;
			}
			
			public System.IntPtr Handle
			{
				get
				{
					return myHandle;
				}
			}
		}
		
		
		/// <summary>
		/// Both members go to the static ImageListProvider, so every instance shares one image list
		/// and one set of indexes.
		/// </summary>
		public System.Windows.Forms.ImageList ImageList
		{
			get
			{
				return Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.Imagelist;
			}
		}

		public int GetImageIndex(string Filename)
		{
			int i=Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.GetImageIndex(Filename);
			return i;
		}
		//******************** internal functions
		
		internal void Init(MainControl value)
		{
			// Reading Handle makes WinForms create the window handle if it does not exist yet; the
			// value is discarded. Invoke and BeginInvoke on MainControl need that handle, and
			// InvokeRequired reports false without it.
			if (!value.IsHandleCreated)
			{
				System.IntPtr h = value.Handle;
			}

			// mMainControl must be stored before InitMenuDialog, because its builders reach
			// MainControl.Menu and the fly-in host.
			mMainControl = value;
			// Conversion.Val reads the leading number of the stored text. "1" turns the flag on;
			// "0", "", or text without a leading number gives 0 and leaves it off.
			AlwaysOnTop = !(Conversion.Val(Application.Settings.ReadString("TOPOBASE", "AlwaysOnTop", Autodesk.Map.IM.Settings.Dependency.CurrentUser)) == 0);

			InitMenuDialog();
		}
		
		public bool LoadLastUsedDialogs
		{
			get
			{
				// Read fresh from the user's settings on every get, with the same Val rule as
				// AlwaysOnTop.
				bool b = !(Conversion.Val(Application.Settings.ReadString("TOPOBASE", "LoadLastUsedDialogs", Autodesk.Map.IM.Settings.Dependency.CurrentUser)) == 0);
				return b;
			}
			set
			{
				this.Application.Settings.Write("TOPOBASE", "LoadLastUsedDialogs", Autodesk.Map.IM.Settings.Dependency.CurrentUser, value);
			}
		}

		/// <summary>Whether errors that close a dialog without a prompt are shown; the user's setting, as LoadLastUsedDialogs.</summary>
		public bool ShowExceptions
		{
			get
			{
				return !(Conversion.Val(Application.Settings.ReadString("TOPOBASE", "ShowExceptions", Autodesk.Map.IM.Settings.Dependency.CurrentUser)) == 0);
			}
			set
			{
				this.Application.Settings.Write("TOPOBASE", "ShowExceptions", Autodesk.Map.IM.Settings.Dependency.CurrentUser, value);
			}
		}


        /// <summary>
        /// Unlike Quit, this passes true as QuitIt's first argument, forwards ignoreErrors, and
        /// leaves the remote communicator open.
        /// </summary>
        internal void LogOut(bool ignoreErrors)
        {
	        // Close the application.
	        MainControl.QuitIt(true, ignoreErrors);
        }

        private void InitMenuDialog()
		{
			// Registers this instance with Server, then builds menus, toolbars and fly-ins in that
			// order. TopMost comes from the setting Init has just read.
			Server.DesktopApplication = this;

			InitMenu();
			InitToolbar();
			InitFlyIns();
			this.InfoMessage.Hide();

			MainControl.TopMost = AlwaysOnTop;
		}
		
		internal Documents Documents
		{
			get
			{
				Documents tempDocuments = Application.Documents;
				return tempDocuments;
			}
		}
		internal Hashtable WindowList
		{
			get
			{
				Hashtable tempWindowList = vmob_WindowList;
				return tempWindowList;
			}
		}
		
		private void InitToolbar()
		{
			// The Main toolbar is added and wrapped directly. The loop then skips toolbars whose
			// names equal the MAIN or MAINADMIN strings and wraps each other toolbar in its own
			// fly-in.
			ToolBar mToolBar = this.Application.ToolBars.Add(ApplicationToolbarType.Main);
			this.InitToolBarItem(mToolBar);
			foreach (ToolBar tb in this.Application.ToolBars)
			{
				switch (tb.Name)
				{
					case "AUTODESK.MAP.IM.FORMS.APPLICATIONTOOLBARTYPE.MAIN":
						{
							break;
						}
					//Nothing to do
					case "AUTODESK.MAP.IM.FORMS.APPLICATIONTOOLBARTYPE.MAINADMIN":
						{
							break;
						}
					//Nothing to do
					default:
						{
							this.InitToolBarItem(tb);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Puts a ToolBarControl inside a new ApplicationFlyIn, initialised with a PlugIn whose
		/// class name is "APP_" plus the fly-in name. A toolbar named Draw yields the fly-in "Draw
		/// Toolbar" and the class name "APP_Draw Toolbar".
		/// </summary>
		private void InitToolBarItem(ToolBar toolBarItem)
		{
			PlugIn mobjPlugIn = new PlugIn(null);
			string flyInName;
			Autodesk.Map.IM.Forms.FlyIns.ApplicationFlyIn mFlyIn = new Autodesk.Map.IM.Forms.FlyIns.ApplicationFlyIn();
			Autodesk.Map.IM.Forms.ToolBarControl toolBarItemControl = new ToolBarControl(false);
			flyInName = toolBarItem.Name;
			flyInName += " Toolbar";

			toolBarItemControl.Toolbar = toolBarItem;

			mobjPlugIn.SetClassName = "APP_" + flyInName; // just for debugging and internal purpose (flyInName is currently used for naming the controls)
			mFlyIn.PlugInInit(this.Application, "UnKnown", mobjPlugIn);
			mFlyIn.Controls.Add(toolBarItemControl);
			mFlyIn.Text = toolBarItem.Text;
			toolBarItemControl.Desktop.Dock = DockStyle.Top;

			toolBarItemControl.Refresh();


			// Only available toolbars reach the host; an unavailable one is built but never added.
			// Added ones start flown in, size to their content, and cannot be docked or closed.
			if (toolBarItem.IsAvailable)
			{
				this.MainControl.ApplicationFlyInHost.FlyIns.Add(mFlyIn.Desktop);
				mFlyIn.Desktop.FlyInMode = Autodesk.Map.IM.Forms.Desktop.FlyInMode.FlyIn;
				mFlyIn.Desktop.AutoSize = true;
				mFlyIn.Name = flyInName;
				mFlyIn.Desktop.Name = flyInName;
				mFlyIn.Desktop.Dockable = false;
				mFlyIn.Desktop.Closeable = false;
			}
		}
		
		private void InitFlyIns()
		{
			foreach (PlugIn Plugin in this.Application.PlugIns)
			{
				// A plug-in object is either a desktop FlyIn itself or an ApplicationFlyIn wrapper
				// whose Desktop is used. Either way it is added to the host, named
				// namespace.class, and given the user's saved options, which PostUnload writes
				// back.
				if (Plugin.PlugInType == Autodesk.Map.IM.TbpReader.PlugInType.ApplicationFlyIn)
				{
					// Check for new Flyins
					if (Plugin.PlugInObject is Autodesk.Map.IM.Forms.Desktop.FlyIn)
					{
						Autodesk.Map.IM.Forms.Desktop.FlyIn flyIn = (Autodesk.Map.IM.Forms.Desktop.FlyIn) Plugin.PlugInObject;
						
						this.MainControl.ApplicationFlyInHost.FlyIns.Add(flyIn);
						flyIn.Name = Plugin.ClassNamespace + "." + Plugin.ClassName;
						Tools.LoadFlyInOptions(this.Application.ConnectionTools, flyIn, this.Application.UserId);
					}
					if (Plugin.PlugInObject is FlyIns.ApplicationFlyIn)
					{
						Autodesk.Map.IM.Forms.Desktop.FlyIn flyIn = ((FlyIns.ApplicationFlyIn) Plugin.PlugInObject).Desktop;
						
						this.MainControl.ApplicationFlyInHost.FlyIns.Add(flyIn);
						((System.Windows.Forms.Control) flyIn).Name = Plugin.ClassNamespace + "." + Plugin.ClassName;
						Tools.LoadFlyInOptions(this.Application.ConnectionTools, flyIn, this.Application.UserId);
					}
                }
			}
			// Refreshed once, after all plug-ins are added.
			MainControl.ApplicationFlyInHost.FlyIns.Refresh();
		}
		


		private void InitMenu()
		{
			// Top-level order follows the Add calls: Enterprise, Document, Setup, Windows and "?".
			// Each API menu fills its strip item only when it has items; otherwise the item stays
			// empty.
			Menu_Project_Separator3.Text = "-";
			Menu_Project.Name = "Enterprise";
			Menu_Project.Text = My.Resources.Resources.MenuItemEnterprise;
			// With MatchOnly, ToolStripManager.Merge in ActivateMenuAndToolBar only looks for a
			// matching target item and merges the children into it, rather than adding this item
			// anew.
			Menu_Project.MergeAction = MergeAction.MatchOnly;
			MainControl.Menu.Items.Add(Menu_Project);
			//Workspace Filling
			mApiMenuWorkspace = this.Application.Menus.Item(ApplicationMenuType.Workspace);
			if (mApiMenuWorkspace.MenuItems.Count > 0)
			{
				mApiMenuWorkspace.FillMenuItem(Menu_Project);
			}
			Menu_ActiveDocument.Text = My.Resources.Resources.Document;
			// Hidden until RefreshDocumentMenu finds an active document.
			Menu_ActiveDocument.Visible = false;

			MainControl.Menu.Items.Add(Menu_ActiveDocument);

			Menu_Tools.Text = My.Resources.Resources.MenuItemSetup;
			MainControl.Menu.Items.Add(Menu_Tools);
			//Filling Setup_Operation
			mApiMenuTools = this.Application.Menus.Item(ApplicationMenuType.Tools);
			if (mApiMenuTools.MenuItems.Count > 0)
			{
				mApiMenuTools.FillMenuItem(Menu_Tools);
			}

			Menu_Windows.Text = My.Resources.Resources.Windows;
			Menu_Windows_Close.Text = My.Resources.Resources.sCloseAll;
			Menu_Windows_FlyIn.Text = My.Resources.Resources.sDockInAll;
			Menu_Windows_FlyOut.Text = My.Resources.Resources.sDockOutAll;
			Menu_Windows_Separator1.Text = "-";

			MainControl.Menu.Items.Add(Menu_Windows);
			Menu_Windows.DropDownItems.Add(Menu_Windows_Close);
			Menu_Windows.DropDownItems.Add(Menu_Windows_FlyIn);
			Menu_Windows.DropDownItems.Add(Menu_Windows_FlyOut);
			Menu_Windows.DropDownItems.Add(Menu_Windows_Separator1);
			// Starts hidden; other code reaches it through MenuWindowsSeparator.
			Menu_Windows_Separator1.Visible = false;


			Menu_Help.Text = "?";
			MainControl.Menu.Items.Add(Menu_Help);
			mApiMenuHelp = this.Application.Menus.Item(ApplicationMenuType.Help);
			if (mApiMenuHelp.MenuItems.Count > 0)
			{
				mApiMenuHelp.FillMenuItem(Menu_Help);
			}
			// Applies the current MenuFilter now that all three API menus are set.
			RefreshMenuFilter();
		}

		internal ToolStripSeparator MenuWindowsSeparator
		{
			get
			{
				return Menu_Windows_Separator1;
			}
		}

        /// <summary>
        /// The three Windows handlers act on all of the application's dialogs through
        /// Application.Desktop rather than through this instance.
        /// </summary>
        private void Menu_Windows_FlyIn_Click(System.Object sender, System.EventArgs e)
        {
	        this.Application.Desktop.DockInAllDialogs();
        }

        private void Menu_Windows_FlyOut_Click(System.Object sender, System.EventArgs e)
        {
	        this.Application.Desktop.DockOutAllDialogs();
        }

        private void Menu_Windows_Close_Click(System.Object sender, System.EventArgs e)
        {
	        this.Application.Desktop.CloseAllDialogs();
        }





		/// <summary>
		/// Same setup as the parameterless constructor, plus mApplication, which Init and the
		/// builders need.
		/// </summary>
		protected internal ApplicationDesktop(Autodesk.Map.IM.Forms.Application application)
		{
			Menu_Project = new ToolStripMenuItem();
			Menu_Project_Separator3 = new ToolStripSeparator();
			Menu_Tools = new ToolStripMenuItem();
			Menu_ActiveDocument = new ToolStripMenuItem();
			Menu_Windows = new ToolStripMenuItem();
			Menu_Windows_Close = new ToolStripMenuItem();
			Menu_Windows_FlyIn = new ToolStripMenuItem();
			Menu_Windows_FlyOut = new ToolStripMenuItem();
			Menu_Windows_Separator1 = new ToolStripSeparator();
			Menu_Help = new ToolStripMenuItem();
			ToolBar_Admin = new ToolBarButton();
			InfoMessage = new InfoDialog();
			vmob_WindowList = new Hashtable();
			vmob_MenuScriptList = new Hashtable();
			vmob_ImageListFilenames = new Hashtable();
			mAdminCaption = "";
			mCaption = "";
			mControlClipboard = new ArrayList();
			disposedValue = false;
			
			this.mRemote = new Autodesk.Map.IM.Forms.Remote.Communicator("TopobaseRemoteChannel");


			
			mApplication = application;
		}
		
		internal void InitDone()
		{



		}

		
		public bool IsEmbedded
		{
			get
			{
                // True only when the running product is MapOf.
                bool returnValue = Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.MapOf;
				return returnValue;
			}
		}
		
		

		public bool Quit()
		{
			bool ret = true;
			if (MainControl != null)
			{
				// With no main control, Quit returns true. The communicator is disposed in every
				// case, even when QuitIt returns false.
				ret = MainControl.QuitIt(false, false);
			}
			mRemote.Dispose();
			return ret;
		}






        internal void ClearDocumentMenu()
        {
            Menu_ActiveDocument.DropDownItems.Clear();
            Menu_ActiveDocument.Visible = false;
        }

        /// <summary>
        /// The active document at the last RefreshDocumentMenu; AddDocumentFlyinMenu takes the
        /// toolbar host's menu item from it. It is not cleared when no document is active.
        /// </summary>
        private Document lastDocument = null;

		internal void RefreshDocumentMenu()
		{
			// With no active document, the menu is emptied and hidden.
			if (this.Application.Documents.Active == null)
			{
				this.Menu_ActiveDocument.DropDownItems.Clear();
				this.Menu_ActiveDocument.Visible = false;
				return;
			}
			lastDocument = this.Application.Documents.Active;
			// Items come from the active document's root Document context menu.
			var childMenu = this.Application.Documents.Active.Desktop.GetMenu("Root", new[] {"Autodesk.Map.IM.Forms.DocumentContextMenuType.Document"});
			Menu_ActiveDocument.DropDownItems.Clear();
			ToolStripItem mItem = null;
			// The items are copied to a list first. Adding a ToolStripItem to another collection
			// takes it out of its owner's, which would change childMenu.Items while it is being
			// enumerated.
			var items = new ArrayList();
			foreach (ToolStripItem mItem_loopVariable in childMenu.Items)
			{
				mItem = mItem_loopVariable;
				items.Add(mItem);
			}
			foreach (ToolStripItem mItem_loopVariable in items)
			{
				mItem = mItem_loopVariable;
				Menu_ActiveDocument.DropDownItems.Add(mItem);
			}
			Menu_ActiveDocument.Visible = true;
			AddDocumentFlyinMenu(Menu_ActiveDocument.DropDownItems);
		}

        private void Menu_ActiveDocument_DropDownOpening(System.Object sender, System.EventArgs e)
        {
	        // Rebuilt on every opening, so the menu shows whichever document is active at that
	        // moment.
	        AddDocumentFlyinMenu(Menu_ActiveDocument.DropDownItems);
	        RefreshDocumentMenu();
        }

        internal void AddDocumentFlyinMenu(ToolStripItemCollection menuItems)
        {
            MenuItem mMenuItem = default(MenuItem);
            int idx = 0;
            ToolStripItem mItem = null;
            // Needs a document seen by RefreshDocumentMenu whose toolbar host offers a menu item;
            // otherwise nothing happens.
            if (lastDocument != null && lastDocument.Desktop.ToolbarFlyInHost.MenuItem != null)
            {
                lastDocument.Desktop.ToolbarFlyInHost.MenuItem.Text = My.Resources.Resources.Toolbars;
                mMenuItem = this.Application.Documents.Active.ContextMenus.Item(DocumentContextMenuType.Document).MenuItems.Item(NamedMenuItemType.ToolBarsAndFlyIns);
                if (mMenuItem.Desktop != null)
                {
                    // The API's own ToolBarsAndFlyIns entry is hidden, and the host's item goes in
                    // front of the first strip item with the same text, compared case-sensitively.
                    // For items A, that entry and B, idx is 1: the host item is inserted at 1 and
                    // the entry moves to 2.
                    mMenuItem.Desktop.Visible = false;
                    foreach (ToolStripItem mItem_loopVariable in menuItems)
                    {
                        mItem = mItem_loopVariable;
                        if (Operators.CompareString(mItem.Text, mMenuItem.Text, false) == 0)
                        {
                            // The Contains check keeps repeated openings from adding the item
                            // twice. Both breaks end the loop at once, because the enumerated
                            // collection must not change while enumeration continues.
                            idx = menuItems.IndexOf(mItem);
                            // item already added
                            if (menuItems.Contains(lastDocument.Desktop.ToolbarFlyInHost.MenuItem))
                                break;
                            menuItems.Insert(idx, lastDocument.Desktop.ToolbarFlyInHost.MenuItem);
                            break;
                        }
                    }
                }
            }
        }

		internal void RefreshMenuFilter()
		{
			// Before InitMenu this field is null and nothing happens. Each menu gets its own type
			// string plus the application's current MenuFilter.
			if (mApiMenuWorkspace != null)
			{
				mApiMenuWorkspace.MenuItems.SetFilter("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.WORKSPACE", this.Application.MenuFilter);
				mApiMenuTools.MenuItems.SetFilter("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLS", this.Application.MenuFilter);
				mApiMenuHelp.MenuItems.SetFilter("AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.HELP", this.Application.MenuFilter);
			}
		}

		public string GetCommandLineArg(string name)
		{
			string s = Server.GetCommandLineOption(name);
			return s;
		}

		public string StatusText
		{
			set
			{
				this.MainControl.StatusLine = value;

			}
		}

		/// <summary>
		/// Saves the fly-in layout per user through Connection, pairing with LoadFlyInOptions in
		/// InitFlyIns.
		/// </summary>
		internal void PostUnload()
		{
			Tools.SaveFlyInOptions(this.Application.Connection, MainControl.ApplicationFlyInHost, this.Application.UserId);
		}
		#region Remoting
		
		private Remote.Communicator _mRemote;
		private Remote.Communicator mRemote
		{
			get
			{
				return _mRemote;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The setter moves the DataReceived handler to the new communicator.
				if (_mRemote != null)
				{
					_mRemote.DataReceived -= mRemote_DataReceived;
				}
				_mRemote = value;
				if (_mRemote != null)
				{
					_mRemote.DataReceived += mRemote_DataReceived;
				}
			}
		}


        private void mRemote_DataReceived(object sender, Remote.DataReceivedEventArgs e)
        {
            // IsAlive, OpenDialog, Info and Highlight are handled here, with replies sent to
            // e.SourceChannelName. Every other command is raised as ReceivedRemoteData.
            switch (e.Command)
            {
                case "IsAlive":
                    {
                        // Replies with command IsAlive and data "OK", so a sender can test that
                        // this channel is listening.
                        mRemote.Send(e.SourceChannelName, "IsAlive", "OK");
                        break;
                    }

                case "OpenDialog":
                    {
                        // Data must be an ArrayList whose first two entries are converted to
                        // strings for Application.OpenDialog.
                        ArrayList args = (ArrayList)e.Data;
                        this.Application.OpenDialog(Conversions.ToString(args[0]), Conversions.ToString(args[1]));
                        break;
                    }

                case "Info":
                    {
                        // Send result via remote communicator
                        Document doc = this.Application.Documents.Active;
                        // No reply is sent when no document is active. When GetFeatures returns
                        // null, an empty list is sent.
                        if (doc != null)
                        {
                            FeatureList fl = doc.Map.GetFeatures();
                            ArrayList resList = new ArrayList();
                            if (fl != null)
                            {
                                foreach (Feature fe in fl)
                                {
                                    resList.Add(fe.FID);
                                }
                            }
                            mRemote.Send(e.SourceChannelName, "InfoResult", resList);
                        }
                        break;
                    }

                case "Highlight":
                    {
                        // Data is a count followed by that many FIDs. [2, 101, 205] runs i from 1
                        // to 2 and looks up 101 and 205; Conversions accepts numbers or numeric
                        // strings.
                        ArrayList data = (ArrayList)e.Data;						// [0]: count, [1] - [count]: FIDs
                        Document doc = this.Application.Documents.Active;
                        if (doc != null)
                        {
                            FeatureList fl = new FeatureList();

                            for (int i = 1, loopTo = Conversions.ToInteger(data[0]); i <= loopTo; i++)
                            {
                                long fid = Conversions.ToLong(data[i]);
                                FeatureClass fc = doc.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
                                // A FID with no feature class, or with no feature in its class, is
                                // skipped without notice.
                                if (fc != null)
                                {
                                    Feature f = fc.GetFeature(fid);
                                    if (f != null)
                                        fl.Add(f);
                                }
                            }
                            try
                            {
                                doc.Map.HighlightFeatures(fl, Autodesk.Map.IM.Map.MapLogic.HighlightModes.Highlight, true);
                            }
                            catch (System.Exception exc)
                            {
                                // A highlighting failure is shown to the user in a message box and
                                // not passed on to the sender.
                                Microsoft.VisualBasic.Interaction.MsgBox(exc.Message);
                            }
                        }
                        break;
                    }

                default:
                    {
                        // General behaviour: raise event 
                        var iArgs = new RemoteEventArgs(e.SourceChannelName, e.Command, e.Data);
                        // With no subscriber, the command and its data are dropped.
                        if (ReceivedRemoteDataEvent != null)
                        {
                            ReceivedRemoteDataEvent.Invoke(this, iArgs);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Sends through the one communicator opened on the TopobaseRemoteChannel channel.
        /// </summary>
        public void SendRemoteData(string targetChannel, string command, object data)
        {
            mRemote.Send(targetChannel, command, data);
        }
		#endregion
		
		#region Invoke
		public bool InvokeRequired
		{
			get
			{
				// All three Invoke members go to MainControl, so they need Init first. Invoke
				// waits until the delegate has run on the UI thread; BeginInvoke posts it and
				// returns.
				return this.MainControl.InvokeRequired;
			}
		}
		
		public void Invoke(System.Delegate method)
		{
			this.MainControl.Invoke(method);
		}
		
		public void BeginInvoke(System.Delegate method)
		{
            this.MainControl.BeginInvoke(method);
        }

        #endregion

        #region Clipboard
        #region Public Properties
        public System.Collections.ArrayList ControlClipboard
		{
			get
			{
				return this.mControlClipboard;
			}
		}
		#endregion

        #endregion


        #region Public Methods

        public void Close()
		{
			MainControl.CloseForm();

		}


        internal void HideBaseToolbars()
        {
            // Main
            foreach (Autodesk.Map.IM.Forms.Desktop.FlyIn fi in MainControl.ApplicationFlyInHost.FlyIns)
            {
                // Contains is a case-sensitive substring test, so any fly-in whose name holds that
                // string is hidden, including one holding the MAINADMIN string.
                if (fi.Name.Contains("AUTODESK.MAP.IM.FORMS.APPLICATIONTOOLBARTYPE.MAIN"))
                {
                    fi.FlyInMode = Autodesk.Map.IM.Forms.Desktop.FlyInMode.Hidden;
                }
            }
        }

        internal void ActivateRibbonMode()
		{
			// Ribbon
			if (ProductInfo.CurrentlyRunning != Autodesk.Map.IM.Config.Product.CADOF)
			{
				// In the CADOF product nothing changes. Otherwise the main menu is hidden, along
				// with the base toolbars of the application and of each open document.
				this.MainControl.Menu.Visible = false;
				HideBaseToolbars();
				foreach (Document doc in this.Application.Documents)
				{
					doc.Desktop.HideBaseToolbars();
				}
			}
		}

		public void ActivateMenuAndToolBar()
		{
			// Does nothing until both the main control and its main dialog exist.
			if ((this.MainControl != null) && (this.MainControl.MainDialog != null))
			{
				// The strip's items are merged into the dialog's top menu, and the strip itself is
				// then hidden.
				ToolStripManager.Merge(this.MainControl.Menu, this.MainControl.MainDialog.TopMenuStrip);
				this.MainControl.Menu.Visible = false;
				HideBaseToolbars();

				// A new control shows the Main toolbar in the dialog's placeholder panel, at the
				// top and starting where MainToolStrip ends.
				ToolBarControl tbc = new ToolBarControl(false);
				tbc.Toolbar = this.Application.ToolBars.Item(ApplicationToolbarType.Main);
				tbc.Refresh();
				this.MainControl.MainDialog.PanelToolbarPlaceholder.Controls.Add(tbc.Desktop);
				tbc.Top = 0;
				tbc.Left = this.MainControl.MainDialog.MainToolStrip.Width;
			}
		}

        #endregion
    }
}
