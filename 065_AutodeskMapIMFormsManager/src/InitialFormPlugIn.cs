/*
 * Runs the start window's File and Enterprise menus and its toolbar. It builds the items, enables
 * them for one of four states, and sends clicks to file, connection and workspace actions. Opening
 * a file creates an embedded application and gets SQLite databases: from a drawing it extracts the
 * embedded ones to temporary files, and a .idm file is used as is. It opens a connection to each,
 * registers each as a document in the first workspace, and watches non-query commands to mark the
 * file modified. Saving writes the temporary databases back into the drawing, and closing asks to
 * save, logs out, disposes the application and deletes temporary files. mApplication and
 * mOpenFileInfo are the shared state, and FileClose must succeed before a new file or connection
 * replaces them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.IDM.Embedded.Schema;
using Autodesk.IDM.RealDWGEmbedded;
using Autodesk.Map.IM;
using Autodesk.Map.IM.Administrator;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.Forms.Manager;
using Autodesk.Map.IM.ImageResources.Tiff;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Util;
namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Exception = System.Exception;
    using Interaction = Microsoft.VisualBasic.Interaction;

	public partial class InitialFormPlugIn : AbstractInitialFormPlugIn
	{
		/// <summary>
		/// Kind of the open file. The overload of OpenSqliteOrDwgFile that takes only a name picks
		/// it from the file's first 16 bytes, and it decides whether closing deletes the listed
		/// SQLite files.
		/// </summary>
		public enum FileType
		{
			DWGFile,
			SqliteFile
		}

		/// <summary>
		/// State passed to SetMenuAndToolbarStatus and kept in formStatus, where the workspace
		/// event handlers read it to tell a server connection from an open file.
		/// </summary>
		public enum InitialFormStatus
		{
			InitialPage,
			DwgOpen,
			SqLiteOpen,
			Connected
		}

		/// <summary>
		/// Record of the file that is open. OpenSqliteOrDwgFile creates it and FileClose sets it
		/// back to null, so a null value means no file is open.
		/// </summary>
		internal class OpenFileInfo
		{
			private string mFileName;

			private FileType mFileType;

			/// <summary>
			/// Created once in the constructor and never replaced. Callers add to the list returned
			/// by TempSqliteFiles, so the getter hands out the live list, not a copy.
			/// </summary>
			private List<EmbeddedFileInfo> mTempSqliteFiles;

			/// <summary>
			/// Set by FileNew for a drawing that so far exists only in the temporary folder.
			/// FileSave then goes to Save As, and FileClose deletes that drawing.
			/// </summary>
			private bool mIsNewFile;

			/// <summary>
			/// Set by ConnectionModified and by the open paths that create or copy a data model. It
			/// is cleared by FileSave, drives the " *" title suffix and decides whether closing
			/// asks to save.
			/// </summary>
			private bool mIsModified;

			public List<EmbeddedFileInfo> TempSqliteFiles
			{
				get
				{
					List<EmbeddedFileInfo> result = mTempSqliteFiles;
					return result;
				}
			}

			public OpenFileInfo()
			{
				mTempSqliteFiles = new List<EmbeddedFileInfo>();
			}

			public FileType FileType
			{
				get
				{
					FileType result = mFileType;
					return result;
				}
				set
				{
					mFileType = value;
				}
			}

			public string FileName
			{
				get
				{
					string result = mFileName;
					return result;
				}
				set
				{
					mFileName = value;
				}
			}

			public bool IsNewFile
			{
				get
				{
					bool result = mIsNewFile;
					return result;
				}
				set
				{
					mIsNewFile = value;
				}
			}

			public bool IsModified
			{
				get
				{
					bool result = mIsModified;
					return result;
				}
				set
				{
					mIsModified = value;
				}
			}

			/// <summary>
			/// Empties only the file list. The name, type and flags keep their values, and
			/// FileClose drops the whole record right after this call.
			/// </summary>
			public void ClearAll()
			{
				mTempSqliteFiles.Clear();
			}
		}

		internal partial class EmbeddedFileInfo
		{
			/// <summary>
			/// Entry from the drawing's embedded schema. It is null for a database not yet stored
			/// in a drawing, and SaveDwgFile creates an entry for it on first save.
			/// </summary>
			private Autodesk.IDM.Embedded.Schema.EmbeddedDrawingFilesDatabase mEmbeddedDatabase;

			private string mSqliteFile;

			public Autodesk.IDM.Embedded.Schema.EmbeddedDrawingFilesDatabase EmbeddedDrawingFilesDatabase
			{
				get
				{
					Autodesk.IDM.Embedded.Schema.EmbeddedDrawingFilesDatabase result = mEmbeddedDatabase;
					return result;
				}
				set
				{
					mEmbeddedDatabase = value;
				}
			}

			public string SqliteFile
			{
				get
				{
					string result = mSqliteFile;
					return result;
				}
			}

			/// <summary>
			/// The ref parameters are only read. Both values are stored, so later changes to the
			/// caller's variables do not reach this object.
			/// </summary>
			public EmbeddedFileInfo(ref string sqliteFile, ref Autodesk.IDM.Embedded.Schema.EmbeddedDrawingFilesDatabase database)
			{
				mSqliteFile = sqliteFile;
				mEmbeddedDatabase = database;
			}
		}

		/// <summary>
		/// Adapts a progress callback that reports a fraction from 0 to 1 into an IStatusDisplay by
		/// fixing the display's range to 0..100.
		/// </summary>
		private class StatusDisplayWrapper
		{
			private IStatusDisplay status;

			public StatusDisplayWrapper(IStatusDisplay status)
			{
				this.status = status;
				status.Minimum = 0;
				status.Maximum = 100;
			}

			public void SetPercentage(double percentage)
			{
				// Fraction to percent. For example 0.257 becomes 25.7 and rounds to 26. Math.Round
				// uses banker's rounding, so 0.125 gives 12, and the checked cast throws
				// OverflowException if the product leaves the int range.
				status.Value = checked((int)System.Math.Round(percentage * 100.0));
			}
		}

		private IInitialForm _initialForm;

		private ToolStripMenuItem _menuFileNew;

		private ToolStripMenuItem _menuFileOpen;

		private ToolStripMenuItem _menuFileSave;

		private ToolStripMenuItem _menuFileSaveAs;

		private ToolStripMenuItem _menuFileClose;

		private ToolStripMenuItem _menuFileSqlSheet;

		private ToolStripMenuItem menuRecentFileSeparator;

		private ToolStripMenuItem _menuFileRecent1;

		private ToolStripMenuItem _menuFileRecent2;

		private ToolStripMenuItem _menuFileRecent3;

		private ToolStripMenuItem _menuFileRecent4;

		private ToolStripMenuItem _menuEnterpriseConnect;

		private ToolStripMenuItem _menuEnterpriseDisconnect;

		private ToolStripMenuItem _menuEnterpriseCreate;

		private ToolStripMenuItem _menuEnterpriseOpen;

		private ToolStripMenuItem _menuEnterpriseClose;

		private ToolStripMenuItem _menuEnterpriseDrop;

		private ToolStripButton _toolFileNew;

		private ToolStripButton _toolFileOpen;

		private ToolStripButton _toolFileSave;

		private ToolStripButton _toolFileSaveAs;

		private ToolStripButton _toolConnect;

		private ToolStripButton _toolDisconnect;

		private ToolStripSeparator toolSeparator1;

		private ToolStripSeparator toolSeparator2;

		private ToolStripSeparator toolSeparator3;

		private ToolStripButton _toolEnterpriseCreate;

		private ToolStripButton _toolEnterpriseOpen;

		private ToolStripButton _toolEnterpriseClose;

		private ToolStripButton _toolEnterpriseDrop;

		private Autodesk.Map.IM.Forms.Application _mApplication;

		/// <summary>
		/// Last state given to SetMenuAndToolbarStatus. The WorkspaceClose and WorkspaceOpened
		/// handlers branch on it.
		/// </summary>
		private InitialFormStatus formStatus;

		/// <summary>
		/// Null whenever no drawing or SQLite file is open. The close, save and title code checks
		/// for null before using it.
		/// </summary>
		private OpenFileInfo mOpenFileInfo;

		private Disk mDiskSettings;

		/// <summary>
		/// The four recent-file menu items in slot order, with index 0 the most recent. Each item's
		/// Tag holds the full path, or an empty string when the slot is unused.
		/// </summary>
		private ArrayList mRecentList;

		/// <summary>
		/// Tells InitializeMenus to add a separator before the recent files. It is only ever set to
		/// true, never reset.
		/// </summary>
		private bool hasRecentFile;

		private const string SQLITE_FILE_EXTENSION = ".idm";

		private const string DWT_FILE_EXTENSION = ".dwt";

		private const string DWG_FILE_EXTENSION = ".dwg";

		/// <summary>
		/// Settings theme under which SaveRecentFilesList and LoadRecentFilesList store the
		/// recent-file paths.
		/// </summary>
		private const string TOPOBASE_THEME = "Topobase";

		private const string TemplateSubFolderName = "Template";

		private const string IndustryTemplateSubFolderName = "Industry Templates";

		/// <summary>
		/// Custom button ids returned by ShowCreateOrAddDataModelTaskDialog. OpenSqliteOrDwgFile
		/// handles any id other than the first two as a cancel.
		/// </summary>
		private const int BUTTON_ID_CREATE_DATAMODEL = 1001;

		private const int BUTTON_ID_USE_EXISTING_DATAMODEL = 1002;

		private const int BUTTON_ID_CANCEL = 1003;

		/// <summary>
		/// Every menu item whose Enabled flag SetMenuAndToolbarStatus resets. InitializeMenus fills
		/// it once, on the first call.
		/// </summary>
		private List<ToolStripMenuItem> menus;

		private List<ToolStripButton> toolbarButtons;

		/// <summary>
		/// Copied into each new EnterpriseApplication. It starts true and EnterpriseDisconnect
		/// clears it, so every later connect gets false.
		/// </summary>
		private bool mUseCommandLine;

		/// <summary>
		/// The setter moves the MainToolStripClick and Loaded subscriptions from the old form to
		/// the new one, so a replaced form no longer calls into this plug-in.
		/// </summary>
		private IInitialForm initialForm
		{
			get
			{
				IInitialForm result = _initialForm;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_initialForm != null)
					{
						_initialForm.MainToolStripClick -= MainToolStrip_ButtonClick;
						_initialForm.Loaded -= OnInitialFormLoaded;
					}
					_initialForm = value;
					if (_initialForm != null)
					{
						_initialForm.MainToolStripClick += MainToolStrip_ButtonClick;
						_initialForm.Loaded += OnInitialFormLoaded;
					}
				}
			}
		}

		/// <summary>
		/// Each menu property setter with a handler follows the same pattern: detach Click from the
		/// old item, store the new one, attach Click to it. Assigning null just detaches.
		/// </summary>
		private ToolStripMenuItem menuFileNew
		{
			get
			{
				ToolStripMenuItem result = _menuFileNew;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuFileNew != null)
					{
						_menuFileNew.Click -= menuFileNew_Click;
					}
					_menuFileNew = value;
					if (_menuFileNew != null)
					{
						_menuFileNew.Click += menuFileNew_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuFileOpen
		{
			get
			{
				ToolStripMenuItem result = _menuFileOpen;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuFileOpen != null)
					{
						_menuFileOpen.Click -= menuFileOpen_Click;
					}
					_menuFileOpen = value;
					if (_menuFileOpen != null)
					{
						_menuFileOpen.Click += menuFileOpen_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuFileSave
		{
			get
			{
				ToolStripMenuItem result = _menuFileSave;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuFileSave != null)
					{
						_menuFileSave.Click -= menuFileSave_Click;
					}
					_menuFileSave = value;
					if (_menuFileSave != null)
					{
						_menuFileSave.Click += menuFileSave_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuFileSaveAs
		{
			get
			{
				ToolStripMenuItem result = _menuFileSaveAs;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuFileSaveAs != null)
					{
						_menuFileSaveAs.Click -= menuFileSaveAs_Click;
					}
					_menuFileSaveAs = value;
					if (_menuFileSaveAs != null)
					{
						_menuFileSaveAs.Click += menuFileSaveAs_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuFileClose
		{
			get
			{
				ToolStripMenuItem result = _menuFileClose;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuFileClose != null)
					{
						_menuFileClose.Click -= menuFileClose_Click;
					}
					_menuFileClose = value;
					if (_menuFileClose != null)
					{
						_menuFileClose.Click += menuFileClose_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuFileSqlSheet
		{
			get
			{
				ToolStripMenuItem result = _menuFileSqlSheet;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuFileSqlSheet != null)
					{
						_menuFileSqlSheet.Click -= menuFileSqlSheet_Click;
					}
					_menuFileSqlSheet = value;
					if (_menuFileSqlSheet != null)
					{
						_menuFileSqlSheet.Click += menuFileSqlSheet_Click;
					}
				}
			}
		}

		/// <summary>
		/// The recent-file slots attach no handler here. LoadRecentFilesList subscribes
		/// menuRecentFile_Click to them itself.
		/// </summary>
		private ToolStripMenuItem menuFileRecent1
		{
			get
			{
				ToolStripMenuItem result = _menuFileRecent1;
				return result;
			}
			set
			{
				lock (this)
				{
					_menuFileRecent1 = value;
				}
			}
		}

		private ToolStripMenuItem menuFileRecent2
		{
			get
			{
				ToolStripMenuItem result = _menuFileRecent2;
				return result;
			}
			set
			{
				lock (this)
				{
					_menuFileRecent2 = value;
				}
			}
		}

		private ToolStripMenuItem menuFileRecent3
		{
			get
			{
				ToolStripMenuItem result = _menuFileRecent3;
				return result;
			}
			set
			{
				lock (this)
				{
					_menuFileRecent3 = value;
				}
			}
		}

		private ToolStripMenuItem menuFileRecent4
		{
			get
			{
				ToolStripMenuItem result = _menuFileRecent4;
				return result;
			}
			set
			{
				lock (this)
				{
					_menuFileRecent4 = value;
				}
			}
		}

		private ToolStripMenuItem menuEnterpriseConnect
		{
			get
			{
				ToolStripMenuItem result = _menuEnterpriseConnect;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuEnterpriseConnect != null)
					{
						_menuEnterpriseConnect.Click -= menuEnterpriseConnect_Click;
					}
					_menuEnterpriseConnect = value;
					if (_menuEnterpriseConnect != null)
					{
						_menuEnterpriseConnect.Click += menuEnterpriseConnect_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuEnterpriseDisconnect
		{
			get
			{
				ToolStripMenuItem result = _menuEnterpriseDisconnect;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuEnterpriseDisconnect != null)
					{
						_menuEnterpriseDisconnect.Click -= menuEnterpriseDisconnect_Click;
					}
					_menuEnterpriseDisconnect = value;
					if (_menuEnterpriseDisconnect != null)
					{
						_menuEnterpriseDisconnect.Click += menuEnterpriseDisconnect_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuEnterpriseCreate
		{
			get
			{
				ToolStripMenuItem result = _menuEnterpriseCreate;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuEnterpriseCreate != null)
					{
						_menuEnterpriseCreate.Click -= menuEnterpriseCreate_Click;
					}
					_menuEnterpriseCreate = value;
					if (_menuEnterpriseCreate != null)
					{
						_menuEnterpriseCreate.Click += menuEnterpriseCreate_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuEnterpriseOpen
		{
			get
			{
				ToolStripMenuItem result = _menuEnterpriseOpen;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuEnterpriseOpen != null)
					{
						_menuEnterpriseOpen.Click -= menuEnterpriseOpen_Click;
					}
					_menuEnterpriseOpen = value;
					if (_menuEnterpriseOpen != null)
					{
						_menuEnterpriseOpen.Click += menuEnterpriseOpen_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuEnterpriseClose
		{
			get
			{
				ToolStripMenuItem result = _menuEnterpriseClose;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuEnterpriseClose != null)
					{
						_menuEnterpriseClose.Click -= menuEnterpriseClose_Click;
					}
					_menuEnterpriseClose = value;
					if (_menuEnterpriseClose != null)
					{
						_menuEnterpriseClose.Click += menuEnterpriseClose_Click;
					}
				}
			}
		}

		private ToolStripMenuItem menuEnterpriseDrop
		{
			get
			{
				ToolStripMenuItem result = _menuEnterpriseDrop;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_menuEnterpriseDrop != null)
					{
						_menuEnterpriseDrop.Click -= menuEnterpriseDrop_Click;
					}
					_menuEnterpriseDrop = value;
					if (_menuEnterpriseDrop != null)
					{
						_menuEnterpriseDrop.Click += menuEnterpriseDrop_Click;
					}
				}
			}
		}

		/// <summary>
		/// Toolbar buttons attach no handler. Their clicks arrive through the form's
		/// MainToolStripClick event and are sorted out by MainToolStrip_ButtonClick.
		/// </summary>
		private ToolStripButton toolFileNew
		{
			get
			{
				ToolStripButton result = _toolFileNew;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolFileNew = value;
				}
			}
		}

		private ToolStripButton toolFileOpen
		{
			get
			{
				ToolStripButton result = _toolFileOpen;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolFileOpen = value;
				}
			}
		}

		private ToolStripButton toolFileSave
		{
			get
			{
				ToolStripButton result = _toolFileSave;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolFileSave = value;
				}
			}
		}

		private ToolStripButton toolFileSaveAs
		{
			get
			{
				ToolStripButton result = _toolFileSaveAs;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolFileSaveAs = value;
				}
			}
		}

		private ToolStripButton toolConnect
		{
			get
			{
				ToolStripButton result = _toolConnect;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolConnect = value;
				}
			}
		}

		private ToolStripButton toolDisconnect
		{
			get
			{
				ToolStripButton result = _toolDisconnect;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolDisconnect = value;
				}
			}
		}

		private ToolStripButton toolEnterpriseCreate
		{
			get
			{
				ToolStripButton result = _toolEnterpriseCreate;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolEnterpriseCreate = value;
				}
			}
		}

		private ToolStripButton toolEnterpriseOpen
		{
			get
			{
				ToolStripButton result = _toolEnterpriseOpen;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolEnterpriseOpen = value;
				}
			}
		}

		private ToolStripButton toolEnterpriseClose
		{
			get
			{
				ToolStripButton result = _toolEnterpriseClose;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolEnterpriseClose = value;
				}
			}
		}

		private ToolStripButton toolEnterpriseDrop
		{
			get
			{
				ToolStripButton result = _toolEnterpriseDrop;
				return result;
			}
			set
			{
				lock (this)
				{
					_toolEnterpriseDrop = value;
				}
			}
		}

		/// <summary>
		/// Use where an application must exist: it throws InvalidOperationException while none is
		/// assigned, unlike mApplication, which just returns null.
		/// </summary>
		internal Autodesk.Map.IM.Forms.Application Application
		{
			get
			{
				if (_mApplication == null)
				{
					throw new InvalidOperationException("Application must be assigned before using it");
				}
				Autodesk.Map.IM.Forms.Application result;
				result = _mApplication;
				return result;
			}
		}

		/// <summary>
		/// Setting this moves the WorkspaceClose and WorkspaceOpened subscriptions, so events from
		/// a disposed or replaced application no longer reach this plug-in. Setting null detaches
		/// them.
		/// </summary>
		private Autodesk.Map.IM.Forms.Application mApplication
		{
			get
			{
				Autodesk.Map.IM.Forms.Application result = _mApplication;
				return result;
			}
			set
			{
				lock (this)
				{
					if (_mApplication != null)
					{
						_mApplication.WorkspaceClose -= mApplication_WorkspaceClose;
						_mApplication.WorkspaceOpened -= mApplication_WorkspaceOpened;
					}
					_mApplication = value;
					if (_mApplication != null)
					{
						_mApplication.WorkspaceClose += mApplication_WorkspaceClose;
						_mApplication.WorkspaceOpened += mApplication_WorkspaceOpened;
					}
				}
			}
		}

		internal string BinDirectory
		{
			get
			{
				string result;
				result = Tools.BinDirectory;
				return result;
			}
		}

		/// <summary>
		/// Starts from the installation root. If the lookup throws InstallationInfoException,
		/// returns an empty value or names a folder that does not exist, it uses the user's temp
		/// folder. It appends Template\Industry Templates and creates that folder when missing, so
		/// each read can touch the disk.
		/// </summary>
		public string IndustryTemplatePath
		{
			get
			{
				string outPath = string.Empty;
				string result;
				try
				{
					outPath = InstallationInfo.LocalRootFolder;
				}
				catch (InstallationInfoException)
				{
				}

				if (string.IsNullOrEmpty(outPath) || !Directory.Exists(outPath))
				{
					outPath = Path.GetTempPath();
				}
				string path = Path.Combine(outPath, TemplateSubFolderName, IndustryTemplateSubFolderName);
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				result = path;
				return result;
			}
		}

		/// <summary>
		/// Assigning the menu items through their properties subscribes their Click handlers. The
		/// toolbar buttons and recent slots get no handler here.
		/// </summary>
		public InitialFormPlugIn()
		{
			menuFileNew = new ToolStripMenuItem(My.Resources.Resources.MenuTextFileNew);
			menuFileOpen = new ToolStripMenuItem(My.Resources.Resources.MenuTextFileOpen);
			menuFileSave = new ToolStripMenuItem(My.Resources.Resources.MenuTextFileSave);
			menuFileSaveAs = new ToolStripMenuItem(My.Resources.Resources.MenuTextFileSaveAs);
			menuFileClose = new ToolStripMenuItem(My.Resources.Resources.MenuTextFileClose);
			menuFileSqlSheet = new ToolStripMenuItem(My.Resources.Resources.MenuSqlSheet);
			menuRecentFileSeparator = new ToolStripMenuItem();
			menuFileRecent1 = new ToolStripMenuItem();
			menuFileRecent2 = new ToolStripMenuItem();
			menuFileRecent3 = new ToolStripMenuItem();
			menuFileRecent4 = new ToolStripMenuItem();
			menuEnterpriseConnect = new ToolStripMenuItem(My.Resources.Resources.MenuTextEnterpriseConnect);
			menuEnterpriseDisconnect = new ToolStripMenuItem(My.Resources.Resources.MenuTextEnterpriseDisconnect);
			menuEnterpriseCreate = new ToolStripMenuItem(My.Resources.Resources.MenuTextEnterpriseCreate);
			menuEnterpriseOpen = new ToolStripMenuItem(My.Resources.Resources.MenuTextEnterpriseOpen);
			menuEnterpriseClose = new ToolStripMenuItem(My.Resources.Resources.MenuTextEnterpriseClose);
			menuEnterpriseDrop = new ToolStripMenuItem(My.Resources.Resources.MenuTextEnterpriseDrop);
			menus = new List<ToolStripMenuItem>();
			toolFileNew = new ToolStripButton();
			toolFileOpen = new ToolStripButton();
			toolFileSave = new ToolStripButton();
			toolFileSaveAs = new ToolStripButton();
			toolConnect = new ToolStripButton();
			toolDisconnect = new ToolStripButton();
			toolSeparator1 = new ToolStripSeparator();
			toolSeparator2 = new ToolStripSeparator();
			toolSeparator3 = new ToolStripSeparator();
			toolEnterpriseCreate = new ToolStripButton();
			toolEnterpriseOpen = new ToolStripButton();
			toolEnterpriseClose = new ToolStripButton();
			toolEnterpriseDrop = new ToolStripButton();
			toolbarButtons = new List<ToolStripButton>();
			mDiskSettings = new Disk();
			mRecentList = new ArrayList();
			hasRecentFile = false;
			mUseCommandLine = true;
		}

		/// <summary>
		/// Order matters: the form is assigned first so its events are wired, and recent files load
		/// before the menus are built so InitializeMenus sees hasRecentFile and the slot items.
		/// </summary>
		public override bool Initialize(IInitialForm form)
		{
			initialForm = form;
			LoadRecentFilesList();
			RefreshMenusAndToolbars();
			SetMenuAndToolbarStatus(InitialFormStatus.InitialPage);
			bool result;
			result = true;
			return result;
		}

		/// <summary>
		/// Saves the recent list first, then closes with prompts. A Cancel at the save question
		/// makes this return false.
		/// </summary>
		public override bool Terminate()
		{
			SaveRecentFilesList();
			bool result;
			result = FileClose(false);
			return result;
		}

		/// <summary>
		/// Rebuilds the File and Enterprise drop-downs from the same item objects on each call.
		/// New, SQL sheet, Create workspace and Drop workspace are added only when the Admin
		/// product runs.
		/// </summary>
		private void InitializeMenus()
		{
			if (menus.Count == 0)
			{
				menus.Add(menuFileNew);
				menus.Add(menuFileOpen);
				menus.Add(menuFileSave);
				menus.Add(menuFileSaveAs);
				if (Product.Admin == ProductInfo.CurrentlyRunning)
				{
					menus.Add(menuFileSqlSheet);
				}
				menus.Add(menuFileClose);
				menus.Add(menuEnterpriseConnect);
				menus.Add(menuEnterpriseDisconnect);
				menus.Add(menuEnterpriseCreate);
				menus.Add(menuEnterpriseOpen);
				menus.Add(menuEnterpriseClose);
				menus.Add(menuEnterpriseDrop);
			}
			initialForm.MenuFile.DropDownItems.Clear();
			TiffImageListProvider.GetImageList(false);
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				initialForm.MenuFile.DropDownItems.Add(menuFileNew);
			}
			initialForm.MenuFile.DropDownItems.Add(menuFileOpen);
			initialForm.MenuFile.DropDownItems.Add(menuFileSave);
			initialForm.MenuFile.DropDownItems.Add(menuFileSaveAs);
			initialForm.MenuFile.DropDownItems.Add(menuFileClose);

			// All four recent slots are always added. Unused ones stay hidden through Visible, set
			// when the list loads or changes.
			if (hasRecentFile)
			{
				initialForm.MenuFile.DropDownItems.Add(new ToolStripSeparator());
			}
			foreach (ToolStripMenuItem recentFileItem in mRecentList)
			{
				initialForm.MenuFile.DropDown.Items.Add(recentFileItem);
			}
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				initialForm.MenuFile.DropDownItems.Add(new ToolStripSeparator());
				initialForm.MenuFile.DropDownItems.Add(menuFileSqlSheet);
			}

			initialForm.MenuEnterprise.DropDownItems.Clear();
			menuEnterpriseConnect.ImageScaling = ToolStripItemImageScaling.None;
			menuEnterpriseConnect.Image = TiffFactory.GetImage("Connect_Database", true, false);
			initialForm.MenuEnterprise.DropDownItems.Add(menuEnterpriseConnect);
			menuEnterpriseDisconnect.ImageScaling = ToolStripItemImageScaling.None;
			menuEnterpriseDisconnect.Image = TiffFactory.GetImage("Disconnect_Database", true, false);
			initialForm.MenuEnterprise.DropDownItems.Add(menuEnterpriseDisconnect);

			initialForm.MenuEnterprise.DropDownItems.Add(new ToolStripSeparator());
			menuEnterpriseCreate.ImageScaling = ToolStripItemImageScaling.None;
			menuEnterpriseCreate.Image = TiffFactory.GetImage("CreateWorkspace", true, false);
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				initialForm.MenuEnterprise.DropDownItems.Add(menuEnterpriseCreate);
			}
			menuEnterpriseOpen.ImageScaling = ToolStripItemImageScaling.None;
			menuEnterpriseOpen.Image = TiffFactory.GetImage("OpenWorkspace", true, false);
			initialForm.MenuEnterprise.DropDownItems.Add(menuEnterpriseOpen);
			menuEnterpriseClose.ImageScaling = ToolStripItemImageScaling.None;
			menuEnterpriseClose.Image = TiffFactory.GetImage("CloseWorkspace", true, false);
			initialForm.MenuEnterprise.DropDownItems.Add(menuEnterpriseClose);
			menuEnterpriseDrop.ImageScaling = ToolStripItemImageScaling.None;
			menuEnterpriseDrop.Image = TiffFactory.GetImage("DropWorkspace", true, false);
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				initialForm.MenuEnterprise.DropDownItems.Add(menuEnterpriseDrop);
			}
		}

		/// <summary>
		/// Like InitializeMenus, this fills the button list once and rebuilds the strip on each
		/// call. Image indexes, tooltips and accessible names are reassigned every time.
		/// </summary>
		private void InitializeToolbars()
		{
			if (toolbarButtons.Count == 0)
			{
				toolbarButtons.Add(toolFileNew);
				toolbarButtons.Add(toolFileOpen);
				toolbarButtons.Add(toolFileSave);
				toolbarButtons.Add(toolFileSaveAs);
				toolbarButtons.Add(toolConnect);
				toolbarButtons.Add(toolDisconnect);
				toolbarButtons.Add(toolEnterpriseCreate);
				toolbarButtons.Add(toolEnterpriseOpen);
				toolbarButtons.Add(toolEnterpriseClose);
				toolbarButtons.Add(toolEnterpriseDrop);
			}
			ToolStrip mainToolStrip = initialForm.MainToolStrip;
			mainToolStrip.Items.Clear();
			mainToolStrip.ImageList = TiffImageListProvider.GetImageList(false);
			// 16-pixel icons, scaled by the high-DPI helper.
			mainToolStrip.ImageScalingSize = new Size(ControlHiPPIHelper.ReCalcValueUnderHiPPI(16), ControlHiPPIHelper.ReCalcValueUnderHiPPI(16));
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				mainToolStrip.Items.Add(toolFileNew);
			}
			mainToolStrip.Items.Add(toolFileOpen);
			mainToolStrip.Items.Add(toolFileSave);
			mainToolStrip.Items.Add(toolFileSaveAs);
			mainToolStrip.Items.Add(toolSeparator1);
			mainToolStrip.Items.Add(toolConnect);
			mainToolStrip.Items.Add(toolDisconnect);
			mainToolStrip.Items.Add(toolSeparator2);
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				mainToolStrip.Items.Add(toolEnterpriseCreate);
			}
			mainToolStrip.Items.Add(toolEnterpriseOpen);
			mainToolStrip.Items.Add(toolEnterpriseClose);
			if (Product.Admin == ProductInfo.CurrentlyRunning)
			{
				mainToolStrip.Items.Add(toolEnterpriseDrop);
			}
			mainToolStrip.Items.Add(toolSeparator3);
			toolSeparator1.Enabled = false;
			toolSeparator2.Enabled = false;
			toolSeparator3.Enabled = false;

			toolFileNew.ImageIndex = TiffImageListProvider.GetImageIndex("New");
			toolFileNew.ToolTipText = My.Resources.Resources.MenuTextFileNew;
			toolFileOpen.ImageIndex = TiffImageListProvider.GetImageIndex("Open");
			toolFileOpen.ToolTipText = My.Resources.Resources.MenuTextFileOpen;
			toolFileSave.ImageIndex = TiffImageListProvider.GetImageIndex("Save");
			toolFileSave.ToolTipText = My.Resources.Resources.MenuTextFileSave;
			toolFileSaveAs.ImageIndex = TiffImageListProvider.GetImageIndex("SaveAs");
			toolFileSaveAs.ToolTipText = My.Resources.Resources.MenuTextFileSaveAs;
			toolConnect.ImageIndex = TiffImageListProvider.GetImageIndex("Connect_Database");
			toolConnect.ToolTipText = My.Resources.Resources.MenuTextEnterpriseConnect;
			toolDisconnect.ImageIndex = TiffImageListProvider.GetImageIndex("Disconnect_Database");
			toolDisconnect.ToolTipText = My.Resources.Resources.MenuTextEnterpriseDisconnect;
			toolEnterpriseCreate.ImageIndex = TiffImageListProvider.GetImageIndex("CreateWorkspace");
			toolEnterpriseCreate.ToolTipText = My.Resources.Resources.MenuTextEnterpriseCreate;
			toolEnterpriseOpen.ImageIndex = TiffImageListProvider.GetImageIndex("OpenWorkspace");
			toolEnterpriseOpen.ToolTipText = My.Resources.Resources.MenuTextEnterpriseOpen;
			toolEnterpriseClose.ImageIndex = TiffImageListProvider.GetImageIndex("CloseWorkspace");
			toolEnterpriseClose.ToolTipText = My.Resources.Resources.MenuTextEnterpriseClose;
			toolEnterpriseDrop.ImageIndex = TiffImageListProvider.GetImageIndex("DropWorkspace");
			toolEnterpriseDrop.ToolTipText = My.Resources.Resources.MenuTextEnterpriseDrop;
			toolFileNew.AccessibleName = toolFileNew.ToolTipText;
			toolFileOpen.AccessibleName = toolFileOpen.ToolTipText;
			toolFileSave.AccessibleName = toolFileSave.ToolTipText;
			toolFileSaveAs.AccessibleName = toolFileSaveAs.ToolTipText;
			toolConnect.AccessibleName = toolConnect.ToolTipText;
			toolDisconnect.AccessibleName = toolDisconnect.ToolTipText;
			toolEnterpriseCreate.AccessibleName = toolEnterpriseCreate.ToolTipText;
			toolEnterpriseOpen.AccessibleName = toolEnterpriseOpen.ToolTipText;
			toolEnterpriseClose.AccessibleName = toolEnterpriseClose.ToolTipText;
			toolEnterpriseDrop.AccessibleName = toolEnterpriseDrop.ToolTipText;
			AdjustToolBarWidth(mainToolStrip);
		}

		/// <summary>
		/// Sets the strip's width to the sum of its items' widths, for example three 23-pixel
		/// buttons and a 6-pixel separator give 75. The sum is checked, so an overflow throws.
		/// </summary>
		private void AdjustToolBarWidth(ToolStrip toolbar)
		{
			int width = 0;
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = toolbar.Items.GetEnumerator();
				while (enumerator.MoveNext())
				{
					ToolStripItem toolStripItem = (ToolStripItem)enumerator.Current;
					width = checked(width + toolStripItem.Width);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			toolbar.Width = width;
		}

		/// <summary>
		/// Setting the title to the product name drops any workspace name and " *" suffix.
		/// RefreshTitle or the workspace events add them back later.
		/// </summary>
		private void RefreshMenusAndToolbars()
		{
			InitializeMenus();
			InitializeToolbars();
			initialForm.Title = ProductInfo.CurrentProductName;
			initialForm.RefreshMenuAndToolbar();
		}

		/// <summary>
		/// Disables everything, turns on the always-available New, Open and SQL sheet items, then
		/// enables what the state allows. For an open SQLite file only Save As is offered, matching
		/// FileSave, which writes nothing for that type.
		/// </summary>
		private void SetMenuAndToolbarStatus(InitialFormStatus status)
		{
			formStatus = status;
			foreach (ToolStripMenuItem current in menus)
			{
				current.Enabled = false;
			}
			foreach (ToolStripButton current2 in toolbarButtons)
			{
				current2.Enabled = false;
			}
			menuFileNew.Enabled = true;
			menuFileOpen.Enabled = true;
			toolFileNew.Enabled = true;
			toolFileOpen.Enabled = true;
			menuFileSqlSheet.Enabled = true;
			switch (status)
			{
				case InitialFormStatus.InitialPage:
					menuEnterpriseConnect.Enabled = true;
					toolConnect.Enabled = true;
					break;
				case InitialFormStatus.DwgOpen:
					menuFileSaveAs.Enabled = true;
					menuFileClose.Enabled = true;
					menuFileSave.Enabled = true;
					menuEnterpriseConnect.Enabled = true;
					toolFileSaveAs.Enabled = true;
					toolFileSave.Enabled = true;
					toolConnect.Enabled = true;
					break;
				case InitialFormStatus.SqLiteOpen:
					menuFileSaveAs.Enabled = true;
					menuFileClose.Enabled = true;
					menuEnterpriseConnect.Enabled = true;
					toolFileSaveAs.Enabled = true;
					toolConnect.Enabled = true;
					break;
				case InitialFormStatus.Connected:
					menuEnterpriseDisconnect.Enabled = true;
					toolDisconnect.Enabled = true;
					menuEnterpriseCreate.Enabled = true;
					menuEnterpriseOpen.Enabled = true;
					menuEnterpriseDrop.Enabled = true;
					toolEnterpriseCreate.Enabled = true;
					toolEnterpriseOpen.Enabled = true;
					toolEnterpriseDrop.Enabled = true;

					// Close workspace is enabled only in enterprise mode with an open workspace.
					// Connected is set only after mApplication is assigned, so Application does
					// not throw here.
					if (Application.Connection.EnterpriseMode && Application.Workspace != null)
					{
						toolEnterpriseClose.Enabled = true;
						menuEnterpriseClose.Enabled = true;
					}

					break;
			}
		}

		/// <summary>
		/// Matches the clicked item by reference against each button. Anything else shows a
		/// placeholder message.
		/// </summary>
		private void MainToolStrip_ButtonClick(object sender, ToolStripItemClickedEventArgs e)
		{
			if (e.ClickedItem == toolConnect)
			{
				EnterpriseConnect();
				return;
			}
			if (e.ClickedItem == toolDisconnect)
			{
				EnterpriseDisconnect();
				return;
			}
			if (e.ClickedItem == toolFileNew)
			{
				FileNew();
				return;
			}
			if (e.ClickedItem == toolFileOpen)
			{
				FileOpen();
				return;
			}
			if (e.ClickedItem == toolFileSave)
			{
				FileSave();
				return;
			}
			if (e.ClickedItem == toolFileSaveAs)
			{
				FileSaveAs();
				return;
			}
			if (e.ClickedItem == toolEnterpriseCreate)
			{
				CreateWorkspace();
				return;
			}
			if (e.ClickedItem == toolEnterpriseOpen)
			{
				OpenWorkspace();
				return;
			}
			if (e.ClickedItem == toolEnterpriseClose)
			{
				CloseWorkspace();
				return;
			}
			if (e.ClickedItem == toolEnterpriseDrop)
			{
				WorkspaceDrop();
				return;
			}
			TaskDialog.Show("Not Implemented");
		}

		private void menuEnterpriseDisconnect_Click(object sender, EventArgs e)
		{
			EnterpriseDisconnect();
		}

		private void menuEnterpriseConnect_Click(object sender, EventArgs e)
		{
			EnterpriseConnect();
		}

		private void menuEnterpriseCreate_Click(object sender, EventArgs e)
		{
			CreateWorkspace();
		}

		private void menuEnterpriseOpen_Click(object sender, EventArgs e)
		{
			OpenWorkspace();
		}

		private void menuEnterpriseClose_Click(object sender, EventArgs e)
		{
			CloseWorkspace();
		}

		private void menuEnterpriseDrop_Click(object sender, EventArgs e)
		{
			WorkspaceDrop();
		}

		/// <summary>
		/// Any open file is closed first, and a Cancel at its save prompt aborts the connect. If
		/// login fails, the new application is dropped and the state stays unchanged.
		/// </summary>
		private void EnterpriseConnect()
		{
			if (!FileClose(false))
			{
				return;
			}
			EnterpriseApplication enterpriseApplication = new EnterpriseApplication();
			enterpriseApplication.UseCommandLine = mUseCommandLine;
			if (initialForm.Login(enterpriseApplication))
			{
				mApplication = enterpriseApplication;
				SetMenuAndToolbarStatus(InitialFormStatus.Connected);
				return;
			}
			mApplication = null;
		}

		/// <summary>
		/// Force-closes, with no save prompt, and clears mUseCommandLine so later
		/// EnterpriseApplication instances get UseCommandLine false.
		/// </summary>
		private void EnterpriseDisconnect()
		{
			FileClose(true);
			mUseCommandLine = false;
		}

		/// <summary>
		/// A cancelled dialog or a null selection leaves the current workspace untouched. The using
		/// block disposes the dialog.
		/// </summary>
		private void OpenWorkspace()
		{
			using (OpenWorkspaceForm openWorkspaceForm = new OpenWorkspaceForm(Application))
			{
				if (openWorkspaceForm.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				Autodesk.Map.IM.Data.Sys.Workspace selectedWorkspace = openWorkspaceForm.SelectedWorkspace;
				if (selectedWorkspace == null)
				{
					return;
				}
				OpenWorkspace(selectedWorkspace);
			}
		}

		private bool OpenWorkspace(Autodesk.Map.IM.Data.Sys.Workspace workspace)
		{
			bool result = Application.OpenWorkspace(workspace);
			return result;
		}

		private bool OpenWorkspace(string workspaceName)
		{
			bool result = Application.OpenWorkspace(workspaceName);
			return result;
		}

		private void CloseWorkspace()
		{
			Application.CloseWorkspace();
		}

		/// <summary>
		/// Makes two passes over the checked items: the first only collects names for the
		/// confirmation text, the second removes them. With nothing checked it shows a notice and
		/// returns.
		/// </summary>
		private void WorkspaceDrop()
		{
			RemoveWorkspaceForm removeWorkspaceForm = new RemoveWorkspaceForm(Application);
			if (removeWorkspaceForm.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			string text = "";
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = removeWorkspaceForm.ListWorkspaces.Items.GetEnumerator();
				while (enumerator.MoveNext())
				{
					CheckedListBoxItem checkedListBoxItem = (CheckedListBoxItem)enumerator.Current;
					if (checkedListBoxItem.Checked)
					{
						// The item key indexes the Workspaces collection, and the second pass
						// compares the same key with the open workspace's Name.
						Autodesk.Map.IM.Data.Sys.Workspace workspace = Application.Connection.Workspaces[checkedListBoxItem.Key];
						text = text + workspace.Name + "\r\n";
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			if (text == "")
			{
				Interaction.MsgBox(My.Resources.Resources.NoWorkspaceIsSelected, MsgBoxStyle.Information, My.Resources.Resources.DropWorkspaces);
				return;
			}
			if (Interaction.MsgBox(My.Resources.Resources.DoYouRealyLikeToDropWorkspaces + "\r\n\r\n" + text, MsgBoxStyle.YesNo, My.Resources.Resources.DropWorkspaces) == MsgBoxResult.No)
			{
				return;
			}
			string openWorkspaceName = "";
			if (Application.Workspace != null)
			{
				openWorkspaceName = Application.Workspace.Name;
			}
			try
			{
				enumerator = removeWorkspaceForm.ListWorkspaces.Items.GetEnumerator();
				while (enumerator.MoveNext())
				{
					CheckedListBoxItem checkedListBoxItem2 = (CheckedListBoxItem)enumerator.Current;
					if (checkedListBoxItem2.Checked)
					{
						// The open workspace is closed before its removal.
						if (openWorkspaceName == checkedListBoxItem2.Key)
						{
							Application.CloseWorkspace();
						}
						Application.Connection.Workspaces.Remove(checkedListBoxItem2.Key);
					}
				}
			}
			finally
			{
				IDisposable disposable2 = enumerator as IDisposable;
				if (disposable2 != null)
				{
					disposable2.Dispose();
				}
			}
		}

		/// <summary>
		/// Stops if the current workspace refuses to close. The new workspace is added with an
		/// empty description and Guid.Empty, then opened by name.
		/// </summary>
		private void CreateWorkspace()
		{
			if (!Application.CloseWorkspace())
			{
				return;
			}
			CreateWorkspaceForm createWorkspaceForm = new CreateWorkspaceForm();
			if (createWorkspaceForm.ShowDialog(Application) != DialogResult.OK)
			{
				return;
			}
			string workspaceName = createWorkspaceForm.WorkspaceName;
			Application.Connection.Workspaces.Add(workspaceName, "", Guid.Empty);
			OpenWorkspace(workspaceName);
		}

		private void menuFileSqlSheet_Click(object sender, EventArgs e)
		{
			FileSqlSheet();
		}

		private void menuFileClose_Click(object sender, EventArgs e)
		{
			FileClose(false);
		}

		private void menuFileSaveAs_Click(object sender, EventArgs e)
		{
			FileSaveAs();
		}

		private void menuFileSave_Click(object sender, EventArgs e)
		{
			FileSave();
		}

		private void menuFileOpen_Click(object sender, EventArgs e)
		{
			FileOpen();
		}

		private void menuFileNew_Click(object sender, EventArgs e)
		{
			FileNew();
		}

		/// <summary>
		/// Tag holds the full path. The entry moves to the top of the recent list whether or not
		/// the open succeeded.
		/// </summary>
		private void menuRecentFile_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
			OpenSqliteOrDwgFileWithStatusDisplay(toolStripMenuItem.Tag.ToString());
			AddToRecentFileList(toolStripMenuItem.Tag.ToString());
		}

		/// <summary>
		/// Closes any file, picks unused temporary .idm and .dwt names, and names the embedded
		/// application after the template. After the user builds and checks in a data model, the
		/// SQLite file is embedded in a new drawing and opened like any drawing.
		/// </summary>
		private void FileNew()
		{
			if (!FileClose(false))
			{
				return;
			}
			string dwgFileName = GetDefaultSqliteName();
			string defaultDWTName = GetDefaultDWTName();
			string fileName = Path.GetFileName(defaultDWTName);
			mApplication = new EmbeddedApplication(fileName);
			initialForm.Login(mApplication);
			if (!CreateSqliteDataModel(fileName, mApplication, dwgFileName, true))
			{
				FileClose(true);
				return;
			}
			SaveDwgFile(defaultDWTName, new EmbeddedFileInfo[]
			{
				new EmbeddedFileInfo(ref dwgFileName)
			}, true, true);
			try
			{
				// The standalone copy is no longer needed once embedded, and opening extracts a
				// fresh temporary copy. A failed delete is ignored.
				File.Delete(dwgFileName);
			}
			catch (IOException)
			{
			}
			OpenSqliteOrDwgFile(defaultDWTName, FileType.DWGFile, null);
			// Marked new and modified so that Save goes through Save As and closing deletes the
			// temporary drawing unless it was saved elsewhere.
			mOpenFileInfo.IsNewFile = true;
			mOpenFileInfo.IsModified = true;
			RefreshTitle();
		}

		/// <summary>
		/// Admin can also pick templates and .idm files and starts in the industry template folder.
		/// The dialog is shown before closing the current file, so cancelling it keeps that file
		/// open.
		/// </summary>
		private void FileOpen()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			if (ProductInfo.CurrentlyRunning == Product.Admin)
			{
				// The format puts the three extensions into all-files, template, drawing and
				// data-model entries, so filter index 1 accepts any of .dwt, .dwg and .idm.
				openFileDialog.Filter = string.Format("{0} (*{4}, *{5}, *{6})|*{4};*{5};*{6}|{1} (*{4})|*{4}|{2} (*{5})|*{5}|{3} (*{6})|*{6}", new object[]
				{
					My.Resources.Resources.FilterAllFiles,
					My.Resources.Resources.FilterAutoCADTemplate,
					My.Resources.Resources.FilterAutoCADDrawing,
					My.Resources.Resources.FilterSqliteDataModel,
					DWT_FILE_EXTENSION,
					DWG_FILE_EXTENSION,
					SQLITE_FILE_EXTENSION
				});
				openFileDialog.InitialDirectory = IndustryTemplatePath;
			}
			else
			{
				openFileDialog.Filter = string.Format("{0} (*{3}, *{4})|*{3};*{4}|{1} (*{3})|*{3}|{2} (*{4})|*{4}", new object[]
				{
					My.Resources.Resources.FilterAllFiles,
					My.Resources.Resources.FilterAutoCADDrawing,
					My.Resources.Resources.FilterAutoCADTemplate,
					DWG_FILE_EXTENSION,
					DWT_FILE_EXTENSION
				});
			}
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			if (!FileClose(false))
			{
				return;
			}
			OpenSqliteOrDwgFileWithStatusDisplay(openFileDialog.FileName);
			// Recorded in the recent list even when the open fails.
			AddToRecentFileList(openFileDialog.FileName);
		}

		/// <summary>
		/// Runs the open on the GUI thread behind a progress form whose Cancel is disabled. The
		/// type is passed along as a KeyValuePair because the job takes an array of one parameter.
		/// </summary>
		private void OpenSqliteOrDwgFileWithStatusDisplay(string fileName, FileType fType)
		{
			using (StatusForm<KeyValuePair<string, FileType>> statusForm = new StatusForm<KeyValuePair<string, FileType>>(new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<KeyValuePair<string, FileType>>(OpenSqliteOrDwgFileHelper)))
			{
				statusForm.Type = ProgressBarType.ContinuousProgressBar;
				statusForm.CancelButtonEnabled = false;
				statusForm.DoJobInGuiThread = true;
				statusForm.SetParameters(new KeyValuePair<string, FileType>[]
				{
					new KeyValuePair<string, FileType>(fileName, fType)
				});
				statusForm.Status = string.Format(My.Resources.Resources.OpeningFileX, Path.GetFileName(fileName));
				statusForm.ShowAndStartJobInGuiThread();
			}
		}

		/// <summary>
		/// Unpacks exactly one name and type pair. A null array or any other length throws.
		/// </summary>
		private void OpenSqliteOrDwgFileHelper(IStatusDisplay status, params KeyValuePair<string, FileType>[] parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			if (parameters.Length != 1)
			{
				throw new ArgumentException("One single array element needed.", "parameters");
			}
			OpenSqliteOrDwgFile(parameters[0].Key, parameters[0].Value, status);
		}

		/// <summary>
		/// Rejects a file that is missing or locked, then closes the current file; a Cancel at its
		/// prompt stops here. Then it creates and logs in a new embedded application and gathers
		/// open connections to the file's SQLite databases. Finally it registers each as a document
		/// in the first workspace, opens it and sets the menus for the type.
		/// </summary>
		private void OpenSqliteOrDwgFile(string fileName, FileType fType, IStatusDisplay statusDisplay)
		{
			if (!File.Exists(fileName))
			{
				TaskDialog.Show(My.Resources.Resources.MsgFileDoesntExist, My.Resources.Resources.ErrorOccured, TaskDialogButtons.OK, TaskDialogIcons.Error);
				return;
			}
			if (IsFileInUse(fileName))
			{
				TaskDialog.Show(string.Format(My.Resources.Resources.MsgTextCantOpenFileInUse, fileName), My.Resources.Resources.MsgTitleCantOpenFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
				return;
			}
			if (!FileClose(false))
			{
				return;
			}
			if (statusDisplay == null)
			{
				statusDisplay = new DummyStatusDisplay();
			}
			// Progress weights: 1 to prepare, 3 to extract (drawings only), 2 to connect and 8 for
			// documents. A drawing therefore spends 3/14 of the bar on extraction, and a SQLite
			// file uses a total of 11.
			StatusDisplaySequence sequence = new StatusDisplaySequence(statusDisplay);
			sequence.AddTask(1.0);
			if (fType == FileType.DWGFile)
			{
				sequence.AddTask(3.0);
			}
			sequence.AddTask(2.0);
			sequence.AddTask(8.0);
			sequence.NextTask();
			sequence.Status = My.Resources.Resources.PreparingEnvironment;
			string applicationName = Path.GetFileName(fileName);
			// Logged in before any connection opens, because TryOpenTbConnection builds its
			// connections on Application.Connection.
			mApplication = new EmbeddedApplication(applicationName);
			initialForm.Login(mApplication);
			sequence.NextTask();
			sequence.Status = string.Format(My.Resources.Resources.OpeningFileX, Path.GetFileName(fileName));
			mOpenFileInfo = new OpenFileInfo();
			mOpenFileInfo.FileType = fType;
			mOpenFileInfo.FileName = fileName;
			mOpenFileInfo.IsModified = false;
			List<TBConnection> connections = new List<TBConnection>();
			if (fType == FileType.DWGFile)
			{
				List<EmbeddedFileInfo> embeddedFiles = new List<EmbeddedFileInfo>();
				try
				{
					// Any failure while reading or extracting shows the message and force-closes,
					// leaving the initial page.
					GetSqliteFilesFromDwg(fileName, ref embeddedFiles, sequence);
				}
				catch (Exception ex)
				{
					TaskDialog.Show(string.Format(My.Resources.Resources.MsgTextCantOpenFile, fileName, ex.Message), My.Resources.Resources.MsgTitleCantOpenFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
					FileClose(true);
					return;
				}
				sequence.NextTask();
				// A drawing with no embedded database: Admin may create a model, attach an
				// existing one or pick another file. Standalone shows an error and reopens the
				// file dialog.
				if (embeddedFiles.Count == 0)
				{
					if (Product.Admin == ProductInfo.CurrentlyRunning)
					{
						int buttonId = ShowCreateOrAddDataModelTaskDialog();
						if (BUTTON_ID_CREATE_DATAMODEL == buttonId)
						{
							// A new model named after the drawing in the extraction folder. For
							// example Roads.dwg gives Roads.idm, or Roads 1.idm if that name is
							// taken.
							string newSqliteFileName = GetDefaultSqliteName(Path.GetFileNameWithoutExtension(fileName));
							if (!CreateSqliteDataModel(applicationName, mApplication, newSqliteFileName, true))
							{
								FileClose(true);
								return;
							}
							mOpenFileInfo.TempSqliteFiles.Add(new EmbeddedFileInfo(ref newSqliteFileName));
							mOpenFileInfo.IsModified = true;
							TBConnection newConnection = null;
							if (TryOpenTbConnection(newSqliteFileName, sequence, true, ref newConnection))
							{
								connections.Add(newConnection);
							}
							else
							{
								FileClose(true);
								return;
							}
						}
						else if (BUTTON_ID_USE_EXISTING_DATAMODEL == buttonId)
						{
							OpenFileDialog openFileDialog = new OpenFileDialog();
							openFileDialog.Filter = string.Format("{0}|*{1}", My.Resources.Resources.FilterSqliteDataModel, SQLITE_FILE_EXTENSION);
							string copiedSqliteFileName;
							// Repeats until a chosen model opens or the user cancels, which
							// force-closes. The model is copied into the temporary folder, so only
							// the copy is opened, and a copy that fails to open is deleted before
							// asking again.
							while (true)
							{
								if (openFileDialog.ShowDialog() != DialogResult.OK)
								{
									FileClose(true);
									return;
								}
								copiedSqliteFileName = GetDefaultSqliteName(Path.GetFileNameWithoutExtension(openFileDialog.FileName));
								File.Copy(openFileDialog.FileName, copiedSqliteFileName, true);
								TBConnection existingConnection = null;
								if (TryOpenTbConnection(copiedSqliteFileName, sequence, true, ref existingConnection))
								{
									connections.Add(existingConnection);
									break;
								}
								try
								{
									File.Delete(copiedSqliteFileName);
								}
								catch (IOException)
								{
								}
							}
							mOpenFileInfo.TempSqliteFiles.Add(new EmbeddedFileInfo(ref copiedSqliteFileName));
							mOpenFileInfo.IsModified = true;
						}
						else
						{
							FileClose(true);
							FileOpen();
							return;
						}
					}
					else if (Product.Standalone == ProductInfo.CurrentlyRunning)
					{
						TaskDialog.Show(string.Format(My.Resources.Resources.PromptCantOpenDwg, ProductInfo.CurrentProductName), ProductInfo.CurrentProductName, TaskDialogButtons.OK, TaskDialogIcons.Error, My.Resources.Resources.InstructionCantOpenDwg, false);
						FileClose(true);
						FileOpen();
						return;
					}
				}
				else
				{
					// One equal progress step per extracted file. If any connection fails, those
					// already opened are disposed and the open is abandoned.
					mOpenFileInfo.TempSqliteFiles.AddRange(embeddedFiles);
					StatusDisplaySequence fileSequence = new StatusDisplaySequence(sequence);
					fileSequence.AddEqualWeighedTasks(mOpenFileInfo.TempSqliteFiles.Count, 1.0);
					foreach (EmbeddedFileInfo embeddedFile in mOpenFileInfo.TempSqliteFiles)
					{
						fileSequence.NextTask();
						TBConnection embeddedConnection = null;
						if (TryOpenTbConnection(embeddedFile.SqliteFile, sequence, true, ref embeddedConnection))
						{
							connections.Add(embeddedConnection);
						}
						else
						{
							foreach (TBConnection openedConnection in connections)
							{
								openedConnection.Dispose();
							}
							FileClose(true);
							return;
						}
					}
					sequence.Value = sequence.Maximum;
				}
				mOpenFileInfo.FileType = FileType.DWGFile;
			}
			else
			{
				// A SQLite file is used in place and listed as its own temporary file. FileClose
				// skips deletion for this type, so the user's file survives.
				mOpenFileInfo.TempSqliteFiles.Add(new EmbeddedFileInfo(ref fileName));
				mOpenFileInfo.FileType = FileType.SqliteFile;
				TBConnection sqliteConnection = null;
				if (TryOpenTbConnection(fileName, sequence, true, ref sqliteConnection))
				{
					connections.Add(sqliteConnection);
				}
				else
				{
					FileClose(true);
					return;
				}
			}
			// Clears the document registrations and opens workspace [0], so the connection must
			// hold at least one workspace.
			sequence.NextTask();
			mApplication.CloseWorkspace();
			mApplication.Connection.Documents.Clear();
			Autodesk.Map.IM.Data.Sys.Workspace workspace = mApplication.Connection.Workspaces[0];
			mApplication.OpenWorkspace(workspace.Name);
			StatusDisplaySequence documentSequence = new StatusDisplaySequence(sequence);
			documentSequence.AddEqualWeighedTasks(mOpenFileInfo.TempSqliteFiles.Count, 1.0);
			DateTime? lastWriteTime = null;
			foreach (TBConnection connection in connections)
			{
				documentSequence.NextTask();
				string documentName;
				// Admin names documents by connection string. Others use the file name, then "name
				// (2)" and on, for example Roads.dwg (2) when one document already exists.
				if (ProductInfo.CurrentlyRunning == Product.Admin)
				{
					documentName = connection.Identifier.ShortConnectionString;
				}
				else if (mApplication.Documents.Count == 0)
				{
					documentName = Path.GetFileName(fileName);
				}
				else
				{
					documentName = string.Format("{0} ({1})", Path.GetFileName(fileName), checked(mApplication.Documents.Count + 1));
				}
				Autodesk.Map.IM.Data.Sys.Document sysDocument = mApplication.Connection.Documents.Add(documentName, connection.Identifier);
				// The connection served only to validate the file and supply its identifier.
				// Document access afterwards goes through Application.Documents.
				connection.Close();
				connection.Dispose();
				string sqliteFile = null;
				if (mOpenFileInfo.FileType == FileType.DWGFile)
				{
					// Only drawings are tracked: the temporary file's write time is taken before
					// check-in and open, and a later time afterwards marks the drawing modified.
					sqliteFile = ((ConnectionIdentifier.SQLite)connection.Identifier).FileName;
					lastWriteTime = File.GetLastWriteTime(sqliteFile);
				}
				Application.Documents.CheckIn(sysDocument.Name, documentSequence);
				Application.Documents.Open(sysDocument.Name, (IStatusDisplay)null);
				if (lastWriteTime.HasValue)
				{
					if (File.GetLastWriteTime(sqliteFile).CompareTo(lastWriteTime.Value) > 0)
					{
						mOpenFileInfo.IsModified = true;
					}
				}
				Document document = Application.Documents[sysDocument.Name];
				// Only drawings watch non-query commands, because a SQLite file's changes are
				// written straight to the file itself.
				if (mOpenFileInfo.FileType == FileType.DWGFile)
				{
					document.Connection.ExecutingNonQuery += new CommandExecuteEventHandler(ConnectionModified);
				}
			}
			mOpenFileInfo.FileName = fileName;
			switch (fType)
			{
				case FileType.DWGFile:
					SetMenuAndToolbarStatus(InitialFormStatus.DwgOpen);
					break;
				case FileType.SqliteFile:
					SetMenuAndToolbarStatus(InitialFormStatus.SqLiteOpen);
					break;
				default:
					throw new ArgumentOutOfRangeException("fType");
			}
			RefreshTitle();
		}

		/// <summary>
		/// Opens a SQLite connection with an upgrade callback that accepts every version pair. On
		/// success the caller owns the open connection. On any failure it is disposed, the ref is
		/// set to null and false is returned, with a message when showErrorMessages is set.
		/// </summary>
		private bool TryOpenTbConnection(string fileName, IStatusDisplay status, bool showErrorMessages, ref TBConnection connection)
		{
			bool result;
			ConnectionIdentifier.SQLite identifier = (ConnectionIdentifier.SQLite)ConnectionIdentifier.Create("SQLite");
			identifier.FileName = fileName;
			connection = new TBConnection(identifier, Application.Connection);
			try
			{
				connection.Open(status, (string currentVersion, string newVersion) => true);
				result = true;
			}
			catch (IncompatibleDataModelException ex)
			{
				connection.Dispose();
				connection = null;
				if (showErrorMessages)
				{
					TaskDialog.Show(mApplication.Desktop.MainWindowHandle, My.Resources.Resources.ErrorMessageVersionConflictFoundDuringLogIn, My.Resources.Resources.MenuTextFileOpen, ex.Message, TaskDialogButtons.Close, TaskDialogIcons.Error, ex.AdditionalInfo, false);
				}
				result = false;
			}
			catch (OpenTBConnectionFailedException)
			{
				connection.Dispose();
				connection = null;
				if (showErrorMessages)
				{
					Application.ShowErrorMessage((Exception)null, My.Resources.Resources.MenuTextFileOpen, string.Format(My.Resources.Resources.UnableToOpenFile, Path.GetFileName(fileName)));
				}
				result = false;
			}
			catch (Exception ex)
			{
				connection.Dispose();
				connection = null;
				// The shared handler gets the exception first. A plain message appears only when
				// it did not handle it.
				if (showErrorMessages && !Extensions.HandleException(ex, Application, My.Resources.Resources.MenuTextFileOpen))
				{
					Application.ShowErrorMessage((Exception)null, My.Resources.Resources.MenuTextFileOpen, ex.Message);
				}
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The overload without a type: the helper it schedules detects the type from the file's
		/// content.
		/// </summary>
		private void OpenSqliteOrDwgFileWithStatusDisplay(string fileName)
		{
			using (StatusForm<string> statusForm = new StatusForm<string>(new Autodesk.Map.IM.Forms.Desktop.BackgroundJob<string>(OpenSqliteOrDwgFileHelper)))
			{
				statusForm.Type = ProgressBarType.ContinuousProgressBar;
				statusForm.CancelButtonEnabled = false;
				statusForm.DoJobInGuiThread = true;
				statusForm.SetParameters(new string[]
				{
					fileName
				});
				statusForm.Status = string.Format(My.Resources.Resources.OpeningFileX, new FileInfo(fileName).Name);
				statusForm.ShowAndStartJobInGuiThread();
			}
		}

		private void OpenSqliteOrDwgFileHelper(IStatusDisplay status, params string[] parameters)
		{
			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}
			if (parameters.Length != 1)
			{
				throw new ArgumentException("One single array element needed.", "parameters");
			}
			OpenSqliteOrDwgFile(parameters[0], status);
		}

		/// <summary>
		/// An empty name does nothing. The file's content, not its extension, decides the type: the
		/// first 16 bytes are compared with a fixed signature table, and any mismatch opens it as a
		/// drawing.
		/// </summary>
		private void OpenSqliteOrDwgFile(string fileName, IStatusDisplay statusDisplay)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return;
			}
			if (!File.Exists(fileName))
			{
				TaskDialog.Show(My.Resources.Resources.MsgFileDoesntExist, My.Resources.Resources.ErrorOccured, TaskDialogButtons.OK, TaskDialogIcons.Error);
				return;
			}
			if (IsFileInUse(fileName))
			{
				TaskDialog.Show(string.Format(My.Resources.Resources.MsgTextCantOpenFileInUse, fileName), My.Resources.Resources.MsgTitleCantOpenFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
				return;
			}
			byte[] header = new byte[16];
			using (FileStream fileStream = File.OpenRead(fileName))
			{
				int remaining = header.Length;
				// Read can return fewer bytes than asked, so the loop continues at offset length
				// minus remaining. For example a first read of 10 leaves 6, read at offset 10. A
				// file shorter than 16 bytes stops at end of file with zeros left.
				do
				{
					int read = fileStream.Read(header, checked(header.Length - remaining), remaining);
					if (read == 0)
					{
						break;
					}
					remaining = checked(remaining - read);
				}
				while (remaining != 0);
			}
			byte[] sqliteHeader = new byte[] { 83, 81, 76, 105, 116, 101, 32, 102, 111, 114, 109, 97, 116, 32, 51, 0 };
			bool isSqliteFile = true;
			for (int i = 0; i < header.Length; i++)
			{
				if (header[i] != sqliteHeader[i])
				{
					isSqliteFile = false;
					break;
				}
			}
			if (isSqliteFile)
			{
				OpenSqliteOrDwgFile(fileName, FileType.SqliteFile, statusDisplay);
				return;
			}
			OpenSqliteOrDwgFile(fileName, FileType.DWGFile, statusDisplay);
		}

		private bool FileSave()
		{
			bool result = FileSave(false);
			return result;
		}

		/// <summary>
		/// New files go to Save As. Otherwise it fails with a message if the file is locked or
		/// gone, and for a drawing strips every stored database before embedding the current
		/// temporary files.
		/// </summary>
		private bool FileSave(bool beforeClose)
		{
			bool result;
			if (mOpenFileInfo.IsNewFile)
			{
				result = FileSaveAs(beforeClose);
			}
			else if (IsFileInUse(mOpenFileInfo.FileName))
			{
				TaskDialog.Show(My.Resources.Resources.MsgTextCantSaveFile, My.Resources.Resources.MsgTitleCantSaveFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
				result = false;
			}
			else if (!File.Exists(mOpenFileInfo.FileName))
			{
				TaskDialog.Show(string.Format(My.Resources.Resources.MsgTextSaveFileDoesntExist, mOpenFileInfo.FileName), My.Resources.Resources.MsgTitleCantSaveFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
				result = false;
			}
			else
			{
				FileType fileType = mOpenFileInfo.FileType;
				switch (fileType)
				{
					case FileType.DWGFile:
						RemoveAllSqliteFilesFromDwg(mOpenFileInfo.FileName);
						SaveDwgFile(mOpenFileInfo.FileName, mOpenFileInfo.TempSqliteFiles, true, false);
						break;
					case FileType.SqliteFile:
						break;
					default:
						throw new InvalidOperationException();
				}
				mOpenFileInfo.IsModified = false;
				RefreshTitle();
				// All handlers are removed before re-adding, so each document ends with exactly
				// one. When saving right before close, they stay detached.
				foreach (Document document in mApplication.Documents)
				{
					document.Connection.ExecutingNonQuery -= new CommandExecuteEventHandler(ConnectionModified);
				}
				if (!beforeClose)
				{
					foreach (Document document in mApplication.Documents)
					{
						document.Connection.ExecutingNonQuery += new CommandExecuteEventHandler(ConnectionModified);
					}
				}
				result = true;
			}
			return result;
		}

		private bool FileSaveAs()
		{
			bool result = FileSaveAs(false);
			return result;
		}

		/// <summary>
		/// Filter indexes differ by product: Admin has 1 template, 2 drawing and 3 data model,
		/// others 1 drawing and 2 template. Indexes 1 and 2 both write a drawing, index 3 copies a
		/// SQLite file.
		/// </summary>
		private bool FileSaveAs(bool beforeClose)
		{
			bool result = false;
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			if (ProductInfo.CurrentlyRunning == Product.Admin)
			{
				saveFileDialog.Filter = string.Format("{0}(*{3})|*{3}|{1}(*{4})|*{4}|{2}(*{5})|*{5}", new object[]
				{
					My.Resources.Resources.FilterAutoCADTemplate,
					My.Resources.Resources.FilterAutoCADDrawing,
					My.Resources.Resources.FilterSqliteDataModel,
					DWT_FILE_EXTENSION,
					DWG_FILE_EXTENSION,
					SQLITE_FILE_EXTENSION
				});
			}
			else
			{
				saveFileDialog.Filter = string.Format("{0}(*{2})|*{2}|{1}(*{3})|*{3}", new object[]
				{
					My.Resources.Resources.FilterAutoCADDrawing,
					My.Resources.Resources.FilterAutoCADTemplate,
					DWG_FILE_EXTENSION,
					DWT_FILE_EXTENSION
				});
			}
			if (mOpenFileInfo.IsNewFile)
			{
				saveFileDialog.InitialDirectory = IndustryTemplatePath;
			}
			else
			{
				saveFileDialog.InitialDirectory = Path.GetDirectoryName(mOpenFileInfo.FileName);
			}
			saveFileDialog.FileName = Path.GetFileNameWithoutExtension(mOpenFileInfo.FileName);
			FileType fileType = mOpenFileInfo.FileType;
			saveFileDialog.Title = Conversions.ToString(Interaction.IIf(mOpenFileInfo.FileType == FileType.SqliteFile, string.Format(My.Resources.Resources.TitleSaveAs, My.Resources.Resources.SqliteFile), string.Format(My.Resources.Resources.TitleSaveAs, My.Resources.Resources.DrawingFile)));
			// Loops until a save succeeds or the dialog is cancelled. An exception shows its
			// message and reopens the dialog, with the name cleared when the path was too long.
			while (true)
			{
				try
				{
					if (saveFileDialog.ShowDialog() != DialogResult.OK)
					{
						result = false;
						return result;
					}
					string fileName = saveFileDialog.FileName;
					if (IsFileInUse(fileName))
					{
						TaskDialog.Show(My.Resources.Resources.MsgTextCantSaveFile, My.Resources.Resources.MsgTitleCantSaveFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
						result = false;
						return result;
					}
					switch (saveFileDialog.FilterIndex)
					{
						case 1:
						case 2:
							// From an open SQLite file, creates a new drawing with that file
							// embedded.
							if (fileType == FileType.SqliteFile)
							{
								SaveDwgFile(fileName, mOpenFileInfo.TempSqliteFiles, true, true);
							}
							else
							{
								// From a drawing, the existing drawing is copied to the target
								// unless the paths match, ignoring case. Its stored databases are
								// stripped and the current temporary files are embedded. Without a
								// source file a fresh drawing is created.
								bool createNew = true;
								if (File.Exists(mOpenFileInfo.FileName))
								{
									if (!string.Equals(mOpenFileInfo.FileName, fileName, StringComparison.InvariantCultureIgnoreCase))
									{
										File.Copy(mOpenFileInfo.FileName, fileName, true);
									}
									RemoveAllSqliteFilesFromDwg(fileName);
									createNew = false;
								}
								SaveDwgFile(fileName, mOpenFileInfo.TempSqliteFiles, true, createNew);
							}
							// The saved file is then force-closed and reopened, so it becomes the
							// open file with a fresh record, no longer new, and newly extracted
							// temporary databases.
							FileClose(true);
							OpenSqliteOrDwgFile(fileName, FileType.DWGFile, null);
							break;
						case 3:
							if (fileType == FileType.SqliteFile)
							{
								File.Copy(mOpenFileInfo.FileName, fileName, true);
							}
							else
							{
								// From a drawing, only the first temporary database is written out
								// as the data model.
								File.Copy(mOpenFileInfo.TempSqliteFiles[0].SqliteFile, fileName, true);
							}
							FileClose(true);
							OpenSqliteOrDwgFile(fileName, FileType.SqliteFile, null);
							break;
					}
					AddToRecentFileList(fileName);
					result = true;
					return result;
				}
				catch (Exception ex)
				{
					if (ex is PathTooLongException)
					{
						saveFileDialog.FileName = string.Empty;
					}
					TaskDialog.Show(ex.Message, My.Resources.Resources.ErrorOccured, TaskDialogButtons.OK, TaskDialogIcons.Error);
				}
			}
		}

		/// <summary>
		/// Without force, it returns false if the open workspace refuses to close or the user
		/// cancels the save prompt. It then unhooks the modified handlers, closes the workspace,
		/// saves a drawing if the user said Yes, logs out and disposes the application. Last it
		/// deletes temporary files and resets the menus. Returns true once closed.
		/// </summary>
		private bool FileClose(bool force)
		{
			bool result;
			bool saveDrawing = false;
			if (!force)
			{
				bool isModified = false;
				bool workspaceRefusesClose;
				// IsModified is held false while CanCloseWorkspace runs and restored in finally,
				// even if that call throws.
				try
				{
					if (mOpenFileInfo != null)
					{
						isModified = mOpenFileInfo.IsModified;
						mOpenFileInfo.IsModified = false;
					}
					workspaceRefusesClose = (mApplication != null && mApplication.Workspace != null && !mApplication.CanCloseWorkspace());
				}
				finally
				{
					if (mOpenFileInfo != null)
					{
						mOpenFileInfo.IsModified = isModified;
					}
				}
				if (workspaceRefusesClose)
				{
					result = false;
					return result;
				}
				DialogResult dialogResult = ShowSaveMessageBox();
				if (dialogResult == DialogResult.Cancel)
				{
					result = false;
					return result;
				}
				saveDrawing = (dialogResult == DialogResult.Yes);
			}
			if (mApplication != null)
			{
				if (mApplication.Workspace != null)
				{
					foreach (Document document in mApplication.Documents)
					{
						document.Connection.ExecutingNonQuery -= new CommandExecuteEventHandler(ConnectionModified);
					}
					mApplication.CloseWorkspace();
				}
				// Only drawings are saved here, as FileSave writes nothing for SQLite files. The
				// save runs before the temporary files are deleted below, since it embeds them.
				if (saveDrawing && mOpenFileInfo.FileType == FileType.DWGFile)
				{
					FileSave(true);
				}
				initialForm.LogOut();
				mApplication.Dispose();
			}
			mApplication = null;
			if (mOpenFileInfo != null)
			{
				// Extracted copies are deleted only for drawings. Only IOException is ignored, so
				// other delete failures propagate.
				if (mOpenFileInfo.FileType != FileType.SqliteFile)
				{
					foreach (EmbeddedFileInfo embeddedFileInfo in mOpenFileInfo.TempSqliteFiles)
					{
						try
						{
							File.Delete(embeddedFileInfo.SqliteFile);
						}
						catch (IOException)
						{
						}
					}
				}
				if (mOpenFileInfo.IsNewFile)
				{
					try
					{
						File.Delete(mOpenFileInfo.FileName);
					}
					catch (IOException)
					{
					}
				}
				mOpenFileInfo.ClearAll();
				mOpenFileInfo = null;
			}
			RefreshMenusAndToolbars();
			SetMenuAndToolbarStatus(InitialFormStatus.InitialPage);
			RefreshTitle();
			result = true;
			return result;
		}

		private void FileSqlSheet()
		{
			// BinDirectory ends in a backslash, which is no separator under Mono: the sheet would start without its folder.
			Interaction.Shell((BinDirectory + "SqlSheet.exe").Replace('\\', Path.DirectorySeparatorChar), AppWinStyle.NormalFocus, false, -1);
		}

		/// <summary>
		/// False with no application, no open file or a file missing on disk; otherwise true if
		/// modified or new.
		/// </summary>
		private bool IsFileModified()
		{
			bool result;
			if (mApplication == null)
			{
				result = false;
			}
			else if (mOpenFileInfo == null)
			{
				result = false;
			}
			else if (!File.Exists(mOpenFileInfo.FileName))
			{
				result = false;
			}
			else
			{
				result = (mOpenFileInfo.IsModified || mOpenFileInfo.IsNewFile);
			}
			return result;
		}

		/// <summary>
		/// Adds or removes the " *" suffix only when needed, so repeated calls are harmless. For
		/// example "Product - Work" becomes "Product - Work *", and trimming removes the last two
		/// characters.
		/// </summary>
		private void RefreshTitle()
		{
			bool isModified = mOpenFileInfo != null && mOpenFileInfo.IsModified;
			if (isModified && !initialForm.Title.EndsWith(" *", StringComparison.Ordinal))
			{
				initialForm.Title = initialForm.Title + " *";
			}
			if (!isModified && initialForm.Title.EndsWith(" *", StringComparison.Ordinal))
			{
				initialForm.Title = initialForm.Title.Substring(0, checked(initialForm.Title.Length - 2));
			}
		}

		/// <summary>
		/// While connected, rebuilds the menus (not in Standalone) and disables Close workspace.
		/// With a file open, it unhooks the document modified handlers.
		/// </summary>
		private void mApplication_WorkspaceClose(object sender, EventArgs e)
		{
			if (formStatus == InitialFormStatus.Connected)
			{
				if (ProductInfo.CurrentlyRunning != Product.Standalone)
				{
					RefreshMenusAndToolbars();
				}
				SetMenuAndToolbarStatus(InitialFormStatus.Connected);
				toolEnterpriseClose.Enabled = false;
				menuEnterpriseClose.Enabled = false;
				return;
			}
			if (formStatus == InitialFormStatus.DwgOpen || formStatus == InitialFormStatus.SqLiteOpen)
			{
				foreach (Document document in mApplication.Documents)
				{
					document.Connection.ExecutingNonQuery -= new CommandExecuteEventHandler(ConnectionModified);
				}
			}
		}

		/// <summary>
		/// Sets the title to the product name, plus " - workspace" when one is open. While
		/// connected it enables Close workspace. For an open drawing it hooks every document's
		/// modified handler and restores " *".
		/// </summary>
		private void mApplication_WorkspaceOpened(object sender, EventArgs e)
		{
			string currentProductName = ProductInfo.CurrentProductName;
			initialForm.Title = Conversions.ToString(Interaction.IIf(mApplication.Workspace == null, currentProductName, string.Format("{0} - {1}", currentProductName, mApplication.Workspace.Name)));
			if (formStatus == InitialFormStatus.Connected)
			{
				toolEnterpriseClose.Enabled = true;
				menuEnterpriseClose.Enabled = true;
				return;
			}
			if (mOpenFileInfo != null && mOpenFileInfo.FileType == FileType.DWGFile)
			{
				foreach (Document document in mApplication.Documents)
				{
					document.Connection.ExecutingNonQuery += new CommandExecuteEventHandler(ConnectionModified);
				}
				RefreshTitle();
			}
		}

		/// <summary>
		/// The first non-query command marks the drawing modified and unhooks every document, so
		/// later commands cost nothing until a save or workspace open re-arms it. The title is
		/// updated through BeginInvoke when the event arrives off the UI thread.
		/// </summary>
		private void ConnectionModified(object sender, EventArgs e)
		{
			if (mApplication != null && mOpenFileInfo != null && mOpenFileInfo.FileType != FileType.SqliteFile && initialForm != null)
			{
				foreach (Document document in mApplication.Documents)
				{
					document.Connection.ExecutingNonQuery -= new CommandExecuteEventHandler(ConnectionModified);
				}
				mOpenFileInfo.IsModified = true;
				if (initialForm.InvokeRequired)
				{
					initialForm.BeginInvoke(new Action(RefreshTitle));
					return;
				}
				RefreshTitle();
			}
		}

		/// <summary>
		/// Connects at load when the command line sets TbSysDatabaseIsEnterprise to a value
		/// Convert.ToBoolean reads as true, such as "True" in any case. Unparsable values are
		/// ignored.
		/// </summary>
		private void OnInitialFormLoaded(object sender, EventArgs e)
		{
			string parameter = new CommandLine().GetParameter("TbSysDatabaseIsEnterprise");
			try
			{
				if (!string.IsNullOrEmpty(parameter) && Convert.ToBoolean(parameter))
				{
					EnterpriseConnect();
				}
			}
			catch (FormatException)
			{
			}
		}

		/// <summary>
		/// Writes every slot, empty ones included, under keys like AdminRecentFile1 to
		/// AdminRecentFile4, or the Standalone prefix, for the current user.
		/// </summary>
		private void SaveRecentFilesList()
		{
			int fileNumber = 0;
			foreach (ToolStripMenuItem toolStripMenuItem in mRecentList)
			{
				fileNumber = checked(fileNumber + 1);
				string prefix = ProductInfo.CurrentlyRunning == Product.Admin ? "Admin" : "Standalone";
				mDiskSettings.Write(TOPOBASE_THEME, prefix + "RecentFile" + fileNumber.ToString(), Dependency.CurrentUser, toolStripMenuItem.Tag.ToString());
			}
		}

		/// <summary>
		/// Fills the four slots from settings under the product's key prefix, numbers their text
		/// and hides empty ones. It subscribes menuRecentFile_Click on every call.
		/// </summary>
		private void LoadRecentFilesList()
		{
			mRecentList.Clear();
			mRecentList.Add(menuFileRecent1);
			mRecentList.Add(menuFileRecent2);
			mRecentList.Add(menuFileRecent3);
			mRecentList.Add(menuFileRecent4);
			int fileNumber = 0;
			bool isEmptySlot = true;
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = mRecentList.GetEnumerator();
				while (enumerator.MoveNext())
				{
					ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)enumerator.Current;
					fileNumber = checked(fileNumber + 1);
					string prefix = ProductInfo.CurrentlyRunning == Product.Admin ? "Admin" : "Standalone";
					toolStripMenuItem.Tag = mDiskSettings.ReadString(TOPOBASE_THEME, prefix + "RecentFile" + fileNumber.ToString(), Dependency.CurrentUser);
					isEmptySlot = string.IsNullOrEmpty(toolStripMenuItem.Tag.ToString());
					toolStripMenuItem.Text = Conversions.ToString(fileNumber) + ". " + Path.GetFileName(toolStripMenuItem.Tag.ToString());
					toolStripMenuItem.Visible = !isEmptySlot;
					if (!hasRecentFile && !isEmptySlot)
					{
						hasRecentFile = true;
					}
					toolStripMenuItem.Click += menuRecentFile_Click;
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
		}

		/// <summary>
		/// Moves a file to slot 1 and shifts the others down. Opening C with [A,B,C,D] gives
		/// [C,A,B,D]. A new E, with no case-insensitive match, starts from the last slot, so D
		/// drops out: [E,A,B,C].
		/// </summary>
		private void AddToRecentFileList(string fileName)
		{
			int slotToFill = checked(mRecentList.Count - 1);
			for (int i = 0; i <= checked(mRecentList.Count - 1); i = checked(i + 1))
			{
				if (((ToolStripMenuItem)mRecentList[i]).Tag.ToString().Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
				{
					slotToFill = i;
					break;
				}
			}
			for (int j = slotToFill; j >= 1; j = checked(j + -1))
			{
				ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)mRecentList[j];
				ToolStripMenuItem toolStripMenuItem2 = (ToolStripMenuItem)mRecentList[checked(j - 1)];
				toolStripMenuItem.Tag = toolStripMenuItem2.Tag;
				toolStripMenuItem.Text = checked(j + 1).ToString() + ". " + Path.GetFileName(toolStripMenuItem.Tag.ToString());
				toolStripMenuItem.Visible = !string.IsNullOrEmpty(toolStripMenuItem.Tag.ToString());
			}
			menuFileRecent1.Tag = fileName;
			menuFileRecent1.Text = "1. " + Path.GetFileName(fileName);
			menuFileRecent1.Visible = true;
			hasRecentFile = true;
		}

		/// <summary>
		/// Builds a SQLite connection for the file and checks it in with the file name without
		/// extension as its description.
		/// </summary>
		private bool CheckinSqliteFile(string fileName, string workspaceName, Autodesk.Map.IM.Forms.Application application, IStatusDisplay status)
		{
			ConnectionIdentifier.SQLite identifier = (ConnectionIdentifier.SQLite)ConnectionIdentifier.Create("SQLite");
			identifier.FileName = fileName;
			TBConnection tbConnection = new TBConnection(identifier, application.Connection);
			string description = Path.GetFileNameWithoutExtension(fileName);
			bool result = CheckinSqliteFile(tbConnection, description, workspaceName, application, status);
			return result;
		}

		/// <summary>
		/// Progress is split 4:1 between opening and check-in. A failed open reports an
		/// incompatible file and returns false. The connection is closed and disposed after
		/// check-in and on the open failure; any other exception shows its message and returns
		/// false.
		/// </summary>
		private bool CheckinSqliteFile(TBConnection tbConnection, string description, string workspaceName, Autodesk.Map.IM.Forms.Application application, IStatusDisplay status)
		{
			bool result;
			try
			{
				if (status == null)
				{
					status = new DummyStatusDisplay();
				}
				StatusDisplaySequence statusDisplaySequence = new StatusDisplaySequence(status, new double[]
				{
					4.0,
					1.0
				});
				statusDisplaySequence.NextTask();
				if (!tbConnection.IsOpen)
				{
					try
					{
						tbConnection.Open(statusDisplaySequence, null);
					}
					catch (OpenTBConnectionFailedException ex)
					{
						TaskDialog.Show(string.Format(My.Resources.Resources.MsgTextIncompatibleFile, workspaceName), My.Resources.Resources.MsgTitleIncompatibleFile, TaskDialogButtons.OK, TaskDialogIcons.Error, ex.Message, false);
						result = false;
						tbConnection.Close();
						tbConnection.Dispose();
						return result;
					}
				}
				statusDisplaySequence.NextTask();
				WorkspaceManager workspaceManager = new WorkspaceManager(application);
				workspaceManager.CheckIn(workspaceName, description, ref tbConnection, null, false);
				tbConnection.Close();
				tbConnection.Dispose();
				status.Value = status.Maximum;
			}
			catch (Exception ex)
			{
				TaskDialog.Show(ex.Message, My.Resources.Resources.ErrorOccured, TaskDialogButtons.OK, TaskDialogIcons.Error);
				result = false;
				return result;
			}
			result = true;
			return result;
		}

		/// <summary>
		/// Shows the industry model form for the given SQLite file. Cancel returns false. With
		/// checkIn, the new model is opened and checked in under the workspace name with the form's
		/// caption. Application must be assigned, or its getter throws.
		/// </summary>
		private bool CreateSqliteDataModel(string workspaceName, Autodesk.Map.IM.Forms.Application application, string sqliteFileName, bool checkIn)
		{
			bool result;
			ConnectionIdentifier.SQLite sQLite = ConnectionIdentifier.Create<ConnectionIdentifier.SQLite>();
			sQLite.FileName = sqliteFileName;
			using (CreateIndustryModelForm createIndustryModelForm = new CreateIndustryModelForm(application, Path.GetFileNameWithoutExtension(workspaceName), sQLite))
			{
				if (createIndustryModelForm.ShowDialog() != DialogResult.OK)
				{
					result = false;
				}
				else if (checkIn)
				{
					using (TBConnection tbConnection = new TBConnection(createIndustryModelForm.ConnectionIdentifier, Application.Connection))
					{
						tbConnection.Open();
						result = CheckinSqliteFile(tbConnection, createIndustryModelForm.DocumentCaption, workspaceName, application, null);
					}
				}
				else
				{
					result = true;
				}
			}
			return result;
		}

		private string GetDefaultSqliteName()
		{
			string result = GetDefaultSqliteName(My.Resources.Resources.DefaultDocumentName);
			return result;
		}

		/// <summary>
		/// Builds a free .idm path in the extraction folder. A "{0}" in the base name is replaced
		/// by 1, 2 and so on. A base without one is tried as is, and if taken gets " {0}" appended:
		/// Roads, then Roads 1, Roads 2.
		/// </summary>
		private string GetDefaultSqliteName(string baseName)
		{
			bool hasPlaceholder = baseName.IndexOf("{0}", StringComparison.Ordinal) >= 0;
			string name = baseName;
			int counter = 0;
			string filePath;
			while (true)
			{
				if (hasPlaceholder)
				{
					counter = checked(counter + 1);
					name = baseName.Replace("{0}", counter.ToString());
				}
				filePath = Path.Combine(Autodesk.IDM.Embedded.EmbeddedConstants.ExtractionTempPath, name + SQLITE_FILE_EXTENSION);
				if (!File.Exists(filePath))
				{
					break;
				}
				if (!hasPlaceholder)
				{
					baseName += " {0}";
					hasPlaceholder = true;
				}
			}
			return filePath;
		}

		/// <summary>
		/// Formats the default document name with counters from 1 until the .dwt path in the
		/// extraction folder is free.
		/// </summary>
		private string GetDefaultDWTName()
		{
			int counter = 0;
			string name, filePath;
			do
			{
				counter = checked(counter + 1);
				name = string.Format(My.Resources.Resources.DefaultDocumentName, counter);
				filePath = Path.Combine(Autodesk.IDM.Embedded.EmbeddedConstants.ExtractionTempPath, name + DWT_FILE_EXTENSION);
			}
			while (File.Exists(filePath));
			return filePath;
		}

		/// <summary>
		/// Opens the drawing and reads its embedded schema. With no schema the list stays as it
		/// was. Only entries without a Uri, which are stored inside the drawing, are decompressed
		/// into temporary SQLite files, and entries with a Uri are skipped.
		/// </summary>
		private void GetSqliteFilesFromDwg(string dwgFileName, ref List<EmbeddedFileInfo> tempSqliteFiles, IStatusDisplay status)
		{
			using (RealDWGFileReader reader = new RealDWGFileReader(dwgFileName, FileAccess.ReadWrite))
			{
				EmbeddedDrawingFiles schema = reader.ReadEmbeddedSchema();
				if (schema == null)
				{
					return;
				}
				if (status == null)
				{
					status = new DummyStatusDisplay();
				}
				StatusDisplaySequence sequence = new StatusDisplaySequence(status);
				ICollection<EmbeddedDrawingFilesDatabase> databases = schema.Databases;
				sequence.AddEqualWeighedTasks(databases.Count, 1.0);
				foreach (EmbeddedDrawingFilesDatabase embeddedDatabase in schema.Databases)
				{
					sequence.NextTask();
					if (embeddedDatabase.Uri == null)
					{
						EmbeddedDrawingFilesDatabase database = embeddedDatabase;
						string tempSqliteFile = Autodesk.IDM.Embedded.EmbeddedConstants.GetTempSqliteFileName(Path.GetFileNameWithoutExtension(dwgFileName));
						StatusDisplayWrapper wrapper = new StatusDisplayWrapper(sequence);
						Autodesk.IDM.Embedded.Extensions.ReadAndDecompressSqLiteDatabase(reader, database.Id, tempSqliteFile, new Action<double>(wrapper.SetPercentage));
						tempSqliteFiles.Add(new EmbeddedFileInfo(ref tempSqliteFile, ref database));
					}
				}
				status.Value = status.Maximum;
			}
		}

		/// <summary>
		/// With createNew, replaces any existing file with an empty drawing. Every file then gets a
		/// key unique within the drawing before the writer opens. Embedding compresses each
		/// database into the drawing, while linking adds schema entries with file URIs; the schema
		/// is rewritten after each file.
		/// </summary>
		private void SaveDwgFile(string dwgFileName, ICollection<EmbeddedFileInfo> sqliteFiles, bool embedFile, bool createNew)
		{
			if (createNew)
			{
				if (File.Exists(dwgFileName))
				{
					try
					{
						File.Delete(dwgFileName);
					}
					catch (Exception)
					{
					}
				}
				using (new RealDWGFileWriter(dwgFileName))
				{
				}
			}
			EmbeddedDrawingFiles schema;
			List<EmbeddedFileInfo> filesToSave = new List<EmbeddedFileInfo>();
			using (RealDWGFileReader reader = new RealDWGFileReader(dwgFileName, FileAccess.ReadWrite))
			{
				schema = reader.ReadEmbeddedSchema();
				foreach (EmbeddedFileInfo sqliteFile in sqliteFiles)
				{
					if (sqliteFile.EmbeddedDrawingFilesDatabase == null)
					{
						sqliteFile.EmbeddedDrawingFilesDatabase = new EmbeddedDrawingFilesDatabase();
						// InStrRev gives the 1-based position of the last backslash, which as a
						// 0-based start skips past it. For example in C:\t\Roads.idm it is 5 and
						// Substring(5) is Roads.idm. Without a backslash it returns 0 and the
						// whole name is kept.
						sqliteFile.EmbeddedDrawingFilesDatabase.Id = sqliteFile.SqliteFile.Substring(Strings.InStrRev(sqliteFile.SqliteFile, "\\", -1, CompareMethod.Binary));
					}
					sqliteFile.EmbeddedDrawingFilesDatabase.Id = Autodesk.IDM.Embedded.Extensions.GetNewKeyFor(reader, sqliteFile.EmbeddedDrawingFilesDatabase.Id);
					filesToSave.Add(sqliteFile);
				}
			}
			using (RealDWGFileWriter writer = new RealDWGFileWriter(dwgFileName))
			{
				if (schema == null)
				{
					schema = new EmbeddedDrawingFiles();
				}
				if (embedFile)
				{
					foreach (EmbeddedFileInfo fileToSave in filesToSave)
					{
						Autodesk.IDM.Embedded.Extensions.CompressAndWriteSqLiteDatabase(writer, fileToSave.EmbeddedDrawingFilesDatabase.Id, fileToSave.SqliteFile);
						schema.AddDatabase(fileToSave.EmbeddedDrawingFilesDatabase);
						writer.WriteEmbeddedSchema(schema);
					}
					return;
				}
				UriBuilder uriBuilder = new UriBuilder(Uri.UriSchemeFile, "/");
				foreach (EmbeddedFileInfo fileToLink in filesToSave)
				{
					uriBuilder.Path = fileToLink.SqliteFile;
					EmbeddedDrawingFilesDatabase linkedDatabase = new EmbeddedDrawingFilesDatabase();
					linkedDatabase.Uri = uriBuilder.Uri.ToString();
					schema.AddDatabase(linkedDatabase);
					writer.WriteEmbeddedSchema(schema);
				}
			}
		}

		/// <summary>
		/// Reads the schema, then deletes the stored data of each entry that has no Uri and removes
		/// every entry, linked ones included. A drawing with no schema is left unchanged.
		/// </summary>
		private void RemoveAllSqliteFilesFromDwg(string dwgFileName)
		{
			EmbeddedDrawingFiles schema;
			using (RealDWGFileReader reader = new RealDWGFileReader(dwgFileName, FileAccess.ReadWrite))
			{
				schema = reader.ReadEmbeddedSchema();
			}
			if (schema == null)
			{
				return;
			}
			using (RealDWGFileWriter writer = new RealDWGFileWriter(dwgFileName))
			{
				foreach (EmbeddedDrawingFilesDatabase database in schema.Databases)
				{
					if (database.Uri == null)
					{
						writer.Delete(database.Id);
					}
					schema.RemoveDatabase(database);
					writer.WriteEmbeddedSchema(schema);
				}
			}
		}

		/// <summary>
		/// Like RemoveAllSqliteFilesFromDwg, but only for the given schema entries.
		/// </summary>
		private void RemoveSqliteFileFromDwg(string dwgFileName, ICollection<EmbeddedDrawingFilesDatabase> databases)
		{
			EmbeddedDrawingFiles schema;
			using (RealDWGFileReader reader = new RealDWGFileReader(dwgFileName, FileAccess.ReadWrite))
			{
				schema = reader.ReadEmbeddedSchema();
			}
			if (schema == null)
			{
				return;
			}
			using (RealDWGFileWriter writer = new RealDWGFileWriter(dwgFileName))
			{
				foreach (EmbeddedDrawingFilesDatabase database in databases)
				{
					if (database.Uri == null)
					{
						writer.Delete(database.Id);
					}
					schema.RemoveDatabase(database);
					writer.WriteEmbeddedSchema(schema);
				}
			}
		}

		private void ExtractSqliteFromDwg(string dwgFileName)
		{
		}

		/// <summary>
		/// Asks for a target for every file before copying any. A cancelled dialog or a locked
		/// target returns null with nothing copied. The same source listed twice throws in
		/// Dictionary.Add. Returns the target paths.
		/// </summary>
		private ICollection<string> SaveSqliteDataModels(ICollection<string> oldFiles)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = oldFiles.GetEnumerator();
				while (enumerator.MoveNext())
				{
					string current = (string)enumerator.Current;
					string savedSqliteFileName = GetSavedSqliteFileName(Path.GetFileNameWithoutExtension(current));
					if (string.IsNullOrEmpty(savedSqliteFileName))
					{
						return null;
					}
					if (IsFileInUse(savedSqliteFileName))
					{
						TaskDialog.Show(My.Resources.Resources.MsgTextCantSaveFile, My.Resources.Resources.MsgTitleCantSaveFile, TaskDialogButtons.OK, TaskDialogIcons.Error);
						return null;
					}
					dictionary.Add(current, savedSqliteFileName);
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			if (dictionary.Count > 0)
			{
				IEnumerator enumerator2 = default(IEnumerator);
				try
				{
					enumerator2 = dictionary.GetEnumerator();
					while (enumerator2.MoveNext())
					{
						KeyValuePair<string, string> keyValuePair = (KeyValuePair<string, string>)enumerator2.Current;
						File.Copy(keyValuePair.Key, keyValuePair.Value, true);
					}
				}
				finally
				{
					IDisposable disposable2 = enumerator2 as IDisposable;
					if (disposable2 != null)
					{
						disposable2.Dispose();
					}
				}
			}
			return dictionary.Values;
		}

		/// <summary>
		/// The dialog starts with no name and its result is not checked, so a cancel yields an
		/// empty string, which the caller treats as abort.
		/// </summary>
		private string GetSavedSqliteFileName(string oldFileName)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = string.Format("{0}(*{1})|*{1}", My.Resources.Resources.FilterSqliteDataModel, SQLITE_FILE_EXTENSION);
			saveFileDialog.Title = string.Format(My.Resources.Resources.TitleSaveDataModel01As, oldFileName);
			saveFileDialog.ShowDialog();
			string result = saveFileDialog.FileName;
			return result;
		}

		/// <summary>
		/// A missing file counts as free. An existing file counts as in use unless an exclusive
		/// read-write open succeeds, so any failure, such as a lock, read-only file or missing
		/// permission, reports it in use.
		/// </summary>
		private bool IsFileInUse(string fileName)
		{
			bool result = true;
			if (File.Exists(fileName))
			{
				FileStream fileStream = null;
				try
				{
					fileStream = File.Open(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
					if (fileStream.CanWrite)
					{
						result = false;
					}
				}
				catch (Exception)
				{
				}
				finally
				{
					if (fileStream != null)
					{
						fileStream.Close();
						fileStream.Dispose();
					}
				}
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Shows the three custom choices and returns the id of the clicked one, which need not be
		/// one of the three.
		/// </summary>
		private int ShowCreateOrAddDataModelTaskDialog()
		{
			Dictionary<int, string> dictionary = new Dictionary<int, string>();
			dictionary.Add(BUTTON_ID_CREATE_DATAMODEL, My.Resources.Resources.TaskCreateDataModel);
			dictionary.Add(BUTTON_ID_USE_EXISTING_DATAMODEL, My.Resources.Resources.TaskUseExistingDataModel);
			dictionary.Add(BUTTON_ID_CANCEL, My.Resources.Resources.TaskCancelAndTryAnother);
			int result = TaskDialog.Show((IWin32Window)null, My.Resources.Resources.InstructionNoDataModel, My.Resources.Resources.TitleOpenFileNoDataModelFound, null, dictionary, TaskDialogButtons.OK | TaskDialogButtons.Cancel | TaskDialogButtons.Retry, TaskDialogIcons.Error, null, false, null, null);
			return result;
		}

		/// <summary>
		/// Asks only when IsFileModified is true. A new file shows just its name, because its path
		/// is in the temporary folder.
		/// </summary>
		private DialogResult ShowSaveMessageBox()
		{
			TaskDialogResult result = new TaskDialogResult();
			if (IsFileModified())
			{
				string strMessageText = mOpenFileInfo.FileName;
				if (mOpenFileInfo.IsNewFile)
				{
					strMessageText = Path.GetFileName(strMessageText);
				}

				result = TaskDialog.Show(string.Format(My.Resources.Resources.MsgSaveChangesToFile, strMessageText), ProductInfo.CurrentProductName, TaskDialogButtons.Yes | TaskDialogButtons.No | TaskDialogButtons.Cancel, TaskDialogIcons.Warning);
			}
			return (DialogResult)result;
		}
	}
}
